// Stand-in for the console's 802.1X (network access) property sheet: the RADIUS proxy install configuration page
// (saved as a configuration of RadiusProxyInstallBuilder) and the remediation servers page (table RemediationServer).
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;

namespace CyviVia.ManagementSuite.WinConsole.Console.Property
{
    /// <summary>A RADIUS proxy install configuration: the RADIUS servers the proxy forwards to and its own ports.</summary>
    [XmlRoot("InstallFileProperties")]
    public class RadiusProxySettings
    {
        public string FileName { get; set; } = "";
        public int EapType { get; set; } = 4;
        public string SharedKey { get; set; } = "";
        public string SharedKey2 { get; set; } = "";
        public string ServerIP { get; set; } = "";
        public string ServerIP2 { get; set; } = "";
        public int ServerPort { get; set; } = 1812;
        public int ServerPort2 { get; set; } = 1812;
        public int ProxyPort { get; set; } = 1812;
        public int ProxyForwardingPort { get; set; } = 5001;
        public bool EnableCoreServerCheck { get; set; }
    }

    /// <summary>The 802.1X settings sheet.</summary>
    public class Configure8021xPS : ldPropertySheetDialog
    {
        public Configure8021xPS()
        {
            DialogTitle = Resources.GetString("Configure8021xPS.Title");
            string assembly = typeof(Configure8021xPS).Assembly.GetName().Name;
            LoadXML("<Panels><Collection class=\"" + typeof(RadiusServerPanel).FullName + "\" assemblyName=\"" + assembly + "\"/>"
                + "<Collection class=\"" + typeof(RemediationServersPanel).FullName + "\" assemblyName=\"" + assembly + "\"/></Panels>");
            PanelManager8021x = new PanelManager8021x((RadiusServerPanel)ControlHash[typeof(RadiusServerPanel).FullName]);
        }

        /// <summary>The sheet's pages.</summary>
        public PanelManager8021x PanelManager8021x { get; private set; }

        /// <summary>Shows the page whose tree node has the name.</summary>
        public void SelectPanelByName(string name)
        {
            PanelObject page = ControlHash.Values.OfType<PanelObject>().FirstOrDefault(p => p.TreeNodeName == name);
            if (page != null)
                SelectPanel(page);
        }
    }

    /// <summary>The pages of the 802.1X sheet.</summary>
    public class PanelManager8021x
    {
        public PanelManager8021x(RadiusServerPanel radiusServerPanel)
        {
            RadiusServerPanel = radiusServerPanel;
        }

        public RadiusServerPanel RadiusServerPanel { get; private set; }
    }

    /// <summary>Edits a RADIUS proxy install configuration and saves it under its name.</summary>
    public class RadiusServerPanel : PanelObject
    {
        private readonly TextBox _name = new TextBox();
        private readonly TextBox _server = new TextBox();
        private readonly NumericUpDown _serverPort = new NumericUpDown { Maximum = 65535 };
        private readonly TextBox _sharedKey = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox _server2 = new TextBox();
        private readonly NumericUpDown _serverPort2 = new NumericUpDown { Maximum = 65535 };
        private readonly TextBox _sharedKey2 = new TextBox { UseSystemPasswordChar = true };
        private readonly NumericUpDown _proxyPort = new NumericUpDown { Maximum = 65535 };
        private readonly NumericUpDown _forwardingPort = new NumericUpDown { Maximum = 65535 };
        private readonly NumericUpDown _eapType = new NumericUpDown { Maximum = 255 };
        private readonly CheckBox _coreCheck = new CheckBox { AutoSize = true };
        private RadiusProxySettings _settings = new RadiusProxySettings();
        private string _loadedName;

        public RadiusServerPanel()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            Add(table, "RadiusServerPanel.Name", _name);
            Add(table, "RadiusServerPanel.Server", _server);
            Add(table, "RadiusServerPanel.ServerPort", _serverPort);
            Add(table, "RadiusServerPanel.SharedKey", _sharedKey);
            Add(table, "RadiusServerPanel.Server2", _server2);
            Add(table, "RadiusServerPanel.ServerPort2", _serverPort2);
            Add(table, "RadiusServerPanel.SharedKey2", _sharedKey2);
            Add(table, "RadiusServerPanel.ProxyPort", _proxyPort);
            Add(table, "RadiusServerPanel.ProxyForwardingPort", _forwardingPort);
            Add(table, "RadiusServerPanel.EapType", _eapType);
            Add(table, "RadiusServerPanel.EnableCoreServerCheck", _coreCheck);
            Controls.Add(table);
            Show(_settings);
        }

