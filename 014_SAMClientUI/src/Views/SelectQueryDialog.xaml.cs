/*
 * Shows a dialog in which the user browses custom groups and picks a query from a tree whose nodes
 * are loaded only when needed. The dialog requests the root groups when it is created, and they
 * arrive through a RootQueryGroups property change. A group that has children gets a placeholder
 * child and is queued when it is first expanded. The queue is served one node at a time: the head
 * node's sub-groups are requested and then added when CustomGroups changes; for groups whose Type
 * is 1 the queries are also requested and added when OnGetQueriesCompleted fires. OK closes the
 * dialog with true only when a query node is selected, and closing removes the view model
 * handlers.
 */
using System.ComponentModel;
using CyviVia.ManagementSuite.Controls;
using Telerik.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Controls;
using Telerik.Windows;
using System.Windows;
using System;
using Telerik.Windows.Controls.GridView;
using SAM.Client.UI.Common;
using SAM.Client.UI.ViewModel;
using System.Windows.Media.Imaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for SelectQueryDialog.xaml
    /// </summary>
    public partial class SelectQueryDialog : LDRadWindow
    {
        #region Private Data Members
        /// <summary>
        /// Shared view model from the locator; OnDialogClosed unsubscribes its events so a closed
        /// dialog stops reacting to them.
        /// </summary>
        private readonly SelectQueryViewModel viewModel;
        private RadTreeViewItem expandedTreeViewItem;
        /// <summary>
        /// Nodes that were expanded and are waiting for their sub-groups, in expansion order; the
        /// head is the node whose request is in flight.
        /// </summary>
        private readonly Queue<RadTreeViewItem> pendingTreeViewItems = new Queue<RadTreeViewItem>();
        #endregion

        #region Public Functions

        public SelectQueryDialog()
        {
            InitializeComponent();

            viewModel = ViewModelLocator.SelectQueryViewModelStatic;
            DataContext = viewModel;

            tbError.Foreground = Constants.ErrorTextBrush;

            viewModel.PropertyChanged += ModelPropertyChanged;
            viewModel.OnGetQueriesCompleted += OnGetQueriesCompleted;
            Closed += OnDialogClosed;
                        
            // The result comes back as a RootQueryGroups change handled in ModelPropertyChanged,
            // so that handler has to be attached before this call.
            viewModel.GetRootQueryGroups();
        }
        #endregion

        #region Private Functions

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "RootQueryGroups":
                    {
                        AddRootCustomGroups(viewModel.RootQueryGroups); 
                        break;
                    }
                case "CustomGroups":
                    {
                        AddSubCustomGroups();
                        break;
                    }
                default: break;
            }
        }

        private void OnGetQueriesCompleted(object sender, GetQueriesEventArgs e)
        {
            AddQueries(e.Queries, (RadTreeViewItem)e.ViewNode);
        }

        private void AddRootCustomGroups(IEnumerable<CustomGroup> customGroups)
        {
            foreach (CustomGroup customGroup in customGroups)
            {
                // A group whose id is Int32.MaxValue is shown under the localized all-queries
                // name.
                if (customGroup.CustomGroup_Idn == Int32.MaxValue)
                {
                    customGroup.Name = StringResources.AllQueries;
                }
                // Root groups and sub-groups both get the AssetsRoot folder type, which picks the
                // folder image in GetTreeViewItem.
                var customGroupViewModel = new CustomGroupSummary { CustomGroup = customGroup, FolderType = Constants.CustomGroupFolderType.AssetsRoot};
                tvQueries.Items.Add(GetTreeViewItem(customGroup.Name, customGroupViewModel));
            }
        }

        private RadTreeViewItem GetTreeViewItem(string name, object dataContext)
        {
            var treeViewItem = new RadTreeViewItem
            {
                Header = name,
                DataContext = dataContext
            };

            ToolTipService.SetToolTip(treeViewItem, treeViewItem.Header);

            if (dataContext is CustomGroupSummary)
            {
                var customGroupViewModel = (CustomGroupSummary) dataContext;
                switch (customGroupViewModel.FolderType)
                {
                    case Constants.CustomGroupFolderType.Users:
                        treeViewItem.DefaultImageSrc = new BitmapImage(new System.Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute));
                        break;
                    
                    case Constants.CustomGroupFolderType.AssetsRoot:
                    treeViewItem.DefaultImageSrc = new BitmapImage(new System.Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute));
                        break;

                    case Constants.CustomGroupFolderType.Query:
                        treeViewItem.DefaultImageSrc = new BitmapImage(new System.Uri("/SAM.Client.UI_W;component/Images/ColorQuery16.png", UriKind.RelativeOrAbsolute));
                        break;
                }

                // A group that reports children gets a placeholder child so the node shows an
                // expander, and GroupExpanded loads the real children on first expand; the
                // placeholder stays at index 0 until AddSubCustomGroups or AddQueries removes it.
                if (customGroupViewModel.CustomGroup != null && customGroupViewModel.CustomGroup.HasChild)
                {
                    treeViewItem.Expanded += GroupExpanded;
                    var childItem = new RadTreeViewItem
                    {
                        Header = StringResources.LoadingStatus,
                        DataContext = null
                    };

                    treeViewItem.Items.Add(childItem);
                }
            }

            return treeViewItem;
        }

        /// <summary>
        /// Sub-groups are requested one node at a time, so the CustomGroups that arrive belong to
        /// the node at the head of pendingTreeViewItems.
        /// </summary>
        private void AddSubCustomGroups()
        {
            // A CustomGroups change that arrives while no node is waiting is ignored.
            if (pendingTreeViewItems.Count == 0)
            {
                return;
            }
            expandedTreeViewItem = pendingTreeViewItems.Dequeue();
            expandedTreeViewItem.Expanded -= GroupExpanded;  //Remove this handler now. only way to make sure it doesn't fire again after groups are added.
            var group = ((CustomGroupSummary)expandedTreeViewItem.DataContext).CustomGroup;
            foreach (CustomGroup subCustomGroup in viewModel.CustomGroups)
            {
                var customGroupViewModel = new CustomGroupSummary { CustomGroup = subCustomGroup, FolderType = Constants.CustomGroupFolderType.AssetsRoot };
                expandedTreeViewItem.Items.Add(GetTreeViewItem(subCustomGroup.Name, customGroupViewModel));
            }

            // For groups whose Type is 1, the placeholder stays until AddQueries removes it when
            // the queries arrive; any other group drops it now and keeps only its sub-groups.
            if (group != null && group.Type == 1)
            {
                viewModel.GetQueries(group.CustomGroup_Idn, expandedTreeViewItem);
            }
            else
            {
                expandedTreeViewItem.Items.RemoveAt(0);
            }

            // The next queued node is requested only after the head node's results are handled, so
            // each CustomGroups change matches exactly one node.
            if (pendingTreeViewItems.Count > 0)
            {
                RequestNextSubCustomGroups();
            }
        }

        private void RequestNextSubCustomGroups()
        {
            // Peeks instead of dequeuing, so the node stays at the head of the queue until its
            // CustomGroups arrive.
            var next = (CustomGroupSummary)pendingTreeViewItems.Peek().DataContext;
            viewModel.GetSubCustomGroups(next.CustomGroup.CustomGroup_Idn);
        }

        private void AddQueries(IList<Query> queries, RadTreeViewItem treeNode)
        {
            // Null entries are skipped, and the placeholder at index 0 is removed even when no
            // queries come back, so an empty group ends with only its sub-groups.
            if (queries.Count > 0)
            {
                foreach (Query query in queries)
                {
                    if (query == null)
                    {
                        continue;
                    }
                    var customGroupViewModel = new CustomGroupSummary { Query = query, FolderType = Constants.CustomGroupFolderType.Query };
                    treeNode.Items.Add(GetTreeViewItem(query.Name, customGroupViewModel));
                }
            }
            treeNode.Items.RemoveAt(0);
        }

        private void GroupExpanded(object sender, RoutedEventArgs e)
        {
            var treeViewItem = (RadTreeViewItem)sender;

            var group = (CustomGroupSummary)treeViewItem.DataContext;

            if ((group != null) && (group.CustomGroup != null))
            {
                // The handler is removed before the node is queued, so each node is requested at
                // most once.
                treeViewItem.Expanded -= GroupExpanded;
                pendingTreeViewItems.Enqueue(treeViewItem);
                // A count of one means no request is in flight, so this node's request starts now;
                // otherwise AddSubCustomGroups starts it after the earlier nodes are done.
                if (pendingTreeViewItems.Count == 1)
                {
                    RequestNextSubCustomGroups();
                }
            }
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Only a selected query completes the dialog; a selected group only shows the error
            // text, and the dialog stays open.
            if (viewModel.SelectedCustomGroupSummary == null || viewModel.SelectedCustomGroupSummary.Query == null)
            {
                tbError.Text = StringResources.QueryMissingSelection;
                return;
            }

            DialogResult = true;
            Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void OnDialogClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            viewModel.PropertyChanged -= ModelPropertyChanged;
            viewModel.OnGetQueriesCompleted -= OnGetQueriesCompleted;
            Closed -= OnDialogClosed;
        }

        private void SourceSelectedItemChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (tvQueries.SelectedItem != null)
            {
                var selectedItem = (RadTreeViewItem)tvQueries.SelectedItem;
                // Selecting a node also expands it, so choosing a group this way reaches
                // GroupExpanded just as the expander does.
                selectedItem.IsExpanded = true;
                var customGroupSummary = (CustomGroupSummary)selectedItem.DataContext;
                // Placeholder nodes carry a null DataContext and clear the selection.
                if (customGroupSummary == null)
                {
                    viewModel.SelectedCustomGroupSummary = null;
                    return;
                }
                // The model receives a new summary with the node's values instead of the node's
                // own object.
                viewModel.SelectedCustomGroupSummary = new CustomGroupSummary
                {
                    CustomGroup = customGroupSummary.CustomGroup,
                    Query = customGroupSummary.Query,
                    FolderType = customGroupSummary.FolderType
                };
            }
            else
            {
                viewModel.SelectedCustomGroupSummary = null;
            }
        }

        private void TvQueriesOnItemDoubleClick(object sender, RadRoutedEventArgs e)
        {
            // A double click confirms only when a query is selected, and it goes through the same
            // check and close as the OK button.
            if (viewModel.SelectedCustomGroupSummary != null && viewModel.SelectedCustomGroupSummary.Query != null)
            {
                OkButtonClick(sender, e);
            }
        }
        #endregion
    }
}
