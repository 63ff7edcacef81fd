// Stand-in for the console's network view: the devices of the core database, and the devices of the user's queries,
// whose context menus carry the commands plug-ins add to computers.
using System.Collections;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class NetworkView : TreeListControl
    {
        private readonly TreeListNode _queries = new TreeListNode(Resources.GetString("MyQueries"));

        public NetworkView()
        {
            SetRootTreeNodes(new TreeListNode[] { new DevicesNode(), _queries });
        }

        /// <summary>Selects the saved query in the view (under the user's queries) and lists the devices that meet it.</summary>
        public void SelectAndRunMyQuery(int queryId)
        {
            QueryNode node = _queries.Nodes.OfType<QueryNode>().FirstOrDefault(n => n.ID == queryId);
            if (node == null)
            {
                node = new QueryNode(new CyviVia.ManagementSuite.Queries.Query(DBCache.db, queryId));
                _queries.Nodes.Add(node);
            }
            if (TreeView.SelectedNode == node)
                node.ShowListItems();
            else
                TreeView.SelectedNode = node;
        }

        /// <summary>All devices of the core database.</summary>
        private class DevicesNode : TreeListNode
        {
            public DevicesNode() : base(Resources.GetString("AllDevices"))
            {
            }

            protected override void OnInitializeColumns(WinConsoleListView listView)
            {
                InitializeDeviceColumns(listView);
            }

            protected override void OnShowListItems(ArrayList items)
            {
                foreach (DataRow row in DBCache.db.ExecuteDataTable("select Computer_Idn, DeviceName, DeviceID, (select o.OSType from Operating_System o where o.Computer_Idn = Computer.Computer_Idn limit 1) as \"Computer.OS.Name\" from Computer order by DeviceName").Rows)
                    items.Add(new Computer(row, null));
            }
        }

        private static void InitializeDeviceColumns(WinConsoleListView listView)
        {
            listView.Columns.Add("Computer.Display Name", Resources.GetString("ColumnHeader.DisplayName"), 200);
            listView.Columns.Add("Computer.Device ID", Resources.GetString("ColumnHeader.DeviceID"), 250);
        }

        /// <summary>A saved query: the devices that meet it, found each time it is shown.</summary>
        internal class QueryNode : TreeListNode
        {
            private readonly CyviVia.ManagementSuite.Queries.Query _query;

            public QueryNode(CyviVia.ManagementSuite.Queries.Query query) : base(query.Name)
            {
                _query = query;
                ID = query.Id;
            }

            protected override void OnInitializeColumns(WinConsoleListView listView)
            {
                InitializeDeviceColumns(listView);
            }

            protected override void OnShowListItems(ArrayList items)
            {
                _query.DoQuery(DBConsoleUser.CurrentUser.ID, new[] { "Computer.ID", "Computer.DeviceName", "Computer.DeviceID" });
                foreach (DataRow row in _query.Items.Tables[0].Rows)
                    items.Add(new Computer(row, null));
            }
        }
    }
}
