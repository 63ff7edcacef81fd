/*
 * Hosts the console's main window, where a Telerik outlook bar and three navigation trees choose
 * which page fills gridContent, and where asset items can be dragged onto the Monitored,
 * Discovered and Ignored tree nodes. Bar and tree selection both lead to ChangeSelection, which
 * logs a telemetry event, unloads the current wrapper page and then either swaps dashboards
 * through CurrentDashboardView or puts one of the MainViewModel's views into the grid. Messenger
 * messages let other views ask for a tab switch or report an authentication time-out. The drag
 * handlers map the node under the pointer to a status name and ask the dragged IDragPayload
 * whether that status is allowed. They keep the drag cue and one highlighted node in step, and
 * hand the finished drop to the payload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Common.Events;
using SAM.Client.UI.Common.ExtensionMethods;
using SAM.Client.UI.Common.Interfaces;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.DragDrop;
using SAM.Telemetry;
using SAM.Client.UI.ConsoleWrappers;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Resources;
using Console.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Common;
using System.Collections.Generic;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;

namespace SAM.Client.UI.Views
{
    using Telerik.Windows.Controls.TreeView;

    public partial class MainPageView
    {
        /// <summary>
        /// ViewModel containing model for the main page.
        /// </summary>
        private readonly MainViewModel model;

        /// <summary>
        /// The old drop item.
        /// </summary>
        private RadTreeViewItem oldDropItem;

        /// <summary>
        /// The current content.
        /// </summary>
        private WrapperBaseView currentContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPageView"/> class.
        /// </summary>
        public MainPageView()
        {
            // InitializeComponent must run first, because it creates the named elements used
            // below, such as treeAsset, outlookBarMain and header.
            this.InitializeComponent();

            // LocalizationManager.Manager is static, so every Telerik control in the process takes
            // its strings from StringResources from here on, not just the controls in this window.
            LocalizationManager.Manager = new LocalizationManager { ResourceManager = StringResources.ResourceManager };

            // Edit rights are granted on the shared Globals instance as soon as this window is
            // built, with no condition.
            Globals.Instance.HasEditRight = true;

            // The view model is taken from the locator's static property rather than constructed
            // here, and it becomes the DataContext for the XAML bindings.
            this.model = ViewModelLocator.MainViewModelStatic;
            DataContext = this.model;

            this.MouseRightButtonDown += this.MainPageViewMouseRightButtonDown;

            // In the designer the messenger registrations and drag handlers are skipped, so
            // design-time rendering does not hook into runtime messaging or drag-drop.
            if (!this.model.IsInDesignMode)
            {
                // MVVM Light delivers a message only to registrations with the same token and
                // message type. A string sent with "TabSwitch" reaches TabChanged, and an
                // Exception sent with "AuthenticationTimeOut" reaches AuthenticationTimeOut.
                // Senders must use these exact tokens.
                Messenger.Default.Register<string>(this, "TabSwitch", TabChanged);
                Messenger.Default.Register<Exception>(this, "AuthenticationTimeOut", AuthenticationTimeOut);

                // The final true asks Telerik to call these handlers even after an element inside
                // treeAsset has marked the drag event handled, so the tree items cannot hide drags
                // from this view.
                DragDropManager.AddDragOverHandler(this.treeAsset, this.OnDragOver, true);
                DragDropManager.AddDragLeaveHandler(this.treeAsset, this.OnDragLeave, true);
                DragDropManager.AddDropHandler(this.treeAsset, this.OnDrop, true);
                DragDropManager.AddDragDropCompletedHandler(this.treeAsset, this.OnDragDropCompleted, true);
            }
        }

        /// <summary>
        /// Closing is cancelled and the window is only hidden, so the same instance and its view
        /// model stay alive and can be shown again. A Close call on this window never actually
        /// closes it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Each value is passed as the single format argument of its localized string: usr goes
        /// into the welcome text and core into the connected-to text of the header.
        /// </summary>
        public void SetCoreAndUserInfo(string core, string usr)
        {
            header.tbConnectedAs.Text = string.Format(ConsoleStrings.MainPage_Welcome, usr);
            header.tbConnectedTo.Text = string.Format(ConsoleStrings.MainPage_ConnectedTo, core);
        }

        /// <summary>
        /// Every right-button press that reaches the window is marked handled, so it goes no
        /// further.
        /// </summary>
        private void MainPageViewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #region MainPageViewEventHandlers

        /// <summary>
        /// Handles the authentication time out.
        /// </summary>
        public void AuthenticationTimeOut(Exception e)
            {
                // Drops the model's references to these seven views; the exception argument is
                // never read. The Installed sub-views, the email and reclamation-default settings
                // and the dashboard views are left as they are, and currentContent still points at
                // whatever page was last shown.
                model.InstalledView = null;
                model.LicensesView = null;
                model.ReclamationsView = null;
                model.AllocationsView = null;
                model.ComputerGroupsPanel = null;
                model.SettingsCalculations = null;
                model.SettingsManufacturers = null;
            }

            /// <summary>
            /// Selection of the Outlook bar changed. Select appropriate tree node.
            /// </summary>
            /// <param name="sender">Source of the event.</param>
            /// <param name="e">Event arguments.</param>
            private void OutlookBarMainSelectionChanged(object sender, RoutedEventArgs e)
            {
                // The selection is compared by reference with the three named bar items below. A
                // selection that is not a RadOutlookBarItem, or is none of the three, returns
                // without changing the page.
                RadOutlookBarItem selectedBarItem = this.outlookBarMain.SelectedItem as RadOutlookBarItem;
                if (selectedBarItem == null)
                    return;

                // The section header is copied into the minimized button, so the collapsed bar
                // still shows which section is active.
                this.outlookBarMain.MinimizedButtonContent = selectedBarItem.Header;

                RadTreeViewItem selectedTreeItem = null;

                // Each section reopens its tree's current selection, or falls back to a default
                // node when nothing is selected yet: Audits for Dashboard, Installed/Monitored for
                // Assets and Computer groups for Administration. If the tree's selection is an
                // object other than a RadTreeViewItem, selectedTreeItem stays null and the page is
                // left unchanged.
                if (selectedBarItem == this.outlookBarItemDashboard)
                {
                    if (this.treeDashboard.SelectedItem == null)
                    {
                        selectedTreeItem = this.treeDashboardAudits;
                    }
                    else if (this.treeDashboard.SelectedItem is RadTreeViewItem)
                    {
                        selectedTreeItem = this.treeDashboard.SelectedItem as RadTreeViewItem;
                    }
                }
                else if (selectedBarItem == this.outlookBarItemAssets)
                {
                    if (this.treeAsset.SelectedItem == null)
                    {
                        selectedTreeItem = this.treeAssetInstalledMonitored;
                    }
                    else if (this.treeAsset.SelectedItem is RadTreeViewItem)
                    {
                        selectedTreeItem = this.treeAsset.SelectedItem as RadTreeViewItem;
                    }
                }
                else if (selectedBarItem == this.outlookBarItemAdministration)
                {
                    if (this.treeAdministration.SelectedItem == null)
                    {
                        selectedTreeItem = this.treeAdministrationComputerGroups;
                    }
                    else if (this.treeAdministration.SelectedItem is RadTreeViewItem)
                    {
                        selectedTreeItem = this.treeAdministration.SelectedItem as RadTreeViewItem;
                    }
                }

                if (selectedTreeItem != null)
                {
                    this.ChangeSelection(selectedTreeItem);
                }
            }

            /// <summary>
            /// Selection of tree view item has changed.
            /// </summary>
            /// <param name="sender">Source of the event.</param>
            /// <param name="e">Event arguments.</param>
            private void TreeItemSelected(object sender, RadRoutedEventArgs e)
            {
                // Only selections whose source is a RadTreeViewItem switch pages. Any other source
                // is ignored.
                RadTreeViewItem selectedItem = e.Source as RadTreeViewItem;
                if (selectedItem != null)
                {
                    this.ChangeSelection(selectedItem);
                }
            }

            /// <summary>
            /// The change selection.
            /// </summary>
            /// <param name="selectedItem">
            /// The selected item.
            /// </param>
            private void ChangeSelection(RadTreeViewItem selectedItem)
            {
                if (selectedItem != null)
                {
                    // The node's Name is logged, not its visible text. For example, selecting the
                    // Licenses node sends "treeAssetLicenses" as the "Name" value.
                    var trackData = new Dictionary<string, string>
                    {
                        { "Name", selectedItem.Name }    
                    };

                    Telemetry.Telemetry.TelemetryEvent(Telemetry.Telemetry.TelemetryTypes.UserAction, trackData, false);
                }

                // The current wrapper page is unloaded before any branch runs. This happens even
                // when the same node is chosen again or no branch below matches. Dashboard
                // branches do not change currentContent, so after a dashboard is shown it still
                // names the last wrapper page, and the next switch calls OnPageUnload on that page
                // again.
                if (this.currentContent != null)
                {
                    this.currentContent.OnPageUnload();
                }

                // Nodes are matched by reference against the named XAML items, and a node with no
                // branch leaves the grid unchanged. treeAssetInstalled has its own page, separate
                // from its Monitored, Discovered and Ignored children.
                if (selectedItem == this.treeDashboardCompliance)
                {
                    this.TreeDashboardComplianceSelected();
                }
                else if (selectedItem == this.treeDashboardAudits)
                {
                    this.TreeDashboardAuditsSelected();
                }
                else if (selectedItem == this.treeDashboardLicenseOptimization)
                {
                    this.TreeDashboardLicenseOptimizationSelected();
                }
                else if (selectedItem == this.treeAssetInstalled)
                {
                    this.TreeAssetInstalledSelected();
                }
                else if (selectedItem == this.treeAssetInstalledMonitored)
                {
                    this.TreeAssetInstalledMonitoredSelected();
                }
                else if (selectedItem == this.treeAssetInstalledDiscovered)
                {
                    this.TreeAssetInstalledDiscoveredSelected();
                }
                else if (selectedItem == this.treeAssetInstalledIgnored)
                {
                    this.TreeAssetInstalledIgnoredSelected();
                }
                else if (selectedItem == this.treeAssetLicenses)
                {
                    this.TreeAssetLicensesSelected();
                }
                else if (selectedItem == this.treeAssetReclamations)
                {
                    this.TreeAssetReclamationsSelected();
                }
                else if (selectedItem == this.treeAssetAllocations)
                {
                    this.TreeAssetAllocationsSelected();
                }
                else if (selectedItem == this.treeAdministrationComputerGroups)
                {
                    this.TreeAdministrationComputerGroupsSelected();
                }
                else if (selectedItem == this.treeAdministrationManufacturers)
                {
                    this.TreeAdministrationManufacturersSelected();
                }
                else if (selectedItem == this.treeAdministrationCalculations)
                {
                    this.TreeAdministrationCalculationsSelected();
                }
                else if (selectedItem == this.treeAdministrationEmail)
                {
                    this.TreeAdministrationEmailSelected();
                }
                else if (selectedItem == this.treeAdministrationDefaultReclamationSettings)
                {
                    this.TreeAdministrationDefaultReclamationSettingsSelected();
                }
            }

            /// <summary>
            /// Dashboard: Compliance selected
            /// </summary>
            private void TreeDashboardComplianceSelected()
            {
                // Each dashboard view is created only the first time its node is chosen and is
                // then kept on the model. Switching back reuses the same instance built on its own
                // dashboard view model. The audits and license optimization handlers follow the
                // same pattern.
                if (this.model.DashboardComplianceView == null)
                {
                    this.model.DashboardComplianceView = new DashboardView(this.model.DashboardComplianceViewModel);
                }

                this.CurrentDashboardView = this.model.DashboardComplianceView;
            }

            /// <summary>
            /// Dashboard: Audits selected
            /// </summary>
            private void TreeDashboardAuditsSelected()
            {
                if (this.model.DashboardAuditsView == null)
                {
                    this.model.DashboardAuditsView = new DashboardView(this.model.DashboardAuditsViewModel);
                }

                this.CurrentDashboardView = this.model.DashboardAuditsView;
            }

            /// <summary>
            /// Dashboard: License optimization selected
            /// </summary>
            private void TreeDashboardLicenseOptimizationSelected()
            {
                if (this.model.DashboardLicenseOptimizationView == null)
                {
                    this.model.DashboardLicenseOptimizationView = new DashboardView(this.model.DashboardLicenseOptimizationViewModel);
                }

                this.CurrentDashboardView = this.model.DashboardLicenseOptimizationView;
            }

            /// <summary>
            /// The getter reports a dashboard only when it is the grid's first child. While a
            /// wrapper page is shown it returns null, so the setter then skips Deactivate.
            /// </summary>
            private DashboardView CurrentDashboardView
            {
                get
                {
                    DashboardView current = null;

                    if (this.gridContent.Children.Count > 0 && this.gridContent.Children[0] is DashboardView)
                    {
                        current = (DashboardView)this.gridContent.Children[0];
                    }

                    return current;
                }

                set
                {
                    // The old dashboard is deactivated before the grid is cleared, and the new one
                    // is activated before it is added. Selecting the same dashboard again
                    // deactivates and then reactivates the same instance. value must not be null,
                    // because Activate is called on it without a check.
                    if (this.CurrentDashboardView != null)
                    {
                        this.CurrentDashboardView.Deactivate();
                    }

                    // Clearing detaches the old view. This lets a cached dashboard be added again
                    // later, because a WPF element can have only one parent panel.
                    this.gridContent.Children.Clear();

                    value.Activate();
                    this.gridContent.Children.Add(value);
                }
            }

            /// <summary>
            /// Assets / Installed selected
            /// </summary>
            private void TreeAssetInstalledSelected()
            {
                // Each wrapper page follows the same three steps: clear the grid, add the model's
                // view and remember it in currentContent, so that ChangeSelection can call
                // OnPageUnload on it before the next switch. Clearing first matters because the
                // cached view may still be the grid's child, and adding it a second time would
                // fail. The view is read from the model on every selection, so a view the model
                // has replaced is picked up next time.
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.InstalledView);
                this.currentContent = this.model.InstalledView;
            }

            /// <summary>
            /// Assets / Installed / Monitored selected
            /// </summary>
            private void TreeAssetInstalledMonitoredSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.InstalledMonitoredView);
                this.currentContent = this.model.InstalledMonitoredView;
            }

            /// <summary>
            /// Assets / Installed / Discovered selected
            /// </summary>
            private void TreeAssetInstalledDiscoveredSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.InstalledDiscoveredView);
                this.currentContent = this.model.InstalledDiscoveredView;
            }

            /// <summary>
            /// Assets / Installed / Ignored selected
            /// </summary>
            private void TreeAssetInstalledIgnoredSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.InstalledIgnoredView);
                this.currentContent = this.model.InstalledIgnoredView;
            }

            /// <summary>
            /// Assets / Licenses selected
            /// </summary>
            private void TreeAssetLicensesSelected()
            {
                // LicensesView is one of the properties AuthenticationTimeOut sets to null, so
                // this shows whatever the model holds at the moment of selection.
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.LicensesView);
                this.currentContent = this.model.LicensesView;
            }

            /// <summary>
            /// Assets / Reclamations selected
            /// </summary>
            private void TreeAssetReclamationsSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.ReclamationsView);
                this.currentContent = this.model.ReclamationsView;
            }

            /// <summary>
            /// Assets / Allocations selected
            /// </summary>
            private void TreeAssetAllocationsSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.AllocationsView);
                this.currentContent = this.model.AllocationsView;
            }

            /// <summary>
            /// Administration / Computer groups selected
            /// </summary>
            private void TreeAdministrationComputerGroupsSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.ComputerGroupsPanel);
                this.currentContent = this.model.ComputerGroupsPanel;
            }

            /// <summary>
            /// Administration / Manufacturers selected
            /// </summary>
            private void TreeAdministrationManufacturersSelected()
            {
                // SettingsManufacturers and SettingsCalculations are also cleared by
                // AuthenticationTimeOut, like the Computer groups panel above.
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.SettingsManufacturers);
                this.currentContent = this.model.SettingsManufacturers;
            }

            /// <summary>
            /// Administration / Calculations selected
            /// </summary>
            private void TreeAdministrationCalculationsSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.SettingsCalculations);
                this.currentContent = this.model.SettingsCalculations;
            }

            /// <summary>
            /// Administration / Email settings selected
            /// </summary>
            private void TreeAdministrationEmailSelected()
            {
                // SettingsEmail and SettingsLicenseReclamationDefaults are not among the views
                // AuthenticationTimeOut clears, so the same instances are shown across a time-out.
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.SettingsEmail);
                this.currentContent = this.model.SettingsEmail;
            }

            /// <summary>
            /// Administration / Default reclamation settings selected
            /// </summary>
            private void TreeAdministrationDefaultReclamationSettingsSelected()
            {
                this.gridContent.Children.Clear();
                this.gridContent.Children.Add(this.model.SettingsLicenseReclamationDefaults);
                this.currentContent = this.model.SettingsLicenseReclamationDefaults;
            }
            #endregion

            /// <summary>
            /// Messenger TabSwitch event handler.
            /// Essentially a message was received that indicates the
            /// wrappers for Installed and Licenses would like us to switch
            /// to a specified tab.
            /// </summary>
            /// <param name="newTab"></param>
            public void TabChanged(string newTab)
            {
                //Make sure we have set up the left hand nav bar correctly before trying to change the sends.
                if (this.outlookBarMain == null)
                    return;

                // The message is the full type name of the wrapper view asking for the switch, and
                // any other name is ignored. Each case first selects the Assets bar section, then
                // the matching asset tree node, and then sets the matching Globals switching flag
                // back to false. The Installed case selects treeAssetInstalled itself, not one of
                // its children. ChangeSelection is not called directly here.
                switch (newTab)
                {
                    case "SAM.Client.UI.ConsoleWrappers.InstalledWrapperView":
                        this.outlookBarMain.SelectedItem = this.outlookBarItemAssets;
                        SelectAssetTreeViewItem(this.treeAssetInstalled);
                        Globals.Instance.SwitchingToInstalled = false;
                        break;
                    case "SAM.Client.UI.ConsoleWrappers.InstalledMonitoredWrapperView":
                        this.outlookBarMain.SelectedItem = this.outlookBarItemAssets;
                        SelectAssetTreeViewItem(this.treeAssetInstalledMonitored);
                        Globals.Instance.SwitchingToMonitored = false;
                        break;
                    case "SAM.Client.UI.ConsoleWrappers.LicensesWrapperView":
                        this.outlookBarMain.SelectedItem = this.outlookBarItemAssets;
                        SelectAssetTreeViewItem(this.treeAssetLicenses);
                        Globals.Instance.SwitchingToLicenses = false;
                        break;
                }
            }

            /// <summary>
            /// Helper method to select a node in the TreeViewItem.
            /// </summary>
            /// <param name="select"></param>
            private void SelectAssetTreeViewItem(object select)
            {
                // The comparison is by reference. Assigning only when the node differs avoids
                // re-selecting a node that is already selected.
                if (this.treeAsset.SelectedItem != select)
                {
                    this.treeAsset.SelectedItem = select;
                }
            }

            /// <summary>
            /// One of the drag items is valid.
            /// </summary>
            /// <param name="sender">Sender.</param>
            /// <param name="e">Event arguments.</param>
            private void OnDragOver(object sender, DragEventArgs e)
            {
                // The drop is refused by default: Effects starts as None and the event is already
                // marked handled, so every early return below leaves the drop rejected.
                e.Effects = DragDropEffects.None;
                e.Handled = true;

                // check if source is the text of a tree item
                if (e.OriginalSource is TextBlock)
                {
                    RadTreeViewItem item;

                    // Only the text block of a tree item is treated as a target, and it is
                    // identified by its displayed text rather than by the item it belongs to.
                    string destination = (e.OriginalSource as TextBlock).Text;
                    string itemStatus = string.Empty;

                    // The displayed text is compared with localized resources, while the payload
                    // receives status names that do not change with the language. For example,
                    // text equal to StringResources.Discovered gives itemStatus "Discovered" and
                    // the treeAssetInstalledDiscovered node. Any other text, including other asset
                    // nodes, returns with the drop refused.
                    if (destination == StringResources.Monitored)
                    {
                        itemStatus = "Monitored";
                        item = this.treeAssetInstalledMonitored;
                    }
                    else if (destination == StringResources.Discovered)
                    {
                        itemStatus = "Discovered";
                        item = this.treeAssetInstalledDiscovered;
                    }
                    else if (destination == StringResources.Ignored)
                    {
                        itemStatus = "Ignored";
                        item = this.treeAssetInstalledIgnored;
                    }
                    else
                    {
                        return;
                    }

                    // The dragged data and the drag cue travel in the drag data under the keys
                    // "DragData" and "DragCUE", and the drag source must store them under exactly
                    // these keys.
                    var payload = DragDropPayloadManager.GetDataFromObject(e.Data, "DragData") as IDragPayload;
                    var cue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;

                    if (payload == null)
                    {
                        MarkDropImpossible(cue);
                        return;
                    }

                    // The payload decides whether its content may take this status, and it
                    // supplies the text the cue should show.
                    var dropInfo = payload.OnDropTargetCheck(itemStatus, payload.Payload);

                    // the drag data is not supported for drop here
                    if (!dropInfo.IsDropPossible)
                    {
                        MarkDropImpossible(cue);
                        return;
                    }

                    // The cue is updated only after the payload has accepted the target.
                    cue.DragActionContent = dropInfo.DragActionContent;
                    cue.IsDropPossible = dropInfo.IsDropPossible;

                    // AddDropTargetHighlight first removes the previous highlight, so at most one
                    // node is highlighted while the pointer moves between targets.
                    this.AddDropTargetHighlight(item);

                    // Move is the only effect ever reported, and only on this path.
                    e.Effects = DragDropEffects.Move;
                }
            }

            /// <summary>
            /// Drag item is leaving TreeView area.
            /// </summary>
            /// <param name="sender">Sender.</param>
            /// <param name="e">Event arguments.</param>
            private void OnDragLeave(object sender, DragEventArgs e)
            {
                // Acts only when the sender is the tree named "treeAsset". The cue is reset so it
                // no longer shows a drop message, and the highlight is removed even when there is
                // no cue.
                if (sender is RadTreeView && (sender as RadTreeView).Name == "treeAsset")
                {
                    TreeViewDragCue cue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
                    if (cue != null)
                    {
                        cue.IsDropPossible = false;
                        cue.DragActionContent = null;
                    }

                    RemoveDropTargetHighlight();
                }
            }

            /// <summary>
            /// Actual drop occured.
            /// </summary>
            /// <param name="sender">Sender.</param>
            /// <param name="e">Event arguments.</param>
            private void OnDrop(object sender, DragEventArgs e)
            {
                // The highlight is removed first, so it disappears even when the drop lands
                // somewhere other than the three status nodes.
                this.RemoveDropTargetHighlight();

                if (e.OriginalSource is TextBlock)
                {
                    string target = (e.OriginalSource as TextBlock).Text;
                    string itemStatus = string.Empty;

                    // Uses the same text-to-status mapping as OnDragOver. A drop on any other text
                    // returns with the event left unhandled.
                    if (target == StringResources.Monitored)
                    {
                        itemStatus = "Monitored";
                    }
                    else if (target == StringResources.Discovered)
                    {
                        itemStatus = "Discovered";
                    }
                    else if (target == StringResources.Ignored)
                    {
                        itemStatus = "Ignored";
                    }
                    else
                    {
                        return;
                    }

                    // Applying the drop is left entirely to the payload's OnDropComplete, which
                    // gets the status name and its own data. Without a payload nothing is changed,
                    // but the event is still marked handled.
                    var payload = DragDropPayloadManager.GetDataFromObject(e.Data, "DragData") as IDragPayload;
                    payload?.OnDropComplete(itemStatus, payload.Payload);

                    e.Handled = true;
                }
            }

            /// <summary>
            /// Drag drop operation is complete. Do any cleanup necessary.
            /// </summary>
            /// <param name="sender">Event source.</param>
            /// <param name="e">Event arguments.</param>
            private void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
            {
                // Resets the cue once the drag operation has ended, whether or not anything was
                // dropped, so the next drag starts without a stale drop message.
                var cue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
                cue.IsDropPossible = false;
                cue.DragActionContent = null;
                e.Handled = true;
            }

            /// <summary>
            /// The tree asset on drop query.
            /// </summary>
            /// <param name="sender">
            /// The sender.
            /// </param>
            /// <param name="e">
            /// The e.
            /// </param>
            private void TreeAssetOnDropQuery(object sender, DragDropQueryEventArgs e)
            {
                // not time to perform another check
                if (e.Options.Status != DragStatus.DropDestinationQuery)
                {
                    return;
                }

                // Only the DropDestinationQuery status gets past the check above. A destination
                // that is not a tree item, a tree item other than the three status nodes, or a
                // payload that is not an IDragPayload all answer false.
                if (!(e.Options.Destination is RadTreeViewItem))
                {
                    e.QueryResult = false;
                    e.Handled = true;
                    return;
                }

                var treeItem = (RadTreeViewItem)e.Options.Destination;
                string dropTarget;

                // Here the destination is matched by reference to the tree item, not by its text
                // as in OnDragOver.
                if (treeItem == treeAssetInstalledMonitored)
                {
                    dropTarget = "Monitored";
                }
                else if (treeItem == treeAssetInstalledDiscovered)
                {
                    dropTarget = "Discovered";
                }
                else if (treeItem == treeAssetInstalledIgnored)
                {
                    dropTarget = "Ignored";
                }
                else
                {
                    e.QueryResult = false;
                    e.Handled = true;
                    return;
                }

                var payload = e.Options.Payload as IDragPayload;
                if (payload == null)
                {
                    e.QueryResult = false;
                    e.Handled = true;
                    return;
                }

                // The answer is the payload's own verdict for the status. For example, a payload
                // that rejects "Ignored" makes the query false over treeAssetInstalledIgnored.
                IDropInfo dropInfo = payload.OnDropTargetCheck(dropTarget, payload.Payload);
                e.QueryResult = dropInfo.IsDropPossible;
                e.Handled = true;
            }

            /// <summary>
            /// The tree asset on drop info.
            /// </summary>
            /// <param name="sender">
            /// The sender.
            /// </param>
            /// <param name="e">
            /// The e.
            /// </param>
            private void TreeAssetOnDropInfo(object sender, DragDropEventArgs e)
            {
                // Runs the same checks as the query handler, but updates the cue and highlight
                // instead of answering. Without a payload or a cue it returns at once, without
                // removing any highlight.
                IDragPayload payload = e.Options.Payload as IDragPayload;
                TreeViewDragCue cue = e.Options.DragCue as TreeViewDragCue;
                if (payload == null || cue == null)
                {
                    return;
                }

                if (!(e.Options.Destination is RadTreeViewItem))
                {
                    MarkDropImpossible(cue);
                    return;
                }

                RadTreeViewItem treeItem = (RadTreeViewItem)e.Options.Destination;
                string dropTarget;

                if (treeItem == treeAssetInstalledMonitored)
                {
                    dropTarget = "Monitored";
                }
                else if (treeItem == treeAssetInstalledDiscovered)
                {
                    dropTarget = "Discovered";
                }
                else if (treeItem == treeAssetInstalledIgnored)
                {
                    dropTarget = "Ignored";
                }
                else
                {
                    MarkDropImpossible(cue);
                    return;
                }

                IDropInfo dropInfo = payload.OnDropTargetCheck(dropTarget, payload.Payload);

                // When the payload rejects the status, the drop is marked impossible whatever the
                // current drag status is.
                if (!dropInfo.IsDropPossible)
                {
                    MarkDropImpossible(cue);
                    return;
                }

                // For an accepted target the drag status decides what happens. DropPossible shows
                // the payload's message and highlights the node. DropImpossible clears the message
                // and highlight. DropComplete removes the highlight and hands the drop to the
                // payload. Any other status only removes the highlight.
                switch (e.Options.Status)
                {
                    case DragStatus.DropPossible:
                        cue.DragActionContent = dropInfo.DragActionContent;
                        cue.IsDropPossible = dropInfo.IsDropPossible;

                        this.AddDropTargetHighlight(treeItem);

                        break;

                    case DragStatus.DropImpossible:
                        cue.DragActionContent = null;
                        cue.IsDropPossible = false;
                        this.RemoveDropTargetHighlight();

                        break;

                    case DragStatus.DropComplete:
                        this.RemoveDropTargetHighlight();
                        payload.OnDropComplete(dropTarget, payload.Payload);

                        break;

                    default:
                        this.RemoveDropTargetHighlight();
                        break;
                }
            }

            #region Drag&Drop utility methods

            /// <summary>
            /// Mark drag operation to be impossible.
            /// </summary>
            /// <param name="cue">Drag action cue.</param>
            private void MarkDropImpossible(TreeViewDragCue cue)
            {
                // A null cue is allowed. DragActionContent is left as it is, and the highlight is
                // removed either way.
                if (cue != null)
                    cue.IsDropPossible = false;

                this.RemoveDropTargetHighlight();
            }

            /// <summary>
            /// Remove highlight from the previous drop target.
            /// </summary>
            private void RemoveDropTargetHighlight()
            {
                // oldDropItem is the only record of which node is highlighted, and it is null when
                // no node is highlighted.
                if (oldDropItem == null)
                {
                    return;
                }

                // The background is set to the shared transparent brush, not back to any value the
                // item had before.
                oldDropItem.Background = Constants.TransparentBackgroundBrush;
                oldDropItem = null;
            }

            /// <summary>
            /// Add highlight to the current drop target.
            /// </summary>
            /// <param name="destinationRow">The destination row.</param>
            private void AddDropTargetHighlight(RadTreeViewItem destinationRow)
            {
                // remove highlight from the previous drag over target
                RemoveDropTargetHighlight();

                // don't perform any further operations when drop target is null
                if (destinationRow == null)
                {
                    return;
                }

                // highlight the new drop target
                oldDropItem = destinationRow;
                // The node is remembered before it is painted, so the next
                // RemoveDropTargetHighlight can clear it. A null argument only clears the old
                // highlight.
                destinationRow.Background = Constants.DropTargetHighlightBrush;
            }
            #endregion
        }
    }
