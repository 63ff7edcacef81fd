/*
 * Dialog that edits a chart node's title and scope. The constructor keeps the node, the Load
 * handler fills the title and scope controls from it, and the OK click writes them back before the
 * dialog closes with OK. Cancel closes without saving, because only the OK button is wired to a
 * save handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class OSTypeForRecentVulscanChartPropertiesForm : SaveableForm
	{	
		internal ChartNode _chartNode;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
		private CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
		private System.Windows.Forms.Label label1;
		private globalDomains_PanelObject.GatherHistoryThresholdsControl gatherHistoryThresholdsControl1;

		internal OSTypeForRecentVulscanChartPropertiesForm(ChartNode chartNode)
		{
			InitializeComponent();
			this.NoResizeOnLoad = true; //prevents issue with dialog jumping around when size changed
			
			//when dailog resized, switch to fixed size so dialog doesn't jump around when "Load" performed.
			this.FixedSized = true; 

			// The Load and OK handlers both read and write settings through this node.
			_chartNode = chartNode;
		}	

		private void InventoryScanChartPropertiesForm_Load(object sender, System.EventArgs e)
		{
			chartTitleControl1.LoadSettings(_chartNode);
			chartScopeControl1.LoadSettings(_chartNode);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			chartTitleControl1.SaveSettings(_chartNode);
			chartScopeControl1.SaveSettings(_chartNode);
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

		/// <summary>
		/// buttonOK has DialogResult OK, so its Click handler saves first and then the form closes
		/// with OK. AcceptButton and CancelButton map Enter and Escape to those buttons, and each
		/// SetChildIndex call with 0 moves that control to the front of those set before it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSTypeForRecentVulscanChartPropertiesForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
			this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
			this.label1 = new System.Windows.Forms.Label();
			this.gatherHistoryThresholdsControl1 = new globalDomains_PanelObject.GatherHistoryThresholdsControl();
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
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// gatherHistoryThresholdsControl1
			// 
			resources.ApplyResources(this.gatherHistoryThresholdsControl1, "gatherHistoryThresholdsControl1");
			this.gatherHistoryThresholdsControl1.Name = "gatherHistoryThresholdsControl1";
			// 
			// OSTypeForRecentVulscanChartPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.gatherHistoryThresholdsControl1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chartScopeControl1);
			this.Controls.Add(this.chartTitleControl1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "OSTypeForRecentVulscanChartPropertiesForm";
			this.Load += new System.EventHandler(this.InventoryScanChartPropertiesForm_Load);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.chartTitleControl1, 0);
			this.Controls.SetChildIndex(this.chartScopeControl1, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.gatherHistoryThresholdsControl1, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.ResumeLayout(false);

		}
	}
}
