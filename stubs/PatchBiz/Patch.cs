// Stand-in for the patch business layer's patch (a definition's repair rule): its row in table Patch, joined to its
// definition, its state, its file in the core's patch folder, platforms and the devices' install history. The rule's
// definition content stands in stubs/PatchBiz.XML (the other part of this class).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public partial class Patch : IComparable, ICloneable
    {
        /// <summary>Whether the rule is used; the later names are the console's spellings of the same states.</summary>
        public enum States
        {
            DISABLED = 0,
            ENABLED = 1,
            PatchNotFound = 2,
            Disabled = DISABLED,
            Off = DISABLED,
            On = ENABLED,
            EnabledPatch = ENABLED,
            EnablePatch = ENABLED,
            Missing = PatchNotFound,
        }

        private const string Columns = "p.*, v.Vul_ID, v.Lang, v.Type, v.Severity, v.Vendor, v.PublishDate, v.AutoFix, v.Status AS VulnerabilityStatus, v.Fixable";
        private const string From = " FROM Patch p LEFT JOIN Vulnerability v ON v.Vulnerability_Idn = p.Vulnerability_Idn";

        public int ID = -1;
        public int Vulnerability_Idn;
        public string Vul_ID = "";
        public string Lang = "";
        public VulnerabilityType Type;
        public string Severity = "";
        public string Vendor = "";
        public DateTime PublishDate;
        public string AutoFix = "";
        public Vulnerability.Statuses VulnerabilityStatus;
        public Vulnerability.FixableStatus fixable;
        public States State = States.ENABLED;
        /// <summary>The patch's identity, given as it is first saved; a removal task hands it to the agent.</summary>
        public System.Guid? Guid;
        /// <summary>How many devices need the patch (set by the lists that count it).</summary>
        public int DetectedCount;

        public Patch()
        {
        }

        public Patch(string name, string url, int vulnerabilityIdn)
        {
            Name = name;
            URL = url;
            Vulnerability_Idn = vulnerabilityIdn;
            CalculateUniqueFilename();
        }

        public Patch(int id)
        {
            Fill(DBCache.db.ExecuteRowP("SELECT " + Columns + From + " WHERE p.Patch_Idn = ?", id));
        }

        public Patch(DataRow row)
        {
            Fill(row);
        }

        public bool Fill(DataRow row)
        {
            if (row == null)
                return false;
            RowHelper rh = new RowHelper(row);
            ID = rh.GetInt("Patch_Idn");
            Vulnerability_Idn = rh.GetInt("Vulnerability_Idn");
            Name = rh.GetString("Name");
            URL = rh.GetString("URL");
            UniqueFilename = rh.GetString("UniqueFilename");
            Hash = rh.GetString("Hash");
            System.Guid guid;
            Guid = System.Guid.TryParse(rh.GetString("Guid"), out guid) ? guid : (System.Guid?)null;
            Reboot = (RebootEnum)rh.GetInt("Reboot");
            CanRunSilent = (CanRunSilentEnum)rh.GetInt("CanRunSilent");
            State = row.Table.Columns.Contains("State") && row["State"] != DBNull.Value ? (States)rh.GetInt("State") : States.ENABLED;
            Vul_ID = rh.GetString("Vul_ID");
            Lang = rh.GetString("Lang");
            Type = (VulnerabilityType)rh.GetInt("Type");
            Severity = Vulnerability.SeverityAsString(rh.GetInt("Severity"));
            Vendor = rh.GetString("Vendor");
            if (row.Table.Columns.Contains("PublishDate") && row["PublishDate"] != DBNull.Value)
                PublishDate = Convert.ToDateTime(row["PublishDate"]);
            AutoFix = rh.GetInt("AutoFix") != 0 ? PatchResources.GetString("ColumnValue.Yes") : "";
            VulnerabilityStatus = (Vulnerability.Statuses)rh.GetInt("VulnerabilityStatus");
            fixable = (Vulnerability.FixableStatus)rh.GetInt("Fixable");
            if (row.Table.Columns.Contains("DetectedCount"))
                DetectedCount = rh.GetInt("DetectedCount");
            GetBlobDataFromRow(row);
            return true;
        }

        /// <summary>The patches the where clause (over the aliases p and v) selects.</summary>
        internal static List<Patch> GetPatches(string where, params object[] args)
        {
            return DBCache.db.ExecuteDataTableP("SELECT " + Columns + From + " WHERE " + where + " ORDER BY p.Name", args).Rows
                .Cast<DataRow>().Select(r => new Patch(r)).ToList();
        }

        internal static List<Patch> GetPatchesForVulnerability(int vulnerabilityIdn)
        {
            return GetPatches("p.Vulnerability_Idn = " + vulnerabilityIdn);
        }

        /// <summary>The patches in a state of the definitions of a type; filterSql is a condition over the alias v.</summary>
        public static ArrayList GetPatches(States state, VulnerabilityType type, string filterSql)
        {
            string where = "(p.State = " + (int)state + (state == States.ENABLED ? " OR p.State IS NULL)" : ")") + Vulnerability.TypeClause(type);
            if (!string.IsNullOrEmpty(filterSql))
                where += " AND (" + filterSql + ")";
            return new ArrayList(WithDetectedCounts(GetPatches(where)));
        }

        private static List<Patch> WithDetectedCounts(List<Patch> patches)
        {
            foreach (Patch p in patches)
                p.DetectedCount = DBCache.db.ExecuteScalarP(
                    "SELECT COUNT(DISTINCT Computer_Idn) FROM CVDetected WHERE Vulnerability_Idn = ? AND (Patch = ? OR Patch = ?)",
                    p.Vulnerability_Idn, p.UniqueFilename ?? "", p.Name ?? "");
            return patches;
        }

        /// <summary>
        /// The patches of the listed definitions (nodes, data objects or IDs); with detectedOnly those some device
        /// needs.
        /// </summary>
        public static ArrayList GetIncludedPatches(bool detectedOnly, ArrayList vulnerabilities)
        {
            string idns = string.Join(",", vulnerabilities.Cast<object>().Select(Vulnerability.IdnOf).Where(i => i > 0));
            return idns.Length == 0 ? new ArrayList() : GetIncludedPatches(detectedOnly, " AND p.Vulnerability_Idn IN (" + idns + ")");
        }

        /// <summary>The enabled patches of enabled definitions; additionalFilter is more SQL (" AND ...") over p and v.</summary>
        public static ArrayList GetIncludedPatches(bool detectedOnly, string additionalFilter)
        {
            List<Patch> patches = WithDetectedCounts(GetPatches("(p.State IS NULL OR p.State = 1) " + (additionalFilter ?? "")));
            return new ArrayList(detectedOnly ? patches.Where(p => p.DetectedCount > 0).ToList() : patches);
        }

        /// <summary>The listed patches that have a file to download.</summary>
        public static ArrayList GetDownloadablePatches(ArrayList patches)
        {
            return new ArrayList(patches.Cast<Patch>().Where(p => p.HasDownloadableFile).ToList());
        }

        /// <summary>The patch of a definition (in a language) with that file name, or null.</summary>
        public static Patch Find(string vulId, string uniqueFilename, string lang)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT " + Columns + From + " WHERE v.Vul_ID = ? AND v.Lang = ? AND (p.UniqueFilename = ? OR p.Name = ?)",
                vulId, lang, uniqueFilename, uniqueFilename);
            return row == null ? null : new Patch(row);
        }

        /// <summary>Inserts the patch's row, its links to its platforms (those the core has) and its definition content;
        /// false when it could not.</summary>
        public bool SaveNew()
        {
            if (string.IsNullOrEmpty(UniqueFilename))
                CalculateUniqueFilename();
            if (Guid == null)
                Guid = System.Guid.NewGuid();
            ID = DBCache.db.ExecuteInsert("Patch",
                new[] { "Vulnerability_Idn", "Name", "URL", "UniqueFilename", "Hash", "Reboot", "CanRunSilent", "State", "Guid" },
                Vulnerability_Idn, Name, URL, UniqueFilename, Hash, (int)Reboot, (int)CanRunSilent, (int)State, Guid.ToString());
            if (ID > 0)
                foreach (string prefix in AssociatedPlatformPrefixes)
                    AssociateWithPlatform(prefix);
            return ID > 0 && SaveBlobData();
        }

        /// <summary>Whether the device's last scan found this patch installed.</summary>
        public bool DoesComputerHavePatchInstalled(int computerIdn)
        {
            return Convert.ToInt32(DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM CVResultEntry WHERE Computer_Idn = ? AND Patch = ? AND PatchDetected = ?",
                computerIdn, UniqueFilename, (int)Vulnerability.PatchDetectedEnum.PatchInstalled)) > 0;
        }

        public bool RemoveFromDB()
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM PatchToPlatform WHERE Patch_Idn = ?", ID);
            return DBCache.db.ExecuteNonQueryP("DELETE FROM Patch WHERE Patch_Idn = ?", ID) > 0;
        }

        /// <summary>Sets the patch's state and saves it when the patch has its row; callers pass either flag for a saved change
        /// (a direct change, the disabling of replaced rules), so the flag changes nothing here.</summary>
        public void UpdateState(States newState, bool option)
        {
            State = newState;
            if (ID > 0)
                DBCache.db.ExecuteNonQueryP("UPDATE Patch SET State = ? WHERE Patch_Idn = ?", (int)newState, ID);
        }

        public object Clone()
        {
            Patch copy = (Patch)MemberwiseClone();
            copy.CopyContentFrom(this);
            return copy;
        }

        public int CompareTo(object other)
        {
            return string.Compare(Name, ((Patch)other).Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The file name a patch is kept under in the core's patch folder: the URL's file name, with the URL's hash
        /// in front when another patch of a different URL already has that name.
        /// </summary>
        public static string MakeUniqueFilename(string url, string filename)
        {
            if (string.IsNullOrEmpty(filename) && !string.IsNullOrEmpty(url))
                filename = Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).LocalPath : url);
            if (string.IsNullOrEmpty(filename))
                return "";
            int others = DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM Patch WHERE UniqueFilename = ? AND URL <> ?", filename, url ?? "");
            if (others == 0)
                return filename;
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(url ?? ""))).Replace("-", "").Substring(0, 8) + "_" + filename;
        }

        public void CalculateUniqueFilename()
        {
            UniqueFilename = MakeUniqueFilename(URL, null);
        }

        /// <summary>Where the core keeps downloaded patches: the PatchDownloadPath setting, else ldlogon/patch.</summary>
        public static string PatchFolder
        {
            get
            {
                string folder = PatchSettings.GetStringValue("PatchDownloadPath");
                return string.IsNullOrEmpty(folder) ? Path.Combine(DBCache.db.LDLogonPath, "patch") : folder;
            }
        }

        public string LocalPath
        {
            get { return string.IsNullOrEmpty(UniqueFilename) ? "" : Path.Combine(PatchFolder, UniqueFilename); }
        }

        public string RemotePath
        {
            get { return URL; }
        }

        public bool HasDownloadableFile
        {
            get { return !string.IsNullOrEmpty(URL) && !string.IsNullOrEmpty(UniqueFilename) && Download != DownloadEnum.DNone; }
        }

        public bool HasAutoDownloadableFile
        {
            get { return HasDownloadableFile && Download != DownloadEnum.DManual; }
        }

        public bool IsLocal
        {
            get { return IsLocalSlowCheck; }
        }

        public bool IsLocalSlowCheck
        {
            get { return !string.IsNullOrEmpty(LocalPath) && File.Exists(LocalPath); }
        }

        public string IsLocalAsString
        {
            get { return IsLocal ? PatchResources.GetString("ColumnValue.Yes") : PatchResources.GetString("ColumnValue.No"); }
        }

        /// <summary>The MD5 of the downloaded file (hex), or "" when it is not here.</summary>
        public string LocalHash
        {
            get
            {
                if (!IsLocalSlowCheck)
                    return "";
                using (MD5 md5 = MD5.Create())
                using (FileStream stream = File.OpenRead(LocalPath))
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
            }
        }

        /// <summary>Whether the downloaded file is the one the rule names (its hash, when the rule gives one).</summary>
        public bool FileUpToDate(string path, bool quick)
        {
            if (!IsLocalSlowCheck)
                return false;
            return quick || string.IsNullOrEmpty(Hash) || string.Equals(Hash, LocalHash, StringComparison.OrdinalIgnoreCase);
        }

        public bool FileOutOfDate
        {
            get { return IsLocalSlowCheck && !FileUpToDate(null, false); }
        }

        public string StateAsString
        {
            get { return PatchResources.GetString("PatchState." + State); }
        }

        public string DownloadableAsString
        {
            get { return HasDownloadableFile ? PatchResources.GetString("ColumnValue.Yes") : PatchResources.GetString("ColumnValue.No"); }
        }

        public string RequiresRebootAsString
        {
            get { return PatchResources.GetString("Reboot." + Reboot); }
        }

        public string RequiresUserInterventionAsString
        {
            get { return PatchResources.GetString("CanRunSilent." + CanRunSilent); }
        }

        public string TypeAsString
        {
            get { return Vulnerability.GetTypeAsString(Type); }
        }

        public string PublishDateNoTime
        {
            get { return PublishDate == DateTime.MinValue ? "" : PublishDate.ToShortDateString(); }
        }

        public string FixableAsString
        {
            get { return PatchResources.GetString("Fixable." + fixable); }
        }

        public string UniqueFilenameBlankForNoDownload
        {
            get { return HasDownloadableFile ? UniqueFilename : ""; }
        }

        /// <summary>The definition that supersedes this patch's definition, as its rule names it.</summary>
        private Vulnerability SupercedingVulnerability
        {
            get
            {
                string vulId = SupercededBy == null ? null : SupercededBy.Vulnerabilities.FirstOrDefault();
                return string.IsNullOrEmpty(vulId) ? null : Vulnerability.Find(vulId);
            }
        }

        public string SupercededByAsString
        {
            get { Vulnerability v = SupercedingVulnerability; return v == null ? "" : v.Vul_ID; }
        }

        public Vulnerability.Statuses SupercedingVulStatus
        {
            get { Vulnerability v = SupercedingVulnerability; return v == null ? Vulnerability.Statuses.Unassigned : v.Status; }
        }

        public string SupercedingVulAutoFix
        {
            get { Vulnerability v = SupercedingVulnerability; return v != null && v.AutoFix ? PatchResources.GetString("ColumnValue.Yes") : ""; }
        }

        /// <summary>Links the patch to a platform (by ID or by its file prefix); false when there is no such platform.</summary>
        public bool AssociateWithPlatform(int platformId)
        {
            if (DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM PatchToPlatform WHERE Patch_Idn = ? AND Platform_Idn = ?", ID, platformId) == 0)
                DBCache.db.ExecuteNonQueryP("INSERT INTO PatchToPlatform (Patch_Idn, Platform_Idn) VALUES (?, ?)", ID, platformId);
            return true;
        }

        public bool AssociateWithPlatform(string filePrefix)
        {
            Platform platform = Platform.FindByPrefix(filePrefix);
            return platform != null && AssociateWithPlatform(platform.ID);
        }

        public ArrayList GetAssociatedPlatforms()
        {
            return Platform.GetPlatformsWhere("Platform_Idn IN (SELECT Platform_Idn FROM PatchToPlatform WHERE Patch_Idn = ?)", ID);
        }

        // The rule's detection files, registry keys and products (its definition content).
        public ArrayList GetAssociatedFiles()
        {
            return new ArrayList(AssociatedFileXMLs);
        }

        public ArrayList GetAssociatedRegKeys()
        {
            return new ArrayList(AssociatedRegistryKeyXMLs);
        }

        public ArrayList GetAssociatedProducts()
        {
            return new ArrayList(AssociatedProductIDs);
        }

        // The content is kept whole in the row (PatchData); there is no older schema of separate rows to take it from.
        public bool UpdateAssociatedFilesFromOldDatabaseSchema()
        {
            return true;
        }

        public bool UpdateAssociatedRegKeysFromOldDatabaseSchema()
        {
            return true;
        }

        /// <summary>
        /// Records what a device reported of a patch's install (PatchHistory) and, for the definition whose patch it
        /// is, the device's install status (CVDetected).
        /// </summary>
        public static void SetPatchInstallStatus(int computerIdn, string patch, string status, int iStatus, int time, int type)
        {
            DateTime when = time > 0 ? CyviVia.ManagementSuite.Database.Database.TimeTToDateTime(time) : DateTime.Now;
            DBCache.db.ExecuteNonQueryP("INSERT INTO PatchHistory (Computer_Idn, Patch, ActionCode, ActionDate, Message, Type) VALUES (?, ?, ?, ?, ?, ?)",
                computerIdn, patch, iStatus, when, status, type);
            DBCache.db.ExecuteNonQueryP(
                "UPDATE CVDetected SET PatchInstallStatus = ?, PatchInstallDate = ?, NumInstallTries = COALESCE(NumInstallTries, 0) + 1, PatchInstallSucceeded = ? WHERE Computer_Idn = ? AND Patch = ?",
                status, when, iStatus == 0 ? 1 : 0, computerIdn, patch);
        }

        /// <summary>Records the actions a device reports, each with its task (PatchHistory); virusCount is how many were antivirus events.</summary>
        public static void UpdateActionHistory(int computerIdn, out int virusCount, XML.Action[] actions)
        {
            virusCount = 0;
            if (actions == null)
                return;
            foreach (XML.Action action in actions)
            {
                DBCache.db.ExecuteNonQueryP(
                    "INSERT INTO PatchHistory (Computer_Idn, Patch, ActionCode, ActionDate, Message, Type, CurrentUser, LD_Task_Idn) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                    computerIdn, action.Patch, action.ActionCode, action.ActionDate == DateTime.MinValue ? DateTime.Now : action.ActionDate,
                    action.Message, action.Type, action.CurrentUser, action.TaskID);
                if (action.Type == (int)VulnerabilityType.AVDAT)
                    virusCount++;
            }
        }

        /// <summary>Forgets what was read once per process (nothing is kept between calls here).</summary>
        public static void ClearStaticValues()
        {
        }
    }
}
