// Stand-in for the console's scheduled-tasks tool (software distribution's task scheduler): it lists the core's
// tasks, edits a task in the property sheet its UI file names (the wizard pages plug-ins write), saves tasks through
// the software-distribution layer, schedules, starts and deletes them, and shows which tasks target given devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Task = CyviVia.ManagementSuite.Data.Task;
using TaskTable = CyviVia.ManagementSuite.SoftwareDistribution.Data.TaskTable;

namespace CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler
{
    /// <summary>
    /// The manager of a task's property sheet: OK lets every page check and take its values, saves the task, then
    /// tells the pages it was saved.
    /// </summary>
    public class ScheduledTaskPanelManager : PanelManager
    {
        private Hashtable _pages = new Hashtable();

        public ScheduledTaskPanelManager(Task task)
        {
            Task = task;
        }

        /// <summary>The task the sheet edits.</summary>
        public Task Task { get; private set; }

        public string TaskName
        {
            get { return Task.Name; }
        }

        /// <summary>Whether the user may only look at the task: OK then saves nothing.</summary>
        public bool ReadOnly { get; private set; }

        public ldPropertySheetDialog Dialog { get; set; }

        /// <summary>The sheet's title.</summary>
        public string Text
        {
            get { return Dialog == null ? null : Dialog.DialogTitle; }
            set
            {
                if (Dialog != null)
                    Dialog.DialogTitle = value;
            }
        }

        public void MakeReadOnly()
        {
            ReadOnly = true;
        }

        /// <summary>The sheet's page of the type, or null.</summary>
        public T FindPanel<T>() where T : class
        {
            return _pages.Values.OfType<T>().FirstOrDefault();
        }

        public bool OnLoad(Hashtable hashTable)
        {
            _pages = hashTable;
            return true;
        }

