// Stand-in for the data layer's scheduled task row (LD_TASK): the task's settings, its package and delivery method,
// its client policy and the overrides of the task options.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.Data
{
    public class ETask : Exportable
    {
        /// <summary>
        /// How a machine came to be a target (LD_TASK_MACHINE.SOURCE_TYPE); the same numbers as TaskQuery's.
        /// </summary>
        public const int TASK_SOURCE_MACHINE = TaskQuery.SourceMachine;
        public const int TASK_SOURCE_LDAPOBJECT = TaskQuery.SourceUser;
        public const int TASK_SOURCE_LDAPQUERY = TaskQuery.DalQueryType;
        public const int TASK_SOURCE_DBQUERY = TaskQuery.DbQueryType;
        public const int TASK_SOURCE_DEVICEGROUP = TaskQuery.DatabaseDeviceGroupQueryType;
        public const int TASK_SOURCE_SCOPE = TaskQuery.DatabaseScopeQuery;
        public const int TASK_SOURCE_EMAILADDRESS = TaskQuery.SourceEmailAddress;

        public enum TaskTypeEnum
        {
            Unknown = 0, WakeUp = 1, Shutdown = 2, Custom = 3, PolicySupportedByPush = 4, Push = 40, Policy = 41, Pull = Policy,
            Local = Push, Note = PolicySupportedByPush, Auto = PolicySupportedByPush, Download = 8, DataDeletion = 9, DesktopTask = Push,
            CustJob = 11, Snapin = 13, Standard = 14, Published = 15, Update = 16, Alert = 19, Audit = 20, CMUpdate = 21, Patch = 22,
            PatchMissing = 23, PatchRemove = 24, BulkPatchRemove = 25, BulkPatchRepair = 26, Vulscan = 27, VSCAN = 28,
            VULSCAN_TASK = 29, VULSCAN_AV_INSTALL = 30, CHG_SETTINGS = 31, MACHINE_POLICY = 32,
            INSTALL_EPS_SECURITY_COMPONENT = 33, INSTALL_SECURITY_COMPONENT_POLICY = 34,
            TAKE_NOW_SECURITY_COMPONENT_INSTALLATION = 35, LDM_TASK_DISCOVERY = 36, LDM_TASK_ONDEMAND = 37,
            LDM_TASK_REPEATING = 38, PUSH_AND_PULL = PolicySupportedByPush, PolicySupportedPush = PolicySupportedByPush, NONE = Unknown, PUSH = Push, PULL = Pull, CUSTJOB_TASK = CustJob, PATCH = Patch,
        }

        /// <summary>
        /// The kinds of query a task targets (LD_TASK_QUERY.QUERY_TYPE).
        /// </summary>
        public enum QueryType
        {
            Computer = TaskQuery.SourceMachine, LdapQuery = TaskQuery.DalQueryType, DatabaseQuery = TaskQuery.DbQueryType,
            DeviceGroupQuery = TaskQuery.DatabaseDeviceGroupQueryType,
        }

        public enum TaskStates
        {
            NOT_ACTIVE = 0, WAITING = 1, ACTIVE = 2, ACTIVE2 = 3, INPROGRESS = 4, DONE = 5, DONESUCCESS = 6, DONEFAIL = 7,
            DONEPARTIAL = 8, PARTIALFAIL = 9, TIMEOUT = 10, SCHEDULER_TIMEOUT = 11, START_TIMEOUT = 12, NORESPONSE = 13,
            STOPPED = 14, SKIPPED = 15,
        }

        EPackage packageData;
        EAgentBehavior method;
        DBTaskConfig config;

        /// <summary>The task's row with its configuration (c) and that configuration's handler program (x), for filters on them.</summary>
        [XmlIgnore]
        public override string SelectPrefix
        {
            get { return base.SelectPrefix + "LEFT OUTER JOIN LD_TASK_CONFIG c ON c.LD_TASK_CONFIG_IDN = e.LD_Task_Config_Idn LEFT OUTER JOIN SCHEDULE_EXE x ON x.SCHEDULE_EXE_IDN = c.SCHEDULE_EXE_IDN "; }
        }

        [XmlIgnore]
        public override string TableName
        {
            get { return "LD_TASK"; }
        }

        [EColumn("TASK_NAME")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// The task's id (ID).
        /// </summary>
        public int taskid
        {
            get { return ID; }
            set { ID = value; }
        }

        /// <summary>
        /// The owner (OwnerID), whose console user runs the task.
        /// </summary>
        public int consoleuserid
        {
            get { return OwnerIDAsInt; }
            set { OwnerID = value; }
        }

        [EColumn("PACKAGE_IDN")]
        public int packageid;

        [EColumn("DELIVERYMETHOD_IDN")]
        public int deliverymethodid;

        [EColumn]
        public TaskTypeEnum TaskType;

        [EColumn("LD_Task_Config_Idn")]
        public int cfgid;

        [EColumn("TASK_STATUS")]
        public STATUS taskStatus;

        [EColumn("Initial_Start")]
        public DateTime initialStart;

        [EColumn("Next_Start")]
        public DateTime timeNextStart;

        [EColumn("Last_Start")]
        public DateTime lastStart;

        /// <summary>
        /// Set when the task was asked to start at once rather than at its start time.
        /// </summary>
        [EColumn]
        public bool DoNow;

        [EColumn]
        public int? ScopeUser_Idn;

        [EColumn("UserGroup_Idn")]
        public int userGroupId;

        [EColumn("CommonGroup_Idn")]
        public int commonGroupId;

        [EColumn("RescheduleType")]
        public int rescheduleType;

        [EColumn("WakeMachines")]
        public WakeupType wakeMachines;

        [EColumn("DayFlags")]
        public int dayFlags;

        [EColumn("WeekFlags")]
        public int weekFlags;

        /// <summary>
        /// The console page that edits the task, when it is not the kind's usual one.
        /// </summary>
        [EColumn]
        public string UI;

        [EColumn]
        public bool IsTemplate;

        [EColumn("Query_Idn")]
        public int queryIdn;

        [EColumn]
        public string FilenamePrefix;

        /// <summary>
        /// The script or snap-in a task without a package runs.
        /// </summary>
        [EColumn]
        public string ScriptName;

        EScript scriptObject;

        /// <summary>
        /// The custom script the task runs (the one ScriptName names), set with the task's script.
        /// </summary>
        [XmlIgnore]
        public EScript script
        {
            get { return scriptObject ?? (string.IsNullOrEmpty(ScriptName) ? null : scriptObject = EScript.Find(ScriptName)); }
            set
            {
                scriptObject = value;
                ScriptName = value == null ? null : value.Name;
            }
        }

        [XmlIgnore]
        public ClientPolicy ClientPolicy;

        /// <summary>
        /// Task options that override the defaults (DefaultTaskOptions).
        /// </summary>
        public NameValueList Overrides = new NameValueList();

        /// <summary>
        /// The task's package, loaded from packageid until one is set.
        /// </summary>
        [XmlIgnore]
        public EPackage package
        {
            get
            {
                if (packageData == null && packageid > 0)
                    packageData = LoadFromDB(typeof(EPackage), packageid) as EPackage;
                return packageData;
            }
            set
            {
                packageData = value;
                if (value != null && value.ID > 0)
                    packageid = value.ID;
            }
        }

        /// <summary>
        /// The task's delivery method (an agent behavior), loaded from deliverymethodid until one is set.
        /// </summary>
        [XmlIgnore]
        public EAgentBehavior deliveryMethod
        {
            get
            {
                if (method == null && deliverymethodid > 0)
                {
                    DataRow row = DBCache.db.ExecuteRow("AgentBehavior", deliverymethodid);
                    if (row != null)
                    {
                        method = new EAgentBehavior();
                        method.OnLoadFromDB(new RowHelper(row), DBLoadSaveLevel.Full);
                    }
                }
                return method;
            }
            set
            {
                method = value;
                if (value != null && value.ID > 0)
                    deliverymethodid = value.ID;
            }
        }

        /// <summary>
        /// The task's configuration (which handler program runs it), loaded from cfgid until one is set.
        /// </summary>
        [XmlIgnore]
        public DBTaskConfig taskConfig
        {
            get
            {
                if (config == null && cfgid > 0)
                    config = DBTaskConfig.Load(cfgid);
                return config;
            }
            set { config = value; }
        }

        [XmlIgnore]
        public string PackageName
        {
            get { return package == null ? null : package.Name; }
        }

        [XmlIgnore]
        public string MethodName
        {
            get { return deliveryMethod == null ? null : deliveryMethod.Name; }
        }

        /// <summary>
        /// The delivery method's kind (its BehaviorTypeEnum name).
        /// </summary>
        [XmlIgnore]
        public string DeliveryMethodTypeAsString
        {
            get { return deliveryMethod == null ? null : ((BehaviorTypeEnum)deliveryMethod.BehaviorType).ToString(); }
        }

        /// <summary>
        /// The name of the console user whose scope limits the targets.
        /// </summary>
        [XmlIgnore]
        public string ScopeUser
        {
            get { return ScopeUser_Idn.HasValue ? (DBConsoleUser.Load(ScopeUser_Idn.Value) ?? new DBConsoleUser()).UserName : null; }
        }

        int QueryCount(int type)
        {
            return DBCache.db.ExecuteScalarP("select count(*) from LD_TASK_QUERY where LD_TASK_IDN = ? and QUERY_TYPE = ?", 0, new object[] { ID, type });
        }

        [XmlIgnore]
        public bool HasDbQueryTarget
        {
            get { return QueryCount(TaskQuery.DbQueryType) > 0; }
        }

        [XmlIgnore]
        public bool HasDeviceGroupTarget
        {
            get { return QueryCount(TaskQuery.DatabaseDeviceGroupQueryType) > 0; }
        }

        [XmlIgnore]
        public bool HasLdapQueryTarget
        {
            get { return QueryCount(TaskQuery.DalQueryType) > 0; }
        }

        /// <summary>
        /// The database queries the task targets.
        /// </summary>
        [XmlIgnore]
        public List<EQuery> ScheduledQueries
        {
            get
            {
                return DBCache.db.ExecuteDataTableP("select QUERY_IDN from LD_TASK_QUERY where LD_TASK_IDN = ? and QUERY_TYPE = ?", ID, TaskQuery.DbQueryType)
                    .Rows.Cast<DataRow>().Select(r => LoadFromDB(typeof(EQuery), Convert.ToInt32(r[0])) as EQuery).Where(q => q != null).ToList();
            }
        }

        /// <summary>
        /// The directory queries the task targets.
        /// </summary>
        [XmlIgnore]
        public List<APM_Policy_Query> ScheduledLDAPQueries
        {
            get
            {
                return DBCache.db.ExecuteDataTableP("select q.* from apm_policy_query q, LD_TASK_QUERY t where t.QUERY_IDN = q.apm_policy_query_idn " +
                    "and t.LD_TASK_IDN = ? and t.QUERY_TYPE = ?", ID, TaskQuery.DalQueryType).Rows.Cast<DataRow>()
                    .Select(r => new APM_Policy_Query { APM_Policy_Query_Idn = RowHelper.GetInt(r, "apm_policy_query_idn"), Query_Name = RowHelper.GetString(r, "query_name") }).ToList();
            }
        }

        public string GetOverride(string name, string defaultValue)
        {
            return Overrides.GetSetting(name) ?? defaultValue;
        }

        public void SetOverride(string name, string value)
        {
            Overrides.AddSetting(name, value);
        }

        public bool GetOverrideBool(string name, bool defaultValue)
        {
            bool flag;
            return bool.TryParse(Overrides.GetSetting(name), out flag) ? flag : defaultValue;
        }

        public void SetOverride(string name, bool value)
        {
            Overrides.AddSetting(name, value);
        }

        /// <summary>
        /// The id of the task's custom script; setting it gives the task that script.
        /// </summary>
        [XmlIgnore]
        public int Script_Idn
        {
            get { return script == null ? 0 : script.ID; }
            set { script = LoadFromDB(typeof(EScript), value) as EScript; }
        }

        /// <summary>
        /// Whether no task (nor template) has the name.
        /// </summary>
        public static bool IsNameUnique(string name)
        {
            return DBCache.db.ExecuteScalarP("select count(*) from LD_TASK where TASK_NAME = ?", 0, new object[] { name ?? "" }) == 0;
        }

        /// <summary>
        /// The name, or the name with " (2)", " (3)" … that no task has yet.
        /// </summary>
        public static string MakeNameUnique(string name)
        {
            string candidate = name ?? "";
            for (int n = 2; !IsNameUnique(candidate); n++)
                candidate = name + " (" + n + ")";
            return candidate;
        }

        /// <summary>
        /// Saves the task; "" when it was saved, else why not.
        /// </summary>
        public new string SaveToDB()
        {
            try
            {
                base.SaveToDB();
                return "";
            }
            catch (Exception e)
            {
                RollingLog.Log("Saving task {0} failed: {1}", Name, e);
                return e.Message;
            }
        }

        protected override void AddColumnValues(Dictionary<string, object> values)
        {
            values["ClientPolicy"] = ClientPolicy == null ? null : ClientPolicy.ToXml();
            values["Overrides"] = PolicySerialization.ToString(Overrides);
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            string policy = rh.GetString("ClientPolicy");
            ClientPolicy = string.IsNullOrEmpty(policy) ? null : ClientPolicy.FromXml(policy);
            string overrides = rh.GetString("Overrides");
            Overrides = string.IsNullOrEmpty(overrides) ? new NameValueList() : PolicySerialization.FromString<NameValueList>(overrides);
        }

        /// <summary>
        /// Saves the task's row; returns the number of rows written.
        /// </summary>
        public int Modify()
        {
            SaveToDB();
            return ID > 0 ? 1 : 0;
        }

        /// <summary>
        /// Records a target's status and result code.
        /// </summary>
        public void SetMachineStatus(int computerId, MACSTATUS status, uint resultCode)
        {
            TaskApi.SetTaskMachineStatus(DBCache.db, ID, computerId, (int)status, unchecked((int)resultCode), -1, 0, DBCache.db.GetDate());
        }

        /// <summary>
        /// The task with the id, or null.
        /// </summary>
        public static ETask Find(int taskId)
        {
            return LoadFromDB(typeof(ETask), taskId) as ETask;
        }

        public static List<ETask> GetAllTasks()
        {
            return EnumerateInDB(typeof(ETask)).Cast<ETask>().ToList();
        }

        /// <summary>
        /// The tasks that target the computer.
        /// </summary>
        public static List<ETask> GetAssociatedTasksByComputerId(int computerId)
        {
            return LoadFromDBByFilter(typeof(ETask), DBLoadSaveLevel.Full,
                "e.LD_TASK_IDN in (select LD_TASK_IDN from LD_TASK_MACHINE where COMPUTER_IDN = ?)", computerId).Cast<ETask>().ToList();
        }

        /// <summary>
        /// Records the remote operation a task stands for: the hash of the operation's data and the object it acts on.
        /// </summary>
        public static void SetRemoteOperationInfo(int taskId, string hash, string objectName)
        {
            DBCache.db.ExecuteNonQueryP("update LD_TASK set RemoteOperationHash = ?, RemoteOperationObject = ? where LD_TASK_IDN = ?", hash, objectName, taskId);
        }
    }

    /// <summary>
    /// A task kept as a template (LD_TASK.IsTemplate).
    /// </summary>
    public class ETaskTemplate : ETask
    {
        public ETaskTemplate()
        {
            IsTemplate = true;
        }

        [XmlIgnore]
        public override string EnumerateFilter
        {
            get { return "e.IsTemplate = 1"; }
        }

        public static bool IsTemplateExists(string guid)
        {
            return GetIDFromGuid(typeof(ETaskTemplate), guid) > 0;
        }

        /// <summary>The kinds of task a template makes.</summary>
        public enum TaskTemplateType
        {
            SoftwareDistribution = 0,
        }

        [EColumn]
        public TaskTemplateType TemplateType;

        /// <summary>The template new tasks of its kind start from.</summary>
        [EColumn]
        public bool IsDefaultTemplate;

        /// <summary>The targets tasks made from the template get.</summary>
        public List<ETargets.Target> Targets = new List<ETargets.Target>();

        protected override void AddColumnValues(Dictionary<string, object> values)
        {
            base.AddColumnValues(values);
            values["TemplateTargets"] = PolicySerialization.ToString(Targets);
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            string targets = rh.GetString("TemplateTargets");
            Targets = string.IsNullOrEmpty(targets) ? new List<ETargets.Target>()
                : (List<ETargets.Target>)new XmlSerializer(typeof(List<ETargets.Target>)).Deserialize(new System.IO.StringReader(targets));
        }

        /// <summary>The default template of the kind, or null.</summary>
        public static ETaskTemplate GetDefaultTemplateByType(TaskTemplateType type)
        {
            return LoadFromDBByFilter(typeof(ETaskTemplate), DBLoadSaveLevel.Full, "e.TemplateType = ? and e.IsDefaultTemplate = 1", (int)type)
                .FirstOrDefault() as ETaskTemplate;
        }

        public void AddTargets(List<ETargets.Target> targets)
        {
            Targets.AddRange(targets);
        }

        public void AddTarget(string name, int id, string path, string type)
        {
            Targets.Add(new ETargets.Target { Name = name, Id = id, Path = path, TypeOfTarget = type });
        }

        /// <summary>A new (unsaved) task with the template's settings.</summary>
        public ETask NewETaskFromTemplate()
        {
            ETask task = new ETask();
            foreach (DB.Column column in DB.Columns(typeof(ETask)).Where(c => !c.ReadOnly))
                column.Set(task, column.Get(this));
            task.ID = -1;
            task.Guid = null;
            task.IsTemplate = false;
            task.ClientPolicy = ClientPolicy;
            task.Overrides = Overrides;
            task.Owner = Owner;
            task.OwnerID = OwnerID;
            return task;
        }

        /// <summary>Gives the task the template's targets: its machines and the queries it targets.</summary>
        public void CreateTaskTarget(int taskId)
        {
            SoftwareDistribution.Data.TaskTable table = new SoftwareDistribution.Data.TaskTable(OwnerIDAsInt);
            foreach (ETargets.Target target in Targets)
            {
                if (target.QueryType == TaskQuery.SourceMachine)
                    table.AddMachineToTask(taskId, target.Id, TaskQuery.SourceMachine);
                else
                    DBCache.db.ExecuteInsert("LD_TASK_QUERY", new[] { "LD_TASK_IDN", "QUERY_IDN", "QUERY_TYPE" }, taskId, target.Id, target.QueryType);
            }
        }
    }

    /// <summary>
    /// A task configuration (LD_TASK_CONFIG): which handler program (SCHEDULE_EXE) runs the task, with what parameters.
    /// </summary>
    public class DBTaskConfig
    {
        /// <summary>
        /// A handler program of the scheduler (SCHEDULE_EXE).
        /// </summary>
        public class ScheduleExeData
        {
            public int SCHEDULE_EXE_IDN;
            public string EXE_NAME;
            public string EXE_UNC;
        }

        public int Cfg_Idn;

        public int ID
        {
            get { return Cfg_Idn; }
            set { Cfg_Idn = value; }
        }

        public string Cfg_Name;
        public string ScheduleExeName;
        public string Params;

        public string Cfg_Params_AsString
        {
            get { return Params ?? ""; }
        }

        public ScheduleExeData ScheduleExe
        {
            get
            {
                DataRow row = DBCache.db.ExecuteRowP("select * from SCHEDULE_EXE where EXE_NAME = ?", ScheduleExeName);
                return new ScheduleExeData
                {
                    SCHEDULE_EXE_IDN = row == null ? 0 : row.GetInt("SCHEDULE_EXE_IDN"),
                    EXE_NAME = ScheduleExeName,
                    EXE_UNC = row == null ? null : row.GetString("EXE_UNC"),
                };
            }
        }

        public static DBTaskConfig Load(int cfgId)
        {
            DataRow row = DBCache.db.ExecuteRowP("select c.*, x.EXE_NAME from LD_TASK_CONFIG c left outer join SCHEDULE_EXE x " +
                "on c.SCHEDULE_EXE_IDN = x.SCHEDULE_EXE_IDN where c.LD_TASK_CONFIG_IDN = ?", cfgId);
            if (row == null)
                return null;
            return new DBTaskConfig
            {
                Cfg_Idn = cfgId,
                Cfg_Name = RowHelper.GetString(row, "CFG_NAME"),
                ScheduleExeName = RowHelper.GetString(row, "EXE_NAME"),
                Params = RowHelper.GetString(row, "PARAMS"),
            };
        }
    }

    /// <summary>
    /// The data of a new task configuration.
    /// </summary>
    public struct TASK_CFG_DATA
    {
        public int cfgid;
        public int exeid;
        /// <summary>The handler's parameters as text in UTF-8 (a trailing zero byte ends them).</summary>
        public byte[] sParams;
        public string szCfgName;
    }

    /// <summary>
    /// A query a task targets: its kind (one of the constants, the numbers LD_TASK_MACHINE.SOURCE_TYPE and
    /// LD_TASK_QUERY.QUERY_TYPE keep; a target kept only for its status has SourceStatusOnly) and id.
    /// </summary>
    public class TaskQuery
    {
        public const int DbQueryType = 1;
        public const int DalQueryType = 2;
        public const int DatabaseDeviceGroupQueryType = 3;
        public const int SourceMachine = 4;
        public const int SourceStatusOnly = 5;
        public const int SourceEmailAddress = 6;
        public const int SourceMenu = 7;
        public const int SourceApplication = 8;
        public const int SourceUser = 100;
        public const int DatabaseScopeQuery = 401;

        public TaskQuery(string name, int type, int id)
        {
            Name = name;
            Type = type;
            Id = id;
        }

        public string Name { get; }

        public int Type { get; }

        public int Id { get; }

        /// <summary>
        /// One number for the kind and id together.
        /// </summary>
        public static long Key(int type, int id)
        {
            return Convert.ToInt64(type) * Convert.ToInt64(int.MaxValue) + id;
        }

        public long Key()
        {
            return Key(Type, Id);
        }
    }

    /// <summary>
    /// A saved directory (LDAP) query (apm_policy_query).
    /// </summary>
    public class APM_Policy_Query
    {
        public int APM_Policy_Query_Idn;
        public string Query_Name;
    }
}
