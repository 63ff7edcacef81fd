/*
 * Exercises the SNMP database layer directly. It covers storing, reading, updating and deleting
 * scan configurations together with their linked addresses, logins, MIB entries and groups. It
 * also covers unique address naming, address group membership, remote scanner registration, stored
 * WMI file contents, and exporting MIB, WMI and duplicate rules to XML for import into a second
 * database. Names are made unique with a GUID so rows from other tests do not collide.
 */
using System;
using System.IO;
using DorteRen.Database;
using Xunit;

namespace DorteRen.DiscoveryServices.Tests
{
    public class SNMPDatabaseTests
    {
        [Fact]
        public void ConfigRoundTripsWithItsLinksAndUpdateReplacesThem()
        {
            SNMPDatabase db = Env.Db();
            SNMPConfig cfg = Env.StoreConfig(db, "10.0.0.1", "10.0.0.9", "c1", "1.3.6.1.2.1.1.1", "1.3.6.1.2.1.1.5");
            // Groups and AutoDistribute are changed after the config is stored, so the read below
            // checks what UpdateSNMPConfig writes, not only what the first store wrote.
            cfg.Groups = new OID_Addon_GroupList { db.GetMibGroup("Default") };
            cfg.AutoDistribute = true;
            Assert.True(db.UpdateSNMPConfig(cfg));

            SNMPConfig read = db.GetSNMPConfig(cfg.Idn);
            Assert.Equal(LDPRODUCT.DALSALOR, read.Product);
            Assert.True(read.AutoDistribute);
            Assert.Equal("10.0.0.9", Assert.Single(read.Addresses).End);
            Assert.Equal("c1", Assert.Single(read.Logins).Community);
            // MIB entries come back in the order they were given, and are compared by Oid only.
            Assert.Equal(new[] { "1.3.6.1.2.1.1.1", "1.3.6.1.2.1.1.5" }, read.MibEntries.ConvertAll(m => m.Oid).ToArray());
            Assert.Equal("Default", Assert.Single(read.Groups).Name);

            // Delete takes the object just read; afterwards GetSNMPConfig returns null for the Idn
            // rather than throwing.
            Assert.True(db.DeleteSNMPConfig(read));
            Assert.Null(db.GetSNMPConfig(cfg.Idn));
        }

        [Fact]
        public void AddressNamesAreUniqueAndNewNamesSkipTakenOnes()
        {
            SNMPDatabase db = Env.Db();
            // The GUID keeps these names apart from other tests' names; the suffixes 1 and 2 are
            // taken so that the next free one is 3.
            string sName = "net" + Guid.NewGuid().ToString("N");
            Assert.True(db.AddAddress(new SNMPAddress { Name = sName + "1", Start = "10.1.0.1", End = "10.1.0.2" }) > 0);
            Assert.True(db.AddAddress(new SNMPAddress { Name = sName + "2", Start = "10.2.0.1", End = "10.2.0.2" }) > 0);

            // A second address with a name already stored is refused with NOT_EXIST instead of
            // getting a new Idn, even though it carries no range.
            Assert.Equal(SingleDatabase.NOT_EXIST, db.AddAddress(new SNMPAddress { Name = sName + "1" }));
            // With name+"1" and name+"2" stored, GetNewAddressName appends 3, skipping both taken
            // suffixes.
            Assert.Equal(sName + "3", db.GetNewAddressName(sName));
        }

        [Fact]
        public void AddressGroupMembersAreAddedOnceAndMoved()
        {
            SNMPDatabase db = Env.Db();
            SNMPAddress address = new SNMPAddress { Name = "grouped " + Guid.NewGuid(), Start = "10.3.0.1" };
            // AddAddress returns the new Idn; it is stored back on the object so the member can
            // refer to it.
            address.Idn = db.AddAddress(address);
            SNMPAddressGroupMember member = new SNMPAddressGroupMember { Group = 71, Address = address.Idn };

            // Setting the same member twice succeeds both times, yet Assert.Single below proves
            // that only one row links this address to group 71.
            Assert.True(db.SetAddressGroupMember(member));
            Assert.True(db.SetAddressGroupMember(member));
            SNMPAddressGroupMember stored = Assert.Single(db.GetAddressGroupMembers(71), m => m.Address == address.Idn);
            // The stored member carries its Idn, so setting it with Group 72 moves that row
            // instead of adding a second one.
            stored.Group = 72;
            Assert.True(db.SetAddressGroupMember(stored));

            Assert.Equal(72, db.GetAddressGroupMember(stored.Idn).Group);
        }

