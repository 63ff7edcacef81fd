using System.Data;
using System.Linq;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Job 23: what the console asks a device's agent through the core (policy sync, disk encryption keys, as 012's
    /// key recovery asks); the core stand-in records each request for the device.
    /// </summary>
    public class DeviceTests : CoreDatabase
    {
        [Fact]
        public void DeviceRequestsAreRecordedForTheDevice()
        {
            int alpha = AddComputer("ALPHA");

            SWDRESTfulApi.SynchronizePolicies(alpha);
            Assert.Empty(SWDRESTfulApi.GetClientDiskEncryptionKeys(alpha));

            DataTable commands = Core.ExecuteDataTable("select Computer_Idn, CommandType from DeviceCommand order by DeviceCommand_Idn");
            Assert.Equal(new[] { alpha + " SynchronizePolicies", alpha + " GetClientDiskEncryptionKeys" },
                commands.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).ToArray());
        }
    }
}
