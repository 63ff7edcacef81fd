// Stand-in for the console's column sets and column choosers: saved sets of inventory (BNF) columns a device list
// shows (tables ColumnSet and ColumnSetColumn), the dialog that picks a list's set, the one that picks a node's
// columns and their order, and device rows whose values come from the inventory query layer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Groups;
using CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets;

namespace CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets
{
    /// <summary>A console user's saved set of device columns; it is dragged onto lists to show them.</summary>
    public class ColumnSet : TreeListNode
    {
        public ColumnSet(int id)
        {
            ID = id;
        }

        /// <summary>The set's columns (header text and BNF path), in order.</summary>
        public ArrayList Columns { get; } = new ArrayList();

        /// <summary>A qualifier for each column ("" for none), in the columns' order.</summary>
        public ArrayList ColumnQualifiers { get; } = new ArrayList();

        /// <summary>Reads the set's name and columns from the core database.</summary>
        public void Initialize()
        {
            Text = DBCache.db.ExecuteScalarP<string>("select Name from ColumnSet where ColumnSet_Idn = ?", "", ID);
            Columns.Clear();
            ColumnQualifiers.Clear();
            foreach (DataRow row in DBCache.db.ExecuteDataTableP("select Bnf, Header, Qualifier from ColumnSetColumn where ColumnSet_Idn = ? order by Position", ID).Rows)
            {
                Columns.Add(new CustomColumn(Convert.ToString(row["Header"]), Convert.ToString(row["Bnf"])));
                ColumnQualifiers.Add(row["Qualifier"] == DBNull.Value ? "" : Convert.ToString(row["Qualifier"]));
            }
        }

        /// <summary>Saves the set as a new set of the console user (when its ID is 0) or over the saved one.</summary>
        public void Save(IEnumerable<CustomColumn> columns)
        {
            if (ID == 0)
            {
                DBCache.db.ExecuteNonQueryP("insert into ColumnSet (Name, ConsoleUser_Idn) values (?, ?)", Text, DBConsoleUser.CurrentUser.ID);
                ID = DBCache.db.ExecuteScalarP("select max(ColumnSet_Idn) from ColumnSet");
            }
            else
                DBCache.db.ExecuteNonQueryP("update ColumnSet set Name = ? where ColumnSet_Idn = ?", Text, ID);
            DBCache.db.ExecuteNonQueryP("delete from ColumnSetColumn where ColumnSet_Idn = ?", ID);
            int position = 0;
            foreach (CustomColumn column in columns)
                DBCache.db.ExecuteNonQueryP("insert into ColumnSetColumn (ColumnSet_Idn, Position, Bnf, Header, Qualifier) values (?, ?, ?, ?, ?)", ID, position++, column.Bnf, column.Text, "");
            Initialize();
        }

