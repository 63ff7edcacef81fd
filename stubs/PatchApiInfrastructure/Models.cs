// Stand-in for the patch API infrastructure's models: patches, and the patch process states agents report per task
// and device.
using System;

namespace PatchApiInfrastructure.Models
{
    /// <summary>
    /// A patch of the core's Patch table.
    /// </summary>
    public class PatchData
    {
        public int PatchIdn { get; set; }

        public int VulnerabilityIdn { get; set; }

        public string Name { get; set; }

        public string UniqueFilename { get; set; }

        public int Reboot { get; set; }
    }
}

namespace PatchApiInfrastructure.Models.Common
{
    /// <summary>
    /// Return codes of a patch process that the core acts on.
    /// </summary>
    public static class PatchStateTarget
    {
        /// <summary>
        /// The user cancelled the install (Windows' ERROR_CANCELLED).
        /// </summary>
        public const int USER_CANCEL = 1223;
    }
}

namespace PatchApiInfrastructure.Models.PatchProcess
{
    /// <summary>
    /// One state of a patch process as the agent reports it.
    /// </summary>
    public class AgentPatchProcessStatus
    {
        public int TaskID { get; set; }

        public int ComputerID { get; set; }

        public string PatchGuid { get; set; }

        public DateTime Time { get; set; }

        public int ReturnCode { get; set; }
    }

    /// <summary>
    /// An agent's report as the core keeps it; PatchGuid is null when the agent sent no GUID.
    /// </summary>
    public class PatchProcess
    {
        public PatchProcess(AgentPatchProcessStatus status)
        {
            Guid guid;
            TaskID = status.TaskID;
            ComputerID = status.ComputerID;
            PatchGuid = Guid.TryParse(status.PatchGuid, out guid) ? guid : (Guid?)null;
            Time = status.Time;
            ReturnCode = status.ReturnCode;
        }

        public int TaskID { get; set; }

        public int ComputerID { get; set; }

        public Guid? PatchGuid { get; set; }

        public DateTime Time { get; set; }

        public int ReturnCode { get; set; }
    }

    /// <summary>
    /// A stored patch process state of a device in a task.
    /// </summary>
    public class PatchTaskComputerHistory
    {
        public int TaskID { get; set; }

        public int ComputerID { get; set; }

        public Guid? PatchGuid { get; set; }

        public DateTime Time { get; set; }

        public int ReturnCode { get; set; }
    }
}
