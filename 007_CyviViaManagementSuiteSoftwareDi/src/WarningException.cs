using System;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// This Exception is used to display warnings during the publishing process. It is derived from an ApplicationException, as opposed to
    /// Exception.
    /// </summary>
    public abstract class WarningException : ApplicationException
    {
        #region Constructors

        /// <summary>
        /// Keeps the cause as InnerException; only derived types can call this, since the class is
        /// abstract.
        /// </summary>
        public WarningException(string msg, Exception innerEx)
            : base(msg, innerEx)
        {
        }

        /// <summary>
        /// Message-only form leaves InnerException null.
        /// </summary>
        public WarningException(string msg)
            : base(msg)
        {
        }
        #endregion
    }
}
