// Stand-in for the patch business layer's activity records: the devices' patch and antivirus history (PatchHistory),
// device control and shadow copy actions, the application control and firewall views of the security actions and
// their purging, the files the devices ran, and the definitions' vendors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>Runs the activity SQL with the console's scope and date filter put in ({0}-{3}: scope table, join, scope, dates).</summary>
    public delegate DataTable ApplyScopeAndDateFilter(CyviViaDatabase database, string sql, bool applyScope, string scopeList);

    /// <summary>One line of a device's patch, antivirus or other agent history (table PatchHistory).</summary>
    public class PatchInstallRecord
    {
        public int ID = -1;
        public int PatchHistory_Idn { get { return ID; } set { ID = value; } }
        public int Computer_Idn;
        public string DeviceName = "";
        public string Patch = "";
        public int ActionCode;
        public DateTime ActionDate;
        public string Message = "";
        public string Severity = "";
        public string Language = "";
        public string Vul_ID = "";
        public int Type;
        public string CurrentUser = "";

        public PatchInstallRecord()
        {
        }

        public PatchInstallRecord(DataRow row)
        {
            ID = Row.Int(row, "PatchHistory_Idn");
            Computer_Idn = Row.Int(row, "Computer_Idn");
            DeviceName = Row.Text(row, "DeviceName");
            Patch = Row.Text(row, "Patch");
            ActionCode = Row.Int(row, "ActionCode");
            ActionDate = Row.Date(row, "ActionDate");
            Message = Row.Text(row, "Message");
            Type = Row.Int(row, "Type");
            CurrentUser = Row.Text(row, "CurrentUser");
            Vul_ID = Row.Text(row, "Vul_ID");
            Language = Row.Text(row, "Lang");
            if (row.Table.Columns.Contains("Severity") && row["Severity"] != DBNull.Value)
                Severity = Vulnerability.SeverityAsString(Convert.ToInt32(row["Severity"]));
        }

        public PatchInstallRecord(int id) : this(DBCache.db.ExecuteRowP(Select + " WHERE ph.PatchHistory_Idn = ?", id) ?? new DataTable().NewRow())
        {
        }

        private const string Select = "SELECT ph.*, c.DeviceName, v.Vul_ID, v.Lang, v.Severity FROM PatchHistory ph LEFT JOIN Computer c ON c.Computer_Idn = ph.Computer_Idn"
            + " LEFT JOIN Patch p ON (p.UniqueFilename = ph.Patch OR p.Name = ph.Patch) LEFT JOIN Vulnerability v ON v.Vulnerability_Idn = p.Vulnerability_Idn";

        private static ArrayList Load(string where, params object[] args)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP(Select + " WHERE " + where + " ORDER BY ph.ActionDate", args).Rows.Cast<DataRow>()
                .Select(r => new PatchInstallRecord(r)).ToList());
        }

        public static ArrayList GetPatchInstallRecordsForGroup(int groupIdn)
        {
            return Load("v.Vulnerability_Idn IN (SELECT Member_Idn FROM CustomGroupVuln WHERE CustomGroup_Idn IN (" + CustomVulnerabilityGroup.BuildGroupInClause(groupIdn) + "))");
        }

        public static ArrayList GetPatchInstallRecordsForVul(int vulnerabilityIdn, DateTime minDate)
        {
            return Load("v.Vulnerability_Idn = ? AND ph.ActionDate >= ?", vulnerabilityIdn, minDate);
        }

        private static string TypeWhere(VulnerabilityType type)
        {
            return type == VulnerabilityType.NotSet || type == VulnerabilityType.ALL ? "" : " AND ph.Type = " + (int)type;
        }

        public static ArrayList GetPatchInstallRecords(int computerIdn, VulnerabilityType type, DateTime minDate)
        {
            return Load("ph.Computer_Idn = ? AND ph.ActionDate >= ?" + TypeWhere(type), computerIdn, minDate);
        }

        /// <summary>The device's records of the type from the start date up to the end of the end date's day.</summary>
        public static ArrayList GetPatchInstallRecords(int computerIdn, VulnerabilityType type, DateTime startDate, DateTime endDate)
        {
            return Load("ph.Computer_Idn = ? AND ph.ActionDate >= ? AND ph.ActionDate < ?" + TypeWhere(type), computerIdn, startDate, endDate.Date.AddDays(1));
        }

        public static ArrayList GetPatchInstallRecords(VulnerabilityType type, DateTime minDate)
        {
            return Load("ph.ActionDate >= ?" + TypeWhere(type), minDate);
        }

        public bool Save()
        {
            return Save(DBCache.db);
        }

        /// <summary>Inserts the record (or updates it, when it has an ID).</summary>
        public bool Save(CyviViaDatabase database)
        {
            string[] columns = { "Computer_Idn", "Patch", "ActionCode", "ActionDate", "Message", "Type", "CurrentUser" };
            object[] values = { Computer_Idn, Patch, ActionCode, ActionDate == DateTime.MinValue ? DateTime.Now : ActionDate, Message, Type, CurrentUser };
            if (ID > 0)
                return database.ExecuteUpdate("PatchHistory", columns, values, ID, "PatchHistory_Idn") > 0;
            ID = database.ExecuteInsert("PatchHistory", columns, values);
            return ID > 0;
        }

        public bool RemoveFromDB()
        {
            return DBCache.db.ExecuteNonQueryP("DELETE FROM PatchHistory WHERE PatchHistory_Idn = ?", ID) > 0;
        }

        // Purging a type's history: all of it, before a date, of a device, or both.
        public static void PurgeAll(VulnerabilityType type)
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM PatchHistory WHERE Type = ?", (int)type);
        }

        public static void Purge(VulnerabilityType type, DateTime before)
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM PatchHistory WHERE Type = ? AND ActionDate < ?", (int)type, before);
        }

        public static void Purge(VulnerabilityType type, int computerIdn)
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM PatchHistory WHERE Type = ? AND Computer_Idn = ?", (int)type, computerIdn);
        }

        public static void Purge(VulnerabilityType type, int computerIdn, DateTime before)
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM PatchHistory WHERE Type = ? AND Computer_Idn = ? AND ActionDate < ?", (int)type, computerIdn, before);
        }
    }

    /// <summary>Purging of one table's activity (of some action codes).</summary>
    internal static class Purging
    {
        public static void Purge(string table, string codes, string where, params object[] args)
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM " + table + " WHERE 1 = 1" + (codes == null ? "" : " AND ActionCode IN (" + codes + ")") + where, args);
        }

        public static string Codes(IEnumerable<SecurityActionCode> codes)
        {
            return string.Join(",", codes.Select(c => (int)c));
        }

        public static string ScopeClause(string alias, string scopeList)
        {
            return string.IsNullOrEmpty(scopeList) ? "" : " AND " + alias + ".Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN (" + scopeList + "))";
        }
    }

    /// <summary>A device a device control rule blocked (table DeviceControlAction).</summary>
    public class DeviceControlAction
    {
        public const string ActionCodeBnf = "Computer.DeviceControlAction.ActionCode";
        public const string ActionDateBnf = "Computer.DeviceControlAction.ActionDate";
        public const string ConfigGUIDBnf = "Computer.DeviceControlAction.ConfigGUID";
        public const string DescriptionBnf = "Computer.DeviceControlAction.Description";
        public const string DeviceClassBnf = "Computer.DeviceControlAction.DeviceClass";
        public const string DeviceIdBnf = "Computer.DeviceControlAction.DeviceID";
        public const string EnumeratorBnf = "Computer.DeviceControlAction.Enumerator";
        public const string HardwareIdBnf = "Computer.DeviceControlAction.HardwareID";
        public const string InstancePathBnf = "Computer.DeviceControlAction.InstancePath";
        public const string LocationIdBnf = "Computer.DeviceControlAction.LocationID";
        public const string ServiceBnf = "Computer.DeviceControlAction.Service";
        public const string UserNameBnf = "Computer.DeviceControlAction.UserName";
        public const string VendorIdBnf = "Computer.DeviceControlAction.VendorID";
        public const string VolumeSerialBnf = "Computer.DeviceControlAction.VolumeSerial";

        public int ID;
        public int Computer_Idn;
        public string ComputerName = "";
        public SecurityActionCode ActionCode;
        public DateTime ActionDate;
        public SecurityActionType ActionType;
        public string ConfigGUID = "";
        public string Description = "";
        public string DeviceClass = "";
        public string DeviceID = "";
        public string Enumerator = "";
        public string HardwareID = "";
        public string InstancePath = "";
        public string LocationID = "";
        public string Service = "";
        public string UserName = "";
        public string VendorID = "";
        public string VolumeSerial = "";

        public DeviceControlAction(DataRow row)
        {
            Func<string, string> c = column => Row.Column(row, "DeviceControlAction", column);
            ID = Row.Int(row, c("DeviceControlAction_Idn"));
            Computer_Idn = Row.Int(row, c("Computer_Idn"));
            ComputerName = Row.Text(row, "DisplayName");
            ActionCode = (SecurityActionCode)Row.Int(row, c("ActionCode"));
            ActionDate = Row.Date(row, c("ActionDate"));
            ActionType = (SecurityActionType)Row.Int(row, c("ActionType"));
            ConfigGUID = Row.Text(row, c("ConfigGUID"));
            Description = Row.Text(row, c("Description"));
            DeviceClass = Row.Text(row, c("DeviceClass"));
            DeviceID = Row.Text(row, c("DeviceID"));
            Enumerator = Row.Text(row, c("Enumerator"));
            HardwareID = Row.Text(row, c("HardwareID"));
            InstancePath = Row.Text(row, c("InstancePath"));
            LocationID = Row.Text(row, c("LocationID"));
            Service = Row.Text(row, c("Service"));
            UserName = Row.Text(row, c("UserName"));
            VendorID = Row.Text(row, c("VendorID"));
            VolumeSerial = Row.Text(row, c("VolumeSerial"));
        }

        /// <summary>The devices blocked with the code (in the scopes and the date filter over the alias dca), newest first.</summary>
        public static ArrayList GetBlockedDevices(SecurityActionCode code, string scopeFilter, string scopeList, string dateFilter, object[] parameters)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP("SELECT dca.*, c.DisplayName FROM DeviceControlAction dca, Computer c WHERE c.Computer_Idn = dca.Computer_Idn AND dca.ActionCode = ? AND "
                + (string.IsNullOrEmpty(dateFilter) ? "1=1" : dateFilter) + Purging.ScopeClause("dca", scopeList) + " ORDER BY dca.ActionDate DESC",
                new object[] { (int)code }.Concat(parameters ?? new object[0]).ToArray()).Rows.Cast<DataRow>().Select(r => new DeviceControlAction(r)).ToList());
        }

        public static void PurgeAll() { Purging.Purge("DeviceControlAction", null, ""); }
        public static void Purge(DateTime before) { Purging.Purge("DeviceControlAction", null, " AND ActionDate < ?", before); }
        public static void Purge(int computerIdn) { Purging.Purge("DeviceControlAction", null, " AND Computer_Idn = ?", computerIdn); }
        public static void Purge(int computerIdn, DateTime before) { Purging.Purge("DeviceControlAction", null, " AND Computer_Idn = ? AND ActionDate < ?", computerIdn, before); }
    }

    /// <summary>A file copied to a removable device and shadow-copied to the core (table ShadowCopyAction).</summary>
    public class ShadowCopyAction
    {
        public const string ActionCodeBnf = "Computer.ShadowCopyAction.ActionCode";
        public const string ActionDateBnf = "Computer.ShadowCopyAction.ActionDate";
        public const string CachedFilenameBnf = "Computer.ShadowCopyAction.CachedFileName";
        public const string ConfigGUIDBnf = "Computer.ShadowCopyAction.ConfigGUID";
        public const string DeviceDescriptionBnf = "Computer.ShadowCopyAction.DeviceDescription";
        public const string DeviceLabelBnf = "Computer.ShadowCopyAction.DeviceLabel";
        public const string FileDateBnf = "Computer.ShadowCopyAction.FileDate";
        public const string FileNameBnf = "Computer.ShadowCopyAction.FileName";
        public const string FileSizeBnf = "Computer.ShadowCopyAction.FileSize";
        public const string InstancePathBnf = "Computer.ShadowCopyAction.InstancePath";
        public const string UserNameBnf = "Computer.ShadowCopyAction.UserName";
        public const string VolumeSerialBnf = "Computer.ShadowCopyAction.VolumeSerial";

        public int ID;
        public int Computer_Idn;
        public string ComputerName = "";
        public SecurityActionCode ActionCode;
        public DateTime ActionDate;
        public SecurityActionType ActionType;
        public string CachedFileName = "";
        public string DeviceDescription = "";
        public string DeviceLabel = "";
        public DateTime FileDate;
        public string FileName = "";
        public long FileSize;
        public string InstancePath = "";
        public string UserName = "";
        public string VolumeSerial = "";

        public ShadowCopyAction(DataRow row)
        {
            Func<string, string> c = column => Row.Column(row, "ShadowCopyAction", column);
            ID = Row.Int(row, c("ShadowCopyAction_Idn"));
            Computer_Idn = Row.Int(row, c("Computer_Idn"));
            ComputerName = Row.Text(row, "DisplayName");
            ActionCode = (SecurityActionCode)Row.Int(row, c("ActionCode"));
            ActionDate = Row.Date(row, c("ActionDate"));
            ActionType = (SecurityActionType)Row.Int(row, c("ActionType"));
            CachedFileName = Row.Text(row, c("CachedFileName"));
            DeviceDescription = Row.Text(row, c("DeviceDescription"));
            DeviceLabel = Row.Text(row, c("DeviceLabel"));
            FileDate = Row.Date(row, c("FileDate"));
            FileName = Row.Text(row, c("FileName"));
            FileSize = Row.Long(row, c("FileSize"));
            InstancePath = Row.Text(row, c("InstancePath"));
            UserName = Row.Text(row, c("UserName"));
            VolumeSerial = Row.Text(row, c("VolumeSerial"));
        }

        /// <summary>The shadow copies (in the scopes and the date filter over the alias sca), newest first.</summary>
        public static ArrayList GetActions(string scopeFilter, string scopeList, string dateFilter, object[] parameters)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP("SELECT sca.*, c.DisplayName FROM ShadowCopyAction sca, Computer c WHERE c.Computer_Idn = sca.Computer_Idn AND "
                + (string.IsNullOrEmpty(dateFilter) ? "1=1" : dateFilter) + Purging.ScopeClause("sca", scopeList) + " ORDER BY sca.ActionDate DESC",
                parameters ?? new object[0]).Rows.Cast<DataRow>().Select(r => new ShadowCopyAction(r)).ToList());
        }

        public static void PurgeAll() { Purging.Purge("ShadowCopyAction", null, ""); }
        public static void Purge(DateTime before) { Purging.Purge("ShadowCopyAction", null, " AND ActionDate < ?", before); }
        public static void Purge(int computerIdn) { Purging.Purge("ShadowCopyAction", null, " AND Computer_Idn = ?", computerIdn); }
        public static void Purge(int computerIdn, DateTime before) { Purging.Purge("ShadowCopyAction", null, " AND Computer_Idn = ? AND ActionDate < ?", computerIdn, before); }
    }

    /// <summary>The security actions of a kind (their codes): by application, by action, a device's records, purging.</summary>
    public abstract class SecurityActionKind
    {
        internal static List<SecurityAction> Applications(SecurityActionCode[] codes, string scopeList, ApplyScopeAndDateFilter filter)
        {
            string sql = "SELECT sa.Application, MAX(sa.FileSize) AS FileSize, MAX(sa.FileVersion) AS FileVersion, MAX(sa.FileDate) AS FileDate, MAX(sa.MD5Hash) AS MD5Hash,"
                + " MAX(sa.SHA1Hash) AS SHA1Hash, MAX(sa.SHA256Hash) AS SHA256Hash, MAX(sa.ActionCode) AS ActionCode, MAX(sa.Type) AS Type,"
                + " COUNT(DISTINCT sa.Computer_Idn) AS NumberOfComputersReporting FROM Computer c, SecurityAction sa {0}"
                + " WHERE c.Computer_Idn = sa.Computer_Idn {1} {2} AND sa.ActionCode IN (" + Purging.Codes(codes) + ") {3} GROUP BY sa.Application ORDER BY sa.Application";
            return Convert(filter(DBCache.db, sql, !string.IsNullOrEmpty(scopeList), scopeList));
        }

        internal static List<SecurityAction> ActionCounts(SecurityActionCode[] codes, string scopeList, ApplyScopeAndDateFilter filter)
        {
            string sql = "SELECT sa.ActionCode, sa.Type, COUNT(DISTINCT sa.Computer_Idn) AS NumberOfComputersReporting FROM Computer c, SecurityAction sa {0}"
                + " WHERE c.Computer_Idn = sa.Computer_Idn {1} {2} AND sa.ActionCode IN (" + Purging.Codes(codes) + ") {3} GROUP BY sa.ActionCode, sa.Type ORDER BY sa.ActionCode";
            return Convert(filter(DBCache.db, sql, !string.IsNullOrEmpty(scopeList), scopeList));
        }

        private static List<SecurityAction> Convert(DataTable table)
        {
            return table == null ? new List<SecurityAction>() : table.Rows.Cast<DataRow>().Select(r =>
            {
                SecurityAction action = new SecurityAction(r);
                action.NumberOfComputersReporting = Row.Int(r, "NumberOfComputersReporting");
                return action;
            }).ToList();
        }

        internal static List<SecurityAction> Records(SecurityActionCode[] codes, int computerIdn, DateTime start, DateTime end, bool latestOnly)
        {
            List<SecurityAction> actions = DBCache.db.ExecuteDataTableP("SELECT * FROM SecurityAction WHERE Computer_Idn = ? AND ActionDate >= ? AND ActionDate <= ? AND ActionCode IN ("
                + Purging.Codes(codes) + ") ORDER BY ActionDate DESC", computerIdn, start, end).Rows.Cast<DataRow>().Select(r => new SecurityAction(r)).ToList();
            return latestOnly ? actions.GroupBy(a => a.Application).Select(g => g.First()).ToList() : actions;
        }
    }

    /// <summary>Application control's actions.</summary>
    public class HipsAction : SecurityActionKind
    {
        public static List<SecurityAction> GetApplications(string scopeList, ApplyScopeAndDateFilter filter) { return Applications(SecurityActivity.HipsActionsCodes, scopeList, filter); }
        public static List<SecurityAction> GetActionCounts(string scopeList, ApplyScopeAndDateFilter filter) { return ActionCounts(SecurityActivity.HipsActionsCodes, scopeList, filter); }
        public static List<SecurityAction> GetActionRecords(int computerIdn, DateTime start, DateTime end, bool latestOnly) { return Records(SecurityActivity.HipsActionsCodes, computerIdn, start, end, latestOnly); }
        public static void PurgeAll() { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.HipsActionsCodes), ""); }
        public static void Purge(DateTime before) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.HipsActionsCodes), " AND ActionDate < ?", before); }
        public static void Purge(int computerIdn) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.HipsActionsCodes), " AND Computer_Idn = ?", computerIdn); }
        public static void Purge(int computerIdn, DateTime before) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.HipsActionsCodes), " AND Computer_Idn = ? AND ActionDate < ?", computerIdn, before); }
    }

    /// <summary>The firewall's actions.</summary>
    public class CyviViaFirewallAction : SecurityActionKind
    {
        public static List<SecurityAction> GetApplications(string scopeList, ApplyScopeAndDateFilter filter) { return Applications(SecurityActivity.FirewallActionsCodes, scopeList, filter); }
        public static List<SecurityAction> GetActionCounts(string scopeList, ApplyScopeAndDateFilter filter) { return ActionCounts(SecurityActivity.FirewallActionsCodes, scopeList, filter); }
        public static List<SecurityAction> GetActionRecords(int computerIdn, DateTime start, DateTime end, bool latestOnly) { return Records(SecurityActivity.FirewallActionsCodes, computerIdn, start, end, latestOnly); }
        public static void PurgeAll() { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.FirewallActionsCodes), ""); }
        public static void Purge(DateTime before) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.FirewallActionsCodes), " AND ActionDate < ?", before); }
        public static void Purge(int computerIdn) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.FirewallActionsCodes), " AND Computer_Idn = ?", computerIdn); }
        public static void Purge(int computerIdn, DateTime before) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.FirewallActionsCodes), " AND Computer_Idn = ? AND ActionDate < ?", computerIdn, before); }
    }

    /// <summary>All of endpoint security's actions.</summary>
    public class EndpointSecurityAction : SecurityActionKind
    {
        public static void PurgeAll() { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.EndpointSecurityActionsCodes), ""); }
        public static void Purge(DateTime before) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.EndpointSecurityActionsCodes), " AND ActionDate < ?", before); }
        public static void Purge(int computerIdn) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.EndpointSecurityActionsCodes), " AND Computer_Idn = ?", computerIdn); }
        public static void Purge(int computerIdn, DateTime before) { Purging.Purge("SecurityAction", Purging.Codes(SecurityActivity.EndpointSecurityActionsCodes), " AND Computer_Idn = ? AND ActionDate < ?", computerIdn, before); }
    }

    /// <summary>Privilege management's events (table PrivilegeManagementAction, where 012 lists them).</summary>
    public class ApplicationManagerAction : SecurityActionKind
    {
        private static string Codes { get { return string.Join(",", SecurityActivity.ApplicationManagerCodes.Keys); } }
        public static void PurgeAll() { Purging.Purge("PrivilegeManagementAction", Codes, ""); }
        public static void Purge(DateTime before) { Purging.Purge("PrivilegeManagementAction", Codes, " AND ActionDate < ?", before); }
        public static void Purge(int computerIdn) { Purging.Purge("PrivilegeManagementAction", Codes, " AND Computer_Idn = ?", computerIdn); }
        public static void Purge(int computerIdn, DateTime before) { Purging.Purge("PrivilegeManagementAction", Codes, " AND Computer_Idn = ? AND ActionDate < ?", computerIdn, before); }
    }

    /// <summary>The files a device has run (its file inventory with the files' reputation).</summary>
    public static class ExecutedFile
    {
        /// <summary>The files the device has run, with their trust and how many lists hold each.</summary>
        public static List<TrustedFile> GetFiles(int computerIdn)
        {
            List<TrustedFile> files = DBFileInfo.LoadWithFilter("fi.FileInfo_Idn IN (SELECT FileInfo_Idn FROM FileInfoInstance WHERE Computer_Idn = ?)", new object[] { computerIdn })
                .Select(f => new TrustedFile(f)).ToList();
            TrustedFile.UpdateNumTrustLists(files);
            return files;
        }
    }

    /// <summary>A vendor of definitions, listing its definitions of a type.</summary>
    public class Vendor : TreeListNode
    {
        private readonly VulnerabilityType _type;

        public Vendor(string name, VulnerabilityType type) : base(name)
        {
            _type = type;
        }

        public static void AddColumns(WinConsoleColumnHeaderCollection columns)
        {
            Vulnerability.AddColumns(VulnerabilityType.ALL, columns, true, false, false, false, false, true);
        }

        /// <summary>The vendors of the definitions of the type.</summary>
        public static ArrayList GetVendors(VulnerabilityType type)
        {
            return new ArrayList(DBCache.db.ExecuteDataTable("SELECT DISTINCT v.Vendor FROM Vulnerability v WHERE COALESCE(v.Vendor, '') <> ''" + Vulnerability.TypeClause(type) + " ORDER BY v.Vendor")
                .Rows.Cast<DataRow>().Select(r => new Vendor(Convert.ToString(r[0]), type)).ToList());
        }

        protected override void OnShowListItems(ArrayList items)
        {
            items.AddRange(Vulnerability.GetScopedVulnerabilities(Vulnerability.Statuses.All, _type, " AND v.Vendor = ?", 0, Text));
        }
    }
}
