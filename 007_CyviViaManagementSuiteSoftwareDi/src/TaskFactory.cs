using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.APM.Interfaces;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Each call returns a new TaskScheduler seen through ITask; no instance is shared.
    /// </summary>
    public class TaskFactory
    {
        /// <summary>
        /// Gets a reference to a TaskScheduler object.
        /// </summary>
        public static ITask GetInstance()
        {
            return new TaskScheduler();
        }
    }
}
