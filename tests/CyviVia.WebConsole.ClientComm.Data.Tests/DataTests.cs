/*
 * Runs the web console's Data methods against a temp core database holding seven computers, inside
 * a fake HttpContext whose session carries the connection string. The constructor sets the
 * database path before reading DBCache.db, then installs HttpContext.Current and its session
 * before creating Data. Dispose clears the context and deletes the file. Each test calls paged,
 * plain, update and asset queries through Data and checks the rows it gets back.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using CyviVia.ManagementSuite.Database;
using Xunit;

namespace CyviVia.WebConsole.ClientComm.Data.Tests
{
    /// <summary>
    /// 004's jobs, as a web console page calls them: in a request whose session names the core database, a new one per
    /// test made from database/core.sql, with the test's own computers.
    /// </summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// Inserted in this order, so Computer_Idn runs 1 to 7 from FOXTROT to GOLF; the tests rely
        /// on 4 being CHARLIE and 7 being GOLF.
        /// </summary>
        static readonly string[] Names = { "FOXTROT", "ALPHA", "ECHO", "CHARLIE", "BRAVO", "DELTA", "GOLF" };
        /// <summary>
        /// A file name unique to each test instance, so tests never share a database; Dispose
        /// deletes it.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "clientcomm-" + Guid.NewGuid().ToString("N") + ".db");
        readonly CyviViaDatabase core;
        readonly Data data;

        public DataTests()
        {
            // Set before DBCache.db is read, so the database it returns is kept in this test's
            // file.
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
            core = DBCache.db;
            foreach (string name in Names)
                core.ExecuteInsert("Computer", new[] { "DeviceName" }, name);

            // A fake request for default.aspx whose output goes to TextWriter.Null, giving the
            // calls below a current context.
            HttpContext.Current = new HttpContext(new HttpRequest("default.aspx", "http://127.0.0.1/default.aspx", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("test",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The session's Dictionary entry holds the connection string and the IsOracle flag;
            // isOracle() is expected to return the false stored here.
            HttpContext.Current.Session["Dictionary"] = new HybridDictionary { { "ConnectionString", core.ConnectionString }, { "IsOracle", false } };
            data = new Data();
        }

        public void Dispose()
        {
            // Cleared so the static context does not carry this test's session into the next test.
            HttpContext.Current = null;
            File.Delete(file);
        }

        /// <summary>
        /// DBNull values become empty strings through ToString.
        /// </summary>
        static string[] Column(DataRow[] rows, string column)
        {
            return rows.Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void PagedQueriesReturnOnePageInOrderAndTheTotal()
        {
            int total = 0;
            // Descending order is GOLF, FOXTROT, ECHO, DELTA, CHARLIE, BRAVO, ALPHA; the expected
            // page fits 3 and 6 as a page of three rows ending at row 6, that is rows 4 to 6,
            // while total still counts all seven.
            DataRow[] page = data.getTableRowsLong("select Computer_Idn, DeviceName from Computer", "DeviceName", "DESC", 3, 6, ref total, "ENU");
            Assert.Equal(new[] { "DELTA", "CHARLIE", "BRAVO" }, Column(page, "DeviceName"));
            Assert.Equal(7, total);

            int totalThroughSession = 0;
            // Read the same way, 2 and 2 give the first two rows in ascending order.
            DataRow[] first = data.getTableRowsxdLong("select DeviceName from Computer", "DeviceName", "ASC", 2, 2, ref totalThroughSession, "ENU");
            Assert.Equal(new[] { "ALPHA", "BRAVO" }, Column(first, "DeviceName"));
            Assert.Equal(7, totalThroughSession);
        }

        [Fact]
        public void PlainQueriesReturnTheRowsTheyAskFor()
        {
            // The lower-case d% still finds DELTA, so LIKE here does not tell case apart for these
            // names.
            Assert.Equal(new[] { "CHARLIE", "DELTA" }, Column(data.getTableRows("select DeviceName from Computer where DeviceName like ? or DeviceName like ? order by DeviceName", "C%", "d%"), "DeviceName"));
            Assert.Empty(data.getTableRows("select DeviceName from Computer where DeviceName = ?", "HOTEL"));
            DataRow[] named = data.getTableRows("select DeviceName, DisplayName from Computer where DeviceName = ?", "ECHO");
            // DisplayName was never set; the next assert shows the row's value turned into an
            // empty string.
            data.makeSafeDataRows(ref named);
            Assert.Equal("", named.Single()["DisplayName"]);
            Assert.Equal(7, data.getTable("select * from Computer").Rows.Count);
            Assert.Equal(new[] { "GOLF" }, Column(data.getTableRowsxd("select DeviceName from Computer where Computer_Idn = 7"), "DeviceName"));
            Assert.Equal("ENU", data.getLangCode());
            Assert.False(data.isOracle());
        }

        [Fact]
        public void UpdateAssetInfoAddsTheDevicesRowThenChangesIt()
        {
            // Device 4 has no asset row yet, so the first call adds it; the second rewrites it,
            // and Single below proves no second row was added.
            Assert.True(data.updateAssetInfo("Web server", "Rack 4", "555-0100", "Building 2", "IT", "4", "TAG-0004"));
            Assert.True(data.updateAssetInfo("Mail server", "Rack 7", "555-0107", "Building 3", "Ops", "4", "TAG-0007"));

            DataRow row = data.getTableRows(SqlQueries.ServerAssetInfo, "4").Single();
            // Computer_Idn comes back as the integer 4 though it was passed as the string "4".
            Assert.Equal(new object[] { "Mail server", "Rack 7", "555-0107", "Building 3", "Ops", "TAG-0007", 4 },
                new[] { "Designation", "Position", "PhoneNumber", "Location", "Department", "AssetTag", "Computer_Idn" }.Select(c => row[c]));
        }

        [Fact]
        public void ExecuteNonQueryRunsTheStatementAndReportsWhetherItSucceeded()
        {
            Assert.True(data.ExecuteNonQuery("update Computer set DeviceName = 'HOTEL' where Computer_Idn = 1", "select DeviceName from Computer where Computer_Idn = 1", 30));
            Assert.True(data.ExecuteNonQuery("delete from Computer where Computer_Idn = 2", 30));
            // A statement on a missing table yields false instead of an exception.
            Assert.False(data.ExecuteNonQuery("delete from NoSuchTable where Computer_Idn = 3", 30));

            Assert.Equal("HOTEL", data.ExecDataTable("select DeviceName from Computer where Computer_Idn = 1").Rows[0][0]);
            // Seven rows minus the one deleted at Computer_Idn 2 leaves six.
            Assert.Equal(6, data.ExecDataTable("select * from Computer").Rows.Count);
        }

        [Fact]
        public void ComputerInfoReturnsTheDevicesRowWithTheVersionsOfItsAgentFiles()
        {
            core.ExecuteInsert("TCP", new[] { "Computer_Idn", "HostName", "Address" }, 4, "charlie.example", "127.0.0.4");
            core.ExecuteInsert("VULSCAN_Files", new[] { "Computer_Idn", "FileName", "Version" }, 4, @"C:\Program Files\EPM Agent\VulScan.exe", "11.0.5");
            core.ExecuteInsert("CBA8_Files", new[] { "Computer_Idn", "FileName", "Version" }, 4, @"C:\Program Files\EPM Agent\residentagent.exe", "9.0");

            ArrayList parameters = new ArrayList();
            // ComputerInfo returns the SQL and adds its values to the ref list, which is then
            // passed as the query's parameters.
            DataRow row = data.getTableRows(SqlQueries.ComputerInfo(false, "4", ref parameters), parameters.ToArray()).Single();

            // HostName comes from the TCP row and VulScanVer from the VULSCAN_Files row; CBA8Ver
            // is expected as DBNull.
            Assert.Equal(new object[] { "CHARLIE", "charlie.example", "11.0.5", DBNull.Value },
                new[] { "DeviceName", "HostName", "VulScanVer", "CBA8Ver" }.Select(c => row[c]));
        }
    }
}
