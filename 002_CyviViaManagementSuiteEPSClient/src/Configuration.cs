using System.Configuration;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// The client's settings, read from the appSettings of its configuration file.
    /// </summary>
    public class Configuration
    {
        public bool UseLocalPermissionList { get; set; }

        /// <summary>
        /// SHA-256 (hex) of the password that guards trusted files, mode switches and unloading;
        /// empty when none is asked.
        /// </summary>
        public string PasswordHash { get; set; } = "";

        /// <summary>
        /// The core server's name, the secret of the console's authorization codes.
        /// </summary>
        public string CoreServer { get; set; } = "";

        public static Configuration Load()
        {
            var settings = ConfigurationManager.AppSettings;
            bool.TryParse(settings["UseLocalPermissionList"], out bool useLocalPermissionList);
            return new Configuration
            {
                UseLocalPermissionList = useLocalPermissionList,
                PasswordHash = settings["PasswordHash"] ?? "",
                CoreServer = settings["CoreServer"] ?? ""
            };
        }
    }
}
