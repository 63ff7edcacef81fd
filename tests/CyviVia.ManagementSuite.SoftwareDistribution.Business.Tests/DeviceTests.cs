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

        [Fact]
        public void RemoteActionsRunOnWindowsDevicesAndAreRecorded()
        {
            int windows = AddComputer("WIN"), linux = AddComputer("LNX"), mac = AddComputer("MAC");
            Core.ExecuteInsert("Operating_System", new[] { "Computer_Idn", "OSType" }, windows, "Microsoft Windows 11 Enterprise Edition, 64-bit");
            Core.ExecuteInsert("Operating_System", new[] { "Computer_Idn", "OSType" }, linux, "Linux Ubuntu 22.04");
            Core.ExecuteInsert("Operating_System", new[] { "Computer_Idn", "OSType" }, mac, "Mac OS X 14.2");
            Core.ExecuteInsert("TCP", new[] { "Computer_Idn", "Address", "HostName" }, windows, "127.0.0.1", "WIN");

            Assert.True(RemoteUtilities.RemoteSynchronizePolicies(windows, 42));
            RemoteUtilities.RemoteExecuteGetOutputFromCommand(windows, (int)RemoteApplication.RemoteApplicationTypes.ProcessList);
            RemoteUtilities.GetClientLog(windows, "agent log.txt");
            Assert.False(RemoteUtilities.RemoteSynchronizePolicies(linux, 42));
            Assert.False(RemoteUtilities.RemoteSynchronizePolicies(mac, 42));

            DataTable commands = Core.ExecuteDataTable("select Computer_Idn, Arguments from DeviceCommand order by DeviceCommand_Idn");
            Assert.Equal(new[] { windows + " \\PolicySync.exe -taskid=42", windows + " PolicySync.exe -getprocesslist", windows + " \\PolicySync.exe -getlogfile=\"agent log.txt\"" },
                commands.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).ToArray());
        }
    }
}
