/*
 * Defines a pie chart node that counts devices by vulnerability tag within a scope, and its
 * properties dialog. GetChartData passes the node's VulTags and ScopeIdn to
 * TaggingChartData.GetTaggingChartTable. PropertiesDialog shows the dialog bound to this node. Its
 * Load reads the title, scope and tag settings into three child controls, and its OK handler saves
 * them back. SubTitle names the scope, and Title falls back to a resource string when no custom
 * title is set.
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
	/// This chart displays the number of devices vulnerable to tags
	/// </summary>
	public class TaggingChart : ChartNode, IChartDataProvider_DontShowChartTypeButton
	{
		#region constructors
		public TaggingChart()
			: base()
		{
		}

        public override string SubTitle
        {
            get
            {
                string subTitle = "";

				// Trimmed so that stray spaces in the scope name don't reach the subtitle.
				string scopeName = ScopeName.Trim();

                // A chart with its own settings shows the bare scope name. A chart that follows
                // the dashboard shows the name inside the DefaultScope resource format.
                if (!this.UseDashboardSettings)
                    subTitle = scopeName + ", ";
                else
                    subTitle = string.Format(PatchBiz.PatchResources.GetString("ChartSettings.DefaultScope"), scopeName) + ", ";
				
				// Trimming ',', ';' and ' ' from both ends drops the appended ", ": scope "Lab"
				// gives "Lab, " and then "Lab". An empty scope name gives an empty subtitle.
				return subTitle.Trim(new char[] { ',', ';', ' ' });


            }
        }

        internal string DefaultChartTitle
        {
            get { return PatchBiz.PatchResources.GetString("Chart.TaggingChart.Title"); }
        }

        #region IChartDataProvider Members

		/// <summary>
		/// The table is built from the selected tags and the current scope id. Severities are not
		/// used here.
		/// </summary>
		public override DataTable GetChartData()
		{
            return TaggingChartData.GetTaggingChartTable(VulTags, ScopeIdn);
		}

		public override string Title
		{
			get
			{
                // A null or empty CustomTitle is replaced by DefaultChartTitle.
                string title = CustomTitle;
                if (String.IsNullOrEmpty(CustomTitle))
                    title = DefaultChartTitle;
                return title;
			}
		}

		/// <summary>
		/// Opens the base class's recent-scan device query for the clicked row, with the Tagging
		/// scan type.
		/// </summary>
		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			return CreateSelectAndRunDALQueryForRecentScan(rh, DeviceCounts.ScanTypeEnum.Tagging);
        }

        /// <summary>
        /// True only for an OK close, which occurs after buttonOK_Click has written the settings to
        /// the node.
        /// </summary>
        public override bool PropertiesDialog()
        {
            TaggingChartPropertiesForm form = new TaggingChartPropertiesForm(this);
            if (System.Windows.Forms.DialogResult.OK == form.ShowDialog())
                return true;
            return false;
        }
		public override SeriesChartType GetChartType()
		{
			return SeriesChartType.Pie;
		}
		#endregion

		#endregion
	}

	/// <summary>
	/// The properties Form for the  TaggingChart.
	/// </summary>
	public class TaggingChartPropertiesForm : WinConsole.SaveableForm
	{
		#region members
		internal ChartNode _chartNode;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
		private CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
		private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
        private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private ChartVulTagControl chartVulTagControl1;
		private System.Windows.Forms.Label labelRedDesc;
		private System.Windows.Forms.Label labelYellowDesc;
		private System.Windows.Forms.Label labelGreenDesc;
		private System.Windows.Forms.Label labelRedText;
        private System.Windows.Forms.Label labelRed;
        private System.Windows.Forms.Label labelYellowText;
		private System.Windows.Forms.Label labelYellow;
		private System.Windows.Forms.Label labelGreenText;
		private System.Windows.Forms.Label labelGreen;
		#endregion

		#region constructors
		/// <summary>
		/// The constructor that binds the dialog to a chart. It also sets NoResizeOnLoad and
		/// FixedSized, which the parameterless designer constructor leaves unset.
		/// </summary>
		internal TaggingChartPropertiesForm(ChartNode chartNode)
            : base()
		{
			InitializeComponent();
            NoResizeOnLoad = true;
            FixedSized = true;
			_chartNode = chartNode;
		}

		public TaggingChartPropertiesForm() : base()
		{
			InitializeComponent();
		}
		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Title, then scope, then tags are copied from the node into their controls.
		/// </summary>
		private void TaggingChartPropertiesForm_Load(object sender, System.EventArgs e)
		{
			chartTitleControl1.LoadSettings(_chartNode);
            chartScopeControl1.LoadSettings(_chartNode);
			chartVulTagControl1.LoadSettings(_chartNode);
		}

        /// <summary>
        /// Saves in the same order as Load, before the form closes with the OK result set on
        /// buttonOK.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            chartTitleControl1.SaveSettings(_chartNode);
            chartScopeControl1.SaveSettings(_chartNode);
			chartVulTagControl1.SaveSettings(_chartNode);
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



        /// <summary>
        /// Each SetChildIndex(…, 0) moves that control to the front of the z-order, so the last one
        /// moved ends up on top. maximizeButton, closeButton and minimizeButton are not declared in
        /// this class and come from the base form.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaggingChartPropertiesForm));
			this.label1 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.chartVulTagControl1 = new CyviVia.ManagementSuite.PatchManagement.Charts.ChartVulTagControl();
			this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
			this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
			this.labelRedDesc = new System.Windows.Forms.Label();
			this.labelYellowDesc = new System.Windows.Forms.Label();
			this.labelGreenDesc = new System.Windows.Forms.Label();
			this.labelRedText = new System.Windows.Forms.Label();
			this.labelRed = new System.Windows.Forms.Label();
			this.labelYellowText = new System.Windows.Forms.Label();
			this.labelYellow = new System.Windows.Forms.Label();
			this.labelGreenText = new System.Windows.Forms.Label();
			this.labelGreen = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(19));
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(19));
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(19));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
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
			// chartVulTagControl1
			// 
			resources.ApplyResources(this.chartVulTagControl1, "chartVulTagControl1");
			this.chartVulTagControl1.Name = "chartVulTagControl1";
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
			// labelRedDesc
			// 
			resources.ApplyResources(this.labelRedDesc, "labelRedDesc");
			this.labelRedDesc.Name = "labelRedDesc";
			// 
			// labelYellowDesc
			// 
			resources.ApplyResources(this.labelYellowDesc, "labelYellowDesc");
			this.labelYellowDesc.Name = "labelYellowDesc";
			// 
			// labelGreenDesc
			// 
			resources.ApplyResources(this.labelGreenDesc, "labelGreenDesc");
			this.labelGreenDesc.Name = "labelGreenDesc";
			// 
			// labelRedText
			// 
			resources.ApplyResources(this.labelRedText, "labelRedText");
			this.labelRedText.Name = "labelRedText";
			// 
			// labelRed
			// 
			this.labelRed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(9)))), ((int)(((byte)(44)))));
			this.labelRed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelRed, "labelRed");
			this.labelRed.Name = "labelRed";
			// 
			// labelYellowText
			// 
			resources.ApplyResources(this.labelYellowText, "labelYellowText");
			this.labelYellowText.Name = "labelYellowText";
			// 
			// labelYellow
			// 
			this.labelYellow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(207)))), ((int)(((byte)(33)))));
			this.labelYellow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelYellow, "labelYellow");
			this.labelYellow.Name = "labelYellow";
			// 
			// labelGreenText
			// 
			resources.ApplyResources(this.labelGreenText, "labelGreenText");
			this.labelGreenText.Name = "labelGreenText";
			// 
			// labelGreen
			// 
			this.labelGreen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(172)))), ((int)(((byte)(80)))));
			this.labelGreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelGreen, "labelGreen");
			this.labelGreen.Name = "labelGreen";
			// 
			// TaggingChartPropertiesForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelRedDesc);
			this.Controls.Add(this.labelYellowDesc);
			this.Controls.Add(this.labelGreenDesc);
			this.Controls.Add(this.labelRedText);
			this.Controls.Add(this.labelRed);
			this.Controls.Add(this.labelYellowText);
			this.Controls.Add(this.labelYellow);
			this.Controls.Add(this.labelGreenText);
			this.Controls.Add(this.labelGreen);
			this.Controls.Add(this.chartVulTagControl1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chartScopeControl1);
			this.Controls.Add(this.chartTitleControl1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "TaggingChartPropertiesForm";
			this.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(19));
			this.Load += new System.EventHandler(this.TaggingChartPropertiesForm_Load);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.chartTitleControl1, 0);
			this.Controls.SetChildIndex(this.chartScopeControl1, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.chartVulTagControl1, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.Controls.SetChildIndex(this.labelGreen, 0);
			this.Controls.SetChildIndex(this.labelGreenText, 0);
			this.Controls.SetChildIndex(this.labelYellow, 0);
			this.Controls.SetChildIndex(this.labelYellowText, 0);
			this.Controls.SetChildIndex(this.labelRed, 0);
			this.Controls.SetChildIndex(this.labelRedText, 0);
			this.Controls.SetChildIndex(this.labelGreenDesc, 0);
			this.Controls.SetChildIndex(this.labelYellowDesc, 0);
			this.Controls.SetChildIndex(this.labelRedDesc, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
