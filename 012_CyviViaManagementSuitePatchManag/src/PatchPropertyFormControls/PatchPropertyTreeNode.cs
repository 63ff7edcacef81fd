using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// A node of the patch property form's page tree; selecting it shows its page, which the
	/// node puts into the form's shared page panel.
	/// </summary>
	public class PatchPropertyTreeNode : TreeNode
	{
		public PatchPropertyControl Control;

		public PatchPropertyTreeNode(string name, PatchPropertyControl controlToShow, Panel controlPanel) : base(name)
		{
			Control = controlToShow;
			controlToShow.Dock = DockStyle.Fill;
			controlPanel.Controls.Add(Control);
		}

		public PatchPropertyTreeNode()
		{
		}
	}
}
