/*
 * Defines a serializable exception type that carries an optional message and an optional
 * underlying cause, using the standard constructor set.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    [Serializable]
    public class PatchAutomationException : Exception
    {
        public PatchAutomationException() { }
        public PatchAutomationException(string message) : base(message) { }
        /// <summary>
        /// Keeps the originating exception as InnerException so its stack trace survives.
        /// </summary>
        public PatchAutomationException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Deserialization constructor, used to rebuild the exception from SerializationInfo.
        /// </summary>
        protected PatchAutomationException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

}
