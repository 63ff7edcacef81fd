/*
 * Tests the security activity dashboard's charts against core data. Each test adds charts to the
 * default dashboard record, saves it, opens the SecurityActivityForm tool and selects the
 * dashboard root node so the charts draw. Charts are read back as group boxes titled with the
 * chart title, whose first control is a list view. The first test sets a chart's title and
 * definition type through its Properties dialog, then checks the saved setting and the
 * per-severity counts. The second adds every concrete chart type with a parameterless constructor
 * and requires each one to be drawn.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Charts;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class DashboardTests : ConsoleTest
    {
        /// <summary>
        /// Finds the one group box with this title and turns its list rows into arrays of cell
        /// text; Single throws if the title is absent or appears twice.
        /// </summary>
        static string[][] Rows(Control tool, string title)
        {
            GroupBox chart = All(tool).OfType<GroupBox>().Single(b => b.Text == title);
            return ((ListView)chart.Controls[0]).Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
        }

        // A chart of the user's security dashboard, shown by the console's Security activity tool, counts the
        // core's vulnerable devices per severity once its Properties dialog gives it a title and a definition type, which
        // the dashboard keeps in the core.
        [Fact]
        public void ADashboardChartCountsTheCoresDevices_ForTheTitleAndTypeItsPropertiesDialogSets()
        {
            int pc1 = AddComputer("PC1"), pc2 = AddComputer("PC2");
            int critical = AddDefinition("CVE-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            int low = AddDefinition("CVE-2", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            // PC1 and PC2 detect the critical definition and PC2 the low one, so 2 devices are
            // expected under critical and 1 under low.
            foreach (int[] detection in new[] { new[] { pc1, critical }, new[] { pc2, critical }, new[] { pc2, low } })
                Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn) VALUES (?, ?)", detection[0], detection[1]);
            // The same call later reloads the dashboard to read the saved setting.
            EDashboard dashboard = EDashboard.FindOrCreateDefaultDashboard(PatchResources2.SecurityActivityDashboard, ChartCategoryEnum.Patch);
            // The chart is stored by assembly name and full class name.
            dashboard.Charts.Add(new DBChart { Assembly = "PatchManagement", Classname = typeof(VulnerableDeviceCountBySeverityChart).FullName });
            dashboard.SaveToDB();

            ToolForm tool = FormMain.GetTool("SecurityActivityForm");
            TreeListControl tree = All(tool).OfType<TreeListControl>().First();
            DashboardHelperNode root = (DashboardHelperNode)tree.TreeView.Nodes[0];
            tree.TreeView.SelectedNode = root;
            Application.DoEvents();
            // The dashboard counts its own kind (security protection) at first: no detected definition is of it.
            Assert.Empty(Rows(tool, PatchResources.GetString("ChartTitle.VulnerableDeviceCountBySeverity")));

            // Registered before the Properties click; it renames the chart, ticks custom types,
            // picks VULNERABILITY in the drop-down and confirms.
            WhenShown<VulnerableDeviceCountBySeverityChartPropertiesForm>(form =>
            {
                ChartTitleAndFilterControl titleAndFilter = Field<ChartTitleAndFilterControl>(form, "chartTitleAndFilterControl");
                Field<TextBox>(titleAndFilter, "textBoxTitle").Text = "Vulnerable devices";
                ChartVulTypeAndFilterControl typeAndFilter = Field<ChartVulTypeAndFilterControl>(titleAndFilter, "typeAndFilter");
                Field<RadioButton>(typeAndFilter, "radioButtonUseCustom").Checked = true;
                Field<VulTypeSelectorDropDownButton>(typeAndFilter, "buttonDefinitionTypes").DropDownItems.Cast<ToolStripItem>()
                    .Single(i => (VulnerabilityType)i.Tag == VulnerabilityType.VULNERABILITY).PerformClick();
                Field<Button>(form, "buttonOK").PerformClick();
            });
            // Looked up by its default title, since the rename has not happened yet.
            ListView chart = (ListView)All(tool).OfType<GroupBox>().Single(b => b.Text == PatchResources.GetString("ChartTitle.VulnerableDeviceCountBySeverity")).Controls[0];
            chart.ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == Resources.GetString("MenuItem.Properties")).PerformClick();

            // Charts.Single requires the dashboard to hold only the one chart added above.
            Assert.Equal("Vulnerable devices", EDashboard.FindOrCreateDefaultDashboard(PatchResources2.SecurityActivityDashboard, ChartCategoryEnum.Patch).Charts.Single().Settings.GetSetting("CustomTitle"));
            // After OK the chart is drawn under its new title, so Rows looks it up by that text.
            string[][] rows = Rows(tool, "Vulnerable devices");
            Assert.Equal("2", rows.Single(r => r[0] == Vulnerability.SeverityAsString(Vulnerability.SeverityEnum.Critical))[1]);
            Assert.Equal("1", rows.Single(r => r[0] == Vulnerability.SeverityAsString(Vulnerability.SeverityEnum.Low))[1]);
        }
    
        // Every chart of the patch and security dashboards computes its table from the core (the test's devices,
        // definitions, detections and repairs) and is drawn on the console's dashboard.
        [Fact]
        public void EveryChartOfTheDashboardsIsDrawnFromTheCore()
        {
            int pc = AddComputer("PC1");
            int definition = AddDefinition("CVE-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            // The detection names the same patch file as the install history entry below, giving
            // charts on detections and on repairs data to count.
            Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn, Patch) VALUES (?, ?, ?)", pc, definition, "fix1.exe");
            Core.ExecuteInsert("PatchHistory", new[] { "Computer_Idn", "Patch", "ActionCode", "ActionDate" }, pc, "fix1.exe", 1, DateTime.Now);
            // Every non-abstract ChartNode type in the chart assembly that has a public
            // parameterless constructor, sorted by name.
            Type[] charts = typeof(ChartNode).Assembly.GetTypes()
                .Where(t => typeof(ChartNode).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).OrderBy(t => t.Name).ToArray();
            EDashboard dashboard = EDashboard.FindOrCreateDefaultDashboard(PatchResources2.SecurityActivityDashboard, ChartCategoryEnum.Patch);
            foreach (Type chart in charts)
                dashboard.Charts.Add(new DBChart { Assembly = "PatchManagement", Classname = chart.FullName });
            dashboard.SaveToDB();

            ToolForm tool = FormMain.GetTool("SecurityActivityForm");
            TreeListControl tree = All(tool).OfType<TreeListControl>().First();
            DashboardHelperNode root = (DashboardHelperNode)tree.TreeView.Nodes[0];
            tree.TreeView.SelectedNode = root;
            Application.DoEvents();

            string[] drawn = All(tool).OfType<GroupBox>().Select(b => b.Text).ToArray();
            // A chart counts as drawn when some group box carries its Title; missing lists the
            // type names of those that have none.
            string[] missing = root.ChartProviders().OfType<ChartNode>().Where(c => !drawn.Contains(c.Title)).Select(c => c.GetType().Name).ToArray();
            // Requiring at least 20 types keeps the check from passing when the type scan finds
            // nothing.
            Assert.True(charts.Length >= 20, charts.Length + " charts");
            Assert.Empty(missing);
        }
    }
}
