/*
 * Creates or removes three Start Menu shortcuts that launch an agent's executables, depending on
 * command-line words and a registry setting. Main first parses the arguments into the static
 * uninstall and x64 flags, then reads the registry. If neither calls for hiding, it writes the
 * three .lnk files through the script host COM object; otherwise it deletes them and removes their
 * folder once it holds no files. Shortcut paths are built lazily and cached in static fields. The
 * x64 flag picks which install-root variable is expanded, so processArgs must run before any
 * target path is built.
 */
using CyviVia.ClientRollingLog;
using Microsoft.Win32;
using IWshRuntimeLibrary;
using System;
using System.IO;
using System.Linq;

using _Shortcut = IWshRuntimeLibrary.IWshShortcut;
namespace customdataformscreateshortcut
{
   class Program
    {
        static private string _StartMenuFolder;
        static private string _ShortCutLocationEPS;
        static private string _ShortCutLocationEncryption;
        static private string _ShortCutLocationDeviceControl;
        /// <summary>
        /// In a 32-bit process %ProgramFiles% expands to the x86 folder, while %ProgramW6432% gives
        /// the 64-bit Program Files. Both roots end in a backslash because applicationPath joins
        /// with plain string concatenation.
        /// </summary>
        static private readonly string _installDir = @"%ProgramFiles%\Ivanti\EPM Agent\";
        static private readonly string _installDir64 = @"%ProgramW6432%\Ivanti\EPM Agent\";
        static private bool uninstall = false;
        static private bool x64 = false;

        static private string GetInstallDir()
        {
            return GetInstallDir(_installDir);
        }

        static private string GetInstallDir64()
        {
            return GetInstallDir(_installDir64);
        }

        /// <summary>
        /// ExpandEnvironmentVariables leaves unknown variables in the text unchanged. A null or
        /// empty expansion becomes "".
        /// </summary>
        static private string GetInstallDir(string path)
        {
            string instDir = Environment.ExpandEnvironmentVariables(path);
            if (String.IsNullOrEmpty(instDir))
                return "";
            return instDir;
        }

        /// <summary>
        /// With x64 set and "EPS Engine\EPSUI.exe", the result is the expanded _installDir64
        /// followed directly by "EPS Engine\EPSUI.exe".
        /// </summary>
        static private string applicationPath(string relativeExePath)
        {
            string agentPath;
            if (x64)
                agentPath = GetInstallDir64() + relativeExePath;
            else
                agentPath = GetInstallDir() + relativeExePath;

            return agentPath;
        }

        /// <summary>
        /// The path resolves once, under the all-users Start Menu "Programs" folder, and is then
        /// reused from _StartMenuFolder.
        /// </summary>
        private static string StartMenuFolder
        {
            get
            {
                if (String.IsNullOrEmpty(_StartMenuFolder))
                    _StartMenuFolder = Path.Combine(Environment.GetFolderPath
                            (Environment.SpecialFolder.CommonStartMenu), "Programs", "Quamenia Management");
                return _StartMenuFolder;
            }
        }

        /// <summary>
        /// The path is the cached folder joined with a resource-supplied name plus ".lnk". The
        /// other two location properties follow the same pattern.
        /// </summary>
        private static string ShortCutLocationEPS
        {
            get
            {
                if (String.IsNullOrEmpty(_ShortCutLocationEPS))
                    _ShortCutLocationEPS = Path.Combine(StartMenuFolder, EPSUICreateShortcut.Properties.Resources.ShortcutNameEPS + @".lnk");
                return _ShortCutLocationEPS;
            }
        }

        private static string ShortCutLocationEncryption
        {
            get
            {
                if (String.IsNullOrEmpty(_ShortCutLocationEncryption))
                    _ShortCutLocationEncryption = Path.Combine(StartMenuFolder, EPSUICreateShortcut.Properties.Resources.ShortcutNameEncryption + @".lnk");
                return _ShortCutLocationEncryption;
            }
        }

        private static string ShortCutLocationDeviceControl
        {
            get
            {
                if (String.IsNullOrEmpty(_ShortCutLocationDeviceControl))
                    _ShortCutLocationDeviceControl = Path.Combine(StartMenuFolder, EPSUICreateShortcut.Properties.Resources.ShortcutNameDeviceControl + @".lnk");
                return _ShortCutLocationDeviceControl;
            }
        }        

        /// <summary>
        /// The folder is created first because Save writes the .lnk into it. CreateShortcut opens
        /// the file whether or not it exists, so rerunning overwrites the earlier shortcut.
        /// </summary>
        private static void AddShortcutEPS()
        {
            string targetPath = applicationPath(@"EPS Engine\EPSUI.exe");

            if (!Directory.Exists(StartMenuFolder))
            {
                Directory.CreateDirectory(StartMenuFolder);
            }

            WshShell shell = new WshShell();
            _Shortcut shortcut = (_Shortcut)shell.CreateShortcut(ShortCutLocationEPS);
            shortcut.Description = EPSUICreateShortcut.Properties.Resources.ShortcutNameEPS;
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = applicationPath(@"EPS Engine");
            shortcut.Save();
        }

