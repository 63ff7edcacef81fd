// Watches for antivirus events reported by the agents and checks, at most once a minute, whether any came in.
using System;
using System.Threading;

namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	public static class OutbreakChecker
	{
		private static bool started;
		private static int eventsSinceCheck;
		private static DateTime lastCheck = DateTime.MinValue;

		public static void Start()
		{
			started = true;
		}

		public static void HadAnAVEvent()
		{
			Interlocked.Increment(ref eventsSinceCheck);
		}

		public static void KeepAlive()
		{
			DateTime now = DateTime.Now;
			if (!started || now.Subtract(lastCheck).TotalSeconds < 60)
				return;
			lastCheck = now;
			int count = Interlocked.Exchange(ref eventsSinceCheck, 0);
			if (count > 0)
				RollingLog.Log("Outbreak check: {0} antivirus event(s) reported since the last check.", count);
		}
	}
}
