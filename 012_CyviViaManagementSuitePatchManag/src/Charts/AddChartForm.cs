/*
 * Shows a modal list of candidate charts and returns the one the user picks. Go copies the given
 * entries into the form before ShowDialog runs. The Load handler then adds the Title column,
 * restores the saved column layout and builds one new instance per entry type. OK or a double
 * click stores the selected row's TreeNode in ReturnValue. Go then either runs that chart's
 * properties dialog or returns the object directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public partial class AddChartForm : WinConsole.SaveableForm
    {
        /// <summary>
        /// Set only by buttonOK_Click, from the selected row's TreeNode. It stays null on Cancel,
        /// so Go returns null in that case.
        /// </summary>
        private object ReturnValue = null;

        private List<ChartEntry> PossibleChartEntries = null;

        public AddChartForm() : base()
        {
            InitializeComponent();
            base.NoResizeOnLoad = true;
        }

        private void LoadPossibleChartList()
        {
            ArrayList list = new ArrayList();
            foreach (ChartEntry entry in PossibleChartEntries)
            {
                // Activator.CreateInstance needs a public parameterless constructor, and the cast
                // needs the type to implement IChartDataProvider3. ChartNode instances get
                // HandleDoubleClick cleared, which makes their CanProperties false while they sit
                // in this picker.
                WinConsole.Charts.IChartDataProvider3 temp = (WinConsole.Charts.IChartDataProvider3)Activator.CreateInstance(entry.ChartType);
                if (temp is ChartNode) ((ChartNode)temp).HandleDoubleClick = false;
                list.Add(temp);
            }
            // An empty entry list gives an empty view, and the OK handler then keeps the dialog
            // open.
            this.winConsoleListView.DataSource = list;
        }

        private void AddChartForm_Load(object sender, EventArgs e)
        {
            this.winConsoleListView.Columns.Add("Title", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.ChartTitle"), 350);
            winConsoleListView.ColumnSorting = false;
            // This node only serves to restore the saved column layout stored under the
            // ChartProperties.Charts key.
            WinConsole.TreeListNode node = new WinConsole.TreeListNode("ChartProperties.Charts", 0, 0);      //for restoring columns
            node.ListView = winConsoleListView;
            node.RestoreColumns(winConsoleListView);

            LoadPossibleChartList();
        }

        /// <summary>
        /// Launches dialog box to add a chart to the dashboard
        /// </summary>
        /// <param name="possibleChartEntries">list of charts that are possible to add</param>
        /// <returns>the selected chart, or null if the dialog or the chart's properties were cancelled</returns>
        internal static object Go(IEnumerable<ChartEntry> possibleChartEntries = null)
        {
            AddChartForm obj = new AddChartForm();
            if (possibleChartEntries == null)
            {
                obj.PossibleChartEntries = new List<ChartEntry>();
            }
            else
            {
                obj.PossibleChartEntries = new List<ChartEntry>(possibleChartEntries);
            }
            // An IChartDataProvider3 is returned only if its own PropertiesDialog reports true. An
            // IChartDataProvider is returned without that step. An object of both kinds takes the
            // first branch. Anything else, or Cancel, gives null.
            if (DialogResult.OK == obj.ShowDialog())
            {
                if (obj.ReturnValue is WinConsole.Charts.IChartDataProvider3)
                {
                    WinConsole.Charts.IChartDataProvider3 retValue = obj.ReturnValue as WinConsole.Charts.IChartDataProvider3;
                    if (retValue.PropertiesDialog())
                    {
                        return retValue;
                    }
                }
                else if (obj.ReturnValue is CyviVia.ManagementSuite.Data.ChartData.IChartDataProvider)
                {
                    return obj.ReturnValue as CyviVia.ManagementSuite.Data.ChartData.IChartDataProvider;
                }
            }
            return null;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.winConsoleListView.SelectedItems.Count == 0)
            {
                // The button's designer-set DialogResult is OK. Resetting it to None keeps the
                // modal dialog open when nothing is selected.
                this.DialogResult = DialogResult.None;
                return;
            }
            ReturnValue = ((WinConsole.WinConsoleListViewItem)winConsoleListView.SelectedItems[0]).TreeNode;
        }

        private void winConsoleListView_DoubleClick(object sender, EventArgs e)
        {
            // A double click does not go through the button, so the result is set here first. The
            // handler below can still reset it to None when no row is selected.
            this.DialogResult = DialogResult.OK;
            buttonOK_Click(null, null);
        }

        private void EnableButtons()
        {
            this.buttonOK.Enabled = (this.winConsoleListView.SelectedItems.Count > 0);
        }
        private void winConsoleListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }
    }
}
