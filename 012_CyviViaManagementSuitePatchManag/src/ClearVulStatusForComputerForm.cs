/*
 * Confirmation dialog whose question shows how many devices were chosen and the definition type's
 * name. Only OK runs the removal. Cancel closes through its DialogResult and touches no data.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Asks before clearing the scan results of the chosen devices (their detected definitions),
	/// which the next scan sends again; OK clears them.
	/// </summary>
	public class ClearVulStatusForComputerForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Held as given, not copied. Its items are cast to Computer when OK is pressed, so every
		/// element must be a Computer.
		/// </summary>
		private readonly ArrayList _computers;

		public ClearVulStatusForComputerForm(ArrayList computers, VulnerabilityType type)
		{
			_computers = computers;
			Label labelQuestion = new Label();
			Button buttonOK = new Button();
			Button buttonCancel = new Button();
			SuspendLayout();
			labelQuestion.Location = new Point(12, 40);
			labelQuestion.Size = new Size(360, 50);
			labelQuestion.Text = string.Format(PatchResources.GetString("ClearVulStatus.Question"), computers.Count, Vulnerability.GetVulnerabilityTypeAsString(type));
			buttonOK.Location = new Point(216, 100);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(297, 100);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(384, 134);
			Controls.AddRange(new Control[] { labelQuestion, buttonOK, buttonCancel });
			Name = "ClearVulStatusForComputerForm";
			Text = PatchResources.GetString("Patch.PatchManager");
			ResumeLayout(false);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Clears one device at a time under a wait cursor. An exception partway through leaves
			// the earlier devices cleared and DialogResult unset.
			using (new WaitCursor())
			{
				foreach (Computer computer in _computers)
					Vulnerability.RemoveVulnerabilitiesForComputer(computer.ID);
			}
			// Set only after every device has been processed; this closes the dialog with OK.
			DialogResult = DialogResult.OK;
		}
	}
}
