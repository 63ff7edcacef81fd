using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The packages a package's dependencies page can choose from: every software-distribution
	/// definition but the package being edited.
	/// </summary>
	public class AvailablePackagesUI : UserControl
	{
		private TreeView treeViewPackages;

		public AvailablePackagesUI()
		{
			treeViewPackages = new TreeView();
			SuspendLayout();
			treeViewPackages.Dock = DockStyle.Fill;
			treeViewPackages.HideSelection = false;
			treeViewPackages.ImageList = PatchForm.LoadViewImageList();
			Controls.Add(treeViewPackages);
			Name = "AvailablePackagesUI";
			Size = new Size(250, 300);
			ResumeLayout(false);
		}

		/// <summary>The ID of the package being edited, left out of the list.</summary>
		public int PackageId { get; set; }

		/// <summary>
		/// Sets the list up as the dependency page shows it: sorted, one level.
		/// </summary>
		public void setDependentView()
		{
			treeViewPackages.Sorted = true;
			treeViewPackages.ShowRootLines = false;
		}

		public void LoadPackages()
		{
			treeViewPackages.BeginUpdate();
			treeViewPackages.Nodes.Clear();
			foreach (Vulnerability package in Vulnerability.GetVulnerabilities(Vulnerability.Statuses.All, VulnerabilityType.SoftwareDistribution, ""))
			{
				if (package.ID == PackageId)
					continue;
				package.Text = package.Title;
				treeViewPackages.Nodes.Add(package);
			}
			treeViewPackages.EndUpdate();
		}

		public TreeListNode GetSelectedTreeNode()
		{
			return treeViewPackages.SelectedNode as TreeListNode;
		}

		/// <summary>
		/// Whether the package already stands anywhere under the dependency tree's root.
		/// </summary>
		public bool IsPackageInDependencyList(Vulnerability package, TreeNode root)
		{
			foreach (TreeNode node in root.Nodes)
			{
				Vulnerability dependency = node as Vulnerability;
				if (dependency != null && string.Compare(dependency.Vul_ID, package.Vul_ID, StringComparison.OrdinalIgnoreCase) == 0)
					return true;
				if (IsPackageInDependencyList(package, node))
					return true;
			}
			return false;
		}
	}
}
