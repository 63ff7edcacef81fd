using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;
using CyviVia.ManagementSuite.WinConsole.Tools;

using Task = System.Threading.Tasks.Task;

namespace CyviVia.ManagementSuite.PatchManagement.PatchFiltering
{
	/// <summary>
	/// What FilterForm edits a FilterDefinition through: the trees it offers (platforms,
	/// products by vendor, severities, the user's definition groups, the workflows) with the
	/// filter's choices checked, and the checked choices written back to the filter and saved.
	/// Tree nodes carry what they stand for in Tag: a platform's file prefix, a product's ID, a
	/// severity's number, a group's ID.
	/// </summary>
	public class FilterFormController
	{
		private readonly FilterDefinition _filter;
		private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

		public FilterFormController()
			: this(new FilterDefinition())
		{
		}

		public FilterFormController(FilterDefinition filter)
		{
			_filter = filter;
			FilterName = filter.FilterName;
			FilterDescription = filter.FilterDescription;
			DownloadPlatformsErrorMessage = "";
			ProductTreeErrorMessage = "";
			WorkFlowListItems = new List<TreeListNode>();
		}

		public string FilterName { get; set; }
		public string FilterDescription { get; set; }
		public bool IsPatchTuesday { get { return _filter.IsPatchTuesday; } set { _filter.IsPatchTuesday = value; } }
		public bool DelayedPatchTuesday { get { return _filter.DelayedPatchTuesday; } set { _filter.DelayedPatchTuesday = value; } }
		public int DelayPatchTuesday { get { return _filter.DelayPatchTuesday; } set { _filter.DelayPatchTuesday = value; } }

		/// <summary>Shown in the platforms tab when the platforms could not be read.</summary>
		public string DownloadPlatformsErrorMessage { get; set; }
		/// <summary>Shown in the products tab when the products could not be read.</summary>
		public string ProductTreeErrorMessage { get; set; }

		/// <summary>The workflows (rollout projects) a filter can hold definitions for.</summary>
		public List<TreeListNode> WorkFlowListItems { get; private set; }

		#region Platforms, products, severities

		public Task<TreeView> DownloadOsTreeData()
		{
			return Task.Run(() =>
			{
				TreeView tree = new TreeView();
				try
				{
					foreach (PatchBiz.Platform platform in PatchBiz.Platform.GetPlatforms())
						tree.Nodes.Add(new TreeNode(platform.Name) { Tag = platform.FilePrefix });
				}
				catch (Exception e)
				{
					DownloadPlatformsErrorMessage = e.Message;
				}
				return tree;
			}, _cancellation.Token);
		}

		public void PopulateOSTree(FiltrableTriStateTreeView tree)
		{
			foreach (TreeNode node in AllNodes(tree.Nodes))
				if (node.Tag is string && _filter.OperatingSystems.Contains((string)node.Tag))
					node.Checked = true;
		}

		/// <summary>
		/// The products under their vendors, below one "all" node, with the filter's products
		/// checked.
		/// </summary>
		public Task<TreeView> LoadProductsAndApplyFilter()
		{
			return Task.Run(() =>
			{
				TreeView tree = new TreeView();
				TreeNode all = new TreeNode(PatchResources2.FilterForm_AllNode);
				tree.Nodes.Add(all);
				try
				{
					foreach (IGrouping<string, PatchProduct> vendor in PatchProduct.GetPatchProducts(VulnerabilityType.ALL, null, null, false).Cast<PatchProduct>()
						.GroupBy(p => p.Vendor ?? "").OrderBy(g => g.Key))
					{
						TreeNode vendorNode = new TreeNode(vendor.Key);
						foreach (PatchProduct product in vendor.OrderBy(p => p.Name))
							vendorNode.Nodes.Add(new TreeNode(product.Name) { Tag = product.Prod_ID, Checked = _filter.Products.Contains(product.Prod_ID) });
						all.Nodes.Add(vendorNode);
					}
				}
				catch (Exception e)
				{
					ProductTreeErrorMessage = PatchResources2.FilterForm_UnableToLoadProducts + " " + e.Message;
				}
				return tree;
			}, _cancellation.Token);
		}

		public void LoadSeverities(TriStateTreeView tree)
		{
			tree.Nodes.Clear();
			foreach (Vulnerability.SeverityEnum severity in new[] { Vulnerability.SeverityEnum.ServicePack, Vulnerability.SeverityEnum.Critical, Vulnerability.SeverityEnum.High,
				Vulnerability.SeverityEnum.Medium, Vulnerability.SeverityEnum.Low, Vulnerability.SeverityEnum.NotApplicable, Vulnerability.SeverityEnum.Unknown })
				tree.Nodes.Add(new TreeNode(Vulnerability.SeverityAsString(severity)) { Tag = (int)severity });
		}

		public void PopulateSeverities(TriStateTreeView tree)
		{
			foreach (TreeNode node in tree.Nodes)
				if (node.Tag is int && _filter.Severities.Contains((int)node.Tag))
					node.Checked = true;
		}

		#endregion

		#region Groups and workflows

		/// <summary>
		/// The user's definition groups as a tree below their root.
		/// </summary>
		public void LoadGroups(TreeView tree)
		{
			tree.Nodes.Clear();
			tree.Nodes.Add(GroupNode(ECustomGroup.GetRoot(GroupMemberType.Vulnerability, GlobalBiz.UserID)));
			tree.ExpandAll();
		}

