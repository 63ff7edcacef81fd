/*
 * A column-set list node whose query is built only from the user's saved custom column layout
 * through CustomSQLHelper. GetSQL returns "" when nothing is saved; otherwise it passes the query
 * to a CustomColumnSetCustomSQLHelper for condition rewriting. OnShowListItems shows the
 * subclass's default list in the no-layout case and otherwise runs the base load.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;
using CyviVia.ManagementSuite.Database;
using System;
using System.Collections;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public abstract class CustomColumnSetCustomSQLNode : CustomColumnSetNode
	{
        protected abstract ArrayList GetDefaultList();

        public CustomColumnSetCustomSQLNode()
        {
        }

        /// <summary>
        /// A new helper is created on each access. Its lambdas read the node's current properties
        /// when called.
        /// </summary>
        private CustomSQLHelper CustomSQLHelper => new CustomSQLHelper(() => Filter,
            () => ColumnSettingsName,
            () => ColumnBnfs, 
            () => Qualifiers,
            () => ListView,
            ColumnWidthsName,
            () => SmallImageList);

		protected override string GetSQL()
		{
            string SQLStr = CustomSQLHelper.GetSQL();

            if ("" == SQLStr) return SQLStr;

			// The loader gets fresh lists, not the node's ColumnBnfs and Qualifiers.
			VulnerableComputersForm.ColumnLoader columnLoader = new VulnerableComputersForm.ColumnLoader(ColumnSettingsName, new ArrayList(), new ArrayList(), ListView);
			ColumnsInfo columnsInfo = columnLoader.LoadColumns();

            // The rewrite runs only when a saved layout loads; otherwise the unmodified query is
            // returned.
            if (columnsInfo != null)
            {
                return (CustomColumnSetHelper as CustomColumnSetCustomSQLHelper)?.ChangeSqlConditions(SQLStr, TableName);
            }

            return SQLStr;
		}

          protected override void OnShowListItems(ArrayList items)
        {
            if (CustomSQLHelper.OnShowListItems(items, CustomColumnStructArray, () => GetDefaultList()))
            {
                try
                {
                    // Exceptions from the base load are logged by message only, and items is not
                    // cleared.
                    base.OnShowListItems(items);
                }
                catch (Exception ex)
				{
					RollingLog.Log(ex.Message);
				}
            }
        }

    }
}
