// Stand-in for the console's network view: the devices of the core database, whose context menus carry the
// commands plug-ins add to computers.
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class NetworkView : TreeListControl
    {
        public NetworkView()
        {
            SetRootTreeNodes(new TreeListNode[] { new DevicesNode() });
        }

        /// <summary>All devices of the core database.</summary>
        private class DevicesNode : TreeListNode
        {
            public DevicesNode() : base(Resources.GetString("AllDevices"))
            {
            }

            protected override void OnInitializeColumns(WinConsoleListView listView)
            {
                listView.Columns.Add("DisplayName", Resources.GetString("ColumnHeader.DisplayName"), 200);
                listView.Columns.Add("DeviceID", Resources.GetString("ColumnHeader.DeviceID"), 250);
            }

            protected override void OnShowListItems(ArrayList items)
            {
                foreach (DataRow row in DBCache.db.ExecuteDataTable("select Computer_Idn, DeviceName, DeviceID from Computer order by DeviceName").Rows)
                    items.Add(new Computer(row, null));
            }
        }
    }
}
