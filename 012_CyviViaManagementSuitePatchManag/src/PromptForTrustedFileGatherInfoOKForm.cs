/*
 * Consent dialog for gathering file details. OK writes TrustedFileGatherInfoOK as 1 to the patch
 * settings and closes with DialogResult.OK, while Cancel closes with DialogResult.Cancel and
 * writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Asks once whether file details may be gathered to learn the files' reputation; OK records
	/// the consent (setting TrustedFileGatherInfoOK), so the question is not asked again.
	/// </summary>
	public class PromptForTrustedFileGatherInfoOKForm : StyledForm.StyledForm
	{
		public PromptForTrustedFileGatherInfoOKForm()
		{
			Label labelQuestion = new Label();
			Button buttonOK = new Button();
			Button buttonCancel = new Button();
			SuspendLayout();
			labelQuestion.Location = new Point(12, 40);
			labelQuestion.Size = new Size(360, 60);
			labelQuestion.Text = PatchResources.GetString("TrustedFileList.GatherInfoPrompt");
			buttonOK.Location = new Point(216, 110);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			// The setting is stored before DialogResult is set, so the value is already written by
			// the time a ShowDialog caller sees OK.
			buttonOK.Click += (s, e) =>
			{
				PatchSettings.SetIntValue("TrustedFileGatherInfoOK", 1);
				DialogResult = DialogResult.OK;
			};
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(297, 110);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			// Pressing Enter runs the OK click and so also records consent, while Escape acts as
			// Cancel and leaves the setting unchanged.
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(384, 144);
			Controls.AddRange(new Control[] { labelQuestion, buttonOK, buttonCancel });
			Name = "PromptForTrustedFileGatherInfoOKForm";
			Text = PatchResources.GetString("AgentSettings.Title");
			ResumeLayout(false);
		}
	}
}
