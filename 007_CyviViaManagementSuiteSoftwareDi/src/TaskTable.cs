using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// The data layer's task table, handing on the tasks it finds as business objects for its console user.
    /// </summary>
    public class TaskTable : SoftwareDistribution.Data.TaskTable
    {
        public TaskTable()
        {
        }

        public TaskTable(int consoleUserIdn) : base(consoleUserIdn)
        {
        }

        public TaskTable(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// The task with the id; null when there is none.
        /// </summary>
        public Task GetTask(int taskId)
        {
            ETask task = FindTask(taskId);
            return task == null ? null : Task.GetTaskFromData(task, ConsoleUserIdn);
        }

        /// <summary>
        /// The custom script a script task runs.
        /// </summary>
        public string GetTaskScriptName(int taskId)
        {
            ETask task = FindTask(taskId);
            return task == null ? null : task.ScriptName;
        }

        public Task GetSoftwareDistributionTask(int taskId)
        {
            return new SoftwareDistributionTask(taskId, ConnectionString, ConsoleUserIdn);
        }

        public MACHINE_DATA[] GetMachines(int taskId)
        {
            return TaskMachine.GetMachines(DBCache.db, taskId);
        }
    }
}
