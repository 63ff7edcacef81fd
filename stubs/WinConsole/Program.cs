// The console start: shows the console window with the plug-in assemblies named on the command line (by default
// PatchManagement.dll beside the program) loaded; tools named after them open at once.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public static class Program
    {
        /// <summary>Arguments: plug-in assembly paths (*.dll), then tool names to open.</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // A plug-in's own libraries lie beside it.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                foreach (string arg in args)
                {
                    string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(arg)), new AssemblyName(e.Name).Name + ".dll");
                    if (arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) && File.Exists(path))
                        return Assembly.LoadFrom(path);
                }
                return null;
            };
            FormMain main = new FormMain();
            main.SignIn();
            bool pluginNamed = false;
            foreach (string arg in args)
            {
                if (!arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                    continue;
                FormMain.AddPlugin(Assembly.LoadFrom(Path.GetFullPath(arg)));
                pluginNamed = true;
            }
            string defaultPlugin = Path.Combine(Application.StartupPath, "PatchManagement.dll");
            if (!pluginNamed && File.Exists(defaultPlugin))
                FormMain.AddPlugin(Assembly.LoadFrom(defaultPlugin));
            main.Shown += (s, e) =>
            {
                foreach (string arg in args)
                    if (!arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                        FormMain.GetTool(arg);
            };
            Application.Run(main);
        }
    }
}
