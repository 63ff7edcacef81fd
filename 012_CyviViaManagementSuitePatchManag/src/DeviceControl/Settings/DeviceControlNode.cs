/*
 * Provides the settings tree node that lists device control configurations and opens them for
 * editing. The constructors chain down to one that sets the localized title, the icon and the
 * view, edit and deploy rights, and that optionally publishes the node through the static
 * NodeInstance field. A new configuration flows from HandleNewMenuClick through NewConfiguration,
 * which takes it over for this node's owner, into EditConfiguration. EditConfiguration shows
 * DeviceControlSettingsForm modally and refreshes the node only when the user confirms.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
    public class DeviceControlNode : SettingsChildNode
    {
        protected WinConsoleControl _winConsoleControl;
        /// <summary>
        /// Set only by constructors called with mainPatchForm true, so it stays null until such a
        /// node exists and the most recently built one wins; DeviceControlSettingsPanelManager.OnOk
        /// reads it to refresh the list after a save.
        /// </summary>
        public static DeviceControlNode NodeInstance;
        public string ConfigFilePath
        {
            get { return _configFilePath; }
            set { _configFilePath = value; }
        }
        string _configFilePath = string.Empty;

        /// <summary>
        /// Chains to ownerID -1 and mainPatchForm false, so a node made this way never registers as
        /// NodeInstance and cannot export.
        /// </summary>
        public DeviceControlNode()
            : this(-1)
        { }

        public DeviceControlNode(int ownerID)
            : this(false, ownerID)
        { }

        /// <summary>
        /// The base node receives the owner and the numeric DeviceControl behavior type.
        /// </summary>
        public DeviceControlNode(bool mainPatchForm, int ownerID)
            : base(ownerID, (int)BehaviorTypeEnum.DeviceControl)
        {
            this.Text = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("DeviceControl.SettingsNodeName");
            ImageIndex = (int)PmSecImages.DeviceControl;
            SelectedImageIndex = (int)PmSecImages.DeviceControl;

            if (mainPatchForm)
            {
                NodeInstance = this;
            }

            // These rights are handed to the base node class.
            ViewRight = DALSALORRights.SecurityDeviceControlView;
            EditRight = DALSALORRights.SecurityDeviceControlEdit;
            DeployRight = DALSALORRights.SecurityDeviceControlDeploy;
        }

        /// <summary>
        /// Refreshes the behavior before building the form, so the form opens on its current stored
        /// values; the form's DialogResult is returned to the caller unchanged.
        /// </summary>
        public DialogResult EditConfiguration(CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl dc)
        {
            dc.Refresh();
            DeviceControlSettingsForm form = new DeviceControlSettingsForm(this, dc);
            // Read-only mode has to be applied before ShowDialog, which blocks until the form
            // closes; users without edit rights still see the settings.
            if (!HasEditRights)
            {
                CyviVia.ManagementSuite.WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(form as System.Windows.Forms.Control, null, !HasEditRights);
            }

            DialogResult result = form.ShowDialog();
            // Only OK triggers a refresh; Cancel or closing the form leaves the node's list
            // untouched.
            if (result == DialogResult.OK)
            {
                Refresh(true);
            }
            return result;
        }

        /// <summary>
        /// Clears any existing Owner object and stamps this node's OwnerID, so the behavior is
        /// created under the node's owner before the editor opens.
        /// </summary>
        public void NewConfiguration(CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl dc)
        {
            dc.Owner = null;
            dc.OwnerID = OwnerID;

            EditConfiguration(dc);
        }

        protected override void HandleNewMenuClick(object sender, EventArgs e)
        {
            CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl dc = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl.GetNewBehavior();
            NewConfiguration(dc);
        }

        /// <summary>
        /// Export needs a real owner: with the default OwnerID of -1 or 0 this is false regardless
        /// of the user's rights.
        /// </summary>
        public override bool CanExport
        {
            get
            {
                if (OwnerID <= 0)
                {
                    return false;
                }
                else
                {
                    return PatchForm.HasSecurityEditOrDeployRight;
                }
            }
        }

        /// <summary>
        /// Each column takes a key, a localized header and a width; only the sync header comes from
        /// the WinConsole resources rather than PatchResources.
        /// </summary>
        protected override void OnInitializeColumns(CyviVia.ManagementSuite.WinConsole.WinConsoleListView listView)
        {
            listView.Columns.Add("Guid", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.ID"), 125);
            listView.Columns.Add("Name", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.Name"), 240);
            listView.Columns.Add("Owner", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.Owner"), 180);
            listView.Columns.Add("LastSavedBy", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.LastSavedBy"), 180);
            listView.Columns.Add("LastSavedDate", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.LastSavedDate"), 150);
            listView.Columns.Add("SourceCore", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.SourceCore"), 150);
            listView.Columns.Add("Revision", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.Revision"), 45);
            listView.Columns.Add("SyncEnabledAsString", CyviVia.ManagementSuite.WinConsole.Resources.GetString("ColumnHeader.SyncEnabled"), 80);
        }
    }
}
