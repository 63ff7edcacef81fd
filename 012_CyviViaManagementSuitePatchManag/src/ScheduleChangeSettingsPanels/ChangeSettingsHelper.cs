using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleChangeSettingsPanels
{
	/// <summary>
	/// Starts the scheduled-task wizard on a new "change settings" task, the way the other task
	/// helpers (reboot, security install) start theirs.
	/// </summary>
	public class ChangeSettingsHelper
	{
		public static ETask CreateNewETask()
		{
			ETask eTask = new ETask();
			SoftwareDistribution.Business.DefaultTaskOptions.SettingsToETask(eTask);

			eTask.OwnerID = DBConsoleUser.CurrentUser.ID;
			eTask.taskStatus = STATUS.LDM_TASK_ACTIVE;
			eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.ChangeSettings;
			eTask.TaskType = ETask.TaskTypeEnum.CHG_SETTINGS;
			eTask.UI = "PatchChangeSettingsProperties.xml";
			eTask.Name = ETask.MakeNameUnique(PatchResources2.Caption_PatchChangeSettings);
			return eTask;
		}

		public static void Go()
		{
			ScheduleRepairHelper.StartSchedulerUI(CreateNewETask());
		}
	}
}
