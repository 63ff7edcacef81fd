/*
 * Provides a fixed-size properties dialog for a chart, with a title-and-filter control, a
 * read-only description box, and OK and Cancel buttons. The control is loaded from the chart node
 * when the form loads and saved back only when OK is clicked.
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
	public class GenericChartPropertiesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
	{
		#region Members

		// ReSharper disable InconsistentNaming
		private ChartNode _chartNode;
		// ReSharper restore InconsistentNaming

		#endregion

		# region Designer / load

		// ReSharper disable InconsistentNaming
		internal GenericChartPropertiesForm( ChartNode node )
		// ReSharper restore InconsistentNaming
		{
			InitializeComponent();
			base.NoResizeOnLoad = true;
			base.FixedSized = true;

			// The node is held so the Load and OK handlers can read and write its settings.
			_chartNode = node;
		}

		private void MostDetectedDefinitionsChartPropertiesForm_Load(object sender, System.EventArgs e)
		{
			// Fills the control from the node on Load, so the dialog opens showing the chart's
			// current title and filter.
			this.chartTitleAndFilterControl.LoadSettings(_chartNode);
		}
		#endregion

		// ReSharper disable InconsistentNaming
		private void buttonOK_Click(object sender, System.EventArgs e)
		// ReSharper restore InconsistentNaming
		{
			// Settings reach the node only here; Cancel closes without touching them. Because
			// buttonOK has DialogResult OK, the caller's ShowDialog returns OK after this handler
			// runs.
			this.chartTitleAndFilterControl.SaveSettings(_chartNode);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericChartPropertiesForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.chartTitleAndFilterControl = new ChartTitleAndFilterControl();
			this.labelDescription = new System.Windows.Forms.TextBox();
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
			// chartTitleAndFilterControl
			// 
			resources.ApplyResources(this.chartTitleAndFilterControl, "chartTitleAndFilterControl");
			this.chartTitleAndFilterControl.Name = "chartTitleAndFilterControl";
			// 
			// labelDescription
			// 
			this.labelDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.ReadOnly = true;
			// 
			// GenericChartPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.chartTitleAndFilterControl);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "GenericChartPropertiesForm";
			this.Load += new System.EventHandler(this.MostDetectedDefinitionsChartPropertiesForm_Load);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.chartTitleAndFilterControl, 0);
			this.Controls.SetChildIndex(this.labelDescription, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
		#region controls

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private ChartTitleAndFilterControl chartTitleAndFilterControl;
		/// <summary>
		/// Internal so chart classes can set the description text before showing the dialog; it is
		/// a borderless read-only TextBox used as a label.
		/// </summary>
		internal System.Windows.Forms.TextBox labelDescription;

		#endregion
	}
}
