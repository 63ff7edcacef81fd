/*
 * Presents one task target row backed by a MACHINE_DATA record and turns its raw status and return
 * code into display strings. It adds the machine to a task, or removes it, through its own
 * TaskTable. Status text is built lazily into a per-instance dictionary. Result text first
 * consults the shared return code mapping cache and falls back to stock machine messages. Derived
 * target kinds (query, device group, LDAP object, email) reuse this storage and override the
 * identity, naming and task membership members.
 */
using System;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ResultCodes;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetMachine : Target
    {
        #region Private Members
        /// <summary>
        /// Raw row for this target; the display properties read from it, and the parameterless
        /// constructor leaves it at its default.
        /// </summary>
        protected MACHINE_DATA _machineData;
        /// <summary>
        /// Separate from the private TaskTable in Target; add and remove calls in this class and
        /// its subclasses go through this one.
        /// </summary>
        protected TaskTable _taskTable;
        /// <summary>
        /// Stays 0 unless a positive id is passed to the constructor.
        /// </summary>
        protected int _queryId;
        protected string _logfile = "";
        protected string _queryName = "";
        #endregion

        private System.Collections.Specialized.HybridDictionary _statusStrings;

        /// <summary>
        /// Passes the row's task id to the base so that TaskId reports it. queryId is kept only
        /// when it is positive and queryName only when it is non-empty; otherwise 0 and the empty
        /// string remain.
        /// </summary>
        public TargetMachine(MACHINE_DATA machineData, bool bHasLog, int queryId, string queryName)
            : base(machineData.taskid)
        {
            _taskTable = new TaskTable();
            _machineData = machineData;
            if (bHasLog)
            {
                // LogFile then returns the localized column header text rather than a path;
                // without a log it stays empty.
                _logfile = L10n.GetString("ColumnHeader.LogFile");
            }
            if (queryId > 0)
            {
                _queryId = queryId;
            }
            if (queryName != null && queryName.Length > 0)
            {
                _queryName = queryName;
            }
        }

        public TargetMachine(string connectionString, MACHINE_DATA machineData, bool bHasLog, int queryId, string queryName)
            : this(machineData, bHasLog, queryId, queryName)
        { }

        /// <summary>
        /// Used when no row is available, as by TargetTimeZone. The TaskTable gets the connection
        /// string of the cached database, and the log header is always set.
        /// </summary>
        public TargetMachine()
            : base()
        {
            _taskTable = new TaskTable(((CyviVia.ManagementSuite.Database.Database)DBCache.db).ConnectionString);
            _logfile = L10n.GetString("ColumnHeader.LogFile");
        }

        public override void DeleteFromTask()
        {
            // Removes the machine using the task id stored in the row, not one chosen by the
            // caller, and matches it on the machine's object id.
            _taskTable.RemoveMachineFromTaskWithObjid(_machineData.taskid, _machineData.objid);
        }

        public override TargetType TypeOfTarget
        {
            get { return TargetType.Machine; }
        }

        public override int ObjId
        {
            get { return _machineData.objid; }
        }

        public override string QueryName
        {
            get
            {
                return _queryName;
            }
        }

        public override string ObjectName
        {
            get
            {
                // Null and empty both become string.Empty, so callers never receive null here.
                if (_machineData.apmPolicyUserObjectName == null || _machineData.apmPolicyUserObjectName.Length == 0)
                {
                    return string.Empty;
                }
                return _machineData.apmPolicyUserObjectName;
            }
        }

        public override void AddToTask(int taskId)
        {
            _taskTable.AddMachineToTaskWithObjid(taskId, Id);
        }

        public override int Id
        {
            get
            {
                return _machineData.objid;
            }
        }

        public override string Name
        {
            get
            {
                return _machineData.szDisplayName;
            }
        }

        public override string Hostname
        {
            get
            {
                return _machineData.szHostName;
            }
        }

        public override string IPAddress
        {
            get
            {
                return _machineData.szIP;
            }
        }

        public override string Result
        {
            get
            {
                string strRetCode = string.Empty;

                // Text mapping is tried only once the target has finished (done, failed,
                // failed-no-retry or status 11). For other states, and for multicast-cache-only
                // targets, the lookup is skipped and the stock message for the code is used.
                if (_machineData.iStatus == (int)MACSTATUS.DONE
                    || _machineData.iStatus == (int)MACSTATUS.FAILED
                    || _machineData.iStatus == (int)MACSTATUS.FAILEDDONTRETRY
                    || _machineData.iStatus == 11)
                {
                    if (!ForMulticastCacheOnly)
                    {
                        // Mapped descriptions are looked up in the shared cache by task, return
                        // code and machine object id.
                        strRetCode = RTCMappingsCache.Description(TaskId, _machineData.iRetCode, _machineData.objid);
                    }
                }
                if (string.IsNullOrEmpty(strRetCode) == false)
                {
                    return strRetCode;
                }

                int code;
                // When the code carries a mapping facility, only its low 16 bits select the
                // message; such a code of 0x00050003 would become 3. Other codes are used whole.
                if (ReturnCodeTemplateItem.HasMappingFacility(_machineData.iRetCode))
                {
                    code = _machineData.iRetCode & 0x0000FFFF;
                }
                else
                {
                    code = _machineData.iRetCode;
                }

                return Messages.LoadMachineResult(code);
            }
        }

        public override string ReturnCode
        {
            get
            {
                // Only finished states report a code. The low 16 bits are reinterpreted as a
                // signed short, so 0x0000FFFF prints as -1 and 0x00000005 as 5.
                if (_machineData.iStatus == (int)MACSTATUS.DONE
                    || _machineData.iStatus == (int)MACSTATUS.FAILED
                    || _machineData.iStatus == (int)MACSTATUS.FAILEDDONTRETRY
                    || _machineData.iStatus == 11)
                {
                    return Convert.ToString((short)(_machineData.iRetCode & 0x0000FFFF));
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override string LogFile
        {
            get
            {
                return _logfile;
            }
        }

        public override string Status
        {
            get
            {
                // Built on the first read and cached on this instance; codes 4 and 12 both map to
                // the active text.
                if (_statusStrings == null)
                {
                    _statusStrings = new System.Collections.Specialized.HybridDictionary();
                    _statusStrings[(MACSTATUS)4] = L10n.GetString("Status.Active");
                    _statusStrings[(MACSTATUS)8] = L10n.GetString("Status.Cancelled");
                    _statusStrings[(MACSTATUS)2] = L10n.GetString("Status.Done");
                    _statusStrings[(MACSTATUS)3] = L10n.GetString("Status.Failed");
                    _statusStrings[(MACSTATUS)5] = L10n.GetString("Status.FailedDontRetry");
                    _statusStrings[(MACSTATUS)6] = L10n.GetString("Status.Invalid");
                    _statusStrings[(MACSTATUS)(-1)] = L10n.GetString("Status.NoChange");
                    _statusStrings[(MACSTATUS)7] = L10n.GetString("Status.Unreachable");
                    _statusStrings[(MACSTATUS)0] = L10n.GetString("Status.Waiting");
					_statusStrings[(MACSTATUS)1] = L10n.GetString("Status.Working");
					_statusStrings[(MACSTATUS)10] = L10n.GetString("Status.Delayed");
					_statusStrings[(MACSTATUS)12] = L10n.GetString("Status.Active");
                }
                // A status that is not listed, such as 11, has no entry, and the as cast then
                // returns null.
                return _statusStrings[(MACSTATUS)_machineData.iStatus] as string;
            }
        }

        public override int StatusInt
        {
            get
            {
                return _machineData.iStatus;
            }
        }

        public override string Type
        {
            get
            {
                return _machineData.szType;
            }
        }

        public override string CustomMessage
        {
            get
            {
                if (_machineData.customMessage != null)
                {
                    return _machineData.customMessage;
                }
                else
                {
                    return "";
                }
            }
        }

        public override int ImageIndex
        {
            get
            {
                // The mac check runs first, so an unmanaged Mac still gets the Apple icon; ToLower
                // makes the match ignore case.
                if (_machineData.szType.ToLower().Equals("mac"))
                {
                    return (int)Images.AppleIcon;
                }
                else if (UnManagedApi.IsUnmanagedMachine(_machineData.szScanType))
                {
                    return (int)Images.UnmanagedSystem;
                }
                else
                {
                    return base.ImageIndex;
                }
            }
        }

        /// <summary>
        /// Backs the override of the base's no-op setter, so only machine-based targets remember
        /// this flag; Result reads it to skip cache lookups.
        /// </summary>
        private bool _bForMulticastCacheOnly = false;

        public override bool ForMulticastCacheOnly
        {
            get
            {
                return _bForMulticastCacheOnly;
            }
            set
            {
                _bForMulticastCacheOnly = value;
            }
        }
    }
}
