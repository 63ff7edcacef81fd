// Stand-in for the console's searchable list: a search bar over a list view; searching filters the rows.
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class SearchableListView : UserControl
    {
        private readonly SearchBar _searchBar = new SearchBar();
        private readonly WinConsoleListView _listView = new WinConsoleListView();

        public SearchableListView()
        {
            _listView.Dock = DockStyle.Fill;
            _searchBar.Dock = DockStyle.Top;
            Controls.Add(_listView);
            Controls.Add(_searchBar);
            _searchBar.Search += (s, e) => _listView.Search(e.SearchText, e.SearchColumnIndex);
        }

        public WinConsoleListView ListView
        {
            get { return _listView; }
        }

        public SearchBar SearchBar
        {
            get { return _searchBar; }
        }
    }
}
