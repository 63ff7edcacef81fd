/*
 * Defines a settings container node in the tree whose abilities come mostly from its children.
 * Import and rights are granted when any child grants them, and the export item is a container
 * that gathers each child's exportable item. Drag and drop are delegated to the children. The node
 * itself can be neither exported nor core-synced, keeps its children in insertion order, adds no
 * context menu items and sets four list columns. Loops that cast children to SettingsChildNode
 * throw if a child has any other type.
 */
#region Using directives

using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;

using CyviVia.ManagementSuite.PatchBiz;


#endregion

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// Base class for container nodes
    /// </summary>
    class PatchSettingsNode : TreeListNode
    {
        /// <summary>
        /// Passed into the export container so exported settings carry their owner.
        /// </summary>
        public int OwnerID;

        /// <summary>
        /// Chains to the parameterless constructor so the settings icon is set before the name and
        /// owner.
        /// </summary>
        public PatchSettingsNode(string name, int ownerID)
            : this()
        {
            Text = name;
            OwnerID = ownerID;
        }

        public PatchSettingsNode()
        {
            ImageIndex = (int)ImageIndexValues.PatchSettings;
            SelectedImageIndex = (int)ImageIndexValues.PatchSettings;
        }

        #region ...
        /// <summary>
        /// Children stay in the order they were added.
        /// </summary>
        public override bool SortChildren
        {
            get { return false; }
        }

        #endregion

        #region ...
        /// <summary>
        /// A container holding only this node's name, owner and a single type string, with no child
        /// items.
        /// </summary>
        public override Exportable ExportableItemNoChildrenNeeded
        {
            get { return new ExportableContainer(this.Text, this.OwnerID, new string[1] { "AgentBehavior" }); }
        }

        public override bool CanExport
        {
            get { return false; }
        }

        public override bool CanCoreSync
        {
            get { return false; }
        }

        public override bool CanImport
        {
            get
            {
                // True as soon as any child can import; a node with no children returns false.
                foreach (SettingsChildNode node in this.Nodes)
                {
                    if (node.CanImport)
                        return true;
                }
                return false;
            }
        }

        public override bool HasRight
        {
            get
            {
                // The node counts as having rights if any child has them; with no children it has
                // none.
                foreach (SettingsChildNode node in this.Nodes)
                {
                    if (node.HasRight)
                        return true;
                }
                return false;
            }
        }

        public override Exportable ExportableItem
        {
            get
            {
                // Starts from the childless container and fills Items from each child's exportable
                // item, leaving out children that return null.
                ExportableContainer root = ((ExportableContainer)this.ExportableItemNoChildrenNeeded);
                root.Items = new List<Exportable>();
                foreach (TreeListNode node in this.Nodes)
                {
                    Exportable item = node.ExportableItem;
                    if (item != null)
                        root.Items.Add(item);
                }
                return root;
            }
        }
        #endregion

        #region ...
        protected override DragDropEffects GetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
        {
            // The first child that accepts the drag decides the effect shown.
            foreach (SettingsChildNode node in Nodes)
            {
                DragDropEffects effect = node.DoGetDragDropEffects(e, nodes);
                if (effect != DragDropEffects.None)
                {
                    return effect;
                }
            }

            return DragDropEffects.None;
        }

        protected override void DragDrop(DragEventArgs e, TreeListNodeCollection nodes)
        {

            // Unlike GetDragDropEffects, every accepting child gets the drop, not only the first.
            // Example: with children X and Y both accepting, both perform the drop.
            foreach (SettingsChildNode node in Nodes)
            {
                DragDropEffects effect = node.DoGetDragDropEffects(e, nodes);
                if (effect != DragDropEffects.None)
                {
                    node.DoDragDrop(e, nodes);
                }
            }
        }

        #endregion

        #region ...
        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            // The Name, SourceCore and Revision headers come from PatchResources, while the sync
            // header comes from the WinConsole resources; widths are in pixels.
            listView.Columns.Add("Name", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.Name"), 240);
            listView.Columns.Add("SourceCore", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.SourceCore"), 150);
            listView.Columns.Add("Revision", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.Revision"), 45);
            listView.Columns.Add("SyncEnabledAsString", CyviVia.ManagementSuite.WinConsole.Resources.GetString("ColumnHeader.SyncEnabled"), 80);
        }
        #endregion

    }
}
