/*
 * Creates a remove-patch scheduled task for one patch and opens the scheduler UI on it, handing
 * any preselected computer IDs over through the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchBiz;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRemovePanels
{
    public class RemovePatchHelper
    {
        /// <summary>
        /// Starts from the default task options, owned by the current console user and published.
        /// The task is named from a resource format holding the patch's unique file name, with '*'
        /// removed and made unique. The remove panels read "removepatch" back, and
        /// "removepatchguid" is added only when the patch has a GUID.
        /// </summary>
        public static ETask CreateNewETask(Patch p)
        {
            ETask eTask = new ETask();

            CyviVia.ManagementSuite.SoftwareDistribution.Business.DefaultTaskOptions.SettingsToETask(eTask);
            eTask.OwnerID = DBConsoleUser.CurrentUser.ID;
            eTask.taskStatus = CyviVia.ManagementSuite.Data.STATUS.PUBLISHED;
            eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.Task;
            eTask.UI = "PatchRemoveProperties.xml";

            // We are using patch file name to avoid >50 chars.
            
            String name = ETask.MakeNameUnique(String.Format(PatchResources.GetString("MessageText.RemovePatch"), p.UniqueFilename).Replace("*", ""));
            
            eTask.Name = ETask.MakeNameUnique(name);
            eTask.ClientPolicy.RunInfo.AddSetting("removepatch", p.UniqueFilename);

            if (p._data.Guid != null)
            {
                eTask.ClientPolicy.RunInfo.AddSetting("removepatchguid", ((Guid)p._data.Guid).ToString());
            }

            return (eTask);
        }

        /// <summary>
        /// Create a remove patch task
        /// </summary>
        /// <param name="p"></param>
        /// <param name="computerIdns"></param>
        public static void Go(Patch p, List<int> computerIdns = null)
        {
            // A copy of the list, or null, goes on the clipboard under "ComputerIdns", where
            // RemoveGeneral.GetSelectedComputerIdns looks first; later changes to the caller's
            // list do not reach the copy.
            List<int> computerIdnsClone = null;
            if (computerIdns != null)
            {
                computerIdnsClone = new List<int>(computerIdns);
            }
			Clipboard.SetData("ComputerIdns", computerIdnsClone);

            ETask etask = CreateNewETask(p);
            ScheduleRepairHelper.StartSchedulerUI(etask);
        }
    }
}
