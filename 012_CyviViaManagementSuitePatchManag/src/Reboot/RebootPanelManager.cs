using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
	/// <summary>
	/// Holds misc data to share amongst the panels.
	/// </summary>
	public class RebootPanelManager : CommonAgentSettingsProvider.AgentSettingsPanelManagerBase<RebootSettingsForm, RebootBehavior>
	{
		public int MaxTimeoutInSeconds = DURATION_14_DAYS_SECONDS; //Only used if MaxTimeoutEnabled is true, 14 days timeout
		public RebootActionType SelectedRebootActionType = RebootActionType.Immediate;
		public bool MaxTimeoutEnabled;
		public bool PromptUser = true;
		public bool AlreadyValidated;
		public bool EnableAutoReboot;
		/// <summary>
		/// Mirrors the process panel's checkbox and is updated whenever that box changes.
		/// </summary>
		public bool EnableDoNotDisturb;
		public bool AllowUserToDefer;

		/// <summary>
		/// 14 days × 86,400 seconds = 1,209,600.
		/// </summary>
		private const int DURATION_14_DAYS_SECONDS = 1209600;
		public RebootPanelManager(RebootBehavior b) : base(b)
		{
		}
	}
}
