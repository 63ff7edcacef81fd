using System;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.EndpointSecurityNode
{
	/// <summary>
	/// Recent automatic responses of endpoint security (isolate, shut down, restart, scan, scan
	/// with repair, deploy a package), the actions the automated remediation settings take.
	/// </summary>
	public class AutomationEndpointSecurityActivityNode : RecentEndpointSecurityActivityNode
	{
		private const string ColumnSettingsNameOfAutomationActivity = "AutomationEPSActivities";

		public AutomationEndpointSecurityActivityNode()
		{
			Text = PatchResources.GetString("TreeNode.AutomationActivity");
			ColumnSettingsName = ColumnSettingsNameOfAutomationActivity;
			// The automatic responses are the codes answering malware.
			ActionCodes = PatchBiz.SecurityActivity.GetActionCodesAsString(ViolationType.Malware);
			Filter = String.Format("\"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in ({0})",
				ActionCodes);
		}
	}
}
