// Stand-in for the suite's usage telemetry: each event becomes one line of <log folder>/telemetry.log (the folder from
// SECURITY_LOG_DIR, as the rolling log's); nothing is sent anywhere, and tracking never throws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Quamenia.ManagementSuite.Telemetry
{
    public class Telemetry
    {
        static readonly object fileLock = new object();

        public enum Component
        {
            CVE, Console, Deploymentv2, IELC_Calvavex_Patch, ManagementSuite, PATCH_MANAGEMENT, PATCH_SECURITY,
            PCAndDPatching, Patch, PatchAndCompliance, PatchManagement, PatchUpdates, Security, Vulnerabilities, WinConsole,
        }

        public enum Functionality
        {
            Analytics, ApplicationControl, CrowdStrikeInventory, DeviceControl, EndpointSecurity, HostHIPS, InitialInstall,
            LDF, MarkAsFalsePositive, O365, PatchDistribution, PatchDownloadSettings, PatchPredictivePatching,
            PatchPredictivePatchingMachines, PatchPredictivePatchingUnique, PatchRollout, Patch_Summary, PrivilegeManagement,
            Properties, SecurityActivityHistory, SecurityPolicies, VULNERABILITIES_TYPES, VulnerabilityCustomGroupMgmt,
        }

        public enum FunctionalityAction
        {
            ActionPerformed1, ApplicationFileLists, Apply, Cancel, CancelEndpointSecurityChanges, Canceled, Disabled, Enabled,
            EndpointSecuritySelectSubTaskPanel, FeatureEnabled, Invoke, OnLoadChildren, Opened, PERFORMED,
            PackageDeployScheduled, PatchDownload, PatchSaveSettings, PatchScheduleAScan, Purge, Refreshed, Save,
            SaveNewOrUpdateEndpointSecurity, Saved, ScanVulns, SelectedTab, Show_Details, StateChanged, ViewChanged,
            ViewScreen, ViewedSettings,
        }

        protected Telemetry()
        {
        }

        public static void TrackEvent(Component component, Functionality functionality, FunctionalityAction action,
            Dictionary<string, string> properties = null)
        {
            TrackEvent(component + "." + functionality + "." + action, properties);
        }

        public static void TrackEvent(string eventName, Dictionary<string, string> properties)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + eventName + "\t" +
                string.Join("; ", (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)) + Environment.NewLine;
            try
            {
                string folder = Environment.GetEnvironmentVariable("SECURITY_LOG_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Security", "log");
                lock (fileLock)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, "telemetry.log"), line);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Events are written as they are tracked: none wait to be sent.
        /// </summary>
        public static void Flush()
        {
        }
    }
}

// The older namespace that 010 and 015 import: the same class under its former name.
namespace Ivanti.ManagementSuite.Telemetry
{
    public class Telemetry : Quamenia.ManagementSuite.Telemetry.Telemetry
    {
    }
}
