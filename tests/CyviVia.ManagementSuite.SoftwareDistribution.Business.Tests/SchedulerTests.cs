using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The scheduler's calls into the business layer (the native scheduler calls them through COM; here directly).
    /// </summary>
    public class SchedulerTests : CoreDatabase
    {
        /// <summary>
        /// A directory queue handler is started, beside the scheduler's assembly, once files wait in its folder
        /// and its processing delay has passed.
        /// </summary>
        [Fact]
        public void QueueHandlerStartsWhenFilesWaitPastTheDelay()
        {
            string folder = Path.GetDirectoryName(typeof(SchedulerDirectoryQueue).Assembly.Location);
            string queue = "swd-queue-" + Guid.NewGuid().ToString("N");
            string handler = queue + ".sh";
            string handled = Path.Combine(Path.GetTempPath(), queue + ".handled");
            Directory.CreateDirectory(Path.Combine(folder, queue));
            File.WriteAllText(Path.Combine(folder, handler), "#!/bin/sh\nls \"$1\" > \"$2\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(folder, handler) + "\"").WaitForExit();
            try
            {
                SchedulerDirectoryQueue scheduler = new SchedulerDirectoryQueue();
                Assert.True(scheduler.SetQueueHandlerWithDelay(Core.ConnectionString, "Inventory", handler, "\"" + Path.Combine(folder, queue) + "\" \"" + handled + "\"", queue, "*.scn", 1));
                Assert.True(scheduler.InitializeQueue(Core.ConnectionString));

                // Nothing waits: nothing starts.
                scheduler.CheckQueue();
                File.WriteAllText(Path.Combine(folder, queue, "device.scn"), "scan");
                // Files wait: the delay starts counting.
                scheduler.CheckQueue();
                Thread.Sleep(300);
                Assert.False(File.Exists(handled));

                Thread.Sleep(1000);
                scheduler.CheckQueue();
                for (int wait = 0; wait < 100 && !(File.Exists(handled) && new FileInfo(handled).Length > 0); wait++)
                    Thread.Sleep(100);
                Assert.Equal("device.scn", File.ReadAllText(handled).Trim());

                // A removed handler is gone once the queue is loaded again.
                Assert.True(scheduler.RemoveQueueHandler(Core.ConnectionString, "Inventory"));
                File.Delete(handled);
                scheduler.ShutdownQueue();
                scheduler.InitializeQueue(Core.ConnectionString);
                scheduler.CheckQueue();
                Thread.Sleep(300);
                Assert.False(File.Exists(handled));
            }
            finally
            {
                Directory.Delete(Path.Combine(folder, queue), true);
                File.Delete(Path.Combine(folder, handler));
                File.Delete(handled);
            }
        }
    }
}
