/*
 * A date-filtered node whose query comes only from the saved custom column layout through
 * CustomSQLHelper. GetSQL does not call the parent's GetSQL, so required columns, scope filter and
 * search criteria from that path are not added. When no layout is saved, OnShowListItems shows the
 * default list instead of the base load.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database;
using System;
using System.Collections;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public abstract class DateFilteredCustomColumnSetCustomSQLNode : DateFilteredCustomColumnSetNode
	{
		protected abstract ArrayList GetDefaultList();

        /// <summary>
        /// A new helper on each access, reading the node's live properties.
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

            // An empty string means no saved layout and is passed through unchanged.
            if ("" == SQLStr) return SQLStr;

			// A subclass that keeps the inherited date-filtered helper gets the action date filter
			// and the order DateFilteredCustomColumnSetNode.GetSQL gives; one that overrides
			// CustomColumnSetHelper with a CustomColumnSetCustomSQLHelper gets that helper's SQL.
			if (!(CustomColumnSetHelper is CustomColumnSetCustomSQLHelper))
				return (CustomColumnSetHelper as DefaultCustomColumnSetDateFilteredHelper)?.ChangeSqlConditions(
					InvisibleTreeListNodeWithDalColumnSelector.AddActionFilter(SQLStr, DateFilter.ActionDateFilter(SearchBarDateFilter.FindTableAlias(SQLStr, TableName))));
			return (CustomColumnSetHelper as CustomColumnSetCustomSQLHelper)?.ChangeSqlConditions(SQLStr, TableName);
		}

		protected override void OnShowListItems(ArrayList items)
        {
            // When the helper returns true, the base load runs, and its exceptions are logged by
            // message only.
            if (CustomSQLHelper.OnShowListItems(items, CustomColumnStructArray, () => GetDefaultList()))
            {
                try
                {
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
