/*
 * Holds a stored scan configuration and its address entries, reading both from DataRows and, once
 * a database is attached, filling the config's address, login, MIB, group and scanner lists from
 * it. Attaching a database to a config whose Idn is set starts that fill, and lists that are
 * already assigned are kept. SNMPAddress walks an IPv4 range one address at a time by turning
 * dotted addresses into 32-bit numbers. ConvertAddressesForRemote reduces non-range entries so
 * that this same walk also covers them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using DorteRen.Classes;
using DorteRen.Utility;

namespace DorteRen.DiscoveryServices
{
    public enum LDPRODUCT
    {
        DALSALOR
    }

    public enum SNMPADDRESSTYPE
    {
        IPRANGE = 0,
        MSQUERY = 1
    }

    public class SNMPAddressList : List<SNMPAddress> { }
    public class SNMPConfigList : List<SNMPConfig> { }

    /// <summary>A stored scan configuration (MP_SNMP_Config) and its lists.</summary>
    public class SNMPConfig
    {
        public enum CONFIGTYPE
        {
            SNMP = 0,
            WMI = 1
        }

        private SNMPDatabase m_Db;

        public SNMPConfig()
        {
        }

        /// <summary>
        /// Columns read with Convert throw InvalidCastException on DBNull, while the text columns
        /// read with "as string" just become null.
        /// </summary>
        public SNMPConfig(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_SNMP_Config_Idn"]);
            Name = dr["ConfigName"] as string;
            Description = dr["Description"] as string;
            AddIpOnly = Convert.ToBoolean(dr["AddIpOnly"]);
            AddSNMPOnly = Convert.ToBoolean(dr["AddSNMPOnly"]);
            ConfigType = (CONFIGTYPE)Convert.ToInt32(dr["ConfigType"]);
            LDPRODUCT product;
            // A null or unknown product name makes TryParse fail, so Product keeps its default,
            // DALSALOR, the enum's zero value.
            if (Enum.TryParse(dr["ProductName"] as string, out product))
                Product = product;
            AvailableToClients = Convert.ToBoolean(dr["AvailableClients"]);
            AutoDistribute = Convert.ToBoolean(dr["AutoDistribute"]);
            HourToStart = Convert.ToInt32(dr["HourToStart"]);
            MinutesTilNext = Convert.ToInt32(dr["MinutesTilNext"]);
            Timeout = Convert.ToInt32(dr["ConTimeout"]);
        }

        /// <summary>
        /// Chaining to the DataRow constructor sets Idn first, so the Database assignment below
        /// sees a stored config and loads its lists.
        /// </summary>
        public SNMPConfig(DataRow dr, SNMPDatabase db) : this(dr)
        {
            Database = db;
        }

        public int Idn { get; set; } = SNMPDatabase.NOT_EXIST;
        public string Name { get; set; }
        public string Description { get; set; }
        public bool AddIpOnly { get; set; }
        public bool AddSNMPOnly { get; set; }
        public CONFIGTYPE ConfigType { get; set; }
        public LDPRODUCT Product { get; set; }
        public bool AvailableToClients { get; set; }
        public bool AutoDistribute { get; set; }
        public int HourToStart { get; set; }
        public int MinutesTilNext { get; set; }
        /// <summary>Seconds to wait for an SNMP answer.</summary>
        public int Timeout { get; set; } = 1;
        /// <summary>Setting the database of a stored config reads each of its lists that is not set yet.</summary>
        public SNMPDatabase Database
        {
            get { return m_Db; }
            // Order matters: in an object initializer such as new SNMPConfig { Database = db, Idn
            // = 5 }, Database is set while Idn is still NOT_EXIST, so nothing is loaded. Set Idn
            // first. Setting null clears the reference but leaves the loaded lists in place.
            set
            {
                m_Db = value;
                if (m_Db != null && Idn != SNMPDatabase.NOT_EXIST)
                    Load();
            }
        }

        /// <summary>The rules used when the config has no Database.</summary>
        public WMIRuleList WMIRules { get; set; }

        public SNMPAddressList Addresses { get; set; }
        /// <summary>The SNMP logins in run order.</summary>
        public List<LoginSettings2> Logins { get; set; }
        public LoginSettings2[] LoginsAsArray => Logins?.ToArray();
        public List<WindowsLogin> WLogins { get; set; }
        public MibEntryList MibEntries { get; set; }
        public OID_Addon_GroupList Groups { get; set; }
        public WMI_Addon_GroupList WMIGroups { get; set; }
        public SNMPScannerList Scanners { get; set; }

        /// <summary>
        /// Each list is read only while it is null, so lists a caller assigned before attaching the
        /// database survive, and attaching again loads only what is still missing.
        /// </summary>
        private void Load()
        {
            CredentialProvider credentials = new CredentialProvider(m_Db);
            if (Addresses == null)
                Addresses = m_Db.GetAddressesForConfig(this);
            if (Logins == null)
            {
                List<LoginSettings2> all = credentials.GetAllLoginSettingsAsList();
                // Ids come back in their stored order and ConvertAll keeps it; ids with no
                // matching login map to null and are dropped. For ids [3, 7, 5] where only logins
                // 3 and 5 exist, Logins becomes [login 3, login 5]. A repeated id gives a repeated
                // entry.
                Logins = m_Db.GetSNMPLoginsIds(Idn).ConvertAll(id => all.Find(l => l.Idn == id)).FindAll(l => l != null);
            }
            if (WLogins == null)
            {
                List<WindowsLogin> all = credentials.GetAllWindowsLoginsAsList();
                WLogins = m_Db.GetWMILoginsIds(Idn).ConvertAll(id => all.Find(l => l.Idn == id)).FindAll(l => l != null);
            }
            if (MibEntries == null)
                MibEntries = m_Db.GetMibEntriesForConfig(this);
            if (Groups == null)
                Groups = m_Db.GetMibGroupsForConfig(this);
            if (WMIGroups == null)
                WMIGroups = m_Db.GetWMIGroupsForConfig(this);
            if (Scanners == null)
                Scanners = m_Db.GetScannersForConfig(this);
        }

        /// <summary>A remote scanner steps through IP ranges only: every other address becomes the
        /// single address it starts at.</summary>
        public void ConvertAddressesForRemote()
        {
            foreach (SNMPAddress address in Addresses)
            {
                if (address.Type != SNMPADDRESSTYPE.IPRANGE)
                {
                    address.Type = SNMPADDRESSTYPE.IPRANGE;
                    address.End = address.Start;
                }
            }
        }

        /// <summary>Drops the addresses that start at one of the given IPs.</summary>
        public void RemoveAddresses(string[] aIP)
        {
            // Both sides pass through MP_IPFuncs.UnPadIP so they are compared in the same form; a
            // null array removes nothing.
            if (aIP != null)
                Addresses.RemoveAll(a => Array.Exists(aIP, ip => MP_IPFuncs.UnPadIP(ip) == MP_IPFuncs.UnPadIP(a.Start)));
        }
    }

    /// <summary>An address object (MP_Addresses): an IPv4 range from Start to End, or a query.</summary>
    public class SNMPAddress
    {
        public SNMPAddress()
        {
        }

        public SNMPAddress(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_Addresses_Idn"]);
            Name = dr["AddressName"] as string;
            Type = (SNMPADDRESSTYPE)Convert.ToInt32(dr["Type"]);
            Start = dr["StartAddress"] as string;
            End = dr["EndAddress"] as string;
            // OtherIdn is the one nullable column handled here: DBNull maps to NOT_EXIST, while
            // DBNull in Timeout or SubContainers would throw.
            Other = dr["OtherIdn"] is DBNull ? SNMPDatabase.NOT_EXIST : Convert.ToInt32(dr["OtherIdn"]);
            Timeout = Convert.ToInt32(dr["Timeout"]);
            User = dr["AddrUserName"] as string;
            Server = dr["LDAPServer"] as string;
            EncryptedPassword = dr["AddrPassword"] as string;
            Container = dr["Container"] as string;
            SubContainers = Convert.ToBoolean(dr["SubContainers"]);
        }

        public int Idn { get; set; } = SNMPDatabase.NOT_EXIST;
        public string Name { get; set; }
        public SNMPADDRESSTYPE Type { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public int Other { get; set; } = SNMPDatabase.NOT_EXIST;
        public int Timeout { get; set; }
        public string User { get; set; }
        public string Server { get; set; }
        public string EncryptedPassword { get; set; }
        public string Container { get; set; }
        public bool SubContainers { get; set; }
        public string CurrentDeviceID { get; set; } = "";
        public SNMPDatabase Database { get; set; }

        /// <summary>The scanned devices are linked to the core's records by their IP address.</summary>
        public string LinkAttribute => "Device.Network.TCPIP.Address";

        /// <summary>The address after sAddress in the range, or "" after End (and for anything but an IP range).</summary>
        public string GetNextAddress(string sAddress)
        {
            if (Type != SNMPADDRESSTYPE.IPRANGE || string.IsNullOrEmpty(End))
                return "";
            uint next = ToNumber(sAddress) + 1;
            if (next == 0 || next > ToNumber(End))
                return "";
            return new IPAddress(new[] { (byte)(next >> 24), (byte)(next >> 16), (byte)(next >> 8), (byte)next }).ToString();
        }

        private static uint ToNumber(string sAddress)
        {
            // IPAddress.Parse throws FormatException on text that is not an address, so a bad
            // Start or End surfaces as an exception from GetNextAddress.
            byte[] b = IPAddress.Parse(MP_IPFuncs.UnPadIP(sAddress)).GetAddressBytes();
            return (uint)b[0] << 24 | (uint)b[1] << 16 | (uint)b[2] << 8 | b[3];
        }
    }
}
