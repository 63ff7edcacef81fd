/*
 * Checks that the purge dialog removes one platform's definitions for languages the download
 * settings mark as disabled. Each test seeds a platform and definitions, each with a patch linked
 * to that platform through PatchToPlatform. It saves language settings with German disabled,
 * resets PatchSources.Sources, and opens the tool. PurgeForm is driven from a handler registered
 * before purgeButton2 is clicked. The first test also shows that the vulnerabilities box stays
 * disabled until a PatchManager grant is set on the global licence manager.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class PurgeTests : ConsoleTest
    {
        // The purge dialog's vulnerability kind is refused without its licence; with the test's grant it
        // removes the chosen platform's definitions of the languages no longer downloaded, and keeps the others.
        [Fact]
        public void Purge_RemovesThePlatformsDefinitionsOfTheUnusedLanguages_OnceLicensed()
        {
            int platform = Core.ExecuteInsert("Platform", new[] { "Name", "FilePrefix" }, "Windows 10", "win10");
            // One German and one English definition; only DEU is disabled below, so only DE-1
            // should go.
            foreach (string[] definition in new[] { new[] { "DE-1", "DEU" }, new[] { "EN-1", "INTL" } })
            {
                int vulnerability = Core.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Title", "Type", "Status" }, definition[0], definition[1], definition[0], (int)VulnerabilityType.VULNERABILITY, (int)Vulnerability.Statuses.Enabled);
                int patch = Core.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename" }, vulnerability, definition[0] + ".exe", definition[0] + ".exe");
                Core.ExecuteNonQueryP("INSERT INTO PatchToPlatform (Patch_Idn, Platform_Idn) VALUES (?, ?)", patch, platform);
            }
            PatchSources sources = new PatchSources();
            sources.PatchLanguages.Add(new PatchLanguage { Prefix = "DEU", LanguageName = "German", Enabled = false });
            sources.PatchLanguages.Add(new PatchLanguage { Prefix = "INTL", LanguageName = "English", Enabled = true });
            sources.Save();
            PatchSources.Sources = null;
            PatchForm tool = OpenPatchTool();
            // The handler can only observe the form, so the state is carried out in this flag and
            // asserted after the click.
            bool refused = false;
            WhenShown<PurgeForm>(purge => { refused = !Field<CheckBox>(purge, "checkBoxPurgeVulnerabilities").Enabled; purge.Close(); });
            ToolItem(tool, "purgeButton2").PerformClick();
            Assert.True(refused);

            LicenseManager licences = new LicenseManager();
            // The grant is made on a new LicenseManager that is then installed globally, before
            // the dialog is opened a second time.
            licences.GrantForTest("PatchManager");
            GlobalBiz.SetLicenseManager(licences);
            WhenShown<PurgeForm>(purge =>
            {
                Field<CheckBox>(purge, "checkBoxPurgeVulnerabilities").Checked = true;
                // Nodes[0] is the only platform seeded, Windows 10.
                Field<TreeView>(purge, "platformList").Nodes[0].Checked = true;
                // Yes and then OK are queued for the message boxes raised once RemoveBtn is
                // pressed.
                AnswerMessageBox(DialogResult.Yes, DialogResult.OK);
                Field<Button>(purge, "RemoveBtn").PerformClick();
            });
            ToolItem(tool, "purgeButton2").PerformClick();

            // The disabled DEU definition must be gone, while the enabled INTL one must remain.
            Assert.Null(Vulnerability.Find("DE-1", "DEU"));
            Assert.NotNull(Vulnerability.Find("EN-1", "INTL"));
        }

        // In the purge dialog, with the software packages box ticked beside another kind, the platform's software package
        // definitions of the unused language go with those of the other kind.
        [Fact]
        public void Purge_RemovesTheSoftwarePackages_WhenTheirBoxIsTicked()
        {
            int platform = Core.ExecuteInsert("Platform", new[] { "Name", "FilePrefix" }, "Windows 10", "win10");
            // Both definitions are German. Vul_ID and Title are the type's enum name, which the
            // Find calls below use to look them up.
            foreach (VulnerabilityType type in new[] { VulnerabilityType.Update, VulnerabilityType.SoftwareCatalog })
            {
                int vulnerability = Core.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Title", "Type", "Status" }, type.ToString(), "DEU", type.ToString(), (int)type, (int)Vulnerability.Statuses.Enabled);
                int patch = Core.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename" }, vulnerability, type + ".exe", type + ".exe");
                Core.ExecuteNonQueryP("INSERT INTO PatchToPlatform (Patch_Idn, Platform_Idn) VALUES (?, ?)", patch, platform);
            }
            PatchSources sources = new PatchSources();
            sources.PatchLanguages.Add(new PatchLanguage { Prefix = "DEU", LanguageName = "German", Enabled = false });
            sources.Save();
            PatchSources.Sources = null;
            PatchForm tool = OpenPatchTool();
            WhenShown<PurgeForm>(purge =>
            {
                // Updates is ticked beside software packages. Ticking the packages box is what
                // brings the SoftwareCatalog definition into the purge.
                Field<CheckBox>(purge, "checkBoxPurgeUpdates").Checked = true;
                Field<CheckBox>(purge, "checkBoxPurgeSWPackages").Checked = true;
                Field<TreeView>(purge, "platformList").Nodes[0].Checked = true;
                AnswerMessageBox(DialogResult.Yes, DialogResult.OK);
                Field<Button>(purge, "RemoveBtn").PerformClick();
            });
            ToolItem(tool, "purgeButton2").PerformClick();

            // Both definitions must be removed, since German is disabled and both kinds were
            // ticked.
            Assert.Null(Vulnerability.Find(VulnerabilityType.Update.ToString(), "DEU"));
            Assert.Null(Vulnerability.Find(VulnerabilityType.SoftwareCatalog.ToString(), "DEU"));
        }
    }
}
