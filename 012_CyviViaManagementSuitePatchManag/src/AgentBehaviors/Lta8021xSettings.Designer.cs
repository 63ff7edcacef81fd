using System.Windows.Forms;
namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    partial class Lta8021xSettings : CyviVia.ManagementSuite.StyledForm.StyledForm
    {
        private GroupBox groupBox1;
        private RadioButton useSelfAssignedRadioButton;
        private ComboBox remediationServerComboBox;
        private Label selectRemediatonServerLabel;
        private RadioButton useDHCPRadioButton;
        private Label descrLabel;
        private Label quarantineTimeoutLabel;
        private NumericUpDown quaratineTimeoutUpDown;
        private Label timeoutHoursLabel;
        private ComboBox remediationServerComboBox2;
        private Label selectRemediatonServerLabel2;
        private Button btnClose;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Lta8021xSettings));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.remediationServerComboBox2 = new System.Windows.Forms.ComboBox();
            this.selectRemediatonServerLabel2 = new System.Windows.Forms.Label();
            this.remediationServerComboBox = new System.Windows.Forms.ComboBox();
            this.selectRemediatonServerLabel = new System.Windows.Forms.Label();
            this.useDHCPRadioButton = new System.Windows.Forms.RadioButton();
            this.useSelfAssignedRadioButton = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            this.descrLabel = new System.Windows.Forms.Label();
            this.quarantineTimeoutLabel = new System.Windows.Forms.Label();
            this.quaratineTimeoutUpDown = new System.Windows.Forms.NumericUpDown();
            this.timeoutHoursLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.quaratineTimeoutUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.remediationServerComboBox2);
            this.groupBox1.Controls.Add(this.selectRemediatonServerLabel2);
            this.groupBox1.Controls.Add(this.remediationServerComboBox);
            this.groupBox1.Controls.Add(this.selectRemediatonServerLabel);
            this.groupBox1.Controls.Add(this.useDHCPRadioButton);
            this.groupBox1.Controls.Add(this.useSelfAssignedRadioButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // remediationServerComboBox2
            // 
            resources.ApplyResources(this.remediationServerComboBox2, "remediationServerComboBox2");
            this.remediationServerComboBox2.FormattingEnabled = true;
            this.remediationServerComboBox2.Name = "remediationServerComboBox2";
            // 
            // selectRemediatonServerLabel2
            // 
            resources.ApplyResources(this.selectRemediatonServerLabel2, "selectRemediatonServerLabel2");
            this.selectRemediatonServerLabel2.Name = "selectRemediatonServerLabel2";
            // 
            // remediationServerComboBox
            // 
            resources.ApplyResources(this.remediationServerComboBox, "remediationServerComboBox");
            this.remediationServerComboBox.FormattingEnabled = true;
            this.remediationServerComboBox.Name = "remediationServerComboBox";
            // 
            // selectRemediatonServerLabel
            // 
            resources.ApplyResources(this.selectRemediatonServerLabel, "selectRemediatonServerLabel");
            this.selectRemediatonServerLabel.Name = "selectRemediatonServerLabel";
            // 
            // useDHCPRadioButton
            // 
            resources.ApplyResources(this.useDHCPRadioButton, "useDHCPRadioButton");
            this.useDHCPRadioButton.Name = "useDHCPRadioButton";
            this.useDHCPRadioButton.TabStop = true;
            this.useDHCPRadioButton.UseVisualStyleBackColor = true;
            // 
            // useSelfAssignedRadioButton
            // 
            resources.ApplyResources(this.useSelfAssignedRadioButton, "useSelfAssignedRadioButton");
            this.useSelfAssignedRadioButton.Name = "useSelfAssignedRadioButton";
            this.useSelfAssignedRadioButton.TabStop = true;
            this.useSelfAssignedRadioButton.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // descrLabel
            // 
            resources.ApplyResources(this.descrLabel, "descrLabel");
            this.descrLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.descrLabel.Name = "descrLabel";
            // 
            // quarantineTimeoutLabel
            // 
            resources.ApplyResources(this.quarantineTimeoutLabel, "quarantineTimeoutLabel");
            this.quarantineTimeoutLabel.Name = "quarantineTimeoutLabel";
            // 
            // quaratineTimeoutUpDown
            // 
            resources.ApplyResources(this.quaratineTimeoutUpDown, "quaratineTimeoutUpDown");
            this.quaratineTimeoutUpDown.Maximum = new decimal(new int[] {
            720,
            0,
            0,
            0});
            this.quaratineTimeoutUpDown.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.quaratineTimeoutUpDown.Name = "quaratineTimeoutUpDown";
            this.quaratineTimeoutUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // timeoutHoursLabel
            // 
            resources.ApplyResources(this.timeoutHoursLabel, "timeoutHoursLabel");
            this.timeoutHoursLabel.Name = "timeoutHoursLabel";
            // 
            // Lta8021xSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.timeoutHoursLabel);
            this.Controls.Add(this.quaratineTimeoutUpDown);
            this.Controls.Add(this.quarantineTimeoutLabel);
            this.Controls.Add(this.descrLabel);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Lta8021xSettings";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.Lta8021xSettings_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.quaratineTimeoutUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
