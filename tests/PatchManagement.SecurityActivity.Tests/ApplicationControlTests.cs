using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    [Collection("console")]
    public class ApplicationControlTests
    {
        // Application control's applications and files: each application its computers reported within the dates, with
        // how many; the computers below.
        [Fact]
        public void AppsAndFiles_ListTheApplicationsReported_WithTheirComputersBelow()
        {
            Console.NewDatabase();
            int pc1 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "AC-1", "AC-1", "{A1}");
            int pc2 = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "AC-2", "AC-2", "{A2}");
            foreach (object[] row in new[] { new object[] { pc1, @"C:\bad\bad.exe", -1 }, new object[] { pc2, @"C:\bad\bad.exe", -2 }, new object[] { pc2, @"C:\old\old.exe", -30 } })
                Console.Db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "ActionDate", "Application", "MD5Hash" }, row[0], 104, DateTime.Today.AddDays((int)row[2]), row[1], "md5-" + row[1]);
            Console.Run(main =>
            {
                ToolForm tool;
                TreeListControl tree = Console.Open("SecurityActivityForm", out tool, "HIPS");
                Console.Select(tree, "HipsActionsByAppStatisticsNode");
                Assert.Equal(new[] { @"C:\bad\bad.exe" }, Console.Texts(tree.ListView));
                Assert.Equal("2", tree.ListView.Items[0].SubItems[8].Text);
                Console.SelectRow(tree.ListView, @"C:\bad\bad.exe");
                var computers = Console.Find<WinConsoleListView>(Console.Find(tool, "ComputerWithAppStatPanel"));
                Assert.Equal(new[] { "AC-1", "AC-2" }, Console.Texts(computers));
            });
        }
    }
}
