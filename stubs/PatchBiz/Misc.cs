// Stand-in for the patch business layer's smaller pieces the console uses: progress and balloon feedback, the legacy
// firewall's constants, the paste-target list parent, download state, agent message defaults, report service,
// SCAP package contract, definition-type choices, definition filters, download telemetry and Office 365 content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>What the agent does while a listed application runs (the user-interruption settings).</summary>
    [Flags]
    public enum UserInterruptFlags
    {
        None = 0,
        AppIsFullScreen = 1,
        DeferAction = 2,
        HideOurUI = 4,
    }

    // The Windows firewall's values as the legacy firewall settings store them.
    public enum NET_FW_IP_PROTOCOL
    {
        TCP = 6,
        UDP = 17,
        ANY = 256,
    }

    public enum NET_FW_SCOPE
    {
        ALL = 0,
        LOCAL_SUBNET = 1,
        CUSTOM = 2,
    }

    public enum NET_FW_SERVICE_TYPE
    {
        FILE_AND_PRINTER = 0,
        UPNP = 1,
        REMOTE_DESKTOP = 2,
        NONE = 3,
        TYPE_MAX = 4,
    }

    public enum FirewallItemType
    {
        BuiltInPort,
        UserPort,
        BuiltInService,
        BuiltInApp,
        UserApp,
        VistaRule,
    }

    public enum FirewallItemAction
    {
        Allow,
        Block,
    }

    public enum FirewallItemDirection
    {
        Inbound,
        Outbound,
    }

    /// <summary>A long job's progress in the console's status bar; the user may cancel it.</summary>
    public static class ProgressWithCancel
    {
        /// <summary>Shows i of n; false when the user asked to stop.</summary>
        public static bool Update(int i, int n)
        {
            return Update(i, n, true);
        }

        public static bool Update(int i, int n, bool allowCancel)
        {
            Global.StatusBarText = string.Format(PatchResources.GetString("Progress.ItemOfItems"), i, n);
            Application.DoEvents();
            return !(allowCancel && Cancelled);
        }

        /// <summary>Set by the console's cancel button while a job runs.</summary>
        public static bool Cancelled { get; set; }

        public static void Done()
        {
            Global.StatusBarText = string.Empty;
            Cancelled = false;
        }
    }

    /// <summary>A balloon tip over a control.</summary>
    public class BalloonTip
    {
        public enum ICON
        {
            NONE = ToolTipIcon.None,
            INFO = ToolTipIcon.Info,
            WARNING = ToolTipIcon.Warning,
            ERROR = ToolTipIcon.Error,
        }

        private readonly ToolTip _tip = new ToolTip { IsBalloon = true };

        public void Show(string title, string text, Control control, ICON icon, int timeout, bool focus, int x, int y)
        {
            _tip.ToolTipTitle = title;
            _tip.ToolTipIcon = (ToolTipIcon)icon;
            if (focus)
                control.Focus();
            _tip.Show(text, control, x, y, timeout);
        }
    }

    /// <summary>A list's parent node that lets the list take pasted (dropped) definitions and delete its rows.</summary>
    public class DummyParentThatCanPaste : TreeListNode
    {
        public delegate bool CanAcceptPasteDelegate();
        public delegate bool CanDeleteChildDelegate(TreeListNode child);
        public delegate void ItemPasteDelegate(bool cutting, TreeListNodeCollection nodes);
        public delegate bool OnDeleteChildrenDelegate(TreeListNodeCollection nodes);

        public event CanAcceptPasteDelegate CanAcceptPasteEvent;
        public event CanDeleteChildDelegate CanDeleteChildEvent;
        public event ItemPasteDelegate ItemPasteEvent;
        public event OnDeleteChildrenDelegate OnDeleteChildrenEvent;

        public override bool CanAcceptPaste
        {
            get { return CanAcceptPasteEvent != null && CanAcceptPasteEvent(); }
        }

        protected override void ItemPaste(bool cutting, TreeListNodeCollection nodes)
        {
            if (ItemPasteEvent != null)
                ItemPasteEvent(cutting, nodes);
        }

        /// <summary>Whether the child row may be deleted (asked of the list's owner).</summary>
        public bool CanDeleteChild(TreeListNode child)
        {
            return CanDeleteChildEvent != null && CanDeleteChildEvent(child);
        }

        public override bool OnAskDeleteMultiple(TreeListNodeCollection nodes)
        {
            return OnDeleteChildrenEvent != null && OnDeleteChildrenEvent(nodes);
        }
    }

    /// <summary>Records whether the definitions' patch files are in the core's patch folder (Vulnerability.Downloaded).</summary>
    public class DownloadedStateUpdater
    {
        public void RefreshDownloadedStateInDB(IEnumerable<int> vulnerabilityIdns)
        {
            foreach (int idn in vulnerabilityIdns)
            {
                List<Patch> patches = Patch.GetPatchesForVulnerability(idn).Where(p => p.HasDownloadableFile).ToList();
                int downloaded = patches.Count == 0 ? 0 : patches.All(p => p.IsLocalSlowCheck) ? 1 : patches.Any(p => p.IsLocalSlowCheck) ? 2 : 0;
                DBCache.db.ExecuteNonQueryP("UPDATE Vulnerability SET Downloaded = ? WHERE Vulnerability_Idn = ?", downloaded, idn);
            }
        }
    }

    /// <summary>The messages agents show by default, from the default agent settings' XML (PatchSettings).</summary>
    public class DefaultMessageRetriever
    {
        private readonly string _rootNodeName;
        private readonly string _topNodeName;

        public DefaultMessageRetriever(string rootNodeName, string topNodeName)
        {
            _rootNodeName = rootNodeName;
            _topNodeName = topNodeName;
        }

        /// <summary>The default settings XML of a kind of agent setting (by its key), or "".</summary>
        public string LoadDefaultXmlOutOfDatabase(int key)
        {
            return PatchSettings.GetStringValue("DefaultAgentSettings." + key, "");
        }

        /// <summary>The text of the message node (under the top node) in the XML, or "".</summary>
        public string GetMessageOutOfXmlString(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return "";
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);
                XmlNode node = document.SelectSingleNode("//" + _topNodeName + "//" + _rootNodeName) ?? document.SelectSingleNode("//" + _rootNodeName);
                return node == null ? "" : node.InnerText;
            }
            catch (XmlException)
            {
                return "";
            }
        }

        public static string GetDefaultRemoteControlMessage()
        {
            return PatchResources.GetString("DefaultMessage.RemoteControl");
        }

        public static string GetDistAndPatchDefaultMessage()
        {
            return PatchResources.GetString("DefaultMessage.DistAndPatch");
        }
    }

    /// <summary>The suite's reporting service: shows a table as a report.</summary>
    public interface IReportService
    {
        void ViewAsReport(string reportName, string description, DataTable table);
    }

    public static class ReportServiceProvider
    {
        /// <summary>The core's report service; here it writes the report as an HTML file and opens it.</summary>
        public static IReportService GetReportServiceInstance(string coreName)
        {
            return new HtmlReportService();
        }

        private class HtmlReportService : IReportService
        {
            public void ViewAsReport(string reportName, string description, DataTable table)
            {
                string file = Path.Combine(Path.GetTempPath(), string.Join("_", (reportName ?? "report").Split(Path.GetInvalidFileNameChars())) + ".html");
                using (StreamWriter w = new StreamWriter(file))
                {
                    w.Write("<html><body><h1>{0}</h1><p>{1}</p><table border=\"1\"><tr>", WebUtility.HtmlEncode(reportName), WebUtility.HtmlEncode(description));
                    foreach (DataColumn c in table.Columns)
                        w.Write("<th>{0}</th>", WebUtility.HtmlEncode(c.Caption));
                    w.Write("</tr>");
                    foreach (DataRow r in table.Rows)
                        w.Write("<tr>" + string.Concat(r.ItemArray.Select(v => "<td>" + WebUtility.HtmlEncode(Convert.ToString(v)) + "</td>")) + "</tr>");
                    w.Write("</table></body></html>");
                }
                CyviVia.ManagementSuite.WinConsole.Help.HelpApi.Help.ShowHelp(new Uri(file).AbsoluteUri);
            }
        }
    }

    /// <summary>A SCAP content package the console imports definitions from.</summary>
    public interface ISCAPDataSourcePkg
    {
        XmlNodeList RuleNodes { get; }
        string SourceCpeDictionaryFile { get; }
        string SourceCpeOvalFile { get; }
        string SourceOvalFile { get; }
        string SourceOvalRemediationFile { get; }
        string SourcePatchFile { get; }
        string SourcePrefix { get; }
        string SourceXCCDFFile { get; }
        string VulIDPrefix { get; }
        string XCCDFResults { get; }
        string ResultFileSuffix { get; }
        string XmlNamespace { get; }
        XmlNamespaceManager XmlNamespaceMgr { get; }
        bool IsValid(out string errMsg);
        void DeleteUnzipFolder();
        string GetScoreProfileID();
        void CopySourcePkgToPatchFolder();
    }

    /// <summary>What the core does with a device's uploaded scan results file once processed (setting KeepVulscanResultsFile;
    /// 016 reads 0 as delete and 1 as keep the compressed file).</summary>
    public enum VulnerabilityPostProcessSetting
    {
        Delete = 0,
        KeepZip = 1,
        KeepUnzipped = 2,
    }

    /// <summary>The console rights that guard the antivirus and firewall settings nodes.</summary>
    public static class PatchConstants
    {
        public static readonly int AntivirusViewRight = (int)DALSALORRights.PatchSecurityView;
        public static readonly int AntivirusEditRight = (int)DALSALORRights.RIGHTS_MODIFY_ANTIVIRUS;
        public static readonly int AntivirusDeployRight = (int)DALSALORRights.PatchSecurityDeploy;
        public static readonly int FirewallViewRight = (int)DALSALORRights.CyviViaFirewall_View;
        public static readonly int FirewallEditRight = (int)DALSALORRights.CyviViaFirewall_Edit;
        public static readonly int FirewallDeployRight = (int)DALSALORRights.CyviViaFirewall_Deploy;
    }

    /// <summary>The definitions tree's folder of patch settings (download, agent and core settings).</summary>
    public class PatchSettingsRootNode : TreeListNode
    {
        public PatchSettingsRootNode()
        {
            Text = PatchResources.GetString("PatchSettingsRootNode");
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.Filters
{
    /// <summary>A definition type as the type selectors list it.</summary>
    public class VulTypeToDisplay
    {
        public VulTypeToDisplay(string text, VulnerabilityType type)
        {
            Text = text;
            Type = type;
        }

        public string Text { get; private set; }
        public VulnerabilityType Type { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.PatchTelemetry
{
    /// <summary>The download settings' usage, sent to the suite's telemetry.</summary>
    public class PatchDownloadTelemetry
    {
        public void SendTelemetryData(Telemetry.Component component, Telemetry.Functionality functionality, Telemetry.FunctionalityAction action, object sender)
        {
            Dictionary<string, string> data = new Dictionary<string, string>
            {
                { "Sources", string.Join(",", (PatchSources.Sources == null ? new List<XML.PatchSource>() : PatchSources.Sources.VulnerabilityInfoRelativePathsPreLicenseCheck).Select(s => s.ToString())) },
            };
            if (sender is Control)
                data["Control"] = ((Control)sender).Name;
            Telemetry.TrackEvent(component, functionality, action, data);
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.Office365
{
    /// <summary>Refreshes the Office 365 configuration file (010's) from its source URL, a setting.</summary>
    public static class ConfigurationDownloaderOffice365
    {
        /// <summary>Where the configuration comes from: the Office365ConfigurationURL setting.</summary>
        public static string SourceUrl
        {
            get { return PatchSettings.GetStringValue("Office365ConfigurationURL"); }
        }

        /// <summary>The file the Office 365 dialogs read: ldlogon/Office365Utility/Office365Util2021.exe.config.</summary>
        public static string ConfigurationFile
        {
            get { return Path.Combine(DBCache.db.LDLogonPath, "Office365Utility", "Office365Util2021.exe.config"); }
        }

        /// <summary>Downloads the configuration over the file (kept when the source is not set or fails); true when refreshed.</summary>
        public static bool DownloadOffice365Configuration()
        {
            string url = SourceUrl;
            if (string.IsNullOrEmpty(url))
                return false;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ConfigurationFile));
                string temp = ConfigurationFile + ".download";
                using (WebClient client = new WebClient())
                    client.DownloadFile(url, temp);
                new XmlDocument().Load(temp);
                File.Copy(temp, ConfigurationFile, true);
                File.Delete(temp);
                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("Office 365 configuration could not be downloaded from {0}: {1}", url, e.Message);
                return false;
            }
        }
    }
}
