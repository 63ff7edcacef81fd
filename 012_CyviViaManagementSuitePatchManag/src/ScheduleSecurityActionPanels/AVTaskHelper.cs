/*
 * Builds and launches a new antivirus scheduled task. CreateNewETask fills an ETask from the
 * default task options, makes the current console user its owner, marks it as launching, tags its
 * policy as an antivirus task with the matching properties UI file, and gives it a unique name. Go
 * hands that task to the scheduler UI.
 */
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.AVBiz;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels
{
	/// <summary>
	/// Summary description for AVTaskHelper.
	/// </summary>
	public class AVTaskHelper
	{
		#region Interface

        /// <summary>
        /// Creates a new ETask and sets all of the defaults
        /// </summary>
        /// <returns></returns>
        public static ETask CreateNewETask()
		{
			ETask eTask = new ETask();

			// The defaults are applied first, so the owner, status, item type and UI set below
			// take precedence over them.
			DefaultTaskOptions.SettingsToETask( eTask );

			eTask.OwnerID = DBConsoleUser.CurrentUser.ID;
			
			eTask.taskStatus = STATUS.STATUS_LAUNCHING;

            eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.AntivirusTask;

            eTask.UI = "PatchAVTaskProperties.xml";

			string newTaskName = ETask.MakeNameUnique( PatchResources2.AntivirusTask );
			eTask.Name = ETask.MakeNameUnique( newTaskName );
			return eTask;
		}

        public static void Go()
        {
            ETask task = CreateNewETask();
            ScheduleRepairHelper.StartSchedulerUI( task );
        }
		#endregion
	}
}
