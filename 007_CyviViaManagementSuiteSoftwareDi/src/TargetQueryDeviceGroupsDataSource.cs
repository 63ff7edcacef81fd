/*
 * Lists the computer device groups that can be added as task targets, skipping ids already in the
 * current list. Each group is mapped to QuerySourceInfo together with its owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetQueryDeviceGroupsDataSource : ITargetQueryDataSource
    {
        private List<int> _currentIds;

        public TargetQueryDeviceGroupsDataSource(List<int> currentList)
        {
            _currentIds = currentList;
        }

        IEnumerable<QuerySourceInfo> ITargetQueryDataSource.DataSource
        {
            get
            {
                try
                {
                    // A new computer group is created only so that its runtime type can tell
                    // LoadCustomGroups which group class to load.
                    var newGroup = ECustomGroup.New(GroupMemberType.Computers);
                    var groupList = ECustomGroup.LoadCustomGroups(newGroup.GetType());

                    // When the current list has no data, every group is offered.
                    var filteredGroupResults = (!_currentIds.ContainsData())
                    ? groupList
                    : groupList.Where(dg => !_currentIds.Contains(dg.ID));

                    return filteredGroupResults.Select(dg => new QuerySourceInfo()
                    {
                        ID = dg.ID,
                        Name = dg.Name,
                        Owner = dg.Owner
                    });
                }
                catch (Exception e)
                {
                    // Errors are logged and an empty list is returned, so the caller sees no
                    // groups rather than an exception.
                    RollingLog.Log("TargetQueryDeviceGroupsDataSource.DataSource: Got an exception trying to get device group data sources, exception was: [" + e.Message + "]");
                    return new List<QuerySourceInfo>();
                }
            }
        }
    }
}
