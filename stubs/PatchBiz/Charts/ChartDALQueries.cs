// Stand-in for the patch business layer's chart drill-downs: the devices behind a clicked chart row, saved as the
// console user's inventory query (Data.EQuery, a condition over Computer) that the network view runs.
using System;
using System.Globalization;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.Charts
{
    public static class ChartDALQueries
    {
        /// <summary>The detected definitions' columns the affected-devices lists add (inventory paths and their names).</summary>
        public static readonly string[] vulnerableComputersColumnNames = { "Patch Required", "Reason", "Expected", "Found" };

        public static readonly string[] vulnerableComputersColumnBnfs =
        {
            "\"Computer\".\"Detected Patch and Compliance Definitions\".\"Patch Required\"",
            "\"Computer\".\"Detected Patch and Compliance Definitions\".\"Reason\"",
            "\"Computer\".\"Detected Patch and Compliance Definitions\".\"Expected\"",
            "\"Computer\".\"Detected Patch and Compliance Definitions\".\"Found\"",
        };

        private static string Number(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static string Text(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>The console user's query of this name (made, or its condition replaced), limited to the scope; saved.</summary>
        private static EQuery Save(string title, string alias, string condition, int scopeIdn)
        {
            if (scopeIdn > 0)
                condition += " AND Computer.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn = " + Number(scopeIdn) + ")";
            string name = string.IsNullOrEmpty(alias) ? title : title + " - " + alias;
            int owner = DBConsoleUser.CurrentUser.ID;
            EQuery query = Exportable.LoadFromDBByNameAndOwner(typeof(EQuery), name, owner) as EQuery ?? new EQuery { Name = name, OwnerID = owner };
            query.Filter = condition;
            query.SaveToDB();
            return query;
        }

        /// <summary>The SQL of the date the scan kind records for a device (Computer).</summary>
        private static string ScanDate(DeviceCounts.ScanTypeEnum scanType)
        {
            switch (scanType)
            {
                case DeviceCounts.ScanTypeEnum.Inventory:
                case DeviceCounts.ScanTypeEnum.InventoryScan:
                    return "Computer.LastUpdInvSvr";
                default:
                    return "(SELECT r.LastScanDate FROM CVResults r WHERE r.Computer_Idn = Computer.Computer_Idn)";
            }
        }

        private static string Recent
        {
            get { return "dateadd(day, -" + Number(ChartData.RecentVulscanThreshold) + ", getdate())"; }
        }

        /// <summary>
        /// The devices of a row of the scan-rate charts (up to date, out of date, never), of the patch install chart
        /// (succeeded, failed) or of the tagging charts (the tag's detected definitions).
        /// </summary>
        public static EQuery CreateDALQueryForRecentScan(string title, string alias, DeviceCounts.ScanTypeEnum scanType, int scopeIdn)
        {
            string condition;
            if (scanType == DeviceCounts.ScanTypeEnum.PatchScan)
                condition = "Computer.Computer_Idn IN (SELECT ph.Computer_Idn FROM PatchHistory ph WHERE ph.ActionCode "
                    + (alias == PatchResources.GetString("Chart.PatchInstall.Succeeded") ? "= 0" : "<> 0") + ")";
            else if (scanType == DeviceCounts.ScanTypeEnum.Tagging)
                condition = "Computer.Computer_Idn IN (SELECT cvd.Computer_Idn FROM CVDetected cvd, VulToTag t, VulTag g WHERE t.Vulnerability_Idn = cvd.Vulnerability_Idn"
                    + " AND g.VulTag_Idn = t.VulTag_Idn AND g.Name = " + Text(alias) + ")";
            else if (alias == PatchResources.GetString("Chart.Never"))
                condition = ScanDate(scanType) + " IS NULL";
            else
                condition = ScanDate(scanType) + (alias == PatchResources.GetString("Chart.OutOfDate") ? " < " : " >= ") + Recent;
            return Save(title, alias, condition, scopeIdn);
        }

        /// <summary>The recently scanned devices of an operating system (the row's label).</summary>
        public static EQuery CreateDALQueryForOSTypeScan(string title, string alias, DeviceCounts.ScanTypeEnum scanType, int scopeIdn)
        {
            return Save(title, alias, ScanDate(scanType) + " >= " + Recent
                + " AND COALESCE((SELECT os.OSType FROM Operating_System os WHERE os.Computer_Idn = Computer.Computer_Idn), '') = " + Text(alias), scopeIdn);
        }

        /// <summary>The devices detecting a definition of the severity, of the type and under the definition filter.</summary>
        public static EQuery CreateDALQueryForVulnerableComputersBySeverity(string title, string alias, VulnerabilityType type, int severity, ViewFilter filter, int scopeIdn)
        {
            return Save(title, alias, "Computer.Computer_Idn IN (SELECT cvd.Computer_Idn FROM CVDetected cvd, Vulnerability v WHERE cvd.Vulnerability_Idn = v.Vulnerability_Idn"
                + " AND v.Severity = " + Number(severity) + ChartData.DefinitionWhere(type, filter) + ")", scopeIdn);
        }

        /// <summary>The devices with no scan result for any definition of the type and severity.</summary>
        public static EQuery CreateDALQueryForNotScanned(string title, VulnerabilityType type, int severity, int scopeIdn)
        {
            return Save(title, PatchResources.GetString("ColumnHeader.NotScannedSev" + Number(severity)),
                "Computer.Computer_Idn NOT IN (SELECT e.Computer_Idn FROM CVResultEntry e, Vulnerability v WHERE e.Vulnerability_Idn = v.Vulnerability_Idn"
                + " AND v.Severity = " + Number(severity) + Vulnerability.TypeClause(type) + ")", scopeIdn);
        }

        /// <summary>The devices detecting the definition.</summary>
        public static EQuery CreateDALQueryForAffectedComputers(string title, string alias, int vulnerabilityIdn, int scopeIdn)
        {
            return Save(title, alias, "Computer.Computer_Idn IN (SELECT cvd.Computer_Idn FROM CVDetected cvd WHERE cvd.Vulnerability_Idn = " + Number(vulnerabilityIdn) + ")", scopeIdn);
        }
    }
}
