// Stand-in for the data layer's helpers: encryption with the core's key, strings, images, categories, scopes, task
// query resolution, device commands (recorded, as the core server is not rebuilt) and small lookups.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// Encryption with the core's own key: AES, the key kept (made on first use) in the core's KeyValue store.
    /// </summary>
    public static class CryptoHelper
    {
        public enum Strength
        {
            Default = 1, AES256 = 2,
        }

        const string KeyApplication = "Core";
        const string KeyName = "CoreEncryptionKey";

        static byte[] CoreKey()
        {
            KeyValue.KeyValue store = new KeyValue.KeyValue();
            try
            {
                return Convert.FromBase64String(store.GetStringValue2(DBCache.idb, KeyApplication, KeyName));
            }
            catch (KeyValue.KeyValueException)
            {
                byte[] key = new byte[32];
                using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                    random.GetBytes(key);
                store.SetStringValue2(DBCache.idb, KeyApplication, KeyName, Convert.ToBase64String(key));
                return key;
            }
        }

        /// <summary>
        /// The text encrypted with the core's key, as Base64 (the IV first).
        /// </summary>
        public static string EncryptWithCore(string plainText, int version)
        {
            if (plainText == null)
                return null;
            using (Aes aes = Aes.Create())
            {
                aes.Key = CoreKey();
                aes.GenerateIV();
                byte[] data = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
            }
        }

        public static string EncryptWithCore(string plainText, Strength strength)
        {
            return EncryptWithCore(plainText, (int)strength);
        }

        /// <summary>
        /// The text EncryptWithCore encrypted; DataStrings.DecryptNotAvailable when it cannot be decrypted.
        /// </summary>
        public static string Decrypt(string encrypted, int version)
        {
            if (string.IsNullOrEmpty(encrypted))
                return encrypted;
            try
            {
                byte[] data = Convert.FromBase64String(encrypted);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = CoreKey();
                    aes.IV = data.Take(16).ToArray();
                    byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
            {
                return DataStrings.DecryptNotAvailable;
            }
        }

        public static string Decrypt(string encrypted, Strength strength)
        {
            return Decrypt(encrypted, (int)strength);
        }
    }

    public static class DataStrings
    {
        /// <summary>
        /// What a secret that cannot be decrypted reads as.
        /// </summary>
        public const string DecryptNotAvailable = "<decrypt not available>";
        public const string Global_AllDevices = "All devices";
        public const string DefaultDashboardsGroupName = "Default dashboards";
        public const string ChartLabelNDaysAgo = "{0} days ago";
    }

    /// <summary>
    /// The data layer's string table, which has no texts here: a string is its key.
    /// </summary>
    public static class DataResources
    {
        public static string GetString(string key)
        {
            return key;
        }
    }

    public static class DataCompression
    {
        /// <summary>
        /// The image in Base64 text of its GZip-compressed bytes.
        /// </summary>
        public static string ImageToCompressedBase64String(Image image)
        {
            using (MemoryStream compressed = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(compressed, CompressionMode.Compress, true))
                    image.Save(zip, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(compressed.ToArray());
            }
        }

        public static Image ImageFromCompressedBase64String(string text)
        {
            using (MemoryStream compressed = new MemoryStream(Convert.FromBase64String(text)))
            using (GZipStream unzip = new GZipStream(compressed, CompressionMode.Decompress))
            using (MemoryStream plain = new MemoryStream())
            {
                unzip.CopyTo(plain);
                plain.Position = 0;
                return new Bitmap(Image.FromStream(plain));
            }
        }
    }

    public static class ImageTools
    {
        public static Image LoadImage(string path)
        {
            using (Image image = Image.FromFile(path))
                return new Bitmap(image);
        }

        public static Image GetImageFromImageURL(string url)
        {
            return GetImageFromImageURL(url, false);
        }

        /// <summary>
        /// The image the URL (or file path) serves; null when it cannot be had and quietly is set.
        /// </summary>
        public static Image GetImageFromImageURL(string url, bool quietly)
        {
            try
            {
                if (!url.IsURL())
                    return LoadImage(url);
                using (WebClient client = new WebClient())
                using (MemoryStream stream = new MemoryStream(client.DownloadData(url)))
                using (Image image = Image.FromStream(stream))
                    return new Bitmap(image);
            }
            catch (Exception) when (quietly)
            {
                return null;
            }
        }

        public static Image ResizeImageAndPreserveAspectRatio(Image image, int maxWidth, int maxHeight)
        {
            double scale = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
            Bitmap resized = new Bitmap(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
            using (Graphics graphics = Graphics.FromImage(resized))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, resized.Width, resized.Height);
            }
            return resized;
        }

        public static Image ResizeImageAndPreserveAspectRatio(Image image, Size size)
        {
            return ResizeImageAndPreserveAspectRatio(image, size.Width, size.Height);
        }

        /// <summary>
        /// Saves the image (in the format its file extension names, else PNG); false when it cannot.
        /// </summary>
        public static bool SaveImage(string path, Image image)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                string extension = Path.GetExtension(path).ToLowerInvariant();
                ImageFormat format = extension == ".jpg" || extension == ".jpeg" ? ImageFormat.Jpeg : extension == ".gif" ? ImageFormat.Gif :
                    extension == ".bmp" ? ImageFormat.Bmp : extension == ".ico" ? ImageFormat.Icon : ImageFormat.Png;
                image.Save(path, format);
                return true;
            }
            catch (Exception e) when (e is IOException || e is ExternalException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static ImageFormat GetImageFormat(Image image)
        {
            foreach (ImageFormat format in new[] { ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Bmp, ImageFormat.Icon })
                if (image.RawFormat.Guid == format.Guid)
                    return format;
            return ImageFormat.Png;
        }
    }

    /// <summary>
    /// A user-list item (UserList): a package category or report category, with its settings.
    /// </summary>
    public class LinkUserListItem
    {
        public const string CategoryImageName = "CategoryImage";

        public LinkUserListItem()
        {
        }

        public LinkUserListItem(int id, string name, LinkUserListItemType type)
        {
            ID = id;
            Name = name;
            Type = type;
        }

        public LinkUserListItemType Type;

        public override string ToString()
        {
            return Name;
        }

        public int ID;
        public string Name;
        public NameValueList Settings = new NameValueList();
    }

    public class LinkDataManager
    {
        readonly LinkUserListItemType type;

        LinkDataManager(LinkUserListItemType type)
        {
            this.type = type;
        }

        public static LinkDataManager Instance(LinkUserListItemType type)
        {
            return new LinkDataManager(type);
        }

        static LinkUserListItem FromRow(DataRow row)
        {
            string settings = row.GetString("Settings");
            return new LinkUserListItem
            {
                ID = row.GetInt("UserList_Idn"),
                Name = row.GetString("ListItemName"),
                Settings = string.IsNullOrEmpty(settings) ? new NameValueList() : PolicySerialization.FromString<NameValueList>(settings),
            };
        }

        /// <summary>
        /// The category with the name; throws when there is none.
        /// </summary>
        public LinkUserListItem CategoryFromName(string name)
        {
            DataRow row = DBCache.db.ExecuteRowP("select * from UserList where ListItemName = ? and ItemType = ?", name, (int)type);
            if (row == null)
                throw new ArgumentException("There is no category " + name + ".", "name");
            return FromRow(row);
        }

        /// <summary>
        /// The items of this kind.
        /// </summary>
        public List<LinkUserListItem> UserListItems
        {
            get { return DBCache.db.ExecuteDataTableP("select * from UserList where ItemType = ? order by ListItemName", (int)type).Rows.Cast<DataRow>().Select(FromRow).ToList(); }
        }

        /// <summary>
        /// Adds a category of this kind with the name; its id.
        /// </summary>
        public int AddCategory(string name)
        {
            return DBCache.db.ExecuteInsert("UserList", new[] { "ListItemName", "ItemType", "Settings" }, name, (int)type, PolicySerialization.ToString(new NameValueList()));
        }

        /// <summary>
        /// Deletes the category with the id.
        /// </summary>
        public void DeleteCategory(int id)
        {
            DBCache.db.ExecuteNonQueryP("delete from UserList where UserList_Idn = ? and ItemType = ?", id, (int)type);
        }

        /// <summary>
        /// Saves the items' names and settings.
        /// </summary>
        public void UpdateCategories(List<LinkUserListItem> items)
        {
            foreach (LinkUserListItem item in items)
                DBCache.db.ExecuteNonQueryP("update UserList set ListItemName = ?, Settings = ? where UserList_Idn = ?", item.Name, PolicySerialization.ToString(item.Settings), item.ID);
        }
    }

    public static class TaskUtils
    {
        /// <summary>
        /// This machine's time zone as an offset from GMT, such as "GMT+01:00".
        /// </summary>
        public static string GetGMTTimeZone()
        {
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
            return "GMT" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
        }

        /// <summary>
        /// The name of the manifest the agent gets for the task's package.
        /// </summary>
        public static string TaskManifestFileName(int taskId, int packageId)
        {
            return string.Format("task{0}_package{1}.xml", taskId, packageId);
        }
    }

    public static class UserSessionCache
    {
        /// <summary>
        /// The credentials of the console user's session.
        /// </summary>
        public static ICredentials GetNetworkCredentials()
        {
            return CredentialCache.DefaultNetworkCredentials;
        }
    }

    /// <summary>
    /// Package files the core answers for: a file in cloud storage ("S3:bucket:\path", "AZ:container:/path") through
    /// the software-distribution layer's own cloud API, as the core does; a web file's URL as it is.
    /// </summary>
    public static class WebServiceHelper
    {
        const string CloudPackageClass = "CyviVia.ManagementSuite.SoftwareDistribution.Business.Package, CyviVia.ManagementSuite.SoftwareDistribution.Business";

        static bool IsCloudPath(string path)
        {
            return path != null && (path.StartsWith("S3:", StringComparison.OrdinalIgnoreCase) || path.StartsWith("AZ:", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Calls the cloud API method on the storage the path names, with the object's path in the storage first.
        /// </summary>
        static object CallCloudApi(string path, string method, params object[] args)
        {
            object[] instanceArgs = { path, "" };
            object api = Type.GetType(CloudPackageClass, true).GetMethod("GetCloudApiInstance").Invoke(null, instanceArgs);
            if (api == null)
                return null;
            Type contract = api.GetType().GetInterfaces().First(i => i.Name == "ICloudPackageApi");
            return contract.GetMethod(method).Invoke(api, new[] { instanceArgs[1] }.Concat(args).ToArray());
        }

        public static bool PkgCloudFileExists(string core, ICredentials credentials, string url)
        {
            if (IsCloudPath(url))
                return Equals(CallCloudApi(url, "IsFileExists"), true);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                request.Credentials = credentials;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    return response.StatusCode == HttpStatusCode.OK;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public static string PkgCloudDownloadUrl(string core, ICredentials credentials, string url, DateTime expires, int protocol)
        {
            return IsCloudPath(url) ? (string)CallCloudApi(url, "GetDownloadURL", expires, protocol) : url;
        }

        /// <summary>
        /// The protocol the URL's scheme stands for: 1 for https, 0 otherwise.
        /// </summary>
        public static int PkgAZBlobProtocol(string core, ICredentials credentials, string url)
        {
            return url != null && url.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
        }

        /// <summary>
        /// Has the core give the package its Guid; here the core is the local database, which gave it when it saved the
        /// package: true when the package has one.
        /// </summary>
        public static bool PkgCloudGetGUID(string core, ICredentials credentials, int packageId)
        {
            DataRow row = DBCache.db.ExecuteRowP("select Guid from PACKAGE where PACKAGE_IDN = ?", packageId);
            return row != null && !string.IsNullOrEmpty(row.GetString("Guid"));
        }

        public static bool PkgDownloadFileToLocal(string core, ICredentials credentials, string url, string destination)
        {
            if (IsCloudPath(url))
                return Equals(CallCloudApi(url, "DownloadFileToLocal", destination, true), true);
            try
            {
                using (WebClient client = new WebClient { Credentials = credentials })
                    client.DownloadFile(url, destination);
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Credentials for reaching machines and shares (RemoteCredential, passwords encrypted with the core's key).
    /// </summary>
    public static class RemoteCredentials
    {
        public static bool Get(string core, ICredentials credentials, string machine, out string username, out string password)
        {
            DataRow row = DBCache.db.ExecuteRowP("select Username, Password from RemoteCredential where MachineName = ?", machine);
            username = row == null ? null : row.GetString("Username");
            password = row == null ? null : CryptoHelper.Decrypt(row.GetString("Password"), 1);
            return row != null;
        }
    }

    /// <summary>
    /// Makes the process offer TLS 1.2 to the servers it reaches, once.
    /// </summary>
    public sealed class TLSHandlerSingleton
    {
        static readonly Lazy<TLSHandlerSingleton> instance = new Lazy<TLSHandlerSingleton>(() => new TLSHandlerSingleton());

        TLSHandlerSingleton()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        public static TLSHandlerSingleton Instance
        {
            get { return instance.Value; }
        }
    }

    /// <summary>
    /// A scope, a named set of machines (ScopeComputer), and which machines console users may see: a user with scopes
    /// (ConsoleUserScope) sees their machines; a user with none sees all.
    /// </summary>
    public class Scope2
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The scopes the current user may use: the user's own, or every scope for a user with none.
        /// </summary>
        public static List<Scope2> GetUserAllowedScopes(bool includeAll)
        {
            string where = IsCurrentUserScoped() ? " where Scope_Idn in (" + GetUserScopeIDs(DBConsoleUser.CurrentUser.ID) + ")" : "";
            return DBCache.db.ExecuteDataTable("select Scope_Idn, Name from Scope" + where + " order by Name").Rows.Cast<DataRow>()
                .Select(r => new Scope2 { ID = r.GetInt("Scope_Idn"), Name = r.GetString("Name") }).ToList();
        }

        public static Dictionary<int, Scope2> GetUserAllowedScopesCached()
        {
            return GetUserAllowedScopes(true).ToDictionary(s => s.ID);
        }

        /// <summary>
        /// The entry that stands for all devices (no scope).
        /// </summary>
        public static Scope2 CreateDummyAllUsersScope()
        {
            return new Scope2 { ID = 0, Name = "All devices" };
        }

        /// <summary>
        /// The BNF condition (to append to another) that keeps the devices of the scope; "" for all devices (0).
        /// </summary>
        public static string GetDALScopeFilter(int scopeIdn)
        {
            return scopeIdn > 0 ? " AND \"Computer\".\"ID\" IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn = " + scopeIdn.ToString(CultureInfo.InvariantCulture) + ")" : "";
        }

        /// <summary>
        /// Whether the console user sees only the machines of scopes.
        /// </summary>
        public static bool IsCurrentUserScoped()
        {
            return GetUserScopeIDs(DBConsoleUser.CurrentUser.ID) != "";
        }

        /// <summary>
        /// The scopes that hold the device.
        /// </summary>
        public static List<int> GetMachineScopes(int computerIdn)
        {
            return DBCache.db.ExecuteDataTableP("select distinct Scope_Idn from ScopeComputer where Computer_Idn = ? order by Scope_Idn", computerIdn)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
        }

        /// <summary>
        /// The user's scopes as a comma-separated list; "" when the user has none.
        /// </summary>
        public static string GetUserScopeIDs(int consoleUserId)
        {
            return GenericListTools.ListToCSV(DBCache.db.ExecuteDataTableP("select Scope_Idn from ConsoleUserScope where ConsoleUser_Idn = ?", consoleUserId)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
        }
    }

    /// <summary>
    /// The scope a task's targets are limited to: its scope user's scopes.
    /// </summary>
    public class TaskScope
    {
        readonly int taskId;

        public TaskScope(CyviViaDatabase db, int taskId)
        {
            this.taskId = taskId;
        }

        /// <summary>
        /// A query of the computer ids in the task's scope (computer_idn), or "" when the task is not limited.
        /// </summary>
        public string GetScopeComputerSubQuery()
        {
            string scopes = "select c.Scope_Idn from ConsoleUserScope c, LD_TASK t where c.ConsoleUser_Idn = t.ScopeUser_Idn and t.LD_TASK_IDN = " + taskId;
            if (DBCache.db.ExecuteScalar("select count(*) from (" + scopes + ")") == 0)
                return "";
            return "select distinct Computer_Idn as computer_idn from ScopeComputer where Scope_Idn in (" + scopes + ")";
        }
    }

    /// <summary>
    /// Resolution of the queries tasks target into SCHEDULED_QUERY_RESULT.
    /// </summary>
    public class APMAPI
    {
        /// <summary>
        /// The computers the saved query finds among those the console user may see.
        /// </summary>
        public void GetMachines(int queryId, out int[] machines)
        {
            Queries.Query query = new Queries.Query(DBCache.db, queryId);
            query.DoQuery(DBConsoleUser.CurrentUser.ID, new[] { "Computer.ID" });
            machines = query.Items.Tables[0].Rows.Cast<DataRow>().Select(r => r.GetInt("Computer_Idn")).ToArray();
        }

        /// <summary>
        /// The computers of the device group.
        /// </summary>
        public void GetDeviceGroupMachines(int groupId, out int[] machines)
        {
            machines = DBCache.db.ExecuteDataTableP("select Computer_Idn from CustomGroupComputer where CustomGroup_Idn = ?", groupId)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
        }

        static void Store(int queryType, int queryId, IEnumerable<int> computerIds)
        {
            new ScheduledQueriesTempTable().UpdateTargets(computerIds.ToArray(), queryType, queryId);
        }

        public static void ResolveDbQueryMachines2(int queryId, int scopeUserId)
        {
            Queries.Query query = new Queries.Query(DBCache.db, queryId);
            query.DoQuery(scopeUserId, new[] { "Computer.ID" });
            Store(TaskQuery.DbQueryType, queryId, query.Items.Tables[0].Rows.Cast<DataRow>().Select(r => r.GetInt("Computer_Idn")));
        }

        /// <summary>
        /// The computers of the device group (a custom group of computers).
        /// </summary>
        public static void ResolveDeviceGroupMachines2(int groupId)
        {
            Store(TaskQuery.DatabaseDeviceGroupQueryType, groupId, DBCache.db.ExecuteDataTableP("select Computer_Idn from CustomGroupComputer where CustomGroup_Idn = ?", groupId)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        /// <summary>
        /// The computers of the scope.
        /// </summary>
        public static void ResolveScope2(int scopeId)
        {
            Store(TaskQuery.DatabaseScopeQuery, scopeId, DBCache.db.ExecuteDataTableP("select Computer_Idn from ScopeComputer where Scope_Idn = ?", scopeId)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
        }
    }

    /// <summary>
    /// Status kept from before directory targeting changed (MigratedAPMStatus), given back to the targets.
    /// </summary>
    public static class MigratedAPMStatus
    {
        public static void RestoreLostLdapStatus(int taskId)
        {
            DBCache.db.ExecuteNonQueryP("update LD_TASK_MACHINE set MAC_STATUS = (select s.MAC_STATUS from MigratedAPMStatus s where s.LD_TASK_IDN = LD_TASK_MACHINE.LD_TASK_IDN " +
                "and s.COMPUTER_IDN = LD_TASK_MACHINE.COMPUTER_IDN), MAC_RETCODE = (select s.MAC_RETCODE from MigratedAPMStatus s where s.LD_TASK_IDN = LD_TASK_MACHINE.LD_TASK_IDN " +
                "and s.COMPUTER_IDN = LD_TASK_MACHINE.COMPUTER_IDN) where LD_TASK_IDN = ? and MAC_STATUS = ? and COMPUTER_IDN in (select COMPUTER_IDN from MigratedAPMStatus where LD_TASK_IDN = ?)",
                taskId, (int)MACSTATUS.WAITING, taskId);
            DBCache.db.ExecuteNonQueryP("delete from MigratedAPMStatus where LD_TASK_IDN = ?", taskId);
        }
    }

    public static class Messages
    {
        /// <summary>
        /// The text of a machine's result code: the system's message for it.
        /// </summary>
        public static string LoadMachineResult(int code)
        {
            return new Win32Exception(code).Message;
        }
    }

    public static partial class UnManagedApi
    {
        /// <summary>
        /// Whether the inventory found the machine by discovery only (its scan type says unmanaged).
        /// </summary>
        public static bool IsUnmanagedMachine(string scanType)
        {
            return string.Equals(scanType, "Unmanaged", StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class SystemPackages
    {
        /// <summary>
        /// The package id of a task that has no known package.
        /// </summary>
        public const int UnknownPackageNum = -1;
    }

    public static class ScheduledQueryTable
    {
        /// <summary>
        /// The queries (Query_Type, Query_Idn) the tasks of the status target.
        /// </summary>
        public static DataTable ScheduledQueriesByTaskStatus(int status)
        {
            return DBCache.db.ExecuteDataTableP("select distinct q.QUERY_TYPE as Query_Type, q.QUERY_IDN as Query_Idn from LD_TASK_QUERY q, LD_TASK t " +
                "where q.LD_TASK_IDN = t.LD_TASK_IDN and t.TASK_STATUS = ?", status);
        }
    }

    /// <summary>
    /// The machines a task's prerequisites allow (ALLOWED_MACHINES).
    /// </summary>
    public static class AllowedMachines
    {
        public static void UpdateAllowedMachines2(int taskId, IEnumerable<int> computerIds)
        {
            DBCache.db.ExecuteNonQueryP("delete from ALLOWED_MACHINES where LD_TASK_IDN = ?", taskId);
            foreach (int computerId in computerIds ?? new int[0])
                DBCache.db.ExecuteInsert("ALLOWED_MACHINES", new[] { "LD_TASK_IDN", "COMPUTER_IDN" }, taskId, computerId);
        }
    }

    /// <summary>
    /// What the core last heard from each agent (AgentState: Computer_Idn, State 1 online, 2 offline).
    /// </summary>
    public sealed class AgentStateSingleton
    {
        static readonly AgentStateSingleton instance = new AgentStateSingleton();

        public static AgentStateSingleton Instance
        {
            get { return instance; }
        }

        int State(MACHINE_DATA machine)
        {
            return DBCache.db.ExecuteScalarP("select State from AgentState where Computer_Idn = ?", 0, new object[] { machine.objid });
        }

        public bool IsOnline(MACHINE_DATA machine)
        {
            return State(machine) == 1;
        }

        public bool IsOffline(MACHINE_DATA machine)
        {
            return State(machine) == 2;
        }

        public bool IsUnknown(MACHINE_DATA machine)
        {
            int state = State(machine);
            return state != 1 && state != 2;
        }
    }

    /// <summary>
    /// When package hashes were last cleared (KeyValue), which tells the cores to hash again.
    /// </summary>
    public class ClearHashData
    {
        public void SetLastHashClearTimeToNow()
        {
            new KeyValue.KeyValue().SetStringValue2(DBCache.idb, "SWD", "LastHashClearTime", DBCache.db.GetDate().ToString("o"));
        }
    }

    /// <summary>
    /// What the console asks a device's agent through the core's REST API: the core is not rebuilt, so each request is
    /// recorded in DeviceCommand and has no answer, but for the device's disk encryption keys, which the core answers
    /// from its client data store.
    /// </summary>
    public class RESTfulApi
    {
        public T PostType<T>(string uri, string body = null)
        {
            int computerId = 0;
            int open = uri.IndexOf('('), close = uri.IndexOf(')');
            if (uri.StartsWith("Devices(") && close > open)
                int.TryParse(uri.Substring(open + 1, close - open - 1), out computerId);
            string command = close > 0 && close + 2 <= uri.Length ? uri.Substring(close + 2) : uri;
            DBCache.db.ExecuteInsert("DeviceCommand", new[] { "Computer_Idn", "CommandType", "Arguments", "ConsoleUser_Idn", "Issued" },
                computerId, command, body, DBConsoleUser.CurrentUser.ID, DBCache.db.GetDate());
            if (command == "GetClientDiskEncryptionKeys")
                return (T)(object)DiskEncryptionKeys(computerId);
            return default(T);
        }

        /// <summary>The device's items of the client data store but its bypass codes, decrypted: JSON of key by protector.</summary>
        static string DiskEncryptionKeys(int computerId)
        {
            ClientDataStore.CDSClient client = ClientDataStore.CDSClient.FindUsingDeviceID(
                DBCache.db.ExecuteScalarP<string>("select DeviceID from Computer where Computer_Idn = ?", "", computerId));
            Dictionary<string, string> keys = client == null ? new Dictionary<string, string>()
                : client.ClientData.Where(i => !i.Name.Contains("Bypass Code")).ToDictionary(i => i.Name, i => Encoding.UTF8.GetString(i.DecryptData()));
            return new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(keys);
        }
    }

    /// <summary>
    /// An app's metadata as the app store describes it.
    /// </summary>
    public class AppMetadata
    {
        public long AppID;
        public string Name;
        public string Version;

        public static AppMetadata FromXmlString(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlElement root = document.DocumentElement;
            Func<string, string> text = name => root[name] == null ? null : root[name].InnerText;
            long id;
            return new AppMetadata { AppID = long.TryParse(text("AppID"), out id) ? id : 0, Name = text("Name"), Version = text("Version") };
        }
    }

    /// <summary>
    /// The core's information as the data layer names it (the core database object implements it).
    /// </summary>
    public interface ILDCore
    {
        string CoreName { get; }
    }
}

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>Converts a date for a BNF clause the way the query layer reads dates (sortable, local time).</summary>
    public static class LanguageHelper
    {
        public static string GetLocalizedDateString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A page of a task's property sheet that offers the task in the user portal (how it runs there).</summary>
    public interface IPortalOptionsPanel
    {
        PolicyOperationMode SelectedOperationMode { get; }
    }

    /// <summary>
    /// A task's options that override the defaults, as a task's settings are exported and given to new tasks.
    /// </summary>
    public class OverridesContainer
    {
        public NameValueList Overrides = new NameValueList();

        public ClientPolicy ClientPolicy = new ClientPolicy();

        public string UI;

        public ETask.TaskTypeEnum TaskType;
    }
}

namespace CyviVia.ManagementSuite.Validation
{
    public static class IPAddress
    {
        /// <summary>Whether the text is an IPv4 address in dotted decimal form (four numbers 0-255).</summary>
        public static bool ValidDottedDecimal(string address)
        {
            string[] parts = (address ?? "").Split('.');
            byte number;
            return parts.Length == 4 && parts.All(p => p.Length > 0 && p.Length <= 3 && p.All(char.IsDigit) && byte.TryParse(p, out number));
        }
    }
}

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>Counts of devices by their latest scans (the charts' scan kinds).</summary>
    public class DeviceCounts
    {
        public enum ScanTypeEnum
        {
            Inventory = 0, InventoryScan = 1, PatchScan = 2, VULnerabilityScan = 3, VuLScan = 4, Tagging = 5,
        }
    }
}
