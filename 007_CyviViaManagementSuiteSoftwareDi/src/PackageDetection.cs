/*
 * Builds, describes and exports package detection rules, each held as a Hashtable whose string
 * keys come from Keys. The Get*Check factories trim and validate input and build on one another,
 * so version, size/checksum and date checks also carry FILEPATH and FLAGS, and a registry data
 * check also carries REGPATH and REGVALUENAME. GetCheckType works out the kind of check from which
 * keys are present. GetString (a localized text) and BuildVAComponent (an XML File or Key
 * fragment) both switch on that result. An instance wraps the DetectableItems of one package id,
 * and BuildVulnerabilityDefinition reads them through Get and wraps their fragments between
 * vulnerabilityprefix and vulnerabilitypostfix.
 */
using System;
using System.Collections;
using System.Security;
using System.Threading;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class PackageDetection
    {
        #region Constants

        /// <summary>
        /// The limit is checked against the UTF-8 byte count of a trimmed value, not its character
        /// count. A 600-character path made of two-byte characters is 1200 bytes and is rejected,
        /// while a 1023-character ASCII path passes.
        /// </summary>
        public const int MaxFieldLength = 1023;  // max length of strings we store in database

        #endregion Constants

        #region Class Variables

        /// <summary>
        /// Every instance member reads or writes through this one object, which the constructor
        /// creates for the given package id.
        /// </summary>
        private DetectableItems _detectableItems;

        #endregion Class Variables

        #region Construction

        public PackageDetection(int packageIdn)
        {
            _detectableItems = new DetectableItems(packageIdn);
        }

        /// <summary>
        /// No longer requires a connection string... just use the other constructor.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="packageIdn"></param>
        [Obsolete("Connection string no longer required")]
        public PackageDetection(string connectionString, int packageIdn) : this(packageIdn) { }

        #endregion Construction

        #region Interface

        /// <summary>
        /// This is used as a String.Format pattern with the escaped package name as {0}, so any
        /// literal brace added to it must be doubled. It opens the Vulnerability, Patches and Patch
        /// elements that vulnerabilitypostfix closes.
        /// </summary>
        public string vulnerabilityprefix = "<Vulnerability Lang=\"INTL\" Vul_ID=\"{0}\" ><Status>Enabled</Status><Patches><Patch Reboot=\"RUnknown\" UniqueFilename=\"\" Hash=\"\" ><Name>Rule 1</Name><Advanced><DetectScript /></Advanced><State>Enabled</State>";
        /// <summary>
        /// This is appended unformatted after the rule body. It lists the platform IDs in a
        /// Platforms element and closes the Patch, Patches and Vulnerability elements opened by
        /// vulnerabilityprefix.
        /// </summary>
        public string vulnerabilitypostfix = "<Products /><Platforms><ID>win2k</ID><ID>win2k3</ID><ID>win2k3-x64</ID><ID>win9x</ID><ID>winnt</ID><ID>winxp</ID><ID>winxp-x64</ID><ID>winxp-embedded</ID><ID>winvista</ID><ID>winvista-x64</ID><ID>win2008</ID><ID>win2008-x64</ID><ID>win2008r2-x64</ID>\n<ID>win7</ID><ID>win7-embedded</ID><ID>win7-x64</ID><ID>win8</ID><ID>win8-x64</ID><ID>win8.1</ID><ID>win8.1-x64</ID><ID>win8Server</ID><ID>win8Server-x64</ID><ID>win8.1Server</ID><ID>win8.1Server-x64</ID><ID>win10</ID><ID>win10-x64</ID><ID>win10Server</ID><ID>win10Server-x64</ID><ID>win11</ID><ID>win11-x64</ID><ID>win2019Server</ID><ID>win2019Server-x64</ID><ID>win2022Server</ID><ID>win2022Server-x64</ID></Platforms><UninstallInfo><canBeUninstalled>false</canBeUninstalled><requiresOriginalPatch>false</requiresOriginalPatch><Files /><RegKeys /></UninstallInfo></Patch></Patches></Vulnerability>";

        /// <summary>
        /// BuildVulnerabilityDefinition iterates this result and casts each element to Hashtable,
        /// handing each one to BuildVAComponent and GetCheckType.
        /// </summary>
        public Hashtable[] Get()
        {
            return _detectableItems.GetHashTables();
        }
        
        public void Set(Hashtable[] detectableItems)
        {
            _detectableItems.Set(detectableItems);
        }

        public void Clear()
        {
            _detectableItems.Clear();
        }

        #endregion Interface

        #region Keys

        /// <summary>
        /// These key names are shared by the factories, GetCheckType, GetString and
        /// BuildVAComponent. An item whose keys differ from these strings is not recognized by
        /// GetCheckType and ends in UnidentifiedPackageDetectionItemException.
        /// </summary>
        public class Keys
        {
            public const string FilePath       = "FILEPATH";
            public const string MinVersion     = "MINVERSION";
            public const string SizeInBytes    = "SIZEINBYTES";
            public const string CheckSum       = "CHECKSUM";
            public const string MinDate        = "MINDATE";
            public const string RegistryPath   = "REGPATH";
            public const string RegistryValueName = "REGVALUENAME";
            public const string RegistryData   = "REGDATA";
            public const string Flags          = "FLAGS";
        }

        /// <summary>
        /// GetRecursiveString looks for Recursive anywhere in the FLAGS string. An item built with
        /// recursive set has FLAGS "r", and one built without it has "".
        /// </summary>
        public class Flags
        {
            public const string Recursive      = "r";
        }

        #endregion Keys

        #region Metadata

        /// <summary>
        /// Determines the CheckType corresponding to a detectableItem hashtable.
        /// </summary>
        public static CheckType GetCheckType(Hashtable detectableItem)
        {
            // The tests run from most to least specific because the factories stack keys. A
            // version check also holds FILEPATH and FLAGS, so testing MINVERSION first keeps it
            // from being read as FileExists. A size/checksum item needs both keys, and
            // GetFileSizeAndChecksumCheck always stores both, even when one is empty.
            if (detectableItem.ContainsKey(Keys.MinVersion))
            {
                return CheckType.FileVersionCheck;
            }
            else if (detectableItem.ContainsKey(Keys.CheckSum) && detectableItem.ContainsKey(Keys.SizeInBytes))
            {
                return CheckType.FileSizeAndCheckSumCheck;
            }
            else if (detectableItem.ContainsKey(Keys.MinDate))
            {
                return CheckType.FileDateCheck;
            }
            else if (detectableItem.ContainsKey(Keys.FilePath) && detectableItem.ContainsKey(Keys.Flags))
            {
                // This is reached only by items with no MINVERSION, no CHECKSUM plus SIZEINBYTES
                // pair and no MINDATE. Both FILEPATH and FLAGS are required, so a path without
                // FLAGS falls through to the registry tests and ends in the exception.
                return CheckType.FileExists;
            }
            else if (detectableItem.ContainsKey(Keys.RegistryData))
            {
                // REGDATA is tested before REGVALUENAME because a data check also holds the value
                // name and the path. Only the key's presence is tested, so an empty data string
                // still selects this case.
                return CheckType.RegistryDataEqualsCheck;
            }
            else if (detectableItem.ContainsKey(Keys.RegistryValueName))
            {
                return CheckType.RegistryValueExistsCheck;
            }
            else if (detectableItem.ContainsKey(Keys.RegistryPath))
            {
                return CheckType.RegistryKeyExistsCheck;
            }

            // This is reached for an empty table or for one without any of the recognized key
            // combinations.
            throw new UnidentifiedPackageDetectionItemException();
        }

        public enum CheckType
        {
            FileExists,
            FileVersionCheck,
            FileSizeAndCheckSumCheck,
            FileDateCheck,
            RegistryKeyExistsCheck,
            RegistryValueExistsCheck,
            RegistryDataEqualsCheck
        }

        #endregion Metadata

        #region Formatted String Generators

        protected static string GetRecursiveString(Hashtable detectableItem)
        {
            // FLAGS is searched for "r" anywhere in the string. The value must be present, which
            // holds for the file checks that call this. The result is passed as the last argument
            // of each file message and is empty when the item is not recursive.
            if (detectableItem[Keys.Flags].ToString().IndexOf(Flags.Recursive) != -1)
            {
                return L10n.GetString("Detection.Recursive");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Generates a string description of a detectableItem hashtable. If the hashtable is malformed this won't work.
        /// </summary>
        public static string GetString(Hashtable detectableItem)
        {
            // Classification comes before any value is read, so an unrecognized item throws from
            // GetCheckType. A recognized item that lacks a key read below can still fail later,
            // for example at the string casts in the size/checksum case.
            CheckType type = GetCheckType(detectableItem);

            switch(type)
            {
                case CheckType.FileDateCheck:
                    // MINDATE holds DateTime ticks as written by GetFileDateCheck. They are turned
                    // back into a DateTime and formatted with only the current thread culture's
                    // short date pattern, so the time of day is not shown.
                    string date = new DateTime(Convert.ToInt64(detectableItem[Keys.MinDate])).ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    return String.Format(L10n.GetString("Detection.FileDate"), detectableItem[Keys.FilePath], date, GetRecursiveString(detectableItem));
                case CheckType.FileExists:
                    return String.Format(L10n.GetString("Detection.FileExistAt"), detectableItem[Keys.FilePath], GetRecursiveString(detectableItem));
                case CheckType.FileSizeAndCheckSumCheck:
                    // Both keys exist for this type, so the branch is chosen by which one is
                    // empty. Size "2048" with checksum "" gives the size-only text, size "" with
                    // checksum "12345" gives the checksum-only text, and both filled give the
                    // combined text.
                    if (((string)detectableItem[Keys.CheckSum]).Length == 0)
                    {
                        return String.Format(L10n.GetString("Detection.FileSizeOnly"), detectableItem[Keys.FilePath], detectableItem[Keys.SizeInBytes], GetRecursiveString(detectableItem));
                    }
                    else if (((string)detectableItem[Keys.SizeInBytes]).Length == 0)
                    {
                        return String.Format(L10n.GetString("Detection.ChecksumOnly"), detectableItem[Keys.FilePath], detectableItem[Keys.CheckSum], GetRecursiveString(detectableItem));
                    }
                    else
                    {
                        return String.Format(L10n.GetString("Detection.FileSizeAndChecksum"), detectableItem[Keys.FilePath], detectableItem[Keys.SizeInBytes], detectableItem[Keys.CheckSum], GetRecursiveString(detectableItem));
                    }
                case CheckType.FileVersionCheck:
                    return String.Format(L10n.GetString("Detection.FileVersionCheck"), detectableItem[Keys.FilePath], detectableItem[Keys.MinVersion], GetRecursiveString(detectableItem));
                case CheckType.RegistryDataEqualsCheck:
                    // Registry messages get no recursive part, since registry items carry no FLAGS
                    // key.
                    return String.Format(L10n.GetString("Detection.RegistryDataEquals"), detectableItem[Keys.RegistryPath], detectableItem[Keys.RegistryValueName], detectableItem[Keys.RegistryData]);
                case CheckType.RegistryKeyExistsCheck:
                    return String.Format(L10n.GetString("Detection.RegistryKeyExists"), detectableItem[Keys.RegistryPath]);
                case CheckType.RegistryValueExistsCheck:
                    return String.Format(L10n.GetString("Detection.RegistryValueExists"), detectableItem[Keys.RegistryPath], detectableItem[Keys.RegistryValueName]);
                default:
                    throw new UnidentifiedPackageDetectionItemException();
            }
        }

        /// <summary>
        /// Returns one XML fragment for an item: a &lt;File&gt; element for the four file checks or
        /// a &lt;Key&gt; element for the three registry checks. BuildVulnerabilityDefinition sorts
        /// the fragments by that leading tag. Slots a check does not use are filled with "" or, for
        /// the size, "0", and every fragment gets CommandID "c".
        /// </summary>
        public string BuildVAComponent(Hashtable detectableItem)
        {
            // This stays empty only when a file date cannot be converted. An empty result matches
            // neither tag in BuildVulnerabilityDefinition, so that item is left out of the
            // definition.
            string VulnerabilityTemplate = "";

            // Vulnerability Files Template
            string VulnerabilityFilesTemplate = "<File><Path>{0}</Path><FileDate>{1}</FileDate><FileSize>{2}</FileSize><Checksum>{3}</Checksum><Version>{4}</Version><CommandID>{5}</CommandID><Flags>{6}</Flags></File>";

            // Vulnerability Key Template
            string VulnerabilityKeyTemplate = "<Key><Key>{0}</Key><Name>{1}</Name><Value>{2}</Value><CommandID>{3}</CommandID></Key>";

            // The type is taken from the item before escaping. Escaping changes values, not keys,
            // so the result would be the same afterwards.
            CheckType type = GetCheckType(detectableItem);

            // The values go into the fragment as XML text, so &, < and > in a path, key, value
            // name or data are escaped (on a copy, leaving the item as it is).
            Hashtable escapedItem = new Hashtable();
            // SecurityElement.Escape also turns quotes and apostrophes into entities. MINDATE
            // holds a long rather than a string, so it is copied unchanged and the tick conversion
            // below still receives a number.
            foreach (DictionaryEntry entry in detectableItem)
                escapedItem[entry.Key] = entry.Value is string ? SecurityElement.Escape((string)entry.Value) : entry.Value;
            detectableItem = escapedItem;

            switch (type)
            {
                case CheckType.FileDateCheck:
                    try
                    {
                        // The pattern writes the date, the time with seven fractional digits, and
                        // the offset that zzz produces. Any failure here, such as ticks out of
                        // DateTime's range, is caught by the empty catch block.
                        string date = new DateTime(Convert.ToInt64(detectableItem[Keys.MinDate])).ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz");
                        // The file slots, in order, are path, date, size, checksum, version,
                        // command id and flags. A date check fills only path, date and flags, and
                        // writes size as "0".
                        VulnerabilityTemplate = string.Format(VulnerabilityFilesTemplate, new Object[] {(detectableItem[Keys.FilePath]).ToString(), date, "0", "", "", "c", detectableItem[Keys.Flags]});
                    }
                    catch
                    {
                        // an unusable date leaves the component empty
                    }
                    break;

                case CheckType.FileExists:
                    // An existence check leaves date, checksum and version empty and writes size
                    // as "0". FLAGS still carries the recursive marker into the fragment.
                    VulnerabilityTemplate = string.Format(VulnerabilityFilesTemplate, new Object[] { detectableItem[Keys.FilePath].ToString(), "", "0", "", "", "c", detectableItem[Keys.Flags] });
                    break;

                case CheckType.FileSizeAndCheckSumCheck:
                    // This mirrors the branches in GetString. In the fragment, an empty size is
                    // written as "0" and an empty checksum as "".
                    if (((string)detectableItem[Keys.CheckSum]).Length == 0)
                    {
                        VulnerabilityTemplate = string.Format(VulnerabilityFilesTemplate, new Object[] { (detectableItem[Keys.FilePath]).ToString(), "", detectableItem[Keys.SizeInBytes], "", "", "c", detectableItem[Keys.Flags] });
                    }
                    else if (((string)detectableItem[Keys.SizeInBytes]).Length == 0)
                    {
                        VulnerabilityTemplate = string.Format(VulnerabilityFilesTemplate, new Object[] { (detectableItem[Keys.FilePath]).ToString(), "", "0", detectableItem[Keys.CheckSum], "", "c", detectableItem[Keys.Flags] });
                    }
                    else
                    {
                        VulnerabilityTemplate = string.Format(VulnerabilityFilesTemplate, new Object[] { (detectableItem[Keys.FilePath]).ToString(), "", detectableItem[Keys.SizeInBytes], detectableItem[Keys.CheckSum], "", "c", detectableItem[Keys.Flags] });
                    }
                    break;

                case CheckType.FileVersionCheck:
                    // The minimum version goes into the Version slot as stored.
                    VulnerabilityTemplate = string.Format(VulnerabilityFilesTemplate, new Object[] { (detectableItem[Keys.FilePath]).ToString(), "", "0", "", detectableItem[Keys.MinVersion], "c", detectableItem[Keys.Flags] });
                    break;

                case CheckType.RegistryDataEqualsCheck:
                    // Every registry path is written with an HKLM\ prefix, so a stored path
                    // SOFTWARE\App becomes HKLM\SOFTWARE\App. The key slots are key, value name,
                    // data and command id.
                    VulnerabilityTemplate = string.Format(VulnerabilityKeyTemplate, new object[] {"HKLM\\" + (detectableItem[Keys.RegistryPath]).ToString(),(detectableItem[Keys.RegistryValueName]).ToString(), (detectableItem[Keys.RegistryData]).ToString(), "c"});
                    break;

                case CheckType.RegistryKeyExistsCheck:
                    // A key-existence check leaves both name and value empty.
                    VulnerabilityTemplate = string.Format(VulnerabilityKeyTemplate, new Object[] { "HKLM\\" + (detectableItem[Keys.RegistryPath]).ToString(), "", "", "c" });
                    break;

                case CheckType.RegistryValueExistsCheck:
                    VulnerabilityTemplate = string.Format(VulnerabilityKeyTemplate, new Object[] { "HKLM\\" + (detectableItem[Keys.RegistryPath]).ToString(), (detectableItem[Keys.RegistryValueName]).ToString(), "", "c" });
                    break;

                default:
                    // GetCheckType already throws for unrecognized items, so this is reached only
                    // if CheckType gains a member that has no case here.
                    throw new UnidentifiedPackageDetectionItemException();

            }

            return VulnerabilityTemplate;

        }

        /// <summary>
        /// Concatenates every item's fragment, grouping &lt;File&gt; fragments under &lt;Files&gt;
        /// and &lt;Key&gt; fragments under &lt;RegKeys&gt;. Each group keeps the order returned by
        /// Get. With no items, the result still holds empty Files and RegKeys elements.
        /// </summary>
        public string BuildVulnerabilityDefinition(string packagename, string additionalRules)
        {
            string FileComponent = "";
            string KeyComponent = "";
            string DetectionRule;

            foreach (Hashtable detectableItem in Get())
            {
                string VAComponent = BuildVAComponent(detectableItem);
                // Fragments are classified by their leading tag, and the empty string left by a
                // failed date conversion matches neither tag.
                if (VAComponent.StartsWith("<File>"))
                {
                    FileComponent += VAComponent;
                }
                else if (VAComponent.StartsWith("<Key>"))
                {
                    KeyComponent += VAComponent;
                }
            }

            // The package name is escaped because it lands inside the Vul_ID attribute value,
            // where an unescaped quote would end the attribute.
            DetectionRule = string.Format(vulnerabilityprefix, new object[] { SecurityElement.Escape(packagename)});
            DetectionRule += "<Files>";
            DetectionRule += FileComponent;
            DetectionRule += "</Files>";
            DetectionRule += "<RegKeys>";
            DetectionRule += KeyComponent;
            DetectionRule += "</RegKeys>";
            // additionalRules is inserted exactly as given, after RegKeys and before the postfix,
            // so it must already be well-formed XML for that position.
            DetectionRule += additionalRules;
            DetectionRule += vulnerabilitypostfix;
            return DetectionRule;
        }


        #endregion

        #region Structure Generators

        /// <summary>
        /// Creates a FileExistsCheck structure. It would probably be more intuitive to develop a set of classes
        /// to do this. I initially tried it that way but the code to do the conversions was bloated and difficult
        /// to follow. Working with these structures directly has simplified the code base. If you feel the need to
        /// add functions to your calling code that support this sort of work perhaps it would be better to add them
        /// to this class.
        /// </summary>
        public static Hashtable GetFileExistsCheck(string filePath, bool recursive)
        {
            // Trimming comes first, so a path made only of spaces counts as empty and the byte
            // limit applies to the trimmed text.
            filePath = filePath.Trim();
            int pathByteCount = System.Text.Encoding.UTF8.GetByteCount(filePath);

            if (filePath.Length == 0)
            {
                throw new PackageDetectionException(L10n.GetString("Validation.EmptyFilePath"));
            }

            if (pathByteCount > MaxFieldLength)
            {
                throw GetLengthExceptionForString(L10n.GetString("FieldName.Path"));
            }

            // Every file check starts from this table, so file items always carry FILEPATH and
            // FLAGS, which GetCheckType and GetRecursiveString depend on.
            Hashtable detectableItem = new Hashtable();
            detectableItem[Keys.FilePath] = filePath;
            detectableItem[Keys.Flags] = "";

            if (recursive)
            {
                detectableItem[Keys.Flags] = detectableItem[Keys.Flags] + Flags.Recursive;
            }

            return detectableItem;
        }

        /// <summary>
        /// The path is validated first through GetFileExistsCheck, so an empty path is reported
        /// before an empty version.
        /// </summary>
        public static Hashtable GetFileVersionCheck(string filePath, string minVersion, bool recursive)
        {
            Hashtable detectableItem = GetFileExistsCheck(filePath, recursive);
            minVersion = minVersion.Trim();
            int versionByteCount = System.Text.Encoding.UTF8.GetByteCount(minVersion);

            if (minVersion.Length == 0)
            {
                throw new PackageDetectionException(L10n.GetString("Validation.EmptyVersion"));
            }

            if (versionByteCount > MaxFieldLength)
            {
                throw GetLengthExceptionForString(L10n.GetString("FieldName.FileVersion"));
            }

            // Once MINVERSION is added, GetCheckType reports FileVersionCheck even though FILEPATH
            // and FLAGS are also present.
            detectableItem[Keys.MinVersion] = minVersion;

            return detectableItem;
        }

        /// <summary>
        /// After trimming, at least one of size and checksum must be non-empty, and each non-empty
        /// one must parse as a 64-bit integer.
        /// </summary>
        public static Hashtable GetFileSizeAndChecksumCheck(string filePath, string sizeInBytes, string checkSum, bool recursive)
        {
            Hashtable detectableItem = GetFileExistsCheck(filePath, recursive);

            checkSum = checkSum.Trim();
            sizeInBytes = sizeInBytes.Trim();

            if (sizeInBytes.Length == 0 && checkSum.Length == 0)
            {
                throw new PackageDetectionException(L10n.GetString("Validation.EmptyChecksumAndSize"));
            }

            try
            {
                if (sizeInBytes.Length > 0)
                {
                    // These conversions only validate, and their results are discarded, so the
                    // trimmed strings are what get stored. "123abc" raises FormatException and
                    // "99999999999999999999" raises OverflowException, and each is turned into its
                    // own localized message.
                    Convert.ToInt64(sizeInBytes);
                }

                if (checkSum.Length > 0)
                {
                    Convert.ToInt64(checkSum);
                }
            }
            catch (OverflowException)
            {
                throw new PackageDetectionException(String.Format(L10n.GetString("Validation.ChecksumAndSizeMax"), Int64.MaxValue));
            }
            catch (FormatException)
            {
                throw new PackageDetectionException(L10n.GetString("Validation.ChecksumAndSizeMustBeInts"));
            }

            // Both keys are stored even when one is empty, which is why the readers test these
            // values for emptiness rather than for presence.
            detectableItem[Keys.SizeInBytes] = sizeInBytes.ToString();  // We verified that sizeInBytes must be in the range Int64.MinValue to Int64.MaxValue
            detectableItem[Keys.CheckSum]    = checkSum.ToString();     // We verified that checkSum must be in the range Int64.MinValue to Int64.MaxValue

            return detectableItem;
        }

        public static Hashtable GetFileDateCheck(string filePath, DateTime date, bool recursive)
        {
            Hashtable detectableItem = GetFileExistsCheck(filePath, recursive);

            // The date is stored as its tick count (a long) rather than a string, and readers
            // rebuild it with new DateTime(ticks), so the DateTime's Kind is not kept.
            detectableItem[Keys.MinDate] = date.Ticks;

            return detectableItem;
        }

        /// <summary>
        /// Registry items start from a fresh table with no FILEPATH or FLAGS, so GetCheckType
        /// reaches the registry branches for them.
        /// </summary>
        public static Hashtable GetRegistryKeyExistsCheck(string registryPath)
        {
            Hashtable detectableItem = new Hashtable();
      
            registryPath = registryPath.Trim();
            int pathByteCount = System.Text.Encoding.UTF8.GetByteCount(registryPath);

            if (registryPath.Length == 0)
            {
                throw new PackageDetectionException(L10n.GetString("Validation.EmptyRegistryPath"));
            }

            if (pathByteCount > MaxFieldLength)
            {
                throw GetLengthExceptionForString(L10n.GetString("FieldName.Path"));
            }

            detectableItem[Keys.RegistryPath] = registryPath;

            return detectableItem;
        }

        public static Hashtable GetRegistryValueExistsCheck(string registryPath, string valueName)
        {
            // The key path is validated first through GetRegistryKeyExistsCheck. The value name
            // must then be non-empty and within MaxFieldLength bytes.
            Hashtable detectableItem = GetRegistryKeyExistsCheck(registryPath);
            
            valueName = valueName.Trim();
            int valueByteCount = System.Text.Encoding.UTF8.GetByteCount(valueName);
            
            if (valueName.Length == 0)
            {
                throw new PackageDetectionException(L10n.GetString("Validation.EmptyRegistryValue"));
            }

            if (valueByteCount > MaxFieldLength)
            {
                throw GetLengthExceptionForString(L10n.GetString("FieldName.RegistryValueName"));
            }

            detectableItem[Keys.RegistryValueName] = valueName;

            return detectableItem;
        }

        public static Hashtable GetRegistryDataEqualsCheck(string registryPath, string valueName, string data)
        {
            Hashtable detectableItem = GetRegistryValueExistsCheck(registryPath, valueName);
            data = data.Trim();
            int dataByteCount = System.Text.Encoding.UTF8.GetByteCount(data);
            
            // Unlike the other fields, data may be empty after trimming and only its byte length
            // is checked. An empty REGDATA still makes the item a data-equals check.
            if (dataByteCount > MaxFieldLength)
            {
                throw GetLengthExceptionForString(L10n.GetString("FieldName.RegistryData"));
            }

            detectableItem[Keys.RegistryData] = data;

            return detectableItem;
        }

        /// <summary>
        /// Builds, without throwing, an exception whose localized message receives the field name
        /// and MaxFieldLength. The callers throw the returned object.
        /// </summary>
        private static PackageDetectionException GetLengthExceptionForString(string fieldName)
        {
            return new PackageDetectionException(
                String.Format(L10n.GetString("Error.StringTooLong"), fieldName, PackageDetection.MaxFieldLength));
        }

        private static PackageDetectionException GetLengthExceptionForNumber(string fieldName)
        {
            return new PackageDetectionException(
                String.Format(L10n.GetString("Error.NumberTooLong"), fieldName, PackageDetection.MaxFieldLength));
        }
        
        #endregion Structure Generators
    }
}
