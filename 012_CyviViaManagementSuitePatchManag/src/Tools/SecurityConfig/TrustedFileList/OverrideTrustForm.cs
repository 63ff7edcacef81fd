/*
 * Shows one radio button per TrustValueEnum value plus a remove-override choice, all children of
 * the form itself so they act as one group. On OK the checked radio's Tag gives the trust value,
 * and it stays null when the remove choice is checked because that radio has no Tag. The value
 * goes to OverrideTrust on each TrustedFile in the given nodes; nodes of any other type are
 * skipped. The height follows the enum size, starting at 40 and adding 24 per value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// Overrides the reputation of the chosen files on this core with one trust value, or takes
	/// the override away; each file is written at once (TrustedFile.OverrideTrust).
	/// </summary>
	public class OverrideTrustForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Kept from the constructor and read only when OK is clicked.
		/// </summary>
		private readonly TreeListNodeCollection _nodes;
		private RadioButton radioNone;
		private Button buttonOK;
		private Button buttonCancel;

		public OverrideTrustForm(TreeListNodeCollection nodes)
		{
			_nodes = nodes;
			radioNone = new RadioButton();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			// With three enum values the radios sit at 40, 64 and 88, radioNone at 112, the
			// buttons at 146 and the client height is 180.
			int y = 40;
			foreach (TrustValueEnum value in Enum.GetValues(typeof(TrustValueEnum)))
			{
				Controls.Add(new RadioButton { AutoSize = true, Location = new Point(16, y), Tag = value, Text = TrustedFileHelper.TrustValueToString(value) });
				y += 24;
			}
			radioNone.AutoSize = true;
			// Checked by default, so OK with no other choice removes the override.
			radioNone.Checked = true;
			radioNone.Location = new Point(16, y);
			radioNone.Text = PatchResources.GetString("TrustedFileList.RemoveOverride");
			buttonOK.Location = new Point(116, y + 34);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(197, y + 34);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(284, y + 68);
			Controls.AddRange(new Control[] { radioNone, buttonOK, buttonCancel });
			Name = "OverrideTrustForm";
			Text = PatchResources.GetMenuString("PatchMenuItem.OverrideTrust");
			ResumeLayout(false);
			PerformLayout();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			int? trustValue = null;
			foreach (Control control in Controls)
			{
				RadioButton radio = control as RadioButton;
				if (radio != null && radio.Checked && radio.Tag is TrustValueEnum)
					trustValue = (int)(TrustValueEnum)radio.Tag;
			}
			// Each file is written as the loop reaches it; Cancel writes nothing.
			foreach (TreeListNode node in _nodes)
			{
				TrustedFile file = node as TrustedFile;
				if (file != null)
					file.OverrideTrust(trustValue);
			}
			// Set only after every file is written, so the dialog stays open if an OverrideTrust
			// call throws.
			DialogResult = DialogResult.OK;
		}
	}
}
