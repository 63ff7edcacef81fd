/*
 * Tree node listing recent application-control activity, restricted to the HIPS action codes
 * defined on the business-layer activity class and charted on the same code list.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	public class RecentHipsActivityNode : RecentEPSActivityNode
	{
		private const string ColumnSettingsNameOfHipsActivity = "RecentHipsActivities";
		private string actionCodes;

		public RecentHipsActivityNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.ApplicationControl;

			this.ColumnSettingsName = ColumnSettingsNameOfHipsActivity;

			// The codes are joined as integer values, separated by commas with no spaces. Both the
			// filter's in-list and GetChartData use this text.
			actionCodes = String.Join(",", Array.ConvertAll<SecurityActionCode, int>(PatchBiz.SecurityActivity.HipsActionsCodes, 
				(value) => { return (int)value; }));

			Filter = string.Format("\"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})", actionCodes);
		}


		protected override void OnShowListItems(ArrayList items)
		{
			base.OnShowListItems(items);

			// Virtual mode is switched on only after the base has shown the items.
			ListView.VirtualMode = true;
		}

		public override DataTable GetChartData()
		{
			return DateFilter.GetRecentHipsActivity(actionCodes);
		}

		public override string Title
		{
			get { return Text; }
		}


	}
}
