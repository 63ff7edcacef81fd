/*
 * Drives a GlacialListView without showing it by calling its mouse-down handler at computed
 * coordinates. It checks that a check-box column toggles through ItemCheck, which can cancel the
 * toggle. It also checks that clicking the column's header sorts with its comparer helper.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialListView;
using GlacialComponents.Controls.GLVCommon;
using Xunit;

namespace GlacialComponents.Tests
{
    public class GlacialListViewTests
    {
        /// <summary>Orders rows by the check state of one column, as the custom-variables dialog's override column does.</summary>
        private class CheckStateComparer : IComparerHelper
        {
            /// <summary>
            /// Starts at -1; the list sets it to the clicked column before sorting, as the test
            /// asserts.
            /// </summary>
            public int ColumnIndex { get; set; } = -1;
            public GSortDirectionTypes SortDirection { get; set; }
            public IComparer Comparer { get { return this; } }

            public int Compare(object x, object y)
            {
                // Unchecked compares below Checked, so ascending puts checked rows last;
                // descending negates the result.
                int result = ((GLVItem)x).SubItems[ColumnIndex].CheckState.CompareTo(((GLVItem)y).SubItems[ColumnIndex].CheckState);
                return SortDirection == GSortDirectionTypes.Ascending ? result : -result;
            }
        }

        private class ClickableList : GlacialListView
        {
            /// <summary>
            /// OnMouseDown is protected, so this subclass exposes it to simulate a left click at a
            /// point.
            /// </summary>
            public void ClickAt(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        }

        [Fact]
        public void CheckBoxColumnTogglesThroughItemCheckAndSortsWithItsComparerHelper()
        {
            ClickableList list = new ClickableList { ItemHeight = 20, HeaderHeight = 22, Width = 300, Height = 200 };
            list.Columns.AddRange(new[] { new GLVColumn { Name = "Name", Width = 100 }, new GLVColumn { Name = "Override", Width = 50, CheckBoxes = true, CheckBoxAlign = HorizontalAlignment.Center } });
            list.Columns[1].ItemComparerType = ItemComparerTypes.ComparerHelper;
            list.Columns[1].ComparerHelper = new CheckStateComparer();
            foreach (string name in new[] { "a", "b", "c" })
            {
                GLVItem item = new GLVItem(name);
                item.SubItems.Add(new GLVSubItem());
                list.Items.Add(item);
            }
            bool cancel = false;
            list.ItemCheck += (s, e) => e.Cancel = cancel;

            // The check box of row "b" sits in the middle of its cell (column 1: x 100-150).
            list.ClickAt(125, 22 + 20 + 10);
            Assert.True(list.Items[1].SubItems[1].Checked);
            cancel = true;
            // With cancel set, the ItemCheck handler cancels the toggle, so the box stays checked.
            list.ClickAt(125, 22 + 20 + 10);
            Assert.True(list.Items[1].SubItems[1].Checked);

            // y 5 falls in the 22-pixel header. The first click sorts ascending, moving checked
            // "b" from index 1 to the end, and the second reverses to descending, which brings it
            // to the front.
            list.ClickAt(125, 5);
            Assert.Equal("b", list.Items[2].SubItems[0].Text);
            Assert.Equal(1, list.Columns[1].ComparerHelper.ColumnIndex);
            list.ClickAt(125, 5);
            Assert.Equal("b", list.Items[0].SubItems[0].Text);
            Assert.Equal(GSortDirectionTypes.Descending, list.Columns[1].ComparerHelper.SortDirection);
        }
    }
}
