using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// Heading page of a rule's detection logic; its sub-pages (platforms, products, query filter, files, registry, custom script) hold the rules.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class DetectionLogicControl : PatchPropertyControl
	{
		private Label labelDescription;

		public DetectionLogicControl()
		{
			labelDescription = new Label();
			SuspendLayout();
			labelDescription.Dock = DockStyle.Top;
			labelDescription.Size = new Size(420, 80);
			labelDescription.Text = "A rule applies to a device when the device runs one of the affected platforms and products, passes the query filter, and the files, registry values and custom script below find the vulnerable state.";
			Controls.Add(labelDescription);
			Name = "DetectionLogicControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
		}
	}
}
