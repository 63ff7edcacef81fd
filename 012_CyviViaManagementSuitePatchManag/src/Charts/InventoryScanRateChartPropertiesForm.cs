/*
 * Shows a dialog that edits only the title and scope of a ChartNode through the shared title and
 * scope controls. The Load handler fills both controls from the node, and the OK handler saves
 * them back, so Cancel closes without saving. The yellow and green swatches and their text labels
 * are fixed legend entries set up in InitializeComponent, and no handler reads or writes them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class InventoryScanRateChartPropertiesForm : WinConsole.SaveableForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
		private ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
		private System.Windows.Forms.Label label1;
		internal ChartNode _chartNode = null;
		private GatherHistoryThresholdsControl gatherHistoryThresholdsControl1;
		private Label labelYellowDesc;
		private Label labelGreenDesc;
		private Label labelYellowText;
		private Label labelYellow;
		private Label labelGreenText;
		private Label labelGreen;

		/// <summary>
		/// The node is stored after designer setup, and both handlers pass it to the title and
		/// scope controls.
		/// </summary>
		internal InventoryScanRateChartPropertiesForm(ChartNode chartNode)
		{
			InitializeComponent();
			NoResizeOnLoad = true;
			FixedSized = true;
			this._chartNode = chartNode;
		}

		private void InventoryScanChartPropertiesForm_Load(object sender, EventArgs e)
		{
			this.chartTitleControl1.LoadSettings(_chartNode);
			this.chartScopeControl1.LoadSettings(_chartNode);
		}

		/// <summary>
		/// Runs as the dialog closes with OK, because the button's DialogResult is OK and
		/// AcceptButton points to it, so pressing Enter also saves.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			this.chartTitleControl1.SaveSettings(_chartNode);
			this.chartScopeControl1.SaveSettings(_chartNode);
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


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InventoryScanRateChartPropertiesForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
			this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
			this.label1 = new System.Windows.Forms.Label();
			this.gatherHistoryThresholdsControl1 = new CyviVia.ManagementSuite.PatchManagement.GatherHistoryThresholdsControl();
			this.labelYellowDesc = new System.Windows.Forms.Label();
			this.labelGreenDesc = new System.Windows.Forms.Label();
			this.labelYellowText = new System.Windows.Forms.Label();
			this.labelYellow = new System.Windows.Forms.Label();
			this.labelGreenText = new System.Windows.Forms.Label();
			this.labelGreen = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLUE;
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLUE;
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLUE;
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
			// InventoryScanRateChartPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelYellowDesc);
			this.Controls.Add(this.labelGreenDesc);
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
			this.Name = "InventoryScanRateChartPropertiesForm";
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICEBLUE;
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
			this.Controls.SetChildIndex(this.labelGreenDesc, 0);
			this.Controls.SetChildIndex(this.labelYellowDesc, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