        public bool OnOk(Hashtable hashTable)
        {
            if (ReadOnly)
                return Close(DialogResult.Cancel);
            List<PanelObject> pages = Pages();
            foreach (PanelObject page in pages)
            {
                if (!page.OnOk())
                {
                    Dialog.SelectPanel(page);
                    return false;
                }
            }
            foreach (ScheduledTaskPanel page in pages.OfType<ScheduledTaskPanel>())
                page.AfterValidation();
            try
            {
                // A task that runs a script (a custom job) in place of a package is saved as the data layer's plain task.
                if (Task._eTask.packageid <= 0 && Task._eTask.package == null && Task._eTask.script != null)
                    Task.GetTaskFromData(Task._eTask, Task._taskTable.ConsoleUserIdn).Commit();
                else
                    Task.Commit();
            }
            catch (Exception e)
            {
                RollingLog.Log("Saving task {0} failed: {1}", TaskName, e);
                StyledForm.StyledMessageBox.Show(e.Message, Text ?? TaskName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            foreach (ScheduledTaskPanel page in pages.OfType<ScheduledTaskPanel>())
                page.AfterCommit();
            return Close(DialogResult.OK);
        }

        public bool OnApply(Hashtable hashTable)
        {
            return false;
        }

        public bool OnCancel(Hashtable hashTable)
        {
            return Close(DialogResult.Cancel);
        }

        private bool Close(DialogResult result)
        {
            Dialog.DialogResult = result;
            Dialog.Close();
            return true;
        }

        /// <summary>The pages in the order of the sheet's tree.</summary>
        private List<PanelObject> Pages()
        {
            List<PanelObject> pages = new List<PanelObject>();
            AddPages(Dialog.ldPropertySheetCtrl.treeView.Nodes, pages);
            return pages;
        }

        private void AddPages(TreeNodeCollection nodes, List<PanelObject> pages)
        {
            foreach (TreeNode node in nodes)
            {
                PanelObject page = _pages[node.Tag] as PanelObject;
                if (page != null)
                    pages.Add(page);
                AddPages(node.Nodes, pages);
            }
        }
    }

    /// <summary>A page of a task's property sheet.</summary>
    public class ScheduledTaskPanel : PanelObject
    {
        public ScheduledTaskPanelManager Manager
        {
            get { return PanelManager as ScheduledTaskPanelManager; }
        }

        /// <summary>The task's row the page edits.</summary>
        public ETask eTask
        {
            get { return Manager == null ? null : Manager.Task._eTask; }
        }

        public T FindPanel<T>() where T : class
        {
            return Manager == null ? null : Manager.FindPanel<T>();
        }

        /// <summary>Called once every page has taken its values, before the task is saved.</summary>
        public virtual void AfterValidation()
        {
        }

        /// <summary>Called once the task is saved.</summary>
        public virtual void AfterCommit()
        {
        }
    }

    /// <summary>The scheduled tasks tool.</summary>
    public class TaskSchedulerForm : ToolForm, IScheduler, ISchedulerEx
    {
        /// <summary>The kinds of task the tool makes for other tools.</summary>
        public enum NewTaskType
        {
            SWD = 0,
        }

        private readonly ListView _tasks = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };

        /// <summary>Raised when a task the tool was asked to schedule has been scheduled.</summary>
        public event EventHandler NotifyTaskDefined;

        public TaskSchedulerForm()
        {
            Text = "Scheduled tasks";
            foreach (string column in new[] { "Task", "Owner", "Type", "Status", "Start", "Targets" })
                _tasks.Columns.Add(column, column == "Task" ? 260 : 110);
            ToolStrip bar = new ToolStrip { Dock = DockStyle.Top };
            bar.Items.Add("Properties", null, (s, e) => EditSelected());
            bar.Items.Add("Schedule", null, (s, e) => ScheduleSelected());
            bar.Items.Add("Start now", null, (s, e) => StartSelected());
            bar.Items.Add("Delete", null, (s, e) => DeleteSelected());
            bar.Items.Add("Refresh", null, (s, e) => FillTasks());
            _tasks.DoubleClick += (s, e) => EditSelected();
            Controls.Add(_tasks);
            Controls.Add(bar);
        }

        private static int ConsoleUserId
        {
            get { return Global.MainForm != null && Global.MainForm.User != null ? Global.MainForm.User.ID : DBConsoleUser.CurrentUser.ID; }
        }

        protected override void OnInitialize()
        {
            FillTasks();
        }

        protected override void OnRefresh()
        {
            FillTasks();
        }

        /// <summary>Lists the core's tasks with their owner, status, start and number of targets.</summary>
        private void FillTasks()
        {
            _tasks.BeginUpdate();
            _tasks.Items.Clear();
            foreach (ETask task in new TaskTable(ConsoleUserId).GetAllTasks().OrderBy(t => t.Name))
            {
                int targets = DBCache.db.ExecuteScalarP("select count(*) from LD_TASK_MACHINE where LD_TASK_IDN = ?", 0, new object[] { task.ID });
                DateTime? start = DBCache.db.ExecuteScalarP<DateTime?>("select coalesce(Next_Start, Initial_Start) from LD_TASK where LD_TASK_IDN = ?", null, task.ID);
                ListViewItem item = new ListViewItem(new[]
                {
                    task.Name, task.Owner ?? Convert.ToString(task.OwnerID), task.TaskType.ToString(), ((STATUS)task.taskStatus).ToString(),
                    start.HasValue && start.Value > DateTime.MinValue ? start.Value.ToString("g") : "", targets.ToString(),
                });
                item.Tag = task.ID;
                _tasks.Items.Add(item);
            }
            _tasks.EndUpdate();
        }

        private int SelectedTaskId
        {
            get { return _tasks.SelectedItems.Count == 0 ? 0 : (int)_tasks.SelectedItems[0].Tag; }
        }

        public void SelectTask(int taskId)
        {
            foreach (ListViewItem item in _tasks.Items)
            {
                item.Selected = (int)item.Tag == taskId;
                if (item.Selected)
                    item.EnsureVisible();
            }
        }

        /// <summary>Edits the new task in its property sheet; the id it was saved with, or 0 when the user cancelled.</summary>
        public int NewTask(ETask eTask)
        {
            return NewTask(eTask, null);
        }

        /// <summary>As NewTask, then makes the devices its targets.</summary>
        public int NewTask(ETask eTask, List<int> targets)
        {
            Task task = new SoftwareDistributionTask(eTask);
            if (!EditTask(task))
                return 0;
            if (targets != null && targets.Count > 0)
                task.AddMachines(targets.ToArray());
            FillTasks();
            SelectTask(task.Id);
            return task.Id;
        }

        /// <summary>Opens the task's property sheet, the panel XML its UI names; true when the task was saved.</summary>
        private bool EditTask(Task task)
        {
            string panelXml = FindPanelXml(task._eTask.UI);
            if (panelXml == null)
            {
                RollingLog.Log("TaskSchedulerForm: no property pages '{0}' for task {1}", task._eTask.UI, task.Name);
                StyledForm.StyledMessageBox.Show(string.Format("The task's property pages ({0}) are not installed.", task._eTask.UI), Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }
            using (ldPropertySheetDialog dialog = new ldPropertySheetDialog())
            {
                ScheduledTaskPanelManager manager = new ScheduledTaskPanelManager(task) { Dialog = dialog };
                dialog.panelManager = manager;
                dialog.DialogTitle = task.Name;
                dialog.LoadXML(panelXml);
                return dialog.ShowDialog(this) == DialogResult.OK;
            }
        }

        /// <summary>The text of a task's UI file: beside the console or beside one of the loaded plug-ins.</summary>
        private static string FindPanelXml(string uiFile)
        {
            if (string.IsNullOrEmpty(uiFile))
                return null;
            IEnumerable<string> folders = new[] { AppDomain.CurrentDomain.BaseDirectory }
                .Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location)).Select(a => Path.GetDirectoryName(a.Location)));
            string file = folders.Distinct().Select(f => Path.Combine(f, uiFile)).FirstOrDefault(File.Exists);
            return file == null ? null : File.ReadAllText(file);
        }

