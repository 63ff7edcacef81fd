// Stand-in for the suite's property-sheet control: the tree of pages, the header with the selected page's
// name and the area that shows the selected page.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;

namespace CyviVia.ManagementSuite.ldPropertySheet
{
    public class ldPropertySheetCtrl : UserControl
    {
        public TreeView treeView;
        private readonly Panel headerPanel;
        private readonly Label headerLabel;
        private readonly Panel pageHost;

        /// <summary>The pages by class name, as the page managers receive them.</summary>
        internal readonly Hashtable Panels = new Hashtable();

        /// <summary>The pages in tree order.</summary>
        internal readonly List<PanelObject> Pages = new List<PanelObject>();

        internal PanelObject CurrentPanel { get; private set; }

        public ldPropertySheetCtrl()
        {
            treeView = new TreeView { Name = "treeView", Dock = DockStyle.Left, Width = 190, HideSelection = false };
            headerLabel = new Label { Name = "headerLabel", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            headerPanel = new Panel { Name = "headerPanel", Dock = DockStyle.Top, Height = 28 };
            headerPanel.Controls.Add(headerLabel);
            pageHost = new Panel { Name = "pageHost", Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(pageHost);
            Controls.Add(headerPanel);
            Controls.Add(treeView);
            treeView.AfterSelect += (s, e) =>
            {
                PanelObject page = e.Node == null ? null : Panels[e.Node.Tag] as PanelObject;
                if (page != null)
                    loadPanelObject((string)e.Node.Tag, page);
            };
        }

        internal void HideHeader()
        {
            headerPanel.Visible = false;
        }

        /// <summary>Shows a page, taking it into the sheet's pages under its class name if it is new.</summary>
        public void loadPanelObject(string classPath, PanelObject panel)
        {
            if (!Panels.ContainsKey(classPath))
                Panels[classPath] = panel;
            if (CurrentPanel == panel)
                return;
            if (CurrentPanel != null)
                CurrentPanel.HidePanel();
            pageHost.Controls.Clear();
            // A page taller or wider than the sheet keeps its size and scrolls; a smaller one fills the sheet.
            pageHost.AutoScrollMinSize = panel.Size;
            panel.Dock = DockStyle.Fill;
            pageHost.Controls.Add(panel);
            headerLabel.Text = panel.TreeNodeName;
            CurrentPanel = panel;
            panel.ShowPanel();
        }

        /// <summary>Selects the tree node of a page, which shows it.</summary>
        internal void Select(PanelObject panel)
        {
            TreeNode node = FindNode(treeView.Nodes, panel);
            if (node != null)
                treeView.SelectedNode = node;
        }

        private TreeNode FindNode(TreeNodeCollection nodes, PanelObject panel)
        {
            foreach (TreeNode node in nodes)
            {
                if (Panels[node.Tag] == panel)
                    return node;
                TreeNode found = FindNode(node.Nodes, panel);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
