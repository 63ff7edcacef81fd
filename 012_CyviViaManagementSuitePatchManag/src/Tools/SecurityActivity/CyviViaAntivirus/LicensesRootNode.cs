/*
 * Groups the three license expiration nodes under one chart-only parent. The children are created
 * with the root, added the first time tree nodes are shown, and the root is expanded at that
 * point. The root supplies its own summary chart data and registers itself as its only additional
 * chart provider. Double-clicking a chart row routes to the child whose position matches the row's
 * Index column.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using Database = CyviVia.ManagementSuite.Database;
using PatchBiz = CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.PatchManagement.Charts;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class LicensesRootNode : ChartNode
	{
        #region "Properties"
        public override bool CanViewAsReport
        {
            get { return false; }
        }
        public override bool CanConfigureColumns
        {
            get { return false; }
        }
        public override bool SortChildren
        {
            get { return false; }
        }

        /// <summary>
        /// Created together with the root, so each child's count query runs when the root is
        /// constructed. The same instances are reused for navigation in DoubleClick.
        /// </summary>
        private LicensesUpToDateNode _upToDateNode = new LicensesUpToDateNode();
        private LicensesOutOfDateNode _outOfDateNode = new LicensesOutOfDateNode();
        private LicensesUnknownNode _unknownNode = new LicensesUnknownNode();
        #endregion "Properties"

        #region "Construction"
		public LicensesRootNode()
		{
            Text = PatchBiz.PatchResources.GetString("TreeNode.Licenses");
			ImageIndex = (int) PatchManagementImages.Licenses;
			SelectedImageIndex = ImageIndex;
		}
        #endregion "Construction"

        #region "Subnodes and special columns"
        protected override void OnShowTreeNodes()
        {
			// Prevents adding the children again when the tree nodes are shown a second time.
			if (Nodes.Count > 0)
				return;

            // The order is up to date, out of date, unknown, which is the same order DoubleClick
            // uses for Index values 0, 1 and 2.
            TreeListNode[] nodes = new TreeListNode[] { _upToDateNode, _outOfDateNode, _unknownNode };
            Nodes.AddRange(nodes);
            Expand();
        }

        #endregion "Subnodes and special columns"

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.SmallImageList = PatchForm.LoadViewImageList();
            base.OnInitializeColumns(listView);
        }

        public override bool CanProperties
        {
            get { return false; }
        }

        /// <summary>
        /// Adds nothing; the root itself is returned from GetAdditionalChartDataProviders below.
        /// </summary>
        protected override void AddChartProviders(ArrayList providers)
        {
        }

        protected override ArrayList GetAdditionalChartDataProviders()
        {
            ArrayList additionalProviders = new ArrayList();
            additionalProviders.Add(this);
            return additionalProviders;
        }

        public override DataTable GetChartData()
        {
            return PatchBiz.Charts.ChartData.GetLicensesRootTable();
        }

        public override string SubTitle
        {
            get
            {
                return "";
            }
        }

        public override string Title
        {
            get
            {
                return PatchBiz.PatchResources.GetString("TreeNode.Licenses");
            }
        }

        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            TreeView.SelectedNode = this;

            if (rh != null)
            {
                // A missing Index column returns -1, which leaves the root selected and skips the
                // focus call.
                int index = rh.GetInt("Index", -1);
                if (index >= 0)
                {
                    switch(index)
                    {
                        case 0:
                            TreeView.SelectedNode = _upToDateNode;
                            break;
                        case 1:
                            TreeView.SelectedNode = _outOfDateNode;
                            break;
                        case 2:
                        // Any index of 2 or above selects the unknown node; for example, Index 5
                        // lands here too.
                        default:
                            TreeView.SelectedNode = _unknownNode;
                            break;
                    }
                    TreeView.Focus();
                }
            }

            return true;
        }

        /// <summary>
        /// Reports success without showing any dialog; CanProperties is false for this node.
        /// </summary>
        public override bool PropertiesDialog()
        {
            return true;
        }
    }
}
