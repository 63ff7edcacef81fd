/*
 * Shows the trusted items of the computer picked in the tree as a lower list panel. On load it
 * sets the image list and five columns and restores the layout saved under "TrustedItemListPanel";
 * on leaving it saves the layout under the same name. Update fetches the computer's trusted-item
 * records, wraps them as TrustedItem nodes and binds them. A null node or one that is not a
 * Computer clears the list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using WindowsWrapper;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	[DesignerCategory("UserControl")]
    public class TrustedItemListPanel : LowerDisplayPanel
	{
        #region Private Member Variables
		private System.ComponentModel.Container components = null;
        #endregion Private Member Variables

        #region Constructors and Destructors
        public TrustedItemListPanel()
		{
			InitializeComponent();
			// The caption is set once after InitializeComponent; Update changes only the list
			// contents.
			this.labelCaption.Text = PatchBiz.PatchResources.GetString("SecurityActivity.Caption.TrustedItems");
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion Constructors and Destructors

        #region Abstract WinConsoleTabPanel interface overrides
        public override void Update( TreeListNode node )
		{
			// The type check also covers null, so the cast below always yields a Computer.
			if( node == null || !(node is Computer) )
			{
				this.Clear();
				return;
			}
			Computer computer = node as Computer;

			// The records are looked up by the computer's ID and replace whatever list was bound
			// before.
			ArrayList trustedItems = PatchBiz.TrustedItem.GetTrustedItems(computer.ID);
			trustedItems = TrustedItem.ConvertBizToUI(trustedItems);
			this.displayList.DataSource = trustedItems;
		}
        #endregion Abstract WinConsoleTabPanel interface overrides

        #region Event Handlers
        private void TrustedItemListPanel_Load(object sender, System.EventArgs e)
        {
            // A failure anywhere in this block is swallowed, leaving the panel with whatever
            // columns were added before the failure and no message shown.
            try
            {
                ImageList il = PatchForm.LoadViewImageList();
                this.displayList.SmallImageList = il;

                // Build Columns
                displayList.Columns.Add("Item", PatchBiz.PatchResources.GetString("ColumnHeader.Item"), 230);
                // The first argument names the TrustedItem property each column reads, for example
                // "Folder" for its Folder property.
                displayList.Columns.Add("Folder", PatchBiz.PatchResources.GetString("ColumnHeader.Folder"), 310);
                displayList.Columns.Add("ObjectType", PatchBiz.PatchResources.GetString("ColumnHeader.ObjectType"), 100);
                displayList.Columns.Add("Status", PatchBiz.PatchResources.GetString("ColumnHeader.TrustedBy"), 120);
                // The date column shows AddedDateAsString, which is empty for dates before 1971;
                // "AddedDate" is also passed to this column.
                displayList.Columns.Add("AddedDateAsString", "AddedDate", PatchBiz.PatchResources.GetString("ColumnHeader.DateAdded"), 160);

                // The node's name is the key for the saved column layout; the Leave handler must
                // use the same string.
                TreeListNode dummyNode = new TreeListNode("TrustedItemListPanel", 0, 0);
                dummyNode.ListView = displayList;
                dummyNode.RestoreColumns(displayList);
            }
            catch
            { }
        }

        private void TrustedItemListPanel_Leave(object sender, System.EventArgs e)
        {
            // Saving on each Leave keeps any layout change made while the panel had focus.
            TreeListNode dummyNode = new TreeListNode("TrustedItemListPanel", 0, 0);
            dummyNode.ListView = displayList;
            dummyNode.SaveColumns();
        }
        #endregion Event Handlers

        #region Component Designer generated methods
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrustedItemListPanel));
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
            // TrustedItemListPanel
            // 
            this.Name = "TrustedItemListPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.TrustedItemListPanel_Load);
            this.Leave += new System.EventHandler(this.TrustedItemListPanel_Leave);
            this.ResumeLayout(false);
        }
		#endregion Component Designer generated methods
	}
}
