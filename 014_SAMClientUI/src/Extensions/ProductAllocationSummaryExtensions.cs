/*
 * Converts a product allocation summary into an allocation status view model, then converts its
 * nested summaries the same way into ChildStatuses. This builds a tree whose depth follows the
 * source data. Each level copies the product, manufacturer, allocation, chargeback and licence
 * counts.
 */
using System.Collections.ObjectModel;
using System.Linq;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.DataModels;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class ProductAllocationSummaryExtensions.
    /// </summary>
    public static class ProductAllocationSummaryExtensions
    {
        /// <summary>
        /// Converts to allocationstatus.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>AllocationStatusViewModel.</returns>
        public static AllocationStatusViewModel ToAllocationStatus(this ProductAllocationSummary source)
        {
            // A row is marked contained only when ParentProduct_Idn is greater than 0. A parent of
            // 42 gives true, while a null or 0 parent gives false. The ProductGroup code gives the
            // NormalizedProduct type. A null nested list leaves ChildStatuses null, which also
            // ends the recursion.
            return new AllocationStatusViewModel
            {
                ProductName = source.ProductName,
                ProductVersion = source.ProductVersion,
                Product_Idn = source.Product_idn,
                IsContainedProduct = (source.ParentProduct_Idn ?? 0) > 0,
                DALSALORProduct = source.DALSALORProduct,
                DADefined = source.DADefined,
                AllocationType = (source.DALSALORProduct == DalsalorProductType.ProductGroup) ? AllocationType.NormalizedProduct : AllocationType.Product,
                ComputerGroupSummary = new ComputerGroupSummary
                                           {
                                              SLM_ComputerGroup_Idn = source.ComputerGroup_Idn
                                           },
                ChargebackAmount = source.ChargebackAmount,
                Allocations = source.Allocations,
                NumberOfLicenses = source.NumberOfLicenses,
                InstalledQty = source.Installed,
                Manufacturer_Idn = source.Manufacturer_Idn,
                ManufacturerName = source.ManufacturerName,

                ChildStatuses = source.ProductAllocationSummaries != null
                           ? new ObservableCollection<AllocationStatusViewModel>(source.ProductAllocationSummaries.Select(pas => pas.ToAllocationStatus()))
                           : null
            };
        }
    }
}
