/*
 * Asks the user to confirm deleting the view model's selected product or product group, and closes
 * itself only when the outcome arrives through the MVVM Light messenger. The constructor takes its
 * view model from ViewModelLocator and fills the header, prompt, help and reclamation texts
 * according to the product's DALSALORProduct type. Outside design mode it also registers for the
 * model's property changes and for four token-keyed messages. Yes calls DeleteProductGroup or
 * DeleteProduct based on that same type test. A Completed message closes the dialog with a true
 * result. An error message or a thrown exception shows an error dialog captioned with HeaderText
 * and keeps the window open. Closing undoes every registration.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Common;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public partial class ConfirmDeleteProductDialog : RadWindow
    {
        private readonly ConfirmDeleteProductDialogViewModel model;
        /// <summary>
        /// This holds the chosen title, so error dialogs use the same caption as the window. It
        /// stays null when no product was selected at construction.
        /// </summary>
        public string HeaderText { get; set; }
        
        public ConfirmDeleteProductDialog()
        {
            InitializeComponent();

            model = ViewModelLocator.ConfirmDeleteProductDialogViewModelStatic;
            DataContext = model;

            // With no selected product, the texts defined in XAML are left unchanged.
            if (model.SelectedProduct != null)
            {
                // DALSALORProduct 20 selects the product-group wording; every other value uses the
                // custom-product wording.
                if (model.SelectedProduct.DALSALORProduct == DalsalorProductType.ProductGroup)
                {
                    HeaderText = StringResources.DeleteProductGroupTitle;
                    Header = HeaderText;
                    tbAssociatedWithLicenses.Text = StringResources.ProductGroupAssociatedWithLicensesLabel;
                    tbConfirmDelete.Text = StringResources.AskDeleteProductGroup;
                    ldHelp.HelpTopicText = StringResources.HelpConfirmDeleteProductGroupDialog;
                    ProductReclamationIsConfiguredMessage.Text = StringResources.ProductReclamationIsConfiguredForThisProductGroup;
                }
                else
                {
                    HeaderText = StringResources.DeleteCustomProductTitle;
                    Header = HeaderText;
                    tbAssociatedWithLicenses.Text = StringResources.ProductAssociatedWithLicensesLabel;
                    tbConfirmDelete.Text = StringResources.AskDeleteProduct;
                    ldHelp.HelpTopicText = StringResources.HelpConfirmDeleteProductDialog;
                    ProductReclamationIsConfiguredMessage.Text = StringResources.ProductReclamationIsConfiguredForThisProduct;
                }
            }

            if (!model.IsInDesignMode)
            {
                // Property changes are watched so the license message can be replaced once the
                // associated licenses have been loaded.
                model.PropertyChanged += ModelPropertyChanged;
                Closed += OnDialogClosed;

                // Each token decides which handler receives a message, so a string sent under
                // "DeleteProductCompleted" reaches only DeleteProductCompleted. The string's
                // content is ignored.
                Messenger.Default.Register<string>(this, "DeleteProductCompleted", DeleteProductCompleted);
                Messenger.Default.Register<Exception>(this, "DeleteProductError", DeleteProductError);
                Messenger.Default.Register<string>(this, "DeleteProductGroupCompleted", DeleteProductGroupCompleted);
                Messenger.Default.Register<Exception>(this, "DeleteProductGroupError", DeleteProductGroupError);
            }
        }

        private void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AssociatedLicenses")
            {
                // A null list and an empty list both show the no-results text. A list with one or
                // more licenses leaves the message as it was.
                if (model.AssociatedLicenses == null || model.AssociatedLicenses.Count == 0)
                {
                    AssociatedLicenseMessage.Text = StringResources.NoResultsFound;
                }
            }
        }

        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Unhooking on close stops the view model and the default messenger from holding this
            // window and calling its handlers after it is gone.
            model.PropertyChanged -= ModelPropertyChanged;
            Closed -= OnDialogClosed;

            Messenger.Default.Unregister<String>(this, DeleteProductCompleted);
            Messenger.Default.Unregister<Exception>(this, DeleteProductError);
            Messenger.Default.Unregister<string>(this, DeleteProductGroupCompleted);
            Messenger.Default.Unregister<Exception>(this, DeleteProductGroupError);
        }

        private void NoButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void YesButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The type is read again at click time, so the delete call matches the product
                // currently selected in the view model.
                if (model.SelectedProduct.DALSALORProduct == DalsalorProductType.ProductGroup)
                {
                    model.DeleteProductGroup();
                }
                else
                {
                    model.DeleteProduct();
                }
            }
            catch (Exception ex)
            {
                // The same DALSALORProduct test picks the matching error handler, so a synchronous
                // failure reads like a messenger-reported one.
                if (model.SelectedProduct.DALSALORProduct == DalsalorProductType.ProductGroup)
                {
                    DeleteProductGroupError(ex);
                }
                else
                {
                    DeleteProductError(ex);
                }
            }
        }

        /// <summary>
        /// Setting DialogResult and calling Close also fires Closed, and OnDialogClosed then
        /// removes all messenger registrations.
        /// </summary>
        private void DeleteProductCompleted(String ignore)
        {
            DialogResult = true;
            Close();
        }

        private void DeleteProductError(Exception ex)
        {
            String errorMessage = StringResources.UnableToDeleteCustomProduct;
            // DALSALORProduct 21 gets its own web-product error text; any other non-group value uses
            // the custom-product text.
            if (model.SelectedProduct.DALSALORProduct == DalsalorProductType.WEB)
            {
                errorMessage = StringResources.UnableToDeleteWebProduct;
            }
           
            Globals.Instance.ShowErrorDialog(ex, errorMessage, HeaderText);
        }

        public void DeleteProductGroupCompleted(String ignore)
        {
            DialogResult = true;
            Close();
        }

        public void DeleteProductGroupError(Exception e)
        {
            // Every product-group failure uses the same text, with no per-type variant as on the
            // product path, and HeaderText as the caption.
            Globals.Instance.ShowErrorDialog(e, StringResources.UnableToDeleteProductGroup, HeaderText);
        }
    }
}
