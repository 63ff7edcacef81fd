/*
 * Tests the Package business object and its companions against a fresh core database per test,
 * which the CoreDatabase base sets up. Each test also gets its own CoreServer on a free loopback
 * port, standing in for the core's file share. The constructor registers two file answers, and
 * NewPackage points each package's PrimaryFile at that server, so Commit, Hash and the RPM checks
 * download from it. Some tests serve bytes built by the external tools wixl and rpmbuild, or write
 * values into the process's own registry folder. Dispose closes the server before the base class
 * removes the database.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// A distribution package as the console's package dialog makes it (every field from its controls), saved,
    /// loaded, cloned and deleted; its file is on the core's web share (the stand-in on 127.0.0.1).
    /// </summary>
    public class PackageTests : CoreDatabase
    {
        /// <summary>
        /// A field initializer, so the server is listening before the constructor body registers
        /// its answers; each test object has its own server, closed in Dispose.
        /// </summary>
        readonly CoreServer share = new CoreServer();

        public PackageTests()
        {
            // "MZ" starts with neither "<html" nor "<", so CoreServer sends it as
            // application/octet-stream: the file is these two bytes.
            share.Answer("/cyvivia/files/npp.8.6.Installer.exe", (request, body) => "MZ");
            // Starts with "<html", so it is sent as text/html with status 200: a page where a file
            // is expected, which Commit must refuse.
            share.Answer("/cyvivia/files/error.exe", (request, body) => "<html>not found</html>");
        }

        Package NewPackage(string name, string file)
        {
            Package package = new Package(Core.ConnectionString);
            package.Name = name;
            package.Description = "Text editor";
            package.Type = TYPES.GENERIC_EXE;
            package.PrimaryFile = "http://" + share.Address + "/cyvivia/files/" + file;
            package.CommandLine = "/S";
            package.PrereqCommandLine = "";
            package.ShortcutName = "";
            package.ShortcutStartMenuPath = "";
            package.ConsoleUserIdn = 1;
            return package;
        }

        [Fact]
        public void PackageIsSavedLoadedClonedAndDeleted()
        {
            Package package = NewPackage("Notepad++ 8.6", "npp.8.6.Installer.exe");
            // Commit reports success with true; the tests that expect a refusal catch an exception
            // instead.
            Assert.True(package.Commit());

            // Loading by Id through a new object shows the values came back from the database, not
            // from the committed instance.
            Package loaded = new Package(package.Id);
            Assert.Equal("Notepad++ 8.6", loaded.Name);
            Assert.Equal("/S", loaded.CommandLine);
            Assert.Equal(TYPES.GENERIC_EXE, loaded.Type);

            Package clone = loaded.Clone();
            // The clone only gets its own Id once committed, which is why it is committed before
            // the Ids are compared.
            Assert.True(clone.Commit());
            Assert.NotEqual(loaded.Id, clone.Id);
            Assert.Equal(loaded.PrimaryFile, new Package(clone.Id).PrimaryFile);

            Assert.True(loaded.Delete());
            // After Delete, a lookup by the old Id throws rather than returning an empty package.
            Assert.Throws<PackageNotFoundException>(() => Package.GetPackageById(package.Id));
        }

        /// <summary>
        /// Two packages left depending on each other in the stored dependencies export once each.
        /// </summary>
        [Fact]
        public void PackagesThatDependOnEachOtherExportOnceEach()
        {
            Package editor = NewPackage("Editor", "npp.8.6.Installer.exe");
            Package plugin = NewPackage("Plugin", "npp.8.6.Installer.exe");
            Assert.True(editor.Commit());
            Assert.True(plugin.Commit());
            // Written straight into PACKAGE_DEPENDENCIES because PackageRelationships refuses a
            // loop (see CanAddRelationship in the listing test); the two rows make editor and
            // plugin depend on each other.
            Core.ExecuteInsert("PACKAGE_DEPENDENCIES", new[] { "PACKAGE_IDN", "CHILD_PACKAGE_IDN" }, editor.Id, plugin.Id);
            Core.ExecuteInsert("PACKAGE_DEPENDENCIES", new[] { "PACKAGE_IDN", "CHILD_PACKAGE_IDN" }, plugin.Id, editor.Id);

            string xml = PackageExportMarshaler.ExportPackage(editor.Id);

            // Splitting on the tag gives one more piece than there are tags, so 3 pieces mean 2
            // details: editor and plugin once each, with the loop neither repeated nor endless.
            Assert.Equal(2, xml.Split(new[] { "<PackageExportDetails>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void PackageWithAnErrorPageForItsFileIsRefused()
        {
            Package package = NewPackage("Broken", "error.exe");

            // The error page is served with status 200, so only a check of the downloaded content
            // can refuse it; the message names the file's path.
            Exception refused = Assert.ThrowsAny<Exception>(() => package.Commit());
            Assert.Contains("/cyvivia/files/error.exe is not valid", refused.Message);
        }

        [Fact]
        public void PackagesAreListedByTypeAndDependOnEachOther()
        {
            Package editor = NewPackage("Notepad++ 8.6", "npp.8.6.Installer.exe");
            Package plugin = NewPackage("Notepad++ plugins", "npp.8.6.Installer.exe");
            Package runtime = NewPackage("VC runtime", "npp.8.6.Installer.exe");
            foreach (Package package in new[] { editor, plugin, runtime })
                Assert.True(package.Commit());

            // The patch API's package list (011) and the console's type nodes.
            Assert.Equal(new[] { "Notepad++ 8.6", "Notepad++ plugins", "VC runtime" }, new PackageTypes().LoadAllPackagesTurbo().Select(p => p.Name).OrderBy(n => n).ToArray());
            // All three packages are GENERIC_EXE, so that node counts 3 and the MSI node counts 0.
            Assert.Equal(3, new PackageTypes(TYPES.GENERIC_EXE) { Filter = VIEW_FILTERS.All, ConsoleUserIdn = 1 }.GetPackageCount());
            Assert.Equal(0, new PackageTypes(TYPES.MSI) { Filter = VIEW_FILTERS.All, ConsoleUserIdn = 1 }.GetPackageCount());

            // The dependencies dialog (012): the plug-ins need the editor, which needs the runtime.
            PackageRelationships relationships = new PackageRelationships(null);
            // The first Id depends on the second: plugin needs editor, then editor needs runtime.
            relationships.AddOneDependentRelationship(plugin.Id, editor.Id);
            relationships.AddOneDependentRelationship(editor.Id, runtime.Id);
            // Only the direct dependency is listed for plugin, not runtime through editor.
            Assert.Equal(new[] { editor.Id }, PackageRelationships.RelationshipsToIds(PackageRelationships.GetPackageRelations(plugin.Id)).ToArray());
            Assert.True(PackageRelationships.HasDependent(editor.Id));
            // Runtime depending on plugin would close the loop plugin → editor → runtime → plugin.
            Assert.False(relationships.CanAddRelationship(runtime.Id, plugin.Id));
            Assert.False(relationships.CanAddRelationship(editor.Id, editor.Id));
            // A new package outside the chain can be added, so the two refusals above come from
            // the loop and the self-reference, not from runtime itself.
            Assert.True(relationships.CanAddRelationship(runtime.Id, NewCommitted("Other").Id));
        }

        /// <summary>
        /// The package tree's copy of a folder into another holds copies of the folder's packages; the folder keeps its own.
        /// </summary>
        [Fact]
        public void CopiedFolderHoldsCopiesOfItsPackages()
        {
            // Group calls take the member type as an int, so the enum is cast.
            int packages = (int)CyviVia.ManagementSuite.Data.GroupMemberType.GroupMemberPackage;
            int editors = CustomGroup.AddCustomGroupData(Core.ConnectionString, "Editors", packages, 1, 0);
            int archive = CustomGroup.AddCustomGroupData(Core.ConnectionString, "Archive", packages, 1, 0);
            // Only Editors gets a member; Archive starts empty.
            CyviVia.ManagementSuite.Data.ECustomGroup.Find(editors).NewMember(NewCommitted("Notepad++ 8.6").Id);

            CustomGroup.CopyPackageGroup(Core.ConnectionString, editors, archive);

            // Assert.Single returns the one group found under Archive, which is the copy.
            int copy = (int)Assert.Single(CustomGroup.GetCustomGroups(Core.ConnectionString, archive, 1, packages));
            Func<int, int> count = group => new PackageTypes(TYPES.ALL) { ConsoleUserIdn = 1, Filter = VIEW_FILTERS.All, CustomGroupIdn = group }.GetPackageCount();
            // Each folder counts one package: the original keeps its own and the copy holds one.
            Assert.Equal(new[] { 1, 1 }, new[] { count(editors), count(copy) });
        }

        [Fact]
        public void PackageFilesAreHashedFromTheWebShare()
        {
            // Committed with the share's npp.8.6.Installer.exe, whose bytes are "MZ".
            Package package = NewCommitted("Notepad++ 8.6");

            package.Hash();

            // Reloaded so the hashes are read from the database, not from the object that computed
            // them.
            Package loaded = new Package(package.Id);
            // The file's bytes are "MZ"; the hashes are kept in Base64.
            Assert.Equal("rGrV2bmXV8OoePLSdazhmA==", loaded.PrimaryFileHash);
            Assert.Equal("m421EO9CuO1Uo3EmNv2lWk+M/NVJPiC3SrAM1POXny0=", loaded.PrimaryFileSha256Hash);
            package.ClearHashes();
            // The ?? "" accepts both a null and an empty hash as cleared.
            Assert.Equal("", new Package(package.Id).PrimaryFileHash ?? "");
        }

        /// <summary>
        /// A file whose download breaks off is not hashed, and no part of it stays in the temp folder.
        /// </summary>
        [Fact]
        public void FileWhoseDownloadBreaksOffLeavesNoTempCopy()
        {
            // "MZ" plus 32 hex digits is 34 characters, a content and length no other temp file is
            // likely to share, so a leftover can be recognised.
            string part = "MZ" + Guid.NewGuid().ToString("N");
            // Port 0 lets the system pick a free port, read back below from LocalEndpoint.
            TcpListener broken = new TcpListener(IPAddress.Loopback, 0);
            broken.Start();
            // Each download gets the first chunk of the file, then the connection is closed.
            new Thread(() =>
            {
                try
                {
                    // Runs until broken.Stop makes AcceptTcpClient throw; the catch then ends the
                    // thread.
                    while (true)
                        using (TcpClient client = broken.AcceptTcpClient())
                        {
                            StreamReader request = new StreamReader(client.GetStream());
                            // Reads the request's lines up to the blank one that ends its headers,
                            // or to the end of the stream.
                            while (!string.IsNullOrEmpty(request.ReadLine())) { }
                            // One chunk is sent, its length in hex (34 is "22"), but no closing
                            // zero-length chunk, so the body is cut short when the connection
                            // closes.
                            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n" + part.Length.ToString("x") + "\r\n" + part + "\r\n");
                            client.GetStream().Write(answer, 0, answer.Length);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();

            try
            {
                // The download must fail with an exception rather than hash the partial content.
                using (Hasherizer hasherizer = new Hasherizer())
                    Assert.ThrowsAny<Exception>(() => hasherizer.HasherizeSha256AndMD5Types("http://127.0.0.1:" + ((IPEndPoint)broken.LocalEndpoint).Port + "/npp.8.6.Installer.exe"));
            }
            finally
            {
                // In finally, so the port is released and the server thread ends even if the
                // assertion fails.
                broken.Stop();
            }

            // Any tmp*.tmp file in the temp folder with exactly the partial content would be a
            // copy the failed download left behind.
            Assert.DoesNotContain(new DirectoryInfo(Path.GetTempPath()).GetFiles("tmp*.tmp"), file =>
            {
                // A file that another process holds or removes meanwhile is skipped instead of
                // failing the test.
                try { return file.Length == part.Length && File.ReadAllText(file.FullName) == part; }
                catch (IOException) { return false; }
            });
        }

        [Fact]
        public void MsiPackageTakesItsProductCodeAndPropertiesFromTheFile()
        {
            // The MSI is served from bytes, so Commit reads its product code and properties from
            // what it downloads.
            share.Serve("/cyvivia/files/npp.msi", BuildMsi("{11111111-2222-3333-4444-555555555555}", "Notepad++", "8.6.0"));
            Package package = NewPackage("Notepad++ MSI", "npp.msi");
            package.Type = TYPES.MSI;
            package.RunMsiexecDirectly = true;
            // Two display switches side by side conflict (the msiexec command-line rule, through the package's check).
            package.CommandLine = "/i /qn /qb";
            // The first Commit is refused for the conflicting switches before the later command
            // lines are tried on the same package.
            Exception conflict = Assert.ThrowsAny<Exception>(() => package.Commit());
            Assert.Contains("The MSI options /qn and /qb conflict.", conflict.Message);
            // An unknown switch after a known one is refused too.
            package.CommandLine = "/i /qn /bogus";
            Assert.Contains("The MSI option bogus is not supported.", Assert.ThrowsAny<Exception>(() => package.Commit()).Message);
            package.CommandLine = "/i /qn /norestart ALLUSERS=1";

            // /norestart and ALLUSERS=1 pass the check.
            Assert.True(package.Commit());

            Package loaded = new Package(package.Id);
            Assert.Equal("{11111111-2222-3333-4444-555555555555}", loaded.Guid);
            Assert.Equal("Notepad++", loaded._PackageData.FindSetting("MSIProductName"));
            Assert.Equal("8.6.0", loaded._PackageData.FindSetting("MSIProductVersion"));
            // ALLUSERS is 1 both on the command line and in the MSI's own property, so this value
            // alone doesn't show which one was read.
            Assert.Equal("1", loaded._PackageData.FindSetting("MSIProductALLUSERS"));
        }

        /// <summary>
        /// A small MSI with the product code, name and version, made with msitools' wixl.
        /// </summary>
        static byte[] BuildMsi(string productCode, string name, string version)
        {
            // A folder of its own, deleted once the MSI's bytes are read.
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "swd-msi-" + Guid.NewGuid().ToString("N"))).FullName;
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "readme.txt"), "readme");
            // The WiX source: Product Id is the product code, with Name and Version as given, an
            // ALLUSERS property of 1, and one component holding readme.txt in an embedded cabinet.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "app.wxs"),
                "<Wix xmlns=\"http://schemas.microsoft.com/wix/2006/wi\"><Product Id=\"" + productCode + "\" Name=\"" + name + "\" Language=\"1033\" Version=\"" + version +
                "\" Manufacturer=\"Test\" UpgradeCode=\"{66666666-7777-8888-9999-000000000000}\"><Package Compressed=\"yes\" /><Property Id=\"ALLUSERS\" Value=\"1\" />" +
                "<Media Id=\"1\" Cabinet=\"app.cab\" EmbedCab=\"yes\" /><Directory Id=\"TARGETDIR\" Name=\"SourceDir\"><Directory Id=\"ProgramFilesFolder\"><Directory Id=\"INSTALLDIR\" Name=\"App\">" +
                "<Component Id=\"Main\" Guid=\"{12345678-1234-1234-1234-123456789012}\"><File Id=\"readme\" Name=\"readme.txt\" Source=\"readme.txt\" /></Component>" +
                "</Directory></Directory></Directory><Feature Id=\"All\" Level=\"1\"><ComponentRef Id=\"Main\" /></Feature></Product></Wix>");
            // The working directory makes the relative app.wxs, readme.txt and app.msi resolve in
            // the folder; the exit code isn't read, so a failed build shows up as a missing
            // app.msi below.
            using (System.Diagnostics.Process wixl = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("wixl", "-o app.msi app.wxs") { WorkingDirectory = folder, UseShellExecute = false }))
                wixl.WaitForExit();
            byte[] msi = System.IO.File.ReadAllBytes(System.IO.Path.Combine(folder, "app.msi"));
            System.IO.Directory.Delete(folder, true);
            return msi;
        }

        [Fact]
        public void LinuxPackageIsCheckedForLibrariesThatNoDependencyProvides()
        {
            // Editor requires two libraries and provides one of them, libeditor.so.1, itself; only
            // GTK provides libgtk.so.3.
            share.Serve("/cyvivia/files/editor-1.0.rpm", BuildRpm("editor", "Requires: libgtk.so.3, libeditor.so.1\nProvides: libeditor.so.1"));
            share.Serve("/cyvivia/files/gtk-3.0.rpm", BuildRpm("gtk", "Provides: libgtk.so.3"));
            Package editor = NewPackage("Editor", "editor-1.0.rpm");
            Package gtk = NewPackage("GTK", "gtk-3.0.rpm");
            foreach (Package package in new[] { editor, gtk })
            {
                package.Type = TYPES.LINUX;
                // The type is set to LINUX before Commit, on both packages.
                Assert.True(package.Commit());
            }
            gtk.ParseRPMPackage();
            // rpmbuild's own requirements, which the console lets its user exclude from the check.
            RPMFile header = new RPMFile(editor.PrimaryFile);
            header.ReadRPMHeader();
            // Only requirements starting with "rpmlib(" are excluded; the libraries under test
            // stay in the check.
            RPMPackageMethods.AddExcludedLibraries(new System.Collections.ArrayList(header.RequiresNames.Cast<string>().Where(l => l.StartsWith("rpmlib(")).ToArray()), Core.ConnectionString);

            // The editor provides one of its libraries itself; the other is in a package it does not depend on yet.
            Assert.Equal(new[] { "libgtk.so.3" }, editor.CheckDependencies().Cast<string>().ToArray());
            new PackageRelationships(null).AddOneDependentRelationship(editor.Id, gtk.Id);
            // Reloaded so the check sees the dependency on GTK just stored.
            Assert.Empty(new Package(editor.Id).CheckDependencies());
        }

        /// <summary>
        /// A small RPM with the spec lines given (requires, provides), made with rpmbuild.
        /// </summary>
        static byte[] BuildRpm(string name, string specLines)
        {
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "swd-rpm-" + Guid.NewGuid().ToString("N"))).FullName;
            // AutoReqProv: no keeps rpmbuild from adding requires and provides found in the files,
            // so the header holds the spec lines given plus rpmbuild's rpmlib(...) entries.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "package.spec"), "Name: " + name + "\nVersion: 1.0\nRelease: 1\nSummary: " + name +
                "\nLicense: MIT\nBuildArch: noarch\nAutoReqProv: no\n" + specLines + "\n%description\n" + name + "\n%files\n");
            // _topdir and _rpmdir keep the build in the folder; _build_name_fmt names the output
            // package.rpm directly in it, where it is read below.
            using (System.Diagnostics.Process rpmbuild = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("rpmbuild",
                "-bb --quiet --define \"_topdir " + folder + "\" --define \"_rpmdir " + folder + "\" --define \"_build_name_fmt package.rpm\" package.spec") { WorkingDirectory = folder, UseShellExecute = false }))
                rpmbuild.WaitForExit();
            byte[] rpm = System.IO.File.ReadAllBytes(System.IO.Path.Combine(folder, "package.rpm"));
            System.IO.Directory.Delete(folder, true);
            return rpm;
        }

        [Fact]
        public void WindowsActionsPowerShellModulesAreHashedWithSha256()
        {
            // LdmainPath below points at this folder, standing in for the core's install folder.
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "swd-core-" + Guid.NewGuid().ToString("N"))).FullName;
            // The module folder as the code names it, under the core's install folder.
            string modules = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(folder, "ldlogon\\quamenia-psmodule")).FullName;
            System.IO.File.WriteAllText(System.IO.Path.Combine(modules, "Actions.psm1"), "function Connect-Share { }");
            // The registry is the process's own emulated folder set up by CoreDatabase, so this
            // write stays within the test run.
            using (Microsoft.Win32.RegistryKey setup = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                setup.SetValue("LdmainPath", folder);
            try
            {
                // One module gives a single entry: the file name, a bar, then the Base64 SHA-256
                // of the file's UTF-8 bytes.
                using (var sha256 = System.Security.Cryptography.SHA256.Create())
                    Assert.Equal("Actions.psm1|" + Convert.ToBase64String(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes("function Connect-Share { }"))),
                        Utilities.GetPowerShellModuleHashes());
            }
            finally
            {
                // The value and folder are removed even on failure, so no later test finds an
                // LdmainPath pointing at a deleted folder.
                using (Microsoft.Win32.RegistryKey setup = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                    setup.DeleteValue("LdmainPath");
                System.IO.Directory.Delete(folder, true);
            }
        }

        Package NewCommitted(string name)
        {
            // Commit's result isn't checked here; the tests that call this helper go on to read
            // the package by its Id.
            Package package = NewPackage(name, "npp.8.6.Installer.exe");
            package.Commit();
            return package;
        }

        /// <summary>
        /// The share is closed first; the base then deletes the database file and clears its
        /// variable.
        /// </summary>
        public override void Dispose()
        {
            share.Dispose();
            base.Dispose();
        }
    }
}
