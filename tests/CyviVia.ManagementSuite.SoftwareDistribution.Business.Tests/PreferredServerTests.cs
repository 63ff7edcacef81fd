using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Preferred servers and the address ranges they serve, as the console's preferred server dialog keeps
    /// them and the agents' server lookup finds them.
    /// </summary>
    public class PreferredServerTests : CoreDatabase
    {
        [Fact]
        public void ServerIsFoundByNameAndByTheAddressesItServes()
        {
            IPreferredServer server = PreferreserServerFactory.CreatePreferredServer("PKGSRV01", "Branch package share", "pkguser", "secret");
            server.IPAddresses.Add(new IPAddressRange("10.1.0.1", "10.1.0.254"));
            server.Commit();
            // The file replication page saves the server's source paths with the paths themselves.
            server.SourcePaths = new System.Collections.Generic.List<FileReplSourcePath> { new FileReplSourcePath { Name = "Packages", SourcePath = "\\\\CORE\\Packages" } };
            ((PreferredServer)server).SaveSourcePaths(DBLoadSaveLevel.FileReplication);

            PreferredServer found = (PreferredServer)PreferreserServerFactory.GetPreferredServerByName("PKGSRV01");
            IPAddressRange range = Assert.Single(found.IPAddresses);
            Assert.True(range.Contains(IpAddressString.Pad("10.1.0.77")));
            Assert.Equal("\\\\CORE\\Packages", Assert.Single(found.SourcePaths).SourcePath);
            // The agents' lookup: the servers whose ranges hold the device's address.
            Assert.Equal(new[] { "PKGSRV01" }, PreferredServer.GetAll(Core.ConnectionString, "10.1.0.77").Cast<PreferredServer>().Select(s => s.Name));
            Assert.Empty(PreferredServer.GetAll(Core.ConnectionString, "10.2.0.77"));
            string user, password;
            Assert.True(PreferredServer.GetPreferredServerCredentials("PKGSRV01", out user, out password));
            Assert.Equal("secret", password);
        }

        /// <summary>
        /// A server's test mode, kept as the protocols' bits (UNC 1, HTTP 2, HTTPS 4), names the protocols whose bits it holds.
        /// </summary>
        [Fact]
        public void TestModeNamesTheProtocolsOfItsBits()
        {
            Assert.Equal(TestingModes.HTTP_AND_HTTPS, new PreferredServer("PKGSRV02", "", 2 | 4, "", "", "").TestMode);
            Assert.Equal(TestingModes.UNC_AND_HTTPS, new PreferredServer("PKGSRV03", "", 1 | 4, "", "", "").TestMode);
            Assert.False(TestingModes.HTTP_AND_HTTPS.HasFlag(TestingModes.UNC));
            Assert.False(TestingModes.UNC_AND_HTTPS.HasFlag(TestingModes.HTTP));
        }

        [Fact]
        public void RangesOverlapAndMergeByAddressOrder()
        {
            IPAddressRange low = new IPAddressRange("10.0.0.9", "10.0.0.20");
            IPAddressRange high = new IPAddressRange("10.0.0.15", "10.0.0.100");

            Assert.True(low.Overlaps(high));
            Assert.False(low.Overlaps(new IPAddressRange("10.0.0.21", "10.0.0.30")));
            // Addresses compare in their stored, zero-padded form, so 10.0.0.9 comes before 10.0.0.15.
            Assert.True(low.Merge(high).Contains(IpAddressString.Pad("10.0.0.99")));
            Assert.False(low.Contains(IpAddressString.Pad("10.0.0.100")));
        }
    }
}
