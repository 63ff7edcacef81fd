// Logs how long a piece of the service's work took, when it took at least a given time.
using System;

namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	public class TimeLogger
	{
		private readonly DateTime start = DateTime.Now;

		public void LogIt(string what, int minimumSeconds)
		{
			double seconds = DateTime.Now.Subtract(start).TotalSeconds;
			if (seconds >= minimumSeconds)
				RollingLog.Log("{0} took {1:0.000} seconds.", what, seconds);
		}
	}
}
