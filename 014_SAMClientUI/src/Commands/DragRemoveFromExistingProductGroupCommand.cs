/*
 * Removes a set of products from one product group through a chain of asynchronous steps on the
 * shared MVVM Light Messenger. OnExecute registers six handlers under fixed tokens and asks the
 * RemoveFromExistingProductGroup view model to read the group. The read result triggers
 * DeleteProductGroupMembers, its completion triggers CalculateProductUsage, and that completion
 * ends the command. Each of the three error handlers goes through HandleError. Callers such as
 * DragRemoveProductsfromParentProductGroupsCommand learn the outcome from CommandCompleted or
 * CommandFailed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class DragRemoveFromExistingProductGroupCommand : BaseCommandWithEditRights
    {
        /// <summary>
        /// These are the products to remove from the group; their Product_Idn values become the
        /// member ids to delete.
        /// </summary>
        private readonly IEnumerable<ProductSummary> productsToAdd;
        /// <summary>
        /// Summary of the target group; its Product_Idn is the id used to read the group.
        /// </summary>
        private readonly ProductSummary selectedProductGroup;
        /// <summary>
        /// Holds the group as last read. GetProductGroupCompleted sets it, and the usage
        /// calculation uses it later.
        /// </summary>
        private ProductGroup productGroup;

        /// <summary>
        /// CommandCompleted is raised after the usage calculation finishes, and CommandFailed after
        /// any step reports an error.
        /// </summary>
        public event EventHandler CommandCompleted;
        public event EventHandler CommandFailed;

        public DragRemoveFromExistingProductGroupCommand(IEnumerable<ProductSummary> products, ProductSummary productGroup)
        {
            productsToAdd = products;
            selectedProductGroup = productGroup;
        }
        
        /// <summary>
        /// Along with the base cleanup, this removes the six Messenger registrations made in
        /// OnExecute.
        /// </summary>
        protected override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister<ProductGroup>(this, GetProductGroupCompleted);
            Messenger.Default.Unregister<Exception>(this, GetProductGroupError);
            Messenger.Default.Unregister<string>(this, DeleteProductGroupMembersCompleted);
            Messenger.Default.Unregister<Exception>(this, DeleteProductGroupMembersError);
            Messenger.Default.Unregister<string>(this, CalculateProductUsageCompleted);
            Messenger.Default.Unregister<Exception>(this, CalculateProductUsageError);
        }

        public override bool OnCanExecute(object parameter)
        {
            // The target must have DalsalorProduct 20, and none of the products may. A null or
            // empty product set is also refused.
            if (productsToAdd == null || productsToAdd.Count() <= 0 || selectedProductGroup == null || selectedProductGroup.DalsalorProduct != 20)
            {
                return false;
            }

            return productsToAdd.All(productSummaryDetail => productSummaryDetail.DalsalorProduct != 20);
        }

        public override void OnExecute(object parameter)
        {
            // Registration happens at execution, so an instance that is never executed does not
            // listen. Cleanup unregisters again on completion and on every error path.
            Messenger.Default.Register<ProductGroup>(this, "RemoveProductsFromProductGroupGetProductGroupCompleted", GetProductGroupCompleted);
            // Each registration carries its own token. MVVM Light delivers a message only to
            // recipients registered with the same token, so each reply from the view model reaches
            // its matching handler.
            Messenger.Default.Register<Exception>(this, "RemoveProductsFromProductGroupGetProductGroupError", GetProductGroupError);
            Messenger.Default.Register<string>(this, "RemoveProductsFromProductGroupDeleteProductGroupMembersCompleted", DeleteProductGroupMembersCompleted);
            Messenger.Default.Register<Exception>(this, "RemoveProductsFromProductGroupDeleteProductGroupMembersError", DeleteProductGroupMembersError);
            Messenger.Default.Register<string>(this, "RemoveProductsFromProductGroupCalculateProductUsageCompleted", CalculateProductUsageCompleted);
            Messenger.Default.Register<Exception>(this, "RemoveProductsFromProductGroupCalculateProductUsageError", CalculateProductUsageError);
            // Resets the shared view model, then opens the progress dialog. The dialog stays open
            // until CalculateProductUsageCompleted or HandleError closes it.
            ViewModelLocator.ClearRemoveFromExistingProductGroupViewModel();
            Globals.Instance.ShowProgressDialog(StringResources.RemovingProductGroupMembersStatus);
            // Starts the chain; the read result arrives at GetProductGroupCompleted or
            // GetProductGroupError.
            ViewModelLocator.RemoveFromExistingProductGroupViewModelStatic.GetProductGroup(selectedProductGroup.Product_Idn);
        }

        /// <summary>
        /// This is the common end of every failure. It unregisters first so later messages no
        /// longer reach this command, then closes the progress dialog, shows the error under the
        /// SaveProductGroupTitle caption and raises CommandFailed.
        /// </summary>
        private void HandleError(Exception e, string errorMessage)
        {
            Cleanup();
            Globals.Instance.CloseProgressDialog();
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.SaveProductGroupTitle);
            if (CommandFailed != null)
            {
                CommandFailed(this, new EventArgs());
            }
        }

        private void GetProductGroupCompleted(ProductGroup readProductGroup)
        {
            // A second delivery of the same ProductGroup instance is ignored, so the delete is
            // issued only once for that result.
            if (productGroup == readProductGroup)
            {
                return;
            }

            productGroup = readProductGroup;

            // The ids of all products are copied into a new collection; for example, products with
            // Product_Idn 5 and 9 give the member list {5, 9}.
            ObservableCollection<int> productIdToRemove = new ObservableCollection<int>(productsToAdd.Select(productToAdd => productToAdd.Product_Idn));
            ViewModelLocator.RemoveFromExistingProductGroupViewModelStatic.DeleteProductGroupMembers(productGroup, productIdToRemove);
        }

        private void GetProductGroupError(Exception ex)
        {
            HandleError(ex, StringResources.UnableToReadProductGroupError);
        }

        private void DeleteProductGroupMembersCompleted(string ignore)
        {
            // The usage calculation uses the read group's ProductIdn and falls back to 0 when that
            // is null.
            ViewModelLocator.RemoveFromExistingProductGroupViewModelStatic.CalculateProductUsage(productGroup.ProductIdn.GetValueOrDefault(0));
        }

        private void DeleteProductGroupMembersError(Exception ex)
        {
            HandleError(ex, StringResources.UnableToAddProductsToProductGroup);
        }

        /// <summary>
        /// On success the command closes the progress dialog and unregisters before raising
        /// CommandCompleted, and the run-after command goes last.
        /// </summary>
        public void CalculateProductUsageCompleted(string ignore)
        {
            Globals.Instance.CloseProgressDialog();
            Cleanup();
            if (CommandCompleted != null)
            {
                CommandCompleted(this, new EventArgs());
            }
            ExecuteRunAfterCommand();
        }

        public void CalculateProductUsageError(Exception e)
        {
            HandleError(e, StringResources.UnableToCalculateProductUsage);
        }
    }
}
