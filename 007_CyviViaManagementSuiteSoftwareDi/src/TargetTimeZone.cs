/*
 * A time zone entry shown among the targets with its own icon, built through TargetMachine's
 * parameterless constructor.
 */
using System;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetTimeZone : TargetMachine
    {
        /// <summary>
        /// Hides the base Name rather than overriding it, so a Target or TargetMachine reference
        /// still reads the row's display name.
        /// </summary>
        public string Name { get; set; }

        public override int ImageIndex
        {
            get
            {
                return (int)Images.TargetTimeZone;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public TargetTimeZone()
        {
            Name = string.Empty;
        }
    }
}
