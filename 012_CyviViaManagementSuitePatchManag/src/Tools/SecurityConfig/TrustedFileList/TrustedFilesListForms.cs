using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

using BizTrustedFileList = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// What the trusted file list dialogs open in: the add-to-list (import) mode or not, or
	/// opened from the antivirus settings or only to view.
	/// </summary>
	public enum SelectMode
	{
		Import,
		NotImport,
		AVSettings,
		View,
	}

	/// <summary>
	/// A dialog that picks other trusted file lists (the ones the user may change, but the one
	/// named) in the list picker; TrustedFileListTargets are the lists checked.
	/// </summary>
	public class TrustedFileListsPickerForm : StyledForm.StyledForm
	{
		protected SelectTrustedFileLists selectTrustedFileLists;
		protected Panel panelOptions;

		public TrustedFileListsPickerForm(string excludedGuid, string title)
		{
			selectTrustedFileLists = new SelectTrustedFileLists();
			panelOptions = new Panel();
			Button buttonOK = new Button { DialogResult = DialogResult.OK, Location = new Point(412, 416), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(493, 416), Text = PatchResources.GetString("ButtonText.Cancel") };
			SuspendLayout();
			selectTrustedFileLists.Location = new Point(12, 40);
			selectTrustedFileLists.Size = new Size(556, 290);
			panelOptions.Location = new Point(12, 336);
			panelOptions.Size = new Size(556, 72);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(580, 450);
			Controls.AddRange(new Control[] { selectTrustedFileLists, panelOptions, buttonOK, buttonCancel });
			Text = title;
			ResumeLayout(false);

			ArrayList lists = new ArrayList();
			foreach (AgentBehavior list in AgentBehavior.GetBehaviors((int)BehaviorTypeEnum.TrustedFileList))
				if (list.Guid != excludedGuid && list.UserHasEditRight())
					lists.Add(new SettingsTipNode(list));
			selectTrustedFileLists.DisplayCheckBox = true;
			selectTrustedFileLists.InitializeControls(lists);
		}

		public ArrayList TrustedFileListTargets
		{
			get { return selectTrustedFileLists.TrustedFileListTargets; }
		}
	}

	/// <summary>
	/// Copies or moves the chosen files into other trusted file lists, with what to do when a
	/// list already holds a file: replace it, keep it, or merge the rights.
	/// </summary>
	public class TrustedFilesMoveForm : TrustedFileListsPickerForm
	{
		private CheckBox checkBoxCopyOnly;
		private ComboBox comboBoxReplace;

		public TrustedFilesMoveForm(string excludedGuid)
			: base(excludedGuid, PatchResources.GetString("TrustedFileList.MoveFiles"))
		{
			checkBoxCopyOnly = new CheckBox { AutoSize = true, Location = new Point(0, 4), Text = PatchResources.GetString("TrustedFileList.CopyOnly") };
			// Without a list of its own to move from, the files are only copied.
			checkBoxCopyOnly.Checked = excludedGuid == null;
			checkBoxCopyOnly.Enabled = excludedGuid != null;
			comboBoxReplace = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(0, 32), Size = new Size(300, 21) };
			foreach (BizTrustedFileList.ReplaceMethods method in Enum.GetValues(typeof(BizTrustedFileList.ReplaceMethods)))
				comboBoxReplace.Items.Add(PatchResources.GetString("TrustedFileList.ReplaceMethod." + method));
			comboBoxReplace.SelectedIndex = 0;
			panelOptions.Controls.AddRange(new Control[] { checkBoxCopyOnly, comboBoxReplace });
			Name = "TrustedFilesMoveForm";
		}

		public bool CopyOnly
		{
			get { return checkBoxCopyOnly.Checked; }
		}

		public BizTrustedFileList.ReplaceMethods ReplaceMethod
		{
			get { return (BizTrustedFileList.ReplaceMethods)comboBoxReplace.SelectedIndex; }
		}
	}

	/// <summary>
	/// Picks the other trusted file lists the chosen files are to be deleted from as well.
	/// </summary>
	public class TrustedFilesDeleteForm : TrustedFileListsPickerForm
	{
		public TrustedFilesDeleteForm(IEnumerable files, string ourGuid)
			: base(ourGuid, PatchResources.GetString("TrustedFileList.DeleteFiles"))
		{
			int count = 0;
			foreach (object file in files)
				count++;
			panelOptions.Controls.Add(new Label { AutoSize = true, Location = new Point(0, 4),
				Text = string.Format(PatchResources.GetString("TrustedFileList.DeleteNFilesFromLists"), count) });
			Name = "TrustedFilesDeleteForm";
		}
	}

	/// <summary>
	/// The trusted file lists that hold the chosen files (by their hashes).
	/// </summary>
	public class TrustedFilesViewForm : StyledForm.StyledForm
	{
		public TrustedFilesViewForm(IEnumerable files)
		{
			ListView listViewLists = new ListView { FullRowSelect = true, Location = new Point(12, 40), Size = new Size(456, 280), View = View.Details };
			Button buttonClose = new Button { DialogResult = DialogResult.Cancel, Location = new Point(393, 330), Text = PatchResources.GetString("ButtonText.Close") };
			listViewLists.Columns.Add(PatchResources.GetString("ColumnHeader.FileName"), 200);
			listViewLists.Columns.Add(PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"), 230);
			List<BizTrustedFileList> lists = new List<BizTrustedFileList>();
			foreach (BizTrustedFileList list in AgentBehavior.GetBehaviors((int)BehaviorTypeEnum.TrustedFileList))
				lists.Add(list);
			foreach (object node in files)
			{
				TrustedFile file = node as TrustedFile;
				if (file == null)
					continue;
				foreach (BizTrustedFileList list in lists)
					if (list.GetFileByHash(file.MD5Hash) != null)
						listViewLists.Items.Add(new ListViewItem(new[] { file.FileName, list.Name }));
			}
			SuspendLayout();
			CancelButton = buttonClose;
			ClientSize = new Size(480, 364);
			Controls.AddRange(new Control[] { listViewLists, buttonClose });
			Name = "TrustedFilesViewForm";
			Text = PatchResources.GetString("TrustedFileList.ViewFiles");
			ResumeLayout(false);
		}
	}
}
