// Stand-in for the patch business layer's security actions: what the devices' endpoint security reported (table
// SecurityAction: application control, firewall, device control, automatic responses), their exception requests,
// network isolation requests and state, and the lists and statistics the security activity tool shows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>
    /// What a device's endpoint security did (the ActionCode column). One list of codes for the console, the core
    /// and the agents' event handler (AVEvtHdlr's automatic responses 135-140 are the same codes).
    /// </summary>
    public enum SecurityActionCode
    {
        None = 0,
        ClientApplicationAllowed = 100,
        ExceptionEventAllowed = 101,
        FirewallConnectionBlocked = 102,
        FirewallConnectionAllowed = 103,
        ApplicationBlocked = 104,
        ApplicationTerminated = 105,
        FileProtectionViolation = 106,
        RegistryProtectionViolation = 107,
        MemoryProtectionViolation = 108,
        ApplicationLearned = 109,
        DeviceControlActionCode = 110,
        ScriptBlocked = 111,
        ApplicationBehaviorBlocked = 112,
        ApplicationExecuted = 113,
        DeviceControlSecondaryActionDenyAccess = 114,
        DeviceControlSecondaryActionDenySharingExecution = 115,
        DeviceControlSecondaryActionDeviceBlockedCDROM = 117,
        // The device kinds the exception form sets up: storage, CD/DVD and other devices are the codes of their blocks.
        DEVICE_CLASS_ACTION_CODE = DeviceControlSecondaryActionDenySharingExecution,
        ENUMERATOR_ACTION_CODE = DeviceControlSecondaryActionDeviceBlockedCDROM,
        DECOY_DEVICE_CODE = DeviceControlSecondaryActionDenyAccess,
        SecurityDeviceFileCopied = 120,
        CopyToShadowStarted = 121,
        SUCCESSFUL_COPY_TRANSFER = 122,
        SDC_VOLUME_ENCRYPTED_ACTION_CODE = 123,
        ApplicationExceptionRequest = 129,
        PrivilegeElevated = 130,
        FirewallExceptionRequest = 131,
        PrivilegeDenied = 132,
        PrivilegeAudited = 133,
        MonitoredFolderModified = 134,
        SecurityActionCodeAutoIsolate = 135,
        SecurityActionCodeAutoShutdown = 136,
        SecurityActionCodeAutoRestart = 137,
        SecurityActionCodeAutoRunVulscan = 138,
        SecurityActionCodeAutoRunValscanWithAutofix = 139,
        SecurityActionCodeAutoDeployPackage = 140,
    }

    /// <summary>How a security action came about (the Type column); the isolation values record isolation.</summary>
    public enum SecurityActionType
    {
        UnconfiguredAction = 0,
        Automatic = 1,
        Learning = 2,
        ApplicationStop = 3,
        HIPS_Mode_Auto = Automatic,
        HIPS_Mode_Learn = Learning,
        VIGMODE_REASON_TRIGGER_BY_MALWARE = 92,
        IsolationRequired = 200,
        IsolationReleased = 201,
        Isolated = 202,
        NotIsolated = 203,
    }

    /// <summary>The kind of malware behind an action, when there is one.</summary>
    public enum ViolationType
    {
        None = 0,
        Malware = 1,
        Ransomware = 2,
        Api = 3,
    }

    public class SecurityAction
    {
        // Column names as the console's column sets (BNF) name them: "Computer.<table>.<column>".
        public const string ActionCodeBnf = "Computer.SecurityAction.ActionCode";
        public const string ActionDateBnf = "Computer.SecurityAction.ActionDate";
        public const string ActionTakenBnf = "Computer.SecurityAction.ActionTaken";
        public const string ActionTypeCodeBnf = "Computer.SecurityAction.Type";
        public const string ApplicationBnf = "Computer.SecurityAction.Application";
        public const string CompanyNameBnf = "Computer.SecurityAction.CompanyName";
        public const string ConfigGUIDBnf = "Computer.SecurityAction.ConfigGUID";
        public const string FileDateBnf = "Computer.SecurityAction.FileDate";
        public const string FileSizeBnf = "Computer.SecurityAction.FileSize";
        public const string FileVersionBnf = "Computer.SecurityAction.FileVersion";
        public const string LocationIdBnf = "Computer.SecurityAction.LocationID";
        public const string MD5HashBnf = "Computer.SecurityAction.MD5Hash";
        public const string SHA1HashBnf = "Computer.SecurityAction.SHA1Hash";
        public const string SHA256HashBnf = "Computer.SecurityAction.SHA256Hash";
        public const string ProductNameBnf = "Computer.SecurityAction.ProductName";
        public const string ProductVersionBnf = "Computer.SecurityAction.ProductVersion";
        public const string UserNameBnf = "Computer.SecurityAction.UserName";
        public const string MonitoredDirBnf = "Computer.SAMonitoredDirModi.MonitoredDir";
        public const string MonitoredDirModifiedInfoBnf = "Computer.SAMonitoredDirModi.MonitoredDirModifiedInfo";
        public const string ExceptionRequest = "Computer.SecurityExceptionRequest.ExceptReqStatus";
        private const string PrivilegeManagementColumns = "Computer.Security.Privilege Management Action.";
        public const string ExceptReqDescript = "Computer.SecurityExceptionRequest.Description";

        /// <summary>The columns the security activity lists show, in their order.</summary>
        public static readonly string[] ColumnsToGetBnf2 =
        {
            UserNameBnf, ActionTakenBnf, ActionDateBnf, ActionCodeBnf, ApplicationBnf, ActionTypeCodeBnf, FileSizeBnf, FileDateBnf,
            FileVersionBnf, CompanyNameBnf, ProductNameBnf, ProductVersionBnf, MD5HashBnf, SHA1HashBnf, SHA256HashBnf, ConfigGUIDBnf, LocationIdBnf,
        };

        public int ID = -1;
        public int Computer_Idn;
        public SecurityActionCode ActionCode;
        public SecurityActionType Type;
        public DateTime ActionDate;
        public string ActionTaken = "";
        public string Application = "";
        public string UserName = "";
        public string FileVersion = "";
        public DateTime FileDate;
        public long FileSize;
        public string CompanyName = "";
        public string ProductName = "";
        public string ProductVersion = "";
        public string MD5Hash = "";
        public string SHA1Hash = "";
        public string SHA256Hash = "";
        public string ConfigGUID = "";
        public string LocationID = "";
        public string RawEventData;
        public string CommentToClient = "";
        public ExceptionRequestStatus ExceptionRequestStatus;
        public int NumberOfComputersReporting;
        // The exception request the row is of, when a list of requests gave it (their rows carry no SecurityAction_Idn).
        private int exceptionRequestIdn = -1;

        public SecurityAction()
        {
        }

        /// <summary>An action from a row that has its columns by name (SecurityAction's) or by their BNF.</summary>
        public SecurityAction(DataRow row)
        {
            ID = Int(row, "SecurityAction_Idn", null);
            if (row.Table.Columns.Contains("SecurityExceptionRequest_Idn"))
                exceptionRequestIdn = Int(row, "SecurityExceptionRequest_Idn", null);
            Computer_Idn = Int(row, "Computer_Idn", null);
            ActionCode = (SecurityActionCode)Int(row, "ActionCode", ActionCodeBnf);
            Type = (SecurityActionType)Int(row, "Type", ActionTypeCodeBnf);
            ActionDate = Date(row, "ActionDate", ActionDateBnf);
            ActionTaken = Text(row, "ActionTaken", ActionTakenBnf);
            Application = Text(row, "Application", ApplicationBnf);
            UserName = Text(row, "UserName", UserNameBnf);
            FileVersion = Text(row, "FileVersion", FileVersionBnf);
            FileDate = Date(row, "FileDate", FileDateBnf);
            long size;
            FileSize = long.TryParse(Text(row, "FileSize", FileSizeBnf), out size) ? size : 0;
            CompanyName = Text(row, "CompanyName", CompanyNameBnf);
            ProductName = Text(row, "ProductName", ProductNameBnf);
            ProductVersion = Text(row, "ProductVersion", ProductVersionBnf);
            MD5Hash = Text(row, "MD5Hash", MD5HashBnf);
            SHA1Hash = Text(row, "SHA1Hash", SHA1HashBnf);
            SHA256Hash = Text(row, "SHA256Hash", SHA256HashBnf);
            ConfigGUID = Text(row, "ConfigGUID", ConfigGUIDBnf);
            LocationID = Text(row, "LocationID", LocationIdBnf);
            RawEventData = Text(row, "RawEventData", null);
            CommentToClient = Text(row, "CommentToClient", null);
            ExceptionRequestStatus = (ExceptionRequestStatus)Int(row, "ExceptReqStatus", ExceptionRequest);
        }

        private static object Value(DataRow row, string column, string bnf)
        {
            if (row.Table.Columns.Contains(column) && row[column] != DBNull.Value)
                return row[column];
            if (bnf != null && row.Table.Columns.Contains(bnf) && row[bnf] != DBNull.Value)
                return row[bnf];
            // Privilege management's list names its columns by their display names ("Raw Event Data").
            string privilegeManagement = PrivilegeManagementColumns + System.Text.RegularExpressions.Regex.Replace(column, "(?<=[a-z])(?=[A-Z])", " ");
            if (row.Table.Columns.Contains(privilegeManagement) && row[privilegeManagement] != DBNull.Value)
                return row[privilegeManagement];
            return null;
        }

        private static string Text(DataRow row, string column, string bnf)
        {
            object value = Value(row, column, bnf);
            return value == null ? "" : Convert.ToString(value);
        }

        private static int Int(DataRow row, string column, string bnf)
        {
            int i;
            return int.TryParse(Text(row, column, bnf), out i) ? i : 0;
        }

        private static DateTime Date(DataRow row, string column, string bnf)
        {
            object value = Value(row, column, bnf);
            return value == null ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        public static string GetActionCodeAsString(SecurityActionCode code)
        {
            return PatchResources.GetString("SecurityActionCode." + code);
        }

        public static string GetActionTypeAsString(SecurityActionType type)
        {
            return PatchResources.GetString("SecurityActionType." + type);
        }

        public static string GetViolationTypeAsString(ViolationType type)
        {
            return PatchResources.GetString("ViolationType." + type);
        }

        public static string GetExceptReqStatusAsString(ExceptionRequestStatus status)
        {
            return PatchResources.GetString("ExceptionRequestStatus." + status);
        }

        /// <summary>Saves the decision on the action's exception request and the comment the device's user gets.</summary>
        public void SaveExceptionRequest()
        {
            if (exceptionRequestIdn > 0)
            {
                DBCache.db.ExecuteNonQueryP("UPDATE SecurityExceptionRequest SET ExceptReqStatus = ?, CommentToClient = ? WHERE SecurityExceptionRequest_Idn = ?",
                    (int)ExceptionRequestStatus, CommentToClient ?? "", exceptionRequestIdn);
                if (ID <= 0)
                    ID = DBCache.db.ExecuteScalarP("SELECT SecurityAction_Idn FROM SecurityExceptionRequest WHERE SecurityExceptionRequest_Idn = ?", -1, new object[] { exceptionRequestIdn });
            }
            else if (DBCache.db.ExecuteNonQueryP("UPDATE SecurityExceptionRequest SET ExceptReqStatus = ?, CommentToClient = ? WHERE SecurityAction_Idn = ?",
                (int)ExceptionRequestStatus, CommentToClient ?? "", ID) == 0)
                DBCache.db.ExecuteNonQueryP("INSERT INTO SecurityExceptionRequest (SecurityAction_Idn, ExceptReqStatus, CommentToClient) VALUES (?, ?, ?)",
                    ID, (int)ExceptionRequestStatus, CommentToClient ?? "");
            DBCache.db.ExecuteNonQueryP("UPDATE SecurityAction SET ActionCode = ? WHERE SecurityAction_Idn = ?", (int)ActionCode, ID);
        }

        // Scopes and date ranges of the activity lists.
        private static string ScopeClause(string scopeList)
        {
            return string.IsNullOrEmpty(scopeList) ? "" : " AND c.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN (" + scopeList + "))";
        }

        private static string ColumnList
        {
            get { return string.Join(", ", ColumnsToGetBnf2.Select(b => "sa." + b.Substring(b.LastIndexOf('.') + 1) + " AS [" + b + "]")); }
        }

        private static DataTable Actions(string where, string scopeList, string typeFilter, DateTime start, DateTime end, params object[] args)
        {
            string sql = "SELECT c.Computer_Idn, " + ColumnList + ", c.DeviceName, c.DisplayName, sa.SecurityAction_Idn FROM Computer c, SecurityAction sa"
                + " WHERE c.Computer_Idn = sa.Computer_Idn AND sa.ActionDate >= ? AND sa.ActionDate <= ?" + where + ScopeClause(scopeList)
                + (string.IsNullOrEmpty(typeFilter) ? "" : " AND (" + typeFilter + ")") + " ORDER BY sa.ActionDate DESC";
            return DBCache.db.ExecuteDataTableP(sql, new object[] { start, end }.Concat(args).ToArray());
        }

        /// <summary>The devices' actions of a code and type in the date range (one row per action, newest first).</summary>
        public static DataTable GetActionsForActionTypeDataTable(SecurityActionCode code, SecurityActionType type, string scopeList, string typeFilter, DateTime start, DateTime end)
        {
            return Actions(" AND sa.ActionCode = ? AND sa.Type = ?", scopeList, typeFilter, start, end, (int)code, (int)type);
        }

        /// <summary>The devices' actions on the application with that hash (MD5, SHA-1 or SHA-256).</summary>
        public static DataTable GetActionsForApplicationDataTable(string hash, bool onlyLatest, string scopeList, string typeFilter, DateTime start, DateTime end)
        {
            DataTable table = Actions(" AND (sa.MD5Hash = ? OR sa.SHA1Hash = ? OR sa.SHA256Hash = ?)", scopeList, typeFilter, start, end, hash, hash, hash);
            if (onlyLatest)
                foreach (DataRow row in table.Rows.Cast<DataRow>().GroupBy(r => r["Computer_Idn"]).SelectMany(g => g.Skip(1)).ToList())
                    table.Rows.Remove(row);
            return table;
        }

        /// <summary>
        /// One row per application the devices reported in the range: its file columns, how many devices
        /// (DevicesFound), its trust override, vendor and violation type.
        /// </summary>
        public static DataTable GetApplicationStatistics(DateTime start, DateTime end, string scopeList)
        {
            return DBCache.db.ExecuteDataTableP(
                "SELECT sa.Application, MAX(sa.FileSize) AS FileSize, MAX(sa.FileVersion) AS FileVersion, MAX(sa.CompanyName) AS CompanyName, MAX(sa.ProductName) AS ProductName,"
                + " MAX(sa.ProductVersion) AS ProductVersion, sa.MD5Hash, sa.SHA1Hash, MAX(sa.SHA256Hash) AS SHA256Hash, MAX(sa.ActionCode) AS ActionCode, MAX(sa.Type) AS Type,"
                + " MAX(sa.ActionDate) AS ActionDate, COUNT(DISTINCT sa.Computer_Idn) AS DevicesFound, MAX(fi.OverrideTrustValue) AS OverrideTrustValue,"
                + " MAX(sa.CompanyName) AS Vendor, MAX(COALESCE(sa.ViolationType, 0)) AS ViolationType"
                + " FROM Computer c, SecurityAction sa LEFT JOIN FileInfo fi ON fi.MD5 = sa.MD5Hash"
                + " WHERE c.Computer_Idn = sa.Computer_Idn AND sa.ActionDate >= ? AND sa.ActionDate <= ? AND COALESCE(sa.Application, '') <> ''" + ScopeClause(scopeList)
                + " GROUP BY sa.Application, sa.MD5Hash, sa.SHA1Hash ORDER BY DevicesFound DESC", start, end);
        }

        /// <summary>How many devices (in scope) have the application in their file inventory.</summary>
        public static int GetComputerCountInInventoryApp(string fileName, long fileSize, string fileVersion, string companyName, string scopeList)
        {
            return DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT c.Computer_Idn) FROM Computer c, RC_Files f WHERE f.Computer_Idn = c.Computer_Idn AND f.FileName = ? AND COALESCE(f.Version, '') = ?"
                + ScopeClause(scopeList), fileName, fileVersion ?? "");
        }

        /// <summary>The devices (in scope) that reported actions of the codes on the application in the range.</summary>
        public static DataTable GetComputersStatistics(string md5Hash, string sha1Hash, string scopeList, string actionCodes, DateTime start, DateTime end)
        {
            return DBCache.db.ExecuteDataTableP("SELECT c.Computer_Idn, c.DeviceName, c.DisplayName, COUNT(*) AS ActionCount, MAX(sa.ActionDate) AS ActionDate"
                + " FROM Computer c, SecurityAction sa WHERE c.Computer_Idn = sa.Computer_Idn AND (sa.MD5Hash = ? OR sa.SHA1Hash = ?) AND sa.ActionDate >= ? AND sa.ActionDate <= ?"
                + (string.IsNullOrEmpty(actionCodes) ? "" : " AND sa.ActionCode IN (" + actionCodes + ")") + ScopeClause(scopeList)
                + " GROUP BY c.Computer_Idn, c.DeviceName, c.DisplayName ORDER BY c.DeviceName", md5Hash ?? "", sha1Hash ?? "", start, end);
        }

        /// <summary>The endpoint security settings (agent behavior) with that GUID, which the device reported using.</summary>
        public static EndpointSecurity GetEndpointSecurityConfig(int computerIdn, string configGuid)
        {
            return string.IsNullOrEmpty(configGuid) ? null : Data.AgentBehavior.FindWithGuid(Data.BehaviorType.SecuredEndpoint, configGuid) as EndpointSecurity;
        }

        /// <summary>The list's file that is the action's application (by any of its hashes), or null.</summary>
        public static TrustedFile GetMatchingFile(TrustedFileList list, SecurityAction action)
        {
            foreach (string hash in new[] { action.SHA256Hash, action.SHA1Hash, action.MD5Hash })
            {
                TrustedFile file = string.IsNullOrEmpty(hash) ? null : list.GetFileByHash(hash);
                if (file != null)
                    return file;
            }
            return null;
        }

        /// <summary>
        /// The list's entry for the action's application: the one already there, else a new entry with the
        /// application's details, added to the list.
        /// </summary>
        public static TrustedFile AddAction(TrustedFileList list, SecurityAction action, int computerIdn, bool save)
        {
            TrustedFile file = GetMatchingFile(list, action);
            if (file == null)
            {
                file = new TrustedFile();
                file.Details.Name = System.IO.Path.GetFileName(action.Application);
                file.Details.CompanyName = action.CompanyName;
                file.Details.ProductName = action.ProductName;
                file.Details.Version = action.FileVersion;
                file.Details.Size = action.FileSize;
                file.Details.MD5Hash = action.MD5Hash;
                file.Details.SHA1Hash = action.SHA1Hash;
                file.Details.SHA256Hash = action.SHA256Hash;
                file.TrustDate = DateTime.Now;
                list.AddFile(file);
            }
            FileRights right = RightFor((int)action.ActionCode);
            if (right != FileRights.TF_NONE)
                file.AddRight(right);
            file.Changed = true;
            if (save)
                list.SaveFromUI();
            return file;
        }

        /// <summary>
        /// The right a trusted file needs so that the agent allows what it reported: running the application, ending
        /// another process, or doing what the protections stopped (all alerts); none for other actions.
        /// </summary>
        private static FileRights RightFor(int actionCode)
        {
            switch ((SecurityActionCode)actionCode)
            {
                case SecurityActionCode.ApplicationBlocked:
                case SecurityActionCode.ApplicationExecuted:
                case SecurityActionCode.ScriptBlocked:
                case SecurityActionCode.ApplicationExceptionRequest:
                    return FileRights.RUN;
                case SecurityActionCode.ApplicationTerminated:
                    return FileRights.TF_TERMINATE;
                case SecurityActionCode.FileProtectionViolation:
                case SecurityActionCode.RegistryProtectionViolation:
                case SecurityActionCode.MemoryProtectionViolation:
                case SecurityActionCode.ApplicationBehaviorBlocked:
                case SecurityActionCode.MonitoredFolderModified:
                    return FileRights.TF_ALL_ALERTS;
                default:
                    return FileRights.TF_NONE;
            }
        }

        /// <summary>Whether the file's rights already allow the action (so adding it to a list changes nothing).</summary>
        public static bool AllowAction(ref TrustedFile file, SecurityActionCode actionCode)
        {
            FileRights right = RightFor((int)actionCode);
            return file != null && right != FileRights.TF_NONE && file.HasRight(right);
        }

        // Network isolation: the console's requests and the device's reports, newest first.
        private static SecurityActionType? LatestIsolation(int computerIdn, SecurityActionType a, SecurityActionType b)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT Type FROM SecurityAction WHERE Computer_Idn = ? AND ActionCode = ? AND Type IN (?, ?) ORDER BY ActionDate DESC, SecurityAction_Idn DESC LIMIT 1",
                computerIdn, (int)SecurityActionCode.SecurityActionCodeAutoIsolate, (int)a, (int)b);
            return row == null ? (SecurityActionType?)null : (SecurityActionType)Convert.ToInt32(row["Type"]);
        }

        private static void Record(int computerIdn, SecurityActionType type)
        {
            DBCache.db.ExecuteNonQueryP("INSERT INTO SecurityAction (Computer_Idn, ActionCode, Type, ActionDate, ActionTaken) VALUES (?, ?, ?, ?, ?)",
                computerIdn, (int)SecurityActionCode.SecurityActionCodeAutoIsolate, (int)type, DateTime.Now, GetActionTypeAsString(type));
        }

        /// <summary>Asks for the device to be isolated from the network (or released); the device picks it up.</summary>
        public static void SetIsolationActionType(int computerIdn, bool isolate)
        {
            Record(computerIdn, isolate ? SecurityActionType.IsolationRequired : SecurityActionType.IsolationReleased);
        }

        public static bool IsNetworkIsolationRequired(int computerIdn)
        {
            return LatestIsolation(computerIdn, SecurityActionType.IsolationRequired, SecurityActionType.IsolationReleased) == SecurityActionType.IsolationRequired;
        }

        /// <summary>The device's report of whether it is isolated.</summary>
        public static void SetIsolationStatus(int computerIdn, bool isolated)
        {
            Record(computerIdn, isolated ? SecurityActionType.Isolated : SecurityActionType.NotIsolated);
        }

        public static bool IsComputerIsolatedFromNetwork(int computerIdn)
        {
            return LatestIsolation(computerIdn, SecurityActionType.Isolated, SecurityActionType.NotIsolated) == SecurityActionType.Isolated;
        }

        /// <summary>Whether the device's application control has reported (it runs there).</summary>
        public static bool IsHIPSInstalled(int computerIdn)
        {
            return DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM SecurityAction WHERE Computer_Idn = ? AND ActionCode IN ("
                + string.Join(",", SecurityActivity.HipsActionsCodes.Select(c => (int)c)) + ")", computerIdn) > 0;
        }
    }
}
