/*
 * Collects a list of file paths through a multi-select open-file dialog, and a destination folder
 * typed by the user. Browse may be used repeatedly and only adds paths not yet listed. OK closes
 * with OK only when at least one file and a non-blank destination are given; callers then read
 * Files and DestPath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
	/// <summary>
	/// Picks the files an adaptive settings script takes along, and the folder on the device
	/// they are copied to.
	/// </summary>
	public class SupplementalFileForm : StyledForm.StyledForm
	{
		private ListBox listBoxFiles;
		private TextBox textBoxDestPath;

		public SupplementalFileForm()
		{
			listBoxFiles = new ListBox { IntegralHeight = false, Location = new Point(12, 40), Size = new Size(360, 140) };
			textBoxDestPath = new TextBox { Location = new Point(140, 190), Size = new Size(232, 20) };
			Button buttonBrowse = new Button { Location = new Point(380, 40), Text = PatchResources.GetString("ButtonText.Browse") };
			Button buttonOK = new Button { Location = new Point(299, 224), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(380, 224), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonBrowse.Click += buttonBrowse_Click;
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 193), Text = PatchResources.GetString("AdaptiveSettings.DestinationPath") });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(467, 258);
			Controls.AddRange(new Control[] { listBoxFiles, buttonBrowse, textBoxDestPath, buttonOK, buttonCancel });
			Name = "SupplementalFileForm";
			Text = PatchResources.GetString("AdaptiveSettings.SupplementalFiles");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The files chosen, by full path.
		/// </summary>
		public List<string> Files
		{
			get
			{
				// Returns a new copy in list order, so callers changing it don't touch the list
				// box.
				List<string> files = new List<string>();
				foreach (string file in listBoxFiles.Items)
					files.Add(file);
				return files;
			}
		}

		/// <summary>
		/// The folder on the device the files go to.
		/// </summary>
		public string DestPath
		{
			// Trimmed, so a path of only spaces counts as blank.
			get { return textBoxDestPath.Text.Trim(); }
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			// Multiselect lets one browse add several files; FileNames holds their full paths.
			using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				foreach (string file in dialog.FileNames)
					if (!listBoxFiles.Items.Contains(file))
						listBoxFiles.Items.Add(file);
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// No files and a blank destination share one message, and the dialog stays open in
			// both cases.
			if (listBoxFiles.Items.Count == 0 || DestPath.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("AdaptiveSettings.ErrorNoFiles"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
