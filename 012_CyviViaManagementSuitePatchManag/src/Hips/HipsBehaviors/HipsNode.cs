/*
 * Settings tree node for the Hips behavior type. The constructor chain sets its label, icon and
 * view/edit/deploy rights, and can register the node as the shared static instance. Editing and
 * creating configurations both open the hipsps property sheet over a HipsState. Editing refreshes
 * the state first, switches the sheet to read-only without edit rights, and refreshes the node
 * only after OK. Creating builds a blank state tied to this node's OwnerID, and the menu handler
 * refreshes the node whatever the dialog returns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.DistributionServices;
using CyviVia.ManagementSuite.DataServices;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz.Device;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using Xml = System.Xml;

namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
    public class HipsNode : SettingsChildNode
    {
        /// <summary>
        /// Set only by the constructor when mainHipsForm is true, so the last such node built wins;
        /// it stays null if no node registers.
        /// </summary>
        public static HipsNode NodeInstance = null;

        protected WinConsoleControl _winConsoleControl = null;

        /// <summary>
        /// Property-sheet XML that names one panel collection by class, assembly name and DLL path.
        /// </summary>
        internal static string _xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
<Collection class=""CyviVia.ManagementSuite.HipsUI.AgentBehaviors.CertificationsPanel"" assemblyName=""HipsUI"" assemblyPath=""HipsUI.dll"">
</Collection>
</ldPropertySheet>";

        private string _configFilePath = string.Empty;

        public string ConfigFilePath
        {
            get { return _configFilePath; }
            set { _configFilePath = value; }
        }
        
        /// <summary>
        /// Chains with owner ID -1, which later makes CanExport return false.
        /// </summary>
        public HipsNode()
            : this(-1)
        {
        }

        public HipsNode( int ownerID )
            : this(false, ownerID)
        { 
        }
		/// <summary>
		/// Only this overload can register the node as NodeInstance; the other constructors pass
		/// false. The base receives the owner ID and the Hips behavior type as an int.
		/// </summary>
		public HipsNode( bool mainHipsForm, int ownerID)
            : base(ownerID, (int)BehaviorTypeEnum.Hips)
        {
            this.Text = PatchResources.GetString("Hips.SettingsNodeName");
			this.ImageIndex = 98;
			this.SelectedImageIndex = 98;;

            if (mainHipsForm)
            {
                HipsNode.NodeInstance = this;
            }

            // All three access rights come from the patch-security group.
            ViewRight = DALSALORRights.PatchSecurityView;
            EditRight = DALSALORRights.PatchSecurityEdit;
            DeployRight = DALSALORRights.PatchSecurityDeploy;
        }
        

        /// <summary>
        /// Appends a separator after whatever items the base menu added.
        /// </summary>
        protected override void OnShowContextMenu( WinConsoleContextMenu menu )
        {
            base.OnShowContextMenu ( menu );
            menu.Add ("-");
        }

        /// <summary>
        /// Makes the same base Refresh(true) call that EditConfiguration makes after OK.
        /// </summary>
        void HandleRefreshMenuClick(object sender, EventArgs e)
        {
            base.Refresh( true );
        }

        /// <summary>
        /// Displays the configuration property sheet modally
        /// </summary>
        public DialogResult EditConfiguration( HipsState hs )
        {
            // The state is refreshed before the sheet is constructed from it.
            hs.Refresh();
            hipsps psForm = new hipsps( this, hs );

            // Without edit rights the form goes read-only before ShowDialog, so the user can still
            // view the configuration but cannot change it.
            if( !base.HasEditRights )
            {
               
                MakeReadOnly.ApplyReadOnlyMode( psForm, null, !base.HasEditRights );
            }

            DialogResult res = psForm.ShowDialog();

            // Cancel or any other result leaves the node's list as it was.
            if ( res == DialogResult.OK )
            {
                base.Refresh( true );
            }

            return res;
        }

        /// <summary>
        /// The new state gets no owner object but this node's OwnerID. Unlike EditConfiguration
        /// there is no rights check, and the dialog result is ignored.
        /// </summary>
        public void NewConfiguration()
        {
            HipsState ss = HipsState.GetNewBehavior();
            ss.Owner = null;
            ss.OwnerID = OwnerID;

            hipsps psForm = new hipsps( this, ss );

            psForm.ShowDialog();
            psForm.Refresh();
        }
        /// <summary>
        /// Refresh(true) runs after NewConfiguration returns, even if the dialog was cancelled.
        /// </summary>
        protected override void HandleNewMenuClick(object sender, EventArgs e)
        {
            NewConfiguration();
            this.Refresh( true );
        }

        public override bool CanExport
        {
            get
            {
                // Owner IDs of zero or below, such as the -1 default, never export; otherwise the
                // static PatchForm rights check decides.
                if( this.OwnerID <= 0 ) { return false; }

                return PatchForm.HasSecurityEditOrDeployRight;
            }
        }

#region Columns
        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            // Widths are in pixels. The last column's header comes from Resources rather than
            // PatchBiz.PatchResources.
            listView.Columns.Add("Guid", PatchBiz.PatchResources.GetString("ColumnHeader.ID"), 125);
            listView.Columns.Add("Name", PatchBiz.PatchResources.GetString("ColumnHeader.Name"), 240);
            listView.Columns.Add("Owner", PatchBiz.PatchResources.GetString("ColumnHeader.Owner"), 180);
            listView.Columns.Add("LastSavedBy", PatchBiz.PatchResources.GetString("ColumnHeader.LastSavedBy"), 180);
            listView.Columns.Add("LastSavedDate", PatchBiz.PatchResources.GetString("ColumnHeader.LastSavedDate"), 150);
            listView.Columns.Add("SourceCore", PatchBiz.PatchResources.GetString("ColumnHeader.SourceCore"), 150);
            listView.Columns.Add("Revision", PatchBiz.PatchResources.GetString("ColumnHeader.Revision"), 45);
            listView.Columns.Add("SyncEnabledAsString", Resources.GetString("ColumnHeader.SyncEnabled"), 80);

        }

#endregion

    }
}
