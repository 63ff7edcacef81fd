/*
 * Chooses the data source that lists selectable query-style targets for a given target kind. It
 * passes along the ids already chosen so that they can be excluded.
 */
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetQueryDataSourceFactory
    {
        public static ITargetQueryDataSource Instance(TargetType type, List<int> currentList)
        {
            switch(type)
            {             
                case TargetType.DbQuery:
                    return new TargetQueryDBQueriesDataSource(currentList);
                case TargetType.DeviceGroup:
                    return new TargetQueryDeviceGroupsDataSource(currentList);
                case TargetType.LdapQuery:
                    return new TargetQueryLDAPQueriesDataSource(currentList);
                case TargetType.Scope:
                    return new TargetQueryScopesDataSource(currentList);
                // Machine, LDAP object, email and other kinds have no query source and get null,
                // so callers have to check the result.
                default:
                    // should never hit.  
                    return null;
             }
        }
    }
}
