/*
 * Ties the panels of an agent behavior property sheet to one behavior object: OnLoad binds each
 * panel to a typed field, and OnOk writes the panels' state back into the behavior. OnLoad
 * snapshots the behavior's name/value list and assigns each panel in the sheet's hashtable to a
 * field by its runtime type. OnOk validates, clears and rebuilds the list, asks each bound panel
 * to save, then compares the result with the snapshot. It saves the behavior and refreshes tree
 * nodes only when something differs. Compliance behaviors read the compliance panel instead of the
 * scan panel, and its 802.1x checkbox locks the related close-timeout and network-event controls.
 * OnLoad must run before OnOk or the selection helpers, since every panel field starts out null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using System.Windows.Forms;
using Microsoft.Win32;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class AgentBehaviorPanelManager : PanelManager
    {
        #region Members
        /// <summary>
        /// Registry path under HKEY_LOCAL_MACHINE that OnOk reads; a value found there decides
        /// whether the behavior gets "true" or "false" under the key named by the next field.
        /// </summary>
        public static readonly string PatchManagementSubKey = @"SOFTWARE\CyviVia\ManagementSuite\PatchManagement";
        /// <summary>
        /// Used both as the registry value name and as the behavior key it is copied to, so the two
        /// stay identical.
        /// </summary>
        public static readonly string DisableSendGranluarStatusKey = "DisableSendGranluarStatus";

        /// <summary>
        /// Set only when the constructor receives a SettingsChildNode. After a save, OnOk refreshes
        /// it as well, unless it is the same node as the Scan and Repair or Compliance parent.
        /// </summary>
        private SettingsChildNode _alternateParentNode;
        /// <summary>
        /// Panel fields stay null until OnLoad finds a panel of the matching type in the sheet.
        /// OnOk checks some of them for null but calls others, such as the prompt, repair and MSI
        /// panels, directly, so those must always be in the sheet.
        /// </summary>
        internal GeneralSettingsPanel _generalPanel = null;
        internal ComplianceGeneralSettingsPanel _complianceGeneralPanel = null;
        private ScanSettingsPanel _scanPanel = null;
        private ComplianceSettingsPanel _compliancePanel = null;
        private RepairSettingsPanel _repairPanel = null;
        private PreRepairScriptPanel _preRepairScriptPanel = null;
        internal PatchGeneralSettings _patchGeneralSettings = null;
        internal DistributionGeneralPanel _distGeneralPanel = null;
        internal DistOfflinePanel _offlinePanel = null;
        internal DistSchedulerPanel _distSchedulerPanel = null;
        internal LinuxDistributionSchedulerPanel _linuxDistSchedulerPanel = null;
        internal PromptPanel _promptPanel = null;
        internal MessagePanel _messagePanel = null;
        private PostRepairScriptPanel _postRepairScriptPanel = null;
        internal DependenciesRepairPanel _dependenciesRepairPanel = null;
        internal MaintenanceWindowPanel _maintenanceWindowPanel = null;
        internal UserInterruptionPanel _userInterruptionPanel = null;
        private MSISettingsPanel _msiPanel = null;
        private NetworkSettingsPanel _networkPanel = null;
        private PilotSettingsPanel _pilotPanel = null;
        private ScanSchedulePanel _scanSchedulePanel = null;
        private LinuxScannerSchedulePanel _linuxScanSchedulePanel = null;
        private SpywarePanel _spywarePanel = null;
        private RepairOSXPanel _repairOSXPanel = null;
        internal FrequentScanPanel _frequientScanPanel = null;
        internal LoggedOffUserOptions _distLoggedOffUser = null;
        private Distribution.DownloadOptions _downloadOptions = null;
        private PatchFeedbackPanel _patchFeedbackPanel = null;
        /// <summary>
        /// Snapshot of the behavior's name/value list taken in OnLoad. OnOk compares the rebuilt
        /// list against it to decide whether saving is needed.
        /// </summary>
        List<NameValuePair> previousBehaviors = null;
        /// <summary>
        /// Seeded from the behavior in the constructor; OnOk counts any difference from the
        /// behavior's stored Name as a change by itself.
        /// </summary>
        string _behaviorName = "";
        AgentBehavior _ab = null;
        ldPropertySheetDialog _dialog = null;
        AgentBehaviorForm _abDialog = null;
        bool _readOnly = false;
        #endregion

        #region Properties
        public AgentBehavior agentBehavior
        {
            get { return _ab; }
            set { _ab = value; }
        }
        public ldPropertySheetDialog Dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }
        public string Name
        {
            get { return _behaviorName; }
            set { _behaviorName = value; }
        }
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }
        /// <summary>
        /// False before OnLoad has bound the compliance panel and for sheets without one, so
        /// callers need not check the panel first.
        /// </summary>
        public bool Enforce8021x
        {
            get
            {
                return _compliancePanel is not null
                    && _compliancePanel.checkBox8021x.Checked;
            }
        }

        /// <summary>
        /// Write-only shortcut to the close-timeout spinner. It needs _patchGeneralSettings bound,
        /// and the value must lie within the spinner's Minimum and Maximum or NumericUpDown throws.
        /// </summary>
        public int CloseTimeoutValue
        {
            set
            {
                _patchGeneralSettings.closeTimeoutSpinner.Value = (decimal)value;
            }
        }
        /// <summary>
        /// Exposes the picked custom group's Tag, which OnOk treats as a group idn where 0 means no
        /// group.
        /// </summary>
        public object CustomGroupTag
        {
            get { return _scanPanel.customGroup.Tag; }
        }
        public string RepairPrompt { get; set; }
        #endregion

        /// <summary>
        /// Any other node type leaves _alternateParentNode null. ab must not be null, because its
        /// Name is read at once so a later rename can be detected in OnOk.
        /// </summary>
        public AgentBehaviorPanelManager(TreeListNode alternateParentNode, AgentBehavior ab, AgentBehaviorForm abDialog)
        {
            if (alternateParentNode is SettingsChildNode)
            {
                _alternateParentNode = (SettingsChildNode)alternateParentNode;
            }

            agentBehavior = ab;
            Name = agentBehavior.Name;
            _abDialog = abDialog;
        }

        #region PanelManager Overrides
        /// <summary>
        /// Returns false and keeps the sheet open when validation fails, when no scan types are
        /// chosen, or when the save fails. Returns true after closing the dialog, with OK if a
        /// change was saved and with Cancel if nothing differed.
        /// </summary>
        public bool OnOk(Hashtable hashTable)
        {
            bool isDifferent = false;
            // Validation runs before any value is touched, so a failing panel leaves the
            // behavior's list as loaded.
            if (!ValidatePanels(hashTable))
            {
                return false;
            }

            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (_ab.Name != Name)
            {
                isDifferent = true;
            }
            // The list is rebuilt from scratch, so a key that is not added again below drops out
            // of the behavior. For example, unchecking a repair-all box removes FixNow instead of
            // storing false.
            _ab.values.Clear();
            if (_ab.BehaviorType == (int)BehaviorType.Compliance)
            {
                // Compliance behaviors store the fixed group value "-2" rather than a group chosen
                // in a picker.
                _ab.AddPair("group", "-2");
                _ab.AddPair("Compliance_RemoveAgentConfigSchedule", _compliancePanel.checkBoxRemoveAgentConfig.Checked);

                // The logged-in-user and frequency keys exist only while compliance scanning is
                // enabled; the selected combo index is turned into seconds by the form's helper.
                if (_compliancePanel.checkBoxScanCompliance.Checked)
                {
                    _ab.AddPair("Compliance_HFScanWhenUserLoggedIn", _compliancePanel.checkBoxUser.Checked);
                    _ab.AddPair("Compliance_ScanFrequency", AgentBehaviorForm.ConvertFrequencyIndexToSeconds(_compliancePanel.comboBoxFrequency.SelectedIndex));
                }

                // With network-event scanning off, neither network-event key is written; OnLoad's
                // 802.1x handling also forces this box off.
                if (_compliancePanel.checkBoxScanAfterNetworkEvent.Checked)
                {
                    _ab.AddPair("Compliance_HFScanWhenUserLoggedInIpAddr", _compliancePanel.checkBoxUserIPAddr.Checked);
                    _ab.AddPair("Compliance_ScanAfterNetworkEvent", true);
                }

                if (_compliancePanel.checkBoxRepairAllDetectedItemsCompliance.Checked)
                {
                    _ab.AddPair("FixNow", true);
                }

                _ab.AddPair("autofix", _compliancePanel.checkBoxAutoFixCompliance.Checked);
                _ab.AddPair("ComplianceScanOnFailure", _compliancePanel.checkBoxCompliance.Checked);
                _ab.AddPair("LTAScanOnFailure", _compliancePanel.checkBoxLTACheck.Checked);
                // restartnic is stored only when 802.1x is enforced. OnLoad reads it back to tick
                // the box and zero the close timeout.
                if (_compliancePanel.checkBox8021x.Checked)
                {
                    _ab.AddPair("restartnic", true);
                }
            }
            else
            {
                // The group is written only when scanning by group is selected and a group is
                // picked (Tag not 0). The Tag idn is turned into a GUID string where one can be
                // found.
                if (_scanPanel.rbScanGroup.Checked && Convert.ToInt32(_scanPanel.customGroup.Tag) != 0)
                {
                    _ab.AddPair("group", ConvertGroupIdnToGuid((int)_scanPanel.customGroup.Tag));
                }

                string scanTypes = "";
                // Scan types apply only when no group is chosen. An empty type string ends OK with
                // false before anything else is saved.
                if (! _scanPanel.rbScanGroup.Checked)
                {
                    scanTypes = _scanPanel.GetScanTypes();
                    if (scanTypes.Length == 0)
                        return false;
                    _ab.AddPair("scan", scanTypes);
                }

                // The blocked-apps group follows the same rule as the scan group: its box must be
                // checked and its Tag nonzero.
                if (_scanPanel.CustomGroupForBlockedAppsIsChecked
                    && Convert.ToInt32(_scanPanel.textBoxBlockedAppsGroup.Tag) != 0)
                {
                    _ab.AddPair("blockedAppGroup", ConvertGroupIdnToGuid((int)_scanPanel.textBoxBlockedAppsGroup.Tag));
                }

                // A checked but disabled box does not count, so FixNow is written only when the
                // option is both on and available.
                if (_scanPanel.checkBoxRepairAllDetectedItemsScan.Checked
                    && _scanPanel.checkBoxRepairAllDetectedItemsScan.Enabled)
                {
                    _ab.AddPair("FixNow", true);
                }
                _ab.AddPair("autofix", _scanPanel.checkBoxAutoFixScan.Checked);
            }

            // Only the general panel that OnLoad bound saves itself: scan behaviors use the
            // general settings panel, compliance behaviors the compliance one.
            if (_generalPanel is not null)
            {
                _generalPanel.SaveSettings();
            }

            if (_complianceGeneralPanel is not null)
            {
                _complianceGeneralPanel.SaveSettings();
            }

            // Called with no null check, so every sheet this manager drives, including compliance
            // sheets, must contain these panels.
            _promptPanel.SaveSettings();
            _messagePanel.SaveSettings();

            _repairPanel.SaveSettings();
            _preRepairScriptPanel.SaveSettings();
            _patchGeneralSettings.SaveSettings();
            if (_distGeneralPanel is not null)
                _distGeneralPanel.SaveSettings();
            if (_offlinePanel is not null)
                _offlinePanel.SaveSettings();
            _postRepairScriptPanel.SaveSettings();
            _dependenciesRepairPanel.SaveSettings();
            if (_maintenanceWindowPanel is not null)
            {
                _maintenanceWindowPanel.SaveSettings();
            }
            _userInterruptionPanel.SaveSettings();

            // The frequent scan and distribution scheduler panels commit through OnOk instead of
            // SaveSettings.
            if (_frequientScanPanel is not null)
                _frequientScanPanel.OnOk();

            if (_distSchedulerPanel is not null)
                _distSchedulerPanel.OnOk();

            if (_distLoggedOffUser is not null)
            {
                _distLoggedOffUser.SaveSettings();
            }

            if (_downloadOptions is not null)
            {
                _downloadOptions.SaveSettings();
            }

            if (_linuxDistSchedulerPanel is not null)
                _linuxDistSchedulerPanel.SaveSettings();

            if (_linuxScanSchedulePanel is not null)
                _linuxScanSchedulePanel.SaveSettings();

            // MSI panel values are written straight into the behavior; the user name is stored as
            // plain text.
            _ab.AddPair("OriginalMSILocation", _msiPanel.textBoxOriginalPackageLocation.Text);
            _ab.AddPair("Username", _msiPanel.textBoxUsername.Text);
            //
            // Even if the User has not explicitly changed the password,
            // Just save the conversion back to a Binary array
            //
            if (_msiPanel.textBoxPassword.Text.CompareTo(DataStrings.DecryptNotAvailable) == 0 && !_msiPanel.bPasswordChanged
                && _msiPanel.textBoxPassword.Tag is not null)
            {
                // The box still shows the DecryptNotAvailable placeholder and was not edited, so
                // the Tag holds the stored value. It is written back as-is instead of encrypting
                // the placeholder text.
                _ab.AddPair("Password", _msiPanel.textBoxPassword.Tag.ToString());
            }
            else
            {
                // Any edited or readable text is encrypted again through AddPairEncrypted, even
                // when its content is unchanged.
                _ab.AddPairEncrypted("Password", _msiPanel.textBoxPassword.Text);
            }
            // Booleans in this part are stored as the strings "true" and "false".
            _ab.AddPair("ignoreoverwriteoem", _msiPanel.checkBoxIgnoreOverwriteOem.Checked ? "true" : "false");

            // The run-as user and its password are written only when a user name is entered. An
            // empty name leaves both keys out of the rebuilt list.
            if (_msiPanel.textBoxRunAsUser.Text.Length > 0)
            {
                _ab.AddPair("RunAsUser", _msiPanel.textBoxRunAsUser.Text);
                //
                // Even if the User has not explicitly changed the password,
                // Just save the conversion back to a Binary array
                //
                if (_msiPanel.textBoxRunAsPassword.Text.CompareTo(DataStrings.DecryptNotAvailable) == 0 && !_msiPanel.bRunAsPasswordChanged)
                {
                    //
                    // Save the original Binary array back to the agent behavior string
                    //
                    _ab.AddPair("RunAsPassword", _msiPanel.textBoxRunAsPassword.Tag.ToString());
                }
                else
                {
                    _ab.AddPairEncrypted("RunAsPassword", _msiPanel.textBoxRunAsPassword.Text);
                }
            }

            // The network panel adds its own pairs to the behavior; the pilot and scan schedule
            // panels do the same when present.
            _networkPanel.SaveSettings(_ab);

            if (_pilotPanel is not null)
            {
                _pilotPanel.SaveSettings(_ab);
            }

            if (_scanSchedulePanel is not null)
            {
                _scanSchedulePanel.SaveSettings(_ab);
            }

            if (_repairOSXPanel is not null)
            {
                _repairOSXPanel.SaveSettings();
            }

            // The feedback keys are stored as strings, and TelemetryTracking later reads these
            // same keys back from the list.
            if (_patchFeedbackPanel is not null)
            {
                _ab.AddPair("EnablePatchFeedback", _patchFeedbackPanel.checkBoxEnablePatchUserFeedback.Checked ? "true" : "false");
                _ab.AddPair("PatchFeedbackHideUI", _patchFeedbackPanel.checkBoxPatchUserFeedbackHideUI.Checked ? "true" : "false");
                _ab.AddPair("PatchFeedbackReportGoodApps", _patchFeedbackPanel.checkBoxReportGoodApps.Checked ? "true" : "false");
                // The spinner's decimal is stored as text; for example, a value of 30 becomes
                // "30".
                _ab.AddPair("PatchFeedbackGoodAppsTimeout", _patchFeedbackPanel.numericUpDownTimeoutGoodPatches.Value.ToString());
            }

            // If the key is missing, the flag is written as "false". If the key exists but the
            // value is absent, no pair is added. A value of 1 gives "true"; any other integer
            // gives "false".
            using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(PatchManagementSubKey))
            {
                if (subKey is not null)
                {
                    object regValue = subKey.GetValue(DisableSendGranluarStatusKey);
                    if (regValue is not null)
                    {
                        int result = (int)regValue;
                        if (result == 1)
                        {
                            _ab.AddPair(DisableSendGranluarStatusKey, "true");
                        }
                        else
                        {
                            _ab.AddPair(DisableSendGranluarStatusKey, "false");
                        }
                    }
                }
                else
                {
                    _ab.AddPair(DisableSendGranluarStatusKey, "false");
                }
            }
            // An empty Guid marks a behavior not yet stored. The flag is passed to each node
            // refresh together with the behavior.
            bool CreateMode = String.IsNullOrEmpty(_ab.Guid);
            // An ID of -1 also counts as a change. The list comparison is against the OnLoad
            // snapshot, which Clear did not affect because it is a separate list.
            isDifferent = isDifferent || _ab.ID == -1 || AgentBehavior.BehaviorListsAreDifferent(_ab.values, previousBehaviors);
            // Scan behaviors also count a change in the default flag or the owner. Compliance
            // behaviors count only an owner change, since they have no general settings panel.
            if (_ab.BehaviorType != (int)BehaviorType.Compliance)
            {
                isDifferent = isDifferent || _generalPanel.OriginalMakeDefault != _generalPanel.MakeDefault;
                isDifferent = isDifferent || _generalPanel.OriginalConsoleUserIdn != _ab.OwnerID;
            }
            else
            {
                isDifferent = isDifferent || _complianceGeneralPanel.OriginalConsoleUserIdn != _ab.OwnerID;
            }

            // Starts true so the unchanged path needs no save call.
            bool saved = true;
            if (isDifferent)
            {
                // Compliance behaviors have no general panel, so they are saved with the default
                // flag false.
                saved = _ab.Save(_generalPanel is not null ? _generalPanel.MakeDefault : false);

                // Refresh the proper parent node.
                SettingsChildNode parent = ScanAndRepairNode.NodeInstance;
                if (_ab.BehaviorType == (int)BehaviorType.Compliance)
                {
                    parent = ComplianceNode.NodeInstance;
                }
                // NodeInstance can be null, in which case no parent refresh happens.
                if (parent is not null)
                {
                    parent.Refresh(CreateMode, _ab);
                }

                // If a different parent node was passed in, refresh that one too.
                if (_alternateParentNode is not null && _alternateParentNode != parent)
                {
                    _alternateParentNode.Refresh(CreateMode, _ab);
                }

                // The cursor is restored before the dialog closes or the error box appears.
                System.Windows.Forms.Cursor.Current = oldCursor;
                if (saved)
                {
                    // Telemetry is sent only after a successful save, once the dialog has closed
                    // with OK.
                    Dialog.DialogResult = DialogResult.OK;
                    Dialog.Close();
                    TelemetryTracking();
                    return true;
                }

                // On failure the dialog stays open, and the message includes the behavior's
                // LastErrorMessage so the user can retry.
                StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.BehaviorSaveFailed"),
                    PatchResources.GetString("GroupName.ScanAndRepair"), _ab.LastErrorMessage),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return false;
            }
                
            // Nothing differed: the dialog closes with Cancel and no save or telemetry happens,
            // but OnOk still reports success.
            Dialog.DialogResult = DialogResult.Cancel;
            Dialog.Close();
            return true;
        }

        /// <summary>
        /// Reads the feedback keys back from the saved list. A missing key gives null, and
        /// Convert.ToBoolean on a null string returns false, so a sheet without the feedback panel
        /// reports Disabled, with a null timeout entry.
        /// </summary>
        private void TelemetryTracking()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["Distribution and Patch"] = _ab.Name;

            string EnablePatchFeedback = _ab.values.Find(v => v.Name == "EnablePatchFeedback")?.Val;

            string PatchFeedbackHideUI = _ab.values.Find(v => v.Name == "PatchFeedbackHideUI")?.Val;
            dict["PatchFeedbackHideUI"] = Convert.ToBoolean(PatchFeedbackHideUI) ? Telemetry.FunctionalityAction.Enabled.ToString() : Telemetry.FunctionalityAction.Disabled.ToString();

            string PatchFeedbackReportGoodApps = _ab.values.Find(v => v.Name == "PatchFeedbackReportGoodApps")?.Val;
            dict["PatchFeedbackReportGoodApps"] = Convert.ToBoolean(PatchFeedbackReportGoodApps) ? Telemetry.FunctionalityAction.Enabled.ToString() : Telemetry.FunctionalityAction.Disabled.ToString();

            string PatchFeedbackGoodAppsTimeout = _ab.values.Find(v => v.Name == "PatchFeedbackGoodAppsTimeout")?.Val;
            dict["PatchFeedbackGoodAppsTimeout"] = PatchFeedbackGoodAppsTimeout;

            Telemetry.TrackEvent(Telemetry.Component.Console, Telemetry.Functionality.PatchDistribution, Convert.ToBoolean(EnablePatchFeedback) ? Telemetry.FunctionalityAction.Enabled : Telemetry.FunctionalityAction.Disabled, dict);
        }

        /// <summary>
        /// Negative idns are returned as their decimal text without a lookup; for example, -3 gives
        /// "-3". Other idns are looked up with ECustomGroup.Find and replaced by that group's Guid.
        /// If no group is found, the text is used; for example, 17 with no group gives "17".
        /// </summary>
        private string ConvertGroupIdnToGuid(int groupIdn)
        {
            string guid = groupIdn.ToString();

            if (groupIdn < 0)
            {
                return guid;
            }

            ECustomGroup group = ECustomGroup.Find(groupIdn);
            if (group is not null)
            {
                return group.Guid;
            }

            return guid;
        }

        /// <summary>
        /// Applying is not supported, so this does nothing and returns false.
        /// </summary>
        public bool OnApply(Hashtable hashTable)
        {
            return false;
        }

        public bool OnLoad(Hashtable hashTable)
        {
            // The copy is a new list holding the same pair objects, so clearing and refilling
            // _ab.values in OnOk leaves this snapshot intact.
            previousBehaviors = new List<NameValuePair>(_ab.values);

            // The first matching type check wins, so order matters only if one panel type derives
            // from another listed here. A second panel of the same type would replace the first.
            foreach (PanelObject panel in hashTable.Values)
            {
                if (panel is GeneralSettingsPanel)
                {
                    _generalPanel = panel as GeneralSettingsPanel;
                }
                else if (panel is ComplianceGeneralSettingsPanel)
                {
                    _complianceGeneralPanel = panel as ComplianceGeneralSettingsPanel;
                }
                else if (panel is ScanSettingsPanel)
                {
                    _scanPanel = panel as ScanSettingsPanel;
                }
                else if (panel is ComplianceSettingsPanel)
                {
                    _compliancePanel = panel as ComplianceSettingsPanel;
                }
                else if (panel is RepairSettingsPanel)
                {
                    _repairPanel = panel as RepairSettingsPanel;
                }
                else if (panel is PreRepairScriptPanel)
                {
                    _preRepairScriptPanel = panel as PreRepairScriptPanel;
                }
                else if (panel is PatchGeneralSettings)
                {
                    _patchGeneralSettings = panel as PatchGeneralSettings;
                }
                else if (panel is DistributionGeneralPanel)
                {
                    _distGeneralPanel = panel as DistributionGeneralPanel;
                }
                else if (panel is DistOfflinePanel)
                {
                    _offlinePanel = panel as DistOfflinePanel;
                }
                else if (panel is PromptPanel)
                {
                    _promptPanel = panel as PromptPanel;
                }
                else if (panel is MessagePanel)
                {
                    _messagePanel = panel as MessagePanel;
                }
                else if (panel is PostRepairScriptPanel)
                {
                    _postRepairScriptPanel = panel as PostRepairScriptPanel;
                }
                else if (panel is DependenciesRepairPanel)
                {
                    _dependenciesRepairPanel = panel as DependenciesRepairPanel;
                }
                else if (panel is MaintenanceWindowPanel)
                {
                    _maintenanceWindowPanel = panel as MaintenanceWindowPanel;
                }
                else if (panel is UserInterruptionPanel)
                {
                    _userInterruptionPanel = panel as UserInterruptionPanel;
                }
                else if (panel is MSISettingsPanel)
                {
                    _msiPanel = panel as MSISettingsPanel;
                }
                else if (panel is NetworkSettingsPanel)
                {
                    _networkPanel = panel as NetworkSettingsPanel;
                }
                else if (panel is PilotSettingsPanel)
                {
                    _pilotPanel = panel as PilotSettingsPanel;
                }
                else if (panel is ScanSchedulePanel)
                {
                    _scanSchedulePanel = panel as ScanSchedulePanel;
                }
                else if (panel is LinuxScannerSchedulePanel)
                {
                    _linuxScanSchedulePanel = panel as LinuxScannerSchedulePanel;
                }
                else if (panel is RepairOSXPanel)
                {
                    _repairOSXPanel = panel as RepairOSXPanel;
                }
                else if (panel is DistSchedulerPanel)
                {
                    _distSchedulerPanel = panel as DistSchedulerPanel;
                }
                else if (panel is FrequentScanPanel)
                {
                    _frequientScanPanel = panel as FrequentScanPanel;
                }
                else if (panel is LoggedOffUserOptions)
                {
                    _distLoggedOffUser = panel as LoggedOffUserOptions;
                }
                else if (panel is Distribution.DownloadOptions)
                {
                    _downloadOptions = panel as Distribution.DownloadOptions;
                }
                else if (panel is PatchFeedbackPanel)
                {
                    _patchFeedbackPanel = panel as PatchFeedbackPanel;
                }
                else if (panel is LinuxDistributionSchedulerPanel)
                {
                    _linuxDistSchedulerPanel = panel as LinuxDistributionSchedulerPanel;
                }
            }

            //if we are in Compliance mode - handle the UI a bit differently.
            if (_ab.BehaviorType == (int)BehaviorType.Compliance)
            {
                // Compliance sheets need the compliance and patch general settings panels bound
                // here, since both are used without null checks.
                Dialog.SheetTitle = PatchResources.GetString("Caption.ComplianceSettings");

                // A stored restartnic zeroes the close timeout before the checkbox is synced, so
                // loading an 802.1x behavior does not trigger the nonzero-timeout warning in
                // Update8021xImpactedControls.
                if (agentBehavior.GetBool("restartnic"))
                {
                    CloseTimeoutValue = 0;
                }

                _compliancePanel.checkBox8021x.Checked = agentBehavior.GetBool("restartnic");
                Update8021xImpactedControls();
            }

            if (_pilotPanel is not null)
            {
                // Calls the pilot checkbox handler with null arguments so the dependent controls
                // match the loaded state.
                _pilotPanel._cbPilot_CheckedChanged(null, null);
            }

            return true;
        }

        /// <summary>
        /// Closes without touching the behavior, so values changed by the panels during editing are
        /// not written back.
        /// </summary>
        public bool OnCancel(Hashtable hashTable)
        {
            Dialog.DialogResult = DialogResult.Cancel;
            Dialog.Close();
            return true;
        }

        //checks each panel in panels to make sure no validation is required.
        private bool ValidatePanels(Hashtable panels)
        {
            // Stops at the first panel whose ValidateInput fails and shows it. Panels that are not
            // AgentBehaviorBasePanel are skipped. Hashtable order is not insertion order, so which
            // failing panel is shown first is not fixed.
            foreach (PanelObject panel in panels.Values)
            {
                if (panel is AgentBehaviorBasePanel)
                {
                    if (!((AgentBehaviorBasePanel)panel).ValidateInput())
                    {
                        this.SelectPanel(panel);
                        return false;
                    }
                }
            }
            return true;
        }

        private void MakeReadOnly(Hashtable hashTable)
        {
            _abDialog.MakeReadOnly();
            foreach (PanelObject panel in hashTable.Values)
            {
                foreach (System.Windows.Forms.Control control in panel.Controls)
                {
                    control.Enabled = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns null when no panel needs attention; "first" follows the hashtable's enumeration
        /// order.
        /// </summary>
        public AgentBehaviorBasePanel GetFirstAttentionRequiredPanel(Hashtable panels)
        {
            foreach (PanelObject panel in panels.Values) 
            {
                if ( panel is AgentBehaviorBasePanel )
                {
                    if( (panel as AgentBehaviorBasePanel).AttentionRequired() )
                    {
                        return panel as AgentBehaviorBasePanel;
                    }
                }
            }
            return null;
        }

        public void SelectPanel(PanelObject panel)
        {
            _abDialog.SelectPanel(panel);
        }

        /// <summary>
        /// General picks whichever general panel is bound and does nothing if neither is. Other
        /// cases pass their field even when it is still null, and unlisted values do nothing.
        /// </summary>
        public void SelectPanel(AgentBehaviorForm.Panels panel)
        {
            switch (panel)
            {
                case AgentBehaviorForm.Panels.General:
                    if (_generalPanel is not null)
                    {
                        _abDialog.SelectPanel(_generalPanel);
                    }
                    else if (_complianceGeneralPanel is not null)
                    {
                        _abDialog.SelectPanel(_complianceGeneralPanel);
                    }

                    return;
                case AgentBehaviorForm.Panels.Scan:
                    _abDialog.SelectPanel(_scanPanel);
                    break;
                case AgentBehaviorForm.Panels.Repair:
                    _abDialog.SelectPanel(_repairPanel);
                    break;
                case AgentBehaviorForm.Panels.Advanced:
                    _abDialog.SelectPanel(_msiPanel);
                    break;
                case AgentBehaviorForm.Panels.Network:
                    _abDialog.SelectPanel(_networkPanel);
                    break;
                case AgentBehaviorForm.Panels.Pilot:
                    _abDialog.SelectPanel(_pilotPanel);
                    break;
                case AgentBehaviorForm.Panels.ScanSchedule:
                    _abDialog.SelectPanel(_scanSchedulePanel);
                    break;
                case AgentBehaviorForm.Panels.RepairOSX:
                    _abDialog.SelectPanel(_repairOSXPanel);
                    break;
                case AgentBehaviorForm.Panels.Compliance:
                    _abDialog.SelectPanel(_compliancePanel);
                    break;
                case AgentBehaviorForm.Panels.MaintenanceWindow:
                    _abDialog.SelectPanel(_maintenanceWindowPanel);
                    break;
                case AgentBehaviorForm.Panels.UserInterruption:
                    _abDialog.SelectPanel(_userInterruptionPanel);
                    break;
                case AgentBehaviorForm.Panels.PatchFeedback:
                    _abDialog.SelectPanel(_patchFeedbackPanel);
                    break;
            }
        }

        /// <summary>
        /// Needs the message panel bound by OnLoad.
        /// </summary>
        public string GetSoftwareDistUserMessage()
        {
            return _messagePanel.GetCurrentMessageText();
        }

        /// <summary>
        /// Does nothing without a compliance panel. With 802.1x enforced, it forces automatic
        /// closing, turns off the network-event options, shows the default box seeded from the
        /// behavior, and zeroes the timeout. For example, a checked box with the spinner at 60
        /// shows the warning, then sets the spinner to 0 and disables it.
        /// </summary>
        public void Update8021xImpactedControls()
        {
            if (_compliancePanel is null)
            {
                return;
            }
            if(Enforce8021x)
            {
                _patchGeneralSettings.rbRequireUserInputBeforeClosing.Checked = false;
                _patchGeneralSettings.rbAutomaticallyCloseAfterTimeout.Checked = true;

                _compliancePanel.checkBoxScanAfterNetworkEvent.Checked = false;
                _compliancePanel.checkBoxUserIPAddr.Checked = false;

                _compliancePanel.defaultSettingCheck.Visible = true;
                _compliancePanel.defaultSettingCheck.Checked = agentBehavior.Default;

                //show a warnning message
                if (_patchGeneralSettings.rbAutomaticallyCloseAfterTimeout.Enabled &&
                    _patchGeneralSettings.rbAutomaticallyCloseAfterTimeout.Checked &&
                    (_patchGeneralSettings.closeTimeoutSpinner.Value > 0))
                {
                    string msg = PatchResources.GetString("Warnning.CloseAfterTimeout");
                    StyledMessageBox.Show(msg,
                                          PatchResources.GetString("Patch.PatchManager"),
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Asterisk,
                                          MessageBoxDefaultButton.Button1);
                }
                _patchGeneralSettings.closeTimeoutSpinner.Value = 0;
            }
            else
            {
                // With 802.1x off, the default box is hidden and cleared, so MakeDefault below
                // reports false.
                _compliancePanel.defaultSettingCheck.Visible = false;
                _compliancePanel.defaultSettingCheck.Checked = false;
            }

            // Enabled states follow the checkbox alone, so unchecking re-enables these controls
            // but does not restore their earlier values.
            _patchGeneralSettings.rbRequireUserInputBeforeClosing.Enabled = !_compliancePanel.checkBox8021x.Checked;
            _compliancePanel.checkBoxScanAfterNetworkEvent.Enabled = !_compliancePanel.checkBox8021x.Checked;
            _compliancePanel.checkBoxUserIPAddr.Enabled = !_compliancePanel.checkBox8021x.Checked;
            _patchGeneralSettings.closeTimeoutSpinner.Enabled = !_compliancePanel.checkBox8021x.Checked;
        }

        /// <summary>
        /// True only with 802.1x enforced and the default box ticked. OnOk saves with the general
        /// panel's MakeDefault instead, not with this property.
        /// </summary>
        public bool MakeDefault
        {
            get
            {
                return Enforce8021x && _compliancePanel.defaultSettingCheck.Checked;
            }
        }
    }
}
