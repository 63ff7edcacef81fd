/*
 * Runs SNMP discovery, either over the address ranges of a stored configuration or against one
 * address. The range path builds a pool of SNMPDiscoverThread workers and hands each address to a
 * free worker. It then waits for every worker to finish before moving to the next range. The
 * single-address path fills one worker from m_Cfg and runs its DoWork on the calling thread.
 * Either way, m_Cfg holds the configuration that all the worker setup code reads.
 */
using System;
using System.Diagnostics;
using System.Threading;
using DorteRen.Classes;
using DorteRen.Utility;

using DorteRen.Core;
using DorteRen.Database;

namespace DorteRen.DiscoveryServices
{		
	public class SNMPDiscover2:DiscoverBase
	{
        /// <summary>
        /// Shared by every Execute overload and both GetInformation methods; when Execute(int,
        /// string, string, string) loads it first, Execute(string, string, string) keeps it rather
        /// than creating an empty SNMPConfig.
        /// </summary>
        private SNMPConfig m_Cfg = null;
        private string m_ReturnString = "";
        private string m_Filename = "";
        private ICredentialProvider _credentialProvider = new CredentialProvider();

        private bool m_CheckOnly = false;
        public bool m_Full = false;

		public SNMPDiscover2()
		{
		}

        public bool Full
        {
            get { return m_Full; }
            set { m_Full = value; }
        }

        public bool CheckOnly
        {
            get { return m_CheckOnly; }
            set { m_CheckOnly = value; }
        }

        public string ReturnString
        {
            get { return m_ReturnString; }
        }

		/// <summary>
		/// Loads the configuration by key and hands it to the range-based Execute(SNMPConfig),
		/// which returns without work if the lookup gives null.
		/// </summary>
		public void Execute( int iConfigIdn )
        {
            Execute(Database.GetSNMPConfig(iConfigIdn));
        }

        /// <summary>
        /// The log is opened before the lookup, so a missing configuration still leaves an open log
        /// and a silent return.
        /// </summary>
        public void Execute(int iConfigIdn, string sAddress, string sLinkAttr, string sFilename)
        {
            OpenLogfile(sAddress);

            m_Cfg = Database.GetSNMPConfig(iConfigIdn);
            if (m_Cfg == null)
                return;
            m_Cfg.Database = Database;

            Execute(sAddress, sLinkAttr, sFilename);
        }


        /// <summary>
        /// Scans one address synchronously; Full, Default and CheckOnly choose how m_Cfg is
        /// prepared before GetInformation2 runs the worker.
        /// </summary>
        public void Execute(string sAddress, string sLinkAttr, string sFilename)
        {
            OpenLogfile(sAddress);

            if (m_Cfg == null)
                m_Cfg = new SNMPConfig();
            m_Filename = sFilename;
 
            // The result does not gate the scan below, because GetInformation2 hands Service to
            // the worker in every branch.
            if (ConnectToService())
            {
            }
            // Full keeps the configured MIB entries and groups but replaces the logins with every
            // login the credential provider returns.
            if (Full)
                {
                m_Cfg.Logins = _credentialProvider.GetAllLoginSettingsAsList();
                    GetInformation2(sAddress, sLinkAttr);

                }
                else if (Default)
                {
                    // Default discards the configured groups and scans only the group named
                    // "Default", using all logins.
                    OID_Addon_Group oidGroup = Database.GetMibGroup("Default");
                    m_Cfg.Logins = _credentialProvider.GetAllLoginSettingsAsList();
                    m_Cfg.Groups = new OID_Addon_GroupList();
                    m_Cfg.Groups.Add(oidGroup);
                    GetInformation2(sAddress, sLinkAttr);
                }
                else if (!CheckOnly)
                {
                    // Plain mode uses the configuration's own logins, entries and groups
                    // unchanged.
                    GetInformation2(sAddress, sLinkAttr);
                }
                else
                {
                    // Just check address
                    MibEntry m = new MibEntry();
                    // Check-only scans this single OID with all logins; the worker treats any
                    // answer as proof the address responds.
                    m.Oid = "1.3.6.1.2.1.1.1.0";

                    m_Cfg.MibEntries = new MibEntryList();
                    m_Cfg.MibEntries.Add(m);

                    m_Cfg.Logins = _credentialProvider.GetAllLoginSettingsAsList();
                    GetInformation2(sAddress, sLinkAttr);
                }

		}


