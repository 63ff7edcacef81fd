/*
 * Collects a firewall program exception: a path, typed, browsed to or built with path macros from
 * the text box's context menu, and a scope edited through ChangeScopeForm. Given an existing
 * FirewallItemXML, it loads that item's path and scope. For a built-in item it locks the path and
 * turns off Browse. The caller reads ApplicationPath and Scope after OK; the form saves nothing
 * itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// Adds a program exception, or edits one (a built-in program keeps its path): the program's
	/// path, with the firewall's path macros, and its scope.
	/// </summary>
	public class AddProgramForm : StyledForm.StyledForm
	{
		private TextBox textBoxPath;
		private Button buttonBrowse;
		private Button buttonScope;
		private Button buttonOK;
		private Button buttonCancel;
		/// <summary>
		/// All until ChangeScopeForm returns OK; Cancel there keeps the previous scope.
		/// </summary>
		private ScopeStruct _scope = new ScopeStruct(NET_FW_SCOPE.ALL);

		public AddProgramForm() : this(null)
		{
		}

		public AddProgramForm(FirewallItemXML item)
		{
			textBoxPath = new TextBox();
			buttonBrowse = new Button();
			buttonScope = new Button();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 40), Text = PatchResources.GetString("ColumnHeader.Path") });
			textBoxPath.Location = new Point(12, 58);
			textBoxPath.Size = new Size(300, 20);
			ContextMenu macros = new ContextMenu();
			// Each menu item inserts its macro text at the cursor and replaces any selected text.
			foreach (string macro in new[] { FirewallConstants.ProgramFilesDir, FirewallConstants.WinSysDir, FirewallConstants.WinDir })
				macros.MenuItems.Add(new MenuItem(macro, (s, e) => textBoxPath.SelectedText = ((MenuItem)s).Text));
			textBoxPath.ContextMenu = macros;
			buttonBrowse.Location = new Point(318, 56);
			buttonBrowse.Size = new Size(30, 23);
			buttonBrowse.Text = "...";
			buttonBrowse.Click += (s, e) =>
			{
				using (OpenFileDialog dialog = new OpenFileDialog())
					if (dialog.ShowDialog() == DialogResult.OK)
						textBoxPath.Text = dialog.FileName;
			};
			buttonScope.Location = new Point(12, 88);
			buttonScope.Size = new Size(120, 23);
			buttonScope.Text = PatchResources.GetString("ButtonText.ChangeScope");
			buttonScope.Click += (s, e) =>
			{
				using (ChangeScopeForm form = new ChangeScopeForm(_scope))
					if (form.ShowDialog() == DialogResult.OK)
						_scope = form.Scope;
			};
			buttonOK.Location = new Point(192, 124);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(273, 124);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(360, 158);
			Controls.AddRange(new Control[] { textBoxPath, buttonBrowse, buttonScope, buttonOK, buttonCancel });
			Name = "AddProgramForm";
			Text = PatchResources.GetString("ButtonText.AddProgram");
			ResumeLayout(false);
			PerformLayout();

			if (item != null)
			{
				textBoxPath.Text = item.ApplicationPath;
				_scope = item.Scope;
				// A built-in program keeps its path: the box is read-only and Browse is off, while
				// the scope can still change.
				textBoxPath.ReadOnly = item.BuiltIn;
				buttonBrowse.Enabled = !item.BuiltIn;
			}
		}

		public string ApplicationPath
		{
			// Trimmed; this is the value the caller reads after OK.
			get { return textBoxPath.Text.Trim(); }
		}

		public ScopeStruct Scope
		{
			get { return _scope; }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Only emptiness is checked. The path is not tested for existence, so paths with
			// macros pass.
			if (ApplicationPath.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
