/*
 * Lists the computers whose quarantined files record the virus name of the selected quarantine.
 * Update accepts only a Quarantine node: it gives the node a back-reference to this panel, stores
 * its name and refreshes invisibleTreeListNode, while any other node clears the list. The list is
 * filled through HandleShowListItems, which the Load handler passes to invisibleTreeListNode. That
 * fill uses a query whose filter GetSql builds from the name. invisibleTreeListNode exists only
 * after Load, so the other members depend on it having run.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ControlPanel;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using System.Data;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
    [System.ComponentModel.DesignerCategory("UserControl")]
    public class ComputersWithQuarantinePanel : LowerDisplayPanel
    {
        #region member variables
        /// <summary>
        /// Base name of the per-user column set setting; ReloadContents appends the user ID to it.
        /// </summary>
        const string columnSettingsName = "ComputersWithQuarantine";
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Name from the last Quarantine node given to Update; read when the list is filled.
        /// </summary>
        private string _quarantineName;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton buttonColumns;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList tmpImageList;
        InvisibleTreeListNodeWithDalColumnSelector invisibleTreeListNode;
        #endregion

        #region Constructor
        public ComputersWithQuarantinePanel()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.ComputersWithQuarantinedViruses");
            toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
        }
        #endregion

        /// <summary>
        /// Exposes the inner list to other types in the same assembly.
        /// </summary>
        internal WinConsoleListView ListView { get { return displayList; } }

        #region toolbar
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == buttonColumns)
            {
                invisibleTreeListNode.ConfigureColumns();
            }
        }
        #endregion

        #region Control Panel overrides
        override public void Update(TreeListNode node)
        {
            if ((node == null) || !(node is Quarantine))
            {
                Clear();
                return;
            }

            Quarantine quarantine = node as Quarantine;
            // Gives the node a reference back to this panel.
            quarantine.ComputersPanel = this;
            //Faster cursor - before we draw the computerlist
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Set before the refresh so the fill callback queries the new name.
            _quarantineName = quarantine.Name;
            invisibleTreeListNode.Refresh();
            Cursor.Current = saveCursor;
        }
        #endregion

        public override void Clear()
        {
            invisibleTreeListNode.Refresh();
            base.Clear();
        }

        private string GetSql(string virusName)
        {
            // Doubles any embedded quotes so the name stays one quoted literal, e.g. a"b becomes
            // "a""b", and a null name is treated as an empty one.
            string filter = string.Format("\"Computer\".\"Security\".\"Quarantined Files\".\"Virus\" = \"{0}\"", (virusName ?? string.Empty).Replace("\"", "\"\""));
            return invisibleTreeListNode.GetSql(filter);
        }

        /// <summary>
        /// Gets list of computers with the given virus.
        /// </summary>
        protected ArrayList GetComputersWithQuarantine(string virusName)
        {
            ArrayList al = new ArrayList();
            CyviViaDatabase db = DBCache.db;
            string sql = GetSql(virusName);

            // Only a null query is skipped; an empty name still runs the query with an empty
            // filter value.
            if (sql != null)
            {
                // The name is already embedded in the query text, so no parameters are passed.
                DataTable dtComputersWithQuarantine = db.ExecuteDataTable(sql);
                if (dtComputersWithQuarantine != null)
                {
                    // Every returned row becomes a list item, with no cap on the count.
                    foreach (DataRow dr in dtComputersWithQuarantine.Rows)
                    {
                        ComputerWithNoGroupMenuOptions computer = new ComputerWithNoGroupMenuOptions(dr, invisibleTreeListNode.ColumnBnfs);
                        computer.ListView = displayList;
                        al.Add(computer);
                    }
                }
            }
            return al;
        }

        #region disposed
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (invisibleTreeListNode != null)
                {
                    // Saves the column layout before the container components are disposed.
                    invisibleTreeListNode.SaveColumns();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputersWithQuarantinePanel));
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.buttonColumns = new System.Windows.Forms.ToolBarButton();
            this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // winConsoleTreeView1
            // 
            this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.winConsoleTreeView1, "winConsoleTreeView1");
            // 
            // displayList
            // 
            resources.ApplyResources(this.displayList, "displayList");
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
            // panel1
            // 
            this.panel1.Controls.Add(this.toolBar1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ComputersWithQuarantinePanel
            // 
            this.Controls.Add(this.panel1);
            this.Name = "ComputersWithQuarantinePanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ComputersWithQuarantinePanel_Load);
            this.Controls.SetChildIndex(this.displayList, 0);
            this.Controls.SetChildIndex(this.labelCaption, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.winConsoleTreeView1, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fill callback handed to invisibleTreeListNode on Load; appends the computers for the
        /// stored quarantine name to the list it receives.
        /// </summary>
        private void HandleShowListItems(System.Collections.ArrayList items)
        {
            items.AddRange(GetComputersWithQuarantine(_quarantineName));
        }
        #endregion

        private void ComputersWithQuarantinePanel_Load(object sender, System.EventArgs e)
        {
            try
            {
                LoadToolbarImageList();
                this.displayList.SmallImageList = Global.Bitmaps._imageList;
                // Ties the node to this panel's settings name, list and callback; until this line
                // runs the node is null.
                this.invisibleTreeListNode = new InvisibleTreeListNodeWithDalColumnSelector(columnSettingsName, displayList, HandleShowListItems);
            }
            catch { }
        }


        private void LoadToolbarImageList()
        {
            // Built anew on each call; columns.bmp from resources/patch/bmps under the startup
            // path is its only image, and a failed load leaves it empty.
            System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
            if (imageList.Images.Count == 0)
            {
                string s = System.Windows.Forms.Application.StartupPath + "/resources/patch/bmps/";

                imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                imageList.TransparentColor = System.Drawing.Color.Fuchsia;
                imageList.ImageSize = new Size(18, 18);
                try
                {
                    imageList.Images.Clear();
                    imageList.Images.Add(new System.Drawing.Bitmap(s + "columns.bmp"));
                }
                catch (System.Exception) { }
            }
            this.toolBar1.ImageList = imageList;

        }

        /// <summary>
        /// The means for refreshing the current ComputersPanel contents given a new column set ID.
        /// </summary>
        internal void ReloadContents(int columnSetID)
        {
            // Saves the column set for the current user under the settings name plus user ID,
            // before the refresh.
            PatchSettings.SetIntValue(columnSettingsName + Global.MainForm.User.ID.ToString(), columnSetID);
            invisibleTreeListNode.Refresh();
        }

        protected override void UpdateSelectedComputer()
        {
            _currentComputerIdn = -1;

            // With nothing selected the ID stays -1; otherwise the first selected item's tree node
            // is cast to Computer, which throws if it is another type.
            if ((displayList).SelectedIndices.Count > 0)
            {
                _currentComputerIdn = ((Computer)displayList.SelectedItems_VirtualOrNot[0].TreeNode).ID;
            }
        }

    }
}
