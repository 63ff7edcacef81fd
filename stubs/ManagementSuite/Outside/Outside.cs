// Stand-ins for the suite's small outside libraries: remote execution on agents (RAXfer: the core's agents are not
// rebuilt, so each request is recorded in DeviceCommand), the crypto facades, share credentials, the VPP cache service's
// contract, embedded-resource extraction, and one type for each namespace the parts only import.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.Shared.RAXfer
{
    /// <summary>
    /// Runs programs on machines through their agents. The agents are not rebuilt: a run is recorded in the core
    /// database's DeviceCommand table (by the machine's address) and reports no output.
    /// </summary>
    public static class RAXfer
    {
        static bool initialized;

        public static bool Initialize()
        {
            initialized = true;
            return true;
        }

        /// <summary>
        /// Records the run; 0 when it was recorded.
        /// </summary>
        public static int RemoteExeucte(string address, string user, string program, string parameters, bool wait, ref int exitCode, ref string output)
        {
            if (!initialized)
                return -1;
            int computerId = DBCache.db.ExecuteScalarP("select Computer_Idn from TCP where Address = ? or HostName = ?", 0, new object[] { address, address });
            DBCache.db.ExecuteInsert("DeviceCommand", new[] { "Computer_Idn", "DeviceName", "CommandType", "Arguments", "ConsoleUser_Idn", "Issued" },
                computerId, address, "RemoteExecute", program + " " + parameters, DBConsoleUser.CurrentUser.ID, DBCache.db.GetDate());
            exitCode = 0;
            output = string.Empty;
            return 0;
        }

        public static void Terminate()
        {
            initialized = false;
        }
    }

    /// <summary>
    /// Credentials kept as "domain\user:password" entries separated by ";", encrypted with the core's key.
    /// </summary>
    public static class UserInfo
    {
        public static bool GetUsers(string credentials, ref string[] domains, ref string[] users, ref string[] passwords)
        {
            string plain = CryptoHelper.Decrypt(credentials, 1);
            if (plain == null || plain == DataStrings.DecryptNotAvailable)
                return false;
            string[] entries = plain.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            domains = new string[entries.Length];
            users = new string[entries.Length];
            passwords = new string[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                int colon = entries[i].IndexOf(':');
                string account = colon < 0 ? entries[i] : entries[i].Substring(0, colon);
                passwords[i] = colon < 0 ? "" : entries[i].Substring(colon + 1);
                int slash = account.IndexOf('\\');
                domains[i] = slash < 0 ? "" : account.Substring(0, slash);
                users[i] = slash < 0 ? account : account.Substring(slash + 1);
            }
            return true;
        }
    }
}

namespace CyviVia.Crypto
{
    /// <summary>
    /// The cipher of the suite's metadata secrets: AES with the core's key (as CryptoHelper encrypts).
    /// </summary>
    public sealed class LDCipher : IDisposable
    {
        public static LDCipher GetInitializedLDMetaDecrypt()
        {
            return new LDCipher();
        }

        /// <summary>
        /// The secret's bytes decrypted (Base64 text of what the core's key encrypted); the bytes as they are when they
        /// are not encrypted.
        /// </summary>
        public byte[] CryptAllInOne(byte[] data)
        {
            string text = System.Text.Encoding.UTF8.GetString(data);
            string plain = CryptoHelper.Decrypt(text, 1);
            return plain == null || plain == DataStrings.DecryptNotAvailable ? data : System.Text.Encoding.UTF8.GetBytes(plain);
        }

        public void Dispose()
        {
        }
    }
}

namespace CYVIVIA.LDCrypto.Facade
{
    public static class LDMD5
    {
        public static byte[] GetHash(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
                return md5.ComputeHash(data);
        }

        public static byte[] GetHash(Stream stream)
        {
            using (MD5 md5 = MD5.Create())
                return md5.ComputeHash(stream);
        }
    }

    public static class LDSHA256
    {
        public static byte[] GetHash(Stream stream)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(stream);
        }
    }
}

