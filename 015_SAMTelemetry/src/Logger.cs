/*
 * Formats error messages, optionally with an exception's text appended, and passes them to a
 * RollingLog that forwards them to an external diagnostics logger when one could be loaded.
 */
using System;

namespace SAM.Telemetry
{
    public class Logger
    {
        private readonly RollingLog logger = new RollingLog();

        public Logger()
        {
        }

        private string FormatExceptionString(Exception ex)
        {
            return string.Format("- Exception: {0}", ex);
        }

        private void WriteToLog(string value)
        {
            // A null message is logged as an empty string rather than passed on as null.
            logger.Log((value ?? ""));
        }

        private void WriteToLogWithException(string value, Exception ex)
        {
            logger.Log(value + " " + FormatExceptionString(ex));
        }

        public void Error(string value)
        {
            WriteToLog(value);
        }

        public void Error(string value, Exception exception)
        {
            WriteToLogWithException(value, exception);
        }
    }
}
