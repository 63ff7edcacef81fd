using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// provides extension methods for the <see cref="ReclamationStatusViewModel"/> view model.
    /// </summary>
    public static class ReclamationStatusViewModelExtensions
    {
        /// <summary>
        /// converts the specified instance of <see cref="ReclamationStatusViewModel"/> to an instance of 
        /// <see cref="ProductSummary"/>.
        /// </summary>
        /// <param name="source">the source data.</param>
        /// <returns>the <see cref="ProductSummary"/>.</returns>
        public static ProductSummary ToProductSummary(this ReclamationStatusViewModel source)
        {
            // The product status is stored as an int, so the enum is cast; a source that is not a
            // contained product is always reported as an installed product.
            return new ProductSummary
                           {
                               DalsalorProduct = source.DalsalorProduct,
                               Product_Idn = source.Product_Idn,
                               ProductName = source.ProductName,
                               ProductVersion = source.ProductVersion,
                               ProductStatus = (source.IsContainedProduct)
                                                   ? (int)(DalsalorProductStatus.ContainedProduct)
                                                   : (int)(DalsalorProductStatus.InstalledProduct),
                               DADefined = source.DADefined
                           };
        }
    }
}
