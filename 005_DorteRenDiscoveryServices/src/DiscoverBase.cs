using System;
using System.IO;
using DorteRen.Core;
using DorteRen.DiscoveryServices.DSReceive;

namespace DorteRen.DiscoveryServices
{
    /// <summary>
    /// What the SNMP and WMI discoveries share: the database, the flags the host sets, the core's
    /// receive service, the worker pool and the log file.
    /// </summary>
    public class DiscoverBase
    {
        protected int m_iThreads = 5;

        public DiscoverBase()
        {
            Database = new SNMPDatabase();
        }

        public SNMPDatabase Database { get; set; }
        public bool Cancel { get; set; }
        public bool Default { get; set; }
        /// <summary>Records are saved as files under FilePath instead of being sent to the core.</summary>
        public bool RemoteScanner { get; set; }
        /// <summary>The folder of saved records, ending with a separator.</summary>
        public string FilePath { get; set; }
        public IDSReceive Service { get; set; }
        public LogFile Logfile { get; set; }
        public LogFile.LOG_TYPE LogLevel { get; set; } = LogFile.LOG_TYPE.INFO;
        protected ThreadQueue Queue { get; set; }

        /// <summary>Makes the client of the core's receive service, unless the host gave one: its URL is
        /// the setting SECURITY_DSRECEIVE_URL, else the receive service on this machine.</summary>
        public bool ConnectToService()
        {
            if (Service == null)
            {
                string sUrl = Environment.GetEnvironmentVariable("SECURITY_DSRECEIVE_URL");
                Service = new DSReceiveService { Url = string.IsNullOrEmpty(sUrl) ? "http://127.0.0.1:8091/DSReceive.asmx" : sUrl };
            }
            return Service != null;
        }

        /// <summary>Opens &lt;name&gt;.log in the folder SECURITY_DISCOVERY_LOGS (else "discovery" in the
        /// temp folder), unless a log is already open.</summary>
        public void OpenLogfile(string sName)
        {
            if (Logfile != null)
                return;
            string sFolder = Environment.GetEnvironmentVariable("SECURITY_DISCOVERY_LOGS");
            if (string.IsNullOrEmpty(sFolder))
                sFolder = Path.Combine(Path.GetTempPath(), "discovery");
            foreach (char c in Path.GetInvalidFileNameChars())
                sName = (sName ?? "").Replace(c, '_');
            Logfile = new LogFile(Path.Combine(sFolder, sName + ".log"));
        }

        public void LogMessage(LogFile.LOG_TYPE type, string sMessage)
        {
            if (Logfile != null && type <= LogLevel)
                Logfile.Write(type, sMessage);
        }

        /// <summary>True while a worker is still scanning.</summary>
        public bool ScansAlive()
        {
            return GetWaitingThreads() > 0;
        }

        /// <summary>The number of workers the run still waits for.</summary>
        public int GetWaitingThreads()
        {
            return Queue == null ? 0 : Array.FindAll(Queue.Threads, t => !t.Waiting).Length;
        }

        public void KillThreads()
        {
            if (Queue != null)
            {
                Queue.Stop();
                Queue = null;
            }
        }

        protected virtual void BuildThreads()
        {
        }
    }
}
