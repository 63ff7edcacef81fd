// Stand-in for the patch business layer's other dashboard queries: device scan counts and trends, patch installs,
// tagging, security actions and the definitions' publish rate, computed from the core database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz.Charts
{
    /// <summary>The charts' texts (a string table with no texts here: each is its key).</summary>
    public static class PBResources
    {
        public static string AppendedFilterName { get { return PatchResources.GetString("AppendedFilterName"); } }
        public static string MonthAndYear { get { return PatchResources.GetString("MonthAndYear"); } }
        public static string Published_Type_Severity_Filter { get { return PatchResources.GetString("Published_Type_Severity_Filter"); } }
        public static string PublishedWeekOf_Type_Severity_Filter { get { return PatchResources.GetString("PublishedWeekOf_Type_Severity_Filter"); } }
        public static string ColumnHeader_Today { get { return PatchResources.GetString("ColumnHeader.Today"); } }
        // The series of the devices missing scan results, one a severity (PatchTrendCompCountsChartData).
        public static string ColumnHeader_NotScannedSev0 { get { return PatchResources.GetString("ColumnHeader.NotScannedSev0"); } }
        public static string ColumnHeader_NotScannedSev1 { get { return PatchResources.GetString("ColumnHeader.NotScannedSev1"); } }
        public static string ColumnHeader_NotScannedSev2 { get { return PatchResources.GetString("ColumnHeader.NotScannedSev2"); } }
        public static string ColumnHeader_NotScannedSev3 { get { return PatchResources.GetString("ColumnHeader.NotScannedSev3"); } }
        public static string ColumnHeader_NotScannedSev4 { get { return PatchResources.GetString("ColumnHeader.NotScannedSev4"); } }
        public static string ColumnHeader_NotScannedSev5 { get { return PatchResources.GetString("ColumnHeader.NotScannedSev5"); } }
        public static string ColumnHeader_NotScannedSev6 { get { return PatchResources.GetString("ColumnHeader.NotScannedSev6"); } }

        internal static string[] ColumnHeader_NotScannedSev
        {
            get { return new[] { ColumnHeader_NotScannedSev0, ColumnHeader_NotScannedSev1, ColumnHeader_NotScannedSev2, ColumnHeader_NotScannedSev3,
                ColumnHeader_NotScannedSev4, ColumnHeader_NotScannedSev5, ColumnHeader_NotScannedSev6 }; }
        }
    }

    public static class DeviceCountChartData
    {
        private static int Percent(int part, int whole)
        {
            return whole == 0 ? 0 : (int)Math.Round(100.0 * part / whole);
        }

        private static string Devices(int scopeIdn)
        {
            return " FROM Computer c WHERE 1 = 1" + ChartData.Where("c", scopeIdn);
        }

        // Devices by how recent a date column is: within the threshold, older, never.
        private static DataTable UpToDate(string dateSql, int scopeIdn)
        {
            DateTime threshold = DateTime.Now.AddDays(-ChartData.RecentVulscanThreshold);
            int recent = DBCache.db.ExecuteScalarP("SELECT COUNT(*)" + Devices(scopeIdn) + " AND (" + dateSql + ") >= ?", threshold);
            int old = DBCache.db.ExecuteScalarP("SELECT COUNT(*)" + Devices(scopeIdn) + " AND (" + dateSql + ") < ?", threshold);
            int never = DBCache.db.ExecuteScalarP("SELECT COUNT(*)" + Devices(scopeIdn) + " AND (" + dateSql + ") IS NULL");
            return ChartData.Rows(new object[] { PatchResources.GetString("Chart.UpToDate"), recent },
                new object[] { PatchResources.GetString("Chart.OutOfDate"), old },
                new object[] { PatchResources.GetString("Chart.Never"), never });
        }

        private const string VulscanDate = "SELECT LastScanDate FROM CVResults r WHERE r.Computer_Idn = c.Computer_Idn";
        private const string InventoryDate = "c.LastUpdInvSvr";

        public static DataTable GetVulscanUpToDateTable(int scopeIdn) { return UpToDate(VulscanDate, scopeIdn); }
        public static DataTable GetInvUpToDateTable(int scopeIdn) { return UpToDate(InventoryDate, scopeIdn); }

        // For each of the last seven days, the share of devices whose date was within the threshold then.
        private static DataTable PercentByDay(string dateSql, int scopeIdn)
        {
            int all = DBCache.db.ExecuteScalarP("SELECT COUNT(*)" + Devices(scopeIdn));
            DataTable table = ChartData.Rows();
            for (int daysBack = 6; daysBack >= 0; daysBack--)
            {
                DateTime day = DateTime.Now.Date.AddDays(1 - daysBack);
                int scanned = DBCache.db.ExecuteScalarP("SELECT COUNT(*)" + Devices(scopeIdn) + " AND (" + dateSql + ") >= ? AND (" + dateSql + ") < ?",
                    day.AddDays(-ChartData.RecentVulscanThreshold), day);
                table.Rows.Add(day.AddDays(-1).ToShortDateString(), Percent(scanned, all));
            }
            return table;
        }

        public static DataTable GetVulscanPercentChangeTable(int scopeIdn) { return PercentByDay(VulscanDate, scopeIdn); }
        public static DataTable GetInventoryScanPercentChangeTable(int scopeIdn) { return PercentByDay(InventoryDate, scopeIdn); }

        // Devices recently scanned, by operating system.
        private static DataTable OSTypes(string dateSql, int scopeIdn)
        {
            return ChartData.Table("SELECT COALESCE(os.OSType, '') AS ItemName, COUNT(*) AS ItemValue FROM Computer c LEFT JOIN Operating_System os ON os.Computer_Idn = c.Computer_Idn"
                + " WHERE (" + dateSql + ") >= ?" + ChartData.Where("c", scopeIdn) + " GROUP BY os.OSType ORDER BY ItemValue DESC",
                DateTime.Now.AddDays(-ChartData.RecentVulscanThreshold));
        }

        public static DataTable GetOSTypeForRecentVulscanTable(int scopeIdn) { return OSTypes(VulscanDate, scopeIdn); }
        public static DataTable GetOSTypeForRecentInventoryScanTable(int scopeIdn) { return OSTypes(InventoryDate, scopeIdn); }

        /// <summary>The device counts the history gathering recorded (TrendInfo), by date.</summary>
        public static DataTable GetTrendInfoAsTable(int scopeIdn, int daysBack)
        {
            return ChartData.Table("SELECT TrendDate AS ItemName, DeviceCount AS ItemValue, ScannedCount, VulnerableCount FROM TrendInfo WHERE Scope_Idn = ? ORDER BY TrendDate",
                scopeIdn);
        }

        /// <summary>The same for the last days only.</summary>
        public static DataTable GetTrendInfoAsTable_OnlyShowDaysBack(int scopeIdn, int daysBack)
        {
            return ChartData.Table("SELECT TrendDate AS ItemName, DeviceCount AS ItemValue, ScannedCount, VulnerableCount FROM TrendInfo WHERE Scope_Idn = ? AND TrendDate >= ? ORDER BY TrendDate",
                scopeIdn, DateTime.Now.Date.AddDays(-daysBack));
        }
    }

    /// <summary>
    /// Devices missing scan results of a type, over time (TrendInfo): a row a recorded date, its label first, then a
    /// column a severity (0 to 6) named as PBResources.ColumnHeader_NotScannedSev0..6.
    /// </summary>
    public static class PatchTrendCompCountsChartData
    {
        public static DataTable GetInfoAsTable(int scopeIdn, VulnerabilityType type, int daysBack)
        {
            return Table(" ORDER BY TrendDate", scopeIdn, (int)type);
        }

        public static DataTable GetInfoAsTable_OnlyShowSpecificDaysBack(int scopeIdn, VulnerabilityType type, int daysBack)
        {
            return Table(" AND TrendDate >= ? ORDER BY TrendDate", scopeIdn, (int)type, DateTime.Now.Date.AddDays(-daysBack));
        }

        private static DataTable Table(string condition, params object[] args)
        {
            DataTable table = new DataTable();
            table.Columns.Add("ItemName", typeof(string));
            string[] names = PBResources.ColumnHeader_NotScannedSev;
            foreach (string name in names)
                table.Columns.Add(name, typeof(int));
            foreach (DataRow source in DBCache.db.ExecuteDataTableP("SELECT * FROM TrendInfo WHERE Scope_Idn = ? AND Type = ?" + condition, args).Rows)
            {
                DataRow row = table.NewRow();
                row[0] = Convert.ToDateTime(source["TrendDate"]).ToShortDateString();
                for (int severity = 0; severity < names.Length; severity++)
                    row[severity + 1] = Row.Int(source, "NotScannedSev" + severity);
                table.Rows.Add(row);
            }
            return table;
        }
    }

    /// <summary>How the devices' patch installs ended (by the result they reported).</summary>
    public static class PatchInstallChartData
    {
        public static DataTable GetPatchInstallChartTable(VulnerabilityType type, ViewFilter filter, int scopeIdn)
        {
            DataTable table = ChartData.Table("SELECT CASE WHEN ph.ActionCode = 0 THEN 'Succeeded' ELSE 'Failed' END AS ItemName, COUNT(*) AS ItemValue"
                + " FROM PatchHistory ph, Patch p, Vulnerability v WHERE (ph.Patch = p.UniqueFilename OR ph.Patch = p.Name) AND p.Vulnerability_Idn = v.Vulnerability_Idn"
                + ChartData.DefinitionWhere(type, filter) + ChartData.Where("ph", scopeIdn) + " GROUP BY CASE WHEN ph.ActionCode = 0 THEN 'Succeeded' ELSE 'Failed' END");
            foreach (DataRow row in table.Rows)
                row["ItemName"] = PatchResources.GetString("Chart.PatchInstall." + row["ItemName"]);
            return table;
        }
    }

    /// <summary>How many definitions carry each tag (and of each severity).</summary>
    public static class TaggingChartData
    {
        public static DataTable GetTaggingChartTable(List<VulTag> tags, int scopeIdn)
        {
            DataTable table = ChartData.Rows();
            foreach (VulTag tag in tags ?? new List<VulTag>())
                table.Rows.Add(tag.Name, DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT t.Vulnerability_Idn) FROM VulToTag t WHERE t.VulTag_Idn = ?"
                    + (scopeIdn > 0 ? " AND t.Vulnerability_Idn IN (SELECT cvd.Vulnerability_Idn FROM CVDetected cvd WHERE 1 = 1" + ChartData.Where("cvd", scopeIdn) + ")" : ""), tag.ID));
            return table;
        }

        public static DataTable GetTaggingChartTableBySeverity(List<VulTag> tags, List<PatchVulSeverity> severities)
        {
            DataTable table = ChartData.Rows();
            foreach (PatchVulSeverity severity in severities ?? new List<PatchVulSeverity>())
                table.Columns.Add(severity.ToString(), typeof(int));
            foreach (VulTag tag in tags ?? new List<VulTag>())
            {
                DataRow row = table.NewRow();
                row["ItemName"] = tag.Name;
                int total = 0;
                foreach (PatchVulSeverity severity in severities ?? new List<PatchVulSeverity>())
                {
                    int count = DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT t.Vulnerability_Idn) FROM VulToTag t, Vulnerability v WHERE t.Vulnerability_Idn = v.Vulnerability_Idn AND t.VulTag_Idn = ? AND v.Severity = ?",
                        tag.ID, (int)severity);
                    row[severity.ToString()] = count;
                    total += count;
                }
                row["ItemValue"] = total;
                table.Rows.Add(row);
            }
            return table;
        }
    }

    /// <summary>The devices that reported the most security actions in the last days.</summary>
    public static class SecurityActionChartData
    {
        public static DataTable GetData(int topItems, int scopeIdn, int recentDays)
        {
            return ChartData.Table("SELECT c.DeviceName AS ItemName, COUNT(*) AS ItemValue, c.Computer_Idn FROM SecurityAction sa, Computer c WHERE c.Computer_Idn = sa.Computer_Idn AND sa.ActionDate >= ?"
                + ChartData.Where("sa", scopeIdn) + " GROUP BY c.Computer_Idn, c.DeviceName ORDER BY ItemValue DESC, c.DeviceName LIMIT " + Math.Max(1, topItems),
                DateTime.Now.AddDays(-recentDays));
        }
    }

    /// <summary>How many definitions were published per day, week or month, by severity.</summary>
    public static class PublishRateChartData
    {
        private static DateTime UnitStart(DateTime date, PublishRateUnitEnum unit)
        {
            switch (unit)
            {
                case PublishRateUnitEnum.Weeks: return date.Date.AddDays(-(int)date.DayOfWeek);
                case PublishRateUnitEnum.Months: return new DateTime(date.Year, date.Month, 1);
                default: return date.Date;
            }
        }

        private static DateTime UnitEnd(DateTime start, PublishRateUnitEnum unit)
        {
            switch (unit)
            {
                case PublishRateUnitEnum.Weeks: return start.AddDays(7);
                case PublishRateUnitEnum.Months: return start.AddMonths(1);
                default: return start.AddDays(1);
            }
        }

        /// <summary>One row per unit (its start in _date) of the last unitsBack units, a column per severity.</summary>
        public static DataTable GetDataTableLocalized(VulnerabilityType type, ViewFilter filter, PublishRateUnitEnum unit, int unitsBack)
        {
            DataTable table = new DataTable();
            table.Columns.Add("ItemName", typeof(string));
            table.Columns.Add("_date", typeof(DateTime));
            int[] severities = { 1, 2, 3, 4, 0 };
            foreach (int severity in severities)
                table.Columns.Add(Vulnerability.SeverityAsString(severity), typeof(int));
            DateTime start = UnitStart(DateTime.Now, unit);
            for (int i = Math.Max(1, unitsBack) - 1; i >= 0; i--)
            {
                DateTime from = unit == PublishRateUnitEnum.Months ? start.AddMonths(-i) : start.AddDays(-i * (unit == PublishRateUnitEnum.Weeks ? 7 : 1));
                DataRow row = table.NewRow();
                row["ItemName"] = from.ToShortDateString();
                row["_date"] = from;
                foreach (int severity in severities)
                    row[Vulnerability.SeverityAsString(severity)] = DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM Vulnerability v WHERE v.PublishDate >= ? AND v.PublishDate < ? AND v.Severity = ?"
                        + ChartData.DefinitionWhere(type, filter), from, UnitEnd(from, unit), severity);
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>The definitions (their Vulnerability_Idn) published in the unit starting at date, of the column's severity.</summary>
        public static DataTable DrillDown(DateTime date, PublishRateUnitEnum unit, string severityColumn, VulnerabilityType type, ViewFilter filter, string extraWhere, int scopeIdn, int top)
        {
            DateTime from = UnitStart(date, unit);
            int severity = new[] { 0, 1, 2, 3, 4, 5, 6 }.FirstOrDefault(s => Vulnerability.SeverityAsString(s) == severityColumn);
            return ChartData.Table("SELECT v.Vulnerability_Idn FROM Vulnerability v WHERE v.PublishDate >= ? AND v.PublishDate < ? AND v.Severity = ?"
                + ChartData.DefinitionWhere(type, filter) + (extraWhere ?? "") + (top > 0 ? " LIMIT " + top : ""), from, UnitEnd(from, unit), severity);
        }
    }
}