        /// <summary>The console user's column sets.</summary>
        public static List<ColumnSet> GetUserColumnSets()
        {
            List<ColumnSet> sets = new List<ColumnSet>();
            foreach (DataRow row in DBCache.db.ExecuteDataTableP("select ColumnSet_Idn, Name from ColumnSet where ConsoleUser_Idn = ? order by Name", DBConsoleUser.CurrentUser.ID).Rows)
                sets.Add(new ColumnSet(Convert.ToInt32(row["ColumnSet_Idn"])) { Text = Convert.ToString(row["Name"]) });
            return sets;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole
{
    /// <summary>A device row of the console's lists (no group commands in its menu): its values by BNF path.</summary>
    public class ComputerWithNoGroupMenuOptions : Computer
    {
        public ComputerWithNoGroupMenuOptions(DataRow row, ArrayList columnBnfs) : base(row, columnBnfs)
        {
        }

        /// <summary>The definitions found on the device for the list it is shown in, once they have been read.</summary>
        public ArrayList associatedVulsInSet;

        /// <summary>The BNF paths of the console's device columns.</summary>
        public static ArrayList GetColumnBnfs()
        {
            ArrayList bnfs = new ArrayList();
            foreach (CustomColumn column in Global.Columns.Collection)
                bnfs.Add(column.Bnf);
            return bnfs;
        }

        /// <summary>List columns for the console's device columns.</summary>
        public static List<WinConsoleColumnHeader> GetColumnHeaders()
        {
            List<WinConsoleColumnHeader> headers = new List<WinConsoleColumnHeader>();
            foreach (CustomColumn column in Global.Columns.Collection)
                headers.Add(new WinConsoleColumnHeader(new[] { column.Bnf }, column.Text, 150));
            return headers;
        }
    }

    /// <summary>
    /// A node that is never shown in a tree: it gives a plain list the device columns of the column set the user chose
    /// for it (saved under the list's column settings name), and fills the list through the owner's delegate.
    /// </summary>
    public class InvisibleTreeListNodeWithDalColumnSelector : TreeListNode
    {
        public delegate void ShowListItemsDelegate(ArrayList items);

        private readonly string _columnSettingsName;
        private readonly ShowListItemsDelegate _showListItems;
        private readonly ArrayList _qualifiers = new ArrayList();

        public InvisibleTreeListNodeWithDalColumnSelector(string columnSettingsName, WinConsoleListView list, ShowListItemsDelegate showListItems)
        {
            _columnSettingsName = columnSettingsName;
            _showListItems = showListItems;
            ListView = list;
            LoadColumns();
        }

        /// <summary>The BNF paths of the list's columns.</summary>
        public ArrayList ColumnBnfs { get; } = new ArrayList();

        public override string ColumnWidthsName
        {
            get { return _columnSettingsName; }
        }

        /// <summary>The column set the user chose for the list, else the console's device columns.</summary>
        private ColumnsInfo ChosenColumns()
        {
            int setId = PatchSettings.GetIntValue(_columnSettingsName + DBConsoleUser.CurrentUser.ID);
            if (setId > 0)
            {
                ColumnSet set = new ColumnSet(setId);
                set.Initialize();
                if (set.Columns.Count > 0)
                    return new ColumnsInfo(set);
            }
            return Global.Columns;
        }

        private void LoadColumns()
        {
            ColumnBnfs.Clear();
            _qualifiers.Clear();
            foreach (CustomColumn column in ChosenColumns().Collection)
            {
                ColumnBnfs.Add(column.Bnf);
                _qualifiers.Add("");
            }
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            LoadColumns();
            foreach (CustomColumn column in ChosenColumns().Collection)
                listView.Columns.Add(new[] { column.Bnf }, column.Text, 150);
        }

        protected override void OnShowListItems(ArrayList items)
        {
            if (_showListItems != null)
                _showListItems(items);
        }

        /// <summary>Shows the list again with the chosen columns and the owner's rows.</summary>
        public override void Refresh()
        {
            if (ListView != null)
                ListView.ShowItemsOf(this);
        }

        /// <summary>Lets the user pick the list's column set, then shows the list with it.</summary>
        public void ConfigureColumns()
        {
            using (ConfigureColumns form = new ConfigureColumns(_columnSettingsName))
                if (form.ShowDialog() == DialogResult.OK)
                    Refresh();
        }

        /// <summary>The query (Computer_Idn, then the columns) of the devices meeting the inventory condition, within
        /// the console user's scopes.</summary>
        public string GetSql(string filter)
        {
            if (Global.MainForm != null && Global.MainForm.User != null)
                filter = Global.MainForm.User.Scopes.Filter(filter);
            object columns = ColumnBnfs.ToArray();
            object joins = null;
            object qualifiers = _qualifiers.ToArray();
            return DBCache.db.IDal.GetSQL(DBCache.db.ConnectionString, filter, ref columns, ref joins, ref qualifiers, 0);
        }
    }

    /// <summary>The column-set chooser of a device list: picks one of the user's column sets (or the console's
    /// columns) for the list, and edits the picked set's columns.</summary>
    public class ConfigureColumns : SaveableForm
    {
        private readonly string _columnSettingsName;
        private readonly ListBox _sets = new ListBox { Dock = DockStyle.Left, Width = 180 };
        private readonly CheckedListBox _columns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly TextBox _name = new TextBox { Dock = DockStyle.Top };
        private readonly string _consoleColumns = Resources.GetString("ColumnSet.ConsoleColumns");

        public ConfigureColumns(string columnSettingsName)
        {
            _columnSettingsName = columnSettingsName;
            Text = Resources.GetString("ConfigureColumns.Title");
            ClientSize = new Size(520, 380);
            Button newSet = new Button { Text = Resources.GetString("ButtonText.New"), Dock = DockStyle.Bottom };
            Panel left = new Panel { Dock = DockStyle.Left, Width = 180 };
            left.Controls.Add(_sets);
            left.Controls.Add(newSet);
            Panel right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(_columns);
            right.Controls.Add(_name);
            Controls.Add(right);
            Controls.Add(left);
            Button ok = SaveableForm.AddOkCancel(this);

            _sets.Items.Add(_consoleColumns);
            foreach (ColumnSet set in ColumnSet.GetUserColumnSets())
                _sets.Items.Add(set);
            int chosen = PatchSettings.GetIntValue(columnSettingsName + DBConsoleUser.CurrentUser.ID);
            _sets.SelectedIndexChanged += (s, e) => ShowSet();
            newSet.Click += (s, e) => { _sets.SelectedIndex = _sets.Items.Add(new ColumnSet(0) { Text = Resources.GetString("ColumnSet.NewName") }); };
            ok.Click += (s, e) => Save();
            _sets.SelectedIndex = Math.Max(0, _sets.Items.Cast<object>().ToList().FindIndex(o => o is ColumnSet && ((ColumnSet)o).ID == chosen && chosen > 0));
        }

        /// <summary>The device columns the inventory offers, then the set's own.</summary>
        private void ShowSet()
        {
            ColumnSet set = _sets.SelectedItem as ColumnSet;
            List<CustomColumn> chosen = new List<CustomColumn>();
            if (set != null && set.ID > 0)
            {
                set.Initialize();
                chosen.AddRange(set.Columns.Cast<CustomColumn>());
            }
            else if (set == null)
                chosen.AddRange(Global.Columns.Collection.Cast<CustomColumn>());
            _name.Text = set == null ? _consoleColumns : set.Text;
            _name.Enabled = _columns.Enabled = set != null;
            _columns.Items.Clear();
            foreach (CustomColumn column in chosen)
                _columns.Items.Add(column, true);
            foreach (string name in DBCache.db.IDal.OpenAttributeSet(DBCache.db.ConnectionString, "Computer"))
                if (!chosen.Any(c => c.Bnf == "\"Computer\".\"" + name + "\"") && !name.EndsWith("_Idn"))
                    _columns.Items.Add(new CustomColumn(name, "\"Computer\".\"" + name + "\""), false);
        }

        /// <summary>Saves the picked set's columns, and the pick as the list's column set.</summary>
        private void Save()
        {
            ColumnSet set = _sets.SelectedItem as ColumnSet;
            if (set != null)
            {
                set.Text = _name.Text.Trim();
                set.Save(_columns.CheckedItems.Cast<CustomColumn>());
            }
            PatchSettings.SetIntValue(_columnSettingsName + DBConsoleUser.CurrentUser.ID, set == null ? 0 : set.ID);
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Tools
{
    /// <summary>The column chooser of a node's list: which of the node's columns it shows, in which order (kept as the
    /// list's column order and hidden columns, by header text).</summary>
    public class ColumnsForm : SaveableForm
    {
        private readonly TreeListNode _node;
        private readonly CheckedListBox _columns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public ColumnsForm(TreeListNode node)
        {
            _node = node;
            Text = Resources.GetString("ColumnsForm.Title");
            ClientSize = new Size(320, 360);
            Button up = new Button { Text = Resources.GetString("ButtonText.MoveUp"), Dock = DockStyle.Top };
            Button down = new Button { Text = Resources.GetString("ButtonText.MoveDown"), Dock = DockStyle.Top };
            Panel buttons = new Panel { Dock = DockStyle.Right, Width = 90 };
            buttons.Controls.AddRange(new Control[] { down, up });
            Controls.Add(_columns);
            Controls.Add(buttons);
            Button ok = AddOkCancel(this);
            up.Click += (s, e) => Move(-1);
            down.Click += (s, e) => Move(1);
            ok.Click += (s, e) => Save();

            Hashtable widths = Global.ColumnWidths[node.ColumnWidthsName] as Hashtable;
            string order = widths == null ? null : widths["ColumnOrder"] as string;
            List<string> shown = order == null ? null : order.Split('|').ToList();
            List<string> texts = new List<string>();
            WinConsoleColumnHeaderCollection all = node.GetAllColumnHeaders();
            if (all != null)
                foreach (ColumnHeader column in all)
                    texts.Add(column.Text);
            if (shown != null)
                texts = shown.Where(texts.Contains).Concat(texts.Where(t => !shown.Contains(t))).ToList();
            foreach (string text in texts)
                _columns.Items.Add(text, shown == null || shown.Contains(text));
        }

        private void Move(int step)
        {
            int index = _columns.SelectedIndex;
            if (index < 0 || index + step < 0 || index + step >= _columns.Items.Count)
                return;
            object item = _columns.Items[index];
            bool check = _columns.GetItemChecked(index);
            _columns.Items.RemoveAt(index);
            _columns.Items.Insert(index + step, item);
            _columns.SetItemChecked(index + step, check);
            _columns.SelectedIndex = index + step;
        }

        /// <summary>Keeps the checked columns, in their order, as the list's column order.</summary>
        private void Save()
        {
            Hashtable widths = Global.ColumnWidths[_node.ColumnWidthsName] as Hashtable ?? new Hashtable();
            widths["ColumnOrder"] = string.Join("|", _columns.CheckedItems.Cast<string>().ToArray());
            widths["HiddenColumns"] = string.Join("|", _columns.Items.Cast<string>().Where(t => !_columns.CheckedItems.Contains(t)).ToArray());
            Global.ColumnWidths[_node.ColumnWidthsName] = widths;
        }
    }
}
