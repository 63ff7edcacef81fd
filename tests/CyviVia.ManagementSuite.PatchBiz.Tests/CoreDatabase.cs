using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using Xunit;

// The core database is one per process (SECURITY_CORE_DB), so the tests that use it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>A new core database for each test, made from database/core.sql in the temp folder, with the test's own rows.</summary>
    public abstract class CoreDatabase : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "patchbiz-test-" + Guid.NewGuid().ToString("N") + ".db");

        protected CoreDatabase()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
        }

        protected static CyviViaDatabase Core
        {
            get { return DBCache.db; }
        }

        protected static int AddComputer(string name)
        {
            return Core.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID", "Type" }, name, name, "{" + Guid.NewGuid().ToString().ToUpper() + "}", "Workstation");
        }

        /// <summary>A definition in the scan folder; gives its Vulnerability_Idn.</summary>
        protected static int AddDefinition(string vulId, VulnerabilityType type, Vulnerability.SeverityEnum severity)
        {
            return Core.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Title", "Type", "Severity", "Status", "Fixable" },
                vulId, "INTL", vulId + " title", (int)type, (int)severity, (int)Vulnerability.Statuses.Enabled, 1);
        }

        protected static int AddPatch(int vulnerabilityIdn, string file)
        {
            return Core.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename", "URL", "State" },
                vulnerabilityIdn, file, file, "http://127.0.0.1/" + file, (int)Patch.States.ENABLED);
        }

        protected static VulScanResult Result(string vulId, bool detected, string patch)
        {
            return new VulScanResult { Vul_ID = vulId, Lang = "INTL", Detected = detected, Patch = patch, Reason = detected ? "missing" : "", Expected = "1.1", Found = detected ? "1.0" : "1.1" };
        }

        /// <summary>A port of 127.0.0.1 that no one listens on, for a test's site.</summary>
        protected static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", null);
            try { File.Delete(file); } catch (IOException) { }
        }
    }
}
