// Stand-in for the software-distribution data layer's smaller tables: task machine logs, preferred servers and their
// address ranges, agentless credentials, multicast options, the old delivery-method table, directory objects, the
// scheduler's directory queue, names, unmanaged devices, delegated tasks and the SQL texts the business layer takes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Data
{
    /// <summary>
    /// The log a machine sent back for a task (TaskMachineLog).
    /// </summary>
    public class TaskLog
    {
        public int TaskId { get; set; }

        public int ComputerId { get; set; }

        public bool DoesLogExist()
        {
            return DBCache.db.ExecuteScalarP("select count(*) from TaskMachineLog where LD_TASK_IDN = ? and Computer_Idn = ?", 0, new object[] { TaskId, ComputerId }) > 0;
        }

        /// <summary>
        /// The machine's log of the task, or null.
        /// </summary>
        public string GetLog()
        {
            DataRow row = DBCache.db.ExecuteRowP("select Log from TaskMachineLog where LD_TASK_IDN = ? and Computer_Idn = ?", TaskId, ComputerId);
            return row == null ? null : row.GetString("Log");
        }

        public void WriteLog(string log)
        {
            DeleteLog();
            DBCache.db.ExecuteInsert("TaskMachineLog", new[] { "LD_TASK_IDN", "Computer_Idn", "Log" }, TaskId, ComputerId, log);
        }

        public void DeleteLog()
        {
            DBCache.db.ExecuteNonQueryP("delete from TaskMachineLog where LD_TASK_IDN = ? and Computer_Idn = ?", TaskId, ComputerId);
        }

        public DataTable GetComputersWithLogsByTaskId(int taskId)
        {
            return DBCache.db.ExecuteDataTableP("select distinct Computer_Idn from TaskMachineLog where LD_TASK_IDN = ?", taskId);
        }
    }

    /// <summary>
    /// The address ranges a preferred server serves: IPv4 (PreferredServerIPLimit, padded addresses) and IPv6
    /// (PreferredServerIPV6Limit, prefix and network address).
    /// </summary>
    public class PreferredServerIPLimitTable
    {
        public PreferredServerIPLimitTable(string connectionString)
        {
        }

        public DataTable GetIPAddressesForServer(int serverId)
        {
            return DBCache.db.ExecuteDataTableP("select * from PreferredServerIPLimit where PreferredServer_Idn = ? order by StartingIPAddress", serverId);
        }

        public DataTable GetIPV6AddressesForServer(int serverId)
        {
            return DBCache.db.ExecuteDataTableP("select * from PreferredServerIPV6Limit where PreferredServer_Idn = ?", serverId);
        }

        public static void ExtractDataFromRow(DataRow row, ref string startAddress, ref string endAddress)
        {
            startAddress = row.GetString("StartingIPAddress");
            endAddress = row.GetString("EndingIPAddress");
        }

        public static void ExtractDataFromRowV6(DataRow row, ref string prefix, ref string networkAddress)
        {
            prefix = row.GetString("Prefix");
            networkAddress = row.GetString("NetworkAddress");
        }

        /// <summary>
        /// Sets the range that starts at the address (adding it when new).
        /// </summary>
        public void Set(int serverId, string startAddress, string endAddress)
        {
            if (DBCache.db.ExecuteNonQueryP("update PreferredServerIPLimit set EndingIPAddress = ? where PreferredServer_Idn = ? and StartingIPAddress = ?",
                endAddress, serverId, startAddress) == 0)
                DBCache.db.ExecuteInsert("PreferredServerIPLimit", new[] { "PreferredServer_Idn", "StartingIPAddress", "EndingIPAddress" }, serverId, startAddress, endAddress);
        }

        public void Delete(int serverId, string startAddress)
        {
            DBCache.db.ExecuteNonQueryP("delete from PreferredServerIPLimit where PreferredServer_Idn = ? and StartingIPAddress = ?", serverId, startAddress);
        }

        public void DeleteAll(int serverId)
        {
            DBCache.db.ExecuteNonQueryP("delete from PreferredServerIPLimit where PreferredServer_Idn = ?", serverId);
        }

        public void DeleteAllV6(int serverId)
        {
            DBCache.db.ExecuteNonQueryP("delete from PreferredServerIPV6Limit where PreferredServer_Idn = ?", serverId);
        }

        /// <summary>
        /// Replaces the server's IPv6 ranges with the (prefix, network address) pairs.
        /// </summary>
        public void SetV6All(int serverId, List<Tuple<string, string>> ranges)
        {
            DeleteAllV6(serverId);
            foreach (Tuple<string, string> range in ranges)
                DBCache.db.ExecuteInsert("PreferredServerIPV6Limit", new[] { "PreferredServer_Idn", "Prefix", "NetworkAddress" }, serverId, range.Item1, range.Item2);
        }
    }

    /// <summary>
    /// Preferred servers with their address ranges, for finding the servers of an address.
    /// </summary>
    public class PreferredServerTable
    {
        public DataTable GetAllNamesAndAddressRanges()
        {
            return DBCache.db.ExecuteDataTable("select s.ServerName, l.StartingIPAddress, l.EndingIPAddress from PreferredServer s " +
                "left outer join PreferredServerIPLimit l on l.PreferredServer_Idn = s.PreferredServer_Idn order by s.ServerName");
        }

        public DataTable GetAllNamesAndAddressRangesIPv6()
        {
            return DBCache.db.ExecuteDataTable("select s.ServerName, l.Prefix, l.NetworkAddress from PreferredServer s " +
                "left outer join PreferredServerIPV6Limit l on l.PreferredServer_Idn = s.PreferredServer_Idn order by s.ServerName");
        }

        /// <summary>
        /// The servers whose IPv4 ranges hold the (padded) address.
        /// </summary>
        public DataTable GetAllForIpAddress(string paddedAddress)
        {
            return DBCache.db.ExecuteDataTableP("select distinct s.* from PreferredServer s, PreferredServerIPLimit l where l.PreferredServer_Idn = s.PreferredServer_Idn " +
                "and l.StartingIPAddress <= ? and l.EndingIPAddress >= ?", paddedAddress, paddedAddress);
        }

        public DataTable GetDataForSpecificServer(string serverName)
        {
            return DBCache.db.ExecuteDataTableP("select * from PreferredServer where ServerName = ?", serverName);
        }
    }

    /// <summary>
    /// Credentials for reaching devices without an agent (CSEPCredentials), passwords encrypted with the core's key.
    /// </summary>
    public class AgentlessCredentialsTable
    {
        const string Select = "select CSEPCredentials_Idn, Username, Password, CredType from CSEPCredentials where (DeviceID = ? or DeviceID is null)";

        public DataTable GetCredentials(string deviceId, string credType, string hostName)
        {
            return DBCache.db.ExecuteDataTableP(Select + " and CredType = ? and (HostName = ? or HostName is null)", deviceId, credType, hostName);
        }

        public DataTable GetCredentials(string deviceId, string credType, string hostName, int[] ids)
        {
            return DBCache.db.ExecuteDataTableP(Select + " and CredType = ? and (HostName = ? or HostName is null) and CSEPCredentials_Idn in (" +
                GenericListTools.ListToCSV(ids) + ")", deviceId, credType, hostName);
        }

        public DataTable GetAllCredentials(string deviceId)
        {
            return DBCache.db.ExecuteDataTableP(Select, deviceId);
        }

        public DataTable GetCredentialsByIds(string deviceId, int[] ids)
        {
            return DBCache.db.ExecuteDataTableP(Select + " and CSEPCredentials_Idn in (" + GenericListTools.ListToCSV(ids) + ")", deviceId);
        }
    }

    /// <summary>
    /// Multicast options rows (MulticastOptions), as name/value dictionaries.
    /// </summary>
    public class MulticastTable
    {
        static readonly string[] Columns =
            { "DomainDiscovery", "MaxThreads", "FailedMachineLimit", "DaysInCache", "RepDaysInCache", "WANMinSleep", "WANMaxSleep",
              "LocalMinSleep", "LocalMaxSleep", "MCRepWOL", "WOLSleep" };

        static object[] Values(HybridDictionary data)
        {
            return Columns.Select(c => data.Contains(c) ? data[c] : null).ToArray();
        }

        public int Add(HybridDictionary data)
        {
            return DBCache.db.ExecuteInsert("MulticastOptions", Columns, Values(data));
        }

        public void Modify(int multicastIdn, HybridDictionary data)
        {
            DBCache.db.ExecuteUpdate("MulticastOptions", Columns, Values(data), multicastIdn);
        }

        public bool Delete(int multicastIdn)
        {
            return DBCache.db.ExecuteDelete("MulticastOptions", multicastIdn) > 0;
        }

        /// <summary>
        /// The options row by column name (with MulticastOptions_Idn); empty when there is no such row.
        /// </summary>
        public HybridDictionary Load(int multicastIdn)
        {
            HybridDictionary data = new HybridDictionary();
            DataRow row = DBCache.db.ExecuteRow("MulticastOptions", multicastIdn);
            if (row != null)
                foreach (DataColumn column in row.Table.Columns)
                    data[column.ColumnName] = row[column];
            return data;
        }
    }

    /// <summary>
    /// The delivery methods as older versions kept them (DeliveryMethod), before they became agent behaviors.
    /// </summary>
    public class MethodTable
    {
        public const int MaxNameLength = 255;
        public const int MaxDescriptionLength = 1024;
        public const int MaxCustomMessageLength = 1024;

        public static List<HybridDictionary> LoadMethodsFromOldMethodTable()
        {
            List<HybridDictionary> methods = new List<HybridDictionary>();
            foreach (DataRow row in DBCache.db.ExecuteDataTable("select * from DeliveryMethod").Rows)
            {
                HybridDictionary data = new HybridDictionary();
                foreach (DataColumn column in row.Table.Columns)
                    if (!(row[column] is DBNull))
                        data[column.ColumnName] = row[column];
                methods.Add(data);
            }
            return methods;
        }
    }

    /// <summary>
    /// Directory objects (users, machines, groups, e-mail addresses) tasks target (APM_OBJECT) and the saved directory
    /// queries (apm_policy_query).
    /// </summary>
    public class ApmTable
    {
        public int ConsoleUserIdn { get; set; }

        /// <summary>
        /// Stores the objects; returns their ids (an object already stored keeps its id).
        /// </summary>
        public int[] AddObjectsToDb(USER_APM_DATA[] objects)
        {
            return objects.Select(o =>
            {
                int id = DBCache.db.ExecuteScalarP("select APM_OBJECT_IDN from APM_OBJECT where NAME = ? and OBJECT_TYPE = ?", -1, new object[] { o.szUserName, (int)o.objectType });
                return id > 0 ? id : DBCache.db.ExecuteInsert("APM_OBJECT", new[] { "NAME", "OBJECT_TYPE", "ConsoleUser_Idn" }, o.szUserName, (int)o.objectType, ConsoleUserIdn);
            }).ToArray();
        }

        public string GetQueryName(int queryIdn)
        {
            DataRow row = DBCache.db.ExecuteRowP("select query_name from apm_policy_query where apm_policy_query_idn = ?", queryIdn);
            return row == null ? null : row.GetString("query_name");
        }
    }

    /// <summary>
    /// The command lines a policy (pull) task gives each agent version (TaskApmCommandLine).
    /// </summary>
    public class ApmCommandLines
    {
        public void CommitCmdLines(string connectionString, int taskId, Apm.ApmCommandLines commands)
        {
            DBCache.db.ExecuteNonQueryP("delete from TaskApmCommandLine where LD_TASK_IDN = ?", taskId);
            foreach (DictionaryEntry entry in commands)
                DBCache.db.ExecuteInsert("TaskApmCommandLine", new[] { "LD_TASK_IDN", "SWDVersion", "CommandLine" }, taskId, Convert.ToInt32(entry.Key), entry.Value);
        }
    }

    /// <summary>
    /// Upgrade steps for the task tables.
    /// </summary>
    public class UpgradeTasks
    {
        /// <summary>
        /// Tasks that were in no group are put in their owner's task group (UserGroup_Idn = owner).
        /// </summary>
        public void UpgradeTaskGroups()
        {
            DBCache.db.ExecuteNonQuery("update LD_TASK set UserGroup_Idn = CONSOLEUSER_IDN where UserGroup_Idn is null or UserGroup_Idn = 0");
        }

        /// <summary>
        /// The core's administrator (the built-in core admin user).
        /// </summary>
        public int GetAdminUser()
        {
            return User.GetCyviviaCoreAdminUserId();
        }

        public void UpdateUnownedTasksWithUser(int consoleUserIdn)
        {
            DBCache.db.ExecuteNonQueryP("update LD_TASK set CONSOLEUSER_IDN = ? where CONSOLEUSER_IDN is null or CONSOLEUSER_IDN not in (select ConsoleUser_Idn from ConsoleUser)", consoleUserIdn);
        }
    }

    /// <summary>
    /// Whether a name is free among the packages or the delivery methods.
    /// </summary>
    public class NameHelper
    {
        public enum NameTypes
        {
            Package, DeliveryMethod,
        }

        readonly NameTypes type;

        public NameHelper(NameTypes type)
        {
            this.type = type;
        }

        public bool IsNameUnique(string name)
        {
            return IsNameUnique(name, -1);
        }

        /// <summary>
        /// Whether no other item (another id) has the name.
        /// </summary>
        public bool IsNameUnique(string name, int id)
        {
            return Count(name, id, null) == 0;
        }

        public bool IsNameUnique(string name, int id, int consoleUserId)
        {
            return Count(name, id, consoleUserId) == 0;
        }

        int Count(string name, int id, int? consoleUserId)
        {
            string sql = type == NameTypes.Package
                ? "select count(*) from PACKAGE where Name = ? and PACKAGE_IDN <> ?"
                : "select count(*) from AgentBehavior where Name = ? and AgentBehavior_Idn <> ? and BehaviorType in (0, 1, 2, 3)";
            if (consoleUserId.HasValue)
                return DBCache.db.ExecuteScalarP(sql + " and ConsoleUser_Idn = ?", 0, new object[] { name, id, consoleUserId.Value });
            return DBCache.db.ExecuteScalarP(sql, 0, new object[] { name, id });
        }

        /// <summary>
        /// Whether no package of the bundle has the name.
        /// </summary>
        public static bool IsNameUniqueInPackageBundle(string name, int bundleId)
        {
            return DBCache.db.ExecuteScalarP("select count(*) from PACKAGE p, PACKAGE_DEPENDENCIES d where d.CHILD_PACKAGE_IDN = p.PACKAGE_IDN " +
                "and d.PACKAGE_IDN = ? and p.Name = ?", 0, new object[] { bundleId, name }) == 0;
        }
    }

    /// <summary>
    /// Devices discovery found without an agent (UnmanagedNodes) and the computers they became.
    /// </summary>
    public class UnmanagedTable
    {
        /// <summary>
        /// The computer each unmanaged device became since (by its name), or its own id when it has not.
        /// </summary>
        public void TranslateUnmanagedIds(int[] unmanagedIds, out int[] newComputerIds)
        {
            newComputerIds = unmanagedIds.Select(id =>
            {
                int computerId = DBCache.db.ExecuteScalarP("select c.Computer_Idn from Computer c, UnmanagedNodes u where u.UnmanagedNodes_Idn = ? " +
                    "and c.DeviceName = u.NodeName", -1, new object[] { id });
                return computerId > 0 ? computerId : id;
            }).ToArray();
        }
    }

    /// <summary>
    /// The handler programs the scheduler starts for files dropped in watched folders (SchedulerDirectoryQueue).
    /// </summary>
    public class SchedulerDirectoryQueueTable
    {
        public DataTable GetQueueHandlers()
        {
            return DBCache.db.ExecuteDataTable("select * from SchedulerDirectoryQueue order by Name");
        }

        public static void QueueEntryFromRow(DataRow row, ref string name, ref string executable, ref string parameters, ref string relativePath,
            ref string searchFilter, ref int processingDelay, ref int silent)
        {
            name = row.GetString("Name");
            executable = row.GetString("Executable");
            parameters = row.GetString("Parameters");
            relativePath = row.GetString("RelativePath");
            searchFilter = row.GetString("SearchFilter");
            processingDelay = row.GetInt("ProcessingDelay");
            silent = row.GetInt("Silent");
        }

        public void SetQueueHandler(string name, string executable, string parameters, string relativePath, string searchFilter, int processingDelay)
        {
            RemoveQueueHandler(name);
            DBCache.db.ExecuteInsert("SchedulerDirectoryQueue", new[] { "Name", "Executable", "Parameters", "RelativePath", "SearchFilter", "ProcessingDelay", "Silent" },
                name, executable, parameters, relativePath, searchFilter, processingDelay, false);
        }

        public void RemoveQueueHandler(string name)
        {
            DBCache.db.ExecuteNonQueryP("delete from SchedulerDirectoryQueue where Name = ?", name);
        }
    }

    /// <summary>
    /// The tasks that target a query: TASK_NAME rows.
    /// </summary>
    public static class TargetedTasksTable
    {
        public static DataTable GetTasksByQuery(int queryType, int queryId)
        {
            return DBCache.db.ExecuteDataTableP("select t.LD_TASK_IDN, t.TASK_NAME from LD_TASK t, LD_TASK_QUERY q where q.LD_TASK_IDN = t.LD_TASK_IDN " +
                "and q.QUERY_TYPE = ? and q.QUERY_IDN = ?", queryType, queryId);
        }
    }

    /// <summary>
    /// Reaches shares with the credentials of the core's preferred servers.
    /// </summary>
    public interface IUNCAuthentication
    {
        bool GetCredentials(string server, out string username, out string password);
    }

    /// <summary>
    /// Names of the SQL texts the business layer takes from the library.
    /// </summary>
    public static class Sql
    {
        public const string SELECT_SNMPCREDENTIAL_FULL_ROW = "SELECT_SNMPCREDENTIAL_FULL_ROW";
        public const string SELECT_SNMPCREDENTIALS_BY_IDS = "SELECT_SNMPCREDENTIALS_BY_IDS";
        public const string GetPolicyDefinitionType = "GetPolicyDefinitionType";
        public const string inScopeClause = "inScopeClause";
    }

    /// <summary>
    /// The SQL texts by name, for the database at hand.
    /// </summary>
    public static class SqlLibrary
    {
        static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { Sql.SELECT_SNMPCREDENTIAL_FULL_ROW, "select * from MP_SNMP_Logins where (DeviceID = ? or DeviceID is null) order by Name" },
            { Sql.SELECT_SNMPCREDENTIALS_BY_IDS, "select * from MP_SNMP_Logins where (DeviceID = ? or DeviceID is null) and MP_SNMP_Logins_Idn in ({0}) order by Name" },
            { Sql.GetPolicyDefinitionType, "select t.LD_TASK_IDN, t.DELIVERYMETHOD_IDN, p.PACKAGE_IDN, p.Name as NAME, p.Description as DESCRIPTION, p.LegacyApmGuid, " +
                "p.Command_Line as LegacyApmCmdLine, f.FULLPATH as FULL_PATH, f.HASH from LD_TASK t inner join PACKAGE p on t.PACKAGE_IDN = p.PACKAGE_IDN " +
                "left outer join PACKAGE_FILES_HASH f on f.PACKAGE_IDN = p.PACKAGE_IDN and f.IS_PRIMARY = 1 where t.LD_TASK_IDN = ?" },
            { Sql.inScopeClause, " and {0}.Computer_Idn in (select Computer_Idn from ScopeComputer where Scope_Idn in ({1}))" },
        };

        public static string Get(CyviViaDatabase db, string name)
        {
            return texts[name];
        }
    }
}

