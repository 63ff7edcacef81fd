/*
 * Lays out seven labelled rows for the patch file's download details and install options and
 * copies them between the definition and the controls. The constructor builds the rows through two
 * helpers, LoadData fills them, and UpdateData writes them back, with the URL written even when
 * the page is read-only.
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
	/// The patch information page: the patch file (its download URL, unique name, hash and
	/// size) and how it installs (reboot, silent run, download).
	/// </summary>
	[DesignerCategory("UserControl")]
	public class PatchInformationControl : PatchPropertyControl
	{
		private TextBox textBoxURL;
		private TextBox textBoxUniqueFilename;
		private TextBox textBoxHash;
		private TextBox textBoxSize;
		private ComboBox comboBoxReboot;
		private ComboBox comboBoxSilent;
		private ComboBox comboBoxDownload;

		public PatchInformationControl()
		{
			SuspendLayout();
			// Rows are 28 pixels apart, starting at the top; each helper adds a label and its
			// field as one row.
			textBoxURL = AddTextBox("URL", 0);
			textBoxUniqueFilename = AddTextBox(PatchResources.GetString("ColumnHeader.FileName"), 28);
			textBoxHash = AddTextBox("MD5", 56);
			textBoxSize = AddTextBox(PatchResources.GetString("ColumnHeader.Size"), 84);
			comboBoxReboot = AddComboBox("Reboot", 112, typeof(RebootEnum));
			comboBoxSilent = AddComboBox("Silent", 140, typeof(CanRunSilentEnum));
			comboBoxDownload = AddComboBox("Download", 168, typeof(DownloadEnum));
			Name = "PatchInformationControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
			PerformLayout();
		}

		private TextBox AddTextBox(string caption, int y)
		{
			// The label sits 3 pixels lower than its field so the caption lines up with the text
			// inside it; every field starts at x 110.
			Controls.Add(new Label { AutoSize = true, Location = new Point(0, y + 3), Text = caption });
			TextBox box = new TextBox { Location = new Point(110, y), Size = new Size(310, 20) };
			Controls.Add(box);
			return box;
		}

		private ComboBox AddComboBox(string caption, int y, Type enumType)
		{
			Controls.Add(new Label { AutoSize = true, Location = new Point(0, y + 3), Text = caption });
			ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, y), Size = new Size(200, 21) };
			// The items are the enum values themselves, not their names, so LoadData can select
			// the definition's value directly and UpdateData can cast the selection back.
			foreach (object value in Enum.GetValues(enumType))
				box.Items.Add(value);
			Controls.Add(box);
			return box;
		}

		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			textBoxURL.ReadOnly = textBoxUniqueFilename.ReadOnly = textBoxHash.ReadOnly = textBoxSize.ReadOnly = !editable;
			comboBoxReboot.Enabled = comboBoxSilent.Enabled = comboBoxDownload.Enabled = editable;
		}

		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			textBoxURL.Text = _patchXML.URL;
			textBoxUniqueFilename.Text = _patchXML.UniqueFilename;
			textBoxHash.Text = _patchXML.Hash;
			// Size is shown as plain digits, the same form UpdateData parses.
			textBoxSize.Text = _patchXML.Size.ToString();
			comboBoxReboot.SelectedItem = _patchXML.Reboot;
			comboBoxSilent.SelectedItem = _patchXML.CanRunSilent;
			comboBoxDownload.SelectedItem = _patchXML.Download;
		}

		/// <summary>
		/// Writes the page back; a read-only form still writes the URL (the one field a user may
		/// supply for a definition he cannot edit).
		/// </summary>
		public override void UpdateData(bool includePendingChanges)
		{
			if (_patchXML == null)
				return;
			_patchXML.URL = textBoxURL.Text.Trim();
			if (!Editable)
				return;
			_patchXML.UniqueFilename = textBoxUniqueFilename.Text.Trim();
			_patchXML.Hash = textBoxHash.Text.Trim();
			long size;
			// A size that does not parse, such as "12 KB" or an empty box, leaves the stored size
			// unchanged.
			if (long.TryParse(textBoxSize.Text, out size))
				_patchXML.Size = size;
			// With nothing selected, the stored choice stays as it was.
			if (comboBoxReboot.SelectedItem != null)
				_patchXML.Reboot = (RebootEnum)comboBoxReboot.SelectedItem;
			if (comboBoxSilent.SelectedItem != null)
				_patchXML.CanRunSilent = (CanRunSilentEnum)comboBoxSilent.SelectedItem;
			if (comboBoxDownload.SelectedItem != null)
				_patchXML.Download = (DownloadEnum)comboBoxDownload.SelectedItem;
		}
	}
}
