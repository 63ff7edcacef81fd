/*
 * Coordinates the property-sheet panels that edit one firewall agent behavior and turns their
 * contents into a saved record. OnLoad picks the general settings, trusted scope and rules panels
 * out of the hashtable it is given. OnOk then validates, empties the behavior's values, has each
 * panel write into the shared behavior object, rebuilds the rule list from the rules list view,
 * saves, refreshes the tree nodes and closes the dialog. OnOk and SelectPanel use the panel fields
 * that OnLoad fills, so OnLoad has to run first. Cancelling and a successful save both close the
 * dialog held in Dialog and record a telemetry event.
 */
using System.Collections;

using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.Diagnostics.Logging;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall
{
    using CyviViaFirewall = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall;

    public class CyviViaFirewallManager : PanelManager
    {
        /// <summary>
        /// Holds a default instance until the constructor replaces it with the behavior being
        /// edited; every panel reads and writes this same object through agentBehavior.
        /// </summary>
        private CyviViaFirewall _cyviviaFirewall = new CyviViaFirewall();
        public CyviViaFirewall agentBehavior
        {
            get { return _cyviviaFirewall; }
            set { _cyviviaFirewall = value; }
        }

        SettingsChildNode       _alternateParentNode;
        GeneralSettingsPanel    _generalSettingsPanel;
        TrustedScopePanel	    _trustedScopePanel;
        FirewallRulesPanel      _firewallRulesPanel;
        ldPropertySheetDialog	_dialog;
        public ldPropertySheetDialog	Dialog      { get { return _dialog; } set { _dialog = value;  } }

        CyviViaFirewallForm     _ldfDialog;

        public string			Name { get { return agentBehavior.Name; } set { agentBehavior.Name = value; } }

        private bool            _readOnly = false;
        public  bool            ReadOnly { get { return _readOnly; } set { _readOnly = value; } }

        /// <summary>
        /// Only a SettingsChildNode parent is kept. Any other node leaves _alternateParentNode
        /// null, so a save then refreshes only the main firewall node.
        /// </summary>
        public CyviViaFirewallManager(TreeListNode alternateParentNode, CyviViaFirewall cyviviaFirewall, CyviViaFirewallForm ldfDialog)
        {
            if (alternateParentNode is SettingsChildNode)
                _alternateParentNode = (SettingsChildNode)alternateParentNode;
            _cyviviaFirewall = cyviviaFirewall;
            Name = _cyviviaFirewall.Name;

            _ldfDialog = ldfDialog;
        }

        /// <summary>
        /// Returning false leaves the dialog open. That happens when validation fails or when the
        /// save fails, after the error has been shown.
        /// </summary>
        public bool OnOk(Hashtable hashTable)
        {
            if (!ValidatePanels())
                return false;

            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            bool	isNew, success;

            ArrayList oldValues = new ArrayList(_cyviviaFirewall.values);
            // The values collection is emptied before the panels write their settings into the
            // behavior.
            _cyviviaFirewall.values.Clear();

            _generalSettingsPanel.SaveSettings();
            _trustedScopePanel.SaveSettings();

            // save the firewall rules
            if (_firewallRulesPanel.listViewFirewallRules != null)
            {
                ArrayList tmpList = new ArrayList();

                // Rules are rebuilt in list view order from each item's Tag. An item whose Tag is
                // not a FirewallRule adds a null entry, and an empty list view yields an empty
                // rule list.
                foreach(ListViewItem tmpItem in _firewallRulesPanel.listViewFirewallRules.Items)
                {
                    FirewallRule tmpRule = tmpItem.Tag as FirewallRule;
                    tmpList.Add(tmpRule);

                }

                _cyviviaFirewall.Rules = tmpList;
            }

            // An ID of -1 marks a behavior that has never been stored. It is read before Save so
            // the node refreshes below learn whether to add or update an entry.
            isNew = -1 == _cyviviaFirewall.ID;
            success = _cyviviaFirewall.Save(_generalSettingsPanel.MakeDefault);

            CyviViaFirewallNode cyviviaFirewallNode = CyviViaFirewallNode.NodeInstance;
            if (cyviviaFirewallNode != null)
                cyviviaFirewallNode.Refresh(isNew, _cyviviaFirewall);

            // The alternate parent is skipped when it is the main node itself, so the same node is
            // not refreshed twice.
            if (null != _alternateParentNode && _alternateParentNode != cyviviaFirewallNode)
                _alternateParentNode.Refresh(isNew, _cyviviaFirewall);

            // The cursor is restored before the dialog closes or the error box appears, so neither
            // path leaves the wait cursor showing.
            Cursor.Current = previousCursor;

            if (success)
            {
                Dialog.DialogResult = DialogResult.OK;
                Dialog.Close();

                TelemetryTracking(Telemetry.FunctionalityAction.Apply);
                return true;
            }

            // On failure the behavior's LastErrorMessage goes into the message, and the dialog
            // stays open with the user's edits intact.
            StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.BehaviorSaveFailed"), PatchResources.GetString("CyviViaFirewall.SettingsNodeName"), _cyviviaFirewall.LastErrorMessage), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Any telemetry exception is swallowed, so tracking can never stop the dialog from closing
        /// or change the result.
        /// </summary>
        private void TelemetryTracking(Telemetry.FunctionalityAction functionalityAction)
        {
            try
            {
                Telemetry.TrackEvent(
                    Telemetry.Component.PATCH_MANAGEMENT,
                    Telemetry.Functionality.LDF,
                    functionalityAction,
                    new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Quamenia Firewall Settings Name", agentBehavior.Name },
                        { "Quamenia Firewall", functionalityAction.ToString() },
                    });
            }
            catch { /* Swallow */ }
        }

        /// <summary>
        /// Apply is not supported here and always reports false.
        /// </summary>
        public bool OnApply(Hashtable hashTable)
        {
            return false;
        }

        /// <summary>
        /// Panels are recognised by their type. A hashtable that lacks one of them leaves that
        /// field null.
        /// </summary>
        public bool OnLoad(Hashtable hashTable)
        {
            // Get the panels that this manager is managing.
            foreach (PanelObject panel in hashTable.Values)
            {
                if (panel is GeneralSettingsPanel)
                    _generalSettingsPanel = panel as GeneralSettingsPanel;
                else if (panel is CyviViaFirewallPages.TrustedScopePanel)
                    _trustedScopePanel = panel as TrustedScopePanel;
                else if (panel is FirewallRulesPanel)
                    _firewallRulesPanel = panel as FirewallRulesPanel;
            }

            // ReadOnly has to be set before OnLoad runs to have any effect.
            if (ReadOnly)
                MakeReadOnly(hashTable);

            return true;
        }

        public bool OnCancel(Hashtable hashTable)
        {
            Dialog.DialogResult = DialogResult.Cancel; // Set this to communicate that we don't want any changes
            Dialog.Close();

            TelemetryTracking(Telemetry.FunctionalityAction.Cancel);
            return true;
        }

        /// <summary>
        /// Only the general settings panel is checked. When it fails, that panel is brought to the
        /// front so the user sees the error.
        /// </summary>
        private bool ValidatePanels()
        {
            if (_generalSettingsPanel != null)
                if (!_generalSettingsPanel.ValidateInput())
                {
                    SelectPanel(CyviViaFirewallForm.Panels.GeneralSettings);
                    return false;
                }

            return true;
        }

        /// <summary>
        /// Only each panel's direct child controls are disabled.
        /// </summary>
        private void MakeReadOnly(Hashtable hashTable)
        {
            _ldfDialog.MakeReadOnly();

            foreach (PanelObject panel in hashTable.Values)
                foreach (Control control in panel.Controls)
                    control.Enabled = false;
        }

        /// <summary>
        /// Any value not listed falls back to the general settings panel.
        /// </summary>
        public void SelectPanel(CyviViaFirewallForm.Panels panel)
        {
            switch (panel)
            {
                case CyviViaFirewallForm.Panels.GeneralSettings:
                    _ldfDialog.SelectPanel(_generalSettingsPanel);
                    break;
                case CyviViaFirewallForm.Panels.TrustedScope:
                    _ldfDialog.SelectPanel(_trustedScopePanel);
                    break;
                case CyviViaFirewallForm.Panels.ConnectionRules:
                    _ldfDialog.SelectPanel(_firewallRulesPanel);
                    break;
                default:
                    _ldfDialog.SelectPanel(_generalSettingsPanel);
                    break;
            }
        }
    }
}
