namespace CyviVia.ManagementSuite.PatchManagement.Distribution
{
    partial class DownloadOptions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadOptions));
            this.groupBoxDownloadOptions = new System.Windows.Forms.GroupBox();
            this.radioButtonDownloadAndExecute = new System.Windows.Forms.RadioButton();
            this.radioButtonRunFromSource = new System.Windows.Forms.RadioButton();
            this.groupBoxDownloadOptions.SuspendLayout();
            this.SuspendLayout();
            this.groupBoxDownloadOptions.Controls.Add(this.radioButtonDownloadAndExecute);
            this.groupBoxDownloadOptions.Controls.Add(this.radioButtonRunFromSource);
            resources.ApplyResources(this.groupBoxDownloadOptions, "groupBoxDownloadOptions");
            this.groupBoxDownloadOptions.Name = "groupBoxDownloadOptions";
            this.groupBoxDownloadOptions.TabStop = false;
            resources.ApplyResources(this.radioButtonDownloadAndExecute, "radioButtonDownloadAndExecute");
            this.radioButtonDownloadAndExecute.Name = "radioButtonDownloadAndExecute";
            this.radioButtonDownloadAndExecute.TabStop = true;
            this.radioButtonDownloadAndExecute.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.radioButtonRunFromSource, "radioButtonRunFromSource");
            this.radioButtonRunFromSource.Name = "radioButtonRunFromSource";
            this.radioButtonRunFromSource.TabStop = true;
            this.radioButtonRunFromSource.UseVisualStyleBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxDownloadOptions);
            this.Name = "DownloadOptions";
            this.groupBoxDownloadOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