        private void EditSelected()
        {
            if (SelectedTaskId <= 0)
                return;
            Task task = new SoftwareDistributionTask(SelectedTaskId, ConsoleUserId);
            if (EditTask(task))
                FillTasks();
        }

        /// <summary>Selects the task and asks when it is to run; once scheduled, NotifyTaskDefined is raised.</summary>
        public void SelectAndScheduleTask(int taskId)
        {
            FillTasks();
            SelectTask(taskId);
            if (ScheduleSelected())
                NotifyTaskDefined?.Invoke(this, EventArgs.Empty);
        }

        private bool ScheduleSelected()
        {
            int taskId = SelectedTaskId;
            if (taskId <= 0)
                return false;
            using (Form form = new Form { Text = "Schedule task", Size = new Size(320, 140), StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                DateTimePicker start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Location = new Point(12, 12), Width = 280 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(136, 60) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(216, 60) };
                form.Controls.AddRange(new Control[] { start, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(this) != DialogResult.OK)
                    return false;
                Task task = new Task(taskId, ConsoleUserId);
                task.SetStartTime(start.Value, Task.RescheduleType.All);
                task.Commit();
            }
            FillTasks();
            SelectTask(taskId);
            return true;
        }

        private void StartSelected()
        {
            if (SelectedTaskId <= 0)
                return;
            new Task(SelectedTaskId, ConsoleUserId).StartNow(Global.MainForm != null ? Global.MainForm.CurrentCore : DBCache.db.CoreName, ConsoleUserId);
            FillTasks();
        }

        private void DeleteSelected()
        {
            if (SelectedTaskId <= 0)
                return;
            new Task(SelectedTaskId, ConsoleUserId).Delete();
            FillTasks();
        }

        /// <summary>Shows the tasks that target the devices and how each ran there.</summary>
        public void LaunchDiagnostics(List<Computer> computers)
        {
            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            foreach (string column in new[] { "Device", "Task", "Status", "Result", "Time" })
                list.Columns.Add(column, 120);
            foreach (Computer computer in computers)
            {
                foreach (DataRow row in DBCache.db.ExecuteDataTableP("select t.TASK_NAME, m.MAC_STATUS, m.RETCODE_MESSAGE, m.STATUS_TIME from LD_TASK_MACHINE m, LD_TASK t " +
                    "where m.LD_TASK_IDN = t.LD_TASK_IDN and m.COMPUTER_IDN = ? order by t.TASK_NAME", computer.ID).Rows)
                {
                    list.Items.Add(new ListViewItem(new[]
                    {
                        computer.DisplayName, Convert.ToString(row[0]), row[1] is DBNull ? "" : ((MACSTATUS)Convert.ToInt32(row[1])).ToString(),
                        Convert.ToString(row[2]), Convert.ToString(row[3]),
                    }));
                }
            }
            Form form = new Form { Text = "Targeted jobs", Size = new Size(640, 360) };
            form.Controls.Add(list);
            form.Show(this);
        }

        /// <summary>A new software distribution task of the package with the default delivery method; its id.</summary>
        public static int CreateNewDefaultSWDTask(PackageSummary package)
        {
            int methodId = DefaultDeliveryMethod.Instance(ETask.TaskTypeEnum.PUSH_AND_PULL).DefaultDM.Id;
            if (methodId < 1)
                methodId = DeliveryMethodFactory.CreatePSPMethod(package.Name).Id;
            return TaskFactory.GetInstance().CreateTask(package.Name, ConsoleUserId, package.Id, methodId);
        }

        /// <summary>Asks for a package and makes a new task of it targeting the devices, then shows it in the tool.</summary>
        public static int CreateNewSWDTask(int consoleUserId, NewTaskType type, List<int> computerIds)
        {
            DataTable packages = DBCache.db.ExecuteDataTable("select PACKAGE_IDN, Name from PACKAGE order by Name");
            using (Form form = new Form { Text = "New software distribution task", Size = new Size(360, 320), StartPosition = FormStartPosition.CenterParent })
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name", ValueMember = "PACKAGE_IDN", DataSource = packages };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() != DialogResult.OK || list.SelectedValue == null)
                    return 0;
                int taskId = CreateNewDefaultSWDTask(PackageSummary.GetInstance(new Package(Convert.ToInt32(list.SelectedValue))));
                if (taskId > 0 && computerIds != null && computerIds.Count > 0)
                    new Task(taskId, consoleUserId).AddMachines(computerIds.ToArray());
                TaskSchedulerForm tool = FormMain.GetTool(typeof(TaskSchedulerForm).FullName) as TaskSchedulerForm;
                if (tool != null)
                {
                    tool.FillTasks();
                    tool.SelectTask(taskId);
                }
                return taskId;
            }
        }
    }
}
