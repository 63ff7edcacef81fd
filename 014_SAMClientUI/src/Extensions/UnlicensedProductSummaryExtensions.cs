using System;
using System.Text;
using SAM.Client.UI.Converters;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="UnlicensedProductSummary"/> class.
    /// </summary>
    public static class UnlicensedProductSummaryExtensions
    {
        /// <summary>
        /// Converts the specified <see cref="UnlicensedProductSummary"/> to an information string from the perspective of the Compliance
        /// Summary By Date charts.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The information string.</returns>
        public static string ToComplianceInstalledQuantitiesInfoString(this UnlicensedProductSummary source)
        {
            var chartTooltipBuilder = new StringBuilder();
            // Layout is name and version, unlicensed count, licensed count, then the total with no
            // trailing line break; the first two counts go through the number converter with zero
            // decimals.
            chartTooltipBuilder.AppendLine(Utils.GetProductNameVersion(source))
                               .AppendFormatLine(
                                   StringResources.UnlicensedInstallationsTemplate,
                                   new NumberConverter().Convert(source.UnlicensedInstallations, null, 0, System.Globalization.CultureInfo.CurrentUICulture))
                               .AppendFormatLine(
                                   StringResources.LicensedInstallationsTemplate,
                                   new NumberConverter().Convert(source.GetLicensedInstallations(), null, 0, System.Globalization.CultureInfo.CurrentUICulture))
                               .AppendFormat(StringResources.TotalInstallationsTemplate, source.InstalledQty);
            return chartTooltipBuilder.ToString();
        }

        /// <summary>
        /// gets the product name and version from the specified <see cref="UnlicensedProductSummary"/>.
        /// </summary>
        /// <param name="source">the source.</param>
        /// <returns>the product name and version.</returns>
        public static string ToProductNameAndVersion(this UnlicensedProductSummary source)
        {
            return Utils.GetProductNameVersion(source);
        }

        /// <summary>
        /// Gets the number of licensed installations from the specified <see cref="UnlicensedProductSummary"/>.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The number of licenses.</returns>
        public static int GetLicensedInstallations(this UnlicensedProductSummary source)
        {
            // Missing quantities count as zero, and the result is clamped at zero so bad data
            // never shows a negative licensed count, e.g. 5 installed with 7 unlicensed gives 0.
            var licensedInstallations = (source.InstalledQty.GetValueOrDefault(0) - source.UnlicensedInstallations.GetValueOrDefault(0));
            if (licensedInstallations < 0)
            {
                licensedInstallations = 0;
            }
            return licensedInstallations;
        }
    }
}
