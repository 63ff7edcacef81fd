/*
 * Builds the top node of the antivirus activity tree. The first time its children are requested,
 * it fills itself with a fixed set of child nodes covering pattern files, licenses, infections,
 * backups, quarantine, trusted items, overdue scans and recent activity.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Root node of the antivirus activity tree.
	/// </summary>
	internal class CyviViaAntivirusRootNode : TreeListNode
    {
        public CyviViaAntivirusRootNode() : base()
        {
            this.Text = PatchResources.GetString( "CyviViaAntivirus.Title" );
            this.ImageIndex = (int)PatchManagementImages.AntiVirus;
            this.SelectedImageIndex = ImageIndex;
        }

        #region OverrideDefaultBehavior Interface
        /// <summary>
        /// This node turns off report view and child sorting and restricts searches to date ranges.
        /// </summary>
        public override bool CanViewAsReport { get { return false; } }
        public override bool CanSearchDateRangeOnly { get { return true; } }
        public override bool SortChildren { get { return false; } }
        #endregion

        #region Tree Population - Create child tree nodes
        /// <summary>
        /// Create child tree nodes.
        /// </summary>
        protected override void OnShowTreeNodes()
        {
            // Children are created only once; any later request finds Nodes already filled and
            // returns, so repeated expansion never adds duplicates.
            if ( Nodes.Count > 0 )
            {
                return;
            }

            PatternFileDateRootNode patternFileDateRootNode = new PatternFileDateRootNode();

            LicensesRootNode  TPMNode = new LicensesRootNode();

            InfectionsByComputerNode infectionsByComputerNode = new InfectionsByComputerNode();
            BackupByComputerNode backupByComputerNode = new BackupByComputerNode();
            QuarantineByComputerNode quarantineByComputerNode = new QuarantineByComputerNode();

            NotRecentlyScannedNode notRecentlyScannedNode = new NotRecentlyScannedNode();

            InfectionsByVirusNode infectionsByVirusNode = new InfectionsByVirusNode();
            BackupByVirusNode backupByVirusNode = new BackupByVirusNode();
            QuarantineByVirusNode quarantineByVirusNode = new QuarantineByVirusNode();

            TrustedItemByComputerNode TrustedItemNode = new TrustedItemByComputerNode();

            RecentAVActivityNode recentAVActivityNode = new RecentAVActivityNode();
            AVActivityByComputerNode AVByComputerNode = new AVActivityByComputerNode();
            AVActivityByVirusNode AVByVirusNode = new AVActivityByVirusNode();
            // Children are added in this array's order, not in creation order: each by-computer
            // view is followed by its by-virus view, and the activity nodes come last.
            TreeListNode[] treeNodes = new TreeListNode[]
            {
                patternFileDateRootNode, 
                TPMNode,
                infectionsByComputerNode,
                infectionsByVirusNode,
                backupByComputerNode,
                backupByVirusNode,
                quarantineByComputerNode,
                quarantineByVirusNode,
                TrustedItemNode,
                notRecentlyScannedNode,
                   
                recentAVActivityNode,
                AVByComputerNode,
                AVByVirusNode,
            };

            Nodes.AddRange( treeNodes );
        }
        #endregion
	}
}
