/*
 * Builds an allocation status view model row from a product allocation status. The caller states
 * whether the product is contained in another product, because that flag is taken from the
 * argument and not from the source.
 */
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.DataModels;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class ProductAllocationStatusExtensions.
    /// </summary>
    public static class ProductAllocationStatusExtensions
    {
        #region Methods

        /// <summary>Converts to allocationstatus.</summary>
        /// <param name="source">The source.</param>
        /// <param name="isContained">if set to <c>true</c> [is contained].</param>
        /// <returns>AllocationStatusViewModel.</returns>
        public static AllocationStatusViewModel ToAllocationStatus(this ProductAllocationStatus source, bool isContained)
        {
            // A DALSALORProduct equal to the ProductGroup code makes the row a normalized product;
            // any other value makes it a plain product. Only the computer group id is set on the
            // new ComputerGroupSummary. Unlike the allocation summary conversion, this one copies
            // no DADefined or NumberOfLicenses and sets no child statuses.
            return new AllocationStatusViewModel
            {
                ProductName = source.ProductName,
                ProductVersion = source.ProductVersion,
                Product_Idn = source.Product_idn,
                DALSALORProduct = source.DALSALORProduct,
                AllocationType = (source.DALSALORProduct == DalsalorProductType.ProductGroup) ? AllocationType.NormalizedProduct : AllocationType.Product,
                ComputerGroupSummary = new ComputerGroupSummary
                {
                    SLM_ComputerGroup_Idn = source.ComputerGroup_idn,
                },
                ChargebackAmount = source.ChargebackAmount,
                Allocations = source.Allocations,
                InstalledQty = source.Installed,
                Manufacturer_Idn = source.Manufacturer_Idn,
                ManufacturerName = source.ManufacturerName,
                IsContainedProduct = isContained
            };
        }
        #endregion Methods
    }
}
