/*
 * Shows a trend chart of device counts missing scan results per severity, plus the properties
 * dialog for it. The chart reads its scope, vulnerability type, recent threshold and the settings
 * keys "Sev0" to "Sev6" and "LimitDataPoints" from ChartNode storage. It fetches a table from
 * PatchTrendCompCountsChartData and removes the severity columns that are switched off.
 * PropertiesDialog opens the form, which loads the same keys when it loads and writes them back
 * only on OK. Key names and defaults must therefore match between the form and GetChartData: Sev0
 * to Sev2 on, the rest off. The chart type is limited to Line or Column.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite;
using System.Drawing;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class DevicesMissingScanResultsTrendPropertiesForm : SaveableForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The node is edited in place, so the OK handler writes straight into the chart's
		/// settings.
		/// </summary>
		internal ChartNode _chartNode;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBox3;
		private Label labelTrendStart;
		/// <summary>
		/// Designer range tops out at 10000 with an initial 90. Load replaces that initial value
		/// with the node's RecentThreshold.
		/// </summary>
		private NumericUpDown recentThreshold;
		private Label labelDaysAgo;
		private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
        private Label label1;
		private ComboBox comboBoxChartFormat;
		private Label label4;
		private CheckBox checkBoxLimitDataPoints;
		private GroupBox groupBox1;
		/// <summary>
		/// Each severity box maps to one key: cbServicePack to Sev0, cbCritical to Sev1, cbHigh to
		/// Sev2, cbMedium to Sev3, cbLow to Sev4, cbNA to Sev5 and cbUnknown to Sev6.
		/// </summary>
		private CheckBox cbCritical;
		private CheckBox cbServicePack;
		private CheckBox cbLow;
		private GatherHistoryThresholdsControl gatherHistoryThresholdsControl1;
		private ChartVulTypeAndScopeControl chartVulTypeAndScopeControl1;
		private CheckBox cbMedium;
		private CheckBox cbHigh;
		private CheckBox cbNA;
		private CheckBox cbUnknown;

		internal DevicesMissingScanResultsTrendPropertiesForm(ChartNode chartNode)
		{
			InitializeComponent();

			NoResizeOnLoad = true;
			FixedSized = true;
			_chartNode = chartNode;

			// For group scan status charts the threshold controls are only hidden. Their value is
			// still loaded and saved.
			if(_chartNode is GroupScanStatusChart)
			{
				labelDaysAgo.Hide();
				labelTrendStart.Hide();
				recentThreshold.Hide();
			}
		}

		private void DeviceTrendChartPropertiesForm_Load(object sender, System.EventArgs e)
		{
			chartTitleControl1.LoadSettings(_chartNode);

			// For DevicesMissingScanResultsTrendChart this passes false, so the first type entry
			// is removed.
			chartVulTypeAndScopeControl1.LoadSettings(_chartNode, _chartNode.AllTypesIsAllowed);

			// These defaults match GetChartData's rule that severities below 3 are shown when
			// unset.
			cbServicePack.Checked = _chartNode.GetSettingsBool("Sev0", true);
			cbCritical.Checked = _chartNode.GetSettingsBool("Sev1", true);
			cbHigh.Checked = _chartNode.GetSettingsBool("Sev2", true);
			cbMedium.Checked = _chartNode.GetSettingsBool("Sev3", false);
			cbLow.Checked = _chartNode.GetSettingsBool("Sev4", false);
			cbNA.Checked = _chartNode.GetSettingsBool("Sev5", false);
			cbUnknown.Checked = _chartNode.GetSettingsBool("Sev6", false);

			checkBoxLimitDataPoints.Checked = _chartNode.GetSettingsBool("LimitDataPoints", true);

			// Index 0 is Line and index 1 is Column, so any stored type other than Column shows as
			// Line.
			comboBoxChartFormat.SelectedIndex = _chartNode.GetChartType() == SeriesChartType.Column ? 1 : 0;

			// NumericUpDown throws if the stored threshold lies outside the control's Minimum to
			// Maximum range.
			recentThreshold.Value = _chartNode.RecentThreshold;
		}

		/// <summary>
		/// The button's DialogResult is OK, so this runs before the dialog closes. Cancel writes
		/// nothing to the node.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			chartTitleControl1.SaveSettings(_chartNode);

			chartVulTypeAndScopeControl1.SaveSettings(_chartNode);

			_chartNode.RecentThreshold = Convert.ToInt32(recentThreshold.Value);

			_chartNode.PutChartType(comboBoxChartFormat.SelectedIndex == 0 ? SeriesChartType.Line : SeriesChartType.Column);

			_chartNode.SetSettings("Sev0", cbServicePack.Checked);
			_chartNode.SetSettings("Sev1", cbCritical.Checked);
			_chartNode.SetSettings("Sev2", cbHigh.Checked);
			_chartNode.SetSettings("Sev3", cbMedium.Checked);
			_chartNode.SetSettings("Sev4", cbLow.Checked);
			_chartNode.SetSettings("Sev5", cbNA.Checked);
			_chartNode.SetSettings("Sev6", cbUnknown.Checked);
			
			_chartNode.SetSettings("LimitDataPoints", checkBoxLimitDataPoints.Checked);
	
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicesMissingScanResultsTrendPropertiesForm));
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
			this.cbNA = new System.Windows.Forms.CheckBox();
			this.cbUnknown = new System.Windows.Forms.CheckBox();
			this.cbMedium = new System.Windows.Forms.CheckBox();
			this.cbHigh = new System.Windows.Forms.CheckBox();
			this.cbCritical = new System.Windows.Forms.CheckBox();
			this.cbServicePack = new System.Windows.Forms.CheckBox();
			this.cbLow = new System.Windows.Forms.CheckBox();
			this.gatherHistoryThresholdsControl1 = new CyviVia.ManagementSuite.PatchManagement.GatherHistoryThresholdsControl();
			this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
			this.chartVulTypeAndScopeControl1 = new CyviVia.ManagementSuite.PatchManagement.Charts.ChartVulTypeAndScopeControl();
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
			this.groupBox1.Controls.Add(this.cbNA);
			this.groupBox1.Controls.Add(this.cbUnknown);
			this.groupBox1.Controls.Add(this.cbMedium);
			this.groupBox1.Controls.Add(this.cbHigh);
			this.groupBox1.Controls.Add(this.cbCritical);
			this.groupBox1.Controls.Add(this.cbServicePack);
			this.groupBox1.Controls.Add(this.cbLow);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbNA
			// 
			this.cbNA.Image = PatchResources2.Sev_Not_Applicable;
			resources.ApplyResources(this.cbNA, "cbNA");
			this.cbNA.Name = "cbNA";
			this.cbNA.UseVisualStyleBackColor = true;
			// 
			// cbUnknown
			// 
			this.cbUnknown.Image = PatchResources2.Sev_Unknown;
			resources.ApplyResources(this.cbUnknown, "cbUnknown");
			this.cbUnknown.Name = "cbUnknown";
			this.cbUnknown.UseVisualStyleBackColor = true;
			// 
			// cbMedium
			// 
			this.cbMedium.Image = PatchResources2.Sev_Medium;
			resources.ApplyResources(this.cbMedium, "cbMedium");
			this.cbMedium.Name = "cbMedium";
			this.cbMedium.UseVisualStyleBackColor = true;
			// 
			// cbHigh
			// 
			this.cbHigh.Image = PatchResources2.Sev_High;
			resources.ApplyResources(this.cbHigh, "cbHigh");
			this.cbHigh.Name = "cbHigh";
			this.cbHigh.UseVisualStyleBackColor = true;
			// 
			// cbCritical
			// 
			this.cbCritical.Image = PatchResources2.Sev_Critical;
			resources.ApplyResources(this.cbCritical, "cbCritical");
			this.cbCritical.Name = "cbCritical";
			this.cbCritical.UseVisualStyleBackColor = true;
			// 
			// cbServicePack
			// 
			this.cbServicePack.Image = PatchResources2.Sev_Service_Pack;
			resources.ApplyResources(this.cbServicePack, "cbServicePack");
			this.cbServicePack.Name = "cbServicePack";
			this.cbServicePack.UseVisualStyleBackColor = true;
			// 
			// cbLow
			// 
			this.cbLow.Image = PatchResources2.Sev_Low;
			resources.ApplyResources(this.cbLow, "cbLow");
			this.cbLow.Name = "cbLow";
			this.cbLow.UseVisualStyleBackColor = true;
			// 
			// gatherHistoryThresholdsControl1
			// 
			resources.ApplyResources(this.gatherHistoryThresholdsControl1, "gatherHistoryThresholdsControl1");
			this.gatherHistoryThresholdsControl1.Name = "gatherHistoryThresholdsControl1";
			// 
			// chartTitleControl1
			// 
			resources.ApplyResources(this.chartTitleControl1, "chartTitleControl1");
			this.chartTitleControl1.Name = "chartTitleControl1";
			// 
			// chartVulTypeAndScopeControl1
			// 
			resources.ApplyResources(this.chartVulTypeAndScopeControl1, "chartVulTypeAndScopeControl1");
			this.chartVulTypeAndScopeControl1.Name = "chartVulTypeAndScopeControl1";
			// 
			// DevicesMissingScanResultsTrendPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.chartVulTypeAndScopeControl1);
			this.Controls.Add(this.gatherHistoryThresholdsControl1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chartTitleControl1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "DevicesMissingScanResultsTrendPropertiesForm";
			this.Load += new System.EventHandler(this.DeviceTrendChartPropertiesForm_Load);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.groupBox3, 0);
			this.Controls.SetChildIndex(this.chartTitleControl1, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.gatherHistoryThresholdsControl1, 0);
			this.Controls.SetChildIndex(this.chartVulTypeAndScopeControl1, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}

	public class DevicesMissingScanResultsTrendChart : ChartNode, IChartDataProvider_DoubleWide, IChartDataProvider_DontShowChartTypeButton
	{
		public DevicesMissingScanResultsTrendChart()
		{
			// This makes SubTitle append the recent threshold text.
			this.UsesRecentThreshold = true;
		}

		public override string SubTitle
		{
			get
			{
				string subTitle = ""; 
				// With custom settings the result reads like "Type, Scope, threshold". With
				// dashboard settings it is the formatted default-scope text, then "; ", then the
				// threshold. The final Trim removes leftover commas, semicolons and spaces at
				// either end when the threshold text is empty.
				string scopeAndType = TypeAsString + ", " + ScopeName.Trim();
				if (!this.UseDashboardSettings)
				{
					subTitle += scopeAndType + ", ";
				}
				else
				{
					subTitle += String.Format(PatchResources.GetString("ChartSettings.DefaultScope"), scopeAndType) + "; ";
				}

				if (this.UsesRecentThreshold)
				{
					subTitle += this.RecentThresholdAsString;
				}

				return subTitle.Trim(new char[]{',', ';', ' '});
			}
		}

		internal string DefaultChartTitle
		{
			get
			{
				return
					PatchResources.GetString("Chart.DeviceTrendByTypeSeverityInfo");
			}
		}

		/// <summary>
		/// Returning false makes the properties control remove the first type entry.
		/// </summary>
		internal override bool AllTypesIsAllowed
		{
			get
			{
				return false;
			}
		}

		public override DataTable GetChartData()
		{
			DataTable table;
			// The default of true matches the form's default for the checkbox.
			if (GetSettingsBool("LimitDataPoints", true))
			{
				table = PatchTrendCompCountsChartData.GetInfoAsTable_OnlyShowSpecificDaysBack(this.ScopeIdn, this.SelectedVulnerabilityType, this.RecentThreshold);
			}
			else
			{
				table = PatchTrendCompCountsChartData.GetInfoAsTable(this.ScopeIdn, this.SelectedVulnerabilityType, this.RecentThreshold);
			}

			// Severity i sits in column i+1. Going from 6 down keeps the indices still to be
			// checked from shifting. For example, with Sev3 and Sev5 off, column 6 goes first and
			// then column 4. Removing column 4 first would move the original column 6 to index 5.
			// The table needs at least eight columns in this order.
			for(int i=6; i>=0; i--)//Start at the end and work backwards so columns don't get renumbered
			{
				bool show = GetSettingsBool("Sev" + i, i < 3);
				if(!show)
					table.Columns.RemoveAt(i+1);
			}

			return table;
		}

		public override string Title
		{
			get
			{
				// A null or empty custom title falls back to the resource title.
				string title = CustomTitle;
				if(String.IsNullOrEmpty(CustomTitle))
					title = DefaultChartTitle; 
				return title;
			}
		}

		/// <summary>
		/// Compares the name against each severity header in turn. A name that matches none returns
		/// 0, the same as Sev0.
		/// </summary>
		int GetSeverity(string columnName)
		{
			if(columnName.CompareTo(PBResources.ColumnHeader_NotScannedSev0) == 0)
				return 0;
			else if(columnName.CompareTo(PBResources.ColumnHeader_NotScannedSev1) == 0)
				return 1;
			else if(columnName.CompareTo(PBResources.ColumnHeader_NotScannedSev2) == 0)
				return 2;
			else if(columnName.CompareTo(PBResources.ColumnHeader_NotScannedSev3) == 0)
				return 3;
			else if(columnName.CompareTo(PBResources.ColumnHeader_NotScannedSev4) == 0)
				return 4;
			else if(columnName.CompareTo(PBResources.ColumnHeader_NotScannedSev5) == 0)
				return 5;
			else if(columnName.CompareTo(PBResources.ColumnHeader_NotScannedSev6) == 0)
				return 6;
			else
				return 0;
		}

		/// <summary>
		/// Looks for a column with exactly this name in the row's table. Any match, including a
		/// name that is not a severity header, runs the not-scanned query with the severity from
		/// GetSeverity and returns true.
		/// </summary>
		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			for (int i = 0; i < rh.Row.Table.Columns.Count; i++)
			{
				if (String.Compare(rh.Row.Table.Columns[i].ColumnName, columnName) == 0)
				{
					CreateSelectAndRunDALQueryForNotScanned(GetSeverity(columnName));
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true only on OK, which is the only path where buttonOK_Click has updated the
		/// settings.
		/// </summary>
		public override bool PropertiesDialog()
		{
			DevicesMissingScanResultsTrendPropertiesForm propForm = new DevicesMissingScanResultsTrendPropertiesForm(this);
			if(DialogResult.OK == propForm.ShowDialog())
				return true;
			
			return false;
		}

		/// <summary>
		/// Any stored type other than Column is reported as Line. PutChartType stores only these
		/// two types.
		/// </summary>
		public override SeriesChartType GetChartType()
		{
			if (ChartType == SeriesChartType.Column)
				return SeriesChartType.Column;

			return SeriesChartType.Line;				
		}

		public override void PutChartType(SeriesChartType chartType)
		{
			if (chartType == SeriesChartType.Column)
				base.PutChartType(chartType);
			else
				base.PutChartType(SeriesChartType.Line);
		}
	}
}
