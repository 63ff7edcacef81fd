/*
 * Declares an exception type that adds no state of its own and passes any message and cause to
 * Exception.
 */
using System;

namespace SAM.Client.UI.Exceptions
{
    public class MissingDataException : Exception
    {
        public MissingDataException()
        {
        }

        public MissingDataException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the original failure available as InnerException.
        /// </summary>
        public MissingDataException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
