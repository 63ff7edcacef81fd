using System;
using System.Net;
using System.Data;
using System.Collections;
using NtSola=CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.TaskHandler;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Information;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Resolves DNS addresses for a task
    /// </summary>
    public class TaskDNSResolver
    {
        /// <summary>
        /// A handle to the database, loaded when first used.
        /// </summary>
        private CyviViaDatabase _database;
        private CyviVia.ManagementSuite.TaskHandler.ITargetMachine[] _targets;
        private RowHelper _currentRow;
        /// <summary>
        /// Loaded on first access and kept for the life of this resolver, so unmanaged machines
        /// added later are not seen.
        /// </summary>
        private ArrayList _unmanagedMachines;

        /// <summary>
        /// The database handler
        /// </summary>
        public CyviViaDatabase Database
        {
            get
            {
                if (_database == null)
                {
                    _database = DBCache.db;
                }

                return _database;
            }
        }

        /// <summary>
        /// The current target that is being resolved
        /// </summary>
        public CyviVia.ManagementSuite.TaskHandler.ITargetMachine CurrentTarget { get; set; }

        /// <summary>
        /// The packet's targets
        /// </summary>
        public ITargetMachine[] Targets
        {
            get { return _targets; }
            set { _targets = value; }
        }

        /// <summary>
        /// The current unmanaged machine that is being resolved
        /// </summary>
        public object CurrentUnManagedMachine { get; set; }

        /// <summary>
        /// The current RowHelper object
        /// </summary>
        public RowHelper CurrentRow
        {
            get
            {
                if (_currentRow == null)
                {
                    // Cached per machine; FindMachineInUnManagedList clears it whenever the
                    // current machine changes.
                    _currentRow = new RowHelper(CurrentUnManagedMachine as DataRow);
                }

                return _currentRow;
            }
        }

        /// <summary>
        /// The name of the current unmanaged machine
        /// </summary>
        public string CurrentUnManagedMachineName
        {
            get { return CurrentRow.GetString("DeviceName"); }
        }

        /// <summary>
        /// The current ip address of the unmanaged machine
        /// </summary>
        public IPAddress CurrentUnManagedMachineIpAddress
        {
            get { return IPAddress.Parse(UnPadIpAddress(CurrentRow.GetString("Address"))); }
        }

        /// <summary>
        /// The identity of the unmanaged machine
        /// </summary>
        public int CurrentIdentity
        {
            get { return CurrentRow.GetInt("Computer_Idn"); }
        }

        /// <summary>
        /// All of the unmanged machines in an ArrayList
        /// </summary>
        public ArrayList UnManagedMachines
        {
            get
            {
                if (_unmanagedMachines == null)
                {
                    _unmanagedMachines = new ArrayList();

                    // Unmanaged machines are those with DeviceId "Unassigned" and no Type, joined
                    // with their stored address.
                    string sql = @"SELECT c.Computer_Idn, c.DeviceName, c.DeviceId, t.Address FROM Computer c, tcp t WHERE c.DeviceId = ? AND c.Computer_Idn = t.Computer_Idn AND c.Type IS NULL";
                    DataTable tbl = Database.ExecuteDataTableP(sql, new object[] { "Unassigned" });

                    if (tbl == null || tbl.Rows.Count <= 0)
                    {
                        return _unmanagedMachines;
                    }

                    foreach (DataRow unmanagedMachine in tbl.Rows)
                    {
                        _unmanagedMachines.Add(unmanagedMachine);
                    }
                }

                return _unmanagedMachines;
            }
        }

        private TaskDNSResolver()
        {
        }

        private TaskDNSResolver(ITargetMachine[] machines)
        {
            Targets = machines;
        }

        private bool FindMachineInUnManagedList(ITargetMachine target)
        {
            // find machines that aren't discovered/pilot assigned
            foreach (DataRow unmanagedMachine in UnManagedMachines)
            {
                RowHelper row = new RowHelper(unmanagedMachine);
                // Names are compared without regard to case.
                if (row.GetString("DeviceName").ToLower() == target.Name().ToLower())
                {
                    // Clears the cached row so CurrentRow reads the newly matched machine.
                    _currentRow = null;
                    CurrentUnManagedMachine = unmanagedMachine;
                    return true;
                }
            }

            return false;
        }

        private static string UnPadQuartet(string quartet)
        {
            string unPadded = quartet.TrimStart(new Char[] { '0' });
            // An all-zero part such as "000" becomes "0"; only an empty part stays empty.
            return (unPadded.Length > 0 || quartet.Length == 0) ? unPadded : "0";
        }

        private string UnPadIpAddress(string strIp)
        {
            string strUnPaddedIpAddress = string.Empty;
            string[] quartets = strIp.Split(new Char[] { '.' });
            // Anything not of four dotted parts gives an empty string, which IPAddress.Parse
            // rejects.
            if (quartets.Length == 4)
            {
                strUnPaddedIpAddress = string.Format("{0}.{1}.{2}.{3}", UnPadQuartet(quartets[0]), UnPadQuartet(quartets[1]), UnPadQuartet(quartets[2]), UnPadQuartet(quartets[3]));
            }

            return strUnPaddedIpAddress;
        }

        private bool IpAddressMatches(string strNewIpAddress)
        {
            try
            {
                IPAddress ipAddr = IPAddress.Parse(UnPadIpAddress(strNewIpAddress));
                // Compares parsed addresses, so padded and unpadded forms of the same address
                // count as equal.
                return (ipAddr.Equals(CurrentUnManagedMachineIpAddress));
            }
            catch (Exception ex)
            {
                LogToTarget(string.Format("Error parsing target ip address, error was {0}", ex.Message));
            }

            // A parse failure counts as a mismatch, so the new address is written anyway.
            return false;
        }

        private void UpdateCurrentUnManagedMachineIpAddress(string strNewIp)
        {
            if (String.IsNullOrEmpty(strNewIp))
                return;

            string sql = "UPDATE tcp SET Address = ? WHERE Computer_Idn = ?";

            // try and update
            try
            {
                // The resolved address is stored as DNS gave it, with no padding.
                Database.ExecuteNonQueryP(sql, new object[] { strNewIp, CurrentIdentity });
            }
            catch (Exception ex)
            {
                LogToTarget(string.Format("Unable to update the DNS resolved address for target machine {0}, error was {1}.", CurrentUnManagedMachineName, ex.Message));
            }
        }

        private void LogToTarget(string strLogEntry)
        {
            // Writes to the log of CurrentTarget, which must be set before this is called.
            CurrentTarget.AppendToMachineLog(strLogEntry);
        }

        /// <summary>
        /// Gets an instance of the DNS Resolver
        /// </summary>
        /// <returns>An instance of the DNS Resolver</returns>
        public static TaskDNSResolver GetInstance()
        {
            return new TaskDNSResolver();
        }

        /// <summary>
        /// Gets an instance of the DNS Resolver
        /// </summary>
        /// <param name="machines">The machines to resolve</param>
        /// <returns>An instance of the DNS Resolver</returns>
        public static TaskDNSResolver GetInstance(ITargetMachine[] machines)
        {
            return new TaskDNSResolver(machines);
        }

        /// <summary>
        /// Resolves the DNS address
        /// </summary>
        public void DNSResolveTargets()
        {
            // Returns early so no DNS lookups are made when there are no unmanaged machines.
            if (UnManagedMachines.Count <= 0)
            {
                return;
            }

            foreach (var target in this.Targets)
            {
                try
                {
                    CurrentTarget = target;

                    // find machines that aren't discovered/pilot assigned
                    if (!FindMachineInUnManagedList(target))
                    {
                        // not an unmanaged machine
                        LogToTarget(string.Format("Target machine {0} is not an unmanaged machine.", target.Name()));
                        continue;
                    }

                    LogToTarget(string.Format("Resolving target machine {0}.", target.Name()));

                    // need to resolve unmanaged machine
                    IPHostEntry hostEntry = Dns.GetHostEntry(target.Name());

                    // Only the first IPv4 address DNS returns is used; if there is none, this is
                    // logged and the target is skipped.
                    IPAddress newAddress = Array.Find(hostEntry.AddressList, a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                    if (newAddress == null)
                    {
                        LogToTarget(string.Format("No IPv4 address found for target machine {0}.", target.Name()));
                        continue;
                    }
                    string strNewIpAddress = newAddress.ToString();

                    if (IpAddressMatches(strNewIpAddress))
                        continue;

                    // The stored address is written before the target refreshes its own copy.
                    UpdateCurrentUnManagedMachineIpAddress(strNewIpAddress);

                    // update the table
                    target.UpdateIPAddress();
                }
                catch (Exception ex)
                {
                    LogToTarget(string.Format("Unable to resolve target {0} via DNS, error was {1}.", target.Name(), ex.Message));
                }
            }
        }
    }
}
