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
	/// Heading page of a patch's installation and removal; its sub-pages hold the processes, additional files and the install and uninstall commands.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class PatchInstallationAndRemovalControl : PatchPropertyControl
	{
		private Label labelDescription;

		public PatchInstallationAndRemovalControl()
		{
			labelDescription = new Label();
			SuspendLayout();
			labelDescription.Dock = DockStyle.Top;
			labelDescription.Size = new Size(420, 80);
			labelDescription.Text = "How the patch is installed and removed: the processes to close, the additional files to download, and the install and uninstall commands.";
			Controls.Add(labelDescription);
			Name = "PatchInstallationAndRemovalControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
		}
	}
}
