using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// Lets a file list that stands outside a tree keep its columns as a tree node's list does:
	/// the widths and order are restored under the given name now and saved by SaveColumns; the
	/// search bar searches the list's columns and the group-by choice offers them after "none".
	/// </summary>
	internal class FakeTreeNode : TreeListNode
	{
		private readonly string _name;

		public FakeTreeNode(string name, WinConsoleListView listView, SearchBar searchBar, ToolStripComboBox groupBy)
		{
			_name = name;
			ListView = listView;
			if (searchBar != null)
				searchBar.SearchColumnItems = listView.Columns;
			if (groupBy != null)
			{
				groupBy.Items.Clear();
				groupBy.Items.Add(PatchResources.GetString("SearchBar.GroupByNone"));
				foreach (WinConsoleColumnHeader column in listView.Columns)
					groupBy.Items.Add(column);
				groupBy.SelectedIndex = 0;
			}
			RestoreColumns(listView);
		}

		public override string ColumnWidthsName
		{
			get { return _name; }
		}
	}
}
