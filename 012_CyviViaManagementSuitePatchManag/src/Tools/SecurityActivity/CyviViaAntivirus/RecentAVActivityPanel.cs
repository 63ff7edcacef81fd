/*
 * Lists the antivirus install records of the computer picked in the tree, limited to the start and
 * end dates held by SecurityActivityForm. Update stores the computer's ID and loads the list;
 * Refresh reloads for the stored ID, so the dates are read again on every reload. The column
 * layout is restored on load and saved on dispose, both under "RecentAVActivityPanel".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Download;
using CyviVia.ManagementSuite.WinConsole;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	[DesignerCategory("UserControl")]
    public class RecentAVActivityPanel : LowerDisplayPanel
	{
		private System.ComponentModel.IContainer components = null;

		public RecentAVActivityPanel()
		{
			InitializeComponent();
		}
		
		private DateTime StartDate 
		{
			// Read from SecurityActivityForm on every access, so a date range changed there takes
			// effect at the next load.
			get { return SecurityActivityForm.StartDate; }
		}
		private DateTime EndDate
		{
			get { return SecurityActivityForm.EndDate; }
		}
		public override void Update( TreeListNode node )
		{
			if( node == null || !(node is Computer) )
			{
				// A null node or one that is not a Computer clears the list and leaves the stored
				// ID unchanged.
				this.Clear();
				return;
			}
			Computer computer = node as Computer;
			// Refresh reuses this ID, so it reloads the last computer shown.
			_currentComputerIdn = computer.ID;
		    DisplayActions();
		}
		private void DisplayActions()
		{
			// Only antivirus records between the current start and end dates are fetched for the
			// stored computer.
			ArrayList patchInstallRecords = PatchInstallRecord.GetPatchInstallRecords(_currentComputerIdn, VulnerabilityType.AntiVirus, this.StartDate, this.EndDate);
			this.displayList.DataSource = patchInstallRecords;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Column widths are saved when the panel is disposed, not when it loses focus as
				// in the other panels.
				TreeListNode dummyNode = new TreeListNode( "RecentAVActivityPanel",0,0 );
				dummyNode.ListView = displayList;
				dummyNode.SaveColumns();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// winConsoleTreeView1
			// 
			this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
			// 
			// RecentAVActivityPanel
			// 
			this.Name = "RecentAVActivityPanel";
			this.Load += new System.EventHandler(this.RecentAVActivityPanel_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void RecentAVActivityPanel_Load(object sender, EventArgs e)
        {
			ImageList il = PatchForm.LoadViewImageList();
			displayList.SmallImageList = il;
			// PatchInstallRecord supplies the columns for the antivirus type before the saved
			// layout is restored over them.
			PatchInstallRecord.AddColumns( displayList.Columns, VulnerabilityType.AntiVirus );
			TreeListNode dummyNode = new TreeListNode( "RecentAVActivityPanel" ,0,0);
			dummyNode.ListView = displayList;
			dummyNode.RestoreColumns( displayList );
		}

		public override void UpdateDisplayArea()
		{
			// The caption shows NotRecentlyScannedNode.RecentThreshold inserted into the resource
			// text's format slot.
			labelCaption.Text = string.Format(PatchBiz.PatchResources.GetString("Text.RecentAVActivityThreshold"), NotRecentlyScannedNode.RecentThreshold);
		}

		public override void Refresh()
		{
			// The list is reloaded first so the base refresh redraws the new rows.
			DisplayActions();
			base.Refresh ();
		}

	}
}
