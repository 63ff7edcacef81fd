/*
 * Collects one location condition in a fixed-size dialog. The constructor builds the type list
 * from the allowHostName flag, fills the combo box in the same order, and preselects the given
 * condition's type and value. On OK, buttonOK_Click maps the combo index back to _types, checks
 * the trimmed value with IsValid, and only when it passes stores a new LocationCondition and
 * closes with DialogResult.OK. Condition stays null until then, so callers read it only after an
 * OK result.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig
{
	/// <summary>
	/// Adds or edits one location condition: its kind (a host name only where the list allows
	/// it, an address range start-end, a subnet address/mask, a DNS suffix) and its value.
	/// </summary>
	public class LocationConditionForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Combo box items are added in this array's order, so a selected index is also an index
		/// into it.
		/// </summary>
		private readonly ConditionType[] _types;
		private ComboBox comboBoxType;
		private TextBox textBoxValue;
		private LocationCondition _condition;

		public LocationConditionForm(bool allowHostName)
			: this(null, allowHostName)
		{
		}

		public LocationConditionForm(LocationCondition condition, bool allowHostName)
		{
			_types = allowHostName
				? new[] { ConditionType.HOST_NAME, ConditionType.IP_ADDRESS_RANGE, ConditionType.SUBNET, ConditionType.DNS_SUFFIX }
				: new[] { ConditionType.IP_ADDRESS_RANGE, ConditionType.SUBNET, ConditionType.DNS_SUFFIX };
			comboBoxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 40), Size = new Size(200, 21) };
			foreach (ConditionType type in _types)
				comboBoxType.Items.Add(PatchResources.GetString("ConditionType." + type));
			textBoxValue = new TextBox { Location = new Point(100, 68), Size = new Size(270, 20) };
			Button buttonOK = new Button { Location = new Point(214, 104), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(295, 104), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Type") });
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 71), Text = PatchResources.GetString("ColumnHeader.Value") });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 138);
			Controls.AddRange(new Control[] { comboBoxType, textBoxValue, buttonOK, buttonCancel });
			Name = "LocationConditionForm";
			Text = PatchResources.GetString("LocationCondition.Title");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();

			// A type missing from _types (a host name when allowHostName is false) gives -1, which
			// Math.Max turns into 0, the first listed type; the value is still copied into the
			// text box.
			int index = condition == null ? 0 : Array.IndexOf(_types, condition.Type);
			comboBoxType.SelectedIndex = Math.Max(0, index);
			if (condition != null)
				textBoxValue.Text = condition.Value;
		}

		/// <summary>
		/// The condition as entered (set when the form closes with OK).
		/// </summary>
		public LocationCondition Condition
		{
			get { return _condition; }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			ConditionType type = _types[comboBoxType.SelectedIndex];
			string value = textBoxValue.Text.Trim();
			if (!IsValid(type, value))
			{
				StyledMessageBox.Show(PatchResources.GetString("Error.InvalidIPAddress"), PatchResources.GetString("LocationCondition.Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}
			_condition = new LocationCondition(type, value);
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// A range is two addresses joined by "-", a subnet an address and a mask joined by "/";
		/// a host name or DNS suffix only needs to be there.
		/// </summary>
		private static bool IsValid(ConditionType type, string value)
		{
			if (value.Length == 0)
				return false;
			IPAddress address;
			switch (type)
			{
				case ConditionType.IP_ADDRESS_RANGE:
				{
					string[] parts = value.Split('-');
					return parts.Length == 2 && IPAddress.TryParse(parts[0].Trim(), out address) && IPAddress.TryParse(parts[1].Trim(), out address);
				}
				case ConditionType.SUBNET:
				{
					string[] parts = value.Split('/');
					return parts.Length == 2 && IPAddress.TryParse(parts[0].Trim(), out address) && IPAddress.TryParse(parts[1].Trim(), out address);
				}
				// Host names and DNS suffixes pass once non-empty, as checked above.
				default:
					return true;
			}
		}
	}
}
