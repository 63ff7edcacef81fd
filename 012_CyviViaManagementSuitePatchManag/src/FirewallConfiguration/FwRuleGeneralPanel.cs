/*
 * Backs the General page of a firewall rule editor, holding the rule's name and description in
 * text controls. The RuleName setter remembers the first non-empty name it is given, so OnOk can
 * tell an edit that keeps the original name apart from a rename. OnOk clears earlier error marks
 * and runs the format checks in ValidateRuleName. Only when the name differs from the remembered
 * one does it ask the panel manager whether the name is already taken. Any failure is shown
 * through the error provider next to the name box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	public class FwRuleGeneralPanel : FwRulePanelObject
	{ 
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxBehaviorName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RichTextBox richTextBoxDescription;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.ComponentModel.IContainer components;
		private string _oldName = "";

		public FwRuleGeneralPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override string TreeNodeName
		{
			get
			{
 				return PatchResources.GetString("FirewallConfiguration.General");
			}
		}

		public override bool OnOk()
		{
			errorProvider.Clear();
			if (ValidateRuleName() == false)
				return false;

			// An unchanged name is accepted without the existence check, so saving a rule again
			// under its own name is not reported as a duplicate.
			if (_oldName == RuleName)
				return true;

			return ValidateRuleNameIsExist();
		}

		public string RuleName
		{
			get
			{
				return textBoxBehaviorName.Text.Trim();
			}

			set
			{
				if (_oldName == "")
					_oldName = value;
				textBoxBehaviorName.Text = value;
			}
		}

		public string RuleDescription
		{
			get
			{
				return richTextBoxDescription.Text.Trim();
			}

			set
			{
				richTextBoxDescription.Text = value;
			}
		}

		public bool ValidateRuleName()
		{
			// Checks run in the order empty, bad characters, length, reserved word, and the first
			// failure sets its message and returns false. The trimmed text is written back into
			// the box, so later reads of RuleName match what was validated.
			char [] badChars = {'*', '?', '\\', '/', ':'};

			textBoxBehaviorName.Text = textBoxBehaviorName.Text.Trim();

			// name must not empty
			if (textBoxBehaviorName.Text.Length == 0)
			{
				errorProvider.SetError(textBoxBehaviorName, PatchResources.GetString("MessageText.EmptyFirewallRuleName"));
				return false;
			}
			
			// name must be campatible with file system
			if ((textBoxBehaviorName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) ||
				(textBoxBehaviorName.Text.IndexOfAny(badChars) >= 0))
			{
				errorProvider.SetError(textBoxBehaviorName, PatchResources.GetString("MessageText.InvalidFirewallRuleName"));
				return false;
			}

			// name can't be more than 50 characters
			if (textBoxBehaviorName.Text.Length > 50)
			{
				errorProvider.SetError(textBoxBehaviorName, PatchResources.GetString("MessageText.FirewallRuleNameTooLong"));
				return false;
			}

			//name can't be all
			if (textBoxBehaviorName.Text.ToUpper() == "ALL")
			{
				// The comparison goes through ToUpper, so "all", "All" and "ALL" are all refused.
				errorProvider.SetError(textBoxBehaviorName, PatchResources.GetString("MessageText.FirewallRuleNameIsNotAllowed"));
				return false;
			}

			// Clears any message left from an earlier failed attempt.
			errorProvider.SetError(textBoxBehaviorName, "");

			return true;
		}

		private bool ValidateRuleNameIsExist()
		{
			AddEditRulePanelManager mgr = _panelManager as AddEditRulePanelManager;

			if (mgr.IsRuleNameExist(RuleName))
			{
				errorProvider.SetError(textBoxBehaviorName, PatchResources.GetString("MessageText.FirewallRuleNameisExist"));
				return false;
			}

			return true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FwRuleGeneralPanel));
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxBehaviorName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.richTextBoxDescription = new System.Windows.Forms.RichTextBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// labelName
			// 
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Name = "labelName";
			// 
			// textBoxBehaviorName
			// 
			resources.ApplyResources(this.textBoxBehaviorName, "textBoxBehaviorName");
			this.textBoxBehaviorName.Name = "textBoxBehaviorName";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// richTextBoxDescription
			// 
			this.richTextBoxDescription.AcceptsTab = true;
			this.richTextBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.richTextBoxDescription, "richTextBoxDescription");
			this.richTextBoxDescription.Name = "richTextBoxDescription";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// FwRuleGeneralPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.richTextBoxDescription);
			this.Controls.Add(this.textBoxBehaviorName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelName);
			this.Name = "FwRuleGeneralPanel";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
