using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceTools.Tests
{
    /// <summary>The console start with the devices' commands at hand: the network view's selection, the commands sent.</summary>
    public abstract class DeviceTest : ConsoleTest
    {
        /// <summary>Selects the devices in the console's network view.</summary>
        protected TreeListControl SelectDevices(params string[] names)
        {
            TreeListControl network = Main.NetworkView;
            network.TreeView.SelectedNode = (TreeListNode)network.TreeView.Nodes[0];
            Application.DoEvents();
            network.ListView.SelectedIndices.Clear();
            foreach (int row in Enumerable.Range(0, network.ListView.Items.Count).Where(i => names.Contains(network.ListView.Items[i].Text)))
                network.ListView.SelectedIndices.Add(row);
            Application.DoEvents();
            return network;
        }

        /// <summary>The commands recorded for the device, in order: type and arguments.</summary>
        protected static string[] Commands(int computer)
        {
            return Core.ExecuteDataTableP("SELECT CommandType, Arguments FROM DeviceCommand WHERE Computer_Idn = ? ORDER BY DeviceCommand_Idn", computer).Rows
                .Cast<System.Data.DataRow>().Select(r => (r[0] + " " + r[1]).Trim()).ToArray();
        }

        protected static int AddComputer(string name, string operatingSystem)
        {
            int pc = AddComputer(name);
            Core.ExecuteInsert("Operating_System", new[] { "Computer_Idn", "OSType" }, pc, operatingSystem);
            return pc;
        }
    }
}
