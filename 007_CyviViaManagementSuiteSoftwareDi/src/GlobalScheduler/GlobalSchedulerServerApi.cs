/*
 * Routes task-status calls from the global scheduler over COM to one of two stores, chosen by task
 * id. Ids that DelegatedTask.IsDelegatedTask accepts are first mapped with TaskIdToDelegatedTaskId
 * and then handled through DelegatedTask or DelegatedMachine. Most of those calls also receive the
 * caller's connection string. Other ids go to TaskApi, Task, TaskTable, ETask or TaskLog, and
 * several of these use the shared DBCache.db. Every method except SaveTaskMachineLog catches
 * exceptions, logs them to RollingLog and returns false or nothing instead of throwing. Delegated
 * branches report true once their call finishes, while the other branches pass back the underlying
 * result.
 */
using System;
using System.Runtime.InteropServices;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Data.DelegatedTasks;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.GlobalScheduler
{
    /// <summary>
    /// Implementation of GlobalSchedulerServerApi interface
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2ADEB886-FBE9-475d-BF16-094735123C59")]
    [ComVisible(true)]
    public class GlobalSchedulerServerApi : IGlobalSchedulerServerApi
    {
        /// <summary>
        /// Machine status value that makes SetTaskMachineStatus check whether the whole task can be
        /// marked complete.
        /// </summary>
        private const int TASK_MACHINE_IDLE = 2;
        /// <summary>
        /// Status written into delegated tasks by CancelTask and compared against their Status by
        /// IsTaskCanceled.
        /// </summary>
        private const int TASK_CANCELED = 14;

        #region IGlobalSchedulerServerApi Members

        public bool SetTaskMachineStatus(string connectionString, int taskIdn, int computerIdn, int status, int retcode)
        {
            try
            {
                // Delegated ids must be converted before use, because DelegatedTask and
                // DelegatedMachine take the delegated id, not the scheduler's task id.
                if (DelegatedTask.IsDelegatedTask(taskIdn))
                {
                    int delegateTaskId = DelegatedTask.TaskIdToDelegatedTaskId(taskIdn);
                    // Only the delegated machine row is updated, and it gets the current local
                    // time; the task-level completion check below is not run for delegated tasks.
                    DelegatedMachine.SetStatus(connectionString, delegateTaskId, computerIdn, status, retcode, DateTime.Now, "", 0);
                    return true;
                }
                else
                {
                    // Non-delegated tasks work against the cached database, not a connection built
                    // from connectionString.
                    CyviViaDatabase db = DBCache.db;

                    // First, set the status.
                    //
                    bool setStatus = TaskApi.SetTaskMachineStatus(db, taskIdn, computerIdn, status, retcode, -1, 0, DateTime.Now);

                    // Second, handle changing the task status if it is appropraite.
                    //
                    if (setStatus && status == TASK_MACHINE_IDLE)
                    {
                        // Currently, the only notification is through the TASK_MACHINE_IDLE.  This mostly happens when
                        // a patch task was successful.
                        if (TaskApi.IsTaskMachinesAllSucessfull(db, taskIdn))
                        {
                            // The task moves to STATUS_DOWNLOADCOMPLETE only when three things
                            // hold: the machine row was updated, the reported status is 2 (idle),
                            // and every machine of the task succeeded. For example, the last of
                            // three machines reporting 2 triggers it, while a machine reporting 2
                            // while another has failed does not.
                            TaskApi taskApi = new TaskApi();
                            taskApi.SetTaskStatus(taskIdn, STATUS.STATUS_DOWNLOADCOMPLETE);
                        }
                    }

                    // Reports only whether the machine status was stored; a skipped or unneeded
                    // task status change does not affect the result.
                    return setStatus;
                }
            }
            catch (System.Exception ex)
            {
                // Errors become a false return, so the COM caller sees a failed call rather than
                // an exception.
                RollingLog.Log("Exception setting status for task machine : " + ex.ToString());
                return false;
            }
        }

        public bool UpdateAllWorkingMachines(string connectionString, int taskIdn, int status, int retcode)
        {
            try
            {
                if (DelegatedTask.IsDelegatedTask(taskIdn))
                {
                    int delegateTaskId = DelegatedTask.TaskIdToDelegatedTaskId(taskIdn);
                    DelegatedMachine.UpdateAllWorkingMachines(connectionString, delegateTaskId, status, retcode);
                    return true;
                }
                else
                {
                    // Returns whatever Task.UpdateAllActiveMachines reports for the non-delegated
                    // task.
                    return CyviVia.ManagementSuite.Data.Task.UpdateAllActiveMachines(DBCache.db, taskIdn, status, retcode);
                }
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("Exception updating all working task machines : " + ex.ToString());
                return false;
            }
        }

        public bool ResetPXEHoldingQueue(string connectionString, int taskIdn)
        {
            try
            {
                if (DelegatedTask.IsDelegatedTask(taskIdn))
                {
                    int delegateTaskId = DelegatedTask.TaskIdToDelegatedTaskId(taskIdn);
                    DelegatedTask.ResetPXEHoldingQueue(connectionString, delegateTaskId);
                    return true;
                }
                else
                {
                    // Returns TaskApi's result for the non-delegated PXE queue reset.
                    return TaskApi.ResetPXEHoldingQueueForTask(DBCache.db, taskIdn);
                }
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("Exception resetting PXE queue for task : " + ex.ToString());
                return false;
            }
        }

        public void SaveTaskMachineLog(string connectionString, int taskIdn, int computerIdn, string logdata)
        {
            // Has no try/catch, so a failure in SaveLog reaches the caller. The raw taskIdn is
            // passed even when it is a delegated id.
            TaskLog taskLog = new TaskLog();
            taskLog.SaveLog(taskIdn, computerIdn, logdata);
        }

        public void CancelTask(string connectionString, int taskIdn)
        {
            try
            {
                if (DelegatedTask.IsDelegatedTask(taskIdn))
                {
                    int delegateTaskId = DelegatedTask.TaskIdToDelegatedTaskId(taskIdn);
                    // Delegated tasks are cancelled by writing TASK_CANCELED directly; other tasks
                    // go through Task.Cancel.
                    DelegatedTask.SetTaskStatus(connectionString, delegateTaskId, TASK_CANCELED);
                }
                else
                {
                    CyviVia.ManagementSuite.Data.Task.Cancel(DBCache.db, taskIdn);
                }
            }
            catch (System.Exception ex)
            {
                // A failed cancel is only logged; the caller gets no indication.
                RollingLog.Log("Exception canceling task : " + ex.ToString());
            }
        }

        public bool IsTaskCanceled(string connectionString, int taskIdn)
        {
            try
            {
                if (DelegatedTask.IsDelegatedTask(taskIdn))
                {
                    int delegateTaskId = DelegatedTask.TaskIdToDelegatedTaskId(taskIdn);
                    // If Find returns null, reading Status throws, and the catch turns that into
                    // false.
                    var task = DelegatedTask.Find(connectionString, delegateTaskId);
                    return (TASK_CANCELED == task.Status);
                }
                else
                {
                    return CyviVia.ManagementSuite.Data.Task.IsTaskCanceled(DBCache.db, taskIdn);
                }
            }
            catch (System.Exception ex)
            {
                // Any error reads as "not cancelled" to the caller.
                RollingLog.Log("Exception canceling task : " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// This is used to set the status of a Task and preserve the Canceled status.
        /// </summary>
        /// <param name="connectionString">The connection string of the parent</param>
        /// <param name="taskIdn">The row identifier of the task</param>
        /// <param name="status">The status code to set the task state to</param>
        [MTAThread]
		public void SetTaskStatus(String connectionString, int taskIdn, int status)
        {
            try
            {
                // Both branches use the cancel-preserving setter, so a cancelled task keeps that
                // status; connectionString is not used here.
                if (DelegatedTask.IsDelegatedTask(taskIdn))
                {
                    int delegateTaskId = DelegatedTask.TaskIdToDelegatedTaskId(taskIdn);
                    DelegatedTask.SetTaskStatusPreservingCancel(delegateTaskId, status);
                }
                else
                {
                    CyviVia.ManagementSuite.SoftwareDistribution.Data.TaskTable.SetTaskStatusPreservingCancel(taskIdn, status);
                }
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("Exception setting task status : " + ex.ToString());
            }
        }

        [MTAThread]
        public void SetRemoteOperatoinInfo(String connectionString, int taskIdn, String objectName, String hash)
        {
            try
            {
                if (DelegatedTask.IsDelegatedTask(taskIdn))
                {
                    int delegatedTaskId = DelegatedTask.TaskIdToDelegatedTaskId(taskIdn);
                    // The delegated call takes (objectName, hash), while ETask below takes (hash,
                    // objectName); keep the argument order matched to each call.
                    DelegatedTask.SetRemoteOperationInfo(connectionString, delegatedTaskId, objectName, hash);
                    RollingLog.Log("Set remote operation information (" + objectName + ", " + hash + ") for delegated task " + delegatedTaskId);
                }
                else
                {
                    ETask.SetRemoteOperationInfo(taskIdn, hash, objectName);
                    RollingLog.Log("Set remote operation information (" + objectName + ", " + hash + ") for task " + taskIdn);
                }
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("Exception setting the remote operation name and hash information on task : " +  ex.ToString());
            }
        }
        #endregion
    }
}
