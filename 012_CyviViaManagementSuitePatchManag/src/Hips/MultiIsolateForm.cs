/*
 * Isolates or recovers a list of computers on a background thread and shows each device's progress
 * in a list view. ShowDialog(bool) sets the mode before the form loads. Isolate mode fills the
 * package combo, while recover mode hides that panel and shrinks the form. Start reads the chosen
 * package index, locks the controls and starts the worker built in the constructor. The worker
 * walks the computers in order, can deploy the package, then isolates or recovers each device and
 * writes its status through UpdateLvi. Cancel sets a flag that the worker checks before each
 * computer, and closing is refused while the worker is alive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;

namespace CyviVia.ManagementSuite.PatchManagement.Hips
{
    public partial class MultiIsolateForm : StyledForm.StyledForm
    {
        /// <summary>
        /// Devices to process. Their order fixes the list view row indices that the worker updates.
        /// </summary>
        private List<Computer> computers;
        private List<int> _lstPackageId = new List<int>();
        /// <summary>
        /// True for isolation and false for recovery. ShowDialog(bool) sets it before Load reads
        /// it, and it stays true when plain ShowDialog() is used.
        /// </summary>
        private bool IsolationMode = true;

        /// <summary>
        /// Created once in the constructor. A Thread can be started only once, which is why Start
        /// disables itself after the first click.
        /// </summary>
        private Thread workerThead;

        /// <summary>
        /// Combo index minus one, written on the UI thread before the worker starts. A value of -1
        /// means the do-nothing entry and skips deployment.
        /// </summary>
        private int packageId;
        /// <summary>
        /// Set by Cancel on the UI thread and read by the worker between computers. A device whose
        /// work has already begun still finishes it.
        /// </summary>
        bool Cancelled = false;

        public MultiIsolateForm(List<Computer> computers)
        {
            this.computers = computers;
            workerThead = new Thread(new ThreadStart(ThreadRoutine));

            InitializeComponent();
            FixedSized = true;
        }

        private void MultiIsolateForm_Load(object sender, EventArgs e)
        {
            if (IsolationMode)
            {
                this.Text = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.IsolateError.Title");
                LoadPackages();
            }
            else
            {
                this.Text = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.RecoverError.Title");
                this.panel1.Visible = false;
                // Recover mode has no package choice, so the device panel moves up into the
                // package panel's place and the form loses that panel's height.
                this.panel2.Top = this.panel1.Top;
                this.Height = this.Height - this.panel1.Height;
            }

            foreach (Computer c in computers)
            {
                // Adds one row per computer in list order, with an empty second column for the
                // status.
                this.lvSelectedDevices.Items.Add(c.DisplayName).SubItems.Add("");
            }

            // The label's own text serves as the format pattern, with the row count as argument 0.
            this.lblDeviceSelectedCount.Text = string.Format(this.lblDeviceSelectedCount.Text, this.lvSelectedDevices.Items.Count);
        }

        public void ShowDialog(bool Isolate)
        {
            IsolationMode = Isolate;
            // The modal call returns only after the form closes, so IsolationMode stays fixed for
            // the whole run.
            ShowDialog();
        }

        private void UpdateLvi(int index, string status)
        {
            //if we are on a worker thread, we need to marshal to the UI thread and execute.
            if (InvokeRequired) {Invoke((Action) (() => { UpdateLvi(index, status); })); return;}

            ListViewItem lvi = lvSelectedDevices.Items[index];
            lvi.SubItems[1].Text = status;
            // The tooltip carries the same text as the status column.
            lvi.ToolTipText = lvi.SubItems[1].Text;
            lvSelectedDevices.Refresh();
        }

        private void ThreadRoutine()
        {
            for (int iter = 0; iter < computers.Count; iter++)
            {
                Computer _computer = computers[iter];
                // Every row first shows Connecting, even when the computer is then skipped as
                // cancelled or unavailable.
                UpdateLvi(iter, PatchResources2.NetworkIsolation_Status_Connecting);

                string status = "";

                // Cancelling only affects computers not yet reached. When not cancelled, a device
                // without the isolation feature gets the NotAvailable status.
                if (!Cancelled && (SecurityActivityForm.IsolationFeatureAvailable(_computer)))
                {
                    // The current isolation state picks the branch: an isolated device is not
                    // isolated again and gets no package, and a device that is not isolated is not
                    // recovered.
                    bool isolated = CyviVia.ManagementSuite.PatchBiz.SecurityAction.IsComputerIsolatedFromNetwork(_computer.ID);

                    string swdResult = "";
                    if (IsolationMode)
                    {
                        // Deployment happens only in isolate mode, only to a device not yet
                        // isolated, and only when a package was chosen. An exception is logged and
                        // counted as not deployed.
                        if (!isolated && packageId >= 0)
                        {
                            bool deployed = false;
                            try
                            {
                                deployed = DeployPackage(_computer, packageId);
                            }
                            catch (Exception ex)
                            {
                                RollingLog.Log(ex.ToString());
                            }
                            if (deployed)
                            {
                                swdResult = PatchResources2.NetworkIsolation_Task_Deployed;
                            }
                            else
                            {
                                // The failure text names the package currently selected in the
                                // combo.
                                swdResult = string.Format(PatchResources2.NetworkIsolation_Task_Error, comboBoxSWDPackages.SelectedItem.ToString());
                            }
                        }
                    }

                    try
                    {
                        if (IsolationMode)
                        {
                            // Isolate device
                            if (!isolated)
                            {
                                if (IsolateComputer(_computer, true))
                                {
                                    status = PatchResources2.NetworkIsolation_Status_Isolated;
                                }
                                else
                                {
                                    status = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.IsolateError.Message");
                                }
                            }
                            else
                            {
                                status = PatchResources2.NetworkIsolation_Status_AlreadyIsolated;
                            }
                        }
                        else
                        {
                            //Recover device
                            if (isolated)
                            {
                                if (IsolateComputer(_computer, false))
                                {
                                    status = PatchResources2.NetworkIsolation_Status_NetworkRecovered;
                                }
                                else
                                {
                                    status = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.RecoverError.Message");
                                }
                            }
                            else
                            {
                                status = PatchResources2.NetworkIsolation_Status_NotIsolated;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from isolation or recovery replaces the status with the
                        // unexpected-error text, and the package result is still appended
                        // afterwards.
                        status = PatchResources2.NetworkIsolation_Status_ErrorUnexpected;
                        RollingLog.Log(ex.ToString());
                    }

                    if (swdResult != "")
                    {
                        // The final row text is the status, then " - ", then the deployment text,
                        // for example the isolated status followed by the deployed message.
                        status += " - " + swdResult;
                    }

                }
                else if(Cancelled)
                {
                    status = PatchResources2.NetworkIsolation_Status_Cancelled;
                }
                else
                {
                    status = PatchResources2.NetworkIsolation_Status_NotAvailable;
                }

                UpdateLvi(iter, status);
                
            }

            // need to invoke this since we are in a worker thread.
            this.Invoke(
                new Action(
                    () =>
                    {
                        // After the loop the Cancel button becomes the close button. It was
                        // disabled only if Cancel had been clicked, so it is re-enabled only in
                        // that case.
                        buttonCancel.Text = PatchResources2.NetworkIsolation_ButtonClose;
                        if (Cancelled) buttonCancel.Enabled = true;
                    }
                )
            );
        }
        
        private void buttonStart_Click(object sender, EventArgs e)
        {
            // The do-nothing entry at index 0 gives -1. In recover mode the combo is never filled,
            // so its index of -1 gives -2, which is never read because deployment runs only in
            // isolate mode.
            packageId = comboBoxSWDPackages.SelectedIndex - 1;
            comboBoxSWDPackages.Enabled = false;
            buttonStart.Enabled = false;
            workerThead.Start();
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

                    // Uses the same widening rule as the single-device form: truncate the widest
                    // text width, add one, and never shrink.
                    int newDropDownWidth = (int)maxwidth + 1;
                    if (senderComboBox.DropDownWidth < newDropDownWidth)
                        senderComboBox.DropDownWidth = newDropDownWidth;
                }
            }
        }

        private bool IsolateComputer(Computer _computer, bool isolate)
        {
            // Records the isolate or recover action type, then returns the device request's result
            // without showing a message. The worker turns false into an error status.
            SecurityAction.SetIsolationActionType(_computer.ID, isolate);
            return EPSHelpers.IsolateOrRecoverDevice(_computer.ID, _computer.DisplayName, isolate);
        }

        private bool DeployPackage(Computer _computer, int packageId)
        {
            // packageId is already shifted by one, so it indexes _lstPackageId directly.
            Package package = new Package(_lstPackageId[packageId]);

            // Create SWD Task
            int newTaskId = TaskSchedulerForm.CreateNewDefaultSWDTask(PackageSummary.GetInstance(package));
            SoftwareDistributionTask task = new SoftwareDistributionTask(ETask.Find(newTaskId));
            if (task == null)
            {
                RollingLog.Log("Isolate: Can't find new task (task ID: {0})", newTaskId);
                return false;
            }
            task.Update();
            task.AddMachines(new int[] { _computer.ID });
            task.Name = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.SWDTaskPrefix") + " - " + task.Name;
            task.StartNow(CyviVia.ManagementSuite.WinConsole.Global.MainForm.CurrentCore);
            // The method returns the result of the root-cause file request. A task that was
            // started still reports failure if this call returns false.
            bool result = EPSHelpers.Remote.Execute(_computer.ID, EPSHelpers.Remote.Action.ZipAndCopyRootCauseFiles);

            // Refresh Task Window
            ToolForm tool = FormMain.GetTool("CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler.TaskSchedulerForm");
            if (tool != null) tool.Refresh();

            return result;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // While the worker runs, Cancel only raises the flag and disables itself. Once the
            // worker has finished, the same button closes the dialog with a Cancel result.
            if (workerThead.IsAlive)
            {
                this.buttonCancel.Enabled = false;
                Cancelled = true;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void MultiIsolateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Don't close form if still processing computers
            if (workerThead.IsAlive)
            {
                // The Cancel button's DialogResult also tries to close the form, as does the title
                // bar. This keeps the form open on every route until the worker ends.
                e.Cancel = true;
            }
        }

        private void LoadPackages()
        {
            IsolateForm.FillPackages(comboBoxSWDPackages, _lstPackageId);
        }
    }
}
