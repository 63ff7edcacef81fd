/*
 * Supplies a settings tree node whose rights, caption and icon come from an IAgentSettingsProvider
 * for one behavior type, on top of the folder, drag-drop and paste handling in SettingsChildNode.
 * The constructor passes the owner ID and the provider's behavior type to the base class, then
 * takes the caption from the behavior type table and the image from AgentSettingsFactory. View,
 * edit and deploy rights are all answered by the provider, and the list view gets eight fixed
 * columns.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;


namespace CyviVia.ManagementSuite.PatchManagement
{
    public class DynamicSettingsChildNode : SettingsChildNode
    {
        public static DynamicSettingsChildNode NodeInstance; // Static occurrence instance for the main patch node within this form.
        private IAgentSettingsProvider Provider;

        private bool _canExport = false;

        public DynamicSettingsChildNode(bool mainPatchForm, int ownerID, IAgentSettingsProvider provider) : base(ownerID, provider.BehaviorType)
        {
            // Deploy rights are read only once, here, so CanExport keeps this value even if the
            // provider later answers differently.
            _canExport = provider.HasDeployRights;

            Text = DBBehaviorType.BehaviorTypes[provider.BehaviorType].Name;
            SelectedImageIndex = ImageIndex = AgentSettingsFactory.GetImageIndex(provider.BehaviorType);

            // Each node built with mainPatchForm set to true overwrites NodeInstance, so it refers
            // to the last such node constructed.
            if (mainPatchForm)
                NodeInstance = this;

            Provider = provider;
        }

        public override bool CanExport
        {
            get
            {
                if (OwnerID <= 0)
                    return false; // Per security. PatchMain form gets all settings.

                return _canExport;
            }
        }

        #region Rights
        public override bool HasViewRights
        {
            get { return Provider.HasViewRights; }
        }
        public override bool HasEditRights
        {
            get { return Provider.HasEditRights; }
        }
        public override bool HasDeployRights
        {
            get { return Provider.HasDeployRights; }
        }
        #endregion

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            // Column keys such as Guid, SourceCore and SyncEnabledAsString match property names on
            // SettingsChildNode.
            listView.Columns.Add("Guid", PatchResources.GetString("ColumnHeader.ID"), 125);
            listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"), 240);
            listView.Columns.Add("Owner", PatchResources.GetString("ColumnHeader.Owner"), 180);
            listView.Columns.Add("LastSavedBy", PatchResources.GetString("ColumnHeader.LastSavedBy"), 180);
            listView.Columns.Add("LastSavedDate", PatchResources.GetString("ColumnHeader.LastSavedDate"), 150);
            listView.Columns.Add("SourceCore", PatchResources.GetString("ColumnHeader.SourceCore"), 150);
            listView.Columns.Add("Revision", PatchResources.GetString("ColumnHeader.Revision"), 45);
            listView.Columns.Add("SyncEnabledAsString", Resources.GetString("ColumnHeader.SyncEnabled"), 80);
        }
    }
}
