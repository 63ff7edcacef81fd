namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    partial class AutomateRemediationPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomateRemediationPanel));
            this.radioButtonEnable = new System.Windows.Forms.RadioButton();
            this.radioButtonDisable = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonEnable
            // 
            resources.ApplyResources(this.radioButtonEnable, "radioButtonEnable");
            this.radioButtonEnable.Name = "radioButtonEnable";
            this.radioButtonEnable.UseVisualStyleBackColor = true;
            this.radioButtonEnable.CheckedChanged += new System.EventHandler(this.radioButtonEnable_CheckedChanged);
            // 
            // radioButtonDisable
            // 
            resources.ApplyResources(this.radioButtonDisable, "radioButtonDisable");
            this.radioButtonDisable.Checked = true;
            this.radioButtonDisable.Name = "radioButtonDisable";
            this.radioButtonDisable.TabStop = true;
            this.radioButtonDisable.UseVisualStyleBackColor = true;
            // 
            // AutomateRemediationPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonDisable);
            this.Controls.Add(this.radioButtonEnable);
            this.Name = "AutomateRemediationPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonEnable;
        private System.Windows.Forms.RadioButton radioButtonDisable;

    }
}
