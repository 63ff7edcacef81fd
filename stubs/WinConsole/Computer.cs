// Stand-in for the console's computer node: a device of the core database, its inventory values by column
// (BNF) path, its status flags, and a context menu that plug-ins add to through the static events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.WinConsole
{
    [Flags]
    public enum ComputerStatus
    {
        None = 0,
        PoweredOn = 1,
        Suspended = 2,
        DEVICE_STALE = 4,
        AGENT_INSTALLED = 8,
        AV_PRODUCT_CYVIVIA = 16
    }

    public class Computer : TreeListNode
    {
        public delegate void AddContextMenusHandler(object sender, WinConsoleContextMenu menu);
        public delegate void AddComputerContextMenusHandler(Computer computer, WinConsoleContextMenu menu);

        /// <summary>Raised while a computer's context menu is built, so plug-ins add their commands.</summary>
        public static event AddContextMenusHandler AddingContextMenus;

        /// <summary>Raised while a computer's context menu is built, for the shutdown and reboot commands.</summary>
        public static event AddComputerContextMenusHandler AddShutdownRebootMenus;

        /// <summary>Column paths every computer list shows, for the commands that act on computers.</summary>
        public static readonly string[] RequiredColumns = { Bnf.Computer.DisplayName, Bnf.Computer.DeviceID };

        private const string DisplayNameColumn = "Computer.Display Name";
        private const string DeviceIdColumn = "Computer.Device ID";
        private const string OsColumn = "Computer.OS.Name";
        private const string IpColumn = "Computer.Network.TCPIP.Address";

        private int _id;

        public Computer()
        {
        }

        /// <summary>The computer of the core database with that ID.</summary>
        public Computer(int id)
        {
            _id = id;
            DataRow row = DBCache.db.ExecuteRowP("select * from Computer where Computer_Idn = ?", id);
            if (row != null)
                FromRow(row);
            Initialize();
        }

        public Computer(int id, string displayName, string operatingSystem)
        {
            _id = id;
            AddToInventory(DisplayNameColumn, displayName);
            AddToInventory(OsColumn, operatingSystem);
            Initialize();
        }

        /// <summary>A device known only by its IP address.</summary>
        public Computer(string ipAddress, string displayName, string operatingSystem)
            : this(0, displayName, operatingSystem)
        {
            AddToInventory(IpColumn, ipAddress);
            Discovered = true;
            Initialize();
        }

        /// <summary>A computer from a query row whose columns are the given column paths (after Computer_Idn).</summary>
        public Computer(DataRow row, ArrayList columns)
        {
            FromRow(row);
            if (columns != null)
                for (int i = 0; i < columns.Count; i++)
                    if (row.Table.Columns.Count > i + 1 && !Inventory.ContainsKey(columns[i]))
                        AddToInventory(Convert.ToString(columns[i]), row[i + 1]);
            dataRowHashCode = row.GetHashCode();
            // The status image is set where the row is shown, once a derived row has its own data.
            UpdateInventory();
        }

        private void FromRow(DataRow row)
        {
            foreach (DataColumn column in row.Table.Columns)
            {
                object value = row[column];
                switch (column.ColumnName.ToLowerInvariant())
                {
                    case "computer_idn": _id = Convert.ToInt32(value); break;
                    case "devicename": case "displayname": AddToInventory(DisplayNameColumn, value); break;
                    case "deviceid": AddToInventory(DeviceIdColumn, value); break;
                    case "type": AddToInventory("Computer.Type", value); break;
                    default: AddToInventory(column.ColumnName, value); break;
                }
            }
        }

        /// <summary>The computer's inventory values by column path.</summary>
        public Hashtable Inventory { get; } = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public int dataRowHashCode;

        public void AddToInventory(string column, object value)
        {
            Inventory[column] = value == DBNull.Value ? null : value;
        }

        /// <summary>Shows the inventory's display name as the node's text.</summary>
        public void UpdateInventory()
        {
            Text = DisplayName;
        }

        /// <summary>Takes the inventory of the core database's computer with that ID, then shows it.</summary>
        public void Initialize(int id)
        {
            _id = id;
            DataRow row = DBCache.db.ExecuteRowP("select * from Computer where Computer_Idn = ?", id);
            if (row != null)
                FromRow(row);
            Initialize();
        }

        /// <summary>Sets the node's text and image from the inventory.</summary>
        public void Initialize()
        {
            UpdateInventory();
            SetComputerIndexFromStatus();
        }

        private string Value(string column)
        {
            return Convert.ToString(Inventory[column]);
        }

        public override int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string DisplayName
        {
            get { return Value(DisplayNameColumn); }
            set { AddToInventory(DisplayNameColumn, value); Text = value; }
        }
        public string DeviceID { get { return Value(DeviceIdColumn); } }
        public string HostName { get { return Value(DisplayNameColumn); } }
        public string IpAddress { get { return Value(IpColumn); } }
        public string OperatingSystemName { get { return Value(OsColumn); } }
        public string HWMonitoringType { get { return Value("Computer.HW Monitoring Type"); } }

        public ComputerStatus Status { get; set; }

        public bool HasStatus(ComputerStatus status)
        {
            return (Status & status) == status;
        }

        /// <summary>Found by discovery only, with no record of its own in the core database.</summary>
        public bool Discovered { get; set; }

        /// <summary>A device with an agent of this product: a record of its own in the core database.</summary>
        public bool DALSALORManaged
        {
            get { return _id > 0; }
        }

        public bool IsAgentlessDevice
        {
            get { return !DALSALORManaged && !Discovered; }
        }

        private bool OsIs(string name)
        {
            return OperatingSystemName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public int Computer_Idn { get { return _id; } }
        public bool IsWindows { get { return OsIs("Windows"); } }
        public bool IsMac { get { return OsIs("Mac") || OsIs("OS X"); } }
        public bool IsLinux { get { return OsIs("Linux"); } }
        public bool IsSolaris { get { return OsIs("Solaris"); } }
        public bool IsHPUX { get { return OsIs("HP-UX"); } }

        public bool IsHPElitePad()
        {
            return Value("Computer.Model").IndexOf("ElitePad", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>Whether the hardware monitoring type names a virtual-machine host.</summary>
        public static bool IsVHost(string hwMonitoringType)
        {
            return hwMonitoringType != null && hwMonitoringType.IndexOf("VHost", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>Hands the computers to the task scheduler tool for its diagnostics.</summary>
        public static void HandleLaunchDiagnostics(List<Computer> computers)
        {
            Tools.IScheduler scheduler = FormMain.GetTool("TaskSchedulerForm", true, true) as Tools.IScheduler;
            if (scheduler != null)
                scheduler.LaunchDiagnostics(computers);
        }

        public virtual void SetComputerIndexFromStatus()
        {
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            if (AddingContextMenus != null)
                AddingContextMenus(this, menu);
            if (AddShutdownRebootMenus != null)
                AddShutdownRebootMenus(this, menu);
        }
    }
}
