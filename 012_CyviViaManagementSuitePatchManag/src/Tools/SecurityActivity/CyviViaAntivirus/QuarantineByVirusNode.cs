/*
 * Defines the tree node listing quarantined viruses and the number of devices holding each, filled
 * from Quarantine.GetQuarantineObjects. It also charts the top quarantined viruses. A double-click
 * on a chart row selects this node and then the list item whose text equals the row's ItemName.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Node listing quarantined viruses.
	/// </summary>
	public class QuarantineByVirusNode : SecurityActivityNode
	{
        #region SecurityActivityNode Interface

        public override bool CanViewAsReport { get { return true; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public QuarantineByVirusNode() : base()
        {
            Type = SecurityActivityType.Infected;

            this.Text = PatchResources.GetString( "TreeNode.QuarantineByVirus" );
            this.ImageIndex = 103;
            this.SelectedImageIndex = ImageIndex;
		}

        protected override void OnInitializeColumns()
		{
            // The column keys Name and NumComputers are the same names as the Quarantine list
            // item's properties.
            _columns.Add( "Name", PatchResources.GetString("ColumnHeader.Virus"), 195 );
            _columns.Add( "NumComputers", PatchResources.GetString("ColumnHeader.NumberOfDevices"), 100 );
        }

        /// <summary>
        /// Adds the list of quarantined viruses.
        /// </summary>
        protected override void OnShowListItems( ArrayList items )
        {
            // Each item is a Quarantine list item whose ComputersPanel is still null at this
            // point.
            items.AddRange( Quarantine.GetQuarantineObjects() );
            ListView.SmallImageList = SmallImageList;
        }
        #endregion

        #region Charting Interface
  
        public override DataTable GetChartData()
        {
            return ChartData.GetTopQuarantinedViruses();
        } //GetChartData

        public override string Title
        {
            get { return PatchResources.GetString( "ChartTitle.TopQuarantinedViruses" ); }
        } //Title

        public override bool DoubleClick( RowHelper rh, string columnName )
        {
            TreeView.SelectedNode = this;

            if( rh != null )
            {
                // Unlike the by-computer nodes, the match is on displayed text rather than ID, so
                // an item is found only if its text equals ItemName exactly.
                string virus = rh.GetString( "ItemName" );

                foreach( WinConsoleListViewItem item in ListView.Items )
                {
                    if( item.Text == virus )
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