namespace CyviVia.ManagementSuite.Information
{
    /// <summary>
    /// Credentials for reaching a machine's shares, from the core's store (RemoteCredentials).
    /// </summary>
    public class UNCAuthentication : IDisposable
    {
        public bool GetCredentialsRemote(string core, ICredentials credentials, string machine, out string username, out string password)
        {
            return RemoteCredentials.Get(core, credentials, machine, out username, out password);
        }

        public void Dispose()
        {
        }
    }
}

namespace CyviVia.ManagementSuite.Information.Data
{
    /// <summary>
    /// The information library's data types; the parts only import the namespace.
    /// </summary>
    public static class InformationData
    {
    }
}

namespace CyviVia.ManagementSuite.Database
{
    /// <summary>
    /// IPv4 addresses as the inventory keeps them: each part three digits ("010.001.002.003"), so they compare in order.
    /// </summary>
    public static class IpAddressString
    {
        public static string Pad(string address)
        {
            if (string.IsNullOrEmpty(address))
                return address;
            string[] parts = address.Split('.');
            return parts.Length == 4 ? string.Join(".", parts.Select(p => p.Trim().PadLeft(3, '0'))) : address;
        }

        public static string Unpad(string address)
        {
            if (string.IsNullOrEmpty(address))
                return address;
            string[] parts = address.Split('.');
            int value;
            return parts.Length == 4 && parts.All(p => int.TryParse(p, out value)) ? string.Join(".", parts.Select(p => int.Parse(p).ToString())) : address;
        }
    }

    public static class CoreApi
    {
        /// <summary>
        /// The core's install folder, with its separator at the end.
        /// </summary>
        public static string GetCoreLDMainPathFromRegistry()
        {
            string path = DBCache.db.LDMainPath;
            return path.EndsWith("\\") || path.EndsWith("/") ? path : path + Path.DirectorySeparatorChar;
        }
    }
}

namespace CyviVia.ManagementSuite
{
    /// <summary>
    /// Writes a resource embedded in an assembly (ResourcePath + "." + ResourceName) to a file in DestinationFolder.
    /// </summary>
    public class EmbeddedResourceExtractor
    {
        public string ResourcePath { get; set; }

        public string ResourceName { get; set; }

        public string DestinationFolder { get; set; }

        public static EmbeddedResourceExtractor Instance()
        {
            return new EmbeddedResourceExtractor();
        }

        /// <summary>
        /// Extracts the resource from the assembly file (found beside this one, or loaded); false when it has none.
        /// </summary>
        public bool ExtractFromAssembly(string assemblyFileName)
        {
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic &&
                string.Equals(Path.GetFileName(a.Location), assemblyFileName, StringComparison.OrdinalIgnoreCase));
            if (assembly == null)
            {
                string file = Path.Combine(Path.GetDirectoryName(typeof(EmbeddedResourceExtractor).Assembly.Location), assemblyFileName);
                if (!File.Exists(file))
                {
                    RollingLog.Log("EmbeddedResourceExtractor: no assembly {0} to extract {1} from", assemblyFileName, ResourceName);
                    return false;
                }
                assembly = Assembly.LoadFrom(file);
            }
            using (Stream resource = assembly.GetManifestResourceStream(ResourcePath + "." + ResourceName))
            {
                if (resource == null)
                    return false;
                Directory.CreateDirectory(DestinationFolder);
                using (FileStream file = File.Create(Path.Combine(DestinationFolder, ResourceName)))
                    resource.CopyTo(file);
                return true;
            }
        }
    }
}

namespace CyviVia.ManagementSuite.Data.VPPObjects
{
    /// <summary>
    /// What the Apple VPP service (loaded by reflection, absent here) returns: assets, licences, app information.
    /// </summary>
    public class AppleVPPAsset
    {
        public string adamIdStr;
        public string productTypeName;
        public int totalCount;
        public int assignedCount;
        public int availableCount;
    }

    public class AppleVPPLicense
    {
        public string adamId;
        public string serialNumber;
        public string deviceName;
        public string deviceType;
        public string deviceOS;
        public string deviceOSVersion;
        public string clientUserIdStr;
        public string userName;
    }

