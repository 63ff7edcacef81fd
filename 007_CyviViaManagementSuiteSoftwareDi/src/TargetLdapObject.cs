/*
 * Models a directory object (a user, a computer account or a group) attached to a task, keyed by
 * the row's policy user id rather than the machine object id. Names fall back to a localized
 * unresolved text, and adding to or removing from a task goes through the LDAP object calls of
 * TaskTable. The icon depends on the object type. TargetLdapQuery builds on this class and
 * overrides its icon hook.
 */
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TargetLdapObject : TargetMachine
	{
		public TargetLdapObject( string connectionString, MACHINE_DATA machineData, bool bHasLog, int queryId, string queryName ) : base( connectionString, machineData, bHasLog, queryId, queryName )
		{ }

		public override string Name
		{
			get
			{
				if ( _machineData.szDisplayName == null || _machineData.szDisplayName.Length == 0 )
				{
					return L10n.GetString( "MachineName.UnResolved" );
				}
				return base.Name;
			}
		}


		public override string ObjectName
		{
			get
			{
				if ( _machineData.apmPolicyUserObjectName == null || _machineData.apmPolicyUserObjectName.Length == 0 )
				{
					return L10n.GetString( "MachineName.UnResolved" );
				}
				else
				{
					return _machineData.apmPolicyUserObjectName;
				}
			}
		}

		public override void DeleteFromTask()
		{
			// Uses the row's task id and the policy user id, so removal acts on the stored task
			// rather than one chosen by the caller.
			_taskTable.RemoveLdapObjectFromTask( _machineData.taskid, _machineData.apmPolicyUserId );
		}

		public override void AddToTask( int taskId )
		{
			// Wraps the single id in an array for the batch add call.
			_taskTable.AddLdapObjectsToTask( taskId, new int[] { Id } );
		}

		public override int Id
		{
			get
			{
				// Only Id changes here; ObjId still returns the machine object id from the base
				// class.
				return _machineData.apmPolicyUserId;
			}
		}

		public override string CustomMessage
		{
			get
			{
				if ( _machineData.customMessage != null )
				{
					return _machineData.customMessage;
				}
				else
				{
					return "";
				}
			}
		}

		public bool IsMachine()
		{
			return _machineData.apmPolicyUserType == LDAP_OBJECT_TYPE.COMPUTER_ACCOUNT;
		}

		public bool IsUser()
		{
			return _machineData.apmPolicyUserType == LDAP_OBJECT_TYPE.USER;
		}

		public bool IsGroup()
		{
			return _machineData.apmPolicyUserType == LDAP_OBJECT_TYPE.GROUP;
		}

		public override int ImageIndex
		{
			get
			{
				return LdapImageIndex;
			}
		}

		public virtual int LdapImageIndex
		{
			get
			{
				// Anything that is not a group, including a computer account, gets the user icon.
				// The property is virtual so query targets can substitute their own icon.
				if ( IsGroup() )
				{
					return (int)Images.LdapGroupIcon;
				}
				else
				{
					return (int)Images.User;
				}
			}
		}

		public override TargetType TypeOfTarget
		{
			get
			{
				return TargetType.LdapObject;
			}
		}

		public bool MoreThanOneLdapUserResolvedTargets( int taskId, int computerId )
		{
			// Forwards straight to the TaskTable with the given task and computer ids.
			return _taskTable.MoreThanOneLdapUserResolvedTargets( taskId, computerId );
		}
	}
}
