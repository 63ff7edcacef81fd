/*
 * Checks the patch tool's views of devices by definition. Each test seeds computers, definitions
 * and CVDetected rows through the ConsoleTest helpers before OpenPatchTool. It then opens
 * VulnerableComputersOfGroupForm, finds it among the open forms and reads its list views by field
 * name. The compliance button opens the compliance group's view, and the no-group case calls the
 * form's private static Go through reflection. Application.DoEvents runs after each opening or
 * selection so the window and its lists have filled before they are read.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class ViewTests : ConsoleTest
    {
        // The tool's Compliance button shows the devices that detect a definition of the compliance group, and for
        // a device chosen, the group's definitions it detects.
        [Fact]
        public void Compliance_ShowsTheDevicesDetectingTheComplianceGroupsDefinitions()
        {
            int pc1 = AddComputer("PC1"), pc2 = AddComputer("PC2");
            AddComputer("PC3");
            int compliance = AddDefinition("CVE-7", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            int other = AddDefinition("CVE-8", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            // Only CVE-7 is flagged Compliance; PC1 detects it, PC2 detects only CVE-8 and PC3
            // detects nothing, so the device list must hold PC1 alone.
            Core.ExecuteNonQueryP("UPDATE Vulnerability SET Compliance = 1 WHERE Vulnerability_Idn = ?", compliance);
            Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn) VALUES (?, ?)", pc1, compliance);
            Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn) VALUES (?, ?)", pc2, other);
            PatchForm tool = OpenPatchTool();

            ToolItem(tool, "complianceButton2").PerformClick();
            Application.DoEvents();

            VulnerableComputersOfGroupForm view = Application.OpenForms.OfType<VulnerableComputersOfGroupForm>().Single();
            ListView devices = Field<ListView>(view, "listView");
            Assert.Equal(new[] { "PC1" }, ListTexts(devices));
            // Selecting PC1 fills the lower list with the group's definitions that PC1 detects,
            // which is CVE-7 only.
            devices.Items[0].Selected = true;
            Application.DoEvents();
            Assert.Equal(new[] { "CVE-7" }, ListTexts(Field<ListView>(view, "vulnerabilitiesListView")));
            view.Close();
        }

        // The affected computers window opened for no group (Go takes null) lists the devices detecting any
        // definition; closed, it opens again.
        [Fact]
        public void AffectedComputers_ForNoGroup_ListTheDevicesDetectingAnyDefinition()
        {
            int pc1 = AddComputer("PC1"), pc2 = AddComputer("PC2");
            AddComputer("PC3");
            int definition = AddDefinition("CVE-7", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn) VALUES (?, ?)", pc1, definition);
            Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn) VALUES (?, ?)", pc2, definition);
            OpenPatchTool();
            // Go is private and static; invoking it with a null argument opens the window for no
            // group.
            var go = typeof(VulnerableComputersOfGroupForm).GetMethod("Go", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

            // Run twice: the second pass checks that the window opens again after the first was
            // closed, and Single fails if more than one such window is open.
            for (int opened = 0; opened < 2; opened++)
            {
                go.Invoke(null, new object[] { null });
                Application.DoEvents();
                VulnerableComputersOfGroupForm view = Application.OpenForms.OfType<VulnerableComputersOfGroupForm>().Single();
                // Both detecting devices are listed whatever their order, and PC3, which detects
                // nothing, is not.
                Assert.Equal(new[] { "PC1", "PC2" }, ListTexts(Field<ListView>(view, "listView")).OrderBy(t => t));
                view.Close();
            }
        }
    }
}