namespace CyviVia.ManagementSuite.SoftwareDistribution.Data.SNMP
{
    /// <summary>
    /// An SNMP login (MP_SNMP_Logins) as the replicators use it.
    /// </summary>
    public class SNMPCredentialHolder
    {
        public int Idn;
        public string Name;
        public int MaxRetries;
        public int Timeout;
        public int Version;
        public string Username;
        public string Community;
        public int SecurityLevel;
        public int AuthenticationProtocol;
        public int PrivacyProtocol;
        public string ContextName;
        public string AuthenticationPassword;
        public string PrivacyPassword;
    }
}

namespace CyviVia.ManagementSuite.SoftwareDistribution.Data.DelegatedTasks
{
    /// <summary>
    /// A task another core runs for this one (DelegatedTask: the local task and the delegated one's id), with its own
    /// targets (DelegatedTaskMachine).
    /// </summary>
    public class DelegatedTask
    {
        public int DelegatedTask_Idn;
        public int LD_TASK_IDN;
        public int Status;
        public string RemoteOperationObject;
        public string RemoteOperationHash;

        static DataRow Row(int delegatedTaskId)
        {
            return DBCache.db.ExecuteRowP("select * from DelegatedTask where DelegatedTask_Idn = ?", delegatedTaskId);
        }

