using System.Diagnostics;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// The client's diagnostic log, written to the trace listeners.
    /// </summary>
    public static class Debug
    {
        public enum LogLevel
        {
            Error,
            Warn,
            Verbose
        }

        /// <summary>
        /// Without arguments the text is logged as it is, braces included.
        /// </summary>
        public static void Log(LogLevel level, string format, params object[] args)
        {
            Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args), level.ToString());
        }
    }
}
