/*
 * Compares two ListView rows by the text of one column. When the column's Tag asks for it, the
 * text is parsed as a date, time or unsigned number; otherwise it falls back to case-insensitive
 * text. OnColumnClickSort is wired to a list's column click: it reads the clicked column's Tag
 * into SortType, toggles or resets the direction, and asks the list to re-sort, which calls
 * Compare for pairs of rows. The sorter keeps column, direction and type between clicks, so one
 * instance belongs to one list.
 */
using System;
using System.Globalization;

using System.Collections;

using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{

    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Stored in ColumnHeader.Tag to choose how a column is parsed; untagged columns use Text.
        /// </summary>
        public enum Type
        {
            Text,
            EventsLvDateTime,
            DateTime,
            SvcDateTime,
            Numeric,
        }

        private int ColumnToSort;
        private SortOrder OrderOfSort;
        private readonly CaseInsensitiveComparer ObjectCompare;
        private Type SortType;

        /// <summary>
        /// Exact format used by EventsLvDateTime columns, fixed per instance.
        /// </summary>
        private readonly string EventsLvDateTimeFormat;

        public ListViewColumnSorter(string EventsLvDateTimeFormat)
        {
            this.EventsLvDateTimeFormat = EventsLvDateTimeFormat;
            ColumnToSort = 0;
            OrderOfSort = SortOrder.None;
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// Both values of a typed column must parse; if either fails, the pair is compared as text.
        /// Numeric uses uint: 9 against 10 gives -1, while as text 10 sorts before 9; a negative or
        /// decimal value falls back to text.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            int compareResult = 0;
            ListViewItem lvx = (ListViewItem)x;
            ListViewItem lvy = (ListViewItem)y;
            DateTime dtx = DateTime.MinValue, dty = DateTime.MinValue;
            bool parsed = false;

            switch (SortType)
            {
                case Type.EventsLvDateTime:
                    if (DateTime.TryParseExact(lvx.SubItems[ColumnToSort].Text, EventsLvDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtx) &&
                        DateTime.TryParseExact(lvy.SubItems[ColumnToSort].Text, EventsLvDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dty)
                        )
                    {
                        compareResult = DateTime.Compare(dtx, dty);
                        parsed = true;
                    }
                    break;
                case Type.DateTime:
                    // Uses the current culture's formats, unlike the exact-format cases.
                    parsed = DateTime.TryParse(lvx.SubItems[ColumnToSort].Text, out dtx) &&
                             DateTime.TryParse(lvy.SubItems[ColumnToSort].Text, out dty);
                    if (parsed)
                    {
                        compareResult = DateTime.Compare(dtx, dty);
                        parsed = true;
                    }
                    break;
                case Type.SvcDateTime:
                    if (DateTime.TryParseExact(lvx.SubItems[ColumnToSort].Text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtx) &&
                        DateTime.TryParseExact(lvy.SubItems[ColumnToSort].Text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dty)
                        )
                    {
                        compareResult = DateTime.Compare(dtx, dty);
                        parsed = true;
                    }
                    break;
                case Type.Numeric:
                    if (uint.TryParse(lvx.SubItems[ColumnToSort].Text, out uint vx) &&
                        uint.TryParse(lvy.SubItems[ColumnToSort].Text, out uint vy))
                    {
                        compareResult = vx == vy ? 0 : vx < vy ? -1 : 1;
                        parsed = true;
                    }
                    break;
                case Type.Text:
                    break;
                default:
                    break;
            }
            if (!parsed)
            {
                compareResult = ObjectCompare.Compare(lvx.SubItems[ColumnToSort].Text, lvy.SubItems[ColumnToSort].Text);
            }

            // Calculate correct return value based on object comparison
            if (OrderOfSort == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                return (-compareResult);
            }

            // Order None makes every pair equal, leaving rows as they are.
            return 0;
        }

        public int SortColumn
        {
            set { ColumnToSort = value; }
            get { return ColumnToSort; }
        }

        public SortOrder Order
        {
            set { OrderOfSort = value; }
            get { return OrderOfSort; }
        }

        /// <summary>
        /// Requires the list's ListViewItemSorter to be a ListViewColumnSorter and each column Tag
        /// to be null or a Type. Example: the first click on column 0 finds SortColumn 0 with Order
        /// None, so the toggle picks Ascending; a second click sorts descending.
        /// </summary>
        public static void OnColumnClickSort(ColumnClickEventArgs e, ListView lv)
        {
            ListViewColumnSorter sorter = (ListViewColumnSorter)lv.ListViewItemSorter;

            if (lv.Columns[e.Column].Tag != null)
            {
                sorter.SortType = (ListViewColumnSorter.Type)lv.Columns[e.Column].Tag;
            }
            else
            {
                sorter.SortType = ListViewColumnSorter.Type.Text;
            }

            if (e.Column == sorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (sorter.Order == SortOrder.Ascending)
                {
                    sorter.Order = SortOrder.Descending;
                }
                else
                {
                    sorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                sorter.SortColumn = e.Column;
                sorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            lv.Sort();
        }

    }

}
