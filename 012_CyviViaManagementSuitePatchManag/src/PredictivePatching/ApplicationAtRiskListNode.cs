/*
 * Wraps one ApplicationAtRisk record as a TreeListNode so a list view can show its fields as
 * read-only properties. Each property reads through to the wrapped record on every access rather
 * than caching it. Two internal static helpers map a RiskProbabilityFactor to a tooltip string and
 * to an image index. The risk properties here combine them, and ApplicationPatchListNode reuses
 * both helpers for patch rows.
 */
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.PredictivePatching;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.PredictivePatching
{
    /// <summary>
    /// Class to provide data representation for View
    /// </summary>
    public class ApplicationAtRiskListNode : TreeListNode
    {
        /// <summary>
        /// Set only by the constructor, and every getter below dereferences it, so it must not be
        /// null.
        /// </summary>
        public ApplicationAtRisk ApplicationAtRisk { get; private set; }

        public string MachineName
        {
            get { return ApplicationAtRisk.MachineName; }
        }

        public string ApplicationName
        {
            get { return ApplicationAtRisk.ApplicationName; }
        }

        public ApplicationAtRisk.RiskProbabilityFactor RiskFactor
        {
            get { return ApplicationAtRisk.RiskFactor; }
        }

        public int NoOfUnpatchedMachines
        {
            get { return ApplicationAtRisk.NoOfUnpatchedMachines; }
        }

        public string PatchNames
        {
            get { return ApplicationAtRisk.PatchNames; }
        }

        public string VulIDs
        {
            get { return ApplicationAtRisk.VulIDs; }
        }

        public string RiskFactorAsImageIndexAndString
        {
            get
            {
                // Builds a marker string from the image index and the enum name; for High this
                // gives "##153##High".
                var imageIndex = RiskFactorToImageIndex(RiskFactor);
                return $"##{imageIndex}##{RiskFactor}";
            }
        }

        public string RiskFactorTooltip
        {
            get { return RiskFactorToTooltip(RiskFactor); }
        }

        /// <summary>
        /// Stores the given record and nothing else, so every displayed value follows later changes
        /// to that record.
        /// </summary>
        public ApplicationAtRiskListNode(ApplicationAtRisk applicationAtRisk)
        {
            ApplicationAtRisk = applicationAtRisk;
        }

        /// <summary>
        /// Method to provide a string representation corresponding to a RiskProbabilityFactor enum value
        /// </summary>
        /// <param name="riskFactor"></param>
        /// <returns></returns>
        internal static string RiskFactorToTooltip(ApplicationAtRisk.RiskProbabilityFactor riskFactor)
        {
            // Only the default branch coalesces to an empty string; the four named factors return
            // whatever PatchResources yields for their key, unchanged.
            switch (riskFactor)
            {
                case ApplicationAtRisk.RiskProbabilityFactor.Unknown:
                    return PatchResources.GetString("PatchImpactAnalysis.UnknownRiskDescription");
                case ApplicationAtRisk.RiskProbabilityFactor.Medium:
                    return PatchResources.GetString("PatchImpactAnalysis.MediumRiskDescription");
                case ApplicationAtRisk.RiskProbabilityFactor.High:
                    return PatchResources.GetString("PatchImpactAnalysis.HighRiskDescription");
                case ApplicationAtRisk.RiskProbabilityFactor.Critical:
                    return PatchResources.GetString("PatchImpactAnalysis.CriticalRiskDescription");
                // Reached for any factor value not named above, which falls back to the
                // PatchSeverity.NA resource.
                default:
                    return PatchResources.GetString("PatchSeverity.NA") ?? "";
            }
        }

        /// <summary>
        /// Method to provide a image represenration corresponding to a RiskProbabilityFactor enum
        /// </summary>
        /// <param name="riskFactor"></param>
        /// <returns></returns>
        internal static int RiskFactorToImageIndex(ApplicationAtRisk.RiskProbabilityFactor riskFactor)
        {
            // A pure lookup that uses no resources; any unlisted factor yields 151, so a new enum
            // member gets that index until it is given its own case.
            switch (riskFactor)
            {
                case ApplicationAtRisk.RiskProbabilityFactor.Unknown:
                    return 158;
                case ApplicationAtRisk.RiskProbabilityFactor.Medium:
                    return 155;
                case ApplicationAtRisk.RiskProbabilityFactor.High:
                    return 153;
                case ApplicationAtRisk.RiskProbabilityFactor.Critical:
                    return 152;
                default:
                    return 151;
            }
        }
    }
}
