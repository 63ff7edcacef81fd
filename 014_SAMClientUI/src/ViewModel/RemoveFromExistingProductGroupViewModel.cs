/*
 * Runs three administration service calls for removing products from a product group: fetch the
 * group, delete member products from it, and recalculate product usage. Each Begin call passes the
 * service itself as async state so its completion method can call End on the same instance.
 * Results and failures are not returned or stored; they are sent on the UI thread as MvvmLight
 * Messenger messages under fixed string tokens, so only recipients registered with those tokens
 * see them. Failures are first checked for an authentication prompt, and otherwise logged and sent
 * as an exception message. The delete and calculate calls show a progress dialog that their
 * completion methods close on both the success path and the error path.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Unity;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Remove from Current Group action ViewModel.
    /// </summary>
    public class RemoveFromExistingProductGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// Used to resolve the service for each call and the logger on each failure; no other state
        /// is held.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveFromExistingProductGroupViewModel"/> class.
        /// </summary>
        /// <param name="container">Unity container instance.</param>
        public RemoveFromExistingProductGroupViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }

        /// <summary>
        /// Starts a thread to get the product group.
        /// </summary>
        /// <param name="productIdn">Product_Idn to remove from.</param>
        public void GetProductGroup(int productIdn)
        {
            IAdministrationService administrationService = this.unityContainer.Resolve<IAdministrationService>();
            // Unlike the other two calls, this one shows no progress dialog.
            administrationService.BeginGetProductGroup(productIdn, this.GetProductGroupCompleted, administrationService);
        }

        /// <summary>
        /// Finishes calling the cloud service and returns the product group.
        /// </summary>
        /// <param name="result">Async result.</param>
        public void GetProductGroupCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;
                ProductGroup productGroup = administrationService.EndGetProductGroup(result);
                // A null group is turned into an exception so it takes the same logging and
                // error-message path as a failed request.
                if (productGroup == null)
                {
                    throw new Exception(StringResources.ProductGroupIdnNotFound);
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // The group itself is the payload; recipients must be registered for
                        // ProductGroup messages with this exact token.
                        Messenger.Default.Send(productGroup, "RemoveProductsFromProductGroupGetProductGroupCompleted");
                    });
            }
            catch (Exception ex)
            {
                // When the authentication prompt is shown, no message is sent under either the
                // success or the error token.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        this.unityContainer.Resolve<ILogger>().Error("RemoveProductsFromProductGroupGetProductGroupError", ex);
                        Messenger.Default.Send(ex, "RemoveProductsFromProductGroupGetProductGroupError");
                    });
            }
        }

        /// <summary>
        /// Calls the ProductGroup service.
        /// </summary>
        /// <param name="productGroup">Product group to remove the product from.</param>
        /// <param name="productIdns">Product_Idns to remove.</param>
        public void DeleteProductGroupMembers(ProductGroup productGroup, ObservableCollection<int> productIdns)
        {
            // Closed in DeleteProductGroupMembersCompleted on both the success path and the error
            // path, but not when the failure is handled as an authentication prompt.
            Globals.Instance.ShowProgressDialog(StringResources.RemovingProductGroupMembersStatus);

            IAdministrationService administrationService = this.unityContainer.Resolve<IAdministrationService>();
            administrationService.BeginDeleteProductGroupMembers(productGroup, productIdns, this.DeleteProductGroupMembersCompleted, administrationService);
        }

        /// <summary>
        /// Finishes calling the DeleteProductGroupMembers cloud service.
        /// </summary>
        /// <param name="result">Async result.</param>
        public void DeleteProductGroupMembersCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;
                administrationService.EndDeleteProductGroupMembers(result);

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        // The payload is only a fixed string; the token is what tells recipients
                        // that the delete finished.
                        Messenger.Default.Send("DeleteProductGroupMembersCompleted", "RemoveProductsFromProductGroupDeleteProductGroupMembersCompleted");
                    });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        this.unityContainer.Resolve<ILogger>().Error("RemoveProductsFromProductGroupDeleteProductGroupMembersError", ex);
                        Messenger.Default.Send(ex, "RemoveProductsFromProductGroupDeleteProductGroupMembersError");
                    });
            }
        }

        /// <summary>
        /// Starts the call to calculate Product Usage.
        /// </summary>
        /// <param name="productIdn">Product_Idn to add.</param>
        public void CalculateProductUsage(int productIdn)
        {
            // When usage is not calculated on save, no service call is made. The method marks the
            // data as needing recalculation and sends the usual completed message right away, on
            // the calling thread, so recipients see the same message as after a real calculation.
            if (!Globals.Instance.CalculateProductWhenSaving)
            {
                Globals.Instance.DataChangedMustRecalculate = true;
                Messenger.Default.Send("CalculateProductUsageCompleted", "RemoveProductsFromProductGroupCalculateProductUsageCompleted");
                return;
            }

            Globals.Instance.ShowProgressDialog(StringResources.CalculatingProductUsageStatus);
            
            IAdministrationService administrationService = this.unityContainer.Resolve<IAdministrationService>();
            // The progress dialog shown just above is closed by CalculateProductUsageCompleted.
            administrationService.BeginCalculateProductUsage(productIdn, this.CalculateProductUsageCompleted, administrationService);
        }

        /// <summary>
        /// Completion method for the CalculateProductUsage call.
        /// </summary>
        /// <param name="result">Async result.</param>
        public void CalculateProductUsageCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;
                administrationService.EndCalculateProductUsage(result);

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        Messenger.Default.Send("CalculateProductUsageCompleted", "RemoveProductsFromProductGroupCalculateProductUsageCompleted");
                    });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // The dialog is closed before logging so it does not stay open behind the
                        // error message.
                        Globals.Instance.CloseProgressDialog();
                        this.unityContainer.Resolve<ILogger>().Error("RemoveProductsFromProductGroupCalculateProductUsageError", ex);
                        Messenger.Default.Send(ex, "RemoveProductsFromProductGroupCalculateProductUsageError");
                    });
            }
        }
    }
}
