/*
 * Backs a dialog that adds a list of contained products to an existing product group, with
 * companion operations to recalculate product usage and fetch a product group's details. Each
 * operation resolves an IAdministrationService from the Unity container and starts an asynchronous
 * Begin call, passing that service instance as the AsyncState. The matching Completed callback
 * casts AsyncState back to the service, calls End, switches to the UI thread and reports the
 * outcome to listeners through MvvmLight Messenger tokens. Failures go first to the authentication
 * check; if that check does not handle them, they are logged and sent under an error token. In
 * design mode, the constructor fills both collections with sample data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.ViewModel
{
    public class AddToExistingProductGroupViewModel : ViewModelBase, IAddToExistingProductGroupViewModel
    {
        /// <summary>
        /// Used on every call to resolve a fresh administration service, and inside the error
        /// handlers to resolve the logger.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// The <see cref="ContainedProducts" /> property's name.
        /// </summary>
        public const string ContainedProductsPropertyName = "ContainedProducts";

        private ObservableCollection<InventoryService.ProductSummary> containedProducts;

        /// <summary>
        /// The <see cref="ProductGroups" /> property's name.
        /// </summary>
        public const string ProductGroupsPropertyName = "ProductGroups";

        private ObservableCollection<InventoryService.ProductSummary> productGroups;

        /// <summary>
        /// The <see cref="HaveProductGroups" /> property's name.
        /// </summary>
        public const string HaveProductGroupsPropertyName = "HaveProductGroups";

        /// <summary>
        /// Starts false and is recomputed only by the ProductGroups setter.
        /// </summary>
        private bool haveProductGroups = false;
        public AddToExistingProductGroupViewModel(IUnityContainer container)
        {
            unityContainer = container;

            // At runtime, both collections stay null until a caller assigns them, so
            // ContainedProducts must be set before AddProductGroupMembers runs.
            if (IsInDesignMode)
            {
                // Code runs in Blend --> create design time data.
                ContainedProducts = new ObservableCollection<InventoryService.ProductSummary>
                {
                     new InventoryService.ProductSummary {Product_Idn = 1, ProductName = "Product 1", DalsalorProduct = 1},
                     new InventoryService.ProductSummary {Product_Idn = 2, ProductName = "Product 2", DalsalorProduct = 1}
                };

                ProductGroups = new ObservableCollection<InventoryService.ProductSummary>
                {
                     new InventoryService.ProductSummary {Product_Idn = 1, ProductName = "Product Group 1", DalsalorProduct = 20},
                     new InventoryService.ProductSummary {Product_Idn = 2, ProductName = "Product Group 2", DalsalorProduct = 20}
                };
            }
        }

        public ObservableCollection<InventoryService.ProductSummary> ContainedProducts
        {
            get { return containedProducts; }
            set
            {
                // This is a reference comparison, so assigning the same instance raises no
                // notification, and adding or removing items in place never reaches this setter.
                if (containedProducts == value) return;
                containedProducts = value;
                RaisePropertyChanged(ContainedProductsPropertyName);
            }
        }

        public ObservableCollection<InventoryService.ProductSummary> ProductGroups
        {
            get { return productGroups; }
            set
            {
                if (productGroups == value) return;
                productGroups = value;
                RaisePropertyChanged(ProductGroupsPropertyName);
                // The flag is derived on each assignment: an empty collection gives false, two
                // groups give true, and null gives false. Later Add or Remove calls on the same
                // collection leave the flag unchanged.
                if (productGroups != null)
                {
                    HaveProductGroups = productGroups.Count > 0;
                }
                else
                {
                    HaveProductGroups = false;
                }
            }
        }

        public bool HaveProductGroups
        {
            get { return haveProductGroups; }
            set
            {
                if (haveProductGroups == value) return;
                haveProductGroups = value;
                RaisePropertyChanged(HaveProductGroupsPropertyName);
            }
        }


        #region AddProductGroupMembers

        /// <summary>
        /// The progress dialog opened here is closed only inside AddProductGroupMembersCompleted.
        /// If the authentication check handles an error, that callback returns without closing it.
        /// </summary>
        public void AddProductGroupMembers(ProductGroup productGroup)
        {
            // Show wait glass and display waiting message
            Globals.Instance.ShowProgressDialog(StringResources.AddingProductGroupMembersStatus);

            // Create member list
            var memberList = new ObservableCollection<int>(
                ContainedProducts.Select(product => product.Product_Idn));

            // The same instance is passed as AsyncState below, so the callback ends the operation
            // on the channel that began it.
            var administrationService = unityContainer.Resolve<AdministrationService.IAdministrationService>();

            // Save member list to database
            administrationService.BeginAddProductGroupMembers(productGroup, memberList, AddProductGroupMembersCompleted,
                administrationService);
        }

        // This method is called when the Add product group members process has completed
        public void AddProductGroupMembersCompleted(IAsyncResult result)
        {
            // The callback can run off the UI thread, so dialog and messaging work is marshalled
            // through InvokeOnUiThread.
            try
            {
                // Get the channel that's stored as the result's AsyncState.
                var channel = (IAdministrationService)result.AsyncState;
                // End rethrows any fault raised during the service call, which sends control into
                // the catch block.
                channel.EndAddProductGroupMembers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    // Only recipients registered with this token receive the message. The payload
                    // is the same string as the token.
                    Messenger.Default.Send("AddProductGroupMembersCompleted", "AddProductGroupMembersCompleted");
                });
            }
            catch (Exception ex)
            {
                // When this returns true, the error counts as handled, and logging and the error
                // message are skipped.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var logger = unityContainer.Resolve<ILogger>();
                    logger.Error("AddProductGroupMembersError", ex);

                    Messenger.Default.Send(ex, "AddProductGroupMembersError");
                });
            }
        }

        #endregion

        #region CalculateProductUsage

        public void CalculateProductUsage(int productIdn)
        {
            // When saving is not set to recalculate, no service call and no progress dialog
            // happen. The data is flagged for a later recalculation, and the completed message is
            // sent at once, so listeners continue as they would after a real calculation.
            if (!Globals.Instance.CalculateProductWhenSaving)
            {
                Globals.Instance.DataChangedMustRecalculate = true;
                Messenger.Default.Send("CalculateProductUsageCompleted", "CalculateProductUsageCompleted");
                return;
            }

            // Show wait glass and display waiting message
            Globals.Instance.ShowProgressDialog(StringResources.CalculatingProductUsageStatus);

            // As in AddProductGroupMembers, the resolved service doubles as AsyncState for the
            // callback.
            var administrationService = unityContainer.Resolve<IAdministrationService>();

            // Calculate product usage
            administrationService.BeginCalculateProductUsage(productIdn, CalculateProductUsageCompleted,
                administrationService);
        }

        // This method is called when the Calculate Product Usage process has completed
        public void CalculateProductUsageCompleted(IAsyncResult result)
        {
            try
            {
                // Get the channel that's stored as the result's AsyncState.
                var channel = (IAdministrationService)result.AsyncState;
                channel.EndCalculateProductUsage(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Close wait glass, 
                    Globals.Instance.CloseProgressDialog();

                    Messenger.Default.Send("CalculateProductUsageCompleted", "CalculateProductUsageCompleted");
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var logger = unityContainer.Resolve<ILogger>();
                    logger.Error("CalculateProductUsageError", ex);

                    Messenger.Default.Send(ex, "CalculateProductUsageError");
                });
            }
        }

        #endregion

        #region GetProductGroup

        // Get product group details
        public void GetProductGroup(int productIdn)
        {
            // This lookup shows no progress dialog, so its callback closes none.
            var administrationService = unityContainer.Resolve<IAdministrationService>();

            administrationService.BeginGetProductGroup(productIdn, GetProductGroupCompleted, administrationService);
        }

        // This method is called when Get Product Group has completed
        public void GetProductGroupCompleted(IAsyncResult result)
        {
            try
            {
                // Get the channel that's stored as the result's AsyncState.
                var channel = (IAdministrationService)result.AsyncState;
                ProductGroup group = channel.EndGetProductGroup(result);

                // A missing group is turned into an exception, so it follows the same
                // authentication, logging and error-message path as a failed service call.
                if (group == null)
                {
                    throw (new Exception(StringResources.ProductGroupIdnNotFound));
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The fetched ProductGroup itself is the message payload for subscribers to
                    // this token.
                    Messenger.Default.Send(group, "GetProductGroupCompleted");
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = unityContainer.Resolve<ILogger>();
                    logger.Error("GetProductGroupError", ex);

                    Messenger.Default.Send(ex, "GetProductGroupError");
                });
            }
        }

        #endregion

        /// <summary>
        /// An explicit interface implementation that exposes the base class's IsInDesignMode
        /// through IAddToExistingProductGroupViewModel.
        /// </summary>
        bool IAddToExistingProductGroupViewModel.IsInDesignMode => IsInDesignMode;
    }
}
