/*
 * Keeps a full copy of a tree in a hidden cache tree and shows a filtered copy of it in this
 * control, with tri-state check images worked out from leaf check states. Setting CacheTree copies
 * the given tree into the cache, then copies the cache into this control while building a key map
 * to each cache node. FilterTreeView decides whether to filter the shown nodes or the full cache.
 * The filtering marks nodes on a pool thread, clones the marked tree, removes the marked nodes and
 * copies the result back into this control. A newer filter cancels the run before it, and checking
 * a shown node copies its state to the matching cache node through the key map, so the state
 * survives later rebuilds from the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class FiltrableTriStateTreeView : TriStateTreeView
    {
        /// <summary>
        /// Last filter applied; FilterTreeView compares the next filter with it to tell whether the
        /// text only narrows.
        /// </summary>
        private string filterText = "";
        /// <summary>
        /// Each filter run adds its source here, and a new run cancels only the last one added.
        /// </summary>
        List<CancellationTokenSource> cancellationTokensList = new List<CancellationTokenSource>();
        /// <summary>
        /// Maps a key of tag, text, depth and parent text to the cache node; OnAfterCheck reads it
        /// to reach the node that a shown node was copied from.
        /// </summary>
        private Dictionary<string, AsyncTreeNode> _cacheUpdater;
        /// <summary>
        /// Unfiltered copy of the tree; every refresh and every cleared filter rebuilds the shown
        /// nodes from it.
        /// </summary>
        private TreeView _cacheTreeView;
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Tree node that carries a delete mark for the filter passes and remembers its expanded
        /// state so that copies can restore it.
        /// </summary>
        class AsyncTreeNode : TreeNode
        {
            public bool DeleteNode;
            public bool IsNodeExpanded;

            public AsyncTreeNode(string str) : base(str)
            {

            }
            /// <summary>
            /// Copy of a plain node; DeleteNode starts false, so marks from an earlier pass aren't
            /// carried over.
            /// </summary>
            public AsyncTreeNode(TreeNode node) : base(node.Text)
            {
                this.Tag = node.Tag;
                this.Checked = node.Checked;
                if (node.IsExpanded)
                {
                    IsNodeExpanded = true;
                    this.Expand();
                }
                else
                {
                    IsNodeExpanded = false;
                    this.Collapse();
                }
            }
            /// <summary>
            /// Copy of another AsyncTreeNode; DeleteNode is carried over so the marks made on the
            /// source reach the clone that DeleteNodesAsync prunes.
            /// </summary>
            public AsyncTreeNode(AsyncTreeNode node) : base(node.Text)
            {
                this.Tag = node.Tag;
                this.Checked = node.Checked;
                this.DeleteNode = node.DeleteNode;
                this.IsNodeExpanded = node.IsNodeExpanded;
                if (this.IsNodeExpanded)
                {
                    Expand();
                }
            }
        }
        /// <summary>
        /// Handles the cached treeview data transfer and assignment to 'this'
        /// </summary>
        public TreeView CacheTree
        {
            get
            {
                return _cacheTreeView;
            }
            // Both the cache and the key map are replaced, so nodes shown before this assignment
            // no longer have map entries.
            set
            {
                _cacheTreeView = new TreeView();
                _cacheUpdater = new Dictionary<string, AsyncTreeNode>();
                CloneTreeView(value, _cacheTreeView, false);
                CloneTreeView(_cacheTreeView, this, true);
            }
        }
        /// <summary>
        /// Example: with "win" applied, "wind" contains it and filters the shown nodes; "wi"
        /// doesn't, so a non-empty "wi" refilters the full cache; empty text restores the cache
        /// unfiltered.
        /// </summary>
        public void FilterTreeView(string filterBy)
        {
            // When no filter was applied this branch is taken even for empty text, and
            // FilterTreeViewInternal then returns without changing the nodes.
            if (string.IsNullOrEmpty(this.filterText) || filterBy.IndexOf(filterText) >= 0)
            {
                this.filterText = filterBy;
                FilterTreeViewInternal(filterBy);
            }
            else if (!string.IsNullOrEmpty(filterBy))
            {
                this.filterText = filterBy;
                FilterTreeViewInternal(filterBy, true);
            }
            else
            {
                // Clearing the filter rebuilds straight from the cache; ReplaceTreeViewNodes then
                // skips expanding because filterText is empty.
                this.filterText = "";
                ReplaceTreeViewNodes(_cacheTreeView);
                return;
            }
        }
        /// <summary>
        /// Check to see if the cached treeview is correctly populated and hasNodes
        /// </summary>
        public bool IsPopulated
        {
            get { return _cacheTreeView != null && _cacheTreeView.Nodes.Count > 0; }
        }

        /// <summary>
        /// Runs on the UI thread up to each await and continues there afterwards, so
        /// ReplaceTreeViewNodes touches the control on its own thread.
        /// </summary>
        private async void FilterTreeViewInternal(string filterBy, bool refreshTreeView = false)
        {
            if (string.IsNullOrEmpty(filterBy))
            {
                return;
            }

            // Cancelling the previous run makes its next token check throw, so an older filter
            // never replaces the nodes after a newer one has started.
            if (cancellationTokensList.Count > 0)
            {
                cancellationTokensList.Last().Cancel();
            }

            CancellationTokenSource cancelationTokenSource = new CancellationTokenSource();
            cancellationTokensList.Add(cancelationTokenSource);
            // The empty catch swallows the cancellation exception as well as any other error, so a
            // superseded or failed run leaves the shown nodes as they were.
            try
            {
                // Filtering the shown nodes is only valid when the text narrows; otherwise, or
                // when nothing is shown, start from the full cache. The shown nodes are copied here,
                // on the UI thread, so the pool threads below never touch this control's nodes.
                TreeView filteredNodes = (refreshTreeView || base.Nodes.Count == 0) ? _cacheTreeView : CloneTreeViewAsync(this, cancelationTokenSource.Token);
                // When the cache was chosen, this marks the cache nodes themselves; the next step
                // works on a clone, so the cache keeps all of its nodes.
                await Task.Run(() => { FilterTreeNodeCollection(filteredNodes.Nodes, filterBy, cancelationTokenSource.Token); }, cancelationTokenSource.Token);
                TreeView filteredTreeView = new TreeView();
                // Cloning before removal keeps the marked source tree whole, which matters when
                // the source is the cache.
                await Task.Run(() => { return filteredTreeView = CloneAndDeleteByFilterAsync(filteredNodes, filterBy, cancelationTokenSource.Token); }, cancelationTokenSource.Token);
                ReplaceTreeViewNodes(filteredTreeView);
            }
            catch
            { }
        }
        /// <summary>
        /// Matches case-insensitively only if the caller has lowercased the filter; nodes with
        /// empty text never match.
        /// </summary>
        private bool ISFilterFuffiled(TreeNode node, string toFilterBy)
        {
            return !string.IsNullOrEmpty(node.Text) && node.Text.ToLower().Contains(toFilterBy);
        }

        /// <summary>
        /// Filter the treeNode collection and mark nodes recursively to be deleted based on if they match the filter
        /// </summary>
        public void FilterTreeNodeCollection(TreeNodeCollection treeNodeCollection, string filterBy, CancellationToken cancellationToken)
        {
            // Lowercased and trimmed once here, so "  WORD " matches a node named "Word".
            filterBy = filterBy.ToLower().Trim();
            foreach (AsyncTreeNode tn in treeNodeCollection)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                bool toBeVisible = ShouldNodeBeVisible(tn, filterBy, cancellationToken);
                tn.DeleteNode = !toBeVisible;
            }
        }

        /// <summary>
        /// Sets the same mark on a node and every descendant.
        /// </summary>
        private void MarkDeleteNodesRecursive(AsyncTreeNode treeNode, bool toBeDeleted, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            treeNode.DeleteNode = toBeDeleted;

            foreach (AsyncTreeNode node in treeNode.Nodes)
            {
                MarkDeleteNodesRecursive(node, toBeDeleted, cancellationToken);
            }
        }

        /// <summary>
        /// Example: "Office" with children "Word" and "Excel" under filter "word": Office doesn't
        /// match, Word matches and keeps its whole subtree, Excel is marked for deletion, and
        /// Office stays because one child matched.
        /// </summary>
        private bool ShouldNodeBeVisible(AsyncTreeNode treeNode, string filterBy, CancellationToken cancellationToken)
        {
            bool filterFuffiled = false;
            if (ISFilterFuffiled(treeNode, filterBy))
            {
                // The subtree is unmarked before returning, so marks left by an earlier filter are
                // cleared before the clone and delete steps read DeleteNode.
                MarkDeleteNodesRecursive(treeNode, false, cancellationToken);
                return true;
            }

            // The compound or always calls the recursion, so every child gets a mark even after an
            // earlier sibling matched.
            foreach (AsyncTreeNode node in treeNode.Nodes)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                filterFuffiled |= ShouldNodeBeVisible(node, filterBy, cancellationToken);
            }
            treeNode.DeleteNode = !filterFuffiled;

            return filterFuffiled;
        }
        /// <summary>
        /// BeginUpdate and EndUpdate hold off redrawing while all nodes are replaced and expanded.
        /// </summary>
        private void ReplaceTreeViewNodes(TreeView sourceTV)
        {
            BeginUpdate();
            CloneTreeView(sourceTV, this);

            // Filtered results are fully expanded so matches deep in the tree are visible, and the
            // view scrolls to the first node.
            if (!string.IsNullOrEmpty(this.filterText))
            {
                base.ExpandAll();
                if (base.Nodes.Count > 0)
                {
                    base.Nodes[0].EnsureVisible();
                }
            }
            // Check images have to be recomputed because the copied nodes carry only Checked, not
            // state images.
            UpdateNodeStatus();
            EndUpdate();
        }


        /// <summary>
        /// Without check boxes no state images are set.
        /// </summary>
        private void UpdateNodeStatus()
        {

            if (!base.CheckBoxes) { return; }
            foreach (TreeNode tn in base.Nodes)
            {
                UpdateNodeStatusRecursive(tn);
            }

        }

        /// <summary>
        /// Returns (any checked, all checked) for the subtree; a node with children takes its image
        /// only from them and ignores its own Checked.
        /// </summary>
        private Tuple<bool, bool> UpdateNodeStatusRecursive(TreeNode current)
        {

            if (current.Nodes.Count <= 0)
            {
                if (current.Checked)
                {
                    current.StateImageIndex = 1;
                    return new Tuple<bool, bool>(true, true);
                }
                else
                {
                    current.StateImageIndex = 0;
                    return new Tuple<bool, bool>(false, false);
                }
            }
            else
            {
                bool anyChecked = false;
                bool allChecked = true;

                foreach (TreeNode tn in current.Nodes)
                {
                    Tuple<bool, bool> current2 = UpdateNodeStatusRecursive(tn);
                    anyChecked = anyChecked || current2.Item1;
                    allChecked = allChecked && current2.Item2;
                }

                // Example: a parent with two leaves, one checked, gets (true, false) and image 2;
                // both checked gives image 1, neither gives image 0.
                if (allChecked)
                {
                    current.StateImageIndex = 1;
                    return new Tuple<bool, bool>(true, true);
                }
                else if (anyChecked)
                {
                    current.StateImageIndex = 2;
                    return new Tuple<bool, bool>(true, false);
                }
                else
                {
                    current.StateImageIndex = 0;
                    return new Tuple<bool, bool>(false, false);
                }
            }
        }

        /// <summary>
        /// Nodes without a tag have no map entry to update, so they are skipped.
        /// </summary>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);

            if (e.Node.Tag == null)
                return;

            // The shown node must match a key built when CacheTree was set; the dictionary indexer
            // throws if no entry has that key.
            AsyncTreeNode tnToUpdate = GetNodeFromCacheUpdater(e.Node);
            tnToUpdate.Checked = e.Node.Checked;
        }

        /// <summary>
        /// Counts the node itself, so a root node gives 1 and its child gives 2.
        /// </summary>
        private int getNodeHeight(TreeNode node)
        {
            int height = 0;
            while (node != null)
            {
                height++;
                node = node.Parent;
            }
            return height;
        }

        private TreeView CloneAndDeleteByFilterAsync(TreeView sourceTreeView, string filterBy, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }
            TreeView updatedClonedTree = CloneTreeViewAsync(sourceTreeView, cancellationToken);
            DeleteNodesAsync(updatedClonedTree, cancellationToken);
            return updatedClonedTree;
        }

        private void DeleteNodesRecursiveAsync(TreeNode current, CancellationToken cancellationToken)
        {
            // Walking the children backwards keeps the indexes of the ones not yet visited valid
            // when one is removed.
            for (int i = current.Nodes.Count - 1; i >= 0; i--)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                var asyncNode = (AsyncTreeNode)current.Nodes[i];

                // Removing a marked node drops its whole subtree, so its children aren't visited.
                if (asyncNode.DeleteNode)
                {
                    current.Nodes.Remove(asyncNode);
                    continue;
                }
                DeleteNodesRecursiveAsync(asyncNode, cancellationToken);
            }
        }
        /// <summary>
        /// Same pass as DeleteNodesRecursiveAsync, applied to the top-level nodes of a tree.
        /// </summary>
        protected void DeleteNodesAsync(TreeView targetTree, CancellationToken cancellationToken)
        {
            for (int i = targetTree.Nodes.Count - 1; i >= 0; i--)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                var asyncNode = (AsyncTreeNode)targetTree.Nodes[i];

                if (asyncNode.DeleteNode)
                {
                    targetTree.Nodes.Remove(asyncNode);
                    continue;
                }
                DeleteNodesRecursiveAsync(asyncNode, cancellationToken);
            }
        }
        /// <summary>
        /// Every source node must be an AsyncTreeNode, which holds for this control and the cache
        /// because both are filled by CloneTreeView.
        /// </summary>
        private TreeView CloneTreeViewAsync(TreeView source, CancellationToken cancellationToken)
        {
            TreeView dest = new TreeView();
            foreach (AsyncTreeNode tn in source.Nodes)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                AsyncTreeNode ctn = new AsyncTreeNode(tn);
                CloneNodeAsync(ctn, tn, cancellationToken);
                dest.Nodes.Add(ctn);
            }
            return dest;
        }
        private void CloneNodeAsync(TreeNode parentTreeNode, TreeNode origTreeNode, CancellationToken cancellationToken)
        {
            foreach (AsyncTreeNode tn in origTreeNode.Nodes)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                var ctn = new AsyncTreeNode(tn);
                parentTreeNode.Nodes.Add(ctn);
                CloneNodeAsync(ctn, tn, cancellationToken);
            }
        }

        /// <summary>
        /// A null source returns before clearing, so the destination keeps its nodes.
        /// </summary>
        protected void CloneTreeView(TreeView sourceTV, TreeView destinationTV, bool generateMapForSourceTV = false)
        {
            if (sourceTV == null) { return; }
            destinationTV.Nodes.Clear();

            foreach (TreeNode tn in sourceTV.Nodes)
            {
                AsyncTreeNode ctn = new AsyncTreeNode(tn);

                // The map registers the source nodes, which are the cache nodes when called from
                // the CacheTree setter, and the cast in AddNodeToCacheUpdater relies on that.
                if (generateMapForSourceTV) { AddNodeToCacheUpdater(tn); }
                CloneNode(ctn, tn, generateMapForSourceTV);
                destinationTV.Nodes.Add(ctn);
            }
        }
        private void CloneNode(TreeNode parentN, TreeNode originalN, bool generateMapForSourceTV)
        {
            foreach (TreeNode tn in originalN.Nodes)
            {
                AsyncTreeNode ctn = new AsyncTreeNode(tn);

                if (generateMapForSourceTV) { AddNodeToCacheUpdater(tn); }
                parentN.Nodes.Add(ctn);
                CloneNode(ctn, tn, generateMapForSourceTV);
            }
        }
        private AsyncTreeNode GetNodeFromCacheUpdater(TreeNode tn)
        {
            if (tn.Parent == null)
            {
                // Example: tag 7, text "KB1", depth 2, parent "Office" gives the key
                // "7KB12Office"; a root node's key has no parent text.
                return _cacheUpdater[tn.Tag + tn.Text + getNodeHeight(tn).ToString()];
            }
            return _cacheUpdater[tn.Tag + tn.Text + getNodeHeight(tn).ToString() + tn.Parent.Text];
        }
        /// <summary>
        /// Add the node into the virtual map for efficient checkbox handling (relates to the cached treeview only)
        /// </summary>
        private void AddNodeToCacheUpdater(TreeNode tn)
        {
            // Two nodes with the same tag, text, depth and parent text produce the same key, and
            // the later one replaces the earlier entry.
            if (tn.Parent == null)
            {
                _cacheUpdater[tn.Tag + tn.Text + getNodeHeight(tn).ToString()] = (AsyncTreeNode)tn;
            }
            else
            {
                _cacheUpdater[tn.Tag + tn.Text + getNodeHeight(tn).ToString() + tn.Parent.Text] = (AsyncTreeNode)tn;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
