// Stand-in for the data layer's scheduled task: an LD_TASK row with its targets (LD_TASK_MACHINE, LD_TASK_QUERY,
// LD_TASK_LDAP). The core's scheduler is not rebuilt: starting a task records the start in the core database, with
// every target waiting, where the scheduler (or a test, or a person) takes it up.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.Data
{
    public class Task
    {
        public enum TaskSummaryType
        {
            UNKNOWN = 0, PENDING, ACTIVE, SUCCESSFUL, FAILED, PARTIAL, TIMEOUT, SCHEDTIMEOUT, STARTTIMEOUT, NORESPONSE,
        }

        /// <summary>
        /// Which targets a new start runs on again.
        /// </summary>
        public enum RescheduleType
        {
            None = 0, Failed = 1, Busy = 2, Waiting = 3, All = 4,
        }

        public enum ScriptType
        {
            Internal = 0, External = 1,
        }

        public enum Interval
        {
            None = 0, Hourly, Daily, Weekly, Monthly,
        }

        public static readonly RescheduleType[] RescheduleTypes = { RescheduleType.All, RescheduleType.Failed, RescheduleType.Busy, RescheduleType.Waiting };

        /// <summary>
        /// The machine states of each summary state (the Business TaskMachineStatus numbers: Waiting 0, Done 2, Failed 3,
        /// Active 4, Canceled 8).
        /// </summary>
        static readonly Dictionary<int, MACSTATUS[]> machineStates = new Dictionary<int, MACSTATUS[]>
        {
            { 0, new[] { MACSTATUS.WAITING, MACSTATUS.DELAYED, MACSTATUS.TIMEZONEWAITING } },
            { 2, new[] { MACSTATUS.DONE, MACSTATUS.POLICY_SUCCESSFUL, MACSTATUS.POLICY_SUCCESSFUL_REBOOT_REQUIRED, MACSTATUS.PREVIOUSLY_COMPLIANT } },
            { 3, new[] { MACSTATUS.FAILED, MACSTATUS.FAILEDDONTRETRY, MACSTATUS.UNREACHABLE, MACSTATUS.ERROR, MACSTATUS.POLICY_FAILED } },
            { 4, new[] { MACSTATUS.ACTIVE, MACSTATUS.WORKING, MACSTATUS.INITIATED, MACSTATUS.DELIVERY_DOWNLOADING_RUNNING } },
            { 8, new[] { MACSTATUS.CANCELLED } },
        };

        public ETask _eTask;
        public TaskTable _taskTable;

        public Task(int taskId, string connectionString, int consoleUserIdn)
        {
            _taskTable = new TaskTable(connectionString) { ConsoleUserIdn = consoleUserIdn };
            _eTask = _taskTable.FindTask(taskId);
            if (_eTask == null)
                throw new ArgumentException("There is no task with the id " + taskId + ".", "taskId");
            Update();
        }

        public Task(int taskId, int consoleUserIdn) : this(taskId, DBCache.db.ConnectionString, consoleUserIdn)
        {
        }

        public Task(string connectionString, int consoleUserIdn)
        {
            _taskTable = new TaskTable(connectionString) { ConsoleUserIdn = consoleUserIdn };
            _eTask = new ETask { OwnerID = consoleUserIdn, TaskType = ETask.TaskTypeEnum.Push, taskStatus = STATUS.PENDING };
        }

        public Task(int consoleUserIdn) : this(DBCache.db.ConnectionString, consoleUserIdn)
        {
        }

        public Task(ETask eTask)
        {
            _eTask = eTask;
            _taskTable = new TaskTable(eTask.OwnerIDAsInt);
        }

        public static Task GetTaskFromData(ETask eTask, int consoleUserIdn)
        {
            return new Task(eTask) { _taskTable = new TaskTable(consoleUserIdn) };
        }

        #region Properties

        public int Id
        {
            get { return _eTask.ID; }
        }

        public string Name
        {
            get { return _eTask.Name; }
            set { _eTask.Name = value; }
        }

        public int OwnerId
        {
            get { return _eTask.OwnerIDAsInt; }
            set { _eTask.OwnerID = value; }
        }

        public string Owner
        {
            get { return _eTask.Owner; }
        }

        public int? ScopeUser_Idn
        {
            get { return _eTask.ScopeUser_Idn; }
            set { _eTask.ScopeUser_Idn = value; }
        }

        /// <summary>Whether the targets are woken before the task runs.</summary>
        public WakeupType WakeupMachines
        {
            get { return _eTask.wakeMachines; }
            set { _eTask.wakeMachines = value; }
        }

        /// <summary>Whether the task delivers a package.</summary>
        public bool IsSoftwareDistribution
        {
            get { return _eTask.packageid > 0; }
        }

        public int UserGroupId
        {
            get { return _eTask.userGroupId; }
            set { _eTask.userGroupId = value; }
        }

        /// <summary>
        /// The task's state, as its STATUS name.
        /// </summary>
        public string Status
        {
            get { return _eTask.taskStatus.ToString(); }
        }

        public DateTime? StartTime
        {
            get { return _eTask.initialStart == DateTime.MinValue ? (DateTime?)null : _eTask.initialStart; }
        }

        public bool Scheduled
        {
            get { return _eTask.timeNextStart != DateTime.MinValue; }
        }

        public bool Recurring
        {
            get { return _eTask.dayFlags != 0 || _eTask.weekFlags != 0; }
        }

        PolicyPeriodicInterval? PolicyInterval
        {
            get { return _eTask.ClientPolicy == null ? (PolicyPeriodicInterval?)null : _eTask.ClientPolicy.PolicyInfo.Interval; }
        }

        /// <summary>Whether the task's policy runs on every check-in (repeats always).</summary>
        public bool AlwaysRun
        {
            get { return PolicyInterval == PolicyPeriodicInterval.Always && Recurring; }
            set
            {
                if (_eTask.ClientPolicy == null)
                    _eTask.ClientPolicy = new ClientPolicy();
                if (value)
                    _eTask.ClientPolicy.PolicyInfo.Interval = PolicyPeriodicInterval.Always;
                _eTask.dayFlags = value ? -1 : 0;
            }
        }

        /// <summary>Makes the task repeat at the interval (None: run once); the options go to its week flags.</summary>
        public void SetOptions(Interval interval, int options)
        {
            _eTask.dayFlags = (int)interval;
            _eTask.weekFlags = options;
            if (_eTask.ClientPolicy != null && interval != Interval.None)
                _eTask.ClientPolicy.PolicyInfo.Interval = (PolicyPeriodicInterval)(int)interval;
        }

        /// <summary>Takes the task off the schedule: it has no start time and does not repeat.</summary>
        public void SetUnscheduled()
        {
            _eTask.initialStart = DateTime.MinValue;
            _eTask.timeNextStart = DateTime.MinValue;
            _eTask.DoNow = false;
            _eTask.dayFlags = 0;
            _eTask.weekFlags = 0;
        }

        /// <summary>A new task running the task configuration; its id, or -1 when it could not be saved.</summary>
        public static int Add(CyviViaDatabase db, TASK_DATA data)
        {
            ETask task = new ETask { Name = data.taskName, cfgid = data.cfgid, weekFlags = data.weekFlags, OwnerID = data.consoleuserid, taskStatus = STATUS.PENDING };
            return task.SaveToDB() == "" ? task.ID : -1;
        }

        public bool Hourly
        {
            get { return PolicyInterval == PolicyPeriodicInterval.Hourly; }
        }

        public bool Daily
        {
            get { return PolicyInterval == PolicyPeriodicInterval.Daily; }
        }

        public bool Weekly
        {
            get { return PolicyInterval == PolicyPeriodicInterval.Weekly; }
        }

        public bool Monthly
        {
            get { return PolicyInterval == PolicyPeriodicInterval.Monthly; }
        }

        public bool ContainsAPackage
        {
            get { return _eTask.packageid > 0; }
        }

        /// <summary>
        /// The delivery method's id.
        /// </summary>
        public int DeliveryMethod
        {
            get { return _eTask.deliverymethodid; }
        }

        public bool IsCustjob
        {
            get { return _eTask.TaskType == ETask.TaskTypeEnum.CustJob; }
        }

        public bool IsDoNow()
        {
            return _eTask.DoNow;
        }

        int CountTargets(int state)
        {
            string sql = "select count(*) from LD_TASK_MACHINE where LD_TASK_IDN = ?";
            if (state >= 0)
                sql += " and MAC_STATUS in (" + StateIds(state) + ")";
            return DBCache.db.ExecuteScalarP(sql, 0, new object[] { Id });
        }

        public int AllTargetsCount
        {
            get { return CountTargets(-1); }
        }

        public int ActiveTargetsCount
        {
            get { return CountTargets(4); }
        }

        public int CompletedTargetsCount
        {
            get { return CountTargets(2); }
        }

        public int FailedTargetsCount
        {
            get { return CountTargets(3); }
        }

        static string StateIds(int state)
        {
            MACSTATUS[] states;
            if (!machineStates.TryGetValue(state, out states))
                states = new[] { (MACSTATUS)state };
            return string.Join(",", states.Select(s => ((int)s).ToString()));
        }

        /// <summary>
        /// The MAC_STATUS values (comma-separated) that make up a summary machine state.
        /// </summary>
        public string GetMachineStateIds(Enum machineState)
        {
            return StateIds(Convert.ToInt32(machineState));
        }

        public virtual string XmlFileName
        {
            get { return "Task.xml"; }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Loads the task's row again.
        /// </summary>
        public virtual void Update()
        {
            if (Id > 0)
                _eTask = _taskTable.FindTask(Id) ?? _eTask;
        }

        public virtual Task LoadSameTaskFromDb()
        {
            return new Task(Id, _taskTable.ConnectionString, _taskTable.ConsoleUserIdn);
        }

        /// <summary>
        /// Brings the task's row up to date from the task's objects before it is saved.
        /// </summary>
        protected virtual void SetTaskData()
        {
            if (_eTask.package != null && _eTask.package.ID > 0)
                _eTask.packageid = _eTask.package.ID;
            if (_eTask.deliveryMethod != null && _eTask.deliveryMethod.ID > 0)
                _eTask.deliverymethodid = _eTask.deliveryMethod.ID;
            if (!_eTask.OwnerID.HasValue)
                _eTask.OwnerID = _taskTable.ConsoleUserIdn;
        }

        protected virtual void PostCommit()
        {
        }

        /// <summary>
        /// Saves the task's row.
        /// </summary>
        public void Commit()
        {
            SetTaskData();
            ((Exportable)_eTask).SaveToDB();
            PostCommit();
        }

        #endregion

        #region Targets

        void EnsureSaved()
        {
            if (Id <= 0)
                Commit();
        }

        /// <summary>
        /// Adds the computers as targets, waiting to run; computers that are targets already stay as they are.
        /// </summary>
        public void AddMachines(int[] computerIds)
        {
            EnsureSaved();
            foreach (int computerId in computerIds)
                _taskTable.AddMachineToTask(Id, computerId, TaskQuery.SourceMachine);
        }

        /// <summary>
        /// Adds directory objects (users, machines, groups) as targets; each is first stored (its Commit) so it has an
        /// id. Returns how many were added.
        /// </summary>
        public int AddLdapObjects(IEnumerable<object> ldapObjects)
        {
            EnsureSaved();
            List<int> ids = new List<int>();
            foreach (dynamic ldapObject in ldapObjects)
            {
                ldapObject.Commit();
                ids.Add((int)ldapObject.Id);
            }
            _taskTable.AddLdapObjectsToTask(Id, ids.ToArray());
            return ids.Count;
        }

        public void TargetDbQuery(int queryIdn)
        {
            EnsureSaved();
            _taskTable.SetTaskQueryIdn(Id, queryIdn, ETask.QueryType.DatabaseQuery);
        }

        public void TargetLdapQuery(int ldapQueryIdn)
        {
            EnsureSaved();
            _taskTable.SetTaskQueryIdn(Id, ldapQueryIdn, ETask.QueryType.LdapQuery);
        }

        public void RemoveQuery(int queryType, int queryIdn)
        {
            DBCache.db.ExecuteNonQueryP("delete from LD_TASK_QUERY where LD_TASK_IDN = ? and QUERY_TYPE = ? and QUERY_IDN = ?", Id, queryType, queryIdn);
        }

        /// <summary>
        /// The queries the task targets.
        /// </summary>
        public TaskQuery[] TargetedQueries()
        {
            return DBCache.db.ExecuteDataTableP("select QUERY_TYPE, QUERY_IDN from LD_TASK_QUERY where LD_TASK_IDN = ?", Id).Rows.Cast<DataRow>()
                .Select(r => new TaskQuery(string.Format("Query - type {0}, id {1}", r[0], r[1]), Convert.ToInt32(r[0]), Convert.ToInt32(r[1]))).ToArray();
        }

        #endregion

        #region Starting

        /// <summary>
        /// Sets when the task starts and which targets run again (by the reschedule type); the task waits for it.
        /// </summary>
        public void SetStartTime(DateTime time, RescheduleType type, int consoleUserIdn)
        {
            _eTask.initialStart = time;
            _eTask.timeNextStart = time;
            _eTask.rescheduleType = (int)type;
            _eTask.DoNow = false;
            _eTask.taskStatus = STATUS.PENDING;
            if (consoleUserIdn > 0)
                _taskTable.ConsoleUserIdn = consoleUserIdn;
            if (Id > 0)
                ResetTargets(type);
        }

        public void SetStartTime(DateTime time, RescheduleType type)
        {
            SetStartTime(time, type, _taskTable.ConsoleUserIdn);
        }

        /// <summary>
        /// Asks the core's scheduler to start the task now: the start is recorded and the task is active.
        /// </summary>
        public void SetStartNow(string core, RescheduleType type, int consoleUserIdn)
        {
            SetStartTime(DBCache.db.GetDate(), type, consoleUserIdn);
            _eTask.DoNow = true;
            _eTask.lastStart = _eTask.initialStart;
            _eTask.SourceCore = core;
            _eTask.taskStatus = STATUS.ACTIVE;
        }

        /// <summary>
        /// Starts the task now and saves it.
        /// </summary>
        public void StartNow(string core, int consoleUserIdn)
        {
            SetStartNow(core, RescheduleType.All, consoleUserIdn);
            Commit();
        }

        public void StartNow(string core)
        {
            StartNow(core, _taskTable.ConsoleUserIdn);
        }

        /// <summary>
        /// Deletes the task with its targets and target queries.
        /// </summary>
        public void Delete()
        {
            foreach (string table in new[] { "LD_TASK_MACHINE", "LD_TASK_QUERY", "LD_TASK_LDAP", "LD_TASK" })
                DBCache.db.ExecuteNonQueryP("delete from " + table + " where LD_TASK_IDN = ?", Id);
        }

        void ResetTargets(RescheduleType type)
        {
            string states;
            switch (type)
            {
                case RescheduleType.All: states = null; break;
                case RescheduleType.Failed: states = StateIds(3); break;
                case RescheduleType.Busy: states = StateIds(4); break;
                default: states = StateIds(0); break;
            }
            string sql = "update LD_TASK_MACHINE set MAC_STATUS = ?, MAC_RETCODE = 0, RETCODE_MESSAGE = null, STATUS_TIME = ? where LD_TASK_IDN = ?";
            if (states != null)
                sql += " and MAC_STATUS in (" + states + ")";
            DBCache.db.ExecuteNonQueryP(sql, (int)MACSTATUS.WAITING, DBCache.db.GetDate(), Id);
        }

        #endregion

        #region Scheduler

        /// <summary>
        /// Cancels the task: it and its targets that have not finished become cancelled.
        /// </summary>
        public static void Cancel(CyviViaDatabase db, int taskId)
        {
            db.ExecuteNonQueryP("update LD_TASK set TASK_STATUS = ? where LD_TASK_IDN = ?", (int)STATUS.CANCELLED, taskId);
            db.ExecuteNonQueryP("update LD_TASK_MACHINE set MAC_STATUS = ?, STATUS_TIME = ? where LD_TASK_IDN = ? and MAC_STATUS in (" +
                StateIds(0) + "," + StateIds(4) + ")", (int)MACSTATUS.CANCELLED, db.GetDate(), taskId);
        }

        public static bool IsTaskCanceled(CyviViaDatabase db, int taskId)
        {
            return db.ExecuteScalarP("select TASK_STATUS from LD_TASK where LD_TASK_IDN = ?", -1, new object[] { taskId }) == (int)STATUS.CANCELLED;
        }

        /// <summary>
        /// Gives the task's active targets the status and return code; true when any changed.
        /// </summary>
        public static bool UpdateAllActiveMachines(CyviViaDatabase db, int taskId, int status, int retcode)
        {
            return db.ExecuteNonQueryP("update LD_TASK_MACHINE set MAC_STATUS = ?, MAC_RETCODE = ?, STATUS_TIME = ? where LD_TASK_IDN = ? and MAC_STATUS in (" +
                StateIds(4) + ")", status, retcode, db.GetDate(), taskId) > 0;
        }

        #endregion

        public static Interval StringIntervalToEnum(string interval)
        {
            Interval value;
            return Enum.TryParse(interval, true, out value) ? value : Interval.None;
        }

        public static string TaskTypeAsString(ETask.TaskTypeEnum taskType)
        {
            return taskType.ToString();
        }
    }
}
