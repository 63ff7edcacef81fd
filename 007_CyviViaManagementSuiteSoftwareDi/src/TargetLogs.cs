/*
 * Loads, once per task, the ids of the computers that have a log for that task, and answers
 * membership questions about them.
 */
using System;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TargetLogs
	{
		/// <summary>
		/// Starts empty, so every lookup answers false if loading returns no table.
		/// </summary>
		protected int[]					_computersWithLogs = new int[0];
		[Obsolete("The connection string is no longer required.")]
		public TargetLogs( string connectionString, int taskId )
		{
			Initialize( taskId );
		}

		public TargetLogs( int taskId )
		{
			Initialize(taskId);
		}

		public bool DoesComputerHaveLog( int computerIdn )
		{
			// Array.BinarySearch expects the array sorted in ascending order; it holds the ids in
			// the order the table returns its rows.
			return System.Array.BinarySearch(_computersWithLogs, computerIdn) >= 0;
		}

		private void Initialize(int taskId)
		{
			Data.TaskLog taskLog = new Data.TaskLog();
			DataTable dt = taskLog.GetComputersWithLogsByTaskId(taskId);
			// A null table leaves the empty array in place.
			if (dt == null)
			{
				return;
			}

			_computersWithLogs = new int[dt.Rows.Count];
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				_computersWithLogs[i] = dt.Rows[i].GetInt("Computer_Idn");
			}
		}
    }
}
