/*
 * Properties dialog for the vulnerability scan rate chart. On Load it reads title and scope
 * settings from the chart node, and when OK is clicked it writes them back before the button's
 * DialogResult closes the dialog. It also shows a legend of green, yellow and red swatch labels
 * whose texts come from the form's resources, and it applies one VIBlend theme to the form and its
 * caption buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class VulscanRateChartPropertiesForm : SaveableForm
	{	
		internal ChartNode _chartNode; 
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private Label labelGreen;
		private Label labelGreenText;
		private Label labelYellowText;
		private Label labelYellow;
		private Label labelRedText;
		private Label labelRed;

		internal VulscanRateChartPropertiesForm(ChartNode chartNode)
		{
			InitializeComponent();
			
			this.NoResizeOnLoad = true; //prevents issue with dialog jumping around when size changed
			
			//when dailog resized, switch to fixed size so dialog doesn't jump around when "Load" performed.
			this.FixedSized = true; 

			// The Load and OK handlers both use this node.
			_chartNode = chartNode;
		}	

		private void InventoryScanChartPropertiesForm_Load(object sender, System.EventArgs e)
		{
			chartTitleControl1.LoadSettings(_chartNode);
			chartScopeControl1.LoadSettings(_chartNode);
		}

		/// <summary>
		/// Runs before the dialog closes, because the button's DialogResult takes effect only after
		/// its Click handlers finish.
		/// </summary>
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

        private CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
		private System.Windows.Forms.Label label1;
        private GatherHistoryThresholdsControl gatherHistoryThresholdsControl1;
        private Label labelGreenDesc;
        private Label labelYellowDesc;
        private Label labelRedDesc;
		/// <summary>
		/// The swatch colors are fixed RGB values set here, while positions, sizes and texts come
		/// from resource entries through ApplyResources. Each SetChildIndex call with 0 brings that
		/// control to the front, so the last one set, labelRedDesc, ends up frontmost.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VulscanRateChartPropertiesForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
			this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
			this.label1 = new System.Windows.Forms.Label();
			this.gatherHistoryThresholdsControl1 = new GatherHistoryThresholdsControl();
			this.labelGreen = new System.Windows.Forms.Label();
			this.labelGreenText = new System.Windows.Forms.Label();
			this.labelYellowText = new System.Windows.Forms.Label();
			this.labelYellow = new System.Windows.Forms.Label();
			this.labelRedText = new System.Windows.Forms.Label();
			this.labelRed = new System.Windows.Forms.Label();
			this.labelGreenDesc = new System.Windows.Forms.Label();
			this.labelYellowDesc = new System.Windows.Forms.Label();
			this.labelRedDesc = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013GRAY;
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013GRAY;
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013GRAY;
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
			// labelGreen
			// 
			this.labelGreen.BackColor = System.Drawing.Color.FromArgb(((int)(107)), ((int)(172)), ((int)(80)));
			this.labelGreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelGreen, "labelGreen");
			this.labelGreen.Name = "labelGreen";
			// 
			// labelGreenText
			// 
			resources.ApplyResources(this.labelGreenText, "labelGreenText");
			this.labelGreenText.Name = "labelGreenText";
			// 
			// labelYellowText
			// 
			resources.ApplyResources(this.labelYellowText, "labelYellowText");
			this.labelYellowText.Name = "labelYellowText";
			// 
			// labelYellow
			// 
			this.labelYellow.BackColor = System.Drawing.Color.FromArgb(((int)(253)), ((int)(207)), ((int)(33)));
			this.labelYellow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelYellow, "labelYellow");
			this.labelYellow.Name = "labelYellow";
			// 
			// labelRedText
			// 
			resources.ApplyResources(this.labelRedText, "labelRedText");
			this.labelRedText.Name = "labelRedText";
			// 
			// labelRed
			// 
			this.labelRed.BackColor = System.Drawing.Color.FromArgb(((int)(207)), ((int)(9)), ((int)(44)));
			this.labelRed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelRed, "labelRed");
			this.labelRed.Name = "labelRed";
			// 
			// labelGreenDesc
			// 
			resources.ApplyResources(this.labelGreenDesc, "labelGreenDesc");
			this.labelGreenDesc.Name = "labelGreenDesc";
			// 
			// labelYellowDesc
			// 
			resources.ApplyResources(this.labelYellowDesc, "labelYellowDesc");
			this.labelYellowDesc.Name = "labelYellowDesc";
			// 
			// labelRedDesc
			// 
			resources.ApplyResources(this.labelRedDesc, "labelRedDesc");
			this.labelRedDesc.Name = "labelRedDesc";
			// 
			// VulscanRateChartPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelRedDesc);
			this.Controls.Add(this.labelYellowDesc);
			this.Controls.Add(this.labelGreenDesc);
			this.Controls.Add(this.labelRedText);
			this.Controls.Add(this.labelRed);
			this.Controls.Add(this.labelYellowText);
			this.Controls.Add(this.labelYellow);
			this.Controls.Add(this.labelGreenText);
			this.Controls.Add(this.labelGreen);
			this.Controls.Add(this.gatherHistoryThresholdsControl1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chartScopeControl1);
			this.Controls.Add(this.chartTitleControl1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "VulscanRateChartPropertiesForm";
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013GRAY;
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
	}
}
