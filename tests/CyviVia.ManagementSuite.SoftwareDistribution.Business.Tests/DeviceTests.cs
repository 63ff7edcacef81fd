/*
 * Checks what the console sends to devices by reading back the DeviceCommand rows, one per
 * request, ordered by id. It also checks which device facts the console reads from inventory
 * tables. Devices come from AddComputer or direct inserts on Core. Remote actions depend on the
 * OSType in Operating_System. The inventory test seeds the TCP, user attribute, web agent and
 * mobile tables before reading through the APIs.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// What the console asks a device's agent through the core (policy sync, disk encryption keys, as 012's
    /// key recovery asks); the core stand-in records each request for the device.
    /// </summary>
    public class DeviceTests : CoreDatabase
    {
        [Fact]
        public void DeviceRequestsAreRecordedForTheDevice()
        {
            int alpha = AddComputer("ALPHA");

            // Both requests are recorded in call order. The key list is empty because no keys were
            // seeded.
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
            // Only the Windows OS string lets remote actions run. The Linux and Mac devices return
            // false below and add no rows.
            Core.ExecuteInsert("Operating_System", new[] { "Computer_Idn", "OSType" }, windows, "Microsoft Windows 11 Enterprise Edition, 64-bit");
            Core.ExecuteInsert("Operating_System", new[] { "Computer_Idn", "OSType" }, linux, "Linux Ubuntu 22.04");
            Core.ExecuteInsert("Operating_System", new[] { "Computer_Idn", "OSType" }, mac, "Mac OS X 14.2");
            // Only the Windows device gets a TCP row, which gives it a loopback address.
            Core.ExecuteInsert("TCP", new[] { "Computer_Idn", "Address", "HostName" }, windows, "127.0.0.1", "WIN");

            Assert.True(RemoteUtilities.RemoteSynchronizePolicies(windows, 42));
            // The return value here is not checked, only the arguments recorded for the device.
            RemoteUtilities.RemoteExecuteGetOutputFromCommand(windows, (int)RemoteApplication.RemoteApplicationTypes.ProcessList);
            RemoteUtilities.GetClientLog(windows, "agent log.txt");
            Assert.False(RemoteUtilities.RemoteSynchronizePolicies(linux, 42));
            Assert.False(RemoteUtilities.RemoteSynchronizePolicies(mac, 42));

            DataTable commands = Core.ExecuteDataTable("select Computer_Idn, Arguments from DeviceCommand order by DeviceCommand_Idn");
            // Task id 42 becomes -taskid=42, and the log file name, which has a space, is quoted.
            // The process list command has no leading backslash, unlike the other two.
            Assert.Equal(new[] { windows + " \\PolicySync.exe -taskid=42", windows + " PolicySync.exe -getprocesslist", windows + " \\PolicySync.exe -getlogfile=\"agent log.txt\"" },
                commands.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).ToArray());
        }

        [Fact]
        public void InventoryGivesTheDevicesUserRemoteControlAndMobileKind()
        {
            // This device is inserted directly so that it has a DeviceID, owner and location for
            // the summary.
            int alpha = Core.ExecuteInsert("Computer", new[] { "DisplayName", "DeviceID", "PrimaryOwner", "ComputerLocation" }, "ALPHA", "{A}", "ann", "Floor 2");
            int phone = AddComputer("PHONE"), hybrid = AddComputer("HYBRID");
            Core.ExecuteInsert("TCP", new[] { "Computer_Idn", "Address", "HostName" }, alpha, "127.0.0.1", "alpha");
            Core.ExecuteInsert("LDAPUserAttrV", new[] { "Computer_Idn", "EmailAddr" }, alpha, "ann@example.com");
            Core.ExecuteInsert("wuseragent", new[] { "Computer_Idn", "HtmlAccess" }, alpha, 1);
            Core.ExecuteInsert("MobileDevices", new[] { "Computer_Idn", "Authority", "NotifyType" }, phone, "MDM", "iOS");
            Core.ExecuteInsert("MobileDevices", new[] { "Computer_Idn", "Authority", "NotifyType" }, hybrid, "mdm", "Windows");
            // Only the second mobile device also gets a CyviVia row. The assertions expect it to
            // read as hybrid and the first as mobile only.
            Core.ExecuteInsert("CyviVia", new[] { "Computer_Idn" }, hybrid);
            // The refresh comes after seeding so that the singleton reads the new mobile rows.
            MobileHybridSingleton.Instance.Refresh();

            // Remote control is looked up here by DeviceID string and below by id. HtmlAccess 1
            // reads as enabled, and a device without a wuseragent row reads as disabled.
            Assert.True(RemoteUtilities.IsHtmlRemoteControlEnabledOnClient("{A}"));
            Assert.False(RemoteUtilities.IsHtmlRemoteControlEnabledOnClient(phone));
            Assert.Equal("ann@example.com", ClientApi.GetEmailAddressFromId(alpha));
            Assert.Equal(new[] { true, false, false }, new[] { phone, hybrid, alpha }.Select(MobileHybridSingleton.Instance.IsMobileOnlyDevice));
            Assert.Equal(new[] { false, true, false }, new[] { phone, hybrid, alpha }.Select(MobileHybridSingleton.Instance.IsHybridDevice));
            // Exactly one summary is expected, for the directly inserted device. Its fields are
            // compared as one array, so a mismatch shows them all together.
            ComputerSummary summary = Assert.Single(CoreApi.GetComputerSummaries());
            Assert.Equal(new object[] { alpha, "ALPHA", "ann", "Floor 2", "127.0.0.1", "ann@example.com" },
                new object[] { summary.ID, summary.DisplayName, summary.UserName, summary.Location, summary.IPAddress, summary.EmailAddress });
        }
    }
}
