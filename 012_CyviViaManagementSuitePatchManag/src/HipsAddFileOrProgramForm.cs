/*
 * A single path box with a browse button; OK stays disabled while the trimmed text is empty, and
 * the caller reads or presets the text through Result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Adds or edits a file or program of a file protection rule: a path or pattern typed or
	/// browsed to (several can be given, separated by ';').
	/// </summary>
	public class HipsAddFileOrProgramForm : StyledForm.StyledForm
	{
		private TextBox textBoxPath;

		public HipsAddFileOrProgramForm()
		{
			textBoxPath = new TextBox();
			Button buttonBrowse = new Button { Location = new Point(382, 40), Text = PatchResources.GetString("ButtonText.Browse") };
			Button buttonOK = new Button { DialogResult = DialogResult.OK, Location = new Point(301, 76), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(382, 76), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonBrowse.Click += (s, e) =>
			{
				// CheckFileExists is off, so names of files not present on this machine can be
				// picked; the selected names replace the box's text, joined with ';'.
				using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, CheckFileExists = false })
					if (dialog.ShowDialog(this) == DialogResult.OK)
						textBoxPath.Text = string.Join(";", dialog.FileNames);
			};
			SuspendLayout();
			textBoxPath.Location = new Point(12, 42);
			textBoxPath.Size = new Size(362, 20);
			// Re-checked on every change, including changes made by the browse button or the
			// Result setter.
			textBoxPath.TextChanged += (s, e) => buttonOK.Enabled = textBoxPath.Text.Trim().Length > 0;
			// Starts disabled because the box starts empty.
			buttonOK.Enabled = false;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(469, 110);
			Controls.AddRange(new Control[] { textBoxPath, buttonBrowse, buttonOK, buttonCancel });
			Name = "HipsAddFileOrProgramForm";
			Text = PatchResources.GetString("Hips.AddFileOrProgram");
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>The path or paths given (';'-separated).</summary>
		public string Result
		{
			get { return textBoxPath.Text.Trim(); }
			// Null is stored as an empty string, which leaves OK disabled.
			set { textBoxPath.Text = value ?? ""; }
		}
	}
}