        [Fact]
        public void RemoteScannerRegistersByDeviceIdAndReportsACancelOnce()
        {
            SNMPDatabase db = Env.Db();
            string sDevice = "{" + Guid.NewGuid() + "}";
            // A Computer row with the device id is enough for GetSNMPRemoteScanner to return a
            // scanner; an unknown device id gives null.
            db.Execute_Param("INSERT INTO Computer(DeviceID) VALUES (?)", "DeviceID", sDevice);
            SNMPScanner scanner = db.GetSNMPRemoteScanner(sDevice);
            Assert.NotNull(scanner);
            Assert.Null(db.GetSNMPRemoteScanner("unknown device"));

            // After RemoteScanCancel, the first status report returns true and the next returns
            // false, so the pending cancel is passed on only once.
            db.RemoteScanCancel(scanner.Idn);
            Assert.True(db.SetRemoteScannerStatus(sDevice, SCANNERSTATUS.SCANNING, "scanning"));
            Assert.False(db.SetRemoteScannerStatus(sDevice, SCANNERSTATUS.FINISHED, "done"));
        }

        [Fact]
        public void MibWmiAndDupeRulesExportAndImportIntoAnotherDatabase()
        {
            // Imported MIB entries keep their Idn, so both databases start from the schema alone.
            string sDir = Env.NewFolder();
            // Each database is a new file in a fresh folder, so the import target holds no rows
            // that could clash with the exported Idn values.
            SNMPDatabase db = new SNMPDatabase("Data Source=" + sDir + "source.db");
            db.InsertMibEntry(new MibEntry { Oid = "1.3.6.1.4.1.99999.1", Name = "acmeThing", ComposedSyntax = "PhysAddress", Access = MIBACCESS.ReadWrite });
            // GetWMIClass returns null when the class is absent, so ?? adds it; either way
            // wclass.Idn links the rule to the class.
            WMIClass wclass = db.GetWMIClass("Win32_Export") ?? db.AddWMIClass(new WMIClass { Name = "Win32_Export", Namespace = "root\\cimv2" });
            db.AddWMIRule(new WMIRule
            {
                Name = "export rule", WMIClass = wclass.Idn, Component = "Device.Export",
                Fields = new WMIRuleFieldList { new WMIRuleField { Field = "Name", Attribute = "Name", AutoIncrement = true } },
                Directories = new System.Collections.Generic.List<WMIRuleDirectory> { new WMIRuleDirectory { Drive = "C:", Path = "\\Program Files" } }
            });
            // Attrs is filled by a collection initializer, so DSDupeRule itself must create the
            // list before the initializer adds to it.
            db.AddDSDupeRule(new DSDupeRule { RuleName = "by serial", Attrs = { new DSDupeRuleAttr { AttrName = "Device.Serial", OtherCount = 2 } } });
            Assert.True(db.ExportMibData(sDir + "mib.xml"));
            Assert.True(db.ExportWMIData(sDir + "wmi.xml"));
            Assert.True(db.ExportDupeRuleData(sDir + "dupe.xml"));

            SNMPDatabase other = new SNMPDatabase("Data Source=" + sDir + "other.db");
            Assert.True(other.ImportMibData(sDir + "mib.xml"));
            Assert.True(other.ImportWMIData(sDir + "wmi.xml"));
            Assert.True(other.ImportDupeRuleData(sDir + "dupe.xml"));

            MibEntry mib = other.GetMibEntry("1.3.6.1.4.1.99999.1");
            Assert.Equal(MIBACCESS.ReadWrite, mib.Access);
            Assert.Equal("PhysAddress", mib.ComposedSyntax);
            WMIRule rule = other.GetWMIRule("export rule");
            // WMIClassName is read only after Database is set to the target, so the class id is
            // resolved against the imported data.
            rule.Database = other;
            Assert.Equal("Win32_Export", rule.WMIClassName);
            Assert.True(Assert.Single(rule.Fields).AutoIncrement);
            Assert.Equal("\\Program Files", Assert.Single(rule.Directories).Path);
            Assert.Equal(2, Assert.Single(other.GetDSDupeRule("by serial").Attrs).OtherCount);
            // After the imports, the target database reports a last-edited time later than
            // DateTime.MinValue.
            Assert.True(other.GetDSLastEdited() > DateTime.MinValue);
        }

        [Fact]
        public void WmiFileContentsAreKeptByFileName()
        {
            SNMPDatabase db = Env.Db();
            string sFile = "c:\\boot-" + Guid.NewGuid() + ".ini";

            Assert.True(db.AddWMIFileContentsContents(sFile, "one"));
            // A second add under the same file name replaces the contents, so the read returns
            // "two".
            Assert.True(db.AddWMIFileContentsContents(sFile, "two"));
            Assert.Equal("two", db.GetWMIFileContentsContents(sFile));
            Assert.True(db.DeleteWMIFileContents(sFile));
            // After deletion the read returns an empty string, not null.
            Assert.Equal("", db.GetWMIFileContentsContents(sFile));
        }
    }
}
