using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;

using TrustedFile = CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFile;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// A trusted file list entry given by file name only (wildcards allowed, no hashes) and the
	/// rights programs of that name get; with none checked the name is blocked. Opened on an
	/// entry it edits a copy; File is the entry to keep after OK.
	/// </summary>
	public class BlockedFileForm : StyledForm.StyledForm
	{
		private static readonly FileRights[] Rights = { FileRights.RUN, FileRights.TF_LIST, FileRights.TF_ALL_ALERTS, FileRights.TF_READ,
			FileRights.TF_SPAWN, FileRights.TF_TERMINATE, FileRights.TF_INSTALL };

		private TextBox textBoxFileName;
		private CheckedListBox listRights;

		/// <summary>The entry the form leaves.</summary>
		public TrustedFile File { get; private set; }

		/// <summary>A new name-only entry of the list.</summary>
		public BlockedFileForm(int trustedFileListID) : this(NewEntry(trustedFileListID))
		{
		}

		public BlockedFileForm(TrustedFile file)
		{
			TrustedFile copy = new TrustedFile();
			copy.CopySettingsFrom(file);
			copy.FileName = file.FileName;
			copy.AgentBehaviorID = file.AgentBehaviorID;
			File = copy;
			textBoxFileName = new TextBox();
			listRights = new CheckedListBox();
			Button buttonOK = new Button { Location = new Point(214, 234), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(295, 234), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.FileName") });
			textBoxFileName.Location = new Point(100, 40);
			textBoxFileName.Size = new Size(270, 20);
			textBoxFileName.Text = copy.FileName;
			listRights.CheckOnClick = true;
			listRights.Location = new Point(12, 70);
			listRights.Size = new Size(358, 154);
			for (int i = 0; i < Rights.Length; i++)
			{
				listRights.Items.Add(PatchResources.GetString("FileRights." + Rights[i]));
				listRights.SetItemChecked(i, copy.ContainsRight(Rights[i]));
			}
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 268);
			Controls.AddRange(new Control[] { textBoxFileName, listRights, buttonOK, buttonCancel });
			Name = "BlockedFileForm";
			Text = PatchResources.GetString("TrustedFileList.AddByFileName");
			ResumeLayout(false);
			PerformLayout();
		}

		private static TrustedFile NewEntry(int trustedFileListID)
		{
			TrustedFile file = new TrustedFile();
			file.AgentBehaviorID = trustedFileListID;
			return file;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string name = textBoxFileName.Text.Trim();
			if (name.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			File.FileName = name;
			for (int i = 0; i < Rights.Length; i++)
			{
				if (listRights.GetItemChecked(i))
					File.AddRight(Rights[i]);
				else
					File.RemoveRight(Rights[i]);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
