/*
 * Feeds one page to RegExp with different selector prefixes; the page repeats tool_1.10, so
 * selectors count three distinct matches, 1.2, 1.10 and 1.3, in page order.
 */
using Xunit;

namespace Office365Util.Tests
{
    public class RegExpTests
    {
        const string Page = "<a href=\"tool_1.2.exe\"/><a href=\"tool_1.10.exe\"/><a href=\"tool_1.3.exe\"/><a href=\"tool_1.10.exe\"/>";

        [Theory]
        [InlineData("tool_(?<v>[\\d.]+)\\.exe", "1.10")]
        [InlineData("(3)tool_(?<v>[\\d.]+)\\.exe", "1.3")]
        [InlineData("(last)tool_(?<v>[\\d.]+)\\.exe", "1.3")]
        [InlineData("(all)tool_(?<v>[\\d.]+)\\.exe", "1.2,1.10,1.3")]
        [InlineData("(1-2)tool_(?<v>[\\d.]+)\\.exe", "1.10, 1.2")]
        [InlineData("(1,3)tool_(?<v>[\\d.]+)\\.exe", "1.2, 1.3")]
        [InlineData("(4)tool_(?<v>[\\d.]+)\\.exe", "")]
        [InlineData("http://127.0.0.1/tool.exe", "http://127.0.0.1/tool.exe")]
        public void A_selector_picks_among_the_distinct_matches_and_without_one_the_highest_version_wins(string pattern, string result)
        {
            Assert.Equal(result, new RegExp(Page, pattern).GetResult());
        }
    }
}
