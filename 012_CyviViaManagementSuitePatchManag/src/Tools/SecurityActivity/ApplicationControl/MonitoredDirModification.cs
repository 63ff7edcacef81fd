/*
 * List row for a monitored-directory change on a computer; its context menu holds only the
 * targeted-jobs entry. Choosing that entry passes the selected devices to the task scheduler tool,
 * when that tool is available, to launch diagnostics.
 */
using System.Collections;
using System.Data;
using System.Web;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	internal class MonitoredDirModification : ComputerWithEPSOptions
	{
		public MonitoredDirModification(DataRow row, ArrayList columns)
			: base(row, columns)
		{
		}
	
	
		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			menu.Add("MenuItem.TargetedJobs", new EventHandler(this.HandleTargetedJobsMenuClick), false);
		}


		#region Overridden methods and properties कञ

		/// <summary>
		/// Empty override, so nothing runs for these rows when this is called.
		/// </summary>
		public override void SetComputerIndexFromStatus()
		{
		}


		#endregion 


	
		/// <summary>
        /// Handler for the targeted jobs menu item; launches diagnostics for the selected devices
        /// </summary>
        private void HandleTargetedJobsMenuClick(Object sender, EventArgs e)
        {

            try
            {
                var args = e as WinconsoleEventArgs;
                if(args== null|| !args.bFirstHandler || args.Nodes == null)
                    return;

               // If the tool is not found or is not an IScheduler, the as cast yields null and
               // nothing is launched.
               IScheduler target = FormMain.GetTool("CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler.TaskSchedulerForm") as IScheduler;
                if (target != null && args.Nodes.Count > 0)
                {
                    // Every selected node is cast to Computer when ToList runs. A node of another
                    // type throws at that point, and the catch below logs the message without
                    // launching anything.
                    List<Computer> deviceList = args.Nodes.Cast<Computer>().Select(c => c).ToList();
                
                    target.LaunchDiagnostics(deviceList);
                   
                }
            }
            catch (Exception ex)
            {
                Diagnostics.RollingLog.Log("HandleTargetedJobsMenuClick: Got an exception trying to launch diagnostics, exception was: [{0}]", ex.Message);
            }
        }           
	}
}
