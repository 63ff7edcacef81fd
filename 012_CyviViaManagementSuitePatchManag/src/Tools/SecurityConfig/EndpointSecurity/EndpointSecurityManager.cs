/*
 * Coordinates the panels of the endpoint security dialog for one behavior object. OnLoad receives
 * the loaded panels in a hashtable, keeps each in a typed field and, when ReadOnly is set,
 * disables them all. OnOk validates the panels, lets them write their settings into the behavior,
 * saves it, refreshes the affected tree nodes and closes the dialog; OnCancel closes without
 * saving. SelectPanel maps a Panels value to a held panel and asks the form to show it. The panel
 * fields stay null until OnLoad runs, so OnOk, SelectPanel and the Enable members depend on it
 * having run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.UserManagement.Business;
using Quamenia.ManagementSuite.Telemetry;

using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity
{
    public class EndpointSecurityManager : PanelManager
    {
        #region Private member variables
        /// <summary>
        /// Set only when the node passed to the constructor is a SettingsChildNode; otherwise it is
        /// null, and OnOk then refreshes just the main node.
        /// </summary>
        private SettingsChildNode _alternateParentNode;
        /// <summary>
        /// This and the panel fields below are filled by OnLoad from the loaded panels and stay
        /// null for any panel type not found there.
        /// </summary>
        private GeneralSettingsPanel _generalSettingsPanel;

        private AdvancedPanel _advancedPanel;
        private SecurityPolicyPanel _securityPolicyPanel;
        private DigitalSignaturesPanel _digitalSignaturesPanel;
        private TrustedFoldersPanel _trustedFoldersPanel;
        private MonitoredFoldersPanel _monitoredFoldersPanel;
        private IntermediatePatchingPanel _intermediatePatchingPanel;
        private AutomateRemediationPanel _automateRemediationPanel;
        private TriggersPanel _triggersPanel;
        private ActionsPanel _actionsPanel;
        private ApplicationFileListsPanel _applicationFileListsPanel;

        /// <summary>
        /// The dialog closed by OnOk and OnCancel; the form assigns itself here right after
        /// constructing the manager.
        /// </summary>
        private ldPropertySheetDialog _dialog;
        /// <summary>
        /// The owning form, used to select panels and to disable its OK button.
        /// </summary>
        private EndpointSecurityForm _securityForm;

        /// <summary>
        /// When true, OnLoad disables every panel and the OK button after collecting the panels.
        /// </summary>
        private bool _readOnly;

        /// <summary>
        /// Reads and writes the same object as the public _EndpointSecurity field.
        /// </summary>
        public PatchBiz.AgentBehaviors.EndpointSecurity agentBehavior
        {
            get { return _EndpointSecurity; }
            set { _EndpointSecurity = value; }
        }

        public ldPropertySheetDialog Dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }
        /// <summary>
        /// Stored on the behavior itself, so renaming here renames the behavior that OnOk saves.
        /// </summary>
        public string Name
        {
            get { return this.agentBehavior.Name; }
            set { this.agentBehavior.Name = value; }
        }
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        #endregion
        #region Public member variables
        /// <summary>
        /// The initializer's instance is replaced by the behavior passed to the constructor.
        /// </summary>
        public PatchBiz.AgentBehaviors.EndpointSecurity _EndpointSecurity = new PatchBiz.AgentBehaviors.EndpointSecurity();
        #endregion

        public EndpointSecurityManager(TreeListNode alternateParentNode, PatchBiz.AgentBehaviors.EndpointSecurity EndpointSecurity, EndpointSecurityForm form)
        {
            // Other node types are ignored, leaving _alternateParentNode null.
            if (alternateParentNode is SettingsChildNode)
            {
                _alternateParentNode = (SettingsChildNode)alternateParentNode;
            }

            //Assign object pointers
            _EndpointSecurity = EndpointSecurity;
            Name = _EndpointSecurity.Name;
            _securityForm = form;
        }

        /// <summary>
        /// Returns false when validation or saving fails, without closing the dialog; on success it
        /// closes the dialog itself and returns true.
        /// </summary>
        public bool OnOk(Hashtable hashTable)
        {
            // Make sure everybody is okay with the choices
            if (!ValidatePanels())
            {
                return false;
            }

            // save the values
            Cursor savedCursor = Cursor.Current;
            // The wait cursor is restored before the dialog closes or the error box appears.
            Cursor.Current = Cursors.WaitCursor;

            ArrayList savedChildren = new ArrayList(_EndpointSecurity.values);
            // Any entries the SaveSettings calls below add to values go into an empty list rather
            // than after the entries loaded earlier.
            _EndpointSecurity.values.Clear();


            // The panels write their settings in this order before Save; each of these fields must
            // have been set by OnLoad.
            _generalSettingsPanel.SaveSettings();

            _advancedPanel.SaveSettings();
            _digitalSignaturesPanel.SaveSettings();
            _intermediatePatchingPanel.SaveSettings();
            _automateRemediationPanel.SaveSettings();
            _triggersPanel.SaveSettings();
            _actionsPanel.SaveSettings();
            _securityPolicyPanel.SaveSettings();
            _applicationFileListsPanel.SaveSettings();


            // Read before Save, so the node refreshes learn whether this was a new behavior; an ID
            // of -1 counts as new.
            bool isNew = (_EndpointSecurity.ID == -1);
            // The MakeDefault choice from the general settings panel is passed to Save.
            bool saveOk = _EndpointSecurity.Save(_generalSettingsPanel.MakeDefault);

            // The node registered as NodeInstance by EndpointSecurityNode's main-form constructor;
            // it is null if no node was built that way.
            SettingsChildNode parentNode = EndpointSecurityNode.NodeInstance;

            if (parentNode != null)
            {
                parentNode.Refresh(isNew, _EndpointSecurity);
            }

            // Skips the alternate node when it is the same object as the main node, so one node is
            // not refreshed twice.
            if ((_alternateParentNode != null) && (_alternateParentNode != parentNode))
            {
                _alternateParentNode.Refresh(isNew, _EndpointSecurity);
            }

            Cursor.Current = savedCursor;

            // Telemetry is recorded only after Close, and any exception it raises is swallowed in
            // TelemetryTracking.
            if (saveOk)
            {
                Dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
                Dialog.Close();
                TelemetryTracking(Telemetry.FunctionalityAction.SaveNewOrUpdateEndpointSecurity);
                return true;
            }
            else
            {
                // The message fills the save-failure text with the settings node name and the
                // behavior's LastErrorMessage.
                StyledMessageBox.Show(
                    string.Format(
                        PatchResources.GetString("MessageText.BehaviorSaveFailed"),
                        PatchResources.GetString("EndpointSecurity.SettingsNodeName"),
                        _EndpointSecurity.LastErrorMessage),
                    PatchResources.GetString("AgentSettings.Title"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Sends one event with the behavior name and the action name; any exception is swallowed,
        /// so telemetry cannot change the outcome of OK or Cancel.
        /// </summary>
        void TelemetryTracking(Telemetry.FunctionalityAction functionalityAction)
        {
            try
            {
                Telemetry.TrackEvent(
                    Telemetry.Component.PatchAndCompliance,
                    Telemetry.Functionality.EndpointSecurity,
                    functionalityAction,
                    new Dictionary<string, string>
                    {
                        { "Endpoint Security Settings Name", this.agentBehavior.Name },
                        { "Endpoint Security", functionalityAction.ToString() }
                    });
            }
            catch
            { }
        }

        /// <summary>
        /// Always returns false and changes nothing.
        /// </summary>
        public bool OnApply(Hashtable hashTable)
        {
            return false;
        }

        public bool OnLoad(Hashtable hashTable)
        {
            // Each panel is tested against the types in this order and lands in the first matching
            // field; if a type appears twice, the last one seen stays, and a Hashtable gives no
            // defined order.
            foreach (PanelObject panelObject in hashTable.Values)
            {
                if (panelObject is GeneralSettingsPanel)
                {
                    _generalSettingsPanel = panelObject as GeneralSettingsPanel;
                }
                else if (panelObject is AdvancedPanel)
                {
                    _advancedPanel = panelObject as AdvancedPanel;
                }
                else if (panelObject is CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.SecurityPolicyPanel)
                {
                    _securityPolicyPanel = panelObject as SecurityPolicyPanel;
                }
                else if (panelObject is ApplicationFileListsPanel)
                {
                    _applicationFileListsPanel = panelObject as ApplicationFileListsPanel;
                }
                else if (panelObject is DigitalSignaturesPanel)
                {
                    _digitalSignaturesPanel = panelObject as DigitalSignaturesPanel;
                }
                else if (panelObject is TrustedFoldersPanel)
                {
                    _trustedFoldersPanel = panelObject as TrustedFoldersPanel;
                }
                else if (panelObject is MonitoredFoldersPanel)
                {
                    _monitoredFoldersPanel = panelObject as MonitoredFoldersPanel;
                }
                else if (panelObject is IntermediatePatchingPanel)
                {
                    _intermediatePatchingPanel = panelObject as IntermediatePatchingPanel;
                }
                else if (panelObject is AutomateRemediationPanel)
                {
                    _automateRemediationPanel = panelObject as AutomateRemediationPanel;
                }
                else if (panelObject is TriggersPanel)
                {
                    _triggersPanel = panelObject as TriggersPanel;
                }
                else if (panelObject is ActionsPanel)
                {
                    _actionsPanel = panelObject as ActionsPanel;
                }
            }

            // Applied after the loop; MakeReadOnly works on every value in the hashtable,
            // including any panel not matched above.
            if (ReadOnly)
            {
                MakeReadOnly(hashTable);
            }

            return true;
        }

        public bool OnCancel(Hashtable hashTable)
        {
            Dialog.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Dialog.Close();
            TelemetryTracking(Telemetry.FunctionalityAction.CancelEndpointSecurityChanges);
            return true;
        }

        #region internal tab events
        /// <summary>
        /// Only the general settings panel is validated, and only if OnLoad found it; on failure
        /// that panel is brought forward so the user sees the problem.
        /// </summary>
        private bool ValidatePanels()
        {
            if ((_generalSettingsPanel != null) && (_generalSettingsPanel.ValidateInput() == false))
            {
                SelectPanel(EndpointSecurityForm.Panels.GeneralSettings);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Disables the direct child controls of each panel; in Windows Forms, a disabled container
        /// also leaves its nested controls unusable.
        /// </summary>
        private void MakeReadOnly(Hashtable hashTable)
        {
            _securityForm.MakeReadOnly();

            foreach (PanelObject panelObject in hashTable.Values)
            {
                foreach (Control control in panelObject.Controls)
                {
                    control.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Values without a case here, including Schedule, TrustedLocation, AdvancedPanel and
        /// TrustPanel, fall to the default and show General Settings. A panel field that is still
        /// null is passed on as null.
        /// </summary>
        public void SelectPanel(EndpointSecurityForm.Panels panel)
        {
            switch (panel)
            {
                case EndpointSecurityForm.Panels.GeneralSettings:
                    _securityForm.SelectPanel(_generalSettingsPanel);
                    break;

                case EndpointSecurityForm.Panels.SecurityPolicy:
                    _securityForm.SelectPanel(_securityPolicyPanel);
                    break;

                case EndpointSecurityForm.Panels.DigitalSignatures:
                    _securityForm.SelectPanel(_digitalSignaturesPanel);
                    break;

                case EndpointSecurityForm.Panels.TrustedFolders:
                    _securityForm.SelectPanel(_trustedFoldersPanel);
                    break;

                case EndpointSecurityForm.Panels.MonitoredFolders:
                    _securityForm.SelectPanel(_monitoredFoldersPanel);
                    break;

                case EndpointSecurityForm.Panels.IntermediatePatching:
                    _securityForm.SelectPanel(_intermediatePatchingPanel);
                    break;

                case EndpointSecurityForm.Panels.AutomateRemediationPanel:
                    _securityForm.SelectPanel(_automateRemediationPanel);
                    break;

                case EndpointSecurityForm.Panels.TriggersPanel:
                    _securityForm.SelectPanel(_triggersPanel);
                    break;

                case EndpointSecurityForm.Panels.ActionsPanel:
                    _securityForm.SelectPanel(_actionsPanel);
                    break;

                case EndpointSecurityForm.Panels.ApplicationFileListsPanel:
                    _securityForm.SelectPanel(_applicationFileListsPanel);
                    break;

                default:
                    _securityForm.SelectPanel(_generalSettingsPanel);
                    break;
            }
        }

        /// <summary>
        /// Requires OnLoad to have found the actions panel; if the field is still null, this line
        /// throws.
        /// </summary>
        public void EnableActionsPanel(bool enable)
        {
            _actionsPanel.Enabled = enable;
        }

        public void EnableTriggersPanel(bool enable)
        {
            _triggersPanel.Enabled = enable;
        }

        /// <summary>
        /// Reads the automation flag from the automate remediation panel; like the Enable methods,
        /// it needs OnLoad to have set that field.
        /// </summary>
        public bool EnabelAutomationFunction
        {
            get { return _automateRemediationPanel.EnableAutomationFunction; }
        }

        #endregion
    }
}