		/// <summary>
		/// Range-based scan: validates the configuration, starts the worker pool, dispatches every
		/// address, waits for the workers, and always kills the pool in the finally block.
		/// </summary>
		public void Execute( SNMPConfig cfg )
        {
            if (cfg == null)
                return;
            OpenLogfile(cfg.Name);
            m_Cfg = cfg;
            m_Cfg.Database = Database;
            

            if (m_Cfg.Addresses == null)
            {
                LogMessage(LogFile.LOG_TYPE.ERROR, "SNMPDiscover2.Execute: No addresses for config " + m_Cfg.Name);
                return;
            }

            if (m_Cfg.Logins == null)
            {
                LogMessage(LogFile.LOG_TYPE.ERROR, "SNMPDiscover2.Execute: No logins for config " + m_Cfg.Name);
                return;
            }

            LogMessage(LogFile.LOG_TYPE.INFO, "SNMPDiscover2.Execute: Beginning config " + cfg.Name);

            try
            {
                // The pool is built only when the receive service connects or results go to files
                // as a remote scanner.
                if (ConnectToService() || RemoteScanner)
                    BuildThreads();

                foreach (SNMPAddress address in m_Cfg.Addresses)
                {
                    address.Database = Database;
                    LogMessage(LogFile.LOG_TYPE.INFO, "SNMPDiscover2.Execute: Starting address object " + address.Name + " of type " + address.Type.ToString());
                    string addr = address.Start;
                    // GetNextAddress yields "" after the last address of the range, which ends the
                    // loop; Start being "" skips the range.
                    while (addr != "")
                    {
                        GetInformation(addr, address.LinkAttribute);
                        addr = address.GetNextAddress(addr);
                        // Cancellation is raised as an exception so that one catch block leaves
                        // both loops and every remaining range.
                        if (Cancel)
                            throw (new System.Exception("Cancelled by user"));
                    }
                    // Polls once a second until no worker is busy, so a range is finished before
                    // the next one starts.
                    while (ScansAlive())
                    {
                        if (Cancel)
                            throw (new System.Exception("Cancelled by user"));
                       System.Threading.Thread.Sleep(1000);
                    }

                    LogMessage(LogFile.LOG_TYPE.INFO, "SNMPDiscover2.Execute: Finished address object " + address.Name + " of type " + address.Type.ToString());
                }
            }
            catch (System.Exception ex)
            {
                // The message text is the only thing that tells a user cancel apart from a real
                // error, so it must match the thrown text exactly.
                if (ex.Message == "Cancelled by user")
                    LogMessage(LogFile.LOG_TYPE.WARNING, ex.Message);
                else
                    LogMessage(LogFile.LOG_TYPE.ERROR, "SNMPDiscover2.Execute: Error encountered: " + ex.Message + " " + ex.StackTrace);
            }
            finally
            {
                KillThreads();
            }

            LogMessage( LogFile.LOG_TYPE.INFO , "SNMPDiscover2.Execute: Finished config " + cfg.Name );

            // The log is closed here, after KillThreads, so that workers sharing the Logfile no
            // longer write to it.
            if (Logfile != null)
            {
                LogMessage(LogFile.LOG_TYPE.INFO, "SNMPDiscover2.Execute: Closing log.");
                Logfile.Close();
                Logfile = null;
            }

        }

        protected override void BuildThreads()
        {
            BuildThreads(m_iThreads);
        }


        /// <summary>
        /// Every worker receives the same configuration values; remote scanners get FilePath to
        /// write files, others get Service to send results.
        /// </summary>
        protected void BuildThreads(int iThreads)
        {
            SNMPDiscoverThread[] threads = new SNMPDiscoverThread[iThreads];
            for (int i = 0; i < iThreads; i++)
            {
                threads[i] = new SNMPDiscoverThread();
                threads[i].Name = "Thread" + i.ToString();
                threads[i].LogLevel = LogLevel;
                threads[i].Logfile = Logfile;
                if (RemoteScanner)
                {
                    threads[i].RemoteScanner = RemoteScanner;
                    threads[i].FilePath = FilePath;
                }
                else
                    threads[i].Service = Service;
                threads[i].MibList = m_Cfg.MibEntries;
                threads[i].OIDList = m_Cfg.Groups;
                threads[i].Logins = m_Cfg.LoginsAsArray;
                threads[i].AddIPOnly = m_Cfg.AddIpOnly;
                threads[i].AddSNMPOnly = m_Cfg.AddSNMPOnly;
                threads[i].ConTimeout = m_Cfg.Timeout;
            }

            // ThreadQueue takes the workers as base MultiThread objects; GetInformation casts them
            // back.
            DorteRen.Core.MultiThread[] objThreads = threads;

            Queue = new ThreadQueue(objThreads);
        }


        private void GetInformation( string sAddress, string sLink )
        {
            // The job fields must be set before MyThread is interrupted below, since the interrupt
            // is what wakes the worker to read them.
            SNMPDiscoverThread thread = (SNMPDiscoverThread)Queue.GetFree();

            thread.Waiting = false;
            thread.Address = sAddress;
            thread.Link = sLink;
            thread.ConfigName = m_Cfg.Name;
            
            thread.MyThread.Interrupt();

            LogMessage(LogFile.LOG_TYPE.INFO, "SNMPDiscover2.GetInformation: Starting address " + sAddress + " with thread " + thread.Name);

        }

        private void GetInformation2(string sAddress, string sLink)
        {
            LogMessage(LogFile.LOG_TYPE.INFO, "SNMPDiscover2.GetInformation2: Starting address " + sAddress);

            // A fresh worker is built for each call and run on the calling thread, so this returns
            // only after the address is scanned and saved.
            SNMPDiscoverThread thread = new DorteRen.DiscoveryServices.SNMPDiscoverThread();

            thread.LogLevel = LogLevel;
            thread.Logfile = Logfile;
                thread.Service = Service;
            // A non-empty file name makes the worker save the XML to a file instead of sending it
            // to Service.
            thread.Filename = m_Filename;

            thread.MibList = m_Cfg.MibEntries;
            thread.OIDList = m_Cfg.Groups;
            // ConTimeout and Timeout are not set here, so this worker keeps the constructor's
            // ConTimeout of 1 and the default Timeout of 600.
            thread.Logins = m_Cfg.LoginsAsArray;
            thread.AddIPOnly = m_Cfg.AddIpOnly;
            thread.AddSNMPOnly = m_Cfg.AddSNMPOnly;
            
            thread.Address = sAddress;
            thread.Link = sLink;
            thread.ConfigName = m_Cfg.Name;
            thread.CheckOnly = CheckOnly;
            thread.DoWork();
            thread = null;
            
            LogMessage(LogFile.LOG_TYPE.INFO, "SNMPDiscover2.GetInformation2: Finished address " + sAddress);

        }

 
	}
}
