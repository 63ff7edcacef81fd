// Stand-in for the console's search bar: find text, the column to search, an optional date range, and room
// for a tool's own tool-strip items.
using System;
using System.Collections;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public delegate void SearchEventHandler(object sender, SearchEventArgs e);

    public class SearchEventArgs : EventArgs
    {
        public SearchEventArgs(string searchText, int searchColumnIndex)
        {
            SearchText = searchText;
            SearchColumnIndex = searchColumnIndex;
        }

        public string SearchText { get; private set; }
        public int SearchColumnIndex { get; private set; }
    }

    public class SearchBar : ToolStrip
    {
        public delegate void ChangeEventHandler(object sender);

        private readonly ToolStripLabel _findLabel = new ToolStripLabel(Resources.GetString("SearchBar.Find"));
        private readonly ToolStripTextBox _text = new ToolStripTextBox();
        private readonly ToolStripComboBox _columns = new ToolStripComboBox();
        private readonly DateTimePicker _start = new DateTimePicker();
        private readonly DateTimePicker _end = new DateTimePicker();
        private readonly ToolStripControlHost _startHost;
        private readonly ToolStripControlHost _endHost;
        private readonly ToolStripButton _searchButton = new ToolStripButton(Resources.GetString("SearchBar.Search"));

        public SearchBar()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            _columns.DropDownStyle = ComboBoxStyle.DropDownList;
            _start.Format = _end.Format = DateTimePickerFormat.Short;
            _start.Width = _end.Width = 100;
            _startHost = new ToolStripControlHost(_start);
            _endHost = new ToolStripControlHost(_end);
            Items.AddRange(new ToolStripItem[] { _findLabel, _text, _columns, _startHost, _endHost, _searchButton });
            _text.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) OnSearch(); };
            _searchButton.Click += (s, e) => OnSearch();
            _start.ValueChanged += (s, e) => OnChange();
            _end.ValueChanged += (s, e) => OnChange();
            _columns.SelectedIndexChanged += (s, e) => OnChange();
            ShowDateFilter = false;
        }

        /// <summary>Raised when the user searches (Enter or the Search button).</summary>
        public event SearchEventHandler Search;

        /// <summary>Raised when the date range or the search column changes.</summary>
        public event ChangeEventHandler ChangeEvent;

        public string SearchText
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public int SearchColumnIndex
        {
            get { return Math.Max(0, _columns.SelectedIndex); }
            set { if (value < _columns.Items.Count) _columns.SelectedIndex = value; }
        }

        /// <summary>The columns the user can search in; their texts fill the column box.</summary>
        public IEnumerable SearchColumnItems
        {
            set
            {
                _columns.Items.Clear();
                if (value != null)
                    foreach (ColumnHeader column in value)
                        _columns.Items.Add(column.Text);
            }
        }

        public void AddComboItem(string text)
        {
            _columns.Items.Add(text);
        }

        /// <summary>Adds a search column standing for the value (an enum member, say): the column's index is the value's
        /// place among the items added.</summary>
        public void AddComboItem(string text, object value)
        {
            AddComboItem(text);
        }

        public DateTime StartDateTime
        {
            get { return _start.Value; }
            set { _start.Value = value; }
        }

        public DateTime EndDateTime
        {
            get { return _end.Value; }
            set { _end.Value = value; }
        }

        public bool ShowDateFilter
        {
            get { return _startHost.Visible; }
            set { _startHost.Visible = _endHost.Visible = value; }
        }

        public bool ShowColumnFilter
        {
            get { return _columns.Visible; }
            set { _columns.Visible = value; }
        }

        public bool ShowFindFilter
        {
            get { return _text.Visible; }
            set { _findLabel.Visible = _text.Visible = _searchButton.Visible = value; }
        }

        public ToolStripItemCollection ToolStripItems
        {
            get { return Items; }
        }

        public void AddToolStripItem(ToolStripItem item)
        {
            Items.Add(item);
        }

        public void RemoveToolStripItem(ToolStripItem item)
        {
            Items.Remove(item);
        }

        protected virtual void OnSearch()
        {
            if (Search != null)
                Search(this, new SearchEventArgs(SearchText, SearchColumnIndex));
        }

        private void OnChange()
        {
            if (ChangeEvent != null)
                ChangeEvent(this);
        }
    }
}
