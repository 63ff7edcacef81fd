/*
 * Runs one WMI discovery pass for a stored configuration. It checks that the configuration has
 * addresses and logins, connects to the service and builds a pool of worker threads. It then walks
 * every IP of each address object, handing each IP to a free worker, and waits for the pool to
 * drain before moving to the next object. BuildThreads gives every worker the same logins, rule
 * list, logfile and metadata cache; BuildRuleList picks the rules either across all groups or from
 * the configured ones. m_Cfg is state shared by these methods, and Execute must set it before the
 * others run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using DorteRen.Core;
using DorteRen.Utility;

namespace DorteRen.DiscoveryServices
{
    public class WMIDiscover : DiscoverBase
    {
        #region declarations
        /// <summary>
        /// Configuration of the current run. BuildThreads, GetInformation and BuildRuleList read it
        /// without a null check.
        /// </summary>
        private SNMPConfig m_Cfg = null;
        #endregion /*declarations*/


        #region constructors
        public WMIDiscover() : base() { }
        #endregion /*constructors*/


        #region public functions
        /*---------------------------------------------------------------------
         * WMIDiscover.Execute
         *---------------------------------------------------------------------*/
        public void Execute(int iConfigIdn)
        {
            // If the database returns no configuration for this id, the other overload returns at
            // once without logging.
            Execute(this.Database.GetSNMPConfig(iConfigIdn));
        }

        /*---------------------------------------------------------------------
         * WMIDiscover.Execute
         *
         * Execute the Function
         *---------------------------------------------------------------------*/
        public void Execute(SNMPConfig cfg)
        {
            // A null configuration ends the call before any logfile is opened.
            if (cfg == null) return;
            OpenLogfile(cfg.Name);
            m_Cfg = cfg;
            //  Give the Config the database so it can figure out the floating ranges
            m_Cfg.Database = Database;

            // Missing addresses or logins are logged as errors and end the run before connecting,
            // so no worker threads exist yet to clean up.
            if (m_Cfg.Addresses == null)
            {
                LogMessage(LogFile.LOG_TYPE.ERROR, "WMIDiscover.Execute: " + Properties.Resources.No_addresses_for_config + " " + m_Cfg.Name);
                return;
            }
            if (m_Cfg.WLogins == null)
            {
                LogMessage(LogFile.LOG_TYPE.ERROR, "WMIDiscover.Execute: " + Properties.Resources.No_logins_for_config + " " + m_Cfg.Name);
                return;
            }
            LogMessage(LogFile.LOG_TYPE.TRACE, string.Format(Properties.Resources.Beginning_config, cfg.Name));
            try
            {
                // If the connection fails, nothing is scanned, but the finished message is still
                // logged and the logfile is still closed below.
                if (ConnectToService())
                {
                    // The pool is built once and reused for every address object in the
                    // configuration.
                    BuildThreads();
                    foreach (SNMPAddress addr in m_Cfg.Addresses)
                    {
                        addr.Database = this.Database; //  in order to pick up any floating ranges
                        LogMessage(LogFile.LOG_TYPE.TRACE, "WMIDiscover.Execute: " + string.Format(Properties.Resources.Starting_address_object_of, addr.Name, addr.Type.ToString()));
                        string ip = addr.Start;
                        // GetNextAddress returning "" ends the walk, so a start address of ""
                        // scans nothing for that object.
                        while (ip != "")
                        {
                            string sDevID = "";
                            //  if query, get the device ID of the current relationship for use by the thread
                            if (m_Cfg.Product == LDPRODUCT.DALSALOR && addr.Type == SNMPADDRESSTYPE.MSQUERY)
                                sDevID = addr.CurrentDeviceID;
                            // This only dispatches the IP to a worker and returns, so scans of
                            // several IPs overlap up to the pool size.
                            GetInformation(ip, sDevID);
                            ip = addr.GetNextAddress(ip);
                            // Cancellation is raised as an exception carrying a resource message,
                            // which lets the catch tell it apart by its text.
                            if (Cancel) throw new Exception(Properties.Resources.Cancelled_by_user);
                        }
                        // wait for the threads to complete
                        var iCount = 0;
                        // Polls once a second until no scan is alive. Because iCount restarts for
                        // each address object, progress is logged after 10, 20, 30 seconds and so
                        // on of that object's wait.
                        while (ScansAlive())
                        {
                            if (Cancel) throw new Exception(Properties.Resources.Cancelled_by_user);
                            Thread.Sleep(1000);
                            iCount++;
                            if (iCount % 10 == 0)
                            {
                                LogMessage(LogFile.LOG_TYPE.TRACE, "WMIDiscover.Execute: " + string.Format(Properties.Resources.Waited_seconds_for_scans_to_complete, iCount.ToString()));
                                LogMessage(LogFile.LOG_TYPE.TRACE, "WMIDiscover.Execute: " + string.Format(Properties.Resources.Threads_waiting_to_complete, GetWaitingThreads()));
                            }
                        }
                        LogMessage(LogFile.LOG_TYPE.TRACE, "WMIDiscover.Execute: " + string.Format(Properties.Resources.Finished_address_object_of_type, addr.Name, addr.Type.ToString()));
                    }
                }
            }
            catch (Exception e)
            {
                // The check compares message text, so any other exception with the same message is
                // also logged as a warning.
                if (e.Message == Properties.Resources.Cancelled_by_user)
                    LogMessage(LogFile.LOG_TYPE.WARNING, e.Message);
                else
                    LogMessage(LogFile.LOG_TYPE.ERROR, "WMIDicover.Execute: " + Properties.Resources.Error_encountered + " " + e.Message + " " + e.StackTrace);
            }
            finally
            {
                // Workers are stopped whether the pass finished, was cancelled or failed.
                KillThreads();
            }

            LogMessage(LogFile.LOG_TYPE.TRACE, string.Format(Properties.Resources.Finished_config, cfg.Name));
            // Clearing the reference after closing keeps later logging in this instance away from
            // the closed file.
            if (Logfile != null)
            {
                Logfile.Close();
                Logfile = null;
            }
        }
        #endregion /*public functions*/

        #region protected members
        protected override void BuildThreads()
        {
            // The pool size comes from m_iThreads; every worker gets the same rule list object,
            // not a copy.
            WMIDiscoverThread[] threads = new WMIDiscoverThread[m_iThreads];
            WMIRuleList loginputs = null;
            DorteRen.Database.SingleDatabase db = null;
            DorteRen.Database.CachedMetaData cache = null;
            // With a database, rules are loaded through BuildRuleList and one metadata cache is
            // shared by all workers. Without one, the configuration's own WMIRules are used and
            // the cache stays null.
            if (this.Database != null)
            {
                loginputs = BuildRuleList();
                db = this.Database;
                cache = new DorteRen.Database.CachedMetaData(ref db);
            }
            else
                loginputs = m_Cfg.WMIRules;
            for (int i = 0; i < m_iThreads; i++)
            {
                threads[i] = new WMIDiscoverThread();
                threads[i].LogLevel = LogLevel;
                threads[i].Logfile = Logfile;
                threads[i].Name = "WMI" + i.ToString();
                threads[i].Cache = cache;
                LogMessage(LogFile.LOG_TYPE.TRACE, "Remote scanner: " + RemoteScanner.ToString());
                // A remote scanner gets the file path and no service; otherwise the worker gets
                // the service instead.
                if (RemoteScanner)
                {
                    threads[i].RemoteScanner = RemoteScanner;
                    threads[i].FilePath = FilePath;
                }
                else
                {
                    threads[i].Service = Service; //  only use if not configured as a remote scanner
                }
                threads[i].Logins = m_Cfg.WLogins;
                threads[i].RuleList = loginputs;
            }
            // The queue is replaced, so workers from any earlier pool are no longer handed out.
            Queue = new ThreadQueue(threads);
        }

        /*---------------------------------------------------------------------
        * private void GetInformation
        * 
        * Description:  Sends a wmi get request on the specified address
        * 
        *---------------------------------------------------------------------*/
        private void GetInformation(string sAddress, string sDeviceID)
        {
            try
            {
                LogMessage(LogFile.LOG_TYPE.TRACE, "WMIDiscover.GetInformation: " + string.Format(Properties.Resources.Getting_free_thread_for_address, sAddress));
                // The cast relies on the queue holding only the WMIDiscoverThread objects created
                // by BuildThreads.
                WMIDiscoverThread thread = (WMIDiscoverThread)Queue.GetFree();
                // All fields are set before the interrupt, so the woken worker reads this address,
                // config name, product and device ID.
                thread.Waiting = false;
                thread.Address = sAddress;
                thread.ConfigName = m_Cfg.Name;
                thread.Product = m_Cfg.Product;
                thread.DeviceID = sDeviceID;
                //  kick the wake up
                thread.MyThread.Interrupt();
                LogMessage(LogFile.LOG_TYPE.TRACE, "WMIDiscover.GetInformation: " + string.Format(Properties.Resources.Starting_address, sAddress));
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so this address is skipped and the caller's
                // loop carries on with the next IP.
                LogMessage(LogFile.LOG_TYPE.ERROR, "WMIDiscover.GetInformation: " + e.ToString());
            }
        }

        /*---------------------------------------------------------------------
         * WMIDiscover.BuildRuleList
         * 
         * Get a list of all of the WMIRules that to be used in discovery
         *---------------------------------------------------------------------*/
        private WMIRuleList BuildRuleList()
        {
            WMIRuleList list = new WMIRuleList();
            // When no groups are configured or Default is set, every rule for the product except
            // file rules is used.
            if ((m_Cfg.WMIGroups == null ||
                 m_Cfg.WMIGroups.Count == 0) ||
                 Default)
            {
                //  all groups
                WMIRule[] ret = Database.GetAllWMIRulesExceptFiles(m_Cfg.Product);
                if (ret != null)
                {
                    for (int i = 0; i < ret.Length; i++)
                    {
                        // Null entries in the returned array are skipped.
                        if (ret[i] != null)
                            list.Add(ret[i]);
                    }
                }
            }
            else
            {
                // arr records rule ids already handled, so a rule shared by several groups is
                // fetched once. For groups {1,2} and {2,3}, rules 1, 2 and 3 are each read once.
                ArrayList arr = new ArrayList();
                foreach (WMI_Addon_Group grp in m_Cfg.WMIGroups)
                {
                    SNMPWMIGroupMember[] members = Database.GetSNMPWMIGroupMembers(grp.Idn);
                    if (members != null &&
                        members.Length != 0)
                    {
                        for (int i = 0; i < members.Length; i++)
                        {
                            if (!arr.Contains(members[i].RuleIdn))
                            {
                                WMIRule rule = Database.GetWMIRule(members[i].RuleIdn);
                                // Rules that are missing or belong to another product are left
                                // out, but their ids are still recorded, so they are not fetched
                                // again.
                                if (rule != null &&
                                   rule.Product == m_Cfg.Product)
                                    list.Add(rule);
                                arr.Add(members[i].RuleIdn);
                            }
                        }
                    }
                }//  foreach iteration through config types
            }//  else, by group
            // Each rule is given the database before the list goes to the workers.
            for (int i = 0; i < list.Count; i++)
                list[i].Database = Database;
            return list;
        }
        #endregion /*protected members*/
    }
}
