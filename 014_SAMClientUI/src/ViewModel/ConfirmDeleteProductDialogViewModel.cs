/*
 * Backs a confirmation dialog for deleting a product or product group. Setting SelectedProduct
 * outside design mode starts two independent asynchronous queries, one for the licenses tied to
 * the product and one for its reclamation settings, and each result updates a bindable property on
 * the UI thread. DeleteProduct and DeleteProductGroup check the product type, record a telemetry
 * event, show a progress dialog and start an asynchronous delete. Their completion callbacks close
 * the dialog and announce success or failure through Messenger tokens. The Unity container passed
 * to the constructor is used on every call to resolve the administration service and the logger.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Logging;
using SAM.Telemetry;
using Telerik.Windows.Data;
using DataSourceType = SAM.Business.Enums.DataSourceType;

namespace SAM.Client.UI.ViewModel
{
    using Telemetry = SAM.Telemetry.Telemetry;

    /// <summary>
    /// Nested ViewModel for the ConfirmDeleteProductDialog view.
    /// </summary>
    public class ConfirmDeleteProductDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Holder for Unity Container passed into Constructor.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        #region SelectedProduct Property
        /// <summary>
        /// SelectedProduct Property Name
        /// </summary>
        public const string SelectedProductPropertyName = "SelectedProduct";

        /// <summary>
        /// SelectedProduct Field
        /// </summary>
        private Product selectedProduct;

        /// <summary>
        /// SelectedProduct Property
        /// </summary>
        public Product SelectedProduct
        {
            get
            {
                return selectedProduct;
            }

            set
            {
                // Assigning the current value returns at once, so no notification fires and the
                // two server queries are not sent again.
                if (selectedProduct == value)
                {
                    return;
                }

                selectedProduct = value;
                // The notification is raised before the queries start. Assigning null notifies but
                // starts no query, so AssociatedLicenses and HasProductReclamationConfigured keep
                // the values from the previous product.
                RaisePropertyChanged(SelectedProductPropertyName);
                if (selectedProduct != null )
                {
                    // The constructor assigns a sample product in design mode, and this guard
                    // keeps that assignment from calling the service.
                    if ( IsInDesignMode == false )
                    {
                        // Both requests are started without waiting on each other, so their
                        // results can arrive in either order.
                        GetLicensesAssociatedWithProduct();
                        GetReclamationEnabledInfo();
                    }
                }
            }
        }
        #endregion

        #region ReclamationEnabled Property
        /// <summary>
        /// The method to get the reclamation information 
        /// </summary>
        private void GetReclamationEnabledInfo()
        {
            IAdministrationService administrationService = unityContainer.Resolve<IAdministrationService>();
            // The callback is a lambda that captures the service instance, so null is passed as
            // the state object, unlike the other Begin calls in this class.
            administrationService.BeginGetProductReclamation(SelectedProduct.Product_Idn, (asyncCallbackResult) =>
            {
                // The End call runs inside the UI-thread delegate, so the result, or any exception
                // the End call throws, is handled on the UI thread.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    try
                    {
                        SLM_ProductReclamation productReclamationResult = administrationService.EndGetProductReclamation(asyncCallbackResult);
                        // This flag has to ensure reclamation is configured on the Product
                        HasProductReclamationConfigured = productReclamationResult != null && Convert.ToBoolean(productReclamationResult.Enabled);
                    }
                    catch (Exception e)
                    {
                        // When the helper returns true, the method returns without changing the
                        // flag or logging the error.
                        if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                        {
                            return;
                        }

                        // Any other failure counts as not configured, so a true value left from an
                        // earlier product does not carry over.
                        HasProductReclamationConfigured = false;
                        unityContainer.Resolve<ILogger>().Error("GetProductReclamationError", e);
                    }
                });
            },null);
        }
        #endregion

        #region AssociatedLicenses Property
        /// <summary>
        /// AssociatedLicenses Property Name
        /// </summary>
        public const string AssociatedLicensesPropertyName = "AssociatedLicenses";

        /// <summary>
        /// AssociatedLicenses Field
        /// </summary>
        private ObservableCollection<LicenseSummaryDetail> associatedLicenses;

        /// <summary>
        /// AssociatedLicenses Property
        /// </summary>
        public ObservableCollection<LicenseSummaryDetail> AssociatedLicenses
        {
            get
            {
                return associatedLicenses;
            }

            set
            {
                if (associatedLicenses == value)
                {
                    return;
                }

                associatedLicenses = value;
                RaisePropertyChanged(AssociatedLicensesPropertyName);

                // This flag is derived only when the collection reference changes. For example,
                // null or an empty collection gives false and two licenses give true. Adding items
                // later to the same collection does not recompute it.
                HaveAssociatedLicenses = associatedLicenses != null && associatedLicenses.Count > 0;
            }
        }
        #endregion

        #region HaveAssociatedLicenses Property
        /// <summary>
        /// HaveAssociatedLicenses Property Name
        /// </summary>
        public const string HaveAssociatedLicensesPropertyName = "HaveAssociatedLicenses";

        /// <summary>
        /// HaveAssociatedLicenses Field
        /// </summary>
        private bool haveAssociatedLicenses;

        /// <summary>
        /// HaveAssociatedLicenses Property
        /// </summary>
        public bool HaveAssociatedLicenses
        {
            get
            {
                return haveAssociatedLicenses;
            }

            set
            {
                if (haveAssociatedLicenses == value)
                {
                    return;
                }

                haveAssociatedLicenses = value;
                RaisePropertyChanged(HaveAssociatedLicensesPropertyName);
            }
        }
        #endregion

        #region HasProductReclamationConfigured Property
        /// <summary>
        /// HasProductReclamationConfigured Property Name
        /// </summary>
        public const string HasProductReclamationConfiguredPropertyName = "HasProductReclamationConfigured";

        /// <summary>
        /// HasProductReclamationConfigured Field
        /// </summary>
        private bool hasProductReclamationConfigured;

        /// <summary>
        /// HasProductReclamationConfigured Property
        /// </summary>
        public bool HasProductReclamationConfigured
        {
            get
            {
                return hasProductReclamationConfigured;
            }

            set
            {
                if (hasProductReclamationConfigured == value)
                {
                    return;
                }

                hasProductReclamationConfigured = value;
                RaisePropertyChanged(HasProductReclamationConfiguredPropertyName);
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmDeleteProductDialogViewModel" /> class.
        /// </summary>
        /// <param name="container">The Unity Container.</param>
        public ConfirmDeleteProductDialogViewModel(IUnityContainer container)
        {
            unityContainer = container;
            // In design mode, a sample product and two sample licenses are assigned. The
            // SelectedProduct setter skips its queries in design mode, and the license list sets
            // HaveAssociatedLicenses to true.
            if (IsInDesignMode)
            {
                SelectedProduct = new Product
                {
                    Title = "My product to delete"
                };

                AssociatedLicenses = new ObservableCollection<LicenseSummaryDetail>
                {
                    new LicenseSummaryDetail()
                    {
                        Name = "My License 1"
                    },
                    new LicenseSummaryDetail()
                    {
                        Name = "My License 2"
                    }
                };
            }
        }

        #region GetLicensesAssociatedWithProduct Command
        /// <summary>
        /// Gets the licenses that are associated with the product.
        /// </summary>
        public void GetLicensesAssociatedWithProduct()
        {
            // Callers must set SelectedProduct first; otherwise an ArgumentException with no
            // message is thrown.
            if (SelectedProduct == null)
            {
                throw new ArgumentException();
            }

            var administrationService = unityContainer.Resolve<IAdministrationService>();
            // The service instance is passed as the state object so the completion callback can
            // call the matching End method on the same instance.
            administrationService.BeginGetLicensesAssociatedWithProduct(SelectedProduct.Product_Idn, GetLicensesAssociatedWithProductCompleted, administrationService);
        }

        /// <summary>
        /// Callback function to handle the server response to getting licenses associated with the product.
        /// </summary>
        /// <param name="result">Result from the asynchronous return.</param>
        public void GetLicensesAssociatedWithProductCompleted(IAsyncResult result)
        {
            try
            {
                // This callback runs on whatever thread the service completes on. The End call
                // happens here, and only the property assignment is sent to the UI thread.
                var administrationService = (IAdministrationService)result.AsyncState;
                var licenseSummaryDetails = administrationService.EndGetLicensesAssociatedWithProduct(result);
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        AssociatedLicenses = licenseSummaryDetails;
                    });
            }
            catch (Exception e)
            {
                // When the helper returns true, the method returns and leaves the current license
                // list unchanged.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        // An empty collection goes through the setter, so HaveAssociatedLicenses
                        // becomes false. The exception is then logged and broadcast under its own
                        // token.
                        AssociatedLicenses = new ObservableCollection<LicenseSummaryDetail>();
                        unityContainer.Resolve<ILogger>().Error("GetLicensesAssociatedWithProductError", e);
                        Messenger.Default.Send<Exception>(e, "GetLicensesAssociatedWithProductError");
                    });
            }
        }
        #endregion

        #region DeleteProduct Command
        /// <summary>
        /// Deletes the product.
        /// </summary>
        public void DeleteProduct()
        {
            if ( SelectedProduct == null)
            {
                throw new ArgumentException();
            }

            // Only the Custom, CustomGroup, CustomUnassociatedAggregate and Logical types are
            // accepted here; any other type throws ArgumentException.
            if ( SelectedProduct.DALSALORProduct != (int)ProductType.Custom &&
                SelectedProduct.DALSALORProduct != (int)ProductType.CustomGroup &&
                SelectedProduct.DALSALORProduct != (int)ProductType.CustomUnassociatedAggregate &&
                SelectedProduct.DALSALORProduct != (int)ProductType.Logical)
            {
                throw new ArgumentException();
            }

            // A CustomUnassociatedAggregate product is accepted only when its data source is
            // Agent. For example, an aggregate product whose DataSourceType is anything other than
            // Agent throws.
            if ( SelectedProduct.DALSALORProduct == (int)ProductType.CustomUnassociatedAggregate && SelectedProduct.DataSourceType != (int)DataSourceType.Agent )
            {
                throw new ArgumentException();
            }

            // Logical products are recorded as ProductDeleteCustomUnassociatedAggregateAction, and
            // every other accepted type as ProductDeleteCustomProductAction.
            Telemetry.TelemetryTypes productAction = (selectedProduct.DALSALORProduct == (int)ProductType.Logical) ? 
                Telemetry.TelemetryTypes.ProductDeleteCustomUnassociatedAggregateAction : Telemetry.TelemetryTypes.ProductDeleteCustomProductAction;

            // Record the telemetry for Delete Custom Product action
            Dictionary<string, string> D = new Dictionary<string, string>() { { "Action", "Delete" } };
            // Telemetry is recorded before the request is sent, so the event is logged even when
            // the delete later fails.
            Telemetry.TelemetryEvent(productAction, D);

            // The progress dialog opens before the request starts. The success path and the
            // non-authentication failure path of DeleteProductCompleted both close it on the UI
            // thread.
            Globals.Instance.ShowProgressDialog(Resources.StringResources.DeletingCustomProductStatus);
            var administrationService = unityContainer.Resolve<IAdministrationService>();
            // The whole Product object is sent here, while the group delete sends only the product
            // id.
            administrationService.BeginDeleteCustomProduct(SelectedProduct, DeleteProductCompleted, administrationService);
        }

        /// <summary>
        /// Callback function to handle the server response to deleting a product.
        /// </summary>
        /// <param name="result">Result from the asynchronous return.</param>
        public void DeleteProductCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;
                // The End call throws if the server-side delete failed, which sends control to the
                // catch block.
                administrationService.EndDeleteCustomProduct(result);

                Globals.Instance.InvokeOnUiThread(
                    () =>
                        {
                            Globals.Instance.CloseProgressDialog();
                            // Success is broadcast as a string message under the
                            // DeleteProductCompleted token. Listeners must register for the string
                            // type with that token to receive it.
                            Messenger.Default.Send("DeleteProductCompleted", "DeleteProductCompleted");
                        });
            }
            catch (Exception e)
            {
                // When the helper returns true, the method returns before the UI-thread block that
                // closes the progress dialog and logs the error.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                        {
                            Globals.Instance.CloseProgressDialog();
                            unityContainer.Resolve<ILogger>().Error("DeleteProductError", e);
                            // The exception is sent under the DeleteProductError token, so
                            // listeners registered for Exception messages with that token can
                            // react to the failure.
                            Messenger.Default.Send<Exception>(e, "DeleteProductError");
                        });
            }
        }
        #endregion

        #region Delete Product Group Command
        /// <summary>
        /// Deletes the product group.
        /// </summary>
        public void DeleteProductGroup()
        {
            // A null product, or any type other than ProductGroup, throws ArgumentException before
            // any telemetry is recorded or any request is sent.
            if (SelectedProduct == null || SelectedProduct.DALSALORProduct != (int)ProductType.ProductGroup)
            {
                throw new ArgumentException();
            }

            // Record the telemetry for Delete Group Product
            Dictionary<string, string> D = new Dictionary<string, string>() { { "Action", "Delete" } };
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.ProductDeleteProductGroupAction, D);

            // The progress dialog is shown before the request starts, and
            // DeleteProductGroupCompleted closes it on both the success path and the
            // non-authentication failure path.
            Globals.Instance.ShowProgressDialog(Resources.StringResources.DeletingProductGroup);
            var administrationService = unityContainer.Resolve<IAdministrationService>();
            // Only the product id is sent. The service instance is passed as the state object for
            // the End call in DeleteProductGroupCompleted.
            administrationService.BeginDeleteProductGroup(SelectedProduct.Product_Idn,  DeleteProductGroupCompleted, administrationService);
        }

        /// <summary>
        /// Callback function to handle the server response to deleting a group product.
        /// </summary>
        /// <param name="result">Result from the asynchronous return.</param>
        public void DeleteProductGroupCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;
                administrationService.EndDeleteProductGroup(result);

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        // Success is announced with a string message under its own
                        // DeleteProductGroupCompleted token, kept apart from the single-product
                        // delete.
                        Messenger.Default.Send("DeleteProductGroupCompleted", "DeleteProductGroupCompleted");
                    });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        unityContainer.Resolve<ILogger>().Error("DeleteProductGroupError", e);
                        // The exception is logged, then broadcast under the
                        // DeleteProductGroupError token after the progress dialog is closed.
                        Messenger.Default.Send<Exception>(e, "DeleteProductGroupError");
                    });
            }
        }
        #endregion
    }
}
