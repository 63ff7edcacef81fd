/*
 * Buffers log lines in memory and appends them to SCAPContent.log in the user's writable local
 * folder. The static constructor deletes any existing log and adds a start banner, so each process
 * begins with a new file. AddLogEntry writes the buffer to disk once it holds 100 entries, and
 * WriteEndInfo adds an end banner and forces a final write; entries added after the last write are
 * lost if WriteEndInfo is never called.
 */
using System;
using System.Collections.Generic;
using CyviVia.ManagementSuite.WinConsole;
using System.IO;
using System.Text;

namespace CyviVia.ManagementSuite.PatchManagement
{
    internal static class SCAPLogger
    {
        const int LOG_BUFFER_SIZE = 100;
        private static List<string> c_logEntries;
        private static string c_LogFile;
        /// <summary>
        /// Adds a backslash only when the folder path lacks one, so "C:\Data" and "C:\Data\" both
        /// resolve to "C:\Data\SCAPContent.log".
        /// </summary>
        internal static string LogFile
        {
            get
            {
                if (string.IsNullOrEmpty(c_LogFile))
                {
                    c_LogFile = Global.UserLocalComputerWriteableFolder;
                    if (c_LogFile.EndsWith("\\"))
                    {
                        c_LogFile += "SCAPContent.log";
                    }
                    else
                    {
                        c_LogFile += "\\SCAPContent.log";
                    }
                }
                return c_LogFile;
            }
        }

        static SCAPLogger()
        {
            try
            {
                if (File.Exists(LogFile))
                {
                    File.Delete(LogFile);
                }
            }
            catch { }
            c_logEntries = new List<string>();
            c_logEntries.Add(string.Format("============Start at: {0}============",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        /// <summary>
        /// The buffer is written out before the new entry is added, so a full buffer of 100 goes to
        /// disk and the new line starts the next batch. If the write fails, the exception is
        /// swallowed and the entries stay buffered for the next attempt.
        /// </summary>
        public static void AddLogEntry(string logEntry)
        {
            //cache log entries in the serial listOfEntries, than flush it once in a while
            if (c_logEntries.Count >= LOG_BUFFER_SIZE)
            {
                try
                {
                    Flush();
                }
                catch { }
            }
            c_logEntries.Add(string.Format("[{0}]: {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), logEntry));
        }

        public static void WriteEndInfo()
        {
            c_logEntries.Add(string.Format("============End at: {0}============", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            try
            {
                Flush();
            }
            catch { }
        }

        /// <summary>
        /// Opens the file in append mode with UTF-8 encoding. The buffer is cleared only after
        /// every entry has been written, so a failed write keeps them.
        /// </summary>
        private static void Flush()
        {
            using (StreamWriter writer = new StreamWriter(LogFile, true, Encoding.UTF8))
            {
                foreach (string entry in c_logEntries)
                {
                    writer.WriteLine(entry);
                }
                writer.Flush();
            }
            c_logEntries.Clear();
        }
    }
}
