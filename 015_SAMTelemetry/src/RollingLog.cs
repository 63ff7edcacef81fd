/*
 * Loads a diagnostics assembly from an install directory read from the registry, and forwards log
 * lines through reflection to a Log method on one of its types. When the directory, assembly or
 * type can't be found, the instance stays inert and every Log call returns without doing anything.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace SAM.Telemetry
{
    internal class RollingLog
    {
        /// <summary>
        /// Install directory shared by all instances; it stays empty until the registry yields a
        /// value, so the registry is read again on each call until then.
        /// </summary>
        private static string ldmainPath = string.Empty;
        private readonly Type myType;

        public RollingLog()
        {
            Assembly diagnostics = null;
            try
            {
                diagnostics = Assembly.LoadFrom(Path.Combine(GetLDMainPath(), "CyviVia.ManagementSuite.Diagnostics.dll"));
            }
            catch
            {
                myType = null;
                return;
            }

            if (null == diagnostics)
            {
                return;
            }

            // GetType returns null when the type is absent, which also leaves logging disabled.
            myType = diagnostics.GetType("CyviVia.ManagementSuite.Diagnostics.RollingLog");
        }

        public void Log(string logData, params object[] args)
        {
            if (null == myType)
            {
                return;
            }

            myType.InvokeMember("Log", BindingFlags.InvokeMethod, null, myType, new object[] { logData, args });
        }

        private static string GetLDMainPath()
        {
            if (string.IsNullOrEmpty(ldmainPath))
            {
                // Find the Setup folder
                var setupKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup");
                if (setupKey != null)
                {
                    // Get the install directory value
                    object val = setupKey.GetValue("LdmainPath");
                    if (val != null)
                    {
                        // We encapsulate it in ToString just to make sure we don't assign a null to our string.
                        ldmainPath = val.ToString();
                    }
                }
            }

            return ldmainPath;
        }
    }
}