        public static bool IsDelegatedTask(int taskId)
        {
            return TaskIdToDelegatedTaskId(taskId) > 0;
        }

        /// <summary>
        /// The delegated task that stands for the task, or -1.
        /// </summary>
        public static int TaskIdToDelegatedTaskId(int taskId)
        {
            return DBCache.db.ExecuteScalarP("select DelegatedTask_Idn from DelegatedTask where LD_TASK_IDN = ?", -1, new object[] { taskId });
        }

        public static DelegatedTask Find(string connectionString, int delegatedTaskId)
        {
            DataRow row = Row(delegatedTaskId);
            return row == null ? null : new DelegatedTask
            {
                DelegatedTask_Idn = delegatedTaskId,
                LD_TASK_IDN = row.GetInt("LD_TASK_IDN"),
                Status = row.GetInt("Status"),
                RemoteOperationObject = row.GetString("RemoteOperationObject"),
                RemoteOperationHash = row.GetString("RemoteOperationHash"),
            };
        }

        public static void SetTaskStatus(string connectionString, int delegatedTaskId, int status)
        {
            DBCache.db.ExecuteNonQueryP("update DelegatedTask set Status = ? where DelegatedTask_Idn = ?", status, delegatedTaskId);
        }

        /// <summary>
        /// Sets the status unless the task was cancelled (the scheduler's status 14).
        /// </summary>
        public static void SetTaskStatusPreservingCancel(int delegatedTaskId, int status)
        {
            DBCache.db.ExecuteNonQueryP("update DelegatedTask set Status = ? where DelegatedTask_Idn = ? and Status <> 14", status, delegatedTaskId);
        }

