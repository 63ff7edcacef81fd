using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	/// <summary>
	/// Edits a multi-string custom variable one value a line; MultiStringValue gives the lines
	/// back in the variable's stored form.
	/// </summary>
	public class CustomVariableMultiStringForm : StyledForm.StyledForm
	{
		private TextBox textBoxValues;

		public CustomVariableMultiStringForm(string name, string multiLineValue)
		{
			textBoxValues = new TextBox { AcceptsReturn = true, Location = new Point(12, 40), Multiline = true, ScrollBars = ScrollBars.Both, Size = new Size(360, 200), WordWrap = false };
			textBoxValues.Text = multiLineValue;
			Button buttonOK = new Button { DialogResult = DialogResult.OK, Location = new Point(216, 250), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(297, 250), Text = PatchResources.GetString("ButtonText.Cancel") };
			SuspendLayout();
			CancelButton = buttonCancel;
			ClientSize = new Size(384, 284);
			Controls.AddRange(new Control[] { textBoxValues, buttonOK, buttonCancel });
			Name = "CustomVariableMultiStringForm";
			Text = name;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The lines typed, as the variable stores them (empty lines left out).
		/// </summary>
		public string MultiStringValue
		{
			get { return CustomVariableXML.ConvertToOneLineDisplayFormat(textBoxValues.Text); }
		}
	}
}
