/*
 * Narrows the shared recent-activity node to firewall action codes. The same comma-separated code
 * list feeds both the query filter and the chart query.
 */
using System.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
	public class RecentLDFActivityNode : RecentEPSActivityNode
	{
		private const string ColumnSettingsNameOfLDFActivity = "RecentLDFActivities";
		private string actionCodes;
		public RecentLDFActivityNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.CyviViaFirewall;
			ColumnSettingsName = ColumnSettingsNameOfLDFActivity;
			// The action codes are turned into their integer values and joined. For example, codes
			// with values 1 and 2 give "1,2", and the filter ends with "in (1,2)".
			actionCodes = string.Join(",", System.Array.ConvertAll(PatchBiz.SecurityActivity.FirewallActionsCodes, value => (int)value));
			Filter = string.Format("\"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})", actionCodes);
		}

		public override DataTable GetChartData()
		{
			return DateFilter.GetRecentEndpointSecurityActivity(actionCodes);
		}

		#region HIPS.ISecurityActivityNode methods
		public override string Title
		{
			get
			{
				// The chart title is the node's own display text.
				return base.Text;
			}
		}
		#endregion
	}
}
