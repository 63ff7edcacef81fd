/*
 * Static status queries for a task. MachinesStillRunningTaskIds lists the "still running" machine
 * states once, and AreMachinesStillRunningTask counts ld_task_machine rows in those states;
 * IsTaskComplete is the negation of that count check. GetTaskStatus wraps a TaskSummary, and
 * GetTaskMachineStatus maps each machine row to an IndividualTaskMachineStatus.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TaskDataAccess
	{
		private static string _machinesStillRunningTaskIds = string.Empty;

		public static string MachinesStillRunningTaskIds
		{
			get
			{
				// The list is built on first use and kept in the static field, as the integer
				// values of WAITING, ACTIVE, DELAYED and WORKING joined by commas with no trailing
				// comma.
				if(string.IsNullOrEmpty(_machinesStillRunningTaskIds))
				{
					_machinesStillRunningTaskIds = (int)MACSTATUS.WAITING + ",";
					_machinesStillRunningTaskIds += (int)MACSTATUS.ACTIVE + ",";
					_machinesStillRunningTaskIds += (int)MACSTATUS.DELAYED + ",";
					_machinesStillRunningTaskIds += (int)MACSTATUS.WORKING;
				}

				return _machinesStillRunningTaskIds;
			}
		}

		public static bool AreMachinesStillRunningTask(int iTaskId)
		{
			// The status list is written into the SQL text because it fills an IN clause; only the
			// task id is bound as a parameter.
			string sql = string.Format("select count(mac_status) from ld_task_machine where mac_status in ({0}) and ld_task_idn = ?", MachinesStillRunningTaskIds);

			// A task with no machine rows in these states counts as not running, so IsTaskComplete
			// reports it complete, including when it has no machine rows at all.
			return (DBCache.db.ExecuteScalarP(sql, new Object[]{iTaskId}) > 0);
		}

		public static bool IsTaskComplete(int iTaskId)
		{
			return !(AreMachinesStillRunningTask(iTaskId));
		}

		public static IndividualTaskStatus GetTaskStatus(int iTaskId, int iConsoleUserId)
		{
			TaskSummary taskSummary = TaskSummaries.GetTaskSummary(iTaskId, iConsoleUserId);
			IndividualTaskStatus its = new IndividualTaskStatus
				{ ITaskId = iTaskId, TaskName = taskSummary.Name, TaskStatus = taskSummary.Status, TaskStatusInt = taskSummary._eTask.taskStatus}
				;

			return its;
		}

		public static IndividualTaskStatus GetTaskStatus(int iTaskId)
		{
			// Looks the summary up as the current console user.
			return GetTaskStatus(iTaskId, DBConsoleUser.CurrentUser.ID);
		}

		public static List<IndividualTaskMachineStatus> GetTaskMachineStatus(int iTaskId)
		{
			List<IndividualTaskMachineStatus> its = new List<IndividualTaskMachineStatus>();
			// The left outer join keeps machine rows that have no matching Computer row; for
			// those, DisplayName comes back as a database null.
			string sql = @"select ldm.*, c.DisplayName from LD_TASK_MACHINE ldm left outer join Computer c on c.COMPUTER_IDN = ldm.COMPUTER_IDN where LD_TASK_IDN = ?";
			DataTable taskMachineStatusTable = DBCache.db.ExecuteDataTableP(sql, new Object[]{iTaskId});

			foreach(DataRow row in taskMachineStatusTable.Rows)
			{
				// The status text comes from TaskStatus.StatusStrings keyed by MACSTATUS; a status
				// missing from that map gives null text, because the HybridDictionary indexer
				// returns null for an absent key.
				its.Add(new IndividualTaskMachineStatus
					{ IMachineId = row.GetInt("computer_idn"), ITaskId = iTaskId, MachineName = row.GetString("DisplayName"), TaskMachineDescription = row.GetString("retcode_message"), TaskMachineRetCode = row.GetString("mac_retcode"), TaskMachineStatusInt = (MACSTATUS) row.GetInt("mac_status"), TaskMachineStatus = TaskStatus.StatusStrings[(MACSTATUS) row.GetInt("mac_status")] as string }
				);        
			}

			return its;
		}
	}
}
