// Stand-in for the endpoint-security agent's local service (LDSecSvc): no driver and no core, so nothing is blocked or sent.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace CyviVia.ManagementSuite.EPS
{
    /// <summary>
    /// Keeps the mode of each component, writes trusted files into the lists beside it (local.db,
    /// and remote.db for the global list), logs what it does to LDSec\BVD.RPT under the common
    /// application data folder, and reports programs that start while neither list holds them.
    /// </summary>
    public class LDSecSvc
    {
        class ComponentMode
        {
            public Mode Current = Mode.Blocking;
            public DateTime Until = DateTime.MaxValue;
        }

        /// <summary>
        /// The mode every component returns to when a switch times out.
        /// </summary>
        const Mode PolicyMode = Mode.Blocking;
        const string PolicyName = "Default configuration";

        static readonly string DataFolder = Path.GetDirectoryName(typeof(LDSecSvc).Assembly.Location);
        static readonly string LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LDSec", "BVD.RPT");
        static readonly object logLock = new object();

        readonly Dictionary<Component, ComponentMode> modes = Enum.GetValues(typeof(Component)).Cast<Component>().ToDictionary(c => c, c => new ComponentMode());
        readonly Guid configGUID = Guid.NewGuid();
        readonly EpsPermissionsDb localList = new EpsPermissionsDb(Path.Combine(DataFolder, "local.db"));
        readonly EpsPermissionsDb globalList = new EpsPermissionsDb(Path.Combine(DataFolder, "remote.db"));
        Action<ServiceRealtimeEvent> realtimeEvent;
        Timer watcher;
        HashSet<int> knownProcesses;

        /// <summary>
        /// The first listener starts the watch over program starts.
        /// </summary>
        public event Action<ServiceRealtimeEvent> RealtimeEvent
        {
            add
            {
                lock (this)
                {
                    realtimeEvent += value;
                    if (watcher == null)
                        watcher = new Timer(Watch, null, 0, Timeout.Infinite);
                }
            }
            remove
            {
                lock (this)
                {
                    realtimeEvent -= value;
                }
            }
        }

        public Mode HipsMode => GetMode(Component.Hips);
        public Mode WhiteListMode => GetMode(Component.WhiteList);
        public Mode FirewallMode => GetMode(Component.Firewall);
        public bool DcmEnabled => GetMode(Component.Dcm) != Mode.Disabled;
        public bool AppControlEnabled => GetMode(Component.AppControl) != Mode.Disabled;
        public string HipsConfigName => PolicyName;
        public string WhiteListConfigName => PolicyName;
        public string FirewallConfigName => PolicyName;
        public string DcmConfigName => PolicyName;

        Mode GetMode(Component component)
        {
            lock (this)
            {
                ComponentMode mode = modes[component];
                if (DateTime.Now >= mode.Until)
                {
                    mode.Current = PolicyMode;
                    mode.Until = DateTime.MaxValue;
                    Report(ServiceRealtimeEvent.Action.Info, component, "Mode switch timed out", component + ": " + PolicyMode, null, 0, 3);
                }
                return mode.Current;
            }
        }

        /// <summary>
        /// A timeout of 0 or uint.MaxValue (until reboot) keeps the mode while the service runs;
        /// any other number of minutes sets it back to the policy mode after that time.
        /// </summary>
        public void SwitchComponentMode(Component component, Mode mode, uint timeoutMinutes)
        {
            bool timed = timeoutMinutes != 0 && timeoutMinutes != uint.MaxValue;
            lock (this)
            {
                modes[component].Current = mode;
                modes[component].Until = timed ? DateTime.Now.AddMinutes(timeoutMinutes) : DateTime.MaxValue;
            }
            Report(ServiceRealtimeEvent.Action.Info, component, "Mode switch", component + ": " + mode + (timed ? " (" + timeoutMinutes + " min)" : ""), null, 0, 3);
        }

        /// <summary>
        /// Adds a file by its path; false when the file cannot be read.
        /// </summary>
        public bool TrustedFilesAdd(bool global, string file, EpsPermissions permissions, bool applyToProcess, int pid, int group)
        {
            string sha1 = Sha1(file);
            return sha1 != null && TrustedFilesAdd(global, sha1, file, permissions, applyToProcess, pid, group);
        }

        /// <summary>
        /// Adds or updates the entry of a SHA1. applyToProcess would hand the permissions to the
        /// running process pid: without a driver there is nothing to hand them to.
        /// </summary>
        public bool TrustedFilesAdd(bool global, string sha1, string source, EpsPermissions permissions, bool applyToProcess, int pid, int group)
        {
            try
            {
                (global ? globalList : localList).Add(source, sha1, permissions, group);
            }
            catch (Exception e) when (e is Microsoft.Data.Sqlite.SqliteException || e is IOException)
            {
                return false;
            }
            Report(ServiceRealtimeEvent.Action.Info, Component.WhiteList, "Trusted file added", source, null, pid, 2);
            return true;
        }

        public bool TrustedFilesRemove(bool global, string content, int type, int group)
        {
            if (!(global ? globalList : localList).Remove(content, group))
                return false;
            Report(ServiceRealtimeEvent.Action.Info, Component.WhiteList, "Trusted file removed", content, null, 0, 2);
            return true;
        }

        /// <summary>
        /// Whitelisting of a started program that neither list holds: Learning adds it to the local
        /// list, Logging reports it allowed and Blocking reports it denied.
        /// </summary>
        public void ProgramStarted(int pid, string file)
        {
            Mode mode = WhiteListMode;
            if (!AppControlEnabled || mode == Mode.Disabled)
                return;
            string sha1 = Sha1(file);
            if (sha1 == null || localList.Contains(sha1) || globalList.Contains(sha1))
                return;
            if (mode == Mode.Learning)
            {
                TrustedFilesAdd(false, sha1, file, EpsPermissions.elmAllowExecution, false, pid, 0);
                return;
            }
            var info = new ServiceRealtimeEvent.FileEventInfo { source = file, sha1 = sha1, requiredPermissions = EpsPermissions.elmAllowExecution, userExceptionRequestAllowed = true };
            Report(mode == Mode.Blocking ? ServiceRealtimeEvent.Action.Deny : ServiceRealtimeEvent.Action.Allow, Component.WhiteList, "Program execution", file, info, pid, 4);
        }

        /// <summary>
        /// Every two seconds: each process that was not running at the last look is a program start.
        /// </summary>
        void Watch(object state)
        {
            var running = new HashSet<int>();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    running.Add(process.Id);
                    if (knownProcesses == null || knownProcesses.Contains(process.Id))
                        continue;
                    string file = null;
                    try
                    {
                        file = process.MainModule?.FileName;
                    }
                    catch (Exception)
                    {
                        // The process ended or may not be read.
                    }
                    if (file != null)
                        ProgramStarted(process.Id, file);
                }
            }
            knownProcesses = running;
            watcher.Change(2000, Timeout.Infinite);
        }

        static string Sha1(string file)
        {
            try
            {
                using (FileStream stream = File.OpenRead(file))
                using (SHA1 sha = SHA1.Create())
                {
                    return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "");
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Logs one line "severity;target;component;date;event;action" under three header lines,
        /// then hands the event to the listeners.
        /// </summary>
        void Report(ServiceRealtimeEvent.Action action, Component component, string operation, string target, object info, int pid, int severity)
        {
            var realtime = new ServiceRealtimeEvent { dateTime = DateTime.Now, Operation = operation, target = target, info = info, action = action, pid = pid, eventType = (int)component, configGUID = configGUID };
            lock (logLock)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                    if (!File.Exists(LogFile))
                        File.WriteAllLines(LogFile, new[] { "LDSecSvc activity log", "Created " + realtime.dateTime.ToString("yyyy-MM-dd HH:mm:ss"), "Severity;Target;Component;Date;Event;Action" });
                    File.AppendAllText(LogFile, string.Join(";", severity, target, component, realtime.dateTime.ToString("yyyy-MM-dd HH:mm:ss"), operation, action) + Environment.NewLine);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // The service goes on without its log.
                }
            }
            realtimeEvent?.Invoke(realtime);
        }
    }
}
