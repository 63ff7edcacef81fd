/*
 * Builds a new ETask preset for installing a security component policy and opens the scheduler UI
 * for it. Go simply chains CreateNewETask with ScheduleRepairHelper.StartSchedulerUI.
 */
using System;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels
{
    public class SecurityInstallHelper
    {
        public static ETask CreateNewETask()
        {
            ETask eTask = new ETask();
            // The defaults are applied first, so the owner, status, item type, UI file and task
            // type set below overwrite them.
            SoftwareDistribution.Business.DefaultTaskOptions.SettingsToETask(eTask);

            eTask.OwnerID = Data.DBConsoleUser.CurrentUser.ID;
            eTask.taskStatus = STATUS.LDM_TASK_ACTIVE;
            eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.RepairTask;
            eTask.UI = "PatchSecInstallProperties.xml";
            // The kind of task the install page makes the custom job script for.
            eTask.TaskType = ETask.TaskTypeEnum.INSTALL_SECURITY_COMPONENT_POLICY;

            String defaultName = PatchResources2.TaskName_SecInstallUpdate;
            // The name starts from the localized default text and is passed through
            // MakeNameUnique.
            eTask.Name = ETask.MakeNameUnique(ETask.MakeNameUnique(defaultName));
            return eTask;
        }

        public static void Go()
        {
            ETask eTask = CreateNewETask();
            ScheduleRepairHelper.StartSchedulerUI(eTask);
        }
    }
}
