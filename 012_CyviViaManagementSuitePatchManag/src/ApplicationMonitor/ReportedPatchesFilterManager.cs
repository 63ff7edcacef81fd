using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.ApplicationMonitor
{
	/// <summary>
	/// The "show" choice of the reported-patches view: all reported patches, only those reported
	/// bad, or only those reported good. It sits on the tool's tool strip; a change shows the
	/// selected node's list again.
	/// </summary>
	public class ReportedPatchesFilterManager
	{
		public enum ReportedPatchesType
		{
			All,
			Bad,
			Good,
		}

		private const string ComboName = "reportedPatchesFilter";

		public ReportedPatchesType DisplayedPatchesType { get; private set; } = ReportedPatchesType.All;

		/// <summary>
		/// Puts the choice on the control's tool strip (once) and takes the choice it shows.
		/// </summary>
		public void SetUpToolBar(TreeListControl treeListControl)
		{
			ToolStrip toolStrip = treeListControl.ToolStrip;
			if (toolStrip == null)
				return;
			ToolStripComboBox combo = toolStrip.Items[ComboName] as ToolStripComboBox;
			if (combo == null)
			{
				combo = new ToolStripComboBox(ComboName);
				combo.DropDownStyle = ComboBoxStyle.DropDownList;
				foreach (ReportedPatchesType type in Enum.GetValues(typeof(ReportedPatchesType)))
					combo.Items.Add(type);
				combo.SelectedIndex = 0;
				combo.SelectedIndexChanged += (s, e) =>
				{
					TreeListNode node = treeListControl.TreeView.SelectedNode as TreeListNode;
					if (node != null)
						node.Refresh();
				};
				toolStrip.Items.Add(combo);
			}
			DisplayedPatchesType = (ReportedPatchesType)combo.SelectedItem;
		}
	}
}
