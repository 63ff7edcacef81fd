using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Hips;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceTools.Tests
{
    public class IsolationTests : DeviceTest
    {
        /// <summary>A device whose application control has reported (isolation is offered only then).</summary>
        static int AddProtectedComputer(string name)
        {
            int pc = AddComputer(name);
            Core.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application" }, pc, (int)SecurityActionCode.ApplicationBlocked, DateTime.Now, "tool.exe");
            return pc;
        }

        // Isolate from network on a device: the package chosen is sent first, as a task of the console's task
        // scheduler saved through 007 and started for the device, then the isolation is asked of the device.
        [Fact]
        public void IsolateFromNetwork_StartsThePackageTaskThenIsolatesTheDevice()
        {
            int pc = AddProtectedComputer("PC1");
            int package = Core.ExecuteInsert("PACKAGE", new[] { "Name", "Type", "ConsoleUser_Idn" }, "Root cause tools", 0, Data.DBConsoleUser.CurrentUser.ID);
            FormMain.GetTool("SecurityActivityForm");
            TreeListControl network = SelectDevices("PC1");

            WhenShown<IsolateForm>(form =>
            {
                Field<ComboBox>(form, "comboBoxSWDPackages").SelectedIndex = 1;
                Field<Button>(form, "buttonStart").PerformClick();
            });
            network.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.IsolateFromNetwork"));

            System.Data.DataRow task = Core.ExecuteRowP("SELECT LD_TASK_IDN, TASK_NAME, DoNow FROM LD_TASK WHERE PACKAGE_IDN = ?", package);
            Assert.NotNull(task);
            Assert.StartsWith(PatchResources.GetString("PatchMessage.SWDTaskPrefix"), task["TASK_NAME"].ToString());
            Assert.True(Convert.ToBoolean(task["DoNow"]));
            Assert.Equal(pc, Core.ExecuteScalarP("SELECT Computer_Idn FROM LD_TASK_MACHINE WHERE LD_TASK_IDN = ?", 0, new object[] { task["LD_TASK_IDN"] }));
            Assert.Equal(new[] { "EndpointSecurity ZipAndCopyRootCauseFiles", "IsolateDevice" }, Commands(pc));
            Assert.True(SecurityAction.IsNetworkIsolationRequired(pc));
        }

        // Recover from isolated, offered once the device reports itself isolated: confirmed, the device is asked
        // to come back on the network.
        [Fact]
        public void RecoverFromIsolated_OnAnIsolatedDevice_AsksTheDeviceBackOnceConfirmed()
        {
            int pc = AddProtectedComputer("PC1");
            SecurityAction.SetIsolationActionType(pc, true);
            SecurityAction.SetIsolationStatus(pc, true);
            FormMain.GetTool("SecurityActivityForm");
            TreeListControl network = SelectDevices("PC1");
            Assert.Null(network.PopupContextMenu().GetMenuItem(PatchResources.GetMenuString("PatchMenuItem.IsolateFromNetwork")));

            AnswerMessageBox(DialogResult.Yes);
            network.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.RecoverFromIsolated"));

            Assert.Equal(new[] { "RecoverDevice" }, Commands(pc));
            Assert.False(SecurityAction.IsNetworkIsolationRequired(pc));
        }

        // Isolate from network on several devices (multi-isolate): each device is isolated in turn, one that
        // reports itself isolated already is only said to be so, and each row shows its device's result.
        [Fact]
        public void IsolateSeveralDevices_IsolatesEachNotYetIsolated_AndShowsEachResult()
        {
            int pc1 = AddProtectedComputer("PC1"), pc2 = AddProtectedComputer("PC2");
            SecurityAction.SetIsolationStatus(pc2, true);
            FormMain.GetTool("SecurityActivityForm");
            TreeListControl network = SelectDevices("PC1", "PC2");

            string[] results = null;
            WhenShown<MultiIsolateForm>(form =>
            {
                Button close = Field<Button>(form, "buttonCancel");
                Field<Button>(form, "buttonStart").PerformClick();
                RunUntil(() => close.Text == PatchResources2.NetworkIsolation_ButtonClose, "the devices' isolation");
                results = Field<ListView>(form, "lvSelectedDevices").Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text).ToArray();
                close.PerformClick();
            });
            network.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.IsolateFromNetwork"));

            Assert.Equal(new[] { "PC1: " + PatchResources2.NetworkIsolation_Status_Isolated, "PC2: " + PatchResources2.NetworkIsolation_Status_AlreadyIsolated }, results);
            Assert.Equal(new[] { "IsolateDevice" }, Commands(pc1));
            Assert.Empty(Commands(pc2));
        }
    }
}
