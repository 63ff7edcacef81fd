/*
 * Detaches a set of products from the parent product groups they belong to, one parent at a time.
 * OnExecute collects the distinct parents. RemoveProductsFromNextParent then runs a
 * DragRemoveFromExistingProductGroupCommand for the first parent in the list, passing only that
 * parent's children. Each completion drops that parent and starts the next, so the removals run
 * strictly in sequence. CommandCompleted is raised once the list is empty, and CommandFailed stops
 * the sequence at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class DragRemoveProductsfromParentProductGroupsCommand : BaseCommandWithEditRights
    {
        private readonly IEnumerable<ProductSummary> productsToRemove;
        /// <summary>
        /// This is the parent being processed; RemoveProductsCommandCompleted removes exactly this
        /// instance from parentProducts.
        /// </summary>
        private ProductSummary parentProductToRemove;
        private DragRemoveFromExistingProductGroupCommand removeProductsCommand;
                
        public event EventHandler CommandCompleted;
        public event EventHandler CommandFailed;
        /// <summary>
        /// Work list of distinct parents still to process; OnExecute fills it and it is drained
        /// from the front.
        /// </summary>
        private List<ProductSummary> parentProducts = new List<ProductSummary>();

        public DragRemoveProductsfromParentProductGroupsCommand(IEnumerable<ProductSummary> products)
        {
            productsToRemove = products;
        }

        public override bool OnCanExecute(object parameter)
        {
            if (productsToRemove == null || productsToRemove.Count() <= 0)
            {
                return false;
            }

            // A single product with DalsalorProduct 20 refuses the whole command.
            return productsToRemove.All(productSummaryDetail => productSummaryDetail.DalsalorProduct != DalsalorProductType.ProductGroup);
        }

        public override void OnExecute(object parameter)
        {
            Globals.Instance.ShowProgressDialog(StringResources.RemovingProductGroupMembersStatus);
            // Parents are deduplicated by Product_Idn, and the first ParentProduct instance seen
            // is kept. For example, A and B under parent id 7, C without a parent and D under
            // parent id 8 give the list [7, 8], and C is left alone.
            foreach (ProductSummary productToAdd in productsToRemove)
            {
                ProductSummary currentProductToRemove = productToAdd;

                if (currentProductToRemove.ParentProduct != null)
                {
                    if (!parentProducts.Any(parentProduct => parentProduct.Product_Idn == currentProductToRemove.ParentProduct.Product_Idn))
                    {
                        parentProducts.Add(productToAdd.ParentProduct);
                    }
                }
            }
            // When no product has a parent there is nothing to remove, so the command completes at
            // once while still raising CommandCompleted and running the run-after command.
            if (parentProducts.Count > 0)
            {
                RemoveProductsFromNextParent();
            }
            else
            {
                Globals.Instance.CloseProgressDialog();
                if (CommandCompleted != null)
                {
                    CommandCompleted(this, new EventArgs());
                }
                ExecuteRunAfterCommand();
            }
        }

        /// <summary>
        /// This ends the whole sequence, and any parents still in the list are not processed.
        /// </summary>
        private void RemoveProductsCommandFailed(object sender, System.EventArgs e)
        {
            Globals.Instance.CloseProgressDialog();
            removeProductsCommand.CommandCompleted -= RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed -= RemoveProductsCommandFailed;
            if (CommandFailed != null)
            {
                CommandFailed(this, new EventArgs());
            }
        }

        private void RemoveProductsCommandCompleted(object sender, System.EventArgs e)
        {
            removeProductsCommand.CommandCompleted -= RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed -= RemoveProductsCommandFailed;

            // Removing by reference works because parentProductToRemove is the element taken from
            // index 0 of this same list.
            parentProducts.Remove(parentProductToRemove);
            if (parentProducts.Count > 0)
            {
                RemoveProductsFromNextParent();
            }
            else
            {
                Globals.Instance.CloseProgressDialog();
                if (CommandCompleted != null)
                {
                    CommandCompleted(this, new EventArgs());
                }
                ExecuteRunAfterCommand();
            }
        }

        private void RemoveProductsFromNextParent()
        {
            List<ProductSummary> productSummaryToRemove = new List<ProductSummary>();
            parentProductToRemove = parentProducts[0];
            // Selects the products whose parent has the current parent's Product_Idn, and the null
            // check skips products without a parent. In the example above, the first call selects
            // A and B.
            productSummaryToRemove.AddRange(productsToRemove.Where(product => product.ParentProduct != null && product.ParentProduct.Product_Idn == parentProductToRemove.Product_Idn));

            removeProductsCommand = new DragRemoveFromExistingProductGroupCommand(productSummaryToRemove, parentProductToRemove);
            removeProductsCommand.CommandCompleted += RemoveProductsCommandCompleted;
            removeProductsCommand.CommandFailed += RemoveProductsCommandFailed;
            // If the per-group command refuses, for example because the parent's DalsalorProduct
            // is not 20, the whole command fails through the same path as a failed removal.
            if (removeProductsCommand.CanExecute(null))
            {
                removeProductsCommand.Execute(null);
            }
            else
            {
                RemoveProductsCommandFailed(this, new EventArgs());
            }
        }
    }
}
