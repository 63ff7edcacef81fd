/*
 * Edits a trigger's display name on the form and its remaining values through an ITriggerDetails
 * control hosted below it. OnLoad lets the details control fill itself. OK checks the name, then
 * the details, and only when both pass does it write the name, let the details apply their values,
 * save the trigger to the database and close with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
	/// <summary>
	/// Adds or edits a location trigger of the adaptive settings: its name and, in the details
	/// control, the address range it holds for. OK validates the details and saves the trigger.
	/// </summary>
	public class ASEditTriggers : StyledForm.StyledForm
	{
		private TextBox textBoxName;
		/// <summary>
		/// The hosted details control, used only through its OnLoad, IsValid and OnOK calls.
		/// </summary>
		private ITriggerDetails _details;

		/// <summary>The trigger the form edits (a new one when opened without one).</summary>
		public AdaptiveSettingsTrigger trigger { get; private set; }

		public ASEditTriggers() : this(new AdaptiveSettingsTrigger())
		{
		}

		public ASEditTriggers(AdaptiveSettingsTrigger trigger)
		{
			// A null trigger is replaced by a new one, so trigger is never null.
			this.trigger = trigger ?? new AdaptiveSettingsTrigger();
			textBoxName = new TextBox();
			ASIPAddrRangeProperties details = new ASIPAddrRangeProperties(this);
			_details = details;
			Button buttonOK = new Button { Location = new Point(264, 236), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(345, 236), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Name") });
			textBoxName.Location = new Point(90, 40);
			textBoxName.Size = new Size(330, 20);
			textBoxName.Text = this.trigger.DisplayName;
			details.Location = new Point(12, 70);
			details.Size = new Size(408, 156);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(432, 270);
			Controls.AddRange(new Control[] { textBoxName, details, buttonOK, buttonCancel });
			Name = "ASEditTriggers";
			Text = PatchResources.GetString("AdaptiveSettings.Trigger");
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			_details.OnLoad();
			base.OnLoad(e);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Focus defaults to the name box; IsValid may point it at a details field instead, or
			// set it to null.
			Control errorControl = textBoxName;
			string errorMessage = null;
			// A blank name is reported before the details are checked, so only one message shows.
			if (textBoxName.Text.Trim().Length == 0)
				errorMessage = PatchResources.GetString("Antivirus.ErrorBlankName");
			else
				_details.IsValid(out errorControl, out errorMessage);
			if (!string.IsNullOrEmpty(errorMessage))
			{
				StyledMessageBox.Show(errorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if (errorControl != null)
					errorControl.Focus();
				return;
			}
			// Name and details go into the trigger before SaveToDB writes it, so the save includes
			// both.
			trigger.DisplayName = textBoxName.Text.Trim();
			_details.OnOK();
			trigger.SaveToDB();
			DialogResult = DialogResult.OK;
		}
	}
}
