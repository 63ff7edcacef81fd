/*
 * Lets the user create or edit a computer group by picking its source, a device custom group or a
 * query, from a tree that loads its branches on demand. The constructor builds two fixed root
 * nodes and subscribes to the shared view model's property and load-completion events, plus four
 * Messenger tokens for the name check and the save. Expanding a node asks the view model for its
 * children, which arrive through the completion events and replace a placeholder child. OK
 * validates the name, optionally waits for an asynchronous uniqueness check, then saves; the save
 * result arrives through Messenger and closes the dialog. Closing removes every subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Common;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Telemetry;
using Constants = SAM.Client.UI.Common.Constants;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Administration
{
    /// <summary>
    ///     Dialog to create or edit a computer group.
    /// </summary>
    public partial class AddEditComputerGroupDialog
    {
        /// <summary>
        /// Shared instance from the locator; the dialog both reads and replaces its ComputerGroup
        /// as the user selects a source.
        /// </summary>
        private readonly AddEditComputerGroupViewModel viewModel;

        /// <summary>
        /// Captured once in the constructor so OK can skip the uniqueness check when an edited
        /// group keeps its name, which would otherwise match its own saved record.
        /// </summary>
        private readonly string originalComputerGroupName = string.Empty;

        /// <summary>
        /// Last node whose Expanded event fired; it is passed to the view model so the load result
        /// can be attached to that node.
        /// </summary>
        private RadTreeViewItem expandedTreeViewItem;

        /// <summary>
        /// Set true at the start of OK and cleared by each failed check; it carries the result
        /// across the asynchronous name check into FinishValidation.
        /// </summary>
        private bool isComputerGroupValid;

        /// <summary>
        /// The two roots are created once; only their children are rebuilt when the view model
        /// publishes new root lists.
        /// </summary>
        private readonly RadTreeViewItem tviDevices;

        private readonly RadTreeViewItem tviQueries;

        public AddEditComputerGroupDialog()
        {
            // Must run first, because tbError, tvGroupSource and the Resources lookup below come
            // from the XAML.
            InitializeComponent();
            viewModel = ViewModelLocator.AddEditComputerGroupViewModelStatic;
            DataContext = viewModel;

            // Telemetry records whether the dialog opened for a new group or an existing one.
            var dict = new Dictionary<string, string> { { "Action", viewModel.NewComputerGroup ? "New" : "Edit" } };
            SAM.Telemetry.Telemetry.TelemetryEvent(SAM.Telemetry.Telemetry.TelemetryTypes.View, dict);

            tbError.Foreground = Constants.ErrorTextBrush;

            // The root's data context has a folder type but no CustomGroup, so the root never gets
            // a lazy-load handler and selecting it yields an empty selection.
            tviDevices = new RadTreeViewItem
                         {
                             Header = StringResources.DevicesRootFolder,
                             DataContext =
                                 new CustomGroupSummary
                                 {
                                     FolderType =
                                         Constants.CustomGroupFolderType.DevicesFolder
                                 },
                             DefaultImageSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png",UriKind.RelativeOrAbsolute))
                         };
            // Unlike the devices root, the queries root takes its item template from the dialog's
            // resources.
            tviQueries = new RadTreeViewItem
                         {
                             Header = StringResources.QueriesRootFolder,
                             DataContext = new CustomGroupSummary { FolderType = Constants.CustomGroupFolderType.QueriesFolder },
                             ItemTemplate = (DataTemplate)Resources["QueryRootFolderTemplate"],
                             DefaultImageSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute))
                         };

            tvGroupSource.Items.Add(tviDevices);
            tvGroupSource.Items.Add(tviQueries);

            Header = viewModel.NewComputerGroup ? StringResources.CreateComputerGroupTitle : StringResources.EditComputerGroupTitle;

            // Read before any selection replaces viewModel.ComputerGroup.
            originalComputerGroupName = viewModel.ComputerGroup.ServiceGroupSummary.GroupName;

            // The view model is static and would keep this dialog reachable through these
            // handlers, so OnDialogClosed removes each one.
            viewModel.PropertyChanged += ModelPropertyChanged;

            viewModel.OnGetQueriesCompleted += OnGetQueriesCompleted;
            viewModel.OnGetSubCustomGroupsCompleted += OnGetSubCustomGroupsCompleted;

            Closed += OnDialogClosed;

            // The results of the name check and the save come back through these tokens rather
            // than as return values.
            Messenger.Default.Register<bool>(this, "CheckComputerGroupNameExistsCompleted", CheckComputerGroupNameExistsCompleted);
            Messenger.Default.Register<Exception>(this, "CheckComputerGroupNameExistsError", CheckComputerGroupNameExistsError);

            Messenger.Default.Register<string>(this, "SaveComputerGroupCompleted", SaveComputerGroupCompleted);
            Messenger.Default.Register<Exception>(this, "SaveComputerGroupError", SaveComputerGroupError);
        }

        /// <summary>
        /// ViewNode is the tree item that GroupExpanded or AddSubCustomGroups passed to the view
        /// model, cast back so the results land under it.
        /// </summary>
        private void OnGetSubCustomGroupsCompleted(object sender, EventArgs e)
        {
            var args = (GetCustomGroupsEventArgs)e;
            AddSubCustomGroups(args.CustomGroups, (RadTreeViewItem)args.ViewNode);
        }

        private void OnGetQueriesCompleted(object sender, EventArgs e)
        {
            var args = (GetQueriesEventArgs)e;
            AddQueries(args.Queries, (RadTreeViewItem)args.ViewNode);
        }

        /// <summary>
        /// An existing name marks the group invalid, but FinishValidation still runs so that a
        /// missing source is reported too; it saves only if the flag is still true.
        /// </summary>
        public void CheckComputerGroupNameExistsCompleted(bool nameExists)
        {
            if (nameExists)
            {
                RaiseGroupNameValidationError(string.Format(StringResources.ComputerGroupNameExists, viewModel.ComputerGroup.ServiceGroupSummary.GroupName));
                isComputerGroupValid = false;
            }

            FinishValidation();
        }

        /// <summary>
        /// The dialog stays open and nothing is saved; the user can press OK again.
        /// </summary>
        public void CheckComputerGroupNameExistsError(Exception e)
        {
            Globals.Instance.ShowErrorDialog(e, StringResources.UnableToSaveComputerGroup, StringResources.ErrorTitle);
        }

        /// <summary>
        /// The string payload is not used. Telemetry records whether the group is new and whether
        /// recalculation was requested. A checked box starts the usage and compliance calculation
        /// before the dialog closes with DialogResult true.
        /// </summary>
        public void SaveComputerGroupCompleted(string ignore)
        {
            var dict = new Dictionary<string, string>
                        {
                            { "Action", "Save" },
                            { "IsNew", viewModel.NewComputerGroup.ToString() },
                            { "Recalculate", cbCalculateUsage.IsChecked.GetValueOrDefault(false).ToString() }
                        };
            SAM.Telemetry.Telemetry.TelemetryEvent(SAM.Telemetry.Telemetry.TelemetryTypes.View, dict);

            if (cbCalculateUsage.IsChecked.GetValueOrDefault(false))
            {
                ViewModelLocator.CalculationsViewModelStatic.RunProductUsageAndComplianceCalculation();
            }

            DialogResult = true;
            Close();
        }

        public void SaveComputerGroupError(Exception e)
        {
            Globals.Instance.ShowErrorDialog(e, StringResources.UnableToSaveComputerGroup, StringResources.ErrorTitle);
        }

        /// <summary>
        /// Both source checks write the same message. Nothing is saved when GroupType is -1 or
        /// SourceName is blank, since either clears the flag.
        /// </summary>
        private void FinishValidation()
        {
            if (viewModel.ComputerGroup.GroupType == -1)
            {
                tbError.Text = StringResources.ComputerGroupMissingSelection;
                isComputerGroupValid = false;
            }

            if (string.IsNullOrWhiteSpace(viewModel.ComputerGroup.SourceName))
            {
                tbError.Text = StringResources.ComputerGroupMissingSelection;
                isComputerGroupValid = false;
            }

            if (isComputerGroupValid)
            {
                viewModel.SaveComputerGroup();
            }
        }

        /// <summary>
        /// Only the two root lists are handled here; sub-levels arrive through the completion
        /// events instead.
        /// </summary>
        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "RootDeviceGroups":
                    AddRootCustomGroups(tviDevices, viewModel.RootDeviceGroups);
                    break;
                case "RootQueryGroups":
                    AddRootCustomGroups(tviQueries, viewModel.RootQueryGroups);
                    break;
            }
        }

        /// <summary>
        /// Clearing first keeps repeated notifications from duplicating nodes.
        /// </summary>
        private void AddRootCustomGroups(RadTreeViewItem rootTreeItem, IEnumerable<CustomGroup> customGroups)
        {
            rootTreeItem.Items.Clear();
            foreach (CustomGroup customGroup in customGroups)
            {
                // The group whose id is int.MaxValue is renamed in place to the localized "all
                // queries" label before its node is built.
                if (customGroup.CustomGroup_Idn == int.MaxValue)
                {
                    customGroup.Name = StringResources.AllQueries;
                }

                // Type 1 marks a query folder; any other type is treated as a device folder.
                var customGroupSummary = new CustomGroupSummary
                {
                    CustomGroup = customGroup,
                    FolderType = customGroup.Type == 1
                        ? Constants.CustomGroupFolderType.QueriesSubFoldersFolder
                        : Constants.CustomGroupFolderType.DevicesSubFoldersFolder
                };
                rootTreeItem.Items.Add(GetTreeViewItem(customGroup.Name, customGroupSummary));
            }
        }

        /// <summary>
        /// Builds a node whose tooltip repeats its header. Query nodes get the query icon and every
        /// folder type gets the folder icon. A node with any other data context gets no icon.
        /// </summary>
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
                var customGroupSummary = (CustomGroupSummary)dataContext;

                switch (customGroupSummary.FolderType)
                {
                    case Constants.CustomGroupFolderType.DevicesFolder:
                        treeViewItem.DefaultImageSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute));
                        break;
                    case Constants.CustomGroupFolderType.QueriesFolder:
                        treeViewItem.DefaultImageSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute));
                        break;
                    case Constants.CustomGroupFolderType.DevicesSubFoldersFolder:
                        treeViewItem.DefaultImageSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute));
                        break;
                    case Constants.CustomGroupFolderType.QueriesSubFoldersFolder:
                        treeViewItem.DefaultImageSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorFolder16.png", UriKind.RelativeOrAbsolute));
                        break;
                    case Constants.CustomGroupFolderType.Query:
                        treeViewItem.DefaultImageSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/ColorQuery16.png", UriKind.RelativeOrAbsolute));
                        break;
                }

                // A group with children gets a "loading" placeholder so the expander shows, plus a
                // one-time Expanded handler that fetches the real children. Query nodes have no
                // CustomGroup, so they are never expandable.
                if (customGroupSummary.CustomGroup != null && customGroupSummary.CustomGroup.HasChild)
                {
                    treeViewItem.Expanded += GroupExpanded;
                    var loadingTreeViewItem = new RadTreeViewItem
                                              {
                                                  Header = StringResources.LoadingStatus,
                                                  DataContext = null
                                              };
                    treeViewItem.Items.Add(loadingTreeViewItem);
                }
            }

            return treeViewItem;
        }

        /// <summary>
        /// Detaching the handler first makes the load happen only once per node. New children are
        /// appended after the placeholder, so the placeholder stays at index 0. For example, a
        /// device group with subgroups A and B becomes [Loading, A, B] and then [A, B].
        /// </summary>
        private void AddSubCustomGroups(IList<CustomGroup> customGroups, RadTreeViewItem treeNode)
        {
            treeNode.Expanded -= GroupExpanded;
            var customGroup = ((CustomGroupSummary)treeNode.DataContext).CustomGroup;

            // Children inherit the folder type from the parent's group type, not from their own
            // Type.
            Constants.CustomGroupFolderType folderType = customGroup != null && customGroup.Type == 1
                    ? Constants.CustomGroupFolderType.QueriesSubFoldersFolder
                    : Constants.CustomGroupFolderType.DevicesSubFoldersFolder;

            foreach (CustomGroup customGrp in customGroups)
            {
                var customGroupSummary = new CustomGroupSummary {CustomGroup = customGrp, FolderType = folderType};
                treeNode.Items.Add(GetTreeViewItem(customGrp.Name, customGroupSummary));
            }

            // A query folder keeps its placeholder while its queries load, and AddQueries removes
            // it afterwards. Other folders remove it here.
            if (customGroup != null && customGroup.Type == 1)
            {
                viewModel.GetQueries(customGroup.CustomGroup_Idn, treeNode);
            }
            else
            {
                treeNode.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Null entries are skipped. The placeholder at index 0 is removed even when no queries
        /// came back, so [Loading, S, Q1] becomes [S, Q1] and [Loading] becomes an empty node.
        /// </summary>
        private void AddQueries(IList<Query> queries, RadTreeViewItem treeNode)
        {
            if (queries.Count > 0)
            {
                foreach (Query query in queries)
                {
                    if (query != null)
                    {
                        var queryGroupSummary = new CustomGroupSummary
                                                {
                                                    Query = query,
                                                    FolderType = Constants.CustomGroupFolderType.Query
                                                };
                        treeNode.Items.Add(GetTreeViewItem(query.Name, queryGroupSummary));
                    }
                }
            }

            treeNode.Items.RemoveAt(0);
        }

        /// <summary>
        /// Only nodes built with HasChild have this handler, so placeholders, whose data context is
        /// null, never reach it.
        /// </summary>
        private void GroupExpanded(object sender, RoutedEventArgs e)
        {
            expandedTreeViewItem = (RadTreeViewItem)sender;
            var customGroupSummary = (CustomGroupSummary)expandedTreeViewItem.DataContext;

            if (customGroupSummary != null && customGroupSummary.CustomGroup != null)
            {
                viewModel.GetSubCustomGroups(customGroupSummary.CustomGroup.CustomGroup_Idn, expandedTreeViewItem);
            }
        }

        // ReSharper disable InconsistentNaming
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Reset on each press so an earlier failure does not block a corrected retry.
            isComputerGroupValid = true;

            if (viewModel.ComputerGroup.ServiceGroupSummary.GroupName.Length == 0)
            {
                RaiseGroupNameValidationError(StringResources.ComputerGroupMissingName);
                isComputerGroupValid = false;
            }

            // The server check runs only for a non-empty name that differs from the original.
            // Editing "Servers" unchanged goes straight to FinishValidation; renaming it to "Labs"
            // waits for CheckComputerGroupNameExistsCompleted, which then calls FinishValidation.
            if (isComputerGroupValid && originalComputerGroupName != viewModel.ComputerGroup.ServiceGroupSummary.GroupName)
            {
                viewModel.CheckComputerGroupNameExists();
            }
            else
            {
                FinishValidation();
            }
        }

        /// <summary>
        /// Closing raises Closed, so OnDialogClosed's cleanup also runs on cancel.
        /// </summary>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// The Messenger unregistrations match by recipient and action, without the tokens used to
        /// register.
        /// </summary>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            viewModel.PropertyChanged -= ModelPropertyChanged;
            viewModel.OnGetQueriesCompleted -= OnGetQueriesCompleted;
            viewModel.OnGetSubCustomGroupsCompleted -= OnGetSubCustomGroupsCompleted;
            Closed -= OnDialogClosed;
            Messenger.Default.Unregister<bool>(this, CheckComputerGroupNameExistsCompleted);
            Messenger.Default.Unregister<Exception>(this, CheckComputerGroupNameExistsError);
            Messenger.Default.Unregister<string>(this, SaveComputerGroupCompleted);
            Messenger.Default.Unregister<Exception>(this, SaveComputerGroupError);
        }

        /// <summary>
        /// A non-empty name starts the asynchronous existence check; an empty one shows the
        /// missing-name error. Neither branch touches isComputerGroupValid.
        /// </summary>
        private void ValidateGroupName()
        {
            if (viewModel.ComputerGroup.ServiceGroupSummary.GroupName.Length > 0)
            {
                viewModel.CheckComputerGroupNameExists();
            }
            else
            {
                RaiseGroupNameValidationError(StringResources.ComputerGroupMissingName);
            }
        }

        /// <summary>
        /// The error stays visible until the next edit of the name; that handler clears it and
        /// detaches itself.
        /// </summary>
        private void RaiseGroupNameValidationError(string errorString)
        {
            tbName.SetValidation(errorString);
            tbName.RaiseValidationError();
            tbName.TextChanged += GroupNameClearValidationError;
        }

        private void GroupNameClearValidationError(object sender, TextChangedEventArgs e)
        {
            tbName.ClearValidationError();
            tbName.TextChanged -= GroupNameClearValidationError;
        }

        /// <summary>
        /// Only a node without children can be a source. A node that still shows its loading
        /// placeholder counts as having children, and selecting it expands it, which triggers the
        /// lazy load.
        /// </summary>
        private void SourceSelectedItemChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tvGroupSource.SelectedItem != null)
            {
                var treeViewItem = (RadTreeViewItem)tvGroupSource.SelectedItem;
                treeViewItem.IsExpanded = true;

                if (!treeViewItem.HasItems)
                {
                    var customGroupSummary = (CustomGroupSummary)treeViewItem.DataContext;

                    if (customGroupSummary == null)
                    {
                        viewModel.ComputerGroup = GetEmptySelection();
                    }
                    else if (customGroupSummary.CustomGroup != null && customGroupSummary.CustomGroup.Type == 0)
                    {
                        var group = customGroupSummary.CustomGroup;
                        // A device group with no parent id sits directly under the root and is not
                        // accepted as a source.
                        if (!group.ParentCustomGroup_Idn.HasValue)
                        {
                            viewModel.ComputerGroup = GetEmptySelection();
                            return;
                        }
                        // The name is filled from the selection only when the user has not typed
                        // one, so a typed name is kept.
                        if (string.IsNullOrEmpty(tbName.Text))
                        {
                            // set the computer group name to the selection
                            tbName.Text = group.Name;
                        }
                        // SLM_ComputerGroup_Idn is copied from the current group so that an edit
                        // still refers to the same record after the selection changes.
                        viewModel.ComputerGroup = new MyComputerGroupSummary(
                            new ComputerGroupSummary
                            {
                                GroupName = tbName.Text,
                                GroupType = (int)Constants.ComputerGroupType.CustomDevice,
                                DeviceGroupName = group.Name,
                                DeviceGroupId = group.CustomGroup_Idn,
                                SLM_ComputerGroup_Idn = viewModel.ComputerGroup.ServiceGroupSummary.SLM_ComputerGroup_Idn
                            });
                        // Clears any earlier missing-selection message once a valid source is
                        // chosen.
                        tbError.Text = string.Empty;
                    }
                    else if (customGroupSummary.Query != null)
                    {
                        var query = customGroupSummary.Query;
                        if (string.IsNullOrEmpty(tbName.Text))
                        {
                            // set the computer group name to the selection
                            tbName.Text = query.Name;
                        }
                        // Same as the device case, but it stores the query's name and id with the
                        // Query group type.
                        viewModel.ComputerGroup = new MyComputerGroupSummary(
                            new ComputerGroupSummary
                            {
                                GroupName = tbName.Text,
                                GroupType = (int)Constants.ComputerGroupType.Query,
                                QueryName = query.Name,
                                QueryId = query.Query_Idn,
                                SLM_ComputerGroup_Idn = viewModel.ComputerGroup.ServiceGroupSummary.SLM_ComputerGroup_Idn
                            });
                        tbError.Text = string.Empty;
                    }
                    else
                    {
                        viewModel.ComputerGroup = GetEmptySelection();
                    }
                }
                else
                {
                    // is parent don't allow expand
                    viewModel.ComputerGroup = GetEmptySelection();
                }
            }
            else
            {
                // no node selected, just in case
                viewModel.ComputerGroup = GetEmptySelection();
            }
        }

        /// <summary>
        /// Keeps only the typed name and the record id and leaves the other fields unset;
        /// FinishValidation checks GroupType and SourceName.
        /// </summary>
        public MyComputerGroupSummary GetEmptySelection()
        {
            return new MyComputerGroupSummary(
                new ComputerGroupSummary
                {
                    GroupName = tbName.Text,
                    SLM_ComputerGroup_Idn = viewModel.ComputerGroup.ServiceGroupSummary.SLM_ComputerGroup_Idn
                });
        }

        /// <summary>
        /// Unchecking allocation on an existing group shows a warning message; for a new group
        /// nothing is shown.
        /// </summary>
        private void CbAllocation_OnUnchecked(object sender, RoutedEventArgs e)
        {
            if (!viewModel.NewComputerGroup)
            {
                MessageDialog.ShowDialog(Header.ToString(), null, StringResources.RemovingAllocationWillRemoveSavedAllocationsMessage);
            }
        }
    }
}
