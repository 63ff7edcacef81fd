using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Check-box tree whose boxes have three states: a check on a node checks or clears its whole
	/// subtree, and a parent shows checked when all its children are, partly checked (state image
	/// 2) when some are, unchecked when none are.
	/// </summary>
	public class TriStateTreeView : TreeView
	{
		private bool _updating;

		public TriStateTreeView()
		{
			ImageList states = new ImageList();
			states.ImageSize = new Size(16, 16);
			states.Images.Add(Glyph(CheckBoxState.UncheckedNormal));
			states.Images.Add(Glyph(CheckBoxState.CheckedNormal));
			states.Images.Add(Glyph(CheckBoxState.MixedNormal));
			StateImageList = states;
		}

		private static Bitmap Glyph(CheckBoxState state)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				CheckBoxRenderer.DrawCheckBox(g, new Point(2, 2), state);
			}
			return bitmap;
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			if (_updating)
				return;
			_updating = true;
			try
			{
				SetSubtree(e.Node, e.Node.Checked);
				for (TreeNode parent = e.Node.Parent; parent != null; parent = parent.Parent)
					UpdateParent(parent);
			}
			finally
			{
				_updating = false;
			}
		}

		private void SetSubtree(TreeNode node, bool isChecked)
		{
			node.StateImageIndex = isChecked ? 1 : 0;
			foreach (TreeNode child in node.Nodes)
			{
				// Each child raises its own AfterCheck, so derived views see every change.
				if (child.Checked != isChecked)
					child.Checked = isChecked;
				SetSubtree(child, isChecked);
			}
		}

		private static void UpdateParent(TreeNode parent)
		{
			bool any = false, all = true;
			foreach (TreeNode child in parent.Nodes)
			{
				any |= child.Checked || child.StateImageIndex == 2;
				all &= child.Checked;
			}
			if (parent.Checked != all)
				parent.Checked = all;
			parent.StateImageIndex = all ? 1 : (any ? 2 : 0);
		}
	}
}
