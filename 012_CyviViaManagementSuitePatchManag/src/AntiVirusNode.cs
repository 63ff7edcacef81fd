using System;
using System.Windows.Forms;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Validation;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Tree node that lists saved antivirus profiles and opens the antivirus editor for new ones.
	/// Its view, edit and deploy rights are set from the antivirus constants.
	/// </summary>
	public class AntiVirusNode : SettingsChildNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AntiVirusNode"/> class.
		/// </summary>
		public AntiVirusNode()
			:this(-1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AntiVirusNode"/> class.
		/// </summary>
        /// <param name="ownerID">The owner ID.</param>
		public AntiVirusNode(int ownerID)
			:this(false, ownerID)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AntiVirusNode"/> class.
		/// </summary>
		/// <param name="mainPatchForm">if set to <see langword="true"/> [main patch form].</param>
        /// <param name="ownerID">The owner ID.</param>
        public AntiVirusNode(bool mainPatchForm, int ownerID)
			:base(ownerID, (int)BehaviorTypeEnum.AV)
		{
			this.Text = PatchResources.GetString("GroupName.Antivirus");
			base.ImageIndex = 116;
			base.SelectedImageIndex = 116;

			ViewRight = (DALSALORRights) (PatchConstants.AntivirusViewRight);
			EditRight = (DALSALORRights) (PatchConstants.AntivirusEditRight);
			DeployRight = (DALSALORRights) (PatchConstants.AntivirusDeployRight);
		}

        /// <summary>
        /// Handles the new menu click.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void HandleNewMenuClick(object sender, EventArgs e)
        {
            // A new antivirus behavior is built and given this node's owner before any form opens,
            // so the editor receives an owned profile.
            AgentBehavior newBehavior = AgentBehavior.GetNewBehavior(AgentBehaviorType.ANTI_VIRUS);
            newBehavior.OwnerID = this.OwnerID;

            using (CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusTypeForm antivirusTypeForm = new CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusTypeForm())
            {
                // The type form is read before it is shown. When its default OS type is Windows,
                // the settings editor opens directly and the type form is never displayed.
                if (antivirusTypeForm.antivirusSettingsOSType == CyviVia.ManagementSuite.Data.AgentBehavior.AntivirusSettingsOSType.Windows)
                {
                    using (CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettingsForm newForm = new CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettingsForm(this, newBehavior))
                        if (DialogResult.OK == newForm.ShowDialog())
                        {
                            // The list is refreshed with the new behavior only on this path. The
                            // non-Windows path ignores the editor's result.
                            this.Refresh(true, newBehavior);
                        }
                }
                else
                {
                    // For other OS types the user must confirm the type form with OK before the
                    // editor opens. Cancel leaves nothing created.
                    if (DialogResult.OK == antivirusTypeForm.ShowDialog())
                    {
                        using (CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettingsForm newForm = new CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettingsForm(this, newBehavior))
                            newForm.ShowDialog();
                    }
                }
            }
        }

		/// <summary>
		/// Gets a value indicating if the node supports copy-export.
		/// </summary>
		/// <value><c>true</c> if this instance can export; otherwise, <c>false</c>.</value>
		public override bool CanExport
		{
			get
			{
				// An owner ID of zero or below, including the -1 from the parameterless
				// constructor, never allows export whatever the user's rights.
				if (this.OwnerID <= 0)
					return false;

				// Owned profiles can be exported only when the user has security edit or deploy
				// right.
				return PatchForm.HasSecurityEditOrDeployRight;
			}
		}
		
		#region List Items
		/// <summary>
		/// Dynamically adds column headers for the List View based on the node type being selected
		/// </summary>
		/// <param name="listView">The ListView that we are adding the columns to.</param>
		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
			// The first argument of each column is its key, and it names the profile field shown
			// in that column. The third argument is the width in pixels.
			listView.Columns.Add("Guid", PatchResources.GetString("ColumnHeader.ID"), 125);
			listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"), 240);
            listView.Columns.Add("Owner", PatchResources.GetString("ColumnHeader.Owner"), 180);
            listView.Columns.Add("LastSavedBy", PatchResources.GetString("ColumnHeader.LastSavedBy"), 180);
            listView.Columns.Add("LastSavedDate", PatchResources.GetString("ColumnHeader.LastSavedDate"), 150);
            listView.Columns.Add("SourceCore", PatchResources.GetString("ColumnHeader.SourceCore"), 150);
			listView.Columns.Add("Revision", PatchResources.GetString("ColumnHeader.Revision"), 45);
            // The header text comes from the console-wide resources, not the patch resources.
            listView.Columns.Add("SyncEnabledAsString", CyviVia.ManagementSuite.WinConsole.Resources.GetString("ColumnHeader.SyncEnabled"), 80);
		}
		#endregion

	} //class AntiVirusNode

} //namespace CyviVia.ManagementSuite.PatchManagement
