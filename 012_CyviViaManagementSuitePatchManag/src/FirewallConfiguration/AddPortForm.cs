/*
 * Collects a firewall port exception: a name, a port from 1 to 65535, TCP or UDP, and a scope
 * edited through ChangeScopeForm. Given an existing FirewallItemXML, it loads that item's values
 * and makes name and port read-only for built-in items. The caller reads FirewallItemName, Port,
 * Protocol and Scope after OK; the form saves nothing itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// Adds a port exception, or edits one (a built-in port keeps its name and number): its name,
	/// number, protocol and scope.
	/// </summary>
	public class AddPortForm : StyledForm.StyledForm
	{
		private TextBox textBoxName;
		private NumericUpDown numericPort;
		private RadioButton radioTcp;
		private RadioButton radioUdp;
		private Button buttonScope;
		private Button buttonOK;
		private Button buttonCancel;
		/// <summary>
		/// Defaults to all. It is replaced only when ChangeScopeForm returns OK, so Cancel there
		/// keeps the previous scope.
		/// </summary>
		private ScopeStruct _scope = new ScopeStruct(NET_FW_SCOPE.ALL);

		public AddPortForm() : this(null)
		{
		}

		public AddPortForm(FirewallItemXML item)
		{
			textBoxName = new TextBox();
			numericPort = new NumericUpDown();
			radioTcp = new RadioButton();
			radioUdp = new RadioButton();
			buttonScope = new Button();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Name") });
			textBoxName.Location = new Point(100, 40);
			textBoxName.Size = new Size(220, 20);
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 71), Text = PatchResources.GetString("ColumnHeader.Port") });
			numericPort.Location = new Point(100, 68);
			// Together with Minimum, this bounds the port to 1 through 65535, so 0 is never
			// accepted.
			numericPort.Maximum = 65535;
			numericPort.Minimum = 1;
			radioTcp.AutoSize = true;
			// A new port defaults to TCP.
			radioTcp.Checked = true;
			radioTcp.Location = new Point(100, 96);
			radioTcp.Text = "TCP";
			radioUdp.AutoSize = true;
			radioUdp.Location = new Point(160, 96);
			radioUdp.Text = "UDP";
			buttonScope.Location = new Point(100, 124);
			buttonScope.Size = new Size(120, 23);
			buttonScope.Text = PatchResources.GetString("ButtonText.ChangeScope");
			buttonScope.Click += (s, e) =>
			{
				using (ChangeScopeForm form = new ChangeScopeForm(_scope))
					if (form.ShowDialog() == DialogResult.OK)
						_scope = form.Scope;
			};
			buttonOK.Location = new Point(164, 160);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(245, 160);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(332, 194);
			Controls.AddRange(new Control[] { textBoxName, numericPort, radioTcp, radioUdp, buttonScope, buttonOK, buttonCancel });
			Name = "AddPortForm";
			Text = PatchResources.GetString("ButtonText.AddPort");
			ResumeLayout(false);
			PerformLayout();

			// Runs after the controls are set up, so the port check below compares against the
			// final Minimum and Maximum.
			if (item != null)
			{
				textBoxName.Text = item.Name;
				int port;
				// A port text that is not a number, or lies outside the range, e.g. 70000, leaves
				// the control at 1. Setting Value out of range would throw.
				if (int.TryParse(item.PortAsString, out port) && port >= numericPort.Minimum && port <= numericPort.Maximum)
					numericPort.Value = port;
				// Any protocol other than UDP is shown as TCP.
				radioUdp.Checked = item.Protocol == NET_FW_IP_PROTOCOL.UDP;
				_scope = item.Scope;
				// Built-in items keep name and port read-only; protocol and scope stay editable.
				textBoxName.ReadOnly = numericPort.ReadOnly = item.BuiltIn;
			}
		}

		public string FirewallItemName
		{
			// Trimmed, so a name made only of spaces counts as blank.
			get { return textBoxName.Text.Trim(); }
		}

		public int Port
		{
			// Always between 1 and 65535 because of the control's bounds.
			get { return (int)numericPort.Value; }
		}

		public NET_FW_IP_PROTOCOL Protocol
		{
			get { return radioUdp.Checked ? NET_FW_IP_PROTOCOL.UDP : NET_FW_IP_PROTOCOL.TCP; }
		}

		public ScopeStruct Scope
		{
			get { return _scope; }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// A blank name keeps the dialog open; no other field is checked.
			if (FirewallItemName.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
