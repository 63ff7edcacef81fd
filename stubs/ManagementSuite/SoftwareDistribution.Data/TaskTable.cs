// Stand-in for the software-distribution data layer's task tables: tasks (LD_TASK), their targets (LD_TASK_MACHINE:
// machines by COMPUTER_IDN with how they came to be targets, SOURCE_TYPE), targeted queries (LD_TASK_QUERY), directory
// objects (LD_TASK_LDAP), configurations (LD_TASK_CONFIG, SCHEDULE_EXE), content (TASK_CONTENT) and files (TASK_FILES).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Data
{
    public class TaskTable
    {
        public TaskTable()
        {
        }

        public TaskTable(int consoleUserIdn)
        {
            ConsoleUserIdn = consoleUserIdn;
        }

        public TaskTable(string connectionString)
        {
        }

        public string ConnectionString
        {
            get { return DBCache.db.ConnectionString; }
        }

        /// <summary>
        /// The console user the table acts for.
        /// </summary>
        public int ConsoleUserIdn { get; set; }

        static CyviViaDatabase Db
        {
            get { return DBCache.db; }
        }

        public ETask FindTask(int taskId)
        {
            return ETask.Find(taskId);
        }

        public List<ETask> GetAllTasks()
        {
            return ETask.GetAllTasks();
        }

        public int[] GetAllTaskIdsByStatus(int status)
        {
            return Db.ExecuteDataTableP("select LD_TASK_IDN from LD_TASK where TASK_STATUS = ?", status).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
        }

        /// <summary>
        /// The type of the task's package, or -1.
        /// </summary>
        public static int GetTaskPackageType(int taskId)
        {
            return Db.ExecuteScalarP("select p.Type from PACKAGE p, LD_TASK t where t.PACKAGE_IDN = p.PACKAGE_IDN and t.LD_TASK_IDN = ?", -1, new object[] { taskId });
        }

        /// <summary>
        /// Sets the task's status, unless it was cancelled.
        /// </summary>
        public static void SetTaskStatusPreservingCancel(int taskId, int status)
        {
            Db.ExecuteNonQueryP("update LD_TASK set TASK_STATUS = ? where LD_TASK_IDN = ? and TASK_STATUS <> ?", status, taskId, (int)STATUS.CANCELLED);
        }

        #region Configurations

        /// <summary>
        /// The configuration with the name whose handler program has the name, or -1.
        /// </summary>
        public int FindTaskConfigurationByName(string cfgName, string exeName)
        {
            return Db.ExecuteScalarP("select c.LD_TASK_CONFIG_IDN from LD_TASK_CONFIG c, SCHEDULE_EXE x where c.SCHEDULE_EXE_IDN = x.SCHEDULE_EXE_IDN " +
                "and c.CFG_NAME = ? and x.EXE_NAME = ?", -1, new object[] { cfgName, exeName });
        }

        public int AddTaskConfiguration(TASK_CFG_DATA data)
        {
            return Db.ExecuteInsert("LD_TASK_CONFIG", new[] { "CFG_NAME", "SCHEDULE_EXE_IDN", "PARAMS" }, data.szCfgName, data.exeid,
                data.sParams == null ? null : System.Text.Encoding.UTF8.GetString(data.sParams).TrimEnd('\0'));
        }

        /// <summary>
        /// The id of the handler program with the name, added (its path the name) when it is not there yet.
        /// </summary>
        public static int GetScheduleExeId(string exeName)
        {
            int id = Db.ExecuteScalarP("select SCHEDULE_EXE_IDN from SCHEDULE_EXE where EXE_NAME = ?", -1, new object[] { exeName });
            return id > 0 ? id : Db.ExecuteInsert("SCHEDULE_EXE", new[] { "EXE_NAME", "EXE_UNC" }, exeName, exeName);
        }

        #endregion

        #region Tasks with no targets

        int ScheduleScript(string taskName, string scriptName, ETask.TaskTypeEnum type)
        {
            ETask task = new ETask { Name = taskName, TaskType = type, ScriptName = scriptName, OwnerID = ConsoleUserIdn, taskStatus = STATUS.PENDING };
            ((Exportable)task).SaveToDB();
            return task.ID;
        }

        /// <summary>
        /// A new task that runs the script (a custom job); returns its id.
        /// </summary>
        public int ScheduleCustomScript(string scriptName)
        {
            return ScheduleScript(scriptName, scriptName, ETask.TaskTypeEnum.CustJob);
        }

        /// <summary>
        /// A new task that runs the console snap-in on the core, with no targets; returns its id.
        /// </summary>
        public int DoScheduleNoTargetTask(string taskName, string snapinName)
        {
            return ScheduleScript(taskName, snapinName, ETask.TaskTypeEnum.Snapin);
        }

        #endregion

        #region Targets

        /// <summary>
        /// Adds the computer as a target, waiting, unless it is one already; returns whether it was added.
        /// </summary>
        public bool AddMachineToTask(int taskId, int computerId, int sourceType)
        {
            if (Db.ExecuteScalarP("select count(*) from LD_TASK_MACHINE where LD_TASK_IDN = ? and COMPUTER_IDN = ?", 0, new object[] { taskId, computerId }) > 0)
                return false;
            Db.ExecuteInsert("LD_TASK_MACHINE", new[] { "LD_TASK_IDN", "COMPUTER_IDN", "MAC_STATUS", "MAC_RETCODE", "STATUS_TIME", "SOURCE_TYPE" },
                taskId, computerId, (int)MACSTATUS.WAITING, 0, Db.GetDate(), sourceType);
            return true;
        }

        public void AddMachineToTaskWithObjid(int taskId, int computerId)
        {
            AddMachineToTask(taskId, computerId, TaskQuery.SourceMachine);
        }

        public void RemoveMachineFromTaskWithObjid(int taskId, int computerId)
        {
            Db.ExecuteNonQueryP("delete from LD_TASK_MACHINE where LD_TASK_IDN = ? and COMPUTER_IDN = ?", taskId, computerId);
        }

        public int GetMachineCountByStatus(int taskId, MACSTATUS[] states)
        {
            return Db.ExecuteScalarP("select count(*) from LD_TASK_MACHINE where LD_TASK_IDN = ? and MAC_STATUS in (" +
                string.Join(",", states.Select(s => ((int)s).ToString())) + ")", 0, new object[] { taskId });
        }

        public void AddLdapObjectsToTask(int taskId, int[] ldapObjectIds)
        {
            foreach (int id in ldapObjectIds)
                if (Db.ExecuteScalarP("select count(*) from LD_TASK_LDAP where LD_TASK_IDN = ? and APM_OBJECT_IDN = ?", 0, new object[] { taskId, id }) == 0)
                    Db.ExecuteInsert("LD_TASK_LDAP", new[] { "LD_TASK_IDN", "APM_OBJECT_IDN" }, taskId, id);
        }

        public void RemoveLdapObjectFromTask(int taskId, int ldapObjectId)
        {
            Db.ExecuteNonQueryP("delete from LD_TASK_LDAP where LD_TASK_IDN = ? and APM_OBJECT_IDN = ?", taskId, ldapObjectId);
            Db.ExecuteNonQueryP("delete from LD_TASK_MACHINE where LD_TASK_IDN = ? and LDAP_OBJECT_IDN = ?", taskId, ldapObjectId);
        }

        public int GetLdapObjectsInTaskCount(int taskId)
        {
            return Db.ExecuteScalarP("select count(*) from LD_TASK_LDAP where LD_TASK_IDN = ?", 0, new object[] { taskId });
        }

        /// <summary>
        /// Whether more than one directory user of the task resolved to the computer.
        /// </summary>
        public bool MoreThanOneLdapUserResolvedTargets(int taskId, int computerId)
        {
            return Db.ExecuteScalarP("select count(distinct LDAP_OBJECT_IDN) from LD_TASK_MACHINE where LD_TASK_IDN = ? and COMPUTER_IDN = ? and SOURCE_TYPE = ?",
                0, new object[] { taskId, computerId, TaskQuery.SourceUser }) > 1;
        }

        /// <summary>
        /// Makes the query one the task targets.
        /// </summary>
        public void SetTaskQueryIdn(int taskId, int queryIdn, ETask.QueryType type)
        {
            if (Db.ExecuteScalarP("select count(*) from LD_TASK_QUERY where LD_TASK_IDN = ? and QUERY_IDN = ? and QUERY_TYPE = ?", 0, new object[] { taskId, queryIdn, (int)type }) == 0)
                Db.ExecuteInsert("LD_TASK_QUERY", new[] { "LD_TASK_IDN", "QUERY_IDN", "QUERY_TYPE" }, taskId, queryIdn, (int)type);
        }

        /// <summary>
        /// The prerequisite queries of the packages of the tasks that are waiting or running.
        /// </summary>
        public int[] GetAllTargetedPreReqQueryIds()
        {
            return Db.ExecuteDataTableP("select distinct p.PrereqQuery_Idn from PACKAGE p, LD_TASK t where t.PACKAGE_IDN = p.PACKAGE_IDN " +
                "and p.PrereqQuery_Idn > 0 and t.TASK_STATUS in (?, ?)", (int)STATUS.PENDING, (int)STATUS.ACTIVE).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
        }

        /// <summary>
        /// Whether the scheduler runs the task only on the machines its prerequisites allow (AllowedMachines).
        /// </summary>
        public void SetLimitByAllowedMachines(int taskId, int limitByAllowedMachines)
        {
            Db.ExecuteNonQueryP("update LD_TASK set LimitByAllowedMachines = ? where LD_TASK_IDN = ?", limitByAllowedMachines, taskId);
        }

        #endregion
    }

    /// <summary>
    /// The packages a task carries beside its main one (TASK_CONTENT), such as the ones run before and after it.
    /// </summary>
    public class TaskContentTable
    {
        public TaskContentTable(string connectionString)
        {
        }

        /// <summary>
        /// The task's content rows: TASK_CONTENT_IDN, PACKAGE_IDN, CONTENT_DESCRIPTION.
        /// </summary>
        public DataTable GetTaskContent(int taskId)
        {
            return DBCache.db.ExecuteDataTableP("select * from TASK_CONTENT where LD_TASK_IDN = ?", taskId);
        }

        public static void GetTaskContentData(DataRow row, ref string contentDescription, ref int packageId, ref int contentId)
        {
            contentDescription = RowHelper.GetString(row, "CONTENT_DESCRIPTION", "");
            packageId = RowHelper.GetInt(row, "PACKAGE_IDN");
            contentId = RowHelper.GetInt(row, "TASK_CONTENT_IDN");
        }

        public int AddTaskContent(int taskId, int packageId, string contentDescription)
        {
            return DBCache.db.ExecuteInsert("TASK_CONTENT", new[] { "LD_TASK_IDN", "PACKAGE_IDN", "CONTENT_DESCRIPTION" }, taskId, packageId, contentDescription);
        }
    }

    /// <summary>
    /// The files a task copies to its targets (TASK_FILES): from where, to where, with what hash.
    /// </summary>
    public class TaskFilesTable
    {
        public DataTable Load(int taskId)
        {
            return DBCache.db.ExecuteDataTableP("select * from TASK_FILES where LD_TASK_IDN = ?", taskId);
        }

        public void Insert(int taskId, string sourceUri, string destinationPath, string hash)
        {
            DBCache.db.ExecuteInsert("TASK_FILES", new[] { "LD_TASK_IDN", "SourceUri", "DestinationPath", "Hash" }, taskId, sourceUri, destinationPath, hash);
        }

        public void Update(int taskId, string sourceUri, string destinationPath, string hash)
        {
            DBCache.db.ExecuteNonQueryP("update TASK_FILES set DestinationPath = ?, Hash = ? where LD_TASK_IDN = ? and SourceUri = ?", destinationPath, hash, taskId, sourceUri);
        }

        public void Delete(int taskId, string sourceUri)
        {
            DBCache.db.ExecuteNonQueryP("delete from TASK_FILES where LD_TASK_IDN = ? and SourceUri = ?", taskId, sourceUri);
        }
    }

    /// <summary>
    /// What the last resolution of each targeted query found (SCHEDULED_QUERY_RESULT), and the synchronizing of each
    /// task's targets with it: machines the queries no longer find leave (or, once they have run, stay for their status
    /// only: SOURCE_TYPE SourceStatusOnly); machines they newly find join, waiting.
    /// </summary>
    public class ScheduledQueriesTempTable
    {
        static CyviViaDatabase Db
        {
            get { return DBCache.db; }
        }

        /// <summary>
        /// Records the machines the query found, in place of what it found before.
        /// </summary>
        public void UpdateTargets(int[] computerIds, int queryType, int queryIdn)
        {
            lock (this)
            {
                Db.ExecuteNonQueryP("delete from SCHEDULED_QUERY_RESULT where QUERY_TYPE = ? and QUERY_IDN = ?", queryType, queryIdn);
                foreach (int computerId in computerIds ?? new int[0])
                    Db.ExecuteInsert("SCHEDULED_QUERY_RESULT", new[] { "QUERY_TYPE", "QUERY_IDN", "COMPUTER_IDN" }, queryType, queryIdn, computerId);
            }
        }

        static string List(int[] values)
        {
            return string.Join(",", values.Select(v => v.ToString()));
        }

        /// <summary>
        /// The machines the task's queries of the kinds found.
        /// </summary>
        static string Found(int taskId, int[] queryTypes)
        {
            return "(select r.COMPUTER_IDN from SCHEDULED_QUERY_RESULT r, LD_TASK_QUERY q where r.QUERY_TYPE = q.QUERY_TYPE and r.QUERY_IDN = q.QUERY_IDN " +
                "and q.LD_TASK_IDN = " + taskId + " and q.QUERY_TYPE in (" + List(queryTypes) + "))";
        }

        /// <summary>
        /// Targets from the queries that the queries no longer find, and that have run, stay for their status only.
        /// </summary>
        public void MarkMachinesAsStatusOnly(int taskId, int sourceMachine, int sourceMenu, int sourceApplication, int dbQueryType, int deviceGroupType, int scopeType)
        {
            int[] queries = { dbQueryType, deviceGroupType, scopeType };
            Db.ExecuteNonQueryP("update LD_TASK_MACHINE set SOURCE_TYPE = ? where LD_TASK_IDN = ? and SOURCE_TYPE in (" + List(queries) + ") and MAC_STATUS <> ? " +
                "and COMPUTER_IDN not in " + Found(taskId, queries), TaskQuery.SourceStatusOnly, taskId, (int)MACSTATUS.WAITING);
        }

        /// <summary>
        /// Targets from the queries that the queries no longer find, and that have not run, leave.
        /// </summary>
        public void DeletePreviouslyTargetedMachines(int taskId, int sourceMachine, int sourceMenu, int sourceApplication, int dbQueryType, int deviceGroupType, int scopeType)
        {
            int[] queries = { dbQueryType, deviceGroupType, scopeType };
            Db.ExecuteNonQueryP("delete from LD_TASK_MACHINE where LD_TASK_IDN = ? and SOURCE_TYPE in (" + List(queries) + ") " +
                "and COMPUTER_IDN not in " + Found(taskId, queries), taskId);
        }

        /// <summary>
        /// Machines the queries find that are not targets yet join, waiting.
        /// </summary>
        public void InsertNewlyTargetedMachines(int taskId, int dbQueryType, int deviceGroupType, int scopeType)
        {
            Insert(taskId, new[] { dbQueryType, deviceGroupType, scopeType });
        }

        static void Insert(int taskId, int[] queryTypes)
        {
            Db.ExecuteNonQueryP("insert into LD_TASK_MACHINE (LD_TASK_IDN, COMPUTER_IDN, MAC_STATUS, MAC_RETCODE, STATUS_TIME, SOURCE_TYPE) " +
                "select distinct ?, r.COMPUTER_IDN, ?, 0, getdate(), min(r.QUERY_TYPE) from SCHEDULED_QUERY_RESULT r, LD_TASK_QUERY q " +
                "where r.QUERY_TYPE = q.QUERY_TYPE and r.QUERY_IDN = q.QUERY_IDN and q.LD_TASK_IDN = ? and q.QUERY_TYPE in (" + List(queryTypes) + ") " +
                "and r.COMPUTER_IDN not in (select COMPUTER_IDN from LD_TASK_MACHINE where LD_TASK_IDN = ?) " +
                "group by r.COMPUTER_IDN", taskId, (int)MACSTATUS.WAITING, taskId, taskId);
        }

        /// <summary>
        /// Status-only targets that the queries find again are targets again.
        /// </summary>
        public void UpdateSourceTypeAsNeeded(int taskId, int sourceMachine, int sourceMenu, int sourceApplication, int dbQueryType, int deviceGroupType, int scopeType)
        {
            int[] queries = { dbQueryType, deviceGroupType, scopeType };
            Db.ExecuteNonQueryP("update LD_TASK_MACHINE set SOURCE_TYPE = (select min(r.QUERY_TYPE) from SCHEDULED_QUERY_RESULT r, LD_TASK_QUERY q " +
                "where r.QUERY_TYPE = q.QUERY_TYPE and r.QUERY_IDN = q.QUERY_IDN and q.LD_TASK_IDN = LD_TASK_MACHINE.LD_TASK_IDN and r.COMPUTER_IDN = LD_TASK_MACHINE.COMPUTER_IDN " +
                "and q.QUERY_TYPE in (" + List(queries) + ")) where LD_TASK_IDN = ? and SOURCE_TYPE = ? and COMPUTER_IDN in " + Found(taskId, queries),
                taskId, TaskQuery.SourceStatusOnly);
        }

        public void DeletePreviouslyTargetedLDAPObjects(int taskId, int sourceUser, int ldapQueryType)
        {
            int[] queries = { ldapQueryType };
            Db.ExecuteNonQueryP("update LD_TASK_MACHINE set SOURCE_TYPE = ? where LD_TASK_IDN = ? and SOURCE_TYPE = ? and MAC_STATUS <> ? " +
                "and COMPUTER_IDN not in " + Found(taskId, queries), TaskQuery.SourceStatusOnly, taskId, ldapQueryType, (int)MACSTATUS.WAITING);
            Db.ExecuteNonQueryP("delete from LD_TASK_MACHINE where LD_TASK_IDN = ? and SOURCE_TYPE = ? " +
                "and COMPUTER_IDN not in " + Found(taskId, queries), taskId, ldapQueryType);
        }

        public void InsertNewlyTargetedLDAPObjects(int taskId, int ldapQueryType)
        {
            Insert(taskId, new[] { ldapQueryType });
        }

        public void UpdateLDAPSourceTypeAsNeeded(int taskId, int sourceUser, int ldapQueryType)
        {
            Db.ExecuteNonQueryP("update LD_TASK_MACHINE set SOURCE_TYPE = ? where LD_TASK_IDN = ? and SOURCE_TYPE = ? and COMPUTER_IDN in " +
                Found(taskId, new[] { ldapQueryType }), ldapQueryType, taskId, TaskQuery.SourceStatusOnly);
        }

        /// <summary>
        /// Status-only targets that have no status to keep (waiting) leave.
        /// </summary>
        public void RemoveUnlinkedStatusOnlyMachines(int taskId, int sourceMachine)
        {
            Db.ExecuteNonQueryP("delete from LD_TASK_MACHINE where LD_TASK_IDN = ? and SOURCE_TYPE = ? and MAC_STATUS = ?",
                taskId, TaskQuery.SourceStatusOnly, (int)MACSTATUS.WAITING);
        }
    }
}
