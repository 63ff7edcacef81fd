using System;
using System.Linq;
using System.Threading.Tasks;
using CyviVia.ManagementSuite.Data;
using Task = CyviVia.ManagementSuite.Data.Task;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Holds one status row of the task summary: its type, localized name, count and colour.
    /// </summary>
    public class RESTfulTaskSummaryData
    {
        /// <summary>
        /// Enum type used to identify this summary entry.
        /// </summary>
        public Task.TaskSummaryType SummaryType { get; set; }
        /// <summary>
        /// Task summary type name.  Depending on value of the Task.TaskSummaryType enum, pull from main Core or fallback to previous data files
        /// </summary>
        public string LocalizedSummaryTypeName { get; set; }
        /// <summary>
        /// Number of tasks of this type
        /// </summary>
        public int SummaryTypeCount { get; set; }
        /// <summary>
        /// (ARGB) Accent color to use after count to identify this task status type.
        /// </summary>
        public int SummaryTypeColor { get; set; }
    }
}
