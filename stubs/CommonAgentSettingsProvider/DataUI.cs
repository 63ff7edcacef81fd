// Stand-ins for the data layer's few WinForms pieces the consoles use (kept with the agent-settings UI bases): the
// window message the consoles post to their own controls (carried out on the control itself), the user-list editor,
// a menu item that carries its object, and the alert settings dialog.
using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.Data
{
    public static class WindowsAPI
    {
        const int CB_SHOWDROPDOWN = 0x14F;

        /// <summary>Posts the message to the control with the handle: a combo box's CB_SHOWDROPDOWN opens or closes its list.</summary>
        public static bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            ComboBox combo = Control.FromHandle(hWnd) as ComboBox;
            if (combo == null || msg != CB_SHOWDROPDOWN)
                return false;
            combo.BeginInvoke((Action)(() => combo.DroppedDown = wParam != 0));
            return true;
        }
    }
}

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>The dialog that edits a kind of user list (report categories): add, rename and delete its items.</summary>
    public class EditUserList : Form
    {
        private readonly LinkDataManager _manager;
        private readonly System.Collections.Generic.List<LinkUserListItem> _items;
        private readonly System.Collections.Generic.List<int> _deleted = new System.Collections.Generic.List<int>();
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill };
        private readonly TextBox _name = new TextBox { Dock = DockStyle.Top };

        public EditUserList(LinkUserListItemType type)
        {
            _manager = LinkDataManager.Instance(type);
            _items = _manager.UserListItems;
            Text = type.ToString();
            Size = new System.Drawing.Size(360, 340);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button add = new Button { Text = "Add" }, rename = new Button { Text = "Rename" }, delete = new Button { Text = "Delete" };
            buttons.Controls.AddRange(new Control[] { cancel, ok, delete, rename, add });
            add.Click += (s, e) => { if (_name.Text.Trim() != "") { _items.Add(new LinkUserListItem(-1, _name.Text.Trim(), type)); Fill(); } };
            rename.Click += (s, e) => { LinkUserListItem item = _list.SelectedItem as LinkUserListItem; if (item != null && _name.Text.Trim() != "") { item.Name = _name.Text.Trim(); Fill(); } };
            delete.Click += (s, e) => { LinkUserListItem item = _list.SelectedItem as LinkUserListItem; if (item != null) { _items.Remove(item); if (item.ID > 0) _deleted.Add(item.ID); Fill(); } };
            _list.SelectedIndexChanged += (s, e) => { if (_list.SelectedItem != null) _name.Text = _list.SelectedItem.ToString(); };
            ok.Click += (s, e) => Save();
            Controls.Add(_list);
            Controls.Add(_name);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Fill();
        }

        private void Fill()
        {
            _list.Items.Clear();
            foreach (LinkUserListItem item in _items)
                _list.Items.Add(item);
        }

        private void Save()
        {
            foreach (int id in _deleted)
                _manager.DeleteCategory(id);
            foreach (LinkUserListItem item in _items)
                if (item.ID <= 0)
                    item.ID = _manager.AddCategory(item.Name);
            _manager.UpdateCategories(_items);
        }
    }
}

namespace CyviVia.ManagementSuite.Database
{
    /// <summary>A menu item that carries the object it stands for.</summary>
    public class ToolStripMenuItemEx : ToolStripMenuItem
    {
        public ToolStripMenuItemEx()
        {
        }

        /// <summary>An item showing the object (its text) and carrying it.</summary>
        public ToolStripMenuItemEx(object userData) : base(Convert.ToString(userData))
        {
            UserData = userData;
        }

        public object UserData { get; set; }
    }
}

namespace CyviVia.ManagementSuite.Database
{
    /// <summary>
    /// The console's alert settings (stand-in: the core's alerting is not rebuilt): whether the console user is shown
    /// the security alerts when the console starts, kept in PatchSettings as ShowAlertAtLogin:&lt;user&gt;.
    /// </summary>
    public class AlertSettings : Form
    {
        private readonly CheckBox _showAtLogin = new CheckBox { Text = "Show security alerts when the console starts", AutoSize = true, Location = new System.Drawing.Point(12, 12) };

        public AlertSettings()
        {
            Text = "Alert settings";
            Size = new System.Drawing.Size(380, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(196, 56) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(280, 56) };
            ok.Click += (s, e) => Data.PatchSettings.SetIntValue(SettingName, _showAtLogin.Checked ? 1 : 0);
            Controls.AddRange(new Control[] { _showAtLogin, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            _showAtLogin.Checked = Data.PatchSettings.GetIntValue(SettingName, 1) != 0;
        }

        /// <summary>The user's choice, by the domain-qualified name the alert reads it under.</summary>
        private static string SettingName
        {
            get
            {
                string name = Data.DBConsoleUser.CurrentUser.UserName;
                return "ShowAlertAtLogin:" + (name.Contains("\\") ? name : Environment.UserDomainName + "\\" + name);
            }
        }
    }
}
