/*
 * Defines a pie chart node and its properties dialog. The chart's data table comes from
 * TaggingChartData.GetTaggingChartTableBySeverity, using the node's VulTags and VulSeverities.
 * PropertiesDialog opens the dialog bound to this node. The dialog's Load copies the node's title,
 * tag and severity settings into three child controls, and its OK handler writes them back before
 * the form closes.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole.Charts;
using System;
using System.Data;
using System.Windows.Forms.DataVisualization.Charting;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// This chart displays the number of devices vulnerable to tags by severity
	/// </summary>
	public class TagChartBySeverity : ChartNode, IChartDataProvider_DontShowChartTypeButton
	{
		#region constructors
		public TagChartBySeverity()
			: base()
		{
		}

        /// <summary>
        /// Resource string used by Title whenever no custom title is set.
        /// </summary>
        internal string DefaultChartTitle
        {
            get { return PatchBiz.PatchResources.GetString("Chart.TaggingChart.Title.BySeverity"); }
        }

        public override string SubTitle
        {
            get
            {
                // Joins the selected tag names with ", " and passes the result into the
                // PatchResources2.TagPrefix format string.
                string subTitle = "";

                foreach (VulTag tag in VulTags)
                {
                    subTitle += tag.Name + ", ";
                }
                // Trim works on both ends, so it strips the separator left after the last name:
                // tags "A" and "B" build "A, B, " and become "A, B". With no tags the text stays
                // empty.
                subTitle = subTitle.Trim(new char[] { ',', ' ' });
                // Keeps the first 100 characters and adds "...", so the tag text is at most 103
                // characters before formatting.
                if (subTitle.Length > 100) //Make sure the tag names don't get to long
                {
                    subTitle = subTitle.Substring(0, 100) + "...";
                }

                return String.Format(
                    PatchResources2.TagPrefix,
                    subTitle);
            }
        }

		/// <summary>
		/// The data depend only on tags and severities; no scope is passed.
		/// </summary>
		public override DataTable GetChartData()
		{
			return TaggingChartData.GetTaggingChartTableBySeverity(VulTags, VulSeverities);
		}

		public override string Title
		{
			get
			{
                // A null or empty CustomTitle falls back to DefaultChartTitle.
                string title = String.IsNullOrEmpty(CustomTitle) ? DefaultChartTitle : CustomTitle;
                return title;
			}
		}

		/// <summary>
		/// Drill-down runs the base class's recent-scan query with the Tagging scan type;
		/// columnName is not used.
		/// </summary>
		public override bool DoubleClick(Data.RowHelper rh, string columnName)
		{
			return CreateSelectAndRunDALQueryForRecentScan(rh, DeviceCounts.ScanTypeEnum.Tagging);
		}

		/// <summary>
		/// Returns true only when the dialog closes with OK, which happens after buttonOK_Click has
		/// saved the settings.
		/// </summary>
		public override bool PropertiesDialog()
		{
			TagChartBySeverityPropertiesForm form = new TagChartBySeverityPropertiesForm(this);
			if (System.Windows.Forms.DialogResult.OK == form.ShowDialog())
				return true;
			return false;
		}

		public override SeriesChartType GetChartType()
		{
			return SeriesChartType.Pie;
		}

		#endregion
	}

	/// <summary>
	/// The properties Form for the  TagChartBySeverityChart.
	/// </summary>
	public class TagChartBySeverityPropertiesForm : WinConsole.SaveableForm
	{
		#region members
		internal ChartNode _chartNode;
		private System.ComponentModel.IContainer components;
		private ChartVulTagControl chartVulTagControl1;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
		private ChartVulSeverityControl chartVulSeverityControl1;
		#endregion

		#region constructors
		internal TagChartBySeverityPropertiesForm(ChartNode chartNode)
			: base()
		{
			InitializeComponent();
			NoResizeOnLoad = true;
			FixedSized = true;
			_chartNode = chartNode;
		}

		public TagChartBySeverityPropertiesForm() : base()
		{
			InitializeComponent();
		}
		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Fills each child control from the node when the form is first shown.
		/// </summary>
		private void TagChartBySeverityPropertiesForm_Load(object sender, System.EventArgs e)
		{
			chartTitleControl1.LoadSettings(_chartNode);
			chartVulTagControl1.LoadSettings(_chartNode);
			chartVulSeverityControl1.LoadSettings(_chartNode);
		}

        /// <summary>
        /// Runs before the form closes, because buttonOK's DialogResult is OK. Cancel closes
        /// without saving, so the node keeps its old settings.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
			chartTitleControl1.SaveSettings(_chartNode);
			chartVulTagControl1.SaveSettings(_chartNode);
			chartVulSeverityControl1.SaveSettings(_chartNode);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagChartBySeverityPropertiesForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.chartVulSeverityControl1 = new CyviVia.ManagementSuite.PatchManagement.Charts.ChartVulSeverityControl();
            this.chartVulTagControl1 = new CyviVia.ManagementSuite.PatchManagement.Charts.ChartVulTagControl();
            this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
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
            // chartVulSeverityControl1
            // 
            resources.ApplyResources(this.chartVulSeverityControl1, "chartVulSeverityControl1");
            this.chartVulSeverityControl1.Name = "chartVulSeverityControl1";
            // 
            // chartVulTagControl1
            // 
            resources.ApplyResources(this.chartVulTagControl1, "chartVulTagControl1");
            this.chartVulTagControl1.Name = "chartVulTagControl1";
            // 
            // chartTitleControl1
            // 
            resources.ApplyResources(this.chartTitleControl1, "chartTitleControl1");
            this.chartTitleControl1.Name = "chartTitleControl1";
            // 
            // TagChartBySeverityPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.chartVulSeverityControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.chartVulTagControl1);
            this.Controls.Add(this.chartTitleControl1);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "TagChartBySeverityPropertiesForm";
            this.Load += new System.EventHandler(this.TagChartBySeverityPropertiesForm_Load);
            this.Controls.SetChildIndex(this.chartTitleControl1, 0);
            this.Controls.SetChildIndex(this.chartVulTagControl1, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.chartVulSeverityControl1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);

		}
		#endregion

        
	}
}
