/*
 * Provides the console tree node that lists endpoint security behaviors and opens them for
 * editing. The constructors pass the owner ID and behavior ID to the base node and set the text,
 * icon, and view, edit and deploy rights. The main-form variant also stores itself in the static
 * NodeInstance, which EndpointSecurityManager refreshes after a save. The New menu builds a fresh
 * behavior, and EditConfiguration shows it in an EndpointSecurityForm, read-only without edit
 * rights, refreshing the node when the dialog returns OK.
 */
using System;

using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity
{
	internal class EndpointSecurityNode : SettingsChildNode
	{
		#region Singleton support
		/// <summary>
		/// Holds the most recently constructed node built with mainPatchForm true; it stays null if
		/// there is none.
		/// </summary>
		public static EndpointSecurityNode NodeInstance;    
		#endregion

        #region Public Properties
        public string ConfigFilePath
        {
            get { return _configFilePath; }
            set { _configFilePath = value; }
        }
        #endregion
        #region Private Properties
        string _configFilePath = string.Empty;
        #endregion
        
        #region constructors

        /// <summary>
        /// An owner ID of -1 makes CanExport return false for such a node.
        /// </summary>
        public EndpointSecurityNode() : this( -1 ) { }

		public EndpointSecurityNode( int ownerID ) : this( false, ownerID )
		{
		}

		public EndpointSecurityNode( bool mainPatchForm, int ownerID ) : base( ownerID, 7 ) // 7 == EndpointSecurity BehaviorID
		{
			Text = PatchResources.GetString( "EndpointSecurity.SettingsNodeName" );
            ImageIndex = 122;
            SelectedImageIndex = 122;

			if ( mainPatchForm )
			{
				NodeInstance = this;
			}

            ViewRight = DALSALORRights.PatchAndComplianceSecurityConfigView;
            EditRight = DALSALORRights.PatchAndComplianceSecurityConfigEdit;
            DeployRight = DALSALORRights.PatchAndComplianceSecurityConfigDeploy;
		}
		#endregion

		#region Edit/New Configuration
		public DialogResult EditConfiguration(PatchBiz.AgentBehaviors.EndpointSecurity ab )
		{
            // The behavior is refreshed before the form is built, so the form starts from the
            // refreshed values.
            ab.Refresh();
			EndpointSecurityForm f = new EndpointSecurityForm( this, ab );
            if (!HasEditRights)
            {
                // Applied only without edit rights, so the last argument is always true here.
                MakeReadOnly.ApplyReadOnlyMode(f, null, !HasEditRights);
            }

			DialogResult result = f.ShowDialog();

            if (result == DialogResult.OK)
            {
                // Refreshed only when the dialog closed with OK, which OnOk sets after a
                // successful save.
                this.Refresh(true);
            }
            return result;
        }

		public void NewConfiguration( PatchBiz.AgentBehaviors.EndpointSecurity ab )
		{
			// Clears Owner and sets OwnerID so the new behavior belongs to this node's owner; the
			// result of the dialog is not used here.
			ab.Owner = null;
			ab.OwnerID = this.OwnerID;
			EditConfiguration( ab );
		}
		#endregion

        #region Event handlers

        protected override void HandleNewMenuClick( object sender, EventArgs e )
        {
            PatchBiz.AgentBehaviors.EndpointSecurity ab = PatchBiz.AgentBehaviors.EndpointSecurity.GetNewBehavior();

            NewConfiguration( ab );
        }

        public override bool CanExport
        {
            get
            {
                // Zero or negative owner IDs, such as the -1 from the parameterless constructor,
                // never export; otherwise the static security edit-or-deploy right decides.
                if (OwnerID <= 0)
                {
                    return false;
                }
                bool saveAnsSendRight = PatchForm.HasSecurityEditOrDeployRight;
                return saveAnsSendRight;
            }
        }
        #endregion
        #region overridden methods
		protected override void OnInitializeColumns( WinConsoleListView listView )
		{
			// Each column is added with a key, a localized header and a width; for example, the
			// Name column is 240 wide.
			listView.Columns.Add( "Guid", PatchResources.GetString( "ColumnHeader.ID" ), 125 );
			listView.Columns.Add( "Name", PatchResources.GetString( "ColumnHeader.Name" ), 240 );
			listView.Columns.Add( "Owner", PatchResources.GetString( "ColumnHeader.Owner" ), 150 );
			listView.Columns.Add( "LastSavedBy", PatchResources.GetString( "ColumnHeader.LastSavedBy" ), 150 );
			listView.Columns.Add( "LastSavedDate", PatchResources.GetString( "ColumnHeader.LastSavedDate" ), 150 );
			listView.Columns.Add( "SourceCore", PatchResources.GetString( "ColumnHeader.SourceCore" ), 150 );
			listView.Columns.Add( "Revision", PatchResources.GetString( "ColumnHeader.Revision" ), 45 );
            // Add SyncEnabled to Agent Behavior nodes
            listView.Columns.Add("SyncEnabledAsString", Resources.GetString("ColumnHeader.SyncEnabled"), 80);
		}

		protected override void OnShowListItems( System.Collections.ArrayList items )
		{
			// the default behavior will go away and be created "on the fly"
			PatchBiz.AgentBehaviors.EndpointSecurity.GetDefaultBehavior();

			base.OnShowListItems( items );
		}

		#endregion
	}
}
