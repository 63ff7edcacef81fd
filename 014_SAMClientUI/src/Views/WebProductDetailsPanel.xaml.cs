/*
 * Code-behind for a product details panel that keeps the panel's radio buttons and manufacturer
 * autocomplete box in step with a shared view model and validates them on OK. On construction and
 * whenever the view model reports a new selected product, the action radio buttons and
 * manufacturer box are refreshed from that product. Typing in the manufacturer box clears the
 * stored manufacturer id and sends the text as a search message; replies arrive through the
 * messenger and fill the box's suggestions. Picking a suggestion, losing focus, changing the radio
 * buttons and adding a URI through a dialog each write back to the view model.
 */
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.Utility.Messages;
using SAM.Client.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using SAM.Client.UI.Controls;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public partial class WebProductDetailsPanel : PanelObject
    {
        /// <summary>
        /// Shared view model instance from the locator, also used as the DataContext so XAML
        /// bindings and this code-behind work on the same object.
        /// </summary>
        private readonly IWebProductDetailsViewModel model;
        /// <summary>
        /// Kept in a field so the Closed handler can read the dialog's result and text box after it
        /// closes.
        /// </summary>
        AddUriDialog dialog;

        public WebProductDetailsPanel()
        {
            InitializeComponent();

            // Searches start only after at least 3 characters and a 300 ms pause in typing.
            acManufacturer.MinimumPopulateDelay = 300;
            acManufacturer.MinimumPrefixLength = 3;

            model = ViewModelLocator.WebProductDetailsViewModelStatic;
            DataContext = model;

            SetAction();
            SetManufacturer();

            // Event and messenger subscriptions are skipped in design mode; OnClosed removes them
            // again when the panel closes.
            if (!model.IsInDesignMode)
            {
                model.PropertyChanged += ModelPropertyChanged;
                Messenger.Default.Register<IEnumerable<AutoCompleteDisplaySummary>>(this, "GetManufacturersSummaryCompleted", GetManufacturersSummaryCompleted);
                Messenger.Default.Register<Exception>(this, "GetManufacturersSummaryError", GetManufacturersSummaryError);
            }
        }

        /// <summary>
        /// Detaches from the shared view model and the messenger so a closed panel no longer
        /// receives property changes or search replies.
        /// </summary>
        public override void OnClosed()
        {
            model.PropertyChanged -= ModelPropertyChanged;
            Messenger.Default.Unregister<IEnumerable<AutoCompleteDisplaySummary>>(this, GetManufacturersSummaryCompleted);
            Messenger.Default.Unregister<Exception>(this, GetManufacturersSummaryError);
            base.OnClosed();
        }

        /// <summary>
        /// A new selected product re-syncs the radio buttons and manufacturer box; when status
        /// editing is turned off, the read-only status text is set to the contained string.
        /// </summary>
        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedProduct":
                    SetAction();
                    SetManufacturer();
                    break;
                case "CanEditStatus":
                    if (!model.CanEditStatus)
                    {
                        tbReadOnlyProductStatus.Text = StringResources.Contained;
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps the product's integer Action onto the radio buttons, defaulting to Monitored when
        /// there is no model or product; an unknown Action value leaves the buttons unchanged.
        /// </summary>
        private void SetAction()
        {
            if (model == null || model.SelectedProduct == null)
                rbMonitored.IsChecked = true;
            else
            {
                switch (model.SelectedProduct.Action)
                {
                    case (int)AddAction.Discover:
                        rbDiscovered.IsChecked = true;
                        break;
                    case (int)AddAction.Monitor:
                        rbMonitored.IsChecked = true;
                        break;
                    case (int)AddAction.Ignore:
                        rbIgnored.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the autocomplete selection from the product: the product's Name is used as the
        /// manufacturer display text and Manufacturer_Idn as the id, and nothing is changed when
        /// the id is null.
        /// </summary>
        private void SetManufacturer()
        {
            if (model == null || model.SelectedProduct == null)
                return;

            if (model.SelectedProduct.Manufacturer_Idn != null)
            {
                var selectedManufacturer = new AutoCompleteDisplaySummary
                {
                    DisplayName = model.SelectedProduct.Name,
                    Idn = model.SelectedProduct.Manufacturer_Idn.Value
                };

                acManufacturer.SelectedItem = selectedManufacturer;
                acManufacturer.Text = selectedManufacturer.DisplayName;
            }
        }

        /// <summary>
        /// Cancelling the populate event means the box waits for PopulateComplete, which is called
        /// either here when hidden or later by the completed or error message handler.
        /// </summary>
        private void ManufacturerAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            e.Cancel = true;
            // Ignore the event while the search box not visible.
            if (acManufacturer.Visibility == Visibility.Collapsed)
            {
                acManufacturer.ItemsSource = null;
                acManufacturer.PopulateComplete();
                return;
            }
            // Any typed change makes the previously chosen manufacturer id stale, so both the
            // current and original ids are cleared until a suggestion is picked again.
            if (model.SelectedProduct != null)
            {
                //reset the manufacturer ID as the manufacturer name has changed
                model.SelectedProduct.Manufacturer_Idn = null;
                model.SelectedProduct.Orig_Manufacturer_Idn = null;
            }
            acManufacturer.ItemsSource = null;

            // Must use the Dispatcher to send search request, else it will block the UI while the user is typing
            acManufacturer.Dispatcher.BeginInvoke(new Action(() => Messenger.Default.Send(acManufacturer.Text, "GetManufacturersSummary")));
        }

        /// <summary>
        /// Reply to the GetManufacturersSummary message: shows the returned suggestions and
        /// finishes the pending populate.
        /// </summary>
        private void GetManufacturersSummaryCompleted(IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
        {
            acManufacturer.ItemsSource = displaySummaries;
            acManufacturer.PopulateComplete();
        }

        /// <summary>
        /// On a failed search the suggestions are emptied but the populate is still completed so
        /// the box does not stay waiting.
        /// </summary>
        private void GetManufacturersSummaryError(Exception e)
        {
            acManufacturer.ItemsSource = null;
            acManufacturer.PopulateComplete();
        }

        /// <summary>
        /// When a suggestion was chosen, copies its display name and id into the product, setting
        /// both the current and original id so the manufacturer counts as a confirmed match.
        /// </summary>
        private void ManufacturerAutoCompleteBoxDropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            if (acManufacturer.SelectionBoxItem == null)
                return;

            var selectedManufacturer = acManufacturer.SelectionBoxItem as AutoCompleteDisplaySummary;
            if (selectedManufacturer != null)
            {
                if (model.SelectedProduct != null)
                {
                    model.SelectedProduct.Name = selectedManufacturer.DisplayName;
                    model.SelectedProduct.Manufacturer_Idn = selectedManufacturer.Idn;
                    model.SelectedProduct.Orig_Manufacturer_Idn = selectedManufacturer.Idn;
                }
            }
        }

        /// <summary>
        /// Pushes the text into its binding right away, then announces the change and sends the new
        /// text as the sheet subtitle.
        /// </summary>
        private void TextBoxNameVersionTextChanged(object sender, TextChangedEventArgs e)
        {
            var box = sender as TextBox;
            if (box != null)
            {
                box.UpdateTextBinding();
                Messenger.Default.Send("ProductDetailsProductNameVerionChanged", "ProductDetailsProductNameVerionChanged");
                Messenger.Default.Send(box.Text, "SheetSubtitleTextChanged");
            }
        }

        /// <summary>
        /// Each radio handler sets MonitoredProduct, true only for Monitored, and stores the
        /// matching AddAction value on the product when one is selected.
        /// </summary>
        private void MonitoredChecked(object sender, RoutedEventArgs e)
        {
            model.MonitoredProduct = true;
            if (model.SelectedProduct != null)
                model.SelectedProduct.Action = (int)AddAction.Monitor;
        }

        private void DiscoveredChecked(object sender, RoutedEventArgs e)
        {
            model.MonitoredProduct = false;
            if (model.SelectedProduct != null)
                model.SelectedProduct.Action = (int)AddAction.Discover;
        }

        private void IgnoredChecked(object sender, RoutedEventArgs e)
        {
            model.MonitoredProduct = false;
            if (model.SelectedProduct != null)
                model.SelectedProduct.Action = (int)AddAction.Ignore;
        }

        /// <summary>
        /// When the box text no longer matches the confirmed manufacturer, the typed text becomes
        /// the product's Name, and an empty box sets Name to null.
        /// </summary>
        private void ManufacturerLostFocus(object sender, RoutedEventArgs e)
        {
            if (model.SelectedProduct != null && !CheckManufacturer())
            {
                if (!string.IsNullOrEmpty(acManufacturer.Text))
                {
                    model.SelectedProduct.Name = acManufacturer.Text;
                }
                else
                {
                    model.SelectedProduct.Name = null;
                }
            }
        }

        /// <summary>
        /// Any key press drops the manufacturer id, so only a later dropdown selection restores it.
        /// </summary>
        private void ManufacturerKeyUp(object sender, KeyEventArgs e)
        {
            if (model.SelectedProduct != null)
                model.SelectedProduct.Manufacturer_Idn = null;
        }

        private void UrisToMonitorSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // E.AddedItems count will not necessarily equal DGURIs.SelectedItems count since we may be doing SelectAll or Unselecting all items, so the event contents are unreliable. 
            // Since SelectedItems is also a IEnumerable<object>, it can safely be cast to IEnumerable<string>
            var selectedUrls = from string url in dgUrisToMonitorDefinition.SelectedItems
                               select url;

            // A new collection is assigned rather than the existing one edited, so the view model
            // receives a fresh property value on every selection change.
            model.SelectedUrls = new ObservableCollection<string>(selectedUrls);
        }

        private void AddUriClick(object sender, RoutedEventArgs e)
        {
            dialog = new AddUriDialog();
            dialog.Closed += AddUriDialogClosed;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Works on a deep copy of the URL list and assigns it back, so the view model gets a new
        /// collection; a URI equal to an existing one ignoring case, such as Foo against foo, is
        /// not added again.
        /// </summary>
        public void AddUriDialogClosed(object sender, EventArgs e)
        {
            if (dialog.DialogResult != true)
                return;

            var newfile = dialog.tbUri.Text;
            var existing = (model.ProductUrls != null) ? Utils.DeepClone(model.ProductUrls) : new ObservableCollection<string>();

            // case insensitivity
            var match = existing.Any(existingFile => newfile.Equals(existingFile, StringComparison.InvariantCultureIgnoreCase));
            if (!match)
                existing.Add(newfile);

            model.ProductUrls = existing;
        }

        /// <summary>
        /// Both validations always run, without stopping at the first failure, so each control can
        /// show its own error in the same OK attempt.
        /// </summary>
        public override bool OnOk()
        {
            var result = true;
            if (!ValidateName())
                result = false;

            if (!ValidateManufacturer())
                result = false;

            return result;
        }

        /// <summary>
        /// A hidden name box always passes; otherwise empty text fails with the name-required
        /// error.
        /// </summary>
        private bool ValidateName()
        {
            tbName.ClearValidationError();
            if (tbName.Visibility == Visibility.Collapsed)
                return true;

            bool result = true;
            if (string.IsNullOrEmpty(tbName.Text))
            {
                tbName.SetValidation(StringResources.ProductNameRequiredError);
                tbName.RaiseValidationError();
                result = false;
            }

            return result;
        }

        /// <summary>
        /// A hidden box always passes. Text longer than 255 characters, for example 256, is sent
        /// through the catch block and fails with the length error before the empty-manufacturer
        /// check is reached.
        /// </summary>
        private bool ValidateManufacturer()
        {
            acManufacturer.ClearValidationError();
            if (acManufacturer.Visibility == Visibility.Collapsed)
                return true;

            bool result = true;
            try
            {
                if (!string.IsNullOrEmpty(acManufacturer.Text))
                {
                    if (acManufacturer.Text.Length > 255)
                        throw new Exception();
                }
            }
            catch (Exception)
            {
                acManufacturer.SetValidation(StringResources.ManufacturerLengthError);
                acManufacturer.RaiseValidationError();
                return false;
            }

            // Fails only when the box is empty and the manufacturer check also fails.
            if (!CheckManufacturer() && string.IsNullOrEmpty(acManufacturer.Text))
            {
                acManufacturer.SetValidation(StringResources.NoManufacturerEnteredError);
                acManufacturer.RaiseValidationError();
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Needs a selected product. With a non-empty Name, returns true only when Name equals the
        /// box text. With an empty or null Name, the text must also be equal and Manufacturer_Idn
        /// must be set: Name "" with text "" and a null id gives false, and a null Name with text
        /// "" gives false because null differs from "".
        /// </summary>
        private bool CheckManufacturer()
        {
            bool result = true;
            if (!string.IsNullOrEmpty(model.SelectedProduct.Name))
            {
                if (model.SelectedProduct.Name != acManufacturer.Text)
                {
                    result = false;
                }
            }
            else
            {
                if (model.SelectedProduct.Name != acManufacturer.Text)
                {
                    result = false;
                }
                else if (model.SelectedProduct.Manufacturer_Idn == null)
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
