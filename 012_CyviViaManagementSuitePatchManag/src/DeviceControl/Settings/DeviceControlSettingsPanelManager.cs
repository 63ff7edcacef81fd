/*
 * Drives the device control settings dialog by coordinating its five panels around one shared
 * DeviceControl behavior object. OnLoad must run first: it picks the panels out of the property
 * sheet's table by type and optionally disables them. OnOk then validates the panels in a fixed
 * order and clears the behavior's values. Next each panel writes its settings back through
 * agentBehavior, and after an optional warning the behavior is saved and the tree nodes refreshed.
 * Panels reach the shared behavior by casting their PanelManager to this class, as
 * MediaDrivesPanel does in its OnLoad.
 */
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.StyledForm;
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.Data;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
    public class DeviceControlSettingsPanelManager : PanelManager
    {
        /// <summary>
        /// Holds the constructor's node only when it is a SettingsChildNode; any other TreeListNode
        /// leaves this null, and then no extra node is refreshed after a save.
        /// </summary>
        private SettingsChildNode _alternateParentNode;
        /// <summary>
        /// The behavior created here is replaced by the one passed to the constructor.
        /// </summary>
        private CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl _deviceControl = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl.GetNewBehavior();
        private GeneralSettingsPanel _generalSettingsPanel = null;
        private StorageDevicesPanel _volumesPanel = null;
        private MediaDrivesPanel _mediaDrivesPanel = null;
        private OtherDevicesPanel _devicesPanel = null;
        private ShadowCopyPanel _shadowCopyPanel = null;
        private ldPropertySheet.ldPropertySheetDialog _dialog = null;
        /// <summary>
        /// The hosting form, used to switch panels after a validation failure and to enter
        /// read-only mode.
        /// </summary>
        private DeviceControlSettingsForm _dcsDialog = null;
        /// <summary>
        /// Must be set before OnLoad runs, since that is the only place it is checked.
        /// </summary>
        private bool _readOnly = false;

        #region Properties
        public CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl agentBehavior
        {
            get { return _deviceControl; }
            set { _deviceControl = value; }
        }

        public ldPropertySheet.ldPropertySheetDialog Dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }

        /// <summary>
        /// Reads and writes the name directly on the current behavior object; the manager keeps no
        /// copy of it.
        /// </summary>
        public string Name
        {
            get
            {
                return agentBehavior.Name;
            }

            set
            {
                agentBehavior.Name = value;
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        #endregion

        /// <summary>
        /// dcsDialog must be non-null before SelectPanel or a read-only OnLoad is used, as both
        /// call into it without a check.
        /// </summary>
        public DeviceControlSettingsPanelManager(TreeListNode alternateParentNode, CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl deviceControl, DeviceControlSettingsForm dcsDialog)
            : base()
        {
            if (alternateParentNode is SettingsChildNode)
            {
                _alternateParentNode = (SettingsChildNode)alternateParentNode;
            }

            _deviceControl = deviceControl;

            Name = _deviceControl.Name;

            _dcsDialog = dcsDialog;
        }

        /// <summary>
        /// Returning false keeps the dialog open; it is closed here only after a successful save.
        /// </summary>
        public bool OnOk(Hashtable hashTable)
        {
            if (!ValidatePanels())
            {
                return false;
            }

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Save the original values and clear the collection
            ArrayList originalValues = new ArrayList(_deviceControl.values);
            // Clearing first means the behavior's values are rebuilt solely from what the panels'
            // SaveSettings calls write next.
            _deviceControl.values.Clear();

            // Update the settings:
            _generalSettingsPanel.SaveSettings();
            // Unlike ValidatePanels, these calls do not skip null fields, so OnLoad must have
            // found all five panels.
            _volumesPanel.SaveSettings();
            _mediaDrivesPanel.SaveSettings();
            _devicesPanel.SaveSettings();
            _shadowCopyPanel.SaveSettings();

            // Only the pairing of shadow copying every file with encrypted storage access prompts;
            // if the user does not press OK, false is returned, nothing is saved and the dialog
            // stays open.
            if (_deviceControl.ShadowMode == CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl.ShadowCopyMode.All &&
                _deviceControl.StorageAccess == CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl.VolumeAccess.Encrypt)
            {
                {
                    DialogResult res = StyledMessageBox.Show(PatchResources.GetString("DeviceControl.ShadowCopyEncyrptedFiles"), PatchResources.GetString("BehaviorTypeEnum.DeviceControl"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    if (res != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }

            // Save the entry and approriately update the node.
            bool newBehavior = (-1 == _deviceControl.ID);
            // The general panel's MakeDefault choice is passed to Save with the rest of the
            // settings.
            bool success = _deviceControl.Save(_generalSettingsPanel.MakeDefault);

            // May be null when no node was built for the main patch form; the refresh is then
            // skipped.
            SettingsChildNode parentNode = DeviceControlNode.NodeInstance;

            if (parentNode != null)
            {
                parentNode.Refresh(newBehavior, _deviceControl);
            }

            // Skips the alternate node when it is the same object as NodeInstance, so one node is
            // not refreshed twice.
            if (_alternateParentNode != null && _alternateParentNode != parentNode)
            { 
                _alternateParentNode.Refresh(newBehavior, _deviceControl);
            }

            // The normal cursor is back before either the dialog closes or the error box appears.
            Cursor.Current = oldCursor;

            // Telemetry is recorded only for a successful save; a failed save shows the behavior's
            // LastErrorMessage and keeps the dialog open for another attempt.
            if (success)
            {
                Dialog.DialogResult = DialogResult.OK;
                Dialog.Close();
                TelemetryTracking(Telemetry.FunctionalityAction.Save);
                return true;
            }
            else
            {
                StyledMessageBox.Show(String.Format(PatchResources.GetString("MessageText.BehaviorSaveFailed"), PatchResources.GetString("DeviceControl.SettingsNodeName"), _deviceControl.LastErrorMessage), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        /// Any exception from tracking is discarded, so telemetry can never turn a completed save
        /// or cancel into an error.
        /// </summary>
        private void TelemetryTracking(Telemetry.FunctionalityAction functionalityAction)
        {
            try
            {
                Telemetry.TrackEvent(Telemetry.Component.PatchManagement, Telemetry.Functionality.DeviceControl,
                    functionalityAction, new Dictionary<string, string>()
                    {
                    { "Device Control Settings Name", agentBehavior.Name },
                    { "Device Control", functionalityAction.ToString() }
                    });
            }
            catch { }
        }

        /// <summary>
        /// Always false: changes are written only by OnOk.
        /// </summary>
        public bool OnApply(Hashtable hashTable)
        {
            return false;
        }

        /// <summary>
        /// Panels are matched by runtime type, and panels of any other type are ignored; a field
        /// stays null when no panel of its type is present.
        /// </summary>
        public bool OnLoad(Hashtable hashTable)
        {
            // Keep track of our panels
            foreach (PanelObject panel in hashTable.Values)
            {
                if (panel is GeneralSettingsPanel)
                {
                    _generalSettingsPanel = panel as GeneralSettingsPanel;
                }
                else if (panel is StorageDevicesPanel)
                {
                    _volumesPanel = panel as StorageDevicesPanel;
                }
                else if (panel is MediaDrivesPanel)
                {
                    _mediaDrivesPanel = panel as MediaDrivesPanel;
                }
                else if (panel is OtherDevicesPanel)
                {
                    _devicesPanel = panel as OtherDevicesPanel;
                }
                else if (panel is ShadowCopyPanel)
                {
                    _shadowCopyPanel = panel as ShadowCopyPanel;
                }
            }

            // Read-only mode is applied after the panel fields are filled.
            if (ReadOnly)
            {
                MakeReadOnly(hashTable);
            }

            return true;
        }

        /// <summary>
        /// Closes without touching the behavior object or saving anything.
        /// </summary>
        public bool OnCancel(Hashtable hashTable)
        {
            Dialog.DialogResult = DialogResult.Cancel;
            Dialog.Close();
            TelemetryTracking(Telemetry.FunctionalityAction.Cancel);
            return true;
        }

        /// <summary>
        /// Checks general, volumes, media drives, other devices, then shadow copy; the first
        /// failure brings that panel to the front and stops, so later panels are not checked.
        /// Panels that were not loaded count as valid.
        /// </summary>
        private bool ValidatePanels()
        {
            if (_generalSettingsPanel != null)
            {
                if (!_generalSettingsPanel.ValidateInput())
                {
                    SelectPanel(DeviceControlSettingsForm.Panels.GeneralSettings);
                    return false;
                }
            }

            if (_volumesPanel != null)
            {
                if (!_volumesPanel.ValidateInput())
                {
                    SelectPanel(DeviceControlSettingsForm.Panels.Volumes);
                    return false;
                }
            }

            if (_mediaDrivesPanel != null)
            {
                if (!_mediaDrivesPanel.ValidateInput())
                {
                    SelectPanel(DeviceControlSettingsForm.Panels.MediaDrives);
                    return false;
                }
            }

            if (_devicesPanel != null)
            {
                if (!_devicesPanel.ValidateInput())
                {
                    SelectPanel(DeviceControlSettingsForm.Panels.Devices);
                    return false;
                }
            }

            if (_shadowCopyPanel != null)
            {
                if (!_shadowCopyPanel.ValidateInput())
                {
                    SelectPanel(DeviceControlSettingsForm.Panels.ShadowCopy);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Switches the form itself to read-only, then disables each panel's direct child controls;
        /// in WinForms the controls nested inside them appear disabled along with their parent.
        /// </summary>
        private void MakeReadOnly(Hashtable hashTable)
        {
            _dcsDialog.MakeReadOnly();

            foreach (PanelObject panel in hashTable.Values)
            {
                foreach (Control ctrl in panel.Controls)
                {
                    ctrl.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Any value without its own case falls back to the general settings panel.
        /// </summary>
        public void SelectPanel(DeviceControlSettingsForm.Panels panel)
        {
            switch (panel)
            {
                case DeviceControlSettingsForm.Panels.GeneralSettings:
                    _dcsDialog.SelectPanel(_generalSettingsPanel);
                    break;

                case DeviceControlSettingsForm.Panels.Volumes:
                    _dcsDialog.SelectPanel(_volumesPanel);
                    break;

                case DeviceControlSettingsForm.Panels.MediaDrives:
                    _dcsDialog.SelectPanel(_mediaDrivesPanel);
                    break;

                case DeviceControlSettingsForm.Panels.Devices:
                    _dcsDialog.SelectPanel(_devicesPanel);
                    break;

                case DeviceControlSettingsForm.Panels.ShadowCopy:
                    _dcsDialog.SelectPanel(_shadowCopyPanel);
                    break;

                default:
                    _dcsDialog.SelectPanel(_generalSettingsPanel);
                    break;
            }
        }

        /// <summary>
        /// Passes the request on to the other devices panel, or does nothing when that panel was
        /// not loaded.
        /// </summary>
        public void UpdateInterfaceTable()
        {
            if (_devicesPanel != null)
            {
                _devicesPanel.UpdateInterfaceTable();
            }
        }
    }
}
