/*
 * Represents an LDAP query attached to a task. Its identity is the query id, and both adding and
 * removing act on the task's query list rather than on single directory objects.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using Database = CyviVia.ManagementSuite.Database.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TargetLdapQuery : TargetLdapObject
	{
		protected int _consoleUserIdn;

		public TargetLdapQuery( string connectionString, int consoleUserIdn, CyviVia.ManagementSuite.Data.MACHINE_DATA machineData, bool bHasLog, int queryId, string queryName ) : base( connectionString, machineData, bHasLog, queryId, queryName )
		{
			// Id and name are reassigned unconditionally, so a non-positive id or an empty name
			// that the base skipped is stored as given.
			_consoleUserIdn = consoleUserIdn;
			_queryId = queryId;
			_queryName = queryName;
		}

		public override void DeleteFromTask()
		{
			// Builds a Task for this target's task id with the console user and the TaskTable's
			// connection string. It then removes the query by its source code (LDAP query) and its
			// query id.
			Task task = new Task( TaskId, _taskTable.ConnectionString, _consoleUserIdn );
			task.RemoveQuery( this.TypeOfSource, Id );
		}

		public override void AddToTask( int taskId )
		{
			_taskTable.SetTaskQueryIdn( taskId, Id, ETask.QueryType.LdapQuery );
		}

		public override int Id
		{
			get
			{
				return _queryId;
			}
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
				return LdapImageIndex;
			}
		}

		public override int LdapImageIndex
		{
			get
			{
				// Overrides the base hook, so ImageIndex in both classes yields the query icon.
				return (int)Images.LdapQueryIcon;
			}
		}

		public override TargetType TypeOfTarget
		{
			get
			{
				return TargetType.LdapQuery;
			}
		}
    }
}
