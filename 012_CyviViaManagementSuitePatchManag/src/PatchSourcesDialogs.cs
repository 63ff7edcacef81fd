/*
 * Holds two modal dialogs used by the content-source settings. PromptForVirusLicenseForm shows one
 * of two licence texts and returns the choice: Agree gives OK, while Disagree or Escape gives No.
 * For the antivirus terms, Agree also records the agreement through PatchSourceIO.
 * VaMinerTaskNameForm asks for a task name. Its OK button has no DialogResult of its own, so the
 * click handler checks the name before the dialog can close. Callers read TaskName after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The licence terms of a subscription content source (antivirus definitions, or application
	/// blocker definitions): Agree closes with OK, Disagree with No. An agreement to the antivirus
	/// terms is recorded, so the prompt comes back only when it is old.
	/// </summary>
	public class PromptForVirusLicenseForm : StyledForm.StyledForm
	{
		private readonly bool _applicationBlocker;

		public PromptForVirusLicenseForm(bool applicationBlocker)
		{
			_applicationBlocker = applicationBlocker;
			// The key is a prefix that gets ".Text" and ".Title" added, so true reads
			// "License.ApplicationBlockerSubscription.Text" for the terms and
			// "License.ApplicationBlockerSubscription.Title" for the caption.
			string key = applicationBlocker ? "License.ApplicationBlockerSubscription" : "License.VirusSubscription";
			TextBox textBoxTerms = new TextBox { Location = new Point(12, 40), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Size = new Size(436, 220), Text = PatchResources.GetString(key + ".Text") };
			Button buttonAgree = new Button { DialogResult = DialogResult.OK, Location = new Point(292, 270), Text = PatchResources.GetString("ButtonText.Agree") };
			Button buttonDisagree = new Button { DialogResult = DialogResult.No, Location = new Point(373, 270), Text = PatchResources.GetString("ButtonText.Disagree") };
			// The handler runs as part of the click, so the agreement is recorded even though the
			// button's DialogResult closes the dialog.
			buttonAgree.Click += buttonAgree_Click;
			SuspendLayout();
			AcceptButton = buttonAgree;
			// Escape clicks Disagree, so it returns No rather than Cancel, and callers only need
			// to check for OK.
			CancelButton = buttonDisagree;
			ClientSize = new Size(460, 304);
			Controls.AddRange(new Control[] { textBoxTerms, buttonAgree, buttonDisagree });
			Name = "PromptForVirusLicenseForm";
			Text = PatchResources.GetString(key + ".Title");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		private void buttonAgree_Click(object sender, EventArgs e)
		{
			// Only the antivirus agreement is recorded; agreeing to the application blocker terms
			// stores nothing here.
			if (!_applicationBlocker)
				PatchSourceIO.ConfirmVirusLicense();
		}
	}

	/// <summary>
	/// Asks the name of the scheduled content download task made from the current source
	/// settings.
	/// </summary>
	public class VaMinerTaskNameForm : StyledForm.StyledForm
	{
		private TextBox textBoxTaskName;

		public VaMinerTaskNameForm(PatchSourcesSettings settings)
		{
			textBoxTaskName = new TextBox { Location = new Point(120, 40), Size = new Size(250, 20), Text = PatchResources.GetString("VaMiner.DefaultTaskName") };
			// Unlike Cancel, OK has no DialogResult, so both a click and Enter go through
			// buttonOK_Click and its blank-name check.
			Button buttonOK = new Button { Location = new Point(214, 76), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(295, 76), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.TaskName") });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 110);
			Controls.AddRange(new Control[] { textBoxTaskName, buttonOK, buttonCancel });
			Name = "VaMinerTaskNameForm";
			Text = PatchResources.GetString("VaMiner.ScheduleDownload");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The name typed, trimmed.
		/// </summary>
		public string TaskName
		{
			// Trimming makes a name of only spaces count as blank.
			get { return textBoxTaskName.Text.Trim(); }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// For a blank name, the warning is shown and return leaves DialogResult unset, so the
			// dialog stays open for another try.
			if (TaskName.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			// Setting DialogResult on a modal form closes it with OK.
			DialogResult = DialogResult.OK;
		}
	}
}
