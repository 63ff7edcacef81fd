/*
 * Checks that the patch tool's Reported patches folder summarises the feedback rows that devices
 * sent about a definition's applications. The test seeds two computers, two definitions and two
 * reports. It then opens the tool, selects the folder and reads its single row back cell by cell.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class ReportedPatchesTests : ConsoleTest
    {
        // The Reported patches folder lists the definitions whose patches the devices reported on, with how
        // many devices reported their applications bad and good.
        [Fact]
        public void ReportedPatches_ListsTheDefinitionsReportedOn_WithTheirBadAndGoodDevices()
        {
            int pc1 = AddComputer("PC1"), pc2 = AddComputer("PC2");
            AddDefinition("CVE-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            AddDefinition("CVE-2", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            // PC1 reports editor.exe with IsGoodApp 0 and PC2 with 1, both on CVE-1. CVE-2 gets no
            // report, so it must stay out of the list.
            foreach (object[] report in new[] { new object[] { pc1, 0 }, new object[] { pc2, 1 } })
                Core.ExecuteInsert("PatchFeedbackReport", new[] { "Computer_Idn", "Vul_ID", "AppName", "IsGoodApp", "ReportDate" }, report[0], "CVE-1", "editor.exe", report[1], DateTime.Now);
            PatchForm tool = OpenPatchTool();

            Select(tool, PatchResources.GetString("ReportedPatchesRootNode"));

            ListView list = tool.ListView;
            // Reads the row count whether or not the list runs in virtual mode.
            Assert.Equal(1, list.VirtualMode ? list.VirtualListSize : list.Items.Count);
            string[] row = list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray();
            // Both counts read 1, since one device reported the application bad and the other
            // good.
            Assert.Equal(new[] { "CVE-1", "CVE-1 title", "", "1", "1" }, row.Take(5));
            // The total column is found by its header text rather than its position; two devices
            // reported, so it reads 2.
            Assert.Equal("2", row[Array.IndexOf(list.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray(), "ColumnHeader.TotalDevices")]);
        }
    }
}
