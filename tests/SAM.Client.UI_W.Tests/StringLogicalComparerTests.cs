/*
 * Checks StringLogicalComparer.Compare, used through Comparer<string>.Create with OrderBy: runs of
 * digits compare by their value, letters compare without case, and null sorts first.
 */
using System.Linq;
using SAM.Client.UI.Comparers;
using Xunit;

namespace SAM.Client.UI.Tests
{
    /// <summary>
    /// Versions and names in the SAM client's lists sort in logical order (SortableNumberLetterString).
    /// </summary>
    public class StringLogicalComparerTests
    {
        [Fact]
        public void VersionsSortByTheValueOfTheirNumbers()
        {
            // Expected order: "2.9" and "2.09a" compare equal up to the end of "2.9", so the
            // shorter one sorts first; "2.09a" sorts before "2.9b" because a < b; and "2.10"
            // follows them because 10 > 9.
            string[] versions = { "10.0.2", "2.10", "2.9", "2.09a", "2.9b", null, "X" };

            string[] sorted = versions.OrderBy(v => v, Comparer(StringLogicalComparer.Compare)).ToArray();

            Assert.Equal(new[] { null, "2.9", "2.09a", "2.9b", "2.10", "10.0.2", "X" }, sorted);
        }

        [Fact]
        public void LettersCompareIgnoringCaseAndEqualTextIsEqual()
        {
            Assert.Equal(0, StringLogicalComparer.Compare("Office 2010", "office 2010"));
            Assert.True(StringLogicalComparer.Compare("Office", "Office 2010") < 0);
            // The first letters decide before case is looked at, so "b1" sorts after "A2" even
            // though upper-case letters come before lower-case ones in character order.
            Assert.True(StringLogicalComparer.Compare("b1", "A2") > 0);
        }

        static System.Collections.Generic.IComparer<string> Comparer(System.Comparison<string> compare)
        {
            return System.Collections.Generic.Comparer<string>.Create(compare);
        }
    }
}
