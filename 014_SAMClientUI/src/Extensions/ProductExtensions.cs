/*
 * Converts an administration service Product into the inventory service ProductSummary and
 * ProductSummaryDetail. Both methods copy the same identifying fields. The installed, ninety-day
 * and never-used quantities are filled with random numbers rather than taken from the source, so
 * two calls on the same product give different counts.
 */
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;

using AdministrationProduct = SAM.Client.UI.AdministrationService.Product;
using InventoryProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using InventoryProductSummaryDetail = SAM.Client.UI.InventoryService.ProductSummaryDetail;

namespace SAM.Client.UI.Extensions
{
    public static class ProductExtensions
    {
        /// <summary>
        /// To the product summary.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>InventoryProductSummary.</returns>
        public static InventoryProductSummary ToProductSummary(this AdministrationProduct source)
        {
            var random = new System.Random();
            // A null Manufacturer_Idn becomes 0. Title, Version, Name and Action are renamed to
            // ProductName, ProductVersion, ManufacturerName and ProductStatus. InstalledQty is
            // from 0 to 199, because Next excludes its upper bound.
            var ret = new InventoryProductSummary
                {
                   ProductName = source.Title,
                   ProductVersion = source.Version,
                   Product_Idn = source.Product_Idn,
                   Manufacturer_Idn = source.Manufacturer_Idn ?? 0,
                   ManufacturerName = source.Name,
                   ProductStatus = source.Action,
                   DalsalorProduct = source.DALSALORProduct,
                   InstalledQty = random.Next(200),
                   DADefined = source.DADefined
                };

            // InstalledQty was just set, so the 200 fallback is not reached and the installed
            // count is the exclusive upper bound. Installed 50 gives 0 to 49, and installed 0
            // gives 0.
            ret.NinetyDaysQty = random.Next(ret.InstalledQty ?? 200);
            // The never-used count is drawn separately from the ninety-day count, so the two can
            // be in any order relative to each other.
            ret.NeverUsedQty = random.Next(ret.InstalledQty ?? 200);
            return ret;
        }

        /// <summary>Converts to productsummarydetail.</summary>
        /// <param name="source">The source.</param>
        /// <returns>ProductSummaryDetail.</returns>
        public static InventoryProductSummaryDetail ToProductSummaryDetail(this AdministrationProduct source)
        {
            var random = new System.Random();
            // Same field mapping and random quantities as ToProductSummary, built on the detail
            // type.
            var ret = new InventoryProductSummaryDetail
            {
                ProductName = source.Title,
                ProductVersion = source.Version,
                Product_Idn = source.Product_Idn,
                Manufacturer_Idn = source.Manufacturer_Idn ?? 0,
                ManufacturerName = source.Name,
                ProductStatus = source.Action,
                DalsalorProduct = source.DALSALORProduct,
                InstalledQty = random.Next(200),
                DADefined = source.DADefined
            };

            // The same bound applies here: each count is below InstalledQty, or 0 when
            // InstalledQty is 0.
            ret.NinetyDaysQty = random.Next(ret.InstalledQty ?? 200);
            ret.NeverUsedQty = random.Next(ret.InstalledQty ?? 200);
            return ret;
        }
    }
}
