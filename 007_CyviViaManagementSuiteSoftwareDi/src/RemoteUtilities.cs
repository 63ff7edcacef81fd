/*
 * Runs diagnostic and management actions against managed computers and opens local tools pointed
 * at them. Most public methods accept either a device id, which ComputerIdFromDeviceId turns into
 * a numeric computer id, or the computer id itself, and GetMachineInformation then resolves that
 * id to a machine record with an OS and an IP address. Remote actions run only on Win32 machines:
 * each one calls RAXfer.Initialize, builds an executable path under the agent's client directory,
 * runs it with RemoteExeucte, logs failure codes, and calls Terminate. Two lazily built static
 * tables supply the executable and arguments: RemoteApps maps a command type to its executable and
 * switch, and OSFilter maps an OS to its policy-sync executable. Every public method catches
 * exceptions, logs them, and returns false, null or an empty string.
 */
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.TaskHandler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Stateless static helpers; the only shared state is the two lazily filled lookup tables.
    /// </summary>
    public class RemoteUtilities
    {
        #region Remote Application Data

        /// <summary>
        /// Backing field for RemoteApps; it stays null until the first read of that property.
        /// </summary>
        static Dictionary<RemoteApplication.RemoteApplicationTypes, RemoteApplication> _remoteApps = null;
        /// <summary>
        /// Backing field for OSFilter; it stays null until the first read of that property.
        /// </summary>
        static Dictionary<CyviVia.ManagementSuite.TaskHandler.TargetOS, string> _oSFilter = null;
        /// <summary>
        /// Maps each supported remote command to the executable that runs on the client and its
        /// base switch. The dictionary is built on first read and reused after that.
        /// </summary>
        static Dictionary<RemoteApplication.RemoteApplicationTypes, RemoteApplication> RemoteApps
        {
            get
            {
                if (_remoteApps == null)
                {
                    _remoteApps = new Dictionary<RemoteApplication.RemoteApplicationTypes, RemoteApplication>();

                    // The executable paths are relative to the client directory, which
                    // RemoteExecuteGetOutputFromCommand joins in front of them with Path.Combine.
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.LocalScheduler, new RemoteApplication() { Application = "localsch.exe", Parameters = "/tasks" });
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.UpdateWin8Registry, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-updateregforwin8" });
                    // The empty parameters mean a plain sync; RemoteExecuteGetOutputFromCommand
                    // refuses this type, and the sync goes through RemoteSynchronizePolicies
                    // instead.
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.SynchronizePolicies, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "" });

                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.ProcessList, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-getprocesslist" });
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.ServiceList, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-getservicelist" });
                    // "-killprocess" and "-reruntask" are incomplete here; at call time "=<id>" is
                    // appended from the key-value store.
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.KillProcess, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-killprocess" });
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.ReRunTask, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-reruntask" });
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.HardwareInfo, new RemoteApplication() { Application = "HardwareInfoUtility.exe", Parameters = "" });
                    // This application sits in a subfolder, so Path.Combine gives paths like
                    // <clientRoot>\HIPS\EPSUI.exe.
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.DirectoryAuditing, new RemoteApplication() { Application = "HIPS\\EPSUI.exe", Parameters = "/DirectoryAuditing" });
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.EPSProcessInfo, new RemoteApplication() { Application = "HIPS\\EPSUI.exe", Parameters = "/GetProcessInfo" });
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.LoggedOnUserInfo, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-getloggedonuserinfo" });

                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.Reboot, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-reboot" });
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.Shutdown, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-shutdown" });
                    // "-renamecomputer" also gets "=<new name>" appended at call time.
                    _remoteApps.Add(RemoteApplication.RemoteApplicationTypes.RenameComputer, new RemoteApplication() { Application = "PolicySync.exe", Parameters = "-renamecomputer" });
                }
                // A command type with no entry here makes RemoteApps[type] throw
                // KeyNotFoundException, which the calling method's catch block logs.
                return _remoteApps;
            }
        }

        /// <summary>
        /// Chooses the executable name for a command by OS. Win32 uses the RemoteApps entry, Mac
        /// and Linux families get fixed names, and any other OS gets an empty string, which tells
        /// the caller to fall back to the RemoteApps entry.
        /// </summary>
        private static string RemoteApplicationOSExeFilter(CyviVia.ManagementSuite.TaskHandler.TargetOS os, RemoteApplication.RemoteApplicationTypes type)
        {
            if (TargetOS.TGT_WIN32 == os)
            {
                // The indexer throws when the type has no RemoteApps entry.
                return RemoteApps[type].Application;
            }
            else if ((TargetOS.TGT_MAC == os) || TargetOS.TGT_MAC64 == os)
            {
                return "ldapm";
            }
            else if ((TargetOS.TGT_LINUX == os) || (TargetOS.TGT_LINUX64BIT == os) || (TargetOS.TGT_LINUXOLD == os))
            {
                return "map-fetchpolicy";
            }

            // Reached for TGT_UNKNOWN and any other OS value not listed above.
            return string.Empty;
        }

        /// <summary>
        /// Runs the OSFilter policy-sync executable on the machine with the given switches and
        /// returns what it printed, pretty-printed if it looks like XML. The result is empty for
        /// non-Win32 machines, when RAXfer fails to initialize, or on any exception. GetClientLog
        /// and GetClientInfo build on this.
        /// </summary>
        private static string RemoteExecutePolicySyncWithCommandLine(int iComputerId, string parameters)
        {
            try
            {
                // Re-serializes an XML string with two-space indentation and CRLF line breaks. It
                // throws if the string is not well-formed XML.
                Func<string, string> formatXml = (s) =>
                {
                    StringBuilder xml = new StringBuilder();
                    XmlWriterSettings settings = new XmlWriterSettings();
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, loading the document does not fetch external DTDs or
                    // entities.
                    doc.XmlResolver = null;
                    doc.LoadXml(s);

                    settings.Indent = true;
                    settings.IndentChars = "  ";
                    settings.NewLineChars = "\r\n";
                    // Replace makes any line breaks inside the document come out as the CRLF set
                    // above.
                    settings.NewLineHandling = NewLineHandling.Replace;

                    using (XmlWriter xmlWriter = XmlWriter.Create(xml, settings))
                    {
                        doc.Save(xmlWriter);
                    }

                    return xml.ToString();
                };

                // A cheap substring test that decides whether to reformat. Null or empty output
                // counts as not XML.
                Func<string, bool> looksLikeXml = (s) =>
                {
                    return string.IsNullOrEmpty(s) ? false : ((s.Contains("xml version=")) || (s.Contains("XMLSchema")));
                };

                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);

                // Only Win32 agents are reached remotely; every other OS gets an empty result
                // without contacting the machine.
                if (machine.OS() != TargetOS.TGT_WIN32)
                {
                    return string.Empty;
                }

                // RAXfer must be initialized before RemoteExeucte and terminated afterwards; this
                // method pairs the two calls on its normal path.
                if (!CyviVia.Shared.RAXfer.RAXfer.Initialize())
                {
                    RollingLog.Log("RemoteExecutePolicySyncWithCommandLine: General failure, raxfer failed to initialize.");
                    return string.Empty;
                }

                int res = 0;
                int exitcode = 0;
                string output = string.Empty;

                // The directory comes back without a trailing slash, so the executable path below
                // is built by plain concatenation with an OSFilter value that starts with a
                // separator.
                string clientRoot = ClientApi.ClientDirectoryNoSlash(machine.Id());
                // For an install path containing this agent folder, the executables live in an
                // extra "SWD" subfolder.
                if (clientRoot.IndexOf("Quamenia\\EPM Agent") > 0)
                {
                    clientRoot = Path.Combine(clientRoot, "SWD");
                }
                // For example, clientRoot "C:\Agent\SWD" plus "\PolicySync.exe" gives
                // "C:\Agent\SWD\PolicySync.exe".
                string exeToLaunch = clientRoot + OSFilter[machine.OS()];
                // The host is the machine's IP address as a string. RAXfer fills exitcode with the
                // remote process's exit code and output with its captured output.
                res = CyviVia.Shared.RAXfer.RAXfer.RemoteExeucte(machine.IpAddress().ToString(), string.Empty, exeToLaunch, parameters, true, ref exitcode, ref output);

                // A zero RAXfer code with a nonzero exit code means the transfer worked but the
                // remote tool failed. Both cases are only logged, and any output is still
                // returned.
                if ((0 == res) && (0 != exitcode))
                {
                    RollingLog.Log("RemoteExecutePolicySyncWithCommandLine: PolicySync failed on machine: [{0}], RAXfer return code: [{1}], RAXfer exitcode: [{2}]", machine.IpAddress(), res, exitcode);
                    res = exitcode;
                }
                else if (0 != res)
                {
                    RollingLog.Log("RemoteExecutePolicySyncWithCommandLine: Failed to synchronize policy on machine: [{0}], RAXfer return code: [{1}], RAXfer exitcode: [{2}]", machine.IpAddress(), res, exitcode);
                }

                // If the output contains an XML marker but does not parse, formatXml throws and
                // the catch below returns an empty string instead of the raw output.
                if (looksLikeXml(output))
                {
                    output = formatXml(output);
                }

                CyviVia.Shared.RAXfer.RAXfer.Terminate();
                return output ?? string.Empty;
            }
            catch (Exception ex)
            {
                RollingLog.Log("RemoteExecutePolicySyncWithCommandLine: Failed to run PolicySync on remote machine, exception was: [{0}]", ex.Message);
            }

            return string.Empty;
        }

        #endregion

        #region Device Information

        /// <summary>
        /// Looks up the machine record for a computer id through a new TaskApi. It logs the failure
        /// and returns null when the lookup fails.
        /// </summary>
        public static SchedulerTargetMachine GetMachineInformation(Int32 iComputerId)
        {
            ManagementSuite.Data.MACHINE_DATA machineData;
            ManagementSuite.Data.TaskApi api = new ManagementSuite.Data.TaskApi();
            if (!api.GetMachineData(iComputerId, out machineData))
            {
                RollingLog.Log("GetMachineInformation: Failed to get machine data for computer with id: [{0}]", iComputerId);
                return null;
            }

            return new SchedulerTargetMachine(machineData);
        }

        /// <summary>
        /// Same lookup as GetMachineInformation, but wrapped in SchedulerTargetMachine2.
        /// </summary>
        public static SchedulerTargetMachine2 GetMachineInformation2(Int32 iComputerId)
        {
            ManagementSuite.Data.MACHINE_DATA machineData;
            ManagementSuite.Data.TaskApi api = new ManagementSuite.Data.TaskApi();
            if (!api.GetMachineData(iComputerId, out machineData))
            {
                RollingLog.Log("GetMachineInformation2: Failed to get machine data for computer with id: [{0}]", iComputerId);
                return null;
            }

            return new SchedulerTargetMachine2(machineData);
        }

        /// <summary>
        /// Translates a device id string to the numeric computer id. It returns -1 for null or
        /// empty input; otherwise the result is whatever GetComputerObjid writes to its out
        /// parameter.
        /// </summary>
        public static Int32 ComputerIdFromDeviceId(string deviceId)
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                return -1;
            }

            Int32 iComputerId = -1;
            ManagementSuite.Data.TaskApi api = new ManagementSuite.Data.TaskApi();
            api.GetComputerObjid(deviceId, out iComputerId);

            return iComputerId;
        }

        #endregion

        #region Remote Execution

        /// <summary>
        /// Maps each OS to the path suffix of its policy-sync executable, including the leading
        /// separator, so it can be appended directly to a directory with no trailing slash.
        /// TGT_UNKNOWN maps to empty.
        /// </summary>
        static Dictionary<CyviVia.ManagementSuite.TaskHandler.TargetOS, string> OSFilter
        {
            get
            {
                if (_oSFilter == null)
                {
                    _oSFilter = new Dictionary<CyviVia.ManagementSuite.TaskHandler.TargetOS, string>()
                    {
                        { CyviVia.ManagementSuite.TaskHandler.TargetOS.TGT_WIN32, "\\PolicySync.exe" },
                        { CyviVia.ManagementSuite.TaskHandler.TargetOS.TGT_MAC, "/ldapm" },
                        { CyviVia.ManagementSuite.TaskHandler.TargetOS.TGT_MAC64, "/ldapm" },
                        { CyviVia.ManagementSuite.TaskHandler.TargetOS.TGT_LINUX, "/map-fetchpolicy" },
                        { CyviVia.ManagementSuite.TaskHandler.TargetOS.TGT_LINUX64BIT, "/map-fetchpolicy" },
                        { CyviVia.ManagementSuite.TaskHandler.TargetOS.TGT_LINUXOLD, "/map-fetchpolicy" },
                        { CyviVia.ManagementSuite.TaskHandler.TargetOS.TGT_UNKNOWN, string.Empty }
                    };
                }
                return _oSFilter;
            }
        }

        /// <summary>
        /// Runs one of the RemoteApps commands, given as an int, on a Win32 machine and returns its
        /// output. The result is empty for non-Win32 machines, undefined or unsupported commands,
        /// initialization failure or any exception.
        /// </summary>
        public static string RemoteExecuteGetOutputFromCommand(int iComputerId, int remoteCommand)
        {
            try
            {
                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);

                if (machine.OS() != TargetOS.TGT_WIN32)
                {
                    return string.Empty;
                }

                if (!CyviVia.Shared.RAXfer.RAXfer.Initialize())
                {
                    RollingLog.Log("RemoteExecuteGetOutputFromCommand: General failure, raxfer failed to initialize.");
                    return string.Empty;
                }

                // The int comes from the caller, so it is checked against the enum before any cast
                // or dictionary lookup.
                if (!Enum.IsDefined(typeof(RemoteApplication.RemoteApplicationTypes), remoteCommand))
                {
                    RollingLog.Log("RemoteExecuteGetOutputFromCommand: The requested remote operation is not defined, operation is: [{0}].", remoteCommand);
                    return string.Empty;
                }

                // A plain policy sync has no output to return; it goes through
                // RemoteSynchronizePolicies instead.
                if ((int)RemoteApplication.RemoteApplicationTypes.SynchronizePolicies == remoteCommand)
                {
                    RollingLog.Log("RemoteExecuteGetOutputFromCommand: The requested remote operation is not supported, operation is: [{0}].", remoteCommand);
                    return string.Empty;
                }

                RemoteApplication remoteApp = RemoteApps[(RemoteApplication.RemoteApplicationTypes)remoteCommand];
                // On Win32, which is the only OS that gets this far, this returns
                // remoteApp.Application, so the fallback below does not trigger on this path.
                string application = RemoteApplicationOSExeFilter(machine.OS(), (RemoteApplication.RemoteApplicationTypes)remoteCommand);
                string parameters = remoteApp.Parameters;

                if (string.IsNullOrEmpty(application))
                {
                    application = remoteApp.Application;
                }

                if ((int)RemoteApplication.RemoteApplicationTypes.KillProcess == remoteCommand)
                {
                    // in this case, the remoteApps is not considered correct, because the correct PolicySync parameters
                    // are dynamic, the process id has to be stored somewhere, for the actual time its getting set
                    // to a specific device just before we call the remote execute.

                    string remoteKey = string.Format("SWDDiagnostics:{0}", iComputerId);
                    // For computer 42 with KPID 1234 stored under "SWDDiagnostics:42", parameters
                    // become "-killprocess=1234". The value is deleted right after, so each stored
                    // id is used for one call only.
                    parameters = parameters + string.Format("={0}", Utilities.GetIntKeyValuePair(remoteKey, "KPID"));
                    Utilities.DeleteKeyValuePair(remoteKey, "KPID");
                }
                else if ((int)RemoteApplication.RemoteApplicationTypes.ReRunTask == remoteCommand)
                {
                    string remoteKey = string.Format("SWDDiagnostics:{0}", iComputerId);
                    // Same consume-once pattern as above, for the task id, giving for example
                    // "-reruntask=17".
                    parameters = parameters + string.Format("={0}", Utilities.GetIntKeyValuePair(remoteKey, "RTASKID"));
                    Utilities.DeleteKeyValuePair(remoteKey, "RTASKID");
                }
                else if ((int)RemoteApplication.RemoteApplicationTypes.RenameComputer == remoteCommand)
                {
                    // The new name is read as a string, not an int, and is appended unquoted.
                    string remoteKey = string.Format("SWDDiagnostics:{0}", iComputerId);

                    // we want this one to be last so that we can have parameters with spaces
                    parameters = parameters + "=" + Utilities.GetStringKeyValuePair(remoteKey, "RENAME_COMPUTER");
                    // Deleting the value keeps the same rename from being applied by a later call.
                    Utilities.DeleteKeyValuePair(remoteKey, "RENAME_COMPUTER");
                }

                int res = 0;
                int exitcode = 0;
                string output = string.Empty;

                string clientRoot = ClientApi.ClientDirectoryNoSlash(machine.Id());
                if (clientRoot.IndexOf("Quamenia\\EPM Agent") > 0)
                {
                    clientRoot = Path.Combine(clientRoot, "SWD");
                }
                // Path.Combine adds the separator here because the RemoteApps paths have no
                // leading slash, unlike the OSFilter values.
                string exeToLaunch = Path.Combine(clientRoot, application);

                res = CyviVia.Shared.RAXfer.RAXfer.RemoteExeucte(machine.IpAddress().ToString(), string.Empty, exeToLaunch, parameters, true, ref exitcode, ref output);

                // Failures are only logged; the output captured so far is returned either way.
                if ((0 == res) && (0 != exitcode))
                {
                    RollingLog.Log("RemoteExecuteGetOutputFromCommand: No output from command failed on machine: [{0}], RAXfer return code: [{1}], RAXfer exitcode: [{2}]", machine.IpAddress(), res, exitcode);
                    res = exitcode;
                }
                else if (0 != res)
                {
                    RollingLog.Log("RemoteExecuteGetOutputFromCommand: Remote output command failed on machine: [{0}], RAXfer return code: [{1}], RAXfer exitcode: [{2}]", machine.IpAddress(), res, exitcode);
                }

                CyviVia.Shared.RAXfer.RAXfer.Terminate();

                // The null-coalescing guard keeps the contract that callers always get a non-null
                // string.
                return output ?? string.Empty;
            }
            catch (Exception ex)
            {
                RollingLog.Log("RemoteExecuteGetOutputFromCommand: Got an exception trying to get remote output, exception was: [{0}]", ex.Message);
            }

            return string.Empty;
        }

        #endregion

        #region Scanning

        /// <summary>
        /// Device id overload; an empty id becomes computer id -1 and the request fails.
        /// </summary>
        public static bool RemoteSynchronizePolicies(string deviceId, int iTaskId = -1)
        {
            return RemoteSynchronizePolicies(ComputerIdFromDeviceId(deviceId), iTaskId);
        }

        /// <summary>
        /// Starts a policy sync on a Win32 machine, optionally limited to one task. It returns true
        /// only when RAXfer reports a zero result.
        /// </summary>
        public static bool RemoteSynchronizePolicies(Int32 iComputerId, int iTaskId = -1)
        {
            try
            {
                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);
                if(machine.OS() != TargetOS.TGT_WIN32)
                {
                    return false;
                }

                if (!CyviVia.Shared.RAXfer.RAXfer.Initialize())
                {
                    RollingLog.Log("RemoteSynchronizePolicies: General failure, raxfer failed to initialize.");
                    return false;
                }

                int res = 0;
                int exitcode = 0;
                string output = string.Empty;

                string clientRoot = ClientApi.ClientDirectoryNoSlash(machine.Id());
                if (clientRoot.IndexOf("Quamenia\\EPM Agent") > 0)
                {
                    clientRoot = Path.Combine(clientRoot, "SWD");
                }
                // Built the same way as in RemoteExecutePolicySyncWithCommandLine, by
                // concatenating clientRoot with the OSFilter value.
                string exeToLaunch = clientRoot + OSFilter[machine.OS()];
                // With task 17 the argument is "-taskid=17"; the default of -1 sends no arguments.
                string parameters = iTaskId != -1 ? string.Format("-taskid={0}", iTaskId) : string.Empty;
                // This call passes false as the fifth argument, where the output-returning methods
                // pass true. Only res decides success, and exitcode appears only in the log.
                res = CyviVia.Shared.RAXfer.RAXfer.RemoteExeucte(machine.IpAddress().ToString(), string.Empty, exeToLaunch, parameters, false, ref exitcode, ref output);
                if (0 != res)
                {
                    RollingLog.Log("RemoteSynchronizePolicies: Failed to synchronize policy on machine: [{0}], RAXfer return code: [{1}], RAXfer exitcode: [{2}]", machine.IpAddress(), res, exitcode);
                }

                CyviVia.Shared.RAXfer.RAXfer.Terminate();

                return 0 == res ? true : false;
            }
            catch (Exception ex)
            {
                RollingLog.Log("RemoteSynchronizePolicies: Got an exception trying to remotely launch PolicySync.exe, exception was: [{0}]", ex.Message);
            }

            return false;
        }

        #endregion

        #region File System Explorer Operations

        /// <summary>
        /// Device id overload of OpenFileSystemExplorer.
        /// </summary>
        public static bool OpenFileSystemExplorer(string deviceId)
        {
            return OpenFileSystemExplorer(ComputerIdFromDeviceId(deviceId));
        }

        /// <summary>
        /// Opens the machine's administrative C$ share with the local shell. It returns true once
        /// the process start does not throw.
        /// </summary>
        public static bool OpenFileSystemExplorer(Int32 iComputerId)
        {
            try
            {
                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);
                if (machine.OS() != TargetOS.TGT_WIN32)
                {
                    return false;
                }

                ProcessStartInfo ps = new ProcessStartInfo();
                ps.FileName = string.Format("\\\\{0}\\c$", machine.IpAddress());
                ps.UseShellExecute = true;
                ps.CreateNoWindow = true;
                Process.Start(ps);

                return true;
            }
            catch (Exception ex)
            {
                RollingLog.Log("OpenFileSystemExplorer: Got an exception trying to open remote folder, exception was: [{0}]", ex.Message);
            }

            return false;
        }

        #endregion

        #region Ping Device

        /// <summary>
        /// Device id overload of PingDevice.
        /// </summary>
        public static bool PingDevice(string deviceId)
        {
            return PingDevice(ComputerIdFromDeviceId(deviceId));
        }

        /// <summary>
        /// Sends one ICMP echo to the machine's recorded IP address. It returns true only on
        /// IPStatus.Success and logs any other status.
        /// </summary>
        public static bool PingDevice(Int32 iComputerId)
        {
            try
            {
                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);
                // Unlike several methods in this class, this one checks for a missing machine
                // record before using it.
                if (null == machine)
                {
                    return false;
                }

                // Ping is disposable, and this instance is not wrapped in a using block.
                System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                IPAddress ip = machine.IpAddress();
                System.Net.NetworkInformation.PingReply reply = ping.Send(ip);

                if (System.Net.NetworkInformation.IPStatus.Success == reply.Status)
                {
                    return true;
                }

                RollingLog.Log("PingDevice: Failed to ping device, failure was: [{0}]", reply.Status.ToString());
            }
            catch (Exception ex)
            {
                RollingLog.Log("PingDevice: Got an exception trying to ping device, exception was: [{0}]", ex.Message);
            }

            return false;
        }

        #endregion

        #region Remote Event Viewer

        /// <summary>
        /// Device id overload of OpenRemoteEventLogViewer.
        /// </summary>
        public static bool OpenRemoteEventLogViewer(string deviceId)
        {
            return OpenRemoteEventLogViewer(ComputerIdFromDeviceId(deviceId));
        }

        /// <summary>
        /// Starts the Windows Event Viewer from the local system folder and points it at the
        /// machine's IP address. This works only for Win32 machines with a machine record.
        /// </summary>
        public static bool OpenRemoteEventLogViewer(Int32 iComputerId)
        {
            try
            {
                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);
                if (null == machine)
                {
                    return false;
                }
                if (machine.OS() != TargetOS.TGT_WIN32)
                {
                    return false;
                }

                ProcessStartInfo ps = new ProcessStartInfo();
                ps.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "eventvwr.exe");
                // The IP address is passed as the single argument, which selects the remote
                // computer to connect to.
                ps.Arguments = machine.IpAddress().ToString();
                ps.UseShellExecute = true;
                ps.CreateNoWindow = true;
                Process.Start(ps);

                return true;
            }
            catch (Exception ex)
            {
                RollingLog.Log("OpenRemoteEventLog: Got an exception trying to open remote event log viewer, exception was: [{0}]", ex.Message);
            }

            return false;
        }

        #endregion

        #region Device Discovery

        /// <summary>
        /// Device id overload of Discover.
        /// </summary>
        public static string Discover(string deviceId)
        {
            return Discover(ComputerIdFromDeviceId(deviceId));
        }

        /// <summary>
        /// Runs the local discovery tool from this assembly's directory with "ping &lt;ip&gt;" and
        /// returns its standard output. The result is empty when there is no machine record or on
        /// any exception.
        /// </summary>
        public static string Discover(Int32 iComputerId)
        {
            try
            {
                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);
                if (null == machine)
                {
                    return string.Empty;
                }

                string output = string.Empty;
                using (Process discoveryProcess = new Process())
                {
                    discoveryProcess.StartInfo.RedirectStandardOutput = true;
                    // Redirecting standard output requires UseShellExecute to be false.
                    discoveryProcess.StartInfo.UseShellExecute = false;
                    discoveryProcess.StartInfo.CreateNoWindow = true;
                    discoveryProcess.StartInfo.FileName = Path.Combine(AssemblyTools.AssemblyDirectory, "pds2dis.exe");
                    discoveryProcess.StartInfo.Arguments = string.Format("ping {0}", machine.IpAddress().ToString());
                    discoveryProcess.Start();
                    // Output is read to the end before waiting, so a full pipe buffer cannot block
                    // the child while the parent waits for it. ReadToEnd returns only once the
                    // tool closes its output, so the timeout below applies only after that.
                    output = discoveryProcess.StandardOutput.ReadToEnd();
                    discoveryProcess.WaitForExit(120000); // wait at most 2 minutes
                }

                return output;
            }
            catch (Exception ex)
            {
                RollingLog.Log("Discover: Got an exception discovering device, exception was: [{0}]", ex.Message);
            }

            return string.Empty;
        }

        #endregion

        #region Search Web

        /// <summary>
        /// Opens a browser search for the text through the shell. It returns nothing, and failures
        /// are only logged.
        /// </summary>
        public static void SearchWeb(string searchText)
        {
            try
            {
                // UrlEncode turns "a b&c" into "a+b%26c", which keeps the text inside the q
                // parameter.
                string forSearch = WebUtility.UrlEncode(searchText);
                using (Process p = new Process())
                {
                    p.StartInfo.UseShellExecute = true;
                    // Setting a URL as FileName with UseShellExecute hands the URL to the default
                    // browser.
                    p.StartInfo.FileName = "http://www.google.com/search?q=" + forSearch;
                    p.Start();
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("Discover: Got an exception searching web, exception was: [{0}]", ex.Message);
            }
        }

        /// <summary>
        /// Opens the community site's search with the text placed in the URL fragment.
        /// </summary>
        public static void SearchCYVIVIACommunity(string searchText)
        {
            try
            {
                // UrlEncode turns spaces into '+', and Replace turns them back, so "disk full"
                // becomes "disk full". A literal '+' in the input is already "%2B" and is left
                // alone.
                string forSearch = WebUtility.UrlEncode(searchText).Replace('+', ' ');
                using (Process p = new Process())
                {
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.FileName = string.Format("https://forums.vendor.example/s/searchallcontent#q={0}", forSearch);
                    p.Start();
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("Discover: Got an exception searching Quamenia community, exception was: [{0}]", ex.Message);
            }
        }

        #endregion

        #region Client Logs

        /// <summary>
        /// Device id overload of GetClientLog.
        /// </summary>
        public static string GetClientLog(string deviceId, string logFile)
        {
            return GetClientLog(ComputerIdFromDeviceId(deviceId), logFile);
        }

        /// <summary>
        /// Fetches one named log file from the client as text through the policy-sync executable's
        /// "-getlogfile" switch. The result is empty for ids below 1, including the -1 from a
        /// failed device lookup, and for an empty file name.
        /// </summary>
        public static string GetClientLog(Int32 iComputerId, string logFile)
        {
            try
            {
                if (iComputerId < 1 || string.IsNullOrEmpty(logFile))
                {
                    return string.Empty;
                }

                // The file name is quoted, so paths with spaces or quotes reach the client as one
                // argument.
                return RemoteExecutePolicySyncWithCommandLine(iComputerId, string.Format("-getlogfile={0}", QuoteCommandLineValue(logFile)));
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetClientLog: Got an exception trying to get client log file: [{0}], exception was: [{1}]", logFile, ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Quotes a value so standard Windows argument parsing reads it back as exactly one
        /// argument. Values that are non-empty and contain no space, tab, newline, vertical tab or
        /// quote are returned unchanged.
        /// </summary>
        private static string QuoteCommandLineValue(string value)
        {
            // An empty value fails the length test and becomes "" (two quote characters), so it
            // still counts as an argument.
            if (value.Length > 0 && value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
            {
                return value;
            }

            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                // Backslashes are counted instead of written, because how many are emitted depends
                // on the character that follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Backslashes before a quote are doubled and one more is added to escape the
                // quote. For example, a\"b becomes "a\\\"b". Before any other character, such as
                // the ones in C:\logs, they are copied unchanged.
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                quoted.Append(c);
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped. For
            // example, "my dir\" comes out as "my dir\\" wrapped in quotes.
            quoted.Append('\\', backslashes * 2).Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// Device id overload of GetClientLogs.
        /// </summary>
        public static byte[] GetClientLogs(string deviceId)
        {
            return GetClientLogs(ComputerIdFromDeviceId(deviceId));
        }

        /// <summary>
        /// Gets the client's "-getscap" data, decoded from base64 into bytes.
        /// </summary>
        public static byte[] GetClientSCAPInfo(Int32 iComputerId)
        {
            return GetClientInfo(iComputerId, "-getscap");
        }

        /// <summary>
        /// Gets the client's logs bundle ("-getlogs") as decoded bytes.
        /// </summary>
        public static byte[] GetClientLogs(Int32 iComputerId)
        {
            return GetClientInfo(iComputerId, "-getlogs");
        }

        /// <summary>
        /// Gets the client's debug logs ("-getdebuglogs") as decoded bytes.
        /// </summary>
        public static byte[] GetClientDebugLogs(Int32 iComputerId)
        {
            return GetClientInfo(iComputerId, "-getdebuglogs");
        }

        /// <summary>
        /// Runs the policy-sync executable with the given switch and decodes its output as base64.
        /// It returns null for non-Win32 machines, empty output, or output that is not valid
        /// base64.
        /// </summary>
        public static byte[] GetClientInfo(Int32 iComputerId, string parameters)
        {
            try
            {
                SchedulerTargetMachine machine = GetMachineInformation(iComputerId);
                if (machine.OS() != TargetOS.TGT_WIN32)
                {
                    return null;
                }

                string info = RemoteExecutePolicySyncWithCommandLine(iComputerId, parameters);
                if (string.IsNullOrEmpty(info))
                {
                    return null;
                }

                // Convert.FromBase64String throws FormatException on invalid input, and the catch
                // below turns that into a null result.
                return Convert.FromBase64String(info);
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetClientInfo '{1}': Got an exception trying to get client logs, exception was: [{0}]", ex.Message, parameters);
            }

            return null;
        }

        #endregion

        #region HTMLRemote

        /// <summary>
        /// Device id overload of IsHtmlRemoteControlEnabledOnClient.
        /// </summary>
        public static bool IsHtmlRemoteControlEnabledOnClient(string deviceId)
        {
            return IsHtmlRemoteControlEnabledOnClient(ComputerIdFromDeviceId(deviceId));
        }

        /// <summary>
        /// Asks ClientApi directly and does not catch exceptions, unlike the other public methods
        /// here.
        /// </summary>
        public static bool IsHtmlRemoteControlEnabledOnClient(Int32 iComputerId)
        {
            return ClientApi.IsHtmlRemoteControlEnabled(iComputerId);
        }
        #endregion
    }
}
