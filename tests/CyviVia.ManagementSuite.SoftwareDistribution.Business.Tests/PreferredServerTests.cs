using System.Linq;
using CyviVia.ManagementSuite.Database;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Job 17: preferred servers and the address ranges they serve, as the console's preferred server dialog keeps
    /// them and the agents' server lookup finds them.
    /// </summary>
    public class PreferredServerTests : CoreDatabase
    {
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
