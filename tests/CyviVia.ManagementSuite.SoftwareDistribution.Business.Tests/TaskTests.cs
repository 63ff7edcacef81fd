using System;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.GlobalScheduler;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Scheduled tasks as the console's task scheduler makes them (through the task API, TaskFactory), and as the
    /// scheduler resolves, runs and reports them.
    /// </summary>
    public class TaskTests : CoreDatabase
    {
        readonly CoreServer share = new CoreServer();
        readonly int alpha, bravo, charlie;
        readonly ITask tasks = TaskFactory.GetInstance();

        public TaskTests()
        {
            alpha = AddComputer("ALPHA");
            bravo = AddComputer("BRAVO");
            charlie = AddComputer("CHARLIE");
            share.Answer("/cyvivia/files/npp.8.6.Installer.exe", (request, body) => "MZ");
        }

        int NewTask(string name)
        {
            IPackage package = PackageFactory.CreateExePackage("Notepad++ 8.6", "Text editor", "http://" + share.Address + "/cyvivia/files/npp.8.6.Installer.exe");
            IDeliveryMethod method = DeliveryMethodFactory.CreatePushMethod("Push at night");
            return tasks.CreateTask(name, 1, package.Id, method.Id);
        }

        /// <summary>
        /// A task is made for a package and delivery method, targeted by id, name and device id, started, and
        /// deleted.
        /// </summary>
        [Fact]
        public void TaskIsCreatedTargetedStartedAndDeleted()
        {
            int taskId = NewTask("Install Notepad++");
            Assert.True(tasks.AddTargetsByIdn(taskId, new[] { alpha }));
            Assert.True(tasks.AddTargetsByName(taskId, new[] { "BRAVO" }));
            string charlieDevice = Core.ExecuteScalarP<string>("select DeviceID from Computer where Computer_Idn = ?", null, charlie);
            Assert.True(tasks.AddTargetsByDeviceId(taskId, new[] { charlieDevice }));

            tasks.StartTask(taskId);

            IndividualTaskStatus status = tasks.GetTaskStatus(taskId);
            Assert.Equal("Install Notepad++", status.TaskName);
            Assert.True(TaskStatus.IsActive(status.TaskStatusInt));
            Assert.Equal(new[] { "ALPHA", "BRAVO", "CHARLIE" }, tasks.GetTaskMachineStatus(taskId).Select(m => m.MachineName).OrderBy(n => n));
            Assert.False(tasks.IsTaskComplete(taskId));
            Assert.Equal(new[] { "Install Notepad++" }, tasks.FindAllTasks("Install Notepad++", 1, ETask.TaskTypeEnum.Unknown).Select(t => t.Name));

            tasks.DeleteTask(taskId);
            Assert.Empty(tasks.FindAllTasks("Install Notepad++", 1, ETask.TaskTypeEnum.Unknown));
        }

        /// <summary>
        /// A saved inventory query: the devices whose name starts with the letter.
        /// </summary>
        static int NewQuery(string name, string letter)
        {
            EQuery query = new EQuery { Name = name, Filter = "Computer.DeviceName like '" + letter + "%'" };
            query.SaveToDB();
            return query.ID;
        }

        /// <summary>
        /// The task's targets as the console lists them (a target of the kind its row says, with its status),
        /// and a database query added as a target and removed again.
        /// </summary>
        [Fact]
        public void TargetsAreListedByKindAndQueriesAddedAndRemoved()
        {
            int taskId = NewTask("Install Notepad++");
            tasks.AddTargetsByIdn(taskId, new[] { alpha });
            int query = NewQuery("B devices", "B");
            TargetQuery byQuery = new TargetQuery(Core.ConnectionString, 1, new MACHINE_DATA(), false, query, "B devices");
            byQuery.AddToTask(taskId);

            Target[] listed = tasks.TaskMachines(taskId).Select(m => Target.Get(Core.ConnectionString, 1, m, 0, "", ETask.QueryType.Computer, false)).ToArray();
            TargetMachine machine = Assert.IsType<TargetMachine>(Assert.Single(listed));
            Assert.Equal("ALPHA", machine.Name);
            Assert.Equal("Waiting", machine.Status);
            Assert.Equal(new[] { query }, new Task(taskId, Core.ConnectionString, 1).TargetedQueries().Select(q => q.Id));

            new TargetQuery(Core.ConnectionString, 1, new MACHINE_DATA { taskid = taskId }, false, query, "B devices").DeleteFromTask();
            Assert.Empty(new Task(taskId, Core.ConnectionString, 1).TargetedQueries());
        }

        /// <summary>
        /// The scheduler resolves the task's query into the devices it finds, which become its targets.
        /// </summary>
        [Fact]
        public void SchedulerResolvesTheTasksQueryIntoTargets()
        {
            int taskId = NewTask("Install Notepad++");
            tasks.AddTargetsByIdn(taskId, new[] { alpha });
            Assert.True(tasks.AddTargetsByQuery(taskId, NewQuery("B and C devices", "B")));
            Core.ExecuteNonQueryP("update Query set Filter = ? where Name = ?", "Computer.DeviceName like 'B%' or Computer.DeviceName like 'C%'", "B and C devices");
            // The console user sees all machines (scope 2), and the task runs in that user's scope, as the task's
            // properties set it.
            Core.ExecuteInsert("ConsoleUserScope", new[] { "ConsoleUser_Idn", "Scope_Idn" }, 1, 2);
            ETask task = tasks.FindTask(taskId);
            task.ScopeUser_Idn = 1;
            task.SaveToDB();

            Assert.True(new ScheduledQueryResolution().ResolveTask(Core.ConnectionString, taskId));

            Assert.Equal(new[] { "ALPHA", "BRAVO", "CHARLIE" }, tasks.GetTaskMachineStatus(taskId).Select(m => m.MachineName).OrderBy(n => n));
        }

        /// <summary>
        /// A query that fails to resolve (its filter names a column that does not exist) leaves the task's other
        /// queries to resolve into targets.
        /// </summary>
        [Fact]
        public void SchedulerResolvesTheOtherQueriesWhenOneFails()
        {
            int taskId = NewTask("Install Notepad++");
            int broken = NewQuery("Broken", "B");
            Core.ExecuteNonQueryP("update Query set Filter = ? where Name = ?", "Computer.NoSuchColumn = 1", "Broken");
            Assert.True(tasks.AddTargetsByQuery(taskId, broken));
            Assert.True(tasks.AddTargetsByQuery(taskId, NewQuery("B devices", "B")));
            Core.ExecuteInsert("ConsoleUserScope", new[] { "ConsoleUser_Idn", "Scope_Idn" }, 1, 2);
            ETask task = tasks.FindTask(taskId);
            task.ScopeUser_Idn = 1;
            task.SaveToDB();

            Assert.True(new ScheduledQueryResolution().ResolveTask(Core.ConnectionString, taskId));

            Assert.Equal(new[] { "BRAVO" }, tasks.GetTaskMachineStatus(taskId).Select(m => m.MachineName));
        }

        /// <summary>
        /// A machine is allowed only when it passes the prerequisite of every package: a dependency whose
        /// prerequisite no machine passes leaves none allowed, whatever the package's own prerequisite finds.
        /// </summary>
        [Fact]
        public void NoMachineIsAllowedWhenADependencysPrerequisiteFindsNone()
        {
            int taskId = NewTask("Install Notepad++");
            Package package = new Package(tasks.FindTask(taskId).package.ID);
            Package runtime = new Package(PackageFactory.CreateExePackage("Runtime", "Runtime", "http://" + share.Address + "/cyvivia/files/npp.8.6.Installer.exe").Id);
            runtime.PrereqQueryId = NewQuery("Z devices", "Z");
            Assert.True(runtime.Commit());
            package.PrereqQueryId = NewQuery("B devices", "B");
            Assert.True(package.Commit());
            new PackageRelationships(null).AddOneDependentRelationship(package.Id, runtime.Id);
            Core.ExecuteInsert("ConsoleUserScope", new[] { "ConsoleUser_Idn", "Scope_Idn" }, 1, 2);

            var allowed = TaskAllowedMachines.GetAllowedMachinesList(taskId);

            Assert.Null(allowed.allowedMachinesArray);
            Assert.True(allowed.AreThereAnyPreReqs);
        }

        /// <summary>
        /// A code of the mapping facility for a task whose package has no return code template maps by the built-in
        /// template of its type.
        /// </summary>
        [Fact]
        public void CodeOfTheMappingFacilityForAPackageWithoutTemplateMapsByTheBuiltInTemplate()
        {
            int taskId = NewTask("Install Notepad++");
            Core.ExecuteNonQueryP("update PACKAGE set ReturnCodeTemplate_Idn = null where PACKAGE_IDN = ?", tasks.FindTask(taskId).package.ID);
            Assert.Equal((int)MACSTATUS.NOTPENDING, ReturnCodeTemplateItem.MapReturnCodeToMacStatus(taskId, (3509 << 16) | 0));
        }

        /// <summary>
        /// The scheduler reports each device's result and log, the console reads the task's status,
        /// summaries and counts, and the scheduler cancels the task.
        /// </summary>
        [Fact]
        public void SchedulerReportsResultsThatTheConsoleSummarizes()
        {
            int taskId = NewTask("Install Notepad++");
            tasks.AddTargetsByIdn(taskId, new[] { alpha, bravo });
            tasks.StartTask(taskId);
            GlobalSchedulerServerApi scheduler = new GlobalSchedulerServerApi();

            Assert.True(scheduler.SetTaskMachineStatus(Core.ConnectionString, taskId, alpha, (int)MACSTATUS.DONE, 0));
            Assert.True(scheduler.SetTaskMachineStatus(Core.ConnectionString, taskId, bravo, (int)MACSTATUS.FAILED, 1603));
            scheduler.SaveTaskMachineLog(Core.ConnectionString, taskId, bravo, "msiexec returned 1603");

            IndividualTaskMachineStatus[] machines = tasks.GetTaskMachineStatus(taskId).OrderBy(m => m.MachineName).ToArray();
            Assert.Equal(new[] { (int)MACSTATUS.DONE, (int)MACSTATUS.FAILED }, machines.Select(m => (int)m.TaskMachineStatusInt));
            Assert.Equal("1603", machines[1].TaskMachineRetCode);
            Assert.Equal("msiexec returned 1603", new TaskLog().ReadLog(taskId, bravo));
            Assert.Equal(new[] { "Install Notepad++" }, TaskSummaries.GetUserTasks(1, 1).Select(t => t.Name));

            scheduler.CancelTask(Core.ConnectionString, taskId);
            Assert.True(scheduler.IsTaskCanceled(Core.ConnectionString, taskId));
        }

        /// <summary>
        /// The console's task summary counts and lists the tasks started within the period, given in days or in hours.
        /// </summary>
        [Fact]
        public void TaskSummaryTakesTheTasksStartedWithinThePeriod()
        {
            int taskId = NewTask("Install Notepad++");
            tasks.AddTargetsByIdn(taskId, new[] { alpha });
            tasks.StartTask(taskId);
            Core.ExecuteNonQueryP("update LD_TASK set LAST_START = dateadd(hour, -30, getdate()) where LD_TASK_IDN = ?", taskId);
            Func<int, ChartTimePeriod, int> counted = (time, period) => tasks.TaskCountsByConsoleUser(1, time, period, Task.TaskSummaryType.UNKNOWN).Sum(s => s.SummaryTypeCount);

            Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { counted(2, ChartTimePeriod.Days), counted(1, ChartTimePeriod.Days), counted(36, ChartTimePeriod.Hours), counted(24, ChartTimePeriod.Hours) });
            Assert.Equal(new[] { taskId }, tasks.TasksByConsoleUser(1, 2, ChartTimePeriod.Days, Task.TaskSummaryType.UNKNOWN).Select(t => t.ID));
            Assert.Empty(tasks.TasksByConsoleUser(1, 24, ChartTimePeriod.Hours, Task.TaskSummaryType.UNKNOWN));
        }

        public override void Dispose()
        {
            share.Dispose();
            base.Dispose();
        }
    }
}
