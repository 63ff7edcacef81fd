namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    partial class ActionsPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionsPanel));
            this.checkBoxIsolate = new System.Windows.Forms.CheckBox();
            this.checkBoxShutdown = new System.Windows.Forms.CheckBox();
            this.panelShutdown = new System.Windows.Forms.Panel();
            this.radioButtonRestart = new System.Windows.Forms.RadioButton();
            this.radioButtonShutdown = new System.Windows.Forms.RadioButton();
            this.checkBoxVulscan = new System.Windows.Forms.CheckBox();
            this.labelDelay = new System.Windows.Forms.Label();
            this.numericUpDownDelayTime = new System.Windows.Forms.NumericUpDown();
            this.labelMinutes = new System.Windows.Forms.Label();
            this.comboBoxPackage = new System.Windows.Forms.ComboBox();
            this.labelDeploy = new System.Windows.Forms.Label();
            this.labelShutdownMessage = new System.Windows.Forms.Label();
            this.textBoxShutDownMessage = new System.Windows.Forms.TextBox();
            this.agentBehaviorTaskSettingsForVulscanAction = new CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels.AgentBehaviorTaskSettings();
            this.panelShutdown.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelayTime)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxIsolate
            // 
            resources.ApplyResources(this.checkBoxIsolate, "checkBoxIsolate");
            this.checkBoxIsolate.Checked = true;
            this.checkBoxIsolate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIsolate.Name = "checkBoxIsolate";
            this.checkBoxIsolate.UseVisualStyleBackColor = true;
            // 
            // checkBoxShutdown
            // 
            resources.ApplyResources(this.checkBoxShutdown, "checkBoxShutdown");
            this.checkBoxShutdown.Name = "checkBoxShutdown";
            this.checkBoxShutdown.UseVisualStyleBackColor = true;
            this.checkBoxShutdown.CheckedChanged += new System.EventHandler(this.checkBoxShutdown_CheckedChanged);
            // 
            // panelShutdown
            // 
            this.panelShutdown.Controls.Add(this.radioButtonRestart);
            this.panelShutdown.Controls.Add(this.radioButtonShutdown);
            resources.ApplyResources(this.panelShutdown, "panelShutdown");
            this.panelShutdown.Name = "panelShutdown";
            // 
            // radioButtonRestart
            // 
            resources.ApplyResources(this.radioButtonRestart, "radioButtonRestart");
            this.radioButtonRestart.Name = "radioButtonRestart";
            this.radioButtonRestart.UseVisualStyleBackColor = true;
            // 
            // radioButtonShutdown
            // 
            resources.ApplyResources(this.radioButtonShutdown, "radioButtonShutdown");
            this.radioButtonShutdown.Checked = true;
            this.radioButtonShutdown.Name = "radioButtonShutdown";
            this.radioButtonShutdown.TabStop = true;
            this.radioButtonShutdown.UseVisualStyleBackColor = true;
            // 
            // checkBoxVulscan
            // 
            resources.ApplyResources(this.checkBoxVulscan, "checkBoxVulscan");
            this.checkBoxVulscan.Name = "checkBoxVulscan";
            this.checkBoxVulscan.UseVisualStyleBackColor = true;
            this.checkBoxVulscan.CheckedChanged += new System.EventHandler(this.checkBoxVulscan_CheckedChanged);
            // 
            // labelDelay
            // 
            resources.ApplyResources(this.labelDelay, "labelDelay");
            this.labelDelay.Name = "labelDelay";
            // 
            // numericUpDownDelayTime
            // 
            resources.ApplyResources(this.numericUpDownDelayTime, "numericUpDownDelayTime");
            this.numericUpDownDelayTime.Name = "numericUpDownDelayTime";
            this.numericUpDownDelayTime.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // labelMinutes
            // 
            resources.ApplyResources(this.labelMinutes, "labelMinutes");
            this.labelMinutes.Name = "labelMinutes";
            // 
            // comboBoxPackage
            // 
            this.comboBoxPackage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPackage.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPackage, "comboBoxPackage");
            this.comboBoxPackage.Name = "comboBoxPackage";
            // 
            // labelDeploy
            // 
            resources.ApplyResources(this.labelDeploy, "labelDeploy");
            this.labelDeploy.Name = "labelDeploy";
            // 
            // labelShutdownMessage
            // 
            resources.ApplyResources(this.labelShutdownMessage, "labelShutdownMessage");
            this.labelShutdownMessage.Name = "labelShutdownMessage";
            // 
            // textBoxShutDownMessage
            // 
            resources.ApplyResources(this.textBoxShutDownMessage, "textBoxShutDownMessage");
            this.textBoxShutDownMessage.Name = "textBoxShutDownMessage";
            // 
            // agentBehaviorTaskSettingsForVulscanAction
            // 
            this.agentBehaviorTaskSettingsForVulscanAction.BehaviorGuid = null;
            this.agentBehaviorTaskSettingsForVulscanAction.BehaviorName = "AgentBehavior";
            this.agentBehaviorTaskSettingsForVulscanAction.BehaviorSelected = null;
            this.agentBehaviorTaskSettingsForVulscanAction.BehaviorType = 0;
            resources.ApplyResources(this.agentBehaviorTaskSettingsForVulscanAction, "agentBehaviorTaskSettingsForVulscanAction");
            this.agentBehaviorTaskSettingsForVulscanAction.IncludeUseCurrentSettingOption = true;
            this.agentBehaviorTaskSettingsForVulscanAction.Name = "agentBehaviorTaskSettingsForVulscanAction";
            this.agentBehaviorTaskSettingsForVulscanAction.TaskSettingsType = CyviVia.ManagementSuite.Data.AgentBehavior.TaskSettingsTypeEnum.Simple;
            // 
            // ActionsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.agentBehaviorTaskSettingsForVulscanAction);
            this.Controls.Add(this.textBoxShutDownMessage);
            this.Controls.Add(this.labelShutdownMessage);
            this.Controls.Add(this.labelDeploy);
            this.Controls.Add(this.comboBoxPackage);
            this.Controls.Add(this.labelMinutes);
            this.Controls.Add(this.numericUpDownDelayTime);
            this.Controls.Add(this.labelDelay);
            this.Controls.Add(this.checkBoxVulscan);
            this.Controls.Add(this.panelShutdown);
            this.Controls.Add(this.checkBoxShutdown);
            this.Controls.Add(this.checkBoxIsolate);
            this.Name = "ActionsPanel";
            this.panelShutdown.ResumeLayout(false);
            this.panelShutdown.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelayTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxIsolate;
        private System.Windows.Forms.CheckBox checkBoxShutdown;
        private System.Windows.Forms.Panel panelShutdown;
        private System.Windows.Forms.RadioButton radioButtonRestart;
        private System.Windows.Forms.RadioButton radioButtonShutdown;
        private System.Windows.Forms.CheckBox checkBoxVulscan;
        private System.Windows.Forms.Label labelDelay;
        private System.Windows.Forms.NumericUpDown numericUpDownDelayTime;
        private System.Windows.Forms.Label labelMinutes;
        private System.Windows.Forms.ComboBox comboBoxPackage;
        private System.Windows.Forms.Label labelDeploy;
        private System.Windows.Forms.Label labelShutdownMessage;
        private System.Windows.Forms.TextBox textBoxShutDownMessage;
        private CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels.AgentBehaviorTaskSettings agentBehaviorTaskSettingsForVulscanAction;
    }
}
