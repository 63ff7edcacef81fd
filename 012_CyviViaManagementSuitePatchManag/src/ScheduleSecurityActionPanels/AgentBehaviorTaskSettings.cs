using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels
{
	/// <summary>
	/// Picks the stored configuration (agent behavior) of one type that a task or a setting uses:
	/// the type's configurations as AgentBehaviorForm lists them (optionally led by the "none"
	/// entry, ID -1, which keeps the device's current settings), and, for
	/// TaskSettingsTypeEnum.ManageBehaviors, a button that opens the configuration manager.
	/// </summary>
	public class AgentBehaviorTaskSettings : UserControl
	{
		private GroupBox groupBox;
		private ComboBox comboBoxBehaviors;
		private Button buttonManage;
		private int _behaviorType;
		private string _behaviorGuid;
		private AgentBehavior.TaskSettingsTypeEnum _taskSettingsType = AgentBehavior.TaskSettingsTypeEnum.Simple;

		public AgentBehaviorTaskSettings()
		{
			groupBox = new GroupBox();
			comboBoxBehaviors = new ComboBox();
			buttonManage = new Button();
			SuspendLayout();
			groupBox.Dock = DockStyle.Fill;
			groupBox.Size = new Size(370, 52);
			groupBox.Text = BehaviorName;
			comboBoxBehaviors.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboBoxBehaviors.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxBehaviors.Location = new Point(10, 20);
			comboBoxBehaviors.Size = new Size(250, 21);
			comboBoxBehaviors.SelectedIndexChanged += (s, e) => _behaviorGuid = GuidOf(BehaviorSelected);
			buttonManage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonManage.Location = new Point(270, 19);
			buttonManage.Size = new Size(90, 23);
			buttonManage.Text = PatchResources.GetString("ButtonText.Configure");
			buttonManage.Visible = false;
			buttonManage.Click += buttonManage_Click;
			groupBox.Controls.Add(comboBoxBehaviors);
			groupBox.Controls.Add(buttonManage);
			Controls.Add(groupBox);
			Name = "AgentBehaviorTaskSettings";
			Size = new Size(370, 52);
			ResumeLayout(false);
		}

		/// <summary>The caption of the group box.</summary>
		public string BehaviorName { get; set; } = "AgentBehavior";

		public bool IncludeUseCurrentSettingOption { get; set; } = true;

		public int BehaviorType
		{
			get { return _behaviorType; }
			set { _behaviorType = value; LoadBehaviors(); }
		}

		public AgentBehavior.TaskSettingsTypeEnum TaskSettingsType
		{
			get { return _taskSettingsType; }
			set
			{
				_taskSettingsType = value;
				buttonManage.Visible = value == AgentBehavior.TaskSettingsTypeEnum.ManageBehaviors;
			}
		}

		/// <summary>
		/// The chosen configuration's guid; null for "keep the current settings".
		/// </summary>
		public string BehaviorGuid
		{
			get { return _behaviorGuid; }
			set { _behaviorGuid = value; SelectGuid(value); }
		}

		/// <summary>
		/// The chosen configuration ("keep the current settings" is a placeholder behavior with
		/// no ID).
		/// </summary>
		public BehaviorType BehaviorSelected
		{
			get { return comboBoxBehaviors.SelectedItem as BehaviorType; }
			set
			{
				if (value != null)
					BehaviorGuid = GuidOf(value);
			}
		}

		private static string GuidOf(BehaviorType bt)
		{
			return bt == null || bt.ID == -1 ? null : bt.UniqueID;
		}

		public void SetGroupBoxLabel(string text)
		{
			BehaviorName = text;
			groupBox.Text = text;
		}

		private void LoadBehaviors()
		{
			AgentBehaviorForm.LoadBehaviorsIntoComboBox(comboBoxBehaviors, _behaviorType, null, IncludeUseCurrentSettingOption, _taskSettingsType);
			SelectGuid(_behaviorGuid);
		}

		private void SelectGuid(string guid)
		{
			foreach (BehaviorType bt in comboBoxBehaviors.Items)
			{
				if (string.Compare(GuidOf(bt), guid, StringComparison.OrdinalIgnoreCase) == 0)
				{
					comboBoxBehaviors.SelectedItem = bt;
					return;
				}
			}
			if (comboBoxBehaviors.SelectedItem == null && comboBoxBehaviors.Items.Count > 0)
				comboBoxBehaviors.SelectedIndex = 0;
		}

		private void buttonManage_Click(object sender, EventArgs e)
		{
			ManageAgentBehaviors form = new ManageAgentBehaviors(null, _behaviorType, _behaviorGuid);
			if (DialogResult.OK == form.ShowDialog())
			{
				_behaviorGuid = form.SelectedAgentBehaviorGuid;
				LoadBehaviors();
			}
		}
	}
}
