namespace CyviVia.ManagementSuite.PatchManagement
{
	partial class UploadBrandingSelectionForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadBrandingSelectionForm));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.radioButtonNotifyHero = new System.Windows.Forms.RadioButton();
            this.labelSelectImage = new System.Windows.Forms.Label();
            this.radioButtonNotifyIcon = new System.Windows.Forms.RadioButton();
            this.radioButtonLegacyImage = new System.Windows.Forms.RadioButton();
            this.radioButtonLegacyIcon = new System.Windows.Forms.RadioButton();
            this.labelHint = new System.Windows.Forms.Label();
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
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // radioButtonNotifyHero
            // 
            resources.ApplyResources(this.radioButtonNotifyHero, "radioButtonNotifyHero");
            this.radioButtonNotifyHero.Name = "radioButtonNotifyHero";
            this.radioButtonNotifyHero.TabStop = true;
            this.radioButtonNotifyHero.UseVisualStyleBackColor = true;
            // 
            // labelSelectImage
            // 
            resources.ApplyResources(this.labelSelectImage, "labelSelectImage");
            this.labelSelectImage.Name = "labelSelectImage";
            // 
            // radioButtonNotifyIcon
            // 
            resources.ApplyResources(this.radioButtonNotifyIcon, "radioButtonNotifyIcon");
            this.radioButtonNotifyIcon.Name = "radioButtonNotifyIcon";
            this.radioButtonNotifyIcon.TabStop = true;
            this.radioButtonNotifyIcon.UseVisualStyleBackColor = true;
            // 
            // radioButtonLegacyImage
            // 
            resources.ApplyResources(this.radioButtonLegacyImage, "radioButtonLegacyImage");
            this.radioButtonLegacyImage.Name = "radioButtonLegacyImage";
            this.radioButtonLegacyImage.TabStop = true;
            this.radioButtonLegacyImage.UseVisualStyleBackColor = true;
            // 
            // radioButtonLegacyIcon
            // 
            resources.ApplyResources(this.radioButtonLegacyIcon, "radioButtonLegacyIcon");
            this.radioButtonLegacyIcon.Name = "radioButtonLegacyIcon";
            this.radioButtonLegacyIcon.TabStop = true;
            this.radioButtonLegacyIcon.UseVisualStyleBackColor = true;
            // 
            // labelHint
            // 
            resources.ApplyResources(this.labelHint, "labelHint");
            this.labelHint.Name = "labelHint";
            // 
            // UploadBrandingSelectionForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.radioButtonLegacyIcon);
            this.Controls.Add(this.radioButtonLegacyImage);
            this.Controls.Add(this.radioButtonNotifyIcon);
            this.Controls.Add(this.labelSelectImage);
            this.Controls.Add(this.radioButtonNotifyHero);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "UploadBrandingSelectionForm";
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.radioButtonNotifyHero, 0);
            this.Controls.SetChildIndex(this.labelSelectImage, 0);
            this.Controls.SetChildIndex(this.radioButtonNotifyIcon, 0);
            this.Controls.SetChildIndex(this.radioButtonLegacyImage, 0);
            this.Controls.SetChildIndex(this.radioButtonLegacyIcon, 0);
            this.Controls.SetChildIndex(this.labelHint, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.RadioButton radioButtonNotifyHero;
        private System.Windows.Forms.Label labelSelectImage;
        private System.Windows.Forms.RadioButton radioButtonNotifyIcon;
        private System.Windows.Forms.RadioButton radioButtonLegacyImage;
        private System.Windows.Forms.RadioButton radioButtonLegacyIcon;
        private System.Windows.Forms.Label labelHint;
    }
}
