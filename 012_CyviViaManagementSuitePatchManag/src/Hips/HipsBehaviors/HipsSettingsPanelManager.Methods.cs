/*
 * Carries the dialog actions for the settings pages of a host-intrusion profile held in a
 * HipsState. OnLoad sorts the page panels it receives by type into fields, and it must run before
 * OnApply, OnOk or SaveOptionsToDB, since those read the fields directly. OnOk chains the steps:
 * it checks the name through OnApply, asks for confirmation when protection is off or learn mode
 * has no auto-learn limit, and validates the name. It then copies every panel value into the
 * shared HipsState and saves it, closes the dialog, and refreshes the tree nodes that show the
 * profile. The class also writes an INI section through the Win32 profile API and rewrites the
 * file line by line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchBiz;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
    public class HipsSettingsPanelManager : PanelManager
	{
        #region Data Members
        private ldPropertySheetDialog _dialog;
        public ArrayList commandList;
        private FileProtectionRulesPanel _protectionPanel;
        private GeneralSettingsPanel _generalPanel;
        private ApplicationProtectionPanel _appProtectionPanel;
        private AppProtectionAdvancedPanel _appProtectionAdvancedPanel;
        private WhitelistingPanel _whitelistingPanel;
        private WhitelistingAdvancedPanel _whitelistingAdvancedPanel;
        public Hashtable certsList;
        private SettingsChildNode _alternateParentNode;
        private string cfgname = "";
        /// <summary>
        /// This default instance is replaced by the constructor's argument, and every save writes
        /// into that shared object.
        /// </summary>
        private HipsState m_hipsState = new HipsState();
        private bool _saveSucceeded;
        
        public HipsState hipsState
        {
            get { return this.m_hipsState; }
        }

        public ldPropertySheetDialog Dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }
        #endregion

        /// <summary>
        /// The alternate parent is kept only when it is a SettingsChildNode; any other node type
        /// leaves the field null, so OnOk skips refreshing it.
        /// </summary>
        public HipsSettingsPanelManager(TreeListNode alternateParentNode, HipsState hs)
        {
            if (alternateParentNode is SettingsChildNode)
            {
                _alternateParentNode = (SettingsChildNode)alternateParentNode;
            }

            this.m_hipsState = hs;
            Name = m_hipsState.Name;
            commandList = new ArrayList();
            certsList = new Hashtable();
        }

        public string Name
        {
            get
            {
                return cfgname;
            }
            set
            {
                cfgname = value;
            }
        }

        /// <summary>
        /// WritePrivateProfileSection replaces the whole named section of an INI file with the
        /// zero-separated key=value strings in the byte buffer.
        /// </summary>
        [DllImport("kernel32")]
        private static extern bool WritePrivateProfileSection(string lpAppName, byte[]lpString, string lpFileName);        
        /// <summary>
        /// Matches by prefix: a key counts when it is non-empty and starts with keyText. A failure
        /// while reading one entry is skipped, and the scan goes on. An empty table returns false.
        /// </summary>
        public bool IsIteminKey(string keyText)
        {
            string targetkey="";
            IDictionaryEnumerator d = certsList.GetEnumerator();
            while (d.MoveNext())
            {
                try
                {
                    targetkey = d.Key.ToString();
                    if ((targetkey.Length > 0) && (targetkey.StartsWith(keyText)))
                        return true;
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a buffer of twice the string length plus one, copies the encoded bytes to its
        /// front, and leaves the rest zero. For "ab", the buffer has 5 bytes: the encoded 'a' and
        /// 'b', then zeros. An empty string gives a single zero byte.
        /// </summary>
        static private byte[] GetBytesFromString(string strValue)
        {
            int mEltLength = 0;
            CultureInfo ci = PatchResources.GetCurrentCulture();
            // Both branches below choose Encoding.Default, so the culture check does not change
            // the result.
            Encoding e = Encoding.Default; 

            // calculate the length  
            mEltLength = strValue.Length * 2 + 1;

            // encoding
			if (ci.Equals(new System.Globalization.CultureInfo("ja-JP")) 
				|| ci.Equals(new System.Globalization.CultureInfo("zh-CN"))
				|| ci.Equals(new System.Globalization.CultureInfo("zh-TW")))
                e = Encoding.Default; 
            else
                e = Encoding.Default;

            // get the data bytes 
            byte[] mBytes = new byte[mEltLength];
            byte[] temp = e.GetBytes(strValue);
            temp.CopyTo(mBytes, 0);
            // The zero after the text ends the string for the Win32 call. The zero-filled tail
            // after it supplies the extra terminator that ends the section.
            mBytes[temp.Length] = 0;

            // return to user
            return mBytes;
        }

        private bool WriteConfigurationFile(string filePath)
        {
            string data="";
            // The section name joins "hips params" with the static profilename. FixIniFile then
            // strips leading digits and '=' from every line of the written file.
            WritePrivateProfileSection("hips params" + profilename, GetBytesFromString(data), filePath);
            FixIniFile(filePath);
            return true;
        }

        private bool IsBehaviorNameUnique()
        {
            // The current Name is copied into the state before asking, so the uniqueness check
            // tests the name typed in the dialog.
            bool uniqueName = true;
            // Need to first check for unique name of the behavior
            m_hipsState.Name = Name;
            uniqueName = m_hipsState.IsTitleUnique();
            return uniqueName;
        }

        public bool IsHipsEnabled()
        {
            return _appProtectionPanel.HipsEnabled;
        }

        /// <summary>
        /// KeyOverride dialogs may have no whitelist panel, so the saved mode stands in for the
        /// checkbox there.
        /// </summary>
        public bool IsWhiteListEnabled()
        {
            if (_whitelistingPanel != null)
                return _whitelistingPanel.WhiteListEnabled;

            // If we don't have whitelist panel, use the configuration.  This is for the KeyOverrides because they don't have all the settings
            return m_hipsState.WhiteListMode != SecurityConfiguration.ProtectionMode.Off;
        }

        /// <summary>
        /// Any step that returns false leaves the dialog open and saves nothing. Once
        /// SaveOptionsToDB succeeds, the dialog closes before the tree refresh and telemetry.
        /// </summary>
        public bool OnOk(Hashtable hashTable)
        {
            if (!OnApply(hashTable))
                return false;

            // if we have no protection, we may want to confirm selection with the user
            if (!_appProtectionPanel.checkBoxEnableHips.Checked && !_whitelistingPanel.checkBoxEnableWhiteList.Checked)
            {
                DialogResult result = StyledMessageBox.Show(
                    PatchResources.GetString("HIPS.NoProtectionWarning"),
                    PatchResources.GetString("BehaviorTypeEnum.Hips"),
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);

                // If they cancel, we cancel managing this dialog
                if (result != DialogResult.OK)
                    return false;
            }

            // if we're in learn and they don't want to auto-enable, make sure they know what they are doing
            if (_whitelistingPanel.checkBoxEnableWhiteList.Checked &&
                _whitelistingAdvancedPanel.WhitelistMode.SelectedMode == SecurityConfiguration.ProtectionMode.Learn &&
                !_whitelistingAdvancedPanel.WhitelistMode.UseAutoLearnDays)
            {
                DialogResult result = StyledMessageBox.Show(
                    PatchResources.GetString("HIPS.AutoLearnDaysWarning"),
                    PatchResources.GetString("BehaviorTypeEnum.Hips"),
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);

                // If they cancel, we cancel managing this dialog
                if (result == DialogResult.Cancel)
                    return false;
            }

            // Validate the name in the general panel
            string error = "";
            if (!_generalPanel.configurationName.ValidateName(out error))
                return false;

            // Captured before saving: a state with an ID of zero or less is treated as new when
            // the tree nodes refresh.
            bool isInsert = m_hipsState.ID <= 0;

            SaveOptionsToDB();
            // SaveOptionsToDB reports failure only through this flag, after it has already shown
            // the error to the user.
            if (!_saveSucceeded)
                return false;
            Dialog.DialogResult = DialogResult.OK;
            Dialog.Close();

            // update the appropriate node with this state info
            // build the new treenode for this profile
            if (HipsNode.NodeInstance != null)
                HipsNode.NodeInstance.Refresh(isInsert, m_hipsState);

            // The alternate parent is refreshed as well unless it is the same node as the Hips
            // root, so one node is not refreshed twice.
            if ((_alternateParentNode != null) && (_alternateParentNode != HipsNode.NodeInstance))
                _alternateParentNode.Refresh(isInsert, m_hipsState);

            TelemetryTracking(Telemetry.FunctionalityAction.Save);

            return true;
        }

        private void TelemetryTracking(Telemetry.FunctionalityAction functionalityAction)
        {
            // Failures in telemetry, including a missing general panel or behavior, are swallowed
            // so they never block OK or Cancel.
            try
            {
                Telemetry.TrackEvent(Telemetry.Component.PatchManagement, Telemetry.Functionality.HostHIPS, functionalityAction,
                    new Dictionary<string, string>() { { "Application Control Settings Name", _generalPanel.configurationName.AgentBehavior.Name }, { "Application Control", functionalityAction.ToString() } });
            }
            catch { }
        }

        public bool OnCancel(Hashtable hashTable)
        {
            Dialog.DialogResult = DialogResult.Cancel;
            Dialog.Close();

            TelemetryTracking(Telemetry.FunctionalityAction.Cancel);

            return true;
        }

        /// <summary>
        /// Only checks that the typed name is not empty or whitespace. It also stores that name in
        /// Name, which later steps use.
        /// </summary>
        public bool OnApply(Hashtable hashTable)
        {
            // The name is the one typed on the general page.
            Name = _generalPanel.configurationName.BehaviorName;
            if (Name.Trim().Length == 0)
            {
                StyledMessageBox.Show(PatchResources.GetString("Hips.config.entername"), PatchResources.GetString("Hips.alert.configerror"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }
    
        /// <summary>
        /// Strips any run of leading digits and '=' characters from each line. For example,
        /// "1=key=value" becomes "key=value" and "=x" becomes "x". The output goes to a ".tmp" file
        /// beside the original, which is then copied over it and deleted. Both the reader and the
        /// writer use the same encoding, so characters survive the round trip.
        /// </summary>
        public static void FixIniFile(string filePath)
        {
            string strLine;
            CultureInfo ci = PatchResources.GetCurrentCulture();
            Encoding e = Encoding.Default;
			if (ci.Equals(new System.Globalization.CultureInfo("ja-JP")) || ci.Equals(new System.Globalization.CultureInfo("zh-CN")) || ci.Equals(new System.Globalization.CultureInfo("zh-TW")))
                e = Encoding.Default;
            else

                e = Encoding.Default; 

            System.IO.StreamReader sr = new System.IO.StreamReader(filePath, e);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath + ".tmp", false, e);

            while ((strLine = sr.ReadLine()) != null)
            {
                strLine = strLine.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '=');
                sw.WriteLine(strLine);
            }
            sr.Close();
            sw.Close();

            System.IO.File.Copy(filePath + ".tmp", filePath, true);
            System.IO.File.Delete(filePath + ".tmp");
        }
        
        /// <summary>
        /// Panels are matched by concrete type; if two panels share a type, the one enumerated last
        /// wins. A panel of any other type is ignored.
        /// </summary>
        public bool OnLoad(Hashtable hashTable)
        {
            foreach (PanelObject panel in hashTable.Values)
            {
                if (panel is FileProtectionRulesPanel)
                    _protectionPanel = panel as FileProtectionRulesPanel;
                else if (panel is GeneralSettingsPanel)
                    _generalPanel = panel as GeneralSettingsPanel;
                else if (panel is ApplicationProtectionPanel)
                    _appProtectionPanel = panel as ApplicationProtectionPanel;
                else if (panel is AppProtectionAdvancedPanel)
                    _appProtectionAdvancedPanel = panel as AppProtectionAdvancedPanel;
                else if (panel is WhitelistingPanel)
                    _whitelistingPanel = panel as WhitelistingPanel;
                else if (panel is WhitelistingAdvancedPanel)
                    _whitelistingAdvancedPanel = panel as WhitelistingAdvancedPanel;
            }
            return true;
        }
        
        private void InitUI()
        {
        }

        /// <summary>
        ///     \brief Save the settings to the database
        /// </summary>
        private void SaveOptionsToDB()
        {
            // The flag is reset first so that a failure partway through cannot leave an earlier
            // success in place.
            _saveSucceeded = false;
            try
            {
                // get file protection rules
                if (_protectionPanel.listViewHIPSRules != null)
                {
                    ArrayList rules = new ArrayList();
                    foreach (ListViewItem lvi in _protectionPanel.listViewHIPSRules.Items)
                    {
                        // A list item whose Tag is not a FileWallRule adds a null entry to the
                        // rule list.
                        FileWallRule rule = lvi.Tag as FileWallRule;
                        rules.Add(rule);
                    }
                    m_hipsState.Filewall.Rules = rules;
                }

                // application protection
                if (IsHipsEnabled())
                    m_hipsState.HipsMode = _appProtectionAdvancedPanel.HipsMode.SelectedMode;
                else
                    m_hipsState.HipsMode = SecurityConfiguration.ProtectionMode.Off;
                // Reputation options take effect only when the checkbox is both checked and
                // enabled, so a disabled but still checked box saves as false.
                m_hipsState.RequestReputationInfo = _whitelistingPanel.checkBoxRequestFileReputation.Checked && _whitelistingPanel.checkBoxRequestFileReputation.Enabled;
                m_hipsState.BadReputationFileAsInTFL = _whitelistingPanel.chbxTreadBadReputation.Checked && _whitelistingPanel.chbxTreadBadReputation.Enabled;

                // white list
                if (IsWhiteListEnabled())
                    m_hipsState.WhiteListMode = _whitelistingAdvancedPanel.WhitelistMode.SelectedMode;
                else
                    m_hipsState.WhiteListMode = SecurityConfiguration.ProtectionMode.Off;

                m_hipsState.RestrictPhysicalAccess = _appProtectionPanel.checkBoxRestrictPhysicalDrive.Checked;
                m_hipsState.RansomwareProtection = _appProtectionPanel.checkBoxRansomwareProtection.Checked;
                m_hipsState.WhiteListExeLock = _whitelistingPanel.checkBoxWhiteListExeLock.Checked && _whitelistingPanel.checkBoxWhiteListExeLock.Enabled;

                // The startup action is chosen by position in the combo box: item 0 means no
                // action and item 1 means clean. Any other selected item means quarantine.
                if (_appProtectionPanel.comboBoxSystemStartupAction.SelectedItem == _appProtectionPanel.comboBoxSystemStartupAction.Items[0])
                {
                    // Observe mode
                    m_hipsState.ActionToTake = HipsState.ActionToTakeEnum.None;
                }
                else if (_appProtectionPanel.comboBoxSystemStartupAction.SelectedItem == _appProtectionPanel.comboBoxSystemStartupAction.Items[1])
                {
                    // Clean mode
                    m_hipsState.ActionToTake = HipsState.ActionToTakeEnum.Clean;
                }
                else
                {
                    // Quarantine
                    m_hipsState.ActionToTake = HipsState.ActionToTakeEnum.Quarantine;
                }

                // The auto-learn and auto-log values are copied even when the matching mode is
                // off, so they are kept for later.
                m_hipsState.UseAutoLearnDays = _appProtectionAdvancedPanel.HipsMode.UseAutoLearnDays;
                m_hipsState.AutoLearnDays = _appProtectionAdvancedPanel.HipsMode.AutoLearnDays;

                m_hipsState.UseAutoLogDays = _appProtectionAdvancedPanel.HipsMode.UseAutoLogDays;
                m_hipsState.AutoLogDays = _appProtectionAdvancedPanel.HipsMode.AutoLogDays;

                m_hipsState.UseWhitelistAutoLearnDays = _whitelistingAdvancedPanel.WhitelistMode.UseAutoLearnDays;
                m_hipsState.WhitelistAutoLearnDays = _whitelistingAdvancedPanel.WhitelistMode.AutoLearnDays;

                m_hipsState.UseWhitelistAutoLogDays = _whitelistingAdvancedPanel.WhitelistMode.UseAutoLogDays;
                m_hipsState.WhitelistAutoLogDays = _whitelistingAdvancedPanel.WhitelistMode.AutoLogDays;



                m_hipsState.TreatScriptsAsExecutable = _whitelistingPanel.checkBoxScripts.Checked;

                // save to the database
                m_hipsState.Save(_generalPanel.MakeDefault);
                _saveSucceeded = true;
            }
            catch (Exception ex)
            {
                StyledMessageBox.Show(ex.Message, PatchResources.GetString("AgentSettings.Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                RollingLog.Log("HipSettingsPanelManagerState.SaveOptionsToDB failed: " + ex.ToString());
            }
        }
        /// <summary>
        /// Shared by every instance and never assigned here, so the section name stays "hips
        /// params" plus an empty string.
        /// </summary>
        static private string profilename="";
    }
}
