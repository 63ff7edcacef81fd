/*
 * Wraps an asynchronous logging service, resolved once from the Unity container, behind the
 * ILogger calls. Each call tests its level against the bit mask in level. If the level passes, the
 * call starts the matching Begin call with a callback that runs the End call. Both halves go
 * through Send, so a failure at the start or at completion is swallowed. The constructor's single
 * query replaces level when its reply arrives, on whatever thread runs the callback, and every
 * later call reads that field. Calls given an exception flatten it into ExceptionValues before
 * sending.
 */
using System;
using System.Globalization;
using Microsoft.Practices.Unity;
using SAM.Client.UI.LoggingService;

namespace SAM.Client.UI.Logging
{
    /// <summary>
    /// Sends log messages to the SAM server's logging service. The server tells which levels it
    /// keeps (GetLoggingLevel, asked once); until it has answered, only errors and fatal errors are
    /// sent. Sending never throws: a log call that fails is dropped.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly ILoggingService service;
        /// <summary>
        /// A flags mask: a message level is enabled only when all of its bits are set here. The
        /// server's answer replaces this mask wholesale rather than adding to it, so the answer can
        /// also switch Error or Fatal off.
        /// </summary>
        private LoggingLevel level = LoggingLevel.Error | LoggingLevel.Fatal;

        public Logger(IUnityContainer container)
        {
            service = container.Resolve<ILoggingService>();
            // The callback writes level only if EndGetLoggingLevel succeeds. The level is asked
            // for only here, so if the request fails at either end, the default mask stays for the
            // life of this logger.
            Send(() => service.BeginGetLoggingLevel(result => Send(() => level = service.EndGetLoggingLevel(result)), null));
        }

        /// <summary>
        /// The levels the server keeps.
        /// </summary>
        public LoggingLevel Level
        {
            get { return level; }
        }

        public void Debug(string value)
        {
            // The check comes before anything is sent, so a disabled level makes no call to the
            // service at all.
            if (IsEnabled(LoggingLevel.Debug))
                Send(() => service.BeginDebug(value, result => Send(() => service.EndDebug(result)), null));
        }

        public void Debug(string value, Exception exception)
        {
            // A null exception still sends the message, because ToExceptionValues turns it into
            // null details.
            if (IsEnabled(LoggingLevel.Debug))
                Send(() => service.BeginDebugException(value, ToExceptionValues(exception), result => Send(() => service.EndDebugException(result)), null));
        }

        public void Error(string value)
        {
            if (IsEnabled(LoggingLevel.Error))
                Send(() => service.BeginError(value, result => Send(() => service.EndError(result)), null));
        }

        public void Error(string value, Exception exception)
        {
            if (IsEnabled(LoggingLevel.Error))
                Send(() => service.BeginErrorException(value, ToExceptionValues(exception), result => Send(() => service.EndErrorException(result)), null));
        }

        public void Fatal(string value)
        {
            if (IsEnabled(LoggingLevel.Fatal))
                Send(() => service.BeginFatal(value, result => Send(() => service.EndFatal(result)), null));
        }

        public void Fatal(string value, Exception exception)
        {
            if (IsEnabled(LoggingLevel.Fatal))
                Send(() => service.BeginFatalException(value, ToExceptionValues(exception), result => Send(() => service.EndFatalException(result)), null));
        }

        public void Info(string value)
        {
            if (IsEnabled(LoggingLevel.Info))
                Send(() => service.BeginInfo(value, result => Send(() => service.EndInfo(result)), null));
        }

        public void Info(string value, Exception exception)
        {
            if (IsEnabled(LoggingLevel.Info))
                Send(() => service.BeginInfoException(value, ToExceptionValues(exception), result => Send(() => service.EndInfoException(result)), null));
        }

        public void Warn(string value)
        {
            if (IsEnabled(LoggingLevel.Warn))
                Send(() => service.BeginWarn(value, result => Send(() => service.EndWarn(result)), null));
        }

        public void Warn(string value, Exception exception)
        {
            if (IsEnabled(LoggingLevel.Warn))
                Send(() => service.BeginWarnException(value, ToExceptionValues(exception), result => Send(() => service.EndWarnException(result)), null));
        }

        private bool IsEnabled(LoggingLevel messageLevel)
        {
            // With level = Error | Fatal, IsEnabled(Error) gives (Error | Fatal) & Error == Error,
            // which is true. A level sharing no bit with the mask gives false. An argument
            // combining several flags passes only when every one of them is set.
            return (level & messageLevel) == messageLevel;
        }

        private static void Send(Action call)
        {
            try
            {
                // For a Begin call this covers only starting the request. The completion callback
                // wraps its End call in a separate Send, because it runs later on another thread.
                call();
            }
            catch (Exception)
            {
                // Logging must not break the caller; the message is lost.
            }
        }

        private static ExceptionValues ToExceptionValues(Exception exception)
        {
            // The service then receives null for the details.
            if (exception == null)
                return null;
            // DateTime records when these details are built, not when the exception was thrown, in
            // UTC round-trip ("o") form with invariant culture. InnerException and TargetSite
            // become text through ToString, or null when absent. UserName is read from Globals at
            // send time.
            return new ExceptionValues
            {
                ApplicationName = "SAM.Client.UI_W",
                DateTime = System.DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture),
                ExceptionMessage = exception.Message,
                ExceptionType = exception.GetType().FullName,
                InnerException = exception.InnerException == null ? null : exception.InnerException.ToString(),
                Source = exception.Source,
                StackTrace = exception.StackTrace,
                TargetSite = exception.TargetSite == null ? null : exception.TargetSite.ToString(),
                UserName = Globals.Instance.ConsoleUser
            };
        }
    }
}
