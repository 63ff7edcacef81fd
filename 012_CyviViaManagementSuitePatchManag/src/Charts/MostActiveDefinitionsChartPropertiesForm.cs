/*
 * Provides the chart properties dialog with a recent-threshold box beside the title-and-filter
 * control. On load both are filled from the chart node. OK writes both back, and Cancel leaves the
 * node unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Forms;


namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class MostActiveDefinitionsChartPropertiesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
	{
		/// <summary>
		/// Set by the constructor and used by the Load and OK handlers.
		/// </summary>
		internal ChartNode _chartNode;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// The designer gives a Maximum of 10000, the default Minimum of 0, and a starting value of
		/// 90 that Load replaces.
		/// </summary>
		private System.Windows.Forms.NumericUpDown recentThreshold;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBox3;
		private ChartTitleAndFilterControl chartTitleAndFilterControl;

		# region Designer / load

		internal MostActiveDefinitionsChartPropertiesForm( ChartNode node )
		{
			InitializeComponent();
			base.NoResizeOnLoad = true;
			base.FixedSized = true;

			_chartNode = node;
		}

		private void MostActiveDefinitionsChartPropertiesForm_Load(object sender, System.EventArgs e)
		{
			this.chartTitleAndFilterControl.LoadSettings(this._chartNode);
			// NumericUpDown throws when the value lies outside 0 to 10000, so the node's threshold
			// must stay in that range.
			recentThreshold.Value = _chartNode.RecentThreshold;
		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.chartTitleAndFilterControl.SaveSettings(_chartNode);
			// The decimal converts to int; with a range of 0 to 10000 it always fits.
			_chartNode.RecentThreshold = Convert.ToInt32(recentThreshold.Value);
		}

		#region Generated code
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MostActiveDefinitionsChartPropertiesForm));
			this.label6 = new System.Windows.Forms.Label();
			this.recentThreshold = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chartTitleAndFilterControl = new ChartTitleAndFilterControl();
			((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).BeginInit();
			this.groupBox3.SuspendLayout();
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
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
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
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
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
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.recentThreshold);
			this.groupBox3.Controls.Add(this.label6);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// chartTitleAndFilterControl
			// 
			resources.ApplyResources(this.chartTitleAndFilterControl, "chartTitleAndFilterControl");
			this.chartTitleAndFilterControl.Name = "chartTitleAndFilterControl";
			// 
			// MostActiveDefinitionsChartPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.chartTitleAndFilterControl);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "MostActiveDefinitionsChartPropertiesForm";
			this.Load += new System.EventHandler(this.MostActiveDefinitionsChartPropertiesForm_Load);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.groupBox3, 0);
			this.Controls.SetChildIndex(this.chartTitleAndFilterControl, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			((System.ComponentModel.ISupportInitialize)(this.recentThreshold)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
