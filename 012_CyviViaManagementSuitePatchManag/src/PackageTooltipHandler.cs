/*
 * Shows a TreeView node's full text as a tooltip when that text is cut off by the tree's width.
 * The owner passes mouse coordinates to HandleToolTip on each move. It clears the tip when there
 * is no node under the point or the node's text is empty or fits. Otherwise it sets the tip only
 * when the text differs from the current tip. Text width is measured with a Graphics created from
 * InternalControl, using that control's font.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class PackageTooltipHandler
	{
		private Control _control;
		private Graphics _graphics;
		private TreeView _tree;
		private ToolTip _toolTip;
		public Control InternalControl
		{
			get
			{
				return this._control;
			}
			set
			{
				this._control = value;
			}
		}
		public Graphics InternalGraphics
		{
			get
			{
				if (this._graphics == null)
				{
					// Created once on the first measurement and then reused; InternalControl must
					// already be set.
					this._graphics = this.InternalControl.CreateGraphics();
				}
				return this._graphics;
			}
		}
		public TreeView Tree
		{
			get
			{
				return this._tree;
			}
			set
			{
				this._tree = value;
			}
		}
		public ToolTip Tip
		{
			get
			{
				if (this._toolTip == null)
				{
					this._toolTip = new ToolTip(new Container());
				}
				return this._toolTip;
			}
			set
			{
				this._toolTip = value;
			}
		}
		/// <summary>
		/// Leaves Tree and InternalControl null, so both must be set through their properties
		/// before HandleToolTip is called.
		/// </summary>
		public static PackageTooltipHandler GetInstance()
		{
			return new PackageTooltipHandler();
		}
		public static PackageTooltipHandler GetInstance(TreeView tree, Control control)
		{
			return new PackageTooltipHandler(tree, control);
		}
		public void HandleToolTip(int x, int y)
		{
			TreeNode nodeAt = this.Tree.GetNodeAt(x, y);
			if (nodeAt == null)
			{
				this.ClearToolTip();
				return;
			}
			if (!this.ShouldShowToolTip(nodeAt))
			{
				this.ClearToolTip();
				return;
			}
			if (nodeAt.Text != this.Tip.GetToolTip(this.Tree))
			{
				this.Tip.SetToolTip(this.Tree, nodeAt.Text);
			}
		}
		private PackageTooltipHandler()
		{
		}
		private PackageTooltipHandler(TreeView tree, Control control)
		{
			this.Tree = tree;
			this.InternalControl = control;
		}
		private bool ShouldShowToolTip(TreeNode node)
		{
			if (node == null)
			{
				return false;
			}
			if (node.Text == string.Empty)
			{
				return false;
			}
			if (this.IsAllTextVisible(node))
			{
				return false;
			}
			return true;
		}
		private void ClearToolTip()
		{
			if (this.Tip != null && this.Tree != null)
			{
				this.Tip.SetToolTip(this.Tree, string.Empty);
			}
		}
		private bool IsAllTextVisible(TreeNode node)
		{
			SizeF sizeF = this.InternalGraphics.MeasureString(node.Text, this.InternalControl.Font);
			int textOffset = this.GetTextOffset(node);
			// Text counts as cut off when its offset plus its measured width reaches the tree's
			// width.
			if ((float)textOffset + sizeF.Width >= (float)this.Tree.Width)
			{
				return false;
			}
			return true;
		}
		private int GetTextOffset(TreeNode node)
		{
			// Estimated x position of the text: 18 per indent level plus 36 plus 10. For example,
			// level 1 gives 18 + 36 + 10 = 64, and level 2 gives 82.
			return node.Level * 18 + 36 + 10;
		}
	}
}
