using System.Drawing;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.ApplicationManager
{
	/// <summary>
	/// The settings provider of privilege management configurations (kind 55, a part of endpoint
	/// security): lists them in the settings tree and edits one in ValroTroSettingsForm.
	/// </summary>
	public class ValroTroSettingsProvider : CommonAgentSettingsProvider.BaseAgentSettingsProvider<ValroTroSettingsForm, ValroTroBehavior>
	{
		public ValroTroSettingsProvider() : base(DALSALORRights.PatchAndComplianceSecurityConfigView,
				DALSALORRights.PatchAndComplianceSecurityConfigEdit,
				DALSALORRights.PatchAndComplianceSecurityConfigDeploy)
		{
		}

		public override Bitmap Image
		{
			get { return PatchResources2.PrivMgmtNode; }
		}

		public override Bitmap ImageDefault
		{
			get { return PatchResources2.PrivMgmtNodeDefault; }
		}

		public override int BehaviorType
		{
			get { return ValroTroBehavior.ApplicationManagerBehaviorType; }
		}
	}
}
