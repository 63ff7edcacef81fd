using System;
using System.Collections.Generic;

namespace PatchApi.Models
{
    /// <summary>
    /// A device's patch compliance: compliant when it was scanned and none of the vulnerabilities checked is
    /// detected or unknown; the reasons are combined flags.
    /// </summary>
    public class Compliance
    {
        [Flags]
        public enum ReasonEnum
        {
            NotScanned = 1,
            UnknownVulnerabilities = 2,
            DetectedVulnerabilities = 4,
        }

        public bool Compliant { get; set; }

        public int DeviceId { get; set; }

        public ReasonEnum Reason { get; set; }

        /// <summary>
        /// The vulnerabilities the device's scan has no result for.
        /// </summary>
        public List<string> NotScanned { get; set; } = new List<string>();

        /// <summary>
        /// The vulnerabilities detected on the device.
        /// </summary>
        public List<string> Detected { get; set; } = new List<string>();

        public string MacAddr { get; set; }
    }
}
