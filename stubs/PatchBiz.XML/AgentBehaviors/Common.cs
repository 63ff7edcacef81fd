// Stand-in for the patch business layer's shared security-setting pieces: protection modes, hex helpers, the
// location conditions a setting applies in (host names, address ranges, subnets), the behaviour instances an agent
// reports, and the small enums the security pages use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// A security component's agent setting: it can be read again from the database, and an endpoint security
    /// setting may use it (then it must not be deleted).
    /// </summary>
    public class SecurityConfiguration : AgentBehavior
    {
        /// <summary>
        /// How a security component acts: off, only logging, learning what runs, or enforcing.
        /// </summary>
        public enum ProtectionMode
        {
            Off = 0,
            Disabled = 0,
            Log = 1,
            Logging = 1,
            Learn = 2,
            UseAutoLearning = 2,
            Enforced = 3,
            Automatic = 4
        }

        /// <summary>
        /// Reads the setting again from its row (nothing to read for one not saved yet).
        /// </summary>
        public void Refresh()
        {
            if (ID <= 0)
                return;
            System.Data.DataRow row = DBCache.db.ExecuteRowP("select * from AgentBehavior where AgentBehavior_Idn = ?", ID);
            if (row != null)
                OnLoadFromDB(new CyviVia.ManagementSuite.Data.RowHelper(row), CyviVia.ManagementSuite.Data.DBLoadSaveLevel.Full);
        }

        /// <summary>
        /// Whether endpoint security settings use this one; their names are added to the list.
        /// </summary>
        public bool IsInUse(ref List<string> inUseList)
        {
            if (inUseList == null)
                inUseList = new List<string>();
            int before = inUseList.Count;
            foreach (EndpointSecurity endpoint in EndpointSecurity.GetBehaviors())
            {
                SecurityPolicy policy = endpoint.DefaultPolicy;
                bool uses = Same(policy.DeviceControlGuid) || Same(policy.HIPSGuid) || Same(policy.CyviViaFirewallGuid) ||
                    Same(policy.ValroTroGuid) || Same(policy.LearningListGuid) || policy.TrustedFileListGuids.Exists(Same) ||
                    endpoint.associatedAppFileLists.Exists(list => Same(list.Guid));
                if (uses)
                    inUseList.Add(endpoint.Name);
            }
            return inUseList.Count > before;
        }

        bool Same(string guid)
        {
            return !string.IsNullOrEmpty(guid) && string.Compare(guid, Guid, true) == 0;
        }

        /// <summary>
        /// Bytes as upper-case hex ("" for none).
        /// </summary>
        public static string BinToHex(byte[] data)
        {
            if (data == null)
                return "";
            StringBuilder hex = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
                hex.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            return hex.ToString();
        }

        /// <summary>
        /// Hex (either case, odd length not allowed) as bytes; null for null or empty text.
        /// </summary>
        public static byte[] HexToBin(string hex)
        {
            if (string.IsNullOrEmpty(hex))
                return null;
            if (hex.Length % 2 != 0)
                throw new FormatException("Odd number of hex digits: " + hex);
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return data;
        }
    }

    public enum ConditionType
    {
        HOST_NAME,
        IP_ADDRESS_RANGE,
        SUBNET,
        DNS_SUFFIX
    }

    /// <summary>
    /// A place a device can be in: a host name, an address range (start-end), a subnet (address/mask) or a DNS
    /// suffix.
    /// </summary>
    [XmlInclude(typeof(Subnet))]
    public class LocationCondition
    {
        public ConditionType Type;
        public string Value = "";

        public LocationCondition()
        {
        }

        public LocationCondition(ConditionType type, string value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// The conditions in a file: the XML of a list of LocationCondition elements (Type, Value), or one condition a
        /// line as "Type,Value" (a line with a value alone is a host name).
        /// </summary>
        public static List<LocationCondition> Import(string filename)
        {
            string text = File.ReadAllText(filename);
            if (text.TrimStart().StartsWith("<"))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<LocationCondition>), new XmlRootAttribute("LocationConditions"));
                using (StringReader reader = new StringReader(text))
                    return (List<LocationCondition>)serializer.Deserialize(reader);
            }
            List<LocationCondition> conditions = new List<LocationCondition>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0)
                    continue;
                int comma = line.IndexOf(',');
                ConditionType type;
                if (comma > 0 && Enum.TryParse(line.Substring(0, comma).Trim(), true, out type))
                    conditions.Add(new LocationCondition(type, line.Substring(comma + 1).Trim()));
                else
                    conditions.Add(new LocationCondition(ConditionType.HOST_NAME, line));
            }
            return conditions;
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// A subnet the core's devices are in (address/mask).
    /// </summary>
    public class Subnet : LocationCondition
    {
        public Subnet()
        {
            Type = ConditionType.SUBNET;
        }

        public Subnet(string network, string mask)
            : this()
        {
            Value = network + "/" + mask;
        }

        /// <summary>
        /// The class-C subnets of the addresses the core's devices reported (table TCP), each once.
        /// </summary>
        public static List<Subnet> Import()
        {
            List<Subnet> subnets = new List<Subnet>();
            List<string> seen = new List<string>();
            foreach (DataRow row in DBCache.db.ExecuteDataTable("select distinct Address from TCP where Address is not null").Rows)
            {
                IPAddress address;
                if (!IPAddress.TryParse(Convert.ToString(row[0]), out address) || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    continue;
                byte[] bytes = address.GetAddressBytes();
                string network = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.0", bytes[0], bytes[1], bytes[2]);
                if (seen.Contains(network))
                    continue;
                seen.Add(network);
                subnets.Add(new Subnet(network, "255.255.255.0"));
            }
            return subnets;
        }
    }

    /// <summary>
    /// A settings object an agent has: its kind (the prefix of the setting's file), name, id and revision.
    /// </summary>
    public struct BehaviorInstance
    {
        public string Prefix;
        public string Name;
        public int ID;
        public int Revision;
    }

    /// <summary>
    /// What the console decided about a user's request for an exception.
    /// </summary>
    public enum ExceptionRequestStatus
    {
        NotHandled = 0,
        Approved = 1,
        Denied = 2
    }

    /// <summary>
    /// When a device restarts after an install.
    /// </summary>
    public enum RebootActionType
    {
        NEVER = 0,
        ALWAYS = 1,
        SPECIALIZED = 2,
        DoNotReboot = 3,
        Suppress = 4,
        Immediate = 5,
        RebootSilently = 6,
        RebootWithUI = 7,
        RebootWithDefaultedUI = 8
    }
}
