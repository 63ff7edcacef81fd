// Stand-in for the data layer's patch definition helpers the consoles share: the users' definition view filters,
// definition tags, reports of applications after a patch, the package kinds of definitions, workflows and progress
// messages.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// A console user's filter of definitions by platform (result-file prefix), severity and tag, kept as a row of
    /// ViewFilter; an empty list leaves its category open.
    /// </summary>
    public class ViewFilter
    {
        const int AllItemsID = 0, ManageFiltersID = -2;

        /// <summary>The "all items" entry of the filter lists, which filters nothing.</summary>
        public static readonly ViewFilter AllItems = new ViewFilter { ID = AllItemsID, Name = "All items" };

        /// <summary>The "manage filters" entry of the filter lists, which opens the filter editor.</summary>
        public static readonly ViewFilter ManageFilters = new ViewFilter { ID = ManageFiltersID, Name = "Manage filters..." };

        public ViewFilter()
        {
            ID = -1;
            IncludedPlatforms = new List<string>();
            IncludedSeverities = new List<int>();
            Tags = new List<int>();
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public int ConsoleUser_Idn { get; set; }

        public string Owner { get; set; }

        public List<string> IncludedPlatforms { get; private set; }

        public List<int> IncludedSeverities { get; private set; }

        public List<int> Tags { get; private set; }

        public bool IsAllItemsDummyEntry
        {
            get { return ID == AllItemsID; }
        }

        public bool IsManageFiltersDummyEntry
        {
            get { return ID == ManageFiltersID; }
        }

        public bool ContainsSeverity(int severity)
        {
            return IncludedSeverities.Count == 0 || IncludedSeverities.Contains(severity);
        }

        public bool ContainsPlatform(string filePrefix)
        {
            return IncludedPlatforms.Count == 0 || IncludedPlatforms.Contains(filePrefix, StringComparer.OrdinalIgnoreCase);
        }

        public bool ContainsTag(int tagIdn)
        {
            return Tags.Count == 0 || Tags.Contains(tagIdn);
        }

        /// <summary>
        /// The condition over the definitions (alias v of Vulnerability) the filter lets through; "" when it lets all.
        /// </summary>
        public string GetSQL()
        {
            List<string> conditions = new List<string>();
            if (IncludedSeverities.Count > 0)
                conditions.Add("v.Severity in (" + Numbers(IncludedSeverities) + ")");
            if (IncludedPlatforms.Count > 0)
            {
                List<int> platforms = IncludedPlatforms.Select(prefix => DBCache.db.ExecuteScalarP("select Platform_Idn from Platform where FilePrefix = ?", -1, new object[] { prefix })).ToList();
                conditions.Add("v.Vulnerability_Idn in (select p.Vulnerability_Idn from Patch p, PatchToPlatform pp where p.Patch_Idn = pp.Patch_Idn and pp.Platform_Idn in (" + Numbers(platforms) + "))");
            }
            if (Tags.Count > 0)
                conditions.Add("v.Vulnerability_Idn in (select Vulnerability_Idn from VulToTag where VulTag_Idn in (" + Numbers(Tags) + "))");
            return conditions.Count == 0 ? "" : "(" + string.Join(" and ", conditions) + ")";
        }

        static string Numbers(IEnumerable<int> numbers)
        {
            return string.Join(",", numbers.Select(n => n.ToString(CultureInfo.InvariantCulture)));
        }

        public override string ToString()
        {
            return Name;
        }

        #region Loading and saving

        static ViewFilter FromRow(DataRow row)
        {
            ViewFilter filter = new ViewFilter
            {
                ID = RowHelper.GetInt(row, "ViewFilter_Idn"),
                Name = RowHelper.GetString(row, "Name"),
                ConsoleUser_Idn = RowHelper.GetInt(row, "ConsoleUser_Idn"),
                Owner = RowHelper.GetString(row, "UserName"),
            };
            filter.IncludedPlatforms.AddRange(Split(RowHelper.GetString(row, "Platforms")));
            filter.IncludedSeverities.AddRange(Split(RowHelper.GetString(row, "Severities")).Select(s => int.Parse(s, CultureInfo.InvariantCulture)));
            filter.Tags.AddRange(Split(RowHelper.GetString(row, "Tags")).Select(s => int.Parse(s, CultureInfo.InvariantCulture)));
            return filter;
        }

        static IEnumerable<string> Split(string list)
        {
            return (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static List<ViewFilter> Select(string where, params object[] args)
        {
            return DBCache.db.ExecuteDataTableP("select f.*, u.UserName from ViewFilter f left join ConsoleUser u on u.ConsoleUser_Idn = f.ConsoleUser_Idn " +
                where + " order by f.Name", args).Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        /// <summary>The filter with the id, or null.</summary>
        public static ViewFilter Load(int id)
        {
            return Select("where f.ViewFilter_Idn = ?", id).FirstOrDefault();
        }

        /// <summary>The user's (or a public) filter with the name, or null.</summary>
        public static ViewFilter Load(string name, int consoleUserIdn)
        {
            return Select("where f.Name = ? and f.ConsoleUser_Idn in (?, ?)", name, consoleUserIdn, (int)UserTypeId.PUBLIC).FirstOrDefault();
        }

        /// <summary>The console user's filters (own or a team's) and the public ones.</summary>
        public static ViewFilter[] LoadMineOrPublic()
        {
            return Select("").Where(f => f.ConsoleUser_Idn == (int)UserTypeId.PUBLIC || DBConsoleUser.IsMine(f.ConsoleUser_Idn)).ToArray();
        }

        /// <summary>Another filter of the same owner with this name, or null.</summary>
        public ViewFilter TryFindDuplicate()
        {
            return Select("where f.Name = ? and f.ConsoleUser_Idn = ? and f.ViewFilter_Idn <> ?", Name ?? "", OwnerIdn, ID).FirstOrDefault();
        }

        int OwnerIdn
        {
            get { return ConsoleUser_Idn > 0 ? ConsoleUser_Idn : DBConsoleUser.CurrentUser.ID; }
        }

        /// <summary>
        /// Saves the filter (a new one gets its ID), owned by the console user unless it has an owner; false when it
        /// could not be saved.
        /// </summary>
        public bool Save()
        {
            ConsoleUser_Idn = OwnerIdn;
            object[] values = { Name ?? "", ConsoleUser_Idn, string.Join(",", IncludedPlatforms), Numbers(IncludedSeverities), Numbers(Tags) };
            string[] columns = { "Name", "ConsoleUser_Idn", "Platforms", "Severities", "Tags" };
            if (ID > 0)
                return DBCache.db.ExecuteUpdate("ViewFilter", columns, values, ID, "ViewFilter_Idn") > 0;
            ID = DBCache.db.ExecuteInsert("ViewFilter", columns, values);
            return ID > 0;
        }

        public void Delete()
        {
            DBCache.db.ExecuteNonQueryP("delete from ViewFilter where ViewFilter_Idn = ?", ID);
        }

        #endregion
    }

    /// <summary>A tag definitions carry (rows of VulTag, the definitions in VulToTag).</summary>
    public class VulTag
    {
        public VulTag(string name, int id, int linkedCount)
        {
            Name = name;
            ID = id;
            LinkedCount = linkedCount;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>How many definitions carry the tag (when loaded with the counts).</summary>
        public int LinkedCount { get; set; }

        public override string ToString()
        {
            return Name;
        }

        static List<VulTag> Select(string sql, params object[] args)
        {
            return DBCache.db.ExecuteDataTableP(sql, args).Rows.Cast<DataRow>()
                .Select(r => new VulTag(RowHelper.GetString(r, "Name"), RowHelper.GetInt(r, "VulTag_Idn"), RowHelper.GetInt(r, "LinkedCount"))).ToList();
        }

        public static List<VulTag> GetAllTags()
        {
            return Select("select VulTag_Idn, Name from VulTag order by Name");
        }

        public static List<VulTag> GetAllTagsWithLinkedCount()
        {
            return Select("select t.VulTag_Idn, t.Name, (select count(*) from VulToTag l where l.VulTag_Idn = t.VulTag_Idn) as LinkedCount from VulTag t order by t.Name");
        }

        /// <summary>The tags the definition carries.</summary>
        public static List<VulTag> GetLinked(int vulnerabilityIdn)
        {
            return Select("select t.VulTag_Idn, t.Name from VulTag t, VulToTag l where l.VulTag_Idn = t.VulTag_Idn and l.Vulnerability_Idn = ? order by t.Name", vulnerabilityIdn);
        }

        /// <summary>The tag with the name (case aside), or null.</summary>
        public static VulTag Find(string name)
        {
            return Select("select VulTag_Idn, Name from VulTag where Name = ?", name ?? "").FirstOrDefault();
        }

        /// <summary>The tag with the name, made when there is none.</summary>
        public static VulTag Add(string name)
        {
            VulTag tag = Find(name) ?? new VulTag(name, -1, 0);
            if (tag.ID <= 0)
                tag.Save();
            return tag;
        }

        /// <summary>Saves the tag's name (a new tag gets its ID); the ID, or -1 when another tag has the name.</summary>
        public int Save()
        {
            VulTag other = Find(Name);
            if (other != null && other.ID != ID)
                return -1;
            if (ID > 0)
                DBCache.db.ExecuteUpdate("VulTag", new[] { "Name" }, new object[] { Name }, ID, "VulTag_Idn");
            else
                ID = DBCache.db.ExecuteInsert("VulTag", new[] { "Name" }, Name);
            return ID;
        }

        /// <summary>Deletes the tag; no definition carries it any more.</summary>
        public void Delete()
        {
            DBCache.db.ExecuteNonQueryP("delete from VulToTag where VulTag_Idn = ?", ID);
            DBCache.db.ExecuteNonQueryP("delete from VulTag where VulTag_Idn = ?", ID);
        }

        public void Link(int vulnerabilityIdn)
        {
            Link(vulnerabilityIdn, this);
        }

        public void Unlink(int vulnerabilityIdn)
        {
            Unlink(vulnerabilityIdn, ID);
        }

        /// <summary>Gives the definition the tag (once).</summary>
        public static void Link(int vulnerabilityIdn, VulTag tag)
        {
            if (tag.ID <= 0)
                tag.Save();
            if (DBCache.db.ExecuteScalarP("select count(*) from VulToTag where VulTag_Idn = ? and Vulnerability_Idn = ?", 0, new object[] { tag.ID, vulnerabilityIdn }) == 0)
                DBCache.db.ExecuteInsert("VulToTag", new[] { "VulTag_Idn", "Vulnerability_Idn" }, tag.ID, vulnerabilityIdn);
        }

        /// <summary>Gives the definition the tags; with replace, they become its only tags.</summary>
        public static void Link(int vulnerabilityIdn, List<VulTag> tags, bool replace)
        {
            if (replace)
                DBCache.db.ExecuteNonQueryP("delete from VulToTag where Vulnerability_Idn = ?", vulnerabilityIdn);
            foreach (VulTag tag in tags ?? new List<VulTag>())
                Link(vulnerabilityIdn, tag);
        }

        public static void Unlink(int vulnerabilityIdn, int tagIdn)
        {
            DBCache.db.ExecuteNonQueryP("delete from VulToTag where VulTag_Idn = ? and Vulnerability_Idn = ?", tagIdn, vulnerabilityIdn);
        }
    }

    /// <summary>The tags by id, as read when asked for.</summary>
    public class VulTagCache
    {
        public static VulTagCache Cache
        {
            get { return new VulTagCache { Tags = VulTag.GetAllTags().ToDictionary(t => t.ID) }; }
        }

        public Dictionary<int, VulTag> Tags { get; private set; }
    }

    /// <summary>What a device reported of an application after a definition's patch (a row of PatchFeedbackReport).</summary>
    public class PatchReport
    {
        public int ID { get; set; }
        public string VulID { get; set; }
        public string AppName { get; set; }
        public string ProductName { get; set; }
        public string CompanyName { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public string UserName { get; set; }
        public string Md5 { get; set; }
        public string Notes { get; set; }
        public string DeviceIP { get; set; }
        public string Owner { get; set; }
        public string DeviceName { get; set; }
        public string ImageName { get; set; }
        public int? FileSize { get; set; }
        public bool? Crashed { get; set; }
        public bool IsGoodApp { get; set; }
        public int? Reason { get; set; }
        public bool? PatchAssociated { get; set; }
        public DateTime ReportDate { get; set; }

        /// <summary>Marks the application as broken by the definition's patch in every report of it.</summary>
        public void WriteAsBadPatch(string vulId)
        {
            Mark(vulId, false);
        }

        /// <summary>Marks the application as working after the definition's patch in every report of it.</summary>
        public void WriteAsGoodPatch(string vulId)
        {
            Mark(vulId, true);
        }

        void Mark(string vulId, bool good)
        {
            DBCache.db.ExecuteNonQueryP("update PatchFeedbackReport set IsGoodApp = ? where Vul_ID = ? and AppName = ?", good ? 1 : 0, vulId ?? VulID, AppName);
            IsGoodApp = good;
        }
    }

    /// <summary>A device that reported an application, as the machines list shows it.</summary>
    public class AffectedMachine
    {
        public AffectedMachine(PatchReport report)
        {
            DeviceName = report.DeviceName;
            DeviceIP = report.DeviceIP;
            UserName = report.UserName;
            Owner = report.Owner;
            ImageName = report.ImageName;
            Crashed = report.Crashed;
            Notes = report.Notes;
            ReportDate = report.ReportDate;
        }

        public string DeviceName { get; private set; }
        public string DeviceIP { get; private set; }
        public string UserName { get; private set; }
        public string Owner { get; private set; }
        public string ImageName { get; private set; }
        public bool? Crashed { get; private set; }
        public string Notes { get; private set; }
        public DateTime ReportDate { get; private set; }
    }

    /// <summary>The kinds of software distribution package a definition deploys, numbered as the package types.</summary>
    public enum SWDTYPE
    {
        Mac = 1, MACINTOSH_INSTALLER = Mac, MSI = 2, MSI_PACKAGE = MSI, Tally = 3, INSTALLSHIELD_ESWD = Tally,
        GenericEXE = 4, GENERIC_EXE = GenericEXE, BatchFile = 5, BATCH_FILE = BatchFile, Lin = 6, LINUX_PACKAGE = Lin,
        Virtual = 7, VirtualApplication = Virtual, WindowsScript = 8, WINDOWS_SCRIPTING_PACKAGE = WindowsScript,
        PowerShell = 9, POWERSHELL_PACKAGE = PowerShell,
    }

    public enum ProgressEventTypes
    {
        Begin, Progress, ProgressBar, End, Done, OTHER, ptMessage, ptError, ptCancelled,
    }

    /// <summary>Progress of a long console operation: each step is written to the log and told to the listeners.</summary>
    public static class ProgressEvent
    {
        /// <summary>Raised on the caller's thread for each step.</summary>
        public static event Action<ProgressEventTypes, string> Triggered;

        public static void TriggerEvent(ProgressEventTypes type, string message)
        {
            RollingLog.Log("{0}: {1}", type, message);
            Action<ProgressEventTypes, string> listeners = Triggered;
            if (listeners != null)
                listeners(type, message);
        }
    }
}

namespace CyviVia.ManagementSuite.Data.Workflow
{
    /// <summary>A definition workflow (a row of Workflow): its name and owner.</summary>
    public class EWorkflow : Exportable
    {
        public override string TableName
        {
            get { return "Workflow"; }
        }
    }
}
