/*
 * Serves canned JSON answers from a temporary folder through a local DownloadServer, saves an
 * endpoint whose BaseUrl is that server along with credentials for it, and reads the hosts back
 * through CrowdStrikeDevice.GetCrowdStrikeDevices. The test then checks how each host is matched
 * by hostname to core devices and which reason a host that is not managed carries. The folder is
 * made per instance and removed in Dispose before the base class cleans up.
 */
using System.IO;
using System.Linq;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using DownloadSite;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>The CrowdStrike devices view: the account's hosts from its API (here a site on 127.0.0.1) beside the core's devices.</summary>
    public class CrowdStrikeTests : CoreDatabase
    {
        /// <summary>
        /// A GUID in the folder name gives each test instance its own answer files.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "crowdstrike-" + System.Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Writes the response for a request path under the folder, creating the nested directories
        /// such a path needs first.
        /// </summary>
        void Answer(string path, string json)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, path)));
            File.WriteAllText(Path.Combine(folder, path), json);
        }

        [Fact]
        public void Each_host_tells_whether_the_core_manages_it_and_why_not()
        {
            int managed = AddComputer("PC-MANAGED");
            // The CyviVia row with a ClientPath is what marks PC-MANAGED as having the agent.
            // PC-NOAGENT has a computer row but no such row.
            Core.ExecuteInsert("CyviVia", new[] { "Computer_Idn", "ClientPath" }, managed, "C:\\Program Files\\Agent");
            int noAgent = AddComputer("PC-NOAGENT");
            Answer("oauth2/token", "{\"access_token\":\"t1\",\"expires_in\":1799}");
            Answer("devices/queries/devices/v1", "{\"resources\":[\"a1\",\"a2\",\"a3\"]}");
            // a3's hostname matches no computer, so it comes back with no ComputerIdn and the
            // NotInConsole reason.
            Answer("devices/entities/devices/v2", "{\"resources\":[{\"device_id\":\"a1\",\"hostname\":\"PC-MANAGED\",\"status\":\"normal\",\"last_seen\":\"2026-12-01T10:00:00Z\"},"
                + "{\"device_id\":\"a2\",\"hostname\":\"PC-NOAGENT\"},{\"device_id\":\"a3\",\"hostname\":\"PC-UNKNOWN\",\"local_ip\":\"10.0.0.9\"}]}");
            int port = FreePort();
            int endpoint = Core.ExecuteInsert("CrowdStrikeEndpoint", new[] { "Code", "BaseUrl" }, "Test", "http://127.0.0.1:" + port);
            // The client ID and secret are saved for the endpoint that points at the local server.
            Assert.True(CrowdStrikeConfig.SaveCredentials("client", "secret", endpoint));

            using (new DownloadServer(folder, port))
            {
                // The hosts are sorted by name because every expected array below is positional.
                CrowdStrikeDevice[] devices = CrowdStrikeDevice.GetCrowdStrikeDevices(null).OrderBy(d => d.DeviceName).ToArray();

                Assert.Equal(new[] { "PC-MANAGED", "PC-NOAGENT", "PC-UNKNOWN" }, devices.Select(d => d.DeviceName));
                Assert.Equal(new int?[] { managed, noAgent, null }, devices.Select(d => d.ComputerIdn));
                Assert.Equal(new[] { true, false, false }, devices.Select(d => d.HasEpmAgentInstalled));
                Assert.Equal(CrowdStrikeDevice.DeviceStatusEnum.OK, devices[0].DeviceStatus);
                // The last_seen value carries a Z suffix and is expected back as the same
                // wall-clock time.
                Assert.Equal(new System.DateTime(2026, 12, 1, 10, 0, 0), devices[0].CrowdStrikeAgentLastSeen);
                Assert.Equal("CrowdStrike.Reason.NoAgent", devices[1].Reason);
                Assert.Equal("CrowdStrike.Reason.NotInConsole", devices[2].Reason);
            }
        }

        /// <summary>
        /// Deletes the answer folder recursively, then lets the base class clean up.
        /// </summary>
        public override void Dispose()
        {
            Directory.Delete(folder, true);
            base.Dispose();
        }
    }
}
