/*
 * Edits a trusted folder's path and a fixed set of rights shown as checkboxes. The constructor
 * picks the folder: a listed one whose path matches the given one ignoring case, or else a new
 * one. OnLoad fills the controls from it once, and OK validates the path and then rewrites the
 * folder's path and rights from the controls. The folder is changed in place; the list itself is
 * not modified here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
	/// <summary>
	/// A trusted folder of the endpoint security setting: its path and the rights its programs
	/// get. Opened on a path of the list it edits that folder, else a new one; the folder
	/// changes only on OK.
	/// </summary>
	public class TrustedFolderRightsForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Index i of this array is item i of the checkbox list. Each name is both the resource key
		/// suffix for its label and the value stored in the folder's rights.
		/// </summary>
		private static readonly string[] AllRights = { "AllowExecution", "UserAllowed", "TrustedPrograms", "BypassRegwall", "AddToStartup", "AllowNetSmtp", "ProtectProcess" };

		private readonly List<TrustedFolder> _folders;
		private TextBox textBoxPath;
		private CheckedListBox listRights;
		/// <summary>
		/// Set after the first fill; later OnLoad calls leave the controls alone.
		/// </summary>
		private bool _loaded;

		/// <summary>The folder the form edits (a new one unless the path named a listed folder).</summary>
		public TrustedFolder trustedFolder { get; private set; }

		public TrustedFolderRightsForm(string path, List<TrustedFolder> folders)
		{
			_folders = folders ?? new List<TrustedFolder>();
			// An empty path never matches, so it always yields a new folder.
			trustedFolder = _folders.Find(f => string.Compare(f.Path, path, StringComparison.OrdinalIgnoreCase) == 0 && path.Length > 0)
				?? new TrustedFolder { Path = path ?? "" };
			textBoxPath = new TextBox();
			listRights = new CheckedListBox();
			Button buttonOK = new Button { Location = new Point(214, 238), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(295, 238), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Folder") });
			textBoxPath.Location = new Point(90, 40);
			textBoxPath.Size = new Size(280, 20);
			listRights.CheckOnClick = true;
			listRights.Location = new Point(12, 70);
			listRights.Size = new Size(358, 158);
			foreach (string right in AllRights)
				listRights.Items.Add(PatchResources.GetString("TrustedFolderRights." + right));
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 272);
			Controls.AddRange(new Control[] { textBoxPath, listRights, buttonOK, buttonCancel });
			Name = "TrustedFolderRightsForm";
			Text = PatchResources.GetString("EndpointSecurityPanel.TrustedFoldersPanel");
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			// The caller may add default rights to a new folder after constructing the form.
			if (!_loaded)
			{
				textBoxPath.Text = trustedFolder.Path;
				for (int i = 0; i < AllRights.Length; i++)
					listRights.SetItemChecked(i, trustedFolder.Rights.Contains(AllRights[i]));
				_loaded = true;
			}
			base.OnLoad(e);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string path = textBoxPath.Text.Trim();
			string error = null;
			if (path.Length == 0)
				error = PatchResources.GetString("TrustedFoldersPanel.ErrorBlankFolder");
			else if (_folders.Exists(f => f != trustedFolder && string.Compare(f.Path, path, StringComparison.OrdinalIgnoreCase) == 0))
				error = PatchResources.GetString("TrustedFoldersPanel.ErrorDuplicateFolder");
			if (error != null)
			{
				StyledMessageBox.Show(error, PatchResources.GetString("TrustedFoldersPanel.Confirm"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			trustedFolder.Path = path;
			// Rights are rebuilt from the boxes in AllRights order. Example: with only the first
			// and third boxes checked, the folder is left with AllowExecution and TrustedPrograms.
			trustedFolder.Rights.Clear();
			for (int i = 0; i < AllRights.Length; i++)
				if (listRights.GetItemChecked(i))
					trustedFolder.Rights.Add(AllRights[i]);
			DialogResult = DialogResult.OK;
		}
	}
}
