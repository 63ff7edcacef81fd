/*
 * Returns the LdmainPath value from the Setup registry key under HKEY_LOCAL_MACHINE and keeps it
 * in a static field after the first non-empty read.
 */
using Microsoft.Win32;

namespace CyviVia.ManagementSuite.Controls.Utils
{
    public class Utilities
    {
        private static string ldmainPath = string.Empty;

        public static string LDMAinPath()
        {
            // An empty result is not cached, so a missing key or value is looked up again on every
            // call.
            if (string.IsNullOrEmpty(ldmainPath))
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CyviVia\\ManagementSuite\\Setup");
                if (key != null)
                {
                    object value = key.GetValue("LdmainPath");
                    if (value != null)
                        ldmainPath = value.ToString();
                }
            }
            return ldmainPath;
        }
    }

}
