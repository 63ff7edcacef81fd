/*
 * Shows a modal dialog with one name box for a tag, and for a new tag saves it and refreshes the
 * available tags list. The OK button has no dialog result of its own: its handler trims the name,
 * keeps the dialog open on an empty name, shows an error on a name that matches another tag
 * ignoring case, and only then sets DialogResult to OK, which closes the dialog. Callers read the
 * trimmed name from TagName after ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tags
{
	public enum TagAction
	{
		Add,
		Edit,
	}

	/// <summary>
	/// Asks for a tag's name, new or changed; refuses an empty name and one another tag has.
	/// </summary>
	public class EditTagForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Tags checked for duplicate names. A null list becomes empty, so every non-empty name
		/// passes.
		/// </summary>
		private readonly List<VulTag> _allTags;
		/// <summary>
		/// Name the dialog opened with. A tag still carrying it doesn't count as a duplicate, so
		/// the name can be kept or only recased.
		/// </summary>
		private readonly string _originalName;
		private Label labelName;
		private TextBox textBoxName;
		private Button buttonOK;
		private Button buttonCancel;

		public EditTagForm(TagAction action, string tagName, List<VulTag> allTags)
		{
			_allTags = allTags ?? new List<VulTag>();
			_originalName = tagName ?? "";
			labelName = new Label();
			textBoxName = new TextBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			labelName.AutoSize = true;
			labelName.Location = new Point(12, 40);
			labelName.Text = PatchResources.GetString("ColumnHeader.Name");
			textBoxName.Location = new Point(12, 60);
			textBoxName.MaxLength = 255;
			textBoxName.Size = new Size(300, 20);
			textBoxName.Text = _originalName;
			buttonOK.Location = new Point(156, 96);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(237, 96);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(324, 130);
			Controls.AddRange(new Control[] { labelName, textBoxName, buttonOK, buttonCancel });
			Name = "EditTagForm";
			Text = PatchResources.GetString("EditTagForm_Title");
			ResumeLayout(false);
			PerformLayout();
		}

		public string TagName
		{
			get { return textBoxName.Text.Trim(); }
		}

		/// <summary>
		/// Asks for the name of a new tag and saves it.
		/// </summary>
		public static void NewTag()
		{
			// The Add form starts blank and checks against every saved tag.
			using (EditTagForm form = new EditTagForm(TagAction.Add, "", VulTag.GetAllTags()))
			{
				if (DialogResult.OK == form.ShowDialog())
				{
					new VulTag(form.TagName, -1, 0).Save();
					AvailableTagsForm.UpdateTagsInListView();
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string name = TagName;
			if (name.Length == 0)
				return;
			foreach (VulTag tag in _allTags)
			{
				// Example: with tags Web and Mail, opened on Web, typing MAIL finds Mail, whose
				// name differs from Web, so the error shows. Typing WEB matches only Web itself,
				// which is skipped, so it passes.
				if (string.Compare(tag.Name, name, StringComparison.OrdinalIgnoreCase) == 0
					&& string.Compare(tag.Name, _originalName, StringComparison.OrdinalIgnoreCase) != 0)
				{
					StyledMessageBox.Show(string.Format(PatchResources.GetString("EditTagForm_TagAlreadyExists"), name),
						PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;
				}
			}
			DialogResult = DialogResult.OK;
		}
	}
}
