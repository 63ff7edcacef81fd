// Stand-in for the patch business layer's content download: definitions and antivirus definition files from the
// enabled site and sources of the download settings (PatchSources), and patch files from their rules' URLs.
// Content at a site: <site URL><source URL> is an XML document of <Vulnerability> definitions (or one); an antivirus
// source (licence VirusSubscription) holds, for each kind of definitions, <source URL>/<kind folder>/files.txt, a list
// of file names beside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public static class PatchSourceIO
    {
        /// <summary>What a download fetches: definitions and antivirus files, or antivirus files alone (out of band).</summary>
        public enum WhatToUpdate
        {
            Both,
            AVDefsOOB,
        }

        const string VirusLicense = "VirusSubscription";
        const string VirusLicenseConfirmedSetting = "VirusLicenseConfirmed";

        /// <summary>Whether the antivirus licence terms were confirmed within the last days.</summary>
        public static bool VerifyRecentVirusLicenseConfirmation(int days)
        {
            DateTime confirmed;
            return DateTime.TryParse(PatchSettings.GetStringValue(VirusLicenseConfirmedSetting), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out confirmed)
                && confirmed >= DateTime.Now.AddDays(-days);
        }

        /// <summary>Records that the antivirus licence terms were confirmed now.</summary>
        public static void ConfirmVirusLicense()
        {
            PatchSettings.SetStringValue(VirusLicenseConfirmedSetting, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>A web client that goes through the settings' proxy, when they name one.</summary>
        static WebClient Client(PatchSources sources)
        {
            WebClient client = new WebClient();
            if (sources.UseProxyServer && !string.IsNullOrEmpty(sources.ProxyServerAddress))
            {
                WebProxy proxy = new WebProxy(sources.ProxyServerAddress + (string.IsNullOrEmpty(sources.ProxyServerPort) ? "" : ":" + sources.ProxyServerPort));
                if (sources.RequiresLogin)
                    proxy.Credentials = new NetworkCredential(sources.ProxyServerUserName, sources.ProxyServerPassword);
                client.Proxy = proxy;
            }
            return client;
        }

        static IEnumerable<PatchSource> EnabledSources(IEnumerable<PatchSource> sources)
        {
            foreach (PatchSource source in sources)
                if (source.Enabled)
                {
                    yield return source;
                    foreach (PatchSource child in EnabledSources(source.ChildSources))
                        yield return child;
                }
        }

        static string Combine(string url, string path)
        {
            return url.TrimEnd('/') + "/" + (path ?? "").TrimStart('/');
        }

        /// <summary>
        /// Downloads what is asked from the enabled sources the licences allow (status reports each step; cancelled is
        /// asked between items); the number of definitions and antivirus files stored.
        /// </summary>
        public static int UpdateVulnerabilities(WhatToUpdate what, Action<string> status, Func<bool> cancelled)
        {
            PatchSources sources = PatchSources.Sources;
            PatchSite site = sources.SelectedSite;
            if (site == null || string.IsNullOrEmpty(site.URL))
            {
                Report(status, PatchResources.GetString("Download.NoSite"));
                return 0;
            }
            int stored = 0;
            using (WebClient client = Client(sources))
                foreach (PatchSource source in EnabledSources(sources.VulnerabilityInfoRelativePathsPreLicenseCheck).ToList())
                {
                    if (cancelled != null && cancelled())
                        break;
                    bool antivirus = source.License == VirusLicense;
                    if (what == WhatToUpdate.AVDefsOOB && !antivirus)
                        continue;
                    if (!source.IsAuthorized())
                    {
                        Report(status, string.Format(PatchResources.GetString("Download.NotLicensed"), source.Description));
                        continue;
                    }
                    Report(status, string.Format(PatchResources.GetString("Download.Source"), source.Description));
                    try
                    {
                        stored += antivirus ? DownloadAVDefinitions(client, sources, Combine(site.URL, source.URL), status, cancelled)
                            : ImportDefinitions(client.DownloadString(Combine(site.URL, source.URL)), sources, status, cancelled);
                    }
                    catch (WebException e)
                    {
                        Report(status, string.Format(PatchResources.GetString("Download.Failed"), source.Description, e.Message));
                    }
                }
            Report(status, string.Format(PatchResources.GetString("Download.Done"), stored));
            return stored;
        }

        static void Report(Action<string> status, string message)
        {
            ProgressEvent.TriggerEvent(ProgressEventTypes.Progress, message);
            if (status != null)
                status(message);
        }

        /// <summary>
        /// Stores the document's definitions in the enabled languages (INTL always): a known one keeps its status, a new
        /// one takes the settings' status for new definitions, then what the definition rules for it set.
        /// </summary>
        static int ImportDefinitions(string xml, PatchSources sources, Action<string> status, Func<bool> cancelled)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlElement root = document.DocumentElement;
            IEnumerable<XmlElement> elements = root.Name == "Vulnerability" ? new[] { root } : root.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Vulnerability");
            HashSet<string> languages = new HashSet<string>(sources.PatchLanguages.Where(l => l.Enabled).Select(l => l.Prefix), StringComparer.OrdinalIgnoreCase) { "INTL" };
            int imported = 0;
            foreach (XmlElement element in elements)
            {
                if (cancelled != null && cancelled())
                    break;
                VulnerabilityXML definition = VulnerabilityXML.Deserialize(element.OuterXml);
                if (!languages.Contains(definition.Lang ?? ""))
                    continue;
                VulnerabilityInfo stored = VulnerabilityInfo.Find(definition.Vul_ID, definition.Lang);
                definition.Status = stored == null ? sources.AutoStatus : stored.Status;
                if (definition.SaveToDB(stored == null ? -1 : stored.ID, null))
                {
                    if (stored == null)
                        DefinitionFilter.ApplyRules(VulnerabilityInfo.Find(definition.Vul_ID, definition.Lang).ID);
                    imported++;
                    Report(status, definition.Vul_ID);
                }
            }
            return imported;
        }

        /// <summary>The antivirus definition files of each kind set to download, into its bases (or its pilot, when only pilot devices are updated).</summary>
        static int DownloadAVDefinitions(WebClient client, PatchSources sources, string url, Action<string> status, Func<bool> cancelled)
        {
            int files = 0;
            AVDefBases[] kinds = { new AVDefWinBases(), new AVDefWinPre97Bases(), new AVDefWinSDKBases(), new AVDefMacKES8Bases(), new AVDefMacKES10Bases() };
            foreach (AVDefBases kind in kinds.Where(k => k.SetToDownloadBases))
            {
                string folder = sources.UpdateAllComputers ? kind.BasesPath : kind.PilotPath;
                string kindUrl = Combine(url, kind.Folder);
                string[] names = client.DownloadString(Combine(kindUrl, "files.txt")).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Directory.CreateDirectory(folder);
                foreach (string name in names.Select(n => n.Trim()).Where(n => n.Length > 0))
                {
                    if (cancelled != null && cancelled())
                        return files;
                    client.DownloadFile(Combine(kindUrl, name), Path.Combine(folder, Path.GetFileName(name)));
                    files++;
                    Report(status, name);
                }
                if (!sources.UpdateAllComputers)
                    kind.AVStartTime = DateTime.Now;
            }
            return files;
        }

        /// <summary>Downloads a rule's patch file into the core's patch folder; false (with the reason) when it failed or its hash differs.</summary>
        public static bool DownloadPatch(Patch patch, out string error)
        {
            error = "";
            if (!patch.HasDownloadableFile)
            {
                error = PatchResources.GetString("Download.NoFile");
                return false;
            }
            Directory.CreateDirectory(Patch.PatchFolder);
            string partial = patch.LocalPath + ".part";
            try
            {
                using (WebClient client = Client(PatchSources.Sources))
                    client.DownloadFile(patch.URL, partial);
                if (File.Exists(patch.LocalPath))
                    File.Delete(patch.LocalPath);
                File.Move(partial, patch.LocalPath);
            }
            catch (WebException e)
            {
                File.Delete(partial);
                error = e.Message;
                return false;
            }
            if (!patch.FileUpToDate(patch.LocalPath, false))
            {
                File.Delete(patch.LocalPath);
                error = PatchResources.GetString("Download.HashMismatch");
                return false;
            }
            return true;
        }
    }
}
