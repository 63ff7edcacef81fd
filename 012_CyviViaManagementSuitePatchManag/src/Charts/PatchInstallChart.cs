/*
 * Supplies a pie chart of patch-install data for the console's chart framework. GetChartData
 * fetches its table from PatchInstallChartData using the node's selected vulnerability type,
 * filter and scope id. Title and SubTitle build the caption text from the node's custom title and
 * scope name, falling back to resource strings. DoubleClick runs a recent patch-scan query for the
 * clicked row. PropertiesDialog opens PatchInstallChartPropertiesForm modally on this node.
 */
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class PatchInstallChart : ChartNode, IChartDataProvider_DontShowChartTypeButton
    {
        public override string SubTitle
        {
            get
            {
                string subTitle = "";
                string tmp = ScopeName.Trim();
                // Without dashboard settings the bare scope name is used; with them it is
                // formatted into the DefaultScope resource template.
                if ( !UseDashboardSettings )
                    subTitle = tmp + ", ";
                else
                    subTitle = string.Format( PatchResources.GetString( "ChartSettings.DefaultScope" ), tmp ) + ", ";

                // Strips the ", " appended above, plus any leading or trailing commas, semicolons
                // or spaces, so "Site A, " becomes "Site A".
                return subTitle.Trim(new [] {',', ';', ' '});
            }
        }

        #region Dealing With Strings

        internal string DefaultChartTitle
        {
            get
            {
                return PatchResources.GetString("Chart.PatchInstallChart.Title");
            }
        }

        #endregion

        #region implementation of IChartDataProvider

        public override DataTable GetChartData()
        {
            return PatchInstallChartData.GetPatchInstallChartTable(SelectedVulnerabilityType, Filter, ScopeIdn);
        }

        #endregion

        public override string Title
        {
            get
            {
                string temp = CustomTitle;
                // A null or empty custom title falls back to the resource title.
                if (string.IsNullOrEmpty(CustomTitle))
                {
                    temp = DefaultChartTitle;
                }
                return temp;
            }
        }

        /// <summary>
        /// The result comes straight from the helper; columnName is not used.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            return CreateSelectAndRunDALQueryForRecentScan(rh, DeviceCounts.ScanTypeEnum.PatchScan);
        }

        public override bool PropertiesDialog()
        {
            var propertiesForm = new PatchInstallChartPropertiesForm(this);
            // The form's OK button carries DialogResult.OK, so true means the user confirmed and
            // its Click handler has already saved the settings.
            if (DialogResult.OK == propertiesForm.ShowDialog())
            {
                return true;
            }
            return false;
        }

        public override SeriesChartType GetChartType()
        {
            return SeriesChartType.Pie;
        }
    }
}
