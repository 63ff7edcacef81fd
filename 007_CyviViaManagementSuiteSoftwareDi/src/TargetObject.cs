/*
 * Data holder for a target's MAC addresses, client path, version value and integer ID; no
 * behavior.
 */
using System;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetObject
    {
        public List<string> MacAddresses { get; set; }
        public string ClientPath { get; set; }
        public VersionInfo Version { get; set; }
        public int ID { get; set; }
    }
}
