/*
 * Represents a database query attached to a task, reusing the machine row for display but
 * identifying itself by query id. Removal builds a Task and drops the query by its source code,
 * and adding sets the task's database query id. TargetDeviceGroup inherits this behaviour under
 * its own target type.
 */
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TargetQuery : TargetMachine
	{
		protected int _consoleUserIdn;
		public TargetQuery( string connectionString, int consoleUserIdn, CyviVia.ManagementSuite.Data.MACHINE_DATA data, bool bHasLog, int queryId, string queryName ) : base( connectionString, data, bHasLog, queryId, queryName )
		{
			// Set again after the base constructor runs, so the query id and name are kept even
			// when the base filtered them out.
			_queryId = queryId;
			_queryName = queryName;
			_consoleUserIdn = consoleUserIdn;
		}

		public override void DeleteFromTask()
		{
			Task task = new Task( TaskId, _taskTable.ConnectionString, _consoleUserIdn );
			// TypeOfSource reads the overridden TypeOfTarget, so a device group removes itself
			// with the device group source code.
			task.RemoveQuery( this.TypeOfSource, Id );
		}

		public override int Id
		{
			get
			{
				return _queryId;
			}
		}


		public override string Name
		{
			get
			{
				// A missing display name is replaced by the localized unresolved text.
				if ( _machineData.szDisplayName == null || _machineData.szDisplayName.Length == 0 )
				{
					return L10n.GetString( "MachineName.UnResolved" );
				}
				return base.Name;
			}
		}

		public override void AddToTask( int taskId )
		{
			_taskTable.SetTaskQueryIdn( taskId, Id, ETask.QueryType.DatabaseQuery );
		}

		public override string QueryName
		{
			get
			{
				return _queryName;
			}
		}

		public override int ImageIndex
		{
			get
			{
				return (int)Images.DbQueryIcon;
			}
		}

		public override TargetType TypeOfTarget
		{
			get
			{
				return TargetType.DbQuery;
			}
		}
    }
}
