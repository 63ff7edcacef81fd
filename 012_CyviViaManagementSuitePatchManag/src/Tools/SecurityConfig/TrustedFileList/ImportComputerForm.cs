/*
 * Lets the user pick a device in SelectComputerForm, fills a checked list view with the files
 * ExecutedFile.GetFiles returns for that device, and hands the checked ones back through
 * trustedFiles. Each row keeps the business file in its Tag, so the property returns the objects
 * GetFiles gave rather than copies built from the row text. Picking another device clears and
 * refills the list, so earlier checks are lost. The dialog closes through the DialogResult of its
 * OK and Cancel buttons, and no code checks what was selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

using BizTrustedFile = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFile;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// Imports into a trusted file list the files a device has run: the device is chosen, its
	/// files are listed, and the checked ones are the import (trustedFiles).
	/// </summary>
	public class ImportComputerForm : StyledForm.StyledForm
	{
		private readonly List<BizTrustedFile> _files = new List<BizTrustedFile>();
		private Label labelComputer;
		private ListView listViewFiles;

		public ImportComputerForm()
		{
			labelComputer = new Label();
			listViewFiles = new ListView();
			// Local, since only its Click handler matters: that handler is the one place the list
			// is filled.
			Button buttonComputer = new Button { Location = new Point(12, 38), Size = new Size(150, 23), Text = PatchResources.GetString("TrustedFileList.SelectComputer") };
			// Closes with OK without any handler, even when no device was chosen or nothing is
			// checked; trustedFiles is then empty.
			Button buttonOK = new Button { DialogResult = DialogResult.OK, Location = new Point(412, 380), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(493, 380), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonComputer.Click += buttonComputer_Click;
			SuspendLayout();
			labelComputer.AutoEllipsis = true;
			labelComputer.Location = new Point(170, 43);
			labelComputer.Size = new Size(398, 20);
			// The check boxes are the selection: trustedFiles reads CheckedItems, not the selected
			// rows.
			listViewFiles.CheckBoxes = true;
			listViewFiles.FullRowSelect = true;
			listViewFiles.Location = new Point(12, 70);
			listViewFiles.Size = new Size(556, 300);
			listViewFiles.View = View.Details;
			// The four columns match, in order, the four subitem strings built for each row in
			// buttonComputer_Click.
			listViewFiles.Columns.Add(PatchResources.GetString("ColumnHeader.FileName"), 200);
			listViewFiles.Columns.Add(PatchResources.GetString("ColumnHeader.Version"), 100);
			listViewFiles.Columns.Add(PatchResources.GetString("ColumnHeader.CompanyName"), 130);
			listViewFiles.Columns.Add(PatchResources.GetString("ColumnHeader.Trusted"), 100);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(580, 414);
			Controls.AddRange(new Control[] { buttonComputer, labelComputer, listViewFiles, buttonOK, buttonCancel });
			Name = "ImportComputerForm";
			Text = PatchResources.GetString("TrustedFileList.ImportFromComputer");
			ResumeLayout(false);
		}

		/// <summary>The checked files of the chosen device.</summary>
		public List<BizTrustedFile> trustedFiles
		{
			get
			{
				// A new list is built on each read, in CheckedItems order, and it is empty until
				// some row is checked.
				List<BizTrustedFile> files = new List<BizTrustedFile>();
				foreach (ListViewItem item in listViewFiles.CheckedItems)
					files.Add((BizTrustedFile)item.Tag);
				return files;
			}
		}

		private void buttonComputer_Click(object sender, EventArgs e)
		{
			using (SelectComputerForm form = new SelectComputerForm())
			{
				// Cancelling, or OK with no computer chosen, leaves the label and the rows from
				// any earlier device as they were.
				if (form.ShowDialog(this) != DialogResult.OK || form.SelectedComputer == null)
					return;
				labelComputer.Text = form.SelectedComputer.DisplayName;
				// Clearing first keeps rows of a previous device from mixing with the new one.
				listViewFiles.Items.Clear();
				foreach (BizTrustedFile file in ExecutedFile.GetFiles(form.SelectedComputer.ID))
				{
					// Wrapped only to get the display strings for the row.
					TrustedFile row = new TrustedFile(file);
					ListViewItem item = new ListViewItem(new[] { row.FileName, row.Version, row.CompanyName, row.Trusted });
					// trustedFiles casts this Tag back, so it must stay the business file.
					item.Tag = file;
					listViewFiles.Items.Add(item);
				}
			}
		}
	}
}
