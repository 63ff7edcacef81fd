using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels;
using GlacialComponents.Controls.GlacialListView;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    [Collection("console")]
    public class TaskTests
    {
        // Create task > Install/update and > Remove security components save their tasks through the console's
        // task scheduler (007), once a component is chosen on the sheet's first page; the components listed are those
        // licensed (the test licenses device control, which endpoint security installs).
        [Fact]
        public void InstallAndRemoveSecurityComponents_SaveTheirTasks()
        {
            using (Console console = new Console())
            {
                WinConsole.Global.LicenseManager.GrantForTest("DeviceControl");
                Dialogs.Answer<ldPropertySheetDialog>(() => console.Click("toolStripMenuItemInstallUpdateComp"), sheet =>
                {
                    sheet.Page(typeof(SecInstallGeneral)).Named<GlacialListView>("glacial").Items[0].Checked = true;
                    sheet.okButton.PerformClick();
                });
                Dialogs.Answer<ldPropertySheetDialog>(() => console.Click("toolStripMenuItemRemoveSecurityComp"), sheet =>
                {
                    sheet.Page(typeof(SecRemoveGeneral)).Named<GlacialListView>("glacial").Items[0].Checked = true;
                    sheet.okButton.PerformClick();
                });

                Assert.Equal(1, DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM LD_TASK WHERE TASK_NAME LIKE ?", 0, new object[] { PatchResources2.TaskName_SecInstallUpdate + "%" }));
                Assert.Equal(1, DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM LD_TASK WHERE TASK_NAME LIKE ?", 0, new object[] { PatchResources2.TaskName_RemoveSecurityComponents + "%" }));
            }
        }

        // Create task > Security scan and > Compliance scan save their scan tasks through the
        // console's task scheduler.
        [Fact]
        public void SecurityAndComplianceScans_SaveTheirTasks()
        {
            using (Console console = new Console())
            {
                foreach (string item in new[] { "toolStripMenuItemSecurityScan", "toolStripMenuItemComplianceScan" })
                    Dialogs.Answer<ldPropertySheetDialog>(() => console.Click(item), sheet => sheet.okButton.PerformClick());

                Assert.Equal(new object[] { PatchResources2.Caption_ComplianceScan, PatchResources2.Caption_PatchScan },
                    DBCache.db.ExecuteDataTable("SELECT TASK_NAME FROM LD_TASK ORDER BY TASK_NAME").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
            }
        }
    }
}
