/*
 * Roots the security activity tree under a dashboard found or created by name in the Patch chart
 * category. The dashboard is scoped to security-protection vulnerabilities, all items and the
 * current scope. Child nodes are built on first display from license checks. Column configuration
 * and child sorting are both disabled, so children keep their insertion order.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Win32Api.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.WinConsole.ViewExtensions;
using ColumnSettings = CyviVia.ManagementSuite.WinConsole.ColumnSettings;
using ChartData = CyviVia.ManagementSuite.Data.ChartData;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public class SecurityActivityRootNode : DashboardHelperNode
	{
		public SecurityActivityRootNode() : base( ChartData.EDashboard.FindOrCreateDefaultDashboard( PatchResources2.SecurityActivityDashboard, ChartData.ChartCategoryEnum.Patch ),
			VulnerabilityType.SecurityProtection, ViewFilter.AllItems.ID, GlobalBiz.CurrentScopeIdn )
		{
			Text = PatchResources.GetString( "SecurityActivityRootNode" );

			ImageIndex = 115;
			SelectedImageIndex = 115;
		}

		public override bool CanConfigureColumns
		{
			get { return false; }
		}

		public override bool SortChildren
		{
			get { return false; }
		}

		protected override void OnShowTreeNodes()
		{
			// Returning once children exist keeps repeated displays from adding duplicates.
			if ( Nodes.Count > 0 )
				return;
			if( GlobalBiz.CyviViaAVIsLicensed || GlobalBiz.QuameniaAVBDSubscriptionIsLicensed )
				Nodes.Add(new CyviViaAntivirus.CyviViaAntivirusRootNode());
			if( GlobalBiz.HipsIsLicensed || GlobalBiz.CyviViaFirewallIsLicensed || GlobalBiz.DeviceControlIsLicensed )
				Nodes.Add(new EndpointSecurityNode.EndpointSecurityRootNode());
			// This node is added on every first display, with no license check.
			Nodes.Add(new CrowdStrike.CrowdStrikeRootNode());
		}


		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
			listView.SmallImageList = PatchForm.LoadViewImageList();
			base.OnInitializeColumns(listView);
		}
	}
}
