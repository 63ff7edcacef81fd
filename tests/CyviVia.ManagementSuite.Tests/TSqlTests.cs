/*
 * Checks how the core database runs T-SQL on SQLite: it drops NOLOCK hints, treats ODBC date
 * literals as text, handles TOP and parameter markers, accepts DELETE without FROM, maps T-SQL
 * functions and returns columns as their declared types. Each test points SECURITY_CORE_DB at a
 * new temporary file, seeds five computers in it and deletes the file at the end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using CyviVia.ManagementSuite.Database;
using Xunit;

namespace CyviVia.ManagementSuite.Tests
{
    /// <summary>
    /// The rules by which the core database runs the parts' T-SQL on SQLite, each once, on a new database per test.
    /// </summary>
    [Collection("core database")]
    public class TSqlTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance a file of its own.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".db");
        readonly CyviViaDatabase db;

        public TSqlTests()
        {
            // This runs before DBCache.db is read. Swapping the two lines would read the property
            // before this test's file is named.
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
            db = DBCache.db;
            // The names go in out of alphabetical order so that the sorts below show. The tests
            // expect ECHO at Computer_Idn 1 and DELTA at 3, following insert order.
            foreach (string name in new[] { "ECHO", "ALPHA", "DELTA", "BRAVO", "CHARLIE" })
                db.ExecuteInsert("Computer", new[] { "DeviceName" }, name);
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void WithNoLockIsDroppedAndOdbcDateLiteralsAreText()
        {
            Assert.Equal("DELTA", db.ExecuteRowP("select DeviceName from Computer WITH(NOLOCK) where Computer_Idn = ?", 3)[0]);
            // The {ts} literals must become plain text. '2020-05-01 10:00:00' sorts between
            // '2020-01-01 00:00:00' and '2020-12-31', so row 1 counts.
            Assert.Equal(1, db.ExecuteScalar("select count(*) from Computer where Computer_Idn = 1 and {ts '2020-05-01 10:00:00'} between {ts '2020-01-01 00:00:00'} and '2020-12-31'"));
        }

        [Fact]
        public void TopBecomesALimitOnItsOwnSelect()
        {
            // TOP (4) keeps ALPHA to DELTA, then top 2 descending keeps DELTA and CHARLIE, and the
            // outer sort gives CHARLIE, DELTA. A limit placed on the wrong select would change
            // this result.
            DataTable table = db.ExecuteDataTable(
                "SELECT * FROM (SELECT top 2 * FROM (SELECT TOP (4) DeviceName FROM Computer ORDER BY DeviceName) AS a ORDER BY DeviceName DESC) AS b ORDER BY DeviceName");
            Assert.Equal(new[] { "CHARLIE", "DELTA" }, table.Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void MarkersBecomeParametersInOrderButNotInsideText()
        {
            // The quoted '?' stays text and matches no name. The two bare markers take ALPHA and
            // ECHO, in order.
            Assert.Equal(2, db.ExecuteScalarP("select count(*) from Computer where DeviceName in ('?', ?, ?)", "ALPHA", "ECHO"));
        }

        [Fact]
        public void DeleteGetsItsFrom()
        {
            Assert.Equal(1, db.ExecuteNonQueryP("delete Computer where DeviceName = ?", "BRAVO"));
        }

        [Fact]
        public void IsNullAndLenAreIfNullAndLength()
        {
            // Only DeviceName was inserted, so DeviceID is null and gives 'none'. ECHO has length
            // 4.
            DataRow row = db.ExecuteRowP("select isnull(DeviceID, 'none') as Id, len(DeviceName) as Length from Computer where Computer_Idn = ?", 1);
            Assert.Equal(new object[] { "none", 4 }, row.ItemArray);
        }

        [Fact]
        public void GetDateAndDateAddCompareWithDateParameters()
        {
            // A time 61 minutes ago is before one hour ago, so Older is 1.
            DataRow row = db.ExecuteRowP("select dateadd(day, -1, getdate()) as Yesterday, case when ? < dateadd(hh, -1, getdate()) then 1 else 0 end as Older",
                DateTime.Now.AddMinutes(-61));
            Assert.InRange(Convert.ToDateTime(row["Yesterday"]), DateTime.Now.AddDays(-1).AddMinutes(-1), DateTime.Now.AddDays(-1));
            Assert.Equal(1, row["Older"]);
        }

        [Fact]
        public void ColumnsComeBackAsTheirDeclaredTypes()
        {
            db.ExecuteNonQuery("create table Scan (Scan_Idn INTEGER PRIMARY KEY, Done BIT, ScanDate DATETIME, Size BIGINT, Note NVARCHAR(20))");
            DateTime date = new DateTime(2024, 5, 6, 7, 8, 9);
            db.ExecuteInsert("Scan", new[] { "Done", "ScanDate", "Size", "Note" }, true, date, 5000000000L, "12");

            DataTable table = db.ExecuteDataTable("select s.*, count(*) as Scans from Scan s");
            // 5000000000 is beyond int range, so Size must stay long. The text '12' stays a
            // string, and count(*) comes back as int.
            Assert.Equal(new object[] { 1, true, date, 5000000000L, "12", 1 }, table.Rows[0].ItemArray);
            Assert.Equal(new[] { typeof(int), typeof(bool), typeof(DateTime), typeof(long), typeof(string), typeof(int) },
                table.Columns.Cast<DataColumn>().Select(c => c.DataType));
        }
    }
}
