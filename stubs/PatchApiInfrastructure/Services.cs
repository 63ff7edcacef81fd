// Stand-in for the patch API infrastructure's services: patches and patch process states in the core database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;
using PatchApiInfrastructure.Models;
using PatchApiInfrastructure.Models.PatchProcess;

namespace PatchApiInfrastructure.Services
{
    public interface IPatchDataService
    {
        List<PatchData> GetAllPatchData();
    }

    public class PatchDataService : IPatchDataService
    {
        public List<PatchData> GetAllPatchData()
        {
            return DBCache.db.ExecuteDataTable("select Patch_Idn, Vulnerability_Idn, Name, UniqueFilename, Reboot from Patch order by Patch_Idn")
                .Rows.Cast<DataRow>().Select(row => new PatchData
                {
                    PatchIdn = Convert.ToInt32(row["Patch_Idn"]),
                    VulnerabilityIdn = row["Vulnerability_Idn"] is DBNull ? 0 : Convert.ToInt32(row["Vulnerability_Idn"]),
                    Name = row["Name"] as string,
                    UniqueFilename = row["UniqueFilename"] as string,
                    Reboot = row["Reboot"] is DBNull ? 0 : Convert.ToInt32(row["Reboot"]),
                }).ToList();
        }
    }
}

namespace PatchApiInfrastructure.Services.PatchProcessStatus
{
    public interface IPatchProcessStatusService
    {
        List<PatchTaskComputerHistory> GetPatchProcessStatusByTask(int taskId);

        List<PatchTaskComputerHistory> GetPatchProcessStatusByTaskByComputer(int taskId, int computerId);

        List<PatchTaskComputerHistory> GetPatchStatusByPatchGuidAndComputer(Guid patchGuid, int computerId);

        bool AddPatchProcess(List<AgentPatchProcessStatus> statuses);
    }

    /// <summary>
    /// Patch process states in the table PatchProcessHistory, oldest first.
    /// </summary>
    public class PatchProcessStatusService : IPatchProcessStatusService
    {
        private const string Select = "select TaskID, ComputerID, PatchGuid, Time, ReturnCode from PatchProcessHistory where ";

        public List<PatchTaskComputerHistory> GetPatchProcessStatusByTask(int taskId)
        {
            return Read(Select + "TaskID = ? order by Time", taskId);
        }

        public List<PatchTaskComputerHistory> GetPatchProcessStatusByTaskByComputer(int taskId, int computerId)
        {
            return Read(Select + "TaskID = ? and ComputerID = ? order by Time", taskId, computerId);
        }

        public List<PatchTaskComputerHistory> GetPatchStatusByPatchGuidAndComputer(Guid patchGuid, int computerId)
        {
            return Read(Select + "PatchGuid = ? and ComputerID = ? order by Time", patchGuid.ToString(), computerId);
        }

        /// <summary>
        /// Stores every state; false when one could not be stored.
        /// </summary>
        public bool AddPatchProcess(List<AgentPatchProcessStatus> statuses)
        {
            try
            {
                foreach (PatchProcess process in statuses.Select(s => new PatchProcess(s)))
                {
                    DBCache.db.ExecuteInsert("PatchProcessHistory", new[] { "TaskID", "ComputerID", "PatchGuid", "Time", "ReturnCode" },
                        process.TaskID, process.ComputerID, process.PatchGuid.HasValue ? (object)process.PatchGuid.Value.ToString() : DBNull.Value,
                        process.Time, process.ReturnCode);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static List<PatchTaskComputerHistory> Read(string sql, params object[] args)
        {
            return DBCache.db.ExecuteDataTableP(sql, args).Rows.Cast<DataRow>().Select(row =>
            {
                Guid guid;
                return new PatchTaskComputerHistory
                {
                    TaskID = Convert.ToInt32(row["TaskID"]),
                    ComputerID = Convert.ToInt32(row["ComputerID"]),
                    PatchGuid = Guid.TryParse(row["PatchGuid"] as string, out guid) ? guid : (Guid?)null,
                    Time = Convert.ToDateTime(row["Time"]),
                    ReturnCode = Convert.ToInt32(row["ReturnCode"]),
                };
            }).ToList();
        }
    }
}
