/*
 * Checks the shared helpers in Utils and the extension methods: joining product names with
 * versions, copying an inventory filter into the administration service's filter type, counting
 * whole years and months between dates, choosing chart axis steps, turning keys into type-ahead
 * text, and reducing an address to its domain and port.
 */
using System;
using System.Windows.Input;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Utility;
using Xunit;
using SAM.Client.UI.InventoryService;
using AdminInventoryFilter = SAM.Client.UI.AdministrationService.InventoryFilter;

namespace SAM.Client.UI.Tests
{
    /// <summary>
    /// The conversions the views and view models share.
    /// </summary>
    public class UtilsTests
    {
        [Fact]
        public void ProductNamesShowTheirVersionWhenTheyHaveOne()
        {
            Assert.Equal("Office 2016", Utils.GetProductNameVersion("Office", "2016"));
            Assert.Equal("Office", Utils.GetProductNameVersion("Office", ""));
            // The same joining is also an extension method on UnlicensedProductSummary, taking its
            // ProductName and ProductVersion.
            Assert.Equal("Reader 11.0", new UnlicensedProductSummary { ProductName = "Reader", ProductVersion = "11.0" }.GetProductNameVersion());
        }

        [Fact]
        public void AnInventoryFilterBecomesTheAdministrationServicesFilterWithItsValues()
        {
            var filter = Utils.InitInventoryFilter();
            filter.TextFilter = "office";
            filter.ProductStatusFilter.ShowIgnored = false;
            filter.ManufacturerFilter.ManufacturerIds.Add(12);

            // DeepClone copies into a different type, the administration service's
            // InventoryFilter, so the values have to carry over by their shape and not by their
            // type.
            var copy = Utils.DeepClone<AdminInventoryFilter>(filter);

            Assert.Equal("office", copy.TextFilter);
            Assert.True(copy.ProductStatusFilter.ShowMonitored);
            Assert.False(copy.ProductStatusFilter.ShowIgnored);
            Assert.Equal(new[] { 12 }, copy.ManufacturerFilter.ManufacturerIds);
            // Adding to the copy's list leaves the original's list unchanged, so the lists are
            // separate objects.
            copy.ManufacturerFilter.ManufacturerIds.Add(13);
            Assert.Equal(new[] { 12 }, filter.ManufacturerFilter.ManufacturerIds);
        }

        /// <summary>
        /// From 31 December 2020, two years reach 31 December 2022, and one more month would reach
        /// 31 January 2023, a day past 30 January, so the count is 2 years and 0 months. From 31
        /// July 2020, two years and eleven months reach the end of June 2023, which has no 31st, so
        /// 30 June counts as the whole eleventh month.
        /// </summary>
        [Theory]
        [InlineData(2020, 12, 31, 2023, 1, 30, 2, 0)]
        [InlineData(2020, 7, 31, 2023, 6, 30, 2, 11)]
        public void OnlyWholeYearsAndMonthsBetweenTwoDaysAreCounted(int fromYear, int fromMonth, int fromDay, int toYear, int toMonth, int toDay, int years, int months)
        {
            // Both times are noon, so time of day does not decide any case.
            new DateTime(fromYear, fromMonth, fromDay, 12, 0, 0).GetMonthsAndYearsToDate(new DateTime(toYear, toMonth, toDay, 12, 0, 0), out var countedYears, out var countedMonths);

            Assert.Equal(new[] { years, months }, new[] { countedYears, countedMonths });
        }

        /// <summary>
        /// The step is the smallest of 1, 2 or 5 times a power of ten that covers max in at most
        /// five steps. For 12, a step of 2 would need 6 steps, so 5 is used; for 37, a step of 5
        /// needs 8, so 10; for 480, 50 needs 10, so 100; and for 1234.5, 200 needs 7, so 500. A max
        /// of 0 still gets a step of 1.
        /// </summary>
        [Theory]
        [InlineData(0, 1)]
        [InlineData(4, 1)]
        [InlineData(12, 5)]
        [InlineData(37, 10)]
        [InlineData(480, 100)]
        [InlineData(1234.5, 500)]
        public void ChartAxesStepByOneTwoOrFiveTimesAPowerOfTenInAtMostFiveSteps(double max, double step)
        {
            Assert.Equal(step, max.ComputeInterval());
        }

        [Fact]
        public void OnlyLettersAndDigitsTypeAhead()
        {
            // Letters come back lower-case, and both the top-row D7 and NumPad3 give their digit.
            Assert.Equal("m", Utils.PressedKey(Key.M));
            Assert.Equal("7", Utils.PressedKey(Key.D7));
            Assert.Equal("3", Utils.PressedKey(Key.NumPad3));
            Assert.Null(Utils.PressedKey(Key.Enter));
        }

        /// <summary>
        /// The scheme, path and query are dropped, while a port is kept, and an address without a
        /// scheme is accepted.
        /// </summary>
        [Theory]
        [InlineData("www.example.com", "www.example.com")]
        [InlineData("https://www.example.com/sign-in?x=1", "www.example.com")]
        [InlineData("intranet:8080/apps", "intranet:8080")]
        public void WebProductsAreMonitoredByTheirDomainNameAndPort(string address, string domain)
        {
            Assert.Equal(domain, Utils.GetDomainNameAndPort(address));
        }

        [Fact]
        public void TextThatIsNoAddressIsRefused()
        {
            // Text with spaces and no host is not an address, and the UriFormatException reaches
            // the caller.
            Assert.Throws<UriFormatException>(() => Utils.GetDomainNameAndPort("not an address"));
        }

        [Fact]
        public void ANewInventoryFilterShowsEveryStatusAndChoosesNothing()
        {
            var filter = Utils.InitInventoryFilter();

            Assert.True(filter.ProductStatusFilter.ShowMonitored && filter.ProductStatusFilter.ShowDiscovered && filter.ProductStatusFilter.ShowIgnored);
            Assert.Empty(filter.ManufacturerFilter.ManufacturerIds);
            Assert.Empty(filter.ProductFilter.ProductIds);
            Assert.Empty(filter.ComputerGroupFilter.ComputerGroupIds);
            // The text filter starts as an empty string, not null.
            Assert.Equal(string.Empty, filter.TextFilter);
        }
    }
}
