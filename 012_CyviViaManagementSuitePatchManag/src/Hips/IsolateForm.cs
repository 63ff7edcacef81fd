/*
 * Isolates one computer from the network, and can first run a chosen software distribution package
 * on it. On load the device's host name is shown and the package combo is filled through
 * FillPackages, which keeps _lstPackageId one slot behind the combo items. Start deploys the
 * selected package when an entry past the first is chosen. It then records the isolation action
 * and requests isolation, and the form closes afterwards whatever the outcome. FillPackages is
 * internal static so that MultiIsolateForm fills its own combo the same way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;

using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchBiz;
using System.Data.SqlClient;

namespace CyviVia.ManagementSuite.PatchManagement.Hips
{
    public partial class IsolateForm : StyledForm.StyledForm
    {
        /// <summary>
        /// Target device passed to the constructor. It may be null: load then leaves the device box
        /// empty and Start does nothing.
        /// </summary>
        Computer _computer;
        /// <summary>
        /// Package IDs in combo order, offset by one because combo index 0 is the do-nothing entry.
        /// </summary>
        private List<int> _lstPackageId = new List<int>();

        public IsolateForm(Computer computer)
        {
            _computer = computer;
            InitializeComponent();
            FixedSized = true;
        }

        private void IsolateForm_Load(object sender, EventArgs e)
        {
            if (_computer != null) textBoxDevice.Text = _computer.HostName;
            
            checkBoxRC.Visible = false;

            LoadPackages();
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // With no computer, the handler returns before changing anything, and the form stays
            // open.
            if (_computer == null)
                return;

            Cursor.Current = Cursors.WaitCursor;

            // Run SWD Package
            if (comboBoxSWDPackages.SelectedIndex > 0)
                DeployPackage();

            // Issolate Computer
            try
            {
                // Isolation runs whether or not a package was deployed. Exceptions from isolation
                // or remote control are logged, and the form still closes.
                IsolateComputer();
                if (checkBoxRC.Checked) RemoteControl();
            }
            catch (Exception ex)
            {
                RollingLog.Log(ex.ToString());
            }

            Cursor.Current = Cursors.Default;
            this.Close();
        }

        // make sure the dropdown is wide enough to display all the items
        // this needs to be done in the dropdown event so it always displays correctly
        private void comboBoxSWDPackages_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox senderComboBox = sender as ComboBox;
            if (senderComboBox != null)
            {
                float maxwidth = 0;
                using (Graphics g = this.CreateGraphics())
                {
                    foreach (object item in senderComboBox.Items)
                    {
                        SizeF sz = g.MeasureString(item.ToString(), this.Font);
                        if (sz.Width > maxwidth)
                            maxwidth = sz.Width;
                    }

                    // Truncates the widest measured text and adds one, so 152.6 becomes 153. The
                    // drop-down width is only ever raised, never shrunk.
                    int newDropDownWidth = (int)maxwidth + 1;
                    if (senderComboBox.DropDownWidth < newDropDownWidth)
                        senderComboBox.DropDownWidth = newDropDownWidth;
                }
            }
        }

        private void IsolateComputer()
        {
            // Records the isolate action type before the request. A failed request is shown to the
            // user in a message box rather than thrown, so the caller carries on.
            SecurityAction.SetIsolationActionType(_computer.ID, true);
            if (!EPSHelpers.IsolateOrRecoverDevice(_computer.ID, _computer.DisplayName, true))
                MessageBox.Show(CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.IsolateError.Message"), CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.IsolateError.Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void RemoteControl()
        {
            // Starts from the stored IP address after unpadding. When DNS-based discovery is on,
            // the host name or the display name replaces it.
            string ipAddress = Database.IpAddressString.Unpad(_computer.IpAddress);
            if (CyviVia.ManagementSuite.WinConsole.Global.BackgroundDiscoveryUseDns)
            {
                // Host names with non-ASCII characters fail this round trip: "café" becomes
                // "caf??" once its UTF-8 bytes are decoded as ASCII, so the display name is used
                // instead, as it is for an empty host name.
                if (string.IsNullOrEmpty(_computer.HostName) || (_computer.HostName != System.Text.Encoding.ASCII.GetString(System.Text.Encoding.UTF8.GetBytes(_computer.HostName))))
                {
                    ipAddress = _computer.DisplayName;
                }
                else
                {
                    ipAddress = _computer.HostName;
                }
            }

            // Looks up the recorded ISSUSER.EXE version for the device. If there is no row or the
            // version is null, control goes straight to the final StartRC call with true.
            DataRow ISSUSERRow = DBCache.db.ExecuteRowP("select Version from RC_Files where Computer_Idn = ? and FileName like '%ISSUSER.EXE%'", _computer.ID);
            if (ISSUSERRow != null && !ISSUSERRow.IsNull("Version"))
            {
                Version version = new Version(ISSUSERRow["Version"].ToString().Trim());
                // A version lower than the literal starts remote control with false and returns,
                // while an equal or higher version falls through to true. new Version throws on
                // text that is not a valid version string.
                if (version.CompareTo(new Version("10.1.2.33")) == -1)
                {
                    HtmlRC.StartRC(_computer.DisplayName, ipAddress, _computer.DeviceID, false);
                    return;
                }
            }
            HtmlRC.StartRC(_computer.DisplayName, ipAddress, _computer.DeviceID, true);
        }

        private void DeployPackage()
        {
            // Combo index 3 maps to _lstPackageId[2]. Start only calls this when SelectedIndex is
            // above 0.
            Package package = new Package(_lstPackageId[comboBoxSWDPackages.SelectedIndex - 1]);

            // Create SWD Task
            int newTaskId = TaskSchedulerForm.CreateNewDefaultSWDTask(PackageSummary.GetInstance(package));
            // Creates a default SWD task for the package, then loads it by the returned ID so it
            // can be aimed at this computer.
            SoftwareDistributionTask task = new SoftwareDistributionTask(ETask.Find(newTaskId));
            if (task == null)
            {
                RollingLog.Log("Isolate: Can't find new task (task ID: {0})", newTaskId);
                return;
            }
            task.Update();
            // This computer becomes the task's only target, and the name is prefixed before the
            // task is started on the main form's current core.
            task.AddMachines(new int[] { _computer.ID });
            task.Name = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.SWDTaskPrefix") + " - " + task.Name;
            task.StartNow(CyviVia.ManagementSuite.WinConsole.Global.MainForm.CurrentCore);
            // Also asks the device to zip and copy its root-cause files; the result of that call
            // is not used here.
            EPSHelpers.Remote.Execute(_computer.ID, EPSHelpers.Remote.Action.ZipAndCopyRootCauseFiles);

            // Refresh Task Window
            ToolForm tool = FormMain.GetTool("CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler.TaskSchedulerForm");
            // Refreshes the task scheduler tool only if it is open, so the new task appears in it.
            if (tool != null) tool.Refresh();
        }

        /// <summary>
        /// Fills the package combo: a "do nothing" first entry, then the user's packages by name;
        /// ids holds their IDs in the same order, one place behind the combo.
        /// </summary>
        internal static void FillPackages(ComboBox combo, List<int> ids)
        {
            ids.Clear();
            combo.Items.Clear();
            // Sorting must stay off, because a sorted combo would reorder the names and break the
            // index match with ids.
            combo.Sorted = false;
            combo.Items.Add("<" + CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.DoNothing") + ">");
            // Packages are fetched for the current user's tree node ID.
            IPackage[] list = Package.GetAllPackagesByName(string.Empty, ((TreeListNode)Global.MainForm.User).ID);
            foreach (IPackage ipackage in list)
            {
                Package package = (Package)ipackage;
                ids.Add(package.Id);
                combo.Items.Add(package.Name);
            }
            // Selects the do-nothing entry, so Start deploys nothing unless the user picks a
            // package.
            combo.SelectedIndex = 0;
        }

        private void LoadPackages()
        {
            FillPackages(comboBoxSWDPackages, _lstPackageId);
        }
    }
}
