/*
 * Describes a remote application as an application string plus a parameter string, and lists the
 * kinds of remote operation.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class RemoteApplication
    {
        /// <summary>
        /// Values count up from LocalScheduler = 0, so inserting a member shifts every later
        /// number, Unknown included.
        /// </summary>
        public enum RemoteApplicationTypes
        {
            LocalScheduler = 0,
            UpdateWin8Registry,
            SynchronizePolicies,
            ProcessList,
            ServiceList,
            KillProcess,
            ReRunTask,
            HardwareInfo,
            DirectoryAuditing,
            EPSProcessInfo,
            LoggedOnUserInfo,
            Reboot,
            Shutdown,
            RenameComputer,
            Unknown
        }

        public string Application { get; set; }
        public string Parameters { get; set; }
    }
}