    public enum AssetFilter
    {
        all = 0, licenseInfo = 1,
    }

    public class AppInfo
    {
        public string trackName;
        public string version;
    }
}

namespace VPPCacheHelpers
{
    /// <summary>
    /// A request to the VPP cache service, written to its pipe as one line: "TokenID|IsFullUpdate|Data".
    /// </summary>
    public class VPPCacheInput
    {
        public VPPCacheInput(string data)
        {
            Data = data;
        }

        public string Data { get; set; }

        public int TokenID { get; set; }

        public bool IsFullUpdate { get; set; }

        public override string ToString()
        {
            return TokenID + "|" + IsFullUpdate + "|" + Data;
        }
    }
}

namespace CyviVia.ManagementSuite.Data.ClientDataStore
{
    /// <summary>
    /// A client's drive as its agent reports it (disk encryption information).
    /// </summary>
    /// <summary>
    /// What a device's agent keeps in the core's client data store (rows of CDSData by device id): named items, their
    /// data encrypted with the core's key.
    /// </summary>
    public class CDSClient
    {
        public string DeviceID { get; private set; }

        public List<CDSClientDataItem> ClientData { get; private set; }

        /// <summary>The store of the device, or null when the device keeps nothing there.</summary>
        public static CDSClient FindUsingDeviceID(string deviceId)
        {
            List<CDSClientDataItem> items = DBCache.db.ExecuteDataTableP("select Name, Data from CDSData where DeviceID = ?", deviceId ?? "").Rows.Cast<System.Data.DataRow>()
                .Select(r => new CDSClientDataItem { Name = Convert.ToString(r["Name"]), Data = Convert.ToString(r["Data"]) }).ToList();
            return items.Count == 0 ? null : new CDSClient { DeviceID = deviceId, ClientData = items };
        }
    }

    public class CDSClientDataItem
    {
        public string Name { get; set; }

        /// <summary>The item's bytes as Base64, encrypted with the core's key.</summary>
        public string Data { get; set; }

        public byte[] DecryptData()
        {
            return Convert.FromBase64String(CyviVia.ManagementSuite.Data.CryptoHelper.Decrypt(Data, CyviVia.ManagementSuite.Data.CryptoHelper.Strength.AES256));
        }
    }

    public class CDSClientData
    {
        public string Drive { get; set; }

        public string EncryptionMethod { get; set; }

        public string ProtectionStatus { get; set; }
    }
}

namespace CyviVia.ManagementSuite.Data.MODTypes
{
    /// <summary>
    /// The data layer's management-object types; the parts only import the namespace.
    /// </summary>
    public static class MODTypeNames
    {
    }
}

namespace CyviVia.ManagementSuite.APM
{
    /// <summary>
    /// The policy layer's own types; the parts only import the namespace.
    /// </summary>
    public static class ApmNames
    {
    }
}

namespace CyviVia.ManagementSuite.ScheduledTasks
{
    /// <summary>
    /// The console's scheduler of tasks (its panel host is not rebuilt).
    /// </summary>
    public interface ILANScheduler
    {
    }
}

namespace CyviVia.ManagementSuite.ScheduledTasks.Data
{
    public static class ScheduledTaskNames
    {
    }
}

namespace CyviVia.ManagementSuite.ResultCodes
{
    public static class ResultCodeNames
    {
    }
}

namespace CyviVia.ManagementSuite.SmtpEmail
{
    public static class SmtpEmailNames
    {
    }
}

namespace CyviVia.ManagementSuite.Shared
{
    public static class SharedNames
    {
    }
}

namespace CyviVia.ManagementSuite.Messaging
{
    public static class MessagingNames
    {
    }
}

namespace CyviVia.HelperUtils.Utilities
{
    public static class HelperUtilityNames
    {
    }
}

namespace CyviVia.Scheduler.Interfaces
{
    public static class SchedulerInterfaceNames
    {
    }
}

namespace Security
{
    public static class SecurityNames
    {
    }
}
