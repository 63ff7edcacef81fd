/*
 * Watches directories for files and starts a handler program when files are waiting.
 * InitializeQueue reads handler rows into _queueEntries; each row names a directory and filter
 * relative to this assembly's folder, a program, its arguments, a delay in seconds and a silent
 * flag. Each CheckQueue call lists every entry's directory. When matching files exist, the delay
 * has passed and the program is not already running, the program is started without waiting for
 * it. Delay state lives in the stored entries, so CheckQueue only acts after InitializeQueue has
 * loaded them and stops acting after ShutdownQueue. SetQueueHandler and RemoveQueueHandler change
 * the stored rows but not the loaded list.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    [ComVisible(true),
        Guid("2DF919CF-4A09-4b87-A2FE-BE3993C386CE"),
        ClassInterface(ClassInterfaceType.None)]
    public class SchedulerDirectoryQueue : ISchedulerDirectoryQueue
    {
        /// <summary>
        /// Stores information about a queue entry (how to handle a directory)
        /// </summary>
        public struct QueueEntry
        {
            public string name;
            public string executable;
            public string parameters;
            public string relativePath;
            public string searchFilter;
            public int processingDelay;
            public DateTime processingDelayStartTime;
            public int silent;
        }

        /// <summary>
        /// Marks a delay timer that has not started. IsEmptyDateTime compares only the year, so any
        /// time in that year counts as empty.
        /// </summary>
        protected DateTime EmptyDateTime = new DateTime(1900, 5, 20);

        /// <summary>
        /// Holds boxed QueueEntry structs, so an entry is copied out, changed and stored back by
        /// index. It stays null until a load finds rows.
        /// </summary>
        protected ArrayList _queueEntries;
        protected string _assemblyPath;
        protected bool _bVerboseLogging;

        protected bool IsEmptyDateTime(DateTime dateTimeValue)
        {
            return dateTimeValue.Year == EmptyDateTime.Year;
        }

        protected void LoadSchedulerQueueEntries( string connectionString )
        {
            // Handler paths are resolved against the folder holding this assembly, which is taken
            // from its CodeBase URI.
            _assemblyPath = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            DiagnosticLog("Assembly path : " + _assemblyPath);
            SchedulerDirectoryQueueTable table = new SchedulerDirectoryQueueTable();
            DataTable queueEntryRows = table.GetQueueHandlers();
            // With no handler rows, the method returns before _queueEntries is replaced, so any
            // earlier list, or null, is kept.
            if ((queueEntryRows == null)
                || (queueEntryRows.Rows == null)
                || (queueEntryRows.Rows.Count == 0))
            {
                return;
            }

            _queueEntries = new ArrayList();
            foreach (DataRow queueEntryRow in queueEntryRows.Rows)
            {
                QueueEntry entry = new QueueEntry();

                // Each entry starts with its delay timer unset.
                entry.processingDelayStartTime = EmptyDateTime;
                SchedulerDirectoryQueueTable.QueueEntryFromRow(queueEntryRow, ref entry.name, ref entry.executable,
                    ref entry.parameters, ref entry.relativePath, ref entry.searchFilter, ref entry.processingDelay,
                    ref entry.silent);

                _queueEntries.Add(entry);
                DiagnosticLog("Queue entry : " + entry.name + ", executable : " + entry.executable + ", path and filter : " + entry.relativePath + "\\" + entry.searchFilter);
            }
        }

        /// <summary>
        /// Checks to see if an existing process is currently running for this application. Prevents the scheduler
        /// from starting multiple instances of the same scheduler processor.
        /// </summary>
        /// <param name="fullpath">Full path of the executable</param>
        /// <returns>True if the same application is already running, false otherwise</returns>
        protected bool IsApplicationRunning(string fullpath)
        {
            // Compares the path, ignoring case, with the main module of each process. Processes
            // whose module cannot be read throw and are skipped.
            Process[] processes = Process.GetProcesses();
            if (processes == null)
            {
                return false;
            }

            foreach (Process process in processes)
            {
                try
                {
                    if (fullpath.ToLower() == process.MainModule.FileName.ToLower())
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    // Just ignore any processes we might not have rights to access            
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true at most once per wait. A delay of 0 always passes. Otherwise the first call
        /// only starts the timer and returns false, later calls return false until the delay has
        /// passed, and the call that passes resets the timer. With a 60 second delay and checks at
        /// 0, 30 and 65 seconds, the results are false, false, true.
        /// </summary>
        protected bool HasProcessingDelayBeenReached(ref QueueEntry entry)
        {
            if (entry.processingDelay == 0)
            {
                return true;
            }

            if (IsEmptyDateTime(entry.processingDelayStartTime))
            {
                entry.processingDelayStartTime = DateTime.Now;
                return false;
            }

            TimeSpan timeSoFar = DateTime.Now.Subtract(entry.processingDelayStartTime);
            if (timeSoFar.TotalSeconds < entry.processingDelay)
            {
                return false;
            }

            entry.processingDelayStartTime = EmptyDateTime;
            return true;
        }

        protected void StartProcessingIfNeeded(ref QueueEntry entry)
        {
            DiagnosticLog("Entries found, starting processing if needed.");

            if (!HasProcessingDelayBeenReached(ref entry))
            {
                DiagnosticLog("The processing delay has not been reached, processing will not be started for " + entry.name + ".");
                return;
            }

            // The full path built here is both what gets launched and what IsApplicationRunning
            // compares.
            string executable = Path.Combine(_assemblyPath, entry.executable);
            // The timer was already reset when the delay passed. If the launch is skipped here,
            // the next check starts a fresh delay.
            if (IsApplicationRunning(executable))
            {
                DiagnosticLog("The processing application is already running, and will not be started again");
                return;
            }

            // The program path is quoted so spaces in it are kept; the stored parameters follow
            // unquoted.
            string args = string.Format("\"{0}\" {1}", executable, entry.parameters);
            DiagnosticLog("Starting directory queue processing application : " + args);

            // Set the down the silent mode if needed.
            int silent = entry.silent;
            // An entry named ResolveUserGroups, matched ignoring case, is forced to interactive
            // mode when UseAlternateSearcher() is true, whatever its stored silent value.
            bool IsResolveUserGroups = (0 == String.Compare(entry.name, "ResolveUserGroups", true));
            if (IsResolveUserGroups && DirectoryService.Business.DSAccess.UseAlternateSearcher())
            {
                silent = 0;
                DiagnosticLog("Overriding silent mode to 'off' for " + entry.executable);
            }

            // Zero starts the program through CreateDesktopInteractProcessNoWait, and any other
            // value through CreateDetachedProcessNoWait. Neither call waits for the program.
            if ( silent == 0 )
            {
                Win32.CreateDesktopInteractProcessNoWait( args );
            }
            else
            {
                Win32.CreateDetachedProcessNoWait( args );
            }
        }

        protected void CheckQueueEntries()
        {
            if (_queueEntries == null)
            {
                return;
            }

            for (int index = 0; index < _queueEntries.Count; index++)
            {
                QueueEntry entry = (QueueEntry)_queueEntries[index];
                string path = Path.Combine(_assemblyPath, entry.relativePath);
                try
                {
                    DiagnosticLog("Checking " + path + ", for files " + entry.searchFilter);
                    string[] files = Directory.GetFiles(path, entry.searchFilter);
                    if ((files != null) && (files.Length > 0))
                    {
                        StartProcessingIfNeeded(ref entry);
                    }
                    else
                    {
                        DiagnosticLog("No entries found in the directory");
                        // An empty directory cancels a running delay, so the delay only counts
                        // while files stay present.
                        entry.processingDelayStartTime = EmptyDateTime;
                    }

                    // Writes the changed copy back; without this, timer changes made through the
                    // copy would be lost. A missing directory throws before this point, leaving
                    // the stored entry unchanged.
                    _queueEntries[index] = entry;
                }
                catch (DirectoryNotFoundException)
                {
                    
                }
            }
        }

        [MTAThread]
        public bool SetQueueHandler(string connectionString, string name, string executable, string parameters,
            string relativePath, string searchFilter)
        {
            // Registers the handler with no processing delay.
            return SetQueueHandlerWithDelay(connectionString, name, executable, parameters, relativePath, searchFilter, 0);
        }

        [MTAThread]
        public bool SetQueueHandlerWithDelay(string connectionString, string name, string executable, string parameters,
           string relativePath, string searchFilter, int processingDelay)
        {
            bool success = true;
            try
            {
                SchedulerDirectoryQueueTable queue = new SchedulerDirectoryQueueTable();
                queue.SetQueueHandler(name, executable, parameters, relativePath, searchFilter, processingDelay);
            }
            catch
            {
                // Any exception from the table update becomes false and is not logged.
                success = false;
            }

            return success;
        }

        [MTAThread]
        public bool RemoveQueueHandler(string connectionString, string name)
        {
            bool success = true;
            try
            {
                SchedulerDirectoryQueueTable queue = new SchedulerDirectoryQueueTable();
                queue.RemoveQueueHandler(name);
            }
            catch
            {
                // Any exception from the removal becomes false and is not logged.
                success = false;
            }

            return success;
        }

        [MTAThread]
        public bool InitializeQueue( string connectionString )
        {
            bool initialized = true;
            try
            {
                // The verbose flag is read first because DiagnosticLog writes nothing until it is
                // set.
                _bVerboseLogging = Settings.IsVerboseLoggingEnabled;

                DiagnosticLog("Scheduler directory queue is being initialized");
                // Success is reported even when no handler rows exist; only an exception gives
                // false.
                LoadSchedulerQueueEntries( connectionString );
            }
            catch ( Exception eException )
            {
                DiagnosticLog("Exception initializing queue : " + eException.ToString());
                initialized = false;
            }

            return initialized;
        }

        [MTAThread]
        public void CheckQueue()
        {
            try
            {
                CheckQueueEntries();
            }
            catch ( Exception eException )
            {
                DiagnosticLog("Exception checking the queue : " + eException.ToString());
            }
        }

        [MTAThread]
        public void ShutdownQueue()
        {
            // With the list gone, CheckQueueEntries returns at once until InitializeQueue loads
            // entries again.
            _queueEntries = null;
        }

        protected void DiagnosticLog(string message)
        {
            if (_bVerboseLogging)
            {
                RollingLog.Log(message);
            }
        }
    }
}
