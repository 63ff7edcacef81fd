using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.PredictivePatching;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.PredictivePatching
{
    /// <summary>
    /// Class to represent data for the view, holding machine data
    /// </summary>
    public class MachineAtRiskListNode : TreeListNode
    {
        public MachineAtRisk MachineAtRisk { get; private set; }

        public int TargetMachineId { get; private set; }

        public string MachineName
        {
            get { return MachineAtRisk.MachineName; }
        }

        public string User
        {
            get { return MachineAtRisk.Owner; }
        }

        public int AppsWithHighRisk
        {
            get { return MachineAtRisk.AppsWithHighRisk; }
        }

        public int AppsWithMediumRisk
        {
            get { return MachineAtRisk.AppsWithMediumRisk; }
        }

        public int AppsWithCriticalRisk
        {
            get { return MachineAtRisk.AppsWithCriticalRisk; }
        }

        public List<ApplicationAtRiskListNode> AppsAtRisk
        {
            // Builds new node objects on every read, so callers get a fresh list each time and
            // changes to it are not kept.
            get { return MachineAtRisk.AppsAtRisk.Select(a => new ApplicationAtRiskListNode(a)).ToList(); }
        }

        /// <summary>
        /// The target machine id is held beside the record rather than read from it.
        /// </summary>
        public MachineAtRiskListNode(MachineAtRisk machineAtRisk, int targetMachineId)
        {
            MachineAtRisk = machineAtRisk;

            TargetMachineId = targetMachineId;
        }

        /// <summary>
        /// Method to display tooltip when mouse hovers over column
        /// </summary>
        public string AppsWithCriticalRiskTooltip
        {
            // The resource text is a format string whose {0} receives the count; a missing
            // resource makes string.Format throw.
            get { return string.Format(PatchResources.GetString("PatchImpactAnalysis.AppsWithCriticalRiskDescription"), AppsWithCriticalRisk); }
        }

        /// <summary>
        /// Method to display tooltip when mouse hovers over column
        /// </summary>
        public string AppsWithHighRiskTooltip
        {
            get { return string.Format(PatchResources.GetString("PatchImpactAnalysis.AppsWithHighRiskDescription"), AppsWithHighRisk); }
        }

        /// <summary>
        /// Method to display tooltip when mouse hovers over column
        /// </summary>
        public string AppsWithMediumRiskTooltip
        {
            get { return string.Format(PatchResources.GetString("PatchImpactAnalysis.AppsWithMediumRiskDescription"), AppsWithMediumRisk); }
        }
    }
}
