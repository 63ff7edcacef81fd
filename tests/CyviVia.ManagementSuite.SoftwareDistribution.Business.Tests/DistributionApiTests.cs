using System;
using System.IO;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.DistApi;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The package dialog's file browser on the core: a folder of the core's secure web share listed with its
    /// subfolders through the distribution API (the core's stand-in on 127.0.0.1), under a token the core's identity
    /// service gives for the backend client's secret.
    /// </summary>
    public class DistributionApiTests : CoreDatabase
    {
        [Fact]
        public void ShareFolderIsListedThroughTheDistributionApiUnderOneToken()
        {
            string share = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "swd-share-" + Guid.NewGuid().ToString("N"))).FullName;
            Directory.CreateDirectory(Path.Combine(share, "editor", "plugins"));
            foreach (string file in new[] { "npp.8.6.Installer.exe", "readme.txt", "plugins/spell.exe" })
                File.WriteAllText(Path.Combine(share, "editor", file), "MZ");
            // The identity service's client configuration on the core, with the backend client's secret.
            string identity = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"CYVIVIA\ServiceDesk", "My.IdentityServer");
            Directory.CreateDirectory(identity);
            File.WriteAllText(Path.Combine(identity, "IdentityServer3.Core.Models.Client.json"), "[{\"ClientId\":\"epmbackendclientid\",\"ClientSecrets\":[{\"Value\":\"backend-secret\"}]}]");
            // The core's name, as setup records it.
            using (RegistryKey actions = Registry.LocalMachine.CreateSubKey(@"Software\CyviVia\ManagementSuite\Install\Data\CommonActions"))
                actions.SetValue("GetFQDNEx_hostName", "127.0.0.1");
            string token = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("core", "CoreConsole", null, DateTime.UtcNow, DateTime.UtcNow.AddHours(1)));
            try
            {
                using (CoreServer core = new CoreServer(true))
                {
                    core.Answer("/my.identityserver/identity/connect/token", (request, body) =>
                        body.Split('&').Contains("client_secret=backend-secret") ? "{\"access_token\":\"" + token + "\"}" : "{}");
                    core.Answer("/DistributionApi/api/v1/Files", (request, body) =>
                    {
                        if (request.Headers["Authorization"] != "Bearer " + token)
                            return "null";
                        DirectoryInfo folder = new DirectoryInfo(Path.Combine(share, request.QueryString["subFolderPath"] ?? ""));
                        return JsonConvert.SerializeObject(new FolderContents
                        {
                            Directories = folder.GetDirectories().Select(d => d.Name).ToArray(),
                            Files = (request.QueryString["extensions"] ?? "*").Split(';').SelectMany(folder.GetFiles).Select(f => f.Name).ToArray()
                        });
                    });

                    DistributionApiClient client = new DistributionApiClient();
                    RecursiveFileList list = new RecursiveFileList("https://127.0.0.1/cyvivia/files/editor", "*.exe", "127.0.0.1", null, true, client);

                    Assert.Equal(new[] { "https://127.0.0.1/cyvivia/files/editor/npp.8.6.Installer.exe", "https://127.0.0.1/cyvivia/files/editor/plugins/spell.exe" }, list.FilePaths);
                    Assert.Single(core.Requests, r => r.Contains("/connect/token"));
                    // Without the right to view distribution packages no token is asked for; another server's files are refused.
                    Assert.Throws<UserDoesntHaveDistPkgRightsException>(() => new DistributionApiClient().RequestFiles("127.0.0.1", "https://127.0.0.1/cyvivia/files/editor", "*.exe", false, null));
                    // Nor is a token already held used for a caller without that right.
                    Assert.Throws<UserDoesntHaveDistPkgRightsException>(() => client.RequestFiles("127.0.0.1", "https://127.0.0.1/cyvivia/files/editor", "*.exe", false, null));
                    Assert.Throws<RequestedServerNotTheExpectedCoreException>(() => new DistributionApiClient().RequestFiles("127.0.0.1", "https://elsewhere.test/cyvivia/files/editor", "*.exe", true, null));
                }
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(identity), true);
                Directory.Delete(share, true);
            }
        }
    }
}
