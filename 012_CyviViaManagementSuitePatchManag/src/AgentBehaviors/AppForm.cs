using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	/// <summary>
	/// Adds or edits one "don't interrupt" rule: the program, whether the rule applies while it
	/// runs or only while it is full screen, and what the agent does then (hide its own windows,
	/// defer the repair or reboot).
	/// </summary>
	public class AppForm : StyledForm.StyledForm
	{
		private TextBox textBoxAppName;
		private RadioButton radioRunning;
		private RadioButton radioFullScreen;
		private CheckBox checkBoxHide;
		private CheckBox checkBoxDefer;
		private Button buttonOK;
		private Button buttonCancel;

		public AppForm()
		{
			textBoxAppName = new TextBox();
			radioRunning = new RadioButton();
			radioFullScreen = new RadioButton();
			checkBoxHide = new CheckBox();
			checkBoxDefer = new CheckBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Application") });
			textBoxAppName.Location = new Point(110, 40);
			textBoxAppName.Size = new Size(220, 20);
			radioRunning.AutoSize = true;
			radioRunning.Checked = true;
			radioRunning.Location = new Point(110, 70);
			radioRunning.Text = PatchResources.GetString("ProcessState.Running");
			radioFullScreen.AutoSize = true;
			radioFullScreen.Location = new Point(220, 70);
			radioFullScreen.Text = PatchResources.GetString("ProcessState.FullScreen");
			checkBoxHide.AutoSize = true;
			checkBoxHide.Location = new Point(110, 98);
			checkBoxHide.Text = PatchResources.GetString("ProcessFilterBehavior.Hide");
			checkBoxDefer.AutoSize = true;
			checkBoxDefer.Location = new Point(110, 122);
			checkBoxDefer.Text = PatchResources.GetString("ProcessFilterBehavior.Defer");
			buttonOK.Location = new Point(174, 158);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(255, 158);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(342, 192);
			Controls.AddRange(new Control[] { textBoxAppName, radioRunning, radioFullScreen, checkBoxHide, checkBoxDefer, buttonOK, buttonCancel });
			Name = "AppForm";
			Text = PatchResources.GetString("ColumnHeader.Application");
			ResumeLayout(false);
			PerformLayout();
		}

		internal AppForm(DontInterruptAppEntry entry) : this()
		{
			textBoxAppName.Text = entry.AppName;
			radioFullScreen.Checked = entry.IsFullScreen;
			checkBoxHide.Checked = entry.ShouldHideOurUI;
			checkBoxDefer.Checked = entry.ShouldDeferRepair;
		}

		public string AppName
		{
			get { return textBoxAppName.Text.Trim(); }
		}

		public UserInterruptFlags Flags
		{
			get
			{
				UserInterruptFlags flags = UserInterruptFlags.None;
				if (radioFullScreen.Checked)
					flags |= UserInterruptFlags.AppIsFullScreen;
				if (checkBoxHide.Checked)
					flags |= UserInterruptFlags.HideOurUI;
				if (checkBoxDefer.Checked)
					flags |= UserInterruptFlags.DeferAction;
				return flags;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (AppName.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
