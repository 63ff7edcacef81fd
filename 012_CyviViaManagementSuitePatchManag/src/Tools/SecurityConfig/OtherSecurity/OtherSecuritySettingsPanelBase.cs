/*
 * Binds the shared agent-setting panel and manager bases to the other-security form and behavior
 * types. The manager adds the licence checks that panels use to decide whether they are active.
 */
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CommonAgentSettingsProvider;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.PatchBiz.UI;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;

using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
	/// <summary>
	/// Summary description for OtherSecuritySettingsPanelBase.
	/// </summary>
	[LocalizeIgnore]
	public class OtherSecuritySettingsPanelBase : AgentSettingPanelBase<OtherSecurityPanelManager, OtherSecurityBehavior>
	{
	}

	public class OtherSecurityPanelManager : AgentSettingsPanelManagerBase<OtherSecuritySettingsForm, OtherSecurityBehavior>
	{
		public bool IsAppBlockerLicensed
		{
			get
			{
				bool licensed = false;
				// Any of the restricted-only product modes rules the blocker out; otherwise a
				// Blocker or SLM licence is enough. For example, InventoryOnly set to true gives
				// false whatever the licences are.
				licensed = !Global.InventoryOnly;
				licensed &= !Global.RemoteControlOnly;
				licensed &= !Global.RcInvOnly;
				licensed &= !Global.RcInvSwdOnly;
				licensed &= PatchBiz.GlobalBiz.BlockerIsLicensed || PatchBiz.GlobalBiz.SLMIsLicensed;
				return licensed;
			}
		}
		public bool IsSpywareLicensed
		{
			get
			{
				return PatchBiz.GlobalBiz.SpywareIsLicensed;
			}
		}

		public bool Is8021xLicensed
		{
			get
			{
				return PatchBiz.GlobalBiz.SecurityManagerIsLicensed;
			}
		}

		public OtherSecurityPanelManager(OtherSecurityBehavior behavior)
			: base(behavior)
		{
		}	
	}
}
