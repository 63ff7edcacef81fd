/*
 * Base list node that loads rows for a configurable column set. The column layout comes from saved
 * settings, from defaults built out of CustomColumnStructArray, or from Global.Columns. GetSQL
 * asks the DAL for a query over ColumnBnfs and Qualifiers, the node filter, the current scope
 * filter and any pending list-view search. GetComputers runs that query through
 * CustomColumnSetHelper and turns each row into an object with BuildComputer. OnShowListItems
 * first merges the custom columns into the list view through ColumnResetter, so their bnfs are in
 * ColumnBnfs before the query is built.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;
using System;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public abstract class CustomColumnSetNode : CustomColumnSetNodeBase
	{
		protected int _sortColumn;
		private DefaultCustomColumnSetHelper _customColumnSetHelper;

        protected abstract string TableName { get; }

	    protected abstract object BuildComputer(DataRow row, ArrayList columnBnfs);
        protected abstract CustomColumnStruct[] CustomColumnStructArray { get; }

        public CustomColumnSetNode()
        {
        }

        /// <summary>
        /// A new resetter on each access. Its delegates read the node's live properties.
        /// </summary>
        private ColumnResetter ColumnResetter => new ColumnResetter(() => Filter, 
            () => ColumnSettingsName, 
            () => ColumnBnfs, 
            () => Qualifiers, 
            () => ListView, 
            ColumnWidthsName, 
            () => SmallImageList);

        /// <summary>
        /// Created once and cached. Subclasses override this to supply a different helper.
        /// </summary>
        protected virtual CustomColumnSetHelper CustomColumnSetHelper => _customColumnSetHelper ??
                                                                         (_customColumnSetHelper =
                                                                             new DefaultCustomColumnSetHelper(
                                                                                 TableName));

        /// <summary>
        /// Builds one column per custom struct and appends one empty qualifier per column to
        /// Qualifiers, so each call grows that list.
        /// </summary>
        public virtual ColumnsInfo LoadDefaultColumns()
		{
			ColumnsInfo defaultColumnsInfo = new ColumnsInfo();

		    foreach (var ccs in CustomColumnStructArray)
			{
                defaultColumnsInfo.Collection.Add(new CustomColumn(ccs._text, ccs._bnf));
				Qualifiers.Add("");
			}

			return defaultColumnsInfo;
		}

        /// <summary>
        /// Appends each Computer.RequiredColumns entry missing from columnBnfs (case-sensitive),
        /// with an empty qualifier, so the query always selects them.
        /// </summary>
        protected virtual void AddRequiredColumns(ArrayList columnBnfs, ArrayList qualifiers)
        {
            foreach (string requiredColumn in Computer.RequiredColumns)
            {
                if (!columnBnfs.Contains(requiredColumn))
                {
                    columnBnfs.Add(requiredColumn);
                    qualifiers.Add("");
                }
            }
        }

        /// <summary>
        /// Builds an LDQL like-condition for one column from ListView.SearchCriteria. '%' is
        /// escaped as [%] and quotes become '_'. Text containing '*' uses '*' as its own wildcard;
        /// otherwise the text is wrapped in '%'. For example, "web" gives like "%web%" and "web*"
        /// gives like "web%".
        /// </summary>
        private string GetSqlForSearchCriteria(int column)
        {
            string ldql = "";

            string dalColumn = ListView.Columns[column].Fields[0];

            // Columns outside "Computer", and the listed date and code columns, give no condition.
            // DoSearch, which GetSQL cleared before calling here, is set back to true.
            if (!(dalColumn.Contains("\"Computer\".")) || dalColumn.Contains("Action Date") || dalColumn.Contains("Action Code")  || dalColumn.Contains("File Date") || dalColumn.Contains("Action Type Code"))
            {
                ListView.DoSearch = true;
                return ""; 
            }

            string text = ListView.SearchCriteria;
            string wild_card = "%";
            text = text.Replace("%", "[%]");
            text = text.Replace("\"", "_").Replace("'", "_");
            if (text.IndexOf("*") >= 0)
            {
                wild_card = "";
                text = text.Replace("*", "%");
            }

            ldql = (string.Format("{0} like \"{2}{1}{2}\"", dalColumn, text, wild_card));

            return ldql;
        }

        /// <summary>
        /// ORs every non-empty per-column condition inside parentheses, e.g. (a like "%x%" OR b
        /// like "%x%"). Returns "" when no column is searchable.
        /// </summary>
        private string GetSqlForSearchCriteriaAllColumns()
        {
            string ldql = "";
            int columnCount = ListView.Columns.Count;
            for (int i = 0; i < columnCount; ++i)
            {
                string sqlPiece = GetSqlForSearchCriteria(i);

                if (!string.IsNullOrEmpty(sqlPiece))
                {
                    if (ldql.Length > 0)
                        ldql += " OR ";
                    ldql += sqlPiece;
                }
            }

            if (!string.IsNullOrEmpty(ldql))
                ldql = "(" + ldql + ")";

            return ldql;
        }

		protected virtual string GetSQL()
		{
            ArrayList columnBnfs = ColumnBnfs;
			ArrayList qualifiers = Qualifiers;
            // Adds required columns to the lists returned by ColumnBnfs and Qualifiers before they
            // are turned into the column and order arguments.
            AddRequiredColumns(columnBnfs, qualifiers);

			object columns = columnBnfs.ToArray();
			object orderBy = VulnerableComputersForm.AddColumnQualifiers(columnBnfs, qualifiers, false);
			object havingClause = null;
            string filter = Filter + Data.Scope2.GetDALScopeFilter(GlobalBiz.CurrentScopeIdn);

            string sql = null;
            var database = DBCache.db;

            string baseFilter = filter;

            // A search applies only when flagged and non-empty. The flag is cleared first, so a
            // later refresh repeats the search only if something sets it again.
            if ((ListView != null) && (ListView.DoSearch) && (!string.IsNullOrEmpty(ListView.SearchCriteria)))
		    {
		        ListView.DoSearch = false;

                string ldqlSearch = null;

                // A SearchColumn of zero or more searches that one column; a negative value
                // searches all columns.
                if (ListView.SearchColumn >= 0)
                {
                    ldqlSearch = GetSqlForSearchCriteria(ListView.SearchColumn);
                }
                else
                {
                    ldqlSearch = GetSqlForSearchCriteriaAllColumns();
                }

                if(!string.IsNullOrEmpty(ldqlSearch))
                    filter += " AND " + ldqlSearch;

                
                sql = database.IDal.GetSQL(Database.CyviViaDatabase.Get().ConnectionString, filter, ref columns, ref havingClause, ref orderBy, 0);
            }

		    // Also covers a search that produced no DAL call path, i.e. no search was pending.
		    if (null == sql)
		    {
                sql = database.IDal.GetSQL(Database.CyviViaDatabase.Get().ConnectionString, baseFilter, ref columns, ref havingClause, ref orderBy, 0);
		    }

            // Re-parsing makes sure the Computer alias's Computer_Idn is both selected and sorted
            // on before the statement is reassembled.
            var sqlParser = new SQLParser();
            sqlParser.Parse0(sql);
            sql = sqlParser.Part1 + sqlParser.Part2 + sqlParser.Part3 + " ORDER BY " + sqlParser.Part4;

			return sql;
		}

		public virtual ArrayList GetComputers()
		{
			ArrayList rowsList = new ArrayList();
			try
			{
                DataTable dataTable = CustomColumnSetHelper.GetDataTable(GetSQL());


                // Caps results at the "HipsActivityMaxEntries" setting, 5000 by default. The loop
                // stops once that many objects are built.
                int max_count = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
                int found_count = 0;
                foreach (DataRow row in dataTable.Rows)
				{
					// A row whose BuildComputer throws is skipped and does not count toward the
					// cap.
					try
					{
                        object computer = BuildComputer(row, ColumnBnfs);
						rowsList.Add(computer);
                        ++found_count;
                        if (found_count >= max_count)
                        {
                            break;
                        }
                    }
					catch
					{
					}
				}
			}
			catch (Exception ex)
			{
                // A failing query or helper is logged, and the rows collected so far, possibly
                // none, are returned.
                RollingLog.Log(ex.Message);
			}
			return rowsList;

		}

		/// <summary>
		/// Builds headers on a throwaway list view: default columns first, then any saved columns
		/// appended. The base LoadDefaultColumns always returns an object, so the Global.Columns
		/// fallback is reached only through an override returning null.
		/// </summary>
		public override WinConsoleColumnHeaderCollection GetAllColumnHeaders()
		{
			WinConsoleListView listView = new WinConsoleListView();

			var columnLoader = new VulnerableComputersForm.ColumnLoader(ColumnSettingsName, ColumnBnfs, Qualifiers, listView);

			columnLoader.ClearColumns();

			// The wait cursor is set here and not restored in this method.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			ColumnsInfo columns = LoadDefaultColumns();

			if (columns != null)
			{
				// get the stored columns
				ColumnsInfo loadedColumns = columnLoader.LoadColumns();
				if (loadedColumns != null)
				{
					// append the stored columns to the default columns
					columns.Collection.AddRange(loadedColumns.Collection);
				}
			} 
			else
			{
				columns = columnLoader.LoadColumns();
			}

			if (columns == null)
			{
				columns = Global.Columns;

				if (Global.ColumnQualifiers != null)
				{
					Qualifiers.AddRange(Global.ColumnQualifiers);
				}
			}

			columnLoader.AddColumns(columns);
           
            return listView.Columns;
		}

		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
			var columnLoader = new VulnerableComputersForm.ColumnLoader(ColumnSettingsName, ColumnBnfs, Qualifiers, listView);
            columnLoader.ClearColumns();

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // A saved layout takes precedence; defaults are used only when nothing is saved.
            ColumnsInfo columns = columnLoader.LoadColumns() ?? LoadDefaultColumns();

            if (columns == null)
			{
				columns = Global.Columns;

				if (Global.ColumnQualifiers != null)
				{
					Qualifiers.AddRange(Global.ColumnQualifiers);
				}
			}

            columnLoader.AddColumns(columns);
		}
        protected override void OnShowListItems(ArrayList items)
        {
            // Columns are reset before loading, so the custom bnfs are in ColumnBnfs when GetSQL
            // and BuildComputer use them.
            ColumnResetter.ResetCustomColumns(CustomColumnStructArray);
            items.AddRange(GetComputers());

            ((ListView)ListView).SmallImageList = SmallImageList;
        }

	}
}
