/*
 * Drives the console's task scheduler through a whole new task. A property sheet described by an
 * XML file names a plug-in page from this assembly, an idle handler presses the sheet's OK button
 * twice, and the test then checks the saved task, its package or script, and its target computers.
 * The page's static call log shows the order the scheduler follows: two OK attempts, then
 * validation, then commit with the task already given an ID. Each run uses its own database file
 * and rewrites the sheet file, deleting both afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace Plugin.TaskPages
{
    // A plug-in's task wizard page: it refuses OK until the task has a name, then gives the task its package (or, with
    // no package, a custom job's script).
    public class RepairGeneral : ScheduledTaskPanel
    {
        /// <summary>
        /// The test sets this before the sheet opens. A value above zero gives the task that
        /// package; zero makes the page save a script instead.
        /// </summary>
        public static int PackageId;
        public static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// The count includes the entry just added, so the first OK since Calls was cleared is
        /// refused and the sheet stays open. Every later OK goes through.
        /// </summary>
        public override bool OnOk()
        {
            Calls.Add("ok");
            if (Calls.Count(c => c == "ok") == 1)
                return false;
            if (PackageId > 0)
                ((SoftwareDistributionTask)Manager.Task).Package = new Package(PackageId);
            else
            {
                // Saved first so that it has an ID to give the task.
                EScript script = new EScript { Name = "Install security components" };
                script.SaveToDB();
                eTask.Script_Idn = script.ID;
            }
            return true;
        }

        public override void AfterValidation()
        {
            Calls.Add("validated " + eTask.Name);
        }

        public override void AfterCommit()
        {
            // Logs whether the task already has a database ID when commit ends; the test expects
            // True.
            Calls.Add("saved " + (Manager.Task.Id > 0));
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Tests
{
    [Collection("console")]
    public class TaskSchedulerTests : IDisposable
    {
        readonly string database = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// This file name must match the UI value the test gives the task.
        /// </summary>
        readonly string panels = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestRepairProperties.xml");

        public TaskSchedulerTests()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", database);
            // The sheet holds a single page, RepairGeneral, found by class name in this test
            // assembly's DLL.
            File.WriteAllText(panels, "<ldPropertySheet><Collection class=\"Plugin.TaskPages.RepairGeneral\" " +
                "assemblyName=\"CyviVia.ManagementSuite.WinConsole.Tests\" assemblyPath=\"CyviVia.ManagementSuite.WinConsole.Tests.dll\"/></ldPropertySheet>");
        }

        public void Dispose()
        {
            File.Delete(panels);
            File.Delete(database);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewTask_EditsTheTaskInTheSheetItsUINames_SavesItOnceThePagesAgree_ThenAddsTheTargets(bool customJob)
        {
            Plugin.TaskPages.RepairGeneral.Calls.Clear();
            CyviViaDatabase db = DBCache.db;
            foreach (string name in new[] { "PC1", "PC2" })
                db.ExecuteInsert("Computer", new[] { "DeviceName", "DeviceID" }, name, "{" + name + "}");
            db.ExecuteInsert("PACKAGE", new[] { "Name", "Type" }, "Repair package", 0);
            // The package inserted just above has the highest PACKAGE_IDN in the new database.
            Plugin.TaskPages.RepairGeneral.PackageId = customJob ? 0 : db.ExecuteScalar("select max(PACKAGE_IDN) from PACKAGE");
            ETask eTask = new ETask { Name = "Repair KB1", UI = "TestRepairProperties.xml", OwnerID = DBConsoleUser.CurrentUser.ID };

            int clicks = 0;
            // Past this point the handler stops clicking and closes every open modal form, last
            // listed first, so a sheet that never accepts cannot hang the test.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            EventHandler onIdle = null;
            onIdle = (s, e) =>
            {
                ldPropertySheetDialog sheet = Application.OpenForms.OfType<ldPropertySheetDialog>().FirstOrDefault(f => f.Visible);
                if (DateTime.Now > deadline)
                {
                    Application.Idle -= onIdle;
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToList())
                        open.Close();
                    return;
                }
                // Only two clicks: OnOk refuses the first and accepts the second.
                if (sheet == null || clicks >= 2)
                    return;
                clicks++;
                sheet.okButton.PerformClick();
            };
            Application.Idle += onIdle;
            int taskId;
            // NewTask shows the sheet and returns the saved task's ID, with both computers passed
            // as its targets.
            using (TaskSchedulerForm scheduler = (TaskSchedulerForm)Activator.CreateInstance(typeof(TaskSchedulerForm)))
                taskId = ((ISchedulerEx)scheduler).NewTask(eTask, db.ExecuteDataTable("select Computer_Idn from Computer").Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])).ToList());
            Application.Idle -= onIdle;

            Assert.True(taskId > 0);
            Assert.Equal(new[] { "ok", "ok", "validated Repair KB1", "saved True" }, Plugin.TaskPages.RepairGeneral.Calls);
            Assert.Equal("Repair KB1", db.ExecuteScalarP<string>("select TASK_NAME from LD_TASK where LD_TASK_IDN = ?", null, taskId));
            // coalesce turns a task with no package into 0, which matches PackageId in the
            // custom-job case.
            Assert.Equal(Plugin.TaskPages.RepairGeneral.PackageId, db.ExecuteScalarP("select coalesce(PACKAGE_IDN, 0) from LD_TASK where LD_TASK_IDN = ?", 0, new object[] { taskId }));
            // There is one LD_TASK_MACHINE row per target computer.
            Assert.Equal(2, db.ExecuteScalarP("select count(*) from LD_TASK_MACHINE where LD_TASK_IDN = ?", 0, new object[] { taskId }));
        }
    }
}
