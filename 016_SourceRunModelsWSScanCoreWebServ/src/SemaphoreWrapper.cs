// Limits how many of the service's calls run against the core database at once.
using System;
using System.Threading;

namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	public class SemaphoreWrapper
	{
		private readonly SemaphoreSlim semaphore = new SemaphoreSlim(Environment.ProcessorCount, Environment.ProcessorCount);

		/// <summary>
		/// Waits up to the given seconds for a place; false when none came free.
		/// </summary>
		public bool Acquire(int seconds)
		{
			return semaphore.Wait(TimeSpan.FromSeconds(seconds));
		}

		public void Release()
		{
			semaphore.Release();
		}
	}
}
