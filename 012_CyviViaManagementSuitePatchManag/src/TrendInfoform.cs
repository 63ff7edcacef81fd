using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Sets up the gathering of historical information for the trend charts: a core task that
	/// runs the definition download program with /trend=, keeping the given number of days of
	/// history; the task is then scheduled in the task scheduler tool.
	/// </summary>
	public class TrendInfoform : StyledForm.StyledForm
	{
		private TextBox textBoxTaskName;
		private NumericUpDown numericDays;

		public TrendInfoform()
		{
			textBoxTaskName = new TextBox();
			numericDays = new NumericUpDown();
			Button buttonOK = new Button { Location = new Point(214, 104), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(295, 104), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.TaskName") });
			textBoxTaskName.Location = new Point(150, 40);
			textBoxTaskName.Size = new Size(220, 20);
			textBoxTaskName.Text = PatchResources.GetString("GatherHistory.TaskName");
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 71), Text = PatchResources.GetString("GatherHistory.DaysToKeep") });
			numericDays.Location = new Point(150, 68);
			numericDays.Maximum = 3650;
			numericDays.Minimum = 1;
			numericDays.Value = 365;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 138);
			Controls.AddRange(new Control[] { textBoxTaskName, numericDays, buttonOK, buttonCancel });
			Name = "TrendInfoform";
			Text = PatchResources.GetString("GatherHistory.Title");
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Opens the form over the owner and, on OK, sets the task up.
		/// </summary>
		public static void Go(IWin32Window owner)
		{
			using (TrendInfoform form = new TrendInfoform())
			{
				if (form.ShowDialog(owner) == DialogResult.OK)
					form.PerformDeferredAction();
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (textBoxTaskName.Text.Trim().Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Makes the gathering task and hands it to the task scheduler tool to be scheduled.
		/// </summary>
		public void PerformDeferredAction()
		{
			int taskID = PatchBiz.Tasks.TaskHelper.CreateVaMinerTask(textBoxTaskName.Text.Trim(), "/trend=" + (int)numericDays.Value);
			if (taskID < 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("MessageText.AddTaskFailed"), PatchResources.GetString("MessageTitle.Error"),
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}
			TaskSchedulerForm taskSchedulerForm = WinConsole.FormMain.GetTool("TaskSchedulerForm") as TaskSchedulerForm;
			if (taskSchedulerForm != null)
				taskSchedulerForm.SelectAndScheduleTask(taskID);
		}
	}
}
