/*
 * Lays out the date-check controls of a file rule: an existence choice, a file path, a subfolder
 * option, a gather-data button and a date picker. All of them are public fields, so the owning
 * form reads and fills them directly. ReadOnly switches every input at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls
{
	/// <summary>
	/// File rule that checks the date of a file.
	/// </summary>
	public class VerifyUsingDate : UserControl
	{
		public ComboBox cbFileMustExist;
		public TextBox textBoxFilePath;
		public CheckBox cbRecursive;
		public Button btnGatherData;
		public DateTimePicker dateTimePicker;

		public VerifyUsingDate()
		{
			cbFileMustExist = new ComboBox();
			textBoxFilePath = new TextBox();
			cbRecursive = new CheckBox();
			btnGatherData = new Button();
			SuspendLayout();
			cbFileMustExist.DropDownStyle = ComboBoxStyle.DropDownList;
			// Fixed English choices whose index order is what SelectedIndex reports; none is
			// selected until one is set.
			cbFileMustExist.Items.AddRange(new object[] { "File must exist", "File must not exist", "File need not exist" });
			cbFileMustExist.Location = new Point(0, 0);
			cbFileMustExist.Name = "cbFileMustExist";
			cbFileMustExist.Size = new Size(200, 21);
			textBoxFilePath.Location = new Point(0, 30);
			textBoxFilePath.Name = "textBoxFilePath";
			textBoxFilePath.Size = new Size(300, 20);
			cbRecursive.AutoSize = true;
			cbRecursive.Location = new Point(0, 56);
			cbRecursive.Name = "cbRecursive";
			cbRecursive.Text = "Search subfolders";
			btnGatherData.Location = new Point(310, 28);
			btnGatherData.Name = "btnGatherData";
			btnGatherData.Size = new Size(90, 23);
			btnGatherData.Text = "Gather data...";
			dateTimePicker = new DateTimePicker();
			dateTimePicker.Location = new Point(0, 82);
			dateTimePicker.Name = "dateTimePicker";
			dateTimePicker.Size = new Size(200, 20);
			Controls.AddRange(new Control[] { cbFileMustExist, textBoxFilePath, cbRecursive, btnGatherData, dateTimePicker });
			Name = "VerifyUsingDate";
			Size = new Size(410, 110);
			ResumeLayout(false);
			PerformLayout();
		}

		public bool ReadOnly
		{
			set
			{
				cbFileMustExist.Enabled = !value;
				// The path box turns read-only rather than disabled, so its text can still be
				// selected and copied.
				textBoxFilePath.ReadOnly = value;
				cbRecursive.Enabled = !value;
				dateTimePicker.Enabled = !value;
				// The gather-data button is hidden rather than disabled when read-only, and shown
				// again otherwise.
				if (value)
					btnGatherData.Hide();
				else
					btnGatherData.Show();
			}
		}
	}
}
