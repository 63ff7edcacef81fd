/*
 * Task-level status summary built by TaskDataAccess.GetTaskStatus from a TaskSummary: the task
 * name, its status text and the STATUS value that checks such as TaskStatus.IsActive take.
 */
using NtSola=CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class IndividualTaskStatus
	{
		private int _iTaskId;
		private string _taskName = string.Empty;
		private string _taskStatus = string.Empty;
		/// <summary>
		/// Stays UNKNOWN until a summary fills it.
		/// </summary>
		private STATUS _taskStatusInt = STATUS.UNKNOWN;
        
		public int ITaskId
		{
			get { return _iTaskId; }
			set { _iTaskId = value; }
		}

		public string TaskName
		{
			get { return _taskName; }
			set { _taskName = value; }
		}

		public string TaskStatus
		{
			get { return _taskStatus; }
			set { _taskStatus = value; }
		}

		public STATUS TaskStatusInt
		{
			get { return _taskStatusInt; }
			set { _taskStatusInt = value; }
		}
	}
}
