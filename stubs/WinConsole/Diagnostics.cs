// Stand-in for the console's device diagnostics launchers: the inventory of a device as the core database holds it,
// and remote control, which the console would start on the device and the core stand-in records in DeviceCommand.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.WinConsole
{
    public static class Diagnostics
    {
        /// <summary>Opens a window listing what the core database knows of the device.</summary>
        public static void HandleInventoryClick(int computerIdn)
        {
            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Item", 200);
            list.Columns.Add("Value", 300);
            string name = null;
            foreach (string table in new[] { "Computer", "Operating_System", "TCP", "BoundAdapter", "Scanner" })
            {
                foreach (DataRow row in DBCache.db.ExecuteDataTableP("select * from " + table + " where Computer_Idn = ?", computerIdn).Rows)
                {
                    foreach (DataColumn column in row.Table.Columns)
                    {
                        if (column.ColumnName == "Computer_Idn")
                            continue;
                        list.Items.Add(new ListViewItem(new[] { table + " - " + column.ColumnName, Convert.ToString(row[column]) }));
                        if (table == "Computer" && column.ColumnName == "DeviceName")
                            name = Convert.ToString(row[column]);
                    }
                }
            }
            Form form = new Form { Text = "Inventory - " + (name ?? computerIdn.ToString()), Size = new Size(540, 420) };
            form.Controls.Add(list);
            form.Show(Global.MainForm);
        }

        /// <summary>Starts remote control of the device: the request is recorded for the core.</summary>
        public static void HandleRemoteControlClick(int computerIdn, string name, string ipAddress, string deviceId)
        {
            int userId = Global.MainForm != null && Global.MainForm.User != null ? Global.MainForm.User.ID : 0;
            DBCache.db.ExecuteNonQueryP(
                "insert into DeviceCommand (Computer_Idn, DeviceName, CommandType, Arguments, ConsoleUser_Idn, Issued) values (?, ?, ?, ?, ?, ?)",
                computerIdn, name, "RemoteControl", ipAddress + " " + deviceId, userId, DateTime.Now);
            RollingLog.Log("Remote control of {0} ({1}) requested", name, ipAddress);
        }
    }
}
