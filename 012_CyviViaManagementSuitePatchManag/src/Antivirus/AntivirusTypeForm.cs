/*
 * Builds a dialog with one radio button per AntivirusSettingsOSType value and keeps the public
 * field in step with whichever radio is checked. The caller reads the field after the dialog
 * returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus
{
	/// <summary>
	/// Asks which platform a new antivirus setting is for; Windows, the default, needs no asking (the callers open the editor straight away).
	/// </summary>
	public class AntivirusTypeForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Starts at Windows, so the Windows radio is checked first. It follows every click,
		/// including before Cancel, so only its value after OK is a choice.
		/// </summary>
		public AgentBehavior.AntivirusSettingsOSType antivirusSettingsOSType = AgentBehavior.AntivirusSettingsOSType.Windows;
		private Button buttonOK;
		private Button buttonCancel;

		public AntivirusTypeForm()
		{
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			int y = 40;
			foreach (AgentBehavior.AntivirusSettingsOSType value in Enum.GetValues(typeof(AgentBehavior.AntivirusSettingsOSType)))
			{
				RadioButton radio = new RadioButton();
				radio.AutoSize = true;
				radio.Location = new Point(16, y);
				radio.Text = value.ToString();
				radio.Tag = value;
				radio.Checked = value.Equals(antivirusSettingsOSType);
				// CheckedChanged fires both on the radio that loses the check and on the one that
				// gains it; the Checked test keeps only the new one.
				radio.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) antivirusSettingsOSType = (AgentBehavior.AntivirusSettingsOSType)((RadioButton)s).Tag; };
				Controls.Add(radio);
				y += 24;
			}
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(96, y + 10);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(177, y + 10);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			// The buttons sit 10 pixels under the last radio, and the height leaves room below
			// them: with two enum values, y ends at 88, the buttons at 98 and the height at 134.
			ClientSize = new Size(264, y + 46);
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			Name = "AntivirusTypeForm";
			Text = PatchResources.GetString("AgentSettings.Title");
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