        public static void SetRemoteOperationInfo(string connectionString, int delegatedTaskId, string objectName, string hash)
        {
            DBCache.db.ExecuteNonQueryP("update DelegatedTask set RemoteOperationObject = ?, RemoteOperationHash = ? where DelegatedTask_Idn = ?", objectName, hash, delegatedTaskId);
        }

        /// <summary>
        /// Puts the delegated task's machines that wait for a network (PXE) start back in the queue.
        /// </summary>
        public static void ResetPXEHoldingQueue(string connectionString, int delegatedTaskId)
        {
            DBCache.db.ExecuteNonQueryP("update DelegatedTaskMachine set Status = ? where DelegatedTask_Idn = ? and Status = ?",
                (int)MACSTATUS.WAITING, delegatedTaskId, (int)MACSTATUS.DELAYED);
        }
    }

    public static class DelegatedMachine
    {
        /// <summary>
        /// The computers as the scheduler loads targets: COMPUTER_IDN, DISPLAYNAME, DEVICEID, TYPE, OSType, Version.
        /// </summary>
        public static DataTable LoadTargetMachinesByIds(int[] computerIds)
        {
            return DBCache.db.ExecuteDataTable("select c.Computer_Idn as COMPUTER_IDN, coalesce(c.DisplayName, c.DeviceName, '') as DISPLAYNAME, " +
                "coalesce(c.DeviceID, '') as DEVICEID, coalesce(c.Type, '') as TYPE, coalesce(o.OSType, '') as OSType, coalesce(o.Version, '') as Version " +
                "from Computer c left outer join Operating_System o on o.Computer_Idn = c.Computer_Idn where c.Computer_Idn in (" + GenericListTools.ListToCSV(computerIds) + ")");
        }