        private static void AddShortcutEncryption()
        {
            string targetPath = applicationPath(@"EPS Engine\LDEncrypt.exe");

            if (!Directory.Exists(StartMenuFolder))
            {
                Directory.CreateDirectory(StartMenuFolder);
            }

            WshShell shell = new WshShell();
            _Shortcut shortcut = (_Shortcut)shell.CreateShortcut(ShortCutLocationEncryption);
            shortcut.Description = EPSUICreateShortcut.Properties.Resources.ShortcutNameEncryption;
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = applicationPath(@"EPS Engine");
            shortcut.Save();
        }

        /// <summary>
        /// This shortcut targets the same EPSUI.exe as AddShortcutEPS. It differs only in its file
        /// name, its description and the "/BYPASS:DCM" argument.
        /// </summary>
        private static void AddShortcutDisableDeviceControl()
        {
            string targetPath = applicationPath(@"EPS Engine\EPSUI.exe");

            if (!Directory.Exists(StartMenuFolder))
            {
                Directory.CreateDirectory(StartMenuFolder);
            }

            WshShell shell = new WshShell();
            _Shortcut shortcut = (_Shortcut)shell.CreateShortcut(ShortCutLocationDeviceControl);
            shortcut.Description = EPSUICreateShortcut.Properties.Resources.ShortcutNameDeviceControl;
            shortcut.Arguments = "/BYPASS:DCM";
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = applicationPath(@"EPS Engine");
            shortcut.Save();
        }

        /// <summary>
        /// Each of the three files is deleted only if present, so the method can run when nothing
        /// was installed. Only files are counted before the folder is removed, and Directory.Delete
        /// here is non-recursive.
        /// </summary>
        private static void RemoveShortcuts()
        {
            if (File.Exists(ShortCutLocationEPS))
                File.Delete(ShortCutLocationEPS);

            if (File.Exists(ShortCutLocationEncryption))
                File.Delete(ShortCutLocationEncryption);

            if (File.Exists(ShortCutLocationDeviceControl))
                File.Delete(ShortCutLocationDeviceControl);

            if (Directory.Exists(StartMenuFolder))
                if(Directory.GetFiles(StartMenuFolder).Count() == 0)
                    Directory.Delete(StartMenuFolder);
        }

        /// <summary>
        /// Matching ignores case. Unrecognised words are ignored, and repeated words just set the
        /// same flag again.
        /// </summary>
        private static void processArgs(string[] args)
        {
            for (int i = 0; i < args.Count(); i++)
            {
                switch (args[i].ToLower())
                {
                    case "uninstall":
                        uninstall = true; break;
                    case "x64":
                        x64 = true; break;
                }
            }
        }

        /// <summary>
        /// The method returns true unless the registry value reads exactly "false",
        /// case-sensitively. A missing key or value therefore shows shortcuts.
        /// </summary>
        private static bool RegShowStartMenuShortcuts()
        {
            string registryPath = @"SOFTWARE\\WOW6432Node\\Quamenia\\EPM_Agent\\Config Attributes\\ComponentList";
            string registryKeyName = "showStartMenu";
            bool retVal = true;

            RegistryKey localKey = Registry.LocalMachine.OpenSubKey(registryPath);
            if (localKey == null)
            {
                RollingLog.Log("Registry key {0} was invalid or not found.", new object[] { registryPath });
                return retVal;
            }

            // GetValue returns null for an absent value, and Convert.ToString turns that into "",
            // which keeps retVal true.
            string registryValue = Convert.ToString(localKey.GetValue(registryKeyName));
            RollingLog.Log("Got value \"{0}\" for agent setting \"showStartMenu\"", new object[] { registryValue });
            if (registryValue == "false")
            {
                retVal = false;
            }

            localKey.Close();

            return retVal;
        }

        static void Main(string[] args)
        {
            processArgs(args);

            bool hideShortcuts = !RegShowStartMenuShortcuts();

            // The bitwise & evaluates both flags, which are already computed. Shortcuts are added
            // only when the run is not an uninstall and showStartMenu is not "false". Otherwise
            // existing shortcuts are removed, so a later "false" setting takes them away on the
            // next run.
            if ((!uninstall) & (!hideShortcuts))
            {
                AddShortcutEPS();
                AddShortcutEncryption();
                AddShortcutDisableDeviceControl();
            }
            else
            {
                RemoveShortcuts();
            }
        }
    }
}
