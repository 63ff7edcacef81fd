/*
 * Shows the infected files found on the computer picked in the tree as a lower list panel. On load
 * it sets the image list and three columns and restores the layout saved under "VirusListPanel";
 * on leaving it saves the layout under the same name. Update fetches the computer's infected-file
 * records, passes them through InfectedFile.ConvertBizToUI and binds the result. A null node or
 * one that is not a Computer clears the list.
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

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	[DesignerCategory("UserControl")]
    public class VirusListPanel : LowerDisplayPanel
	{
        #region Private Member Variables
		private System.ComponentModel.Container components = null;
        #endregion Private Member Variables

        #region Constructors and Destructors
        public VirusListPanel()
		{
			InitializeComponent();
			// The caption is set once after InitializeComponent; Update changes only the list
			// contents.
			this.labelCaption.Text = PatchBiz.PatchResources.GetString("SecurityActivity.Caption.VirusesFound");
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
			ArrayList infectedFiles =  PatchBiz.InfectedFile.GetInfectedFiles(computer.ID);
			infectedFiles = InfectedFile.ConvertBizToUI(infectedFiles);
			this.displayList.DataSource = infectedFiles;
		}
        #endregion Abstract WinConsoleTabPanel interface overrides

        #region Event Handlers
        private void VirusListPanel_Load(object sender, System.EventArgs e)
        {
            // A failure anywhere in this block is swallowed, leaving the panel with whatever
            // columns were added before the failure and no message shown.
            try
            {
                ImageList il = PatchForm.LoadViewImageList();
                this.displayList.SmallImageList = il;

                // Build Columns
                displayList.Columns.Add("Virus", PatchBiz.PatchResources.GetString("ColumnHeader.Virus"), 180);
                // Each first argument names the field read from the bound items: "Virus", "Path"
                // and "Failure".
                displayList.Columns.Add("Path", PatchBiz.PatchResources.GetString("ColumnHeader.PathOfInfectedFile"), 380);
                displayList.Columns.Add("Failure", PatchBiz.PatchResources.GetString("ColumnHeader.AVCleanFailure"), 180);

                // The node's name is the key for the saved column layout; the Leave handler must
                // use the same string.
                TreeListNode dummyNode = new TreeListNode("VirusListPanel", 0, 0);
                dummyNode.ListView = displayList;
                dummyNode.RestoreColumns(displayList);
            }
            catch
            { }
        }

        private void VirusListPanel_Leave(object sender, System.EventArgs e)
        {
            // Saving on each Leave keeps any layout change made while the panel had focus.
            TreeListNode dummyNode = new TreeListNode("VirusListPanel", 0, 0);
            dummyNode.ListView = displayList;
            dummyNode.SaveColumns();
        }
        #endregion Event Handlers

        #region Component Designer generated methods
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirusListPanel));
            this.SuspendLayout();
            //
            // winConsoleTreeView1
            //
            this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.winConsoleTreeView1, "winConsoleTreeView1");
            // 
            // VirusListPanel
            // 
            this.Name = "VirusListPanel";
            this.Load += new System.EventHandler(this.VirusListPanel_Load);
            this.Leave += new System.EventHandler(this.VirusListPanel_Leave);
            this.ResumeLayout(false);
        }
        #endregion Component Designer generated methods
	}
}