        private static void Add(TableLayoutPanel table, string label, Control control)
        {
            control.Width = 220;
            table.Controls.Add(new Label { Text = Resources.GetString(label), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        public override string TreeNodeName
        {
            get { return Resources.GetString("Lta.8021x.RadiusServer.SettingsNodeName"); }
        }

        /// <summary>Shows the saved configuration of the name (a new one of that name when there is none).</summary>
        public void LoadSettingsFromFile(string name)
        {
            _loadedName = name;
            Show(RadiusProxyInstallBuilder.Load(name) ?? new RadiusProxySettings { FileName = name });
        }

        /// <summary>Shows a new configuration with the default settings.</summary>
        public void LoadGenericSettings()
        {
            _loadedName = null;
            Show(new RadiusProxySettings());
        }

        private void Show(RadiusProxySettings settings)
        {
            _settings = settings;
            _name.Text = settings.FileName;
            _server.Text = settings.ServerIP;
            _serverPort.Value = settings.ServerPort;
            _sharedKey.Text = settings.SharedKey;
            _server2.Text = settings.ServerIP2;
            _serverPort2.Value = settings.ServerPort2;
            _sharedKey2.Text = settings.SharedKey2;
            _proxyPort.Value = settings.ProxyPort;
            _forwardingPort.Value = settings.ProxyForwardingPort;
            _eapType.Value = settings.EapType;
            _coreCheck.Checked = settings.EnableCoreServerCheck;
        }

        /// <summary>Saves the configuration under its name (renamed from the loaded one); a configuration needs a name and
        /// a server.</summary>
        public override bool OnOk()
        {
            if (_name.Text.Trim().Length == 0 || _server.Text.Trim().Length == 0)
                return false;
            _settings.FileName = _name.Text.Trim();
            _settings.ServerIP = _server.Text.Trim();
            _settings.ServerPort = (int)_serverPort.Value;
            _settings.SharedKey = _sharedKey.Text;
            _settings.ServerIP2 = _server2.Text.Trim();
            _settings.ServerPort2 = (int)_serverPort2.Value;
            _settings.SharedKey2 = _sharedKey2.Text;
            _settings.ProxyPort = (int)_proxyPort.Value;
            _settings.ProxyForwardingPort = (int)_forwardingPort.Value;
            _settings.EapType = (int)_eapType.Value;
            _settings.EnableCoreServerCheck = _coreCheck.Checked;
            if (_loadedName != null && _loadedName != _settings.FileName)
                RadiusProxyInstallBuilder.DeleteInstallFile(_loadedName);
            RadiusProxyInstallBuilder.Save(_settings);
            _loadedName = _settings.FileName;
            return true;
        }
    }

    /// <summary>The servers devices that fail network access are sent to (table RemediationServer).</summary>
    public class RemediationServersPanel : PanelObject
    {
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true };
        private DataTable _servers;

        public RemediationServersPanel()
        {
            Controls.Add(_grid);
        }

        public override string TreeNodeName
        {
            get { return Resources.GetString("Lta.8021x.Remediation.SettingsNodeName"); }
        }

        public override bool OnLoad()
        {
            _servers = DBCache.db.ExecuteDataTable("select ServerName, BackupServer from RemediationServer order by RemediationServer_Idn");
            _grid.DataSource = _servers;
            return true;
        }

        public override bool OnOk()
        {
            _grid.EndEdit();
            DBCache.db.ExecuteNonQuery("delete from RemediationServer");
            foreach (DataRow row in _servers.Rows)
                if (row.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(Convert.ToString(row["ServerName"])))
                    DBCache.db.ExecuteNonQueryP("insert into RemediationServer (ServerName, BackupServer) values (?, ?)", row["ServerName"], row["BackupServer"]);
            return true;
        }
    }
}
