// Stand-in for the patch business layer's task helpers: the core tasks of patch and security management (definition
// download by vaminer, antivirus definition approval, repair), created through software distribution's task classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using Task = CyviVia.ManagementSuite.Data.Task;
using TaskTable = CyviVia.ManagementSuite.SoftwareDistribution.Data.TaskTable;

namespace CyviVia.ManagementSuite.PatchBiz.Tasks
{
    public static class TaskHelper
    {
        public const string VaMinerSnapin = "vaminer";
        public const string VaMinerExe = "vaminer.exe";
        public const string AVDefPusherSnapin = "avdefpusher";
        public const string AVDefPusherExe = "avdefpusher.exe";

        private static int User
        {
            get { return DBConsoleUser.CurrentUser.ID; }
        }

        /// <summary>The core task configuration of a program (added when missing); its ID, or -1.</summary>
        private static int RegisterSnapin(string configName, string exeName, string parameters)
        {
            TaskTable table = new TaskTable(User);
            int id = parameters == null ? table.FindTaskConfigurationByName(configName, exeName) : -1;
            if (id > 0)
                return id;
            return table.AddTaskConfiguration(new TASK_CFG_DATA { exeid = TaskTable.GetScheduleExeId(exeName), szCfgName = configName, sParams = System.Text.Encoding.UTF8.GetBytes(parameters ?? "") });
        }

        /// <summary>Registers the definition download program (vaminer) as a core task; its configuration's ID.</summary>
        public static int RegisterVaMinerSnapin()
        {
            return RegisterSnapin(VaMinerSnapin, VaMinerExe, null);
        }

        /// <summary>A core task (no targets) of a program with its own settings; the task's ID, or -1.</summary>
        private static int CreateSnapinTask(string taskName, string snapin, string exeName, string settings)
        {
            try
            {
                int configId = RegisterSnapin(taskName, exeName, settings ?? "");
                Task task = CustomScripts.ScheduleNoTargetTask(taskName, snapin, User);
                DBCache.db.ExecuteNonQueryP("UPDATE LD_TASK SET LD_Task_Config_Idn = ? WHERE LD_TASK_IDN = ?", configId, task.Id);
                return task.Id;
            }
            catch (Exception e)
            {
                RollingLog.Log("TaskHelper: creating task {0} failed: {1}", taskName, e.Message);
                return -1;
            }
        }

        /// <summary>A task that downloads definitions with the given download settings (their XML).</summary>
        public static int CreateVaMinerTask(string taskName, string settingsXml)
        {
            return CreateSnapinTask(taskName, VaMinerSnapin, VaMinerExe, settingsXml);
        }

        /// <summary>A task that approves the downloaded antivirus definitions for the devices.</summary>
        public static int CreateAVDefPusherTask(string taskName)
        {
            return CreateSnapinTask(taskName, AVDefPusherSnapin, AVDefPusherExe, "");
        }

        /// <summary>The antivirus definition approval tasks there are.</summary>
        public static ArrayList GetAVDefPusherTasks()
        {
            ArrayList tasks = new ArrayList();
            foreach (DataRow row in DBCache.db.ExecuteDataTableP("SELECT LD_TASK_IDN FROM LD_TASK WHERE ScriptName = ? ORDER BY TASK_NAME", AVDefPusherSnapin).Rows)
                tasks.Add(new Task(Convert.ToInt32(row[0]), User));
            return tasks;
        }

        /// <summary>
        /// A repair task for the definitions: a custom job that runs the scanner's repair of them on the devices that
        /// detect them (those given, else all). Returns the task's ID, or -1.
        /// </summary>
        internal static int CreateRepairTask(ArrayList vulnerabilities, IList<int> computerIdns)
        {
            List<string> vulIds = vulnerabilities.Cast<object>().Select(Vulnerability.IdnOf).Select(Vulnerability.Find)
                .Where(v => v != null).Select(v => v.Vul_ID).Distinct().ToList();
            if (vulIds.Count == 0)
                return -1;
            string scriptName = "Repair " + string.Join(" ", vulIds.Take(3)) + (vulIds.Count > 3 ? " ..." : "");
            foreach (char c in Path.GetInvalidFileNameChars())
                scriptName = scriptName.Replace(c, '_');
            string scripts = Path.Combine(DB.SetupPath, "Scripts");
            Directory.CreateDirectory(scripts);
            File.WriteAllText(Path.Combine(scripts, scriptName + ".ini"),
                "[MACHINES_WIN]\r\nREMEXEC0=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/> /repair " + string.Join(",", vulIds) + "\r\n");
            TaskTable table = new TaskTable(User);
            Task task = new Task(table.ScheduleCustomScript(scriptName), User);
            task.Name = scriptName;
            List<int> targets = Vulnerability.GetAffectedComputerIDsScoped(vulnerabilities, null, computerIdns);
            if (targets.Count > 0)
                task.AddMachines(targets.ToArray());
            task.Commit();
            return task.Id;
        }
    }
}
