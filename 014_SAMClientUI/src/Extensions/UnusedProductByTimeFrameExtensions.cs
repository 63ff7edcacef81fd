using System;
using System.Linq;
using System.Text;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="UnusedProductByTimeFrame"/> class and its elements.
    /// </summary>
    public static class UnusedProductByTimeFrameExtensions
    {
        /// <summary>
        /// Converts the specified <see cref="UnusedProductByTimeFrame"/> to a formatted string containing the
        /// unused products by the specified <see cref="ChartTimeFrame"/> values.
        /// </summary>
        /// <param name="source">The <see cref="UnusedProductByTimeFrame"/>.</param>
        /// <param name="timeFramesToInclude">The time frames to include. If none are supplied, all time frames will be included.</param>
        /// <returns>The unused product summary as a formatted string of the specified time frames.</returns>
        public static string ToUnusedTimeFrameChartTooltip(this UnusedProductByTimeFrame source, params ChartTimeFrame[] timeFramesToInclude)
        {
            var chartTooltipBuilder = new StringBuilder();
            chartTooltipBuilder.AppendLine(source.ToProductNameAndVersion());
            int total = 0;

            // A null or empty list means every time frame, in the order never used, 31-60, 61-90,
            // beyond 90 days.
            if (timeFramesToInclude == null || timeFramesToInclude.Length == 0)
            {
                timeFramesToInclude = new[] { ChartTimeFrame.Never, ChartTimeFrame.From31To60Days, ChartTimeFrame.From61To90Days, ChartTimeFrame.Beyond90Days };
            }

            // Frames are listed in the order given, and a frame repeated in the list is shown and
            // added to the total twice; values outside the four cases are skipped.
            Array.ForEach(
                timeFramesToInclude,
                timeframe =>
                    {
                        switch (timeframe)
                        {
                            case ChartTimeFrame.Never:
                                // A missing count is shown and summed as zero.
                                var unusedNever = source.NumberOfNeverUsed.GetValueOrDefault();
                                chartTooltipBuilder.AppendFormatLine(
                                    "{0}: {1}",
                                    StringResources.ChartLegend_NeverUsed,
                                    unusedNever);
                                total += unusedNever;
                                break;
                            case ChartTimeFrame.From31To60Days:
                                var unused31To60 = source.NumberOf31To60Days.GetValueOrDefault();
                                chartTooltipBuilder.AppendFormatLine(
                                    "{0}: {1}",
                                    StringResources.ChartLegend_31To60Days,
                                    unused31To60);
                                total += unused31To60;
                                break;
                            case ChartTimeFrame.From61To90Days:
                                var unused61to90 = source.NumberOf61To90Days.GetValueOrDefault();
                                chartTooltipBuilder.AppendFormatLine(
                                    "{0}: {1}",
                                    StringResources.ChartLegend_61To90Days,
                                    unused61to90);
                                total += unused61to90;
                                break;
                            case ChartTimeFrame.Beyond90Days:
                                var unuseBeyond90 = source.NumberOfBeyond90Days.GetValueOrDefault();
                                chartTooltipBuilder.AppendFormatLine(
                                    "{0}: {1}",
                                    StringResources.ChartLegend_Beyond90Days,
                                    unuseBeyond90);
                                total += unuseBeyond90;
                                break;
                        }
                    });
                    // The total line only sums the frames listed above, not every frame the source
                    // holds; e.g. asking for Never and Beyond90Days with 3 and 4 gives a total of
                    // 7.
                    chartTooltipBuilder.AppendFormatLine("{0}: {1}", StringResources.ChartLegend_Total, total);
                    // Trims the CR and LF left by the last appended line so the tooltip does not
                    // end with a blank line.
                    return chartTooltipBuilder.ToString().TrimEnd(Environment.NewLine.ToCharArray());
        }

        /// <summary>
        /// gets the product name and version from the specified <see cref="UnusedProductByTimeFrame"/>.
        /// </summary>
        /// <param name="source">the source.</param>
        /// <returns>the product name and version.</returns>
        public static string ToProductNameAndVersion(this UnusedProductByTimeFrame source)
        {
            return Utils.GetProductNameVersion(source.ProductName, source.ProductVersion);
        }
    }
}
