/*
 * Scans one SNMP address and turns the answers into a Device record that is sent to a receive
 * service or written as an XML file. Callers set Address, Link, Logins, the MIB and group lists,
 * and Service or Filename, then call DoWork; that can happen repeatedly from a pool or once on the
 * caller's thread. GetAddressData pings the address and walks each chosen OID through an
 * SNMPManager. It chooses the device attributes from three facts: whether data came back, whether
 * a login answered, and whether the ping worked. Then it serializes and delivers the Device.
 * GetNextVariable writes into m_devFile, so it is only valid while GetAddressData has a Device
 * open.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using DorteRen.Utility;
using Dart.Snmp;
using Dart.Snmp.SimpleType;
using DorteRen.Core;
using DorteRen.Classes;
using DorteRen.Database;
using DorteRen.AssetControl;
using DorteRen.DiscoveryServices.DSReceive;

namespace DorteRen.DiscoveryServices
{
    public class SNMPDiscoverThread : DorteRen.Core.MultiThread
    {
        private string m_Filename = "";
        /// <summary>
        /// True only after the Filename setter has accepted a name and prepared its directory;
        /// GetAddressData then writes a file instead of calling Service.
        /// </summary>
        private bool m_bSave = false;

        /// <summary>
        /// Passed to SNMPManager.Timeout for each request, separately from the overall scan
        /// Timeout.
        /// </summary>
        public int ConTimeout { get; set; }
        public bool RemoteScanner { get; set; }

        public string Link
        {
            get
            {
                return m_sLinkAttr;
            }
            set
            {
                m_sLinkAttr = value;
            }
        }

        public bool AddIPOnly
        {
            get
            {
                return m_bAddIPOnly;
            }
            set
            {
                m_bAddIPOnly = value;
            }
        }

        public bool AddSNMPOnly
        {
            get
            {
                return m_bAddSNMPOnly;
            }
            set
            {
                m_bAddSNMPOnly = value;
            }
        }

        private DorteRen.Utility.ScriptControl m_sc = null; 
        private string m_sAddress="";
        private Device m_devFile = null;
        private  SNMPDatabase m_Db = null;
        private IDSReceive m_svc = null;
        private LoginSettings2[] m_Logins = null;
        private string m_sLinkAttr = "";
        private MibEntryList m_mibs = null;
        private OID_Addon_GroupList m_groups = null;
        /// <summary>
        /// Overall scan budget in seconds, read through Timeout by TimedOut.
        /// </summary>
        private int m_Timeout = 600;
        private bool m_bAddIPOnly = false;
        private bool m_bAddSNMPOnly = false;
        private System.Threading.TimerCallback m_timerDelegate = null;
        private bool m_CheckOnly = false;
        public bool m_Full = false;
        public bool m_Default = false;
        private DateTime m_Start = DateTime.MinValue;
        private string m_ConfigName = "";
        public const string SCANTYPESNMP = "SNMP";

        /// <summary>
        /// A failed database connection is swallowed and leaves m_Db null, which only matters once
        /// a scan needs MIB entries or group members.
        /// </summary>
        public SNMPDiscoverThread()
        {
            ConTimeout = 1;
            try
            {
                m_Db = new SNMPDatabase(DorteRen.Database.DALSALOR.ConnectionString);
            }
            catch { }
        }

        public string Filename
        {
            get
            {
                // Each read as a remote scanner assigns a fresh GUID name through the setter, so
                // every save gets a new file and m_bSave becomes true.
                if (RemoteScanner)
                {
                    Filename = GetNewFile();
                }
                return m_Filename;
            }
            set
            {
                // m_bSave starts false so that an empty name, or a failure below, sends results to
                // Service instead of a file.
                m_bSave = false;
                m_Filename = value;
                if (m_Filename != null && m_Filename.Length > 0)
                {
                    try
                    {
                        string sDir = System.IO.Path.GetDirectoryName(m_Filename);
                        if (!System.IO.Directory.Exists(sDir))
                            System.IO.Directory.CreateDirectory(sDir);
                        // An existing file is never overwritten: the name is replaced by FilePath
                        // plus a new GUID and ".xml" until no such file exists.
                        while (System.IO.File.Exists(m_Filename))
                        {
                            LogMessage("SNMPDiscoverThread.Filename.Set." + Name + ": Filename " + m_Filename + " already exists.", LogFile.LOG_TYPE.ERROR);
                            m_Filename = GetNewFile();
                        }
                        m_bSave = true;
                    }
                    catch (Exception ex)
                    {
                        LogMessage("SNMPDiscoverThread.Filename.Set." + Name + ": Error in setting filename" + m_Filename + ".  " + ex.Message + " " + ex.StackTrace, LogFile.LOG_TYPE.ERROR);
                    }
                }
            }
        }

        public string FilePath { get; set; }
        private string GetNewFile()
        {
            return FilePath + Guid.NewGuid().ToString() + ".xml";
        }

        public bool Full
        {
            get { return m_Full; }
            set { m_Full = value; }
        }

        public bool Default
        {
            get { return m_Default; }
            set { m_Default = value; }
        }

        public bool CheckOnly
        {
            get { return m_CheckOnly; }
            set { m_CheckOnly = value; }
        }

        public int Timeout
        {
            get
            {
                return m_Timeout;
            }
            set
            {
                m_Timeout = value;
            }
        }



        public MibEntryList MibList
        {
            get { return m_mibs; }
            set { m_mibs = value; }
        }

        public OID_Addon_GroupList OIDList
        {
            get { return m_groups; }
            set { m_groups = value; }
        }

        
        public LoginSettings2[] Logins
        {
            get { return m_Logins; }
            set { m_Logins = value; }
        }

        public string ConfigName
        {
            get { return m_ConfigName; }
            set { m_ConfigName = value; }
        }
        public IDSReceive Service
        {
            get { return m_svc; }
            set { m_svc = value; }

        }

        public string Address
        {
            get { return m_sAddress; }
            set
            {
                try
                {
                    object lockObject = new object();
                    System.Threading.Monitor.Enter(lockObject);
                    try
                    {
                        m_sAddress = value;
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(lockObject);
                    }
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                }
            }
        }

        /// <summary>
        /// Sets the scan deadline base and runs GetAddressData; any exception it rethrows is logged
        /// here instead of escaping to the caller.
        /// </summary>
        public override void DoWork()
        {
            System.Threading.Timer timeoutTimer = null;
            Thread timerThread = null;

            try
            {
                m_Start = System.DateTime.Now.AddSeconds(m_Timeout);

                        GetAddressData();
                        
                    }
            catch (Exception ex)
            {
                LogMessage("SNMPDiscoverThread.DoWork." + Name + ": Error in GetAddressData: " + ex.Message + " " + ex.StackTrace, LogFile.LOG_TYPE.ERROR);
            }
            finally
            {
                if (timeoutTimer != null)
                {
                    timeoutTimer.Dispose();
                    timeoutTimer = null;
                }
                if (timerThread != null)
                    timerThread = null;
            }
        }

        private bool TimedOut
        {
            get
            {
                // m_Start already holds the start time plus Timeout, so with the default 600
                // seconds this becomes true 1200 seconds after DoWork began.
                return (DateTime.Now > m_Start.AddSeconds(Timeout));
            }
        }


        /// <summary>
        /// Scans one address and delivers the result; every OID loop checks TimedOut both before
        /// and after each request so that a slow agent stops the scan.
        /// </summary>
        private void GetAddressData()
        {

            // This local hides the field, so the unpadding below changes only the local copy and
            // Address keeps the value it was set to.
            string m_sAddress = Address;
            string sLink = m_sLinkAttr ;
            MibEntryList mibs = m_mibs;
            OID_Addon_GroupList groups = m_groups;

            SNMPManager man = new SNMPManager();
            man.Logfile = Logfile;

            man.Timeout = ConTimeout;

            m_devFile = new Device();
            m_devFile.ScanType.Type = SCANTYPESNMP;
            // The link is built from the address as given, before unpadding; an invalid link skips
            // saving below.
            m_devFile.Link = new DeviceLinkAttr(sLink, m_sAddress);


            if (Logins == null || Logins.Length == 0)
            {
                LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": No logins for this config.", LogFile.LOG_TYPE.ERROR, true);
                return;
            }

            try
            {
                man.Logins = Logins;
                man.Database = m_Db;

                man.Address = m_sAddress;
                try
                {
                    // If UnPadIP throws, the manager keeps the address as given.
                    man.Address = m_sAddress = Utility.MP_IPFuncs.UnPadIP(m_sAddress);
                }
                catch { }

                LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Starting address " + man.Address, LogFile.LOG_TYPE.INFO, true);
                LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Link = " + m_devFile.Link.Name + " value = " + m_devFile.Link.Value, LogFile.LOG_TYPE.INFO, true, 1);
                bool bSNMP = false;
                bool bIP = false;
                bool bScanned = false;

                // The ping result matters only for the IP-only branch and the DNS lookup below.
                bIP = Utility.NetworkCheck.IsPingable(man.Address);
                if (bIP)
                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Could ping IP address.", LogFile.LOG_TYPE.INFO);
                else
                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Could NOT ping IP address.", LogFile.LOG_TYPE.INFO);

                // With no MIB entries and no groups configured, every MIB entry in the database is
                // walked; with only groups configured, neither branch runs and the group loop
                // alone scans.
                if ((mibs == null || mibs.Count == 0) && (groups == null || groups.Count == 0))
                {

                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Gettings all mib entries", LogFile.LOG_TYPE.INFO, true);
                    if (!TimedOut)
                    {
                        MibEntry[] entries = m_Db.GetAllMibEntries();
                        LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Gettings all mib entries. Count = " + entries.Length.ToString(), LogFile.LOG_TYPE.INFO, true);
                        for (int i = 0; i < entries.Length; i++)
                        {
                            MibEntry m = entries[i];
                            // The OID is recorded in OIDList before the timeout check, so the list
                            // can name an OID that was never requested.
                            m_devFile.OIDList.Add(new DorteRen.Utility.OIDScanElement(m.Oid));
                            if (TimedOut)
                            {
                                break;
                            }
                            if (GetNextVariable(man, m.Oid) != null)
                                bScanned = true;
                            // A failure on the first OID stops the loop, so an agent that answers
                            // no login costs one failed request rather than one per entry.
                            if (man.LastError != "" && i == 0)
                                break;

                            if (TimedOut)
                            {
                                break;
                            }
                        }
                    }
                }
                else if (mibs != null && mibs.Count > 0)
                {
                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Gettings selected mib entries.  Count = " + mibs.Count.ToString(), LogFile.LOG_TYPE.INFO, true);

                    int iEntry = 0;
                    foreach (MibEntry m in mibs)
                    {
                        m_devFile.OIDList.Add(new DorteRen.Utility.OIDScanElement(m.Oid));
                        if (TimedOut)
                        {
                            break;
                        }
                        if (GetNextVariable(man, m.Oid) != null)
                            bScanned = true;
                        if (man.LastError != "" && iEntry == 0)
                            break;
                        if (TimedOut)
                        {
                            break;
                        }

                        iEntry++;
                    }

                }

                // Groups run in addition to any MIB entries, but not for a remote scanner and not
                // after an earlier request has left an error.
                if (!RemoteScanner && groups != null && groups.Count > 0 && man.LastError == "" && !TimedOut)
                {
                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Gettings selected groups.  Count = " + groups.Count.ToString(), LogFile.LOG_TYPE.INFO, true);

                    foreach (OID_Addon_Group g in groups)
                    {
                        if (TimedOut)
                        {
                            break;
                        }
                        // Group members are read from the database per group; a null result skips
                        // that group.
                        SNMPOIDGroupMember[] members = m_Db.GetSNMPOIDGroupMembers(g.Idn);
                        if (members != null)
                        {
                            for (int i = 0; i < members.Length; i++)
                            {
                                if (TimedOut)
                                {
                                    break;
                                }
                                m_devFile.OIDList.Add(new DorteRen.Utility.OIDScanElement(members[i].OID));
                                VariableList vl = GetNextVariable(man, members[i].OID);
                                // This break leaves only the member loop; the next group is still
                                // tried, because LastError is not checked again at the group
                                // level.
                                if (man.LastError != "" && i == 0)
                                    break;
                                if (vl != null)
                                    bScanned = true;

                                if (TimedOut)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                if (TimedOut)
                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Timed out collecting data.", LogFile.LOG_TYPE.ERROR);
                // The agent answered one of the logins, even where it gave no data.
                bSNMP = man.CurrentLogin != null;

                if (m_devFile.Link.IsValid)
                {
                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Completed scan", LogFile.LOG_TYPE.INFO, false);
                    string sDate = Utility.Dates.GetAmericanStringFromDate(DateTime.Now);
                    // Only one of these three branches runs: full data, then SNMP-only detection,
                    // then IP-only detection; bScanned takes priority even when the other flags
                    // are set.
                    if (bScanned)
                    {
                        LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Collected " + m_devFile.Attributes.Count.ToString() + " snmp entries.", LogFile.LOG_TYPE.INFO, false);
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Last Scanned Date", sDate));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.SNMP Data.SNMP Login Name", man.CurrentLogin.Name));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.SNMP Data.Last Scan Config", ConfigName));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Last SNMP Detection Date", sDate));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Last IP Detection Date", sDate));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Scan Type", SCANTYPESNMP));
                    }
                    else if (bSNMP && m_bAddSNMPOnly)
                    {
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Last SNMP Detection Date", sDate));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Last IP Detection Date", sDate));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Scan Type", SCANTYPESNMP));

                    }
                    else if (bIP && m_bAddIPOnly)
                    {
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Last IP Detection Date", sDate));
                        m_devFile.Attributes.Add(new DeviceAttr("Device.Scan Type", "IP"));
                        // SocketError 10054 gets the "(no SNMP detected)" label, and any other
                        // value gets the "could not access" label.
                        if (man.SocketError == 10054)
                            m_devFile.Attributes.Add(new DeviceAttr("Device.SNMP Data.SNMP Login Name", "(no SNMP detected)"));
                        else
                            m_devFile.Attributes.Add(new DeviceAttr("Device.SNMP Data.SNMP Login Name", "(SNMP detected, but could not access)"));
                    }

                    // The second clause does not depend on bScanned, so a device that returned
                    // data and answers ping with AddIPOnly set also gets a DNS name.
                    if ( (!bScanned && bSNMP && m_bAddSNMPOnly) ||
                        ( bIP && m_bAddIPOnly ) )
                        {
                        try
                        {
                            System.Net.IPHostEntry ih = null;
                            // A failed lookup is ignored and simply adds no DNS name.
                            try
                            {
                                ih = System.Net.Dns.GetHostEntry(m_sAddress);
                            }
                            catch
                            { }
                            if (ih != null)
                                m_devFile.Attributes.Add(new DeviceAttr("Device.DNS Device Name", ih.HostName));
                        }
                        catch (Exception ex)
                        {
                            LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Error getting hostname " + ex.Message + " " + ex.StackTrace, LogFile.LOG_TYPE.ERROR);
                        }
                    }
                    // In check-only mode nothing is saved even when detection attributes were
                    // added, and the "Missing entries" message is logged instead.
                    if (m_devFile.Attributes.Count > 0 && !CheckOnly)
                    {
                        try
                        {
                            // Both forms come from the Address property, which still holds the
                            // address as it was set, not the unpadded local.
                            m_devFile.Attributes.Add(new DeviceAttr("Device.Network.TCPIP.Address", Utility.MP_IPFuncs.PadIP(Address)));
                            m_devFile.Attributes.Add(new DeviceAttr("Device.Network.TCPIP.Address Unpadded", Address));

                            LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Saving file off, Attributes count=" + m_devFile.Attributes.Count.ToString(), LogFile.LOG_TYPE.INFO, true, 1);
                            string sXML = Utility.XmlStuff.ConvertXmlDocToString(m_devFile.BuildXml());

                            // A non-empty string back from ReceiveFile is treated as error text;
                            // null or empty means the service accepted the data.
                            if (!m_bSave && !RemoteScanner)
                            {
                                string sResult = Service.ReceiveFile(sXML);
                                if (sResult != null && sResult.Length > 0)
                                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Could not save data to " + Service.Url + " " + sResult, LogFile.LOG_TYPE.ERROR);
                                else
                                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Sent data to receive service with no error", LogFile.LOG_TYPE.ERROR);
                            }
                            else
                            {
                                // Reading Filename here is what gives a remote scanner its new
                                // GUID file name.
                                string sFilename = Filename;
                                if (!Utility.MPFile.SaveScanFile(sFilename, sXML))
                                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Could not save data to " + sFilename, LogFile.LOG_TYPE.ERROR);
                                else
                                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Saved file " + sFilename, LogFile.LOG_TYPE.ERROR);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Error sending data to web service " + ex.Message + " " + ex.StackTrace, LogFile.LOG_TYPE.ERROR);
                        }
                    }
                    else
                        LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Missing entries, not saving data.", LogFile.LOG_TYPE.ERROR);
                }
                else
                    LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Link field was not set.", LogFile.LOG_TYPE.ERROR);
                m_devFile = null;
                LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Finished address " + man.Address, LogFile.LOG_TYPE.INFO);
            }
            catch (Exception ex)
            {
                // The manager is closed before the error is rethrown with its stack trace in the
                // message; DoWork logs it.
                if (man != null)
                {
                    man.Close();
                    man = null;
                }
                throw (new Exception(ex.Message + " " + ex.StackTrace, ex));
            }

            if (man != null)
            {
                man.Close();
                man = null;
            }

            if (m_timerDelegate != null)
                m_timerDelegate = null;
        }

        /// <summary>
        /// Requests the next variable after the OID and, outside check-only mode, stores each
        /// returned value as a "Device.SNMP Entries.Value" attribute keyed by the variable Id; an
        /// empty list comes back as null, so callers test only for null.
        /// </summary>
        private Dart.Snmp.VariableList GetNextVariable(SNMPManager man, string sVariable)
        {
            Dart.Snmp.VariableList vl = man.GetNextVariable(sVariable);
            if (vl != null)
            {
                if (vl.Count > 0)
                {
                    if (!m_CheckOnly)
                    {
                        foreach (Dart.Snmp.Variable v in vl.Values)
                        {
                            m_devFile.Attributes.Add(new DeviceAttr("Device.SNMP Entries.Value", formatValue(v), v.Id));
                        }
                    }
                }
                else
                    vl = null;
            }
            else
                LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Var is null " + man.LastError, LogFile.LOG_TYPE.INFO);

            return vl;
        }


        /// <summary>
        /// Values whose MIB syntax is PhysAddress or NetAddress are cast to Opaque and rendered as
        /// hex joined by "."; any other value uses ToString, and any failure, such as a failed
        /// cast, yields "".
        /// </summary>
        private string formatValue(Dart.Snmp.Variable v)
        {
            try
            {
                if (v.Value.ToString().Length > 0 && v.Definition != null &&
                    (v.Definition.ComposedSyntax.ToLower() == "physaddress" || v.Definition.ComposedSyntax.ToLower() == "netaddress"))
                    return ((Dart.Snmp.SimpleType.Opaque)v.Value).ToHexString(".");
                else
                    return v.Value.ToString();
            }
            catch (Exception ex)
            {
                LogMessage("SNMPDiscoverThread.formatValue." + Name + ": Error formatting value.  Returning empty string. " + ex.Message + " " + ex.StackTrace, LogFile.LOG_TYPE.ERROR); 
                return ""; 
            }
        }

        /// <summary>
        /// Runs the script on the value and returns the script's output only when the script is
        /// non-empty and reports no error; otherwise the input comes back unchanged.
        /// </summary>
        private string GetScriptValue(string sVal, string sScript)
        {
            if (sScript != null && sScript.Length > 0)
            {
                if (m_sc == null)
                    m_sc = new DorteRen.Utility.ScriptControl();
                m_sc.Code = sScript;
                string sVal2 = m_sc.Execute(sVal);
                if (m_sc.Error.Length == 0)
                    sVal = sVal2;
            }
            return sVal;
        }

        private void TimeExpired(object sender)
        {
            LogMessage("SNMPDiscoverThread.GetAddressData." + Name + ": Timed out", LogFile.LOG_TYPE.ERROR);
        }

        /// <summary>
        /// Probes the address with one GetNext on the fixed OID and returns true only if at least
        /// one variable comes back; ConTimeout is not applied to this manager.
        /// </summary>
        public bool CheckAddress()
        {
            SNMPManager man = new SNMPManager();
            man.Logins = Logins;
            man.Logfile = Logfile;
            man.Address = Address;
            if (GetNextVariable(man, "1.3.6.1.2.1.1.1.0") == null)
                return false;
            return true;
        }
    }
}
