/*
 * Logging contract with five severity levels, from Debug to Fatal.
 */
using System;

namespace SAM.Client.UI.Logging
{
    public interface ILogger
    {
        /// <summary>
        /// Each level offers a message-only overload and one that also takes an exception.
        /// </summary>
        void Debug(string value);
        void Debug(string value, Exception exception);
        void Error(string value);
        void Error(string value, Exception exception);
        void Fatal(string value);
        void Fatal(string value, Exception exception);
        void Info(string value);
        void Info(string value, Exception exception);
        void Warn(string value);
        void Warn(string value, Exception exception);
    }
}
