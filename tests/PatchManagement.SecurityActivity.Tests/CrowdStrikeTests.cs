/*
 * These tests serve a small JSON device API on a loopback port and point a stored endpoint and its
 * credentials at it. Each test then opens the security activity tool on the devices node.
 * ShowDevices holds the shared steps and passes the tree and node to each test's check once two
 * rows have loaded or 30 s have passed. The database gives one computer an agent row and leaves
 * the second hostname out. This makes one device managed by the console and one not in it. The
 * listener is closed in a finally block, which also ends the server thread.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityActivity.Tests
{
    [Collection("console")]
    public class CrowdStrikeTests
    {
        // The devices the CrowdStrike account reports (a small API on 127.0.0.1), each as the console knows it: managed
        // by the console's agent, or not in the console.
        [Fact]
        public void CrowdStrikeDevices_AreListedWithWhetherTheConsoleManagesThem()
        {
            // Each row becomes "hostname status location": the last dot part of column 0 with the
            // type prefix removed, and the last dot part of column 1. Sorting makes row order
            // irrelevant. For the managed device the third part is empty, hence "CS-MANAGED
            // Managed ".
            ShowDevices((tree, devices) =>
                Assert.Equal(new[] { "CS-MANAGED Managed ", "CS-UNKNOWN ActionNeeded NotInConsole" }, Enumerable.Range(0, 2).Select(i => tree.ListView.Items[i])
                    .Select(row => row.SubItems[2].Text + " " + row.SubItems[0].Text.Split('.').Last().Replace("CrowdStrikeDevice", "") + " " + row.SubItems[1].Text.Split('.').Last()).OrderBy(t => t)));
        }

        // A search over all columns lists only the devices with a cell that holds the text.
        [Fact]
        public void CrowdStrikeDevices_SearchListsTheMatchingDevices()
        {
            ShowDevices((tree, devices) =>
            {
                // A search column of -1 searches all columns. The list is refilled later, so the
                // loop below polls for the result.
                tree.ListView.SearchCriteria = "unknown";
                tree.ListView.SearchColumn = -1;
                devices.OnSearch();
                DateTime deadline = DateTime.Now.AddSeconds(30);
                // Polling waits until exactly one row showing CS-UNKNOWN is listed, or 30 s pass.
                // DoEvents lets the refill reach the list. On a timeout the assertion below
                // reports the rows actually shown.
                while ((Console.Texts(tree.ListView).Length != 1 || tree.ListView.Items[0].SubItems[2].Text != "CS-UNKNOWN") && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Equal(new[] { "CS-UNKNOWN" }, Enumerable.Range(0, Console.Texts(tree.ListView).Length).Select(i => tree.ListView.Items[i].SubItems[2].Text));
            });
        }

        // The CrowdStrike devices node shown, with its two devices listed.
        static void ShowDevices(Action<TreeListControl, TreeListNode> then)
        {
            Console.NewDatabase();
            int managed = Console.Db.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID" }, "CS-MANAGED", "CS-MANAGED", "{CS}");
            // The agent row with a client path is what makes CS-MANAGED count as managed by the
            // console.
            Console.Db.ExecuteInsert("CyviVia", new[] { "Computer_Idn", "ClientPath" }, managed, @"C:\Program Files\Agent");
            var listener = new HttpListener();
            int port = 0;
            // Ports 18700 to 18799 are tried in turn. A port already taken makes Start throw
            // HttpListenerException, and the first one that starts ends the loop.
            for (port = 18700; port < 18800; port++)
            {
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { listener.Start(); break; } catch (HttpListenerException) { }
            }
            var server = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Closing the listener in the finally block makes GetContext throw, which ends
                    // this thread.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    // The token path gets a token, and the query path gets the IDs d1 and d2. Any
                    // other path gets the details of both devices. d1's hostname matches the
                    // computer inserted above and d2's matches none.
                    string body = path == "/oauth2/token" ? "{\"access_token\":\"t1\"}"
                        : path == "/devices/queries/devices/v1" ? "{\"resources\":[\"d1\",\"d2\"]}"
                        : "{\"resources\":[{\"device_id\":\"d1\",\"hostname\":\"CS-MANAGED\",\"local_ip\":\"127.0.0.2\",\"status\":\"normal\"},"
                          + "{\"device_id\":\"d2\",\"hostname\":\"CS-UNKNOWN\",\"local_ip\":\"127.0.0.3\",\"status\":\"normal\"}]}";
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true };
            server.Start();
            try
            {
                // The endpoint's base URL carries the port the listener started on, and the
                // credentials are saved against this endpoint's key.
                int endpoint = Console.Db.ExecuteInsert("CrowdStrikeEndpoint", new[] { "Code", "BaseUrl" }, "Test", "http://127.0.0.1:" + port);
                CrowdStrikeConfig.SaveCredentials("client", "secret", endpoint);
                Console.Run(main =>
                {
                    ToolForm tool;
                    // No module is granted here, unlike the other tests.
                    TreeListControl tree = Console.Open("SecurityActivityForm", out tool);
                    TreeListNode devices = Console.Select(tree, "CrowdStrikeDevicesNode");
                    DateTime deadline = DateTime.Now.AddSeconds(30);
                    // The devices arrive after the node is selected, so the list is polled for two
                    // rows. A timeout falls through to the caller's checks.
                    while (Console.Texts(tree.ListView).Length != 2 && DateTime.Now < deadline)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                    then(tree, devices);
                });
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
