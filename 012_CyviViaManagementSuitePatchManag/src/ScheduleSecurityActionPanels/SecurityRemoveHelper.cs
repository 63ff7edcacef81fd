using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels
{
	/// <summary>
	/// This class contains methods for create a scheduled task to remove antivirus and associated security components.
	/// </summary>
	public class SecurityRemoveHelper
	{
		#region Interface

        /// <summary>
        /// Same defaults as the antivirus helper, but marked as a settings task and shown with the
        /// security removal property page.
        /// </summary>
        public static ETask CreateNewETask()
		{
			ETask eTask = new ETask();

			DefaultTaskOptions.SettingsToETask( eTask );

			eTask.OwnerID = DBConsoleUser.CurrentUser.ID;
			
			eTask.taskStatus = STATUS.STATUS_LAUNCHING;

            eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.SettingsTask;

            eTask.UI = "PatchSecRemoveProperties.xml";
            // The kind of task the remove page makes the custom job script for.
            eTask.TaskType = ETask.TaskTypeEnum.PATCH;

			string newTaskName = ETask.MakeNameUnique( PatchResources2.TaskName_RemoveSecurityComponents );
			// MakeNameUnique is applied twice, once to the resource name and then to its result.
			eTask.Name = ETask.MakeNameUnique( newTaskName );
			return eTask;
		}

        public static void Go()
        {
            // Creates the removal task and opens the scheduler UI for it.
            ETask task = CreateNewETask();
            ScheduleRepairHelper.StartSchedulerUI( task );
        }
		#endregion
	}
}
