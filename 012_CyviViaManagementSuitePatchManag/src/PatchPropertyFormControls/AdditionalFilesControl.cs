/*
 * Lists the patch's additional files in three columns. The user can add a row from the three text
 * boxes below or delete the selected rows. Each row keeps its AdditionalFile in Tag, so LoadData
 * fills the rows from _patchXML.AdditionalFiles and UpdateData rebuilds that list from the tags in
 * row order. SetEditable switches the boxes and buttons, and UpdateData writes nothing while the
 * page is not editable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// The additional-files page: files downloaded with the patch (name, hash, size).
	/// </summary>
	[DesignerCategory("UserControl")]
	public class AdditionalFilesControl : PatchPropertyControl
	{
		private ListView listFiles;
		private TextBox textBoxFilename;
		private TextBox textBoxHash;
		private TextBox textBoxSize;
		private Button buttonAdd;
		private Button buttonRemove;

		public AdditionalFilesControl()
		{
			listFiles = new ListView();
			textBoxFilename = new TextBox();
			textBoxHash = new TextBox();
			textBoxSize = new TextBox();
			buttonAdd = new Button();
			buttonRemove = new Button();
			SuspendLayout();
			listFiles.Columns.Add(PatchResources.GetString("ColumnHeader.FileName"), 200);
			listFiles.Columns.Add("MD5", 140);
			listFiles.Columns.Add(PatchResources.GetString("ColumnHeader.Size"), 70);
			listFiles.FullRowSelect = true;
			listFiles.Location = new Point(0, 0);
			listFiles.Size = new Size(420, 170);
			listFiles.View = View.Details;
			textBoxFilename.Location = new Point(0, 180);
			textBoxFilename.Size = new Size(200, 20);
			textBoxHash.Location = new Point(205, 180);
			textBoxHash.Size = new Size(140, 20);
			textBoxSize.Location = new Point(350, 180);
			textBoxSize.Size = new Size(70, 20);
			buttonAdd.Location = new Point(264, 208);
			buttonAdd.Text = PatchResources.GetMenuString("MenuItem.New");
			buttonAdd.Click += buttonAdd_Click;
			buttonRemove.Location = new Point(345, 208);
			buttonRemove.Text = PatchResources.GetString("ButtonText.Delete");
			buttonRemove.Click += (s, e) => { foreach (ListViewItem item in listFiles.SelectedItems) listFiles.Items.Remove(item); };
			Controls.AddRange(new Control[] { listFiles, textBoxFilename, textBoxHash, textBoxSize, buttonAdd, buttonRemove });
			Name = "AdditionalFilesControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
			PerformLayout();
		}

		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			// The text boxes and buttons follow the editable flag after the base class has handled
			// it.
			textBoxFilename.ReadOnly = textBoxHash.ReadOnly = textBoxSize.ReadOnly = !editable;
			buttonAdd.Enabled = buttonRemove.Enabled = editable;
		}

		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			listFiles.Items.Clear();
			// A patch with no list leaves the rows empty.
			if (_patchXML.AdditionalFiles == null)
				return;
			foreach (AdditionalFile file in _patchXML.AdditionalFiles)
				AddItem(file);
		}

		private void AddItem(AdditionalFile file)
		{
			ListViewItem item = new ListViewItem(new[] { file.Filename, file.Hash, file.Size.ToString() });
			// UpdateData saves the object behind the row, not the displayed text.
			item.Tag = file;
			listFiles.Items.Add(item);
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			// A row needs a file name; the hash and size may be empty.
			if (textBoxFilename.Text.Trim().Length == 0)
				return;
			long size;
			// Text that is not a whole number, including an empty box, leaves size at 0; for
			// example 'abc' adds a row of size 0.
			long.TryParse(textBoxSize.Text, out size);
			AddItem(new AdditionalFile { Filename = textBoxFilename.Text.Trim(), Hash = textBoxHash.Text.Trim(), Size = size });
			// The boxes are cleared so the next file starts empty.
			textBoxFilename.Text = textBoxHash.Text = textBoxSize.Text = "";
		}

		public override void UpdateData(bool includePendingChanges)
		{
			// Nothing is written for a read-only page or while _patchXML is null.
			if (!Editable || _patchXML == null)
				return;
			List<AdditionalFile> files = new List<AdditionalFile>();
			foreach (ListViewItem item in listFiles.Items)
				files.Add((AdditionalFile)item.Tag);
			// The patch's list is replaced as a whole, so deleted rows drop out.
			_patchXML.AdditionalFiles = files;
		}
	}
}
