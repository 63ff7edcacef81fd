/*
 * Points SECURITY_CORE_DB at a fresh temporary database file for each test. Each test writes
 * definitions, products or security settings through their own save methods and reads them back
 * through the load paths, comparing field by field or by serialized XML. The constructor clears
 * PatchSources.Sources so that download settings cached from an earlier database are not reused,
 * and Dispose clears it again before deleting the file. The class belongs to the "core database"
 * collection, so xUnit does not run it at the same time as other classes in that collection, which
 * matters because the environment variable and the caches are shared by the whole process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchBiz.XML;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.XML.Tests
{
    /// <summary>
    /// What the definition and security-setting tools rest on: a definition or setting saved to a new core database and
    /// read back is the one that was written.
    /// </summary>
    [Collection("core database")]
    public class RoundTripTests : IDisposable
    {
        /// <summary>
        /// A new file name per test instance keeps each test's database apart. Dispose deletes the
        /// file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".db");

        /// <summary>
        /// A package definition as software distribution writes one (007's PackageDetection prefix, one file rule,
        /// postfix).
        /// </summary>
        const string PackageDefinition =
            "<Vulnerability Lang=\"INTL\" Vul_ID=\"SWD-7\" ><Status>Enabled</Status><Patches><Patch Reboot=\"RUnknown\" UniqueFilename=\"\" Hash=\"\" >" +
            "<Name>Rule 1</Name><Advanced><DetectScript /></Advanced><State>Enabled</State><Files><File><Path>%PROGRAMFILES%\\App\\app.exe</Path>" +
            "<FileDate>2020-01-02T00:00:00</FileDate><FileSize>0</FileSize><Checksum>0</Checksum><Version>1.2.3.4</Version><CommandID>V</CommandID>" +
            "<Flags>r</Flags></File></Files><RegKeys></RegKeys><Products /><Platforms><ID>win10</ID><ID>win11-x64</ID></Platforms><UninstallInfo>" +
            "<canBeUninstalled>false</canBeUninstalled><requiresOriginalPatch>false</requiresOriginalPatch><Files /><RegKeys /></UninstallInfo></Patch>" +
            "</Patches></Vulnerability>";

        /// <summary>
        /// The variable has to be set before the test touches the database, since it chooses the
        /// file. Setting it per instance holds only because tests in the collection do not run
        /// concurrently.
        /// </summary>
        public RoundTripTests()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
            PatchSources.Sources = null;
        }

        /// <summary>
        /// The cached settings are cleared before the file goes, so nothing later reads sources
        /// that came from a removed database.
        /// </summary>
        public void Dispose()
        {
            PatchSources.Sources = null;
            File.Delete(file);
        }

        [Fact]
        public void APackageDefinitionReadSavedAndLoadedBackIsTheSameDefinition()
        {
            // Parses the package XML: the Status text becomes the Statuses value, the Reboot
            // attribute becomes RebootEnum, and the platform IDs keep their document order.
            VulnerabilityXML read = VulnerabilityXML.Deserialize(PackageDefinition);
            Assert.Equal("SWD-7", read.Vul_ID);
            Assert.Equal(Vulnerability.Statuses.Enabled, read.Status);
            // FirstRule is the first Patch element, the one named "Rule 1".
            PatchXML rule = read.FirstRule;
            Assert.Equal("Rule 1", rule.Name);
            Assert.Equal(RebootEnum.RUnknown, rule.Reboot);
            Assert.Equal(new ArrayList { "win10", "win11-x64" }, rule.AssociatedPlatforms);
            VA_FileXML detection = (VA_FileXML)rule.AssociatedFiles[0];
            Assert.Equal("1.2.3.4", detection.Version);
            // The Flags text is reached through _f.
            Assert.Equal("r", detection._f.Flags);

            // Fields added after parsing (title, group, dependency, command line and an extra
            // config value) must survive the save as well.
            read.Title = "App";
            read.Groups.Add("Packages");
            read.DependsOn.Add("SWD-3");
            rule.CommandLine = "/quiet";
            rule.SetAdditionalConfig("Install", "True");
            // An ID of -1 saves the definition as a new one. No prompt callback is given, since no
            // embedded product is in conflict here.
            Assert.True(read.SaveToDB(-1, null));

            // Found again by Vul_ID and language, then wrapped back into a VulnerabilityXML.
            VulnerabilityXML loaded = new VulnerabilityXML(VulnerabilityInfo.Find("SWD-7", "INTL"));
            // Comparing the whole serialized strings catches any field lost between save and load.
            Assert.Equal(read.Serialize(), loaded.Serialize());
            // The "True" text written by SetAdditionalConfig reads back as the bool true.
            Assert.True(loaded.FirstRule.GetAdditionalConfigBool("Install"));

            // The agents and the API find it through its group, for the platforms its rule names.
            int group = DBCache.db.ExecuteScalarP("select CustomGroup_Idn from CustomGroup where Name = ?", "Packages");
            // The "Packages" group exists because the save created it from the Groups list.
            string inClause = CustomVulnerabilityGroup.BuildGroupInClause(group);
            // The INTL definition is returned for the ENU request, but only for a platform its
            // rule names: win10 matches, and mac returns nothing.
            Assert.Equal(new[] { "SWD-7" }, VulnerabilityLeanXML.GetVulnerabilitiesByGroup(inClause, "ENU", "win10", true));
            Assert.Empty(VulnerabilityLeanXML.GetVulnerabilitiesByGroup(inClause, "ENU", "mac", true));

            // Saving again under the same ID replaces the rules instead of adding a second copy of them.
            Assert.True(loaded.SaveToDB(loaded.ID, null));
            // After a second save under its own ID, the definition still has a single patch.
            Assert.Single(new VulnerabilityXML(VulnerabilityInfo.Find(loaded.ID)).AssociatedPatches);
        }

        [Fact]
        public void ADefinitionExportedFromItsListAndImportedBackIsTheSameDefinition()
        {
            // written serves as the expected content after the export, delete and import.
            VulnerabilityXML written = VulnerabilityXML.Deserialize(PackageDefinition);
            written.Title = "App";
            Assert.True(written.SaveToDB(-1, null));
            string export = Path.Combine(Path.GetTempPath(), "definitions-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // The Patch tool's export writes the selected list rows' items; its import saves a file's items.
                WinConsole.Console.CopyToCores.ImportExportForm.ExportToFile(Vulnerability.Find("SWD-7", "INTL").ExportableItem, export);
                // The definition is removed before the import, so the check below shows the import
                // recreating it rather than finding the old row.
                Assert.True(Vulnerability.Find("SWD-7", "INTL").RemoveFromDB());
                Assert.Null(VulnerabilityInfo.Find("SWD-7", "INTL"));

                Assert.True(WinConsole.Console.CopyToCores.ImportExportForm.ImportFromFile(export));
                // The same definition, saved anew (when is its own).
                Func<VulnerabilityXML, string> content = v => System.Text.RegularExpressions.Regex.Replace(v.Serialize(), "<LastSerialized>[^<]*</LastSerialized>", "");
                Assert.Equal(content(written), content(new VulnerabilityXML(VulnerabilityInfo.Find("SWD-7", "INTL"))));
            }
            finally
            {
                // The delete sits in finally, so a failing assertion still removes the export
                // file.
                File.Delete(export);
            }
        }

        [Fact]
        public void AProductOverwrittenOnImportOnlyWhenTheCallbackAgrees()
        {
            // The product has one registry detection rule. Compare against the stored copy must
            // report Equal, showing that the save kept the rule.
            PatchProductXML product = new PatchProductXML { Prod_ID = "APP-1", Name = "App", Vendor = "Maker", Version = "1" };
            product.DetectedByRegkeys.Add(new PatchProductRegXML { Key = "HKLM\\Software\\App", Name = "Version", MinVersion = "1.0" });
            Assert.True(product.SaveToDB(-1));
            Assert.Equal(PatchProductXML.EqualityState.Equal, PatchProductXML.Find("APP-1").Compare(product));

            VulnerabilityXML definition = VulnerabilityXML.Deserialize(PackageDefinition);
            PatchProductXML changed = new PatchProductXML { Prod_ID = "APP-1", Name = "App 2", Vendor = "Maker", Version = "2" };
            // An embedded product with the same Prod_ID but a different name and version makes the
            // save ask whether to overwrite the stored one.
            definition.FirstRule.EmbeddedProducts.Add(changed);
            List<string> asked = new List<string>();
            // The callback receives the new product's name. pcrNo keeps the stored product, yet
            // the definition itself still saves, returning true.
            Assert.True(definition.SaveToDB(-1, name => { asked.Add(name); return VulnerabilityXML.PromptCallbackResult.pcrNo; }));
            Assert.Equal(new[] { "App 2" }, asked);
            Assert.Equal("App", PatchProductXML.Find("APP-1").Name);

            // pcrCancel stops the save and returns false. pcrYes then overwrites, so the stored
            // name becomes "App 2".
            Assert.False(definition.SaveToDB(-1, name => VulnerabilityXML.PromptCallbackResult.pcrCancel));
            Assert.True(definition.SaveToDB(-1, name => VulnerabilityXML.PromptCallbackResult.pcrYes));
            Assert.Equal("App 2", PatchProductXML.Find("APP-1").Name);
        }

        [Fact]
        public void AnEndpointSecuritySettingKeepsEverySettingItsPagesWrote()
        {
            // GetNewBehavior gives a setting with its defaults, and each property set below is
            // later checked after a load from the database.
            EndpointSecurity written = EndpointSecurity.GetNewBehavior();
            written.Name = "Strict";
            written.TriggerByRansomware = true;
            written.ShutdownDelayMinutes = 12;
            written.KeywordOption = EndpointSecurity.MalwareKeywordOptionType.NoOneKeywords;
            written.WinTrust = EndpointSecurity.WinTrustEnum.AllowSignedCodeFromVendors;
            written.MalwareKeywords.Add("cryptolocker");
            // Patterns and activities are arrays. They come back through GetFilePatternString and
            // GetActivityString as "*.doc" and "Delete".
            written.MonitoredFolders.Add(new MonitoredFolder { Path = "C:\\Data", FilePatterns = new[] { "*.doc" }, Activities = new[] { MonitoredFolder.Activity.Delete } });
            written.TrustedFolders.Add(new TrustedFolder { Path = "C:\\Tools", Rights = new List<string> { "AllowExecution" } });
            written.VendorList.Add(new TrustedVendor("Maker", true));
            written.DefaultPolicy.UseHIPS = true;
            written.DefaultPolicy.TrustedFileListGuids.Add("{LIST}");
            written.DeployPackage.PackageID = 5;
            // The password is stored as a hash made with the named algorithm, and the test reads
            // it back as text under the AdminPasswordHash key.
            written.SetAdminPassword("secret", "SHA256");
            written.SaveToDB();

            // Loaded by type and ID through Exportable.LoadFromDB, the same call the other setting
            // tests use.
            EndpointSecurity loaded = (EndpointSecurity)Exportable.LoadFromDB(typeof(EndpointSecurity), written.ID);
            Assert.Equal("Strict", loaded.Name);
            Assert.True(loaded.TriggerByRansomware);
            // ShutdownDelayMinutes is unsigned, hence the 12u literal.
            Assert.Equal(12u, loaded.ShutdownDelayMinutes);
            Assert.Equal(EndpointSecurity.MalwareKeywordOptionType.NoOneKeywords, loaded.KeywordOption);
            Assert.Equal(EndpointSecurity.WinTrustEnum.AllowSignedCodeFromVendors, loaded.WinTrust);
            Assert.Equal(new[] { "cryptolocker" }, loaded.MalwareKeywords);
            Assert.Equal("*.doc", loaded.MonitoredFolders[0].GetFilePatternString());
            Assert.Equal("Delete", loaded.MonitoredFolders[0].GetActivityString());
            Assert.Equal(new[] { "AllowExecution" }, loaded.TrustedFolders[0].Rights);
            Assert.True(loaded.VendorList[0].TrustedInstaller);
            Assert.True(loaded.DefaultPolicy.UseHIPS);
            Assert.Equal(new[] { "{LIST}" }, loaded.DefaultPolicy.TrustedFileListGuids);
            Assert.Equal(5, loaded.DeployPackage.PackageID);
            // The agent compares the hex SHA-256 of the password it is given.
            Assert.Equal("2bb1b87d13acad6621975845e70f331de99e587ba9d7a8235e210fccde5a0411", loaded.GetValue("AdminPasswordHash"));
            // IsPasswordEmtpy is false once a hash is stored.
            Assert.False(loaded.IsPasswordEmtpy());
        }

        [Fact]
        public void SecuritySettingsCopiedToAnotherCoreKeepTheirListsAndFiles()
        {
            // A setting and a trusted file list are loaded back from the database, put into one
            // ExportableContainer, and serialized and deserialized in memory with XmlSerializer.
            EndpointSecurity setting = EndpointSecurity.GetNewBehavior();
            setting.Name = "Export";
            setting.MonitoredFolders.Add(new MonitoredFolder { Path = "C:\\Data" });
            setting.SaveToDB();
            TrustedFileList list = new TrustedFileList { Name = "List" };
            TrustedFile file = new TrustedFile { Rights = FileRights.RUN };
            file.Details.Name = "a.exe";
            // The SHA-1 is stored in upper case but looked up in lower case below, so
            // GetFileByHash has to match without regard to case.
            file.Details.SHA1Hash = "CD34";
            list.AddFile(file);
            list.SaveToDB();

            ExportableContainer container = new ExportableContainer();
            container.Items.Add(Exportable.LoadFromDB(typeof(EndpointSecurity), setting.ID));
            container.Items.Add(Exportable.LoadFromDB(typeof(TrustedFileList), list.ID));
            // The casts after deserializing require each item to come back as its own type, in the
            // order it was added.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ExportableContainer));
            StringWriter exported = new StringWriter();
            serializer.Serialize(exported, container);

            ExportableContainer imported = (ExportableContainer)serializer.Deserialize(new StringReader(exported.ToString()));
            Assert.Equal("C:\\Data", ((EndpointSecurity)imported.Items[0]).MonitoredFolders[0].Path);
            TrustedFileList importedList = (TrustedFileList)imported.Items[1];
            Assert.Equal(FileRights.RUN, importedList.GetFileByHash("cd34").Rights);
        }

        [Fact]
        public void ASettingWhosePagesClearItsPairsBeforeSavingKeepsItsLists()
        {
            // The managers of the settings pages clear the pairs, let each page write its own, then save
            // (EndpointSecurityManager, DeviceControlSettingsPanelManager, CyviViaFirewallManager).
            EndpointSecurity setting = EndpointSecurity.GetNewBehavior();
            setting.Name = "Pages";
            setting.TrustedFolders.Add(new TrustedFolder { Path = "C:\\Tools" });
            // The lists are saved first, and the values are cleared on a freshly loaded copy
            // afterwards.
            setting.SaveToDB();
            DeviceControl device = DeviceControl.GetNewBehavior();
            device.Name = "Pages";
            device.StorageExceptions.Add(new DeviceControl.DeviceException { Name = "Key", Value = "BACKUP" });
            device.SaveToDB();

            EndpointSecurity edited = (EndpointSecurity)Exportable.LoadFromDB(typeof(EndpointSecurity), setting.ID);
            // Clearing values empties only the key-value pairs. The trusted folder saved earlier
            // must still load, and the delay set after the clear (7) must be kept.
            edited.values.Clear();
            edited.ShutdownDelayMinutes = 7;
            edited.SaveToDB();
            DeviceControl editedDevice = (DeviceControl)Exportable.LoadFromDB(typeof(DeviceControl), device.ID);
            // The same applies to DeviceControl with nothing set after the clear: its storage
            // exception must survive the save.
            editedDevice.values.Clear();
            editedDevice.SaveToDB();

            EndpointSecurity loaded = (EndpointSecurity)Exportable.LoadFromDB(typeof(EndpointSecurity), setting.ID);
            Assert.Equal(7u, loaded.ShutdownDelayMinutes);
            Assert.Equal("C:\\Tools", loaded.TrustedFolders[0].Path);
            Assert.Equal("BACKUP", ((DeviceControl)Exportable.LoadFromDB(typeof(DeviceControl), device.ID)).StorageExceptions[0].Value);
        }

        [Fact]
        public void ApplicationControlAndFirewallSettingsKeepTheirModesRulesAndScopes()
        {
            HipsState hips = HipsState.GetNewBehavior();
            hips.Name = "Lock down";
            hips.HipsMode = SecurityConfiguration.ProtectionMode.Enforced;
            hips.AutoLearnDays = 9;
            // The default rights are kept as the ulong value of FileRights.RUN.
            hips.defaultRightsForGoodReputationFiles = (ulong)FileRights.RUN;
            hips.ScriptInterpreters.Add("python.exe");
            hips.Filewall.Rules.Add(new FileWallRule { ProcessName = "app.exe", TargetName = "C:\\Secret" });
            hips.SaveToDB();
            CyviViaFirewall firewall = CyviViaFirewall.GetNewBehavior();
            firewall.Name = "Office";
            firewall.FirewallMode = SecurityConfiguration.ProtectionMode.Learn;
            firewall.TrustClientSubnet = false;
            // A subnet condition must keep both its type and its value text.
            firewall.TrustedScopeConditions.Add(new LocationCondition(ConditionType.SUBNET, "10.0.0.0/8"));
            firewall.Rules.Add(new FirewallRule { Name = "Allow DNS" });
            firewall.SaveToDB();

            HipsState loadedHips = (HipsState)Exportable.LoadFromDB(typeof(HipsState), hips.ID);
            Assert.Equal(SecurityConfiguration.ProtectionMode.Enforced, loadedHips.HipsMode);
            Assert.Equal(9, loadedHips.AutoLearnDays);
            Assert.Equal((ulong)FileRights.RUN, loadedHips.defaultRightsForGoodReputationFiles);
            Assert.Contains("python.exe", loadedHips.ScriptInterpreters);
            // Rules are read back as a base type, so each one is cast to FileWallRule to reach
            // TargetName.
            Assert.Contains(loadedHips.Filewall.Rules.ToArray(), r => ((FileWallRule)r).TargetName == "C:\\Secret");
            CyviViaFirewall loadedFirewall = (CyviViaFirewall)Exportable.LoadFromDB(typeof(CyviViaFirewall), firewall.ID);
            Assert.Equal(SecurityConfiguration.ProtectionMode.Learn, loadedFirewall.FirewallMode);
            Assert.False(loadedFirewall.TrustClientSubnet);
            Assert.Equal("10.0.0.0/8", loadedFirewall.TrustedScopeConditions[0].Value);
            Assert.Equal(ConditionType.SUBNET, loadedFirewall.TrustedScopeConditions[0].Type);
            Assert.Equal("Allow DNS", ((FirewallRule)loadedFirewall.Rules[0]).Name);
        }

        [Fact]
        public void AFrequentScanScheduleWrittenIntoASettingIsReadBackFromIt()
        {
            OtherSecurityBehavior setting = OtherSecurityBehavior.GetNewBehavior();
            setting.Name = "Scan";
            // Every scheduler field set here is written into the setting by SaveToBehavior and
            // must be read back by LoadFromBehavior from a freshly loaded setting.
            HighFreqLocalSchedulerItem written = new HighFreqLocalSchedulerItem
            {
                SchedulingEnabled = true, SelectedBehavior = "{SCAN}", SelectedGroup = "Critical", AutoFix = true,
                FrequencyEnabled = true, FrequencyType = WinConsole.Tools.Scripts.LocalSchedulerItem.FrequencyTypeEnum.Hour, FrequencyValue = 4,
                TimeOfDayEnabled = true, HourOfDayStart = 8, HourOfDayEnd = 18,
                MachineState = WinConsole.Tools.Scripts.LocalSchedulerItem.MachineLockedStateFlags.MachineLocked,
                RandomDelayHours = 2,
            };
            // SaveToBehavior only fills the setting object, so the setting still has to be saved
            // to the database.
            written.SaveToBehavior(setting);
            setting.SaveToDB();

            HighFreqLocalSchedulerItem read = new HighFreqLocalSchedulerItem();
            read.LoadFromBehavior((OtherSecurityBehavior)Exportable.LoadFromDB(typeof(OtherSecurityBehavior), setting.ID));
            Assert.True(read.SchedulingEnabled);
            Assert.Equal("{SCAN}", read.SelectedBehavior);
            Assert.Equal("Critical", read.SelectedGroup);
            Assert.True(read.AutoFix);
            Assert.True(read.FrequencyEnabled);
            Assert.Equal(WinConsole.Tools.Scripts.LocalSchedulerItem.FrequencyTypeEnum.Hour, read.FrequencyType);
            Assert.Equal(4, read.FrequencyValue);
            // HourOfDayStart is not checked; only the end hour is.
            Assert.Equal(18, read.HourOfDayEnd);
            Assert.Equal(WinConsole.Tools.Scripts.LocalSchedulerItem.MachineLockedStateFlags.MachineLocked, read.MachineState);
            Assert.Equal(2, read.RandomDelayHours);
        }

        [Fact]
        public void AntivirusSettingsOfWindowsAndMacDevicesComeBackAsTheirOwnKinds()
        {
            CyviVia.ManagementSuite.AVBiz.Behaviors.AVNewBehavior windows = new CyviVia.ManagementSuite.AVBiz.Behaviors.AVNewBehavior { Name = "AV" };
            windows.SaveToDB();
            CyviVia.ManagementSuite.AVBiz.Behaviors.MacAVNewBehavior mac = new CyviVia.ManagementSuite.AVBiz.Behaviors.MacAVNewBehavior { Name = "Mac AV" };
            mac.SaveToDB();

            // Each GetBehaviors call must return one setting, as its own subclass and only under
            // its own type, so the Windows and Mac settings stay apart.
            ArrayList windowsSettings = AgentBehavior.GetBehaviors(AgentBehaviorType.ANTI_VIRUS);
            ArrayList macSettings = AgentBehavior.GetBehaviors(AgentBehaviorType.ANTI_MAC_VIRUS);
            Assert.IsType<CyviVia.ManagementSuite.AVBiz.Behaviors.AVNewBehavior>(Assert.Single(windowsSettings));
            Assert.Equal("Mac AV", Assert.IsType<CyviVia.ManagementSuite.AVBiz.Behaviors.MacAVNewBehavior>(Assert.Single(macSettings)).Name);
        }

        [Fact]
        public void TheCoresNetworkAccessConfigurationIsReadFromTheKeyValueStore()
        {
            // A new LtaKeyValue on a fresh store reports Disabled and is not configured to
            // display.
            LtaKeyValue none = new LtaKeyValue();
            Assert.Equal(LTA_802_1x_Status.Disabled, none.Status);
            Assert.False(none.LtaConfiguredToDisplay);

            none.Status = LTA_802_1x_Status.Standalone;
            none.EAPType = LTA_802_1x_Type.Tls;
            // Save writes to the key-value store. A new instance then reads Standalone and Tls
            // back, and with Standalone set LtaConfiguredToDisplay is true.
            none.Save();
            LtaKeyValue read = new LtaKeyValue();
            Assert.Equal(LTA_802_1x_Status.Standalone, read.Status);
            Assert.Equal(LTA_802_1x_Type.Tls, read.EAPType);
            Assert.True(read.LtaConfiguredToDisplay);

            Lta8021xBehavior setting = Lta8021xBehavior.GetInstance();
            setting.Name = "NAC";
            setting.SaveToDB();
            // After one save, GetBehaviors returns exactly that one setting.
            Assert.Equal("NAC", ((BehaviorType)Assert.Single(Lta8021xBehavior.GetBehaviors())).Name);
        }

        [Fact]
        public void DownloadOptionsOfATaskAreWrittenAsEveryKeyItsPagesReadBack()
        {
            CRunInfo runInfo = new CRunInfo();
            // The command line built by LddwndOptions is parsed back by CRunInfo.FromCommandline.
            // With (false, true, true), nopeer is set while noredir and peerdownload are not.
            runInfo.FromCommandline(new LddwndOptions(false, true, true).GetWindowsCommandline());
            Assert.True(runInfo.GetSettingBool("nopeer"));
            Assert.False(runInfo.GetSettingBool("noredir"));
            Assert.False(runInfo.GetSettingBool("peerdownload"));

            // With (true, false, false), peerdownload and nosource are set and nopeer is not.
            runInfo.FromCommandline(new LddwndOptions(true, false, false).GetWindowsCommandline());
            Assert.True(runInfo.GetSettingBool("peerdownload"));
            Assert.False(runInfo.GetSettingBool("nopeer"));
            Assert.True(runInfo.GetSettingBool("nosource"));
        }

        [Fact]
        public void InfectableFileTypesAndTheBiosPasswordAreKeptAsTheSettingsKeepThem()
        {
            // " EXE", ".dll", "" and "exe" become "EXE;dll": the space and the leading dot are
            // stripped, the empty entry is dropped, and "exe" is dropped as a repeat of "EXE" when
            // case is ignored.
            Assert.Equal("EXE;dll", AVBehavior.MakeExtensionString(new[] { " EXE", ".dll", "", "exe" }));
            Assert.Contains("EXE", AVBehavior.LDDefaultExtensions);
            // The munged text must differ from the password and unmunge back to it, and an empty
            // password must round-trip to empty.
            string munged = HPBIOSMunger.MungePassword("p@ss");
            Assert.NotEqual("p@ss", munged);
            Assert.Equal("p@ss", HPBIOSMunger.UnMungePassword(munged));
            Assert.Equal("", HPBIOSMunger.UnMungePassword(HPBIOSMunger.MungePassword("")));
        }

        [Fact]
        public void ADeviceControlSettingKeepsItsExceptionsAndDeviceTable()
        {
            DeviceControl written = DeviceControl.GetNewBehavior();
            written.Name = "USB read-only";
            written.StorageAccess = DeviceControl.VolumeAccess.ReadOnly;
            written.ShadowMode = DeviceControl.ShadowCopyMode.Log;
            written.ShadowCopyDirMaxSizeUnits = DeviceControl.UnitsEnum.GB;
            // The exception stores its parameter and its access as enum names held in strings.
            written.StorageExceptions.Add(new DeviceControl.DeviceException { Name = "Key", Parameter = DeviceControl.VolumeIdentifier.VolumeLabel.ToString(), Value = "BACKUP", Access = DeviceControl.VolumeAccess.Allow.ToString() });
            // A new setting's DeviceTable already has a Bluetooth entry for Find to return. After
            // the load, the table must have exactly one entry for each DeviceType value.
            written.DeviceTable.Find(e => e.Type == DeviceControl.DeviceEntry.DeviceType.Bluetooth).Blocked = true;
            written.SaveToDB();

            DeviceControl loaded = (DeviceControl)Exportable.LoadFromDB(typeof(DeviceControl), written.ID);
            Assert.Equal(DeviceControl.VolumeAccess.ReadOnly, loaded.StorageAccess);
            Assert.Equal(DeviceControl.ShadowCopyMode.Log, loaded.ShadowMode);
            Assert.Equal(DeviceControl.UnitsEnum.GB, loaded.ShadowCopyDirMaxSizeUnits);
            Assert.Equal("BACKUP", loaded.StorageExceptions[0].Value);
            Assert.True(loaded.DeviceTable.Find(e => e.Type == DeviceControl.DeviceEntry.DeviceType.Bluetooth).Blocked);
            Assert.Equal(Enum.GetValues(typeof(DeviceControl.DeviceEntry.DeviceType)).Length, loaded.DeviceTable.Count);
        }

        [Fact]
        public void AFileListKeepsItsFilesAndAFileAlreadyListedIsMergedAsAsked()
        {
            TrustedFileList list = new TrustedFileList { Name = "Tools" };
            // Rights are flags, so the combined value must come back whole.
            TrustedFile tool = new TrustedFile { Rights = FileRights.TF_LIST | FileRights.RUN, Description = "tool" };
            tool.Details.Name = "tool.exe";
            tool.Details.MD5Array = new byte[] { 1, 2, 3 };
            tool.Details.SHA1Hash = "AB12";
            list.AddFile(tool);
            list.SaveToDB();

            TrustedFileList loaded = (TrustedFileList)Exportable.LoadFromDB(typeof(TrustedFileList), list.ID);
            // Looking up "ab12" in lower case finds the file saved with "AB12".
            TrustedFile found = loaded.GetFileByHash("ab12");
            Assert.Equal("tool", found.Description);
            Assert.Equal(FileRights.TF_LIST | FileRights.RUN, found.Rights);

            TrustedFile again = new TrustedFile { Rights = FileRights.TF_INSTALL };
            // Giving it the same MD5 as tool.exe makes it the same file. MergeRights adds
            // TF_INSTALL to the rights already there, KeepExisting then changes nothing, and the
            // list keeps a single file.
            again.Details.MD5Hash = tool.Details.MD5Hash;
            loaded.Add(again, TrustedFileList.ReplaceMethods.MergeRights);
            loaded.Add(again, TrustedFileList.ReplaceMethods.KeepExisting);
            Assert.Single(loaded.GetFileList());
            Assert.True(loaded.GetFileList()[0].HasRight(FileRights.TF_INSTALL | FileRights.RUN));
            // Still one FileInfo row, so the merge did not store the file a second time.
            Assert.Equal(1, DBCache.db.ExecuteScalar("select count(*) from FileInfo"));
        }

        [Fact]
        public void ATriggerARuleUsesIsNotDeleted()
        {
            AdaptiveSettingsTrigger trigger = new AdaptiveSettingsTrigger { DisplayName = "Office", StartIP = "10.0.0.1", EndIP = "10.0.0.254" };
            trigger.SaveToDB();
            AdaptiveSettingsRule rule = new AdaptiveSettingsRule { DisplayName = "Lock at office", SelectedTrigger = trigger, LockDeviceOnActivation = true };
            rule.OtherSettings.SupplementalFiles.Add(new SupplementalFile { SourcePath = "\\\\core\\f.ps1", DestPath = "C:\\f.ps1" });
            // The rule refers to the saved trigger. After the load, the trigger's name and the
            // supplemental file's destination must come back through the rule.
            Assert.True(rule.SaveToDB());

            AdaptiveSettingsRule loaded = AdaptiveSettingsRule.GetALL()[0];
            Assert.Equal("Office", loaded.SelectedTrigger.DisplayName);
            Assert.Equal("C:\\f.ps1", loaded.OtherSettings.SupplementalFiles[0].DestPath);

            List<AdaptiveSettingsRule> inUseBy;
            // Delete refuses while a rule uses the trigger, returning false and listing that rule
            // in inUseBy. Once the rule is deleted, the same call succeeds, so the order of the
            // two deletes matters.
            Assert.False(AdaptiveSettingsTrigger.Delete(trigger, out inUseBy));
            Assert.Equal("Lock at office", inUseBy[0].DisplayName);
            List<AgentBehavior> behaviors;
            Assert.True(AdaptiveSettingsRule.Delete(loaded, out behaviors));
            Assert.True(AdaptiveSettingsTrigger.Delete(trigger, out inUseBy));
        }

        [Fact]
        public void DownloadSettingsSavedAreTheCoresSettingsAfterwards()
        {
            EPatchSettings settings = new EPatchSettings();
            settings.UNCPath = "/srv/patches";
            settings.AutoStatus = Vulnerability.Statuses.Disabled;
            settings.VulnerabilitySites.Add(new PatchSite { Name = "Local", URL = "http://127.0.0.1:8081/content/", Enabled = true });
            settings.PatchSources.VulnerabilityInfoRelativePathsPreLicenseCheck.Add(new PatchSource { Description = "Vulnerabilities", URL = "vulns", Enabled = true });
            // The directory is not already this value, so the check after the reload shows that
            // the save changed it.
            Assert.NotEqual("/srv/patches", PatchSources.Sources.PatchDir);
            settings.SaveToDB();

            // Clearing the cache makes Sources load again from the database.
            PatchSources.Sources = null;
            Assert.Equal("/srv/patches", PatchSources.Sources.PatchDir);
            Assert.Equal(Vulnerability.Statuses.Disabled, PatchSources.Sources.AutoStatus);
            Assert.Equal("http://127.0.0.1:8081/content/", PatchSources.Sources.SelectedSite.URL);
            Assert.True(PatchSources.Sources.VulnerabilityInfoRelativePathsPreLicenseCheck[0].IsAuthorized());
            // The language lookup finds "intl" in lower case.
            Assert.NotNull(PatchSources.Sources.FindLanguageByTag("intl"));
        }

        [Fact]
        public void AnEncryptedCustomVariableIsStoredEncryptedAndShownOnlyWhenRevealed()
        {
            CustomVariableXML variable = new CustomVariableXML { Name = "Password", Type = "EncryptedString" };
            // The stored form differs from the plain text. GetDisplayValue with reveal set to true
            // gives the plain text back, while DisplayValue does not contain it.
            string stored = variable.SetValueAndEncryptIfNecessary("s3cret");
            Assert.NotEqual("s3cret", stored);
            Assert.Equal("s3cret", variable.GetDisplayValue(stored, true));
            Assert.DoesNotContain("s3cret", variable.DisplayValue);

            // In the one-line format, line breaks become "|" and the blank line is dropped, so
            // "a\r\n\r\nb" gives "a|b". The multi-line format turns "|" back into
            // Environment.NewLine.
            Assert.Equal("a|b", CustomVariableXML.ConvertToOneLineDisplayFormat("a\r\n\r\nb"));
            Assert.Equal("a" + Environment.NewLine + "b", CustomVariableXML.ConvertToMultiLineDisplayFormat("a|b"));
        }
    }
}
