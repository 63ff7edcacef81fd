/*
 * Every member takes the core database's connection string first and the task id second, and
 * ComVisible exposes the interface to COM callers as well as .NET ones.
 */
using System;
using System.Runtime.InteropServices;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.GlobalScheduler
{
    /// <summary>
    /// What the scheduler service calls back on the core: task and machine status, cancel, PXE queue, logs.
    /// </summary>
    [ComVisible(true)]
    public interface IGlobalSchedulerServerApi
    {
        /// <summary>
        /// Per-machine members add the computer id after the task id, and status and return codes
        /// travel as plain integers rather than an enum type.
        /// </summary>
        bool SetTaskMachineStatus(string connectionString, int taskIdn, int computerIdn, int status, int retcode);
        bool UpdateAllWorkingMachines(string connectionString, int taskIdn, int status, int retcode);
        bool ResetPXEHoldingQueue(string connectionString, int taskIdn);
        void SaveTaskMachineLog(string connectionString, int taskIdn, int computerIdn, string logdata);
        void CancelTask(string connectionString, int taskIdn);
        bool IsTaskCanceled(string connectionString, int taskIdn);
        void SetTaskStatus(String connectionString, int taskIdn, int status);
        void SetRemoteOperatoinInfo(String connectionString, int taskIdn, String objectName, String hash);
    }
}
