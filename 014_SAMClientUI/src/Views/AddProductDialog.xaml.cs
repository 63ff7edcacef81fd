using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using System.Windows.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// AddProductDialog is for the UI that gets all products.
    /// </summary>
    public partial class AddProductDialog : LDRadWindow, IDialog
    {
        private readonly AddProductDialogViewModel model;

        /// <summary>
        /// Initializes a new instance of the AddProductDialog class.
        /// </summary>
        /// <param name="viewModel">ViewModel to base UI display off of.</param>
        /// <param name="title">Title to display in dialog title bar.</param>
        /// <param name="showOnlyMonitoredCheckbox">Flag used to enable the inclusion of the "Only monitored" checkbox.</param>
        public AddProductDialog(AddProductDialogViewModel viewModel, string title, Boolean showOnlyMonitoredCheckbox)
        {
            InitializeComponent();
            // The checkbox is collapsed rather than removed, and its handlers check visibility so
            // a hidden checkbox never changes IncludeDiscovered or starts a search.
            if (!showOnlyMonitoredCheckbox)
            {
                this.cbShowOnlyMonitored.Visibility = Visibility.Collapsed;
            }
            model = viewModel;

            DataContext = model;
            Header = title;

            this.tbNoSelectedProductsMessage.Foreground = Common.Constants.ErrorTextBrush;

            // Don't start contains auto complete search until at least 3 chars typed in.
            acProductSearch.MinimumPopulateDelay = 300;
            // With a prefix length of 3, typing "ab" starts no search but "abc" does, after the
            // 300 ms delay.
            acProductSearch.MinimumPrefixLength = 3;

            // Don't start does not contain auto complete search until at least 1 char (any)
            // typed in..this one happen quick if user happens to click in the box.
            acProductNotSearch.MinimumPopulateDelay = 300;

            // Handlers are attached only at run time so the designer never subscribes to model
            // events.
            if (!model.IsInDesignMode)
            {
                KeyDown += AddProductDialogKeyDown;
                Loaded += AddProductDialogLoaded;
                Closed += OnDialogClosed;
                model.OnGetProductsCompleted += GetProductsCompleted;
                model.OnGetProductsError += GetProductsError;
            }
        }

        private void AddProductDialogKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !acProductSearch.IsKeyboardFocusWithin && !acProductNotSearch.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                // Passing nulls is harmless because OkButtonClick never reads its sender or event
                // arguments; Enter outside the search boxes means OK here.
                OkButtonClick(null, null);
            }
        }

        private void SearchKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                // Enter in a search box runs the search at once instead of waiting for the
                // populate delay.
                SearchButtonClick(sender, e);
            }
        }

        private void AddProductDialogLoaded(object sender, RoutedEventArgs e)
        {
            acProductSearch.Focus();
        }

        private void OnDialogClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            // Each subscription made in the constructor is removed here so the model does not keep
            // the closed dialog alive through its events.
            KeyDown -= AddProductDialogKeyDown;
            Loaded -= AddProductDialogLoaded;
            Closed -= OnDialogClosed;
            model.OnGetProductsCompleted -= GetProductsCompleted;
            model.OnGetProductsError -= GetProductsError;
        }

        #region Event Handlers
        /// <summary>
        /// Event to handle when the search button is clicked.
        /// Call the view model with the strings for contains and doesnotcontain search filters.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="e">Event arguements associated with the event.</param>
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            model.GetProducts(acProductSearch.Text, acProductNotSearch.Text);
        }

        /// <summary>
        /// Event to handle when the selection in the list of products changes.
        /// Update both the ObservableCollection in the model and selected products.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="e">Event arguements associated with the event.</param>
        private void ProductSelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // The cast in the query assumes every selected grid item is a ProductSummaryDetail;
            // any other item type would throw here.
            var selectedProducts = from InventoryService.ProductSummaryDetail psd in dgFiles.SelectedItems
                                   select psd;
            // A fresh collection replaces the model's selection on every change, so the model
            // always mirrors the grid rather than accumulating items.
            model.SelectedProducts = new ObservableCollection<InventoryService.ProductSummaryDetail>(selectedProducts);
            // Any selection change hides the "none selected" message; OK re-checks and shows it
            // again if the selection is still empty.
            tbNoSelectedProductsMessage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Event for when getting the products completes successfully.
        /// Force the select all on the results 
        /// grid so the user can deselect if desired.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="args">Event arguements associated with the event.</param>
        public void GetProductsCompleted(object sender, EventArgs args)
        {
            // Selecting every result lets the user keep all matches by default and deselect those
            // not wanted; this also updates SelectedProducts through ProductSelectionChanged.
            dgFiles.SelectAll();
        }

        /// <summary>
        /// Event for when the call to get the product list errors out.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="args">Event arguements associated with the event.</param>
        public void GetProductsError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, SAM.Client.UI.Resources.StringResources.UnableToReadProductsError, SAM.Client.UI.Resources.StringResources.ErrorTitle);
        }

        /// <summary>
        /// Event for when the show only monitored checkbox is unchecked.  Set the flag to include discovered and call GetProducts.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="e">Event arguements associated with the event.</param>
        private void ShowOnlyMonitoredUnchecked(object sender, RoutedEventArgs e)
        {
            // Need to protect against early checkbox events that don't have a model yet.
            if (model == null || cbShowOnlyMonitored == null || cbShowOnlyMonitored.Visibility != Visibility.Visible)
            {
                return;
            }

            // Unchecking means discovered products are included too, and the list is refreshed at
            // once with the current search texts.
            model.IncludeDiscovered = true;
            SearchButtonClick(sender, e);
        }

        /// <summary>
        /// Event for when the show only monitored checkbox is checked.  Set the flag to NOT include discovered and call GetProducts.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="e">Event arguements associated with the event.</param>
        private void ShowOnlyMonitoredChecked(object sender, RoutedEventArgs e)
        {
            // Need to protect against early checkbox events that don't have a model yet.
            if (model == null || cbShowOnlyMonitored == null || cbShowOnlyMonitored.Visibility != Visibility.Visible)
            {
                return;
            }

            model.IncludeDiscovered = false;
            SearchButtonClick(sender, e);
        }

        private void ProductSearchAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            // Cancelling the populate and clearing ItemsSource keeps the box from showing a
            // suggestion list; typing is used only to trigger the grid search.
            e.Cancel = true;
            acProductSearch.ItemsSource = null;
            acProductSearch.PopulateComplete();
            // The search is posted to the dispatcher so it runs after the auto-complete box has
            // finished its own populate handling, with both boxes' current text.
            Dispatcher.BeginInvoke(new System.Action(() => SearchButtonClick(sender, new RoutedEventArgs())));
        }

        private void ProductNotSearchAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            e.Cancel = true;
            acProductNotSearch.ItemsSource = null;
            acProductNotSearch.PopulateComplete();
            // Typing in the exclusion box re-runs the whole search with both texts, just as the
            // contains box does.
            Dispatcher.BeginInvoke(new System.Action(() => SearchButtonClick(sender, new RoutedEventArgs())));
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            if (!Validate())
            {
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

        #endregion
        #region Private Service Methods

        /// <summary>
        /// Clears all the existing errors, checks for new ones and
        /// updates the UI if there are any.
        /// </summary>
        /// <returns>bool if the UI is valid</returns>
        private bool Validate()
        {
            var valid = true;

            // Validate only wraps the selection check; further checks would each clear valid
            // without stopping the others, so every message is shown.
            if (!ValidateSelectedProducts())
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Checks that at least one product is selected and shows
        /// the message if none is.
        /// </summary>
        /// <returns>bool if at least one product is selected</returns>
        private bool ValidateSelectedProducts()
        {
            // The message is hidden first so it stays visible only while the selection is still
            // empty.
            tbNoSelectedProductsMessage.Visibility = Visibility.Collapsed;

            var valid = true;

            if ((model.SelectedProducts == null) || (model.SelectedProducts.Count == 0))
            {
                tbNoSelectedProductsMessage.Visibility = Visibility.Visible;
                valid = false;
            }

            return valid;
        }
        #endregion

        #region IDialog members

        /// <summary>
        /// Shows the DialogWindow
        /// </summary>
        public void ShowDialog()
        {
            // Setting the main window as owner keeps the modal dialog above it and centred against
            // it.
            Owner = System.Windows.Application.Current.MainWindow;
            base.ShowDialog();
        }
        #endregion
    }
}
