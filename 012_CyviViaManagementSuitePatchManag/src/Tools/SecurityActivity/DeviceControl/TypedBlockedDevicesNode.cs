/*
 * Shared base for nodes that list device-control actions of one kind per row. GetSQL builds the
 * DAL query from the node's columns, the Filter and the current scope, then narrows it to
 * SearchType. GetComputers runs that query through a helper created once on first use, turns each
 * row into a ComputerWithBlockedDevice, and stops at a configured cap. The helper classes rewrite
 * the query text with an explicit column list, an action-code condition and format placeholders,
 * and ChangeSqlConditions then applies the user's scopes through the date filter.
 * ComputerWithBlockedDevice exposes a row's fields and the add-exception command through a wrapped
 * BlockedDeviceNode.
 */
using System;
using System.Data;
using System.Collections;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Users;
using P = CyviVia.ManagementSuite.PatchBiz;
using S = System;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
	public abstract class TypedBlockedDevicesNode : DateFilteredCustomColumnSetNode
	{
        /// <summary>
        /// Created on the first read of CustomColumnSetHelper and reused after that. TableName,
        /// DateFilter and SearchType are captured only at that moment.
        /// </summary>
        CustomColumnSetCustomSQLHelper _customColumnSetHelper = null;
        protected abstract P.SecurityActionCode SearchType { get; }

        protected override CustomColumnSetHelper CustomColumnSetHelper
        {
            get
            {
                if (_customColumnSetHelper == null)
                {
                    _customColumnSetHelper = new BlockedDevicesNodeCustomColumnSetHelper(TableName, DateFilter, SearchType);
                }

                return _customColumnSetHelper;
            }
        }

		public TypedBlockedDevicesNode() : base()
		{
			// Derived constructors run after this one and may replace this Filter.
			this.Filter = "\"Computer\".\"Display Name\" Exists";
		}

		public override string Title
		{ 
			get { return this.Text; }
		}

        public override System.Windows.Forms.ImageList SmallImageList
        {
            get { return CyviVia.ManagementSuite.WinConsole.Global.Bitmaps._imageList; }
        }

        protected override string GetSQL()
        {
            ArrayList columnBnfs = ColumnBnfs;
            ArrayList qualifiers = Qualifiers;
            // Appends the mandatory columns, with empty qualifiers, to the lists obtained above
            // before the column and qualifier arrays are built from them.
            this.AddRequiredColumns(columnBnfs, qualifiers);

            // get the columns and qualifiers
            object cols = columnBnfs.ToArray();
            object quals = CyviVia.ManagementSuite.PatchManagement.VulnerableComputersForm.AddColumnQualifiers(columnBnfs, qualifiers, false);
			object dup = null;

            // The scope filter for the current scope is appended to Filter before the DAL
            // generates the SQL.
            string sql = DBCache.db.IDal.GetSQL(((CyviVia.ManagementSuite.Database.Database)CyviViaDatabase.Get()).ConnectionString, Filter + CyviVia.ManagementSuite.Data.Scope2.GetDALScopeFilter(CyviVia.ManagementSuite.PatchBiz.GlobalBiz.CurrentScopeIdn), ref cols, ref dup, ref quals, 0);

            SQLParser parser = new SQLParser();
            parser.Parse0(sql);
            // The statement is reassembled from the parser's four parts with an explicit ORDER BY
            // placed before the fourth part.
            sql = parser.Part1 + parser.Part2 + parser.Part3 + " ORDER BY " + parser.Part4;

			// CopyToShadowStarted gets a shadow-copy filter with no code argument. Every other
			// search type is filtered by its integer action code.
			if (this.SearchType == P.SecurityActionCode.CopyToShadowStarted)
				sql = InvisibleTreeListNodeWithDalColumnSelector.AddShadowCopyActionFilterToDalQuery(sql);
			else
				sql = InvisibleTreeListNodeWithDalColumnSelector.AddDeviceControlActionFilterToDalQuery(sql, (int)this.SearchType);
            return sql;
        }

        protected override object BuildComputer(DataRow row, ArrayList columnBnfs)
        {
            return new ComputerWithBlockedDevice(row, columnBnfs);
        }

        public override ArrayList GetComputers()
        {
            ArrayList computers = new ArrayList();

            try
            {
                string strSQL = GetSQL();

                // execute the SQL
                DataTable dataTable = CustomColumnSetHelper.GetDataTable(strSQL);

                // Defaults to 5000 when the setting is absent. If the cap is 0 or less, the loop
                // stops after the first computer is built.
                int maxActivityCap = CyviVia.ManagementSuite.Data.PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
                int intCount = 0;

                foreach (DataRow row in dataTable.Rows)
                {
                    try
                    {
                        // A row that fails to build is skipped by the empty catch and is not
                        // counted toward the cap, because the counter increments only after a
                        // successful Add.
                        object computer = this.BuildComputer(row, ColumnBnfs);
                        computers.Add(computer);

                        if (++intCount >= maxActivityCap)
                            break;
                    }
                    catch { }
                }
            }
            catch(S.Exception err)
            {
                RollingLog.Log(err.Message);
            }
            return computers;
        }

    }

    internal abstract class BlockedDevicesNodeCustomColumnSetHelperBase : CustomColumnSetCustomSQLHelper
    {
        protected abstract string MixSqlColumns(string sql, string part1, string part2, string computerAlias, string tableAlias);

        /// <summary>
        /// Passes the table name and date filter straight to the base helper. Subclasses supply the
        /// column list through MixSqlColumns.
        /// </summary>
        public BlockedDevicesNodeCustomColumnSetHelperBase(string tableName, SearchBarDateFilter dateFilter)
            : base(tableName, dateFilter)
        {
        }

        protected override DataTable GenerateDataTable(CyviViaDatabase database, string sql)
        {
            return DateFilter.ExecuteDataTable(database, sql);
        }

        /// <summary>
        /// Finds "Computer &lt;alias&gt;" in the FROM part, ignoring case. If it is found past the
        /// first character, " {0} " is inserted right after it and the rest is kept. Otherwise ",
        /// Computer &lt;alias&gt; {0} " is appended. For example, "... Computer A1 ..." becomes
        /// "... Computer A1 {0} ...".
        /// </summary>
        protected string Part3X(string part3)
        {
            string tableAlias = SearchBarDateFilter.FindTableAlias(part3, "Computer");
            string newPart3 = part3;
            string searchFor = "Computer " + tableAlias;
            int pos = newPart3.ToLower().IndexOf(searchFor.ToLower());
            if (pos > 0)
            {
                newPart3 = part3.Substring(0, pos);
                newPart3 = newPart3 + searchFor + " {0} ";
                if (pos + searchFor.Length < part3.Length)
                {
                    newPart3 = newPart3 + part3.Substring(pos + searchFor.Length);
                }
            }
            else
                newPart3 = newPart3 + ", " + searchFor + " {0} ";
            return newPart3;
        }

        public override string ChangeSqlConditions(string sql, string tableName)
        {
            ExtendedSQLParser sqlParser = new ExtendedSQLParser();
            // An SQL string the parser cannot handle gives an empty string, not an exception.
            if (!sqlParser.Parse(sql, tableName))
            {
                return "";
            }
            string scopeFilter = ((TreeListNodeEx)Global.MainForm.User).Scopes.Filter("");
            string csvScopes = ((TreeListNodeEx)Global.MainForm.User).Scopes.CSVScopeList;
            // Scopes apply only when both the scope filter and the CSV scope list are non-null and
            // not blank. A null CSV list is then passed on as "".
            bool thereAreScopes = scopeFilter != null && scopeFilter.Trim() != "" && csvScopes != null && csvScopes.Trim() != "";
            csvScopes = csvScopes == null ? "" : csvScopes.Trim();
            sql = DateFilter.GetApplyScopeString(ParseAndGenerate(sql, sqlParser), thereAreScopes, csvScopes, TableName);
            return sql;
        }
    }

    internal class BlockedDevicesNodeCustomColumnSetHelper : BlockedDevicesNodeCustomColumnSetHelperBase
    {

        P.SecurityActionCode _searchType;

        public BlockedDevicesNodeCustomColumnSetHelper(string tableName, SearchBarDateFilter dateFilter, P.SecurityActionCode searchType)
            : base(tableName, dateFilter)
        {
            _searchType = searchType;
        }

        /// <summary>
        /// The output is part1, then fifteen explicit columns (fourteen from the action table plus
        /// the computer's DisplayName), then part2.
        /// </summary>
        protected override string MixSqlColumns(string sql, string part1, string part2, string computerAlias, string tableAlias)
        {
            /*
             * 1.  We store all columns in DataTable
             *     so need add all columns explicitly.
             * 2.  computerAlias is necessary for searching and filtering
             *     by scope.
             * 3.  The columns added bellow are some that for now
             *     we decided to display. Any can be added as needed.
             */
            return part1
                + AddColumn(tableAlias + ".DeviceControlAction_Idn", part2)
                + AddColumn(tableAlias + ".Computer_Idn", part2)
                + AddColumn(tableAlias + ".Description", part2)
                + AddColumn(tableAlias + ".HardwareID", part2)
                + AddColumn(tableAlias + ".DeviceClass", part2)
                + AddColumn(tableAlias + ".Service", part2)
                + AddColumn(tableAlias + ".Enumerator", part2)
                + AddColumn(tableAlias + ".DeviceID", part2)
                + AddColumn(tableAlias + ".VendorID", part2)
                + AddColumn(tableAlias + ".VolumeSerial", part2)
                + AddColumn(tableAlias + ".ActionDate", part2)
                + AddColumn(tableAlias + ".UserName", part2)
                + AddColumn(tableAlias + ".ActionCode", part2)
                + AddColumn(tableAlias + ".ConfigGuid", part2)
                + AddColumn(computerAlias + ".DisplayName", part2)
                + part2;
        }

        private string GetTypedString(string tableAlias)
        {
            // For example, a table alias "a" and a code of N give "a.ActionCode = N".
            return tableAlias + ".ActionCode = " + ((int)_searchType).ToString();
        }

        protected override string ParseAndGenerate(string sql, ExtendedSQLParser sqlParser)
        {
            // The result joins the column list, the FROM part with its {0} placeholder, a WHERE on
            // the action code, and placeholders {1} {2} {3}. None of the placeholders is filled in
            // this method.
            sql = MixSqlColumns(sql, sqlParser.Part1, sqlParser.Part2, sqlParser.ComputerAlias, sqlParser.TableAlias)
                    + Part3X(sqlParser.Part3)
                    + " WHERE "
                    + GetTypedString(sqlParser.TableAlias)
                    + " {1} {2} {3} ";
            // Ordered by the action table's ActionDate, newest first.
            sql = sql + " ORDER BY " + sqlParser.Part4X(sqlParser.TableAlias, "ActionDate", "desc");
            return sql;
        }
    }

    /// <summary>
    /// A computer list entry built from a query row. Its device fields come from a
    /// BlockedDeviceNode created over the same row, which also lets the context-menu command reuse
    /// that node's AddException.
    /// </summary>
    internal class ComputerWithBlockedDevice : Computer
    {
        private BlockedDeviceNode _data;

        /// <summary>
        /// These shadow-only the members of the same names on Computer where such members exist.
        /// Code holding a Computer reference sees the base members.
        /// </summary>
        public int ID { get { return _data.ID; } }
        public int Computer_Idn { get { return _data.Computer_Idn; } }
        public string Description { get { return _data.Description; } }
        public string HardwareID { get { return _data.HardwareID; } }
        public string DeviceClass { get { return _data.DeviceClass; } }
        public string Service { get { return _data.Service; } }
        public string Enumerator { get { return _data.Enumerator; } }
        public string DeviceID { get { return _data.DeviceID; } }
        public string VendorID { get { return _data.VendorID; } }
        public string VolumeSerial { get { return _data.VolumeSerial; } }
        public P.SecurityActionCode ActionCode { get { return _data.ActionCode; } }
        public S.DateTime ActionDate { get { return _data.ActionDate; } }
        public string DateAsString { get { return _data.DateAsString; } }
        public P.SecurityActionType ActionType { get { return _data.ActionType; } }
        public string UserName { get { return _data.UserName; } }
        public string ConfigGUID { get { return _data.ConfigGUID; } }
        public string ComputerName { get { return _data.ComputerName; } }

        public ComputerWithBlockedDevice(DataRow row, ArrayList columnBnfs)
            : base(row, columnBnfs)
        {
            _data = new BlockedDeviceNode(new P.DeviceControlAction(row));
        }

        public override int GetHashCode()
        {
            // Uses the base class's DeviceID, not the one declared here. A null ComputerName is
            // treated as empty by the concatenation. dataRowHashCode is then added to the string
            // hash.
            string str = this.ComputerName + base.DeviceID;
            return str.GetHashCode() + dataRowHashCode;
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            // Same rule as BlockedDeviceNode: no menu entry on a rollup database.
            if (!((CyviVia.ManagementSuite.Database.Database)DBCache.db).IsRollup)
                menu.Add(P.PatchResources.GetMenuString("DeviceControl.AddException"), new S.EventHandler(this.HandleAddException), false, SecurityActivityForm.UserHasEditRight);
        }

        private void HandleAddException(object sender, S.EventArgs e)
        {
            WinconsoleEventArgs eventArgs = e as WinconsoleEventArgs;

            // Only the first-handler call continues and handles the whole selection in one pass.
            if(null == eventArgs || !eventArgs.bFirstHandler)
                return;

            S.Windows.Forms.Cursor ow = S.Windows.Forms.Cursor.Current;
            S.Windows.Forms.Cursor.Current = S.Windows.Forms.Cursors.WaitCursor;

			// Each selected entry must be a ComputerWithBlockedDevice, or the cast throws. One
			// exception dialog is shown per selected entry, in order.
			foreach ( ComputerWithBlockedDevice computer in eventArgs.Nodes )
			{
				BlockedDeviceNode node = computer._data;
				node.AddException();
			}

            S.Windows.Forms.Cursor.Current = ow;
        }

    }
}
