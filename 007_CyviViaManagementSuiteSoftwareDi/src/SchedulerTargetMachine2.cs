/*
 * Extends SchedulerTargetMachine with the login, MAC address, and the current task, stage, package
 * and return code of a device taking part in a task. One constructor starts from inventory
 * identity, sets every task field to a "no task" value and fills missing network, user and OS data
 * from inventory tables. The other copies a MACHINE_DATA record, then loads the task-machine row
 * followed by the task row for its TaskID. Every lookup goes through DBCache.db with NOLOCK reads,
 * and failures are caught and logged or ignored, so construction still succeeds with default
 * values. Further members classify the OS, check MDM enrollment and cache an EBA flag.
 */
using System;
using System.Data;
using System.Net;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.TaskHandler;


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class SchedulerTargetMachine2 : SchedulerTargetMachine
    {
        /// <summary>
        /// Null until IsEBA is first read. After that it caches the answer for the life of the
        /// object, including a false caused by a failed query, so later reads never query again.
        /// </summary>
        private bool? _IsEBA;

        public string UserName { get; set; }
        public string MACAddress { get; set; }
        public int TaskID { get; set; }
        public DateTime LastUpdate { get; set; }
        public DateTime TaskStartTime { get; set; }
        public string TaskName { get; set; }
        public string DisplayReturnCode { get; set; }
        public string ActualReturnCode { get; set; }
        public ETask.TaskTypeEnum TaskType { get; set; }
        public int CurrentPackageId { get; set; }
        public TaskMachineStage CurrentMachineStage { get; set; }

        public string CurrentMachineStageAsString => TaskStatus.TaskMachineStage[CurrentMachineStage] as string;

        public string CurrentPackageName => PackageUtilities.PackageNameFromPackageId(CurrentPackageId);
        
        public string TaskTypeAsString => Task.TaskTypeAsString(TaskType);

        public bool IsEBA
        {
            get
            {
                if (!_IsEBA.HasValue)
                {
                    _IsEBA = GetEBA(Id());
                }
                return _IsEBA.Value;
            }
        }

        /// <summary>
        /// Reads ReportedVersion rows for the computer and returns true at the first row whose
        /// field is not null. It also returns true after the loop when no row qualifies, so false
        /// comes only from an exception in the query or the row access.
        /// </summary>
        public bool GetEBA(int computer_idn)
        {
            try
            {
                // NOLOCK lets SQL Server read without taking shared locks, so rows being written
                // by other sessions can be seen uncommitted; the other queries in this class use
                // the same hint.
                string cmd = $@"select ReportedVersion from ClientCfgComputer c WITH(NOLOCK) where c.Computer_idn  = ?";
                var paramarray = new object[] { computer_idn };
                var ebaversiondata = DBCache.db.ExecuteDataTableP(cmd, paramarray);
                foreach (System.Data.DataRow row in ebaversiondata.Rows)
                {
                    if (row["ReportedVersion"] != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public string CurrentMachineStatusAsString
        {
            get
            {
                // TaskID 0 is the "no task" value set by the device constructor, so such machines
                // show a blank status instead of looking up Status(), which that constructor sets
                // to -1.
                if (TaskID == 0)
                {
                    return string.Empty;
                }
                return TaskStatus.StatusStrings[(MACSTATUS)Status()] as string;
                
            }
        }

        //TargetMachine Constructor for the Profile install options[Basically to run targeted tasks]
        public SchedulerTargetMachine2(int computerIdn, string displayName, string deviceId, string osType, string osTypeString, string osVersionString)
            : base(computerIdn, displayName, deviceId, osType, osTypeString, osVersionString)
        {
            // Every task field starts at its "no task" value: 0 id, -1 package and stage, MinValue
            // times. GetTargetInfo fills only network, user and OS data and leaves these
            // untouched.
            this.TaskID = 0;
            this.LastUpdate = DateTime.MinValue;
            this.TaskName = string.Empty;
            this.DisplayReturnCode = string.Empty;
            this.ActualReturnCode = string.Empty;
            this.CurrentPackageId = -1;
            this.CurrentMachineStage = (TaskMachineStage)(-1);
            this.Status(-1);
            this.TaskStartTime = DateTime.MinValue;
            // Runs last, so its fill-only-if-empty checks see the IP and OS type the base
            // constructor assigned.
            GetTargetInfo();
        }

        public SchedulerTargetMachine2(MACHINE_DATA md)
            : base(md)
        {
            this.UserName = md.szLoginName;
            try
            {
                // A null or malformed szIP is logged and skipped, leaving whatever IP the base
                // constructor assigned; construction continues either way.
                IpAddress(IPAddress.Parse(md.szIP));
            }
            catch (ArgumentNullException e)
            {
                RollingLog.Log("SchedulerTargetMachine2 MD Constructor IP Address is null: [{0}]", e.Message);
            }
            catch (System.FormatException e)
            {
                RollingLog.Log("SchedulerTargetMachine2 MD Constructor IP Address is not valid: '{0}' [{1}]", md.szIP , e.Message);
            }
            this.MACAddress = md.szMACAddress;
            this.TaskID = md.taskid;
            this.ActualReturnCode = md.iRetCode.ToString();
            
            
            // ActualReturnCode keeps the raw code. DisplayReturnCode drops the facility code when
            // ChartHelper reports one present and otherwise repeats the raw value.
            this.DisplayReturnCode = ChartHelper.HasCyviViaFacilityCode(md.iRetCode) ? ChartHelper.RemoveCyviViaFacilityCode(md.iRetCode).ToString() : md.iRetCode.ToString();
            
            
            // Order matters. The task-machine lookup sets CurrentPackageId first, and
            // GetAdditionalTaskInfoFromTaskId replaces it with the task's package only while it is
            // still 0. If the machine row is missing, the value becomes -1 and stays that way.
            GetAdditionalTaskMachineInfoFromTaskId();
            GetAdditionalTaskInfoFromTaskId();
        }

        /// <summary>
        /// Reads only the first row of a join of NIC, computer, TCP and OS inventory for this
        /// computer. With no row it clears IP, MAC, user and OS type. Otherwise it fills each of
        /// them only when still empty, uppercasing the MAC. Any exception is silently swallowed,
        /// leaving the fields as set up to that point.
        /// </summary>
        private void GetTargetInfo()
        {
            try
            {
                string cmd = @"select ns.nicaddress as MACAdress, c.LoginName, t.Address, os.ostype as OSType " +
                             "from NetworkSoftware ns WITH(NOLOCK), Computer c WITH(NOLOCK), TCP t WITH(NOLOCK), Operating_System os WITH(NOLOCK) " +
                             "where " +
                             "os.Computer_Idn = c.Computer_Idn and " +
                             "ns.Computer_Idn = c.Computer_Idn and " +
                             "t.Computer_Idn = c.Computer_Idn and " +
                             "c.Computer_Idn = ?";

                DataTable dt = DBCache.db.ExecuteDataTableP(cmd, Id());
                if (dt == null || dt.Rows.Count <= 0)
                {
                    IpAddress(IPAddress.None);
                    this.MACAddress = string.Empty;
                    this.UserName = string.Empty;
                    OSType(string.Empty);
                    return;
                }

                if (this.IpAddress() == IPAddress.None)
                {
                    string ip = dt.Rows[0].GetString("Address");
                    try
                    {
                        IpAddress(IPAddress.Parse(ip));
                    }
                    catch (ArgumentNullException e)
                    {
                        RollingLog.Log("SchedulerTargetMachine2 GetTargetInfo IP Address is null: [{0}]", e.Message);
                    }
                    catch (System.FormatException e)
                    {
                        RollingLog.Log("SchedulerTargetMachine2 GetTargetInfo IP Address is not valid: '{0}' [{1}]", ip, e.Message);
                    }
                }

                if (string.IsNullOrEmpty(this.MACAddress))
                {
                    this.MACAddress = (dt.Rows[0].GetString("MACAdress")).ToUpperInvariant();
                }

                if (string.IsNullOrEmpty(this.UserName))
                {
                    this.UserName = dt.Rows[0].GetString("LoginName");
                }

                // OS() is derived from the OS type, so it is recomputed only when the type was
                // just filled from the database.
                if (string.IsNullOrEmpty(OSType()))
                {
                    OSType(dt.Rows[0].GetString("OSType"));
                    OS(GetTargetOS());
                }


            }
                
            catch (Exception)
	        {
	        }
        }

        /// <summary>
        /// A negative TaskID skips the lookup, but 0 still queries. A matching row fills name, type
        /// and start time (MinValue when null), and the task's package only when CurrentPackageId
        /// is 0. With no row, those fields reset to their "no task" values, including -1 for the
        /// package. Errors are logged, and fields keep what was set before the failure.
        /// </summary>
        private void GetAdditionalTaskInfoFromTaskId()
        {
            try
            {
                // get task_name if available
                if (this.TaskID < 0)
                {
                    return;
                }

                string cmd = "select task_name as TaskName, TaskType, Package_Idn as PackageId, Initial_Start as StartTime from ld_task WITH(NOLOCK) where ld_task_idn = ?";

                DataTable dt = DBCache.db.ExecuteDataTableP(cmd, this.TaskID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    this.TaskName = dt.Rows[0].GetString("TaskName");
                    this.TaskType = (ETask.TaskTypeEnum) dt.Rows[0].GetInt("TaskType");
                    this.TaskStartTime = dt.Rows[0].GetDateTimeNullable("StartTime", DateTime.MinValue).Value;
                    int packageId = dt.Rows[0].GetInt("PackageId");
                    
                    if(this.CurrentPackageId == 0)                    
                    {
                        this.CurrentPackageId = packageId;
                    }

                }
                else
                {
                    this.TaskName = string.Empty;
                    this.TaskType = default(ETask.TaskTypeEnum);
                    this.CurrentPackageId = -1;
                    this.TaskStartTime = DateTime.MinValue;
                
                }
            }
            catch (Exception e)
            {
                RollingLog.Log("SchedulerTargetMachine2.GetAdditionalTaskInfoFromTaskId: Got an exception trying to get additional task information, exception was: [{0}]", e.Message);
            }
        }

        /// <summary>
        /// Needs both a non-negative task id and a non-negative computer id. The matching
        /// ld_task_machine row supplies last update (MinValue when null), stage and package; with
        /// no row they become MinValue, -1 and -1.
        /// </summary>
        private void GetAdditionalTaskMachineInfoFromTaskId()
        {
            try
            {
                if (this.TaskID < 0 || this.Id() < 0)
                {
                    return;
                }

                string cmd = "select status_time as LastUpdate, stage, package_idn as PackageId from ld_task_machine WITH(NOLOCK) where ld_task_idn = ? and computer_idn = ?";

                DataTable dt = DBCache.db.ExecuteDataTableP(cmd, this.TaskID, this.Id());
                if (dt != null && dt.Rows.Count > 0)
                {
                    this.LastUpdate = dt.Rows[0].GetDateTimeNullable("LastUpdate", DateTime.MinValue).Value;
                    this.CurrentMachineStage = (TaskMachineStage) dt.Rows[0].GetInt("stage");
                    this.CurrentPackageId = dt.Rows[0].GetInt("PackageId");
                }
                else
                {
                    this.LastUpdate = DateTime.MinValue;
                    this.CurrentMachineStage = (TaskMachineStage)(-1);
                    this.CurrentPackageId = -1;
                }
            }
            catch (Exception e)
            {
                RollingLog.Log("SchedulerTargetMachine2.GetLastUpdateTime: Got an exception trying to get additional task information, exception was: [{0}]", e.Message);
            }
        }

        public bool IsServerOS()
        {
            // Case-insensitive substring match, so any OS type containing "server" anywhere counts
            // as a server.
            return this.OSType().ToLowerInvariant().Contains("server");
        }

        // Checks if the Targeted Device is MDM Managed[Profile]
        public Boolean IsMdmManaged()
        {
            try
            {
                // Only the first MobileDevices row is checked: the device counts as MDM managed
                // when its Authority value is non-empty. No row, an empty value or an exception
                // gives false, and an exception is also logged.
                string cmd = "select Authority from MobileDevices WITH(NOLOCK) where Computer_Idn = ?";
                DataTable stage1Table = DBCache.db.ExecuteDataTableP(cmd, this.Id());
                if (stage1Table == null || stage1Table.Rows.Count <= 0)
                {
                    return false;
                }

                string macAuthorityIdn = stage1Table.Rows[0].GetString("Authority");
                
                if (macAuthorityIdn.IsNullOrEmpty())
                {
                    return false;
                }

                return true;

                
            }

            catch (Exception ex)
            {
                RollingLog.Log("Exception encountered [{0}] while checking mdm status of device.", ex.Message);
                return false;
            }

        }

        public bool IsMacOS()
        {
            RollingLog.Log("IsMacOS()");

            return TargetOS.Mac == this.OS() ||
                   TargetOS.WindowsARM == this.OS() ||
                   TargetOS.WindowsARM64 == this.OS();
        }

        public bool IsWindows()
        {
            return TargetOS.Windows == this.OS() ||
                   TargetOS.Windows8x86 == this.OS() ||
                   TargetOS.WindowsPhone7 == this.OS();
        }

        public  bool IsWindows8OrLater()
        {
            try
            {
                VersionInfo version = Conversion.SafeVersionInfoFromString(OSVersion());
                // A major version above 6 passes outright, and major 6 passes only when the minor
                // version is at least 3. So 10.0 gives true, 6.3 gives true, 6.1 gives false and
                // 5.x gives false. The result also requires IsWindows() and a non-server OS type,
                // and any exception while parsing yields false.
                Func<bool> isWinEightOrHigher = () => version.Major > 6 ? true : (version.Major >= 6 && !(version.Minor < 3));

                return IsWindows() && isWinEightOrHigher() && !IsServerOS();

            }
            catch (Exception)
            {

                return false;
            }
        }
    }
}
