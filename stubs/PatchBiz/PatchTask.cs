// Stand-in for the patch business layer's patch tasks: the core's repair and scan tasks (custom jobs and the
// scanner's task types), as the agents' service and the console list them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public class PatchTask
    {
        public int ID;
        public string Name;
        public DateTime? LastStart;
        public DateTime? NextStart;

        private static readonly int[] PatchTaskTypes =
        {
            (int)ETask.TaskTypeEnum.CustJob, (int)ETask.TaskTypeEnum.Patch, (int)ETask.TaskTypeEnum.PatchMissing, (int)ETask.TaskTypeEnum.PatchRemove,
            (int)ETask.TaskTypeEnum.BulkPatchRemove, (int)ETask.TaskTypeEnum.BulkPatchRepair, (int)ETask.TaskTypeEnum.Vulscan,
            (int)ETask.TaskTypeEnum.VSCAN, (int)ETask.TaskTypeEnum.VULSCAN_TASK,
        };

        /// <summary>The core's patch tasks (repair and scan); with pendingOnly those still to run.</summary>
        public static List<PatchTask> GetTasks(bool pendingOnly)
        {
            string sql = "SELECT LD_TASK_IDN, TASK_NAME, Last_Start, Next_Start FROM LD_TASK WHERE COALESCE(IsTemplate, 0) = 0 AND TaskType IN ("
                + string.Join(",", PatchTaskTypes) + ")" + (pendingOnly ? " AND Next_Start IS NOT NULL" : "") + " ORDER BY LD_TASK_IDN";
            return DBCache.db.ExecuteDataTable(sql).Rows.Cast<DataRow>().Select(r => new PatchTask
            {
                ID = Convert.ToInt32(r["LD_TASK_IDN"]),
                Name = Convert.ToString(r["TASK_NAME"]),
                LastStart = r["Last_Start"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["Last_Start"]),
                NextStart = r["Next_Start"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["Next_Start"]),
            }).ToList();
        }

        /// <summary>When a patch task last ran, as text ("" when none has).</summary>
        public static string LastRunTimeAsString
        {
            get
            {
                DateTime? last = GetTasks(false).Select(t => t.LastStart).Where(d => d.HasValue).DefaultIfEmpty().Max();
                return last.HasValue ? last.Value.ToString() : "";
            }
        }
    }
}
