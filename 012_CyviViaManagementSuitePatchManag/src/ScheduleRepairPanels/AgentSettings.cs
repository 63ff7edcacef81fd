using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels
{
	/// <summary>
	/// The agent-settings page's content: the scan-and-repair settings and the reboot settings a
	/// task hands the agent, each either a stored configuration or "keep the current settings".
	/// </summary>
	public class AgentSettings : UserControl
	{
		private AgentBehaviorTaskSettings agentBehavior;
		private AgentBehaviorTaskSettings rebootBehavior;

		public ETask eTask { get; set; }
		/// <summary>The wizard that hosts the page (handed on by the page; nothing here needs it).</summary>
		public object Manager { get; set; }

		public AgentSettings()
		{
			agentBehavior = new AgentBehaviorTaskSettings();
			rebootBehavior = new AgentBehaviorTaskSettings();
			SuspendLayout();
			agentBehavior.Location = new Point(0, 0);
			agentBehavior.TaskSettingsType = AgentBehavior.TaskSettingsTypeEnum.ManageBehaviors;
			rebootBehavior.Location = new Point(0, 60);
			rebootBehavior.TaskSettingsType = AgentBehavior.TaskSettingsTypeEnum.ManageBehaviors;
			Controls.Add(agentBehavior);
			Controls.Add(rebootBehavior);
			Name = "AgentSettings";
			Size = new Size(370, 116);
			ResumeLayout(false);
		}

		public string AgentBehaviorGuid
		{
			get { return agentBehavior.BehaviorGuid; }
		}

		public string RebootBehaviorGuid
		{
			get { return rebootBehavior.BehaviorGuid; }
		}

		/// <summary>
		/// The chosen configurations as the agent's command line takes them.
		/// </summary>
		public string CommandLine
		{
			get
			{
				string commandLine = "";
				foreach (AgentBehaviorTaskSettings picker in new[] { agentBehavior, rebootBehavior })
					if (picker.BehaviorGuid != null)
						commandLine = (commandLine + " " + picker.BehaviorSelected.FormatAgentBehaviorForCommandline()).Trim();
				return commandLine;
			}
		}

		/// <summary>
		/// How many of the two settings name a stored configuration.
		/// </summary>
		public int ItemsCount
		{
			get { return (AgentBehaviorGuid != null ? 1 : 0) + (RebootBehaviorGuid != null ? 1 : 0); }
		}

		/// <summary>
		/// Fills both pickers and selects what the task's run info names.
		/// </summary>
		public void LoadListItems()
		{
			agentBehavior.SetGroupBoxLabel(PatchResources.GetString("AgentBehavior.GeneralNodeName"));
			agentBehavior.BehaviorType = (int)BehaviorTypeEnum.Agent;
			agentBehavior.BehaviorGuid = eTask.ClientPolicy.RunInfo.GetSetting("AgentBehavior");
			rebootBehavior.SetGroupBoxLabel(PatchResources2.Name_RebootSettings);
			rebootBehavior.BehaviorType = (int)BehaviorTypeEnum.AgentRebootBehavior;
			rebootBehavior.BehaviorGuid = eTask.ClientPolicy.RunInfo.GetSetting("ob:RebootBehavior");
		}

		/// <summary>
		/// The placeholder that stands for "keep the device's current settings" of a type.
		/// </summary>
		public static BehaviorType CreateDummyAgentBehaviorForKeepCurrentSettings(int behaviorType)
		{
			return CreateDummyAgentBehaviorForKeepCurrentSettingsWithName(behaviorType, PatchResources.GetString("AgentBehaviorName.None"));
		}

		public static BehaviorType CreateDummyAgentBehaviorForKeepCurrentSettingsWithName(int behaviorType, string name)
		{
			EAgentBehavior dummy = EAgentBehavior.New(behaviorType);
			dummy.Name = name;
			dummy.ID = -1;
			dummy.Guid = "-1";
			dummy.BehaviorType = behaviorType;
			return (AgentBehavior)dummy;
		}
	}
}
