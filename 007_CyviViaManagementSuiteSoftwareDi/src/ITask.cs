/*
 * Defines the task contract. It creates tasks from package, delivery method and user ids or names,
 * and finds, deletes, schedules and starts them. It adds targets by id, name, device id, database
 * or LDAP query, or LDAP objects, and reads machines, status, targets and summaries. Most
 * operations come in pairs keyed by integer task id or by task name. CreateTask returns an int id,
 * and three helpers turn package, delivery method and console user names into ints.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    #region Namespaces

    using System;
    using System.Data.SqlClient;

    using CyviVia.ManagementSuite.Data;
    using CyviVia.ManagementSuite.Database;
    using System.Collections.Generic;
    using CyviVia.ManagementSuite.SoftwareDistribution.Data;

    #endregion

    /// <summary>
    /// Summary description for ScheduledTask.
    /// </summary>
    public interface ITask
    {
        #region Public Methods

        /// <summary>
        /// This is the only overload that takes agent settings and reboot settings ids, and it has
        /// no pre or post package parameters.
        /// </summary>
        int CreateTaskNoPrePost(string taskName, int iConsoleUserIdn, int iPackageIdn, int iDeliveryMethodIdn, int iAgentSettingsIdn, int iRebootSettingsIdn);

        int CreateTask(string taskName, int iConsoleUserIdn, int iPackageIdn, int iDeliveryMethodIdn);

        /// <summary>
        /// The three package ids are taken in pre, main, post order.
        /// </summary>
        int CreateTask(string taskName, int iConsoleUserIdn, int iPrePackageIdn, int iMainPackageIdn, int iPostPackageIdn, int iDeliveryMethodIdn);

        int CreateTask(string taskName, string consoleUser, string package, string deliveryMethod);

        int CreateTask(string taskName, string consoleUser, string prepackage, string mainpackage, string postpackage, string deliveryMethod);

        ETask FindTask(int taskId);

        List<ETask> FindAllTasks(string taskName, int consoleUserId, ETask.TaskTypeEnum taskType);

        List<ETask> FindAllPolicyTasks(string taskName, int consoleUserId);

        /// <summary>
        /// The RescheduleType argument decides how the given time is applied; the console user id
        /// is passed alongside.
        /// </summary>
        void SetStartTime(int iTaskIdn, DateTime time, Task.RescheduleType type, int iConsoleUserIdn);

        List<ETask> FindAllPolicySupportedPushTasks(string taskName, int consoleUserId);

        List<ETask> FindAllPushTasks(string taskName, int consoleUserId);

        void DeleteTask(int taskid);

        #region Start Task Methods
       
        void StartTask(int iTaskIdn);

        void StartTask(string taskName);

        void StartTask(int iTaskIdn, int iConsoleUserIdn);

        void StartTask(string taskName, int iConsoleUserIdn);

        #endregion Start Task Methods

        #region Target methods

        bool AddTargetsByIdn(int iTaskIdn, int[] iTargets);

        bool AddTargetsByIdn(string taskName, int[] iTargets);

        bool AddTargetsByName(int iTaskIdn, string[] targetNames);

        bool AddTargetsByName(string taskName, string[] targetNames);

        bool AddTargetsByDeviceId(int iTaskIdn, string[] targetGUIDS);

        bool AddTargetsByDeviceId(string taskName, string[] targetGUIDS);

        bool AddTargetsByQuery(int iTaskIdn, int iQueryIdn);

        bool AddTargetsByQuery(string taskName, int iQueryIdn);

        bool AddTargetsByLDAPQuery(int iTaskIdn, int iQueryIdn);

        bool AddTargetsByLDAPQuery(string taskName, int iQueryIdn);

        /// <summary>
        /// Returns an int, unlike the AddTargets methods, which return bool.
        /// </summary>
        int AddLdapObjects(int iTaskIdn, ApmObject[] apmObjects);

        int AddLdapObjects(string taskName, ApmObject[] apmObjects);

        #endregion Target Methods

        int PackageIdFromPackageName(string packageName);

        int DeliveryMethodIdFromDeliveryMethodName(string deliveryMethodName);

        int ConsoleUserNameIdFromConsoleUserName(string consoleUserName);

        bool EnableWakeOnline(int iTaskIdn, bool bEnable);

        /// <summary>
        /// The WakeupType overload sits beside the bool overload, which only switches the feature
        /// on or off.
        /// </summary>
        bool EnableWakeOnline(int iTaskIdn, WakeupType type);

        MACHINE_DATA[] TaskMachines(int iTaskIdn);

        /// <summary>
        /// Returns a bool and hands the machine data back through the out parameter macData.
        /// </summary>
        bool GetTaskMachineDataTurboOnly(int taskid, int objid, out MACHINE_DATA macData);

        bool IsTaskComplete(int iTaskIdn);

        List<IndividualTaskMachineStatus> GetTaskMachineStatus(int iTaskIdn);

        IndividualTaskStatus GetTaskStatus(int iTaskIdn);

        /// <summary>
        /// This overload adds a console user id to the single-argument GetTaskStatus.
        /// </summary>
        IndividualTaskStatus GetTaskStatus(int iTaskIdn, int iConsoleUserId);

        bool ModifyTaskOptions(int iTaskId, int iConsoleUserId, ETask.TaskTypeEnum type, PolicyOperationMode mode);

        List<SchedulerTargetMachine2> GetTaskTargets(int iTaskId);

        List<SchedulerTargetMachine2> GetTaskTargetsByComputers(List<int> computerIds);

        List<SchedulerTargetMachine2> GetTaskTargetsByReturnCode(int iRetCode);

        /// <summary>
        /// iTimeDelta is paired with timePeriod, a ChartTimePeriod of Hours, Days or Unknown.
        /// </summary>
        List<RESTfulTaskSummaryData> TaskCountsByConsoleUser(int iConsoleUser, int iTimeDelta, ChartTimePeriod timePeriod, Task.TaskSummaryType type);

        List<ETask> TasksByConsoleUser(int iConsoleUser, int iTimeDelta, ChartTimePeriod timePeriod, Task.TaskSummaryType type);

        List<ETask> TasksByComputer(int iComputerId, PolicyItemType componentType);

        #endregion Public Methods
    }
}