		private static TreeNode GroupNode(ECustomGroup group)
		{
			TreeNode node = new TreeNode(group.Name) { Tag = group.ID };
			foreach (ECustomGroup subgroup in group.FindSubGroups())
				node.Nodes.Add(GroupNode(subgroup));
			return node;
		}

		public void PopulateGroups(TreeView tree)
		{
			foreach (TreeNode node in AllNodes(tree.Nodes))
				if (node.Tag is int && _filter.GroupIdns.Contains((int)node.Tag))
					node.Checked = true;
		}

		/// <summary>
		/// Makes a group under the parent group and gives its tree node.
		/// </summary>
		public TreeNode AddGroup(string groupName, string parentName, int parentId)
		{
			ECustomGroup parent = ECustomGroup.Find(parentId);
			ECustomGroup group = parent.NewGroup(groupName);
			return new TreeNode(group.Name) { Tag = group.ID };
		}

		private static IWorkflowForm WorkflowTool
		{
			get { return FormMain.GetTool("CyviVia.ManagementSuite.WorkflowUI.WorkflowForm", false) as IWorkflowForm; }
		}

		/// <summary>
		/// The group of all workflows (from the workflow tool; an empty group when the console has
		/// none), whose members become WorkFlowListItems.
		/// </summary>
		public CustomGroup LoadWorkflows()
		{
			IWorkflowForm tool = WorkflowTool;
			CustomGroup allWorkflows = tool == null ? null : tool.GetAllWorkflowsGroup();
			if (allWorkflows == null)
			{
				ECustomGroup empty = ECustomGroup.New(GroupMemberType.Vulnerability);
				empty.Name = PatchResources2.FilterForm_AllNode;
				allWorkflows = new CustomGroup(empty);
				WorkFlowListItems = new List<TreeListNode>();
			}
			else
				WorkFlowListItems = allWorkflows.GetMembers(true);
			return allWorkflows;
		}

		public ImageList GetWorkflowsImageList()
		{
			IWorkflowForm tool = WorkflowTool;
			return tool == null ? null : tool.GetImageList();
		}

		public void PopulateWorkflows(WinConsoleListView listView)
		{
			foreach (WinConsoleListViewItem item in listView.VirtualItems)
				if (item.TreeNode != null && _filter.WorkflowIdns.Contains(item.TreeNode.ID))
					item.Checked = true;
		}

		#endregion

		#region Writing the choices back

		public void SaveNameAndDescriptionToFilter()
		{
			_filter.FilterName = (FilterName ?? "").Trim();
			_filter.FilterDescription = FilterDescription ?? "";
		}

		public void SaveOsToFilter(TreeNodeCollection nodes)
		{
			_filter.OperatingSystems = CheckedTags(nodes).OfType<string>().ToList();
		}

		public void SaveProductsToFilter(TreeNodeCollection nodes)
		{
			_filter.Products = CheckedTags(nodes).OfType<string>().ToList();
		}

		public void SaveSeverityToFilter(TreeNodeCollection nodes)
		{
			_filter.Severities = CheckedTags(nodes).OfType<int>().ToList();
		}

		public void SaveGroupsToFilter(TreeNodeCollection nodes)
		{
			_filter.GroupIdns = CheckedTags(nodes).OfType<int>().ToList();
		}

		public void SaveWorkflowsToFilter(List<WinConsoleListViewItem> items)
		{
			_filter.WorkflowIdns = items.Where(i => i.Checked && i.TreeNode != null).Select(i => i.TreeNode.ID).ToList();
		}

		/// <summary>
		/// Throws, with the message to show, when the filter has no name, takes a name another
		/// filter has, chooses no platform, product or severity, or no group or workflow.
		/// </summary>
		public void CheckFilterValidity()
		{
			if (string.IsNullOrEmpty(_filter.FilterName))
				throw new InvalidOperationException(PatchResources2.FilterForm_NoNameError);
			FilterDefinition sameName = FilterDefinition.Find(_filter.FilterName);
			if (sameName != null && !string.Equals(sameName.FilterName, _filter.SavedName, StringComparison.CurrentCultureIgnoreCase))
				throw new InvalidOperationException(PatchResources2.FilterForm_NameAlreadyExistsError);
			if (_filter.OperatingSystems.Count == 0 && _filter.Products.Count == 0 && _filter.Severities.Count == 0)
				throw new InvalidOperationException(PatchResources2.FilterForm_NoPlatformOrProductorSeverity);
			if (_filter.GroupIdns.Count == 0 && _filter.WorkflowIdns.Count == 0)
				throw new InvalidOperationException(PatchResources2.FilterForm_NoGroupOrProject);
		}

		public bool SaveFilterToDb()
		{
			return _filter.Save();
		}

		/// <summary>
		/// Stops the platform and product reads still running.
		/// </summary>
		public void CancelTasks()
		{
			_cancellation.Cancel();
		}

		#endregion

		private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in AllNodes(node.Nodes))
					yield return child;
			}
		}

		private static IEnumerable<object> CheckedTags(TreeNodeCollection nodes)
		{
			return AllNodes(nodes).Where(n => n.Checked && n.Tag != null).Select(n => n.Tag);
		}
	}
}
