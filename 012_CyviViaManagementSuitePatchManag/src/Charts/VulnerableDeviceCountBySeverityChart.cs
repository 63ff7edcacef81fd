/*
 * Charts how many vulnerable devices fall into each severity for the selected vulnerability type,
 * filter and scope. Without a custom title it uses a fixed resource title, and the properties
 * dialog gets that same text as its caption. A double-click runs a query for the computers behind
 * the clicked row and reports whether one was produced.
 */
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data.Views;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class VulnerableDeviceCountBySeverityChart : ChartNode
    {
        public VulnerableDeviceCountBySeverityChart()
        {
        }

        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            // A null query means nothing was created or selected, so false is returned; any other
            // result counts as handled.
            if (CreateSelectAndRunDALQueryForVulnerableComputersBySeverity(rh) == null)
            {
                return false;
            }

            return true;
        }

        public override DataTable GetChartData()
        {
            // The vulnerability type, filter and scope all come from the node's settings that the
            // properties dialog edits.
            return ChartData.GetVulnerableDeviceCountBySeverity(SelectedVulnerabilityType, Filter, ScopeIdn);
        }

        public override string Title
        {
            get
            {
                string title = CustomTitle;
                if (string.IsNullOrEmpty(CustomTitle))
                {
                    title = PatchResources.GetString("ChartTitle.VulnerableDeviceCountBySeverity");
                }
                return title;
            }
        }

        public override bool PropertiesDialog()
        {
            var propertiesDialog = new VulnerableDeviceCountBySeverityChartPropertiesForm(this);
            propertiesDialog.Text = PatchResources.GetString("ChartTitle.VulnerableDeviceCountBySeverity");
            if (DialogResult.OK == propertiesDialog.ShowDialog())
            {
                return true;
            }
            return false;
        }
    }
}
