using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The definitions of several chosen devices at once: those detected on them, those scanned
	/// for and not found, and those not scanned for, of the console's current type. One form per
	/// choice; PatchForm closes them all when it closes.
	/// </summary>
	public class ComputerVulnerabilitiesForm : WinConsole.SaveableForm
	{
		private static readonly List<ComputerVulnerabilitiesForm> existingForms = new List<ComputerVulnerabilitiesForm>();

		private readonly List<int> _computerIdns = new List<int>();
		private WinConsole.TreeListControl treeListControl1;

		public ComputerVulnerabilitiesForm(ICollection nodes)
		{
			List<string> names = new List<string>();
			foreach (object node in nodes)
			{
				WinConsole.TreeListNode computer = node as WinConsole.TreeListNode;
				if (computer == null)
					continue;
				_computerIdns.Add(computer.ID);
				names.Add(computer.Text);
			}

			SuspendLayout();
			treeListControl1 = new WinConsole.TreeListControl { Dock = DockStyle.Fill, Name = "treeListControl1" };
			Controls.Add(treeListControl1);
			ClientSize = new Size(760, 480);
			Name = "ComputerVulnerabilitiesForm";
			Text = string.Join(", ", names.ToArray());
			ResumeLayout(false);

			existingForms.Add(this);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			treeListControl1.ViewImageList = PatchForm.LoadViewImageList();
			Data.VulnerabilityType type = GlobalBiz.CurrentVulType;
			ComputerVulnerabilitiesNode detected = new ComputerVulnerabilitiesNode(type, Vulnerability.ComputerVulnerabilityType.Nodes, Vulnerability.SeverityEnum.Error, _computerIdns);
			WinConsole.TreeListNode[] roots = new WinConsole.TreeListNode[]
			{
				detected,
				new ComputerVulnerabilitiesNode(type, Vulnerability.ComputerVulnerabilityType.ScannedNotDetected, Vulnerability.SeverityEnum.Error, _computerIdns),
				new ComputerVulnerabilitiesNode(type, Vulnerability.ComputerVulnerabilityType.NotScanned, Vulnerability.SeverityEnum.Error, _computerIdns),
			};
			treeListControl1.SetRootTreeNodes(roots);
			treeListControl1.TreeView.SelectedNode = detected;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			existingForms.Remove(this);
			base.OnFormClosed(e);
		}

		internal static void CloseExistingForms()
		{
			// Each Close removes the form from the list, so the loop runs over a copy.
			foreach (ComputerVulnerabilitiesForm form in existingForms.ToArray())
				form.Close();
			existingForms.Clear();
		}
	}
}
