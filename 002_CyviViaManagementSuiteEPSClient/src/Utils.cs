/*
 * Static helpers shared by the client: paths under the common application data folder, process
 * launching with optional elevation, hex conversion, retrying file copies, driver status flags
 * read from the registry, and NT device path translation. The events history dialog is driven from
 * here: LoadActivityLog reloads and reshows the same form while it closes with Retry. The launch
 * helpers report failure by returning false and logging rather than throwing, and the two process
 * starters differ in whether the shell is used. The path and service-file properties are computed
 * once, when the type is first used.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using System.Threading;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public class Utils
    {
        /// <summary>
        /// Folder of the assembly holding this class.
        /// </summary>
        public static string MyPath { get; } = Path.GetDirectoryName(typeof(Utils).Assembly.Location);

        /// <summary>
        /// Found once at type initialization; if no matching executable sits beside the assembly,
        /// First throws, and any use of Utils then fails with a TypeInitializationException.
        /// </summary>
        public static string EpsServiceFile { get; } = Directory.GetFiles(MyPath, "LDSecSvc*.exe").First();

        /// <summary>
        /// Win32 call that writes the NT device path for a DOS device name such as C: into the
        /// buffer.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "QueryDosDevice")]
        private static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);
        #region Win32 API
        /// <summary>
        /// Reads the extended style first and ORs in full-row select, so other extended styles
        /// already set on the control are kept.
        /// </summary>
        public static void MakeRowSelect(IntPtr hWnd)
        {
            uint s = Win32Api.SendMessage(hWnd, Win32Api.LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);
            Win32Api.SendMessage(hWnd, Win32Api.LVM_SETEXTENDEDLISTVIEWSTYLE, 0, s | Win32Api.LVS_EX_FULLROWSELECT);
        }
        #endregion

        /// <summary>
        /// Returns the common application data folder with a fixed subfolder appended, or the empty
        /// string unchanged when that folder is not available; the subfolder is not created here.
        /// </summary>
        public static string GetProdSettingsDir()
        {
            string settingsDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (!String.IsNullOrEmpty(settingsDir))
            {
                settingsDir = Path.Combine(settingsDir, "LDSec");
            }
            return settingsDir;
        }

        /// <summary>
        /// Creates a file with a temporary name
        /// </summary>
        /// <returns>Temp file name, null if failing to allocate one</returns>
        internal static string GetTempFileName()
        {
            string tempDir = Path.GetTempPath();
            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }

            int count = 0;
            while (true)
            {
                string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                try
                {
                    // CreateNew fails if the name exists, so returning only after creation claims
                    // the name; the stream is closed at once, leaving an empty file. Only
                    // IOException is retried, up to 10 names; other exceptions propagate.
                    using (new FileStream(fileName, FileMode.CreateNew))
                    {
                        return fileName;
                    }
                }
                catch (IOException e)
                {
                    if (++count == 10)
                    {
                        Debug.Log(Debug.LogLevel.Error, "** Error when attempt to create temporary file: " + fileName + " -> " + e.Message);
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// True when the current process token is in the built-in Administrators role; under UAC a
        /// non-elevated administrator's token reports false.
        /// </summary>
        public static bool IsElevated()
        {
            WindowsIdentity id = WindowsIdentity.GetCurrent();
            WindowsPrincipal p = new WindowsPrincipal(id);
            return p.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Shell execution lets a document such as the CSV or HTML export open in its associated
        /// application. exitCode is written only when wait is true; false means the start threw or
        /// returned no process.
        /// </summary>
        public static bool ShellExecProg(string fileName, string args, ref int exitCode, bool wait)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, args);
            startInfo.UseShellExecute = true;

            try
            {
                Process process = Process.Start(startInfo);
                if (process == null) return false;
                if (wait)
                {
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }
            }
            catch (Exception e)
            {
                Debug.Log(Debug.LogLevel.Error, "** ShellExecProg - Exception: " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Elevation is requested with the runas verb, which works only through the shell, so that
        /// branch sets UseShellExecute. An already-elevated process, or elevate false, starts the
        /// file directly. exitCode stays 0 unless wait is true and the process started.
        /// </summary>
        public static bool ExecProg(string fileName, string args, out int exitCode, bool wait, bool elevate)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, args);

            if (elevate && !IsElevated())
            {
                startInfo.Verb = "runas";
                startInfo.UseShellExecute = true;
            }
            else
            {
                startInfo.UseShellExecute = false;
            }

            bool status = false;
            exitCode = 0;

            try
            {
                Process process = Process.Start(startInfo);
                if (process != null)
                {
                    if (wait)
                    {
                        process.WaitForExit();
                        exitCode = process.ExitCode;
                    }
                    status = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log(Debug.LogLevel.Error, "** ExecProg - Exception: " + e.Message);
            }
            return status;
        }

        /// <summary>
        /// The overloads default elevate to false and then wait to true, so the shorter forms block
        /// until the program exits.
        /// </summary>
        public static bool ExecProg(string fileName, string args, out int exitCode, bool wait)
        {
            return ExecProg(fileName, args, out exitCode, wait, false);
        }

        public static bool ExecProg(string fileName, string args, out int exitCode)
        {
            return ExecProg(fileName, args, out exitCode, true);
        }

        public static bool ExecProg(string fileName, string args)
        {
            return ExecProg(fileName, args, out _, true);
        }

        /// <summary>
        /// Reads pairs of hex digits: 0A1F gives {0x0A, 0x1F}. An odd length throws
        /// ArgumentException, and a non-hex pair throws from byte.Parse.
        /// </summary>
        public static byte[] StringToByteArray(string s)
        {
            if (s.Length % 2 != 0)
            {
                throw new ArgumentException();
            }

            int bytes = s.Length / 2;
            byte[] data = new byte[bytes];
            for (int i = 0; i < bytes; i++)
            {
                string byteToCrack = s.Substring(i * 2, 2);
                data[i] = byte.Parse(byteToCrack,
                    System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture);
            }

            return data;
        }

        /// <summary>
        /// Tries up to retry times, sleeping 100 ms after each IOException such as a locked file;
        /// any other exception is logged and ends the loop at once. A missing source, or retry of 0
        /// or less, returns false without copying.
        /// </summary>
        public static bool CopyFileRetrySafe(string sourceFileName, string destFileName, bool overwrite, int retry)
        {
            if (File.Exists(sourceFileName))
            {
                for (int i = 0; retry > i; ++i)
                {
                    try
                    {
                        File.Copy(sourceFileName, destFileName, overwrite);
                        return true;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    catch (Exception w)
                    {
                        Debug.Log(Debug.LogLevel.Error, "** CopyFileRetrySafe - Exception: " + w.Message);
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The chosen file is registered with the service as an authorized installer before it
        /// runs; if registration fails, an error is shown and nothing runs. The run uses the
        /// two-argument ExecProg, so this call blocks until the installer exits.
        /// </summary>
        public static void InstallAuthorizedSoftware(LDSecSvc service)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = Properties.Resources.InstallAuthorizedSoftware;
                ofd.Multiselect = false;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    if (ofd.FileNames.Count() == 1)
                    {
                        string appToInstall = ofd.FileNames[0];
                        if (!service.TrustedFilesAdd(false, appToInstall, EpsPermissions.elmAuthorizedInstaller, false, 0, 0))
                        {
                            Debug.Log(Debug.LogLevel.Error, "** InstallAuthorizedSoftware failed for [{0}]", appToInstall);
                            MessageBox.Show(Properties.Resources.FileCertificationError);
                            return;
                        }

                        Debug.Log(Debug.LogLevel.Verbose, "InstallAuthorizedSoftware [{0}]", appToInstall);
                        ExecProg(appToInstall, "");
                    }
                }
            }
        }

        /// <summary>
        /// Opens the driver's status key with read rights; a missing key gives null.
        /// </summary>
        private static Microsoft.Win32.RegistryKey GetDriverStatusKey()
        {
            return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\LDSecDrv\Status",
                Microsoft.Win32.RegistryKeyPermissionCheck.Default, System.Security.AccessControl.RegistryRights.ExecuteKey);
        }

        /// <summary>
        /// A missing key counts as enabled, while a missing or non-integer value makes the cast
        /// throw and counts as disabled; only the value 1 means enabled.
        /// </summary>
        public static bool AppControlEnabled
        {
            get
            {
                try
                {
                    var key = GetDriverStatusKey();
                    if (key == null) return true;
                    return (int)key.GetValue("ApplicationControl") == 1;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same rules as AppControlEnabled, applied to the DeviceControl value.
        /// </summary>
        public static bool DeviceControlEnabled
        {
            get
            {
                try
                {
                    var key = GetDriverStatusKey();
                    if (key == null) return true;
                    return (int)key.GetValue("DeviceControl") == 1;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Each Retry from a severity choice reloads the report with the form's new threshold and
        /// shows it again; any other result ends the loop and disposes the form.
        /// </summary>
        public static void LoadActivityLog()
        {
            using (EventsHistoryForm f = new EventsHistoryForm())
            {
                do
                {
                    f.LoadFromFile(Path.Combine(Utils.GetProdSettingsDir(), "BVD.RPT"));
                } while (f.ShowDialog() == DialogResult.Retry);
            }
        }

        public static void SignalWait(Form form, bool start)
        {
        }

        /// <summary>
        /// Maps an NT device path to a drive-letter path. Example: drive C:\ becomes C:, and if
        /// QueryDosDevice reports \Device\HarddiskVolume3, then
        /// \Device\HarddiskVolume3\Windows\a.exe becomes C:\Windows\a.exe. Requiring the match to
        /// end at a backslash or at the end of the name stops HarddiskVolume1 from matching
        /// HarddiskVolume10. With no match, the input is returned unchanged.
        /// </summary>
        public static string DeviceToFileName(string DeviceName)
        {
            string name = DeviceName;

            StringBuilder pathBuilder = new StringBuilder(250);

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string cur = drive.Name.Replace("\\", "");

                QueryDosDevice(cur, pathBuilder, 250);

                string curPath = pathBuilder.ToString();

                if (DeviceName.StartsWith(curPath) && (DeviceName.Length == curPath.Length || DeviceName[curPath.Length] == '\\'))
                {
                    name = DeviceName.Replace(curPath, cur);
                    break;
                }
            }

            return name;
        }

        /// <summary>
        /// Uppercase hex with no separators, the inverse of StringToByteArray: {0x0A, 0x1F} gives
        /// 0A1F.
        /// </summary>
        public static string BytesToString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }

        public static string EpsDatabase
        {
            get { return Path.Combine(GetProdSettingsDir(), "security.db"); }
        }

        /// <summary>
        /// Null gives the empty string; a path that Path.GetFileName rejects is logged as a warning
        /// and also gives the empty string.
        /// </summary>
        public static string GetFileName(string path)
        {
            string fileName = "";

            try
            {
                if (path != null)
                {
                    fileName = Path.GetFileName(path);
                }
            }
            catch (Exception ex)
            {
                Debug.Log(Debug.LogLevel.Warn, String.Format("** GetFileName({0})- Exception: {1}", path, ex.Message));
            }

            return fileName;
        }

        /// <summary>
        /// Gets the session id by its process id
        /// </summary>
        /// <returns>Session id, 0 if fails.</returns>
        public static int GetSessionId()
        {
            if (!Win32Api.ProcessIdToSessionId(Process.GetCurrentProcess().Id, out int sid))
            {
                return 0;
            }

            return sid;
        }
    }
}
