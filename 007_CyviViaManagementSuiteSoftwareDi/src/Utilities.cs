/*
 * Static helpers for the software distribution business layer. They cover typed reads and writes
 * of app/key settings through a fresh KeyValue object against DBCache.idb, a permission gate built
 * on one of those settings, and a flag that resets cached permission state when the core or the
 * console user changes. They also turn an IPv4 CIDR subnet into its first and last addresses, hash
 * files with managed MD5 or a native SHA256 export and combine those hashes into a directory
 * manifest, swap a VPP token across Mac packages, and cache XmlSerializer instances per type.
 * HashDirectoryFiles sets the DLL search directory before any hashing, so the native hash library
 * can be found when it first loads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using CyviVia.ManagementSuite.APM.Interfaces;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Information;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Apm;
using System.Security.Cryptography;
using System.Text;
using System.Dynamic;
using CyviVia.ManagementSuite.Diagnostics;
using System.Net;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Serialization;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class Utilities
    {
        public enum HashTypes
        {
            MD5,
            SHA256
        };

        /// <summary>
        /// Native export that fills the caller's 32-byte buffer with the file's SHA256 digest and
        /// returns false when it cannot.
        /// </summary>
        [DllImport(@"LDHashUtil_x64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = @"GetSha256HashForFile")]
        private static extern bool GetSHA256HashForFile(String filePath, Byte[] hash);

        /// <summary>
        /// Win32 call that adds a folder to the process DLL search path. It only affects native
        /// libraries loaded after the call.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);
        
        

        /// <summary>
        /// Removes the value stored under app and key. Every wrapper below builds a new KeyValue
        /// per call and lets both KeyValueException and other exceptions reach the caller.
        /// </summary>
        public static void DeleteKeyValuePair(string app, string key)
        {
            try
            {
                KeyValue.KeyValue kvCache = new KeyValue.KeyValue();
                kvCache.DeleteValue2(DBCache.idb, app, key);
            }
            catch (KeyValueException kexc)
            {
                throw kexc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        public static void SaveKeyValuePair(string app, string key, string value)
        {
            try
            {
                KeyValue.KeyValue kvCache = new KeyValue.KeyValue();
                kvCache.SetStringValue2(DBCache.idb, app, key, value);
            }
            catch (KeyValueException kexc)
            {
                throw kexc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        public static void SaveKeyValuePair(string app, string key, int value)
        {
            try
            {
                KeyValue.KeyValue kvCache = new KeyValue.KeyValue();
                kvCache.SetIntValue2(DBCache.idb, app, key, value);

            }
            catch (KeyValueException kexc)
            {
                throw kexc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// Any failure to read, including a lookup failure reported as KeyValueException, reaches
        /// the caller rather than a default value.
        /// </summary>
        public static string GetStringKeyValuePair(string app, string key)
        {
            try
            {
                KeyValue.KeyValue kvCache = new KeyValue.KeyValue();
                return kvCache.GetStringValue2(DBCache.idb, app, key);

            }
            catch (KeyValueException kexc)
            {
                throw kexc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        public static int GetIntKeyValuePair(string app, string key)
        {
            try
            {
                KeyValue.KeyValue kvCache = new KeyValue.KeyValue();
                return kvCache.GetIntValue2(DBCache.idb, app, key);
            }
            catch (KeyValueException kexc)
            {
                throw kexc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// The setting works as an on/off switch. A value above zero restricts modification to
        /// users with admin rights, while zero or a negative value allows everyone. A
        /// KeyValueException on the read also allows modification, but other exceptions propagate.
        /// For example, a flag of 1 and a non-admin console user gives false.
        /// </summary>
        public static bool CanUserModify(string enableApp, string enableKey)
        {
            try
            {
                KeyValue.KeyValue kvCache = new KeyValue.KeyValue();
                int retVal = kvCache.GetIntValue2(DBCache.idb, enableApp, enableKey);
                if (retVal > 0)
                {
                    User user = new User(DBConsoleUser.CurrentUser.ID);
                    return user.HasAdminRights();
                }
                return true;
            }
            catch (KeyValueException)
            {
                return true;
            }
        }

        
        /// <summary>
        /// Snapshot of the core name and user name last seen by IsCoreOrUserChanged.
        /// </summary>
        static string _coreName = null;
        static string _userName = null;
        /// <summary>
        /// Nullable caches where null means not yet determined. IsCoreOrUserChanged resets both to
        /// null whenever the core or user differs from the snapshot.
        /// </summary>
        internal static bool? bEnableReturnCodeTemplateModification = null;
        internal static bool? bEnableTaskModification = null;
        public static bool IsCoreOrUserChanged
        {
            get
            {
                // The getter has side effects. The first call sees a null snapshot and returns
                // true, then refreshes the snapshot and clears both caches. Later calls return
                // false until the core or user name changes, so only one caller observes each
                // change.
                if(_coreName == null || _coreName != ((Database.Database)DBCache.db).CoreName || _userName != DBCache.CurrentUserName)
                {
                    _coreName = ((Database.Database)DBCache.db).CoreName;
                    _userName = DBCache.CurrentUserName;
                    bEnableReturnCodeTemplateModification = null;
                    bEnableTaskModification = null;
                    return true;
                }
                return false;
            }
        }

        public static bool StartEndIPFromSubnet(string subnetId, out string ipStart, out string ipEnd)
        {
            // Both outputs are empty strings on every false return.
            ipStart = string.Empty;
            ipEnd = string.Empty;
            try
            {
                //format of subnetId is n.n.n.n/cidr
                var subnetParts = subnetId.Split(new string[] { "/" }, StringSplitOptions.None);
                // A missing or repeated slash gives the wrong number of parts, which is logged and
                // rejected.
                if (subnetParts.Length != 2)
                {
                    RollingLog.Log("StartEndIPFromSubnet: invalid subnet ID format {0}", subnetId);
                    return false;
                }

                var ip = IPAddress.Parse(subnetParts[0]);
                // The CIDR prefix sets that many leading mask bits; e.g. /24 gives 0xFFFFFF00. The
                // shift is done on a 64-bit value so that a prefix of 32 gives all ones
                // rather than 0.
                uint mask = ~(uint)((ulong)uint.MaxValue >> Convert.ToInt32(subnetParts[1]));

                byte[] ipAdressBytes = ip.GetAddressBytes();
                byte[] maskBytes = BitConverter.GetBytes(mask);
                // BitConverter gives host byte order, which is least significant byte first on a
                // little-endian machine. Reversing it puts the most significant byte first,
                // matching GetAddressBytes.
                Array.Reverse(maskBytes);

                byte[] startIPAddress = new byte[ipAdressBytes.Length];
                byte[] endIPAddress = new byte[ipAdressBytes.Length];
                for (var i = 0; i < ipAdressBytes.Length; i++)
                {
                    startIPAddress[i] = (byte)(ipAdressBytes[i] & maskBytes[i]);
                    endIPAddress[i] = (byte)(ipAdressBytes[i] | ~maskBytes[i]);
                }
                ipStart = new IPAddress(startIPAddress).ToString();
                ipEnd = new IPAddress(endIPAddress).ToString();
                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("StartEndIPFromSubnet: exception - {0}", e.Message);
                return false;
            }

        }

        public static string ToZeroPadedAddress(string ip)
        {
            var ipParts = ip.Split(new string[] { "." }, StringSplitOptions.None);
            Func<string, string> addZero = p =>
            {
                switch (p.Length)
                {
                    case 1:
                        return "00" + p;
                    case 2:
                        return "0" + p;
                    default:
                        return p;
                }
            };
            for (var i = 0; i < ipParts.Length; i++)
                ipParts[i] = addZero(ipParts[i]);

            return String.Join(".", ipParts);
        }
        /// <summary>
        /// Appends the lowercased extension unless the string already ends with it, ignoring case.
        /// ("Setup.EXE", ".exe") is returned unchanged, while ("setup", ".MSI") becomes
        /// "setup.msi".
        /// </summary>
        public static Func<string, string, string> AppendExtensionIfNecessary = (s, extension) => (s.ToLower().EndsWith(extension.ToLowerInvariant()) ? s : s + extension.ToLowerInvariant());

        /// <summary>
        /// Lowercases the whole string first, so ToTitleCase also rewrites all-caps words. Using
        /// the current thread culture, "HELLO WORLD" becomes "Hello World".
        /// </summary>
        public static Func<string, string> CamelCase = s => Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(s.ToLowerInvariant());


        public static Func<string, string> URLEncode = (url) => url.URLEncode();
        public static Func<string, string> URLDecode = (url) => url.URLDecode();
        public static Func<string, string> URLFileName = (url) => url.URLFileName();

        // represents a windows encoded MD5
        public static string MD5HashFile(string path, int iNthByte = 0)
        {
            // Result is 32 uppercase hex characters. A null, empty or missing path, or any
            // exception, yields an empty string, and exceptions are logged first.
            try
            {
                if (path.IsNullOrEmpty() || !System.IO.File.Exists(path))
                {
                    return string.Empty;
                }

                Byte[] theData = System.IO.File.ReadAllBytes(path);
                // Only bytes at zero-based indexes n-1, 2n-1 and so on are hashed. For n = 4 and a
                // 10-byte file that means indexes 3 and 7. Zero or a negative n hashes the whole
                // file.
                if (iNthByte > 0)
                {
                    IEnumerable<byte> hashMe = theData.Where((x, i) => (i + 1) % iNthByte == 0);   // e.g. if the iNthByte == 64, then it's the last byte of every block.
                    theData = hashMe.ToArray();
                }
                MD5 hash = MD5.Create();
                Byte[] hashed = hash.ComputeHash(theData);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashed.Length; i++)
                {
                    sb.Append(hashed[i].ToString("X2"));
                }

                return sb.ToString();
            }
            catch (Exception excep)
            {
                excep.LogExceptionWithStack();
                return string.Empty;
            }
        }

        // represents a Base64 encoded SHA 256
        public static string SHA256HashFile(string fullPath)
        {
            try
            {
                Byte[] hash = new Byte[32]; //SHA256 are 32 bytes
                if(!GetSHA256HashForFile(fullPath, hash))
                {
                    RollingLog.Log("Utilities.SHA256HashFile: failed to calculate hash for file [" + fullPath + "]");
                    return string.Empty;
                }
                // 32 digest bytes encode to a 44-character Base64 string. A false return from the
                // native call is logged and gives an empty string.
                return Convert.ToBase64String(hash);
            }
            catch (Exception excep)
            {
                excep.LogExceptionWithStack();
                return string.Empty;
            }
        }

        //returns: {relative file path}|{SHA256 or MD5 sum} pairs separated by :
        public static string HashDirectoryFiles(string directory, HashTypes ht, params string[] masks)
        {
            try
            {
                // Runs before any hashing so the native SHA256 library is looked up in the core
                // main folder when it first loads.
                SetDllDirectory(CoreApi.GetCoreLDMainPathFromRegistry());
                if (!Directory.Exists(directory))
                {
                    RollingLog.Log("Utilities.HashDirectoryFiles: Unable to hash directory, directory [" + directory + "] doesn't exist");
                    return string.Empty;
                }
                Dictionary<string, string> filesHashes = new Dictionary<string, string>();
                Func<string, string> ChooseHashingFunction = file => ht == HashTypes.SHA256 ? SHA256HashFile(file) : MD5HashFile(file);
                string[] folderNameFilter = { "loc","assets" };
                var directoryInfo = new DirectoryInfo(directory);
                // Searches recursively and keeps only files whose names end with one of the masks,
                // ignoring case. If no masks are given, nothing matches and the result is an empty
                // string.
                var allFiles = directoryInfo.EnumerateFiles("*", SearchOption.AllDirectories).Where(fInfo => masks.Any(mask => fInfo.Name.EndsWith(mask, StringComparison.OrdinalIgnoreCase)));
                // Drops files whose containing folder path ends with "loc" or "assets", ignoring
                // case. Because this is a suffix test, a folder such as "alloc" is dropped as
                // well.
                allFiles = allFiles.Where(file=>!folderNameFilter.Any(fnf=>file.DirectoryName.EndsWith(fnf, StringComparison.OrdinalIgnoreCase)));
                allFiles.ForEach(file =>
                {
                    // Removes every occurrence of the root path, matching case exactly, and then
                    // strips leading backslashes from what remains. For a root of C:\m, the file
                    // C:\m\sub\a.psm1 gets the key sub\a.psm1.
                    string pathExcBase = file.DirectoryName.Replace(directory, string.Empty); //get relative path
                    filesHashes[Path.Combine(pathExcBase.TrimStart(new char[] { '\\' }), file.Name)] = ChooseHashingFunction(file.FullName);
                });
                // Example output: a.psm1|hash1:sub\b.xml|hash2. Each relative path appears once
                // because it is used as a dictionary key.
                return String.Join(":", filesHashes.Select(kvp => kvp.Key + "|" + kvp.Value));
            }
            catch (Exception excep)
            {
                excep.LogExceptionWithStack();
                return string.Empty;
            }
        }

        public static string GetPowerShellModuleHashes()
        {
            // SHA256 manifest of the module's .psd1, .psm1 and .xml files, with Base64 hashes.
            return HashDirectoryFiles(Utilities.GetPowerShellModulePathNoSlash(), HashTypes.SHA256, ".psd1", ".psm1", ".xml");
        }

        public static string GetPowerShellModulePathNoSlash()
        {
            // Concatenates without adding a separator, so the path is only well formed when the
            // registry value ends with a backslash.
            return CyviVia.ManagementSuite.Database.CoreApi.GetCoreLDMainPathFromRegistry() + "ldlogon\\quamenia-psmodule";
        }

        public static List<int> UpdateAllPackagesVPPToken(string originalToken, string replacementToken)
        {
            List<int> changeList = new List<int>();
            // A null or empty original token returns an empty list and changes nothing.
            if(originalToken.IsNullOrEmpty())
            {
                RollingLog.Log("Utilities.UpdatePackageVPPToken: Unable to the VPP token, token is invalid");
                return changeList;
            }
            try
            {
                // The type list comes from enum constants, so nothing from the caller is placed
                // into the SQL text.
                string SQL = $@"select package_idn as ID from package WITH(NOLOCK) where type in ({string.Join(",",new[]{ (int)TYPES.MAC_VPP, (int)TYPES.MACINTOSH })})";
                var ids = DBCache.db.ExecuteDataTable(SQL).AsEnumerable().Select(row => row.GetInt("ID"));
                ids.ForEach(id =>
                {
                    Package pak = new Package(id);
                    if (!pak.ESettings.GetSetting("VPPToken", string.Empty).IsNullOrEmpty())
                    {
                        string currentVPPToken = pak.ESettings.GetSetting("VPPToken", string.Empty);
                        // Only an exact, case-sensitive match of the stored token is replaced.
                        // Packages with no token are skipped.
                        if (currentVPPToken == originalToken)
                        {
                            pak.ESettings.AddSetting("VPPToken", replacementToken);
                            // The package is saved without validation. Only packages whose save
                            // succeeds are added to the returned IDs.
                            if (pak.CommitNoValidate())
                            {
                                changeList.Add(pak.Id);
                                RollingLog.Log($"Utilities.UpdatePackageVPPToken: Modifying VPPToken in SWD Package '{pak.Name}' (ID: {pak.Id}) to use the replacement VPPToken");
                            }
                            else
                            {
                                RollingLog.Log($"Utilities.UpdatePackageVPPToken: Failed to modify VPPToken in SWD Package '{pak.Name}' (ID: {pak.Id}) to use the replacement VPPToken");
                            }
                        }
                    }
                });
            }
            catch (Exception excp)
            {
                // An exception stops processing of the remaining packages. IDs already changed are
                // still returned.
                excp.LogExceptionWithStack();
            }
            return changeList;
        }
        /// <summary>
        /// Serializers cached by type, so each type pays the cost of building an XmlSerializer only
        /// once.
        /// </summary>
        public static Dictionary<Type, XmlSerializer> deserializers = new Dictionary<Type, XmlSerializer>();
        public static XmlSerializer GetXmlSerializer(Type type)
        {
            // Locking makes the check-then-add atomic, so concurrent callers get the same instance
            // and never write to the dictionary at the same time.
            lock (deserializers)
            {
                if (!deserializers.TryGetValue(type, out var serializer))
                {
                    serializer = new XmlSerializer(type);
                    deserializers[type] = serializer;
                }
                return serializer;
            }
        }
    }
}
