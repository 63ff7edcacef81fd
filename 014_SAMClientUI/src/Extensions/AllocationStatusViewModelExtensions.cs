using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// provides extension methods for the <see cref="AllocationStatusViewModel"/> view model.
    /// </summary>
    public static class AllocationStatusViewModelExtensions
    {
        /// <summary>
        /// converts the specified allocation row to the <see cref="ProductSummary"/> of its product,
        /// as ReclamationStatusViewModelExtensions does for a reclamation row.
        /// </summary>
        public static ProductSummary ToProductSummary(this AllocationStatusViewModel source)
        {
            return new ProductSummary
                           {
                               DalsalorProduct = source.DalsalorProduct,
                               Product_Idn = source.Product_Idn,
                               ProductName = source.ProductName,
                               ProductVersion = source.ProductVersion,
                               ProductStatus = (source.IsContainedProduct)
                                                   ? (int)(DalsalorProductStatus.ContainedProduct)
                                                   : (int)(DalsalorProductStatus.InstalledProduct),
                               DADefined = source.DADefined,
                               Manufacturer_Idn = source.Manufacturer_Idn,
                               ManufacturerName = source.ManufacturerName
                           };
        }
    }
}
