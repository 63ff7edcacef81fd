// Stand-in for the data layer's task-machine API: a task's targets as MACHINE_DATA (LD_TASK_MACHINE with the
// computer's inventory), their status, and task and package summaries for the console's lists.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    public interface ITaskApi
    {
        bool GetComputerObjid(string deviceId, out int computerId);

        bool GetMachineData(int computerId, out MACHINE_DATA machineData);
    }

    public partial class TaskApi : ITaskApi
    {
        /// <summary>
        /// A target row with what the inventory knows of its computer.
        /// </summary>
        internal const string MachineSelect = "select m.*, c.DisplayName, c.DeviceName, c.DeviceID, c.Type, c.LoginName, t.Address, t.HostName, " +
            "(select PhysAddress from BoundAdapter b where b.Computer_Idn = m.COMPUTER_IDN limit 1) as MACAddress, " +
            "(select OSType from Operating_System o where o.Computer_Idn = m.COMPUTER_IDN limit 1) as OSType, " +
            "(select Version from Operating_System o where o.Computer_Idn = m.COMPUTER_IDN limit 1) as OSVersion " +
            "from LD_TASK_MACHINE m left outer join Computer c on c.Computer_Idn = m.COMPUTER_IDN " +
            "left outer join TCP t on t.Computer_Idn = m.COMPUTER_IDN ";

        Queue<MACHINE_DATA> found;

        internal static MACHINE_DATA FromRow(DataRow row)
        {
            return new MACHINE_DATA
            {
                objid = row.GetInt("COMPUTER_IDN", row.GetInt("Computer_Idn")),
                taskid = row.GetInt("LD_TASK_IDN"),
                szDisplayName = row.GetString("DisplayName") ?? row.GetString("DeviceName"),
                szHostName = row.GetString("HostName") ?? row.GetString("DeviceName"),
                szIP = row.GetString("Address"),
                szDeviceID = row.GetString("DeviceID"),
                szLoginName = row.GetString("LoginName"),
                szMACAddress = row.GetString("MACAddress"),
                szOSType = row.GetString("OSType"),
                szOSVersion = row.GetString("OSVersion"),
                szType = row.GetString("Type"),
                iStatus = row.GetInt("MAC_STATUS"),
                iRetCode = row.GetInt("MAC_RETCODE"),
                customMessage = row.GetString("RETCODE_MESSAGE"),
                sourceType = row.GetInt("SOURCE_TYPE"),
                ldapSourceType = row.GetInt("SOURCE_TYPE"),
                apmPolicyUserId = row.GetInt("LDAP_OBJECT_IDN"),
            };
        }

        static MACHINE_DATA[] Machines(string where, params object[] args)
        {
            return DBCache.db.ExecuteDataTableP(MachineSelect + where, args).Rows.Cast<DataRow>().Select(FromRow).ToArray();
        }

        /// <summary>
        /// The computer with the device id; false when there is none.
        /// </summary>
        public bool GetComputerObjid(string deviceId, out int computerId)
        {
            computerId = DBCache.db.ExecuteScalarP("select Computer_Idn from Computer where DeviceID = ?", -1, new object[] { deviceId });
            return computerId > 0;
        }

        public bool GetComputerObjid(CyviViaDatabase db, string deviceId, out int computerId)
        {
            return GetComputerObjid(deviceId, out computerId);
        }

        /// <summary>
        /// What the inventory knows of the computer; false when there is no such computer.
        /// </summary>
        public bool GetMachineData(int computerId, out MACHINE_DATA machineData)
        {
            DataRow row = DBCache.db.ExecuteRowP("select c.Computer_Idn as COMPUTER_IDN, c.DisplayName, c.DeviceName, c.DeviceID, c.Type, c.LoginName, t.Address, t.HostName, " +
                "(select PhysAddress from BoundAdapter b where b.Computer_Idn = c.Computer_Idn limit 1) as MACAddress, " +
                "(select OSType from Operating_System o where o.Computer_Idn = c.Computer_Idn limit 1) as OSType, " +
                "(select Version from Operating_System o where o.Computer_Idn = c.Computer_Idn limit 1) as OSVersion " +
                "from Computer c left outer join TCP t on t.Computer_Idn = c.Computer_Idn where c.Computer_Idn = ?", computerId);
            machineData = row == null ? new MACHINE_DATA() : FromRow(row);
            return row != null;
        }

        /// <summary>
        /// The computer as a target of the task; false when it is not one.
        /// </summary>
        public bool GetTaskMachineDataTurboOnly(int taskId, int computerId, out MACHINE_DATA machineData)
        {
            MACHINE_DATA[] machines = Machines("where m.LD_TASK_IDN = ? and m.COMPUTER_IDN = ?", taskId, computerId);
            machineData = machines.FirstOrDefault();
            return machines.Length > 0;
        }

        /// <summary>
        /// Starts going through the task's targets: the first one; false when there is none.
        /// </summary>
        public bool FindFirstTaskMachine(int taskId, out MACHINE_DATA machineData)
        {
            found = new Queue<MACHINE_DATA>(Machines("where m.LD_TASK_IDN = ? order by m.COMPUTER_IDN", taskId));
            return FindNextTaskMachine(out machineData);
        }

        public bool FindNextTaskMachine(out MACHINE_DATA machineData)
        {
            bool any = found != null && found.Count > 0;
            machineData = any ? found.Dequeue() : new MACHINE_DATA();
            return any;
        }

        public IEnumerable<int> GetMachineIdsForTask(int taskId)
        {
            return DBCache.db.ExecuteDataTableP("select COMPUTER_IDN from LD_TASK_MACHINE where LD_TASK_IDN = ?", taskId).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
        }

        public void SetTaskStatus(int taskId, STATUS status)
        {
            DBCache.db.ExecuteNonQueryP("update LD_TASK set TASK_STATUS = ? where LD_TASK_IDN = ?", (int)status, taskId);
        }

        /// <summary>
        /// Records a target's status, return code and stage; returns whether the computer is a target of the task.
        /// </summary>
        public static bool SetTaskMachineStatus(CyviViaDatabase db, int taskId, int computerId, int status, int retcode, int serverId, int stage, DateTime when)
        {
            return db.ExecuteNonQueryP("update LD_TASK_MACHINE set MAC_STATUS = ?, MAC_RETCODE = ?, STAGE = ?, STATUS_TIME = ? where LD_TASK_IDN = ? and COMPUTER_IDN = ?",
                status, retcode, stage, when, taskId, computerId) > 0;
        }

        /// <summary>
        /// Whether every target of the task has succeeded.
        /// </summary>
        public static bool IsTaskMachinesAllSucessfull(CyviViaDatabase db, int taskId)
        {
            return db.ExecuteScalarP("select count(*) from LD_TASK_MACHINE where LD_TASK_IDN = ?", 0, new object[] { taskId }) > 0 &&
                db.ExecuteScalarP("select count(*) from LD_TASK_MACHINE where LD_TASK_IDN = ? and MAC_STATUS <> ?", 0, new object[] { taskId, (int)MACSTATUS.DONE }) == 0;
        }

        /// <summary>
        /// Puts the task's targets that wait for a network (PXE) start back in the queue: waiting again.
        /// </summary>
        public static bool ResetPXEHoldingQueueForTask(CyviViaDatabase db, int taskId)
        {
            db.ExecuteNonQueryP("update LD_TASK_MACHINE set MAC_STATUS = ?, STATUS_TIME = ? where LD_TASK_IDN = ? and MAC_STATUS = ?",
                (int)MACSTATUS.WAITING, db.GetDate(), taskId, (int)MACSTATUS.DELAYED);
            return true;
        }
    }

    public static partial class TaskMachine
    {
        public static MACHINE_DATA[] GetMachines(CyviViaDatabase db, int taskId)
        {
            return db.ExecuteDataTableP(TaskApi.MachineSelect + "where m.LD_TASK_IDN = ? order by m.COMPUTER_IDN", taskId).Rows.Cast<DataRow>().Select(TaskApi.FromRow).ToArray();
        }

        public static MACHINE_DATA[] GetMachinesByRetCode(int retCode)
        {
            return DBCache.db.ExecuteDataTableP(TaskApi.MachineSelect + "where m.MAC_RETCODE = ?", retCode).Rows.Cast<DataRow>().Select(TaskApi.FromRow).ToArray();
        }

        /// <summary>
        /// The computers' places in every task that targets them.
        /// </summary>
        public static MACHINE_DATA[] GetTasksByComputer(List<int> computerIds)
        {
            if (computerIds.Count == 0)
                return new MACHINE_DATA[0];
            return DBCache.db.ExecuteDataTable(TaskApi.MachineSelect + "where m.COMPUTER_IDN in (" + GenericListTools.ListToCSV(computerIds) + ")")
                .Rows.Cast<DataRow>().Select(TaskApi.FromRow).ToArray();
        }
    }

    /// <summary>
    /// The console's task lists: all, a user's, the common (public) ones, policies; optionally only the tasks a handler
    /// program runs (exeName) and of one script kind (tasks that run a script are External).
    /// </summary>
    public static class TaskSummaryTable
    {
        static List<ETask> Tasks(string filter, string exeName, Task.ScriptType scriptType, params object[] args)
        {
            List<string> where = new List<string> { "e.IsTemplate = 0" };
            List<object> values = new List<object>(args);
            if (!string.IsNullOrEmpty(filter))
                where.Add(filter);
            if (!string.IsNullOrEmpty(exeName))
            {
                where.Add("e.LD_Task_Config_Idn in (select c.LD_TASK_CONFIG_IDN from LD_TASK_CONFIG c, SCHEDULE_EXE x where c.SCHEDULE_EXE_IDN = x.SCHEDULE_EXE_IDN and x.EXE_NAME = ?)");
                values.Add(exeName);
            }
            if (scriptType == Task.ScriptType.External)
                where.Add("e.ScriptName is not null");
            else if (scriptType == Task.ScriptType.Internal)
                where.Add("e.ScriptName is null");
            return Exportable.LoadFromDBByFilter(typeof(ETask), DBLoadSaveLevel.Full, string.Join(" and ", where), values.ToArray()).Cast<ETask>().ToList();
        }

        public static List<ETask> GetAllTasks()
        {
            return Tasks(null, null, (Task.ScriptType)(-1));
        }

        public static List<ETask> GetAllTasks(int consoleUserIdn, string exeName, Task.ScriptType scriptType)
        {
            return Tasks(null, exeName, scriptType);
        }

        public static List<ETask> GetUserTasks(int consoleUserIdn, string exeName, Task.ScriptType scriptType)
        {
            return Tasks("e.CONSOLEUSER_IDN = ?", exeName, scriptType, consoleUserIdn);
        }

        public static List<ETask> GetCommonTasks(string exeName, Task.ScriptType scriptType)
        {
            return Tasks("e.CONSOLEUSER_IDN = ?", exeName, scriptType, (int)UserTypeId.PUBLIC);
        }

        public static List<ETask> GetUserAndCommonTasks(int consoleUserIdn, string exeName, Task.ScriptType scriptType)
        {
            return Tasks("e.CONSOLEUSER_IDN in (?, ?)", exeName, scriptType, consoleUserIdn, (int)UserTypeId.PUBLIC);
        }

        /// <summary>
        /// The policy (pull) tasks whose delivery method is of the behavior type.
        /// </summary>
        public static List<ETask> GetAllPolicyTasks(int consoleUserIdn, int behaviorType, BehaviorTypeEnum behaviorTypeEnum, string exeName, Task.ScriptType scriptType)
        {
            return Tasks("(e.TaskType = ? or e.DELIVERYMETHOD_IDN in (select AgentBehavior_Idn from AgentBehavior where BehaviorType = ?))",
                exeName, scriptType, (int)ETask.TaskTypeEnum.Policy, behaviorType);
        }

        public static List<ETask> GetTaskSummary(int taskId)
        {
            return Tasks("e.LD_TASK_IDN = ?", null, (Task.ScriptType)(-1), taskId);
        }
    }

    /// <summary>
    /// Package rows (PACKAGE_IDN, Name, TYPE) of a set of package types for the console's package lists.
    /// </summary>
    public class PackageSummaryTable
    {
        readonly string typeSet;

        PackageSummaryTable(string typeSet)
        {
            this.typeSet = typeSet;
            AllowDependentPackages = true;
        }

        public static PackageSummaryTable GetInstance(string connectionString, string typeSet)
        {
            return new PackageSummaryTable(typeSet);
        }

        /// <summary>
        /// Whether packages that other packages depend on are listed too.
        /// </summary>
        public bool AllowDependentPackages { get; set; }

        DataTable Load(string filter, params object[] args)
        {
            List<string> where = new List<string>();
            if (!string.IsNullOrEmpty(typeSet))
                where.Add("p.TYPE in (" + typeSet + ")");
            if (!AllowDependentPackages)
                where.Add("p.PACKAGE_IDN not in (select CHILD_PACKAGE_IDN from PACKAGE_DEPENDENCIES)");
            if (!string.IsNullOrEmpty(filter))
                where.Add(filter);
            return DBCache.db.ExecuteDataTableP("select p.PACKAGE_IDN, p.Name, p.TYPE from PACKAGE p" +
                (where.Count == 0 ? "" : " where " + string.Join(" and ", where)) + " order by p.Name", args);
        }

        public DataTable LoadPackages()
        {
            return Load(null);
        }

        /// <summary>
        /// The users' packages, in the custom group when one is given (not 0).
        /// </summary>
        public DataTable LoadUserPackages(int[] consoleUserIds, int customGroupIdn)
        {
            string filter = "p.ConsoleUser_Idn in (" + GenericListTools.ListToCSV(consoleUserIds) + ")";
            if (customGroupIdn == 0)
                return Load(filter);
            return Load(filter + " and p.PACKAGE_IDN in (select Package_Idn from CustomGroupPackage where CustomGroup_Idn = ?)", customGroupIdn);
        }

        /// <summary>
        /// The packages a publishing task made public.
        /// </summary>
        public DataTable LoadAllPublishedPackages()
        {
            return Load("p.PACKAGE_IDN in (select PACKAGE_IDN from LD_TASK where TaskType = ?)", (int)ETask.TaskTypeEnum.Published);
        }

        public DataTable LoadNonPublishedPackages()
        {
            return Load("p.PACKAGE_IDN not in (select PACKAGE_IDN from LD_TASK where TaskType = ? and PACKAGE_IDN is not null)", (int)ETask.TaskTypeEnum.Published);
        }
    }
}
