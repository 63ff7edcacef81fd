// Stand-in for the suite's data-services interface to the core database; the instance is the core database itself.
using System;
using System.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.DataServices
{
    public interface IDatabase : IDisposable
    {
        DataTable ExecuteDataTable(string sql, params object[] parameters);
    }

    public static class DBProvider
    {
        public static IDatabase GetDatabaseInstance()
        {
            return CyviViaDatabase.GetFresh();
        }
    }
}
