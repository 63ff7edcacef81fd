/*
 * Holds a version value and an integer ID for an agent; it has no behavior of its own.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class AgentVersion
    {
        /// <summary>
        /// Version
        /// </summary>
        public VersionInfo Version { get; set; }

        /// <summary>
        /// Idn
        /// </summary>
        public int ID { get; set; }
    }
}
