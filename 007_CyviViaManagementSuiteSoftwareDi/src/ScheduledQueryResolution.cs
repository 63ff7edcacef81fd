/*
 * Resolves the target queries of scheduled tasks into machines and LDAP objects, then rewrites
 * each task's targets from the results. ResolveTask, ResolveAllPolicies and ResolveDalQuery each
 * build an array of TaskQuery values and pass it, with the affected task ids, to ResolveTasks.
 * ResolveTasks first resolves every query into one shared ScheduledQueriesTempTable, either
 * serially or on worker threads. Only after all of them finish does it synchronize each task in
 * parallel against that table. Failures are written to the rolling log rather than thrown, and
 * ScheduleExe holds fixed scheduler handler names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using Task = CyviVia.ManagementSuite.Data.Task;
using RollingLog = CyviVia.ManagementSuite.Diagnostics.RollingLog;

using System.Threading;

#pragma warning disable 436

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    [ComVisible(true),
        Guid("8AAC97D8-E749-41c2-8B7E-C6502CE2700F"),
        ClassInterface(ClassInterfaceType.None)]
    public class ScheduledQueryResolution : IScheduledQueryResolution
    {
        /// <summary>
        /// Prefix for log lines, made of the current process id and a comma, e.g. "1234, ". It is
        /// read from the process again on every access.
        /// </summary>
        private string ProcessIdPrefix
        {
            get { return System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + ", "; }
        }
        [MTAThread]
        public bool ResolveTask(string connectionString, int taskId)
        {
            return ResolveTask( taskId );
        }

        /// <summary>
        /// Loads the task and turns each of its targeted queries into a TaskQuery with the same
        /// name, type and id. It then resolves them for this one task. Any exception along the way
        /// is logged and reported as false.
        /// </summary>
        public bool ResolveTask(int taskId)
        {
            try
            {
                TaskTable taskTable = new TaskTable(0);
                ETask dataTask = taskTable.FindTask(taskId);
                Task task = Task.GetTaskFromData(dataTask, dataTask.consoleuserid);
                TaskQuery[] queries = task.TargetedQueries().Select(q => new TaskQuery(q.Name, q.Type, q.Id)).ToArray();
                return ResolveTasks(queries, new int[] { task.Id });
            }
            catch (Exception eException)
            {
                RollingLog.Log(ProcessIdPrefix + "Exception resolving queries for task " + taskId.ToString() + " : " + eException.ToString());
                return false;
            }
        }

        [MTAThread]
        public bool ResolveAllPolicies(string connectionString)
        {
            try
            {
                CyviVia.ManagementSuite.SoftwareDistribution.Data.TaskTable taskTable = new CyviVia.ManagementSuite.SoftwareDistribution.Data.TaskTable(connectionString);
                // Every task id with status 12 is treated as a policy to synchronize.
                int[] tasks = taskTable.GetAllTaskIdsByStatus(12);

                // With no matching tasks there is nothing to synchronize, so query resolution is
                // skipped and the call still reports success.
                if (tasks.Length == 0)
                {
                    return true;
                }

                // The queries are read with the same status filter as one combined list. Every
                // task below is synchronized against the same temp table filled from all of them.
                DataTable resolveQueriesTable = ScheduledQueryTable.ScheduledQueriesByTaskStatus(12);
                TaskQuery[] queries = null;
                // A null or empty result gives an empty query array. ResolveTasks still runs and
                // synchronizes the tasks with nothing newly resolved.
                if ((resolveQueriesTable == null) || (resolveQueriesTable.Rows == null) || (resolveQueriesTable.Rows.Count == 0))
                {
                    queries = new TaskQuery[0];
                }
                else
                {
                    queries = new TaskQuery[resolveQueriesTable.Rows.Count];
                    for (int index = 0; index < resolveQueriesTable.Rows.Count; index++)
                    {
                        int type = Convert.ToInt32(resolveQueriesTable.Rows[index]["Query_Type"]);
                        int id = Convert.ToInt32(resolveQueriesTable.Rows[index]["Query_Idn"]);
                        // The label is built from the row values, e.g. type 3 and id 42 give
                        // "Query - type 3, id 42".
                        string source = string.Format("Query - type {0}, id {1}", type, id);
                        queries[index] = new TaskQuery(source, type, id);
                    }
                }

                return ResolveTasks(queries, tasks);
            }
            catch (Exception eException)
            {
                RollingLog.Log(ProcessIdPrefix + "Exception resolving queries for policies : " + eException.ToString());
                return false;
            }
        }

        /// <summary>
        /// Shared by all instances; -1 marks a value that has not been looked up yet.
        /// </summary>
        private static int _allMachineScopeUserId = -1;

        private int GetAllMachineScopeUserId
        {
            get
            {
                // The database is queried only while the cached value is negative. After that, the
                // stored id is returned without a call.
                if (_allMachineScopeUserId < 0)
                {
                    string sSql = string.Empty;

                    // Oracle has no TOP clause, so rownum=1 limits the result to one row there.
                    // Both forms return the ConsoleUser_Idn of one user with Scope_Idn 2.
                    if (DBCache.db.IsOracle)
                    {
                        sSql = "select ConsoleUser_Idn from ConsoleUserScope where Scope_Idn=2 and rownum=1";
                    }
                    else
                    {
                        sSql = "select top 1 ConsoleUser_Idn from ConsoleUserScope where Scope_Idn=2";
                    }
                    _allMachineScopeUserId = DBCache.db.ExecuteScalar(sSql);
                }

                return _allMachineScopeUserId;
            }
        }


        /// <summary>
        /// Dispatches on query.Type. Only the LDAP branch writes machine ids into the temp table,
        /// through UpdateTargets. The database, device group and scope branches pass the id to
        /// APMAPI and leave the table alone. A type matching none of the four constants is ignored,
        /// and the scope branch writes no log line.
        /// </summary>
        protected /* internal-testing */ virtual void ResolveQuery(CyviViaDatabase database, ScheduledQueriesTempTable table, TaskQuery query)
        {
            if (TaskQuery.DalQueryType == query.Type)
            {
                RollingLog.Log(ProcessIdPrefix + "Resolving LDAP query " + query.Id.ToString());
                int[] machineIds;
                machineIds = DirectoryManager.ResolveLDAPQueryEx(database.ConnectionString, query.Id);
                table.UpdateTargets(machineIds, query.Type, query.Id);
            }
            else if (TaskQuery.DbQueryType == query.Type)
            {
                RollingLog.Log(ProcessIdPrefix + "Resolving database query " + query.Id.ToString());
                // Database queries are resolved under the user from GetAllMachineScopeUserId. The
                // query's last-resolved date is updated only after that call returns.
                APMAPI.ResolveDbQueryMachines2(query.Id, GetAllMachineScopeUserId);
                EQuery.UpdateLastResolvedDate(query.Id);
            }
            else if (TaskQuery.DatabaseDeviceGroupQueryType == query.Type)
            {
                RollingLog.Log(ProcessIdPrefix + "Resolving database device group " + query.Id.ToString());
                APMAPI.ResolveDeviceGroupMachines2(query.Id);
            }
            else if (TaskQuery.DatabaseScopeQuery == query.Type)
            {
                APMAPI.ResolveScope2(query.Id);
            }
        }

        /// <summary>
        /// Wraps ResolveQuery so a failing query is logged and skipped, instead of ending its
        /// worker thread or the serial loop.
        /// </summary>
        internal void OnResolveQuery(CyviViaDatabase database, ScheduledQueriesTempTable table, TaskQuery query)
        {
            try
            {
                ResolveQuery(database, table, query);
            }
            catch (Exception eException)
            {
                RollingLog.Log(ProcessIdPrefix + "Exception resolving query: " + eException.ToString());
            }
        }

        protected void ResolveAllQueries(ScheduledQueriesTempTable table, TaskQuery[] queries)
        {
            // Resolve a query.
            Action<TaskQuery> Resolve = query =>
            {
                // Each query is resolved while holding the handle returned by query.Lock().
                // OnResolveQuery catches every exception, so ReleaseMutex is reached before the
                // using block disposes the handle.
                using (var m = query.Lock())
                {
                    OnResolveQuery(DBCache.db, table, query);
                    m.ReleaseMutex();
                }
            };

            // Execute a query callback on an array of queries.
            Action<TaskQuery[]> ResolveQueryArray = chunk =>
            {
                chunk.ToList().ForEach(q => Resolve(q));
            };

            RollingLog.Log("There are [{0}] queries to process.", queries.Length);

            // Both branches return only after every query has been resolved, because the threaded
            // branch joins all its threads. This means ResolveTasks never synchronizes against a
            // partly filled table.
            if (Settings.UseThreadPoolForQueryResolution)
            {
                // The adjusted count becomes the size of each group, not the number of groups,
                // because queries are grouped by index / threadCount. For example, 10 queries with
                // a count of 4 form groups of 4, 4 and 2, so 3 threads start. No queries means no
                // groups and no threads.
                RollingLog.Log("The maximum thread resolution pool is set to [{0}] threads, adjusting thread count for best possible match...", Settings.QueryResolutionThreadPoolSize);

                // Use the optimal number of threads for the query resolution.
                int threadCount = Settings.AdjustedThreadCount(queries.Length);

                // Uses linq to create a grouped sequence of queries based on the thread count optimization.
                var queryGroups =
                    (from q in queries.Select((s, i) => new { Query = s, Index = i })
                    group q by q.Index / threadCount
                    into grp
                    select (from g in grp select g.Query).ToArray()).ToArray();

                var threads = new List<Thread>();

                RollingLog.Log("Using [{0}] threads for query resolution...", queryGroups.Length);

                // Create the threads and start them, each one has an chunk of queries to process.
                foreach(var t in queryGroups)
                {
                    // Copies the loop variable so each thread's lambda captures its own chunk.
                    var temp = t;
                    var thread = new Thread(() => ResolveQueryArray(temp));
                    threads.Add(thread);
                    thread.Start();
                }

                RollingLog.Log("Waiting for threads...");

                // Join all the threads together after the group completes processing.
                threads.ForEach(thread =>
                {
                    thread.Join();
                });
            }
            else
            {
                RollingLog.Log("Processing query resolution serially...");
                // Serial mode resolves the queries one at a time, in array order, on the calling
                // thread.
                queries.ToList().ForEach(query => Resolve(query));
            }
        }


        /// <summary>
        /// Resolves one LDAP query by id and passes an empty task list. ResolveTasks therefore
        /// fills the temp table but synchronizes no task.
        /// </summary>
        public bool ResolveDalQuery(int queryIdn)
        {
            TaskQuery query = new TaskQuery("type " + TaskQuery.DalQueryType.ToString() + " id " + queryIdn.ToString(), TaskQuery.DalQueryType, queryIdn);
            return ResolveTasks(new TaskQuery[] { query }, new int[] { });
        }


        /// <summary>
        /// Returns true once query resolution completes; failures of single queries or tasks are
        /// only logged. The temp table is created once per call and is shared by every query thread
        /// and every task synchronization.
        /// </summary>
        protected bool ResolveTasks(TaskQuery[] queries, int[] tasks)
        {
            var table = new ScheduledQueriesTempTable();
            RollingLog.Log("ResolveTasks: Resolving all queries...");
            ResolveAllQueries(table, queries);

            // Tasks are processed concurrently, at most QueryResolutionThreadPoolSize at a time.
            // An exception in one task is logged by message only, and the other tasks continue.
            RollingLog.Log("ResolveTasks: Tasks need to be syncronized, there are [{0}] tasks", tasks.Length);

            // Update the targets in parallel, limited to the configured thread pool size, for each unique task.
            Parallel.ForEach(tasks.ToList().AsParallel(), new ParallelOptions { MaxDegreeOfParallelism = Settings.QueryResolutionThreadPoolSize }, taskId =>
            {
                try
                {
                    // Check for console scope user, admin accounts can have this id set to null, which is bad and
                    // forces them to be scoped as all, log the error and do nothing here, this shouldn't break everything else.
                    if (!DoesTaskScopeUserExist(taskId))
                    {
                        // Returning here skips only this task, whose targets stay as they were.
                        RollingLog.Log("ResolveTasks: Error, console user for task: [{0}] does not exist, restart task with a new user", taskId);
                        return;
                    }

                    RollingLog.Log("ResolveTasks: Updating the targets for task: [{0}]", taskId);
                    // For each task, the machine steps run before the LDAP steps, and both read
                    // the temp table filled above.
                    SynchronizeMachines(table, taskId);
                    SynchronizeLDAPObjects(table, taskId);

                    // Restore the apm status for the new ldap targeting when the setting is enabled.
                    if (Settings.RestoreApmLdapStatusInformation)
                    {
                        RollingLog.Log("ResolveTasks: Restoring lost status for task: [{0}]", taskId);
                        MigratedAPMStatus.RestoreLostLdapStatus(taskId);
                    }
                }
                catch (Exception e)
                {
                    RollingLog.Log("ResolveTasks: Exception updating targets for task: [{0}], exception was: [{1}]", taskId, e.Message);
                }
            });

            return true;
        }

        /// <summary>
        /// Counts join rows for this task whose ScopeUser_Idn matches a ConsoleUserScope row. A
        /// null ScopeUser_Idn, or a user with no scope rows, gives 0 and so false.
        /// </summary>
        private bool DoesTaskScopeUserExist(int iTaskId)
        {
            // This should never happen, but what if it does...
            string sSql = "select count(T.ScopeUser_Idn) " + "from LD_TASK T, ConsoleUserScope CUS "
                          + "where T.ScopeUser_Idn = CUS.ConsoleUser_Idn and T.LD_TASK_IDN = ?";

            // The ? placeholder is bound to iTaskId.
            return DBCache.db.ExecuteScalarP(sSql, iTaskId) > 0;
        }

        /// <summary>
        /// Runs four table operations for this task in a fixed order. Each gets the machine source
        /// constants and the database, device group and scope query types; the insert step gets
        /// only the three query types. The LDAP type is handled by SynchronizeLDAPObjects.
        /// </summary>
        protected void SynchronizeMachines(ScheduledQueriesTempTable table, int taskId)
        {
            table.MarkMachinesAsStatusOnly(taskId, TaskQuery.SourceMachine, TaskQuery.SourceMenu, TaskQuery.SourceApplication, TaskQuery.DbQueryType,
                                           TaskQuery.DatabaseDeviceGroupQueryType, TaskQuery.DatabaseScopeQuery);
            table.DeletePreviouslyTargetedMachines(taskId, TaskQuery.SourceMachine, TaskQuery.SourceMenu, TaskQuery.SourceApplication, TaskQuery.DbQueryType,
                                                   TaskQuery.DatabaseDeviceGroupQueryType, TaskQuery.DatabaseScopeQuery);
            table.InsertNewlyTargetedMachines(taskId, TaskQuery.DbQueryType, TaskQuery.DatabaseDeviceGroupQueryType,
                                              TaskQuery.DatabaseScopeQuery);
            table.UpdateSourceTypeAsNeeded(taskId, TaskQuery.SourceMachine, TaskQuery.SourceMenu, TaskQuery.SourceApplication, TaskQuery.DbQueryType,
                                           TaskQuery.DatabaseDeviceGroupQueryType, TaskQuery.DatabaseScopeQuery);
        }

        /// <summary>
        /// Does the LDAP steps with SourceUser and DalQueryType. It ends by calling
        /// RemoveUnlinkedStatusOnlyMachines for SourceMachine.
        /// </summary>
        protected void SynchronizeLDAPObjects(ScheduledQueriesTempTable table, int taskId)
        {
            table.DeletePreviouslyTargetedLDAPObjects(taskId, TaskQuery.SourceUser, TaskQuery.DalQueryType);
            table.InsertNewlyTargetedLDAPObjects(taskId, TaskQuery.DalQueryType);
            table.UpdateLDAPSourceTypeAsNeeded(taskId, TaskQuery.SourceUser, TaskQuery.DalQueryType);
            table.RemoveUnlinkedStatusOnlyMachines(taskId, TaskQuery.SourceMachine);
        }
    }

    /// <summary>
    /// Fixed scheduler handler names, each property returning a constant string.
    /// SoftwareDistributionExeId asks TaskTable for the scheduler id that belongs to one of them.
    /// </summary>
    public class ScheduleExe
    {
        public static string ClientCfgExeName
        {
            get
            {
                return "Agent Configuration";
            }
        }

        public static string AdvanceAgentExeName
        {
            get
            {
                return "Advance Agent";
            }
        }

        public static string SoftwareDistributionExeName
        {
            get
            {
                return "Software Distribution";
            }
        }

        /// <summary>
        /// The scheduler's id of the software distribution handler.
        /// </summary>
        public static int SoftwareDistributionExeId()
        {
            return TaskTable.GetScheduleExeId(SoftwareDistributionExeName);
        }

        public static string SecurityAndPatchManagerExeName
        {
            get
            {
                return "Update Vulnerability Information";
            }
        }

        public static string CustjobExeName
        {
            get
            {
                return "Execute INI Script";
            }
        }

        public static string UDDExeName
        {
            get
            {
                return "Unmanaged Device Discovery";
            }
        }

        public static string PatchExeName
        {
            get
            {
                return "Patch Management";
            }
        }

        public static string ServerProvisioningExeName
        {
            get
            {
                return "Server Provisioning";
            }
        }

        public static string AlertingExeName
        {
            get
            {
                return "Alert Sync";
            }
        }

        public static string CompositeOperationExeName
        {
            get
            {
                return "Composite Task";
            }
        }

        public static string DeployPowerPolicyExeName
        {
            get
            {
                return "Deploy Power Policy";
            }
        }

        public static string PWMRemoteWakeupExeName
        {
            get
            {
                return "PWM Remote Wakeup";
            }
        }

        public static string PWMTurnonProcessExeName
        {
            get
            {
                return "PWM TurnOn process";
            }
        }

        public static string CollectClientUsageInfoExeName
        {
            get
            {
                return "Collect Client Usage Info";
            }
        }

        public static string DisablePowerManagementExeName
        {
            get
            {
                return "Disable Power Management";
            }
        }

        public static string PublishReportExeName
        {
            get
            {
                return "PublishReport";
            }
        }

        public static string ThinkManagementSMC
        {
            get
            {
                return "TCM";
            }
        }

        /// <summary>
        /// The manage local user and group exe.
        /// </summary>
        public static string ManageLocalUserAndGroup
        {
            get
            {
                return "Set User Password For MultiMachines";
            }
        }

        public static string WorkflowProcessorExeName
        {
            get
            {
                return "Workflow Processor";
            }
        }
    }
}
