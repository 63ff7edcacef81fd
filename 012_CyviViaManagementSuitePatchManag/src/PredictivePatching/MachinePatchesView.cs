/*
 * Lists every patch of every application at risk on one machine in a searchable list. The
 * constructor builds the columns, stores the machine and sets the window title. OnLoad then
 * flattens the machine's applications into one ApplicationPatchListNode per patch and binds them
 * to the list. Hovering shows the node's risk description in the risk column and the cell text
 * elsewhere. The hover handler is detached when the form closes.
 */
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.PredictivePatching;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.PredictivePatching
{
    /// <summary>
    /// Class to represent the view of patches view for a given machine at risk 
    /// </summary>
    public partial class MachinePatchesView : StyledForm.StyledForm
    {
        /// <summary>
        /// Assigned once in the constructor and read again when the form loads to build the rows.
        /// </summary>
        private readonly MachineAtRisk _machineAtRisk;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="machineAtRisk"></param>
        public MachinePatchesView(MachineAtRisk machineAtRisk)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Constructor initialization
            //
            InitPatchesListView();

            _machineAtRisk = machineAtRisk;

            // set the window title
            Text = string.Format(PatchResources.GetString("PatchImpactAnalysis.MachinePatches"), _machineAtRisk.MachineName);
        }

        /// <summary>
        /// Method to initialize data within the view
        /// </summary>
        private void InitPatchesListView()
        {
            // Each column key is the nameof the matching ApplicationPatchListNode property. The
            // hover handler looks up the risk column by the same key written as a literal string,
            // so renaming that property means updating both places.
            patchList.ListView.Columns.Add(nameof(ApplicationPatchListNode.Vul_ID), PatchResources.GetString("ColumnHeader.VulID"), 150);
            patchList.ListView.Columns.Add(nameof(ApplicationPatchListNode.Vul_Title), PatchResources.GetString("ColumnHeader.VulTitle"), 150);
            patchList.ListView.Columns.Add(nameof(ApplicationPatchListNode.PatchName), PatchResources.GetString("ColumnHeader.Patchname"), 150);
            patchList.ListView.Columns.Add(nameof(ApplicationPatchListNode.ApplicationName), PatchResources.GetString("ColumnHeader.ApplicationName"), 150);
            patchList.ListView.Columns.Add(nameof(ApplicationPatchListNode.FileName), PatchResources.GetString("ColumnHeader.FileName"), 150);
            patchList.ListView.Columns.Add(nameof(ApplicationPatchListNode.RiskFactorAsImageIndexAndString), PatchResources.GetString("ColumnHeader.RiskFactor"), 100);

            // The search bar shows only the free-text find filter; the column and date filters are
            // hidden.
            patchList.SearchBar.ShowColumnFilter = false;
            patchList.SearchBar.ShowDateFilter = false;
            patchList.SearchBar.ShowFindFilter = true;

            patchList.ListView.ShowItemToolTips = true;
            patchList.ListView.OwnerDraw = true;
            patchList.ListView.SmallImageList = PatchForm.LoadViewImageList();
            patchList.ListView.ContextMenu = new ContextMenu();
            // This handler is removed again in OnClosing.
            patchList.ListView.ItemMouseHover += ListView_PatchItemMouseHover;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Method to get data on initialization
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Flattens patches across applications: a machine whose two applications hold three
            // and two patches yields five rows, in application order.
            patchList.ListView.DataSource = _machineAtRisk.AppsAtRisk.SelectMany(a => a.Patches).ToList()
                .Select(ap => new ApplicationPatchListNode(ap)).ToList();
        }

        /// <summary>
        /// Method to handle mouse hover event over the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_PatchItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            // Hit-tests the current cursor position in list-client coordinates, rather than
            // relying on e.Item alone, so the specific sub-item under the cursor is known.
            var cursorMoved = patchList.ListView.PointToClient(MousePosition);

            ListViewHitTestInfo info = patchList.ListView.HitTest(cursorMoved);

            string msg = string.Empty;
            if (info != null && info.Item != null && info.Item.SubItems != null)
            {
                var index = info.Item.SubItems.IndexOf(info.SubItem);
                // Compares the sub-item's position with the risk column's index to decide which
                // tooltip text applies.
                if (index == patchList.ListView.Columns["RiskFactorAsImageIndexAndString"].Index)
                {
                    // If the hovered item is not a WinConsoleListViewItem, the handler exits
                    // without showing any tooltip.
                    if (!(e.Item is WinConsoleListViewItem winConsoleListViewItem)) return;
                    if (winConsoleListViewItem.TreeNode is ApplicationPatchListNode applicationPatchListNode)
                    {
                        msg = applicationPatchListNode.RiskFactorTooltip;
                    }
                }
                else if (info.SubItem != null)
                {
                    msg = info.SubItem.Text;
                }
            }

            // Shown at the cursor for 2000 ms whenever an item was hit, even if msg is still
            // empty.
            if (info != null && info.Item != null) toolTip.Show(msg, info.Item.ListView, cursorMoved.X, cursorMoved.Y, 2000);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Runs after base.OnClosing and removes the handler that InitPatchesListView attached.
            patchList.ListView.ItemMouseHover -= ListView_PatchItemMouseHover;
        }
    }
}
