/*
 * Defines the tree node listing computers that report infected files under a specific family of
 * antivirus products, and charts the most infected computers. The constructor sets the filter,
 * table name and column settings key used by the ByComputerNode base. CustomColumnStructArray
 * builds the column descriptions once from the list view's columns and caches them. DoubleClick on
 * a chart row selects this node and then highlights the matching computer in its list.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Node listing infected computers.
	/// </summary>
	public class InfectionsByComputerNode : ByComputerNode
	{
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public InfectionsByComputerNode() : base()
        {
            Type = PatchBiz.SecurityActivity.SecurityActivityType.Infected;

            this.Text = PatchResources.GetString( "TreeNode.InfectionsByComputer" );
            this.ImageIndex = (int)PatchManagementImages.ComputerRecentVulnerable;
            this.SelectedImageIndex = ImageIndex;

            // Key for this node's saved column choices; QuarantineByComputerNode uses a different
            // key, so the two views keep separate columns.
            ColumnSettingsName = "InfectionsByComputerNode";
            // A computer matches only if it has at least one infected-file entry with a virus and
            // its antivirus product name equals one of four listed values, which cover two names
            // each in an upper-case and a mixed-case spelling.
            Filter = "\"Computer\".\"Security\".\"Infected Files\".\"Virus\" Exists AND (\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CYVIVIA Antivirus\" OR " +
                                                                                        "\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CyviVia Antivirus\" OR " +
                                                                                        "\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"Quamenia Antivirus\" OR " +
                                                                                        "\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"QUAMENIA Antivirus\")";
        } //InfectionsByComputerNode

        #endregion

        #region SecurityActivityNode Interface
        /// <summary>
        /// Table name.
        /// </summary>
        protected override string TableName
        {
            get { return "InfectedFiles"; }
        } //TableName

        /// <summary>
        /// Custom column structure
        /// </summary>
        CustomColumnStruct[] customColumnStructArray = null;
        protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                // Built only on first read and then cached; nothing in this class resets the
                // field, so later reads return the same array.
                if ( customColumnStructArray == null )
                {
                    ArrayList columnBnfs = new ArrayList();
                    ArrayList qualifiers = new ArrayList();
                    bool PerDeviceMode = false;
                    // Fills ListView's columns for this node's stored column set; the loop below
                    // reads them back.
                    VulnerableComputersForm.ReloadContentsPrep(ColumnSettingsName, ListView, ColumnBnfs, Qualifiers, PerDeviceMode, VulnerabilityType.Virus);
                    // There is one slot per list column; a column that is not a
                    // WinConsoleColumnHeader leaves its slot null, so readers of the array must
                    // allow null entries.
                    customColumnStructArray = new CustomColumnStruct[ListView.Columns.Count];
                    for ( int x = 0; x < ListView.Columns.Count; x++ )
                    {
                        WinConsoleColumnHeader wch = ListView.Columns[x] as WinConsoleColumnHeader;
                        if ( wch != null )
                        {
                            // Each entry pairs the header text with the header's first field and
                            // the column position x.
                            customColumnStructArray[x] = new CustomColumnStruct( wch.Text, wch.Fields[0], x );
                        }
                    }
                }
				return customColumnStructArray;
            }
        }
        #endregion

        #region ChartableNode Interface
        public override DataTable GetChartData()
        {
            return ChartData.GetTopInfectedComputers();
        } //GetChartData

        public override string Title
        {
            get { return PatchResources.GetString( "ChartTitle.TopInfectedComputers" ); }
        } //Title

        public override bool DoubleClick( RowHelper rh, string columnName )
        {
            // Makes this node current so the loop below searches this node's list.
            TreeView.SelectedNode = this;

            if( rh != null )
            {
                // A row without Computer_Idn gives 0.
                int computerIdn = rh.GetInt( "Computer_Idn", 0 );

                foreach( WinConsoleListViewItem item in ListView.Items )
                {
                    if( item.TreeNode.ID == computerIdn )
                    {
                        item.Selected = true;
                        item.Focused = true;
                        ListView.EnsureVisible( item.Index );
                        ListView.Focus();
                        // Stops at the first match, so at most one item is selected.
                        break;
                    }
                }
            }

            // Returns true whether or not a matching computer was found.
            return true;
        }
        #endregion
	}
}
