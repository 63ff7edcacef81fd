// Stand-in for the console's device command dialogs (scan now, reboot or shut down now), remote control, saved queries,
// custom groups and their pickers, import and export of saved items, and the user's saved layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;

namespace CyviVia.ManagementSuite.WinConsole
{
    /// <summary>A dialog that asks before a command is sent to the chosen devices; AfterOKClose sends it.</summary>
    public abstract class DeviceCommandForm : StyledForm.StyledForm
    {
        private readonly ArrayList _computers;
        protected readonly FlowLayoutPanel Options = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };

        protected DeviceCommandForm(ICollection computers, string title)
        {
            _computers = new ArrayList(computers);
            Text = title;
            ClientSize = new Size(360, 200);
            Options.Controls.Add(new Label { AutoSize = true, Text = string.Join(", ", Computers.Select(c => c.DisplayName).ToArray()) });
            Controls.Add(Options);
            SaveableForm.AddOkCancel(this);
        }

        /// <summary>The chosen devices (other nodes are left out).</summary>
        protected IEnumerable<Computer> Computers
        {
            get { return _computers.OfType<Computer>(); }
        }

        /// <summary>Sends the command to each chosen device.</summary>
        public void AfterOKClose()
        {
            foreach (Computer computer in Computers)
                ShutdownRebootForm.Go(computer, Command, this, Arguments);
        }

        protected abstract ShutdownReboot.CommandType Command { get; }

