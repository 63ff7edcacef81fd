namespace CyviVia.ManagementSuite.PatchManagement.Hips
{
    partial class MultiIsolateForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiIsolateForm));
            this.labelRunSWDPackage = new System.Windows.Forms.Label();
            this.comboBoxSWDPackages = new System.Windows.Forms.ComboBox();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.lblDeviceSelectedCount = new System.Windows.Forms.Label();
            this.lvSelectedDevices = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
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
            // labelRunSWDPackage
            // 
            resources.ApplyResources(this.labelRunSWDPackage, "labelRunSWDPackage");
            this.labelRunSWDPackage.Name = "labelRunSWDPackage";
            // 
            // comboBoxSWDPackages
            // 
            this.comboBoxSWDPackages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSWDPackages.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSWDPackages, "comboBoxSWDPackages");
            this.comboBoxSWDPackages.Name = "comboBoxSWDPackages";
            this.comboBoxSWDPackages.DropDown += new System.EventHandler(this.comboBoxSWDPackages_DropDownOpened);
            // 
            // lblSeparator
            // 
            this.lblSeparator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSeparator, "lblSeparator");
            this.lblSeparator.Name = "lblSeparator";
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
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // lblDeviceSelectedCount
            // 
            resources.ApplyResources(this.lblDeviceSelectedCount, "lblDeviceSelectedCount");
            this.lblDeviceSelectedCount.Name = "lblDeviceSelectedCount";
            // 
            // lvSelectedDevices
            // 
            this.lvSelectedDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvSelectedDevices.FullRowSelect = true;
            this.lvSelectedDevices.HideSelection = false;
            resources.ApplyResources(this.lvSelectedDevices, "lvSelectedDevices");
            this.lvSelectedDevices.MultiSelect = false;
            this.lvSelectedDevices.Name = "lvSelectedDevices";
            this.lvSelectedDevices.UseCompatibleStateImageBehavior = false;
            this.lvSelectedDevices.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelRunSWDPackage);
            this.panel1.Controls.Add(this.comboBoxSWDPackages);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblDeviceSelectedCount);
            this.panel2.Controls.Add(this.lblSeparator);
            this.panel2.Controls.Add(this.buttonStart);
            this.panel2.Controls.Add(this.buttonCancel);
            this.panel2.Controls.Add(this.lvSelectedDevices);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // MultiIsolateForm
            // 
            this.AcceptButton = this.buttonStart;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultiIsolateForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MultiIsolateForm_FormClosing);
            this.Load += new System.EventHandler(this.MultiIsolateForm_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelRunSWDPackage;
        private System.Windows.Forms.ComboBox comboBoxSWDPackages;
        private System.Windows.Forms.Label lblSeparator;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label lblDeviceSelectedCount;
        private System.Windows.Forms.ListView lvSelectedDevices;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
