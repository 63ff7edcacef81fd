namespace CyviVia.ManagementSuite.PatchManagement.Hips
{
    partial class IsolateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IsolateForm));
            this.labelDevice = new System.Windows.Forms.Label();
            this.textBoxDevice = new System.Windows.Forms.TextBox();
            this.labelRunSWDPackage = new System.Windows.Forms.Label();
            this.checkBoxRC = new System.Windows.Forms.CheckBox();
            this.comboBoxSWDPackages = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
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
            // labelDevice
            // 
            resources.ApplyResources(this.labelDevice, "labelDevice");
            this.labelDevice.Name = "labelDevice";
            // 
            // textBoxDevice
            // 
            resources.ApplyResources(this.textBoxDevice, "textBoxDevice");
            this.textBoxDevice.Name = "textBoxDevice";
            // 
            // labelRunSWDPackage
            // 
            resources.ApplyResources(this.labelRunSWDPackage, "labelRunSWDPackage");
            this.labelRunSWDPackage.Name = "labelRunSWDPackage";
            // 
            // checkBoxRC
            // 
            resources.ApplyResources(this.checkBoxRC, "checkBoxRC");
            this.checkBoxRC.Name = "checkBoxRC";
            this.checkBoxRC.UseVisualStyleBackColor = true;
            // 
            // comboBoxSWDPackages
            // 
            this.comboBoxSWDPackages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSWDPackages.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSWDPackages, "comboBoxSWDPackages");
            this.comboBoxSWDPackages.Name = "comboBoxSWDPackages";
            this.comboBoxSWDPackages.DropDown += new System.EventHandler(this.comboBoxSWDPackages_DropDownOpened);
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // IsolateForm
            // 
            this.AcceptButton = this.buttonStart;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxSWDPackages);
            this.Controls.Add(this.checkBoxRC);
            this.Controls.Add(this.labelRunSWDPackage);
            this.Controls.Add(this.textBoxDevice);
            this.Controls.Add(this.labelDevice);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IsolateForm";
            this.Load += new System.EventHandler(this.IsolateForm_Load);
            this.Controls.SetChildIndex(this.labelDevice, 0);
            this.Controls.SetChildIndex(this.textBoxDevice, 0);
            this.Controls.SetChildIndex(this.labelRunSWDPackage, 0);
            this.Controls.SetChildIndex(this.checkBoxRC, 0);
            this.Controls.SetChildIndex(this.comboBoxSWDPackages, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.buttonStart, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.TextBox textBoxDevice;
        private System.Windows.Forms.Label labelRunSWDPackage;
        private System.Windows.Forms.CheckBox checkBoxRC;
        private System.Windows.Forms.ComboBox comboBoxSWDPackages;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonCancel;
    }
}
