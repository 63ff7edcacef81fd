/*
 * Drives a WPF view that lists installed-product summaries in a Telerik tree list grid, connecting
 * the injected view model and filters model to the grid, the search box and an embedded filter
 * panel. The constructor subscribes to model events, so loads, exports, prints and product actions
 * report through Globals dialogs, and a successful product action calls the model's
 * ClearAndGetProductSummaryResults. Keyboard input gives Delete handling and a one-second
 * type-ahead that selects the first product whose name starts with the typed text. Drag and drop
 * moves selected products into a product group, pulls them out of their groups, or hands them to
 * status targets through the StatusDrag and StatusDrop callbacks carried in the drag payload. The
 * drag-over, drop and drag-info handlers repeat the same parent-group rules to decide each drop,
 * set the cue text and track the single highlighted row.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Common;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Resources;
using Constants = SAM.Client.UI.Common.Constants;
using System.Windows.Media;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using Telerik.Windows.Controls.DragDrop;
using DragDropState = Telerik.Windows.Controls.DragDrop.DragStatus;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;
using SortDescriptor = Telerik.Windows.Data.SortDescriptor;
using Image = System.Windows.Controls.Image;
using ToolTipService = System.Windows.Controls.ToolTipService;
using UserControl = System.Windows.Controls.UserControl;
using Telerik.Windows.Controls.TreeListView;
using DragPayload = SAM.Client.UI.Common.DragPayload;
using ProductAction = SAM.Client.UI.AdministrationService.ProductAction;
using System.Windows.Controls;
using System.Text;
using System.Threading;
using DALSALORProductType = SAM.Client.UI.InventoryService.DALSALORProductType;
using SAM.Client.UI.Common.Interfaces;
using System.ComponentModel;

namespace SAM.Client.UI.Views
{
    /// <summary>
    ///     Interaction logic for InstalledView.xaml
    /// </summary>
    public partial class InstalledView : LDUserControl
    {
        // Fields
        private readonly IInstalledViewModel model;
        /// <summary>
        /// Filters model whose search filter is bound to tbSearch and whose SearchRequested event
        /// forwards the chosen filter to the inventory model.
        /// </summary>
        private readonly IInstalledFiltersViewModel filtersModel;
        /// <summary>
        /// Filter panel created by the constructor and placed into InstalledFiltersViewGrid; it
        /// receives width changes from InstalledFiltersViewSizeChanged.
        /// </summary>
        private readonly InstalledFiltersView installedFiltersView;
        /// <summary>
        /// True while the search button shows the clear icon, so UpdateSearchButton swaps icon and
        /// tooltip only when the text changes between empty and non-empty.
        /// </summary>
        private bool clearSearch;
        /// <summary>
        /// Both images are loaded once per view instance and reused each time the search button
        /// toggles.
        /// </summary>
        private readonly BitmapImage searchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/search16.png", UriKind.RelativeOrAbsolute));
        private readonly BitmapImage clearSearchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Clear16.png", UriKind.RelativeOrAbsolute));
        /// <summary>
        /// Type-ahead buffer: keys typed in the grid are appended here until the one-second timer
        /// empties it.
        /// </summary>
        private readonly StringBuilder sbTypedName = new StringBuilder();
        /// <summary>
        /// Set by the GridViewRow overload of AddDropTargetHighlight.
        /// </summary>
        private GridViewRow oldDropRow;
        /// <summary>
        /// Created on the first type-ahead key and disposed by ClearTypedName, so it is null
        /// whenever no typed prefix is pending.
        /// </summary>
        private Timer typingTimer;
        /// <summary>
        /// Tree list row currently painted as the drop target; RemoveDropTargetHighlight restores
        /// its background and sets this back to null.
        /// </summary>
        private TreeListViewRow _oldRow = null;

        // Properties
        public IInstalledViewModel Model
        {
            get
            {
                return model;
            }
        }

        public IInstalledFiltersViewModel FiltersModel
        {
            get
            {
                return filtersModel;
            }
        }

        /// <summary>
        /// Named elements such as dgSummary and tbSearch exist only after InitializeComponent, so
        /// it must run before any of them are touched.
        /// </summary>
        public InstalledView(IInstalledFiltersViewModel myFiltersModel, IInstalledViewModel myModel, String title)
        {
            InitializeComponent();

            // The filter panel gets the constructor arguments directly because the model and
            // filtersModel fields are not assigned yet at this point.
            installedFiltersView = new InstalledFiltersView(myModel, myFiltersModel);
            InstalledFiltersViewGrid.Children.Add(installedFiltersView);

            model = myModel;

            // The view model becomes the DataContext for the bindings, and the properties panel
            // receives the same instance so both show the same selection.
            DataContext = model;
            productPropertiesPanel.ViewModel = model;

            InstalledPageTitle.Text = title;

            ViewModelLocator.CreateFiltersViewModel();
            filtersModel = myFiltersModel;
            // A search requested from the filters model is passed to model.InventoryFilterChanged
            // by FiltersModelSearchRequested.
            filtersModel.SearchRequested += FiltersModelSearchRequested;

            // Subscribed even in design mode, unlike the handlers below, so the first row is
            // selected whenever a summary load completes.
            model.OnGetProductSummaryResultsCompleted += OnGetProductSummaryResultsCompleted;
            // Grid, drag and error handlers are attached only at run time, when a live model
            // exists.
            if (!model.IsInDesignMode)
            {
                dgSummary.KeyUp += DataGridKeyUp;
                dgSummary.MouseEnter += DataGridSummaryMouseEnter;
                Loaded += InstalledViewLoaded;

                // Passing true as the last argument makes the handler run even for double clicks
                // the grid has already marked handled.
                dgSummary.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(DgSummaryOnCellDoubleClick), true);
                model.PropertyChanged += ModelPropertyChanged;
                // The three filter models share one handler, which reacts only to a TextFilter
                // change.
                filtersModel.TheComputerGroupFilterViewModel.PropertyChanged += FilterModelPropertyChanged;
                filtersModel.TheProductStatusFilterViewModel.PropertyChanged += FilterModelPropertyChanged;
                filtersModel.TheProductSearchFilterViewModel.PropertyChanged += FilterModelPropertyChanged;

                // Each drag handler except the leave handler is registered with handled events
                // included, so events the grid already handled still reach this view.
                DragDropManager.AddDragInitializeHandler(dgSummary, OnDragInitialize, true);
                DragDropManager.AddDragOverHandler(dgSummary, OnDragOver, true);
                // Leave is watched on the border around the grid, letting OnDragLeave clear the
                // cue and highlight once the pointer exits the whole grid area.
                DragDropManager.AddDragLeaveHandler(dgSummaryViewBorder, OnDragLeave);
                DragDropManager.AddDropHandler(dgSummary, OnDrop, true);
                DragDropManager.AddDragDropCompletedHandler(dgSummary, OnDragDropCompleted, true);

                model.OnGetProductSummaryResultsError += GetProductSummaryResultsError;
                model.OnExportProductSummaryCompleted += ExportProductSummaryCompleted;
                model.OnExportProductSummaryError += ExportProductSummaryError;
                model.OnPrintProductSummaryError += PrintProductSummaryError;
                model.OnGetProductLicensesError += GetProductLicensesError;

                model.OnSetSelectedProductsActionCompleted += OnSetSelectedProductsActionCompleted;
                model.OnSetSelectedProductsActionError += OnSetSelectedProductsActionError;

                // The Messenger token and the bool payload type must both match the sender's, or
                // ProductUsageResetCompleted is never called.
                Messenger.Default.Register<bool>(this, "ProductUsageResetCommandFinished", ProductUsageResetCompleted);
                model.OnGetProductGroupMembersError += GetProductGroupMembersError;
                model.OnGetProductGroupError += GetProductGroupError;

                model.OnExportSelectedProducts += OnExportSelectedProducts;
                model.OnExportAllProducts += OnExportAllProducts;

                var filter = filtersModel.TheProductSearchFilterViewModel;
                if (filter != null)
                {
                    // The path given to the constructor is replaced by the Path set in the
                    // initializer, so the box is bound two-way to the filter's TextFilter
                    // property.
                    var searchFilterBinding = new Binding("Text")
                    {
                        Source = filter,
                        Mode = BindingMode.TwoWay,
                        Path = new PropertyPath("TextFilter")
                    };
                    tbSearch.SetBinding(TextBox.TextProperty, searchFilterBinding);
                    // KeyUp pushes the text to the filter on every key, because a TextBox binding
                    // normally writes back only when the box loses focus.
                    tbSearch.KeyUp += TbSearchKeyUp;
                }

                //Have to call this manually because the PropertyChanged event for the collapsed proteperty isn't set until a set event
                model.IsProductPropertiesPanelCollapsed = true;
            }
        }

        /// <summary>
        /// Selects the first row after each load; an empty result leaves the selection as it was.
        /// </summary>
        private void OnGetProductSummaryResultsCompleted(object sender, EventArgs e)
        {
            if(dgSummary.Items.Count > 0)
            {
                dgSummary.SelectedItem = dgSummary.Items[0];
            }
        }

        /// <summary>
        /// Forwards the filter carried by the event to the inventory model, which runs the query.
        /// </summary>
        private void FiltersModelSearchRequested(object sender, InstalledFiltersEventArgs e)
        {
            model.InventoryFilterChanged(e.Filter);
        }

        /// <summary>
        /// Pushes the typed text into the bound TextFilter, refreshes the search button icon and
        /// starts a search when Return is pressed.
        /// </summary>
        private void TbSearchKeyUp(object sender, KeyEventArgs e)
        {
            // A null argument, as passed by SearchButtonClick, ends the handler before anything is
            // pushed or searched.
            if(e == null)
            {
                return;
            }

            var exp = tbSearch.GetBindingExpression(TextBox.TextProperty);
            if (exp != null)
            {
                exp.UpdateSource();
            }
            UpdateSearchButton(tbSearch.Text);
            // Only Return triggers a search; other keys just update the filter text and the icon.
            if (e.Key == Key.Return)
            {
                filtersModel.Search();
            }
        }

        /// <summary>
        /// Two-state toggle keyed on clearSearch: empty text shows the search icon, any text shows
        /// the clear icon. For example, typing "a" into an empty box switches to the clear icon
        /// once, typing "b" then changes nothing, and deleting both characters switches back.
        /// </summary>
        private void UpdateSearchButton(string filter)
        {
            if(String.IsNullOrEmpty(filter))
            {
                if(clearSearch)
                {
                    ToolTipService.SetToolTip(hlSearchButton, StringResources.SearchToolTip);
                    hlSearchButtonImage.Source = searchImage;
                    clearSearch = false;
                }
            }
            else if(!clearSearch)
            {
                ToolTipService.SetToolTip(hlSearchButton, StringResources.ClearSearchToolTip);
                hlSearchButtonImage.Source = clearSearchImage;
                clearSearch = true;
            }
        }

        /// <summary>
        /// Keeps the search button in step when TextFilter is changed from the filters model rather
        /// than by typing in tbSearch.
        /// </summary>
        private void FilterModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TextFilter")
            {
                UpdateSearchButton(filtersModel.TheProductSearchFilterViewModel.TextFilter);
            }
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sort cases rebuild a single sort descriptor from the model's current column and
            // direction, so a change to either value replaces any earlier sort instead of adding a
            // second one.
            switch (e.PropertyName)
            {
                case "ProductSummarySortColumn":
                    dgSummary.SortDescriptors.Clear();
                    dgSummary.SortDescriptors.Add(new SortDescriptor
                    {
                        Member = Constants.ProductSummaryColumnNames[model.ProductSummarySortColumn],
                        SortDirection = model.ProductSummarySortDirection
                    });
                    break;

                case "ProductSummarySortDirection":
                    dgSummary.SortDescriptors.Clear();
                    dgSummary.SortDescriptors.Add(new SortDescriptor
                    {
                        Member = Constants.ProductSummaryColumnNames[model.ProductSummarySortColumn],
                        SortDirection = model.ProductSummarySortDirection
                    });
                    break;

                case "IsProductPropertiesPanelCollapsed":
                    // Resetting to Auto drops any absolute height left by a resize, so the row
                    // follows the panel's collapsed or expanded content.
                    rowProductProperties.Height = GridLength.Auto;
                    break;

                case "IsProductFiltersPanelCollapsed":
                    // Same reset for the filter column's width when the filter panel collapses or
                    // expands.
                    columnProductFilters.Width = GridLength.Auto;
                    break;
            }
        }

        /// <summary>
        /// When every row in the grid is selected, the all-products path is used instead of
        /// building a collection from the selection.
        /// </summary>
        private void OnExportSelectedProducts(object sender, EventArgs e)
        {
            if (dgSummary.SelectedItems.Count == dgSummary.Items.Count)
            {
                OnExportAllProducts(sender, e);
            }
            else
            {
                // The typed range variable casts each selected item to ProductSummary; a selected
                // item of another type would throw InvalidCastException.
                IEnumerable<ProductSummary> myProducts = from ProductSummary psd in dgSummary.SelectedItems
                                                         select psd;

                model.Export(new ObservableCollection<ProductSummary>(myProducts));
            }
        }

        /// <summary>
        /// Exports every item the grid currently holds, cast to ProductSummary, as a new
        /// collection.
        /// </summary>
        private void OnExportAllProducts(object sender, EventArgs e)
        {
            IEnumerable<ProductSummary> myProducts = from ProductSummary psd in dgSummary.Items
                                                     select psd;

            model.Export(new ObservableCollection<ProductSummary>(myProducts));
        }

        /// <summary>
        /// Each selection change hands the model a fresh collection copied from SelectedItems, so
        /// later grid changes do not alter what the model holds.
        /// </summary>
        private void DgSummarySelectionChanged(object sender, SelectionChangeEventArgs args)
        {
            IEnumerable<ProductSummary> myProducts = from ProductSummary psd in dgSummary.SelectedItems
                                                     select psd;

            model.SelectedProducts = new ObservableCollection<ProductSummary>(myProducts);
        }

        /// <summary>
        ///     Handles the GetProductSummaryResultsError event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="ExceptionEventArgs" /> instance containing the event data.</param>
        public void GetProductSummaryResultsError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            // Errors from loading the summary list are shown through the shared error dialog with
            // the exception attached.
            Globals.Instance.ShowErrorDialog(args.TheException,
                                             StringResources.UnableToReadProductsError,
                                             StringResources.ErrorTitle);
        }

        /// <summary>
        ///     Handles the ExportProductSummaryCompleted event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="StringEventArgs" /> instance containing the event data.</param>
        public void ExportProductSummaryCompleted(object sender, EventHandlers.StringEventArgs args)
        {
            // The event's string is placed into the success message template.
            Globals.Instance.ShowSuccessDialog(string.Format(StringResources.ExportProductSummarySuccessTemplate, args.TheString), StringResources.ExportProductSummaryTitle, null);
        }

        /// <summary>
        ///     Handles the ExportProductSummaryError event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="ExceptionEventArgs" /> instance containing the event data.</param>
        public void ExportProductSummaryError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException,
                                             StringResources.UnableToExportProductSummaryError,
                                             StringResources.ExportProductSummaryTitle);
        }

        /// <summary>
        /// Shared by the model event and by each DragMoveProductsToStatusCommand created in
        /// StatusDrop; only a true result clears and reloads the summary list.
        /// </summary>
        private void OnSetSelectedProductsActionCompleted(object sender, EventHandlers.BoolEventArgs args)
        {
            if (!args.BooleanValue) return;

            model.ClearAndGetProductSummaryResults();
        }

        /// <summary>
        ///     Handles the SetSelectedProductsActionError event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="ExceptionEventArgs" /> instance containing the event data.</param>
        public void OnSetSelectedProductsActionError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException,
                                             StringResources.SetSelectedProductsActionError,
                                             StringResources.ErrorTitle);
        }

        /// <summary>
        ///     Handles the group members error event from the model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void GetProductGroupMembersError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            // Group-members and group-load failures show the same error text.
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadContainedProductsError,
                                             StringResources.ErrorTitle);
        }

        /// <summary>
        /// Handles the get group error event from the model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void GetProductGroupError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadContainedProductsError,
                                             StringResources.ErrorTitle);
        }

        /// <summary>
        ///     Handles the PrintProductSummaryError event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="ExceptionEventArgs" /> instance containing the event data.</param>
        public void PrintProductSummaryError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException,
                                             StringResources.UnableToShowReport,
                                             StringResources.ErrorTitle);
        }

        /// <summary>
        ///     Handles the GetProductLicensesError event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="ExceptionEventArgs" /> instance containing the event data.</param>
        public void GetProductLicensesError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException,
                                             StringResources.UnableToReadLicensesAssociatedToProduct,
                                             StringResources.ErrorTitle);
        }

        /// <summary>
        /// Only double clicks that start on a data cell open details; headers and other row parts
        /// are ignored.
        /// </summary>
        private void DgSummaryOnCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            if (!(args.OriginalSource is GridViewCell)) return;

            // DetailsCommand runs with a null parameter and only when it reports it can execute.
            if (model.DetailsCommand.CanExecute(null))
            {
                model.DetailsCommand.Execute(null);
            }
        }

        /// <summary>
        /// Hands the grid to the context menu's HandleOpenedEvent extension when the menu opens.
        /// </summary>
        private void ContextMenuSummaryOpened(object sender, RoutedEventArgs e)
        {
            (sender as RadContextMenu).HandleOpenedEvent(dgSummary);
        }

        /// <summary>
        /// Delete runs the delete command with the refresh command as its parameter; every other
        /// key may feed the type-ahead buffer.
        /// </summary>
        private void DataGridKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (model.DeleteProductCommand.CanExecute(model.RefreshProductsCommand))
                {
                    model.DeleteProductCommand.Execute(model.RefreshProductsCommand);
                }
                return;
            }

            // Utils.PressedKey returns the text for a key; keys with no text (empty or null) end
            // the handler here.
            var key = Utility.Utils.PressedKey(e.Key);

            if (String.IsNullOrEmpty(key))
                return;

            // Keys held with Ctrl or Alt are shortcuts, so they are not added to the typed prefix.
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) ||
                ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt))
                return;

            // The whole buffer is matched, not just this key: typing "m" then "i" within a second
            // searches for "mi".
            sbTypedName.Append(key);
            HighlightMatchingEntry(sbTypedName.ToString());

            // The first key creates a timer due in 1000 ms; later keys call Change to restart that
            // countdown, so the buffer is cleared one second after the last key.
            if (typingTimer == null)
            {
                var timerCallback = new TimerCallback(ClearTypedName);
                typingTimer = new Timer(timerCallback, null, 1000, 1000);
            }
            else
            {
                typingTimer.Change(1000, 1000);
            }
        }

        /// <summary>
        /// Searches model.SummaryInstalled, not the grid rows, for the first product whose name
        /// starts with the prefix, ignoring case under the current culture.
        /// </summary>
        private void HighlightMatchingEntry(string key)
        {
            if (model.SummaryInstalled != null && model.SummaryInstalled.Count > 0)
            {
                try
                {
                    // First throws InvalidOperationException when nothing matches, and a null
                    // ProductName would throw too; the catch below swallows both, so a miss leaves
                    // the selection unchanged.
                    ProductSummary found = model.SummaryInstalled.First(psd => psd.ProductName.StartsWith(key, StringComparison.CurrentCultureIgnoreCase));
                    if (found != null)
                    {
                        // Clearing the selection first and scrolling before selecting brings the
                        // match into view and makes it the single selected row, even when it was
                        // already selected.
                        dgSummary.SelectedItem = null;
                        dgSummary.ScrollIntoView(found);
                        dgSummary.SelectedItem = found;
                        dgSummary.Focus();
                    }
                }
                catch (Exception)
                {
                    //Do Nothing
                }
            }
        }

        /// <summary>
        /// Timer callback that runs on a thread-pool thread; BeginInvoke moves the work to the UI
        /// thread, where DataGridKeyUp also uses the timer and the buffer.
        /// </summary>
        public void ClearTypedName(object state)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (typingTimer != null)
                {
                    // Disposing and nulling the timer makes the next key create a new one instead
                    // of restarting this one.
                    typingTimer.Dispose();
                    typingTimer = null;
                }
                sbTypedName.Clear();
            }));
        }

        /// <summary>
        /// Turns selection back on after OnDragInitialize switched it off for a drag.
        /// </summary>
        private void DataGridSummaryMouseEnter(object sender, MouseEventArgs e)
        {
            dgSummary.CanUserSelect = true;
        }

        /// <summary>
        /// Closes the Add drop-down once one of its menu items is clicked.
        /// </summary>
        private void AddMenuClick(object sender, RadRoutedEventArgs e)
        {
            ddbAdd.IsOpen = false;
        }

        /// <summary>
        /// Closes the Actions drop-down once one of its menu items is clicked.
        /// </summary>
        private void ActionsMenuClick(object sender, RadRoutedEventArgs e)
        {
            ddbActions.IsOpen = false;
        }

        /// <summary>
        /// Focusing the grid on load lets Delete and type-ahead work without a click first.
        /// </summary>
        private void InstalledViewLoaded(object sender, RoutedEventArgs e)
        {
            dgSummary.Focus();
        }

        /// <summary>
        /// Only an absolute row height, such as one set by dragging, is passed to the properties
        /// panel; Auto and star sizes are ignored.
        /// </summary>
        private void GridProductPropertiesSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if(rowProductProperties.Height.IsAbsolute)
            {
                productPropertiesPanel.OnHeightChanged(rowProductProperties.Height.Value);
            }
        }

        /// <summary>
        /// Same rule for the filter column width passed to the filter panel.
        /// </summary>
        private void InstalledFiltersViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if(columnProductFilters.Width.IsAbsolute)
            {
                installedFiltersView.OnWidthChanged(columnProductFilters.Width.Value);
            }
        }

        /// <summary>
        /// Receives the bool sent with the "ProductUsageResetCommandFinished" token and shows a
        /// success or an error dialog; the error dialog has no exception to show.
        /// </summary>
        private void ProductUsageResetCompleted(bool wasSuccessful)
        {
            if (wasSuccessful)
            {
                Globals.Instance.ShowSuccessDialog(StringResources.ProductUsageResetSuccess, StringResources.ResettingProductUsage, null);
            }
            else
            {
                Globals.Instance.ShowErrorDialog(null,
                                                 StringResources.UnableToResetProductUsage,
                                                 StringResources.ResettingProductUsage);
            }
        }

        /// <summary>
        /// Starts a drag only from the tree list itself and not from a column header; any other
        /// source cancels the drag and marks the event handled.
        /// </summary>
        private void OnDragInitialize(object sender, DragInitializeEventArgs e)
        {
            var treeView = sender as RadTreeListView;
            if (treeView == null)
            {
                e.Cancel = true;
                e.Handled = true;
                return;
            }

            if (e.OriginalSource is GridViewHeaderCell)
            {
                e.Cancel = true;
                e.Handled = true;
                return;
            }

            // Selection is switched off while dragging so the drag does not change the selected
            // rows; DataGridSummaryMouseEnter turns it back on.
            dgSummary.CanUserSelect = false;

            var data = DragDropPayloadManager.GeneratePayload(null);
            // All selected rows are dragged, not only the row under the pointer, and the same list
            // feeds the cue and the payload.
            var dragInfo = treeView.SelectedItems.Cast<ProductSummary>().ToList();
            var dragCue = new TreeViewDragCue { Style = Resources["ProductTreeViewDragCueStyle"] as Style, ItemsSource = dragInfo };

            // The payload carries StatusDrag as the target check and StatusDrop as the completion
            // action, so status drop targets can ask about and apply a drop using the "StatusDrag"
            // descriptor.
            var dragPayload = new DragPayload()
            {
                Descriptor = "StatusDrag",
                Payload = dragInfo,
                OnDropTargetCheck = StatusDrag,
                OnDropComplete = StatusDrop
            };

            // Stored under "DragData" and "DragCUE", the keys the drag-over, drop, leave and
            // completed handlers use to read them back.
            data.SetData("DragData", dragPayload);
            data.SetData("DragCUE", dragCue);
            e.Data = data;
            e.DragVisual = dragCue;
            e.AllowedEffects = DragDropEffects.All;
            // Offsetting the visual by the start point keeps the cue at the same position relative
            // to the pointer as where the drag began.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.Handled = true;
            dgSummary.CanUserSelect = false;
        }

        /// <summary>
        /// Walks from dropTarget through each ParentRow and returns true when a row's Item is the
        /// same object as originalSource; a null dropTarget gives false.
        /// </summary>
        private bool IsChildOf(TreeListViewRow dropTarget, object originalSource)
        {
            for (var row = dropTarget; row != null; row = row.ParentRow)
            {
                if (row.Item == originalSource)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts from no effect and handled, so every early return below refuses the drop.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            // The target row is the element under the pointer itself or its nearest
            // TreeListViewRow ancestor.
            var destinationRow = e.OriginalSource as TreeListViewRow ?? (e.OriginalSource as FrameworkElement).ParentOfType<TreeListViewRow>();

            if (IsChildOf(destinationRow, e.OriginalSource))
            {
                return;
            }

            var destinationInfo = (e.OriginalSource as FrameworkElement).DataContext;
            var cue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
            if (cue == null)
            {
                return;
            }

            // The pointer must be over an element whose DataContext is a ProductSummary; anything
            // else shows the cue as not droppable.
            if (!(destinationInfo is ProductSummary))
            {
                cue.IsDropPossible = false;
                cue.DragActionContent = null;
                return;
            }

            var dragPayload = DragDropPayloadManager.GetDataFromObject(e.Data, "DragData") as DragPayload;
            var productSummaries = dragPayload.Payload as IEnumerable<ProductSummary>;
            var destinationProduct = (destinationInfo as ProductSummary);

            // A drop onto one of the dragged products is refused.
            if (productSummaries.Any(productSummary => (destinationProduct.Product_Idn == productSummary.Product_Idn)))
            {
                return;
            }

            // If any dragged product reports CanNormalize as false, the whole drag is refused.
            if (productSummaries.Any(productSummary => (!productSummary.CanNormalize())))
            {
                cue.IsDropPossible = false;
                cue.DragActionContent = null;
                return;
            }

            // The target group is the row itself when it is a product group, or its parent when it
            // is a child; for example, dropping on child C of group G makes G the target.
            ProductSummary parentDestinationProduct = null;
            if (destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup ||
                destinationProduct.ParentProduct != null)
            {
                parentDestinationProduct = destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup ? destinationProduct : destinationProduct.ParentProduct;
            }
            // Distinct parent groups of the dragged products, compared by Product_Idn; dragging X
            // and Y from G1 and Z from G2 gives the list G1, G2, while top-level products add
            // nothing.
            var parentProducts = new List<ProductSummary>();
            foreach(var sourceProduct in productSummaries)
            {
                if(sourceProduct.ParentProduct != null)
                {
                    var product = sourceProduct;
                    if(!parentProducts.Any(parentProduct => parentProduct.Product_Idn == product.ParentProduct.Product_Idn))
                    {
                        parentProducts.Add(sourceProduct.ParentProduct);
                    }
                }
            }

            // Users without edit rights never get a drop, but the group data above is still
            // computed before this check.
            if (!Globals.Instance.HasEditRight)
            {
                RemoveDropTargetHighlight();
                return;
            }

            // Over a group or group member the drop moves the products into the target group,
            // refused when CanDrop finds the target among their current parents.
            if (destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup || destinationProduct.ParentProduct != null)
            {
                if (parentDestinationProduct == null || !CanDrop(parentProducts, parentDestinationProduct))
                {
                    RemoveDropTargetHighlight();
                    return;
                }

                // The cue text reports the number of dragged products and the target group's name.
                cue.DragActionContent = string.Format(StringResources.MoveProductsToProductGroupTemplate, productSummaries.Count(),
                                                      parentDestinationProduct.ProductName);
                AddDropTargetHighlight(destinationRow);
                cue.IsDropPossible = true;
                e.Effects = DragDropEffects.Move;
            }
            else if(parentProducts.Count > 0)
            {
                cue.DragActionContent = string.Format(StringResources.RemoveProductsFromProductGroupTemplate, productSummaries.Count());
                cue.IsDropPossible = true;
                e.Effects = DragDropEffects.Move;
            }
            else if(destinationProduct == null)
            {
                MarkDropImpossible(cue);
                cue.DragActionContent = null;
                cue.IsDropPossible = false;
            }
            else
            {
                MarkDropImpossible(cue);
                cue.DragActionContent = null;
                cue.IsDropPossible = false;
            }
        }

        /// <summary>
        /// Reacts only when the leave comes from the border around the grid, resetting the cue and
        /// the row highlight.
        /// </summary>
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            if (sender is Border && (sender as Border).Name == "dgSummaryViewBorder")
            {
                var cue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
                if (cue != null)
                {
                    cue.IsDropPossible = false;
                    cue.DragActionContent = null;
                }
                RemoveDropTargetHighlight();
            }
        }

        /// <summary>
        /// Marks the feedback event handled and does nothing else.
        /// </summary>
        private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Stops drag-info events while a drag is in progress unless the drag began on a column
        /// header.
        /// </summary>
        private void RadGridViewOnDragInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Source is GridViewHeaderCell)
            {
                return;
            }

            if (e.Options.Status == DragDropState.DragInProgress)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears the highlight before deciding, so the target row is repainted normally whatever
        /// the outcome.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            RemoveDropTargetHighlight();

            var destinationRow = e.OriginalSource as FrameworkElement;
            var destinationInfo = destinationRow.DataContext;
            // Dropping onto an element without a ProductSummary context only resets the cue.
            if (!(destinationInfo is ProductSummary))
            {
                var cue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
                cue.IsDropPossible = false;
                cue.DragActionContent = null;
                return;
            }

            var dragPayload = DragDropPayloadManager.GetDataFromObject(e.Data, "DragData") as DragPayload;
            var productSummaries = dragPayload.Payload as IEnumerable<ProductSummary>;
            var destinationProduct = (destinationInfo as ProductSummary);

            // Same parent-group derivation as in OnDragOver, recomputed because drag-over results
            // are not stored between events.
            ProductSummary parentDestinationProduct = null;
            if (destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup ||
                destinationProduct.ParentProduct != null)
            {
                parentDestinationProduct = destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup ? destinationProduct : destinationProduct.ParentProduct;
            }
            var parentProducts = new List<ProductSummary>();
            foreach (var sourceProduct in productSummaries)
            {
                if (sourceProduct.ParentProduct != null)
                {
                    var product = sourceProduct;
                    if (!parentProducts.Any(parentProduct => parentProduct.Product_Idn == product.ParentProduct.Product_Idn))
                    {
                        parentProducts.Add(sourceProduct.ParentProduct);
                    }
                }
            }

            ICommand command;
            // Into a group, or onto a group member, adds the products to the target group; onto a
            // top-level product, products that have parents are removed from their groups; any
            // other case does nothing.
            if (destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup || destinationProduct.ParentProduct != null)
            {
                if (parentDestinationProduct == null || !CanDrop(parentProducts, parentDestinationProduct))
                {
                    return;
                }

                command = new DragAddToExistingProductGroupCommand(productSummaries, parentDestinationProduct);
            }
            else if(parentProducts.Count > 0)
            {
                command = new DragRemoveProductsfromParentProductGroupsCommand(productSummaries);
            }
            else
            {
                return;
            }

            // Both commands receive the refresh command as their parameter.
            if (command.CanExecute(model.RefreshProductsCommand))
            {
                command.Execute(model.RefreshProductsCommand);
            }
        }

        /// <summary>
        /// Answers the older drop-destination query: only a row whose product is among the dragged
        /// products gives false, and every other case gives true.
        /// </summary>
        private void RadGridViewOnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            if(e.Options.Source is GridViewHeaderCell || e.Options.Destination is GridViewHeaderCell)
            {
                return;
            }

            if (e.Options.Status == DragDropState.DropDestinationQuery)
            {
                // Targets that are not grid rows, payloads that are not product lists, and lists
                // with a product whose CanNormalize is false are all answered true here.
                if(e.Options.Destination is GridViewRow)
                {
                    var destination = (GridViewRow) e.Options.Destination;
                    var dragPayload = e.Options.Payload as IDragPayload;
                    if(dragPayload == null)
                    {
                        e.QueryResult = true;
                        e.Handled = true;
                        return;
                    }

                    var productSummaries = dragPayload.Payload as IEnumerable<ProductSummary>;
                    if (productSummaries == null)
                    {
                        e.QueryResult = true;
                        e.Handled = true;
                        return;
                    }

                    if (productSummaries.Any(productSummary => (!productSummary.CanNormalize())))
                    {
                        e.QueryResult = true;
                        e.Handled = true;
                        return;
                    }

                    if (destination.Item is ProductSummary)
                    {
                        var destinationProduct = (destination.Item as ProductSummary);
                        // For example, dragging products with ids 3 and 5 over the row for product
                        // 5 gives false, and over product 7 gives true.
                        var sourceEqualsDestination =
                            productSummaries.Any(
                                productSummary => (destinationProduct.Product_Idn == productSummary.Product_Idn));
                        e.QueryResult = !sourceEqualsDestination;
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        e.QueryResult = true;
                        e.Handled = true;
                        return;
                    }
                } 
                else
                {
                    e.QueryResult = true;
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Runs when the drag ends whatever the outcome, leaving the shared cue reset for the next
        /// drag.
        /// </summary>
        private void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
        {
            var cue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
            cue.IsDropPossible = false;
            cue.DragActionContent = null;
            e.Handled = true;
        }

        /// <summary>
        /// Older drag-info handler that applies the same rules as OnDragOver and OnDrop, switching
        /// on the drag status rather than on separate events.
        /// </summary>
        private void RadGridViewOnDropInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Source is GridViewHeaderCell || e.Options.Destination is GridViewHeaderCell)
            {
                return;
            }

            var dragPayload = e.Options.Payload as IDragPayload;
            if(dragPayload == null)
            {
                return;
            }

            var productSummaries = dragPayload.Payload as IEnumerable<ProductSummary>;
            var dropCue = e.Options.DragCue as TreeViewDragCue;

            if (productSummaries == null || dropCue == null)
            {
                return;
            }

            if (productSummaries.Any(productSummary => (!productSummary.CanNormalize())))
            {
                dropCue.IsDropPossible = false;
                dropCue.DragActionContent = null;
                return;
            }

            GridViewRow destinationRow = null;
            ProductSummary destinationProduct = null;
            ProductSummary parentDestinationProduct = null;
            // A destination that is not a grid row leaves destinationProduct null, so only the
            // remove-from-groups case can apply.
            if (e.Options.Destination is GridViewRow)
            {
                destinationRow = (GridViewRow)e.Options.Destination;
                if(!(destinationRow.Item is ProductSummary))
                {
                    dropCue.IsDropPossible = false;
                    dropCue.DragActionContent = null;
                    return;
                }

                destinationProduct = destinationRow.Item as ProductSummary;
                if (destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup || destinationProduct.ParentProduct != null)
                {
                    parentDestinationProduct = destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup ? destinationProduct : destinationProduct.ParentProduct;
                }
            }

            var parentProducts = new List<ProductSummary>();
            foreach (var sourceProduct in productSummaries)
            {
                if (sourceProduct.ParentProduct != null)
                {
                    var product = sourceProduct;
                    if (!parentProducts.Any(parentProduct => parentProduct.Product_Idn == product.ParentProduct.Product_Idn))
                    {
                        parentProducts.Add(sourceProduct.ParentProduct);
                    }
                }
            }

            // DropPossible updates the cue and highlight, DropImpossible clears them, DropComplete
            // runs the command, and every other status only removes the highlight.
            switch (e.Options.Status)
            {
                case DragDropState.DropPossible:
                    if (!Globals.Instance.HasEditRight)
                    {
                        MarkDropImpossible(dropCue);
                        break;
                    }

                    if (destinationProduct != null &&
                        (destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup || destinationProduct.ParentProduct != null))
                    {
                        if (parentDestinationProduct == null || !CanDrop(parentProducts, parentDestinationProduct))
                        {
                            MarkDropImpossible(dropCue);
                            break;
                        }

                        dropCue.DragActionContent = string.Format(StringResources.MoveProductsToProductGroupTemplate, productSummaries.Count(),
                                                      parentDestinationProduct.ProductName);
                        AddDropTargetHighlight(destinationRow);
                    }
                    else if(parentProducts.Count > 0)
                    {
                        dropCue.DragActionContent = string.Format(StringResources.RemoveProductsFromProductGroupTemplate, productSummaries.Count());
                    }
                    else
                    {
                        MarkDropImpossible(dropCue);
                        break;
                    }

                    // Reached only in the group-move and remove-from-groups cases; the other cases
                    // break out earlier.
                    dropCue.IsDropPossible = true;
                    break;
                case DragDropState.DropImpossible:
                    RemoveDropTargetHighlight();
                    dropCue.DragActionContent = null;
                    dropCue.IsDropPossible = false;
                    break;
                case DragDropState.DropComplete:
                    {
                        RemoveDropTargetHighlight();
                        ICommand command;
                        if (destinationProduct != null &&
                            (destinationProduct.DalsalorProduct == (int?)DALSALORProductType.ProductGroup || destinationProduct.ParentProduct != null))
                        {
                            if (parentDestinationProduct == null || !CanDrop(parentProducts, parentDestinationProduct))
                            {
                                return;
                            }

                            command = new DragAddToExistingProductGroupCommand(productSummaries, parentDestinationProduct);
                        }
                        else if(parentProducts.Count > 0)
                        {
                            command = new DragRemoveProductsfromParentProductGroupsCommand(productSummaries);
                        }
                        else
                        {
                            return;
                        }

                        if (command.CanExecute(model.RefreshProductsCommand))
                        {
                            command.Execute(model.RefreshProductsCommand);
                        }
                    }
                    break;
                default:
                    RemoveDropTargetHighlight();
                    break;
            }
        }

        /// <summary>
        /// Drop-target check for status targets: returns a DropInfo that is not droppable unless
        /// the payload is a product list, the user has edit rights and the descriptor is one of the
        /// three known statuses.
        /// </summary>
        private IDropInfo StatusDrag(string targetDescriptor, object payload)
        {
            var dropInfo = new DropInfo
                               {
                                   IsDropPossible = false,
                                   DragActionContent = null
                               };

            if (!(payload is IEnumerable<ProductSummary>))
            {
                return dropInfo;
            }

            if (!Globals.Instance.HasEditRight)
            {
                return dropInfo;
            }

            var productSummaries = payload as IEnumerable<ProductSummary>;
            // When any dragged product has Removed status, the cue text says the products will be
            // re-added as well as given the new status.
            var adminRemoved = productSummaries.Any(productSummary => productSummary.ProductStatus == (int)ProductStatus.Removed);
            string statusText;
            switch (targetDescriptor)
            {
                case "Monitored":
                    statusText = StringResources.Monitored;
                    break;
                case "Discovered":
                    statusText = StringResources.Discovered;
                    break;
                case "Ignored":
                    statusText = StringResources.Ignored;
                    break;
                default:
                    return dropInfo;
            }

            dropInfo.IsDropPossible = true;
            // For example, three products dropped on "Ignored" with none removed use the
            // change-status template with the count 3 and the Ignored text.
            dropInfo.DragActionContent = adminRemoved ? string.Format(StringResources.RemoveAndChangeStatusOnProductsTemplate, productSummaries.Count(), statusText) : string.Format(StringResources.ChangeStatusOnProductsTemplate, productSummaries.Count(), statusText);

            return dropInfo;
        }

        /// <summary>
        /// Completion callback for status targets: maps the descriptor to a ProductAction and runs
        /// the move command; unknown descriptors or non-list payloads do nothing.
        /// </summary>
        public void StatusDrop(string targetDescriptor, object payload)
        {
            ProductAction productAction;
            switch (targetDescriptor)
            {
                case "Monitored":
                    productAction = ProductAction.Monitored;
                    break;
                case "Discovered":
                    productAction = ProductAction.Discovered;
                    break;
                case "Ignored":
                    productAction = ProductAction.Ignored;
                    break;
                default:
                    return;
            }

            if (!(payload is IEnumerable<ProductSummary>))
            {
                return;
            }

            var cmd = new DragMoveProductsToStatusCommand(payload as IEnumerable<ProductSummary>, productAction);

            if (cmd.CanExecute(null))
            {
                // The command's events use the same handlers as the model's, so success reloads
                // the list and failure shows the error dialog.
                cmd.OnSetSelectedProductsActionCompleted += OnSetSelectedProductsActionCompleted;
                cmd.OnSetSelectedProductsActionError += OnSetSelectedProductsActionError;

                cmd.Execute(null);
            }
        }

        /// <summary>
        /// Leaves DragActionContent as it is; callers that need the cue text cleared set it
        /// themselves.
        /// </summary>
        private void MarkDropImpossible(TreeViewDragCue cue)
        {
            cue.IsDropPossible = false;
            RemoveDropTargetHighlight();
        }

        /// <summary>
        /// Only the row held in _oldRow is repainted, with the transparent brush.
        /// </summary>
        private void RemoveDropTargetHighlight()
        {
            if (_oldRow != null)
            {
                _oldRow.Background = Constants.TransparentBackgroundBrush;
                _oldRow = null;
            }
        }

        /// <summary>
        /// Clears the previous highlight, then paints the given grid row and records it in
        /// oldDropRow; a null row leaves nothing painted.
        /// </summary>
        private void AddDropTargetHighlight(GridViewRow destinationRow)
        {
            RemoveDropTargetHighlight();
            if (destinationRow == null)
                return;

            oldDropRow = destinationRow;
            destinationRow.Background = Constants.DropTargetHighlightBrush;
        }

        /// <summary>
        /// Clearing first keeps at most one tree row highlighted, the one held in _oldRow.
        /// </summary>
        private void AddDropTargetHighlight(TreeListViewRow row)
        {
            RemoveDropTargetHighlight();

            if (row == null)
                return;

            this._oldRow = row;
            this._oldRow.Background = Constants.DropTargetHighlightBrush;
        }

        /// <summary>
        /// Returns false when the target group is already a parent of any dragged product, by
        /// Product_Idn. For example, parents G1 (id 5) and G2 (id 8) with target id 5 give false,
        /// and with target id 9 give true.
        /// </summary>
        private static bool CanDrop(IList<ProductSummary> parentProducts, ProductSummary parentDestinationProduct)
        {
            if (parentProducts.Count == 1 && (parentProducts[0].Product_Idn == parentDestinationProduct.Product_Idn))
            {
                return false;
            }

            if (parentProducts.Any(parentProduct => parentProduct.Product_Idn == parentDestinationProduct.Product_Idn))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With text present the button clears both the box and the filter before searching, so
        /// clicking it removes the search; with no text it simply runs a search.
        /// </summary>
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            if(!String.IsNullOrEmpty(tbSearch.Text))
            {
                tbSearch.Text = String.Empty;
                filtersModel.TheProductSearchFilterViewModel.TextFilter = String.Empty;
            }
            TbSearchKeyUp(sender, null);
            filtersModel.Search();
        }

        /// <summary>
        /// When a product group row starts to expand and has no contained products yet, its members
        /// are requested from the model; a group that already holds members is not fetched again.
        /// </summary>
        private void DgSummaryRowIsExpandedChanging(object sender, RowCancelEventArgs e)
        {
            var productSummary = e.Row.Item as ProductSummary;
            if (productSummary != null)
            {
                if (productSummary.DalsalorProduct == (int?)DALSALORProductType.ProductGroup)
                {
                    if (productSummary.ContainedProducts == null || productSummary.ContainedProducts.Count == 0)
                    {
                        model.GetProductGroup(productSummary);
                    }
                }
            }
        }
    }
}
