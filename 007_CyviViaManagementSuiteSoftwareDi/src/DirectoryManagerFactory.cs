using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Returns a new DirectoryManager on each call.
    /// </summary>
    public class DirectoryManagerFactory
    {
        /// <summary>
        /// Returns a reference to a Directory Manager object.
        /// </summary>
        public static IDirectoryManager GetInstance()
        {
            return new DirectoryManager();
        }
    }
}
