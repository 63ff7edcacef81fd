/*
 * Sends packages, multicast domain representatives and task templates through the porter classes'
 * XML export and import against the test database. The package tests export committed packages
 * into an XmlDocument, edit its nodes, then import with or without the replace flag and read the
 * results back from the database. Progress messages go to a collecting callback, so a refused
 * import can be asserted from its messages. The template import reads a file written by
 * ExportableContainer and runs twice to check that nothing is added twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The console's export and import of packages, multicast domain representatives and task templates.
    /// </summary>
    public class PorterTests : CoreDatabase
    {
        /// <summary>
        /// The import's progress messages, as the console's progress window shows them.
        /// </summary>
        class Progress : IPorterProcessCallback
        {
            /// <summary>
            /// Messages are kept in the order they are reported; the tests only search them.
            /// </summary>
            public readonly List<string> Messages = new List<string>();

            public void ReportProgress(string message)
            {
                Messages.Add(message);
            }
        }

        [Fact]
        public void PackageImportsAsNewReplacesOnlyWhenAskedAndRefusesADuplicate()
        {
            // Each package test owns its server, which is disposed at the end of the using block.
            using (CoreServer share = new CoreServer())
            {
                share.Answer("/cyvivia/files/npp.8.6.Installer.exe", (request, body) => "MZ");
                IPackage package = PackageFactory.CreateExePackage("Notepad++ 8.6", "Text editor", "http://" + share.Address + "/cyvivia/files/npp.8.6.Installer.exe");
                package.CommandLine = "/S";
                package.Commit();
                XmlDocument exported;
                // Exports to XML with a callback that does not report progress.
                Assert.True(PackagePorter.PackagesToXml(new[] { (Package)package }, out exported, NullPorterCallback.GetInstance()));
                // SelectSingleNode edits the first CommandLine node, and with one exported package
                // there is only one.
                exported.SelectSingleNode("//CommandLine").InnerText = "/S /D=C:\\Tools";

                Progress refused = new Progress();
                // With the replace flag false, the name already exists, so the import reports it
                // and the stored command line stays "/S".
                PackagePorter.XmlToPackages(Core.ConnectionString, exported, null, false, refused);
                Assert.Contains(refused.Messages, m => m.Contains("Notepad++ 8.6") && m.Contains("exists"));
                Assert.Equal("/S", new Package(package.Id).CommandLine);

                // With the replace flag true, the existing package is overwritten in place and
                // keeps its Id.
                Assert.True(PackagePorter.XmlToPackages(Core.ConnectionString, exported, null, true, new Progress()));
                Assert.Equal("/S /D=C:\\Tools", new Package(package.Id).CommandLine);

                // A new name makes the same XML import as a separate package, leaving the original
                // untouched.
                exported.SelectSingleNode("//Name").InnerText = "Notepad++ 8.6 (copy)";
                Assert.True(PackagePorter.XmlToPackages(Core.ConnectionString, exported, null, false, new Progress()));
                // Single fails if the import created more than one package with the new name.
                Package copy = Package.GetAllPackagesByName("Notepad++ 8.6 (copy)", 1).Cast<Package>().Single();
                Assert.NotEqual(package.Id, copy.Id);
                Assert.Equal("Notepad++ 8.6", new Package(package.Id).Name);
            }
        }

        [Fact]
        public void ImportedPackageKeepsItsUninstallPackage()
        {
            using (CoreServer share = new CoreServer())
            {
                share.Answer("/cyvivia/files/npp.8.6.Installer.exe", (request, body) => "MZ");
                string file = "http://" + share.Address + "/cyvivia/files/npp.8.6.Installer.exe";
                // The uninstall package is committed first, so its Id exists when install's
                // UninstallPackageID is set.
                Package remove = (Package)PackageFactory.CreateExePackage("Remove Notepad++", "", file);
                remove.CommandLine = "/S";
                remove.Commit();
                Package install = (Package)PackageFactory.CreateExePackage("Notepad++", "", file);
                install.CommandLine = "/S";
                install.UninstallPackageID = remove.Id;
                install.Commit();
                XmlDocument exported;
                Assert.True(PackagePorter.PackagesToXml(new[] { remove, install }, out exported, NullPorterCallback.GetInstance()));
                // Every Name node and every UninstallPackage reference get the same suffix, so
                // install's reference still names its renamed uninstall package.
                foreach (XmlNode name in exported.SelectNodes("//Name|//UninstallPackage"))
                    name.InnerText += " (copy)";

                Assert.True(PackagePorter.XmlToPackages(Core.ConnectionString, exported, null, false, new Progress()));
                // The imported install package must point at the imported uninstall copy, not at
                // the original one.
                Assert.Equal(new Package(Core.ConnectionString, "Remove Notepad++ (copy)", 1).Id, new Package(Core.ConnectionString, "Notepad++ (copy)", 1).UninstallPackageID);
            }
        }

        [Fact]
        public void DomainRepresentativesExportAndImportOntoTheSameDevices()
        {
            // Only ALPHA is exported, so BRAVO must not become a representative.
            int alpha = AddComputer("ALPHA");
            AddComputer("BRAVO");
            // The device ID is read from ALPHA's own row, so the exported machine matches a device
            // that exists.
            MACHINE_DATA machine = new MACHINE_DATA { objid = alpha, szDisplayName = "ALPHA", szDeviceID = Core.ExecuteScalarP<string>("select DeviceID from Computer where Computer_Idn = ?", null, alpha) };
            XmlDocument exported;
            Assert.True(MDRPorter.MDRMachinesToXml(Core.ConnectionString, new[] { machine }, out exported, NullPorterCallback.GetInstance()));

            Assert.True(MDRPorter.XmlToMDRMachines(Core.ConnectionString, exported, NullPorterCallback.GetInstance()));

            // Representatives are the devices whose joined row has SubnetDomainRep = 1, and ALPHA
            // must be the only one.
            Assert.Equal(new[] { "ALPHA" }, Core.ExecuteDataTable("select c.DeviceName from Computer c, CyviVia v where v.Computer_Idn = c.Computer_Idn and v.SubnetDomainRep = 1")
                .Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
        }

        [Fact]
        public void TaskTemplatesImportOnceWithTheDefaultDeliveryMethod()
        {
            // A unique temp file name; it is deleted in the finally block.
            string file = Path.Combine(Path.GetTempPath(), "swd-templates-" + Guid.NewGuid().ToString("N") + ".xml");
            // A template as another core exports it, with its Guid.
            ETaskTemplate template = new ETaskTemplate { Name = "Deploy at night", TaskType = ETask.TaskTypeEnum.PUSH, Guid = Guid.NewGuid().ToString() };
            new ExportableContainer { Items = { template } }.ExportToFile(file, false);
            // A push delivery method is created before the import, and the imported template is
            // expected to take its Id.
            int push = DeliveryMethodFactory.CreatePushMethod("Push at night").Id;
            try
            {
                TemplatePorter.ImportTemplates(file);
                // A second import of the same file must not add a second template; Assert.Single
                // below checks this.
                TemplatePorter.ImportTemplates(file);

                ETaskTemplate imported = (ETaskTemplate)Assert.Single(Exportable.EnumerateInDB(typeof(ETaskTemplate)));
                Assert.Equal("Deploy at night", imported.Name);
                Assert.Equal(push, imported.deliverymethodid);
            }
            finally
            {
                // Cleans up the temp file even when an assert fails.
                File.Delete(file);
            }
        }
    }
}
