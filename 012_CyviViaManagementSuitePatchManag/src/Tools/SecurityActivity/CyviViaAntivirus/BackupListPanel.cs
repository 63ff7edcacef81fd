/*
 * Shows, in the lower panel, the backup files stored on the selected computer node and clears
 * itself for any other node. Update fetches the files by computer ID and binds the wrapped list to
 * displayList. It also passes along the computer's own list view so the items can target the
 * computers selected there. Columns are created on Load, and their layout is restored from and
 * saved to settings under the name BackupListPanel through a throwaway TreeListNode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Resources;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Validation;
using static CyviVia.ManagementSuite.WinConsole.Global;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	[System.ComponentModel.DesignerCategory("UserControl")]
	public class BackupListPanel : LowerDisplayPanel
	{
		private System.ComponentModel.Container components = null;

		public BackupListPanel()
		{
			InitializeComponent();
			labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.BackupItems");
		}

		
		public override void Update(TreeListNode node)
		{
			// Null or non-Computer nodes clear the panel instead of leaving stale files on show.
			if (node == null || !(node is CyviVia.ManagementSuite.WinConsole.Computer))
			{
				Clear();
				return;
			}

			CyviVia.ManagementSuite.WinConsole.Computer computer = (CyviVia.ManagementSuite.WinConsole.Computer)node;

			ArrayList backupFileList;
			backupFileList = PatchBiz.BackupFile.GetBackupFiles(computer.ID);
			// node.ListView is the list holding the selected computer, which BackupFile later
			// reads for its delete targets.
			ArrayList uiSea = BackupFile.ConvertBizToUI(backupFileList, node.ListView);
			this.displayList.DataSource = uiSea;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			// BackupListPanel
			// 
			this.Name = "BackupListPanel";
			this.Load += new System.EventHandler(this.BackupListPanel_Load);
			this.Leave += new System.EventHandler(this.BackupListPanel_Leave);
			this.ResumeLayout(false);

		}
		#endregion


		private void BackupListPanel_Load(object sender, EventArgs e)
		{
			// Any failure while loading images or columns is ignored, leaving whatever columns
			// were added before it.
			try
			{
				System.Windows.Forms.ImageList viewLvl1List = PatchForm.LoadViewImageList();

				this.displayList.SmallImageList = viewLvl1List;

				// Column keys are BackupFile property names; widths are in pixels.
				this.displayList.Columns.Add("Filename", PatchResources.GetString("ColumnHeader.FileName"), 380);
				this.displayList.Columns.Add("Status", PatchResources.GetString("ColumnHeader.Status"), 180);
				this.displayList.Columns.Add("Virus", PatchResources.GetString("ColumnHeader.Virus"), 180);
				this.displayList.Columns.Add("BackupDate", PatchResources.GetString("ColumnHeader.DateBackup"), 180);
				this.displayList.Columns.Add("OriginalLocation", PatchResources.GetString("ColumnHeader.OriginalLocation"), 380);

				
				// A temporary node named BackupListPanel exists only to restore the saved column
				// layout into displayList; Leave saves under the same name, so the two must match.
				TreeListNode tln = new TreeListNode("BackupListPanel", 0, 0);

				tln.ListView = this.displayList;

				tln.RestoreColumns(this.displayList);
			}
			catch
			{
			}
		}

		private void BackupListPanel_Leave(object sender, EventArgs e)
		{
			// Saves the current column layout under the same name that Load restores from.
			TreeListNode tln = new TreeListNode("BackupListPanel", 0, 0);

			tln.ListView = this.displayList;

			tln.SaveColumns();
		}
	}
}
