/*
 * Shows a dialog for choosing a full or critical-areas antivirus scan and whether to update
 * pattern files first, then sends a scan-now command to each target computer. The OK click handler
 * does nothing, so the commands go out only when AfterOKClose is called. AfterOKClose builds one
 * Windows and one Mac command from the current control state, and hands each computer its matching
 * command through ShutdownRebootForm.Go.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using static CyviVia.ManagementSuite.WinConsole.ShutdownReboot;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class AVScanNow : StyledForm.StyledForm
    {
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOk;
        private System.ComponentModel.Container components = null;
        private CheckBox _cbUpdatePatternFiles;
        private GroupBox groupBoxCyviViaAV;
        private RadioButton radioButtonFullScan;
        private Label labelScanType;
        private RadioButton radioButtonCriticalAreasScan;

        /// <summary>
        /// AfterOKClose casts each element to Computer in the foreach header, which is outside the
        /// try block.
        /// </summary>
        private System.Collections.ArrayList _targetComputers;

        /// <summary>
        /// Indicates whether or not the user has edit rights if AV management
        /// </summary>
        private static bool HasAVEditRights
        {
            get
            {
                return ResolutionFactory.CheckRights(DALSALORRights.RightsGroup2);
            }
        }

        public AVScanNow(System.Collections.ArrayList targetComputers)
        {
            InitializeComponent();
            this.FixedSized = true;
            _targetComputers = targetComputers;
            // Without rights the checkbox stays unchecked at its default, so both commands use the
            // scan-only form.
            _cbUpdatePatternFiles.Enabled = HasAVEditRights;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AVScanNow));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this._cbUpdatePatternFiles = new System.Windows.Forms.CheckBox();
            this.groupBoxCyviViaAV = new System.Windows.Forms.GroupBox();
            this.radioButtonCriticalAreasScan = new System.Windows.Forms.RadioButton();
            this.radioButtonFullScan = new System.Windows.Forms.RadioButton();
            this.labelScanType = new System.Windows.Forms.Label();
            this.groupBoxCyviViaAV.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // _cbUpdatePatternFiles
            // 
            resources.ApplyResources(this._cbUpdatePatternFiles, "_cbUpdatePatternFiles");
            this._cbUpdatePatternFiles.Name = "_cbUpdatePatternFiles";
            // 
            // groupBoxCyviViaAV
            // 
            this.groupBoxCyviViaAV.Controls.Add(this.radioButtonCriticalAreasScan);
            this.groupBoxCyviViaAV.Controls.Add(this.radioButtonFullScan);
            this.groupBoxCyviViaAV.Controls.Add(this.labelScanType);
            resources.ApplyResources(this.groupBoxCyviViaAV, "groupBoxCyviViaAV");
            this.groupBoxCyviViaAV.Name = "groupBoxCyviViaAV";
            this.groupBoxCyviViaAV.TabStop = false;
            // 
            // radioButtonCriticalAreasScan
            // 
            this.radioButtonCriticalAreasScan.Checked = true;
            resources.ApplyResources(this.radioButtonCriticalAreasScan, "radioButtonCriticalAreasScan");
            this.radioButtonCriticalAreasScan.Name = "radioButtonCriticalAreasScan";
            this.radioButtonCriticalAreasScan.TabStop = true;
            this.radioButtonCriticalAreasScan.UseVisualStyleBackColor = true;
            this.radioButtonCriticalAreasScan.CheckedChanged += new System.EventHandler(this.radioButtonCriticalAreasScan_CheckedChanged);
            // 
            // radioButtonFullScan
            // 
            resources.ApplyResources(this.radioButtonFullScan, "radioButtonFullScan");
            this.radioButtonFullScan.Name = "radioButtonFullScan";
            this.radioButtonFullScan.UseVisualStyleBackColor = true;
            this.radioButtonFullScan.CheckedChanged += new System.EventHandler(this.radioButtonFullScan_CheckedChanged);
            // 
            // labelScanType
            // 
            resources.ApplyResources(this.labelScanType, "labelScanType");
            this.labelScanType.Name = "labelScanType";
            // 
            // AVScanNow
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxCyviViaAV);
            this.Controls.Add(this._cbUpdatePatternFiles);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AVScanNow";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AVScanNow_HelpRequested);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this._cbUpdatePatternFiles, 0);
            this.Controls.SetChildIndex(this.groupBoxCyviViaAV, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.groupBoxCyviViaAV.ResumeLayout(false);
            this.groupBoxCyviViaAV.PerformLayout();
            this.ResumeLayout(false);

        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {}
        
        public void AfterOKClose()
        {
            // For example, with update checked and full scan selected, the result is
            // "/updateandscan  /AVScheduledScanType=1  /poll ". The doubled spaces come from each
            // piece's trailing space plus the format's separators.
            string windowsCommand = string.Format("{0} {1} {2}", (this._cbUpdatePatternFiles.Checked ? "/updateandscan " : "/ScanComputer "), (this.radioButtonFullScan.Checked ? "/AVScheduledScanType=1 " : "/AVScheduledScanType=0 "), "/poll ");
            // With the defaults (critical areas, no update), the result is "-k quickscan".
            string macCommand = string.Format("-k {0}{1}", (this.radioButtonFullScan.Checked ? "fullscan" : "quickscan"), (this._cbUpdatePatternFiles.Checked ? " updatebeforescan" : ""));

            RollingLog.Log("AV scan now: windows command: {0}", windowsCommand);
            RollingLog.Log("AV scan now: mac command: {0}", macCommand);

            foreach (Computer computer in _targetComputers)
            {
                try
                {
                    // A failure is logged and the loop moves on to the next computer.
                    ShutdownRebootForm.Go(computer, CommandType.CyviViaAVScanNow, null, (computer.IsMac ? macCommand : windowsCommand));
                }
                catch (Exception ex)
                {
                    RollingLog.Log("ERROR: Exception occurred\r\n{0}", ex.ToString());
                }
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpApi.Help.ShowHelp(HelpIDs.PatchAntivirusInfo);
        }

        private void AVScanNow_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpApi.Help.ShowHelp(HelpIDs.PatchAntivirusInfo);
        }

        private void radioButtonFullScan_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the other button fires its handler, which writes back this button's current
            // value. That raises no further change event, so the pair stays mutually exclusive
            // without looping.
            radioButtonCriticalAreasScan.Checked = !radioButtonFullScan.Checked;
        }

        private void radioButtonCriticalAreasScan_CheckedChanged(object sender, EventArgs e)
        {
            radioButtonFullScan.Checked = !radioButtonCriticalAreasScan.Checked;
        }
    }
}
