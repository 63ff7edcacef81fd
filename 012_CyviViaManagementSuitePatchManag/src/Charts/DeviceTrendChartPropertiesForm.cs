/*
 * Shows a dialog that edits a ChartNode's trend-chart options: title and scope through the two
 * shared controls, the five series check boxes, the chart format, the data-point limit and the
 * recentThreshold value. The Load handler copies the node's settings into the controls, and the OK
 * handler writes them back under the same keys, so Cancel leaves the node as it was. For a
 * GroupScanStatusChart node the constructor hides the threshold input and its labels, but OK still
 * writes the threshold back, unchanged from what Load read.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.WinConsole.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class DeviceTrendChartPropertiesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label labelTrendStart;
		private System.Windows.Forms.NumericUpDown recentThreshold;
		private System.Windows.Forms.Label labelDaysAgo;
		private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
		private CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxChartFormat;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox checkBoxLimitDataPoints;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox cbRecentVulnerability;
		private System.Windows.Forms.CheckBox cbVulnerability;
		private System.Windows.Forms.CheckBox cbRecentInventory;
		private System.Windows.Forms.CheckBox cbInventory;
		private System.Windows.Forms.CheckBox cbTotal;
        private GatherHistoryThresholdsControl gatherHistoryThresholdsControl1;
        internal ChartNode _chartNode = null;

		/// <summary>
		/// InitializeComponent must run first so the threshold labels and input exist before they
		/// are hidden.
		/// </summary>
		internal DeviceTrendChartPropertiesForm(ChartNode chartNode)
		{
			InitializeComponent();
			NoResizeOnLoad = true;
			FixedSized = true;
			_chartNode = chartNode;

			if (_chartNode is GroupScanStatusChart)
			{
				labelDaysAgo.Hide();
				labelTrendStart.Hide();
				recentThreshold.Hide();
			}
		}

		private void DeviceTrendChartPropertiesForm_Load(object sender, System.EventArgs e)
		{
			this.chartTitleControl1.LoadSettings(_chartNode);
			this.chartScopeControl1.LoadSettings(_chartNode);

			// Each read passes true as its default, the same for all five series flags and
			// LimitDataPoints.
			cbTotal.Checked = _chartNode.GetSettingsBool("ShowTotal", true);
			cbInventory.Checked = _chartNode.GetSettingsBool("ShowInventory", true);
			cbRecentInventory.Checked = _chartNode.GetSettingsBool("ShowRecentInventory", true);
			cbVulnerability.Checked = _chartNode.GetSettingsBool("ShowVul", true);
			cbRecentVulnerability.Checked = _chartNode.GetSettingsBool("ShowRecentVul", true);

			checkBoxLimitDataPoints.Checked = _chartNode.GetSettingsBool("LimitDataPoints", true);

			// Only Column maps to index 1, and every other chart type maps to index 0 (Line), so a
			// node with an Area type is saved as Line once OK is pressed.
			if (_chartNode.GetChartType() == System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column)
				comboBoxChartFormat.SelectedIndex = 1;
			else
				comboBoxChartFormat.SelectedIndex = 0;

			// NumericUpDown throws ArgumentOutOfRangeException for values outside its Minimum (0
			// by default) and its Maximum of 10000, so the node's RecentThreshold must stay in
			// that range.
			recentThreshold.Value = _chartNode.RecentThreshold;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.chartTitleControl1.SaveSettings(_chartNode);
			this.chartScopeControl1.SaveSettings(_chartNode);

			// Convert.ToInt32 rounds a fractional decimal to the nearest even integer, e.g. 90.5
			// becomes 90.
			_chartNode.RecentThreshold = Convert.ToInt32(recentThreshold.Value);

			// Index 0 saves Line and index 1 saves Column, the inverse of the mapping in Load, so
			// both must change together if combo items are added.
			if (comboBoxChartFormat.SelectedIndex == 0)
				_chartNode.PutChartType(System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line);
			else
				_chartNode.PutChartType(System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column);

			_chartNode.SetSettings("ShowTotal", cbTotal.Checked);
			_chartNode.SetSettings("ShowInventory", cbInventory.Checked);
			_chartNode.SetSettings("ShowRecentInventory", cbRecentInventory.Checked);
			_chartNode.SetSettings("ShowVul", cbVulnerability.Checked);
			_chartNode.SetSettings("ShowRecentVul", cbRecentVulnerability.Checked);

			_chartNode.SetSettings("LimitDataPoints", checkBoxLimitDataPoints.Checked);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// recentThreshold starts at 90 with a maximum of 10000 here, and Load then replaces that
		/// value with the node's threshold.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceTrendChartPropertiesForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.comboBoxChartFormat = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.checkBoxLimitDataPoints = new System.Windows.Forms.CheckBox();
			this.labelTrendStart = new System.Windows.Forms.Label();
			this.recentThreshold = new System.Windows.Forms.NumericUpDown();
			this.labelDaysAgo = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbRecentVulnerability = new System.Windows.Forms.CheckBox();
			this.cbVulnerability = new System.Windows.Forms.CheckBox();
			this.cbRecentInventory = new System.Windows.Forms.CheckBox();
			this.cbInventory = new System.Windows.Forms.CheckBox();
			this.cbTotal = new System.Windows.Forms.CheckBox();
			this.gatherHistoryThresholdsControl1 = new CyviVia.ManagementSuite.PatchManagement.GatherHistoryThresholdsControl();
            this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
            this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
            this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).BeginInit();
			this.groupBox1.SuspendLayout();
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
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.comboBoxChartFormat);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.checkBoxLimitDataPoints);
			this.groupBox3.Controls.Add(this.labelTrendStart);
			this.groupBox3.Controls.Add(this.recentThreshold);
			this.groupBox3.Controls.Add(this.labelDaysAgo);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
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
			// checkBoxLimitDataPoints
			// 
			resources.ApplyResources(this.checkBoxLimitDataPoints, "checkBoxLimitDataPoints");
			this.checkBoxLimitDataPoints.Name = "checkBoxLimitDataPoints";
			this.checkBoxLimitDataPoints.UseVisualStyleBackColor = true;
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
			// labelDaysAgo
			// 
			resources.ApplyResources(this.labelDaysAgo, "labelDaysAgo");
			this.labelDaysAgo.Name = "labelDaysAgo";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbRecentVulnerability);
			this.groupBox1.Controls.Add(this.cbVulnerability);
			this.groupBox1.Controls.Add(this.cbRecentInventory);
			this.groupBox1.Controls.Add(this.cbInventory);
			this.groupBox1.Controls.Add(this.cbTotal);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbRecentVulnerability
			// 
			resources.ApplyResources(this.cbRecentVulnerability, "cbRecentVulnerability");
			this.cbRecentVulnerability.Name = "cbRecentVulnerability";
			this.cbRecentVulnerability.UseVisualStyleBackColor = true;
			// 
			// cbVulnerability
			// 
			resources.ApplyResources(this.cbVulnerability, "cbVulnerability");
			this.cbVulnerability.Name = "cbVulnerability";
			this.cbVulnerability.UseVisualStyleBackColor = true;
			// 
			// cbRecentInventory
			// 
			resources.ApplyResources(this.cbRecentInventory, "cbRecentInventory");
			this.cbRecentInventory.Name = "cbRecentInventory";
			this.cbRecentInventory.UseVisualStyleBackColor = true;
			// 
			// cbInventory
			// 
			resources.ApplyResources(this.cbInventory, "cbInventory");
			this.cbInventory.Name = "cbInventory";
			this.cbInventory.UseVisualStyleBackColor = true;
			// 
			// cbTotal
			// 
			resources.ApplyResources(this.cbTotal, "cbTotal");
			this.cbTotal.Name = "cbTotal";
			this.cbTotal.UseVisualStyleBackColor = true;
			// 
			// gatherHistoryThresholdsControl1
			// 
			resources.ApplyResources(this.gatherHistoryThresholdsControl1, "gatherHistoryThresholdsControl1");
			this.gatherHistoryThresholdsControl1.Name = "gatherHistoryThresholdsControl1";
			// 
			// chartScopeControl1
			// 
			resources.ApplyResources(this.chartScopeControl1, "chartScopeControl1");
			this.chartScopeControl1.Name = "chartScopeControl1";
			// 
			// chartTitleControl1
			// 
			resources.ApplyResources(this.chartTitleControl1, "chartTitleControl1");
			this.chartTitleControl1.Name = "chartTitleControl1";
			// 
			// DeviceTrendChartPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.gatherHistoryThresholdsControl1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chartScopeControl1);
			this.Controls.Add(this.chartTitleControl1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "DeviceTrendChartPropertiesForm";
			this.Load += new System.EventHandler(this.DeviceTrendChartPropertiesForm_Load);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.groupBox3, 0);
			this.Controls.SetChildIndex(this.chartTitleControl1, 0);
			this.Controls.SetChildIndex(this.chartScopeControl1, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.gatherHistoryThresholdsControl1, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
