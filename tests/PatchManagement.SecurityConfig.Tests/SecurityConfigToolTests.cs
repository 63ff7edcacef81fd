/*
 * Drives the security configuration tool through its window. Each test builds a Console, which
 * signs in on a new temp core database and opens the tool; disposing it closes the window and
 * deletes that file. A test selects an owner folder and settings kind, clicks toolbar buttons, and
 * answers the modal dialogs they open through Dialogs.Answer, in the order they appear. Most
 * editors follow one path: New, fill a page, OK, Refresh, select the row, Properties, check the
 * page, Cancel; RoundTrip wraps that path for a single check box. Results are checked in the list
 * and, where it matters, read back from the core through AgentBehavior.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchManagement.Reboot;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    /// <summary>
    /// The console collection keeps these tests from running in parallel with other tests in that
    /// collection.
    /// </summary>
    [Collection("console")]
    public class SecurityConfigToolTests
    {
        // The tool lists a stored configuration under its owner's folder; copied (Ctrl+C, Ctrl+V) into the
        // public folder it is stored again for that owner, and deleted there it leaves the core.
        [Fact]
        public void SettingsTree_ListsStoredConfigurations_CopiesThemToAnotherFolder_AndDeletes()
        {
            using (Console console = new Console())
            {
                // The configuration is saved through AgentBehavior rather than the tool, so the
                // list has to read it back from the core.
                AgentBehavior stored = AgentBehavior.GetNewBehavior((int)BehaviorTypeEnum.AgentRebootBehavior);
                stored.Name = "Night reboot";
                stored.OwnerID = console.Main.User.ID;
                Assert.True(stored.Save());

                // The public folder is checked first, to show that the list filters configurations
                // by owner.
                console.Select(Console.Public, "Reboot settings");
                Assert.DoesNotContain("Night reboot", console.Rows);
                console.Select(Console.My, "Reboot settings");
                Assert.Equal(new[] { "Night reboot" }, console.Rows);

                console.SelectRow("Night reboot");
                // The shortcut reaches the list's key handler through Press; Ctrl+V then goes to
                // the tree once the public folder is selected.
                console.Press(console.Tool.treeListControl.ListView, Keys.Control | Keys.C);
                console.Select(Console.Public, "Reboot settings");
                console.Press(console.Tree, Keys.Control | Keys.V);
                Assert.Contains("Night reboot", console.Rows);
                // Two stored configurations now share the name: the original has the user's ID and
                // the pasted one has owner 1. Sorting descending fixes the order, so the expected
                // array holds for a user ID not below 1.
                Assert.Equal(new[] { console.Main.User.ID, 1 }, AgentBehavior.GetBehaviors((int)BehaviorTypeEnum.AgentRebootBehavior).Cast<AgentBehavior>().Where(b => b.Name == "Night reboot").Select(b => b.OwnerIDAsInt).OrderByDescending(id => id));

                // The row selected here is the copy in the public folder; Delete asks first, and
                // that question is answered Yes.
                console.SelectRow("Night reboot");
                Dialogs.Answer(() => console.Click("toolStripButtonDelete"), Dialogs.Yes);
                Assert.DoesNotContain("Night reboot", console.Rows);
                // Only the user's original remains in the core.
                Assert.Equal(new[] { console.Main.User.ID }, AgentBehavior.GetBehaviors((int)BehaviorTypeEnum.AgentRebootBehavior).Cast<AgentBehavior>().Where(b => b.Name == "Night reboot").Select(b => b.OwnerIDAsInt));
            }
        }

        // A configurations folder's Export writes its configurations with their settings to the
        // file picked; one deleted, the folder's Import of that file brings it back with them.
        [Fact]
        public void ConfigurationsFolder_ExportedToAFile_ImportsADeletedConfigurationBackWithItsSettings()
        {
            using (Console console = new Console())
            {
                // A setting is turned on before saving, so the import can be shown to bring back
                // settings and not just the name.
                PatchBiz.AgentBehaviors.DeviceControl stored = (PatchBiz.AgentBehaviors.DeviceControl)AgentBehavior.GetNewBehavior(AgentBehaviorType.DeviceControl);
                stored.Name = "Lab devices";
                stored.OwnerID = console.Main.User.ID;
                stored.ProtectLowLevelDiskAccess = true;
                Assert.True(stored.Save());
                // A GUID in the name keeps the file unique for each run.
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "secconfig-" + Guid.NewGuid().ToString("N") + ".xml");

                console.Select(Console.My, "DeviceControl.SettingsNodeName");
                // Export and Import run as tree commands on the selected folder; each opens a file
                // dialog that is answered with the same path.
                Dialogs.Answer(() => console.Tool.treeListControl.ExecuteCommand("MenuItem.Export"), Dialogs.File(file));
                // The configuration is deleted from the core directly, so only the file can bring
                // it back.
                stored.Delete();
                Dialogs.Answer(() => console.Tool.treeListControl.ExecuteCommand("MenuItem.Import"), Dialogs.File(file));
                System.IO.File.Delete(file);

                Assert.Equal(new[] { "Lab devices" }, console.Rows);
                // The imported configuration is read from the core, not the list, to show that its
                // setting survived.
                Assert.True(((PatchBiz.AgentBehaviors.DeviceControl)AgentBehavior.Find("Lab devices", AgentBehaviorType.DeviceControl)).ProtectLowLevelDiskAccess);
            }
        }

        // The tool's New and Properties buttons: a reboot configuration made in its sheet lists, read
        // again from the core, under the user's folder, and its sheet opened again shows what the pages set.
        [Fact]
        public void Reboot_NewConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            using (Console console = new Console())
            {
                console.Select(Console.My, "Reboot settings");
                // Two dialogs come in turn: the sheet, and after its OK, a prompt answered Yes.
                Dialogs.Answer(() => console.Click("toolStripButtonNew"), form =>
                {
                    ldPropertySheetDialog sheet = Assert.IsType<RebootSettingsForm>(form);
                    Control general = sheet.Page(typeof(GeneralPanel));
                    general.Named<ConfigurationName>("configurationName").BehaviorName = "Weekend reboot";
                    general.Named<RadioButton>("rbAlways").Checked = true;
                    general.Named<CheckBox>("checkBoxSuppressWURebootMsg").Checked = true;
                    sheet.okButton.PerformClick();
                }, Dialogs.Yes); // the prompt's message is empty: take the default one
                // A new core has no other reboot configuration, so after Refresh the list holds
                // exactly this one.
                console.Click("toolStripButtonRefresh");
                Assert.Equal(new[] { "Weekend reboot" }, console.Rows);

                console.SelectRow("Weekend reboot");
                // Answer<T> answers only a RebootSettingsForm; any other dialog would stay open
                // until the Dialogs.Seconds deadline fails the test.
                Dialogs.Answer<RebootSettingsForm>(() => console.Click("toolStripButtonProperties"), sheet =>
                {
                    Control general = sheet.Page(typeof(GeneralPanel));
                    Assert.True(general.Named<RadioButton>("rbAlways").Checked);
                    Assert.True(general.Named<CheckBox>("checkBoxSuppressWURebootMsg").Checked);
                    // Cancel leaves the stored configuration as it was saved.
                    sheet.cancelButton.PerformClick();
                });
            }
        }
    
        // Product firewall (general page's file sharing in trusted scopes).
        [Fact]
        public void ProductFirewall_ConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            // RoundTrip creates the configuration under My, flips the named check box on the given
            // page, saves, and checks that the reopened sheet shows the flipped value.
            using (Console console = new Console())
                console.RoundTrip<Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallForm>("CyviViaFirewall.SettingsNodeName", typeof(Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages.GeneralSettingsPanel), "checkBoxAllowFileSharingTrusted", "Office firewall");
        }

        // Application control (whitelisting page's executable lock).
        [Fact]
        public void ApplicationControl_ConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            // The Type overload reaches the page through the property sheet's Page lookup.
            using (Console console = new Console())
                console.RoundTrip<Hips.hipsps>("Hips.SettingsNodeName", typeof(Hips.HipsBehaviors.WhitelistingPanel), "checkBoxScripts", "Office application control");
        }

        // Endpoint security (general page's Start menu shortcut) on a core made from the shipped schema: its policy
        // page lists the core's default device control, application control, product firewall and privilege management
        // configurations.
        [Fact]
        public void EndpointSecurity_ConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            using (Console console = new Console())
                console.RoundTrip<Tools.SecurityConfig.EndpointSecurity.EndpointSecurityForm>("EndpointSecurity.SettingsNodeName", typeof(Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.GeneralSettingsPanel), "checkBoxShowStartMenuShortcut", "Office endpoint");
        }

        // An endpoint security configuration's patching page loaded again lists each saved trusted site once (the list
        // it saves).
        [Fact]
        public void EndpointSecurity_PatchingPageLoadedAgain_ShowsEachTrustedSiteOnce()
        {
            using (Console console = new Console())
            {
                // The count starts at -1 so that an answer which never ran cannot pass as a count.
                int shown = -1;
                console.Select(Console.My, "EndpointSecurity.SettingsNodeName");
                Dialogs.Answer<Tools.SecurityConfig.EndpointSecurity.EndpointSecurityForm>(() => console.Click("toolStripButtonNew"), sheet =>
                {
                    var page = (Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.IntermediatePatchingPanel)sheet.Page(typeof(Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.IntermediatePatchingPanel));
                    // The site is put straight into the behavior held by the page's private
                    // manager field pm, without going through the page's controls.
                    page.Field<Tools.SecurityConfig.EndpointSecurity.EndpointSecurityManager>("pm").agentBehavior.IntermediatePatchingTrustedSites =
                        new System.Collections.Generic.List<PatchBiz.AgentBehaviors.LocationCondition> { new PatchBiz.AgentBehaviors.LocationCondition(PatchBiz.AgentBehaviors.ConditionType.HOST_NAME, "updates.example.com") };
                    // The page is loaded twice: the second load has to replace the list rather
                    // than add the site again, so the count stays 1.
                    page.OnLoad();
                    page.OnLoad();
                    shown = page.Field<Tools.SecurityConfig.LocationConditionsControl>("trustedSitesControl").GetConditionsFromList().Count;
                    // Cancel keeps this unsaved configuration out of the core.
                    sheet.cancelButton.PerformClick();
                });
                Assert.Equal(1, shown);
            }
        }

        // A new endpoint security configuration's policy page lists the core's
        // device control, application control, product firewall and privilege management configurations by name.
        [Fact]
        public void EndpointSecurity_PolicyPageListsTheConfigurationsByName()
        {
            using (Console console = new Console())
            {
                console.Select(Console.My, "EndpointSecurity.SettingsNodeName");
                Dialogs.Answer<Tools.SecurityConfig.EndpointSecurity.EndpointSecurityForm>(() => console.Click("toolStripButtonNew"), sheet =>
                {
                    Control policy = sheet.Page(typeof(Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.SecurityPolicyPanel));
                    // Names and combo boxes pair up in order: each combo shows the core's default
                    // configuration of its kind.
                    Assert.Equal(new[] { "Device control", "Application control settings", "Firewall", "Privilege management settings" },
                        new[] { "comboBoxDeviceControlConfigs", "comboBoxHIPSConfigs", "comboBoxCyviViaFirewallConfigs", "comboBoxAMConfigs" }.Select(c => policy.Named<ComboBox>(c).Text));
                    sheet.cancelButton.PerformClick();
                });
            }
        }

        // A privilege management configuration imported from its editor's file (its agent installer in a
        // folder under ldlogon\HIPS\PrivilegeManagement) is saved from its sheet, lists, and reopens with its name,
        // folder and the file's content.
        [Fact]
        public void PrivilegeManagement_ConfigurationImportedFromAFile_ReopensWithIt()
        {
            using (Console console = new Console())
            {
                // An installer file is written in a folder agent-1 under the core's ldlogon
                // HIPS\PrivilegeManagement path; the import page names that folder by its last
                // part.
                string setup = System.IO.Path.Combine(CyviVia.ManagementSuite.Data.DB.LDLogonPath, "HIPS", "PrivilegeManagement", "agent-1");
                System.IO.Directory.CreateDirectory(setup);
                System.IO.File.WriteAllText(System.IO.Path.Combine(setup, "ApplicationManagerAgent64.msi"), "installer");
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "privilege-" + Guid.NewGuid().ToString("N") + ".xml");
                System.IO.File.WriteAllText(file, "<Configuration><Rule Name=\"Elevate setup\"/></Configuration>");
                Type import = typeof(Tools.SecurityConfig.ApplicationManager.ImportPanel);

                console.Select(Console.My, "Privilege management settings");
                // The first answer fills the sheet and clicks the import page's only button, which
                // opens a file dialog over the sheet; the second answer fills that dialog. Answers
                // run from the message loop, so the timer still finds the file dialog while the
                // click waits.
                Dialogs.Answer(() => console.Click("toolStripButtonNew"), form =>
                {
                    ldPropertySheetDialog sheet = Assert.IsType<Tools.SecurityConfig.ApplicationManager.ValroTroSettingsForm>(form);
                    sheet.Page(import).Named<TextBox>("textBoxName").Text = "Office privileges";
                    sheet.Page(import).Named<TextBox>("textBoxSetupFolder").Text = "agent-1";
                    sheet.Page(import).Controls.OfType<Button>().Single().PerformClick();
                    sheet.okButton.PerformClick();
                }, Dialogs.File(file));
                // The file is gone before Properties, so the content checked below has to come
                // from the saved configuration.
                System.IO.File.Delete(file);
                console.Click("toolStripButtonRefresh");
                Assert.Equal(new[] { "Office privileges" }, console.Rows);

                console.SelectRow("Office privileges");
                Dialogs.Answer<Tools.SecurityConfig.ApplicationManager.ValroTroSettingsForm>(() => console.Click("toolStripButtonProperties"), sheet =>
                {
                    Assert.Equal("Office privileges", sheet.Page(import).Named<TextBox>("textBoxName").Text);
                    Assert.Equal("agent-1", sheet.Page(import).Named<TextBox>("textBoxSetupFolder").Text);
                    // _importedContent is the page's private copy of the imported file's text.
                    Assert.Equal("<Configuration><Rule Name=\"Elevate setup\"/></Configuration>", sheet.Page(import).Field<string>("_importedContent"));
                    sheet.cancelButton.PerformClick();
                });
            }
        }

        // Device control (storage page's low-level disk access).
        [Fact]
        public void DeviceControl_ConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            using (Console console = new Console())
                console.RoundTrip<DeviceControl.Settings.DeviceControlSettingsForm>("DeviceControl.SettingsNodeName", typeof(DeviceControl.Settings.StorageDevicesPanel), "checkBoxProtectLowLevelDiskAccess", "Office devices");
        }

        // Device control's shadow copy page loaded again while its unit is percent, for a size above 100 stored in another
        // unit: the page shows that size and unit.
        [Fact]
        public void DeviceControl_ShadowCopyPageLoadedAgainFromPercent_ShowsASizeAbove100InAnotherUnit()
        {
            using (Console console = new Console())
            {
                // The size and unit are copied out of the answer and checked after the dialog has
                // closed.
                decimal size = 0;
                int unit = -1;
                console.Select(Console.My, "DeviceControl.SettingsNodeName");
                Dialogs.Answer<DeviceControl.Settings.DeviceControlSettingsForm>(() => console.Click("toolStripButtonNew"), sheet =>
                {
                    var page = (DeviceControl.Settings.ShadowCopyPanel)sheet.Page(typeof(DeviceControl.Settings.ShadowCopyPanel));
                    // Unit index 0 is the percent unit the page starts from before it loads.
                    page.Named<ComboBox>("comboBoxUnits").SelectedIndex = 0;
                    PatchBiz.AgentBehaviors.DeviceControl behavior = page.Field<DeviceControl.Settings.DeviceControlSettingsPanelManager>("pm").agentBehavior;
                    // The behavior now holds 500 in unit 1. The check passes only if LoadSettings
                    // shows unit 1 with the size and does not keep it to a percent's range.
                    behavior.ShadowCopyDirMaxSize = 500;
                    behavior.ShadowCopyDirMaxSizeUnits = (PatchBiz.AgentBehaviors.DeviceControl.UnitsEnum)1;
                    page.LoadSettings();
                    size = page.Named<NumericUpDown>("numericUpDownMaxDirSize").Value;
                    unit = page.Named<ComboBox>("comboBoxUnits").SelectedIndex;
                    sheet.cancelButton.PerformClick();
                });
                Assert.Equal(500, size);
                Assert.Equal(1, unit);
            }
        }

        // Other security settings (the spyware page, which saves once the test has licensed spyware).
        [Fact]
        public void OtherSecurity_SpywareLicensed_ConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            using (Console console = new Console())
            {
                WinConsole.Global.LicenseManager.GrantForTest("Spyware");
                console.RoundTrip<Tools.SecurityConfig.OtherSecurity.OtherSecuritySettingsForm>("Other security settings", typeof(Tools.SecurityConfig.OtherSecurity.SpywarePanel), "checkBoxEnableSpyware", "Office other security");
            }
        }
    
        // Antivirus settings (general page's real-time mail protection).
        [Fact]
        public void Antivirus_ConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            using (Console console = new Console())
                console.RoundTrip<Antivirus.AntivirusSettingsForm>("GroupName.Antivirus", typeof(Antivirus.AntivirusSettings.GeneralSettingsPanel), "checkBoxEmail", "Office antivirus");
        }

        // Antivirus settings: with both restore options turned off again, the restore password asked for meanwhile is not
        // needed: the configuration saves.
        [Fact]
        public void Antivirus_RestoreOptionsTurnedOffAgain_ConfigurationSavesWithoutARestorePassword()
        {
            using (Console console = new Console())
            {
                console.Select(Console.My, "GroupName.Antivirus");
                Dialogs.Answer<Antivirus.AntivirusSettingsForm>(() => console.Click("toolStripButtonNew"), editor =>
                {
                    // Every control named configurationName in the editor gets the name, whichever
                    // page holds it.
                    foreach (Control control in editor.Controls.Find("configurationName", true))
                        ((ConfigurationName)control).BehaviorName = "No restore";
                    Control page = editor.Page(typeof(Antivirus.AntivirusSettings.QuarantineBackupPanel));
                    // The sequence checked is restore on, password required on, then restore off
                    // again.
                    page.Named<CheckBox>("checkBoxRestoreSuspiciousObj").Checked = true;
                    page.Named<CheckBox>("checkBoxRestorePwdRequired").Checked = true;
                    page.Named<CheckBox>("checkBoxRestoreSuspiciousObj").Checked = false;
                    // Answer<T> answers only this editor, so a password prompt or error box after
                    // OK would stay open and fail the test at the deadline.
                    Console.Button(editor, true).PerformClick();
                });
                console.Click("toolStripButtonRefresh");
                // The row's presence is enough to show that the save went through.
                Assert.Contains("No restore", console.Rows);
            }
        }

        // Windows firewall (its kind chosen first, saved with it; the general page's firewall switch).
        [Fact]
        public void WindowsFirewall_ConfigurationSavedFromItsSheet_ReopensWithWhatThePagesSet()
        {
            using (Console console = new Console())
            {
                // Dialogs.OK answers the kind chooser that opens before the editor, through its OK
                // button.
                console.RoundTrip<FirewallConfiguration.FirewallSettingsForm>("GroupName.WindowsFirewall", typeof(FirewallConfiguration.GeneralSettingsPanel), "checkBoxEnable", "Office Windows firewall", Dialogs.OK);
                // The kind chosen first is stored on the configuration as OSType.
                Assert.Equal("WindowsFirewall", AgentBehavior.Find("Office Windows firewall", (int)BehaviorTypeEnum.Firewall).OSType);
            }
        }

        // A Windows firewall configuration's new inbound rule, named in its rule sheet, closes the sheet on
        // OK and is listed on the inbound page.
        [Fact]
        public void WindowsFirewall_NewInboundRule_SheetClosesOnOk_AndListsTheRule()
        {
            using (Console console = new Console())
            {
                console.Select(Console.My, "GroupName.WindowsFirewall");
                // The kind chooser is answered with OK first, then the sheet.
                Dialogs.Answer(() => console.Click("toolStripButtonNew"), Dialogs.OK, form =>
                {
                    ldPropertySheetDialog sheet = Assert.IsType<FirewallConfiguration.FirewallSettingsForm>(form);
                    Control inbound = sheet.Page(typeof(FirewallConfiguration.InboundPanel));
                    // The inbound page is shown before its New button is clicked;
                    // Button.PerformClick does nothing for a button that cannot be selected, as on
                    // a hidden page.
                    sheet.SelectPanel((PanelObjectInterface.PanelObject)inbound);
                    // This nested Answer has its own timer and deadline, and it returns only once
                    // the rule sheet has closed after OK.
                    Dialogs.Answer<FirewallConfiguration.FirewallAddEditRuleForm>(() => inbound.Named<Button>("buttonNew").PerformClick(), rule =>
                    {
                        rule.Page(typeof(FirewallConfiguration.FwRuleGeneralPanel)).Named<TextBox>("textBoxBehaviorName").Text = "Web server";
                        rule.Page(typeof(FirewallConfiguration.FwRuleAddProgramPanel)).Named<RadioButton>("radioButtonAllPrograms").Checked = true;
                        Control profiles = rule.Page(typeof(FirewallConfiguration.FwRuleProfilePanel));
                        profiles.Named<RadioButton>("radioButtonAllProfiles").Checked = true;
                        profiles.Named<RadioButton>("radioButtonAllInterfaceTypes").Checked = true;
                        rule.okButton.PerformClick();
                    });
                    // The rule is read from the inbound page's list before Cancel discards the
                    // whole configuration.
                    Assert.Equal(new[] { "Web server" }, inbound.Field<ListView>("firewallVistaItems").Items.Cast<ListViewItem>().Select(i => i.Text));
                    sheet.cancelButton.PerformClick();
                });
            }
        }

        // Trusted file lists (the list's files of good reputation).
        [Fact]
        public void TrustedFileList_SavedFromItsForm_ReopensWithWhatTheFormSet()
        {
            // The trusted file list editor is not a property sheet, so the form itself serves as
            // the page, through the Func overload.
            using (Console console = new Console())
                console.RoundTrip<Tools.SecurityConfig.TrustedFileList.TrustedFileListForm>("TrustedFileList.SettingsNodeName", form => form, "chbxIncludeGoodFiles", "Office files");
        }
    }
}
