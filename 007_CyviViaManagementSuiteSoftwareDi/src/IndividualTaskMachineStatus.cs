/*
 * Status of one machine within one task, as a property bag with no logic.
 * TaskDataAccess.GetTaskMachineStatus fills it from one task-machine row plus the computer's
 * display name. The numeric MACSTATUS and its display text are set separately, and nothing keeps
 * them in step.
 */
using NtSola=CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class IndividualTaskMachineStatus
	{
		private int _iTaskId;
		private int _iMachineId;
		private string _machineName = string.Empty;
		/// <summary>
		/// Starts as NOCHANGE until a row sets it, and the string fields start as empty strings
		/// rather than null.
		/// </summary>
		private MACSTATUS _taskMachineStatusInt = MACSTATUS.NOCHANGE;
		private string _taskMachineStatus = string.Empty;
		private string _taskMachineRetCode = string.Empty;
		private string _taskMachineDescription = string.Empty;

		public int ITaskId
		{
			get { return _iTaskId; }
			set { _iTaskId = value; }
		}

		public int IMachineId
		{
			get { return _iMachineId; }
			set { _iMachineId = value; }
		}

		/// <summary>
		/// GetTaskMachineStatus never assigns this, so objects built there keep it at 0.
		/// </summary>
		public int ITargetId {get; set;}

		public string MachineName
		{
			get { return _machineName; }
			set { _machineName = value; }
		}

		public MACSTATUS TaskMachineStatusInt
		{
			get { return _taskMachineStatusInt; }
			set { _taskMachineStatusInt = value; }
		}

		public string TaskMachineStatus
		{
			get { return _taskMachineStatus; }
			set { _taskMachineStatus = value; }
		}

		public string TaskMachineRetCode
		{
			get { return _taskMachineRetCode; }
			set { _taskMachineRetCode = value; }
		}

		public string TaskMachineDescription
		{
			get { return _taskMachineDescription; }
			set { _taskMachineDescription = value; }
		}
	}
}
