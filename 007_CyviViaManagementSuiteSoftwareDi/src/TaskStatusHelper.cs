/*
 * Turns a task status into localized text by looking up a key built from the enum member name. If
 * the lookup returns its not-found marker, the UNKNOWN text is used instead.
 */
using System;
using System.Linq;
using System.Text;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Task Staus helper class
    /// </summary>
    public class TaskStatusHelper
    {
        /// <summary>
        /// Status string
        /// </summary>
        public static string StatusString(STATUS status)
        {
            string sLoc = L10n.GetString("TaskStatus." + status.ToString());
            // Lower-casing the result first makes the marker check ignore case.
            if (sLoc.ToLower().Contains("string not found ("))
            {
                sLoc = L10n.GetString("TaskStatus.UNKNOWN");
            }
            return sLoc;
        }
    }
}
