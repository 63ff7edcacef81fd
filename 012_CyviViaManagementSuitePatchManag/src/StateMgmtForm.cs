using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// A new custom definition for managing a device state: its ID and title are asked here; on
	/// OK the caller runs PerformDeferredAction, which stores the definition (status Scan) and
	/// refreshes the patch tree so it shows; its detection and repair rules are then added in the
	/// definition editor.
	/// </summary>
	public class StateMgmtForm : StyledForm.StyledForm
	{
		private TextBox textBoxVulID;
		private TextBox textBoxTitle;

		public StateMgmtForm()
		{
			textBoxVulID = new TextBox { Location = new Point(120, 40), Size = new Size(250, 20) };
			textBoxTitle = new TextBox { Location = new Point(120, 68), Size = new Size(250, 20) };
			Button buttonOK = new Button { Location = new Point(214, 104), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(295, 104), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.VulID") });
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 71), Text = PatchResources.GetString("ColumnHeader.Title") });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 138);
			Controls.AddRange(new Control[] { textBoxVulID, textBoxTitle, buttonOK, buttonCancel });
			Name = "StateMgmtForm";
			Text = PatchResources.GetString("Vulnerability.NewCustomDefinition");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string error = null;
			if (textBoxVulID.Text.Trim().Length == 0)
				error = PatchResources.GetString("Vulnerability.ErrorBlankID");
			else if (Vulnerability.Find(textBoxVulID.Text.Trim(), "INTL") != null)
				error = PatchResources.GetString("Vulnerability.ErrorDuplicateID");
			else if (textBoxTitle.Text.Trim().Length == 0)
				error = PatchResources.GetString("Vulnerability.ErrorBlankTitle");
			if (error != null)
			{
				StyledMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Stores the new definition and shows it in the patch tree.
		/// </summary>
		public void PerformDeferredAction()
		{
			VulnerabilityXML definition = new VulnerabilityXML(new VulnerabilityInfo("", "INTL"));
			definition.Type = VulnerabilityType.CUSTOM;
			definition.Status = Vulnerability.Statuses.Enabled;
			definition.Severity = (int)Vulnerability.SeverityEnum.Medium;
			definition.PublishDate = DateTime.Now;
			definition.Vul_ID = textBoxVulID.Text.Trim();
			definition.Title = textBoxTitle.Text.Trim();
			if (!definition.SaveToDB(-1, null))
			{
				StyledMessageBox.Show(PatchResources.GetString("Vulnerability.SaveFailed"), Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}
			if (PatchForm.CurrentInstance != null)
				PatchForm.CurrentInstance.RefreshTree();
		}
	}
}
