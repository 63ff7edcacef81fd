/*
 * Reads a device's SNMP credential rows as DataTables using named queries from the SQL library,
 * passing the device id as a parameter.
 */
using System;
using System.Linq;
using System.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class SNMPCredentialsTable
    {
        #region Getters

        public DataTable GetAllCredentials(string deviceID)
        {
            string sql = Data.SqlLibrary.Get(DBCache.db, Data.Sql.SELECT_SNMPCREDENTIAL_FULL_ROW);
            return DBCache.db.ExecuteDataTableP(sql, deviceID);
        }

        public DataTable GetCredentialsByIds(string deviceID, int[] ids)
        {
            // The ids are joined with commas into the query text, so {3,5} becomes 3,5.
            string idString = String.Join(",", ids);
            string sql = string.Format(Data.SqlLibrary.Get(DBCache.db, Data.Sql.SELECT_SNMPCREDENTIALS_BY_IDS), idString);
            return DBCache.db.ExecuteDataTableP(sql, deviceID);
        }

        #endregion
    }
}
