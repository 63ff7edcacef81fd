namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    partial class SecurityActionTopDevicesPropertiesForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityActionTopDevicesPropertiesForm));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.topItemsThreshold = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.recentThreshold = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
            this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topItemsThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).BeginInit();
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
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.topItemsThreshold);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.recentThreshold);
            this.groupBox3.Controls.Add(this.label6);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // topItemsThreshold
            // 
            resources.ApplyResources(this.topItemsThreshold, "topItemsThreshold");
            this.topItemsThreshold.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.topItemsThreshold.Name = "topItemsThreshold";
            this.topItemsThreshold.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // recentThreshold
            // 
            resources.ApplyResources(this.recentThreshold, "recentThreshold");
            this.recentThreshold.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.recentThreshold.Name = "recentThreshold";
            this.recentThreshold.Value = new decimal(new int[] {
            90,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // chartTitleControl1
            // 
            resources.ApplyResources(this.chartTitleControl1, "chartTitleControl1");
            this.chartTitleControl1.Name = "chartTitleControl1";
            // 
            // chartScopeControl1
            // 
            resources.ApplyResources(this.chartScopeControl1, "chartScopeControl1");
            this.chartScopeControl1.Name = "chartScopeControl1";
            // 
            // SecurityActionTopDevicesPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.chartScopeControl1);
            this.Controls.Add(this.chartTitleControl1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "SecurityActionTopDevicesPropertiesForm";
            this.Load += new System.EventHandler(this.SecurityActionTopDevicesPropertiesForm_Load);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.chartTitleControl1, 0);
            this.Controls.SetChildIndex(this.chartScopeControl1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topItemsThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown recentThreshold;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown topItemsThreshold;
        private System.Windows.Forms.Label label3;
    }
}
