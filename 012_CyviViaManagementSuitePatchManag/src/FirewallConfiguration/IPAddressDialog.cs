/*
 * Collects one scope entry, either as a single address with an optional subnet or as a from-to
 * address range. A pair of radios chooses which text boxes are enabled. The OK handler validates
 * the active entry with IsAddress and IsAddressWithSubnet and closes the dialog only when it
 * passes. Callers read UseIPRange and the trimmed text properties afterwards, and may set them
 * beforehand to edit an existing entry.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// Asks for one entry of a firewall scope: an address range (from, to) or an address with an
	/// optional subnet ("10.0.0.0/255.0.0.0" or "10.0.0.0/8"). OK needs valid addresses.
	/// </summary>
	public class IPAddressDialog : StyledForm.StyledForm
	{
		private RadioButton radioAddress;
		private RadioButton radioRange;
		private TextBox textBoxAddress;
		private TextBox textBoxFrom;
		private TextBox textBoxTo;
		private Button buttonOK;
		private Button buttonCancel;

		public IPAddressDialog()
		{
			radioAddress = new RadioButton();
			radioRange = new RadioButton();
			textBoxAddress = new TextBox();
			textBoxFrom = new TextBox();
			textBoxTo = new TextBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			radioAddress.AutoSize = true;
			radioAddress.Checked = true;
			radioAddress.Location = new Point(12, 40);
			radioAddress.Text = PatchResources.GetString("ColumnHeader.IPAddress");
			// Only this radio is hooked: the two radios share a parent, so checking one unchecks
			// the other, and this event fires either way.
			radioAddress.CheckedChanged += (s, e) => EnableFields();
			textBoxAddress.Location = new Point(30, 62);
			textBoxAddress.Size = new Size(200, 20);
			radioRange.AutoSize = true;
			radioRange.Location = new Point(12, 92);
			radioRange.Text = PatchResources.GetString("ColumnHeader.IPRange");
			textBoxFrom.Location = new Point(30, 114);
			textBoxFrom.Size = new Size(120, 20);
			textBoxTo.Location = new Point(160, 114);
			textBoxTo.Size = new Size(120, 20);
			buttonOK.Location = new Point(124, 150);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			// OK has no DialogResult of its own; buttonOK_Click sets it after validation, so an
			// invalid entry keeps the dialog open.
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(205, 150);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(292, 184);
			Controls.AddRange(new Control[] { radioAddress, textBoxAddress, radioRange, textBoxFrom, textBoxTo, buttonOK, buttonCancel });
			Name = "IPAddressDialog";
			Text = PatchResources.GetString("ColumnHeader.IPAddress");
			ResumeLayout(false);
			PerformLayout();
			// Sets the initial enabled state, since the event fires only on later changes.
			EnableFields();
		}

		public bool UseIPRange
		{
			get { return radioRange.Checked; }
			// Both radios are set so the state is right even before the form is shown.
			set { radioRange.Checked = value; radioAddress.Checked = !value; }
		}

		public string IPRangeFrom
		{
			get { return textBoxFrom.Text.Trim(); }
			set { textBoxFrom.Text = value; }
		}

		public string IPRangeTo
		{
			get { return textBoxTo.Text.Trim(); }
			set { textBoxTo.Text = value; }
		}

		public string IPAddressSubnet
		{
			get { return textBoxAddress.Text.Trim(); }
			set { textBoxAddress.Text = value; }
		}

		private void EnableFields()
		{
			textBoxAddress.Enabled = !UseIPRange;
			textBoxFrom.Enabled = textBoxTo.Enabled = UseIPRange;
		}

		private static bool IsAddress(string text)
		{
			IPAddress address;
			// The four-part test refuses shorthand such as '10.1', which TryParse alone would read
			// as an address, and refuses plain IPv6 text, which has no dots.
			return text.Split('.').Length == 4 && IPAddress.TryParse(text, out address);
		}

		private static bool IsAddressWithSubnet(string text)
		{
			string[] parts = text.Split('/');
			if (parts.Length > 2 || !IsAddress(parts[0]))
				return false;
			if (parts.Length == 1)
				return true;
			int bits;
			return IsAddress(parts[1]) || (int.TryParse(parts[1], out bits) && bits >= 0 && bits <= 32);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// A range needs both ends to be addresses; the single form accepts an address alone or
			// followed by a subnet.
			bool valid = UseIPRange ? IsAddress(IPRangeFrom) && IsAddress(IPRangeTo) : IsAddressWithSubnet(IPAddressSubnet);
			if (!valid)
			{
				StyledMessageBox.Show(PatchResources.GetString("Error.InvalidIPAddress"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}
			// Setting DialogResult on a modal form closes it with OK.
			DialogResult = DialogResult.OK;
		}
	}
}
