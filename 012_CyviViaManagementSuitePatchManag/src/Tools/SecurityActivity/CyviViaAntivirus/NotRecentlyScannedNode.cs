/*
 * Defines the tree node listing computers whose last antivirus scan is older than a configurable
 * number of days, or that have no recorded scan. RecentThreshold reads and writes that day count
 * in the patch settings. MinimumLastScanDate turns the day count into a cutoff date, and Filter
 * embeds the cutoff in a condition on the Computer table. BuildComputer turns each row into a list
 * item. The column descriptions come from the default columns and are built once, then cached.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Node listing computers whose antivirus scan is overdue.
	/// </summary>
	public class NotRecentlyScannedNode : CustomColumnSetNode
	{
        /// <summary>
        /// Day count used whenever the stored or supplied threshold is 0.
        /// </summary>
        private const int DEFAULT_THRESHOLD = 7;
        private const string ColumnSettingsNameOfNotRecentlyScanned = "NotRecentlyScanned";

        internal static int RecentThreshold
        {
            get
            {
                // Example: a stored 0 reads as 7 and a stored 14 reads as 14; every nonzero value
                // is returned unchanged.
                int scanThreshold = PatchSettings.GetIntValue( "RecentPatchScanThreshold" );
                if( scanThreshold == 0) 
                    scanThreshold = DEFAULT_THRESHOLD;

                return scanThreshold;
            }

            set
            {
                // Writing 0 stores 7 instead, so a value written through this setter is never 0.
                int scanThreshold = value;
                if (scanThreshold == 0) 
                    scanThreshold = DEFAULT_THRESHOLD;

                PatchSettings.SetIntValue( "RecentPatchScanThreshold", scanThreshold );
            }
        }

        #region SecurityActivityNode Interface

        public override bool CanViewAsReport { get { return true; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public NotRecentlyScannedNode() : base()
        {
            Type = PatchBiz.SecurityActivity.SecurityActivityType.Infected;

            this.Text = PatchResources.GetString( "TreeNode.NotRecentlyScanned");
            this.ImageIndex = (int)PatchManagementImages.ComputerRecentVulnerable;
            this.SelectedImageIndex = ImageIndex;

            this.ColumnSettingsName = ColumnSettingsNameOfNotRecentlyScanned;
        }

        /// <summary>
        /// Gets the lower display panel title.
        /// </summary>
        public override string Title
        {
            // The panel title is the node's own localized tree text.
            get { return Text; }
        }

        /// <summary>
        /// Gets the image list to use with the list items.
        /// </summary>
        public override ImageList SmallImageList
        {
            get { return Global.Bitmaps._imageList; }
        }

        /// <summary>
        /// Returns the table name used to create custom columns.
        /// </summary>
        protected override string TableName
        {
            get { return "Computer"; }
        }

        /// <summary>
        /// Builds a Computer instance using the specified row.
        /// </summary>
        /// <param name="row">Row containing columns to load with.</param>
        /// <param name="columnBnfs">Names of valid columns.</param>
        /// <returns>Returns a Computer object or base class.</returns>
        protected override object BuildComputer( DataRow row, ArrayList columnBnfs )
        {
            // Each row becomes a list item bound to this node's list view.
            ComputerWithNoGroupMenuOptions computer = new ComputerWithNoGroupMenuOptions( row, columnBnfs );
            computer.ListView = this.ListView;
            return computer;
        }

        /// <summary>
        /// Return the date string of set threshold, before which devices are considered not-recently-scanned.
        /// </summary>
        private string MinimumLastScanDate
        { 
            get
            {
                CyviVia.ManagementSuite.Database.CyviViaDatabase db = CyviVia.ManagementSuite.Database.DBCache.db;
                // Example: with the threshold at 7, the cutoff is exactly seven days before the
                // current local time, with the time of day kept rather than rounded to midnight.
                DateTime lastScanDate = DateTime.Now.AddDays( -1 * RecentThreshold );
                // The database object formats the cutoff in the form its query text expects.
                return db.PrepToString( lastScanDate );
            }
        }

        /// <summary>
        /// Get the filter
        /// </summary>
        protected override string Filter
        {
            get
            {
                // A computer qualifies if its scan date is before the cutoff or it has no scan
                // date at all; without the NOT EXISTS branch, computers that were never scanned
                // would drop out of the list.
                return String.Format( "\"Computer\".\"Last Antivirus Updates Scan Date\"  < \"{0}\" OR " + 
                                      "\"Computer\".\"Last Antivirus Updates Scan Date\" NOT EXISTS", this.MinimumLastScanDate );
            }
        }

        /// <summary>
        /// Custom column structure
        /// </summary>
        CustomColumnStruct[] customColumnStructArray = null;
        protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                // Built only on first read and then cached for the life of the node.
                if ( customColumnStructArray == null )
                {
                    ArrayList columnBnfs = new ArrayList();
                    ArrayList qualifiers = new ArrayList();
                    bool PerDeviceMode = false;
                    // A blank column settings name loads the default columns, so saved column choices
                    // are deliberately not offered for computers not recently scanned.
                    VulnerableComputersForm.ReloadContentsPrep( "", ListView, columnBnfs, qualifiers, PerDeviceMode, VulnerabilityType.Virus );
                    // There is one slot per column; a header that is not a WinConsoleColumnHeader
                    // leaves its slot null.
                    customColumnStructArray = new CustomColumnStruct[ListView.Columns.Count];
                    for ( int x = 0; x < ListView.Columns.Count; x++ )
                    {
                        WinConsoleColumnHeader wch = ListView.Columns[x] as WinConsoleColumnHeader;
                        if ( wch != null )
                        {
                            customColumnStructArray[x] = new CustomColumnStruct( wch.Text, wch.Fields[0], x );
                        }
                    }
                }
                return customColumnStructArray;
            }
        }
        #endregion
	}
}
