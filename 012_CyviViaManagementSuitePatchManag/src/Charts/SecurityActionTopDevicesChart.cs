/*
 * Charts the devices with the most security actions for the chart's scope, item count and recent
 * threshold. Unless a custom title is set, the title embeds the threshold, and the subtitle names
 * the scope. A double-click always switches to the per-computer actions node. The properties
 * dialog edits the title, scope, threshold and item count.
 */
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class SecurityActionTopDevicesChart : ChartNode
    {
        public SecurityActionTopDevicesChart()
            : base()
        {
        }

        public override string SubTitle
        {
            get
            {
                string subTitle = "";

                string scopeName = ScopeName.Trim();
                if (!UseDashboardSettings)
                {
                    subTitle = scopeName + ", ";
                }
                else
                {
                    // Dashboard mode wraps the scope in the default-scope text. In both branches
                    // the trailing ", " is trimmed afterwards, so the result is just the scope
                    // text.
                    subTitle = string.Format(PatchResources.GetString("ChartSettings.DefaultScope"), scopeName) + ", ";
                }

                // when chartnode.usedashboardsettings, need to display 'default settings'
                return subTitle.Trim(new char[] { ',', ';', ' ' });
            }
        }

        public override DataTable GetChartData()
        {
            // The item count, scope and threshold all come from the node's settings.
            return SecurityActionChartData.GetData(TopItems, ScopeIdn, RecentThreshold);
        }

        public override string Title
        {
            get
            {
                string title = CustomTitle;
                if (string.IsNullOrEmpty(CustomTitle))
                {
                    // The resource text takes RecentThreshold as its single placeholder argument;
                    // with 90, the title shows 90 in that slot.
                    title = string.Format(PatchResources.GetString("Chart.Title.SecurityActionTopDevices"), RecentThreshold);
                }
                return title;
            }
        }

		public override bool  DoubleClick(RowHelper rh, string columnName)
		{
			// The selection result is ignored and true is returned, whereas MonitoredFolderChart
			// returns the selection result.
			SecurityActivityForm.SelectAppActivityNode(typeof(HipsActionsByComputerNode));
			return true;
		}

        public override bool PropertiesDialog()
        {
            var propertiesDialog = new SecurityActionTopDevicesPropertiesForm(this);
            // The dialog caption uses the unformatted title resource, without the RecentThreshold
            // argument.
            propertiesDialog.Text = PatchResources.GetString("Chart.Title.SecurityActionTopDevices");
            if (DialogResult.OK == propertiesDialog.ShowDialog())
            {
                return true;
            }
            return false;
        }
    }
}
