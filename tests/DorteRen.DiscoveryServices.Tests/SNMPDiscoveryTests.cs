using System.IO;
using DorteRen.DiscoveryServices.DSReceive;
using Xunit;

namespace DorteRen.DiscoveryServices.Tests
{
    public class SNMPDiscoveryTests
    {
        /// <summary>
        /// OID the configs ask for; the agent's answer is recorded under this OID with .0 appended,
        /// which is how the assertions look it up.
        /// </summary>
        private const string SYSDESCR = "1.3.6.1.2.1.1.1";

        [Fact]
        public void RangeScanOfStoredConfigSavesARecordPerAnsweringAddress()
        {
            SNMPDatabase db = Env.Db();
            // 127.0.0.2 has no agent: it gives no record.
            SNMPConfig cfg = Env.StoreConfig(db, "127.0.0.1", "127.0.0.2", Env.COMMUNITY, SYSDESCR);
            string sDir = Env.NewFolder();

            new SNMPDiscover2 { Database = db, RemoteScanner = true, FilePath = sDir }.Execute(cfg.Idn);

            string sFile = Assert.Single(Directory.GetFiles(sDir));
            // Three fields of the one record: the agent's value, the address in unpadded form, and
            // the name of the config that scanned it.
            Assert.NotEmpty(Env.Attrs(sFile, "Device.SNMP Entries.Value", SYSDESCR + ".0")[0].InnerText);
            Assert.Equal("127.0.0.1", Env.Attrs(sFile, "Device.Network.TCPIP.Address Unpadded")[0].InnerText);
            Assert.Equal(cfg.Name, Env.Attrs(sFile, "Device.SNMP Data.Last Scan Config")[0].InnerText);
        }

        [Fact]
        public void SingleAddressFullModeSavesTheRecordAndCheckOnlySavesNothing()
        {
            SNMPDatabase db = Env.Db();
            Env.AddLogin(db, Env.COMMUNITY);
            string sDir = Env.NewFolder();

            // The same address is scanned twice: Full writes the values to the file given, while
            // CheckOnly only probes and leaves its file unwritten.
            new SNMPDiscover2 { Database = db, Full = true }.Execute("127.0.0.1", "Device.Network.TCPIP.Address", sDir + "full.xml");
            new SNMPDiscover2 { Database = db, CheckOnly = true }.Execute("127.0.0.1", "Device.Network.TCPIP.Address", sDir + "check.xml");

            Assert.Single(Env.Attrs(sDir + "full.xml", "Device.SNMP Entries.Value", SYSDESCR + ".0"));
            Assert.False(File.Exists(sDir + "check.xml"));
        }

        [Fact]
        public void DefaultModeReadsTheDefaultGroup()
        {
            SNMPDatabase db = Env.Db();
            Env.AddLogin(db, Env.COMMUNITY);
            string sFile = Env.NewFolder() + "default.xml";

            // Default with no config of its own reads the Default MIB group, whose entry for the
            // OID asserted below gets a value.
            new SNMPDiscover2 { Database = db, Default = true }.Execute("127.0.0.1", "Device.Network.TCPIP.Address", sFile);

            Assert.Single(Env.Attrs(sFile, "Device.SNMP Entries.Value", "1.3.6.1.2.1.1.5.0"));
        }

        [Fact]
        public void CheckAddressTellsWhetherALoginGetsAnAnswer()
        {
            SNMPDatabase db = Env.Db();
            // Each thread tries one login; the one with the wrong community gets no answer, so its
            // CheckAddress returns false.
            SNMPDiscoverThread good = new SNMPDiscoverThread { Address = "127.0.0.1", CheckOnly = true, Logins = new[] { Env.AddLogin(db, Env.COMMUNITY) } };
            SNMPDiscoverThread bad = new SNMPDiscoverThread { Address = "127.0.0.1", CheckOnly = true, Logins = new[] { Env.AddLogin(db, "not-the-community") } };

            Assert.True(good.CheckAddress());
            Assert.False(bad.CheckAddress());
        }

