/*
 * Narrows a license filter view model to the single product described by a product summary detail.
 * Any filters that were set before are replaced.
 */
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Extensions
{
    public static class LicenseFiltersViewModelExtensions
    {
        #region Methods

        /// <summary>Sets from product summary detail.</summary>
        /// <param name="target">The target.</param>
        /// <param name="productSummaryDetail">The product summary detail.</param>
        /// <returns>LicenseFiltersViewModel.</returns>
        public static LicenseFiltersViewModel SetFromProductSummaryDetail(this LicenseFiltersViewModel target, ProductSummaryDetail productSummaryDetail)
        {
            // A null detail leaves every existing filter in place and returns the target
            // unchanged.
            if (productSummaryDetail == null)
            {
                return target;
            }

            // Clearing first makes this product the only active filter; otherwise it would be
            // added next to earlier selections.
            target.ClearFilters();

            // The product is added as an autocomplete entry that pairs its display name with its
            // id.
            target.TheProductFilterViewModel.ProductIds.Add(new AutoCompleteDisplaySummary
                                                                {
                                                                   DisplayName = productSummaryDetail.ProductName,
                                                                   Idn = productSummaryDetail.Product_Idn
                                                                });
            return target;
        }

        #endregion Methods
    }
}
