/*
 * Tree nodes whose list views use a column set chosen by the user. Dropping a ColumnSet node onto
 * one stores the set's ID in personal settings under ColumnSettingsName, and Refresh then rebuilds
 * the view with it. Accepting the column-set dialog clears the cached column widths and also calls
 * Refresh. ByComputerNode adds a per-row instance count. Its GetSQL takes the base query and
 * rewrites it to group and count. It also puts COUNT2 into ColumnBnfs and a Count header into the
 * list view.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Helpers;
using CyviVia.ManagementSuite.WinConsole.SQL;
using CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets;
using CyviVia.ManagementSuite.WinConsole.PAM;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public abstract class CustomColumnSetNodeBase : SecurityActivityNode
    {
        protected ArrayList Qualifiers { get; set; } = new ArrayList();
        protected ArrayList ColumnBnfs { get; set; } = new ArrayList();
        protected string ColumnSettingsName { get; set; }

        protected virtual string Filter { get; set; }

        /// <summary>
        /// A copy effect is offered only when the first dragged node is a ColumnSet. The other
        /// nodes in the collection are not checked.
        /// </summary>
        protected override DragDropEffects GetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
        {
            if (nodes == null || nodes.Count == 0)
            {
                return DragDropEffects.None;
            }

            if (!(nodes[0] is ColumnSet))
            {
                return DragDropEffects.None;
            }

            return DragDropEffects.Copy;
        }

        protected override void DragDrop(DragEventArgs e, TreeListNodeCollection nodes)
        {
            if (nodes == null || nodes.Count == 0)
            {
                return;
            }

            if (nodes.Count != 0)
            {
                ColumnSet set = nodes[0] as ColumnSet;
                if (set == null)
                {
                    return;
                }

                // The set's ID is stored under ColumnSettingsName, which is the same key the
                // ConfigureColumns dialog is opened with. Refresh then reloads the view using that
                // set.
                PersonalSettingsIntIndexer personalSettingsIndexer = new PersonalSettingsIntIndexer();
                personalSettingsIndexer[ColumnSettingsName] = set.ID;
                Refresh();
            }
        }

        #region Handle Column Set Click
        public override void ShowContextMenu(WinConsoleContextMenu menu)
        {
            base.ShowContextMenu(menu);
            menu.Add(PatchResources.GetMenuString("MenuItem.ColumnSet"), new EventHandler(HandleColumnSetClick));
        }

        protected virtual void HandleColumnSetClick(object sender, EventArgs e)
        {
            ConfigureColumns dlg = new ConfigureColumns(ColumnSettingsName);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Cached widths for this view are dropped after a new configuration, so widths
                // saved for the old columns are not reapplied.
                Global.ColumnWidths.Remove(ColumnWidthsName);
                Refresh();
            }
        }
        #endregion
    }

    public abstract class ByComputerNode : CustomColumnSetNode
    {
        #region Properties
        public override ImageList SmallImageList
        {
            get
            {
                return Global.Bitmaps._imageList;
            }
        }

        #endregion

        #region Methods

        protected override string GetSQL()
        {
            string strSQL = base.GetSQL();

            // Add in the instance count column
            if (!String.IsNullOrEmpty(strSQL))
            {
                // An empty query is skipped because the rewrite below searches it for clauses.
                AddInstanceCount(ref strSQL, ColumnBnfs, ListView);
            }

            return strSQL;
        }

        protected override object BuildComputer(DataRow row, ArrayList columnBnfs)
        {
            return new ComputerWithNoGroupMenuOptions(row, columnBnfs);
        }

        /// <summary>
        /// Turns a DISTINCT query into a grouped count and adds a matching Count column header to
        /// the list view.
        /// </summary>
        private void AddInstanceCount(ref string sql, ArrayList columnBnfs, WinConsoleListView listView)
        {
            // Only queries containing SELECT DISTINCT are rewritten. Any other query returns
            // unchanged, with no count column.
            if (sql.Contains("SELECT DISTINCT") == false)
            {
                return;
            }

            // The ORDER BY tail is copied before the replace and appended after it. For example,
            // "SELECT DISTINCT a, b FROM t ORDER BY a, b" becomes "SELECT DISTINCT COUNT(*) as
            // COUNT2, a, b FROM t GROUP BY a, b ORDER BY a, b". The sort columns become the
            // grouping columns and the sort is kept.
            sql = sql.Replace("SELECT DISTINCT", "SELECT DISTINCT COUNT(*) as COUNT2,");
            string end = sql.Substring(sql.ToUpper().IndexOf("ORDER BY"));
            sql = sql.Replace("ORDER BY", "GROUP BY") + " " + end;

            // COUNT2 is placed first in the column list.
            columnBnfs.Insert(0, "COUNT2");

            WinConsoleColumnHeaderCollection columns = new WinConsoleColumnHeaderCollection();
            for (int i = 0; i < listView.Columns.Count; i++)
            {
                // The Count header goes in just before the original column at index 1, which makes
                // it the second column. With fewer than two existing columns it is never added.
                if (i == 1)
                {
                    columns.Add("COUNT2", PatchResources.GetString("ColumnHeader.Count"));

                    // A width saved earlier for the Count header is looked up by its display text
                    // in this view's width table.
                    if (Global.ColumnWidths.ContainsKey(ColumnWidthsName))
                    {
                        Hashtable widths = Global.ColumnWidths[ColumnWidthsName] as Hashtable;
                        if (widths.ContainsKey(PatchResources.GetString("ColumnHeader.Count")))
                        {
                            int width = Convert.ToInt32(widths[PatchResources.GetString("ColumnHeader.Count")]);
                            columns[1].Width = width;
                        }
                    }
                }

                columns.Add(listView.Columns[i]);
            }

            // The rebuilt collection replaces every existing header, in the new order.
            listView.Columns.Clear();
            foreach (WinConsoleColumnHeader header in columns)
            {
                listView.Columns.Add(header);
            }
        }

        #endregion
    }
}
