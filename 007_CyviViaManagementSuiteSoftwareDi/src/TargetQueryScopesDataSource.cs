using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Implementation of ITargetQueryDataSource interface for scopes
    /// </summary>
    public class TargetQueryScopesDataSource : ITargetQueryDataSource
    {
        private List<int> _currentIds;

        /// <summary>
        /// Constructs an object for returning a list of scopes the user is allowed to see
        /// </summary>
        /// <param name="currentList">List of scopes already chosen that should be excluded from the list</param>
        public TargetQueryScopesDataSource(List<int> currentList)
        {
            _currentIds = currentList;
        }

        /// <summary>
        /// Retrieve list of scopes allowed for the user or an empty list if error
        /// </summary>
        IEnumerable<QuerySourceInfo> ITargetQueryDataSource.DataSource
        {
            get
            {
                try
                {
                    var scopes = Scope2.GetUserAllowedScopes(false);
                    // An empty or absent id list is taken as no exclusion, so every allowed scope
                    // is returned; otherwise scopes whose ID is already chosen are dropped.
                    var filteredScopes = _currentIds.ContainsData() ? scopes.Where(s => !_currentIds.Contains(s.ID)).ToList() : scopes;

                    // Scopes carry no owner, so Owner is set to an empty string rather than left
                    // null.
                    return filteredScopes.Select(s => new QuerySourceInfo { ID = s.ID, Name = s.Name, Owner = string.Empty });
                }
                catch (System.Exception err)
                {
                    RollingLog.Log("TargetQueryDeviceGroupsDataSource.DataSource: Got an exception trying to get scope data sources, exception was: [" + err.Message + "]");
                    // On any failure the picker gets an empty list instead of an exception; the
                    // cause is only in the rolling log.
                    return new List<QuerySourceInfo>();
                }
            }
        }
    }

}
