using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The question an import asks before it overwrites what the core already holds: Yes
	/// overwrites, No skips, Cancel stops the import; "apply to all" keeps the answer for the
	/// rest of the import.
	/// </summary>
	public class OverwritePromptForm : StyledForm.StyledForm
	{
		protected Label labelQuestion;
		private CheckBox checkBoxApplyToAll;

		public OverwritePromptForm(string question)
		{
			labelQuestion = new Label();
			checkBoxApplyToAll = new CheckBox();
			Button buttonYes = new Button { DialogResult = DialogResult.Yes, Location = new Point(132, 104), Text = PatchResources.GetString("ButtonText.Yes") };
			Button buttonNo = new Button { DialogResult = DialogResult.No, Location = new Point(213, 104), Text = PatchResources.GetString("ButtonText.No") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(294, 104), Text = PatchResources.GetString("ButtonText.Cancel") };
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 40), Text = question });
			labelQuestion.AutoEllipsis = true;
			labelQuestion.Location = new Point(12, 60);
			labelQuestion.Size = new Size(356, 20);
			checkBoxApplyToAll.AutoSize = true;
			checkBoxApplyToAll.Location = new Point(12, 84);
			checkBoxApplyToAll.Text = PatchResources.GetString("Import.ApplyToAll");
			AcceptButton = buttonYes;
			CancelButton = buttonCancel;
			ClientSize = new Size(380, 138);
			Controls.AddRange(new Control[] { labelQuestion, checkBoxApplyToAll, buttonYes, buttonNo, buttonCancel });
			Text = PatchResources.GetString("Patch.PatchManager");
			ResumeLayout(false);
			PerformLayout();
		}

		public bool ApplyToALL
		{
			get { return checkBoxApplyToAll.Checked; }
		}
	}

	/// <summary>
	/// Asks whether an imported definition overwrites the stored definition of the same ID.
	/// </summary>
	public class OverwriteVulnerabilityForm : OverwritePromptForm, IOverwriteVulnerabilityForm
	{
		public OverwriteVulnerabilityForm() : base(PatchResources.GetString("Import.OverwriteVulnerability"))
		{
			Name = "OverwriteVulnerabilityForm";
		}

		public string VulnerabilityLabel
		{
			get { return labelQuestion.Text; }
			set { labelQuestion.Text = value; }
		}
	}

	/// <summary>
	/// Asks whether an imported definition's product overwrites the stored product of the same
	/// name (the product's name is shown in labelProduct).
	/// </summary>
	public class OverwriteProductForm : OverwritePromptForm
	{
		public OverwriteProductForm() : base(PatchResources.GetString("Import.OverwriteProduct"))
		{
			Name = "OverwriteProductForm";
		}

		public Label labelProduct
		{
			get { return labelQuestion; }
		}
	}
}
