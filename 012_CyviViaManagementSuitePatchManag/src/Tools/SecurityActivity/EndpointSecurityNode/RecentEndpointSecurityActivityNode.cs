/*
 * Shows recent endpoint security activity as a virtual list. The list is limited to the endpoint
 * security action codes, minus the device control code. The same comma-separated code list drives
 * both the inventory filter and the chart query, and the chart title is the node's own Text.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.EndpointSecurityNode
{
	#region RecentEndpointSecurityActivityNode

	public class RecentEndpointSecurityActivityNode : RecentEPSActivityNode
	{
		private const string ColumnSettingsNameOfEndpointSecurityActivity = "RecentEPSActivities";
		#region Accessors
		private string actionCodes;

		public string ActionCodes
		{
			get { return actionCodes; }
			set { actionCodes = value; }
		}
		#endregion

		#region Constructor/deconstructor
		public RecentEndpointSecurityActivityNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.EndpointSecurity;
			ColumnSettingsName = ColumnSettingsNameOfEndpointSecurityActivity;
			// Casts the codes to int and drops DeviceControlActionCode. List.Remove drops only its
			// first occurrence and changes nothing if the code is absent, so codes 5, 9 and that
			// code yield "5,9". This local shadows the field; the result is stored through the
			// ActionCodes property.
			var actionCodes = Array.ConvertAll(PatchBiz.SecurityActivity.EndpointSecurityActionsCodes, value => (int)value).ToList();
			actionCodes.Remove((int)SecurityActionCode.DeviceControlActionCode);
			ActionCodes = String.Join(",", actionCodes);
            Filter = String.Format("\"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})",
                                   ActionCodes);
        }
		#endregion

		#region TreeListNode virtual methods
		protected override void OnShowListItems(ArrayList items)
		{
			base.OnShowListItems(items);
			// VirtualMode is switched on only after the base class has filled the items.
			ListView.VirtualMode = true;
        }

		public override DataTable GetChartData()
        {
            // Uses the same code string as the filter, so the chart and the list cover the same
            // actions.
            return DateFilter.GetRecentEndpointSecurityActivity(ActionCodes);
        }

        public override string Title
		{
			get
			{
				return Text;
			}
		}
		#endregion

		#endregion
	}
}