        public static void SetStatus(string connectionString, int delegatedTaskId, int computerId, int status, int retcode, DateTime when, string message, int stage)
        {
            if (DBCache.db.ExecuteNonQueryP("update DelegatedTaskMachine set Status = ?, RetCode = ?, StatusTime = ?, Message = ?, Stage = ? where DelegatedTask_Idn = ? and Computer_Idn = ?",
                status, retcode, when, message, stage, delegatedTaskId, computerId) == 0)
                DBCache.db.ExecuteInsert("DelegatedTaskMachine", new[] { "DelegatedTask_Idn", "Computer_Idn", "Status", "RetCode", "StatusTime", "Message", "Stage" },
                    delegatedTaskId, computerId, status, retcode, when, message, stage);
        }

        /// <summary>
        /// Gives the delegated task's working machines the status and return code; true when any changed.
        /// </summary>
        public static bool UpdateAllWorkingMachines(string connectionString, int delegatedTaskId, int status, int retcode)
        {
            return DBCache.db.ExecuteNonQueryP("update DelegatedTaskMachine set Status = ?, RetCode = ? where DelegatedTask_Idn = ? and Status in (?, ?)",
                status, retcode, delegatedTaskId, (int)MACSTATUS.ACTIVE, (int)MACSTATUS.WORKING) > 0;
        }
    }
}
