using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database;
using System;
using System.Collections;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	/// <summary>
	/// Date-filtered node that queries saved custom columns, or shows GetDefaultList when none are
	/// saved.
	/// </summary>
	public abstract class DateFilteredCustomColumnSetCustomSQLNode : DateFilteredCustomColumnSetNode
	{
		protected abstract ArrayList GetDefaultList();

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

			// This is null unless a subclass overrides CustomColumnSetHelper with a
			// CustomColumnSetCustomSQLHelper. The inherited date-filtered helper is a different
			// type.
			return (CustomColumnSetHelper as CustomColumnSetCustomSQLHelper)?.ChangeSqlConditions(SQLStr, TableName);
		}

		protected override void OnShowListItems(ArrayList items)
        {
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
