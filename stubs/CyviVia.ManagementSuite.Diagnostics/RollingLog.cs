// Stand-in for the suite's rolling log: timestamped lines appended to <folder>/<program>.log, the folder taken from
// the environment variable SECURITY_LOG_DIR (default: Security/log under the user's local application data).
using System;
using System.IO;
using System.Reflection;

namespace CyviVia.ManagementSuite.Diagnostics
{
    public class RollingLog
    {
        static readonly object fileLock = new object();

        protected RollingLog()
        {
        }

        static string FileName
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("SECURITY_LOG_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Security", "log");
                Assembly program = Assembly.GetEntryAssembly();
                return Path.Combine(folder, (program == null ? "Security" : program.GetName().Name) + ".log");
            }
        }

        /// <summary>
        /// Writes one line; the text is a format only when arguments are given, so braces in a plain message stay.
        /// A log that cannot be written is skipped: logging never stops the caller.
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            string message = args == null || args.Length == 0 ? format : string.Format(format, args);
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  " + message + Environment.NewLine;
            try
            {
                string file = FileName;
                lock (fileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.AppendAllText(file, line);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public static void LogDebug(string format, params object[] args)
        {
            Log(format, args);
        }
    }
}

// The same log under the other names the parts call it by (their static members are the ones above).
namespace CyviVia.ManagementSuite
{
    public class RollingLog : Diagnostics.RollingLog
    {
    }
}

namespace CyviVia.ManagementSuite.Database
{
    public class RollingLog : Diagnostics.RollingLog
    {
    }
}

namespace CyviVia.ClientRollingLog
{
    public class RollingLog : CyviVia.ManagementSuite.Diagnostics.RollingLog
    {
    }
}
