/*
 * Defines the common shape of a task target and the helpers that every kind shares: list view
 * values, CSV export, icon choice, mapping to a task source code, and a factory that picks the
 * concrete target class from a MACHINE_DATA row. Subclasses supply the identity, status and task
 * membership members, while the base stores only the task id and a TaskTable of its own. One
 * process-wide return code mapping cache is held statically and read by subclasses when they build
 * result text.
 */
using System;
using System.Collections;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ResultCodes;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public abstract class Target
	{
		/// <summary>
		/// Private to this class; TargetMachine and its subclasses use their own _taskTable
		/// instead.
		/// </summary>
		private TaskTable _taskTable = null;
		private int _taskId;

		#region Abstract Properties
		public abstract string Name{ get; }
		public abstract string Hostname{ get; }
		public abstract string IPAddress{ get; }
		public abstract string Status{ get; }
		public abstract int StatusInt { get; }
		public abstract string Result{ get; }
		public abstract string ReturnCode{ get; }
		public abstract string LogFile{ get; }
		public abstract void  DeleteFromTask();
		public abstract void  AddToTask(int taskId);
		public abstract int Id{ get; }
		public abstract string Type{ get; }
		public abstract string CustomMessage{ get; }
		public abstract TargetType TypeOfTarget { get; }
        public abstract int ObjId { get; }
		#endregion

		/// <summary>
		/// Leaves the task id at 0 and creates no TaskTable.
		/// </summary>
		public Target()
		{
		}

		[Obsolete("Connection string is no longer required.")]
		public Target( string connectionString, int taskId )
		{
			_taskTable = new TaskTable ( connectionString );
			_taskId = taskId;
		}

		[Obsolete("Connection string is no longer required.")]
		public Target( int taskId, string connectionString, int consoleUserIdn )
		{
			_taskTable = new TaskTable ( connectionString );
			_taskTable.ConsoleUserIdn = consoleUserIdn;
			_taskId = taskId;
		}

		public Target ( int iTaskId )
		{
			_taskTable = new TaskTable();
			_taskId = iTaskId;
		}

		public Target( int iTaskId, int iConsoleUserIdn )
		{
			// The console user id is set on the TaskTable after it has been created.
			_taskTable = new TaskTable();
			_taskId = iTaskId;
			_taskTable.ConsoleUserIdn = iConsoleUserIdn;
		}

        #region Virtual Properties
		public virtual string QueryName
		{
			get
			{
				return "";
			}
		}

		public virtual string ObjectName
		{
			get
			{
				return "";
			}
		}
		#endregion

        protected static ReturnCodeMappingCache RTCMappingsCache => _rtcMappingsCache;
        /// <summary>
        /// Initialized once from ReturnCodeMappingCache.GetInstance when the type is first used,
        /// and shared by every target.
        /// </summary>
        private static  ReturnCodeMappingCache _rtcMappingsCache = ReturnCodeMappingCache.GetInstance();

        /// <summary>
        /// Lets callers ask the cache to pick up template changes before results are rendered; it
        /// does nothing when the instance is null.
        /// </summary>
        public static void CheckRefreshRTCCache()
        {
            if (RTCMappingsCache != null)
            {
                RTCMappingsCache.CheckForRTCTemplateChanges();
            }
        }

        public Hashtable ListViewData
        {
            get
            {
                // A fresh table is built on every read, so each access re-evaluates Status, Result
                // and the other properties.
                Hashtable ret = new Hashtable();
                ret["Name"] = Name;
                ret["IPAddress"] = IpAddressString.Pad(this.IPAddress);
                ret["Status"] = this.Status;
                ret["Result"] = this.Result;
                ret["ReturnCode"] = this.ReturnCode;
                ret["Hostname"] = this.Hostname;
                ret["LdapObjectName"] = ObjectName;
                ret["QueryName"] = QueryName;
                ret["CustomMessage"] = this.CustomMessage;
                ret["LogFile"] = this.LogFile;

                return ret;
            }
        }

		public static string CsvHeader
		{
			get
			{
				// Header columns follow the same order as the fields written by CsvRow.
				string[] headerFields =
					{
						L10n.GetString( "ColumnHeader.TargetName" ),
						L10n.GetString( "ColumnHeader.TargetIPAddress" ),
						L10n.GetString( "ColumnHeader.TargetStatus" ),
						L10n.GetString( "ColumnHeader.TargetResult" ),
						L10n.GetString( "ColumnHeader.TargetReturnCode" ),
						L10n.GetString( "ColumnHeader.TargetHostname" ),
						L10n.GetString( "ColumnHeader.QueryName" ),
						L10n.GetString( "ColumnHeader.CustomMessage" ),
						L10n.GetString( "ColumnHeader.LdapObjectName" ),
					};
				// Joins the fields with quote-comma-quote and wraps the whole line in quotes, so
				// fields A and B become "A","B".
				return "\"" + String.Join( "\",\"", headerFields ) + "\"";
			}
		}
		public virtual string CsvRow
		{
			get
			{
				// LogFile appears in ListViewData but is not part of the CSV row or header.
				string[] fields =
					{
						Name,
						IPAddress,
						Status,
						Result,
						ReturnCode,
						Hostname,
						QueryName,
						CustomMessage,
                     ObjectName,
					};
				return "\"" + String.Join( "\",\"", fields ) + "\"";
			}
		}

		public virtual int ImageIndex
		{
			get
			{
				return (int)Images.ComputerIcon;
			}
		}

		public virtual bool ForMulticastCacheOnly
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		public virtual int TaskId
		{
			get
			{
				// Returns the value given at construction; TargetMachine passes the row's task id.
				return _taskId;
			}
		}

		/**
	* Gets task source type of Target.
	* @return Task source type; the machine source type if not a recognized target type.
	*/
		public int TypeOfSource
		{
			get
			{
				// LDAP objects share the machine source code rather than having one of their own.
				switch(TypeOfTarget)
				{
					case TargetType.Machine:
						return ETask.TASK_SOURCE_MACHINE;
					case TargetType.DbQuery:
						return ETask.TASK_SOURCE_DBQUERY;
					case TargetType.LdapQuery:
						return ETask.TASK_SOURCE_LDAPQUERY;
					case TargetType.DeviceGroup:
						return ETask.TASK_SOURCE_DEVICEGROUP;
					case TargetType.LdapObject:
						return ETask.TASK_SOURCE_MACHINE;
					case TargetType.Scope:
						return ETask.TASK_SOURCE_SCOPE;
					case TargetType.EmailAddress:
					return ETask.TASK_SOURCE_EMAILADDRESS;
                    default:
						return ETask.TASK_SOURCE_MACHINE;
				}
			}
		}

        /// <summary>
        /// Picks the concrete class from the row, and the order of the tests matters because a row
        /// can match several of them. Machine and email sources win first, then any row whose LDAP
        /// source is an object with a non-empty object name, then the query kinds, each of which
        /// also needs queryIdn above 0. A DB query row with queryIdn 0, for instance, falls through
        /// to a plain TargetMachine.
        /// </summary>
        public static Target Get(string connectionString, int consoleUserIdn, MACHINE_DATA data, int queryIdn, string queryName, ETask.QueryType queryType, bool bHasLog)
        {
            if (data.sourceType == ETask.TASK_SOURCE_MACHINE)
            {
                return new TargetMachine(connectionString, data, bHasLog, queryIdn, queryName);
            }
            else if (data.sourceType == ETask.TASK_SOURCE_EMAILADDRESS)
            {
                return new TargetEmailAddress(data, bHasLog, queryIdn, queryName);
            }
            else if (data.ldapSourceType == ETask.TASK_SOURCE_LDAPOBJECT &&
                        data.apmPolicyUserObjectName != null && data.apmPolicyUserObjectName.Length > 0)
            {
                return new TargetLdapObject(connectionString, data, bHasLog, queryIdn, queryName);
            }
            else if (data.sourceType == ETask.TASK_SOURCE_DBQUERY && queryIdn > 0)
            {
                TaskTable taskTable = new TaskTable(connectionString);
                taskTable.ConsoleUserIdn = consoleUserIdn;
                return new TargetQuery(connectionString, consoleUserIdn, data, bHasLog, queryIdn, queryName);
            }
            else if (data.sourceType == ETask.TASK_SOURCE_DEVICEGROUP && queryIdn > 0)
            {
                return new TargetDeviceGroup(connectionString, consoleUserIdn, data, bHasLog, queryIdn, queryName);
            }
            else if ((data.ldapSourceType == ETask.TASK_SOURCE_LDAPQUERY || data.sourceType == ETask.TASK_SOURCE_LDAPQUERY) && queryIdn > 0)
            {
                // Reached when either the LDAP source field or the main source field marks an LDAP
                // query.
                return new TargetLdapQuery(connectionString, consoleUserIdn, data, bHasLog, queryIdn, queryName);
            }
            else if (data.sourceType == ETask.TASK_SOURCE_SCOPE && queryIdn > 0)
            {
                return new TargetScope(connectionString, consoleUserIdn, data, bHasLog, queryIdn, queryName);
            }
            else
            {
                return new TargetMachine(connectionString, data, bHasLog, queryIdn, queryName);
            }
        }
	}
}
