using System;
using System.IO;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// A user's request to the administrator for an exception to a denied program. Requests wait
    /// in LDSec\ExceptionRequests.txt, one line each, for the agent to hand them to the core.
    /// </summary>
    public static class AdminRequest
    {
        public static string RequestsFile => Path.Combine(Utils.GetProdSettingsDir(), "ExceptionRequests.txt");

        /// <summary>
        /// Adds the line "date;user;event type;program;SHA1;permissions;configuration".
        /// </summary>
        public static void Create(int eventType, ServiceRealtimeEvent.FileEventInfo info, Guid configGUID)
        {
            Directory.CreateDirectory(Utils.GetProdSettingsDir());
            File.AppendAllText(RequestsFile, string.Join(";", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.UserName, eventType,
                info.source, info.sha1, (int)info.requiredPermissions, configGUID) + Environment.NewLine);
        }
    }
}
