using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using DorteRen.Classes;
using DorteRen.DiscoveryServices;
using Xunit;

// The tests share the process-wide settings below, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorteRen.DiscoveryServices.Tests
{
    /// <summary>
    /// A discovery database, log folder and WMI device folder of their own in the temp folder.
    /// snmpd answers on 127.0.0.1 with the read-only community "security" (.ci/run sets it up).
    /// </summary>
    internal static class Env
    {
        public const string COMMUNITY = "security";
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "discovery-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        static Env()
        {
            Environment.SetEnvironmentVariable("SECURITY_DISCOVERY_DB", Folder + "discovery.db");
            Environment.SetEnvironmentVariable("SECURITY_DISCOVERY_LOGS", Folder + "logs");
            Environment.SetEnvironmentVariable("SECURITY_WMI_DEVICES", Folder + "wmi");
        }

        public static string NewFolder()
        {
            return Folder + Guid.NewGuid().ToString("N") + Path.DirectorySeparatorChar;
        }

        public static SNMPDatabase Db()
        {
            return new SNMPDatabase();
        }

        public static LoginSettings2 AddLogin(SNMPDatabase db, string sCommunity)
        {
            string sName = "login " + Guid.NewGuid();
            db.Execute_Param("INSERT INTO MP_SNMP_Logins(Name, Version, Community) VALUES (?, 2, ?)", new[] { "Name", "Community" }, new object[] { sName, sCommunity });
            return new CredentialProvider(db).GetAllLoginSettingsAsList().Find(l => l.Name == sName);
        }

        /// <summary>Stores an SNMP config over the range with one login and the catalogue's entries for the OIDs.</summary>
        public static SNMPConfig StoreConfig(SNMPDatabase db, string sStart, string sEnd, string sCommunity, params string[] oids)
        {
            SNMPAddress address = new SNMPAddress { Name = "range " + Guid.NewGuid(), Start = sStart, End = sEnd, Timeout = 1 };
            address.Idn = db.AddAddress(address);
            SNMPConfig cfg = new SNMPConfig
            {
                Name = "config " + Guid.NewGuid(),
                Addresses = new SNMPAddressList { address },
                Logins = new System.Collections.Generic.List<LoginSettings2> { AddLogin(db, sCommunity) },
                MibEntries = new MibEntryList()
            };
            foreach (string sOid in oids)
                cfg.MibEntries.Add(db.GetMibEntry(sOid));
            Assert.True(db.AddSNMPConfig(cfg));
            return db.GetSNMPConfig(cfg.Name);
        }

        /// <summary>The record's attributes of that name (and OID id, when given).</summary>
        public static XmlNodeList Attrs(string sFile, string sName, string sId = null)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(sFile);
            return doc.SelectNodes("/Device/Attr[@Name='" + sName + "'" + (sId == null ? "" : " and @Id='" + sId + "'") + "]");
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
