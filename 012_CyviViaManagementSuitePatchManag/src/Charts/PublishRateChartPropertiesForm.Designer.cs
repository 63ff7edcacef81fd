namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    partial class PublishRateChartPropertiesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishRateChartPropertiesForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBoxUnitType = new System.Windows.Forms.ComboBox();
            this.comboBoxChartFormat = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.labelTrendStart = new System.Windows.Forms.Label();
            this.recentThreshold = new System.Windows.Forms.NumericUpDown();
            this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
            this.chartVulTypeAndFilterControl1 = new ChartVulTypeAndFilterControl();
            this.groupBox3.SuspendLayout();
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
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBoxUnitType);
            this.groupBox3.Controls.Add(this.comboBoxChartFormat);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.labelTrendStart);
            this.groupBox3.Controls.Add(this.recentThreshold);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // comboBoxUnitType
            // 
            this.comboBoxUnitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnitType.FormattingEnabled = true;
            this.comboBoxUnitType.Items.AddRange(new object[] {
            resources.GetString("comboBoxUnitType.Items"),
            resources.GetString("comboBoxUnitType.Items1"),
            resources.GetString("comboBoxUnitType.Items2")});
            resources.ApplyResources(this.comboBoxUnitType, "comboBoxUnitType");
            this.comboBoxUnitType.Name = "comboBoxUnitType";
            // 
            // comboBoxChartFormat
            // 
            this.comboBoxChartFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChartFormat.FormattingEnabled = true;
            this.comboBoxChartFormat.Items.AddRange(new object[] {
            resources.GetString("comboBoxChartFormat.Items"),
            resources.GetString("comboBoxChartFormat.Items1")});
            resources.ApplyResources(this.comboBoxChartFormat, "comboBoxChartFormat");
            this.comboBoxChartFormat.Name = "comboBoxChartFormat";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labelTrendStart
            // 
            resources.ApplyResources(this.labelTrendStart, "labelTrendStart");
            this.labelTrendStart.Name = "labelTrendStart";
            // 
            // recentThreshold
            // 
            resources.ApplyResources(this.recentThreshold, "recentThreshold");
            this.recentThreshold.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.recentThreshold.Name = "recentThreshold";
            this.recentThreshold.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // chartTitleControl1
            // 
            resources.ApplyResources(this.chartTitleControl1, "chartTitleControl1");
            this.chartTitleControl1.Name = "chartTitleControl1";
            // 
            // chartVulTypeAndFilterControl1
            // 
            resources.ApplyResources(this.chartVulTypeAndFilterControl1, "chartVulTypeAndFilterControl1");
            this.chartVulTypeAndFilterControl1.Name = "chartVulTypeAndFilterControl1";
            // 
            // PublishRateChartPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chartVulTypeAndFilterControl1);
            this.Controls.Add(this.chartTitleControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "PublishRateChartPropertiesForm";
            this.Load += new System.EventHandler(this.PublishRateChartPropertiesForm_Load);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.chartTitleControl1, 0);
            this.Controls.SetChildIndex(this.chartVulTypeAndFilterControl1, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
        private ChartVulTypeAndFilterControl chartVulTypeAndFilterControl1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox comboBoxChartFormat;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelTrendStart;
        private System.Windows.Forms.NumericUpDown recentThreshold;
        private System.Windows.Forms.ComboBox comboBoxUnitType;
    }
}
