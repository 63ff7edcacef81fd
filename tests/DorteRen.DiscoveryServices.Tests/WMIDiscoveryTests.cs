using System.Collections.Generic;
using System.IO;
using DorteRen.Classes;
using Xunit;

namespace DorteRen.DiscoveryServices.Tests
{
    public class WMIDiscoveryTests
    {
        [Fact]
        public void WMIScanRecordsTheRulesFieldsWithTheLoginTheDeviceAccepts()
        {
            SNMPDatabase db = Env.Db();
            Directory.CreateDirectory(Env.Folder + "wmi");
            File.WriteAllText(Env.Folder + "wmi/127.0.0.1.xml",
                "<Device User='admin' Password='pw'>" +
                "<Class Namespace='root\\cimv2' Name='Win32_BIOS'><Instance Manufacturer='Acme' Version='1.2'/></Class>" +
                "<Class Namespace='root\\cimv2' Name='Win32_LogicalDisk'><Instance DeviceID='C:' DriveType='3' Size='100'/>" +
                "<Instance DeviceID='D:' DriveType='5' Size='0'/></Class></Device>");
            // Both login names begin with "wmi ", so the FindAll below keeps only these two; only
            // the second matches the device's user and password.
            db.Execute_Statement("INSERT INTO MP_Windows_Login(Name, UserName, Password) VALUES ('wmi wrong', 'guest', ''), ('wmi admin', 'admin', 'pw')");
            List<WindowsLogin> logins = new CredentialProvider(db).GetAllWindowsLoginsAsList().FindAll(l => l.Name.StartsWith("wmi "));
            AddRule(db, "Win32_BIOS", "Device.BIOS", null, null, "Manufacturer");
            // The limiter keeps instances with DriveType 3, so disk D: is left out; DeviceID
            // becomes the Id attribute of each Size value.
            AddRule(db, "Win32_LogicalDisk", "Device.Disk", "DriveType = '3'", "DeviceID", "Size");
            SNMPAddress address = new SNMPAddress { Name = "wmi " + System.Guid.NewGuid(), Start = "127.0.0.1", End = "127.0.0.1" };
            address.Idn = db.AddAddress(address);
            SNMPConfig cfg = new SNMPConfig { Name = "wmi " + System.Guid.NewGuid(), ConfigType = SNMPConfig.CONFIGTYPE.WMI, Addresses = new SNMPAddressList { address }, WLogins = logins };
            db.AddSNMPConfig(cfg);
            string sDir = Env.NewFolder();
            Directory.CreateDirectory(sDir);

            new WMIDiscover { Database = db, RemoteScanner = true, FilePath = sDir }.Execute(cfg.Idn);

            string sFile = Assert.Single(Directory.GetFiles(sDir));
            // The record holds the BIOS field, one disk size keyed by C:, and the name of the
            // login that was accepted.
            Assert.Equal("Acme", Env.Attrs(sFile, "Device.BIOS.Manufacturer")[0].InnerText);
            Assert.Equal(1, Env.Attrs(sFile, "Device.Disk.Size").Count);
            Assert.Equal("100", Env.Attrs(sFile, "Device.Disk.Size")[0].InnerText);
            Assert.Equal("C:", Env.Attrs(sFile, "Device.Disk.Size")[0].Attributes["Id"].Value);
            Assert.Equal("wmi admin", Env.Attrs(sFile, "Device.WMI Data.Login Name")[0].InnerText);
        }

        /// <summary>
        /// Adds a rule that reads one field of a class under root\cimv2 into a component, reusing
        /// the class row when it exists. The GUID in the rule name keeps rules from other tests
        /// apart.
        /// </summary>
        private static void AddRule(SNMPDatabase db, string sClass, string sComponent, string sLimiter, string sKey, string sField)
        {
            WMIClass wclass = db.GetWMIClass(sClass) ?? db.AddWMIClass(new WMIClass { Name = sClass, Namespace = "root\\cimv2" });
            WMIRule rule = new WMIRule
            {
                Name = sClass + " " + System.Guid.NewGuid(), WMIClass = wclass.Idn, Component = sComponent, Limiter = sLimiter, Key = sKey,
                Fields = new WMIRuleFieldList { new WMIRuleField { Field = sField, Attribute = sField } }
            };
            Assert.NotNull(db.AddWMIRule(rule));
        }
    }
}
