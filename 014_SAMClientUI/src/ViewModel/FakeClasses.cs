/*
 * Supplies do-nothing implementations of two interfaces: an async result that always reports
 * itself finished and holds only the state given to its constructor, and a logger whose every
 * overload ignores its arguments.
 */
using System;
using System.Threading;
using SAM.Client.UI.Logging;

namespace SAM.Client.UI.ViewModel
{
    public class FakeLoggingServiceAsyncResult : IAsyncResult
    {
        public FakeLoggingServiceAsyncResult(object asyncState)
        {
            AsyncState = asyncState;
        }

        public object AsyncState { get; private set; }

        /// <summary>
        /// No wait handle is provided, so completion can be observed only through IsCompleted,
        /// which is fixed at true.
        /// </summary>
        public WaitHandle AsyncWaitHandle { get { return null; } }

        public bool CompletedSynchronously { get { return false; } }

        public bool IsCompleted { get { return true; } }
    }

    /// <summary>
    /// Every Debug, Error, Fatal, Info and Warn overload has an empty body, so the messages and
    /// exceptions passed in are dropped.
    /// </summary>
    public class FakeLogger: ILogger
    {
        #region ILogger Members

        public void Debug(string value)
        {
            
        }

        public void Debug(string value, Exception exception)
        {
            
        }

        public void Error(string value)
        {
            
        }

        public void Error(string value, Exception exception)
        {
            
        }

        public void Fatal(string value)
        {
            
        }

        public void Fatal(string value, Exception exception)
        {
            
        }

        public void Info(string value)
        {
            
        }

        public void Info(string value, Exception exception)
        {
            
        }

        public void Warn(string value)
        {
            
        }

        public void Warn(string value, Exception exception)
        {
            
        }

        #endregion
    }
}
