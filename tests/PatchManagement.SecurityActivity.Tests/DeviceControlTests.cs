/*
 * These tests check how the security activity tool lists device control actions and where an
 * exception made from a row is stored. Each test inserts computers, a device control configuration
 * row of behaviour type 8 with empty XML, and action rows. It then opens the tool with the
 * DeviceControl module granted, selects a node and its first row, and runs the Add Exception
 * command. After the dialog is accepted, the test reads a configuration's BehaviorXML for a value
 * from the row. The configuration used is the one whose Guid the action's ConfigGUID names. When
 * the action names none, the configuration marked IsDefault 1 is used.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    /// <summary>
    /// The tests share the environment variable and licence manager with the other console tests,
    /// so this collection keeps them sequential.
    /// </summary>
    [Collection("console")]
    public class DeviceControlTests
    {
        // A storage device blocked on a computer is listed; an exception made from its row is added to the device
        // control configuration the computer reported.
        [Fact]
        public void ABlockedStorageDevice_IsListed_AnExceptionFromItsRowGoesIntoItsConfiguration()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "DC-1", "DC-1", "{D1}");
            // DC-2 has no action, and the check below expects it not to be listed.
            Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "DC-2", "DC-2", "{D2}");
            Console.Db.ExecuteInsert("AgentBehavior", new[] { "Guid", "Name", "BehaviorType", "BehaviorXML" }, "{DCCONF}", "USB policy", 8, "<DeviceControl/>");
            // The ConfigGUID names the configuration inserted above. The HardwareID holds
            // VEN_TEST, the text looked for in its XML afterwards.
            Console.Db.ExecuteInsert("DeviceControlAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "ConfigGUID", "Description", "DeviceClass", "HardwareID", "VendorID", "VolumeSerial" },
                pc, 115, DateTime.Now, "{DCCONF}", "USB stick", "DiskDrive", @"USBSTOR\DISK&VEN_TEST", "VID_1234", "ABCD-0001");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "DeviceControl");
                Console.Select<BlockedStorageDevicesNode>(tree);
                // DeviceNames reads the column whose field is the display name, found by field
                // rather than position.
                Assert.Equal(new[] { "DC-1" }, Console.DeviceNames(tree.ListView));
                tree.ListView.SelectedIndices.Add(0);
                Application.DoEvents();
                // The exception dialog is accepted with the button named buttonOK.
                var dialogs = Console.Answering(() => tree.ExecuteCommand(PatchBiz.PatchResources.GetMenuString("DeviceControl.AddException")),
                    dialog => ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick());
                Assert.Equal(new[] { "ExceptionForm" }, dialogs.Select(d => d.GetType().Name));
                // This check runs while the console is still open, so the XML must already be
                // saved when the dialog closes.
                Assert.Contains("VEN_TEST", (string)Console.Db.ExecuteRowP("select BehaviorXML from AgentBehavior where Guid = ?", "{DCCONF}")[0]);
            });
        }

        // The files copied to a device are shadow-copied: the view lists each copy with its computer, and an exception
        // made from a row goes into the default device control configuration.
        [Fact]
        public void ShadowCopies_ListTheFilesCopied_AnExceptionFromARowGoesIntoTheDefaultConfiguration()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "SH-1", "SH-1", "{S1}");
            Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "SH-2", "SH-2", "{S2}");
            // This configuration is the only one, marked IsDefault 1. The copy below names no
            // ConfigGUID, so it is the one that must receive the exception.
            Console.Db.ExecuteInsert("AgentBehavior", new[] { "Guid", "Name", "BehaviorType", "BehaviorXML", "IsDefault" }, "{DCDEFAULT}", "Default device control", 8, "<DeviceControl/>", 1);
            Console.Db.ExecuteInsert("ShadowCopyAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "FileName", "CachedFileName", "DeviceDescription", "FileSize", "VolumeSerial" },
                pc, 122, DateTime.Now, @"E:\report.docx", @"C:\shadow\0001.bin", "USB stick", 1024, "ABCD-0001");
            // A device control action with the same computer, code and device description goes
            // with the shadow copy.
            Console.Db.ExecuteInsert("DeviceControlAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Description" }, pc, 122, DateTime.Now, "USB stick");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "DeviceControl");
                Console.Select<ShadowCopyNode>(tree);
                // Columns 1 and 3 hold the computer and the copied file. The rows are counted by
                // VirtualListSize because the list is virtual.
                Assert.Equal(new[] { "SH-1 E:\\report.docx" }, Enumerable.Range(0, tree.ListView.VirtualListSize).Select(r => tree.ListView.Items[r].SubItems[1].Text + " " + tree.ListView.Items[r].SubItems[3].Text));
                tree.ListView.SelectedIndices.Add(0);
                Application.DoEvents();
                var dialogs = Console.Answering(() => tree.ExecuteCommand(PatchBiz.PatchResources.GetMenuString("DeviceControl.AddException")),
                    dialog => ((Button)dialog.AcceptButton).PerformClick());
                // A shadow copy row opens ExceptionPropertiesForm, not the ExceptionForm of a
                // blocked device.
                Assert.Equal(new[] { "ExceptionPropertiesForm" }, dialogs.Select(d => d.GetType().Name));
            });
            Assert.Contains("report.docx", (string)Console.Db.ExecuteRowP("select BehaviorXML from AgentBehavior where Guid = ?", "{DCDEFAULT}")[0]);
        }

        // A shadow copy reported under a device control configuration of its own: an exception made from its row goes
        // into that configuration, the default one is left alone.
        [Fact]
        public void ShadowCopies_AnExceptionFromARowGoesIntoTheConfigurationTheCopyWasMadeUnder()
        {
            Console.NewDatabase();
            int pc = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "SH-1", "SH-1", "{S1}");
            Console.Db.ExecuteInsert("AgentBehavior", new[] { "Guid", "Name", "BehaviorType", "BehaviorXML", "IsDefault" }, "{DCDEFAULT}", "Default device control", 8, "<DeviceControl/>", 1);
            // A second configuration that is not the default. The copy's ConfigGUID below names
            // it.
            Console.Db.ExecuteInsert("AgentBehavior", new[] { "Guid", "Name", "BehaviorType", "BehaviorXML" }, "{DCLAB}", "Lab devices", 8, "<DeviceControl/>");
            Console.Db.ExecuteInsert("ShadowCopyAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "ConfigGUID", "FileName", "CachedFileName", "DeviceDescription", "FileSize", "VolumeSerial" },
                pc, 122, DateTime.Now, "{DCLAB}", @"E:\report.docx", @"C:\shadow\0001.bin", "USB stick", 1024, "ABCD-0001");
            Console.Db.ExecuteInsert("DeviceControlAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Description" }, pc, 122, DateTime.Now, "USB stick");
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "DeviceControl");
                Console.Select<ShadowCopyNode>(tree);
                tree.ListView.SelectedIndices.Add(0);
                Application.DoEvents();
                Console.Answering(() => tree.ExecuteCommand(PatchBiz.PatchResources.GetMenuString("DeviceControl.AddException")),
                    dialog => ((Button)dialog.AcceptButton).PerformClick());
            });
            // The file name must be in the lab configuration, and the default one must not have
            // it.
            Assert.Contains("report.docx", (string)Console.Db.ExecuteRowP("select BehaviorXML from AgentBehavior where Guid = ?", "{DCLAB}")[0]);
            Assert.DoesNotContain("report.docx", (string)Console.Db.ExecuteRowP("select BehaviorXML from AgentBehavior where Guid = ?", "{DCDEFAULT}")[0]);
        }
    }
}
