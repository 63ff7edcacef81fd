/*
 * Converts an inventory service ProductSummary into display strings and into four other objects: a
 * ProductSummaryDetail, a Product, an allocation status row for a given computer group, and an
 * AssociatedProductSummary. Apart from the allocation row, each method matches one in
 * ProductSummaryDetailExtensions with the same field mappings, so changes to one usually belong in
 * the other. The allocation row is the only conversion here that needs input beyond the summary,
 * the computer group id.
 */
using System.Text;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Extensions
{
    public static class ProductSummaryExtensions
    {
        #region Methods


        /// <summary>Converts to productnameandversion.</summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        public static string ToProductNameAndVersion(this ProductSummary source)
        {
            // Name and version formatting is left entirely to Utils, the same as for the detail
            // type.
            return Utils.GetProductNameVersion(source);
        }

        /// <summary>Converts to unusedinstallationsinfostring.</summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        public static string ToUnusedInstallationsInfoString(this ProductSummary source)
        {
            var sb = new StringBuilder();
            // Builds four lines: name and version, the unused count, the used count, and the
            // total. The used count is InstalledQty minus NeverUsedQty, so installed 30 and never
            // used 30 gives 0 used. The total line ends without a newline.
            sb.AppendLine(Utils.GetProductNameVersion(source))
                .AppendFormatLine(StringResources.UnusedInstallationsTemplate, source.NeverUsedQty)
                .AppendFormatLine(string.Format(StringResources.UsedInstallationsTemplate, source.InstalledQty - source.NeverUsedQty))
                .AppendFormat(StringResources.TotalInstallationsTemplate, source.InstalledQty);
            return sb.ToString();
        }

        /// <summary>
        /// To the product summary detail.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>ProductSummaryDetail.</returns>
        public static ProductSummaryDetail ToProductSummaryDetail(this ProductSummary source)
        {
            // Copies exactly the fields that ToProductSummary on the detail type copies back. A
            // summary taken to a detail and back keeps these fields, and members outside the list
            // get their defaults.
            return new ProductSummaryDetail
            {
                DataSourceType = source.DataSourceType,
                InstalledQty = source.InstalledQty,
                LastUsed = source.LastUsed,
                LaunchCount = source.LaunchCount,
                DalsalorProduct = source.DalsalorProduct,
                Manufacturer_Idn = source.Manufacturer_Idn,
                ManufacturerName = source.ManufacturerName,
                MinutesUsed = source.MinutesUsed,
                NeverUsedQty = source.NeverUsedQty,
                Product_Idn = source.Product_Idn,
                ProductName = source.ProductName,
                ProductStatus = source.ProductStatus,
                ProductVersion = source.ProductVersion,
                NinetyDaysQty = source.NinetyDaysQty,
                DADefined = source.DADefined
            };
        }

        /// <summary>Converts to product.</summary>
        /// <param name="source">The source.</param>
        /// <returns>Product.</returns>
        public static Product ToProduct(this ProductSummary source)
        {
            // Uses the same renaming as ToProduct on the detail type: ProductName to Title,
            // ManufacturerName to Name and ProductStatus to Action.
            return new Product
            {
                Title = source.ProductName,
                Version = source.ProductVersion,
                Product_Idn = source.Product_Idn,
                Manufacturer_Idn = source.Manufacturer_Idn,
                Name = source.ManufacturerName,
                Action = source.ProductStatus,
                DALSALORProduct = source.DalsalorProduct,
                DADefined = source.DADefined
            };
        }

        /// <summary>
        /// To the allocation status.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="computerGroupIdn">The computer group idn.</param>
        /// <returns>AllocationStatusViewModel.</returns>
        public static AllocationStatusViewModel ToAllocationStatus(this ProductSummary source, int computerGroupIdn)
        {
            // Name is the combined name and version as a plain string, not wrapped in a sortable
            // type as in reclamation rows. The ProductGroup code gives the NormalizedProduct type.
            // The caller's group id becomes the only field of a new ComputerGroupSummary.
            // Manufacturer, allocation, licence and child data are not set, so those members keep
            // their defaults.
            return new AllocationStatusViewModel
                {
                    ProductName = source.ProductName,
                    ProductVersion = source.ProductVersion,
                    Name = Utils.GetProductNameVersion(source.ProductName, source.ProductVersion),
                    Product_Idn = source.Product_Idn,
                    AllocationType = (source.DalsalorProduct == DalsalorProductType.ProductGroup) ? AllocationType.NormalizedProduct : AllocationType.Product,
                    ComputerGroupSummary = new ComputerGroupSummary
                                               {
                                                   SLM_ComputerGroup_Idn = computerGroupIdn
                                               },
                    InstalledQty = source.InstalledQty,
                    DADefined = source.DADefined
                };
        }

        /// <summary>To the associated product summary.</summary>
        /// <param name="source">The source.</param>
        /// <returns>AssociatedProductSummary.</returns>
        public static AssociatedProductSummary ToAssociatedProductSummary(this ProductSummary source)
        {
            // Matches the detail conversion: ProductName goes to Name, Product_Idn to ProductId
            // and ProductVersion to Version, together with both product type flags.
            return new AssociatedProductSummary
            {
                Name = source.ProductName,
                Version = source.ProductVersion,
                ProductId = source.Product_Idn,
                DalsalorProduct = source.DalsalorProduct,
                DADefined = source.DADefined,
            };
        }

        #endregion Methods
    }
}
