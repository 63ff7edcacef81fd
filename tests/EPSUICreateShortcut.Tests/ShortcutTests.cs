/*
 * Runs the built shortcut tool under mono as a separate process in a temp folder of its own. The
 * install roots, Mono's file-based registry and the log folder all point into that folder, and the
 * .lnk files the tool writes are checked by parsing them with ShellLink. xUnit creates a new
 * instance per test, so each test gets a fresh folder, deleted in Dispose. Several tests run the
 * tool twice to see what a later run changes: an uninstall, or a registry setting written between
 * the runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace EPSUICreateShortcut.Tests
{
    /// <summary>
    /// The program run as its own process in a scratch folder: there Mono's common Start menu is the relative
    /// "Programs" folder, the registry is emulated under MONO_REGISTRY_PATH and the install roots come from the
    /// environment.
    /// </summary>
    public class ShortcutTests : IDisposable
    {
        const string ProgramFiles = @"C:\Program Files (x86)", ProgramW6432 = @"C:\Program Files";
        readonly string temp = Path.Combine(Path.GetTempPath(), "EPSUICreateShortcut.Tests." + Guid.NewGuid().ToString("N"));

        public ShortcutTests()
        {
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        string Folder => Path.Combine(temp, "Programs", "Quamenia Management");

        string Shortcut(string name) => Path.Combine(Folder, name + ".lnk");

        void Run(params string[] args)
        {
            // Arguments are joined with spaces and left unquoted, so none may contain a space; a
            // nonzero exit code fails the test.
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EPSUICreateShortcut.exe") + "\" " + string.Join(" ", args))
            {
                WorkingDirectory = temp,
                UseShellExecute = false,
            };
            start.EnvironmentVariables["ProgramFiles"] = ProgramFiles;
            start.EnvironmentVariables["ProgramW6432"] = ProgramW6432;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(temp, "registry");
            start.EnvironmentVariables["SECURITY_LOG_DIR"] = Path.Combine(temp, "log");
            using (Process program = Process.Start(start))
            {
                program.WaitForExit();
                Assert.Equal(0, program.ExitCode);
            }
        }

        void SetShowStartMenu(string value)
        {
            // Mono's registry keeps each key as a folder of lower-case names holding a values.xml
            // file; this path puts showStartMenu under the 32-bit view of the machine hive.
            string key = Path.Combine(temp, "registry", "LocalMachine", "software", "wow6432node", "quamenia", "epm_agent",
                "config attributes", "componentlist");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values>\n<value name=\"showStartMenu\" type=\"string\">" + value + "</value>\n</values>\n");
        }

        [Theory]
        [InlineData("", ProgramFiles)]
        [InlineData("X64", ProgramW6432)]
        public void InstallWritesTheThreeShortcutsToTheExpandedInstallPaths(string args, string root)
        {
            // An empty argument installs under ProgramFiles, the x86 root, while X64 selects
            // ProgramW6432.
            Run(args);

            string engine = root + @"\Ivanti\EPM Agent\EPS Engine";
            ShellLink eps = ShellLink.Read(Shortcut("EPS UI"));
            Assert.Equal(engine + @"\EPSUI.exe", eps.Target);
            Assert.Equal(engine, eps.WorkingDirectory);
            Assert.Equal("EPS UI", eps.Description);
            Assert.Null(eps.Arguments);

            ShellLink encryption = ShellLink.Read(Shortcut("EPS UI - Encryption Recovery"));
            Assert.Equal(engine + @"\LDEncrypt.exe", encryption.Target);
            Assert.Equal(engine, encryption.WorkingDirectory);

            ShellLink deviceControl = ShellLink.Read(Shortcut("EPS UI - Disable Device Control"));
            Assert.Equal(engine + @"\EPSUI.exe", deviceControl.Target);
            Assert.Equal("/BYPASS:DCM", deviceControl.Arguments);
            Assert.Equal("EPS UI - Disable Device Control", deviceControl.Description);
        }

        [Fact]
        public void UninstallRemovesTheShortcutsAndTheirEmptyFolder()
        {
            Run();
            // Three files after the install show the folder holds only these shortcuts, so its
            // disappearance shows uninstall deleted them and then the emptied folder.
            Assert.Equal(3, Directory.GetFiles(Folder).Length);
            Run("uninstall");

            Assert.False(Directory.Exists(Folder));
        }

        [Theory]
        [InlineData("false", false)]
        [InlineData("False", true)]
        public void OnlyShowStartMenuFalseHidesTheShortcuts(string value, bool shown)
        {
            // The first run creates the shortcuts, so with "false" the second run must remove
            // them, while "False" leaves them, which shows the value is compared case-sensitively.
            Run();
            SetShowStartMenu(value);
            Run();

            Assert.Equal(shown, File.Exists(Shortcut("EPS UI")));
            Assert.Contains("Got value \"" + value + "\" for agent setting \"showStartMenu\"",
                File.ReadAllText(Path.Combine(temp, "log", "EPSUICreateShortcut.log")));
        }
    }
}
