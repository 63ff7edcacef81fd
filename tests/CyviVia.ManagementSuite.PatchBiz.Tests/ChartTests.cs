/*
 * Builds small sets of devices, definitions, scope memberships and detections in the test
 * database, then checks the dashboard chart tables, and the saved queries behind chart rows,
 * against counts worked out by hand. Value reads one labelled row out of a chart table. Each test
 * writes its own rows before it calls ChartData or ChartDALQueries. The scan-based tests enter
 * scans through CVResults.ProcessScanResults, so the scan and detection rows the charts read are
 * the ones that call writes.
 */
using System;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>Dashboard counts, computed from the devices' detections and scans.</summary>
    public class ChartTests : CoreDatabase
    {
        /// <summary>
        /// Returns the ItemValue of the row whose ItemName matches, or 0 when no row has that name,
        /// because SingleOrDefault falls back to the int default. Two rows with the same label make
        /// it throw, so a chart that repeats a label fails the test.
        /// </summary>
        static int Value(DataTable table, string itemName)
        {
            return table.Rows.Cast<DataRow>().Where(r => Convert.ToString(r["ItemName"]) == itemName).Select(r => Convert.ToInt32(r["ItemValue"])).SingleOrDefault();
        }

        [Fact]
        public void Vulnerable_devices_are_counted_once_per_severity_within_the_charts_scope()
        {
            // PC3 gets a detection but is never added to the scope, so it counts only when the
            // chart is asked for no scope.
            int pc1 = AddComputer("PC1"), pc2 = AddComputer("PC2"), outside = AddComputer("PC3");
            int critical1 = AddDefinition("C-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical);
            int critical2 = AddDefinition("C-2", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical);
            int low = AddDefinition("L-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low);
            int scope = Core.ExecuteInsert("Scope", new[] { "Name" }, "Office");
            foreach (int pc in new[] { pc1, pc2 })
                Core.ExecuteNonQueryP("INSERT INTO ScopeComputer (Scope_Idn, Computer_Idn) VALUES (?, ?)", scope, pc);
            // Each pair is a device and a definition: PC1 has both criticals, PC2 has C-1 and the
            // low, and PC3 has the low. In scope, the critical devices are PC1 and PC2, giving 2,
            // with PC1 counted once despite its two critical detections. The low devices in scope
            // are PC2 alone, giving 1. With no scope, the low devices are PC2 and PC3, giving 2.
            foreach (var detection in new[] { new[] { pc1, critical1 }, new[] { pc1, critical2 }, new[] { pc2, critical1 }, new[] { pc2, low }, new[] { outside, low } })
                Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn) VALUES (?, ?)", detection[0], detection[1]);

            DataTable scoped = ChartData.GetVulnerableDeviceCountBySeverity(VulnerabilityType.ALL, null, scope);
            // A scope of 0 is read as no scope, which is why the Low count rises from 1 to 2 once
            // PC3 is included.
            DataTable all = ChartData.GetVulnerableDeviceCountBySeverity(VulnerabilityType.ALL, null, 0);

            Assert.Equal(2, Value(scoped, Vulnerability.SeverityAsString(Vulnerability.SeverityEnum.Critical)));
            Assert.Equal(1, Value(scoped, Vulnerability.SeverityAsString(Vulnerability.SeverityEnum.Low)));
            Assert.Equal(2, Value(all, Vulnerability.SeverityAsString(Vulnerability.SeverityEnum.Low)));
            // This chart counts distinct definitions rather than devices. C-1 and C-2 are the
            // critical definitions detected inside the scope, hence 2.
            Assert.Equal(2, Value(ChartData.GetDetectedDefinitionCountsBySeverity(VulnerabilityType.ALL, null, scope), Vulnerability.SeverityAsString(Vulnerability.SeverityEnum.Critical)));
        }

        [Fact]
        public void The_scan_summary_tells_recent_old_and_missing_scans_apart()
        {
            // Never has no scan at all. Recent was scanned a day ago and Old thirty days ago, so
            // with the window used below each lands in a different summary row.
            int recent = AddComputer("Recent"), old = AddComputer("Old");
            AddComputer("Never");
            int definition = AddDefinition("V-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.High);
            string types = ((int)VulnerabilityType.VULNERABILITY).ToString();
            // Only Recent reports V-1 as detected, so the Vulnerable row is 1. Old's scan reports
            // it not detected and still counts as a scan.
            CVResults.ProcessScanResults(recent, "WIN10", "INTL", DateTime.Now.AddDays(-1), types, new[] { Result("V-1", true, "") });
            CVResults.ProcessScanResults(old, "WIN10", "INTL", DateTime.Now.AddDays(-30), types, new[] { Result("V-1", false, "") });

            // The last argument is the window in days that separates recent from old scans: 1 day
            // is inside 7, so Recent is recent, and 30 days is outside it, so Old is not.
            DataTable summary = ChartData.GetScanAndComplianceSummary(VulnerabilityType.VULNERABILITY, null, 0, 7);

            // Single throws unless the summary holds exactly one row of the requested RowType.
            int Row(ChartData.ScanAndComplianceSummaryRowType type) => summary.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["RowType"]) == (int)type)
                .Select(r => Convert.ToInt32(r["ItemValue"])).Single();
            Assert.Equal(1, Row(ChartData.ScanAndComplianceSummaryRowType.RecentlyScanned));
            Assert.Equal(1, Row(ChartData.ScanAndComplianceSummaryRowType.NotRecentlyScanned));
            Assert.Equal(1, Row(ChartData.ScanAndComplianceSummaryRowType.NeverScanned));
            Assert.Equal(1, Row(ChartData.ScanAndComplianceSummaryRowType.Vulnerable));
        }
        [Fact]
        public void A_clicked_chart_row_becomes_a_saved_query_of_the_devices_behind_it()
        {
            // recent detects C-1 and not L-1, old reports only L-1 (detected), and never has no
            // scan.
            int recent = AddComputer("Recent"), old = AddComputer("Old"), never = AddComputer("Never");
            int critical = AddDefinition("C-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical);
            AddDefinition("L-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low);
            string types = ((int)VulnerabilityType.VULNERABILITY).ToString();
            CVResults.ProcessScanResults(recent, "WIN10", "INTL", DateTime.Now.AddDays(-1), types, new[] { Result("C-1", true, ""), Result("L-1", false, "") });
            CVResults.ProcessScanResults(old, "WIN10", "INTL", DateTime.Now.AddDays(-30), types, new[] { Result("L-1", true, "") });
            // Runs the saved query by its ID and returns the Computer_Idn values sorted, so the
            // comparisons do not depend on the order the query returns rows.
            int[] Devices(EQuery query)
            {
                var run = new Queries.Query(Core.ConnectionString, query.ID);
                run.DoQuery(0, new[] { "Computer.ID" });
                return run.Items.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Computer_Idn"])).OrderBy(i => i).ToArray();
            }

            EQuery bySeverity = ChartDALQueries.CreateDALQueryForVulnerableComputersBySeverity("Vulnerable", "Critical", VulnerabilityType.ALL, (int)Vulnerability.SeverityEnum.Critical, null, 0);
            // Building the same severity query a second time must hand back the same saved query
            // ID instead of storing a second copy.
            EQuery again = ChartDALQueries.CreateDALQueryForVulnerableComputersBySeverity("Vulnerable", "Critical", VulnerabilityType.ALL, (int)Vulnerability.SeverityEnum.Critical, null, 0);

            Assert.Equal(new[] { recent }, Devices(bySeverity));
            Assert.Equal(bySeverity.ID, again.ID);
            // The scan rows are chosen by their localized chart labels: the Never label yields
            // only the unscanned device, and the OutOfDate label yields only old, whose scan is
            // thirty days back.
            Assert.Equal(new[] { never }, Devices(ChartDALQueries.CreateDALQueryForRecentScan("Scans", PatchResources.GetString("Chart.Never"), DeviceCounts.ScanTypeEnum.VuLScan, 0)));
            Assert.Equal(new[] { old }, Devices(ChartDALQueries.CreateDALQueryForRecentScan("Scans", PatchResources.GetString("Chart.OutOfDate"), DeviceCounts.ScanTypeEnum.VuLScan, 0)));
            // The not-scanned query for critical definitions yields old, whose scan carried only
            // L-1, and never, which has no scan. recent is left out because its scan reported C-1.
            Assert.Equal(new[] { old, never }, Devices(ChartDALQueries.CreateDALQueryForNotScanned("Missing", VulnerabilityType.VULNERABILITY, (int)Vulnerability.SeverityEnum.Critical, 0)));
            // Only recent detected C-1, so only recent is affected.
            Assert.Equal(new[] { recent }, Devices(ChartDALQueries.CreateDALQueryForAffectedComputers("Affected", "C-1", critical, 0)));
        }
    }
}
