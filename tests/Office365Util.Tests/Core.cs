/*
 * Builds one throwaway core for the Office365Util tests and removes it after the collection. The
 * constructor points the registry, database and log locations at Root through environment
 * variables before any registry write, then writes the suite's keys. It packs a deployment tool
 * installer for a local DownloadServer and copies the configuration file with that server's
 * address in it. Tests then point the Office 365 folder elsewhere, save configuration lists to the
 * database or run the utility as a separate process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using DownloadSite;
using Microsoft.Win32;
using Office365Util;
using Xunit;

namespace Office365Util.Tests
{
    /// <summary>
    /// A core of the tests' own in a temp folder: the suite's registry values (Mono's registry, in the folder), the core
    /// database, the configuration file where the suite installs it, vulscan in ldlogon, and the download site on
    /// 127.0.0.1 with the deployment tool's installer, which the configuration's tools point at.
    /// </summary>
    public sealed class Core : IDisposable
    {
        /// <summary>
        /// Unique per run; Dispose deletes it with everything under it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "Office365Util.Tests." + Guid.NewGuid().ToString("N"));
        public readonly DownloadServer Site;

        public Core()
        {
            // Set before Registry is first used, so Mono keeps this run's keys under Root.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", Path.Combine(Root, "core.db"));
            Environment.SetEnvironmentVariable("SECURITY_LOG_DIR", Path.Combine(Root, "log"));
            // LdmainPath names Root as the suite's install folder.
            using (RegistryKey setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                setup.SetValue("LdmainPath", Root);
            using (RegistryKey suite = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite"))
                suite.SetValue("CoreServer", "o365core");

            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string site = Directory.CreateDirectory(Path.Combine(Root, "site")).FullName;
            // The installer is a zip archive holding the setup.exe from the test output, under the
            // deployment tool's file name.
            using (ZipArchive installer = ZipFile.Open(Path.Combine(site, "officedeploymenttool_16.0.1.exe"), ZipArchiveMode.Create))
                installer.CreateEntryFromFile(Path.Combine(bin, "setup.exe"), "setup.exe");
            // Serves the site folder on a free loopback port.
            Site = new DownloadServer(site, FreePort());

            // Creating the config's folder also creates ldlogon, which the vulscan copy below
            // needs.
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            File.WriteAllText(ConfigFile, File.ReadAllText(Path.Combine(bin, "Office365Util2021.exe.config")).Replace("http://127.0.0.1:8365/", Site.Url));
            File.Copy(Path.Combine(bin, "vulscan.exe"), Path.Combine(Root, "ldlogon", "vulscan.exe"));
        }

        public string ConfigFile
        {
            get { return Path.Combine(Root, "ldlogon", "Office365Utility", "Office365Util2021.exe.config"); }
        }

        /// <summary>
        /// Points the Office 365 location (tools, content, logs) at a new folder.
        /// </summary>
        public string UseDownloadFolder(string name)
        {
            string folder = Path.Combine(Root, name);
            using (RegistryKey patch = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\managementsuite\Patch"))
                patch.SetValue("Office365Location", folder);
            return folder;
        }

        public static void Save(bool enableDirectoryBrowsing, params SerializedConfig[] configs)
        {
            var list = new SerializedConfigList { EnableDirectoryBrowsing = enableDirectoryBrowsing };
            list.ConfigList.AddRange(configs);
            list.SaveConfigurationToDB();
        }

        /// <summary>
        /// Runs Office365Util2021.exe and returns its exit code and what it printed.
        /// </summary>
        public static Tuple<int, string> RunProgram()
        {
            // UseShellExecute must be false for standard output to be redirected.
            var start = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Office365Util2021.exe"))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process program = Process.Start(start))
            {
                // Output is read to the end before WaitForExit so a full pipe cannot hold the
                // program.
                string output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                return Tuple.Create(program.ExitCode, output);
            }
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read and released for the caller.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Site.Dispose();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// One Core is created for every test class in the Core collection and disposed after all of
    /// them.
    /// </summary>
    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<Core>
    {
    }
}
