/*
 * Shows the quarantined files of the computer picked in the tree as a lower list panel. On load it
 * sets the image list and five columns, then restores the saved column layout through a throwaway
 * node named "QuarantineListPanel"; on leaving it saves the layout under the same name. Update
 * fetches the business records for the computer's ID, wraps them as list nodes that remember the
 * list view of the picked node, and binds them. A null node or one that is not a Computer clears
 * the list instead.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using WindowsWrapper;

using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	[DesignerCategory("UserControl")]
    public class QuarantineListPanel : LowerDisplayPanel
	{
		private System.ComponentModel.Container components = null;

		public QuarantineListPanel()
		{
			InitializeComponent();
			// The caption is set after InitializeComponent and stays fixed; Update changes only
			// the list contents.
			this.labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.QuarantinedItems");
        }

		public override void Update( TreeListNode node )
		{
			// The type check also covers null, so the cast below always yields a Computer.
			if( node == null || !(node is Computer) )
			{
				this.Clear();
				return;
			}
			Computer computer = node as Computer;

			// The records are looked up by the computer's ID alone, so two nodes with the same ID
			// show the same files.
			ArrayList quarantinedFiles = CyviVia.ManagementSuite.PatchBiz.QuarantinedFile.GetQuarantinedFiles( computer.ID );
			// Each wrapper stores node.ListView, the list the computer row sits in; its
			// context-menu commands later read that list's selected rows to pick the target
			// computers.
			quarantinedFiles = QuarantinedFile.ConvertBizToUI( quarantinedFiles ,node.ListView);
			this.displayList.DataSource = quarantinedFiles;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// Only the designer container is disposed here; the list data and column
					// layout are left to the base class and the Leave handler.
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
			// QuarantineListPanel
			// 
			this.Name = "QuarantineListPanel";
			this.Load += new System.EventHandler(this.QuarantineListPanel_Load);
			this.Leave += new System.EventHandler(this.QuarantineListPanel_Leave);
			this.ResumeLayout(false);

		}
		#endregion

		private void QuarantineListPanel_Load(object sender, System.EventArgs e)
		{
			// A failure anywhere in this block is swallowed, leaving the panel with whatever
			// columns were added before the failure and no message shown.
			try
			{
				ImageList il = PatchForm.LoadViewImageList();
				this.displayList.SmallImageList = il;

				// Build Columns
				displayList.Columns.Add( "Filename", 	PatchResources.GetString("ColumnHeader.FileName"), 380 );
				// The first argument of each column is the property read from every bound
				// QuarantinedFile node, for example "Virus" for its Virus property.
				displayList.Columns.Add( "Status",  	PatchResources.GetString("ColumnHeader.Status"), 180 );
				displayList.Columns.Add( "Virus",		PatchResources.GetString("ColumnHeader.Virus"), 180 );
				displayList.Columns.Add( "QuarantineDate", PatchResources.GetString("ColumnHeader.DateQuarantined"), 180 );
				displayList.Columns.Add( "OriginalLocation", PatchResources.GetString("ColumnHeader.OriginalLocation"), 380 );

				// The node's name is the key for the saved column widths and order; the Leave
				// handler must use the same string or the layout will not round-trip.
				TreeListNode dummyNode = new TreeListNode( "QuarantineListPanel" ,0,0);
				dummyNode.ListView = displayList;
				dummyNode.RestoreColumns( displayList );
			}
			catch
			{}
		}

		private void QuarantineListPanel_Leave(object sender, System.EventArgs e)
		{
			// Saving happens on each Leave, so a layout changed while the panel has focus persists
			// once focus moves away.
			TreeListNode dummyNode = new TreeListNode( "QuarantineListPanel" ,0,0);
			dummyNode.ListView = displayList;
			dummyNode.SaveColumns();
		}
	}
}