        protected virtual string Arguments
        {
            get { return ""; }
        }
    }

    /// <summary>Restarts or shuts down the chosen devices now.</summary>
    public class RebootShutdownNow : DeviceCommandForm
    {
        private readonly RadioButton _reboot = new RadioButton { AutoSize = true, Checked = true, Text = Resources.GetString("RebootShutdownNow.Reboot") };
        private readonly RadioButton _shutdown = new RadioButton { AutoSize = true, Text = Resources.GetString("RebootShutdownNow.Shutdown") };

        public RebootShutdownNow(ICollection computers) : base(computers, Resources.GetString("RebootShutdownNow.Title"))
        {
            Options.Controls.Add(_reboot);
            Options.Controls.Add(_shutdown);
        }

        /// <summary>Whether the devices are shut down (else restarted).</summary>
        public bool Shutdown
        {
            get { return _shutdown.Checked; }
            set { _shutdown.Checked = value; _reboot.Checked = !value; }
        }

        protected override ShutdownReboot.CommandType Command
        {
            get { return Shutdown ? ShutdownReboot.CommandType.Shutdown : ShutdownReboot.CommandType.Reboot; }
        }
    }

    /// <summary>Starts remote control of a device.</summary>
    public static class HtmlRC
    {
        /// <summary>Starts remote control of the device (html5: through the agent's HTML viewer); recorded for the core.</summary>
        public static void StartRC(string name, string ipAddress, string deviceId, bool html5)
        {
            int computerIdn = DBCache.db.ExecuteScalarP("select Computer_Idn from Computer where DeviceID = ?", deviceId);
            Diagnostics.HandleRemoteControlClick(computerIdn, name, ipAddress + (html5 ? " html5" : ""), deviceId);
        }
    }

    /// <summary>The RADIUS proxy install configurations of the 802.1X settings: files of the core's ldlogon share
    /// (8021x\&lt;name&gt;.xml) that agents install the proxy with.</summary>
    public static class RadiusProxyInstallBuilder
    {
        public static string Folder
        {
            get { return Path.Combine(DB.LDLogonPath, "8021x"); }
        }

        private static string PathOf(string name)
        {
            return Path.Combine(Folder, name + ".xml");
        }

        public static ArrayList GetInstallFileNames()
        {
            ArrayList names = new ArrayList();
            if (Directory.Exists(Folder))
                names.AddRange(Directory.GetFiles(Folder, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray());
            return names;
        }

        public static void DeleteInstallFile(string name)
        {
            if (File.Exists(PathOf(name)))
                File.Delete(PathOf(name));
        }

        public static void RenameInstallFile(string oldName, string newName)
        {
            if (File.Exists(PathOf(oldName)) && !File.Exists(PathOf(newName)))
                File.Move(PathOf(oldName), PathOf(newName));
        }

        /// <summary>The saved configuration of the name, or null.</summary>
        public static Console.Property.RadiusProxySettings Load(string name)
        {
            if (!File.Exists(PathOf(name)))
                return null;
            using (FileStream stream = File.OpenRead(PathOf(name)))
                return (Console.Property.RadiusProxySettings)new System.Xml.Serialization.XmlSerializer(typeof(Console.Property.RadiusProxySettings)).Deserialize(stream);
        }

        public static void Save(Console.Property.RadiusProxySettings settings)
        {
            Directory.CreateDirectory(Folder);
            using (FileStream stream = File.Create(PathOf(settings.FileName)))
                new System.Xml.Serialization.XmlSerializer(typeof(Console.Property.RadiusProxySettings)).Serialize(stream, settings);
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Utility
{
    /// <summary>Runs a vulnerability scan on the chosen devices now.</summary>
    public class VulnerabilityScanNow : DeviceCommandForm
    {
        public VulnerabilityScanNow(ICollection computers) : base(computers, Resources.GetString("VulnerabilityScanNow.Title"))
        {
        }

        protected override ShutdownReboot.CommandType Command
        {
            get { return ShutdownReboot.CommandType.VulnerabilityScan; }
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Tools
{
    /// <summary>Shows the form that publishes network access (802.1X) remediation settings.</summary>
    public interface IRemediationFormDisplayer
    {
        void ShowPublishForm();
    }

    /// <summary>The workflow tool, as other tools pick workflows from it.</summary>
    public interface IWorkflowForm
    {
        CustomGroup GetAllWorkflowsGroup();
        ImageList GetImageList();
    }

    /// <summary>Picks members of a custom group.</summary>
    public class AddMemberForm : SaveableForm
    {
        private readonly ListView _members = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };

        public AddMemberForm(CustomGroup group, bool includeSubgroups)
        {
            ClientSize = new Size(400, 360);
            _members.Columns.Add(Resources.GetString("ColumnHeader.Name"), 360);
            Controls.Add(_members);
            Button ok = AddOkCancel(this);
            foreach (TreeListNode member in group.GetMembers(includeSubgroups))
                _members.Items.Add(new ListViewItem(member.Text, member.ImageIndex) { Tag = member });
            ok.Click += (s, e) => SelectedMembers = _members.SelectedItems.Cast<ListViewItem>().Select(i => (TreeListNode)i.Tag).ToList();
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool MultiSelect
        {
            get { return _members.MultiSelect; }
            set { _members.MultiSelect = value; }
        }

        public ImageList ImageList
        {
            get { return _members.SmallImageList; }
            set { _members.SmallImageList = value; }
        }

        /// <summary>The members picked when the dialog was closed with OK.</summary>
        public List<TreeListNode> SelectedMembers { get; private set; } = new List<TreeListNode>();
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Groups
{
    /// <summary>A custom group of the console user (a row of CustomGroup): its subgroups in the tree, its members in
    /// the list.</summary>
    public class CustomGroup : TreeListNode
    {
        public CustomGroup(ECustomGroup group) : base(group.Name)
        {
            Group = group;
            ID = group.ID;
        }

        public ECustomGroup Group { get; private set; }

        protected override void OnShowTreeNodes()
        {
            foreach (ECustomGroup subgroup in Group.FindSubGroups())
                Nodes.Add(new CustomGroup(subgroup));
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Add("Text", Resources.GetString("ColumnHeader.Name"), 250);
            listView.Columns.Add("ID", Resources.GetString("ColumnHeader.ID"), 80);
        }

        protected override void OnShowListItems(ArrayList items)
        {
            items.AddRange(GetMembers(false));
        }

        /// <summary>The group's members as nodes (and those of its subgroups).</summary>
        public List<TreeListNode> GetMembers(bool includeSubgroups)
        {
            Group.Members = null;
            List<TreeListNode> members = Group.Members.Select(m => new TreeListNode(m.Name ?? m.ID.ToString()) { ID = m.ID }).ToList();
            if (includeSubgroups)
                foreach (ECustomGroup subgroup in Group.FindSubGroups())
                    members.AddRange(new CustomGroup(subgroup).GetMembers(true));
            return members;
        }
    }

    /// <summary>Asks the name of a new group under the parent.</summary>
    public class AddGroupForm : SaveableForm
    {
        private readonly TextBox _name = new TextBox { Dock = DockStyle.Top };

        public AddGroupForm(string parentName)
        {
            Text = Resources.GetString("AddGroupForm.Title");
            ClientSize = new Size(320, 90);
            Controls.Add(_name);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = parentName });
            AddOkCancel(this);
        }

        public string GroupName
        {
            get { return _name.Text.Trim(); }
            set { _name.Text = value; }
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Queries
{
    /// <summary>A saved query of the core (a row of Query).</summary>
    public class Query
    {
        private readonly EQuery _query;

        public Query(int queryIdn)
        {
            _query = Exportable.LoadFromDB(typeof(EQuery), queryIdn) as EQuery;
            if (_query == null)
                throw new ArgumentException("There is no query with the id " + queryIdn + ".", "queryIdn");
        }

        public int ID
        {
            get { return _query.ID; }
        }

        public string Name
        {
            get { return _query.Name; }
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Users
{
    /// <summary>A console list that the user edits row by row.</summary>
    public class WinConsoleListViewEx : WinConsoleListView
    {
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Console.CopyToCores
{
    /// <summary>What an import runs through: plug-ins may refuse the items, and the importer may be told when it is done.</summary>
    public static class ImportManager
    {
        public delegate void IsImportAuthorized(List<Exportable> items, CancelEventArgs args);

        public delegate void ImportCompleteCallBack();

        /// <summary>Asked before imported items are saved; any handler may cancel the import.</summary>
        public static event IsImportAuthorized IsImportAuthorizedHandler;

        /// <summary>Saves the items in the core database, unless a handler refuses them; whether they were saved.</summary>
        public static bool Import(List<Exportable> items)
        {
            CancelEventArgs args = new CancelEventArgs();
            if (IsImportAuthorizedHandler != null)
                IsImportAuthorizedHandler(items, args);
            if (args.Cancel)
                return false;
            foreach (Exportable item in items)
                item.SaveToDB();
            return true;
        }
    }

    /// <summary>Exports saved items to a file and imports them from one (items of any kind, each with its type).</summary>
    public static class ImportExportForm
    {
        /// <summary>Asks for a file and writes the item (or the items of a container) to it.</summary>
        public static void Export(IWin32Window owner, Exportable item)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "XML (*.xml)|*.xml", FileName = item.Name })
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                    ExportToFile(item, dialog.FileName);
        }

        public static void ExportToFile(Exportable item, string path)
        {
            ExportableContainer container = item as ExportableContainer ?? new ExportableContainer { Name = item.Name, Items = { item } };
            container.ExportToFile(path, true);
        }

        /// <summary>Asks for a file and imports its items; then the target is told: an import-complete callback is
        /// called, a node is refreshed.</summary>
        public static void Import(IWin32Window owner, object target)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "XML (*.xml)|*.xml" })
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                    ImportFromFile(dialog.FileName);
            if (target is ImportManager.ImportCompleteCallBack)
                ((ImportManager.ImportCompleteCallBack)target)();
            else if (target is TreeListNode)
                ((TreeListNode)target).Refresh();
        }

        /// <summary>Imports the items of the file; whether they were saved.</summary>
        public static bool ImportFromFile(string path)
        {
            ExportableContainer container = (ExportableContainer)Exportable.ImportFromFile(path, typeof(ExportableContainer));
            return ImportManager.Import(container.Items);
        }
    }
}

namespace CyviVia.ManagementSuite.Win32Api.CoolBar
{
    /// <summary>A band of a tool's rebar toolbar: how it is sized and laid out.</summary>
    public class BandControl : Component
    {
        public bool AllowVertical { get; set; } = true;
        public int Header { get; set; } = -1;
        public int IdealWidth { get; set; }
        public int Integral { get; set; } = 1;
        public int MaxHeight { get; set; }
        public bool NewRow { get; set; } = true;
    }
}

namespace CyviVia.ManagementSuite
{
    /// <summary>A console user's saved layout: the settings of the console's lists (column widths and order).</summary>
    public class LayoutSettings
    {
        public List<ColumnSettings> columnSettings = new List<ColumnSettings>();

        private static string PathOf(int userId, string layoutName)
        {
            return Path.Combine(Global.UserLocalComputerWriteableFolder, "Layouts", userId.ToString(), layoutName + ".xml");
        }

        /// <summary>The user's saved layout of the name, or null when there is none.</summary>
        public static LayoutSettings Deserialize(int userId, string layoutName)
        {
            string path = PathOf(userId, layoutName);
            if (!File.Exists(path))
                return null;
            XDocument document;
            try
            {
                document = XDocument.Load(path);
            }
            catch (Exception e) when (e is System.Xml.XmlException || e is IOException)
            {
                RollingLog.Log("Layout {0} cannot be read: {1}", path, e.Message);
                return null;
            }
            LayoutSettings layout = new LayoutSettings();
            foreach (XElement list in document.Root.Elements("List"))
            {
                ColumnSettings settings = new ColumnSettings { Name = (string)list.Attribute("name") };
                foreach (XElement value in list.Elements("Value"))
                    settings.Widths[(string)value.Attribute("key")] = (string)value.Attribute("type") == "int" ? (object)(int)value.Attribute("value") : (string)value.Attribute("value");
                layout.columnSettings.Add(settings);
            }
            return layout;
        }

        /// <summary>The console's current list settings, as a layout.</summary>
        public static LayoutSettings FromConsole()
        {
            LayoutSettings layout = new LayoutSettings();
            foreach (DictionaryEntry entry in Global.ColumnWidths)
                if (entry.Value is Hashtable)
                    layout.columnSettings.Add(new ColumnSettings { Name = (string)entry.Key, Widths = (Hashtable)entry.Value });
            return layout;
        }

        /// <summary>Saves the layout as the user's layout of the name.</summary>
        public void Serialize(int userId, string layoutName)
        {
            string path = PathOf(userId, layoutName);
            string written = path + ".tmp" + System.Diagnostics.Process.GetCurrentProcess().Id;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(new XElement("Layout", columnSettings.Select(s => new XElement("List", new XAttribute("name", s.Name),
                s.Widths.Cast<DictionaryEntry>().Select(v => new XElement("Value", new XAttribute("key", v.Key), new XAttribute("type", v.Value is int ? "int" : "string"), new XAttribute("value", v.Value))))))).Save(written);
            // Written aside, then put in place whole, so that a console signing in meanwhile reads the old or the new file.
            if (File.Exists(path))
                File.Replace(written, path, null);
            else
                File.Move(written, path);
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole
{
    /// <summary>The console's owner fields of saved items.</summary>
    public static class InfoForm
    {
        /// <summary>Fills the combo box with the console's users (Users.User items, PUBLIC first), selects the owner,
        /// and lets the user change it only when allowed.</summary>
        public static void LoadOwnerComboBox(ComboBox combo, int ownerIdn, bool canChange)
        {
            combo.Items.Clear();
            combo.DisplayMember = "Text";
            foreach (DBConsoleUser user in DBConsoleUser.LoadAll().OrderBy(u => u.UserName == "PUBLIC" ? "" : u.UserName))
                combo.Items.Add(new Users.User(user));
            combo.SelectedItem = combo.Items.Cast<Users.User>().FirstOrDefault(u => u.ID == ownerIdn);
            combo.Enabled = canChange;
        }
    }
}

namespace CyviVia.ManagementSuite.SoftwareDistribution.WinUI.Errors
{
    /// <summary>The distribution UI's error dialog: the message, and the exception's details on request.</summary>
    public class ErrorForm : StyledForm.StyledForm
    {
        public ErrorForm(Exception e, string message)
        {
            Text = Resources.GetString("ErrorForm.Title");
            ClientSize = new Size(440, 140);
            TextBox details = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = e == null ? "" : e.ToString(), Visible = false };
            Button show = new Button { Text = Resources.GetString("ErrorForm.Details"), Dock = DockStyle.Left, Enabled = e != null };
            Button ok = new Button { Text = Resources.GetString("ButtonText.OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { show, ok });
            Controls.Add(details);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 60, Text = message });
            Controls.Add(buttons);
            AcceptButton = CancelButton = ok;
            show.Click += (s, a) => { details.Visible = true; ClientSize = new Size(560, 360); };
        }

        public static void ShowError(Exception e, string message)
        {
            RollingLog.Log("{0}: {1}", message, e);
            using (ErrorForm form = new ErrorForm(e, message))
                form.ShowDialog(Global.MainForm);
        }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Console.CopyToCores
{
    /// <summary>Copies saved items to other cores. The core that would send them is not rebuilt: each copy is queued,
    /// as the item's XML, in the core database's CoreSyncQueue for the target core.</summary>
    public class CopyToCoreManager
    {
        /// <summary>Asks the target cores (names, separated by commas) and queues the item for each.</summary>
        public void CopyToCores(Exportable item)
        {
            using (Form form = new SaveableForm { Text = Resources.GetString("CopyToCores.Title"), ClientSize = new Size(360, 90) })
            {
                TextBox cores = new TextBox { Dock = DockStyle.Top };
                form.Controls.Add(cores);
                form.Controls.Add(new Label { Dock = DockStyle.Top, Text = Resources.GetString("CopyToCores.TargetCores") });
                SaveableForm.AddOkCancel(form);
                if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                    Queue(item, cores.Text.Split(',').Select(c => c.Trim()).Where(c => c.Length > 0));
            }
        }

        /// <summary>Queues the item for each target core.</summary>
        public void Queue(Exportable item, IEnumerable<string> cores)
        {
            string xml = System.Text.Encoding.UTF8.GetString(item.ExportToByteArray());
            foreach (string core in cores)
                DBCache.db.ExecuteNonQueryP("insert into CoreSyncQueue (TargetCore, ItemType, ItemGuid, ItemName, ItemXml, ConsoleUser_Idn, Queued) values (?, ?, ?, ?, ?, ?, ?)",
                    core, item.GetType().FullName, item.Guid, item.Name, xml, DBConsoleUser.CurrentUser.ID, DateTime.Now);
        }
    }
}
