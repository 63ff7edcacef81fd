/*
 * Builds chart-ready DataTables and matching drill-down lists of task IDs for task dashboards,
 * reading the ld_task and ld_task_machine tables. A chart method runs one aggregate query, usually
 * several single-row subqueries cross-joined into one result row, and copies the counts into rows
 * with ItemName, ItemValue and ItemColor columns plus a key column. A paired drill-down method
 * takes that key back, builds SQL for the tasks behind the slice and runs it through GetTaskIds.
 * Every ld_task_machine query appends the current console user's scope filter from
 * GetComputerScopeClause, and task-level status groups come from cached comma-separated state
 * lists. Each chart builder holds either the static locker or, for per-task charts, the Task
 * object while it fills its table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{

    /// <summary>
    /// Holds no per-instance state; every member is static, and the only shared state is the cached
    /// state lists and the lock object.
    /// </summary>
    public class ChartHelper
    {
        /// <summary>
        /// mac_retcode values that GetAllTasksClientExecutionState counts and writes into each
        /// row's MacRetCode1 and MacRetCode2, so that GetTasksClientExecutionState can query the
        /// same codes back.
        /// </summary>
        private const int SD_STATUS_INPROGRESS = 229392397;
        private const int SD_STATUS_DOWNLOADING = 229392444;
        private const int SD_STATUS_BEGIN_INSTALL = 229392406;
        private const int SD_STATUS_INSTALLING = 229392258;

        /// <summary>
        /// Comma-separated task_status lists built on first read by the properties below and reused
        /// afterwards; the empty string means not yet built, so an empty result from ListToCSV
        /// would be rebuilt on every read.
        /// </summary>
        private static string _failedTaskStates = string.Empty;
        private static string _activeTaskStates = string.Empty;
        private static string _pendingTaskStates = string.Empty;
        private static string _doneTasksStates = string.Empty;
        private static string _allTaskStates = string.Empty;
        /// <summary>
        /// Static lock shared by the chart builders other than the two per-task ones, so only one
        /// of those builders fills a table at a time across all threads.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Task states counted in the Failed slice of the summary charts and returned by InStatuses
        /// for FAILED; the numbers are spliced straight into IN (...) clauses rather than bound as
        /// parameters.
        /// </summary>
        public static string FailedTaskStates
        {
            get
            {
                // The first read builds the list and later reads return the cached string; no lock
                // guards this check, so two first reads may both build the same text.
                if (string.IsNullOrEmpty(_failedTaskStates))
                {
                    _failedTaskStates = GenericListTools.ListToCSV(new List<int> {
                       (int)ETask.TaskStates.DONEFAIL,                        // 3
                       (int)ETask.TaskStates.TIMEOUT,                         // 11
                       (int)ETask.TaskStates.NORESPONSE,                      // 15
                       (int)ETask.TaskStates.PARTIALFAIL,                     // 13
                       (int)ETask.TaskStates.SCHEDULER_TIMEOUT,               // 4
                       (int)ETask.TaskStates.START_TIMEOUT });                // 8
                }

                return _failedTaskStates;
            }
        }

        /// <summary>
        /// States counted in the Active slice of the summary charts and returned by InStatuses for
        /// ACTIVE.
        /// </summary>
        public static string ActiveTaskStates
        {
            get
            {
                if (string.IsNullOrEmpty(_activeTaskStates))
                {
                    _activeTaskStates = GenericListTools.ListToCSV(new List<int> {
                       (int)ETask.TaskStates.ACTIVE,                        //1
                       (int)ETask.TaskStates.ACTIVE2,                       //16
                       (int)ETask.TaskStates.INPROGRESS });                 //12
                }

                return _activeTaskStates;
            }
        }

        /// <summary>
        /// States counted in the Pending slice of the summary charts and returned by InStatuses for
        /// PENDING.
        /// </summary>
        public static string PendingTaskStates
        {
            get
            {
                if (string.IsNullOrEmpty(_pendingTaskStates))
                {
                    _pendingTaskStates = GenericListTools.ListToCSV(new List<int> {
                       (int)ETask.TaskStates.STOPPED,                        //0
                       (int)ETask.TaskStates.WAITING,                        //-1
                       (int)ETask.TaskStates.NOT_ACTIVE });                  //9
                }

                return _pendingTaskStates;
            }
        }

        /// <summary>
        /// Read only by AllTaskStates in this class; the Completed and partial chart slices match
        /// single states that are bound as parameters instead.
        /// </summary>
        public static string DoneTasksStates
        {
            get
            {
                if (string.IsNullOrEmpty(_doneTasksStates))
                {
                    _doneTasksStates = GenericListTools.ListToCSV(new List<int> {
                       (int)ETask.TaskStates.DONESUCCESS,                  //2
                       (int)ETask.TaskStates.DONE,                         //5
                       (int)ETask.TaskStates.DONEPARTIAL,                  //6
                       (int)ETask.TaskStates.SKIPPED });                   //7
                }

                return _doneTasksStates;
            }
        }

        /// <summary>
        /// Joins the four groups in pending, active, failed, done order into one IN list;
        /// InStatuses uses it for UNKNOWN, so that filter spans every grouped state.
        /// </summary>
        public static string AllTaskStates
        {
            get { return PendingTaskStates + "," + ActiveTaskStates + "," + FailedTaskStates + "," + DoneTasksStates; }
        }

        /// <summary>
        /// A null table or an empty name is ignored silently. Columns are added without a type, so
        /// DataTable creates string columns and the ints assigned later are stored as text.
        /// </summary>
        private static void AddDataTableColumn(DataTable table, string column)
        {
            if (table == null || string.IsNullOrEmpty(column))
            {
                return;
            }

            table.Columns.Add(column);
        }

        /// <summary>
        /// Every chart table built here starts with ItemName, ItemValue and ItemColor in this
        /// order; ItemColor stays DBNull unless a builder sets it.
        /// </summary>
        private static void AddDataTableDefaultColumns(DataTable table)
        {
            if (table == null)
            {
                return;
            }

            AddDataTableColumn(table, "ItemName");
            AddDataTableColumn(table, "ItemValue");
            AddDataTableColumn(table, "ItemColor");
        }

        /// <summary>
        /// Turns rows with a ReturnCode column into at most seven chart rows, one per distinct
        /// code, most frequent first. For example, codes 5,5,5,7,7,9 give rows for 5 (3), 7 (2) and
        /// 9 (1), coloured by ranks 0, 1 and 2. A null input, or any exception (which is logged),
        /// yields an empty table with no columns.
        /// </summary>
        private static DataTable GetFailedTaskMachineChartData(DataTable table)
        {
            if (table == null)
            {
                return new DataTable();
            }

            try
            {
                // GroupBy keeps first-seen order and OrderByDescending is stable, so codes with
                // equal counts stay in the order they first appear in the query result.
                var returnCodeGroups = (from r in table.AsEnumerable() select r.GetInt("ReturnCode")).GroupBy(val => val).OrderByDescending(grp => grp.Count()).Take(7).ToList();

                string header = L10n.GetString("ColumnHeader.TargetReturnCode");

                DataTable ret = new DataTable();
                // Rank of the group being written, counting from 0 in descending frequency; only
                // GetFailedColor reads it.
                int iChartCount = 0;
                AddDataTableDefaultColumns(ret);
                AddDataTableColumn(ret, "ActualReturnCode");
                AddDataTableColumn(ret, "DisplayReturnCode");

                returnCodeGroups.ForEach(grp =>
                {
                    DataRow row = ret.NewRow();
                    // The label drops the facility part while ActualReturnCode keeps the raw
                    // value; two raw codes with different listed facilities but the same low 16
                    // bits therefore become two rows with identical labels.
                    int iReturnCode = ChartHelper.HasCyviViaFacilityCode(grp.Key) ? ChartHelper.RemoveCyviViaFacilityCode(grp.Key) : grp.Key;

                    row["ItemName"] = string.Format("{0} {1}", header, iReturnCode);
                    row["ItemValue"] = grp.Count();
                    // The colour follows the rank, not the code, so the most common code always
                    // gets the strongest red.
                    row["ItemColor"] = GetFailedColor(iChartCount);
                    row["ActualReturnCode"] = grp.Key;
                    row["DisplayReturnCode"] = iReturnCode;
                    ret.Rows.Add(row);
                    iChartCount++;
                });

                return ret;
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetFailedTaskMachineChartData: Got an exception trying to get task failure code chart data, exception was: [{0}]", ex.Message);
                return new DataTable();
            }
        }

        /// <summary>
        /// Counts how often each ID in the column named by userClause occurs and returns the seven
        /// most frequent as rows named after the console user, with the raw ID in OwnerId for
        /// drill-down. ItemColor is never set here. A null table, or any exception (which is
        /// logged), gives an empty table with no columns.
        /// </summary>
        private static DataTable GetTopTaskInfo(DataTable table, string userClause)
        {
            if (table == null)
            {
                return new DataTable();
            }

            try
            {
                // Runs one name lookup per chart row, so at most seven queries; -1 and an ID
                // without a ConsoleUser row both show the not-owned text.
                Func<int, string> GetOwnerName = (id) =>
                {
                    if (-1 == id)
                    {
                        return L10n.GetString("ChartEntry.NotOwnedOrStarted");
                    }

                    string sql = "select UserName from ConsoleUser WITH(NOLOCK) where ConsoleUser_Idn = ?";
                    DataRow row = DBCache.db.ExecuteRowP(sql, new object[] { id });
                    if (row != null)
                        return row.GetString("UserName");
                    else
                        return L10n.GetString("ChartEntry.NotOwnedOrStarted");
                };

                var ownerIds = from r in table.AsEnumerable() select r.GetInt(userClause);
                // Take(7) caps the chart; IDs outside the top seven are dropped, with no row for
                // the remainder.
                var results = ownerIds.GroupBy(v => v).OrderByDescending(grp => grp.Count()).Take(7).ToList<IGrouping<int, int>>();

                DataTable ret = new DataTable();
                AddDataTableDefaultColumns(ret);
                AddDataTableColumn(ret, "OwnerId");

                results.ForEach(grp =>
                {
                    DataRow row = ret.NewRow();
                    row["ItemName"] = GetOwnerName(grp.Key);
                    row["ItemValue"] = grp.Count();
                    row["OwnerId"] = grp.Key;
                    ret.Rows.Add(row);
                });

                return ret;
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetTopTaskInfo: Got an exception trying to get top task info data, exception was: [{0}]", ex.Message);
                return new DataTable();
            }
        }

        /// <summary>
        /// Runs a ready-made SQL string and returns its LD_TASK_IDN column as a list, in query
        /// order and with any duplicates the query yields. An empty result and any failure (logged
        /// with the SQL text) both give an empty list, so callers cannot tell them apart.
        /// </summary>
        private static List<int> GetTaskIds(string sql)
        {
            try
            {
                DataTable data = DBCache.db.ExecuteDataTable(sql);

                // With no rows the code falls through to the empty list at the end.
                if (data.Rows.Count > 0)
                {
                    IEnumerable<int> taskIds = from row in data.AsEnumerable() select row.GetInt("LD_TASK_IDN");
                    return taskIds.ToList<int>();
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetTaskIds: SQL '{0}' had exception - {1}", sql, ex.Message);
            }

            return new List<int>();
        }

        #region Top Task From task data.

        /// <summary>
        /// Counts the tasks with failed machines per stage and returns chart friendly DataTable
        /// </summary>
        public static DataTable GetTaskFailuresByStage()
        {
            // Failure here is judged by per-machine mac_status values from Task.TaskSummaryType,
            // not by the task-level state lists above.
            string failedStatusList = GenericListTools.ListToCSV(new List<int> {
                        (int)Task.TaskSummaryType.FAILED,
                        (int)Task.TaskSummaryType.TIMEOUT,
                        (int)Task.TaskSummaryType.STARTTIMEOUT,
                        (int)Task.TaskSummaryType.SCHEDTIMEOUT,
                        (int)Task.TaskSummaryType.NORESPONSE
            });
            string strScopeClause = GetComputerScopeClause("ld_task_machine");
            // Idle machines are counted together with Installing, so both stage values go into the
            // fourth subquery's IN list.
            string installingStageList = GenericListTools.ListToCSV(new List<int> { (int)TaskMachineStage.Installing, (int)TaskMachineStage.Idle });

            // Each subquery yields one count, and listing them in FROM cross-joins the four
            // one-row results into a single row. The three ? markers are positional and bound in
            // the order of the array below, so reordering subqueries means reordering that array;
            // the Installing subquery takes its stages from the inlined list and needs no
            // parameter.
            var sql = string.Format(
                @"select Initiated, Starting, Downloading, Installing from (
                    select count(distinct ld_task_idn) as Initiated from ld_task_machine WITH(NOLOCK) where mac_retcode < 0 and mac_status in ({2}) and stage = ? {0}
                ) MyTab,
                (
                    select count(distinct ld_task_idn) as Starting from ld_task_machine WITH(NOLOCK) where mac_retcode < 0 and mac_status in ({2}) and stage = ? {0}
                ) MyTab1,
                (
                    select count(distinct ld_task_idn) as Downloading from ld_task_machine WITH(NOLOCK) where mac_retcode < 0 and mac_status in ({2}) and stage = ? {0}
                ) MyTab2,
                (
                    select count(distinct ld_task_idn) as Installing from ld_task_machine WITH(NOLOCK) where mac_retcode < 0 and mac_status in ({2}) and stage in ({1}) {0}
                ) MyTab3", strScopeClause, installingStageList, failedStatusList);

            // The query runs outside the try, so a database failure here reaches the caller
            // instead of being logged.
            DataTable dataFromQuery = DBCache.db.ExecuteDataTableP(sql, new object[] { (int)TaskMachineStage.Initiated,
                                                                                       (int)TaskMachineStage.Starting,
                                                                                       (int)TaskMachineStage.Downloading });

            DataTable objChartData = new DataTable();

            // Rows[0] is the single cross-joined row; if reading it throws, the exception is
            // logged and the rows already added are returned.
            lock (locker)
            {
                try
                {
                    // Initialize updateable chart data
                    AddDataTableDefaultColumns(objChartData);
                    AddDataTableColumn(objChartData, "Stage");

                    DataRow objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("ClientTaskStatus.Initiated");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Initiated", 0);
                    // Each Stage value is the key TasksOfFailuresByStage expects back for this
                    // slice.
                    objRow["Stage"] = (int)TaskMachineStage.Initiated;
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("ClientTaskStatus.Starting");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Starting", 0);
                    objRow["Stage"] = (int)TaskMachineStage.Starting;
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("ClientTaskStatus.Downloading");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Downloading", 0);
                    objRow["Stage"] = (int)TaskMachineStage.Downloading;
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("ClientTaskStatus.Installing");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Installing", 0);
                    // This row's count includes Idle machines, but Stage holds only Installing;
                    // TasksOfFailuresByStage adds Idle back when given that value.
                    objRow["Stage"] = (int)TaskMachineStage.Installing;
                    objChartData.Rows.Add(objRow);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetTaskFailuresByStage: Got an exception trying to get task summary execution state chart data, exception was: [{0}]", ex.Message);
                }
            }

            return objChartData;
        }

        /// <summary>
        /// Drill-down for a stage slice: returns distinct task IDs that have at least one in-scope
        /// machine with a negative mac_retcode at the given stage.
        /// </summary>
        public static List<int> TasksOfFailuresByStage(TaskMachineStage stage)
        {
            string strScopeClause = GetComputerScopeClause("ld_task_machine");
            List<int> stageVal = new List<int>();
            stageVal.Add((int)stage);
            // Idle is counted along with the Installing phase.
            if (stage == TaskMachineStage.Installing)
                stageVal.Add((int)TaskMachineStage.Idle);
            // The stage list is inlined, so Installing produces an IN list with both the
            // Installing and Idle values.
            var sql = string.Format(@" SELECT DISTINCT LD_TASK_IDN
                FROM LD_TASK_MACHINE WITH(NOLOCK)
                    WHERE MAC_RETCODE < 0 and stage in ({0}) {1}", GenericListTools.ListToCSV(stageVal), strScopeClause);

            return GetTaskIds(sql);
        }

        #endregion Top Task From task data.

        /// <summary>
        /// Buckets every task, or only one owner's tasks, by the ItemType of its client policy and
        /// returns eight rows in fixed order, zero counts included; ItemType carries the enum value
        /// for drill-down. Any exception, including one from loading tasks, is logged and gives an
        /// empty table with no columns.
        /// </summary>
        public static DataTable GetTasksByComponents(int iOwner)
        {
            try
            {
                lock (locker)
                {
                    List<ETask> lst = null;

                    // A task matches when the owner is its creator or its scoping user; a missing
                    // ScopeUser_Idn becomes -1, which a positive owner never equals.
                    Func<ETask, bool> CheckOwnerMatch = (eTask) =>
                    {
                        if (eTask == null) return false;
                        if (iOwner == -1) return true;

                        int iWhoScoped = eTask.ScopeUser_Idn.HasValue ? eTask.ScopeUser_Idn.Value : -1;

                        return eTask.OwnerIDAsInt == iOwner || iWhoScoped == iOwner;
                    };

                    // Only a positive owner filters; 0, -1 and other non-positive values all count
                    // every task.
                    if (iOwner > 0)
                    {
                        lst = (from eTask in ETask.GetAllTasks() where CheckOwnerMatch(eTask) select eTask).ToList();
                    }
                    else
                    {
                        lst = ETask.GetAllTasks();
                    }

                    int iCompAV = 0;
                    int iCompChangeSettings = 0;
                    int iCompInstaller = 0;
                    int iCompPatch = 0;
                    int iCompProvisioning = 0;
                    int iCompReboot = 0;
                    int iCompSWD = 0;
                    int iCompUnknown = 0;

                    // Tasks without a client policy or policy info land in Unknown, as do item
                    // types without a case, so each task examined adds one to exactly one counter.
                    Action<ETask> CheckPolicyTypeCounter = (eTask) =>
                    {
                        if (eTask.ClientPolicy != null && eTask.ClientPolicy.PolicyInfo != null)
                        {
                            switch (eTask.ClientPolicy.PolicyInfo.ItemType)
                            {
                                case PolicyItemType.AntiVirus:
                                    iCompAV++;
                                    break;
                                case PolicyItemType.ChangeSettings:
                                    iCompChangeSettings++;
                                    break;
                                case PolicyItemType.Installation:
                                    iCompInstaller++;
                                    break;
                                case PolicyItemType.Patch:
                                    iCompPatch++;
                                    break;
                                case PolicyItemType.Provisioning:
                                    iCompProvisioning++;
                                    break;
                                case PolicyItemType.Reboot:
                                    iCompReboot++;
                                    break;
                                case PolicyItemType.SoftwareDistribution:
                                    iCompSWD++;
                                    break;
                                default:
                                    iCompUnknown++;
                                    break;
                            }
                        }
                        else
                        {
                            iCompUnknown++;
                        }
                    };

                    // The counters are locals captured by the lambda above, so they hold their
                    // totals once ForEach returns.
                    lst.ForEach(CheckPolicyTypeCounter);

                    DataTable dt = new DataTable();
                    ChartHelper.AddDataTableDefaultColumns(dt);
                    ChartHelper.AddDataTableColumn(dt, "ItemType");

                    DataRow r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.AV");
                    r["ItemValue"] = iCompAV;
                    r["ItemType"] = (int)PolicyItemType.AntiVirus;
                    dt.Rows.Add(r);

                    r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.ChangeSettings");
                    r["ItemValue"] = iCompChangeSettings;
                    r["ItemType"] = (int)PolicyItemType.ChangeSettings;
                    dt.Rows.Add(r);

                    r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.Installer");
                    r["ItemValue"] = iCompInstaller;
                    r["ItemType"] = (int)PolicyItemType.Installation;
                    dt.Rows.Add(r);

                    r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.Patch");
                    r["ItemValue"] = iCompPatch;
                    r["ItemType"] = (int)PolicyItemType.Patch;
                    dt.Rows.Add(r);

                    r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.Provisioning");
                    r["ItemValue"] = iCompProvisioning;
                    r["ItemType"] = (int)PolicyItemType.Provisioning;
                    dt.Rows.Add(r);

                    r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.Reboot");
                    r["ItemValue"] = iCompReboot;
                    r["ItemType"] = (int)PolicyItemType.Reboot;
                    dt.Rows.Add(r);

                    r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.SoftwareDistribution");
                    r["ItemValue"] = iCompSWD;
                    r["ItemType"] = (int)PolicyItemType.SoftwareDistribution;
                    dt.Rows.Add(r);

                    r = dt.NewRow();
                    r["ItemName"] = L10n.GetString("TaskComponentType.Unknown");
                    r["ItemValue"] = iCompUnknown;
                    // The Unknown row uses UnknownPolicy as its key, although its count also
                    // covers unlisted item types and missing policies.
                    r["ItemType"] = (int)PolicyItemType.UnknownPolicy;
                    dt.Rows.Add(r);

                    return dt;
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetTasksByComponents: Got an exception trying to get tasks by component, exception was: [{0}]", ex.Message);
                return new DataTable();
            }
        }

        /// <summary>
        /// Ranks scoping users by their number of tasks. The CASE folds a stored 0 into NULL, so
        /// tasks with 0 and with NULL reach GetTopTaskInfo identically and form one group.
        /// </summary>
        public static DataTable GetTopTaskStarters()
        {
            try
            {
                lock (locker)
                {
                    string sql = "select CASE WHEN ScopeUser_Idn = 0 THEN null ELSE ScopeUser_Idn END as ScopeUser from ld_task WITH(NOLOCK)";
                    DataTable data = DBCache.db.ExecuteDataTable(sql);
                    return GetTopTaskInfo(data, "ScopeUser");
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetTopTaskStarters: Got an exception trying to get top task starters, exception was: [{0}]", ex.Message);
                return new DataTable();
            }
        }

        /// <summary>
        /// Drill-down for a starter slice: a positive owner matches that scoping user, and any
        /// other value matches tasks with NULL or 0, the same rows the CASE in GetTopTaskStarters
        /// folds together. The owner is formatted into the SQL as an integer.
        /// </summary>
        public static List<int> TasksOfTopTaskStarters(int owner)
        {
            string sql;
            if (owner > 0)
                sql = string.Format("select LD_TASK_IDN from LD_TASK WITH(NOLOCK) where ScopeUser_Idn={0}", owner);
            else
                sql = "select LD_TASK_IDN from LD_TASK WITH(NOLOCK) where ScopeUser_Idn is null OR ScopeUser_Idn = 0";

            return GetTaskIds(sql);
        }

        /// <summary>
        /// Ranks creating console users by their number of tasks, using the same GetTopTaskInfo
        /// path without any CASE mapping on ConsoleUser_Idn.
        /// </summary>
        public static DataTable GetTopTaskOwners()
        {
            try
            {
                lock (locker)
                {
                    string sql = "select ConsoleUser_Idn as ConsoleUser from ld_task WITH(NOLOCK)";
                    DataTable data = DBCache.db.ExecuteDataTable(sql);

                    return GetTopTaskInfo(data, "ConsoleUser");
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetTopTaskOwners: Got an exception trying to get top task owners, exception was: [{0}]", ex.Message);
                return new DataTable();
            }
        }

        /// <summary>
        /// Matches CONSOLEUSER_IDN exactly for any value, including non-positive ones.
        /// </summary>
        public static List<int> TasksOfTopTaskOwners(int owner)
        {
            var sql = string.Format("select LD_TASK_IDN from LD_TASK WITH(NOLOCK) where CONSOLEUSER_IDN={0}", owner);
            return GetTaskIds(sql);
        }

        #region Client Execution State data.

        /// <summary>
        /// Counts in-scope machine rows, not distinct tasks, in three client phases across all
        /// tasks, and returns three rows keyed by the return codes they matched.
        /// </summary>
        public static DataTable GetAllTasksClientExecutionState()
        {
            string strScopeClause = GetComputerScopeClause("ld_task_machine");

            // The two ? markers take SD_STATUS_INPROGRESS and then SD_STATUS_DOWNLOADING from the
            // array below by position; the Installing subquery inlines its two codes.
            string sql = string.Format(
                    @"select InProgress, Downloading, Installing from (
		                select count(ld_task_idn) as InProgress from ld_task_machine WITH(NOLOCK) where mac_retcode = ? {1}
	                ) MyTab,
	                (
		                select count(ld_task_idn) as Downloading from ld_task_machine WITH(NOLOCK) where mac_retcode = ? {1}
	                ) MyTab1,
	                (
		                select count(ld_task_idn) as Installing from ld_task_machine WITH(NOLOCK) where mac_retcode in ({0}) {1}
	                ) MyTab2",
                        GenericListTools.ListToCSV(new List<int> { SD_STATUS_BEGIN_INSTALL,
                                                                   SD_STATUS_INSTALLING }),
                        strScopeClause);

            // As in the other chart builders, this query runs before the lock and outside the try,
            // so its exceptions reach the caller.
            DataTable dataFromQuery = DBCache.db.ExecuteDataTableP(sql, new object[] { SD_STATUS_INPROGRESS,
                                                                                       SD_STATUS_DOWNLOADING});

            DataTable objChartData = new DataTable();

            lock (locker)
            {
                try
                {
                    // Initialize updateable chart data
                    AddDataTableDefaultColumns(objChartData);
                    AddDataTableColumn(objChartData, "MacRetCode1");
                    AddDataTableColumn(objChartData, "MacRetCode2");

                    DataRow objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("ClientTaskStatus.InProgress");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("InProgress", 0);
                    objRow["MacRetCode1"] = SD_STATUS_INPROGRESS;
                    // A -1 here tells GetTasksClientExecutionState to match MacRetCode1 alone.
                    objRow["MacRetCode2"] = -1;
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("ClientTaskStatus.Downloading");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Downloading", 0);
                    objRow["MacRetCode1"] = SD_STATUS_DOWNLOADING;
                    objRow["MacRetCode2"] = -1;
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("ClientTaskStatus.Installing");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Installing", 0);
                    objRow["MacRetCode1"] = SD_STATUS_BEGIN_INSTALL;
                    objRow["MacRetCode2"] = SD_STATUS_INSTALLING;
                    objChartData.Rows.Add(objRow);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetAllTasksCurrentExecutionState: Got an exception trying to get task summary execution state chart data, exception was: [{0}]", ex.Message);
                }
            }

            return objChartData;
        }

        /// <summary>
        /// Drill-down for a client execution row: a negative second code matches the first code
        /// only, otherwise either code; both are formatted into the SQL. The query has no DISTINCT,
        /// so a task appears once for each matching machine.
        /// </summary>
        public static List<int> GetTasksClientExecutionState(int macRetCode1, int macRetCode2)
        {
            string sql;
            string strScopeClause = GetComputerScopeClause("ld_task_machine");

            if (macRetCode2 < 0)
            {
                sql = string.Format(
                           @"select LD_TASK_IDN from LD_TASK_MACHINE WITH(NOLOCK) where MAC_RETCODE = {0} {1}",
                                                macRetCode1, strScopeClause);
            }
            else
            {
                sql = string.Format(
                           @"select LD_TASK_IDN from LD_TASK_MACHINE WITH(NOLOCK) where MAC_RETCODE in ({0}, {1}) {2}",
                                                macRetCode1, macRetCode2, strScopeClause);
            }

            return GetTaskIds(sql);
        }

        #endregion Client Execution State data.

        #region Common Failed Return code data.

        /// <summary>
        /// Collects the return code of every in-scope machine whose mac_status is a failure summary
        /// type, across all tasks, and ranks the seven most frequent through
        /// GetFailedTaskMachineChartData. Here the query runs inside the lock and the try, so its
        /// failures are logged and give an empty table.
        /// </summary>
        public static DataTable GetAllTasksTopMostCommonFailedReturnCodes()
        {
            try
            {
                lock (locker)
                {
                    string sql = string.Format(@"select mac_retcode as ReturnCode from ld_task_machine WITH(NOLOCK) where mac_status in ({0}){1}",
                                                    GenericListTools.ListToCSV(new List<int> { (int)Task.TaskSummaryType.FAILED,
                                                                                               (int)Task.TaskSummaryType.TIMEOUT,
                                                                                               (int)Task.TaskSummaryType.STARTTIMEOUT,
                                                                                               (int)Task.TaskSummaryType.SCHEDTIMEOUT,
                                                                                               (int)Task.TaskSummaryType.NORESPONSE}
                                                    ), GetComputerScopeClause("ld_task_machine")
                                                );
                    DataTable data = DBCache.db.ExecuteDataTable(sql);
                    return GetFailedTaskMachineChartData(data);
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetAllTasksTop7MostCommonFailedReturnCodes: Got an exception trying to get task top 10 most common failure code chart data, exception was: [{0}]", ex.Message);
                return new DataTable();
            }
        }

        #endregion Common Failed Return code data.

        #region Stale (timeout) task data.

        /// <summary>
        /// Returns distinct task IDs that have any in-scope machine whose STATUS_TIME is at or
        /// before the cutoff.
        /// </summary>
        public static List<int> GetStaleTasks(int iTime, ChartTimePeriod timePeriod)
        {
            // The value named iTimeInHours holds a day count: Days passes iTime through, and any
            // other period divides by 24 with truncation, so 36 hours gives 1 and 23 hours gives
            // 0.
            int iTimeInHours = (timePeriod == ChartTimePeriod.Days ? iTime : iTime / 24);
            string strScopeClause = GetComputerScopeClause("ld_task_machine");

            // Oracle counts back from midnight today and SQL Server from the current moment; with
            // a count of 0 the cutoff is therefore the start of today on Oracle and now on SQL
            // Server.
            string strWhereClause = DBCache.db.IsOracle ? string.Format("STATUS_TIME <= TRUNC(SYSDATE) - {0}", iTimeInHours) : string.Format("STATUS_TIME <= dateadd(day, -{0}, getdate())", iTimeInHours);
            string sql = string.Format(@"select distinct LD_TASK_IDN from LD_TASK_MACHINE WITH(NOLOCK) where {0} {1}",
                                                strWhereClause, strScopeClause);

            return GetTaskIds(sql);
        }

        /// <summary>
        /// Uses the same cutoff as GetStaleTasks but returns one row holding the distinct stale
        /// task count, labelled with the caller's iTime and unit, not the converted day count.
        /// </summary>
        public static DataTable GetAllStaleTasks(int iTime, ChartTimePeriod timePeriod)
        {
            int iTimeInHours = (timePeriod == ChartTimePeriod.Days ? iTime : iTime / 24);
            string strScopeClause = GetComputerScopeClause("ld_task_machine");

            string strWhereClause = DBCache.db.IsOracle ? string.Format("STATUS_TIME <= TRUNC(SYSDATE) - {0}", iTimeInHours) : string.Format("STATUS_TIME <= dateadd(day, -{0}, getdate())", iTimeInHours);
            string strQuery = "select count(distinct LD_TASK_IDN) as StaleTaskCount from LD_TASK_MACHINE WITH(NOLOCK) where {0} {1}";
            string sql = string.Format(strQuery,
                                                strWhereClause, strScopeClause);

            // Here the query runs inside the try, so a database failure is logged and gives an
            // empty table with no columns.
            lock (locker)
            {
                try
                {
                    DataTable dataFromQuery = DBCache.db.ExecuteDataTable(sql);

                    DataTable objChartData = new DataTable();
                    string strTimePeriod = timePeriod == ChartTimePeriod.Days ? L10n.GetString("TimeoutPeriod.Days2") : L10n.GetString("TimeoutPeriod.Hours2");

                    // Initialize updateable chart data
                    AddDataTableDefaultColumns(objChartData);

                    DataRow objRow = objChartData.NewRow();
                    // The localized text receives iTime and the unit name as format arguments 0
                    // and 1.
                    objRow["ItemName"] = string.Format(L10n.GetString("TaskStatus.StaleTasksNoStatus"), iTime, strTimePeriod);
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("StaleTaskCount", 0);
                    objChartData.Rows.Add(objRow);

                    return objChartData;
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetAllStaleTasks: Got an exception trying to get task summary chart data, exception was: [{0}]", ex.Message);
                    return new DataTable();
                }
            }
        }

        #endregion Stale (timeout) task data.

        #region task chart summary data.

        /// <summary>
        /// Counts tasks per summary group, limited to tasks never started or started inside the
        /// window, and optionally to one owner as creator or scoping user; returns five rows in
        /// Completed, Active, Partial, Pending, Failed order.
        /// </summary>
        public static DataTable GetTaskLastHoursChartSummaryData(int iOwner, int iTime, ChartTimePeriod timePeriod)
        {
            // This hour count goes into dateadd(hour) on SQL Server and, divided by 24, into sysdate
            // minus N (days) on Oracle. Days are multiplied by 24, and any other period passes through.
            int iTimeInHours = (timePeriod == ChartTimePeriod.Days ? iTime * 24 : iTime);
            // A NULL last_start is kept, so never-started tasks always count whatever the window.
            // Example: 2 Days gives 48, hence last_start >= dateadd(hour, -48, getdate()) or
            // sysdate - 48/24.
            string strDateQuery = DBCache.db.IsOracle ? string.Format(" and (last_start is NULL or last_start >= sysdate - {0}/24)",
                                        iTimeInHours) : string.Format(" and (last_start is NULL or last_start >= dateadd(hour, -{0}, getdate()))",
                                        iTimeInHours);

            // -1 means all owners. The ID is formatted in, and the clause begins with "and" so it
            // appends to each WHERE.
            string strOwnerQuery = iOwner == -1 ? string.Empty : string.Format("and (CONSOLEUSER_IDN = {0} OR ScopeUser_Idn = {0})", iOwner);

            // Only the Success and PartiallyComplete subqueries have ? markers, bound to DONE and
            // DONEPARTIAL in that order; the other three groups inline the cached state lists.
            // Success counts DONE alone, not the other done states.
            string sql = string.Format(
                        @"select Success, Active, PartiallyComplete, Pending, Failed from (
		                    select count(ld_task_idn) as Success from ld_task WITH(NOLOCK) where task_status = ? {3} {4}
	                    ) MyTab,
	                    (
		                    select count(ld_task_idn) as Active from ld_task WITH(NOLOCK) where task_status in ({0}) {3} {4}
	                    ) MyTab1,
	                    (
		                    select count(ld_task_idn) as PartiallyComplete from ld_task WITH(NOLOCK) where task_status = ? {4} {3}
	                    ) MyTab2,
	                    (
		                    select count(ld_task_idn) as Pending from ld_task WITH(NOLOCK) where task_status in ({1}) {3} {4}
	                    ) MyTab3,
	                    (
		                    select count(ld_task_idn) as Failed from ld_task WITH(NOLOCK) where task_status in ({2}) {3} {4}
	                    ) MyTab4",
                        ActiveTaskStates, PendingTaskStates, FailedTaskStates, strDateQuery, strOwnerQuery);

            DataTable dataFromQuery = DBCache.db.ExecuteDataTableP(sql, new object[] { (int)ETask.TaskStates.DONE, (int)ETask.TaskStates.DONEPARTIAL});


            DataTable objChartData = new DataTable();

            lock (locker)
            {
                try
                {
                    // Initialize updateable chart data
                    AddDataTableDefaultColumns(objChartData);

                    DataRow objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.CompletedTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Success", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.ActiveTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Active", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TaskStatus.DONEPARTIAL");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("PartiallyComplete", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.PendingTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Pending", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.FailedTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Failed", 0);
                    // Only the Failed row gets a colour; the other rows keep ItemColor empty.
                    objRow["ItemColor"] = GetChartRowColor(TaskMachineStatus.Failed);
                    objChartData.Rows.Add(objRow);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetTaskLast24HoursChartSummaryData: Got an exception trying to get task summary chart data, exception was: [{0}]", ex.Message);
                }
            }

            return objChartData;
        }

        /// <summary>
        /// Returns three rows counting tasks by delivery type, with ItemType as the drill-down key.
        /// Its owner filter uses ConsoleUser_Idn only, while the status summaries also accept the
        /// scoping user.
        /// </summary>
        public static DataTable GetTaskTypeChartSummaryData(int iOwner)
        {
            string strOwnerQuery = iOwner == -1 ? string.Empty : string.Format("and ConsoleUser_Idn = {0}", iOwner);

            string sql = string.Format(
                        @"select PolicySupportedPush, Policy, Push from (
		                    select count(ld_task_idn) as PolicySupportedPush from ld_task WITH(NOLOCK) where TaskType = ? {0}
	                    ) MyTab,
	                    (
		                    select count(ld_task_idn) as Policy from ld_task WITH(NOLOCK) where TaskType = ? {0}
	                    ) MyTab1,
	                    (
		                    select count(ld_task_idn) as Push from ld_task WITH(NOLOCK) where TaskType = ? {0}
	                    ) MyTab2",
                        strOwnerQuery);

            // The values bind to the three ? markers in subquery order: PolicySupportedPush,
            // Policy, Push.
            DataTable dataFromQuery = DBCache.db.ExecuteDataTableP(sql, new object[] { (int)ETask.TaskTypeEnum.PolicySupportedPush, (int)ETask.TaskTypeEnum.Policy, (int)ETask.TaskTypeEnum.Push});

            DataTable objChartData = new DataTable();

            lock (locker)
            {
                try
                {
                    // Initialize updateable chart data
                    AddDataTableDefaultColumns(objChartData);
                    AddDataTableColumn(objChartData, "ItemType");

                    DataRow objRow;

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("DeliveryMethods.PushAndPull");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("PolicySupportedPush", 0);
                    objRow["ItemType"] = (int)ETask.TaskTypeEnum.PolicySupportedPush;
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("DeliveryMethods.Pull");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Policy", 0);
                    objRow["ItemType"] = (int)ETask.TaskTypeEnum.Policy;
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("DeliveryMethods.Push");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Push", 0);
                    objRow["ItemType"] = (int)ETask.TaskTypeEnum.Push;
                    objChartData.Rows.Add(objRow);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetTaskTypeChartSummaryData: Got an exception trying to get task summary chart data, exception was: [{0}]", ex.Message);
                }
            }

            return objChartData;
        }

        /// <summary>
        /// Drill-down for a delivery-type row with the same creator-only owner filter; TASK_STATUS
        /// is selected as well, but GetTaskIds reads only LD_TASK_IDN.
        /// </summary>
        public static List<int> GetTasksByTaskType(int iOwner, ETask.TaskTypeEnum taskType)
        {
            string strOwnerQuery = iOwner == -1 ? string.Empty : string.Format("and ConsoleUser_Idn = {0}", iOwner);

            string sql = string.Format(@"select LD_TASK_IDN, TASK_STATUS from LD_TASK WITH(NOLOCK) where TaskType = {0} {1}", (int)taskType, strOwnerQuery);

            return GetTaskIds(sql);
        }

        /// <summary>
        /// Same five groups, parameters and row order as GetTaskLastHoursChartSummaryData, without
        /// the last_start window.
        /// </summary>
        public static DataTable GetTaskChartSummaryData(int iOwner)
        {
            string strOwnerQuery = iOwner == -1 ? string.Empty : string.Format("and (CONSOLEUSER_IDN = {0} OR ScopeUser_Idn = {0})", iOwner);

            string sql = string.Format(
                        @"select Success, Active, PartiallyComplete, Pending, Failed from (
		                    select count(ld_task_idn) as Success from ld_task WITH(NOLOCK) where task_status = ? {3}
	                    ) MyTab,
	                    (
		                    select count(ld_task_idn) as Active from ld_task WITH(NOLOCK) where task_status in ({0}) {3}
	                    ) MyTab1,
	                    (
		                    select count(ld_task_idn) as PartiallyComplete from ld_task WITH(NOLOCK) where task_status = ? {3}
	                    ) MyTab2,
	                    (
		                    select count(ld_task_idn) as Pending from ld_task WITH(NOLOCK) where task_status in ({1}) {3}
	                    ) MyTab3,
	                    (
		                    select count(ld_task_idn) as Failed from ld_task WITH(NOLOCK) where task_status in ({2}) {3}
	                    ) MyTab4",
                        ActiveTaskStates, PendingTaskStates, FailedTaskStates, strOwnerQuery);

            DataTable dataFromQuery = DBCache.db.ExecuteDataTableP(sql, new object[] { (int)ETask.TaskStates.DONE, (int)ETask.TaskStates.DONEPARTIAL});


            DataTable objChartData = new DataTable();

            lock (locker)
            {
                try
                {
                    // Initialize updateable chart data
                    AddDataTableDefaultColumns(objChartData);

                    DataRow objRow;

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.CompletedTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Success", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.ActiveTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Active", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TaskStatus.DONEPARTIAL");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("PartiallyComplete", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.PendingTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Pending", 0);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.FailedTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Failed", 0);
                    objRow["ItemColor"] = GetChartRowColor(TaskMachineStatus.Failed);
                    objChartData.Rows.Add(objRow);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetTaskChartSummaryData: Got an exception trying to get task summary chart data, exception was: [{0}]", ex.Message);
                }
            }

            return objChartData;
        }

        /// <summary>
        /// Maps a summary type to the status list for an IN clause. PARTIAL and SUCCESSFUL give the
        /// single DONEPARTIAL and DONE values bound in the summary charts, so a drill-down returns
        /// the tasks its slice counted. Types without a case return an empty string.
        /// </summary>
        private static string InStatuses(Task.TaskSummaryType type)
        {
            switch (type)
            {
                case Task.TaskSummaryType.ACTIVE:
                    return ChartHelper.ActiveTaskStates;
                case Task.TaskSummaryType.FAILED:
                    return ChartHelper.FailedTaskStates;
                case Task.TaskSummaryType.PARTIAL:
                    return ((int)ETask.TaskStates.DONEPARTIAL).ToString();
                case Task.TaskSummaryType.PENDING:
                    return ChartHelper.PendingTaskStates;
                case Task.TaskSummaryType.SUCCESSFUL:
                    return ((int)ETask.TaskStates.DONE).ToString();
                case Task.TaskSummaryType.UNKNOWN:
                    return ChartHelper.AllTaskStates;
            }

            return string.Empty;
        }

        /// <summary>
        /// Drill-down for the summary charts: it uses the status list from InStatuses and the same
        /// owner filter, and adds the same last_start window unless timeType is Unknown, which
        /// matches GetTaskChartSummaryData.
        /// </summary>
        public static List<int> GetTaskSummaryDataByType(int iOwner, Task.TaskSummaryType type, int iTime, ChartTimePeriod timeType)
        {
            string strOwnerQuery = iOwner == -1 ? string.Empty : string.Format("and (CONSOLEUSER_IDN = {0} OR ScopeUser_Idn = {0})", iOwner);

            string sql = string.Format(
                        @"select LD_TASK_IDN from LD_TASK WITH(NOLOCK) where TASK_STATUS in ({0}) {1}",
                        InStatuses(type), strOwnerQuery);

            if (timeType != ChartTimePeriod.Unknown)
            {
                // Same conversion as the chart: 3 Days gives 72 hours, and any other known period
                // is taken as hours already.
                int iTimeInHours = (timeType == ChartTimePeriod.Days ? iTime * 24 : iTime);

                string strDateQuery = DBCache.db.IsOracle ? string.Format(" and (last_start is NULL or last_start >= sysdate - {0}/24)",
                                            iTimeInHours) : string.Format(" and (last_start is NULL or last_start >= dateadd(hour, -{0}, getdate()))",
                                            iTimeInHours);
                sql += strDateQuery;
            }

            return GetTaskIds(sql);
        }

        #endregion task chart summary data.

        #region task chart data.

        /// <summary>
        /// Counts one task's in-scope machines in Active, Waiting, Done and Failed states and
        /// returns four coloured rows. The state ID lists come from the task itself and are
        /// inlined. A null task gives an empty table with no columns.
        /// </summary>
        public static DataTable GetChartData(Task task)
        {
            if (task == null)
            {
                return new DataTable();
            }

            int taskID = task.Id;
            string strScopeClause = GetComputerScopeClause("ld_task_machine");

            var sql =
                string.Format(@"select Active, Pending, Success, Failed from (
                              select count(computer_idn) as Active from ld_task_machine WITH(NOLOCK) where mac_status in ({0}) and ld_task_idn = ? {4}
                              ) MyTab,
                              (
                              select count(computer_idn) as Pending from ld_task_machine WITH(NOLOCK) where mac_status in ({1}) and ld_task_idn = ? {4}
                              ) MyTab1,
                              (
                              select count(computer_idn) as Success from ld_task_machine WITH(NOLOCK) where mac_status in ({2}) and ld_task_idn = ? {4}
                              ) MyTab2,
                              (
                              select count(computer_idn) as Failed from ld_task_machine WITH(NOLOCK) where mac_status in ({3}) and ld_task_idn = ? {4}
                              ) MyTab3", task.GetMachineStateIds(TaskMachineStatus.Active), task.GetMachineStateIds(TaskMachineStatus.Waiting), task.GetMachineStateIds(TaskMachineStatus.Done), task.GetMachineStateIds(TaskMachineStatus.Failed), strScopeClause);

            // Locks the task object instead of the shared locker, so charts for different tasks
            // can be built concurrently while two callers for the same task take turns. The query
            // runs inside the lock but outside the try, so its exceptions reach the caller.
            lock (task)
            {
                // Four copies of the ID because each of the four subqueries has its own ? marker.
                DataTable dataFromQuery = DBCache.db.ExecuteDataTableP(sql, new object[] { taskID, taskID, taskID, taskID });

                DataTable objChartData = new DataTable();

                try
                {
                    // Initialize updateable chart data
                    AddDataTableDefaultColumns(objChartData);

                    DataRow objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.ActiveTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Active", 0);
                    objRow["ItemColor"] = GetChartRowColor(TaskMachineStatus.Active);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.PendingTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Pending", 0);
                    objRow["ItemColor"] = GetChartRowColor(TaskMachineStatus.Waiting);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.CompletedTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Success", 0);
                    objRow["ItemColor"] = GetChartRowColor(TaskMachineStatus.Done);
                    objChartData.Rows.Add(objRow);

                    objRow = objChartData.NewRow();
                    objRow["ItemName"] = L10n.GetString("TreeNode.FailedTasks");
                    objRow["ItemValue"] = dataFromQuery.Rows[0].GetInt("Failed", 0);
                    objRow["ItemColor"] = GetChartRowColor(TaskMachineStatus.Failed);
                    objChartData.Rows.Add(objRow);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetChartData: Got an exception trying to get task chart data, exception was: [{0}]", ex.Message);
                }

                return objChartData;
            }
        }

        /// <summary>
        /// Ranks the return codes of one task's failed, in-scope machines, using the task's own
        /// failed state IDs. Like GetFailedTaskMachineChartData, it gives an empty table on null
        /// input or on a logged exception.
        /// </summary>
        public static DataTable GetChartFailedData(Task task)
        {
            if (task == null)
            {
                return new DataTable();
            }

            lock (task)
            {
                try
                {
                    string sql = string.Format(@"select mac_retcode as ReturnCode from ld_task_machine WITH(NOLOCK) where ld_task_idn = ? and mac_status in ({0}) {1}", task.GetMachineStateIds(TaskMachineStatus.Failed), GetComputerScopeClause("ld_task_machine"));
                    DataTable data = DBCache.db.ExecuteDataTableP(sql, new object[] { task.Id });
                    return GetFailedTaskMachineChartData(data);
                }
                catch (Exception ex)
                {
                    RollingLog.Log("GetChartFailedData: Got an exception trying to get task failed chart data, exception was: [{0}]", ex.Message);
                    return new DataTable();
                }
            }
        }

        /// <summary>
        /// Picks a colour by rank: red falls by 20 and green and blue rise by 10 per step. Rank 0
        /// gives (255,0,0), rank 3 gives (195,30,30) and rank 6, the last the charts use, gives
        /// (135,60,60). The clamps only act from rank 13 for red and rank 26 for green and blue;
        /// alpha is always 255.
        /// </summary>
        private static int GetFailedColor(int iChartCount)
        {
            int iRed = Math.Max(0, 255 - (iChartCount * 20));
            int iGreen = Math.Min(255, iChartCount * 10);
            int iBlue = Math.Min(255, iChartCount * 10);
            return Color.FromArgb(iRed, iGreen, iBlue).ToArgb();
        }

        #endregion task chart data.

        #region SD return code helper functions

        /// <summary>
        /// Removes the CyviVia facility error code so the return code is presented as raw value
        /// </summary>
        /// <param name="code">Return code</param>
        /// <returns>Raw return code</returns>
        public static int RemoveCyviViaFacilityCode(int code)
        {
            // Bits 16-29 of an HRESULT-style code hold the facility; masking with 0x3FFF drops the
            // severity and reserved bits. Example: 0x8DAC0005 >> 16 is 0x8DAC, & 0x3FFF is 0x0DAC
            // (3500), which is in CyviViaFacilityCodes, so the result is 0x0005 (5).
            int facilityVal = (code >> 16) & 0x3FFF;
            foreach (int cyviviaFacCode in Enum.GetValues(typeof(CyviViaFacilityCodes)))
            {
                // Keeps the low 16 bits, so the result is between 0 and 65535 even when the input
                // is negative.
                if (cyviviaFacCode == facilityVal)
                    return code & 0xFFFF;
            }
            // Codes whose facility isn't listed come back unchanged, including small positive
            // codes, whose facility is 0.
            return code;
        }

        /// <summary>
        /// Check the return code for the CyviVia facility code
        /// </summary>
        /// <param name="code">Return code</param>
        /// <returns>True if the input return code has the CyviVia facility code</returns>
        public static bool HasCyviViaFacilityCode(int code)
        {
            // The facility is extracted the same way as in RemoveCyviViaFacilityCode, so the two
            // methods always agree on which codes get stripped.
            int facilityVal = (code >> 16) & 0x3FFF;
            foreach (int cyviviaFacCode in Enum.GetValues(typeof(CyviViaFacilityCodes)))
            {
                if (cyviviaFacCode == facilityVal)
                    return true;
            }
            return false;
        }

        #region Helpers.

        /// <summary>
        /// Fixed colour per machine status, returned as an ARGB int for the ItemColor column.
        /// </summary>
        private static int GetChartRowColor(TaskMachineStatus status)
        {
            // Statuses without a case below keep this blue.
            Color c = Color.Blue;

            switch (status)
            {
                case TaskMachineStatus.Active:
                    c = Color.FromArgb(253, 207, 33);
                    break;
                case TaskMachineStatus.Busy:
                    c = Color.Teal;
                    break;
                case TaskMachineStatus.Waiting:
                    c = Color.LightBlue;
                    break;
                case TaskMachineStatus.Failed:
                    c = Color.FromArgb(207, 9, 44);
                    break;
                case TaskMachineStatus.Done:
                    c = Color.FromArgb(107, 172, 80);
                    break;
            }

            return c.ToArgb();
        }

        /// <summary>
        /// Builds the scope filter for the current console user. Callers append the result
        /// unchanged after their other conditions, so an empty return leaves the query unfiltered
        /// by scope.
        /// </summary>
        public static string GetComputerScopeClause(string tableAlias)
        {
            DBConsoleUser cUser = DBConsoleUser.CurrentUser;

            // If we have no scope, do not set a scope filter.
            var val = Scope2.GetUserScopeIDs(cUser.ID);
            if (string.IsNullOrEmpty(val))
            {
                return string.Empty;
            }

            // The alias and the scope ID string fill the template's format arguments 0 and 1;
            // SqlLibrary picks the template for the current database.
            return string.Format(SqlLibrary.Get(DBCache.db, Sql.inScopeClause), tableAlias, val);
        }
        #endregion

        #endregion SD return code helper functions

        /// <summary>
        /// Facility numbers matched against bits 16-29 of return codes; two names share 3506, and
        /// every value fits within the 0x3FFF mask.
        /// </summary>
        private enum CyviViaFacilityCodes : int
        {
            FAC_SD_GEN = 3500,
            FAC_SD_CLT = 3501,
            FAC_SD_MSI = 3502,
            FAC_SD_EXH = 3503,
            FAC_SD_AI = 3504,
            FAC_PING = 3505,
            FAC_DOS = 3506,
            FAC_AMCLIENT = 3506,
            FAC_PATCH = 3507,
            FAC_MACINTOSH = 3508,
            FAC_SD_MAPPING = 3509,
            FAC_OSD_TERABYTE = 3510,
            FAC_OSD_GHOST = 3511,
            FAC_OSD_PWRQUEST = 3512,
            FAC_OSD_OTHER = 3513,
            FAC_AV = 3456,
            FAC_DONOW = 3457,
            FAC_ALERTSYNC = 3461,
            FAC_CURL = 3462,
            FAC_REPLICATION = 3463,
            FAC_PROFILE_MIG = 3700,
            FAC_CUSTOM = 4095,
        }
    }
}
