/*
 * Wraps each task-log operation for a given task and computer in a fresh Data.TaskLog object,
 * exposed to COM through ITaskMachineLog. Every public method sets TaskId and ComputerId on a new
 * data object, then calls one operation on it, so no state is shared between calls. The overloads
 * taking a connection string ignore it and forward to the two-argument versions. Only the
 * existence check swallows failures; reading, saving and deleting rethrow them as
 * operation-specific exceptions.
 */
using System;
using CyviVia.ManagementSuite.APM.Interfaces;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business {
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so COM clients reach this
    /// object only through the interfaces it implements, under the fixed GUID.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true),
        System.Runtime.InteropServices.Guid("66BBF758-9622-4f9f-80D6-F404B5A78928"),
        System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class TaskLog
        : ITaskMachineLog {

        /// <summary>
        /// COM activation needs a public parameterless constructor.
        /// </summary>
        public TaskLog() {
        }

        [Obsolete("Connection string is no longer required.")]
        public bool TaskHasLog(string connectionString, int taskId, int computerId) {
            // The connection string is discarded; the data layer is relied on to find its own
            // connection.
            return this.TaskHasLog(taskId, computerId);
        }

        public bool TaskHasLog(int taskId, int computerId) {
            bool rv = false;

            try {
                Data.TaskLog taskLog = new SoftwareDistribution.Data.TaskLog();

                taskLog.TaskId = taskId;
                taskLog.ComputerId = computerId;
                rv = taskLog.DoesLogExist();
            }
            catch (System.Exception) {
                // Any failure counts as "no log", so callers cannot tell a missing log from a
                // lookup error.
                rv = false;
            }

            return rv;
        }

        [Obsolete("The connection string is no longer required.")]
        public string ReadLog(string connectionString, int taskId, int computerId) {
            return this.ReadLog(taskId, computerId);
        }

        public string ReadLog(int taskId, int computerId) {
            string sLog = "";

            try {
                Data.TaskLog taskLog = new SoftwareDistribution.Data.TaskLog();

                taskLog.TaskId = taskId;
                taskLog.ComputerId = computerId;
                sLog = taskLog.GetLog();
            }
            catch (System.Exception e) {
                // The original exception is handed to CannotReadTaskLogException rather than
                // returning an empty string, unlike TaskHasLog.
                throw new CannotReadTaskLogException(e);
            }

            return sLog;
        }

        [Obsolete("Connection string no longer required")]
        [MTAThread]
        public void SaveLog(string connectionString, int taskId, int computerId, string log) {
            this.SaveLog(taskId, computerId, log);
        }

        public void SaveLog(int taskId, int computerId, string log) {
            try {
                Data.TaskLog taskLog = new SoftwareDistribution.Data.TaskLog();

                taskLog.TaskId = taskId;
                taskLog.ComputerId = computerId;
                // The log text is passed unchanged to the data object for the same task/computer
                // pair.
                taskLog.WriteLog(log);
            }
            catch (System.Exception e) {
                throw new CannotSaveTaskLogException(e);
            }
        }

        [Obsolete("Connection string no longer required")]
        public void DeleteLog(string connectionString, int taskId, int computerId) {
            this.DeleteLog(taskId, computerId);
        }

        public void DeleteLog(int taskId, int computerId) {
            try {
                Data.TaskLog taskLog = new SoftwareDistribution.Data.TaskLog();

                taskLog.TaskId = taskId;
                taskLog.ComputerId = computerId;
                taskLog.DeleteLog();
            }
            catch (System.Exception e) {
                // Failures surface as CannotDeleteTaskLogException built from the original
                // exception.
                throw new CannotDeleteTaskLogException(e);
            }
        }
    }
}
