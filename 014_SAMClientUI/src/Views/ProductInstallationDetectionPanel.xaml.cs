/*
 * Code-behind for a panel where the user chooses how a product's installation is detected: by
 * matching definition files (any or all of them) or by a query. It reads and writes the shared
 * product-details view model and listens for its property changes to relabel, grey out or check
 * controls. A messenger notice that the definition files have loaded picks the default detection
 * radio button. Product lists delivered through GetCollectionProductsCompleted fill the tree item
 * that was last expanded. OnOk runs the detection validation, and OnClosed removes the
 * subscriptions the constructor made.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;

using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;

using Telerik.Windows.Controls;

using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

#pragma warning disable 1591

namespace SAM.Client.UI.Views
{
    public partial class ProductInstallationDetectionPanel : PanelObject
    {
        /// <summary>
        /// FileMatching codes stored on the selected product: 0 lets any listed file satisfy
        /// detection, and 1 requires all of them.
        /// </summary>
        private const int FileMatchAny = 0;
        private const int FileMatchAll = 1;
        /// <summary>
        /// DALSALORProduct value for a product that gets a placeholder child so it can be expanded to
        /// load its own items.
        /// </summary>
        private const int EditorUIProductComponent = 2;

        /// <summary>
        /// Static shared instance from the locator, so this panel works on the same selected
        /// product and file lists as other users of that view model.
        /// </summary>
        private readonly IProductDetailsViewModel model;
        /// <summary>
        /// Tree item most recently expanded; the product callbacks below fill or clear this item,
        /// and they do nothing while it is null.
        /// </summary>
        private TreeViewItem expanded;

        public ProductInstallationDetectionPanel()
        {
            InitializeComponent();
            model = ViewModelLocator.ProductDetailsViewModelStatic;
            DataContext = model;
            
            // Hack: If we are able to access these variables, we know we should not be in design mode
            if (!model.IsInDesignMode)
            {
                // These hooks are attached only outside design mode, and OnClosed detaches each of
                // them.
                model.PropertyChanged += ModelPropertyChanged;
                Loaded += ProductDetectionPanelLoaded;
                // The token string selects which messenger notices reach this handler; the string
                // payload itself is ignored.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<String>(this, "GetProductDefinitionFilesCompleted", GetProductDefinitionFilesCompleted);
                dgSubProductDefinition.KeyUp += SubProductDefinitionKeyUp;
            }
        }
        
        public override void OnClosed()
        {
            model.PropertyChanged -= ModelPropertyChanged;
            Loaded -= ProductDetectionPanelLoaded;
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister<String>(this, GetProductDefinitionFilesCompleted);
            dgSubProductDefinition.KeyUp -= SubProductDefinitionKeyUp;
            base.OnClosed();
        }
        
        private void SubProductDefinitionKeyUp(object sender, KeyEventArgs e)
        {
            // Delete in the definition-file grid removes the selected files through the view
            // model's command, and only when CanExecute allows it; marking the key handled stops
            // further processing of it.
            if (e.Key == Key.Delete)
            {
                e.Handled = true;

                if (model.RemoveDefinitionFilesCommand.CanExecute(null))
                {
                    model.RemoveDefinitionFilesCommand.Execute(null);
                }
            }
        }

        private void ProductDetectionPanelLoaded(object sender, RoutedEventArgs e)
        {
            UpdateFileMatching();
        }

        /// <summary>
        /// Chooses the default mode: file detection if at least one definition file exists,
        /// otherwise query detection if QueryIdn is a positive value; if neither holds, no radio
        /// button is changed. For example, zero files and a QueryIdn of 5 checks rbQueryDetection.
        /// </summary>
        private void SetRadioButton()
        {
            // First, pick the default selection
            // Or if there are file definition files
            if (model.ProductDefinitionFiles != null &&
                model.ProductDefinitionFiles.Count > 0)
            {
                rbFileDetection.IsChecked = true;
            }
            // Or if there is a Query IDN
            else if (model.SelectedProduct.QueryIdn.HasValue && model.SelectedProduct.QueryIdn > 0)
            {
                rbQueryDetection.IsChecked = true;
            }
        }

        /// <summary>
        /// Shows the product's FileMatching in the label and radio buttons; with no selected
        /// product the label reads match-all but no radio button is checked.
        /// </summary>
        private void UpdateFileMatching()
        {
            if (model.SelectedProduct != null)
            {
               // A null FileMatching is treated as match-all; any value other than 0 or 1 matches
               // no case and leaves the controls as they were.
               switch (model.SelectedProduct.FileMatching.GetValueOrDefault(FileMatchAll))
                {
                    case FileMatchAny:
                        {
                            tbSubProductInstallationDetectionLabel.Text = StringResources.MatchAnyOfTheFollowingFilesLabel;
                            rbMatchAny.IsChecked = true;
                            break;
                        }
                    case FileMatchAll:
                        {
                            tbSubProductInstallationDetectionLabel.Text = StringResources.MatchAllOfTheFollowingFilesLabel;
                            rbMatchAll.IsChecked = true;
                            break;
                        }
                }
            }
            else
            {
                tbSubProductInstallationDetectionLabel.Text = StringResources.MatchAllOfTheFollowingFilesLabel;
            }
        }
        
        /// <summary>
        /// The two detection flags act only when one becomes true, so the text colours follow
        /// whichever mode was just switched on.
        /// </summary>
        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedProduct":
                {
                    UpdateFileMatching();
                    break;
                }
                case "FileDetectionSelected":
                {
                    if (model.FileDetectionSelected)
                    {
                        EnableFileDetection(true);
                        EnableQueryDetection(false);
                    }

                    break;
                }
                case "QueryDetectionSelected":
                {
                    if (model.QueryDetectionSelected)
                    {
                        EnableFileDetection(false);
                        EnableQueryDetection(true);
                        // Clears the grid selection so no definition file stays selected while
                        // query detection is the active mode.
                        dgSubProductDefinition.SelectedItem = null;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Only the text colour changes; the control itself is not disabled.
        /// </summary>
        private void EnableQueryDetection(bool bEnable)
        {
            tbQueryName.Foreground = bEnable ? Common.Constants.NormalTextBrush : Common.Constants.DisabledTextBrush;
        }
        
        private void EnableFileDetection(bool bEnable)
        {
            tbSubProductInstallationDetectionLabel.Foreground = bEnable ? Common.Constants.NormalTextBrush : Common.Constants.DisabledTextBrush;
        }

        /// <summary>
        /// Stores the item for the product callbacks and then unhooks itself, so each item runs
        /// this once, on its first expansion.
        /// </summary>
        private void ItemExpanded(object sender, RoutedEventArgs e)
        {
            expanded = (TreeViewItem)sender;
            expanded.Expanded -= ItemExpanded;
        }

        /// <summary>
        /// Writes the chosen mode straight onto the selected product; with no product selected the
        /// choice is not stored.
        /// </summary>
        private void MatchAnyChecked(object sender, RoutedEventArgs e)
        {
            if (model.SelectedProduct != null)
            {
                model.SelectedProduct.FileMatching = FileMatchAny;
            }
        }

        private void MatchAllChecked(object sender, RoutedEventArgs e)
        {
            if (model.SelectedProduct != null)
            {
                model.SelectedProduct.FileMatching = FileMatchAll;
            }
        }

        private void InstallationDetectionFilesSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Rebuilds the selection from the grid's current SelectedItems on each change; Cast
            // throws if a selected item is not a FileInfo.
            List<AdministrationService.FileInfo> results = dgSubProductDefinition.SelectedItems.Cast<AdministrationService.FileInfo>().Select(fileInfo => fileInfo as AdministrationService.FileInfo).ToList();
            // A new collection is assigned each time instead of changing the existing one.
            model.SelectedDefinitionFiles = new ObservableCollection<AdministrationService.FileInfo>(results);
        }

        private void UseFileDetectionFilesButtonClick(object sender, RoutedEventArgs e)
        {
            // The view model copies the product's usage files into the installation-detection
            // list.
            model.CopyProductUsageFilesToInstallationDetection();
        }

        /// <summary>
        /// Runs SetRadioButton once the definition files have loaded, so the default choice sees
        /// the loaded list.
        /// </summary>
        private void GetProductDefinitionFilesCompleted(String ignore)
        {
            SetRadioButton();
        }

        /// <summary>
        /// Replaces the expanded item's children, including its loading placeholder, with one item
        /// per product, headed by name and version and carrying the product as DataContext.
        /// </summary>
        public void GetCollectionProductsCompleted(ObservableCollection<AdministrationService.Product> products) 
        {
            if (expanded == null) 
            { 
                return; 
            }
            expanded.Items.Clear();
           
            foreach (var product in products)
            {
                var item = new TreeViewItem
                {
                    Header = Utility.Utils.GetProductNameVersion(new InventoryService.ProductSummaryDetail { ProductName = product.Title, ProductVersion = product.Version }),
                    DataContext = product
                };
                // The tooltip shows the same text as the header.
                ToolTipService.SetToolTip(item, item.Header);
                // Only products whose DALSALORProduct equals 2 get a loading placeholder and the
                // ItemExpanded hook, so they can be expanded in turn; all others are leaf items.
                if (product.DALSALORProduct.HasValue)
                {
                    if (product.DALSALORProduct.Value == EditorUIProductComponent)
                    {
                        item.Items.Add(new TreeViewItem() { Header = StringResources.LoadingStatus });
                        item.Expanded += ItemExpanded;
                    }
                }
                expanded.Items.Add(item);
            }
        }

        public void GetCollectionProductsError(Exception e) 
        {
            if (expanded == null) 
            { 
                return; 
            }
            // On error the placeholder is removed, leaving the expanded item with no children.
            expanded.Items.Clear();
        }

        public override bool OnOk()
        {
            return ValidateInstallationFiles();
        }
        
        /// <summary>
        /// Only custom products are checked; any other product passes. Query mode fails when
        /// QueryIdn is null, and file mode fails when there are no definition files. When a mode is
        /// available but neither is selected, both radio buttons are flagged. For example, a custom
        /// product with file detection selected and zero files shows the required-files message and
        /// returns false; if neither mode is available, the result is true.
        /// </summary>
        private bool ValidateInstallationFiles()
        {
            if (!model.CustomProduct)
            {
                return true;
            }

            bool result = true;
            if (model.QueryDetectionAvailable &&
                model.QueryDetectionSelected)
            {
                if (model.SelectedProduct.QueryIdn == null)
                {
                    tbQueryName.SetValidation(StringResources.SelectAQuery);
                    tbQueryName.RaiseValidationError();
                    result = false;
                }
            }
            else if (model.FileDetectionAvailable &&
                     model.FileDetectionSelected)
            {
                if (model.ProductDefinitionFiles.Count <= 0)
                {
                    dgSubProductDefinitionMessage.Text = StringResources.ProductDefinitionFilesRequiredError;
                    dgSubProductDefinitionMessage.Foreground = Common.Constants.ErrorTextBrush;
                    result = false;
                }
            }
            else if (model.QueryDetectionAvailable ||
                     model.FileDetectionAvailable)
            {
                rbQueryDetection.SetValidation(StringResources.QueryOrFileRequired);
                rbQueryDetection.RaiseValidationError();

                rbFileDetection.SetValidation(StringResources.QueryOrFileRequired);
                rbFileDetection.RaiseValidationError();
                result = false;
            }

            return result;
        }
    }
}
