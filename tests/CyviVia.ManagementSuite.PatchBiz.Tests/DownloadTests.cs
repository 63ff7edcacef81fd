/*
 * Writes a definitions file into a temporary folder served by a local DownloadServer, saves
 * download settings that point at it, saves one DefinitionFilter rule, and runs the vulnerability
 * update. The assertions require that only new definitions matching every condition of the rule
 * take its status, group and tag, while a definition already in the database keeps its ID and
 * state. PatchSources.Sources is cleared after the settings are saved and again in Dispose, so the
 * cached settings are reread and not carried into other tests.
 */
using System.IO;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.XML;
using DownloadSite;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>The content download: definitions from the download settings' site, and what the definition rules do to new ones.</summary>
    public class DownloadTests : CoreDatabase
    {
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "patchbiz-site-" + System.Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Builds one Vulnerability element, writing the severity as its integer value. The ID and
        /// title are concatenated without escaping, so they must not contain XML special
        /// characters.
        /// </summary>
        static string Definition(string vulId, string title, Vulnerability.SeverityEnum severity)
        {
            return "<Vulnerability Lang=\"INTL\" Vul_ID=\"" + vulId + "\"><Title>" + title + "</Title><Severity>" + (int)severity + "</Severity><Type>VULNERABILITY</Type></Vulnerability>";
        }

        [Fact]
        public void New_definitions_get_what_the_rules_for_them_set_and_known_ones_keep_their_state()
        {
            // B-1 is critical with browser in its title. B-2 is critical but titled Office. B-3
            // has browser in its title but is Low. B-4 matches the rule but already exists. B-1 is
            // expected to be disabled, so the Contains comparison has to ignore case, because its
            // title starts with a capital letter.
            File.WriteAllText(Path.Combine(folder, "defs.xml"), "<Vulnerabilities>" + Definition("B-1", "Browser fix", Vulnerability.SeverityEnum.Critical)
                + Definition("B-2", "Office fix", Vulnerability.SeverityEnum.Critical) + Definition("B-3", "Browser extra", Vulnerability.SeverityEnum.Low)
                + Definition("B-4", "Browser known", Vulnerability.SeverityEnum.Critical) + "</Vulnerabilities>");
            // B-4 is in the database before the download, so the rule must not touch it and its
            // Vulnerability_Idn must be kept.
            int known = AddDefinition("B-4", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical);
            int group = Core.ExecuteInsert("CustomGroup", new[] { "Name", "Type", "ParentGroup_Idn" }, "Browsers", (int)GroupMemberType.Vulnerability, 0);
            int tag = Core.ExecuteInsert("VulTag", new[] { "Name" }, "browser");
            // The rule is saved before the update runs so that it is in force for the definitions
            // the update adds.
            new DefinitionFilter
            {
                Type = VulnerabilityType.VULNERABILITY, Severity = Vulnerability.SeverityEnum.Critical, Comparison = DefinitionFilter.ComparisonProperty.Title,
                CompareVerb = DefinitionFilter.ContainsOrEquals.Contains, CompareValue = "browser", TargetStatus = Vulnerability.Statuses.Disabled, TargetAutofix = true,
                TargetCustomGroupIdns = { group }, TagIdns = { tag },
            }.Save();
            int port = FreePort();
            PatchSources sources = new PatchSources();
            sources.VulnerabilitySites.Add(new PatchSite { Name = "local", URL = "http://127.0.0.1:" + port + "/", Enabled = true });
            sources.VulnerabilityInfoRelativePathsPreLicenseCheck.Add(new PatchSource { Description = "Vulnerabilities", URL = "defs.xml", Enabled = true });
            sources.Save();
            // Clearing the cached sources makes the update read the settings just saved.
            PatchSources.Sources = null;

            // The update is expected to report 4, one for each definition in the file, the known
            // one included.
            using (new DownloadServer(folder, port))
                Assert.Equal(4, PatchSourceIO.UpdateVulnerabilities(PatchSourceIO.WhatToUpdate.Both, null, null));

            VulnerabilityInfo browser = VulnerabilityInfo.Find("B-1", "INTL");
            Assert.Equal(Vulnerability.Statuses.Disabled, browser.Status);
            Assert.Equal(1, Core.ExecuteScalarP("SELECT AutoFix FROM Vulnerability WHERE Vulnerability_Idn = ?", browser.ID));
            // The rule's target group now holds B-1 alone.
            Assert.Equal(new[] { browser.ID }, CustomVulnerabilityGroup.GetVulIdnsInGroup(group));
            Assert.Equal(browser.ID, Core.ExecuteScalarP("SELECT Vulnerability_Idn FROM VulToTag WHERE VulTag_Idn = ?", tag));
            // B-2 and B-3 each fail one condition of the rule, so they keep the Enabled status.
            Assert.Equal(Vulnerability.Statuses.Enabled, VulnerabilityInfo.Find("B-2", "INTL").Status);
            Assert.Equal(Vulnerability.Statuses.Enabled, VulnerabilityInfo.Find("B-3", "INTL").Status);
            Assert.Equal(Vulnerability.Statuses.Enabled, VulnerabilityInfo.Find("B-4", "INTL").Status);
            Assert.Equal(known, VulnerabilityInfo.Find("B-4", "INTL").ID);
        }

        public override void Dispose()
        {
            PatchSources.Sources = null;
            Directory.Delete(folder, true);
            base.Dispose();
        }
    }
}
