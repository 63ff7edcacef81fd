using System.Collections;
using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;
using ETask = CyviVia.ManagementSuite.Data.ETask;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Create a list of available Tasks
	/// </summary>
	public class TaskSummaries
	{
		/// <summary>
		/// Wraps each ETask in a TaskSummary and keeps only those the viewing user can access,
		/// keeping the order of the input list.
		/// </summary>
		protected static TaskSummary[] SummariesFromETasks( List<CyviVia.ManagementSuite.Data.ETask> list, int viewingUserId )
		{
			// A null or empty list gives an empty array without building a User, so no user lookup
			// happens when there is nothing to filter.
			if ( list == null || list.Count == 0 ) { return new TaskSummary[0]; }
			User viewingUser = new User( viewingUserId );
			ArrayList returnList = new ArrayList();
			foreach ( ETask eTask in list )
			{
				TaskSummary taskSummary = new TaskSummary( eTask );
				// Every row is filtered here, so each public getter returns only tasks the viewing
				// user may see, whatever the table query returned.
				if ( taskSummary.CanUserAccessTask( viewingUser ) )
					returnList.Add( taskSummary );
			}
			// The typed ToArray is needed; the untyped overload returns object[], which cannot be
			// cast to TaskSummary[].
			return ( TaskSummary[] ) returnList.ToArray( typeof ( TaskSummary ) );
		}


		public static TaskSummary[] GetUserTasks( int consoleUserIdn, int viewingUserId )
		{
			// Casting -1 to the enum means no script type filter, so both 0 and 1 come back; a
			// null exeName is passed for no exe filter.
			return GetUserTasks( consoleUserIdn, viewingUserId, null, ( Task.ScriptType ) ( -1 ) );
		}

		/// <summary>
		/// Returns an array of Task Summaries for the given user, 
		/// that are only visible to it.
		/// </summary>
		/// <param name="consoleUserIdn">Such as 1</param>
		/// <param name="viewingUserId">Such as 1</param>
		/// <param name="exeName">Such as "SecurityAndPatchManager"</param>
		/// <param name="scriptType">Such as Progressive
		/// can be -1 for ignoring (both 0 and 1 will be brought back)</param>
		/// <returns></returns> 
		public static TaskSummary[] GetUserTasks( int consoleUserIdn, int viewingUserId, string exeName, Task.ScriptType scriptType )
		{
			return SummariesFromETasks( TaskSummaryTable.GetUserTasks( consoleUserIdn, exeName, scriptType ), viewingUserId );
		}
		public static TaskSummary[] GetUserAndCommonTasks( int consoleUserIdn, int viewingUserId )
		{
			return GetUserAndCommonTasks( consoleUserIdn, viewingUserId, null, ( Task.ScriptType ) ( -1 ) );
		}

		/// <summary>
		/// Returns an array of Task Summaries for the given user, 
		/// including common tasks.
		/// </summary>
		/// <param name="consoleUserIdn">Such as 1</param>
		/// <param name="viewingUserId">Such as 1</param>
		/// <param name="exeName">Such as "SecurityAndPatchManager"</param>
		/// <param name="scriptType">Such as Progressive
		/// can be -1 for ignoring (both 0 and 1 will be brought back)</param>
		/// <returns></returns> 
		public static TaskSummary[] GetUserAndCommonTasks( int consoleUserIdn, int viewingUserId, string exeName, Task.ScriptType scriptType )
		{
			return SummariesFromETasks( TaskSummaryTable.GetUserAndCommonTasks( consoleUserIdn, exeName, scriptType ), viewingUserId );
		}
		public static TaskSummary[] GetAllTasks( int consoleUserIdn, int viewingUserId )
		{
			return GetAllTasks( consoleUserIdn, viewingUserId, null, ( Task.ScriptType ) ( -1 ) );
		}

		/// <summary>
		/// Returns an array of task summaries user belongs to
		/// </summary>
		/// <param name="consoleUserIdn">Such as 1</param>
		/// <param name="viewingUserId">Such as 1</param>
		/// <param name="exeName">Such as "SecurityAndPatchManager"</param>
		/// <param name="scriptType">Such as Progressive
		/// can be -1 for ignoring (both 0 and 1 will be brought back)</param>
		/// <returns></returns> 
		public static TaskSummary[] GetAllTasks( int consoleUserIdn, int viewingUserId, string exeName, Task.ScriptType scriptType )
		{
			return SummariesFromETasks( TaskSummaryTable.GetAllTasks( consoleUserIdn, exeName, scriptType ), viewingUserId );
		}
		/// <summary>
		/// This overload has no console user or filters and passes every task to the access check.
		/// </summary>
		public static TaskSummary[] GetAllTasks(int viewingUserIdn)
		{
			return SummariesFromETasks(TaskSummaryTable.GetAllTasks(), viewingUserIdn);
		}
		public static TaskSummary[] GetCommonTasks( int viewingUserId )
		{
			return GetCommonTasks( viewingUserId, null, ( Task.ScriptType ) ( -1 ) );
		}

		/// <summary>
		/// Returns an array of common Task Summaries
		/// </summary>
		/// <param name="viewingUserId">Such as 1</param>
		/// <param name="exeName">Such as "SecurityAndPatchManager"</param>
		/// <param name="scriptType">Such as Progressive
		/// can be -1 for ignoring (both 0 and 1 will be brought back)</param>
		/// <returns></returns> 
		public static TaskSummary[] GetCommonTasks( int viewingUserId, string exeName, Task.ScriptType scriptType )
		{
			return SummariesFromETasks( TaskSummaryTable.GetCommonTasks( exeName, scriptType ), viewingUserId );
		}

		public static TaskSummary[] GetAllPolicyTasks( int consoleUserIdn, int viewingUserId )
		{
			return GetAllPolicyTasks( consoleUserIdn, viewingUserId, null, ( Task.ScriptType ) ( -1 ) );
		}


		/// <summary>
		/// Returns an array of all task summaries that visible by policy and may be used
		/// </summary>
		/// <param name="consoleUserIdn">Such as 1</param>
		/// <param name="viewingUserId">Such as 1</param>
		/// <param name="exeName">Such as "SecurityAndPatchManager"</param>
		/// <param name="scriptType">Such as Progressive
		/// can be -1 for ignoring (both 0 and 1 will be brought back)</param>
		/// <returns></returns> 
		public static TaskSummary[] GetAllPolicyTasks( int consoleUserIdn, int viewingUserId, string exeName, Task.ScriptType scriptType )
		{
			// Policy is passed twice, once as its int value and once as the enum, because the
			// table method takes both forms.
			return SummariesFromETasks( TaskSummaryTable.GetAllPolicyTasks( consoleUserIdn, ( int ) BehaviorTypeEnum.Policy, ( BehaviorTypeEnum ) BehaviorTypeEnum.Policy, exeName, scriptType ), viewingUserId );
		}


		/// <summary>
		/// Returns an array of TaskSummary containing just the given Task
		/// </summary>
		/// <param name="taskId"></param>
		/// <param name="viewingUserId"></param>
		/// <returns></returns>
		public static TaskSummary GetTaskSummary( int taskId, int viewingUserId )
		{
			// The access filter runs here too, so a task that exists but is hidden from the user
			// also ends in TaskNotFoundException.
			TaskSummary[] taskSummaries = SummariesFromETasks( TaskSummaryTable.GetTaskSummary( taskId ), viewingUserId );
			if ( taskSummaries.Length == 0 )
				throw new TaskNotFoundException( taskId );
			// Only the first row is returned if the query yields more than one.
			return taskSummaries[0];
		}
	}
}
