// Stand-in for the data layer's older task API the consoles and the web API call: a new task of a task
// configuration, the scheduler's handler programs, targets by computer id, and task templates' targets.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>What a new task is made of: the task configuration it runs, its owner, name and week flags.</summary>
    public struct TASK_DATA
    {
        public int taskid;
        public int cfgid;
        public int consoleuserid;
        public string taskName;
        public int weekFlags;
    }

    /// <summary>A handler program of the scheduler (-1 when there is none).</summary>
    public struct SNAPIN_DATA
    {
        public int exeid;
    }

    /// <summary>The configuration of a policy an older agent kept.</summary>
    public struct POLICY_CFG_DATA
    {
    }

    public partial class TaskApi
    {
        /// <summary>The console user new tasks are made for.</summary>
        public int UserID { get; set; }

        /// <summary>The scheduler's handler program with the name; false (exeid -1) when there is none.</summary>
        public bool FindSnapin(string name, out SNAPIN_DATA snapin)
        {
            snapin.exeid = DBCache.db.ExecuteScalarP("select SCHEDULE_EXE_IDN from SCHEDULE_EXE where EXE_NAME = ?", -1, new object[] { name ?? "" });
            return snapin.exeid > 0;
        }

        /// <summary>Adds the task configuration; its id.</summary>
        public int AddTaskConfiguration(TASK_CFG_DATA data)
        {
            return new TaskTable(UserID).AddTaskConfiguration(data);
        }

        /// <summary>A new task of the configuration, owned by UserID unless the data names an owner; its id.</summary>
        public int AddTask(TASK_DATA data)
        {
            if (data.consoleuserid <= 0)
                data.consoleuserid = UserID;
            return Task.Add(DBCache.db, data);
        }

        /// <summary>Makes the computer a target of the task; false when there is no such computer.</summary>
        public bool AddMachineToTaskWithObjid(int taskId, int computerIdn)
        {
            if (DBCache.db.ExecuteScalarP("select count(*) from Computer where Computer_Idn = ?", 0, new object[] { computerIdn }) == 0)
                return false;
            new TaskTable(UserID).AddMachineToTask(taskId, computerIdn, TaskQuery.SourceMachine);
            return true;
        }
    }

    public static partial class TaskMachine
    {
        /// <summary>Makes the computers targets of the task, recorded as coming from the source kind.</summary>
        public static void AddComputersToTask(CyviViaDatabase db, int taskId, int[] computerIds, int sourceType, int flags)
        {
            TaskTable table = new TaskTable(db.ConnectionString);
            foreach (int computerId in computerIds ?? new int[0])
                table.AddMachineToTask(taskId, computerId, sourceType);
        }
    }

    public static partial class UnManagedApi
    {
        /// <summary>
        /// The devices discovered unmanaged nodes become once an agent is pushed to them: the computer of the node's
        /// name, added to the inventory when it is not there yet.
        /// </summary>
        public static bool TranslateUnManagedIds(CyviViaDatabase db, int[] unmanagedIds, out int[] computerIds)
        {
            List<int> ids = new List<int>();
            foreach (int unmanagedId in unmanagedIds ?? new int[0])
            {
                string name = db.ExecuteScalarP<string>("select NodeName from UnmanagedNodes where UnmanagedNodes_Idn = ?", null, unmanagedId);
                if (string.IsNullOrEmpty(name))
                    continue;
                int computerId = db.ExecuteScalarP("select Computer_Idn from Computer where DeviceName = ?", -1, new object[] { name });
                if (computerId <= 0)
                    computerId = db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName" }, name, name);
                ids.Add(computerId);
            }
            computerIds = ids.ToArray();
            return computerIds.Length == (unmanagedIds ?? new int[0]).Length;
        }
    }

    public static class ETargets
    {
        /// <summary>A target a task template keeps: a machine or a query, by its kind's name and id.</summary>
        public class Target
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
            public string machineIconType { get; set; }
            public string TypeOfTarget { get; set; }

            /// <summary>The task query kind the target stands for (a computer is SourceMachine).</summary>
            internal int QueryType
            {
                get
                {
                    string type = (TypeOfTarget ?? "").ToLowerInvariant();
                    if (type.Contains("machine") || type == "computer")
                        return TaskQuery.SourceMachine;
                    if (type.Contains("ldap"))
                        return TaskQuery.DalQueryType;
                    if (type.Contains("group"))
                        return TaskQuery.DatabaseDeviceGroupQueryType;
                    if (type.Contains("scope"))
                        return TaskQuery.DatabaseScopeQuery;
                    return TaskQuery.DbQueryType;
                }
            }
        }
    }
}

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>A query a task targets, as a row of LD_TASK_QUERY, saved with DB.Save.</summary>
    public class DBScheduledQueries : DBSaveable
    {
        public DBScheduledQueries()
        {
            ID = -1;
        }

        public DBScheduledQueries(int taskId, int queryType, int queryId) : this()
        {
            TaskId = taskId;
            QueryType = queryType;
            QueryId = queryId;
        }

        public int ID { get; set; }

        [EColumn("LD_TASK_IDN")]
        public int TaskId { get; set; }

        [EColumn("QUERY_TYPE")]
        public int QueryType { get; set; }

        [EColumn("QUERY_IDN")]
        public int QueryId { get; set; }

        public string IDColumnName
        {
            get { return "LD_TASK_QUERY_IDN"; }
        }

        public string TableName
        {
            get { return "LD_TASK_QUERY"; }
        }

        public void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
        }
    }
}
