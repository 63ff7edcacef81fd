/*
 * Supplies assemblies the runtime cannot find by loading them from an install folder read from the
 * machine registry. Init subscribes the handler to the app domain's resolve event. The handler
 * strips the version details from the requested name and declines some names. It then loads the
 * DLL from a fixed subfolder for certain name families, or from the folder root for all others.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;

namespace CYVIVIA.AssemblyResolver
{
    public class LDAssemblyResolver
    {
        static string _setupPath = "";

        public static void Init()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);
        }

        /// <summary>
        /// Cached after the first non-empty read; if the key or value is missing, the property
        /// returns empty and reads the registry again on the next call.
        /// </summary>
        public static string InstallPath
        {
            get
            {
                if (string.IsNullOrEmpty(_setupPath))
                {
                    RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup");
                    if (regKey != null)
                    {
                        object o = regKey.GetValue("LdmainPath");
                        if (o != null)
                            _setupPath = o.ToString();
                    }
                }

                return _setupPath;
            }
        }

        static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            string filenameToLoad = args.Name;
            // Rejects names containing separators, parent references or colons before any path is
            // built from them.
            if (filenameToLoad.Contains("..") || filenameToLoad.Contains(@"\") || filenameToLoad.Contains(@"/") || filenameToLoad.Contains(":"))
            {
                throw new UnauthorizedAccessException("Invalid charactor in filename.");
            }

            string file = "";
            int i = filenameToLoad.IndexOf(", Version=");
            if (i > 0)
                filenameToLoad = filenameToLoad.Substring(0, i);

            if (filenameToLoad.EndsWith("XmlSerializers") || filenameToLoad.Contains("DataDynamics") || filenameToLoad.EndsWith("resources"))
            {
                return null;
            }

            if (filenameToLoad.Contains("SAM.Business") || filenameToLoad.Contains("SAM.Services") || filenameToLoad.Contains("SAM.O365") || filenameToLoad.Contains("ITAM."))
            {
                file = System.IO.Path.Combine(InstallPath, @"cyvivia\SAM\samserver\bin\" + filenameToLoad) + ".dll";
            }
            else
            {
                file = System.IO.Path.Combine(InstallPath, filenameToLoad + ".dll");
            }

            try
            {
                return Assembly.LoadFrom(file);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
