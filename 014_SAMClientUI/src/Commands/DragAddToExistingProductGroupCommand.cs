/*
 * Adds dragged products to an existing product group as an asynchronous chain. Execution registers
 * six messenger handlers under fixed string tokens, shows a progress dialog and first runs
 * DragRemoveProductsfromParentProductGroupsCommand on the products. When that finishes, or cannot
 * run, the products go to the shared add-to-existing view model, which reads the group, adds the
 * members and recalculates usage, each step answering by message. Every ending closes the progress
 * dialog and calls Cleanup. Success raises CommandCompleted and then the follow-up, while a
 * reported error shows an error dialog and raises CommandFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Command to add the products to the product group.
    /// </summary>
    public class DragAddToExistingProductGroupCommand : BaseCommandWithEditRights
    {
        /// <summary>
        /// Raised on success after usage is calculated. CommandFailed is raised only from
        /// HandleError, not when the removal step fails.
        /// </summary>
        public event EventHandler CommandCompleted;
        public event EventHandler CommandFailed;


        #region Private
        private readonly IEnumerable<ProductSummary> productsToAdd;
        private readonly ProductSummary selectedProductGroup;

        /// <summary>
        /// Holds the group last delivered by GetProductGroupCompleted; its id is used for the usage
        /// calculation.
        /// </summary>
        private ProductGroup productGroup;
        private DragRemoveProductsfromParentProductGroupsCommand removeProductsCommand;
        #endregion

        public DragAddToExistingProductGroupCommand(IEnumerable<ProductSummary> products, ProductSummary productGroup)
        {
            this.productsToAdd = products;
            this.selectedProductGroup = productGroup;
        }
        /// <summary>
        /// base.Cleanup also drops the edit-rights registration made in the base constructor. After
        /// a run ends, this instance therefore no longer raises CanExecuteChanged on edit-right
        /// updates.
        /// </summary>
        protected override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister<ProductGroup>(this, GetProductGroupCompleted);
            Messenger.Default.Unregister<Exception>(this, GetProductGroupError);
            Messenger.Default.Unregister<string>(this, AddProductGroupMembersCompleted);
            Messenger.Default.Unregister<Exception>(this, AddProductGroupMembersError);
            Messenger.Default.Unregister<string>(this, CalculateProductUsageCompleted);
            Messenger.Default.Unregister<Exception>(this, CalculateProductUsageError);
        }

        public override bool OnCanExecute(object parameter)
        {
            // Needs at least one product and a target whose DalsalorProduct is ProductGroup, and
            // every product must also pass CanNormalize.
            if (productsToAdd == null ||
                !productsToAdd.Any() ||
                selectedProductGroup == null ||
                selectedProductGroup.DalsalorProduct != DalsalorProductType.ProductGroup)
            {
                return false;
            }

            return productsToAdd.All(productSummaryDetail => productSummaryDetail.CanNormalize());
        }   

        public override void OnExecute(object parameter)
        {
            // These registrations live from execution until Cleanup, so an instance that is not
            // executing receives no messages under these tokens.
            Messenger.Default.Register<ProductGroup>(this, "GetProductGroupCompleted", GetProductGroupCompleted);
            Messenger.Default.Register<Exception>(this, "GetProductGroupError", GetProductGroupError);
            Messenger.Default.Register<string>(this, "AddProductGroupMembersCompleted", AddProductGroupMembersCompleted);
            Messenger.Default.Register<Exception>(this, "AddProductGroupMembersError", AddProductGroupMembersError);
            Messenger.Default.Register<string>(this, "CalculateProductUsageCompleted", CalculateProductUsageCompleted);
            Messenger.Default.Register<Exception>(this, "CalculateProductUsageError", CalculateProductUsageError);
            // The progress dialog opened here is closed on every path that ends the operation:
            // removal failure, any error handler, or usage completion.
            Globals.Instance.ShowProgressDialog(StringResources.AddingProductGroupMembersStatus);
            removeProductsCommand = new DragRemoveProductsfromParentProductGroupsCommand(productsToAdd);  
            removeProductsCommand.CommandCompleted += RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed += RemoveProductsCommandFailed;
            // If the removal command declines to run, the chain skips straight to the add step.
            if (removeProductsCommand.CanExecute(null))
            {
                removeProductsCommand.Execute(null);
            }
            else
            {
                AddProductsToParent();
            }
        }

         /// <summary>
         /// A removal failure ends the operation without an error dialog. Progress closes and
         /// handlers and registrations are removed, but neither CommandFailed nor the follow-up is
         /// raised.
         /// </summary>
         private void RemoveProductsCommandFailed(object sender, EventArgs e)
        {
            Globals.Instance.CloseProgressDialog();
            removeProductsCommand.CommandCompleted -= RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed -= RemoveProductsCommandFailed;
            this.Cleanup();
        }

        /// <summary>
        /// Detaches from the removal command before continuing, so later events from it do not
        /// reach these handlers.
        /// </summary>
        private void RemoveProductsCommandCompleted(object sender, EventArgs e)
        {
            removeProductsCommand.CommandCompleted -= RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed -= RemoveProductsCommandFailed;
            AddProductsToParent();
        }

        private void AddProductsToParent()
        {
            // Resets the shared view model and loads the products as its members. GetProductGroup
            // answers through the GetProductGroupCompleted or GetProductGroupError message.
            ViewModelLocator.ClearAddToExistingProductGroupDialogViewModel();
            var group = new System.Collections.ObjectModel.ObservableCollection<InventoryService.ProductSummary>(productsToAdd);
            ViewModelLocator.AddToExistingProductGroupViewModelStatic.ContainedProducts = group;
            ViewModelLocator.AddToExistingProductGroupViewModelStatic.GetProductGroup(selectedProductGroup.Product_Idn);
        }


        private void HandleError(Exception e, string errorMessage)
        {
            // Cleanup runs first so no further chained messages reach this instance after an
            // error.
            this.Cleanup();
            Globals.Instance.CloseProgressDialog();
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.SaveProductGroupTitle);
            if (CommandFailed != null)
                CommandFailed(this, new EventArgs());
        }

        private void GetProductGroupCompleted(ProductGroup readProductGroup)
        {
            // A repeated delivery of the same group object is ignored, so members are not added
            // twice. The first delivery passes because productGroup starts as null.
            if (this.productGroup == readProductGroup)
            {
                return;
            }

            this.productGroup = readProductGroup;
            ViewModelLocator.AddToExistingProductGroupViewModelStatic.AddProductGroupMembers(productGroup);
        }

        private void GetProductGroupError(Exception ex)
        {
            HandleError(ex, StringResources.UnableToReadProductGroupError);
        }

        private void AddProductGroupMembersCompleted(string ignore)
        {
            // ProductIdn is nullable, and a missing id is passed as 0.
            ViewModelLocator.AddToExistingProductGroupViewModelStatic.CalculateProductUsage(this.productGroup.ProductIdn.GetValueOrDefault(0));
        }

        private void AddProductGroupMembersError(Exception ex)
        {
            HandleError(ex, StringResources.UnableToAddProductsToProductGroup);
        }

        /// <summary>
        /// Last step of the chain. Progress is closed and Cleanup runs before the events are
        /// raised.
        /// </summary>
        public void CalculateProductUsageCompleted(string ignore)
        {
            Globals.Instance.CloseProgressDialog();
            Cleanup();

            if (CommandCompleted != null)
                CommandCompleted(this, new EventArgs());
            // run command after calculate is complete. That way we pick up all the new changes
            ExecuteRunAfterCommand();
        }

        public void CalculateProductUsageError(Exception e)
        {
            HandleError(e, StringResources.UnableToCalculateProductUsage);
        }

    }
}
