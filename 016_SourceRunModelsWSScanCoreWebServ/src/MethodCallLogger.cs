// Logs when each of the service's calls starts and ends, with the time it took.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	public static class MethodCallLogger
	{
		[ThreadStatic]
		private static Stack<DateTime> starts;

		public static void LogStart([CallerMemberName] string method = "")
		{
			if (starts == null)
				starts = new Stack<DateTime>();
			starts.Push(DateTime.Now);
			RollingLog.LogDebug("Start {0}", method);
		}

		public static void LogEnd([CallerMemberName] string method = "")
		{
			double seconds = starts == null || starts.Count == 0 ? 0 : DateTime.Now.Subtract(starts.Pop()).TotalSeconds;
			RollingLog.LogDebug("End {0} ({1:0.000} s)", method, seconds);
		}
	}
}
