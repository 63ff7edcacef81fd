using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole.Tools.Scripts;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	/// <summary>
	/// A page holding one local schedule of the setting: the schedule's description and a button
	/// that edits it in the console's local scheduler dialog. The schedule is kept in the
	/// setting's pairs under the page's suffix, as the other schedule pages keep theirs.
	/// </summary>
	public abstract class LocalSchedulePanel : AgentBehaviorBasePanel
	{
		private readonly string _suffix;
		private readonly string _title;
		private LocalSchedulerItem _schedule = new LocalSchedulerItem();
		private TextBox textBoxSchedulerItems;
		private Button buttonSchedule;

		protected LocalSchedulePanel(string suffix, string title)
		{
			_suffix = suffix;
			_title = title;
			GroupBox groupBox = new GroupBox();
			textBoxSchedulerItems = new TextBox();
			buttonSchedule = new Button();
			SuspendLayout();
			groupBox.Location = new Point(8, 8);
			groupBox.Size = new Size(400, 150);
			groupBox.Text = title;
			textBoxSchedulerItems.BackColor = SystemColors.Control;
			textBoxSchedulerItems.BorderStyle = BorderStyle.None;
			textBoxSchedulerItems.Location = new Point(12, 24);
			textBoxSchedulerItems.Multiline = true;
			textBoxSchedulerItems.ReadOnly = true;
			textBoxSchedulerItems.Size = new Size(376, 80);
			buttonSchedule.Location = new Point(12, 112);
			buttonSchedule.Size = new Size(120, 23);
			buttonSchedule.Text = PatchResources.GetString("ButtonText.Configure");
			buttonSchedule.Click += buttonSchedule_Click;
			groupBox.Controls.Add(textBoxSchedulerItems);
			groupBox.Controls.Add(buttonSchedule);
			Controls.Add(groupBox);
			Name = GetType().Name;
			Size = new Size(420, 170);
			ResumeLayout(false);
		}

		public override bool OnLoad()
		{
			_schedule = new LocalSchedulerItem();
			ScheduleSettings.Read(_schedule, pm.agentBehavior, _suffix);
			UpdateUI();
			return true;
		}

		private void buttonSchedule_Click(object sender, EventArgs e)
		{
			LocalSchedulerCommandForm localSchedForm = new LocalSchedulerCommandForm(_schedule);
			localSchedForm.EnableForClientConfig();
			localSchedForm.CommandlineEnabled = false;
			localSchedForm.Text = _title;
			if (localSchedForm.ShowDialog() == DialogResult.OK)
			{
				localSchedForm.EnableForClientConfigRevert();
				LocalSchedulerItem item = new LocalSchedulerItem();
				item.CopyFrom(localSchedForm.GatherContent());
				_schedule = item;
				UpdateUI();
			}
		}

		private void UpdateUI()
		{
			try
			{
				textBoxSchedulerItems.Text = new LocalSchedulerListItem(_schedule).DescriptionNoName;
			}
			catch
			{
				textBoxSchedulerItems.Text = "";
			}
		}

		public void SaveSettings(AgentBehavior behavior)
		{
			ScheduleSettings.Write(_schedule, behavior, _suffix);
		}

		public override string TreeNodeName
		{
			get { return _title; }
		}
	}

	/// <summary>
	/// The security scan's schedule of a scan and repair setting (the page the setting's
	/// schedule warnings select).
	/// </summary>
	public class ScanSchedulePanel : LocalSchedulePanel
	{
		public ScanSchedulePanel() : base("VulScan", PatchResources.GetString("TreeNode.ScanSchedule"))
		{
		}
	}

	/// <summary>
	/// The distribution schedule of the setting: when the agent runs its distribution work.
	/// </summary>
	public class DistSchedulerPanel : LocalSchedulePanel
	{
		public DistSchedulerPanel() : base("Dist", PatchResources2.TreeNode_DistSchedulePanel)
		{
		}

		public override bool OnOk()
		{
			SaveSettings(pm.agentBehavior);
			return true;
		}
	}

	/// <summary>
	/// Whether the agent goes on with distribution work while it cannot reach the core, from
	/// what it already has.
	/// </summary>
	public class DistOfflinePanel : AgentBehaviorBasePanel
	{
		private CheckBox checkBoxOffline;

		public DistOfflinePanel()
		{
			checkBoxOffline = new CheckBox();
			SuspendLayout();
			checkBoxOffline.AutoSize = true;
			checkBoxOffline.Location = new Point(12, 12);
			checkBoxOffline.Text = PatchResources2.TreeNode_Offline;
			Controls.Add(checkBoxOffline);
			Name = "DistOfflinePanel";
			Size = new Size(420, 170);
			ResumeLayout(false);
			PerformLayout();
		}

		public override bool OnLoad()
		{
			checkBoxOffline.Checked = pm.agentBehavior.GetBool("DistOffline", false);
			return true;
		}

		public void SaveSettings()
		{
			pm.agentBehavior.SetPair("DistOffline", checkBoxOffline.Checked);
		}

		public override string TreeNodeName
		{
			get { return PatchResources2.TreeNode_Offline; }
		}
	}
}
