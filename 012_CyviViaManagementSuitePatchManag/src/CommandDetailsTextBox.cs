using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The text box of a command's details (and of detection file paths): its context menu
	/// inserts the path macros the agent expands.
	/// </summary>
	public class CommandDetailsTextBox : TextBox
	{
		private static readonly string[] Macros = { "%WINDIR%", "%PROGRAMFILES%", "%SYSTEMDRIVE%", "%TEMP%", "%DALSALOR_CLIENT_DIR%" };

		public CommandDetailsTextBox()
		{
			ContextMenu = new ContextMenu(GetMacroMenuItems(InsertMacro));
		}

		/// <summary>
		/// One menu item per macro, each calling the handler (which inserts the item's text).
		/// </summary>
		public static MenuItem[] GetMacroMenuItems(EventHandler handler)
		{
			MenuItem[] items = new MenuItem[Macros.Length];
			for (int i = 0; i < Macros.Length; i++)
				items[i] = new MenuItem(Macros[i], handler);
			return items;
		}

		private void InsertMacro(object sender, EventArgs e)
		{
			SelectedText = ((MenuItem)sender).Text;
		}
	}
}
