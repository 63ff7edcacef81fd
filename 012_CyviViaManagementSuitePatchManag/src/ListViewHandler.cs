/*
 * Wraps a WinForms ListView and answers selection questions by scanning its Items collection for
 * selected entries. Instances come only from GetInstance, which calls the private constructor.
 * SelectedItem depends on the count-based properties, and the index and tag properties read
 * SelectedItem, so all three need exactly one selected item.
 */
using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ListViewHandler
    {
        #region Variables

        ListView LView
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the single selected item, or null when zero items or several items are selected.
        /// </summary>
        public ListViewItem SelectedItem
        {
            get
            {
                if (IsOneItemSelected)
                {
                    foreach (ListViewItem lstItem in LView.Items)
                    {
                        if (lstItem.Selected) { return lstItem; }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Counts by walking every item instead of reading SelectedItems, so the cost grows with
        /// the length of the list.
        /// </summary>
        public int SelectedItemCount
        {
            get
            {
                int retNum = 0;
                foreach (ListViewItem lstItem in LView.Items)
                {
                    if (lstItem.Selected)
                    {
                        retNum++;
                    }
                }
                return retNum;
            }
        }

        public bool IsOneItemSelected
        {
            get
            {
                return (SelectedItemCount==1);
            }
        }

        public bool IsMoreThanOneItemSelected
        {
            get
            {
                return (SelectedItemCount > 1);
            }
        }

        /// <summary>
        /// Precondition: exactly one item is selected. Otherwise SelectedItem is null and this
        /// access throws.
        /// </summary>
        public int SelectedItemIndex
        {
            get
            {
                return SelectedItem.Index;
            }
        } // End find the selected index

        public object SelectedItemTag
        {
            get
            {
                return SelectedItem.Tag;
            }
        }

        #endregion //Variables

        public static ListViewHandler GetInstance(ListView list)
        {
            return new ListViewHandler(list);
        }

        public void ClearAllSelections()
        {
            LView.SelectedItems.Clear();
            foreach (ListViewItem lstItem in LView.Items)
            {
                lstItem.Selected = false;
            }
        }

        #region Constructor

        /// <summary>
        /// A null list leaves LView unset, so any later member access on this instance throws.
        /// </summary>
        private ListViewHandler(ListView list)
        {
            if (list != null)
            {
                LView = list;
            }
        }
        #endregion // Constructor
    }
}
