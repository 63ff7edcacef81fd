/*
 * Moves a set of dragged products to a target status in two stages. OnExecute first detaches the
 * products from their parent product groups through
 * DragRemoveProductsfromParentProductGroupsCommand. MoveProductsToStatus then hands the product
 * ids to MoveProductsToStatusCommand, either after that removal completes or straight away when
 * the removal command refuses to run. Each inner command's events are subscribed just before it
 * runs and unsubscribed in whichever of its handlers fires. The outcome of the status move reaches
 * callers through OnSetSelectedProductsActionCompleted and OnSetSelectedProductsActionError.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Exceptions;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using ProductAction = SAM.Client.UI.AdministrationService.ProductAction;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class DragMoveProductsToStatusCommand : BaseCommandWithEditRights
    {
        /// <summary>
        /// The dragged products serve the removal stage and are also the source of both the ids and
        /// the ContainedProducts copy in the move stage.
        /// </summary>
        private readonly IEnumerable<ProductSummary> productsToAdd;
        private readonly ProductAction targetStatus;
        private DragRemoveProductsfromParentProductGroupsCommand removeProductsCommand;
        private MoveProductsToStatusCommand moveProductsToStatusCommand;
        /// <summary>
        /// Both events are raised with the sender and arguments that came from
        /// MoveProductsToStatusCommand, not with this command as the sender.
        /// </summary>
        public event BoolEventHandler OnSetSelectedProductsActionCompleted;
        public event ExceptionEventHandler OnSetSelectedProductsActionError;

        public DragMoveProductsToStatusCommand(IEnumerable<ProductSummary> products, ProductAction action)
        {
            productsToAdd = products;
            targetStatus = action;
        }

        public override bool OnCanExecute(object parameter)
        {
            // A null or empty product set leaves the command unavailable, so OnExecute can count
            // on at least one product.
            if (productsToAdd == null || productsToAdd.Count() <= 0)
            {
                return false;
            }

            return true;
        }

        public override void OnExecute(object parameter)
        {
            // The progress dialog opened here is closed either by RemoveProductsCommandFailed or
            // at the end of MoveProductsToStatus.
            Globals.Instance.ShowProgressDialog(StringResources.AddingProductGroupMembersStatus);
            removeProductsCommand = new DragRemoveProductsfromParentProductGroupsCommand(productsToAdd);
            removeProductsCommand.CommandCompleted += RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed += RemoveProductsCommandFailed;
            // The removal command refuses an empty set and any set containing a product whose
            // DalsalorProduct is 20. In that case the move goes ahead with nothing removed.
            if (removeProductsCommand.CanExecute(null))
            {
                removeProductsCommand.Execute(null);
            }
            else
            {
                MoveProductsToStatus();
            }
        }
        
        /// <summary>
        /// On a failed removal the progress dialog is closed, both handlers are detached, and the
        /// status move is not attempted.
        /// </summary>
        private void RemoveProductsCommandFailed(object sender, System.EventArgs e)
        {
            Globals.Instance.CloseProgressDialog();
            removeProductsCommand.CommandCompleted -= RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed -= RemoveProductsCommandFailed;
        }

        /// <summary>
        /// The removal succeeded, so both handlers are detached before the move starts.
        /// </summary>
        private void RemoveProductsCommandCompleted(object sender, System.EventArgs e)
        {
            removeProductsCommand.CommandCompleted -= RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed -= RemoveProductsCommandFailed;

            MoveProductsToStatus();
        }

        private void MoveProductsToStatus()
        {
            // Resets the shared AddToExistingProductGroup dialog view model and gives it a new
            // ObservableCollection holding a copy of the dragged products.
            ViewModelLocator.ClearAddToExistingProductGroupDialogViewModel();
            ObservableCollection<ProductSummary> selectedProducts = new ObservableCollection<ProductSummary>(productsToAdd);
            ViewModelLocator.AddToExistingProductGroupViewModelStatic.ContainedProducts = selectedProducts;

            // ProductIdsToMove is a deferred LINQ projection, so the Product_Idn values are read
            // from productsToAdd when the move command enumerates it, not here.
            moveProductsToStatusCommand = new MoveProductsToStatusCommand
                                   {
                                       TargetStatus = targetStatus,
                                       ProductIdsToMove =
                                           productsToAdd.Select(draggedItem => draggedItem.Product_Idn)
                                   };

            // The handlers are attached only when the move command accepts the parameter true.
            // Otherwise an error dialog is shown and neither event of this command fires.
            if (moveProductsToStatusCommand.CanExecute(true))
            {
                moveProductsToStatusCommand.SetSelectedProductsActionCompleted +=
                    SetSelectedProductsActionCompleted;
                moveProductsToStatusCommand.SetSelectedProductsActionError +=
                    SetSelectedProductsActionError;
                moveProductsToStatusCommand.Execute(true);
            }
            else
            {
                Globals.Instance.ShowErrorDialog(null, StringResources.SetSelectedProductsActionError,
                    StringResources.ErrorTitle);
            }

            // This runs on both branches, right after Execute returns or after the error dialog.
            // It therefore also closes the dialog from OnExecute when the removal stage was
            // skipped.
            Globals.Instance.CloseProgressDialog();
        }

        /// <summary>
        /// Both handlers are detached before forwarding, so a later completion or error from the
        /// same move command is not forwarded a second time.
        /// </summary>
        private void SetSelectedProductsActionCompleted(object sender, BoolEventArgs args)
        {
            moveProductsToStatusCommand.SetSelectedProductsActionCompleted -=
                SetSelectedProductsActionCompleted;
            moveProductsToStatusCommand.SetSelectedProductsActionError -= SetSelectedProductsActionError;

            if (OnSetSelectedProductsActionCompleted != null)
            {
                OnSetSelectedProductsActionCompleted(sender, args);
            }
        }

        /// <summary>
        /// This is the error path of the same detach-then-forward pattern.
        /// </summary>
        private void SetSelectedProductsActionError(object sender, ExceptionEventArgs args)
        {
            moveProductsToStatusCommand.SetSelectedProductsActionCompleted -=
                SetSelectedProductsActionCompleted;
            moveProductsToStatusCommand.SetSelectedProductsActionError -= SetSelectedProductsActionError;

            if (OnSetSelectedProductsActionError != null)
            {
                OnSetSelectedProductsActionError(sender, args);
            }
        }
    }
}
