/*
 * Lists the database queries a user may pick as task targets, leaving out those already chosen.
 * Queries are loaded with a filter and then narrowed to the user's own and public ones unless the
 * user is an admin. The result is projected to QuerySourceInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetQueryDBQueriesDataSource : ITargetQueryDataSource
    {
        private List<int> _currentIds;

        public TargetQueryDBQueriesDataSource(List<int> currentList)
        {
            _currentIds = currentList;
        }

        /// <summary>
        /// Explicit interface implementation, so DataSource can be reached only through
        /// ITargetQueryDataSource.
        /// </summary>
        IEnumerable<QuerySourceInfo> ITargetQueryDataSource.DataSource
        {
            get
            {
                try
                {
                    var filter = String.Format("e.QueryType = ?");
                    List<Exportable> ql = Exportable.LoadFromDBByFilter(typeof(EQuery), DBLoadSaveLevel.Full, filter, 0);

                    if (!FastUserRights.IsAdmin)
                    {
                        ql = DBConsoleUser.GetMineAndPublic(ql);
                    }

                    // When the current list has no data, every loaded query is kept; otherwise ids
                    // already in the list are dropped.
                    var filteredQueryResults = (!_currentIds.ContainsData())
                    ? ql
                    : ql.Where(eq => !_currentIds.Contains(eq.ID));

                    // Where and Select are deferred, so filtering and projection run when the
                    // caller enumerates the result.
                    return filteredQueryResults.Select(eq => new QuerySourceInfo()
                    {
                        ID = eq.ID,
                        Name = eq.Name,
                        Owner = eq.Owner
                    });
                }
                catch (Exception e)
                {
                    // A failure while loading is logged with its message, and an empty list is
                    // returned instead of the exception.
                    RollingLog.Log("TargetQueryDBQueriesDataSource.DataSource: Got an exception trying to get query data sources, exception was: [" + e.Message + "]");
                    return new List<QuerySourceInfo>();
                }
            }
        }
    }
}
