/*
 * Merges a fixed set of custom columns into a list view's existing columns and registers each
 * custom column's bnf in the owner's shared bnf and qualifier lists. Everything it works on is
 * reached through delegates given to the constructor, so each call reads the owner's current list
 * view, lists, filter and image list rather than values captured once. ResetCustomColumns either
 * follows a saved pipe-separated column order or, when none is saved, puts the custom columns
 * first and appends the remaining existing columns. In both paths the new column set is built in
 * full before the list view's columns are cleared and replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Groups;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public class ColumnResetter
    {
        #region Delegates
        /// <summary>
        /// Each delegate is invoked again on every use, so a caller that swaps its list or list
        /// view between calls is picked up without rebuilding the resetter.
        /// </summary>
        public delegate string GetColumnSettingsName();

        public delegate ArrayList GetColumnBnfs();

        public delegate ArrayList GetQualifiers();

        public delegate WinConsoleListView GetListView();

        public delegate string GetFilter();

        public delegate ImageList GetSmallImageList();
        #endregion

        protected ColumnResetter.GetFilter _getFilter;
        protected ColumnResetter.GetColumnSettingsName _getColumnSettingsName;
        private ColumnResetter.GetColumnBnfs _getColumnBnfs;
        private ColumnResetter.GetQualifiers _getQualifiers;
        protected ColumnResetter.GetListView _getListView;
        /// <summary>
        /// Key into Global.ColumnWidths under which the saved settings table, including any
        /// "ColumnOrder" entry, is looked up.
        /// </summary>
        private string _columnWidthsName;
        protected ColumnResetter.GetSmallImageList _getSmallImageList;

        public ColumnResetter(ColumnResetter.GetFilter getFilter, ColumnResetter.GetColumnSettingsName getColumnSettingsName, ColumnResetter.GetColumnBnfs getColumnBnfs, ColumnResetter.GetQualifiers getQualifiers, ColumnResetter.GetListView getListView, string columnWidthsName, ColumnResetter.GetSmallImageList getSmallImageList)
        {
            this._getFilter = getFilter;
            this._getColumnSettingsName = getColumnSettingsName;
            this._getColumnBnfs = getColumnBnfs;
            this._getQualifiers = getQualifiers;
            this._getListView = getListView;
            this._columnWidthsName = columnWidthsName;
            this._getSmallImageList = getSmallImageList;
        }

        /// <summary>
        /// Registers a custom column's bnf once, using case-sensitive ArrayList.Contains. A
        /// _defaultPosition of zero or less puts it first; otherwise the index is clamped to the
        /// list length, so with 3 bnfs a position of 5 inserts at 3 and a position of 1 inserts at
        /// 1. One empty qualifier is appended for each bnf added.
        /// </summary>
        private void AddColumnBnf(CustomColumnStruct ccs)
        {
            if (this._getColumnBnfs().Contains(ccs._bnf))
                return;
            if (ccs._defaultPosition <= 0)
            {
                if (this._getColumnBnfs().Count > 0)
                    this._getColumnBnfs().Insert(0, ccs._bnf);
                else
                    this._getColumnBnfs().Add(ccs._bnf);
            }
            else
                this._getColumnBnfs().Insert(this._getColumnBnfs().Count > ccs._defaultPosition ? ccs._defaultPosition : this._getColumnBnfs().Count, ccs._bnf);
            this._getQualifiers().Add("");
        }

        /// <summary>
        /// Returns the saved column header texts in display order, or null when there is no
        /// settings table under _columnWidthsName, the stored value is not a Hashtable, or it has
        /// no "ColumnOrder" entry. For example, "Name|Action Date" gives ["Name", "Action Date"].
        /// </summary>
        private string[] GetColumnNamesToDisplay()
        {
            Hashtable columnWidths = Global.ColumnWidths[this._columnWidthsName] as Hashtable;
            string columnOrder = null;
            if (columnWidths != null && columnWidths.ContainsKey("ColumnOrder"))
                columnOrder = (string)columnWidths["ColumnOrder"];
            if (columnOrder != null)
                return columnOrder.Split('|');
            return null;
        }

        /// <summary>
        /// A null or empty custom array leaves the list view and the shared lists untouched.
        /// </summary>
        public void ResetCustomColumns(CustomColumnStruct[] customColumnStructArray)
        {
            if (customColumnStructArray == null || customColumnStructArray.Length == 0)
                return;
            WinConsoleColumnHeaderCollection newColumns = new WinConsoleColumnHeaderCollection();
            // Lower-cased bnfs already placed, so a bnf reached twice through the saved order, or
            // shared by a custom and an existing column in different case, yields only one column.
            List<string> addedBnfs = new List<string>();
            string[] columnNames = this.GetColumnNamesToDisplay();
            WinConsoleColumnHeaderCollection currentColumns = this._getListView().Columns;
            if (columnNames != null)
            {
                // Saved-order path: each saved name is matched by header text, first against
                // custom columns, then against current columns. A name matching neither is
                // dropped.
                for (int nameIndex = 0; nameIndex < columnNames.Length; ++nameIndex)
                {
                    bool isCustomColumn = false;
                    for (int customIndex = 0; customIndex < customColumnStructArray.Length; ++customIndex)
                    {
                        if (customColumnStructArray[customIndex]._text == columnNames[nameIndex])
                        {
                            if (!addedBnfs.Contains(customColumnStructArray[customIndex]._bnf.ToLower()))
                            {
                                int newIndex = newColumns.Add(customColumnStructArray[customIndex]._bnf, customColumnStructArray[customIndex]._text);
                                // The width comes from the current column with the same header
                                // text. With no such column, the new header keeps whatever width
                                // Add gave it.
                                for (int currentIndex = 0; currentIndex < currentColumns.Count; ++currentIndex)
                                {
                                    if (currentColumns[currentIndex].Text == columnNames[nameIndex])
                                    {
                                        newColumns[newIndex].Width = currentColumns[currentIndex].Width;
                                        break;
                                    }
                                }
                                this.AddColumnBnf(customColumnStructArray[customIndex]);
                                addedBnfs.Add(customColumnStructArray[customIndex]._bnf.ToLower());
                            }
                            // Set even when the bnf was already placed, so a repeated custom name
                            // is not looked up again among the current columns.
                            isCustomColumn = true;
                            break;
                        }
                    }
                    if (!isCustomColumn)
                    {
                        for (int currentIndex = 0; currentIndex < currentColumns.Count; ++currentIndex)
                        {
                            if (currentColumns[currentIndex].Text == columnNames[nameIndex])
                            {
                                // Existing columns are identified by their first field,
                                // lower-cased. One whose bnf a custom column already supplied is
                                // skipped.
                                if (addedBnfs.Contains(currentColumns[currentIndex].Fields[0].ToLower()))
                                    break;
                                int newIndex = newColumns.Add(currentColumns[currentIndex]);
                                newColumns[newIndex].Width = currentColumns[currentIndex].Width;
                                addedBnfs.Add(currentColumns[currentIndex].Fields[0].ToLower());
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // No saved order: every custom column is added in array order, then every current
                // column no custom column claimed by first field (compared ignoring case), in its
                // current order. For example, current [A, B] and custom [b, X] give [b with B's
                // width, X, A].
                bool[] matched = new bool[this._getListView().Columns.Count];
                for (int index = 0; index < matched.Length; ++index)
                    matched[index] = false;
                for (int customIndex = 0; customIndex < customColumnStructArray.Length; ++customIndex)
                {
                    int newIndex = newColumns.Add(customColumnStructArray[customIndex]._bnf, customColumnStructArray[customIndex]._text);
                    for (int currentIndex = 0; currentIndex < matched.Length; ++currentIndex)
                    {
                        // Break stops the scan at the first match, so each custom column claims at
                        // most one current column.
                        if (customColumnStructArray[customIndex]._bnf.ToLower() == currentColumns[currentIndex].Fields[0].ToLower())
                        {
                            matched[currentIndex] = true;
                            newColumns[newIndex].Width = currentColumns[currentIndex].Width;
                            break;
                        }
                    }
                    this.AddColumnBnf(customColumnStructArray[customIndex]);
                }
                for (int index = 0; index < matched.Length; ++index)
                {
                    if (!matched[index])
                    {
                        int newIndex = newColumns.Add(currentColumns[index]);
                        newColumns[newIndex].Width = currentColumns[index].Width;
                    }
                }
            }
            // Clearing waits until every width and field has been read from currentColumns, which
            // was taken from this same Columns property.
            this._getListView().Columns.Clear();
            foreach (WinConsoleColumnHeader column in newColumns)
                this._getListView().Columns.Add(column);
        }
    }
}
