/*
 * Adds or updates a DenyFile entry for the name typed or browsed to, giving it the title and the
 * status passed in. Browse fills in the bare file name, and also the title when the title is
 * blank. OK checks the name, chooses update or add by looking the name up, then refreshes the
 * selected tree node.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Blocks an application by its file name: a deny entry (DenyFile) with a title and the
	/// status it is given; an entry the file already has is updated. The tree is refreshed after.
	/// </summary>
	public class DenyFileForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Status given to every entry this form saves, whether new or updated.
		/// </summary>
		private readonly Vulnerability.Statuses _status;
		private readonly TreeView _treeView;
		private TextBox textBoxFileName;
		private TextBox textBoxTitle;

		public DenyFileForm(Vulnerability.Statuses status, TreeView treeView)
		{
			_status = status;
			_treeView = treeView;
			textBoxFileName = new TextBox { Location = new Point(120, 40), Size = new Size(210, 20) };
			textBoxTitle = new TextBox { Location = new Point(120, 68), Size = new Size(290, 20) };
			Button buttonBrowse = new Button { Location = new Point(335, 38), Size = new Size(75, 23), Text = PatchResources.GetString("ButtonText.Browse") };
			Button buttonOK = new Button { Location = new Point(254, 104), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(335, 104), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonBrowse.Click += buttonBrowse_Click;
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.FileName") });
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 71), Text = PatchResources.GetString("ColumnHeader.Title") });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(422, 138);
			Controls.AddRange(new Control[] { textBoxFileName, buttonBrowse, textBoxTitle, buttonOK, buttonCancel });
			Name = "DenyFileForm";
			Text = PatchResources.GetString("Vulnerability.BlockedApplication");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			// With CheckFileExists off, the dialog accepts a name for a file that does not exist
			// on this machine.
			using (OpenFileDialog dialog = new OpenFileDialog { CheckFileExists = false })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// Only the name is kept: C:\Tools\app.exe becomes app.exe, and a blank title
					// becomes app.
					textBoxFileName.Text = Path.GetFileName(dialog.FileName);
					if (textBoxTitle.Text.Trim().Length == 0)
						textBoxTitle.Text = Path.GetFileNameWithoutExtension(dialog.FileName);
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string fileName = textBoxFileName.Text.Trim();
			// A blank name shows a warning and leaves the dialog open; nothing is saved.
			if (fileName.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}

			// The lookup by the trimmed name decides between update and add, so saving the same
			// name twice updates the entry rather than adding another.
			DenyFile existing = DenyFile.Get(fileName);
			if (existing != null)
				existing.Update(fileName, textBoxTitle.Text.Trim(), _status);
			else
				DenyFile.Add(fileName, textBoxTitle.Text.Trim(), _status);

			// The as cast gives null for a node of any other type; no refresh happens then.
			WinConsole.TreeListNode selected = _treeView == null ? null : _treeView.SelectedNode as WinConsole.TreeListNode;
			if (selected != null)
				selected.Refresh();
			DialogResult = DialogResult.OK;
		}
	}
}
