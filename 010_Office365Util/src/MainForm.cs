/*
 * Downloads patch sets for each saved configuration by finding a deployment tool, then running its
 * setup.exe in download mode on a background task. Network supplies two helpers: a shell-out to
 * net.exe that maps a share, and an HTML fetch that StartDeployToolDownload scans for the tool's
 * link. StartDownload finds a tool folder for each configuration in up to three tries: an already
 * unpacked copy, a download from the configured root URL, or an installer placed by hand. It then
 * writes the generated configuration file and queues DownloadPatchesCallback. The queued tasks
 * take a shared lock in turn because they share _clickToRunProcess, _lastStatus and _success.
 * After each run, a hash check is made when a channel is set, and the web.config
 * directory-browsing setting is brought in line with the saved configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using CyviVia.ManagementSuite.Database;

namespace Office365Util
{
    public class Network
    {
        /// <summary>
        /// Drops the first two characters, keeps only the host and the first share segment, and
        /// runs "net use" with quoted arguments; the result is true when nothing was written to
        /// standard error, and the exit code is not read. Example: "\\srv\share\sub" becomes
        /// "srv\share\sub", splits into host "srv" and share "share", and is rebuilt as
        /// "\\srv\share". The path must hold both a host and a share segment, or pathArray[1]
        /// throws.
        /// </summary>
        public static bool ConnectToUNCPath(string uncPath, string userName, string password, out string errMsg)
        {
            errMsg = string.Empty;
            uncPath = uncPath.Substring(2);
            string[] pathArray = uncPath.Split('\\');
            string hostPath = pathArray[0];
            string sharedFolderPath = pathArray[1];

            using (Process proc = new Process())
            {
                proc.StartInfo.FileName = "net.exe";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.CreateNoWindow = true;
                uncPath = string.Format(@"\\{0}\{1}", hostPath, sharedFolderPath);
                string strArgs = string.Format("use {0} {2} /user:{1}", QuoteArgument(uncPath), QuoteArgument(userName), QuoteArgument(password));
                // With no user name, neither /user nor the password is passed, only the share
                // path.
                if (string.IsNullOrEmpty(userName))
                {
                    strArgs = "use " + QuoteArgument(uncPath);
                }
                proc.StartInfo.Arguments = strArgs;
                proc.Start();

                // Waits at most 60 seconds before standard error is read, so a command still
                // running by then is judged only by what it has written so far.
                proc.WaitForExit(60000);
                errMsg = proc.StandardError.ReadToEnd();
                proc.StandardError.Close();
                if (string.IsNullOrEmpty(errMsg))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Wraps the value in double quotes and puts a backslash before each embedded quote; null
        /// becomes an empty quoted string. Example: ab"c becomes "ab\"c".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// On success html holds the page text; on any exception it holds the exception message
        /// instead and the result is false, so callers must check the return value before using
        /// html.
        /// </summary>
        public static bool DownloadHtml(string url, out string html, ProxySettings proxySettings)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Proxy = proxySettings.ProxyServer;
                    client.Headers.Add("User-Agent", "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)");
                    html = client.DownloadString(url);
                    return true;
                }
            }
            catch (Exception e)
            {
                html = e.Message;
                return false;
            }
        }

    }

    /// <summary>
    /// Downloads patches for every saved configuration and records the outcome in LastStatus and
    /// Success, which the download tasks update as they finish.
    /// </summary>
    public class O365Downloader
    {
        private SerializedConfigList _savedCfg;
        /// <summary>
        /// Folder of the tool resolved most recently by StartDownload; ClearDeploytoolLogs reads
        /// it.
        /// </summary>
        private string _deployToolPath;
        /// <summary>
        /// Process most recently started by ExecuteCommand; DownloadPatchesCallback checks and
        /// kills it, so only one command may run at a time.
        /// </summary>
        private Process _clickToRunProcess;
        /// <summary>
        /// Once set to the failure message, later successful checks leave it unchanged (see
        /// DownloadPatchesCallback).
        /// </summary>
        private string _lastStatus;
        private bool _success;
        public string LastStatus
        {
            get { return _lastStatus; }
        }
        public bool Success
        {
            get { return _success; }
        }

        private AutoResetEvent downloadDoneEvent = new AutoResetEvent(false);
        /// <summary>
        /// Taken by each download task, so setup runs and their writes to the shared fields happen
        /// one after another.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Its token is passed to Task.Run and is also polled inside DownloadPatchesCallback before
        /// and during a setup run.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        public O365Downloader()
        {
            // The configuration is read once here; StartDownload and NeedToDownload both work from
            // this snapshot.
            _savedCfg = SerializedConfigList.LoadConfiguration();
        }

        /// <summary>
        /// An error from the caller's config-fetch delegate is swallowed, so a copy that is already
        /// present can still be reloaded; only a reload failure stops the call. Configurations with
        /// no products or no languages are skipped, as are those for which no tool folder can be
        /// found, which are logged. The returned tasks are already started, and the caller waits on
        /// them.
        /// </summary>
        public List<Task> StartDownload(Action downloadConfigFileFunction, ProxySettings proxySettings)
        {
            try
            {
                downloadConfigFileFunction();
            }
            catch
            {
                // ignored
            }

            try
            {
                Config.ReloadDownloadedConfig();
            }
            catch
            {
                throw new Exception(O365Resources.downloadConfigFailed);
            }
            List<Task> downloadTasks = new List<Task>();
            foreach (SerializedConfig config in _savedCfg.ConfigList)
            {
                if (config.ProdList.Any() && config.LangList.Any())
                {
                    // Lookup order: an unpacked setup.exe, then a fresh download, then an
                    // installer placed by hand; each step runs only when the one before it
                    // returned null or empty.
                    string deployToolPath = FindDownloadedDeployTool(config);
                    if (string.IsNullOrEmpty(deployToolPath))
                    {
                        deployToolPath = DownloadDeployTool(proxySettings, config);
                    }

                    if (string.IsNullOrEmpty(deployToolPath))
                    {
                        deployToolPath = UnzipManualDownloadedDeploymentTool(config);
                    }

                    if (string.IsNullOrEmpty(deployToolPath))
                    {
                        RollingLog.Log("Invalid office 365 configuration - {0}", config.DeployTool);
                        continue;
                    }

                    // Must be set before ClearDeploytoolLogs, which reads this field rather than a
                    // parameter.
                    _deployToolPath = deployToolPath;

                    // Written on the calling thread, so the file exists before the queued task
                    // starts setup.exe.
                    ConfigurationFile cfgFile = GenerateClickToRunConfigFile(deployToolPath, config);
                    
                    ClearDeploytoolLogs();

                    // The lambda captures this iteration's config, deployToolPath and cfgFile, so
                    // each task works on its own configuration even though the tasks run later.
                    Task downloadTask = Task.Run(() =>
                    {
                        lock (lockObj)
                        {
                            DownloadPatchesCallback(cfgFile, deployToolPath, config);
                        }
                    }, _cancellationTokenSource.Token);
                    
                    downloadTasks.Add(downloadTask);
                }
            }

            return downloadTasks;
        }

        /// <summary>
        /// True whenever at least one configuration is saved, even one that StartDownload would
        /// skip for having no products or languages.
        /// </summary>
        public bool NeedToDownload()
        {
            if (!_savedCfg.ConfigList.Any())
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Adds every product and language to the file, copies the edition and channel, and writes
        /// the file into the tool folder, where DownloadPatchesCallback passes its name to
        /// setup.exe.
        /// </summary>
        private ConfigurationFile GenerateClickToRunConfigFile(string path, SerializedConfig config)
        {
            ConfigurationFile cfgFile = new ConfigurationFile(path);
            
            foreach (string prod in config.ProdList)
            {
                cfgFile.AddProduct(prod);
            }
            foreach (string lang in config.LangList)
            {
                cfgFile.AddLanguage(lang);
            }

            cfgFile.Edition = config.Edition;
            cfgFile.Channel = config.Channel;

            cfgFile.Generate(path);

            return cfgFile;
        }

        /// <summary>
        /// Finds the tool entry whose Version equals the configuration's DeployTool, downloads its
        /// installer into the save location, unpacks it beside the installer, deletes the installer
        /// and returns that folder. A missing entry, an empty file name or any exception gives
        /// null, so StartDownload moves on to the hand-placed installer.
        /// </summary>
        private string DownloadDeployTool(ProxySettings proxySettings, SerializedConfig config)
        {
            DeployTool deployTool = Config.Instance.DeployToolList.Find(x => x.Version.Equals(config.DeployTool));
            if (deployTool == null)
            {
                return null;
            }
            string rootUrl = deployTool.RootUrl;
            string saveLocation = GetSaveLocation(deployTool.Version);

            try
            {
                string deploymentFileName = StartDeployToolDownload(rootUrl, saveLocation, proxySettings);
                if (!string.IsNullOrEmpty(deploymentFileName))
                {
                    UnzipDeployTool(deploymentFileName);
                    File.Delete(deploymentFileName);

                    return Path.GetDirectoryName(deploymentFileName);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the root page, picks the installer URL out of it with
        /// Config.Instance.PatchURLExp, and downloads that URL into saveToPath under the last
        /// segment of the URL. Returns the saved path only when the downloader reports runSync as
        /// true; otherwise it returns an empty string.
        /// </summary>
        private string StartDeployToolDownload(string rootUrl, string saveToPath, ProxySettings proxySettings)
        {
            string html = string.Empty;

            if (!Network.DownloadHtml(rootUrl, out html, proxySettings))
            {
                // The caller catches it and returns null, so the lookup goes on to a manually placed installer.
                throw new Exception();
            }
            RegExp reg = new RegExp(html, Config.Instance.PatchURLExp);
            string resourceURL = reg.GetResult();
            string savedFile = GetPatchNameFromUrl(resourceURL);

            var downloader = new MultipleDownloader(resourceURL, saveToPath, proxySettings) {SavedFile = savedFile};
            downloader.GetResourceTotalSize(proxySettings);
            bool runSync;
            string downloadSavedFileFullPath = downloader.StartDownload(out runSync);
            if (runSync)
            {
                return downloadSavedFileFullPath;
            }
            return string.Empty;
        }

        /// <summary>
        /// Looks in Utility.Office365UtilPath for an installer named with a fixed prefix plus the
        /// "2013" or "2016" suffix and ".exe", and unpacks it into the save location for that
        /// suffix. The installer itself is left in place. A missing file or any exception gives
        /// null.
        /// </summary>
        private string UnzipManualDownloadedDeploymentTool(SerializedConfig config)
        {
            DeployTool deployTool = Config.Instance.DeployToolList.Find(x => x.Version.Equals(config.DeployTool));
            if (deployTool == null)
            {
                return null;
            }
            string rootUrl = deployTool.RootUrl;
            string uploadedDeploymentFile = Path.Combine(Utility.Office365UtilPath, "officedeploymenttool" +
                                            GetVersionSufix(deployTool.Version) + ".exe");
            string saveLocation = GetSaveLocation(deployTool.Version);

            try
            {
                if (!string.IsNullOrEmpty(uploadedDeploymentFile) && File.Exists(uploadedDeploymentFile))
                {
                    UnzipDeployTool(uploadedDeploymentFile, saveLocation);

                    return saveLocation;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A setup.exe in the versioned save location counts as a ready tool, and no further check
        /// is made on the folder's contents.
        /// </summary>
        private string FindDownloadedDeployTool(SerializedConfig config)
        {
            DeployTool deployTool = Config.Instance.DeployToolList.Find(x => x.Version.Equals(config.DeployTool));
            if (deployTool == null)
            {
                return null;
            }
            string rootUrl = deployTool.RootUrl;
            string downloadedSetupAppPath = Path.Combine(GetSaveLocation(deployTool.Version), "setup.exe");
            if (File.Exists(downloadedSetupAppPath))
            {
                return Path.GetDirectoryName(downloadedSetupAppPath);
            }
            return null;
        }

        private string GetSaveLocation(string version)
        {
            return Utility.Office365ToolPathFor(GetVersionSufix(version));
        }

        /// <summary>
        /// Returns "2013" when the version text contains "2013" and "2016" for anything else.
        /// Example: "v2013-x" gives "2013", and "2019" gives "2016".
        /// </summary>
        private string GetVersionSufix(string version)
        {
            string suff = "2016";
            if (version.IndexOf("2013") >= 0)
            {
                suff = "2013";
            }
            return suff;
        }

        /// <summary>
        /// Runs Utility.VulScanExePath with /unzip and /dest, and blocks until it exits. The
        /// destination defaults to the source file's own folder. CheckHash also uses it to unpack
        /// .cab files.
        /// </summary>
        private void UnzipDeployTool(string sourceZipFile, string destFodler = null)
        {
            string destFolderPath = string.Empty;
            if (string.IsNullOrEmpty(destFodler))
            {
                destFolderPath = Path.GetDirectoryName(sourceZipFile);
            }
            else
            {
                destFolderPath = destFodler;
            }
            string args = string.Format(@"/unzip=""{0}"" /dest=""{1}""", sourceZipFile, destFolderPath);
            ExecuteCommand(Utility.VulScanExePath, args);
        }

        /// <summary>
        /// Returns the text after the last '/'. With no slash, LastIndexOf gives -1, so the whole
        /// string is returned, and an empty URL gives an empty name. Example: "a/b/c.exe" gives
        /// "c.exe".
        /// </summary>
        private string GetPatchNameFromUrl(string url)
        {
            int idx = url.LastIndexOf("/");
            return url.Substring(idx + 1);
        }

        /// <summary>
        /// Takes the last subfolder of SourcePathForOfficeData after sorting. It unpacks the core
        /// .cab and then each language .cab into a temp folder, and compares the hash text found
        /// inside with the SHA-256 of the matching .dat file. Any missing root, subfolder, .cab or
        /// mismatch returns false at once.
        /// </summary>
        private bool CheckHash(SerializedConfig config, ConfigurationFile cfgFile)
        {
            var root = cfgFile.SourcePathForOfficeData;
            string suffix = string.Empty;

            var clientEdition = cfgFile.Edition;
            string edition = clientEdition.ToString();

            if (!string.IsNullOrEmpty(root) && Directory.Exists(root))
            {
                string[] folders = Directory.GetDirectories(root);

                if (folders.Length != 0)
                {
                    // Only the editions "X64" and "X86" set a suffix; any other edition leaves it
                    // empty, so the core file name becomes "0.cab". Example: X64 gives "s640.cab".
                    if (edition.Equals("X64"))
                    {
                        suffix = "s64";
                    }
                    if (edition.Equals("X86"))
                    {
                        suffix = "s32";
                    }

                    string source = suffix + "0.cab";
                    Array.Sort(folders);
                    var sourcePath = folders[folders.Length - 1];
                    var sourceFile = Path.Combine(sourcePath, source);

                    var currTempFolder = Path.Combine(sourcePath,
                        string.Format(@"temp_{0}_{1}_{2}", config.DeployTool, config.Channel, config.Edition));

                    var hashPath = Path.Combine(currTempFolder, @"stream." + edition + ".x-none.hash");

                    var streamFile = Path.Combine(sourcePath, @"stream." + edition + ".x-none.dat");

                    if (!Directory.Exists(currTempFolder))
                    {
                        Directory.CreateDirectory(currTempFolder);
                    }

                    #region Verify patches
                    if (File.Exists(sourceFile))
                    {
                        UnzipDeployTool(sourceFile, currTempFolder);

                        using (StreamReader reader = new StreamReader(hashPath, Encoding.Unicode))
                        {
                            // The whole file text is compared with exact, case-sensitive equality
                            // against the uppercase hex string, so stored text that differs in
                            // case or has extra characters fails.
                            var streamHash = reader.ReadToEnd();
                            var currHash = CalculateHash(streamFile);
                            if (!streamHash.Equals(currHash))
                            {
                                return false;
                            }
                            reader.Close();
                        }
                    }
                    else
                    {
                        return false;
                    }
                    #endregion

                    #region Verify languages
                    foreach (var langId in config.LangList)
                    {
                        // The .cab name uses the language's lcid, while the hash and .dat names
                        // use its Id.
                        Language lang =
                            Config.Instance.LanguageList.Where(i => i.Id == langId)
                                .FirstOrDefault();
                        source = suffix + lang.lcid + ".cab";
                        sourcePath = folders[folders.Length - 1];
                        sourceFile = Path.Combine(sourcePath, source);
                        currTempFolder = Path.Combine(sourcePath,
                                String.Format(@"temp_{0}_{1}_{2}", config.DeployTool, config.Channel, config.Edition));

                        hashPath = Path.Combine(currTempFolder, @"stream." + edition + @"." + lang.Id + @".hash");
                        streamFile = Path.Combine(sourcePath, @"stream." + edition + @"." + lang.Id + ".dat");


                        if (File.Exists(sourceFile))
                        {
                            UnzipDeployTool(sourceFile, currTempFolder);

                            using (
                                StreamReader reader = new StreamReader(hashPath, Encoding.Unicode))
                            {
                                // Only the first line of a language hash file is compared, unlike
                                // the core hash, where the whole text is compared.
                                var streamHash = reader.ReadLine();
                                var currHash = CalculateHash(streamFile);
                                if (!streamHash.Equals(currHash))
                                {
                                    return false;
                                }
                                reader.Close();
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    #endregion

                    // Reached only when every check passed; the early returns above leave the temp
                    // folder on disk.
                    if (Directory.Exists(currTempFolder))
                    {
                        Directory.Delete(currTempFolder, true);
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the SHA-256 of the file as uppercase hex. Example: the bytes 0x0A and 0xFF give
        /// "0AFF". A missing file or any exception gives an empty string.
        /// </summary>
        private string CalculateHash(string filename)
        {
            try
            {
                if (!File.Exists(filename))
                    return "";

                using (Stream file = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    using (SHA256 sha256 = new SHA256CryptoServiceProvider())
                    {
                        byte[] result = sha256.ComputeHash(file);

                        StringBuilder sBuilder = new StringBuilder();

                        // Loop through each byte of the hashed data 
                        // and format each one as a hexadecimal string.
                        for (int i = 0; i < result.Length; i++)
                        {
                            sBuilder.Append(result[i].ToString("x2"));
                        }

                        // Return the hexadecimal string.
                        return sBuilder.ToString().ToUpperInvariant();
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns at once if cancellation was already requested. Otherwise it runs setup.exe with
        /// /download and the generated file, and kills the process on ThreadAbortException if it is
        /// still running; other exceptions are swallowed. When a channel is set, the hash check
        /// then decides the status.
        /// </summary>
        private void DownloadPatchesCallback(object objConfigFile, string deployToolPath, SerializedConfig config)
        {
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            ConfigurationFile cfgFile = objConfigFile as ConfigurationFile;
            string setupFile = Path.Combine(deployToolPath, "setup.exe");
            string args = string.Format("/download {0}", cfgFile.ConfigFileName);

            try
            {
                ExecuteCommand(setupFile, args);
                while (!_clickToRunProcess.HasExited)
                {
                    if (_cancellationTokenSource.IsCancellationRequested)
                    {
                        _clickToRunProcess.Kill();
                    }
                }
            }
            catch(Exception ex)
            {
                if (ex is ThreadAbortException && !_clickToRunProcess.HasExited)
                {
                    _clickToRunProcess.Kill();
                }
            }

            // The failure status sticks. Example: configuration A fails its check and B passes;
            // _lastStatus stays failed and _success stays false.
            if (!string.IsNullOrEmpty(cfgFile.Channel))
            {
                if (!CheckHash(config, cfgFile))
                {
                    _lastStatus = O365Resources.downloadOfficePatchesFailed;
                    _success = false;
                }
                else if (_lastStatus != O365Resources.downloadOfficePatchesFailed)
                {
                    _lastStatus = O365Resources.downloadOfficePatchesSuccess;
                    _success = true;
                }
            }
            // Runs after each download whatever the hash result, but not after the early return on
            // cancellation.
            EnableDirectoryBrowsing();
        }

        /// <summary>
        /// Writes web.config only when the saved flag differs from the file's current value. A
        /// missing file counts as disabled, so a disabled setting with no file writes nothing.
        /// </summary>
        private void EnableDirectoryBrowsing()
        {
            if (_savedCfg.EnableDirectoryBrowsing != IsDirectoryBrowsingEnabled())
            {
                SetDirectoryBrowsingEnabled(_savedCfg.EnableDirectoryBrowsing);
            }
        }

        /// <summary>
        /// Replaces the whole web.config under the patch root with a minimal document holding just
        /// this one setting, so any other content in that file is not kept.
        /// </summary>
        private void SetDirectoryBrowsingEnabled(bool enable)
        {
            var dir = new XElement("directoryBrowse");
            dir.SetAttributeValue("enabled", enable ? "true" : "false");
            var doc = new XDocument(
                new XDeclaration("1.0", "UTF-8", "yes"),
                new XElement("configuration", new XElement("system.webServer", dir))
            );
            doc.Save(Path.Combine(Utility.Office365PatchRootPath, "web.config"));
        }

        /// <summary>
        /// Expects the path configuration/system.webServer/directoryBrowse with an "enabled"
        /// attribute; the setting counts as enabled only when that value is exactly "true".
        /// </summary>
        private bool IsDirectoryBrowsingEnabled()
        {
            string webConfigFilePath = Path.Combine(Utility.Office365PatchRootPath, "web.config");

            if (!File.Exists(webConfigFilePath))
                return false;
            
            return XDocument.Load(webConfigFilePath).Root.Element("system.webServer").Element("directoryBrowse").Attribute("enabled").Value == "true";
        }

        /// <summary>
        /// Deletes the top-level files in the parent of the tool folder whose full path contains
        /// the core server name. Nothing is deleted when the tool folder does not exist.
        /// </summary>
        private void ClearDeploytoolLogs()
        {
            if (Directory.Exists(_deployToolPath))
            {
                var files = Directory.EnumerateFiles(new FileInfo(_deployToolPath).Directory.FullName, "*",
                        SearchOption.TopDirectoryOnly).Where((x) => x.Contains(Utility.GetCoreServer()));
                foreach (string file in files)
                {
                    File.Delete(new FileInfo(file).FullName);
                }
            }
        }

        /// <summary>
        /// Replaces _clickToRunProcess with a new windowless process and blocks, with no timeout,
        /// until it exits. Unpacking and setup runs both go through here, so the field always
        /// refers to the last command started.
        /// </summary>
        private void ExecuteCommand(string exeFile, string args)
        {
            _clickToRunProcess = new Process();
            _clickToRunProcess.StartInfo = new ProcessStartInfo();
            _clickToRunProcess.StartInfo.FileName = exeFile;
            _clickToRunProcess.StartInfo.Arguments = args;
            _clickToRunProcess.StartInfo.UseShellExecute = false;
            _clickToRunProcess.StartInfo.CreateNoWindow = true;
            _clickToRunProcess.Start();
            _clickToRunProcess.WaitForExit();
        }
    }
}
