/*
 * Converts an inventory service ProductSummaryDetail into display strings and into three other
 * shapes: a ProductSummary, a Product and an AssociatedProductSummary. The strings start with the
 * name and version text from Utils.GetProductNameVersion and add counts through StringResources
 * templates. ProductSummaryExtensions has matching methods for ProductSummary that use the same
 * field mappings, so a mapping change here has a counterpart there.
 */
using System.Text;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.Extensions
{
    public static class ProductSummaryDetailExtensions
    {
        #region Methods

        /// <summary>Converts to productnameandversion.</summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        public static string ToProductNameAndVersion(this ProductSummaryDetail source)
        {
            // All formatting of the name and version is left to Utils.
            return Utils.GetProductNameVersion(source);
        }

        /// <summary>Converts to unusedinstallationsinfostring.</summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        public static string ToUnusedInstallationsInfoString(this ProductSummaryDetail source)
        {
            var sb = new StringBuilder();
            // Builds four lines: name and version, the unused count (NeverUsedQty), the used
            // count, and the total (InstalledQty). The used count is InstalledQty minus
            // NeverUsedQty, so installed 50 and never used 12 gives 38 used. The total line ends
            // without a newline.
            sb.AppendLine(Utils.GetProductNameVersion(source))
                .AppendFormatLine(StringResources.UnusedInstallationsTemplate, source.NeverUsedQty)
                .AppendFormatLine(string.Format(StringResources.UsedInstallationsTemplate, source.InstalledQty - source.NeverUsedQty))
                .AppendFormat(StringResources.TotalInstallationsTemplate, source.InstalledQty);
            return sb.ToString();
        }

        /// <summary>
        /// To the product summary.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>ProductSummary.</returns>
        public static ProductSummary ToProductSummary(this ProductSummaryDetail source)
        {
            // Copies the fields one for one into a ProductSummary; any member not listed keeps its
            // default value.
            return new ProductSummary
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
        public static Product ToProduct(this ProductSummaryDetail source)
        {
            // The fields are renamed on the way: ProductName to Title, ProductVersion to Version,
            // ManufacturerName to Name, ProductStatus to Action, and DalsalorProduct to
            // DALSALORProduct. ProductExtensions maps the same names back the other way.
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

        /// <summary>Converts to productandunusedinstallationsstring.</summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        public static string ToProductNameAndUnusedInstallationsString(this ProductSummaryDetail source)
        {
            var sb = new StringBuilder();
            // Builds only two lines, name and version followed by the unused count, with no used
            // or total line and no trailing newline.
            sb.AppendLine(Utils.GetProductNameVersion(source))
                .AppendFormat(StringResources.UnusedInstallationsTemplate, source.NeverUsedQty);
            return sb.ToString();
        }

        /// <summary>To the associated product summary.</summary>
        /// <param name="source">The source.</param>
        /// <returns>AssociatedProductSummary.</returns>
        public static AssociatedProductSummary ToAssociatedProductSummary(this ProductSummaryDetail source)
        {
            // ProductName goes to Name, Product_Idn to ProductId and ProductVersion to Version,
            // together with both product type flags.
            return new AssociatedProductSummary
            {
                Name = source.ProductName,
                ProductId = source.Product_Idn,
                Version = source.ProductVersion,
                DalsalorProduct = source.DalsalorProduct,
                DADefined = source.DADefined,
            };
        }

        #endregion Methods
    }
}
