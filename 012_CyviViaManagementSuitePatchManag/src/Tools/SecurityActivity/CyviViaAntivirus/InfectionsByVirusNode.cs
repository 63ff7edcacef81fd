/*
 * Defines the tree node that lists each virus found on managed computers, together with the number
 * of infected computers, taken from Virus.GetViruses. Its two columns are keyed by the public
 * VirusBnf and NumberOfInfectedComputersBnf fields. The node also charts the top viruses. A
 * double-click on a chart row selects this node and then the list item whose node ID matches the
 * row.
 */
using System;
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.Data;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Node listing viruses found on computers.
	/// </summary>
	public class InfectionsByVirusNode : SecurityActivityNode
	{
        /// <summary>
        /// Column keys exposed as public fields so other code can refer to the same columns that
        /// OnInitializeColumns registers.
        /// </summary>
        public static readonly string VirusBnf = "Name";
        public static readonly string NumberOfInfectedComputersBnf = "NumComputers";
 
        #region SecurityActivityNode Interface

        public override bool CanViewAsReport { get { return true; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public InfectionsByVirusNode() : base()
        {
            Type = PatchBiz.SecurityActivity.SecurityActivityType.Infected;

            this.Text = PatchResources.GetString( "TreeNode.InfectionsByVirus" );
            this.ImageIndex = (int)PatchManagementImages.ComputerRecentVulnerable;
            this.SelectedImageIndex = ImageIndex;
		}

        /// <summary>
        /// Initialize columns.
        /// </summary>
		protected override void OnInitializeColumns()
		{
            // The virus column is given width 195 and the count column width 100.
            _columns.Add( VirusBnf, PatchResources.GetString("ColumnHeader.Virus"), 195 );
            _columns.Add( NumberOfInfectedComputersBnf, PatchResources.GetString("ColumnHeader.NumberOfInfectedComputers"), 100 );
        }


        /// <summary>
        /// Shows the context menu
        /// </summary>
        protected override void OnShowContextMenu( WinConsoleContextMenu menu )
        {
            base.OnShowContextMenu( menu );
        }

        /// <summary>
        /// Adds the list of viruses.
        /// </summary>
        protected override void OnShowListItems( ArrayList items )
        {
            // One item per virus from Virus.GetViruses; the image list is attached after the items
            // are added.
            items.AddRange( Virus.GetViruses() );
            ListView.SmallImageList = SmallImageList;
        }

      #endregion

      #region Charting Interface
  
        public override DataTable GetChartData()
        {
            return ChartData.GetTopViruses();
        } //GetChartData

        public override string Title
        {
            get { return PatchResources.GetString( "ChartTitle.TopViruses" ); }
        } //Title

        public override bool DoubleClick( RowHelper rh, string columnName )
        {
            TreeView.SelectedNode = this;

            if( rh != null )
            {
                // Chart rows carry the ID in InfectedFiles_Idn, which is compared with each list
                // item's node ID; a missing value gives 0.
                int virusIdn = rh.GetInt( "InfectedFiles_Idn", 0 );

                foreach( WinConsoleListViewItem item in ListView.Items )
                {
                    if( item.TreeNode.ID == virusIdn )
                    {
                        item.Selected = true;
                        item.Focused = true;
                        ListView.EnsureVisible( item.Index );
                        ListView.Focus();
                        break;
                    }
                }
            }

            return true;
        }
        #endregion
	}
}
