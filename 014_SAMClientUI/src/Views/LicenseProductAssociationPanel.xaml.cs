/*
 * Lets the user view, add and remove the products associated with a license, editing the shared
 * LicenseDetailsViewModel taken from ViewModelLocator. Adding opens an AddProductDialog set to
 * include monitored products, product groups, web products and data analytics but not discovered
 * or ignored ones. When that dialog closes with OK, each chosen product not yet associated is
 * converted and appended, and the result count is refreshed. The grid's selection is mirrored into
 * the model's SelectedProducts, and Delete in the grid runs the model's remove command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views.Controls;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for the license product association panel.
    /// </summary>
    public partial class LicenseProductAssociationPanel
    {
        private readonly LicenseDetailsViewModel model;
        /// <summary>
        /// The dialog and its view model are kept in fields so that AddProductDialogClosed can read
        /// the result and the chosen products; each AddProductClick replaces both.
        /// </summary>
        private AddProductDialogViewModel addProductDialogViewModel;
        private AddProductDialog dialog;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseProductAssociationPanel()
            : base()
        {
            this.InitializeComponent();
            this.model = ViewModelLocator.LicenseDetailsViewModelStatic;
            this.DataContext = this.model;
            // In design mode the key and enabled-state handlers are not hooked, so the designer
            // shows bound data without that behaviour.
            if (this.model.IsInDesignMode)
            {
                return;
            }
            this.dgAssociatedProducts.KeyUp += this.DataGridAssociatedProductsKeyUp;
            this.IsEnabledChanged += this.PanelIsEnabledChanged;
        }

        private void PanelIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Labels are recoloured by hand on each enable or disable; a label added to the markup
            // stays uncoloured unless it is listed here too.
            var color = this.IsEnabled ? Common.Constants.NormalTextBrush : Common.Constants.DisabledTextBrush;
            this.labelAppliesToProducts.Foreground = color;
            this.labelAssociatedProducts.Foreground = color;
            this.tbAssociatedProductsResultsCount.Foreground = color;
        }

        /// <summary>
        /// Executed on ok being pressed.
        /// </summary>
        /// <returns>True</returns>
        public override bool OnOk()
        {
            return true;
        }

        /// <summary>
        /// Handles selection changes for the DataGrid.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event args.</param>
        private void DgAssociatedProductsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // SelectedItems is cast to ObservableCollection<object>, and each item to
            // AssociatedProductSummary, so a different collection or item type fails with
            // InvalidCastException.
            var associatedProducts =
                    ((ObservableCollection<object>)this.dgAssociatedProducts.SelectedItems)
                   .Cast<LicensingService.AssociatedProductSummary>()
                   .Select(product => product);

            // A new collection is assigned on each selection change, replacing the model's
            // previous SelectedProducts instead of editing it.
            this.model.SelectedProducts = new ObservableCollection<LicensingService.AssociatedProductSummary>(associatedProducts);
        }

        private void AddProductClick(object sender, RoutedEventArgs e)
        {
            this.addProductDialogViewModel = new AddProductDialogViewModel(ViewModelLocator.Container)
            {
                    IncludeMonitored = true,
                    IncludeDiscovered = false,
                    IncludeIgnored = false,
                    IncludeProductGroups = true,
                    IncludeWebProducts = true,
                    IncludeDataAnalytics = true,
            };

            this.dialog = new AddProductDialog(this.addProductDialogViewModel, SAM.Client.UI.Resources.StringResources.AddProductsToLicenseTitle, true);
            this.dialog.Closed += this.AddProductDialogClosed;
            this.dialog.ShowDialog();
        }

        /// <summary>
        /// Handler for the add product dialog being closed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Arguments used for the event.</param>
        public void AddProductDialogClosed(object sender, EventArgs e)
        {
            var dialogResult = this.dialog.DialogResult;
            var okResult = true;
            // Only a DialogResult of exactly true goes on; false or null (closed without a result)
            // returns with nothing added.
            if (!(dialogResult.GetValueOrDefault() == okResult & dialogResult.HasValue))
            {
                return;
            }
            foreach (var product in this.addProductDialogViewModel.SelectedProducts)
            {
                // Products are matched by ProductId against Product_Idn, so one already
                // associated, for example id 42, is not added again, and a repeat within the same
                // selection is skipped once the first copy is in.
                if (!this.model.AssociatedProducts.Any(containedProduct => containedProduct.ProductId == product.Product_Idn))
                {
                    this.model.AssociatedProducts.Add(product.ToAssociatedProductSummary());
                }
            }

            // The count is refreshed once after the loop, even when every chosen product was
            // already present.
            this.model.UpdateAssociatedProductsResultCount();
        }

        private void DataGridAssociatedProductsKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // The command is run with a null parameter and only when its CanExecute allows it,
                // so Delete does nothing otherwise.
                if (this.model.RemoveAssociatedProductsCommand.CanExecute(null))
                {
                    this.model.RemoveAssociatedProductsCommand.Execute(null);
                }
            }
        }
    }
}
