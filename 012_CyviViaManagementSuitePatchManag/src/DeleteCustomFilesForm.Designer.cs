namespace CyviVia.ManagementSuite.PatchManagement
{
    partial class DeleteCustomFilesForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteCustomFilesForm));
            this.checkBoxRebootIcon = new System.Windows.Forms.CheckBox();
            this.checkBoxRebootBanner = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxImages = new System.Windows.Forms.GroupBox();
            this.checkBoxLDNotifyIcon = new System.Windows.Forms.CheckBox();
            this.checkBoxLDNotifyHero = new System.Windows.Forms.CheckBox();
            this.groupBoxImages.SuspendLayout();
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
            // checkBoxRebootIcon
            // 
            resources.ApplyResources(this.checkBoxRebootIcon, "checkBoxRebootIcon");
            this.checkBoxRebootIcon.Name = "checkBoxRebootIcon";
            this.checkBoxRebootIcon.UseVisualStyleBackColor = true;
            this.checkBoxRebootIcon.CheckedChanged += new System.EventHandler(this.checkBoxRebootIcon_CheckedChanged);
            // 
            // checkBoxRebootBanner
            // 
            resources.ApplyResources(this.checkBoxRebootBanner, "checkBoxRebootBanner");
            this.checkBoxRebootBanner.Name = "checkBoxRebootBanner";
            this.checkBoxRebootBanner.UseVisualStyleBackColor = true;
            this.checkBoxRebootBanner.CheckedChanged += new System.EventHandler(this.checkBoxRebootBanner_CheckedChanged);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxImages
            // 
            this.groupBoxImages.Controls.Add(this.checkBoxLDNotifyIcon);
            this.groupBoxImages.Controls.Add(this.checkBoxLDNotifyHero);
            this.groupBoxImages.Controls.Add(this.checkBoxRebootIcon);
            this.groupBoxImages.Controls.Add(this.checkBoxRebootBanner);
            resources.ApplyResources(this.groupBoxImages, "groupBoxImages");
            this.groupBoxImages.Name = "groupBoxImages";
            this.groupBoxImages.TabStop = false;
            // 
            // checkBoxLDNotifyIcon
            // 
            resources.ApplyResources(this.checkBoxLDNotifyIcon, "checkBoxLDNotifyIcon");
            this.checkBoxLDNotifyIcon.Name = "checkBoxLDNotifyIcon";
            this.checkBoxLDNotifyIcon.UseVisualStyleBackColor = true;
            this.checkBoxLDNotifyIcon.CheckedChanged += new System.EventHandler(this.checkBoxLDNotifyIcon_CheckedChanged);
            // 
            // checkBoxLDNotifyHero
            // 
            resources.ApplyResources(this.checkBoxLDNotifyHero, "checkBoxLDNotifyHero");
            this.checkBoxLDNotifyHero.Name = "checkBoxLDNotifyHero";
            this.checkBoxLDNotifyHero.UseVisualStyleBackColor = true;
            this.checkBoxLDNotifyHero.CheckedChanged += new System.EventHandler(this.checkBoxLDNotifyHero_CheckedChanged);
            // 
            // DeleteCustomFilesForm
            // 
            this.AcceptButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxImages);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteCustomFilesForm";
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.groupBoxImages, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.groupBoxImages.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.CheckBox checkBoxRebootIcon;
        private System.Windows.Forms.CheckBox checkBoxRebootBanner;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.GroupBox groupBoxImages;
        private System.Windows.Forms.CheckBox checkBoxLDNotifyIcon;
        private System.Windows.Forms.CheckBox checkBoxLDNotifyHero;
    }
}
