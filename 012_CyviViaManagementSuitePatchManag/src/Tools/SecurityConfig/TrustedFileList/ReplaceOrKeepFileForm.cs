using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// Asks what to do with a file the list already holds: replace it with the added one
	/// (Yes), keep it (Ignore), or stop adding (Cancel); "for all" keeps the answer for the
	/// rest of the files being added.
	/// </summary>
	public class ReplaceOrKeepFileForm : StyledForm.StyledForm
	{
		private CheckBox checkBoxForAll;

		private ReplaceOrKeepFileForm(TrustedFile existingFile, TrustedFile newFile)
		{
			checkBoxForAll = new CheckBox { AutoSize = true, Location = new Point(12, 92), Text = PatchResources.GetString("Import.ApplyToAll") };
			Button buttonReplace = new Button { DialogResult = DialogResult.Yes, Location = new Point(132, 120), Text = PatchResources.GetString("ButtonText.Replace") };
			Button buttonKeep = new Button { DialogResult = DialogResult.Ignore, Location = new Point(213, 120), Text = PatchResources.GetString("ButtonText.Keep") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(294, 120), Text = PatchResources.GetString("ButtonText.Cancel") };
			SuspendLayout();
			Controls.Add(new Label { Location = new Point(12, 40), Size = new Size(356, 48),
				Text = string.Format(PatchResources.GetString("TrustedFileList.FileAlreadyInList"), existingFile.FileName, newFile.FileName) });
			AcceptButton = buttonReplace;
			CancelButton = buttonCancel;
			ClientSize = new Size(380, 154);
			Controls.AddRange(new Control[] { checkBoxForAll, buttonReplace, buttonKeep, buttonCancel });
			Name = "ReplaceOrKeepFileForm";
			Text = PatchResources.GetString("BehaviorTypeEnum.TrustedFileList");
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The user's answer for this file, and whether it is to be kept for all the rest.
		/// </summary>
		public static DialogResult Go(TrustedFile existingFile, TrustedFile newFile, out bool forAll)
		{
			using (ReplaceOrKeepFileForm form = new ReplaceOrKeepFileForm(existingFile, newFile))
			{
				DialogResult result = form.ShowDialog();
				forAll = result != DialogResult.Cancel && form.checkBoxForAll.Checked;
				return result;
			}
		}
	}
}
