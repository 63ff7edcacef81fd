// Example host of the discovery engine: stores a scan configuration for 127.0.0.1 with the snmpd
// community, runs the range scan and the single-address modes, and prints the device records.
using System;
using System.IO;
using System.Xml;
using DorteRen.Classes;
using DorteRen.DiscoveryServices;

namespace DiscoveryExample
{
    public static class Program
    {
        /// <summary>Usage: DiscoveryExample.exe [community, default "security"]. The records and, unless
        /// SECURITY_DISCOVERY_DB names one, the database go to "discovery-example" in the temp folder.</summary>
        public static void Main(string[] args)
        {
            // The first argument, when given, is the SNMP community that the stored login sends;
            // any further arguments are ignored.
            string sCommunity = args.Length > 0 ? args[0] : "security";
            string sFolder = Path.Combine(Path.GetTempPath(), "discovery-example") + Path.DirectorySeparatorChar;
            // Records left by an earlier run are deleted, so that each file printed below comes
            // from this run.
            if (Directory.Exists(sFolder))
                Directory.Delete(sFolder, true);
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SECURITY_DISCOVERY_DB")))
                Environment.SetEnvironmentVariable("SECURITY_DISCOVERY_DB", sFolder + "discovery.db");

            SNMPDatabase db = new SNMPDatabase();
            db.Execute_Param("INSERT INTO MP_SNMP_Logins(Name, Version, Community) VALUES (?, 2, ?)",
                new[] { "Name", "Community" }, new object[] { "snmpd on this machine", sCommunity });
            SNMPAddress address = new SNMPAddress { Name = "This machine", Type = SNMPADDRESSTYPE.IPRANGE, Start = "127.0.0.1", End = "127.0.0.1", Timeout = 1 };
            // The id returned by the database is put on the address, so the config below refers to
            // the stored address.
            address.Idn = db.AddAddress(address);
            // The ticks make each run store its config under a new name, even in a database kept
            // from an earlier run.
            SNMPConfig cfg = new SNMPConfig
            {
                Name = "Example " + DateTime.Now.Ticks,
                Description = "snmpd on 127.0.0.1",
                Addresses = new SNMPAddressList { address },
                Logins = new CredentialProvider(db).GetAllLoginSettingsAsList(),
                MibEntries = new MibEntryList()
            };
            // The config starts with an empty entry list and is then given every MIB entry in the
            // database's catalogue.
            cfg.MibEntries.AddRange(db.GetAllMibEntries());
            // The scans below select this config by cfg.Idn.
            db.AddSNMPConfig(cfg);

            // The range scan on the worker pool, saving its records as files like a remote scanner.
            SNMPDiscover2 range = new SNMPDiscover2 { Database = db, RemoteScanner = true, FilePath = sFolder + "range" + Path.DirectorySeparatorChar };
            range.Execute(cfg.Idn);
            // The range folder may not exist when the scan saved nothing, so an empty list stands
            // in for it.
            string[] records = Directory.Exists(range.FilePath) ? Directory.GetFiles(range.FilePath) : new string[0];
            foreach (string sFile in records)
                Print("Range scan of config " + cfg.Name, sFile);
            if (records.Length == 0)
                Console.WriteLine("Range scan of config " + cfg.Name + ": no record saved\n");

            // One address, inline: with the stored config, then Full, Default and CheckOnly.
            foreach (string sMode in new[] { "Config", "Full", "Default", "CheckOnly" })
            {
                // At most one of the three flags is set; in the "Config" mode all three stay
                // false.
                SNMPDiscover2 one = new SNMPDiscover2 { Database = db, Full = sMode == "Full", Default = sMode == "Default", CheckOnly = sMode == "CheckOnly" };
                string sFile = sFolder + "single" + Path.DirectorySeparatorChar + sMode + ".xml";
                // Only the "Config" mode passes the stored config's id; the other modes pass just
                // the address.
                if (sMode == "Config")
                    one.Execute(cfg.Idn, "127.0.0.1", address.LinkAttribute, sFile);
                else
                    one.Execute("127.0.0.1", address.LinkAttribute, sFile);
                // A missing file means that this mode saved no record for the address.
                if (File.Exists(sFile))
                    Print("Single address, " + sMode, sFile);
                else
                    Console.WriteLine("Single address, " + sMode + ": no record saved\n");
            }
            // This checks the address with the config's logins and prints what CheckAddress
            // returns, without running the discovery classes.
            Console.WriteLine("CheckAddress 127.0.0.1: " + new SNMPDiscoverThread { Address = "127.0.0.1", Logins = cfg.LoginsAsArray, CheckOnly = true }.CheckAddress());
        }

        private static void Print(string sTitle, string sFile)
        {
            Console.WriteLine(sTitle + " (" + sFile + "):");
            XmlDocument doc = new XmlDocument();
            doc.Load(sFile);
            // Each Attr child of the root prints one line; for example, Name "sysName", Id "0" and
            // text "host" print as "  sysName [0] = host".
            foreach (XmlElement attr in doc.DocumentElement.SelectNodes("Attr"))
                Console.WriteLine("  " + attr.GetAttribute("Name") + (attr.HasAttribute("Id") ? " [" + attr.GetAttribute("Id") + "]" : "") + " = " + attr.InnerText);
            Console.WriteLine();
        }
    }
}
