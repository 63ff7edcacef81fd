/*
 * Lists the LDAP queries available as task targets by reading the policy query table directly,
 * excluding ids already chosen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetQueryLDAPQueriesDataSource : ITargetQueryDataSource
    {
        private List<int> _currentIds;

        public TargetQueryLDAPQueriesDataSource(List<int> currentList)
        {
            _currentIds = currentList;
        }

        /// <summary>
        /// Public, unlike the other data sources, so it can be reached on the class as well as
        /// through the interface.
        /// </summary>
        public IEnumerable<QuerySourceInfo> DataSource
        {
            get
            {
                try
                {
                    // WITH(NOLOCK) is a SQL Server hint that reads without taking shared locks, so
                    // rows that are still being written may be seen.
                    var sql = $"select apm_policy_query_idn as ID, query_name as Name from apm_policy_query WITH(NOLOCK)";
                    // The exclusion clause is appended only when the current list has data; with
                    // none, every row is returned.
                    var idCrit = (_currentIds.ContainsData()) ? $" where apm_policy_query_idn not in ({_currentIds.ListToCSV()})" : string.Empty;
                    var tbl = ((CyviVia.ManagementSuite.Database.Database)DBCache.db).ExecuteDataTable(sql + idCrit);
                    // The query selects no owner column, so Owner is always empty here.
                    return tbl.AsEnumerable().Select(row => new QuerySourceInfo()
                    {
                        ID = row.GetInt("ID"),
                        Name = row.GetString("Name"),
                        Owner = String.Empty
                    });
                }
                catch(Exception e)
                {
                    RollingLog.Log("TargetQueryLDAPQueriesDataSource.DataSource: Got an exception trying to get LDAP query data sources, exception was: [" + e.Message + "]");
                    return new List<QuerySourceInfo>();
                }
            }
        }
    }
}
