/*
 * Offers one radio button per AgentBehavior.FirewallType value, stacked top to bottom, and leaves
 * the chosen value in the public FirewallConfigurationType field for the caller to read after OK.
 * OK and Cancel close the dialog through their DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// Asks which kind of firewall configuration a new firewall setting is for.
	/// </summary>
	public class FirewallTypeForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Starts as WindowsFirewall, which decides the radio that is checked when the form opens.
		/// </summary>
		public AgentBehavior.FirewallType FirewallConfigurationType = AgentBehavior.FirewallType.WindowsFirewall;
		private Button buttonOK;
		private Button buttonCancel;

		public FirewallTypeForm()
		{
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			int y = 40;
			foreach (AgentBehavior.FirewallType value in Enum.GetValues(typeof(AgentBehavior.FirewallType)))
			{
				RadioButton radio = new RadioButton();
				radio.AutoSize = true;
				radio.Location = new Point(16, y);
				radio.Text = value.ToString();
				radio.Tag = value;
				radio.Checked = value.Equals(FirewallConfigurationType);
				// CheckedChanged fires both on the radio losing its check and on the one gaining
				// it, so only the checked one writes the field.
				radio.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) FirewallConfigurationType = (AgentBehavior.FirewallType)((RadioButton)s).Tag; };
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
			// Height follows the radio count: three values leave y at 112, put the buttons at 122
			// and give a client height of 158.
			ClientSize = new Size(264, y + 46);
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			Name = "FirewallTypeForm";
			Text = PatchResources.GetString("GroupName.WindowsFirewall");
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
