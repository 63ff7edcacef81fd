using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchBiz;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class TaskTests : ConsoleTest
    {
        /// <summary>Accepts the task's property sheet (the console's task scheduler shows it) once it shows.</summary>
        static void AcceptTaskSheet(Action<ldPropertySheetDialog> choose = null)
        {
            WhenShown<ldPropertySheetDialog>(sheet =>
            {
                if (choose != null)
                    choose(sheet);
                // The patch files are not downloaded yet: the repair goes on without them.
                AnswerMessageBox(DialogResult.Yes);
                sheet.okButton.PerformClick();
            });
        }

        // Schedule > Reboot saves a reboot task through the console's task scheduler.
        [Fact]
        public void ScheduleReboot_SavesARebootTask()
        {
            PatchForm tool = OpenPatchTool();
            AcceptTaskSheet();
            ToolItem(tool, "menuItemReboot").PerformClick();

            Assert.Equal(1, Core.ExecuteScalarP("SELECT COUNT(*) FROM LD_TASK WHERE TASK_NAME LIKE ?", 0, new object[] { PatchResources.GetString("Patch.Reboot") + "%" }));
        }

        // Schedule > Security scan saves a scan task with the scanner's package.
        [Fact]
        public void ScheduleSecurityScan_SavesAScanTaskWithTheScannersPackage()
        {
            PatchForm tool = OpenPatchTool();
            AcceptTaskSheet();
            ToolItem(tool, "securityScanToolStripMenuItem").PerformClick();

            int task = Core.ExecuteScalar("SELECT MAX(LD_TASK_IDN) FROM LD_TASK");
            Assert.True(task > 0, "no task saved");
            int package = Core.ExecuteScalarP("SELECT PACKAGE_IDN FROM LD_TASK WHERE LD_TASK_IDN = ?", 0, new object[] { task });
            Assert.Contains("vulscan", Core.ExecuteScalarP<string>("SELECT Command_Line FROM PACKAGE WHERE PACKAGE_IDN = ?", "", package), StringComparison.OrdinalIgnoreCase);
        }

        // Schedule > Repair on the compliance group saves a repair task of its definitions' patches,
        // targeting the devices that detect them.
        [Fact]
        public void ScheduleRepair_OfTheComplianceGroup_SavesATaskForTheDetectingDevices()
        {
            int pc = AddComputer("PC1");
            AddComputer("PC2");
            int definition = AddDefinition("CVE-9", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            Core.ExecuteNonQueryP("UPDATE Vulnerability SET Compliance = 1 WHERE Vulnerability_Idn = ?", definition);
            Core.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename", "URL", "State" }, definition, "Fix 9", "fix9.exe", "http://127.0.0.1/fix9.exe", (int)CyviVia.ManagementSuite.PatchBiz.Patch.States.ENABLED);
            Core.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn, Patch) VALUES (?, ?, ?)", pc, definition, "fix9.exe");
            PatchForm tool = OpenPatchTool();
            Select(tool, PatchResources.GetString("Vulnerability.Compliance"));

            // The repair targets the devices that detect the group's definitions.
            AcceptTaskSheet(sheet => Field<ComboBox>(All(sheet).OfType<ScheduleRepairPanels.RepairGeneral>().Single(), "comboBoxTargets").SelectedIndex = 2);
            ToolItem(tool, "repairToolStripMenuItem").PerformClick();

            int task = Core.ExecuteScalar("SELECT MAX(LD_TASK_IDN) FROM LD_TASK");
            Assert.True(task > 0, "no task saved");
            Assert.True(Core.ExecuteScalarP("SELECT PACKAGE_IDN FROM LD_TASK WHERE LD_TASK_IDN = ?", 0, new object[] { task }) > 0, "the repair task has no package");
            Assert.Equal(new[] { pc }, Core.ExecuteDataTableP("SELECT Computer_Idn FROM LD_TASK_MACHINE WHERE LD_TASK_IDN = ?", task).Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        // Schedule > Compliance scan saves a scan task whose scanner runs the compliance scan.
        [Fact]
        public void ScheduleComplianceScan_SavesAScanTaskOfTheComplianceGroup()
        {
            PatchForm tool = OpenPatchTool();
            AcceptTaskSheet();
            ToolItem(tool, "complianceScanToolStripMenuItem").PerformClick();

            int package = Core.ExecuteScalarP("SELECT PACKAGE_IDN FROM LD_TASK WHERE TASK_NAME LIKE ?", 0, new object[] { PatchResources2.Caption_ComplianceScan + "%" });
            Assert.True(package > 0, "no compliance scan task with a package");
            Assert.Contains("/compliance2", Core.ExecuteScalarP<string>("SELECT Command_Line FROM PACKAGE WHERE PACKAGE_IDN = ?", "", package));
            // The console's task window comes forward with the new task selected.
            ListView tasks = Field<ListView>(Assert.IsType<SoftwareDistribution.WinUI.TaskScheduler.TaskSchedulerForm>(Main.ActiveTool), "_tasks");
            Assert.StartsWith(PatchResources2.Caption_ComplianceScan, tasks.SelectedItems.Cast<ListViewItem>().Single().Text);
        }

        // Schedule > Change settings saves a task that hands the devices the settings chosen
        // on its first page (the components listed are those licensed: the test licenses device control).
        [Fact]
        public void ScheduleChangeSettings_SavesATaskOfTheChosenSettings()
        {
            PatchForm tool = OpenPatchTool();
            WinConsole.LicenseManager licences = new WinConsole.LicenseManager();
            licences.GrantForTest("DeviceControl");
            GlobalBiz.SetLicenseManager(licences);
            AcceptTaskSheet(sheet => Field<GlacialComponents.Controls.GlacialListView.GlacialListView>(All(sheet).OfType<ScheduleSecurityActionPanels.SecInstallGeneral>().Single(), "glacial").Items[0].Checked = true);
            ToolItem(tool, "menuItemChangeSettings").PerformClick();

            Assert.Equal(1, Core.ExecuteScalarP("SELECT COUNT(*) FROM LD_TASK WHERE TASK_NAME LIKE ?", 0, new object[] { PatchResources2.Caption_PatchChangeSettings + "%" }));
        }

        // Schedule > Gather historical information saves the definition download program's
        // trend task keeping the days given, which the console's task window schedules.
        [Fact]
        public void ScheduleGatherHistory_SavesTheTrendTaskTheTaskWindowSchedules()
        {
            PatchForm tool = OpenPatchTool();
            WhenShown<TrendInfoform>(form =>
            {
                Field<NumericUpDown>(form, "numericDays").Value = 30;
                WhenShown(f => f.Text == "Schedule task", schedule => schedule.DialogResult = DialogResult.OK);
                form.AcceptButton.PerformClick();
            });
            ToolItem(tool, "gatherHistoricalInformationToolStripMenuItem").PerformClick();

            int task = Core.ExecuteScalarP("SELECT LD_TASK_IDN FROM LD_TASK WHERE TASK_NAME = ?", 0, new object[] { PatchResources.GetString("GatherHistory.TaskName") });
            Assert.True(task > 0, "no gather history task");
            Assert.NotNull(Core.ExecuteScalarP<string>("SELECT Next_Start FROM LD_TASK WHERE LD_TASK_IDN = ?", null, task));
            Assert.Equal("/trend=30", Core.ExecuteScalarP<string>("SELECT c.PARAMS FROM LD_TASK t JOIN LD_TASK_CONFIG c ON c.LD_TASK_CONFIG_IDN = t.LD_Task_Config_Idn WHERE t.LD_TASK_IDN = ?", "", task));
        }
    }
}
