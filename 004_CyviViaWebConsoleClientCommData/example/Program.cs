// 004's example: a web console request whose session names the core database, running 004's paged query, plain
// query, asset-info update and three of its SQL builders on rows the example puts in, and printing the results.
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using CyviVia.ManagementSuite.Database;
using CyviVia.WebConsole.ClientComm.Data;

static class Program
{
    static void Main()
    {
        // A new database of its own, unless SECURITY_CORE_DB names one.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SECURITY_CORE_DB")))
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", Path.Combine(Path.GetTempPath(), "clientcomm-example-" + Guid.NewGuid().ToString("N") + ".db"));
        CyviViaDatabase core = DBCache.db;
        foreach (string name in new[] { "FOXTROT", "ALPHA", "ECHO", "CHARLIE", "BRAVO", "DELTA", "GOLF" })
            core.ExecuteInsert("Computer", new[] { "DeviceName", "DeviceID" }, name, "{" + Guid.NewGuid().ToString().ToUpper() + "}");
        core.ExecuteInsert("CyviVia", new[] { "Computer_Idn", "RTInventory", "ClientPath" }, 4, 1, @"C:\Program Files\EPM Agent");
        Console.WriteLine("Core database: " + core.ConnectionString);

        // The request of a signed-in web console user: the session holds the connection and the database kind.
        HttpContext.Current = new HttpContext(new HttpRequest("default.aspx", "http://127.0.0.1/default.aspx", ""), new HttpResponse(TextWriter.Null));
        SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("example",
            new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        HttpContext.Current.Session["Dictionary"] = new HybridDictionary { { "ConnectionString", core.ConnectionString }, { "IsOracle", false } };

        Data data = new Data();
        int total = 0;
        Print("Computers by name, page 2 of 3 a page", data.getTableRowsLong("select Computer_Idn, DeviceName from Computer", "DeviceName", "ASC", 3, 6, ref total, data.getLangCode()));
        Console.WriteLine("  total: " + total);
        Print("Computers whose name starts with C or D", data.getTableRows("select Computer_Idn, DeviceName from Computer where DeviceName like ? or DeviceName like ?", "C%", "D%"));

        Console.WriteLine("updateAssetInfo (new): " + data.updateAssetInfo("Web server", "Rack 4", "555-0100", "Building 2", "IT", "4", "TAG-0004"));
        Console.WriteLine("updateAssetInfo (change): " + data.updateAssetInfo("Web server", "Rack 7", "555-0107", "Building 2", "IT", "4", "TAG-0004"));
        Print(SqlQueries.ServerAssetInfo, data.getTableRows(SqlQueries.ServerAssetInfo, "4"));
        Print(SqlQueries.IsEBAAgentByCidn, data.getTableRows(SqlQueries.IsEBAAgentByCidn, "4"));
        System.Collections.ArrayList parameters = new System.Collections.ArrayList();
        Print("ComputerInfo of computer 4", data.getTableRows(SqlQueries.ComputerInfo(data.isOracle(), "4", ref parameters), parameters.ToArray()));
    }

    static void Print(string title, DataRow[] rows)
    {
        Console.WriteLine(title.Trim() + ":");
        foreach (DataRow row in rows)
            Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
    }
}
