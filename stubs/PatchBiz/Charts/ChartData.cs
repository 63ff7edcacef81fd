// Stand-in for the patch business layer's dashboard queries: each chart's table computed from the core database
// (definitions, detections, scans, repair history, antivirus state, security actions). A chart table has the label in
// ItemName and the value in ItemValue; further columns identify the row for the console's double-click.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz.Charts
{
    /// <summary>How a chart over several groups adds their values.</summary>
    public enum GroupCalcType
    {
        Sum,
        Max,
    }

    /// <summary>The severities charts show, as the Severity column numbers them (see Vulnerability.SeverityEnum).</summary>
    public enum PatchVulSeverity
    {
        NotApplicable = 5,
        Critical = 1,
        High = 2,
        Medium = 3,
        Low = 4,
        InformationalOnly = 0,
        Zero_Day = 8,
    }

    public enum PublishRateUnitEnum
    {
        Days,
        Weeks,
        Months,
    }

    public static class ChartData
    {
        /// <summary>The kinds of row of the scan and compliance summary.</summary>
        public enum ScanAndComplianceSummaryRowType
        {
            RecentlyScanned,
            NotRecentlyScanned,
            NeverScanned,
            Vulnerable,
            NotVulnerable,
        }

        /// <summary>Devices whose last scan is older than this many days count as not recently scanned.</summary>
        public static int RecentVulscanThreshold { get; set; } = 7;

        /// <summary>Antivirus definitions published before this are out of date (the PatternFileOutOfDateDays setting, 7).</summary>
        public static DateTime MinimumPatternFileDate
        {
            get { return DateTime.Now.Date.AddDays(-Setting("PatternFileOutOfDateDays", 7)); }
        }

        /// <summary>Antivirus licences expiring before this are out of date.</summary>
        public static DateTime MinimumExpirationDate
        {
            get { return DateTime.Now.Date; }
        }

        private static int Setting(string name, int defaultValue)
        {
            return PatchSettings.GetIntValue(name, defaultValue);
        }

        /// <summary>" AND alias.Computer_Idn IN (...)" for the console user's scopes, or "" for a user who sees all devices.</summary>
        public static string GetComputerScopeClause(string tableAlias)
        {
            return GetComputerScopeClause(tableAlias, Scope2.GetUserScopeIDs(DBConsoleUser.CurrentUser.ID));
        }

        public static string GetComputerScopeClause(string tableAlias, string userScopeIds)
        {
            if (string.IsNullOrEmpty(userScopeIds))
                return "";
            return string.Format(" AND {0}.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN ({1}))", tableAlias, userScopeIds);
        }

        // The conditions charts share: the console user's scopes, the chart's scope, type and definition filter.
        internal static string Where(string computerAlias, int scopeIdn)
        {
            string where = GetComputerScopeClause(computerAlias);
            if (scopeIdn > 0)
                where += string.Format(" AND {0}.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn = {1})", computerAlias, scopeIdn);
            return where;
        }

        internal static string DefinitionWhere(VulnerabilityType type, ViewFilter filter)
        {
            string where = Vulnerability.TypeClause(type);
            string sql = filter == null ? null : filter.GetSQL();
            if (!string.IsNullOrEmpty(sql))
                where += " AND (" + sql + ")";
            return where;
        }

        internal static DataTable Table(string sql, params object[] args)
        {
            return DBCache.db.ExecuteDataTableP(sql, args);
        }

        internal static DataTable Rows(params object[][] rows)
        {
            DataTable table = new DataTable();
            table.Columns.Add("ItemName", typeof(string));
            table.Columns.Add("ItemValue", typeof(int));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static DataTable WithSeverityNames(DataTable table)
        {
            foreach (DataRow row in table.Rows)
                row["ItemName"] = Vulnerability.SeverityAsString(Convert.ToInt32(row["Severity"]));
            return table;
        }

        /// <summary>How many detected definitions there are of each severity.</summary>
        public static DataTable GetDetectedDefinitionCountsBySeverity(VulnerabilityType type, ViewFilter filter, int scopeIdn)
        {
            return WithSeverityNames(Table("SELECT '' AS ItemName, COUNT(DISTINCT v.Vulnerability_Idn) AS ItemValue, v.Severity FROM Vulnerability v, CVDetected cvd"
                + " WHERE cvd.Vulnerability_Idn = v.Vulnerability_Idn" + DefinitionWhere(type, filter) + Where("cvd", scopeIdn) + " GROUP BY v.Severity ORDER BY v.Severity"));
        }

        /// <summary>How many devices detect a definition of each severity.</summary>
        public static DataTable GetVulnerableDeviceCountBySeverity(VulnerabilityType type, ViewFilter filter, int scopeIdn)
        {
            return WithSeverityNames(Table("SELECT '' AS ItemName, COUNT(DISTINCT cvd.Computer_Idn) AS ItemValue, v.Severity FROM Vulnerability v, CVDetected cvd"
                + " WHERE cvd.Vulnerability_Idn = v.Vulnerability_Idn" + DefinitionWhere(type, filter) + Where("cvd", scopeIdn) + " GROUP BY v.Severity ORDER BY v.Severity"));
        }

        /// <summary>The ten definitions most devices detect.</summary>
        public static DataTable GetMostDetectedVulnerabilities(VulnerabilityType type, ViewFilter filter, int scopeIdn)
        {
            return Table("SELECT v.Vul_ID AS ItemName, COUNT(DISTINCT cvd.Computer_Idn) AS ItemValue, v.Vulnerability_Idn FROM Vulnerability v, CVDetected cvd"
                + " WHERE cvd.Vulnerability_Idn = v.Vulnerability_Idn" + DefinitionWhere(type, filter) + Where("cvd", scopeIdn)
                + " GROUP BY v.Vulnerability_Idn, v.Vul_ID ORDER BY ItemValue DESC, v.Vul_ID LIMIT 10");
        }

        // Repair history of the last days: the devices' PatchHistory rows joined to the patches' definitions.
        private static string RecentRepairs(VulnerabilityType type, ViewFilter filter, bool failedOnly, int scopeIdn)
        {
            return " FROM PatchHistory ph, Patch p, Vulnerability v, Computer c WHERE (ph.Patch = p.UniqueFilename OR ph.Patch = p.Name)"
                + " AND p.Vulnerability_Idn = v.Vulnerability_Idn AND c.Computer_Idn = ph.Computer_Idn AND ph.ActionDate >= ?"
                + (failedOnly ? " AND ph.ActionCode <> 0" : "") + DefinitionWhere(type, filter) + Where("ph", scopeIdn);
        }

        /// <summary>The ten devices with the most repairs in the last days (failed ones only if asked).</summary>
        public static DataTable GetMostActiveComputersRecent(VulnerabilityType type, bool repairFailedOnly, ViewFilter filter, int scopeIdn, int recentDays)
        {
            return Table("SELECT c.DeviceName AS ItemName, COUNT(*) AS ItemValue, c.Computer_Idn" + RecentRepairs(type, filter, repairFailedOnly, scopeIdn)
                + " GROUP BY c.Computer_Idn, c.DeviceName ORDER BY ItemValue DESC, c.DeviceName LIMIT 10", DateTime.Now.AddDays(-recentDays));
        }

        /// <summary>The ten definitions with the most repairs in the last days (all of them, or the failed ones).</summary>
        public static DataTable GetMostActiveDefinitionsRecent(VulnerabilityType type, bool allRepairs, ViewFilter filter, int scopeIdn, int recentDays)
        {
            return Table("SELECT v.Vul_ID AS ItemName, COUNT(*) AS ItemValue, v.Vulnerability_Idn" + RecentRepairs(type, filter, !allRepairs, scopeIdn)
                + " GROUP BY v.Vulnerability_Idn, v.Vul_ID ORDER BY ItemValue DESC, v.Vul_ID LIMIT 10", DateTime.Now.AddDays(-recentDays));
        }

        /// <summary>
        /// The devices (in scope) by their scan of the type: scanned in the last days, scanned before, never scanned; and
        /// by whether they detect a definition of the type under the filter.
        /// </summary>
        public static DataTable GetScanAndComplianceSummary(VulnerabilityType type, ViewFilter filter, int scopeIdn, int recentDays)
        {
            DateDictionaryEntry entry = CVResults.dateEntryMappings.FirstOrDefault(e => e.Type == type);
            string dateColumn = "r." + (entry == null ? "LastScanDate" : entry.DBColumnName);
            string devices = "FROM Computer c LEFT JOIN CVResults r ON r.Computer_Idn = c.Computer_Idn WHERE 1 = 1" + Where("c", scopeIdn);
            DateTime threshold = DateTime.Now.AddDays(-recentDays);
            int recent = DBCache.db.ExecuteScalarP("SELECT COUNT(*) " + devices + " AND " + dateColumn + " >= ?", threshold);
            int old = DBCache.db.ExecuteScalarP("SELECT COUNT(*) " + devices + " AND " + dateColumn + " < ?", threshold);
            int never = DBCache.db.ExecuteScalarP("SELECT COUNT(*) " + devices + " AND " + dateColumn + " IS NULL");
            int vulnerable = DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT cvd.Computer_Idn) FROM CVDetected cvd, Vulnerability v WHERE cvd.Vulnerability_Idn = v.Vulnerability_Idn"
                + DefinitionWhere(type, filter) + Where("cvd", scopeIdn));
            DataTable table = Rows(
                new object[] { PatchResources.GetString("ScanSummary.RecentlyScanned"), recent },
                new object[] { PatchResources.GetString("ScanSummary.NotRecentlyScanned"), old },
                new object[] { PatchResources.GetString("ScanSummary.NeverScanned"), never },
                new object[] { PatchResources.GetString("ScanSummary.Vulnerable"), vulnerable },
                new object[] { PatchResources.GetString("ScanSummary.NotVulnerable"), recent + old - vulnerable });
            table.Columns.Add("RowType", typeof(int));
            for (int i = 0; i < table.Rows.Count; i++)
                table.Rows[i]["RowType"] = i;
            return table;
        }

        // Antivirus: the devices' infected, quarantined and backed-up files.
        private static DataTable Top(string table, string group)
        {
            return group == "Virus"
                ? Table("SELECT f.Virus AS ItemName, COUNT(DISTINCT f.Computer_Idn) AS ItemValue FROM " + table + " f WHERE 1 = 1" + GetComputerScopeClause("f")
                    + " GROUP BY f.Virus ORDER BY ItemValue DESC, f.Virus LIMIT 10")
                : Table("SELECT c.DeviceName AS ItemName, COUNT(*) AS ItemValue, c.Computer_Idn FROM " + table + " f, Computer c WHERE c.Computer_Idn = f.Computer_Idn"
                    + GetComputerScopeClause("f") + " GROUP BY c.Computer_Idn, c.DeviceName ORDER BY ItemValue DESC, c.DeviceName LIMIT 10");
        }

        public static DataTable GetTopViruses() { return Top("InfectedFiles", "Virus"); }
        public static DataTable GetTopInfectedComputers() { return Top("InfectedFiles", "Computer"); }
        public static DataTable GetTopQuarantinedViruses() { return Top("QuarantinedFiles", "Virus"); }
        public static DataTable GetTopQuarantiningComputers() { return Top("QuarantinedFiles", "Computer"); }
        public static DataTable GetTopBackupViruses() { return Top("BackupFiles", "Virus"); }
        public static DataTable GetTopBackupComputers() { return Top("BackupFiles", "Computer"); }

        // The suite's antivirus on the devices (table AntiVirus): definition dates and licences against their limits.
        private const string OurAntivirus = " AND a.ProductName IN ('CyviVia Antivirus', 'Quamenia Antivirus')";

        private static int CountAntivirus(string condition, params object[] args)
        {
            return DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT a.Computer_Idn) FROM AntiVirus a WHERE 1 = 1" + OurAntivirus + condition + GetComputerScopeClause("a"), args);
        }

        private static DataTable ByDate(string column, string condition, params object[] args)
        {
            DataTable table = Table("SELECT a." + column + " AS ItemDate, COUNT(DISTINCT a.Computer_Idn) AS ItemValue FROM AntiVirus a WHERE 1 = 1" + OurAntivirus + condition
                + GetComputerScopeClause("a") + " GROUP BY a." + column + " ORDER BY a." + column, args);
            DataTable chart = Rows();
            foreach (DataRow row in table.Rows)
                chart.Rows.Add(row["ItemDate"] == DBNull.Value ? PatchResources.GetString("Chart.Unknown") : Convert.ToDateTime(row["ItemDate"]).ToShortDateString(), row["ItemValue"]);
            return chart;
        }

        public static int GetPatternFilesUpToDateCount() { return CountAntivirus(" AND a.DefinitionPublishDate >= ?", MinimumPatternFileDate); }
        public static int GetPatternFilesOutOfDateCount() { return CountAntivirus(" AND a.DefinitionPublishDate < ?", MinimumPatternFileDate); }
        public static int GetPatternFilesUnknownCount() { return CountAntivirus(" AND a.DefinitionPublishDate IS NULL"); }
        public static DataTable GetPatternFilesUpToDateTable() { return ByDate("DefinitionPublishDate", " AND a.DefinitionPublishDate >= ?", MinimumPatternFileDate); }
        public static DataTable GetPatternFilesOutOfDateTable() { return ByDate("DefinitionPublishDate", " AND a.DefinitionPublishDate < ?", MinimumPatternFileDate); }
        public static DataTable GetPatternFilesUnknownTable() { return ByDate("DefinitionPublishDate", " AND a.DefinitionPublishDate IS NULL"); }

        public static DataTable GetPatternFilesRootTable()
        {
            return Rows(new object[] { PatchResources.GetString("TreeNode.PatternFileDate.UpToDate"), GetPatternFilesUpToDateCount() },
                new object[] { PatchResources.GetString("TreeNode.PatternFileDate.OutOfDate"), GetPatternFilesOutOfDateCount() },
                new object[] { PatchResources.GetString("TreeNode.PatternFileDate.Unknown"), GetPatternFilesUnknownCount() });
        }

        public static int GetLicensesUpToDateCount() { return CountAntivirus(" AND a.LicenseExpirationDate >= ?", MinimumExpirationDate); }
        public static int GetLicensesOutOfDateCount() { return CountAntivirus(" AND a.LicenseExpirationDate < ?", MinimumExpirationDate); }
        public static int GetLicensesUnknownCount() { return CountAntivirus(" AND a.LicenseExpirationDate IS NULL"); }
        public static DataTable GetLicensesUpToDateTable() { return ByDate("LicenseExpirationDate", " AND a.LicenseExpirationDate >= ?", MinimumExpirationDate); }
        public static DataTable GetLicensesOutOfDateTable() { return ByDate("LicenseExpirationDate", " AND a.LicenseExpirationDate < ?", MinimumExpirationDate); }

        public static DataTable GetLicensesRootTable()
        {
            return Rows(new object[] { PatchResources.GetString("TreeNode.Licenses.UpToDate"), GetLicensesUpToDateCount() },
                new object[] { PatchResources.GetString("TreeNode.Licenses.OutOfDate"), GetLicensesOutOfDateCount() },
                new object[] { PatchResources.GetString("TreeNode.Licenses.Unknown"), GetLicensesUnknownCount() });
        }

        /// <summary>The CrowdStrike devices the suite does not manage and those it does.</summary>
        public static DataTable GetCrowdStrikeDevicesTable(int notManaged, int managed)
        {
            return Rows(new object[] { PatchResources.GetString("CrowdStrike.DevicesNotManaged"), notManaged },
                new object[] { PatchResources.GetString("CrowdStrike.DevicesManaged"), managed });
        }
    }
}
