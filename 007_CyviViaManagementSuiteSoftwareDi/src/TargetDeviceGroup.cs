/*
 * Treats a device group as a query-style target. It keeps TargetQuery's query id, name and removal
 * path, but registers itself on a task as a device group query and shows the device group icon.
 */
using CyviVia.ManagementSuite.Data;
using Database = CyviVia.ManagementSuite.Database.Database;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TargetDeviceGroup : TargetQuery
	{
		public TargetDeviceGroup( string connectionString, int consoleUserIdn, CyviVia.ManagementSuite.Data.MACHINE_DATA data, bool bHasLog, int queryIdn, string queryName ) : base( connectionString, consoleUserIdn, data, bHasLog, queryIdn, queryName )
		{
		}

		public override void AddToTask( int taskId )
		{
			// Records Id, the group's query id, on the task with the device group query type.
			// Removal goes through TargetQuery.DeleteFromTask with the device group source code.
			_taskTable.SetTaskQueryIdn( taskId, Id, ETask.QueryType.DeviceGroupQuery );
		}

		public override int ImageIndex
		{
			get
			{
				return (int)Images.DeviceGroupIcon;
			}
		}

		public override TargetType TypeOfTarget
		{
			get
			{
				return TargetType.DeviceGroup;
			}
		}
    }
}
