/*
 * Each test points SECURITY_LOG_DIR at a new temp folder, calls Telemetry or Logger, then reads
 * back the .log files written there. The static constructor runs once, before any test, and
 * records the test binaries' folder as the install path in a temp registry. Dispose removes the
 * folder after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace SAM.Telemetry.Tests
{
    /// <summary>
    /// 015's two jobs: telemetry events go to the suite's telemetry, errors to the suite's rolling log, whose assembly
    /// is loaded from the install folder that setup records in the registry (Mono's registry kept in a temp folder).
    /// </summary>
    public class TelemetryTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "sam-telemetry-" + Guid.NewGuid().ToString("N"));

        static TelemetryTests()
        {
            // Mono's registry location has to be redirected before the first Registry access so
            // that setup writes into the temp folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "sam-telemetry-registry-" + Guid.NewGuid().ToString("N")));
            using (RegistryKey setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                setup.SetValue("LdmainPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        public TelemetryTests()
        {
            // xUnit makes a new instance per test, so each test writes into its own folder.
            Environment.SetEnvironmentVariable("SECURITY_LOG_DIR", folder);
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        string RollingLogText()
        {
            // Every .log file except telemetry.log counts as rolling log, so the rolling log's own
            // file name doesn't matter here.
            return string.Concat(Directory.GetFiles(folder, "*.log").Where(f => Path.GetFileName(f) != "telemetry.log").Select(File.ReadAllText));
        }

        [Fact]
        public void TelemetryEventRecordsTheEventUnderItsNameWithItsProperties()
        {
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.ManualReclaim, new Dictionary<string, string> { { "Count", "3" } });

            // Single fails unless exactly one event line was written.
            string line = File.ReadAllLines(Path.Combine(folder, "telemetry.log")).Single();
            Assert.Contains("\tSLM.Command.ManualReclaim\tCount=3", line);
        }

        [Fact]
        public void AFailedSendIsLoggedAndNotThrown()
        {
            // 99 is an undeclared enum value, so the lookup throws; the exception must end up in
            // the rolling log rather than reach the caller.
            Telemetry.TelemetryEvent((Telemetry.TelemetryTypes)99, null);

            Assert.False(File.Exists(Path.Combine(folder, "telemetry.log")));
            Assert.Contains("Send telemetry failed - Exception: System.Collections.Generic.KeyNotFoundException", RollingLogText());
        }

        [Fact]
        public void ErrorWritesTheMessageAsItIsWithTheException()
        {
            // The braces in the message and the exception text must come through verbatim, not as
            // format placeholders.
            new Logger().Error("Load of {Products} failed", new InvalidOperationException("no {0} here"));

            Assert.Contains("Load of {Products} failed - Exception: System.InvalidOperationException: no {0} here", RollingLogText());
        }
    }
}
