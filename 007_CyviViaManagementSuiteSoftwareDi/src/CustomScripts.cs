/*
 * Lists the scripts available to a user through the core's software distribution web service, and
 * schedules script or no-target tasks. GetAllScripts builds the service address from coreName and
 * passes along whether the user has OSD rights. Each scheduling method gets a task ID from
 * TaskTable, wraps it in a Task, sets the task's name and commits it.
 */
using System.Collections;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.Core;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class CustomScripts
    {
        protected const string _inventoryScannerScriptName = "inventoryscanner";

        public static ArrayList GetAllScripts(string coreName, int userId)
        {
            ArrayList returnValue = new ArrayList();

            Business.Core.SoftwareDistribution sd = new Business.Core.SoftwareDistribution();
            // The service address is built by inserting coreName into a fixed path.
            sd.Url = string.Format("http://{0}/cyvivia/managementsuite/core/core.anonymous/softwaredistribution.asmx", coreName);

            User user = new User(userId);
            string[] scripts = sd.ListAvailableScripts(userId, user.HasOSDRights());
            foreach (string script in scripts)
                returnValue.Add(script);

            return returnValue;
        }

        /// <summary>
        /// connectionString is ignored; only the core name and user are used.
        /// </summary>
        public static ArrayList GetAllScripts(string coreName, string connectionString, int userId)
        {
            return GetAllScripts(coreName, userId);
        }

        public static Task ScheduleInventoryScan(int userId)
        {
            TaskTable tasks = new TaskTable(userId);
            int taskId = tasks.ScheduleCustomScript(_inventoryScannerScriptName);

            Task task = new Task(taskId, userId);
            // The localized name is set after scheduling and saved only by the following Commit.
            task.Name = L10n.GetString("TaskName.InventoryScan");
            task.Commit();
            return task;
        }

        public static Task ScheduleNoTargetTask(string taskName, string snapinName, int userId)
        {
            TaskTable tasks = new TaskTable(userId);
            int taskId = tasks.DoScheduleNoTargetTask(taskName, snapinName);

            Task task = new Task(taskId, userId);
            task.Name = taskName;
            task.Commit();
            return task;
        }
    }
}
