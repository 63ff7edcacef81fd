/*
 * Extends ColumnResetter so a query can be built from the saved column layout alone. GetSQL loads
 * the layout into fresh lists, collects each saved column's bnf and asks the DAL for SQL under the
 * node filter. The filter is narrowed to the user's scopes unless the user has all scopes. An
 * empty result means no saved layout. OnShowListItems treats that as the cue to reset the custom
 * columns and show the caller's default list instead.
 */
using System.Collections;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    internal class CustomSQLHelper : ColumnResetter
    {
        public CustomSQLHelper(ColumnResetter.GetFilter getFilter, ColumnResetter.GetColumnSettingsName getColumnSettingsName, ColumnResetter.GetColumnBnfs getColumnBnfs, ColumnResetter.GetQualifiers getQualifiers, ColumnResetter.GetListView getListView, string columnWidthsName, ColumnResetter.GetSmallImageList getSmallImageList)
            : base(getFilter, getColumnSettingsName, getColumnBnfs, getQualifiers, getListView, columnWidthsName, getSmallImageList)
        {
        }

        public string GetSQL()
        {
            ArrayList columnBnfs = new ArrayList();
            ArrayList qualifiers = new ArrayList();
            VulnerableComputersForm.ColumnLoader columnLoader = new VulnerableComputersForm.ColumnLoader(_getColumnSettingsName(), columnBnfs, qualifiers, _getListView());
            ColumnsInfo columnsInfo = columnLoader.LoadColumns();
            string SQLStr = "";

            if (columnsInfo != null)
            {
                foreach (CustomColumn customColumn in columnsInfo.Collection)
                {
                    columnBnfs.Add(customColumn._bnf);
                }

                object columns = columnBnfs.ToArray();
                object orderBy = VulnerableComputersForm.AddColumnQualifiers(columnBnfs, qualifiers, false);
                object havingClause = null;
                string filter = _getFilter();

                // Scope narrowing happens only when a main form with a user exists. Otherwise the
                // node filter is used as is.
                if (Global.MainForm != null && Global.MainForm.User != null)
                {
                    if (!Global.MainForm.User.Scopes.HasAll)
                    {
                        filter = Global.MainForm.User.Scopes.Filter(filter);
                    }
                }

                var database = DBCache.db;
                SQLStr = database.IDal.GetSQL(Database.CyviViaDatabase.Get().ConnectionString, filter, ref columns, ref havingClause, ref orderBy, 0);
            }

            return SQLStr;
        }

        public delegate ArrayList GetDefaultListDelegate();

        /// <summary>
        /// Returns true when the caller should run its own load, and false when the default list
        /// has already been added. GetSQL runs here and again inside the caller's GetSQL.
        /// </summary>
        public bool OnShowListItems(ArrayList items, CustomColumnStruct[] customColumnStructArray, GetDefaultListDelegate getDefaultList)
        {
            // if no custom columns are saved, bail out and display the default list
            if ("" == GetSQL())
            {
                ResetCustomColumns(customColumnStructArray);
                items.AddRange(getDefaultList());

                ((System.Windows.Forms.ListView)_getListView()).SmallImageList = _getSmallImageList();

                return false;
            }

            return true;
        }
    }
}
