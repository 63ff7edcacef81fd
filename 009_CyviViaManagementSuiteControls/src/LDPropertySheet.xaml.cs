/*
 * Shows a tree of panels beside a presenter area, where only the panel of the selected tree node
 * is visible. LoadPanels walks a nested panel list, registers each panel once in a map keyed by ID
 * (hidden and added to the presenter), and builds tree nodes whose Tag holds that ID. The
 * selection handlers look panels up by Tag, show the new one, hide the previous one, and update
 * telemetry and the help topic. onOk, onCancel and onClosed hand the whole map to a PanelManager
 * when one is set; otherwise onOk and onClosed call each panel directly. Calling LoadPanels again
 * without UnloadPanels adds tree nodes again while reusing the panels already in the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using SAM.Telemetry;

namespace CyviVia.ManagementSuite.Controls
{
    public partial class LDPropertySheet : LDUserControl
    {
        /// <summary>
        /// ID of the panel currently shown; empty means none is shown yet, so the selection
        /// handlers skip hiding a previous panel.
        /// </summary>
        private string _previousSelectedNode;
        /// <summary>
        /// Map from panel ID to panel; a panel is in _panelPresenter's children while it is in this
        /// map, because loadPanelObject and UnloadPanels change both together.
        /// </summary>
        Dictionary<string, PanelObject> _dictionary = new Dictionary<string, PanelObject>();
        protected string _restrictions;
        /// <summary>
        /// Optional; when set, it decides the outcome of OK, Cancel and Closed for all panels
        /// instead of the panels themselves.
        /// </summary>
        private PanelManager _panelManager = null;

        public LDPropertySheet()
        {
            InitializeComponent();
            _previousSelectedNode = String.Empty;
        }

        public PanelManager panelManager
        {
            get
            {
                return _panelManager;
            }
            set
            {
                _panelManager = value;
            }
        }

        /// <summary>
        /// When set, its HelpTopicText follows the panel picked in the tree.
        /// </summary>
        public Help LdHelp
        {
            get;
            set;
        }

        public void UnloadPanels()
        {
            // The tree and the map are cleared, and panels added to _panelPresenter are removed
            // from its children.
            _treeview.Items.Clear();
            // Reset so the next selection does not look up a previous ID that is no longer in the
            // map, which would throw KeyNotFoundException.
            _previousSelectedNode = String.Empty;
            if (_dictionary != null)
            {
                foreach (PanelObject panelObj in _dictionary.Values)
                    _panelPresenter.Children.Remove(panelObj);
                _dictionary.Clear();
            }
        }

        /// <summary>
        /// Recursive; a null parent places nodes at the tree's top level. A panel with UsePanel
        /// false is skipped together with its whole subtree, since recursion only happens after its
        /// node is added: for A(child B) with A.UsePanel false, neither A nor B appears.
        /// </summary>
        public void LoadPanels(RadTreeViewItem parent, List<PanelObject> panelList)
        {
            if (panelList == null || panelList.Count == 0)
                return;

            foreach (PanelObject panelObject in panelList)
            {               
                // For an ID already in the map this returns the registered instance, so the new
                // node links to that instance rather than the one in the list.
                PanelObject pnlObject = loadPanelObject(panelObject);

                if(pnlObject == null || pnlObject.UsePanel == false)
                      continue;
                      
                RadTreeViewItem _treeNode = new RadTreeViewItem();
                _treeNode.Header = pnlObject.TreeViewItemName;
                if (_treeNode == null)
                    continue;

                // The incoming ID is the key the returned panel is stored under, so the selection
                // handlers can find it from this Tag.
                _treeNode.Tag = panelObject.ID;
                addTreeNode(parent, _treeNode, pnlObject.TreeViewItemName);
                pnlObject.TreeViewItem = _treeNode;
                if (panelObject.ChildPanels != null && panelObject.ChildPanels.Count > 0)
                {
                    LoadPanels(_treeNode, panelObject.ChildPanels);
                }
            }
        }

        /// <summary>
        /// Panels are hidden before being added, so none shows until selected. A duplicate ID
        /// returns the existing panel and the passed one is neither added nor shown; a null ID
        /// makes ContainsKey throw.
        /// </summary>
        public PanelObject loadPanelObject(PanelObject pnlObject)
        {
            if (pnlObject == null)
                return null;
                
            if(_dictionary.ContainsKey(pnlObject.ID))
                return _dictionary[pnlObject.ID];
            
            pnlObject.HidePanel();
            _panelPresenter.Children.Add(pnlObject);
            _dictionary.Add(pnlObject.ID, pnlObject);
            return pnlObject;
        }        

        /// <summary>
        /// Appends at the top level when parent is null, otherwise as the last child of parent.
        /// </summary>
        public void addTreeNode(RadTreeViewItem parent, RadTreeViewItem node, string name)
        {
            if (parent == null)
                _treeview.Items.Add(node);
            else
                parent.Items.Add(node);
        }

        /// <summary>
        /// Shows the selected node's panel, then hides the previously recorded one; a node Tag
        /// missing from the map makes the indexer throw KeyNotFoundException.
        /// </summary>
        private void _treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_treeview.SelectedItem != null)
            {
                TreeViewItem selectedNode = (TreeViewItem) _treeview.SelectedItem;
                PanelObject node = _dictionary[(string)selectedNode.Tag];
                if (node != null)
                {
                    node.ShowPanel();
                    if (_previousSelectedNode != String.Empty)
                    {
                        node = _dictionary[_previousSelectedNode];
                        if (node != null)
                            node.HidePanel();
                    }
                    _previousSelectedNode = (string)selectedNode.Tag;
                }
            }
        }

        /// <summary>
        /// Sends GridSelected telemetry with the node ID under "Name", shows the panel and copies
        /// its help topic to LdHelp. The previous panel is hidden only when its ID differs, so
        /// selecting the same node again keeps its panel visible.
        /// </summary>
        private void _treeview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_treeview.SelectedItem != null)
            {
                RadTreeViewItem selectedNode = (RadTreeViewItem) _treeview.SelectedItem;
                PanelObject node = _dictionary[(string)selectedNode.Tag];
                if (node != null)
                {
                    Dictionary<string, string> eventMap = new Dictionary<string, string>()
                    {
                        { "Name", (string)selectedNode.Tag},
                    };
                    Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.GridSelected, eventMap, false);
                    node.ShowPanel();
                    if (LdHelp != null)
                    {
                        LdHelp.HelpTopicText = node.GetHelpTopicText();
                    }
                    if (_previousSelectedNode != String.Empty && _previousSelectedNode != (string)selectedNode.Tag)
                    {
                        node = _dictionary[_previousSelectedNode];
                        if (node != null)
                            node.HidePanel();
                    }
                    _previousSelectedNode = (string)selectedNode.Tag;
                }
            }
        }

        /// <summary>
        /// Checks only top-level nodes for an existing selection before picking the first one.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // highlight the first tree node in the tree list
            if (_treeview.Items.Count <= 0 || _treeview.Items.Cast<RadTreeViewItem>().Any(item => item.IsSelected))
                return;

            ((RadTreeViewItem)_treeview.Items[0]).IsSelected = true;
        }

        /// <summary>
        /// Matches on display name; the first match in the map's enumeration order is selected, and
        /// any exception is swallowed.
        /// </summary>
        public void SelectPanelByName(string panelName)
        {
            try
            {
                foreach (PanelObject panelObj in this._dictionary.Values)
                {
                    if (panelObj.TreeViewItemName == panelName)
                    {
                        this.SelectPanel(panelObj);
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds the panel's key by reference, locates its node by Tag, selects and expands it,
        /// then climbs Parent links expanding each RadTreeViewItem until reaching the RadTreeView
        /// (whose layout is refreshed) or any other parent. A panel not in the map leaves the
        /// selection unchanged.
        /// </summary>
        public void SelectPanel(PanelObject panel)
        {
            try
            {
                foreach (string key in this._dictionary.Keys)
                {
                    if (panel == this._dictionary[key])
                    {
                        RadTreeViewItem item = GetNodeByConditions(key);
                        if (item == null)
                            break;

                        item.IsSelected = true;
                        item.IsExpanded = true;
                        bool doneMovingUp = false;
                        RadTreeViewItem controllingParent = item;
                        while (!doneMovingUp)
                        {
                            if (controllingParent.Parent is RadTreeViewItem)
                            {
                                controllingParent = (RadTreeViewItem)controllingParent.Parent;
                                controllingParent.IsExpanded = true;
                            }
                            else
                            {
                                if (controllingParent.Parent is RadTreeView)
                                {
                                    RadTreeView tv = (RadTreeView)controllingParent.Parent;
                                    if (tv != null)
                                    {
                                        tv.UpdateLayout();
                                    }
                                    doneMovingUp = true;
                                }
                                else
                                {
                                    doneMovingUp = true;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private RadTreeViewItem GetNodeByConditions(string filter)
        {
            try
            {
                // GetRootNode climbs from the first top-level item, which has no ParentItem, so
                // the search starts there and reaches the other top-level nodes through siblings.
                RadTreeViewItem root = GetRootNode();
                if (root == null)
                    return null;

                if ((string)root.Tag == filter)
                    return root;

                return GetNodeByConditions(root, filter);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Depth-first search: the first child and its subtree, then the next sibling and its
        /// subtree. Example with root R, children C1 (child D) and C2, filter C2: C1 fails, D fails
        /// and has no sibling, then C1's next sibling C2 matches.
        /// </summary>
        private RadTreeViewItem GetNodeByConditions(RadTreeViewItem tn, string filter)
        {
            if (tn.HasItems)
            {
                RadTreeViewItem firstChild = (RadTreeViewItem)tn.Items[0];
                if (firstChild != null)
                {
                    if ((string)firstChild.Tag == filter)
                        return firstChild;

                    RadTreeViewItem firstChildFound = GetNodeByConditions(firstChild, filter);
                    if (firstChildFound != null)
                        return firstChildFound;
                }
            }

            RadTreeViewItem next = tn.NextSiblingItem;
            if (next != null)
            {
                if ((string)next.Tag == filter)
                    return next;

                RadTreeViewItem nextFound = GetNodeByConditions(next, filter);
                if (nextFound != null)
                    return nextFound;
            }

            return null;
        }

        private RadTreeViewItem GetRootNode()
        {
            try
            {
                if (_treeview.Items.Count == 0)
                    return null;

                RadTreeViewItem parent = (RadTreeViewItem)_treeview.Items[0];
                while (true)
                {
                    if (parent.ParentItem == null)
                        return parent;

                    parent = parent.ParentItem;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Without a manager every panel's Ok runs even after one fails, since &amp;= does not
        /// short-circuit: results true, false, true give false with all three called. The control
        /// collapses only on success.
        /// </summary>
        public bool onOk()
        {
            bool _ok = true;

            if (_panelManager != null)
            {
                _ok = _panelManager.OnOk(_dictionary);
            }
            else
            {
                foreach (PanelObject panelObj in this._dictionary.Values)
                {
                    _ok &= panelObj.Ok();
                }
            }

            if (_ok)
            {
                this.Visibility = System.Windows.Visibility.Collapsed;
            }

            return _ok;
        }

        /// <summary>
        /// Without a manager cancel always succeeds and collapses the control, and the panels are
        /// not called.
        /// </summary>
        public bool onCancel()
        {
            bool _ok = true;
            if (_panelManager != null)
            {
                _ok = _panelManager.OnCancel(_dictionary);
            }
            if (_ok)
            {
                this.Visibility = System.Windows.Visibility.Collapsed;
            }

            return _ok;
        }

        /// <summary>
        /// With a manager set, only the manager is notified; the panels' own OnClosed is not called
        /// from here.
        /// </summary>
        public void onClosed()
        {
            if (_panelManager != null)
            {
                _panelManager.OnClosed(_dictionary);
                return;
            }
            else
            {
                foreach (PanelObject panelObj in this._dictionary.Values)
                {
                    panelObj.OnClosed();
                }
            }
        }
    }
}
