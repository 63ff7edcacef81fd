/*
 * Heading page for a patch's detection rules in the property form. It shows only a fixed
 * description docked at the top and keeps PatchPropertyControl's defaults, so it stores the loaded
 * definition but edits nothing and reports no pending changes.
 */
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
	/// Heading page of a patch's detection rules; its sub-pages (files, registry) tell that the patch is installed.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class PatchDetectionControl : PatchPropertyControl
	{
		private Label labelDescription;

		public PatchDetectionControl()
		{
			labelDescription = new Label();
			// Layout is held back while the label is set up, and ResumeLayout(false) then resumes
			// it without forcing an immediate layout pass.
			SuspendLayout();
			labelDescription.Dock = DockStyle.Top;
			labelDescription.Size = new Size(420, 80);
			labelDescription.Text = "The files and registry values below tell that the patch is installed, so that it can be removed.";
			Controls.Add(labelDescription);
			Name = "PatchDetectionControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
		}
	}
}
