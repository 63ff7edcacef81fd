/*
 * Shows the computers whose backup files contain the virus named by the selected Backup node.
 * Update records that name and refreshes a column-selector helper. The helper calls back
 * HandleShowListItems, which filters on the name, runs the SQL through the cached database and
 * wraps each row as a list item. The helper is created in the Load handler, so Update, Clear and
 * ReloadContents depend on Load having run first. On dispose the chosen column layout is saved.
 */
using System;
using System.Data;

using CyviVia.ManagementSuite.Validation;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.WinConsole.Global;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	[System.ComponentModel.DesignerCategory("UserControl")]
	public class ComputersWithBackupPanel : LowerDisplayPanel
	{
		private const string columnSettingsName = "ComputersWithBackup";

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.ImageList tmpImageList;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton buttonColumns;
		private InvisibleTreeListNodeWithDalColumnSelector invisibleTreeListNode;

		
		private string _backupName;

		public ComputersWithBackupPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.ComputersWithBackupViruses");

			toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(toolBar1_ButtonClick);
		}

		internal WinConsoleListView ListView { get { return displayList; } }

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == buttonColumns)
			{
				this.invisibleTreeListNode.ConfigureColumns();
			}
		}

		public override void Update(TreeListNode node)
		{
			// Any node that is not a Backup, including null, empties the list instead of querying.
			if (node == null || !(node is Backup))
			{
				Clear();
				return;
			}

			Backup _node = node as Backup;
			// Gives the Backup node a reference back to this panel.
			_node.ComputersPanel = this;
			System.Windows.Forms.Cursor OldCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			
			// HandleShowListItems reads this field when the refresh calls it, so it must be set
			// before Refresh.
			_backupName = _node.Name;
			this.invisibleTreeListNode.Refresh();
			

			System.Windows.Forms.Cursor.Current = OldCursor;
		}

		public override void Clear()
		{
			this.invisibleTreeListNode.Refresh();
			base.Clear ();
		}

		#region GetComputersWithBackup

		private string GetSql(string virusName)
		{
			// For a virus named Test the filter is "Computer"."Security"."Backup Files"."Virus" =
			// "Test"; the helper turns it into full SQL for the selected columns.
			string filter = String.Format(@"""Computer"".""Security"".""Backup Files"".""Virus"" = ""{0}""", virusName);

			return this.invisibleTreeListNode.GetSql(filter);
		}

		protected System.Collections.ArrayList GetComputersWithBackup(string virusName)
		{
			System.Collections.ArrayList computers = new System.Collections.ArrayList();

			CyviViaDatabase db = DBCache.db;
			string sql = GetSql(virusName);
			// A null SQL string or a null result table yields an empty list rather than an error.
			if(sql != null)
			{
				DataTable dt = db.ExecuteDataTable(sql);
				
				
				if(dt != null)
				{
					foreach(DataRow row in dt.Rows)
					{
						// Each row is read with the helper's current column definitions, so item
						// fields line up with the columns the user picked.
						ComputerWithNoGroupMenuOptions comp = new ComputerWithNoGroupMenuOptions(row, this.invisibleTreeListNode.ColumnBnfs);
						comp.ListView = displayList;
						computers.Add(comp);
					}
				}
				
			}

			return computers;
		}

		#endregion GetComputersWithBackup


		#region disposal

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(this.invisibleTreeListNode != null)
				{
					// Persists the column layout while the helper still exists, before the child
					// components are disposed.
					this.invisibleTreeListNode.SaveColumns();
				}
					
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputersWithBackupPanel));
            this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.buttonColumns = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // winConsoleTreeView1
            // 
            this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
            // 
            // tmpImageList
            // 
            this.tmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.tmpImageList, "tmpImageList");
            this.tmpImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.buttonColumns});
            this.toolBar1.Divider = false;
            this.toolBar1.Name = "toolBar1";
            // 
            // buttonColumns
            // 
            resources.ApplyResources(this.buttonColumns, "buttonColumns");
            this.buttonColumns.Name = "buttonColumns";
            // 
            // ComputersWithBackupPanel
            // 
            this.Controls.Add(this.toolBar1);
            this.Name = "ComputersWithBackupPanel";
            this.Load += new System.EventHandler(this.ComputersWithBackupPanel_Load);
            this.Controls.SetChildIndex(this.winConsoleTreeView1, 0);
            this.Controls.SetChildIndex(this.displayList, 0);
            this.Controls.SetChildIndex(this.labelCaption, 0);
            this.Controls.SetChildIndex(this.toolBar1, 0);
            this.ResumeLayout(false);

		}

		#endregion

		private void HandleShowListItems(System.Collections.ArrayList items)
		{
			// Invoked by the helper during Refresh, adding its items to the list it passes in.
			items.AddRange(GetComputersWithBackup(_backupName));
		}

		private void ComputersWithBackupPanel_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.LoadToolbarImageList();

				this.displayList.SmallImageList = Global.Bitmaps._imageList;

				// The helper holds the settings name, the list view and the item callback; any
				// exception above is swallowed, leaving it unset.
				this.invisibleTreeListNode = new InvisibleTreeListNodeWithDalColumnSelector(columnSettingsName, displayList, new InvisibleTreeListNodeWithDalColumnSelector.ShowListItemsDelegate(HandleShowListItems));
			}
			catch
			{
			}
		}

		private void LoadToolbarImageList()
		{
			System.Windows.Forms.ImageList imageListCology = new System.Windows.Forms.ImageList();
			if (imageListCology.Images.Count == 0)
			{
				string ToolbarImagePath = System.Windows.Forms.Application.StartupPath
					+ @"/resources/patch/bmps/";

				imageListCology.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
				imageListCology.TransparentColor = System.Drawing.Color.Fuchsia;
				imageListCology.ImageSize = new System.Drawing.Size(18, 18);

				try
				{
					imageListCology.Images.Clear();
					// If the bitmap cannot be loaded, the toolbar still gets the image list, just
					// with no image.
					imageListCology.Images.Add(new System.Drawing.Bitmap(ToolbarImagePath + "columns.bmp"));
				}
				catch(System.Exception)
				{
				}
			}
			this.toolBar1.ImageList = imageListCology;
		}

		internal void ReloadContents(int columnSetID)
		{
			// The setting key is the settings name plus the current user's ID, e.g. user 7 gives
			// "ComputersWithBackup7"; Refresh then rebuilds the list with that column set.
			PatchSettings.SetIntValue(columnSettingsName + ((TreeListNode)CyviVia.ManagementSuite.WinConsole.Global.MainForm.User).ID.ToString(), columnSetID);
			invisibleTreeListNode.Refresh();
		}

		protected override void UpdateSelectedComputer()
		{
			// -1 stands for no selection; otherwise the ID comes from the first selected item's
			// Computer node.
			_currentComputerIdn = -1;

			if(this.displayList.SelectedIndices.Count > 0)
			{
				this._currentComputerIdn = ((Computer)this.displayList.SelectedItems_VirtualOrNot[0].TreeNode).ID;
			}
		}

	}
}
