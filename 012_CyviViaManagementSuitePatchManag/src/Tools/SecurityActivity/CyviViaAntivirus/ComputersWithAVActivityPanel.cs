/*
 * Lists the computers whose patch history has entries for the selected virus name dated within the
 * security activity range. Update accepts only a Virus node: it stores the node's name and
 * refreshes invisibleTreeListNode, and any other node clears the list. The Load handler gives
 * invisibleTreeListNode the HandleShowListItems callback. That callback runs the parameterised
 * query from GetSql and turns each row into a computer item. invisibleTreeListNode is created only
 * on Load, so the other members need Load to have run first.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ControlPanel;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using System.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
    [System.ComponentModel.DesignerCategory("UserControl")]
    public class ComputersWithAVActivityPanel : LowerDisplayPanel
    {
        #region member variables
        /// <summary>
        /// Base key for the stored column set; ReloadContents appends the user ID, so
        /// "ComputersWithAVActivity" and user 42 give "ComputersWithAVActivity42".
        /// </summary>
        const string columnSettingsName = "ComputersWithAVActivity";
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Name from the last Virus node given to Update; the list fill reads it, and an empty or
        /// null value yields no computers.
        /// </summary>
        private string _virusName;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton buttonColumns;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList tmpImageList;
        /// <summary>
        /// Created in the Load handler, not the constructor, so it is null until the control has
        /// loaded.
        /// </summary>
        InvisibleTreeListNodeWithDalColumnSelector invisibleTreeListNode;
        #endregion

        #region Constructor
        public ComputersWithAVActivityPanel()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.ComputersWithAVActivity");
            toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
        }
        #endregion


        #region dates:  Start and End
        private DateTime StartDate { get { return SecurityActivityForm.StartDate; } }
        private DateTime EndDate { get { return SecurityActivityForm.EndDate; } }
        #endregion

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
            // A null node or any node that is not a Virus empties the list instead of querying.
            if ((node == null) || !(node is Virus))
            {
                Clear();
                return;
            }

            Virus virus = node as Virus;
            //Faster cursor - before we draw the computerlist
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Stored before the refresh so a list fill through HandleShowListItems uses the newly
            // selected virus.
            _virusName = virus.Name;
            invisibleTreeListNode.Refresh();
            Cursor.Current = saveCursor;
        }

        //Date here are DateTimes, but the values will have the time component set to zero.
        private string GetSql()
        {
            //since this is a TreeListNodeEx it is required to specify table name
            string filter = "\"Computer\".\"Display Name\" Exists";

            // In addition to the scopes filter we get from invisibleTreeListNode User, add more filters as necessary.
            string sql = invisibleTreeListNode.GetSql(filter);
            // The three placeholders are bound by position in GetComputersWithQuarantine (virus
            // name, StartDate, EndDate), so both dates are inclusive bounds on ActionDate; the
            // argument order there must match this text.
            string filterX = "ph.Patch = ? and ph.ActionDate >= ? AND ph.ActionDate <= ? ";
            // Merges the patch history condition into the column selector's query so the rows
            // still carry the chosen columns.
            sql = InvisibleTreeListNodeWithDalColumnSelector.AddPatchHistoryFilterToDalQuery(sql, filterX);

            return sql;
        }
        #endregion

        public override void Clear()
        {
            invisibleTreeListNode.Refresh();
            base.Clear();
        }

        /// <summary>
        /// Gets list of computers with the given virus.
        /// </summary>
        protected ArrayList GetComputersWithQuarantine(string virusName)
        {
            ArrayList al = new ArrayList();
            CyviViaDatabase db = DBCache.db;
            string sql = GetSql();

            // A null query or an empty virus name gives an empty list rather than running the
            // query.
            if (sql != null && !string.IsNullOrEmpty(virusName))
            {
                DataTable dtComputersWithQuarantine = db.ExecuteDataTableP(sql, new object[3] { virusName, StartDate, EndDate });
                if (dtComputersWithQuarantine != null)
                {
                    // Caps the number of rows shown, with 5000 as the fallback value. With 7000
                    // matching rows the loop adds 5000 and stops. The check follows the add, so a
                    // limit of 0 or less still yields one computer.
                    int pbhLimit = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
                    int i = 0;
                    foreach (DataRow dr in dtComputersWithQuarantine.Rows)
                    {
                        ComputerWithNoGroupMenuOptions computer = new ComputerWithNoGroupMenuOptions(dr, invisibleTreeListNode.ColumnBnfs);
                        computer.ListView = displayList;
                        al.Add(computer);
                        i++;
                        if (i >= pbhLimit)
                        {
                            break;
                        }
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
                    // Saves the column layout while the node still exists, before the container
                    // components are disposed.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputersWithAVActivityPanel));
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
            // ComputersWithAVActivityPanel
            // 
            this.Controls.Add(this.panel1);
            this.Name = "ComputersWithAVActivityPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ComputersWithAVActivityPanel_Load);
            this.Controls.SetChildIndex(this.labelCaption, 0);
            this.Controls.SetChildIndex(this.displayList, 0);
            this.Controls.SetChildIndex(this.winConsoleTreeView1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Callback given to invisibleTreeListNode on Load; appends the computers for the stored
        /// virus name to the list it is handed.
        /// </summary>
        private void HandleShowListItems(System.Collections.ArrayList items)
        {
            items.AddRange(GetComputersWithQuarantine(_virusName));
        }
        #endregion

        private void ComputersWithAVActivityPanel_Load(object sender, System.EventArgs e)
        {
            try
            {
                LoadToolbarImageList();
                this.displayList.SmallImageList = Global.Bitmaps._imageList;
                // Ties the node to this panel's column settings name, its list and the fill
                // callback.
                this.invisibleTreeListNode = new InvisibleTreeListNodeWithDalColumnSelector(columnSettingsName, displayList, HandleShowListItems);
            }
            catch { }
        }


        private void LoadToolbarImageList()
        {
            // A new image list is built on each call; its columns.bmp image is read from
            // resources/patch/bmps under the application's startup path.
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
            // Stores the chosen column set for the current user before the refresh so the
            // refreshed list can use it.
            PatchSettings.SetIntValue(columnSettingsName + Global.MainForm.User.ID.ToString(), columnSetID);
            invisibleTreeListNode.Refresh();
        }

        protected override void UpdateSelectedComputer()
        {
            _currentComputerIdn = -1;

            if ((displayList).SelectedIndices.Count > 0)
            {
                // Only the first selected item counts; its tree node is cast to Computer, which
                // throws if it is another type, and with nothing selected the ID stays -1.
                _currentComputerIdn = ((Computer)displayList.SelectedItems_VirtualOrNot[0].TreeNode).ID;
            }
        }

        public override void Refresh()
        {
            invisibleTreeListNode.Refresh();
            base.Refresh();
        }


    }
}
