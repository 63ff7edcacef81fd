/*
 * Edits the ordered list of packages that must be installed before the current package, kept as
 * vul IDs in the PreInstall list of the first rule of the vulnerability XML held by the
 * PackagePanelManager. OnLoad reads those IDs and builds a tree: the root's direct children are
 * the editable dependencies, and each child is expanded recursively with its own prerequisites.
 * The user adds packages picked in the embedded AvailablePackagesUI, and removes or reorders the
 * direct children. OnOk writes the root's children back to PreInstall in the order they are shown.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz.XML;
using Vulnerability = CyviVia.ManagementSuite.PatchBiz.Vulnerability;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
	[DesignerCategory("UserControl")]
	public class Dependencies : PanelObject
	{
		private Button addButton;
		private TreeView dependencyTreeView;
		private Button removeButton;
		private Label helpLabel;
		private int _packageId;
		private TreeNode _rootnode;
		private Button depUpButton;
		private Button depDownButton;
		private PackageTooltipHandler _availablePackagesToolTips;
		private PackageTooltipHandler _dependentPackagesToolTips;
		private Panel panel1;
		private AvailablePackagesUI AvailablePackagesUI1;
		/// <summary>
		/// Guards ShowPanel so the available-packages list is configured and loaded on the first
		/// display only, not on every display.
		/// </summary>
		private bool alreadyShowed;
		public Dependencies()
		{
			this.InitializeComponent();
			this.dependencyTreeView.ImageList = PatchForm.LoadViewImageList();
		}
		public PackageTooltipHandler AvailablePackagesToolTipHandler
		{
			get
			{
				return this._availablePackagesToolTips;
			}
		}
		/// <summary>
		/// Created on the first mouse move over the tree and bound to the tree and to this control,
		/// whose font is used to measure node text.
		/// </summary>
		public PackageTooltipHandler DependentPackagesToolTipHandler
		{
			get
			{
				if (this._dependentPackagesToolTips == null)
				{
					this._dependentPackagesToolTips = PackageTooltipHandler.GetInstance(this.dependencyTreeView, this);
				}
				return this._dependentPackagesToolTips;
			}
		}
		public int PackageId
		{
			get
			{
				return this._packageId;
			}
			set
			{
				this._packageId = value;
			}
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dependencies));
			this.helpLabel = new System.Windows.Forms.Label();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.dependencyTreeView = new System.Windows.Forms.TreeView();
			this.depUpButton = new System.Windows.Forms.Button();
			this.depDownButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.AvailablePackagesUI1 = new CyviVia.ManagementSuite.PatchManagement.AvailablePackagesUI();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// helpLabel
			// 
			this.helpLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.helpLabel, "helpLabel");
			this.helpLabel.Name = "helpLabel";
			// 
			// addButton
			// 
			resources.ApplyResources(this.addButton, "addButton");
			this.addButton.Name = "addButton";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// removeButton
			// 
			resources.ApplyResources(this.removeButton, "removeButton");
			this.removeButton.Name = "removeButton";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// dependencyTreeView
			// 
			resources.ApplyResources(this.dependencyTreeView, "dependencyTreeView");
			this.dependencyTreeView.ItemHeight = 18;
			this.dependencyTreeView.Name = "dependencyTreeView";
			this.dependencyTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.dependencyTreeView_AfterSelect);
			this.dependencyTreeView.DoubleClick += new System.EventHandler(this.dependencyTreeView_DoubleClick);
			this.dependencyTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dependencyTreeView_MouseMove);
			// 
			// depUpButton
			// 
			resources.ApplyResources(this.depUpButton, "depUpButton");
			this.depUpButton.Name = "depUpButton";
			this.depUpButton.UseVisualStyleBackColor = true;
			this.depUpButton.Click += new System.EventHandler(this.depUpButton_Click);
			// 
			// depDownButton
			// 
			resources.ApplyResources(this.depDownButton, "depDownButton");
			this.depDownButton.Name = "depDownButton";
			this.depDownButton.UseVisualStyleBackColor = true;
			this.depDownButton.Click += new System.EventHandler(this.depDownButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.AvailablePackagesUI1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// AvailablePackagesUI1
			// 
			resources.ApplyResources(this.AvailablePackagesUI1, "AvailablePackagesUI1");
			this.AvailablePackagesUI1.Name = "AvailablePackagesUI1";
			this.AvailablePackagesUI1.PackageId = 0;
			// 
			// Dependencies
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.depDownButton);
			this.Controls.Add(this.depUpButton);
			this.Controls.Add(this.dependencyTreeView);
			this.Controls.Add(this.helpLabel);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.removeButton);
			this.Name = "Dependencies";
			resources.ApplyResources(this, "$this");
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Replaces PreInstall with a new list of the vul IDs of the root's direct children, in
		/// tree order, so the order set with up/down is the order that gets saved. Nested nodes are
		/// only for display and are not written back.
		/// </summary>
		public override bool OnOk()
		{
			bool result = false;
			VulnerabilityXML vulnerabilityXML = ((PackagePanelManager)base.PanelManager).v;
			vulnerabilityXML.FirstRule.PreInstall = new System.Collections.Generic.List<string>();
			foreach (Vulnerability vulnerability in this._rootnode.Nodes)
			{
				vulnerabilityXML.FirstRule.PreInstall.Add(vulnerability.Vul_ID);
			}
			result = true;
			return result;
		}
		public override bool OnLoad()
		{
			bool result = false;
			this.LocalizeComponent();
			// PackageId is taken from the XML here, because ShowPanel later passes it to
			// AvailablePackagesUI.
			this.PackageId = ((PackagePanelManager)base.PanelManager).v.ID;
			this.LoadDependentPackages();
			this.dependencyTreeView.HideSelection = false;
			// Clears any up/down enabling done by LoadDependentPackages, so no button works until
			// AfterSelect picks a direct child.
			this.depUpButton.Enabled = false;
			this.depDownButton.Enabled = false;
			this.removeButton.Enabled = false;
			result = true;
			return result;
		}
		public override CyviVia.ManagementSuite.WinConsole.Help.HelpIDs HelpID
		{
			get
			{
				return HelpIDs.PackageDependencies;
			}
		}
		public override string TreeNodeName
		{
			get
			{
				return L10n.GetString("PackagePages.Dependencies");
			}
		}
		public override void ShowPanel()
		{
			if (!this.alreadyShowed)
			{
				this.alreadyShowed = true;
				this.AvailablePackagesUI1.PackageId = this.PackageId;
				this.AvailablePackagesUI1.setDependentView();
				this.AvailablePackagesUI1.LoadPackages();
			}
			base.ShowPanel();
		}
		protected void LocalizeComponent()
		{
		}
		protected void LoadDependentPackages()
		{
			this.dependencyTreeView.Nodes.Clear();
			// The root is rebuilt on every load with Tag 0, and image 140 is used for both its
			// normal and selected states.
			this._rootnode = new TreeNode(L10n.GetString("Label.DependentPackages"), 0, 0);
			this._rootnode.Tag = 0;
			this._rootnode.SelectedImageIndex = (this._rootnode.ImageIndex = 140);
			this.dependencyTreeView.Nodes.Add(this._rootnode);
			this.LoadDependentPackages(((PackagePanelManager)base.PanelManager).v, this._rootnode);
			this._rootnode.Expand();
			// Reordering needs at least two direct children, so up/down are enabled only from a
			// count of two.
			if (this._rootnode.Nodes.Count >= 2)
			{
				this.depUpButton.Enabled = true;
				this.depDownButton.Enabled = true;
				return;
			}
			this.depUpButton.Enabled = false;
			this.depDownButton.Enabled = false;
		}
		/// <summary>
		/// Loads all IDs in one parameterized query, with one "?" per ID. For example, three IDs
		/// give "e.Vul_ID in (?,?,?)". Results are matched back in PreInstall order, so the tree
		/// follows the stored order rather than the query order. IDs with no record are logged and
		/// skipped, and each found package recurses on its own PreInstall list.
		/// </summary>
		protected void LoadDependentPackages(VulnerabilityXML v, TreeNode parentNode)
		{
			// A null or empty list ends the recursion for a leaf package.
			if (v.FirstRule.PreInstall == null || v.FirstRule.PreInstall.Count <= 0)
			{
				return;
			}
			string text = "";
			for (int i = 0; i < v.FirstRule.PreInstall.Count; i++)
			{
				text += "?,";
			}
			text = text.TrimEnd(new char[]
			{
				','
			});
			string filter = string.Format("e.Vul_ID in ({0})", text);
			ArrayList arrayList = new ArrayList(v.FirstRule.PreInstall);
			System.Collections.Generic.List<Exportable> list = Exportable.LoadFromDBByFilter(typeof(EVulnerability), DBLoadSaveLevel.Lean, filter, arrayList.ToArray());
			foreach (string b in arrayList)
			{
				EVulnerability eVulnerability = null;
				foreach (EVulnerability eVulnerability2 in list)
				{
					// The comparison ignores case, and the first matching record wins.
					if (string.Compare(eVulnerability2.v.Vul_ID, b, true) == 0)
					{
						eVulnerability = eVulnerability2;
						break;
					}
				}
				if (eVulnerability == null)
				{
					RollingLog.Log("Unable to find dependent package with vul_id '{0}'.  Skipping.", new object[]
					{
						b
					});
				}
				else
				{
					Vulnerability vulnerability = new Vulnerability(eVulnerability.v._v);
					vulnerability.Text = vulnerability.Title;
					parentNode.Nodes.Add(vulnerability);
					// The recursion reads the prerequisites from the new node's own data.
					this.LoadDependentPackages(new VulnerabilityXML(vulnerability._data), vulnerability);
				}
			}
		}
		/// <summary>
		/// Only Vulnerability selections are accepted. A package already under the root is rejected
		/// with a message. Otherwise a new node is built over the selected node's data, appended
		/// last and expanded with its prerequisites.
		/// </summary>
		private void addButton_Click(object sender, EventArgs e)
		{
			PackageRelationships packageRelationships = new PackageRelationships(null);
			TreeListNode selectedTreeNode = this.AvailablePackagesUI1.GetSelectedTreeNode();
			Vulnerability vulnerability;
			if (!(selectedTreeNode is Vulnerability))
			{
				return;
			}
			if (!this.AvailablePackagesUI1.IsPackageInDependencyList((Vulnerability)selectedTreeNode, this._rootnode))
			{
				vulnerability = new Vulnerability(((Vulnerability)selectedTreeNode)._data);
				vulnerability.Text = vulnerability.Title;
				this._rootnode.Nodes.Add(vulnerability);
				this.LoadDependentPackages(new VulnerabilityXML(vulnerability._data), vulnerability);
			}
			else
			{
				StyledMessageBox.Show(L10n.GetString("CommonPackageUI.DuplicatePackage"), null, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
			// This handler only ever enables up/down; it never disables them.
			if (this._rootnode.Nodes.Count >= 2)
			{
				this.depUpButton.Enabled = true;
				this.depDownButton.Enabled = true;
			}
			this._rootnode.Expand();
		}
		/// <summary>
		/// Only direct children of the root can be removed; selecting the root or a nested node
		/// does nothing. Up/down are disabled once fewer than two children remain.
		/// </summary>
		private void removeButton_Click(object sender, EventArgs e)
		{
			if (this.dependencyTreeView.SelectedNode == null)
			{
				return;
			}
			TreeNode selectedNode = this.dependencyTreeView.SelectedNode;
			if (this._rootnode == selectedNode.Parent)
			{
				this._rootnode.Nodes.Remove(selectedNode);
			}
			if (this._rootnode.Nodes.Count < 2)
			{
				this.depUpButton.Enabled = false;
				this.depDownButton.Enabled = false;
			}
		}
		/// <summary>
		/// A delta of +1 moves the node down and -1 moves it up. Nodes that are not direct
		/// children, and moves past either end, are ignored. For example, a node at index 0 of 3
		/// with delta +1 is removed and reinserted at index 1. It is then reselected so repeated
		/// clicks keep moving it.
		/// </summary>
		private void ProcessUpDownClick(TreeNode node, int delta)
		{
			if (node == null || node.Parent != this._rootnode)
			{
				return;
			}
			int index = this._rootnode.Nodes.IndexOf(node);
			if (index < 0 || (delta > 0 && index == this._rootnode.Nodes.Count - 1) || (delta < 0 && index == 0))
			{
				return;
			}
			this._rootnode.Nodes.RemoveAt(index);
			this._rootnode.Nodes.Insert(index + delta, node);
			this.dependencyTreeView.SelectedNode = node;
			this.dependencyTreeView.Refresh();
		}
		private void depDownButton_Click(object sender, EventArgs e)
		{
			TreeNode selectedNode = this.dependencyTreeView.SelectedNode;
			this.ProcessUpDownClick(selectedNode, 1);
		}
		private void depUpButton_Click(object sender, EventArgs e)
		{
			TreeNode selectedNode = this.dependencyTreeView.SelectedNode;
			this.ProcessUpDownClick(selectedNode, -1);
			this.depUpButton.Focus();
		}
		private void availablePackagesView_DoubleClick(object sender, EventArgs e)
		{
			this.addButton_Click(sender, e);
		}
		private void EnableButtons(bool bEnable)
		{
			this.depUpButton.Enabled = bEnable;
			this.depDownButton.Enabled = bEnable;
			this.removeButton.Enabled = bEnable;
		}
		private void dependencyTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode selectedNode = this.dependencyTreeView.SelectedNode;
			// All three buttons are enabled only when the selected node is a direct child of the
			// root.
			this.EnableButtons(selectedNode.Parent == this._rootnode);
		}
		private void dependencyTreeView_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking a node removes it, following the same rules as the remove button.
			this.removeButton_Click(null, null);
		}
		private void availablePackagesView_MouseMove(object sender, MouseEventArgs e)
		{
			this.AvailablePackagesToolTipHandler.HandleToolTip(e.X, e.Y);
		}
		private void dependencyTreeView_MouseMove(object sender, MouseEventArgs e)
		{
			this.DependentPackagesToolTipHandler.HandleToolTip(e.X, e.Y);
		}
	}
}
