/*
 * Builds one check box per FileRights value in groupBoxRights, each tagged with its right and
 * checked when the file already holds it, then places the lock option, description and buttons
 * below the group's bottom edge. OK compares each box with the file, adds or removes only the
 * rights that differ, then writes the lock flag and description and marks the file Changed. Block
 * clears every box and runs the same OK path, and Cancel leaves the file untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// Edits the trust settings of one trusted file, or of several at once through a stand-in
	/// entry: the rights the file gets, its description, and whether learning may change its
	/// rights. Block takes every right away. The entry is changed only on OK or Block.
	/// </summary>
	public class TrustedFileForm : StyledForm.StyledForm
	{
		private readonly TrustedFile _file;
		private Label labelFileName;
		private TextBox textBoxFileName;
		private GroupBox groupBoxRights;
		public GroupBox groupBoxLearnOptions;
		private CheckBox checkBoxLockFileRights;
		private Label labelDescription;
		public TextBox textBoxDescription;
		private Button buttonBlock;
		private Button buttonOK;
		private Button buttonCancel;

		public TrustedFileForm(TrustedFile file, bool moreThanOneFile)
		{
			_file = file;
			labelFileName = new Label();
			textBoxFileName = new TextBox();
			groupBoxRights = new GroupBox();
			groupBoxLearnOptions = new GroupBox();
			checkBoxLockFileRights = new CheckBox();
			labelDescription = new Label();
			textBoxDescription = new TextBox();
			buttonBlock = new Button();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();

			labelFileName.AutoSize = true;
			labelFileName.Location = new Point(12, 40);
			labelFileName.Text = PatchResources.GetString("ColumnHeader.FileName");
			textBoxFileName.Location = new Point(12, 58);
			textBoxFileName.ReadOnly = true;
			textBoxFileName.Size = new Size(400, 20);
			textBoxFileName.Text = file.FileName;

			// Starts below the group caption and adds 22 per right: with four rights the boxes sit
			// at 20, 42, 64 and 86, y ends at 108 and the group is 114 high.
			int y = 20;
			foreach (FileRights right in Enum.GetValues(typeof(FileRights)))
			{
				CheckBox checkBox = new CheckBox();
				checkBox.AutoSize = true;
				checkBox.Location = new Point(10, y);
				checkBox.Text = right.ToString();
				checkBox.Tag = right;
				checkBox.Checked = file.ContainsRight(right);
				groupBoxRights.Controls.Add(checkBox);
				y += 22;
			}
			groupBoxRights.Location = new Point(12, 88);
			groupBoxRights.Size = new Size(400, y + 6);
			groupBoxRights.Text = PatchResources.GetString("ColumnHeader.Rights");

			// Bottom is 88 plus the group height, so with four rights this gives 88 + 114 + 8 =
			// 210.
			int top = groupBoxRights.Bottom + 8;
			checkBoxLockFileRights.AutoSize = true;
			checkBoxLockFileRights.Checked = file.LockFileRights;
			checkBoxLockFileRights.Location = new Point(10, 20);
			checkBoxLockFileRights.Text = PatchResources.GetString("ColumnHeader.LockFileRights");
			groupBoxLearnOptions.Controls.Add(checkBoxLockFileRights);
			groupBoxLearnOptions.Location = new Point(12, top);
			groupBoxLearnOptions.Size = new Size(400, 48);

			labelDescription.AutoSize = true;
			labelDescription.Location = new Point(12, top + 56);
			labelDescription.Text = PatchResources.GetString("ColumnHeader.Description");
			textBoxDescription.Location = new Point(12, top + 74);
			textBoxDescription.Size = new Size(400, 20);
			textBoxDescription.Text = file.Description;

			// Moves below the description box (top + 74, 20 high) with room to spare; the client
			// height then adds 34 for the buttons.
			top += 106;
			buttonBlock.Location = new Point(12, top);
			buttonBlock.Text = PatchResources.GetString("ButtonText.Block");
			buttonBlock.Click += buttonBlock_Click;
			buttonOK.Location = new Point(256, top);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(337, top);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(424, top + 34);
			Controls.AddRange(new Control[] { labelFileName, textBoxFileName, groupBoxRights, groupBoxLearnOptions, labelDescription, textBoxDescription, buttonBlock, buttonOK, buttonCancel });
			Name = "TrustedFileForm";
			// The title is the file name for a single file, and a generic caption otherwise.
			Text = moreThanOneFile ? PatchResources.GetString("TrustedFileList.UpdateEntries") : file.FileName;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// For callers that only approve a file: Block is not offered.
		/// </summary>
		public void DisableBlockButton()
		{
			// The button stays visible but cannot be clicked.
			buttonBlock.Enabled = false;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Assumes groupBoxRights holds only check boxes; any other control added to it would
			// make this cast throw.
			foreach (CheckBox checkBox in groupBoxRights.Controls)
			{
				FileRights right = (FileRights)checkBox.Tag;
				// Only rights that differ are touched, so rights already matching are neither
				// added twice nor removed and re-added.
				if (checkBox.Checked && !_file.ContainsRight(right))
					_file.AddRight(right);
				else if (!checkBox.Checked && _file.ContainsRight(right))
					_file.RemoveRight(right);
			}
			_file.LockFileRights = checkBoxLockFileRights.Checked;
			_file.Description = textBoxDescription.Text;
			// Set even when no setting differed from the file.
			_file.Changed = true;
			DialogResult = DialogResult.OK;
		}

		private void buttonBlock_Click(object sender, EventArgs e)
		{
			// Clearing the boxes alone changes nothing; the OK path then removes each right and
			// also saves the lock flag and description as shown.
			foreach (CheckBox checkBox in groupBoxRights.Controls)
				checkBox.Checked = false;
			buttonOK_Click(sender, e);
		}
	}
}
