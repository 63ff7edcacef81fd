/*
 * Feeds scan results for one device through CVResults.ProcessScanResults, then reads back the
 * CVDetected rows, the per-device definition lists, the stored entries and the patches the device
 * is owed. Each scan names the definition types it covered. The tests check that a later scan
 * replaces results only for those types, keeps the first detection date of what is still detected,
 * and drops what is no longer detected. Detected counts detection rows, and Types builds the comma
 * list of type numbers that ProcessScanResults takes.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>A device's scan results as the agents' service hands them in: what they record and what the device is then owed.</summary>
    public class ScanResultTests : CoreDatabase
    {
        static int Detected(int computer, int vulnerability)
        {
            // Counts the detection rows for one device and definition, so after the scans here it
            // reads 1 while the definition is detected and 0 once it is not.
            return Core.ExecuteScalarP("SELECT COUNT(*) FROM CVDetected WHERE Computer_Idn = ? AND Vulnerability_Idn = ?", computer, vulnerability);
        }

        static string Types(params VulnerabilityType[] types)
        {
            // For example, UPDATE and SPYWARE become their integer values joined by a comma.
            return string.Join(",", types.Select(t => ((int)t).ToString()));
        }

        [Fact]
        public void A_scan_records_what_it_detects_and_a_later_scan_forgets_what_it_no_longer_detects()
        {
            int pc = AddComputer("PC1");
            int a = AddDefinition("MS-A", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical);
            int b = AddDefinition("MS-B", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.High);
            DateTime first = new DateTime(2024, 1, 10, 8, 0, 0);

            // UNKNOWN-1 has no definition, so it is left out. CVDetected gets MS-A only, and the
            // stored entries number 2 (MS-A and MS-B), not 3.
            Assert.True(CVResults.ProcessScanResults(pc, "WIN10", "INTL", first, Types(VulnerabilityType.VULNERABILITY),
                new[] { Result("MS-A", true, "a.msu"), Result("MS-B", false, ""), Result("UNKNOWN-1", true, "x.msu") }));

            Assert.Equal(1, Detected(pc, a));
            Assert.Equal(0, Detected(pc, b));
            Assert.Equal(new[] { "MS-A" }, Vulnerability.GetVulnerabilitiesForSingleComputer(pc, VulnerabilityType.ALL, Vulnerability.ComputerVulnerabilityType.Nodes,
                Vulnerability.SeverityEnum.Any, 0).Cast<Vulnerability>().Select(v => v.Vul_ID));
            // MS-B was scanned and reported not detected, so it is listed under ScannedNotDetected
            // and not under Nodes.
            Assert.Equal(new[] { "MS-B" }, Vulnerability.GetVulnerabilitiesForSingleComputer(pc, VulnerabilityType.ALL, Vulnerability.ComputerVulnerabilityType.ScannedNotDetected,
                Vulnerability.SeverityEnum.Any, 0).Cast<Vulnerability>().Select(v => v.Vul_ID));
            Assert.Equal(2, CVResults.Find(pc).EntriesTable.Count);

            // Three days later both definitions are detected, and MS-A's DateDetected must stay at
            // the first scan's time rather than move to this one.
            Assert.True(CVResults.ProcessScanResults(pc, "WIN10", "INTL", first.AddDays(3), Types(VulnerabilityType.VULNERABILITY),
                new[] { Result("MS-A", true, "a.msu"), Result("MS-B", true, "b.msu") }));
            DataRow stillDetected = Core.ExecuteRowP("SELECT DateDetected FROM CVDetected WHERE Computer_Idn = ? AND Vulnerability_Idn = ?", pc, a);
            Assert.Equal(first, Convert.ToDateTime(stillDetected["DateDetected"]));

            // Five days after the first scan, MS-A is reported not detected and its row is
            // removed. MS-B's DetectedCount is 1, the one device that detects it.
            Assert.True(CVResults.ProcessScanResults(pc, "WIN10", "INTL", first.AddDays(5), Types(VulnerabilityType.VULNERABILITY),
                new[] { Result("MS-A", false, ""), Result("MS-B", true, "b.msu") }));
            Assert.Equal(0, Detected(pc, a));
            Assert.Equal(1, Detected(pc, b));
            Assert.Equal(1, Core.ExecuteScalarP("SELECT DetectedCount FROM Vulnerability WHERE Vulnerability_Idn = ?", b));
        }

        [Fact]
        public void A_scan_of_one_type_leaves_the_results_of_the_other_types()
        {
            int pc = AddComputer("PC2");
            int update = AddDefinition("UPD-1", VulnerabilityType.UPDATE, Vulnerability.SeverityEnum.Medium);
            int spyware = AddDefinition("SPY-1", VulnerabilityType.SPYWARE, Vulnerability.SeverityEnum.Low);
            // This scan covers UPDATE and SPYWARE and detects one definition of each.
            CVResults.ProcessScanResults(pc, "WIN10", "INTL", DateTime.Now.AddHours(-1), Types(VulnerabilityType.UPDATE, VulnerabilityType.SPYWARE),
                new[] { Result("UPD-1", true, "u.exe"), Result("SPY-1", true, "") });

            // This scan covers SPYWARE only and clears SPY-1. UPD-1's detection must survive
            // because its type was not part of this scan.
            CVResults.ProcessScanResults(pc, "WIN10", "INTL", DateTime.Now, Types(VulnerabilityType.SPYWARE), new[] { Result("SPY-1", false, "") });

            Assert.Equal(1, Detected(pc, update));
            Assert.Equal(0, Detected(pc, spyware));
            // The stored results still carry the UPDATE entry from the earlier scan.
            Assert.True(CVResults.Find(pc).ContainsResultsOrNotRelevant(new VulnerabilityCacheEntry { Vul_ID = "UPD-1", Type = VulnerabilityType.UPDATE }));
        }

        [Fact]
        public void The_device_is_owed_the_patches_of_what_it_detects_and_a_device_the_core_does_not_know_has_no_scan()
        {
            int pc = AddComputer("PC3");
            int a = AddDefinition("APP-A", VulnerabilityType.SOFTWARE, Vulnerability.SeverityEnum.High);
            int b = AddDefinition("APP-B", VulnerabilityType.SOFTWARE, Vulnerability.SeverityEnum.High);
            // APP-A has two patch files, but the scan names only a-x64.exe, so that is the only
            // file owed. APP-B is not detected, so nothing is owed for it.
            AddPatch(a, "a-x64.exe");
            AddPatch(a, "a-x86.exe");
            AddPatch(b, "b.exe");
            CVResults.ProcessScanResults(pc, "WIN10", "INTL", DateTime.Now, Types(VulnerabilityType.SOFTWARE),
                new[] { Result("APP-A", true, "a-x64.exe"), Result("APP-B", false, "") });

            Assert.Equal(new[] { "a-x64.exe" }, ComputerManager.GetAllPatches(pc, null).Select(p => p.UniqueFilename));
            Assert.Empty(ComputerManager.GetPatchesForVulnerability(pc, "APP-B"));
            // For pc + 100, which is not one of the devices added here, the scan is refused with
            // false and FindAndUpdate finds no results.
            Assert.False(CVResults.ProcessScanResults(pc + 100, "WIN10", "INTL", DateTime.Now, Types(VulnerabilityType.SOFTWARE), new[] { Result("APP-A", true, "") }));
            Assert.Null(CVResults.FindAndUpdate(pc + 100));
        }
    }
}
