/*
 * A lower display panel that lists the computers whose infected-files records name the virus
 * selected in the tree. Update stores the virus name and refreshes an invisible tree-list node
 * that is created in the Load handler. That node is given HandleShowListItems as its callback for
 * filling the list. The callback builds a filtered query through GetSql, runs it on the cached
 * database and wraps each row as a computer item bound to displayList. The toolbar's columns
 * button opens column configuration, ReloadContents stores a per-user column set and refreshes,
 * and Dispose saves the column choices.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
    /// <summary>
    /// Lower display panel displaying computers that have a specific virus.
    /// </summary>
    [System.ComponentModel.DesignerCategory( "UserControl" )]
    public class ComputersWithSpecificVirusPanel : LowerDisplayPanel
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Name of the last selected virus, read by HandleShowListItems whenever the node fills the
        /// list; Clear leaves it unchanged.
        /// </summary>
        private string _virusName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton buttonColumns;
        private System.Windows.Forms.ImageList tmpImageList;
        /// <summary>
        /// Created only in the Load handler, so it stays null until the panel has loaded; Update,
        /// Clear, ReloadContents and the columns button all dereference it.
        /// </summary>
        private InvisibleTreeListNodeWithDalColumnSelector invisibleTreeListNode;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ComputersWithSpecificVirusPanel()
        {
            InitializeComponent();

            labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.ComputersInfectedWithVirus");

            // The click handler is attached here rather than in the designer code, so
            // InitializeComponent holds no reference to it.
            this.toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
        }

        /// <summary>
        /// Handles toolbar button click.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == buttonColumns)
            {
                invisibleTreeListNode.ConfigureColumns();
            }
        }

        /// <summary>
        /// Update panel based on node selection.
        /// </summary>
        public override void Update( TreeListNode node )
        {
            // A null node or any node that is not a Virus empties the panel instead of querying.
            if( node == null || !( node is Virus ) )
            {
                Clear();
                return;
            }

            Virus virus = node as Virus;

            // The previous cursor is kept so it can be put back once the refresh has finished.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // The name must be stored before Refresh, because the list-filling callback reads
            // _virusName rather than taking it as a parameter.
            _virusName = virus.Name;
            invisibleTreeListNode.Refresh();

            Cursor.Current = oldCursor;
        }


        /// <summary>
        /// Clears the panel.
        /// </summary>
        public override void Clear()
        {
            invisibleTreeListNode.Refresh();
            base.Clear();
        }


        /// <summary>
        /// Returns sql string for retrieving computers that have a specific virus.
        /// </summary>
        /// <param name="virusName">The virus name.</param>
        /// <returns>Returns sql string.</returns>
        private string GetSql( string virusName )
        {
            // Builds a filter on the infected-file virus column, doubling any embedded double
            // quote; for example, ab"c becomes "ab""c", and a null name becomes "".
            string virusFilter = string.Format( "\"Computer\".\"Security\".\"Infected Files\".\"Virus\" = \"{0}\"", ( virusName ?? string.Empty ).Replace( "\"", "\"\"" ) );
            return invisibleTreeListNode.GetSql( virusFilter );
        }


        /// <summary>
        /// Gets computers with virus in it
        /// </summary>
        /// <param name="virusName">Virus name</param>
        /// <returns></returns>
        protected ArrayList GetComputersWithVirus( string virusName )
        {
            ArrayList arrayList = new ArrayList();

            CyviVia.ManagementSuite.Database.CyviViaDatabase db = CyviVia.ManagementSuite.Database.DBCache.db;
        
            string sql = GetSql( virusName );
            // When the node returns no SQL, no query runs and an empty list is returned.
            if( sql != null )
            {
                DataTable dt = db.ExecuteDataTable( sql );

                if( dt != null )
                {
                    foreach( DataRow row in dt.Rows )
                    {
                        // Each row is paired with the node's current column list, so the item
                        // shows the columns the user has configured.
                        ComputerWithNoGroupMenuOptions computer = new ComputerWithNoGroupMenuOptions( row, invisibleTreeListNode.ColumnBnfs );
                        computer.ListView = displayList;
                        arrayList.Add( computer );
                    }
                }
            }

            return arrayList;
        }
  
        
        /// <summary>
        /// Disposes object.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if( invisibleTreeListNode != null )
                {
                    // The column layout is saved while the node still exists, before the
                    // container's components are disposed.
                    invisibleTreeListNode.SaveColumns();
                }

                if( components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Initialized user components.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputersWithSpecificVirusPanel));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.buttonColumns = new System.Windows.Forms.ToolBarButton();
            this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // winConsoleTreeView1
            // 
            this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolBar1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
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
            // tmpImageList
            // 
            this.tmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.tmpImageList, "tmpImageList");
            this.tmpImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // ComputersWithSpecificVirusPanel
            // 
            this.Controls.Add(this.panel1);
            this.Name = "ComputersWithSpecificVirusPanel";
            this.Load += new System.EventHandler(this.ComputersWithSpecificVirusPanel_Load);
            this.Controls.SetChildIndex(this.labelCaption, 0);
            this.Controls.SetChildIndex(this.displayList, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.winConsoleTreeView1, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        
        /// <summary>
        /// Event handler for list items opening.
        /// </summary>
        private void HandleShowListItems( ArrayList items )
        {
            // Appends to the list passed in by the node rather than replacing it.
            items.AddRange( GetComputersWithVirus( _virusName ) );
        }


        /// <summary>
        /// Panel load.
        /// </summary>
        private void ComputersWithSpecificVirusPanel_Load(object sender, System.EventArgs e)
        {
            // Any exception during setup is discarded, so a failure here leaves
            // invisibleTreeListNode null.
            try 
            {
                LoadToolbarImageList();

                this.displayList.SmallImageList = Global.Bitmaps._imageList;
                invisibleTreeListNode = new InvisibleTreeListNodeWithDalColumnSelector(
                    "ComputersWithSpecificVirus",
                    this.displayList,
                    new InvisibleTreeListNodeWithDalColumnSelector.ShowListItemsDelegate(HandleShowListItems) );
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Load the contents of the toolbar image list
        /// </summary>
        private void LoadToolbarImageList()
        {
            ImageList normalImageList = new ImageList();
            if( normalImageList.Images.Count == 0 )
            {
                // The toolbar image is read from resources/patch/bmps under the application's
                // startup folder, as an 18x18 image with fuchsia as the transparent colour.
                string imagePath = System.Windows.Forms.Application.StartupPath + "/resources/patch/bmps/";

                normalImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                normalImageList.TransparentColor = Color.Fuchsia;
                normalImageList.ImageSize = new Size(18, 18);
                // A missing or unreadable columns.bmp is ignored, and the toolbar then gets an
                // image list with no images.
                try
                {
                    normalImageList.Images.Clear();
                    normalImageList.Images.Add( new Bitmap( imagePath + "columns.bmp" ) );
                } 
                catch( Exception ) 
                {
                }
            }

            this.toolBar1.ImageList = normalImageList;
        }

        /// <summary>
        /// Reload contents
        /// </summary>
        internal void ReloadContents( int columnSetID )
        {
            // The setting key joins the panel name with the current user's ID; for user 7 it is
            // ComputersWithSpecificVirus7.
            string colSetName = "ComputersWithSpecificVirus" + WinConsole.Global.MainForm.User.ID.ToString();
            PatchSettings.SetIntValue( colSetName, columnSetID );
            invisibleTreeListNode.Refresh();
        }

        protected override void UpdateSelectedComputer()
        {
            // The value -1 marks that nothing is selected; otherwise the value is the ID of the
            // computer behind the first selected item.
            _currentComputerIdn = -1;
            if( this.displayList.SelectedIndices.Count > 0 )
            {
                _currentComputerIdn = ((Computer)this.displayList.SelectedItems_VirtualOrNot[0].TreeNode).ID;
            }
        }
    }
}
