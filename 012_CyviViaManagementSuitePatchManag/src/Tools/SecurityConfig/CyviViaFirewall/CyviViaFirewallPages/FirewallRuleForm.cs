/*
 * Edits a single firewall rule's name, checking it against the other rules in the list. OK trims
 * the name and refuses a blank one or one equal to another rule's name ignoring case. Only then
 * does it write the name to the rule and close with OK; Cancel leaves the rule as it was.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages
{
	/// <summary>
	/// Adds or edits a rule of the product firewall setting; a rule's name must be given and
	/// differ from the setting's other rules. The rule changes only on OK.
	/// </summary>
	public class FirewallRuleForm : StyledForm.StyledForm
	{
		private readonly FirewallRule _rule;
		private readonly List<FirewallRule> _rules;
		private TextBox textBoxName;

		/// <summary>
		/// rule must not be null, since its name fills the box at once. A null rules list becomes
		/// empty.
		/// </summary>
		public FirewallRuleForm(FirewallRule rule, List<FirewallRule> rules)
		{
			_rule = rule;
			_rules = rules ?? new List<FirewallRule>();
			textBoxName = new TextBox();
			Button buttonOK = new Button { Location = new Point(214, 76), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(295, 76), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Name") });
			textBoxName.Location = new Point(90, 40);
			textBoxName.Size = new Size(280, 20);
			textBoxName.Text = rule.Name;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 110);
			Controls.AddRange(new Control[] { textBoxName, buttonOK, buttonCancel });
			Name = "FirewallRuleForm";
			Text = PatchResources.GetString("BehaviorTypeEnum.CyviViaFirewall");
			ResumeLayout(false);
			PerformLayout();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string name = textBoxName.Text.Trim();
			string error = null;
			if (name.Length == 0)
				error = PatchResources.GetString("Antivirus.ErrorBlankName");
			else if (_rules.Exists(r => r != _rule && r != null && string.Compare(r.Name, name, StringComparison.CurrentCultureIgnoreCase) == 0))
				error = PatchResources.GetString("CyviViaFirewall.DuplicateRuleName");
			if (error != null)
			{
				StyledMessageBox.Show(error, PatchResources.GetString("BehaviorTypeEnum.CyviViaFirewall"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			_rule.Name = name;
			DialogResult = DialogResult.OK;
		}
	}
}
