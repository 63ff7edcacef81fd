/*
 * Builds a fixed-layout modal dialog that lists the tasks it is given. The OK and Cancel buttons
 * carry DialogResult values, and the caller reads that result to decide whether to go on.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus
{
	/// <summary>
	/// Shows the scheduled tasks that already push approved antivirus definitions, before a new
	/// one is made: OK goes on to create another task, Cancel stops.
	/// </summary>
	public class AVDefPusherTasks : StyledForm.StyledForm
	{
		private Label labelTasks;
		private ListBox listBoxTasks;
		private Button buttonOK;
		private Button buttonCancel;

		public AVDefPusherTasks(ArrayList tasks)
		{
			labelTasks = new Label();
			listBoxTasks = new ListBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			// Layout is suspended while the controls are placed and resumed once, after all of
			// them are added.
			SuspendLayout();
			labelTasks.AutoSize = true;
			labelTasks.Location = new Point(12, 40);
			labelTasks.Text = PatchResources.GetString("Patch.AVDefPusherTask");
			listBoxTasks.Location = new Point(12, 60);
			listBoxTasks.Size = new Size(360, 160);
			// A null list leaves the box empty. Each task is added as it is, so the box shows its
			// ToString text.
			if (tasks != null)
				foreach (object task in tasks)
					listBoxTasks.Items.Add(task);
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(216, 230);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(297, 230);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			// Enter presses OK and Escape presses Cancel; either button's DialogResult closes the
			// modal dialog with that result.
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(384, 264);
			Controls.AddRange(new Control[] { labelTasks, listBoxTasks, buttonOK, buttonCancel });
			Name = "AVDefPusherTasks";
			Text = PatchResources.GetString("Patch.AVDefPusherTask");
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
