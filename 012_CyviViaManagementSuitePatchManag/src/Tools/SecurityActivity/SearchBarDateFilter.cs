/*
 * Builds and runs date-filtered, scope-filtered SQL for security activity charts and lists, taking
 * the date range from the search bar of a tree list control that is fetched through a delegate on
 * every access. The date filter methods emit "?" placeholders, and Parameters supplies the
 * matching DateTime values positionally, with the start first and the end second. Most chart
 * methods fill a query template's {n} slots with a computer scope clause joined to that filter,
 * run it through ExecuteDataTable, and then cut each ItemName down to its file name part. Static
 * helpers find table aliases in SQL text and splice ScopeComputer joins into templates that expect
 * four slots.
 */
using IDALLib;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    /// <summary>
    /// Holds no date state of its own: every date, parameter and filter is recomputed from the
    /// search bar each time it is read, so results follow whatever the bar shows at call time.
    /// </summary>
    public class SearchBarDateFilter
    {
        /// <summary>
        /// Invoked on each TreeListControl read rather than cached, so a control or search bar that
        /// appears or goes away later is picked up.
        /// </summary>
        private GetTreeListControlDelegate _getTreeListControlDelegate = null;

        /// <summary>
        /// {0} is appended straight after the join condition, so the scope clause passed in must be
        /// empty or begin with its own connective for the SQL to parse.
        /// </summary>
        private const string GET_SHADOW_COPY =
          @"select c.DisplayName as ItemName, c.Computer_Idn, count(c.Computer_Idn) as ItemValue
                from Computer c, ShadowCopyAction sca
                where c.Computer_Idn = sca.Computer_Idn {0}
                group by c.DisplayName, c.Computer_Idn
                order by ItemName";

        /// <summary>
        /// {0} is placed inside IN (...) and {1} after it; rows with ActionType 82 and rows whose
        /// computer has no display name are left out of the count.
        /// </summary>
        private const string GET_HIPS_DEVICE_CONTROL = @"select c.DisplayName as ItemName, c.Computer_Idn, count(c.Computer_Idn) as ItemValue
                From Computer c, DeviceControlAction dc
                where c.Computer_Idn = dc.Computer_Idn 
                and dc.ActionType != 82 and c.DISPLAYNAME IS NOT NULL and (dc.ACTIONCODE IN ({0})) {1}
                group by c.DisplayName, c.Computer_Idn
                order by ItemName";

        private const string GET_RECENT_HIPS_ACTIVITY = @"select c.DisplayName as ItemName, c.Computer_Idn, count(c.Computer_Idn) as ItemValue
                From Computer c, SecurityAction sa
                where c.Computer_Idn = sa.Computer_Idn 
                and (sa.ACTIONCODE IN ({0})) {1}
                group by c.DisplayName, c.Computer_Idn
                order by ItemName";

        /// <summary>
        /// Unlike the other templates, {0} sits after IN with no parentheses around it, so the
        /// caller must supply them; results are ordered ascending by count.
        /// </summary>
        private const string GET_HIPSACTIONS_APP_STATISTICS =
          @"select sa.application as ItemName, count(c.Computer_Idn) as ItemValue
                from SecurityAction sa, Computer c
                WHERE sa.ActionCode IN {0} and sa.Computer_Idn=c.Computer_Idn {1}
                GROUP BY sa.Application
                ORDER BY ItemValue ";

        /// <summary>
        /// Counts only security actions that have a matching monitored-directory row for the same
        /// computer and action id.
        /// </summary>
        private const string GET_HIP_COMPUTERS_MONITOREDDIRECTORY = @"Select distinct c.DisplayName as ItemName, c.Computer_Idn,
			count(c.DisplayName) as ItemValue 
			from Computer c,SecurityAction hi, SAMonitoredDirModi s
			WHERE c.Computer_Idn = hi.Computer_Idn AND hi.Computer_Idn=s.Computer_Idn and hi.SecurityAction_Idn = s.SecurityAction_Idn and
            (hi.ActionCode in ({0})) {1}  
            group by c.DisplayName, c.Computer_Idn
			order by ItemValue desc";

        private const string GET_HIPS_COMPUTERS_RECENT_EPS = @"Select distinct c.DisplayName as ItemName, c.Computer_Idn,
			count(c.DisplayName) as ItemValue 
			from Computer c,SecurityAction hi 
			WHERE c.Computer_Idn = hi.Computer_Idn AND 
            (hi.ACTIONCODE IN ({0})) {1}
            group by c.DisplayName, c.Computer_Idn
			order by ItemValue desc";

        /// <summary>
        /// Takes a single slot for scope and date; action codes 102, 103, 129 and 130 are excluded,
        /// while the firewall templates below keep only 102 and 103.
        /// </summary>
        private const string GET_HIPS_COMPUTERS_WITH_MOST_PREVENTIONS_CLAUSE = @"Select distinct c.DisplayName as ItemName, c.Computer_Idn,
			count(hi.SecurityAction_Idn) as ItemValue 
			from Computer c, SecurityAction hi WHERE c.Computer_Idn = hi.Computer_Idn AND (ActionCode != 102 AND ActionCode != 103 AND ActionCode != 129 AND ActionCode != 130) {0}
			group by c.DisplayName, c.Computer_Idn
			order by ItemValue desc";

        /// <summary>
        /// Groups by hash, so one application shows once even if its name varies; min() picks a
        /// single name to display, and the value is the number of distinct computers.
        /// </summary>
        private const string GET_HIPS_MOST_PREVENTED_APPLICATIONS_CLAUSE = @"Select distinct hi.SHA1Hash, min(hi.Application) as ItemName, 
			count(distinct(hi.Computer_Idn)) as ItemValue
			from SecurityAction hi 
			where hi.Computer_Idn > 0 AND (ActionCode != 102 AND ActionCode != 103 AND ActionCode != 129 AND ActionCode != 130) {0}
			group by hi.SHA1Hash
			order by ItemValue desc";

        /// <summary>
        /// Returns ActionCode and ItemValue but no ItemName column; the calling method adds and
        /// fills ItemName after the query runs.
        /// </summary>
        private const string GET_HIPS_MOST_COMMON_BLOCKED_ACTIONS_CLAUSE = @"Select distinct hi.ActionCode, 
			count(distinct(hi.Computer_Idn)) as ItemValue
			from SecurityAction hi 
			where hi.Type = 81 AND (ActionCode != 102 AND ActionCode != 103 AND ActionCode != 129 AND ActionCode != 130) {0}
			group by hi.ActionCode
			order by ItemValue desc";

        private const string GET_CYVIVIA_FIREWALL_COMPUTERS_WITH_MOST_PREVENTIONS_CLAUSE =
          @"Select distinct c.DisplayName as ItemName, c.Computer_Idn,
			count(hi.SecurityAction_Idn) as ItemValue 
			from Computer c, SecurityAction hi WHERE c.Computer_Idn = hi.Computer_Idn AND (ActionCode = 102 OR ActionCode = 103) {0}
			group by c.DisplayName, c.Computer_Idn
			order by ItemValue desc";

        private const string GET_CYVIVIA_FIREWALL_MOST_PREVENTED_APPLICATIONS_CLAUSE = @"Select distinct hi.SHA1Hash, min(hi.Application) as ItemName, 
			count(distinct(hi.Computer_Idn)) as ItemValue
			from SecurityAction hi 
			where hi.Computer_Idn > 0 AND (ActionCode = 102 OR ActionCode = 103) {0}
			group by hi.SHA1Hash
			order by ItemValue desc";

        private const string GET_CYVIVIA_FIREWALL_MOST_COMMON_BLOCKED_ACTIONS_CLAUSE = @"Select distinct hi.ActionCode, 
			count(distinct(hi.Computer_Idn)) as ItemValue
			from SecurityAction hi 
			where hi.Type = 81 AND (ActionCode = 102 OR ActionCode = 103) {0}
			group by hi.ActionCode
			order by ItemValue desc";

        /// <summary>
        /// Reads PatchHistory rows of Type 80; {0} is filled by GetComputerScopeClauseX with the
        /// PatchHistory form of the date filter.
        /// </summary>
        private const string GET_MOST_ACTIVE_VIRUSES_RECENT_CLAUSE =
          @"Select distinct ph.patch as ItemName, 
			count(distinct(ph.Computer_Idn)) as ItemValue
			from PatchHistory ph 
			where ph.Type = 80
			{0}
			group by ph.patch
			order by ItemValue desc";

        private const string GET_MOST_AV_ACTIVE_COMPUTERS_RECENT_CLAUSE =
          @"Select distinct c.DisplayName as ItemName, 
			(count (ph.PatchHistory_Idn)) as ItemValue 
			from Computer c, patchhistory ph WHERE c.Computer_Idn = ph.Computer_Idn and ph.Type = 80 
			{0}
			group by c.DisplayName 
			order by ItemValue desc";

        private const string GET_TOP_QUARANTINING_COMPUTERS_CLAUSE =
          @"Select distinct c.DisplayName as ItemName, c.Computer_Idn,
				count(f.QuarantinedFiles_Idn) as ItemValue 
				from Computer c, QuarantinedFiles f 
				WHERE c.Computer_Idn = f.Computer_Idn 
				{0}
				group by c.DisplayName, c.Computer_Idn
				order by ItemValue desc";

        /// <summary>
        /// The scope and date clause lands only inside the correlated subquery, so the outer list
        /// still holds every virus in the table, and a virus with no matching rows gets a count of
        /// zero.
        /// </summary>
        private const string GET_TOP_QUARANTINE_VIRUSES_CLAUSE =
          @"Select distinct f.Virus as ItemName, 
				(select count(distinct(f2.Computer_Idn)) from QuarantinedFiles f2 where f2.Virus = f.Virus {0}) as ItemValue 
				from QuarantinedFiles f order by ItemValue desc";

        /// <summary>
        /// Uses the same correlated-subquery shape as above, returning the per-virus count as
        /// NumComputers; the date placeholders all sit inside the subquery.
        /// </summary>
        private const string GET_QUARANTINE_DATA_TABLE_CLAUSE = @"SELECT distinct q.Virus, 
            (select count(distinct (q2.Computer_Idn)) from QuarantinedFiles q2 where q2.Virus = q.Virus {0}) as NumComputers 
            FROM QuarantinedFiles q";

        public SearchBarDateFilter(GetTreeListControlDelegate getTreeListControl)
        {
            _getTreeListControlDelegate = getTreeListControl;
        }

        private TreeListControl TreeListControl
        {
            get
            {
                return _getTreeListControlDelegate.Invoke();
            }
        }

        /// <summary>
        /// True when either the control or its SearchBar is null; with the null-conditional
        /// operator, a missing control never dereferences SearchBar.
        /// </summary>
        private bool NotAvailable
        {
            get
            {
                return null == TreeListControl?.SearchBar;
            }
        }
        /// <summary>
        /// The negation of NotAvailable; when false, every filter method produces "1=1" or nothing,
        /// and every parameter list is empty.
        /// </summary>
        private bool Enabled
        {
            get
            {
                if (NotAvailable)
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Truncated to midnight so the lower bound covers the whole start day; DateTime.MinValue
        /// stands for no lower bound, and that is what the &gt; MinValue checks test.
        /// </summary>
        internal DateTime StartDate
        {
            get
            {
                return NotAvailable ? DateTime.MinValue : TreeListControl.SearchBar.StartDateTime.Date;
            }
        }

        /// <summary>
        /// Returns an exclusive upper bound that is used with "&lt;".
        /// </summary>
        internal DateTime EndDate
        {
            get
            {
                if (NotAvailable)
                {
                    return DateTime.MaxValue;
                }
                else
                {
                    // A MaxValue end is passed through because AddDays(1) on it would throw
                    // ArgumentOutOfRangeException; any other end, such as 14:30 on some day,
                    // becomes midnight at the start of the next day, so every event on the chosen
                    // last day passes "< ?".
                    return DateTime.MaxValue == TreeListControl.SearchBar.EndDateTime ?
                        DateTime.MaxValue : TreeListControl.SearchBar.EndDateTime.Date.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Values are added in the same order and under the same conditions as the "?" marks in
        /// ActionDateFilter: start only above MinValue, end only below MaxValue. This yields zero,
        /// one or two values, matching the placeholder count.
        /// </summary>
        public object[] Parameters
        {
            get
            {
                ArrayList parameters = new ArrayList();
                if (this.Enabled)
                {
                    if (this.StartDate > DateTime.MinValue)
                        parameters.Add(this.StartDate);
                    if (this.EndDate < DateTime.MaxValue)
                        parameters.Add(this.EndDate);
                    return parameters.ToArray();
                }
                else
                {
                    return new object[] { };
                }
            }
        }
        /// <summary>
        /// Computed under the same conditions and in the same order as Parameters; it is used by
        /// the PatchHistory query path and by the fallback branch in ExecuteDataTable.
        /// </summary>
        public object[] ParametersX
        {
            get
            {
                ArrayList parameters = new ArrayList();
                if (this.Enabled)
                {
                    if (this.StartDate > DateTime.MinValue)
                        parameters.Add(this.StartDate);
                    if (this.EndDate < DateTime.MaxValue)
                        parameters.Add(this.EndDate);
                    return parameters.ToArray();
                }
                else
                {
                    return new object[] { };
                }
            }
        }
        /// <summary>
        /// Writes the column into a format string with {0} standing for the alias, then fills in
        /// the alias at the end. For alias "sa" with both bounds set, the result is "sa.ActionDate
        /// &gt;= ? AND sa.ActionDate &lt; ?"; a dateColumn containing braces would break that final
        /// string.Format.
        /// </summary>
        public string ActionDateFilter(string tableAlias, string dateColumn)
        {
            string clause = "";
            if (this.Enabled)
            {
                if (this.StartDate > DateTime.MinValue)
                    clause = clause + "{0}." + dateColumn + " >= ?";
                // Testing != MaxValue matches Parameters' < MaxValue, since no DateTime exceeds
                // MaxValue, so the placeholder count and the value count stay equal.
                if (this.EndDate != DateTime.MaxValue)
                {
                    if (clause.Length > 0) clause = clause + " AND ";
                    clause = clause + "{0}." + dateColumn + " < ?";
                }
                // "1=1" keeps the result valid after a leading " AND " when neither bound is set
                // or the search bar is missing.
                if (clause.Length == 0)
                    clause = "1=1";
            }
            else
                clause = "1=1";
            return string.Format(clause, tableAlias);
        }
        public string ActionDateFilter(string tableAlias) { return ActionDateFilter(tableAlias, "ActionDate"); }
        /// <summary>
        /// Produces the same text as ActionDateFilter(tableAlias), always on the ActionDate column.
        /// </summary>
        public string PatchHistoryDateFilter(string tableAlias)
        {
            string clause = "";
            if (this.Enabled)
            {
                if (this.StartDate > DateTime.MinValue)
                    clause += "{0}.ActionDate >= ?";
                if (this.EndDate != DateTime.MaxValue)
                {
                    if (clause.Length > 0) clause += " AND ";
                    clause += "{0}.ActionDate < ?";
                }
                if (clause.Length == 0)
                    clause = "1=1";
            }
            else
                clause = "1=1";
            return string.Format(clause, tableAlias);
        }
        /// <summary>
        /// Adds the date filter only when Enabled; because the filter falls back to "1=1", the
        /// added " AND " never dangles.
        /// </summary>
        private string GetComputerScopeClause(String tableAlias, string dateColumn)
        {
            string retval = ChartData.GetComputerScopeClause(tableAlias);
            if (Enabled)
            {
                retval += " AND ";
                retval += this.ActionDateFilter(tableAlias, dateColumn);
            }
            return retval;
        }
        private string GetComputerScopeClause(String tableAlias) { return GetComputerScopeClause(tableAlias, "ActionDate"); }
        /// <summary>
        /// Same as GetComputerScopeClause but uses the PatchHistory form of the date filter; it is
        /// used only with ExecuteDataTableX.
        /// </summary>
        private string GetComputerScopeClauseX(String tableAlias)
        {
            string retval = ChartData.GetComputerScopeClause(tableAlias);
            if (Enabled)
            {
                retval += " AND ";
                retval += this.PatchHistoryDateFilter(tableAlias);
            }
            return retval;
        }
        // This variation executes with parameters applied for start date and end date (if they are being used)
        public DataTable ExecuteDataTable(CyviViaDatabase database, string sql)
        {
            try
            {
                // Placeholders bind by position, so the Parameters array must have exactly as many
                // values as the "?" marks that the filter emitted.
                if (Enabled && this.Parameters.Length > 0)
                {
                    return database.ExecuteDataTableP(sql, this.Parameters);
                }
                // Reached only when Parameters is empty; ParametersX, computed the same way, is
                // then empty as well, so the statement goes through the parameterized call with no
                // values.
                if (sql.Contains("?"))
                {
                    return database.ExecuteDataTableP(sql, this.ParametersX);
                }
                return database.ExecuteDataTable(sql);
            }
            catch (Exception ex)
            {
                // The message is logged before rethrowing, so callers still receive the exception;
                // the methods near the end of the class that catch and return null behave
                // differently.
                RollingLog.Log(ex.Message);
                throw ex;
            }
        }
        private DataTable ExecuteDataTableX(CyviViaDatabase database, string sql)
        {
            try
            {
                // Mirrors the first branch of ExecuteDataTable but has no "?" check, so unfiltered
                // SQL runs through the plain call.
                if (this.Enabled && this.ParametersX.Length > 0)
                {
                    return database.ExecuteDataTableP(sql, this.ParametersX);
                }
                return database.ExecuteDataTable(sql);
            }
            catch (Exception ex)
            {
                RollingLog.Log(ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// When not Enabled, the scope clause has no date filter and no placeholders, so the plain
        /// call is enough; when Enabled, ExecuteDataTable binds the dates.
        /// </summary>
        public DataTable GetShadowCopyChartData()
        {
            string getShadowCopyClause = string.Format(GET_SHADOW_COPY, GetComputerScopeClause("sca"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, getShadowCopyClause) :
              DBCache.db.ExecuteDataTable(getShadowCopyClause);
            // Path.GetFileName keeps only the text after the last directory separator, so a name
            // without separators is left as it is.
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        /// <summary>
        /// actionCodes is inserted as raw text inside IN (...), so it must be a non-empty
        /// comma-separated list, or the SQL will not parse.
        /// </summary>
        public DataTable GetDevicesControlChartData(string actionCodes)
        {
            string getHIPSDeviceControl = string.Format(GET_HIPS_DEVICE_CONTROL, actionCodes, GetComputerScopeClause("dc"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, getHIPSDeviceControl) :
              DBCache.db.ExecuteDataTable(getHIPSDeviceControl);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }
        /// <summary>
        /// Runs exactly the same query as GetRecentHipsActivity with the same codes.
        /// </summary>
        public DataTable GetHipsExceptionRequestChartData(string actionCodes) { return GetRecentHipsActivity(actionCodes); }
        public DataTable GetRecentHipsActivity(string actionCodes)
        {
            string getRecentHIPSActivity = string.Format(GET_RECENT_HIPS_ACTIVITY, actionCodes, GetComputerScopeClause("sa"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, getRecentHIPSActivity) :
              DBCache.db.ExecuteDataTable(getRecentHIPSActivity);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        public DataTable GetHIPSActionsByAppStatistics()
        {
            // The code list carries its own parentheses because this template has none around {0}.
            string getHIPSActionsByAppStat = string.Format(GET_HIPSACTIONS_APP_STATISTICS,
                "(100, 104, 105, 106, 108, 109, 110, 111,113, 114, 126, 127, 132, 133)", GetComputerScopeClause("sa"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, getHIPSActionsByAppStat) :
              DBCache.db.ExecuteDataTable(getHIPSActionsByAppStat);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        public DataTable GetMonitoredDirectoryModification(string actionCode)
        {
            string getHIPSActionsMonitoredDirMod = string.Format(GET_HIP_COMPUTERS_MONITOREDDIRECTORY, actionCode, GetComputerScopeClause("hi"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, getHIPSActionsMonitoredDirMod) :
              DBCache.db.ExecuteDataTable(getHIPSActionsMonitoredDirMod);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        public DataTable GetRecentEndpointSecurityActivity(string actionCode)
        {
            string getRecentEPSActivity = string.Format(GET_HIPS_COMPUTERS_RECENT_EPS, actionCode, GetComputerScopeClause("hi"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, getRecentEPSActivity) :
                DBCache.db.ExecuteDataTable(getRecentEPSActivity);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        /// <summary>
        /// This template is built inline rather than held as a constant; the scope and date clause
        /// is filtered on the AutomateAction alias aa.
        /// </summary>
        public DataTable GetAutomatAction()
        {
            string getAutomatAction =
              @"SELECT  aa.actiontaken as ItemName, count(aa.actiontaken) as ItemValue 
                            from AutomateAction aa, Computer c 
                            where c.Computer_Idn = aa.Computer_Idn {0}
                            group by aa.actiontaken
                            order by ItemValue desc";
            getAutomatAction = string.Format(getAutomatAction, GetComputerScopeClause("aa"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, getAutomatAction) :
              DBCache.db.ExecuteDataTable(getAutomatAction);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        public DataTable GetHipsComputersWithMostPreventions()
        {
            string query = string.Format(GET_HIPS_COMPUTERS_WITH_MOST_PREVENTIONS_CLAUSE, GetComputerScopeClause("hi"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, query) :
              DBCache.db.ExecuteDataTable(query);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        /// <summary>
        /// Calls ExecuteDataTable directly, which itself handles the case with no dates, and leaves
        /// ItemName untrimmed.
        /// </summary>
        public DataTable GetHipsMostPreventedApplications()
        {
            return ExecuteDataTable(DBCache.db, string.Format(GET_HIPS_MOST_PREVENTED_APPLICATIONS_CLAUSE, GetComputerScopeClause("hi")));
        }

        public DataTable GetHipsMostCommonBlockedActions()
        {
            string query = string.Format(GET_HIPS_MOST_COMMON_BLOCKED_ACTIONS_CLAUSE, GetComputerScopeClause("hi"));
            DataTable dt = ExecuteDataTable(DBCache.db, query);
            // The query returns no ItemName, so the column is added here and stays DBNull on any
            // row whose code cannot be translated.
            dt.Columns.Add("ItemName");
            foreach (DataRow row in dt.Rows)
            {
                // get the action name
                int actionCode = RowHelper.GetInt(row, "ActionCode", 0);
                try
                {
                    row["ItemName"] = SecurityAction.GetActionCodeAsString((SecurityActionCode)actionCode);
                }
                catch { }
            }
            return dt;
        }

        public DataTable GetCyviViaFirewallComputersWithMostPreventions()
        {
            string query = string.Format(GET_CYVIVIA_FIREWALL_COMPUTERS_WITH_MOST_PREVENTIONS_CLAUSE, GetComputerScopeClause("hi"));
            DataTable dt = this.Enabled ? ExecuteDataTable(DBCache.db, query) :
              DBCache.db.ExecuteDataTable(query);
            foreach (DataRow row in dt.Rows)
                row["ItemName"] = Path.GetFileName(RowHelper.GetString(row, "ItemName"));
            return dt;
        }

        public DataTable GetCyviViaFirewallMostPreventedApplications()
        {
            return ExecuteDataTable(
                DBCache.db,
                string.Format(GET_CYVIVIA_FIREWALL_MOST_PREVENTED_APPLICATIONS_CLAUSE, GetComputerScopeClause("hi")));
        }

        /// <summary>
        /// Same flow as GetHipsMostCommonBlockedActions, but only for action codes 102 and 103.
        /// </summary>
        public DataTable GetCyviViaFirewallMostCommonBlockedActions()
        {
            string query = string.Format(GET_CYVIVIA_FIREWALL_MOST_COMMON_BLOCKED_ACTIONS_CLAUSE, GetComputerScopeClause("hi"));
            DataTable dt = ExecuteDataTable(DBCache.db, query);
            dt.Columns.Add("ItemName");
            foreach (DataRow row in dt.Rows)
            {
                // get the action name
                int actionCode = RowHelper.GetInt(row, "ActionCode", 0);
                try
                {
                    row["ItemName"] = SecurityAction.GetActionCodeAsString((SecurityActionCode)actionCode);
                }
                catch { }
            }
            return dt;
        }

        /// <summary>
        /// Uses the X pair so that the PatchHistory filter and ParametersX stay matched.
        /// </summary>
        public DataTable GetMostActiveVirusesRecent()
        {
            return ExecuteDataTableX(
              DBCache.db,
              string.Format(GET_MOST_ACTIVE_VIRUSES_RECENT_CLAUSE, GetComputerScopeClauseX("ph")));
        }

        public DataTable GetMostAVActiveComputersRecent()
        {
            return ExecuteDataTableX(
              DBCache.db,
              string.Format(GET_MOST_AV_ACTIVE_COMPUTERS_RECENT_CLAUSE, GetComputerScopeClauseX("ph")));
        }

        /// <summary>
        /// Quarantine rows carry QuarantineDate instead of ActionDate, so the column is named
        /// explicitly.
        /// </summary>
        public DataTable GetTopQuarantiningComputers()
        {
            return ExecuteDataTable(
              DBCache.db,
              string.Format(GET_TOP_QUARANTINING_COMPUTERS_CLAUSE, GetComputerScopeClause("f", "QuarantineDate")));
        }

        /// <summary>
        /// Alias f2 is used so that the date and scope filter lands inside the template's
        /// correlated subquery.
        /// </summary>
        public DataTable GetTopQuarantinedViruses()
        {
            return ExecuteDataTable(
              DBCache.db,
              string.Format(GET_TOP_QUARANTINE_VIRUSES_CLAUSE, GetComputerScopeClause("f2", "QuarantineDate")));
        }

        private DataTable GetQuarantineDataTable()
        {
            CyviViaDatabase database = DBCache.db;
            string sql = string.Format(GET_QUARANTINE_DATA_TABLE_CLAUSE, GetComputerScopeClause("q2", "QuarantineDate"));

            return ExecuteDataTable(database, sql);
        }

        /// <summary>
        /// Signature for the callback given to the constructor; it may return null, which
        /// NotAvailable handles.
        /// </summary>
        public delegate TreeListControl GetTreeListControlDelegate();

        /// <summary>
        /// Ignores the search bar: minDate binds the single "?", and actionCodeRange is appended as
        /// raw text after the scope clause, so it must begin with its own connective. A failure is
        /// logged and returns null instead of throwing.
        /// </summary>
        public DataTable GetEPSActivityData(DateTime minDate, string actionCodeRange)
        {
            string sql = "SELECT ActionCode, ActionDate FROM SecurityAction WHERE ActionDate >= ? {0} {1} ORDER BY ActionDate";
            CyviViaDatabase database = DBCache.db;
            string sqlStatement = string.Format(sql, ChartData.GetComputerScopeClause("SecurityAction"), actionCodeRange);
            try
            {
                return database.ExecuteDataTableP(sqlStatement, new object[] { minDate });
            }
            catch (Exception ex)
            {
                RollingLog.Log(ex.Message);
                return null;
            }
        }

        public DataTable GetEPSUnauthAppsData(DateTime minDate, int scopeIdn, int topNumber)
        {
            // {0} is the row limit, {1} the shared scope clause and {2} the optional single-scope
            // filter; string.Format turns a null scopeFilter into an empty string.
            string sql = @"SELECT TOP {0} Application AS ItemName, COUNT(*) AS ItemValue FROM SecurityAction WHERE ActionCode = 113 AND ActionDate >= ? {1}{2} GROUP BY Application ORDER BY ItemValue DESC";
            CyviViaDatabase database = DBCache.db;
            string scopeFilter = null;
            // A scopeIdn of zero or less adds no per-scope restriction.
            if (scopeIdn > 0)
            {
                scopeFilter = string.Format(" AND {0}.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn = {1})", "SecurityAction", scopeIdn);
            }
            string sqlStatement = string.Format(sql, topNumber, ChartData.GetComputerScopeClause("SecurityAction"), scopeFilter);
            try
            {
                return database.ExecuteDataTableP(sqlStatement, new object[] { minDate });
            }
            catch (Exception ex)
            {
                RollingLog.Log(ex.Message);
                return null;
            }
        }

        public DataTable GetMonitoredFolderViolation(DateTime minDate, int scopeIdn, int topNumber)
        {
            // The inner query counts matching actions per computer, and the join afterwards
            // attaches DeviceName, so computers missing from Computer drop out.
            string sql = @"SELECT TOP {0} c.DeviceName AS ItemName, s.Number AS ItemValue
FROM (SELECT Computer_Idn, COUNT(*) AS Number
  FROM SecurityAction
  WHERE ActionCode = 130 AND ActionDate >= ? {1}{2}
  GROUP BY Computer_Idn
  ) s
INNER JOIN Computer c ON c.Computer_Idn = s.Computer_Idn
ORDER BY Number DESC";
            CyviViaDatabase database = DBCache.db;
            string scopeFilter = null;
            if (scopeIdn > 0)
            {
                scopeFilter = string.Format(" AND {0}.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn = {1})", "SecurityAction", scopeIdn);
            }
            string sqlStatement = string.Format(sql, topNumber, ChartData.GetComputerScopeClause("SecurityAction"), scopeFilter);
            try
            {
                return database.ExecuteDataTableP(sqlStatement, new object[] { minDate });
            }
            catch (Exception ex)
            {
                RollingLog.Log(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Wraps each row of the quarantine table, which includes the NumComputers column, in a
        /// Quarantine object; an empty table gives an empty list.
        /// </summary>
        private ArrayList GetQuarantineObjectsOfBiz()
        {
            ArrayList objects = new ArrayList();
            DataTable dt = GetQuarantineDataTable();
            if (null == dt)
                return objects;
            foreach (DataRow row in dt.Rows)
            {
                Quarantine q = new Quarantine(row);
                objects.Add(q);
            }
            return objects;
        }

        public ArrayList GetQuarantineObjects()
        {
            // With no date bound in effect, the unfiltered quarantine list is used; only a set
            // bound switches to the filtered query.
            if (false == this.Enabled || this.Parameters.Length <= 0)
                return CyviViaAntivirus.Quarantine.GetQuarantineObjects();
            return CyviViaAntivirus.Quarantine.ConvertBizToUI(GetQuarantineObjectsOfBiz());
        }

        /// <summary>
        /// Finds the first occurrence of the table name with a space on each side,
        /// case-insensitively, and returns the word after it. For "from Computer c, SecurityAction
        /// sa" and "Computer", the comma comes before the next space, so "c" is returned; a tab or
        /// newline next to the name does not match, and the result is "".
        /// </summary>
        public static string FindTableAlias(string sql, string tableName)
        {
            string tbl = " " + tableName.ToLower() + " ";
            int pos = sql.ToLower().IndexOf(tbl);
            if (pos < 0)
                return "";
            pos += tbl.Length;
            int ePos = sql.IndexOf(" ", pos);
            // this is in case we say from whatever t, Computer c WHERE.....
            int comma = sql.IndexOf(",", pos);
            if ((ePos > comma) && (comma > 0))
                ePos = comma;
            return sql.Substring(pos, ePos - pos);
        }

        /// <summary>
        /// Fills four slots: {0} the ScopeComputer table, {1} the join on the Computer alias, {2}
        /// the scope id list and {3} an empty string; when bApplyScope is false, all four are
        /// empty.
        /// </summary>
        public static string GetApplyScopeStringNoDateFilter(string sql, bool bApplyScope, string scopeList,
          string tableName)
        {
            string compAlias = FindTableAlias(sql, "Computer");
            string eventAlias = FindTableAlias(sql, tableName);
            return string.Format(sql,
              bApplyScope ? ", ScopeComputer sc " : "",
              bApplyScope ? ("and " + compAlias + ".Computer_Idn = sc.Computer_Idn ") : "",
              bApplyScope ? ("and sc.Scope_Idn in (" + scopeList + ")") : "", "");
        }

        /// <summary>
        /// Same slot layout, but {3} gets " AND " plus the date filter on the alias of tableName,
        /// so the caller must pass Parameters in the same order when executing.
        /// </summary>
        public string GetApplyScopeString(string sql, bool bApplyScope, string scopeList, string tableName)
        {
            string compAlias = FindTableAlias(sql, "Computer");
            string eventAlias = FindTableAlias(sql, tableName);
            string dateClause = "";
            if (this.Enabled)
            {
                dateClause += " AND ";
                dateClause += ActionDateFilter(eventAlias);
            }

            return string.Format(sql,
              bApplyScope ? ", ScopeComputer sc " : "",
              bApplyScope ? ("and " + compAlias + ".Computer_Idn = sc.Computer_Idn ") : "",
              bApplyScope ? ("and sc.Scope_Idn in (" + scopeList + ")") : "", dateClause);
        }

        public DataTable DateFilteredApplyScope(CyviViaDatabase database, string sql,
          bool bApplyScope, string scopeList, string tableName)
        {
            return ExecuteDataTable(database, GetApplyScopeString(sql, bApplyScope, scopeList, tableName));
        }

        /// <summary>
        /// Same as GetApplyScopeString, but with the aliases fixed to c and sa; the query given
        /// must use those aliases. It is passed as a callback to the firewall and HIPS helpers
        /// below.
        /// </summary>
        private DataTable DateFilteredApplyScope(CyviViaDatabase database, string sql, bool bApplyScope, string scopeList)
        {
            string dateClause = "";
            if (this.Enabled)
            {
                dateClause += " AND ";
                dateClause += ActionDateFilter("sa");
            }
            string applyFilteredSql = string.Format(sql,
              bApplyScope ? ", ScopeComputer sc " : "",
              bApplyScope ? "and c.Computer_Idn = sc.Computer_Idn " : "",
              bApplyScope ? ("and sc.Scope_Idn in (" + scopeList + ")") : "", dateClause);
            return ExecuteDataTable(database, applyFilteredSql);
        }

        public List<SecurityAction> GetLDFApplications(string scopeList)
        {
            return CyviViaFirewallAction.GetApplications(scopeList, DateFilteredApplyScope);
        }

        public List<SecurityAction> GetLDFActionCounts(string scopeList)
        {
            return CyviViaFirewallAction.GetActionCounts(scopeList, DateFilteredApplyScope);
        }

        public List<SecurityAction> GetHipsApplications(string scopeList)
        {
            return HipsAction.GetApplications(scopeList, DateFilteredApplyScope);
        }
        public List<SecurityAction> GetHipsActionCounts(string scopeList)
        {
            return HipsAction.GetActionCounts(scopeList, DateFilteredApplyScope);
        }

        private DataTable GetPatchHistoryRecordsDataTable(VulnerabilityType type)
        {
            CyviViaDatabase database = DBCache.db;
            // We want all the PatchHistory Rows, for which we own the compauter.
            string scopeSqlClause = "";
            // The user's scope list and the current scope can both apply; each adds its own AND so
            // that both restrictions must hold.
            if (Scope2.IsCurrentUserScoped())
                scopeSqlClause = " AND c.Computer_Idn in (select Computer_Idn from ScopeComputer WHERE Scope_Idn in (" +
                  DBCache.IDAL.UserScopeIDs + ")) ";
            if (GlobalBiz.CurrentScopeIdn > 0)
                scopeSqlClause += string.Format(" AND c.Computer_Idn in (select Computer_Idn from ScopeComputer WHERE Scope_Idn = {0}) ", GlobalBiz.CurrentScopeIdn);
            // Rows of the requested type and of type 10 are both kept; the "?" for the type comes
            // after the date placeholders in the text.
            string sql = "SELECT c.DeviceName, ph.PatchHistory_Idn, ph.Computer_Idn, ph.Patch, ph.ActionCode, ph.ActionDate," +
                " ph.Message, ph.Type, ph.CurrentUser" +
                " FROM Computer c (nolock), PatchHistory ph (nolock)" +
                " WHERE ph.Computer_Idn = c.Computer_Idn AND {0} " +
              scopeSqlClause +
              ((type == VulnerabilityType.NotSet) ? "" : "AND ph.Type in (?, 10) ") +
                                               "ORDER by ph.ActionDate";
            sql = string.Format(sql, this.PatchHistoryDateFilter("ph"));
            ArrayList paramList = new ArrayList();
            // The date values go first because the date filter's placeholders come before the type
            // "?"; the filter and Parameters use the same bound conditions, so their counts agree.
            foreach (object obj in Parameters)
                paramList.Add(obj);
            if (type != VulnerabilityType.NotSet)
                paramList.Add((int)type);
            // The hints are written into the template and then removed before execution, so the
            // statement that runs has none.
            sql = sql.Replace("(nolock)", "");
            return database.ExecuteDataTableP(sql, paramList.ToArray());
        }

        public ArrayList GetPatchHistoryRecords(VulnerabilityType type)
        {
            ArrayList objects = new ArrayList();
            DataTable data = GetPatchHistoryRecordsDataTable(type);
            if (null == data)
                return objects;
            // Rows are ordered by ActionDate ascending, so the cap keeps the earliest records.
            int maxRecords = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
            int current = 0;
            foreach (DataRow row in data.Rows)
            {
                PatchBiz.PatchInstallRecord rec = new PatchBiz.PatchInstallRecord(row);
                objects.Add(rec);
                ++current;
                // The check runs after each add, so a setting of 0 or less still returns one
                // record.
                if (current >= maxRecords)
                    break;
            }
            return PatchInstallRecord.ConvertBizToUI(objects);
        }

        public ArrayList GetShadowCopyActions(string scopeFilter, string scopeList)
        {
            // The filter text and its parameters are passed separately; the helper must place the
            // filter so that the parameter order matches.
            return ShadowCopyAction.GetActions(scopeFilter, scopeList, this.ActionDateFilter("sca"), this.Parameters);
        }

        public ArrayList GetBlockedDevices(SecurityActionCode code, string scopeFilter, string scopeList)
        {
            return DeviceControlAction.GetBlockedDevices(code, scopeFilter, scopeList, ActionDateFilter("dca"), Parameters);
        }

        /// <summary>
        /// {0} receives either a complete WHERE clause or nothing, because the template has no
        /// WHERE of its own.
        /// </summary>
        const string EVENT_TYPE_QUERY =
              @"SELECT Description AS ItemName, COUNT(*) AS ItemValue FROM PrivilegeManagementAction {0} GROUP BY Description";

        public DataTable GetPrivilegeManagementEventsChartData()
        {
            // When Enabled but no bound is set, this becomes "WHERE 1=1", and ExecuteDataTable
            // runs it with no parameters.
            string dateClause = this.Enabled ? "WHERE " + ActionDateFilter("PrivilegeManagementAction") : string.Empty;
            string query = string.Format(EVENT_TYPE_QUERY, dateClause);
            return this.ExecuteDataTable(DBCache.db, query);
        }
    }
}
