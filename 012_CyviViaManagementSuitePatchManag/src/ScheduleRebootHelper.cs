/*
 * Builds a new, not-yet-active patch reboot task and hands it to the scheduling UI. CreateNewETask
 * applies the default task options, sets the current console user as owner, adds a RebootIfNeeded
 * run setting and gives the task a unique localized name. Go chains the two steps.
 */
using System.Management;
using System.Text;

using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Controls;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.View.Home;
using CyviVia.ManagementSuite.WinConsole.View.Software;

using MagicLibrary;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ScheduleRebootHelper
    {
        public static ETask CreateNewETask()
        {
            ETask newtask = new ETask();
            // Defaults are applied first, so the fields assigned below override them.
            DefaultTaskOptions.SettingsToETask(newtask);
            newtask.OwnerID = DBConsoleUser.CurrentUser.ID;
            // The kind of task the repair page (the reboot task's first page) makes the package for.
            newtask.TaskType = ETask.TaskTypeEnum.Patch;
            newtask.taskStatus = STATUS.STATUS_NOTACTIVE_NEW;
            newtask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.PolicyItemType_LDPatchReboot;
            newtask.UI = "PatchRebootProperties.xml";

            newtask.ClientPolicy.RunInfo.AddSetting("RebootIfNeeded", true);

            string taskname = PatchResources.GetString("Patch.Reboot");
            // The localized base name is made unique against existing task names.
            newtask.Name = ETask.MakeNameUnique(taskname);

            return newtask;
        }

        public static void Go()
        {
            ETask newtask = CreateNewETask();

            ScheduleRepairHelper.StartSchedulerUI(newtask);
        }
    }
}
