using System.Linq;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.ClientDataStore;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceTools.Tests
{
    public class KeyRecoveryTests : DeviceTest
    {
        /// <summary>An item the device's agent keeps in the core's client data store, encrypted with the core's key.</summary>
        static void StoreClientData(int computer, string name, string value)
        {
            string deviceId = Core.ExecuteScalarP<string>("SELECT DeviceID FROM Computer WHERE Computer_Idn = ?", "", computer);
            Core.ExecuteInsert("CDSData", new[] { "DeviceID", "Name", "Data" }, deviceId, name,
                CryptoHelper.EncryptWithCore(System.Convert.ToBase64String(Encoding.UTF8.GetBytes(value)), CryptoHelper.Strength.AES256));
        }

        // Recover keys > BitLocker on a Windows device: the core answers with the keys the device's agent left in
        // its client data store (not the bypass codes), one per protector.
        [Fact]
        public void RecoverBitLockerKey_ShowsTheKeyOfEachProtector()
        {
            int pc = AddComputer("PC1", "Microsoft Windows 11 Enterprise");
            StoreClientData(pc, "{PROTECTOR-1}", "111111-222222");
            StoreClientData(pc, "{PROTECTOR-2}", "333333-444444");
            StoreClientData(pc, "Bypass Code 1", "999");
            OpenPatchTool();
            TreeListControl network = SelectDevices("PC1");

            string[] protectors = null;
            string shown = null;
            WhenShown<BitLockerKeyRecovery>(form =>
            {
                ComboBox list = Field<ComboBox>(form, "keyProtectoryIdDropDown");
                protectors = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                list.SelectedIndex = 1;
                shown = Field<TextBox>(form, "textBoxBitLockerKey").Text;
                form.Close();
            });
            network.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.RecoverBitLockerKey"));

            Assert.Equal(new[] { "{PROTECTOR-1}", "{PROTECTOR-2}" }, protectors);
            Assert.Equal("333333-444444", shown);
        }

        // Recover keys > FileVault on a Mac: the recovery key of the device's stored key list shows only once the
        // PIN its agent stored is given.
        [Fact]
        public void RecoverFileVaultKey_ShowsTheRecoveryKeyOnlyForTheStoredPin()
        {
            int pc = AddComputer("MAC1", "Mac OS X 14.2");
            StoreClientData(pc, "EncryptionDeviceKey", "4711");
            StoreClientData(pc, "FileVauilt2RecoveryKey", "< ?xml version=\"1.0\"? ><plist><dict><key>EnabledUser</key><string>anna</string>< key >RecoveryKey</ key ><string>ABCD-EFGH-IJKL</string></dict></plist>");
            OpenPatchTool();
            TreeListControl network = SelectDevices("MAC1");

            string afterWrongPin = null, afterPin = null;
            WhenShown<FileVaultKeyRecovery>(form =>
            {
                TextBox pin = Field<TextBox>(form, "textBoxUserPin");
                Button check = Field<Button>(form, "buttonCheck");
                pin.Text = "1234";
                check.PerformClick();
                afterWrongPin = Field<TextBox>(form, "textBoxFileVaultKey").Text;
                pin.Text = "4711";
                check.PerformClick();
                afterPin = Field<TextBox>(form, "textBoxFileVaultKey").Text;
                form.Close();
            });
            network.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.RecoverFileVaultKey"));

            Assert.Equal("", afterWrongPin);
            Assert.Equal("ABCD-EFGH-IJKL", afterPin);
        }
    }
}
