/*
 * Creates, finds, schedules, starts and targets software distribution tasks on behalf of console
 * users. Overloads that take names first resolve them to ids, through queries on DBCache.db or the
 * list of delivery method types, and then call the id-based private helpers. Operations that take
 * only a task id first read the task's owner from LD_TASK and load a SoftwareDistributionTask
 * under that owner before changing it; the ones that take a console user id load it under that id
 * instead. Status, target and chart queries pass straight through to TaskDataAccess, TaskMachine
 * and ChartHelper, and their results are wrapped into lists. The class has no fields, so each call
 * reads what it needs from the database again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Information.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Queries;
using System.IO;
using CyviVia.ManagementSuite.Shared;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Messaging;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Most members are explicit ITask implementations, so callers reach them only through an ITask
    /// reference; only FindTask and the FindAll methods can be called on the class itself.
    /// </summary>
    public class TaskScheduler : ITask
    {
        int ITask.CreateTaskNoPrePost(string taskName, int iConsoleUserIdn, int iPackageIdn, int iDeliveryMethodIdn, int iAgentSettingsIdn, int iRebootSettingsIdn)
        {
            // The only creation path that attaches agent and reboot settings; it takes no pre or
            // post package.
            return InternalCreateTaskNoPrePost(taskName, iConsoleUserIdn, iPackageIdn, iDeliveryMethodIdn, iAgentSettingsIdn, iRebootSettingsIdn);
        }

        int ITask.CreateTask(string taskName, int iConsoleUserIdn, int iPackageIdn, int iDeliveryMethodIdn)
        {
            // Goes through the six-argument InternalCreateTask with pre and post package ids of 0,
            // which that method treats as no package.
            return InternalCreateTask(taskName, iConsoleUserIdn, iPackageIdn, iDeliveryMethodIdn);
        }

        int ITask.CreateTask(string taskName, int iConsoleUserIdn, int iPrePackageIdn, int iMainPackageIdn, int iPostPackageIdn, int iDeliveryMethodIdn)
        {
            return InternalCreateTask(taskName, iConsoleUserIdn, iPrePackageIdn, iMainPackageIdn, iPostPackageIdn, iDeliveryMethodIdn);
        }

        int ITask.CreateTask(string taskName, string consoleUser, string package, string deliveryMethod)
        {
            // The lookups run in order (user, package, delivery method), and each one throws when
            // its name is not found, so a bad user name stops the call before any package query
            // runs and no task is created.
            int iConsoleUserIdn = InternalConsoleUserNameIdFromConsoleUserName(consoleUser);
            int iPackageIdn = InternalPackageIdFromPackageName(package);
            int iDeliveryMethodIdn = InternalDeliveryMethodIdFromDeliveryMethodName(deliveryMethod);

            return InternalCreateTask(taskName, iConsoleUserIdn, iPackageIdn, iDeliveryMethodIdn);
        }

        int ITask.CreateTask(string taskName, string consoleUser, string prepackage, string mainpackage, string postpackage, string deliveryMethod)
        {
            int iPrePackageIdn = 0;
            int iMainPackageIdn = 0;
            int iPostPackageIdn = 0;

            int iConsoleUserIdn = InternalConsoleUserNameIdFromConsoleUserName(consoleUser);

            // A null or empty pre or post package name leaves its id at 0, so no pre or post
            // package is attached; the main package name is always looked up and must exist.
            if (!string.IsNullOrEmpty(prepackage))
                iPrePackageIdn = InternalPackageIdFromPackageName(prepackage);

            iMainPackageIdn = InternalPackageIdFromPackageName(mainpackage);

            if(!string.IsNullOrEmpty(postpackage))
                iPostPackageIdn = InternalPackageIdFromPackageName(postpackage);

            int iDeliveryMethodIdn = InternalDeliveryMethodIdFromDeliveryMethodName(deliveryMethod);

            return InternalCreateTask(taskName, iConsoleUserIdn, iPrePackageIdn, iMainPackageIdn, iPostPackageIdn, iDeliveryMethodIdn);
        }

        public ETask FindTask(int taskid)
        {
            ETask eTask = new ETask();

            // Returns exactly what ETask.Find yields for the id; no other check is made here.
            eTask = ETask.Find(taskid);

            return eTask;
        }

        /// <summary>
        ///   Finds all tasks based on given parameters.
        /// </summary>
        /// <param name= "taskName">task name. Leave it empty to find all tasks. If a taskName is given
        /// which doesnot match any name, then the collection will be empty. If a 
        /// null value or empty string is provided, then taskName is not considered in the query</param>
        /// <param name="consoleUserId">consoleUserId of the Task Client, this is the id of the person who 
        ///  is running the task</param>
        /// <param name="taskType"> type of task. Typically the enumeration is passed in. 
        /// If zero is passed in it is a null value and the query will not match on typ</param>
        public List<ETask> FindAllTasks(string taskName, int consoleUserId, ETask.TaskTypeEnum taskType)
        {
            // Every task is loaded and then filtered in memory; a null table result is returned to
            // the caller as null, not as an empty list.
            List<ETask> eTasks = new TaskTable().GetAllTasks();

            if (eTasks == null)
            {
                return null;
            }

            // The admin check runs once, before filtering, instead of once per task inside the
            // delegate.
            bool bIsAdmin = new User(consoleUserId).HasAdminRights();

            Func<ETask, bool> IsAllowed = delegate(ETask eTask)
            {
                // TaskTypeEnum.Unknown turns the type filter off; any other value needs an exact
                // match, so asking for Push keeps only tasks whose TaskType is Push.
                if (taskType != ETask.TaskTypeEnum.Unknown && taskType != eTask.TaskType)
                    return false;

                // The name filter is skipped for a null or empty taskName; otherwise ContainsAll
                // on the task name decides.
                if (string.IsNullOrEmpty(taskName) || eTask.Name.ContainsAll(taskName))
                {
                    // Admins see every task that passed the filters; other users see only tasks
                    // they own and tasks whose owner id is 1. For example, non-admin user 7 sees
                    // tasks owned by 7 or 1 but not a task owned by 9.
                    if (bIsAdmin || eTask.OwnerIDAsInt == consoleUserId || eTask.OwnerIDAsInt == 1)
                    {
                        return true;
                    }
                }

                return false;
            };

            return eTasks.Where(eTask => IsAllowed(eTask)).ToList();
        }

        /// <summary>
        ///  This always returns the Policy tasks. 
        /// </summary>
        /// <param name= "taskName">task name. Leave it empty to find all tasks. If a taskName is given
        /// which doesnot match any name, then the collection will be empty. If a 
        /// null value or empty string is provided, then taskName is not considered in the query</param>
        /// <param name="consoleUserId">consoleUserId of the Task Client, this is the id of the person who 
        ///  is running the task</param>
        public List<ETask> FindAllPolicyTasks(string taskName, int consoleUserId)
        {
            return FindAllTasks(taskName, consoleUserId, ETask.TaskTypeEnum.Policy);
        }

        /// <summary>
        ///  This returns the Policy (but only those supported by push operation) tasks. 
        /// </summary>
        /// <param name= "taskName">task name. Leave it empty to find all tasks. If a taskName is given
        /// which doesnot match any name, then the collection will be empty. If a 
        /// null value or empty string is provided, then taskName is not considered in the query</param>
        /// <param name="consoleUserId">consoleUserId of the Task Client, this is the id of the person who 
        ///  is running the task</param>
        public List<ETask> FindAllPolicySupportedPushTasks(string taskName, int consoleUserId)
        {
            // The type comparison is an exact match, so PolicySupportedByPush and Policy give
            // separate result sets; one does not include the other.
            return FindAllTasks(taskName, consoleUserId, ETask.TaskTypeEnum.PolicySupportedByPush);
        }

        /// <summary>
        ///  This always returns the Push tasks. 
        /// </summary>
        /// <param name= "taskName">task name. Leave it empty to find all tasks. If a taskName is given
        /// which doesnot match any name, then the collection will be empty. If a 
        /// null value or empty string is provided, then taskName is not considered in the query</param>
        /// <param name="consoleUserId">consoleUserId of the Task Client, this is the id of the person who 
        ///  is running the task</param>
        public List<ETask> FindAllPushTasks(string taskName, int consoleUserId)
        {
            return FindAllTasks(taskName, consoleUserId, ETask.TaskTypeEnum.Push);
        }

        void ITask.DeleteTask(int taskId)
        {
            ETask eTask = FindTask(taskId);

            // Removes the ETask that FindTask loaded for this id.
            eTask.DeleteFromDB();
        }

        void ITask.SetStartTime(int iTaskIdn, DateTime time, Task.RescheduleType type, int iConsoleUserIdn)
        {
            // The task is loaded under the console user id passed in, not under the task owner.
            InternalSetStartTime(iTaskIdn, time, type, iConsoleUserIdn);
        }

        void ITask.StartTask(int iTaskId)
        {
            InternalStartTask(iTaskId);
        }

        void ITask.StartTask(string taskName)
        {
            // The name is resolved against TASK_NAME in LD_TASK, and the call throws when no task
            // has that name.
            int iTaskId = TaskIdFromTaskName(taskName);

            InternalStartTask(iTaskId);
        }

        void ITask.StartTask(int iTaskIdn, int iConsoleUserIdn)
        {
            // Starts the task under the caller's console user id; the single-argument overloads
            // use the owner's id read from LD_TASK.
            InternalStartTask(iTaskIdn, iConsoleUserIdn);
        }

        void ITask.StartTask(string taskName, int iConsoleUserIdn)
        {
            int iTaskId = TaskIdFromTaskName(taskName);

            InternalStartTask(iTaskId, iConsoleUserIdn);
        }

        bool ITask.AddTargetsByIdn(int iTaskIdn, int[] iTargets)
        {
            return InternalAddTargets(iTaskIdn, iTargets);
        }

        bool ITask.AddTargetsByIdn(string taskName, int[] iTargets)
        {
            int iTaskId = TaskIdFromTaskName(taskName);

            return InternalAddTargets(iTaskId, iTargets);
        }

        bool ITask.AddTargetsByName(int iTaskIdn, string[] targetNames)
        {
            // Names that match no computer are dropped without an error, so the array passed on
            // can be shorter than targetNames, or empty.
            int[] iComputerIds = ComputerIdsFromComputerNames(targetNames);

            return InternalAddTargets(iTaskIdn, iComputerIds);
        }

        bool ITask.AddTargetsByName(string taskName, string[] targetNames)
        {
            int iTaskId = TaskIdFromTaskName(taskName);

            int[] iComputerIds = ComputerIdsFromComputerNames(targetNames);

            return InternalAddTargets(iTaskId, iComputerIds);
        }

        bool ITask.AddTargetsByDeviceId(int iTaskIdn, string[] targetDeviceIds)
        {
            // Device ids are matched the same way as names: case-insensitively, and unmatched ids
            // are dropped.
            int[] iComputerIds = ComputerIdsFromComputerDeviceIds(targetDeviceIds);

            return InternalAddTargets(iTaskIdn, iComputerIds);
        }

        bool ITask.AddTargetsByDeviceId(string taskName, string[] targetDeviceIds)
        {
            int iTaskId = TaskIdFromTaskName(taskName);

            int[] iComputerIds = ComputerIdsFromComputerDeviceIds(targetDeviceIds);

            return InternalAddTargets(iTaskId, iComputerIds);
        }

        bool ITask.AddTargetsByQuery(int iTaskIdn, int iQueryIdn)
        {
            // Stores a database query as the task's target rather than a fixed list of computers.
            return InternalAddDbQuery(iTaskIdn, iQueryIdn);
        }

        bool ITask.AddTargetsByQuery(string taskName, int iQueryIdn)
        {
            int iTaskId = TaskIdFromTaskName(taskName);

            return InternalAddDbQuery(iTaskId, iQueryIdn);
        }

        bool ITask.AddTargetsByLDAPQuery(int iTaskIdn, int iQueryIdn)
        {
            // Stores an LDAP query as the task's target and commits the task.
            return InternalAddLDAPQuery(iTaskIdn, iQueryIdn);
        }

        bool ITask.AddTargetsByLDAPQuery(string taskName, int iQueryIdn)
        {
            int iTaskId = TaskIdFromTaskName(taskName);

            return InternalAddLDAPQuery(iTaskId, iQueryIdn);
        }

        int ITask.AddLdapObjects(int iTaskIdn, ApmObject[] apmObjects)
        {
            return InternalAddLDAPObjects(iTaskIdn, apmObjects);
        }

        int ITask.AddLdapObjects(string taskName, ApmObject[] apmObjects)
        {
            int iTaskId = TaskIdFromTaskName(taskName);

            return InternalAddLDAPObjects(iTaskId, apmObjects);
        }

        int ITask.PackageIdFromPackageName(string packageName)
        {
            return InternalPackageIdFromPackageName(packageName);
        }

        int ITask.DeliveryMethodIdFromDeliveryMethodName(string deliveryMethodName)
        {
            return InternalDeliveryMethodIdFromDeliveryMethodName(deliveryMethodName);
        }

        int ITask.ConsoleUserNameIdFromConsoleUserName(string consoleUserName)
        {
            return InternalConsoleUserNameIdFromConsoleUserName(consoleUserName);
        }

        [Obsolete("Obsoleted: Use EnableWakeOnline passing WakeupType as parameter")]
        bool ITask.EnableWakeOnline(int iTaskIdn, bool bEnable)
        {
            // Maps the old flag onto the enum (true to Immediately, false to Off); the cast to
            // ITask is required because the enum overload is an explicit interface member.
            return ((ITask)this).EnableWakeOnline(iTaskIdn, bEnable ? WakeupType.Immediately : WakeupType.Off);
        }

        bool ITask.EnableWakeOnline(int iTaskIdn, WakeupType type)
        {
            try
            {
                ETask task = FindTask(iTaskIdn);

                // Only wakeMachines is changed before Modify writes the task back.
                task.wakeMachines = type;

                // Success means Modify reported more than zero; any exception, including one from
                // loading a missing task, comes back as false.
                return task.Modify() > 0;
            }
            catch
            {
                return false;
            }
        }

        MACHINE_DATA[] ITask.TaskMachines(int iTaskIdn)
        {
            // Reads the machine rows through the shared DBCache.db connection.
            return TaskMachine.GetMachines(DBCache.db, iTaskIdn);
        }

        bool ITask.GetTaskMachineDataTurboOnly(int taskid, int objid, out MACHINE_DATA macData)
        {
            // A new TaskApi is created on every call; macData is whatever that API writes to its
            // out parameter.
            TaskApi api = new TaskApi();
            return api.GetTaskMachineDataTurboOnly(taskid, objid, out macData);
        }

        bool ITask.IsTaskComplete(int iTaskIdn)
        {
            return TaskDataAccess.IsTaskComplete(iTaskIdn);
        }

        List<IndividualTaskMachineStatus> ITask.GetTaskMachineStatus(int iTaskIdn)
        {
            return TaskDataAccess.GetTaskMachineStatus(iTaskIdn);
        }

        IndividualTaskStatus ITask.GetTaskStatus(int iTaskIdn)
        {
            return TaskDataAccess.GetTaskStatus(iTaskIdn);
        }

        IndividualTaskStatus ITask.GetTaskStatus(int iTaskIdn, int iConsoleUserId)
        {
            return TaskDataAccess.GetTaskStatus(iTaskIdn, iConsoleUserId);
        }

        bool ITask.ModifyTaskOptions(int iTaskId, int iConsoleUserId, ETask.TaskTypeEnum type, PolicyOperationMode mode)
        {
            // Any exception while loading, editing or committing the task is swallowed, and the
            // method then returns false.
            try
            {
                SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskId, iConsoleUserId);

                if (task == null)
                {
                    return false;
                }

                // probably shouldn't do or allow this operation but if caller
                // passed in no changes then that's ok.
                if (type != ETask.TaskTypeEnum.Unknown)
                {
                    // Unknown leaves the stored task type unchanged.
                    task._eTask.TaskType = type;
                }
                
                if (mode != PolicyOperationMode.Unknown)
                {
                    // Unknown leaves the stored policy mode unchanged; the mode is written into
                    // ClientPolicy.PolicyInfo on the loaded task.
                    task._eTask.ClientPolicy.PolicyInfo.Mode = mode;
                }

                // Both edits reach the database only through this Commit.
                task.Commit();

                return true;
            }
            catch
            {
            }
            
            return false;
        }

        List<SchedulerTargetMachine2> ITask.GetTaskTargets(int iTaskId)
        {
            // Ids of zero or below return an empty list without querying the database.
            if (iTaskId <= 0)
            {
                return new List<SchedulerTargetMachine2>();    
            }
            MACHINE_DATA[] taskMachines = TaskMachine.GetMachines(DBCache.db, iTaskId);
            // A null or empty machine array becomes an empty list, so callers never receive null
            // from these target queries.
            if (taskMachines == null || taskMachines.Count() <= 0)
                return new List<SchedulerTargetMachine2>();
            return taskMachines.Select(m => new SchedulerTargetMachine2(m)).ToList();
        }

        List<SchedulerTargetMachine2> ITask.GetTaskTargetsByComputers(System.Collections.Generic.List<int> computerIds)
        {
            // Only a null list is short-circuited; an empty list is still passed on to
            // TaskMachine.GetTasksByComputer.
            if (computerIds == null)
            {
                return new List<SchedulerTargetMachine2>();
            }
            MACHINE_DATA[] taskMachines = TaskMachine.GetTasksByComputer(computerIds);
            if (taskMachines == null || taskMachines.Count() <= 0)
                return new List<SchedulerTargetMachine2>();
            return taskMachines.Select(m => new SchedulerTargetMachine2(m)).ToList();
        }

        List<SchedulerTargetMachine2> ITask.GetTaskTargetsByReturnCode(int iRetCode)
        {
            // Any return code value is passed on as is; there is no range check.
            MACHINE_DATA[] taskMachines = TaskMachine.GetMachinesByRetCode(iRetCode);
            if (taskMachines == null || taskMachines.Count() <= 0)
                return new List<SchedulerTargetMachine2>();
            return taskMachines.Select(m => new SchedulerTargetMachine2(m)).ToList();
        }

        List<RESTfulTaskSummaryData> ITask.TaskCountsByConsoleUser(int iConsoleUser, 
                                                                    int iTimeDelta,
                                                                    ChartTimePeriod timePeriod,
                                                                    Task.TaskSummaryType type)
        {
            try
            {
                // A period of Unknown defaults to hours.
                if (ChartTimePeriod.Unknown == timePeriod)
                {
                    timePeriod = ChartTimePeriod.Hours;
                }

                // we grant console user to see all tasks
                int tempUser = new User(iConsoleUser).HasAdminRights() ? -1 : iConsoleUser;
                // tempUser is -1 for admins and the caller's own id otherwise, and ChartHelper
                // receives it in place of the user id.
                DataTable results = ChartHelper.GetTaskLastHoursChartSummaryData(tempUser, iTimeDelta, timePeriod);
                // Each summary type comes from the row's position in the table, not from a column:
                // the first row becomes (TaskSummaryType)0, the third (TaskSummaryType)2, so
                // ChartHelper's row order has to follow the enum order. The projection is deferred
                // and runs only at ToList, which is still inside the try block.
                var dataSet = results.AsEnumerable().Select(row => 
                    new RESTfulTaskSummaryData { LocalizedSummaryTypeName = row.GetString(@"ItemName"), 
                                                SummaryTypeCount = row.GetInt(@"ItemValue"),
                                                SummaryType = (Task.TaskSummaryType)results.Rows.IndexOf(row),
                                                SummaryTypeColor = row.GetInt(@"ItemColor")});

                // Default returns everything, but we want to filter for a specific status
                if (Task.TaskSummaryType.UNKNOWN == type)
                {
                    return dataSet.ToList();
                }
                else
                {
                    // Keeps only the rows whose position-based type equals the requested type,
                    // usually at most one row.
                    return dataSet.Where(s => s.SummaryType == type).ToList();
                }
            }
            catch (Exception e)
            {
                // Failures are logged together with the console user id, and an empty list is
                // returned instead of the exception.
                RollingLog.Log("TaskScheduler.TaskCountsByConsoleUser: Got an exception trying to get task counts for console user: [{0}], exception was: [{1}]", iConsoleUser, e.Message);
                return new List<RESTfulTaskSummaryData>();
            }
        }

        List<ETask> ITask.TasksByConsoleUser(int iConsoleUser, int iTimeDelta, ChartTimePeriod timePeriod, Task.TaskSummaryType type)
        {
            try
            {
                if (ChartTimePeriod.Unknown == timePeriod)
                {
                    timePeriod = ChartTimePeriod.Hours;
                }

                // we grant console user to see all tasks
                int tempUser = new User(iConsoleUser).HasAdminRights() ? -1 : iConsoleUser;

                // ChartHelper supplies task ids, and each id is loaded with its own ETask.Find
                // call, so n ids cost n lookups.
                return ChartHelper.GetTaskSummaryDataByType(tempUser, type, iTimeDelta, timePeriod).Select(id => ETask.Find(id)).ToList();
            }
            catch (Exception e)
            {
                RollingLog.Log("TaskScheduler.TaskCountsByConsoleUser: Got an exception trying to get tasks for console user: [{0}], exception was: [{1}]", iConsoleUser, e.Message);
                return new List<ETask>();
            }
        }

        /// <summary>
        /// Keeps only the tasks linked to the computer whose ClientPolicy.PolicyInfo.ItemType
        /// exactly equals componentType.
        /// </summary>
        List<ETask> ITask.TasksByComputer(int iComputerId, PolicyItemType componentType)
        {
            return ETask.GetAssociatedTasksByComputerId(iComputerId).Where(eTask => eTask.ClientPolicy.PolicyInfo.ItemType == componentType).ToList();
        }

        /// <summary>
        /// Loads the task under its owner's id and hands the computer ids to AddMachines. Returns
        /// true whenever nothing throws; a failure comes back as a new Exception that carries only
        /// the original message.
        /// </summary>
        private bool InternalAddTargets(int iTaskIdn, int[] iTargets)
        {
            try
            {
                int iConsoleUserIdn = TaskOwnerFromTaskIdn(iTaskIdn);

                SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskIdn, iConsoleUserIdn);

                task.AddMachines(iTargets);

                return true;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        private bool InternalAddTargets(int iTaskIdn, int iQueryIdn)
        {
            try
            {
                int iConsoleUserIdn = TaskOwnerFromTaskIdn(iTaskIdn);

                SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskIdn, iConsoleUserIdn);
                task._eTask.queryIdn = iQueryIdn;
                task.Commit();

                return true;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Loads the task under its owner, sets the database query target, then commits; errors
        /// surface as a plain Exception with the original message.
        /// </summary>
        private bool InternalAddDbQuery(int iTaskIdn, int iQueryIdn)
        {
            try
            {
                int iConsoleUserIdn = TaskOwnerFromTaskIdn(iTaskIdn);

                SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskIdn, iConsoleUserIdn);

                task.TargetDbQuery(iQueryIdn);
                task.Commit();

                return true;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same sequence as InternalAddDbQuery, but the target is an LDAP query id.
        /// </summary>
        private bool InternalAddLDAPQuery(int iTaskIdn, int iLdapQueryIdn)
        {
            try
            {
                int iConsoleUserIdn = TaskOwnerFromTaskIdn(iTaskIdn);

                SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskIdn, iConsoleUserIdn);

                task.TargetLdapQuery(iLdapQueryIdn);
                task.Commit();

                return true;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Has no try block, so exceptions from the owner lookup or from AddLdapObjects reach the
        /// caller unchanged; the return value is whatever AddLdapObjects reports.
        /// </summary>
        private int InternalAddLDAPObjects(int iTaskIdn, ApmObject[] objs)
        {
            int iConsoleUserIdn = TaskOwnerFromTaskIdn(iTaskIdn);

            SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskIdn, iConsoleUserIdn);

            return task.AddLdapObjects(objs);
        }

        private MemoryStream GetMemoryStreamFromLDAPQueryID(int id)
        {
            byte[] tag = System.BitConverter.GetBytes(1498497606);
            byte[] stream_id = System.BitConverter.GetBytes(id);

            MemoryStream stream = new MemoryStream(32);
            stream.Write(tag, 0, 4);
            stream.Write(stream_id, 0, 4);

            return stream;
        }

        /// <summary>
        /// The caller's console user id is used twice: to load the task and again as the user
        /// passed to SetStartTime.
        /// </summary>
        private void InternalSetStartTime(int iTaskIdn, DateTime time, Task.RescheduleType type, int iConsoleUserIdn)
        {
            SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskIdn, iConsoleUserIdn);
            task.SetStartTime(time, type, iConsoleUserIdn);
            task.Commit();
        }

        private void InternalStartTask(int iTaskId)
        {
            // Without a user id, the task owner from LD_TASK stands in for the caller.
            int iConsoleUserIdn = TaskOwnerFromTaskIdn(iTaskId);

            InternalStartTask(iTaskId, iConsoleUserIdn);
        }

        private void InternalStartTask(int iTaskId, int iConsoleUserId)
        {
            try
            {
                SoftwareDistributionTask task = new SoftwareDistributionTask(iTaskId, iConsoleUserId);

                // Sets the start to now for the core named by DBCache.db and applies it with
                // RescheduleType.All; only Commit saves it.
                task.SetStartNow(DBCache.db.CoreName, Task.RescheduleType.All, iConsoleUserId);
                task.Commit();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        private int InternalCreateTaskNoPrePost(string taskName, int iConsoleUserIdn, int iPackageIdn, int iDeliveryMethodIdn, int iAgentSettingsIdn, int iRebootSettingsIdn)
        {
            // Every argument is checked before anything is read or written, in a fixed order that
            // decides which message is reported: an empty name together with user id 0 reports the
            // name error.
            if (string.IsNullOrEmpty(taskName))
            {
                throw new System.Exception("Failed to create task, task name is empty.");
            }

            if (iConsoleUserIdn < 1)
            {
                throw new System.Exception("Failed to create task, invalid console user id.");
            }

            if (iPackageIdn < 1)
            {
                throw new System.Exception("Failed to create task, invalid main package id.");
            }
            
            if (iDeliveryMethodIdn < 1)
            {
                throw new System.Exception("Failed to create task, invalid delivery method id.");
            }

            if (iAgentSettingsIdn < 1)
            {
                throw new System.Exception("Failed to create task, invalid agent settings id.");
            }

            if (iRebootSettingsIdn < 1)
            {
                throw new System.Exception("Failed to create task, invalid reboot settings id.");
            }

            SoftwareDistributionTask task = new SoftwareDistributionTask(iConsoleUserIdn);

            // Client policy info is created before the two settings are added to its RunInfo.
            task.AddNewClientPolicyInfo();

            // Add our agent setting
            task._eTask.ClientPolicy.RunInfo.AddSetting("AgentBehavior", InternalGetAgentSettingGUID(iAgentSettingsIdn));
            // The reboot settings id is resolved through the same AgentBehavior lookup as the
            // agent settings id; either lookup throws for an unknown id before anything is
            // committed.
            task._eTask.ClientPolicy.RunInfo.AddSetting("ob:RebootBehavior", InternalGetAgentSettingGUID(iRebootSettingsIdn));

            task.Name = taskName;
            task.Package = new Package(iPackageIdn);
            task.DeliveryMethod = new DeliveryMethod(iDeliveryMethodIdn);

            // Runs after the name, package and delivery method are set, so the client policy info
            // is refreshed from those values.
            task.UpdateClientPolicyInfo();

            task.Commit();

            // The id is read after Commit, once the task has been saved.
            return task.Id;
        }

        private string InternalGetAgentSettingGUID(int iAgentSettingIdn)
        {
            // The id is bound to the ? placeholder, and the Guid comes from the first row
            // returned.
            const string AGENTBEHAVIORGUID_SQL = "select Guid from AgentBehavior WITH(NOLOCK) where AgentBehavior_Idn = ?";

            DataTable totalDT = DBCache.db.ExecuteDataTableP(AGENTBEHAVIORGUID_SQL, iAgentSettingIdn);

            if (totalDT == null || totalDT.Rows == null || totalDT.Rows.Count < 1)
            {
                string error = string.Format("Unable to find agent setting with an ID of ({0})", iAgentSettingIdn);
                throw new System.Exception(error);
            }
            else
            {
                return totalDT.Rows[0].GetString("Guid");
            }
        }

        private int InternalCreateTask(string taskName, int iConsoleUserIdn, int iPackageIdn, int iDeliveryMethodIdn)
        {
            // Pre and post package ids of 0 mean no pre or post package; the six-argument overload
            // attaches one only when its id is above 0.
            return InternalCreateTask(taskName, iConsoleUserIdn, 0, iPackageIdn, 0, iDeliveryMethodIdn);
        }

        private int InternalCreateTask(string taskName, int iConsoleUserIdn, int iPrePackageIdn, int iMainPackageIdn, int iPostPackageIdn, int iDeliveryMethodIdn)
        {
            try
            {
                // These checks run inside the try, so their messages reach the caller through the
                // same rethrow, unchanged.
                if (string.IsNullOrEmpty(taskName))
                {
                    throw new System.Exception("Failed to create task, task name is empty.");
                }

                if (iConsoleUserIdn < 1)
                {
                    throw new System.Exception("Failed to create task, invalid console user id.");
                }

                if (iMainPackageIdn < 1)
                {
                    throw new System.Exception("Failed to create task, invalid main package id.");
                }

                if (iDeliveryMethodIdn < 1)
                {
                    throw new System.Exception("Failed to create task, invalid delivery method id.");
                }

                SoftwareDistributionTask task = new SoftwareDistributionTask(iConsoleUserIdn);
                task.Name = taskName;
                task.Package = new Package(iMainPackageIdn);
                // In this path the client policy info is added after the name and main package are
                // set, and before the pre, post and delivery settings.
                task.AddNewClientPolicyInfo();

                // Only ids above zero attach a pre or post package, which is why the name-based
                // overload passes 0 for an omitted one.
                if (iPrePackageIdn > 0)
                {
                    task.PreTaskPackage = new Package(iPrePackageIdn);
                }

                if (iPostPackageIdn > 0)
                {
                    task.PostTaskPackage = new Package(iPostPackageIdn);
                }

                task.DeliveryMethod = new DeliveryMethod(iDeliveryMethodIdn);

                task.UpdateClientPolicyInfo();

                task.Commit();

                return task.Id;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        private int InternalConsoleUserNameIdFromConsoleUserName(string consoleUserName)
        {
            // Every console user is loaded and matched in memory, because the stored names may
            // carry a prefix that a SQL equality test would not remove.
            const string CONSOLEUSERNAMEID_SQL = "select ConsoleUser_Idn, UserName from ConsoleUser WITH(NOLOCK)";
            int consoleUserIdn = 0;

            DataTable totalDT = DBCache.db.ExecuteDataTable(CONSOLEUSERNAMEID_SQL);

            // An empty console user table throws at once, before any matching.
            if (totalDT == null || totalDT.Rows == null || totalDT.Rows.Count < 1)
            {
                string error = string.Format("Unable to find console user with a name of ({0})", consoleUserName);
                throw new System.Exception(error);
            }

            try
            {
                foreach (DataRow row in totalDT.Rows)
                {
                    string userName = row.GetString("UserName");

                    // A prefix before a backslash is removed: "DOMAIN\admin" becomes "admin". Only
                    // the second segment is kept, so "A\B\C" becomes "B".
                    if (userName.Contains('\\'))
                    {
                        userName = userName.Split('\\')[1];
                    }

                    // The match ignores case and the first matching row wins. A null
                    // consoleUserName throws on ToLower, and that error is rethrown with its
                    // message.
                    if (!string.IsNullOrEmpty(userName) && userName.ToLower() == consoleUserName.ToLower())
                    {
                        consoleUserIdn = row.GetInt("ConsoleUser_Idn");
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }

            // consoleUserIdn stays 0 when no row matched, and that case is reported as not found.
            if (consoleUserIdn == 0)
            {
                string error = string.Format("Error unable to find console user name {0}.", consoleUserName);
                throw new System.Exception(error);
            }

            return consoleUserIdn;
        }

        private int TaskOwnerFromTaskIdn(int iTaskIdn)
        {
            // Reads the owning console user of a task; the caller gets an exception if no row
            // exists for the id.
            const string TASKIDFROMTASKNAMEID_SQL = "select CONSOLEUSER_IDN from LD_TASK WITH(NOLOCK) where LD_TASK_IDN = ?";

            DataTable taskOwnerDT = DBCache.db.ExecuteDataTableP(TASKIDFROMTASKNAMEID_SQL, iTaskIdn);
            if (taskOwnerDT == null || taskOwnerDT.Rows == null || taskOwnerDT.Rows.Count < 1)
            {
                string error = string.Format("Unable to find a task with an id of ({0})", iTaskIdn);
                throw new System.Exception(error);
            }

            return taskOwnerDT.Rows[0].GetInt("CONSOLEUSER_IDN");
        }

        private int TaskIdFromTaskName(string taskName)
        {
            // The name must match TASK_NAME exactly through the bound parameter; if several tasks
            // share a name, the first row returned is used.
            const string TASKIDFROMTASKNAMEID_SQL = "select LD_TASK_IDN from LD_TASK WITH(NOLOCK) where TASK_NAME = ?";

            DataTable taskIdFromTaskIdnDT = DBCache.db.ExecuteDataTableP(TASKIDFROMTASKNAMEID_SQL, taskName);
            if (taskIdFromTaskIdnDT == null || taskIdFromTaskIdnDT.Rows == null || taskIdFromTaskIdnDT.Rows.Count < 1)
            {
                string error = string.Format("Unable to find a task with a name of ({0})", taskName);
                throw new System.Exception(error);
            }

            return taskIdFromTaskIdnDT.Rows[0].GetInt("LD_TASK_IDN");
        }

        private int[] ComputerIdsFromComputerNames(string[] computerNames)
        {
            // All computers are loaded with DisplayName lowercased in SQL, and the input names are
            // lowercased too, so "PC-01" matches a stored "pc-01". Two computers with the same
            // display name both add their ids, and a null entry in computerNames throws on
            // ToLower.
            const string COMPUTERIDFROMCOMPUTERNAMEID_SQL = "select Computer_Idn, LOWER(DisplayName) as DisplayName from Computer WITH(NOLOCK)";

            DataTable computerIdFromTaskIdnDT = DBCache.db.ExecuteDataTable(COMPUTERIDFROMCOMPUTERNAMEID_SQL);
            if (computerIdFromTaskIdnDT == null || computerIdFromTaskIdnDT.Rows == null || computerIdFromTaskIdnDT.Rows.Count < 1)
            {
                string error = string.Format("Error finding computer ids from computer names.");
                throw new System.Exception(error);
            }

            string[] arrayOfLowercaseComputerNames = Array.ConvertAll(computerNames, x => x.ToLower());

            List<int> idList = new List<int>();
            foreach (DataRow dr in computerIdFromTaskIdnDT.Rows)
            {
                // Contains scans the lowercased array for each row, so the cost grows with rows
                // times names.
                if (arrayOfLowercaseComputerNames.Contains(dr.GetString("DisplayName")))
                {
                    idList.Add(dr.GetInt("Computer_Idn"));
                }
            }

            return idList.ToArray();
        }

        private int[] ComputerIdsFromComputerDeviceIds(string[] computerDeviceIds)
        {
            // Same approach as ComputerIdsFromComputerNames, but matching lowercased DeviceId
            // values.
            const string COMPUTERIDFROMCOMPUTERNAMEID_SQL = "select Computer_Idn, LOWER(DeviceId) as DeviceId from Computer WITH(NOLOCK)";

            DataTable computerIdFromTaskIdnDT = DBCache.db.ExecuteDataTable(COMPUTERIDFROMCOMPUTERNAMEID_SQL);
            if (computerIdFromTaskIdnDT == null || computerIdFromTaskIdnDT.Rows == null || computerIdFromTaskIdnDT.Rows.Count < 1)
            {
                string error = string.Format("Error finding computer ids from device ids.");
                throw new System.Exception(error);
            }

            string[] arrayOfLowercaseDeviceIds = Array.ConvertAll(computerDeviceIds, x => x.ToLower());

            List<int> idList = new List<int>();
            foreach (DataRow dr in computerIdFromTaskIdnDT.Rows)
            {
                if (arrayOfLowercaseDeviceIds.Contains(dr.GetString("DeviceId")))
                {
                    idList.Add(dr.GetInt("Computer_Idn"));
                }
            }

            return idList.ToArray();
        }

        private int InternalPackageIdFromPackageName(string packageName)
        {
            // The package name must match NAME exactly through the bound parameter; if several
            // packages share it, the first row's id is returned.
            const string PACKAGEIDFROMPACKAGENAME_SQL = "select PACKAGE_IDN from PACKAGE WITH(NOLOCK) where NAME = ?";

            DataTable packageIdFromPackageNameDT = DBCache.db.ExecuteDataTableP(PACKAGEIDFROMPACKAGENAME_SQL, packageName);
            if (packageIdFromPackageNameDT == null || packageIdFromPackageNameDT.Rows == null || packageIdFromPackageNameDT.Rows.Count < 1)
            {
                string error = string.Format("Unable to find package with a name of ({0})", packageName);
                throw new System.Exception(error);
            }

            return packageIdFromPackageNameDT.Rows[0].GetInt("PACKAGE_IDN");
        }

        private int InternalDeliveryMethodIdFromDeliveryMethodName(string deliveryMethodName)
        {
            // Every delivery method type is walked, and its Filter is set to Unfiltered before
            // GetMethods is called on it.
            DeliveryMethodTypes[] deliveryMethodTypes = DeliveryMethodTypes.GetTypes(DBCache.db.ConnectionString);
            foreach (DeliveryMethodTypes dmt in deliveryMethodTypes)
            {
                dmt.Filter = VIEW_FILTERS.Unfiltered;
                foreach (DeliveryMethod dm in dmt.GetMethods())
                {
                    // Returns the id of the first method whose name matches ignoring case, across
                    // all types; only when nothing matches does the loop end and the exception
                    // below is thrown.
                    if (dm.Name.ToLower() == deliveryMethodName.ToLower())
                    {
                        return dm.Id;
                    }
                }
            }

            string error = string.Format("Unable to find delivery method with a name of ({0})", deliveryMethodName);
            throw new System.Exception(error);
        }
    }
}
