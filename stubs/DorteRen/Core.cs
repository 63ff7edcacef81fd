// Stand-in for DorteRen.Core: the worker threads of a scan, the pool that hands them out, and the log file.
using System;
using System.IO;
using System.Threading;

namespace DorteRen.Core
{
    public class LogFile
    {
        public enum LOG_TYPE
        {
            ERROR,
            WARNING,
            INFO,
            TRACE
        }

        private StreamWriter m_Writer;

        /// <summary>Appends to the file, creating its folder; other logs may write to the same file.</summary>
        public LogFile(string sFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sFile)));
            m_Writer = new StreamWriter(new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
        }

        /// <summary>Messages written after Close are dropped.</summary>
        public void Write(LOG_TYPE type, string sMessage)
        {
            lock (this)
                m_Writer?.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + type + " " + sMessage);
        }

        public void Close()
        {
            lock (this)
            {
                m_Writer?.Close();
                m_Writer = null;
            }
        }
    }

    /// <summary>
    /// A worker: once its pool starts it, its thread sleeps until it is interrupted, runs DoWork,
    /// marks itself waiting again and goes back to sleep.
    /// </summary>
    public class MultiThread
    {
        private volatile bool m_Waiting = true;
        private volatile bool m_Stop;

        public string Name { get; set; } = "";
        public LogFile.LOG_TYPE LogLevel { get; set; } = LogFile.LOG_TYPE.INFO;
        public LogFile Logfile { get; set; }
        public Thread MyThread { get; private set; }

        public bool Waiting
        {
            get { return m_Waiting; }
            set { m_Waiting = value; }
        }

        public virtual void DoWork()
        {
        }

        /// <summary>Writes when the type is within LogLevel; a verbose message only at TRACE.</summary>
        public void LogMessage(string sMessage, LogFile.LOG_TYPE type, bool bVerbose = false, int iIndent = 0)
        {
            if (Logfile != null && type <= LogLevel && (!bVerbose || LogLevel == LogFile.LOG_TYPE.TRACE))
                Logfile.Write(type, new string(' ', 2 * iIndent) + sMessage);
        }

        internal void Start()
        {
            MyThread = new Thread(Run) { IsBackground = true, Name = Name };
            MyThread.Start();
        }

        internal void Stop()
        {
            m_Stop = true;
            MyThread.Interrupt();
        }

        private void Run()
        {
            while (!m_Stop)
            {
                try
                {
                    Thread.Sleep(Timeout.Infinite);
                }
                catch (ThreadInterruptedException)
                {
                }
                if (m_Stop)
                    break;
                try
                {
                    DoWork();
                }
                catch (Exception ex)
                {
                    LogMessage(Name + ": " + ex.Message, LogFile.LOG_TYPE.ERROR);
                }
                m_Waiting = true;
            }
        }
    }

    public class ThreadQueue
    {
        /// <summary>Starts the workers' threads.</summary>
        public ThreadQueue(MultiThread[] threads)
        {
            Threads = threads;
            foreach (MultiThread thread in threads)
                thread.Start();
        }

        public MultiThread[] Threads { get; private set; }

        /// <summary>Blocks until a worker is waiting and returns it.</summary>
        public MultiThread GetFree()
        {
            while (true)
            {
                foreach (MultiThread thread in Threads)
                    if (thread.Waiting)
                        return thread;
                Thread.Sleep(50);
            }
        }

        /// <summary>Ends every worker's thread; a scan still running is interrupted.</summary>
        public void Stop()
        {
            foreach (MultiThread thread in Threads)
                thread.Stop();
        }
    }
}
