/*
 * Tree node that ties a property page to its entry: the main constructor docks the page to fill
 * the given panel and adds it there.
 */
#region Namespaces

using System.Windows.Forms;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls
{
    public class ProductPropertyTreeNode : TreeNode
    {
        public ProductPropertyControl Control;

        public ProductPropertyTreeNode(string name, ProductPropertyControl controlToShow, Panel controlPanel) : base(name)
        {
            Control = controlToShow;
            controlToShow.Dock = DockStyle.Fill;
            controlPanel.Controls.Add(Control);
        }

        /// <summary>
        /// Leaves Control null and adds nothing to any panel.
        /// </summary>
        public ProductPropertyTreeNode()
        {
        }
    }
}
