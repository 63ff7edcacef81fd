/*
 * Code-behind for a product group editing panel that shares the static ProductGroupViewModel and
 * keeps its controls in step with the model's SelectedGroup. SelectedGroup's Action drives the
 * Monitored, Discovered and Ignored radio buttons, and checking one of them writes the Action
 * back. The manufacturer box does its own lookups: it sends the typed text as a
 * "GetManufacturersSummary" message. Results come back through messages that are registered in the
 * constructor and unregistered in OnClosed. Typing clears ManufacturerIdn, and picking an item
 * from the drop-down restores it. Contained products are added through AddProductDialog and
 * removed with the Delete key, and OnOk validates the name and the manufacturer.
 */
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for ProductGroupDetailsPanel.xaml
    /// </summary>
    public partial class ProductGroupDetailsPanel
    {
        /// <summary>
        /// The shared view model instance, assigned once in the constructor; every handler reads
        /// and writes SelectedGroup through it.
        /// </summary>
        readonly ProductGroupViewModel model;
        /// <summary>
        /// Set on each AddProductClick and read later by AddProductDialogClosed, so it must still
        /// belong to the dialog whose Closed event fires.
        /// </summary>
        AddProductDialogViewModel addProductDialogViewModel;
        AddProductDialog dialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductGroupDetailsPanel"/> class.
        /// </summary>
        public ProductGroupDetailsPanel()
        {
            InitializeComponent();

            // Set the autocomplete minimum and milliseconds throttle before populate event is fired
            acManufacturer.MinimumPopulateDelay = 300;
            acManufacturer.MinimumPrefixLength = 3;

            model = ViewModelLocator.ProductGroupViewModelStatic;
            DataContext = model;
            // These run before the design-mode return, so the radio buttons and manufacturer box
            // reflect the selection even when no subscriptions are made.
            SetAction();
            SetManufacturer();

            if (model.IsInDesignMode)
                return;

            // Everything below is skipped in design mode, so no model or messenger handlers are
            // attached there.
            model.PropertyChanged += ModelPropertyChanged;
            dgProductGroupDetailsContainedProducts.KeyUp += DataGridContainedProductsKeyUp;

            // The lookup results arrive under a string token, which pairs them with the
            // "GetManufacturersSummary" request sent while populating.
            Messenger.Default.Register<System.Collections.Generic.IEnumerable<AutoCompleteDisplaySummary>>(this, "GetManufacturersSummaryCompleted", GetManufacturersSummaryCompleted);
            Messenger.Default.Register<Exception>(this, "GetManufacturersSummaryError", GetManufacturersSummaryError); 
            
            //if its a new product show label where grid should be
            if (model.NewProductGroup)
            {
                dgContainedProductsMessage.Text = StringResources.NoContainedProductsFound;
            }
        }

        public override void OnClosed()
        {
            // Removes both messenger registrations made in the constructor, so later lookup
            // replies no longer reach this panel's box.
            Messenger.Default.Unregister<System.Collections.Generic.IEnumerable<AutoCompleteDisplaySummary>>(this, GetManufacturersSummaryCompleted);
            Messenger.Default.Unregister<Exception>(this, GetManufacturersSummaryError);

            if (model != null)
            {
                model.PropertyChanged -= ModelPropertyChanged;
            }

            base.OnClosed();
        }

        private void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedGroup":
                    SetAction();
                    SetManufacturer();
                    break;
                case "LoadingContainedProducts":
                    // While contained products load, the grid placeholder shows the loading
                    // status; otherwise it shows the "no contained products" text.
                    dgContainedProductsMessage.Text = model.LoadingContainedProducts ? StringResources.LoadingStatus : StringResources.NoContainedProductsFound;
                    break;
            }
        }

        private void SetAction()
        {
            // With no model or no selection, the panel defaults to Monitored.
            if (model == null || model.SelectedGroup == null)
            {
                rbMonitored.IsChecked = true;
                return;
            }

            // An Action other than these three leaves the radio buttons as they were.
            switch (model.SelectedGroup.Action)
            {
                case ActionType.Monitor: rbMonitored.IsChecked = true;
                    break;
                case ActionType.Discover: rbDiscovered.IsChecked = true;
                    break;
                case ActionType.Ignore: rbIgnored.IsChecked = true;
                    break;
            }
        }

        private void SetManufacturer()
        {
            if (model == null || model.SelectedGroup == null)
                return;

            // With an Idn, a summary item is built so the box holds a real selection; for example,
            // Idn 42 with name "Acme" gives SelectedItem {Acme, 42} and Text "Acme". Without an
            // Idn, only the free-text name is shown, and a null name becomes empty text.
            if (model.SelectedGroup.ManufacturerIdn.HasValue)
            {
                var selecteditem = new AutoCompleteDisplaySummary
                {
                    DisplayName = model.SelectedGroup.ManufacturerName,
                    Idn = model.SelectedGroup.ManufacturerIdn.GetValueOrDefault()
                };
                acManufacturer.SelectedItem = selecteditem;
                acManufacturer.Text = selecteditem.DisplayName;
            }
            else
            {
                acManufacturer.SelectedItem = null;
                acManufacturer.Text = model.SelectedGroup.ManufacturerName ?? string.Empty;
            }
        }

        #region ManufacturerAutoComplete Box
        /// <summary>
        /// Setting Cancel tells the AutoCompleteBox that population will be finished by hand, so
        /// every path must end in PopulateComplete: here when the box is collapsed, otherwise in
        /// the completed or error handler.
        /// </summary>
        private void ManufacturerAutoCompleteBoxPopulating(object sender, System.Windows.Controls.PopulatingEventArgs e)
        {
            //Cancel the async call
            e.Cancel = true;

            if (acManufacturer.Visibility == Visibility.Collapsed)
            {
                acManufacturer.ItemsSource = null;
                acManufacturer.PopulateComplete();
                return;
            }
            
            // Any new search text invalidates a previously picked manufacturer Idn until an item
            // is chosen again.
            if(model.SelectedGroup != null)
                model.SelectedGroup.ManufacturerIdn = null;            

            acManufacturer.ItemsSource = null;

            // Delay the search so that if user is typing quickly we don't spin up too many requests
            acManufacturer.Dispatcher.BeginInvoke((Action)(() =>
            {
                Messenger.Default.Send(acManufacturer.Text, "GetManufacturersSummary");
            }));
        }

        private void GetManufacturersSummaryCompleted(System.Collections.Generic.IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
        {
            acManufacturer.ItemsSource = displaySummaries;
            acManufacturer.PopulateComplete();
        }

        /// <summary>
        /// On a failed lookup the list is emptied and population is still completed, so the box
        /// does not wait for results forever.
        /// </summary>
        private void GetManufacturersSummaryError(Exception e)
        {
            acManufacturer.ItemsSource = null;
            acManufacturer.PopulateComplete();
        }

        /// <summary>
        /// Copying both the name and the Idn from the picked item is what lets CheckManufacturer
        /// match later, as long as the text is not edited afterwards.
        /// </summary>
        private void ManufacturerAutoCompleteBoxDropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            // An item was not selected. 
            if (acManufacturer.SelectionBoxItem == null || !(acManufacturer.SelectionBoxItem is AutoCompleteDisplaySummary))
                return;

            var selected = acManufacturer.SelectionBoxItem as AutoCompleteDisplaySummary;

            if (selected == null)
                return;

            if (model.SelectedGroup != null)
            {
                model.SelectedGroup.ManufacturerName = selected.DisplayName;
                model.SelectedGroup.ManufacturerIdn = selected.Idn;
            }
        }
        #endregion ManufacturerAutoComplete Box

        /// <summary>
        /// Runs for either the name or the version box, then builds the sheet subtitle from both
        /// boxes together and broadcasts it.
        /// </summary>
        private void TextBoxNameVersionTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var textBox = sender as System.Windows.Controls.TextBox;
            if (textBox != null)
            {
                textBox.UpdateTextBinding();
                var sheetSubTitle = Utils.GetProductNameVersion(tbName.Text, tbVersion.Text);
                Messenger.Default.Send(sheetSubTitle, "SheetSubtitleTextChanged");
            }
        }

        private void SubProductDefinitionSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Replaces SelectedProducts with a new collection on every selection change; any
            // selected item that is not a ProductSummary makes Cast throw.
            var selectedContainedProducts = dgProductGroupDetailsContainedProducts.SelectedItems.Cast<ProductSummary>().Select(product => product);
            model.SelectedProducts = new System.Collections.ObjectModel.ObservableCollection<ProductSummary>(selectedContainedProducts);
        }

        /// <summary>
        /// Checks to make sure a manufacturer was selected from the auto complete list and not just typed in.
        /// If text is present that doesn't match the selected manufacturer, a new search is done to find any matches.
        /// </summary>
        private void ManufacturerLostFocus(object sender, RoutedEventArgs e)
        {
            // SelectedGroup must not be null here. On a mismatch, typed text is kept as the name
            // and a lookup by that name is started, while empty text clears the name.
            if (!CheckManufacturer())
            {
                if (!string.IsNullOrEmpty(acManufacturer.Text))
                {
                    model.SelectedGroup.ManufacturerName = acManufacturer.Text;
                    model.GetManufacturerSummaryByName(acManufacturer.Text);
                }
                else
                    model.SelectedGroup.ManufacturerName = null;       
            }
        }

        private void ManufacturerKeyUp(object sender, KeyEventArgs e)
        {
            // Always remove the flag on any key press. When focus is lost, it will check to see if a new Idn was retrieved
            model.SelectedGroup.ManufacturerIdn = null;
        }

        void MonitoredChecked(object sender, RoutedEventArgs e)
        {
            // Only Monitor sets MonitoredProduct; Discover and Ignore both clear it.
            model.MonitoredProduct = true;
            if (model.SelectedGroup != null)
                model.SelectedGroup.Action = ActionType.Monitor;
        }

        void DiscoveredChecked(object sender, RoutedEventArgs e)
        {
            model.MonitoredProduct = false;
            if (model.SelectedGroup != null)
                model.SelectedGroup.Action = ActionType.Discover;
        }

        void IgnoredChecked(object sender, RoutedEventArgs e)
        {
            model.MonitoredProduct = false;
            if (model.SelectedGroup != null)
                model.SelectedGroup.Action = ActionType.Ignore;
        }

        void DataGridContainedProductsKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // Delete does nothing unless the remove command currently allows it.
                if (model.RemoveContainedProductsCommand.CanExecute(null))
                {
                    model.RemoveContainedProductsCommand.Execute(null);
                }
            }
        }

 
        void AddProductClick(object sender, RoutedEventArgs e)
        {
            // The dialog is limited to monitored products, so groups, web products and analytics
            // items cannot be added as contained products.
            addProductDialogViewModel = new AddProductDialogViewModel(ViewModelLocator.Container)
            {
                IncludeMonitored = true,
                IncludeDiscovered = false,
                IncludeIgnored = false,
                IncludeProductGroups = false,
                IncludeWebProducts = false,
                IncludeDataAnalytics = false
            };
            dialog = new AddProductDialog(addProductDialogViewModel, StringResources.AddContainedProductsTitle, true);
            dialog.Closed += AddProductDialogClosed;
            dialog.ShowDialog();
        }

        public void AddProductDialogClosed(object sender, EventArgs e)
        {
            // A null DialogResult, such as a window closed without a choice, is treated like a
            // cancel.
            if (dialog.DialogResult ?? false)
            {
                // Add the selected IDNs to the view model
                model.AddProducts(addProductDialogViewModel.SelectedProducts.Select(psd => psd.ToProductSummary()));
            }
        }

        public override bool OnOk()
        {
            // Both validators always run, even if the first one fails, so both controls can show
            // their errors at once.
            bool valid = true;

            if (!ValidateName())
                valid = false;
            if (!ValidateManufacturer())
                valid = false;

            return valid;
        }

        private bool ValidateName()
        {
            // The previous error is cleared first, so a collapsed name box ends up with no error
            // and counts as valid.
            tbName.ClearValidationError();
            if (tbName.Visibility == Visibility.Collapsed)
                return true;

            var valid = true;
           
            if (string.IsNullOrEmpty(tbName.Text))
            {       
                tbName.SetValidation(StringResources.ProductGroupNameRequiredError);
                tbName.RaiseValidationError();
                valid = false;
            }

            return valid;
        }

        private bool ValidateManufacturer()
        {
            acManufacturer.ClearValidationError();
            if (acManufacturer.Visibility == Visibility.Collapsed)
                return true;

            var valid = true;

            //Throws exception from DB with NVARCHAR(255), so check it and throw exception if it's greater
            try
            {
                // For example, 256 characters raises the length error and returns false before the
                // empty check below is reached.
                if ((!string.IsNullOrEmpty(acManufacturer.Text)) && acManufacturer.Text.Length > 255)
                    throw new Exception();
            }
            catch (Exception)
            {
                acManufacturer.SetValidation(StringResources.ManufacturerLengthError);
                acManufacturer.RaiseValidationError();
                return false;
            }

            // An error is raised only when the box is empty and CheckManufacturer fails. For
            // example, empty text with a null name gives null != "" and fails, and empty text with
            // an empty name still fails when the Idn is not positive.
            if (!CheckManufacturer() && (string.IsNullOrEmpty(acManufacturer.Text)))
            {
                acManufacturer.SetValidation(StringResources.NoManufacturerEnteredError);
                acManufacturer.RaiseValidationError();
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// With a non-empty name, a match needs only the name to equal the text; the Idn is not
        /// checked. For example, name "Acme" with text "Acme" and no Idn matches. With an empty or
        /// null name, the text must equal it exactly and the Idn must be above zero.
        /// </summary>
        private bool CheckManufacturer()
        {
            bool match = true;
            
            if (!string.IsNullOrEmpty(model.SelectedGroup.ManufacturerName))
            {
                if (model.SelectedGroup.ManufacturerName != acManufacturer.Text)
                    match = false;
            }
            else
            {
                if (model.SelectedGroup.ManufacturerName != acManufacturer.Text)
                    match = false;
                else if (model.SelectedGroup.ManufacturerIdn.GetValueOrDefault() <= 0)
                    match = false;
            }

            return match;
        }
    }
}
