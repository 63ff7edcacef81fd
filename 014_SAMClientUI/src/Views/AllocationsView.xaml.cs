/*
 * Code-behind for the allocations tree list, bound to the shared allocations view model taken from
 * the view-model locator. The constructor wires the model's load, export and print events to
 * dialogs and to export helpers, but only outside design mode. Keystrokes on the tree build a
 * type-ahead prefix that selects the first allocation whose name starts with it; a one-second
 * timer clears the prefix. The model's ExpandedAllocations list is kept in step with expand and
 * collapse, and after each reload it is used to re-expand computer group rows. Selection changes
 * are copied into the model, and the search box swaps its button between search and clear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Telerik.Windows;
using Telerik.Windows.Controls;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using Telerik.Windows.Controls.GridView;
using SAM.Client.UI.ViewModel;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using SAM.Client.UI.Enumerations;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using Telerik.Windows.Controls.TreeListView;

namespace SAM.Client.UI.Views
{
    ///<summary>
    /// The view for listing allocation
    ///</summary>
    public partial class AllocationsView
    {
        /// <summary>
        /// True while the search button shows the clear image; UpdateSearchButton checks it so the
        /// image and tooltip change only when the filter switches between empty and non-empty.
        /// </summary>
        private bool clearSearch;
        private readonly BitmapImage searchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/search16.png", UriKind.RelativeOrAbsolute));
        private readonly BitmapImage clearSearchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Clear16.png", UriKind.RelativeOrAbsolute));
        /// <summary>
        /// Runs on a thread-pool thread, one second after the last type-ahead key, and clears the
        /// prefix held in sbTypedName.
        /// </summary>
        private System.Threading.Timer typingTimer;
        private readonly StringBuilder sbTypedName = new StringBuilder();
        

        private AllocationsViewModel model;

        public AllocationsViewModel Model
        {
            // Fetched from the locator on first access and cached; the constructor reads Model
            // before it uses the field, so the field is set by the time it is used.
            get { return model ?? (model = ViewModelLocator.AllocationsViewModelStatic); }
        }

        public AllocationsView()
        {
            InitializeComponent();

            // set the data context
            DataContext = Model;

            // In design mode only the data context is set, and no event handlers are attached.
            if (!Model.IsInDesignMode)
            {
                Loaded += AllocationsViewLoaded;
                
                model.OnGetAllocationsError += GetAllocationsError;

                // TwoWay binding for the search button
                var searchTextBinding = new Binding("Text")
                {
                    Source = model,
                    Mode = BindingMode.TwoWay,
                    Path = new PropertyPath("SearchText")
                };
                // The binding is created in code; TbSearchKeyUp pushes the box text to the source
                // by hand on every key release.
                tbSearch.SetBinding(TextBox.TextProperty, searchTextBinding);
                tbSearch.KeyUp += TbSearchKeyUp;

                // Handle for double-click
                AllocationsTreeListView.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(AllocationsTreeListViewOnCellDoubleClick), true);

                AllocationsTreeListView.KeyUp += AllocationsTreeListViewKeyUp;
                Model.PropertyChanged += ModelPropertyChanged;

                model.OnExportAllocations += OnExportSelectedProducts;
                model.OnExportAllocationsCompleted += ExportAllocationsCompleted;
                model.OnExportAllocationsError += ExportAllocationsError;
                model.OnPrintAllocationsError += PrintAllocationsError;
            }
        }

        private void AllocationsTreeListViewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // An empty or null result means the key has no text for type-ahead, so it is ignored.
            string key = Utils.PressedKey(e.Key);
            if (string.IsNullOrEmpty(key))
                return;
            // Keys pressed with Ctrl or Alt are treated as shortcuts and do not extend the prefix.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
                return;

            // For example, pressing "a" then "d" within a second makes the prefix "ad", which
            // selects the first allocation whose name starts with "ad", ignoring case.
            sbTypedName.Append(key);
            HighlightMatchingEntry(sbTypedName.ToString());

            // The first key creates the timer with a 1000 ms due time; later keys call Change to
            // restart the countdown, so the prefix lasts until one second after the last key.
            if (typingTimer == null)
            {
                var timercb = new System.Threading.TimerCallback(ClearTypedName);
                typingTimer = new System.Threading.Timer(timercb, null, 1000, 1000);
            }
            else
            {
                typingTimer.Change(1000, 1000);
            }
        }

        private void HighlightMatchingEntry(string key)
        {
            if ((model.Allocations != null) && (model.Allocations.Count > 0))
            {
                try
                {
                    // First throws when nothing matches, and the empty catch swallows that, so a
                    // prefix with no match leaves the selection unchanged.
                    AllocationStatusViewModel matchedItem =
                        model.Allocations.First(
                            man => man.Name.StartsWith(key, StringComparison.CurrentCultureIgnoreCase));

                    if (matchedItem != null)
                    {
                        // The selection is reset, the row is scrolled into view and then selected.
                        // Focus returns to the tree so that further keys still reach
                        // AllocationsTreeListViewKeyUp.
                        AllocationsTreeListView.SelectedItem = null;
                        AllocationsTreeListView.ScrollIntoView(matchedItem);
                        AllocationsTreeListView.SelectedItem = matchedItem;
                        AllocationsTreeListView.Focus();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void ClearTypedName(Object state)
        {
            // BeginInvoke moves the dispose and the clear onto the UI thread, the same thread
            // where KeyUp appends to the buffer and creates the timer.
            Dispatcher.BeginInvoke(
                        (System.Action)(() =>
                        {
                            if (typingTimer != null)
                            {
                                typingTimer.Dispose();
                                typingTimer = null;
                            }
                            sbTypedName.Clear();

                        }));
        }

        public void AllocationsViewLoaded(object sender, RoutedEventArgs e)
        {
            // The tree gets focus on load so that type-ahead keys reach it without a click first.
            AllocationsTreeListView.Focus();
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SearchText":
                    // This keeps the button in sync when the model changes SearchText itself, not
                    // only when the user types.
                    UpdateSearchButton(model.SearchText);
                    break;
                case "AllocationsLoadingState":
                    // When the data is loaded, expand the nodes that were previously expanded
                    if (model.AllocationsLoadingState != DataViewState.LoadedWithData)
                        break;
                    if ((model.ExpandedAllocations != null) && (model.ExpandedAllocations.Count > 0))
                    {
                        var expandedAllocations = new List<AllocationStatusViewModel>();
                        // The stored entries belong to the previous load. Each one is matched by
                        // SLM_ComputerGroup_Idn to a ComputerGroup item in the new Allocations,
                        // and that item is expanded and collected. Entries with no match are
                        // dropped, so afterwards the list holds only current objects.
                        foreach (AllocationStatusViewModel a in model.ExpandedAllocations)
                        {
                            AllocationStatusViewModel viewModel =
                                model.Allocations.FirstOrDefault(
                                    (AllocationStatusViewModel po) =>
                                    ((po.AllocationType == AllocationType.ComputerGroup) &&
                                    (po.ComputerGroupSummary.SLM_ComputerGroup_Idn == a.ComputerGroupSummary.SLM_ComputerGroup_Idn)));

                            if (viewModel != null)
                            {
                                AllocationsTreeListView.ExpandHierarchyItem(viewModel);
                                expandedAllocations.Add(viewModel);

                            }
                        }

                        // repopulate the expanded products
                        model.ExpandedAllocations = expandedAllocations;            
                    }
                    // Forces a layout pass so the rows expanded above are arranged before the
                    // handler returns.
                    AllocationsTreeListView.UpdateLayout();
                    break;
            }
        }

        private void GetAllocationsError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadAllocations, StringResources.ErrorTitle);
        }

        private void AllocationsTreeListView_RowIsExpandedChanging(object sender, RowCancelEventArgs e)
        {
            if (e.Row is TreeListViewRow)
            {
                var dataElement = e.Row.Item as AllocationStatusViewModel;
                if (dataElement == null) return;

                // The event fires before the change, so IsExpanded still holds the old state;
                // false means the row is about to expand.
                if (!((TreeListViewRow)e.Row).IsExpanded)
                {
                    // The row is added only if no stored entry has the same computer group id, so
                    // expanding again does not create duplicates.
                    if (model.ExpandedAllocations.All((AllocationStatusViewModel a) => a.ComputerGroupSummary.SLM_ComputerGroup_Idn != dataElement.ComputerGroupSummary.SLM_ComputerGroup_Idn))
                    {
                        model.ExpandedAllocations.Add(dataElement);
                    }

                    // Children are requested only for NormalizedProduct rows that have none yet,
                    // so expanding an already loaded row makes no new call.
                    if ((dataElement.ChildStatuses == null || dataElement.ChildStatuses.Count == 0) && dataElement.AllocationType == AllocationType.NormalizedProduct)
                    {
                        Model.GetContainedProductAllocationsByComputerGroup(dataElement);                        
                    }
                }
                else
                {
                    // The id match only decides whether to call Remove, which then looks for this
                    // same dataElement instance in the list.
                    if (model.ExpandedAllocations.FirstOrDefault((AllocationStatusViewModel a) => a.ComputerGroupSummary.SLM_ComputerGroup_Idn == dataElement.ComputerGroupSummary.SLM_ComputerGroup_Idn) != null)
                    {
                        model.ExpandedAllocations.Remove(dataElement);
                    }
                }
            }
        }

        private void AllocationsTreeListView_MouseEnter(object sender, MouseEventArgs e)
        {
            // Selection is switched on each time the pointer enters the tree.
            AllocationsTreeListView.CanUserSelect = true;
        }

        // Handle the double-click event
        void AllocationsTreeListViewOnCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            // Only double clicks that come from a GridViewCell open details, and only when
            // DetailsCommand allows it.
            if (!(args.OriginalSource is GridViewCell)) return;
            if (Model.DetailsCommand.CanExecute(null))
                Model.DetailsCommand.Execute(null);
        }

        private void AllocationsTreeListView_SelectionChanged(object sender, SelectionChangeEventArgs args)
        {
            List<AllocationStatusViewModel> selectedConfiguration = 
                AllocationsTreeListView.SelectedItems.Cast<AllocationStatusViewModel>().Select(psd => psd).ToList();
            // The model gets a new collection on each change, and the two print commands are asked
            // to re-check CanExecute against the new selection.
            model.SelectedAllocations = new ObservableCollection<AllocationStatusViewModel>(selectedConfiguration);
            model.PrintCommand.RaiseCanExecuteChanged();
            model.PrintSelectedProductAllocationsReportCommand.RaiseCanExecuteChanged();
        }

        //Allocations export
        void OnExportSelectedProducts(object sender, EventArgs e)
        {

            // When every row is selected, the export uses Items instead. For example, with 5 of 5
            // selected all Items are exported; with none selected but rows present, an empty
            // collection is passed.
            if (AllocationsTreeListView.SelectedItems.Count == AllocationsTreeListView.Items.Count)
            {
                OnExportAllProducts(sender, e);
                return;
            }

            List<AllocationStatusViewModel> selectedConfiguration =
                    AllocationsTreeListView.SelectedItems.Cast<AllocationStatusViewModel>().Select(psd => psd).ToList();
            Model.Export(new ObservableCollection<AllocationStatusViewModel>(selectedConfiguration));
        }

        private void OnExportAllProducts(object sender, EventArgs e)
        {
            List<AllocationStatusViewModel> selectedConfiguration = 
                     AllocationsTreeListView.Items.Cast<AllocationStatusViewModel>().Select(psd => psd).ToList();
            Model.Export(new ObservableCollection<AllocationStatusViewModel>(selectedConfiguration));
        }


        public void ExportAllocationsCompleted(object sender, StringEventArgs args)
        {
            Globals.Instance.ShowSuccessDialog(
                string.Format(StringResources.ExportAllocationsSuccessTemplate, args.TheString), StringResources.ExportAllocationsTitle, null);
        }

        public void ExportAllocationsError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToExportAllocationsError, StringResources.ExportAllocationsTitle);
        }

        public void PrintAllocationsError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToShowReport, StringResources.ErrorTitle);
        }

        /// <summary>
        /// Handler for the search button Click event
        /// </summary>
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            // When the box has text, the button acts as clear and empties both the box and
            // SearchText. The reload then runs in every case, so with an empty box the click
            // simply searches again.
            if (!string.IsNullOrEmpty(tbSearch.Text))
            {
                tbSearch.Text = string.Empty;
                Model.SearchText = string.Empty;
            }
            // With null args TbSearchKeyUp returns at its first check.
            TbSearchKeyUp(sender, null);
            Model.ClearAndGetAllocations();
        }

        private void TbSearchKeyUp(object sender, KeyEventArgs e)
        {
            if (e == null) return;
            // The box text is pushed to SearchText on every key release, so the model already has
            // the current text when Return triggers the reload.
            var bindingExpression = tbSearch.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateSource();

            UpdateSearchButton(tbSearch.Text);

            // On enter, search
            if (e.Key == Key.Return)
            {
                Model.ClearAndGetAllocations();
            }
        }

        private void UpdateSearchButton(string filter)
        {
            // The clearSearch flag makes repeated calls with the same kind of text do nothing.
            if (string.IsNullOrEmpty(filter))
            {
                // Make the button into a search button
                if (clearSearch)
                {
                    System.Windows.Controls.ToolTipService.SetToolTip(hlSearchButton, StringResources.SearchToolTip);
                    hlSearchButtonImage.Source = searchImage;
                    clearSearch = false;
                }
            }
            else
            {
                // Make the button into a clear filter button
                if (!clearSearch)
                {
                    System.Windows.Controls.ToolTipService.SetToolTip(hlSearchButton, StringResources.ClearSearchToolTip);
                    hlSearchButtonImage.Source = clearSearchImage;
                    clearSearch = true;
                }
            }
        }

        private void ctxMenuSummary_Opened(object sender, RoutedEventArgs e)
        {
            var contextMenu = (RadContextMenu)sender;
            contextMenu.HandleOpenedEvent(AllocationsTreeListView);
        }


        private void ActionsMenuClick(object sender, RadRoutedEventArgs e)
        {
            // Closes the actions drop-down once one of its menu items has been clicked.
            ddbActions.IsOpen = false;
        }


    }
}