        [Fact]
        public void RecordsAreSentToTheReceiveService()
        {
            SNMPDatabase db = Env.Db();
            SNMPConfig cfg = Env.StoreConfig(db, "127.0.0.1", "127.0.0.1", Env.COMMUNITY, SYSDESCR);
            string sDir = Env.NewFolder();
            string sUrl = "http://127.0.0.1:" + Env.FreePort() + "/";
            // The receive server listens at sUrl and its received record is expected as a file in
            // sDir; Stop runs in finally even if Execute throws.
            global::DSReceive.ReceiveServer server = new global::DSReceive.ReceiveServer(sUrl, sDir);
            server.Start();
            try
            {
                // With Service set and no FilePath, the record is posted to DSReceive.asmx under
                // the server's URL.
                new SNMPDiscover2 { Database = db, Service = new DSReceiveService { Url = sUrl + "DSReceive.asmx" } }.Execute(cfg.Idn);
            }
            finally
            {
                server.Stop();
            }

            string sFile = Assert.Single(Directory.GetFiles(sDir));
            Assert.NotEmpty(Env.Attrs(sFile, "Device.SNMP Entries.Value", SYSDESCR + ".0")[0].InnerText);
        }

        [Fact]
        public void AddressesWithoutDataAreRecordedOnlyWhenTheConfigAsks()
        {
            SNMPDatabase db = Env.Db();
            // GETNEXT past the end of the MIB: the agent answers, with no data.
            db.InsertMibEntry(new MibEntry { Oid = "2.99", Name = "past the end" });
            // Three configs against the same address. The first reaches the agent but gets no data
            // back; the other two use a wrong community, so the agent never answers them.
            SNMPConfig snmpOnly = Env.StoreConfig(db, "127.0.0.1", "127.0.0.1", Env.COMMUNITY, "2.99");
            snmpOnly.AddSNMPOnly = true;
            SNMPConfig ipOnly = Env.StoreConfig(db, "127.0.0.1", "127.0.0.1", "not-the-community", SYSDESCR);
            ipOnly.AddIpOnly = true;
            SNMPConfig neither = Env.StoreConfig(db, "127.0.0.1", "127.0.0.1", "not-the-community", SYSDESCR);
            string sSnmp = Env.NewFolder(), sIp = Env.NewFolder(), sNone = Env.NewFolder();

            // Execute also takes the config object itself, so the flags set after storing take
            // effect without an update.
            new SNMPDiscover2 { Database = db, RemoteScanner = true, FilePath = sSnmp }.Execute(snmpOnly);
            new SNMPDiscover2 { Database = db, RemoteScanner = true, FilePath = sIp }.Execute(ipOnly);
            new SNMPDiscover2 { Database = db, RemoteScanner = true, FilePath = sNone }.Execute(neither);

            // AddSNMPOnly records the answering device with Scan Type SNMP. AddIpOnly records the
            // address with Scan Type IP and no SNMP values. With neither flag nothing is written,
            // and the folder may not even exist.
            Assert.Equal("SNMP", Env.Attrs(Assert.Single(Directory.GetFiles(sSnmp)), "Device.Scan Type")[0].InnerText);
            string sIpFile = Assert.Single(Directory.GetFiles(sIp));
            Assert.Equal("IP", Env.Attrs(sIpFile, "Device.Scan Type")[0].InnerText);
            Assert.Empty(Env.Attrs(sIpFile, "Device.SNMP Entries.Value"));
            Assert.False(Directory.Exists(sNone) && Directory.GetFiles(sNone).Length > 0);
        }

        [Fact]
        public void AnIPRangeStepsOverOctetsAndEndsAfterItsLastAddress()
        {
            // Start has leading zeros in its octets; the next address comes back in plain form.
            SNMPAddress range = new SNMPAddress { Type = SNMPADDRESSTYPE.IPRANGE, Start = "010.000.000.254", End = "10.0.1.0" };

            Assert.Equal("10.0.0.255", range.GetNextAddress(range.Start));
            Assert.Equal("10.0.1.0", range.GetNextAddress("10.0.0.255"));
            Assert.Equal("", range.GetNextAddress("10.0.1.0"));
        }
    }
}
