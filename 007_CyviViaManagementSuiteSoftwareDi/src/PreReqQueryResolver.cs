using System;
using System.Runtime.InteropServices;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Scripting-friendly class resolves all pre-requisite queries.  Will lock per item.
	/// </summary>
	[
		ComVisible(true),
		ClassInterface(ClassInterfaceType.None),
		Guid("F0BD6CEC-E9BD-47b3-A6BD-F1EC69BC9B07")
	]
	public class PreReqQueryResolver : IPreReqQueryResolver
	{
		/// <summary>
		/// Each query is resolved in turn; the first exception ends the loop and is logged, so the
		/// remaining ids are skipped.
		/// </summary>
		[MTAThread]
		public void ResolveAllPreReqQueries(string connectionString)
		{
			try
			{
				TaskTable tasks = new TaskTable(connectionString);
				int[] queryIds = tasks.GetAllTargetedPreReqQueryIds();
				foreach(int queryId in queryIds)
				{
					Query query = new Query(connectionString, queryId);
					query.ResolvePrerequisites();
				}
			}
			catch(Exception e)
			{
				RollingLog.Log("Exception resolving pre req queries: " + e.ToString());
			}
		}
	}
	
	/// <summary>
	/// A simple profiler used for calculations of time
	/// </summary>
	public class Profiler : IDisposable
	{
		private string _msg;
		private int _tickCount;
		
		/// <summary>
		/// Constructs a new Profiler
		/// </summary>
		/// <param name="msg">A message to print</param>
		public Profiler(string msg)
		{
			_msg = msg;
			_tickCount = Environment.TickCount;
		}
		
		/// <summary>
		/// IDisposable implementation, used to simplify calculations
		/// </summary>
		public void Dispose()
		{
			// Elapsed time in seconds, e.g. 2500 ticks gives 2.5.
			double time = Environment.TickCount - _tickCount;
			time /= 1000.0;
		}
	}
}
