/*
 * Decides whether a scheduler handler needs targets, and builds target machine objects for
 * scheduled tasks. SchedulerSnapin.TargetsRequired answers by handler name alone.
 * SchedulerTargetMachine loads machine rows by computer id in batches of up to 1000. It wraps each
 * row, or a MACHINE_DATA record, as an ITargetMachine holding name, status, return code, device
 * id, OS strings and IP address. The OS family is derived in each constructor from the device id
 * and OS type string, and later setters do not recompute it.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Apm;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data.DelegatedTasks;
using CyviVia.ManagementSuite.TaskHandler;
using MACHINE_DATA = CyviVia.ManagementSuite.Data.MACHINE_DATA;
using RollingLog = CyviVia.ManagementSuite.Database.RollingLog;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    internal class SchedulerSnapin
    {
        internal static bool TargetsRequired(string snapinName)
        {
            // Returns false only for these exact, case-sensitive handler names, and true for every
            // other name, including unknown ones. Several of them equal ScheduleExe values, such
            // as "Update Vulnerability Information", "PublishReport" and "Workflow Processor".
            if (snapinName == ("Unmanaged Device Discovery") ||
                snapinName == ("Update Vulnerability Information") ||
                snapinName == ("Database Rollup Task") ||
                snapinName == ("PublishReport") ||
                snapinName == ("Replication") ||
                snapinName == ("SLM Update Active Directory information") ||
                snapinName == ("AV Definition Pusher") ||
                snapinName == ("DataProtectionSync") ||
                snapinName == ("Workflow Processor") ||
                snapinName == ("Google Apps Device Inventory Poll") ||
                snapinName == ("Mobile Discovery (Exchange Server)") ||
                snapinName == ("Unmanaged Device Discovery IPV6")
                )
                return false;
            return true;
        }
    }

    public class SchedulerTargetMachine : ITargetMachine
    {
        /// <summary>
        /// Appends one SchedulerTargetMachine per returned row. Ids with no row add nothing, so the
        /// list can end up shorter than the id array.
        /// </summary>
        protected static void LoadTargetsByComputerIds(ref System.Collections.ArrayList targetMachines, int[] computerIds)
        {
            // An empty id array returns before any database call.
            if (computerIds.Length == 0)
            {
                return;
            }

            System.Data.DataTable tableTargets = DelegatedMachine.LoadTargetMachinesByIds(computerIds);
            if (tableTargets == null || tableTargets.Rows == null || tableTargets.Rows.Count == 0)
            {
                return;
            }

            foreach (System.Data.DataRow row in tableTargets.Rows)
            {
                int computerIdn = row.GetInt( "COMPUTER_IDN" );
                // TrimEnd strips trailing whitespace from each string column before it is stored.
                string name = row.GetString( "DISPLAYNAME" ).TrimEnd();
                string deviceId = row.GetString("DEVICEID" ).TrimEnd();
                string osType = row.GetString( "TYPE" ).TrimEnd();
                string osTypeString = row.GetString( "OSType" ).TrimEnd();
                string osVersionString = row.GetString( "Version" ).TrimEnd();
                targetMachines.Add(new SchedulerTargetMachine(computerIdn, name, deviceId, osType, osTypeString, osVersionString));
            }
        }

        /// <summary>
        /// Largest number of ids sent to LoadTargetMachinesByIds in one call.
        /// </summary>
        protected static int _TargetLoadBatchSize = 1000;
        public static ITargetMachine[] LoadTargetMachines(List<int> computerIdns)
        {
            System.Collections.ArrayList targetMachines = new System.Collections.ArrayList();
            int stillToBeProcessed = 0;
            // stillToBeProcessed counts the ids already taken, and each pass copies the next
            // batch. For example, 2500 ids give batches of 1000, 1000 and 500, which means three
            // database calls.
            while (stillToBeProcessed < computerIdns.Count)
            {
                int nextBatchSize = (computerIdns.Count - stillToBeProcessed);
                if (nextBatchSize > _TargetLoadBatchSize)
                {
                    nextBatchSize = _TargetLoadBatchSize;
                }

                int[] nextIds = new int[nextBatchSize];
                computerIdns.CopyTo(stillToBeProcessed, nextIds, 0, nextBatchSize);
                stillToBeProcessed += nextBatchSize;

                LoadTargetsByComputerIds(ref targetMachines, nextIds);
            }

            // The array is created as SchedulerTargetMachine[], so ArrayList.CopyTo needs every
            // stored element to be of that type; callers see it as ITargetMachine[]. An empty id
            // list gives an empty array.
            ITargetMachine[] final = new SchedulerTargetMachine[targetMachines.Count];
            ITargetMachine[] tmpMachines = final;
            targetMachines.CopyTo(tmpMachines);
            return tmpMachines;
        }

        private string _name = "";
        private int _status;
        private int _retCode;
        private TargetOS _os;
        private string _clientDir;
        private string _machineLog = "";
        private bool _updateIPAddress;
        private string _deviceId = "";
        private string _osType = String.Empty;
        private string _osTypeString = String.Empty;
        private string _osVersionString = String.Empty;
        private int _id;
        /// <summary>
        /// Stays IPAddress.None unless the MACHINE_DATA constructor parses an address or
        /// IpAddress(ip) sets one.
        /// </summary>
        private System.Net.IPAddress _deviceIpAddress = System.Net.IPAddress.None;
        /// <summary>
        /// Neither constructor sets this, so it is null until assigned.
        /// </summary>
        public List<string> MACAddresses { get; set; }

        public SchedulerTargetMachine ( int computerIdn, string displayName, string deviceId, string osType, string osTypeString, string osVersionString ) {
                _id = computerIdn;
                _name = displayName;
                _deviceId = deviceId;
                _osType = osType;                
                _osTypeString = osTypeString;
                _osVersionString = osVersionString;
                _clientDir = "";
                _machineLog = "";
                _retCode = 0;
                _status = 0;
                _updateIPAddress = false;
                // Computed last because GetTargetOS reads the device id and OS type string
                // assigned above.
                _os = GetTargetOS();
        }

        public SchedulerTargetMachine ( MACHINE_DATA machineData ) 
        {
            _clientDir = "";
            _id = machineData.objid;
            _machineLog = "";
            _name = machineData.szDisplayName;
            _retCode = machineData.iRetCode;
            _status = machineData.iStatus;
            _updateIPAddress = false;
            _osType = machineData.szType;
            _deviceId = machineData.szDeviceID;
            _osTypeString = machineData.szOSType;
            _osVersionString = machineData.szOSVersion;
            // Same ordering as the other constructor: the OS is derived only after the string
            // fields are copied.
            _os = GetTargetOS();

            try
            {
                // A null or malformed address is logged, and the field keeps IPAddress.None.
                _deviceIpAddress = System.Net.IPAddress.Parse(machineData.szIP);                
            }
            catch (ArgumentNullException nullIPaddress)
            {
                RollingLog.Log("SchedulerTargetMachine Constructor IP Address is null: [{0}]", nullIPaddress.Message);
            }
            catch (FormatException ipAddressFormatException)
            {
                RollingLog.Log("SchedulerTargetMachine Constructor IP Address is not valid: '{0}' [{1}]", machineData.szIP, ipAddressFormatException.Message);
            }
            
        }
    

        /// <summary>
        /// Works on lowercased copies. An empty or "unassigned" device id gives TOS_Undefined,
        /// whatever the OS string says. Otherwise only the OS type string is checked, in this
        /// order: "linux", then "mac" (TOS_OSX when it contains "mac os x", else TOS_Mac), then
        /// "ux". The order matters because "linux" also contains "ux". "HP-UX" gives TOS_Unix, and
        /// a string matching none of these gives TOS_None.
        /// </summary>
        public TargetOS GetTargetOS()
        {
            
            TargetOS osResult = TargetOS.TOS_None;
            string osType = _osType.ToLower();
            string osTypeStr = _osTypeString.ToLower();
            string deviceId = _deviceId.ToLower();

            if (String.IsNullOrEmpty(deviceId) || "unassigned" == deviceId)
            {
                return TargetOS.TOS_Undefined;
            }
          
            if (osTypeStr.Contains("linux"))
            {
                osResult = TargetOS.TOS_Linux;
            }
            else if (osTypeStr.Contains("mac"))
            {
                osResult = osTypeStr.Contains("mac os x") ? TargetOS.TOS_OSX : TargetOS.TOS_Mac;
            }
            else if (osTypeStr.Contains("ux"))
            {
                osResult = TargetOS.TOS_Unix;
            }
            else
            {
                // Default to the generic Win32 result set... all other families are not represented as types at this time.
                osResult = TargetOS.TOS_None;
            }
     
            return osResult;
        }

        #region ITargetMachine members

        public string Name()
        {
            return _name;
        }

        public void Name( string name )
        {
            _name = name;
        }

        public int Status()
        {
            return _status;
        }

        public void Status( int status )
        {
            _status = status;
        }

        public int RetCode()
        {
            return _retCode;
        }

        public TargetOS OS()
        {
            return _os;
        }

        public void OS( TargetOS tos )
        {
            // Replaces the value from GetTargetOS; later changes to the device id or OS type
            // string do not recompute it.
            _os = tos;
        }

        public string ClientDir()
        {
            return _clientDir;
        }

        public void ClientDir( string dir )
        {
            _clientDir = dir;
        }

        public bool UpdateIPAddress()
        {
            // Both constructors clear this flag and no member sets it, so it reads false.
            return _updateIPAddress;
        }

        public int Id()
        {
            return _id;
        }

        public void Id( int id )
        {
            _id = id;
        }

        public string MachineLog()
        {
            return _machineLog;
        }

        public bool AppendToMachineLog( string message )
        {
            // Appends with no separator, so callers supply any line breaks; the result is always
            // true.
            _machineLog += message;
            return true;
        }

        public bool WasMulticastSuccessful()
        {
            // Always false for this class.
            return false;
        }

        public string InventoryDeviceId()
        {
            return _deviceId;
        }

        public void InventoryDeviceId( string deviceId )
        {
            _deviceId = deviceId;
        }

        public System.Net.IPAddress IpAddress()
        {
            return _deviceIpAddress;
        }

        public void IpAddress( System.Net.IPAddress ip )
        {
            _deviceIpAddress = ip;
        }

        public string OSType()
        {
            // Returns the OS type string (the OSType column or szOSType), not the TYPE value kept
            // in _osType.
            return _osTypeString;
        }

        public void OSType( string ostype )
        {
            // Changing the OS type string does not recompute OS().
            _osTypeString = ostype;
        }

        public string OSVersion()
        {
            return _osVersionString;
        }

        public void OSVersion( string osversion )
        {
            _osVersionString = osversion;
        }

        #endregion
    }
}
