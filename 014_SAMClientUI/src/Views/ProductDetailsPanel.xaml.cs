/*
 * Edits the selected product's action, name, version and manufacturer, and validates them when the
 * dialog is confirmed. The panel binds to the shared product details view model. Each time
 * SelectedProduct changes, it refreshes the action radio buttons, the read-only product type text
 * with its help topic, and the manufacturer box. Manufacturer lookup goes through the messenger:
 * the Populating handler sends the typed text under the GetManufacturersSummary token, and the
 * reply messages then fill or empty the autocomplete list. OnOk runs all three validators, and
 * OnClosed removes the model and messenger subscriptions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.ViewModel;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="The number of lines may be a result of complex UI logic")]
    public partial class ProductDetailsPanel 
    {
        readonly IProductDetailsViewModel model;

        public ProductDetailsPanel()
        {
            InitializeComponent();

            // set default autocompletion properties
            acManufacturer.MinimumPopulateDelay = 300;
            // A lookup starts only after 3 typed characters and a 300 ms pause, which limits how
            // often a manufacturer request is sent.
            acManufacturer.MinimumPrefixLength = 3;

            model = ViewModelLocator.ProductDetailsViewModelStatic;
            DataContext = model;
            // These calls run after DataContext is set, so the controls reflect any product
            // already selected when the panel opens; ModelPropertyChanged repeats them for later
            // selections.
            SetAction();
            SetDalsalorProduct();
            SetManufacturer();

            if (!model.IsInDesignMode)
            {
                model.PropertyChanged += ModelPropertyChanged;
                // The handlers are registered under named tokens, so only messages sent with
                // exactly these tokens reach them.
                Messenger.Default.Register<System.Collections.Generic.IEnumerable<AutoCompleteDisplaySummary>>(this, @"GetManufacturersSummaryCompleted", GetManufacturersSummaryCompleted);
                Messenger.Default.Register<System.Exception>(this, @"GetManufacturersSummaryError", GetManufacturersSummaryError);
            }
        }

        /// <summary>
        /// Unsubscribing here matters because Messenger.Default and the view model are both reached
        /// through static members and would otherwise keep calling into this panel.
        /// </summary>
        public override void OnClosed()
        {
            model.PropertyChanged -= ModelPropertyChanged;
            Messenger.Default.Unregister<System.Collections.Generic.IEnumerable<AutoCompleteDisplaySummary>>(this, GetManufacturersSummaryCompleted);
            Messenger.Default.Unregister<System.Exception>(this, GetManufacturersSummaryError);
            base.OnClosed();
        }

        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedProduct":
                    SetAction();
                    SetDalsalorProduct();
                    SetManufacturer();
                    break;
                case "CanEditStatus":
                    // When the status cannot be edited, the read-only status text is set to
                    // Contained; when status becomes editable again, the text is left as it is.
                    if (!model.CanEditStatus)
                        tbReadOnlyProductStatus.Text = StringResources.Contained;
                    break;
            }
        }

        void SetAction()
        {
            if (model == null || model.SelectedProduct == null)
            {
                // With no product selected, Monitor is the default choice.
                rbMonitored.IsChecked = true;
                return;
            }
            // Any Action other than these three leaves the radio buttons as they were.
            switch (model.SelectedProduct.Action)
            {
                case ActionType.Discover:
                    rbDiscovered.IsChecked = true;
                    break;
                case ActionType.Monitor:
                    rbMonitored.IsChecked = true;
                    break;
                case ActionType.Ignore:
                    rbIgnored.IsChecked = true;
                    break;
            }
        }

        void SetDalsalorProduct()
        {
            if (model == null || model.SelectedProduct == null)
            {
                tbReadOnlyProductType.Text = string.Empty;
                return;
            }
            // The converter receives the whole product rather than a single property, and its
            // result is cast to string.
            tbReadOnlyProductType.Text = (string) new DalsalorProductTypeConverter().Convert(model.SelectedProduct, typeof (string), null, CultureInfo.CurrentUICulture);

            // Only products with DALSALORProduct of 0 get a help topic here; DADefined 1 picks the
            // data analytics topic, anything else the custom one.
            if (model.SelectedProduct.DALSALORProduct == 0)
            {
                ldHelp.HelpTopicText = model.SelectedProduct.DADefined == 1 ? StringResources.HelpDataAnalyticsProductDetailsPanel : StringResources.HelpCustomProductDetailsPanel;
            }
        }

        void SetManufacturer()
        {
            if (model == null || model.SelectedProduct == null)
                return;
            // The box is filled only when the product has a manufacturer id; otherwise the box
            // keeps its earlier selection and text.
            if (model.SelectedProduct.Manufacturer_Idn != null)
            {
                // The product's Name becomes the display name and is paired with the manufacturer
                // id. Setting Text as well makes the box show that name straight away.
                var displaySummary = new AutoCompleteDisplaySummary
                {
                    DisplayName = model.SelectedProduct.Name,
                    Idn = (int)model.SelectedProduct.Manufacturer_Idn
                };
                acManufacturer.SelectedItem = displaySummary;
                acManufacturer.Text = displaySummary.DisplayName;
            }
        }

        void ManufacturerAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            // Cancelling defers the results. Every path must end in PopulateComplete, either below
            // or in the completed and error handlers, or the box keeps waiting.
            e.Cancel = true;
            //Only clear and search if it is visible. If it is not, it is likely this is because of the data context refreshing.
            if (acManufacturer.Visibility == Visibility.Collapsed)
            {
                acManufacturer.ItemsSource = null;
                acManufacturer.PopulateComplete();
                return;
            }

            if (model.SelectedProduct != null)
            {
                // Typing invalidates any earlier pick, so both ids stay cleared until the user
                // picks a new entry and ManufacturerAutoCompleteBoxDropDownClosed sets them again.
                model.SelectedProduct.Manufacturer_Idn = null;
                model.SelectedProduct.Orig_Manufacturer_Idn = null;
            }

            acManufacturer.ItemsSource = null;
            // The request is queued on the dispatcher rather than sent inline, so this handler
            // returns first; the reply arrives through GetManufacturersSummaryCompleted or
            // GetManufacturersSummaryError.
            acManufacturer.Dispatcher.BeginInvoke(new Action(() => Messenger.Default.Send(acManufacturer.Text, @"GetManufacturersSummary")), new object[] { });
        }

        void GetManufacturersSummaryCompleted(System.Collections.Generic.IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
        {
            // Fills the list with the lookup results and completes the population that the
            // Populating handler left pending.
            acManufacturer.ItemsSource = displaySummaries;
            acManufacturer.PopulateComplete();
        }

        void GetManufacturersSummaryError(System.Exception e)
        {
            // When a lookup fails, the list is emptied and population is still completed, so the
            // box does not keep waiting; the exception is not shown to the user.
            acManufacturer.ItemsSource = null;
            acManufacturer.PopulateComplete();
        }

        void ManufacturerAutoCompleteBoxDropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            // Only a selection that is an AutoCompleteDisplaySummary is applied. Free text typed
            // without a pick leaves the product unchanged here and is handled in
            // ManufacturerLostFocus.
            if (acManufacturer.SelectionBoxItem == null)
                return;
            var validItem = acManufacturer.SelectionBoxItem as AutoCompleteDisplaySummary;
            if (validItem == null)
                return;

            if (model.SelectedProduct != null)
            {
                // Name and both ids are set together, so a later CheckManufacturer compares the
                // box text against the chosen display name.
                model.SelectedProduct.Name = validItem.DisplayName;
                model.SelectedProduct.Manufacturer_Idn = validItem.Idn;
                model.SelectedProduct.Orig_Manufacturer_Idn = validItem.Idn;
            }
        }


        void TextBoxNameVersionTextChanged(object sender, TextChangedEventArgs e)
        {
            var item = sender as TextBox;

            if (item != null)
            {
                Utils.UpdateTextBinding(item);
                // Each edit sends two messages: this one, whose payload and token are the same
                // string, and the sheet subtitle built from the current name and version boxes.
                Messenger.Default.Send<string>(@"ProductDetailsProductNameVerionChanged", @"ProductDetailsProductNameVerionChanged");
                string sheetName = Utils.GetProductNameVersion(tbName.Text, tbVersion.Text);
                Messenger.Default.Send(sheetName, "SheetSubtitleTextChanged");
            }
        }

        void SingleChecked(object sender, RoutedEventArgs e)
        {
            model.SetupCustomRegular();
        }

        void MonitoredChecked(object sender, RoutedEventArgs e)
        {
            // Monitor is the only action that sets MonitoredProduct to true; Discover and Ignore
            // both clear it.
            model.MonitoredProduct = true;
            if (model.SelectedProduct != null)
                model.SelectedProduct.Action = ActionType.Monitor;
        }

        void DiscoveredChecked(object sender, RoutedEventArgs e)
        {
            model.MonitoredProduct = false;
            if (model.SelectedProduct != null)
                model.SelectedProduct.Action = ActionType.Discover;
        }

        void IgnoredChecked(object sender, RoutedEventArgs e)
        {
            model.MonitoredProduct = false;
            if (model.SelectedProduct != null)
                model.SelectedProduct.Action = ActionType.Ignore;
        }

        void ManufacturerLostFocus(object sender, RoutedEventArgs e)
        {
            //This will only occur if the user didn't select a manufacturer in the autocomplete box
            if(!CheckManufacturer())
            {
                //They have put something in the box so lets stash it in the manufacturer, then validation occurs on the text in OnOk()
                if (!string.IsNullOrEmpty(acManufacturer.Text))
                {
                    // For example, typing abc without picking from the list leaves
                    // Manufacturer_Idn null, because key up cleared it, and stores abc as Name.
                    // ValidateManufacturer then sees non-empty text and passes.
                    model.SelectedProduct.Name = acManufacturer.Text;
                }
                else
                {
                    // An empty box stores null, so CheckManufacturer fails and
                    // ValidateManufacturer reports a missing manufacturer.
                    model.SelectedProduct.Name = null;
                }
            }
        }

        //In theory we want to take this out if the items changes otherwise the idn may be wrong
        void ManufacturerKeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears the id, even one that leaves the text unchanged; only the
            // next pick in the drop-down sets it again.
            model.SelectedProduct.Manufacturer_Idn = null;
        }

        public override bool OnOk()
        {
            // Each validator runs even after an earlier one fails, so every invalid field shows
            // its error at once instead of only the first.
            bool isValid = true;
            // name is required
            if (!ValidateName())
                isValid = false;

            // version is required
            if (!ValidateVersion())
                isValid = false;

            // manufacturer is required (now on top of the dialog)
            if (!ValidateManufacturer())
                isValid = false;

            return isValid;
        }

        bool ValidateName()
        {
            // The error is cleared first so that a field fixed since the last OnOk stops showing
            // its old message; a collapsed field then counts as valid.
            tbName.ClearValidationError();

            if (tbName.Visibility == Visibility.Collapsed) return true;

            bool isValid = true;
            if (string.IsNullOrEmpty(tbName.Text))
            {
                tbName.SetValidation(StringResources.ProductNameRequiredError);
                tbName.RaiseValidationError();
                isValid = false;                                                 
            }

            return isValid;
        }

        bool ValidateVersion()
        {
            tbVersion.ClearValidationError();

            if (tbVersion.Visibility == Visibility.Collapsed) return true;

            bool isValid = true;
            if (string.IsNullOrEmpty(tbVersion.Text))
            {
                tbVersion.SetValidation(StringResources.VersionRequiredError);
                tbVersion.RaiseValidationError();
                isValid = false;
            }

            return isValid;
        }

        bool ValidateManufacturer()
        {
            acManufacturer.ClearValidationError();

            if (acManufacturer.Visibility == Visibility.Collapsed) return true;

            bool isValid = true;

            // Text longer than 255 characters, such as 256, reaches the catch and returns false at
            // once with the length error, skipping the emptiness check; exactly 255 characters
            // passes.
            try
            {
                //This will cause an execption if the string got into the AutoCompleteLookup with too many characters
                if (!string.IsNullOrEmpty(acManufacturer.Text) && (acManufacturer.Text.Length > 255))
                    throw new Exception();
            }
            catch (Exception)
            {
                acManufacturer.SetValidation(StringResources.ManufacturerLengthError);
                acManufacturer.RaiseValidationError();
                return false;
            }

            // An error is raised only when the box is empty and CheckManufacturer fails. Any
            // non-empty text within the length limit passes, whether or not it matches a
            // manufacturer from the lookup.
            if (!CheckManufacturer() && string.IsNullOrEmpty(acManufacturer.Text))
            {
                acManufacturer.SetValidation(StringResources.NoManufacturerEnteredError);
                acManufacturer.RaiseValidationError();
                isValid = false;                                                 
            }

            return isValid;
        }

        //Somehow I've got a manufacturer id in there but the name doesn't match the selected name. I have no idea how but it has happened
        bool CheckManufacturer()
        {
            // Passes when the box text equals the product's Name, and, if Name is null or empty, a
            // manufacturer id is also set. For example, Name abc with box text abc passes without
            // an id, while Name null with empty box text fails because null and the empty string
            // differ.
            var ret = true;
            if (!string.IsNullOrEmpty(model.SelectedProduct.Name))
            {
                if (model.SelectedProduct.Name != acManufacturer.Text)
                    ret = false;
            }
            else
            {
                if (model.SelectedProduct.Name != acManufacturer.Text) 
                    ret = false;
                else if (!model.SelectedProduct.Manufacturer_Idn.HasValue) 
                    ret = false;
            }
            return ret;
        }
    }
}
