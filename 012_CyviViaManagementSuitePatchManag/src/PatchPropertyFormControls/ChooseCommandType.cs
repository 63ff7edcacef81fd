/*
 * Shows a fixed set of command type names as CommandTypeItem entries in a list box. It returns the
 * selected one when the dialog closes with OK, whether by button, Enter or double-click.
 */
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// Picks the kind of command to add to a rule's install or uninstall commands.
	/// </summary>
	public class ChooseCommandType : StyledForm.StyledForm
	{
		/// <summary>A command kind as the list shows it: its type name and display name.</summary>
		public class CommandTypeItem
		{
			public readonly string TheCommand;

			public CommandTypeItem(string command)
			{
				TheCommand = command;
			}

			public override string ToString()
			{
				// The list box displays ToString, so each call builds a command of that type only
				// to read its display name.
				return PatchCommand.CreatePatchCommand(TheCommand).DisplayName;
			}
		}

		/// <summary>
		/// List order is display order; each name must be one that CreatePatchCommand accepts,
		/// since ToString builds a command from it.
		/// </summary>
		private static readonly string[] CommandTypes =
			{ "Execute", "Script", "UnzipFile", "CopyFile", "DeleteFile", "WriteRegistryValue", "DeleteRegistryValue" };

		private ListBox listBoxCommands;

		public ChooseCommandType()
		{
			listBoxCommands = new ListBox();
			Button buttonOK = new Button { DialogResult = DialogResult.OK, Location = new Point(136, 236), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(217, 236), Text = PatchResources.GetString("ButtonText.Cancel") };
			SuspendLayout();
			listBoxCommands.IntegralHeight = false;
			listBoxCommands.Location = new Point(12, 40);
			listBoxCommands.Size = new Size(280, 186);
			foreach (string type in CommandTypes)
				listBoxCommands.Items.Add(new CommandTypeItem(type));
			// The first entry is preselected, so currentCommand has a value even when OK is
			// pressed without a choice.
			listBoxCommands.SelectedIndex = 0;
			// Setting DialogResult closes the modal dialog with OK, as the OK button would.
			listBoxCommands.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(304, 270);
			Controls.AddRange(new Control[] { listBoxCommands, buttonOK, buttonCancel });
			Name = "ChooseCommandType";
			Text = PatchResources.GetString("TreeNode.PatchInstallCommands");
			ResumeLayout(false);
		}

		/// <summary>The chosen command kind.</summary>
		public CommandTypeItem currentCommand
		{
			get { return (CommandTypeItem)listBoxCommands.SelectedItem; }
		}
	}
}
