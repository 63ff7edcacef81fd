using System;
using System.IO;
using CyviVia.ManagementSuite.Database;
using Xunit;

// The core database is one per process (SECURITY_CORE_DB), so the tests that use it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// A new core database for each test, made from database/core.sql in the temp folder, with the test's own rows.
    /// </summary>
    public abstract class CoreDatabase : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "swd-test-" + Guid.NewGuid().ToString("N") + ".db");

        /// <summary>
        /// The machine's registry (Mono's emulation) is a folder of this process's own in the temp folder.
        /// </summary>
        static CoreDatabase()
        {
            string registry = Path.Combine(Path.GetTempPath(), "swd-registry-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (Directory.Exists(registry)) Directory.Delete(registry, true); };
        }

        protected CoreDatabase()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
        }

        protected static CyviViaDatabase Core
        {
            get { return DBCache.db; }
        }

        /// <summary>
        /// A managed device, as inventory records it; gives its id.
        /// </summary>
        protected static int AddComputer(string name)
        {
            return Core.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID", "Type" }, name, name, "{" + Guid.NewGuid().ToString().ToUpper() + "}", "Workstation");
        }

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", null);
            try { File.Delete(file); } catch (IOException) { }
        }
    }
}
