/*
 * Builds the tree node that lists recent antivirus actions from the PatchHistory table across all
 * computers, limited by the node's date filter. The node supplies the table name, default columns,
 * the row wrapper and a helper created on first use. The helper's ParseAndGenerate splices fixed
 * columns and joins to Patch and Vulnerability into the parsed query, leaving a type placeholder.
 * GenerateDataTable then strips the nolock hints and runs the query with the date filter's
 * parameters followed by the antivirus type. GetDefaultList returns the date filter's antivirus
 * patch history records directly.
 */
using System;
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using PatchBiz = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
    public class RecentAVActivityNode : DateFilteredCustomColumnSetCustomSQLNode
	{
        #region new columns settings
        /// <summary>
        /// Field names bound to the columns listed in CustomColumnStructArray; ActionCodeBnf is a
        /// quoted inventory path rather than a plain property name.
        /// </summary>
        public static readonly string ActionDateBnf = "ActionDate";
        public static readonly string VirusBnf = "PatchBlankForNoDownload";
        public static readonly string CurrentUserBnf = "CurrentUser";
        public static readonly string HowFoundBnf = "HowFound";
        public static readonly string PatchInstallActionBnf = "Text";
        public static readonly string SucceededBnf = "SucceededAsString";
        public static readonly string PatchActionDetailsBnf = "Message";
        public static readonly string ActionCodeBnf = "\"Computer\".\"Security\".\"Patch History\".\"Action Code\"";

        /// <summary>
        /// Name under which this node's column settings are stored, assigned to ColumnSettingsName
        /// in the constructor.
        /// </summary>
        private const string ColumnSettingsNameOfLDAVActivity = "RecentLDAVActivities";
        #endregion new columns settings

        #region private  member
        /// <summary>
        /// Built once, on the first read of CustomColumnSetHelper, from TableName and the
        /// DateFilter current at that moment, then reused.
        /// </summary>
        private CustomColumnSetCustomSQLHelper _customColumnSetHelper;
        #endregion private  member

        #region public interfacec
        public RecentAVActivityNode()
		{
			// The AllComputers type makes the node cover every computer rather than a single one.
			this.Type = PatchBiz.SecurityActivity.SecurityActivityType.AllComputers;
			this.Text = PatchBiz.PatchResources.GetString("TreeNode.RecentActivity");
			this.ImageIndex = (int)PatchManagementImages.AntiVirus;
			this.SelectedImageIndex = this.ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfLDAVActivity;
		}

        protected override CustomColumnSetHelper CustomColumnSetHelper
        {
            get
            {
                if (_customColumnSetHelper == null)
                {
                    // The concrete helper type supplies the antivirus-specific query building and
                    // execution below.
                    _customColumnSetHelper = new RecentAVActivityNodeCustomColumnSetHelper(TableName, DateFilter);  
                }
                return _customColumnSetHelper;
            }
        }

        public override string Title
        {
            get
            {
                return Text;
            }
        }
        #endregion public interfacec

        #region protevted override
        protected override string TableName
        {
            get
            {
                return "PatchHistory";
            }
        }

        /// <summary>
        /// Each result row becomes a ComputerWithAVOptions holding the values of the chosen column
        /// fields.
        /// </summary>
        protected override object BuildComputer(DataRow row, ArrayList columnBnfs)
        {
            return new ComputerWithAVOptions(row, columnBnfs);
        }

        protected override ArrayList GetDefaultList()
        {
            return DateFilter.GetPatchHistoryRecords(VulnerabilityType.AntiVirus);
        }
        
        protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                // The third value is each column's position, 0 to 7; DeviceName uses the
                // WinConsole resources and a bare field name, unlike the other seven.
                return new CustomColumnStruct[] { new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.ActionDate"), ActionDateBnf, 0),
												new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.Virus"), VirusBnf, 1),
                                                  new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.CurrentUser"),CurrentUserBnf,2),
                                                  new CustomColumnStruct(WinConsole.Resources.GetString("ColumnHeader.DeviceName"), "DeviceName", 3),
                                                   new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.PatchActionDetails"),PatchActionDetailsBnf,4),
                                                  new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.HowFound"),HowFoundBnf,5),
                                                  new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.PatchInstallAction"),PatchInstallActionBnf,6),
                                                  new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.Succeeded"),SucceededBnf,7)
                                                 
                };
            }
        }
        #endregion protevted override

        #region for unit test
        /// <summary>
        /// Exposes the protected GetDefaultList so tests can call it without subclassing.
        /// </summary>
        public ArrayList GetDefaultListForUnitTest()
        {
            return GetDefaultList();
        }
        #endregion for unit test
    }

    /// <summary>
    /// Query helper that adds patch and vulnerability data to the custom column SQL and runs it
    /// with antivirus-specific parameters.
    /// </summary>
    class RecentAVActivityNodeCustomColumnSetHelper : CustomColumnSetCustomSQLHelper
    {
        public RecentAVActivityNodeCustomColumnSetHelper(string tableName,SearchBarDateFilter dateFilter):
                base(tableName,dateFilter)
        {
            //no need do nothing now
        }

        private string MixSqlColumns(string sql, string part1, string part2, string computerAlias, string tableAlias, string vulnerabilityAlias)
        {
            // Concatenates part1, then AddColumn applied with part2 to each of twelve fixed
            // columns, then part2 once more: the device name from the computer alias, eight fields
            // from the table alias and three from the vulnerability alias.
            return part1 + AddColumn(computerAlias + ".DeviceName", part2) +
                AddColumn(tableAlias + ".PatchHistory_Idn", part2) +
                AddColumn(tableAlias + ".Computer_Idn", part2) +
                AddColumn(tableAlias + ".Patch", part2) +
                AddColumn(tableAlias + ".ActionCode", part2) +
                AddColumn(tableAlias + ".ActionDate", part2) +
                AddColumn(tableAlias + ".Message", part2) +
                AddColumn(tableAlias + ".Type", part2) +
                AddColumn(tableAlias + ".CurrentUser", part2) +
                // The following three fields are included because knowing what vulnerability each PatchHistory item needs
                // is essential to determining how to display the item.  If we were able to use the <JOIN> operator in ldQL to
                // create an INNER JOIN statement, we could get this information by querying Vulnerability.Idns; since it is
                // such a critical piece of information, we want to avoid this SQL statement possibly being broken the way
                // the old one was by having to use 4 nested SELECTs to return the desired information.
                AddColumn(vulnerabilityAlias + ".Severity", part2) +
                AddColumn(vulnerabilityAlias + ".Lang", part2) +
                AddColumn(vulnerabilityAlias + ".Vul_ID", part2) +
                part2;
        }

        protected override DataTable GenerateDataTable(CyviViaDatabase database, string sql)
        {
            // Removes every " (nolock)" hint, including the two that ParseAndGenerate adds to its
            // joins, before the query runs.
            sql = sql.Replace(" (nolock)", "");
            // Retrieving the patch history records
            // all of the first parameter's parameters (time) + the antivirus constant (80)
            ArrayList sqlParameters = new ArrayList();
            // Parameters bind by position, so the date filter values must come first, matching the
            // {0} date condition, and the type value last, matching the final "Type = ?".
            sqlParameters.AddRange(DateFilter.Parameters);
            sqlParameters.Add((int)VulnerabilityType.AntiVirus);
            // The query returns one row for each PatchHistory record, ordered by PatchHistory_Idn.
            DataTable results = database.ExecuteDataTableP(sql, sqlParameters.ToArray());
            return results;
        }

        protected override string ParseAndGenerate(string sql, ExtendedSQLParser sqlParser)
        {
            // When the query has no alias for Patch the join uses "p"; likewise "v" for
            // Vulnerability below.
            string patchAlias = SearchBarDateFilter.FindTableAlias(sql, "Patch");
            if (patchAlias == "")
                patchAlias = "p";

            string vulnAlias = SearchBarDateFilter.FindTableAlias(sql, "Vulnerability");
            if (vulnAlias == "")
                vulnAlias = "v";

            // With table alias t and defaults p and v this yields "... LEFT OUTER JOIN Patch p
            // (nolock) ON t.Patch = p.UniqueFilename LEFT OUTER JOIN Vulnerability v ... WHERE
            // t.Computer_Idn = <computer alias>.Computer_Idn AND {0} AND t.Type = ? ORDER BY
            // t.PatchHistory_Idn", with {0} left as literal text.
            sql = MixSqlColumns(sql, sqlParser.Part1, sqlParser.Part2, sqlParser.ComputerAlias, sqlParser.TableAlias, vulnAlias) +
                sqlParser.Part3 +
                "LEFT OUTER JOIN Patch " + patchAlias + " (nolock) ON " + sqlParser.TableAlias + ".Patch = " + patchAlias + ".UniqueFilename " +
                "LEFT OUTER JOIN Vulnerability " + vulnAlias + " (nolock) ON " + patchAlias + ".vulnerability_Idn = " + vulnAlias + ".vulnerability_Idn " +
                "WHERE " + sqlParser.TableAlias + ".Computer_Idn = " + sqlParser.ComputerAlias + ".Computer_Idn AND {0} " +
                "AND " + sqlParser.TableAlias + ".Type = ? " +
                "ORDER BY " + sqlParser.TableAlias + ".PatchHistory_Idn";
                
            return sql;
        }
    }
}
