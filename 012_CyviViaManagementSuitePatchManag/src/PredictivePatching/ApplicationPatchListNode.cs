/*
 * Wraps one ApplicationPatch as a TreeListNode for the patch list. It exposes the patch's fields,
 * and those of its parent ApplicationAtRisk, as read-only pass-through properties. Risk display
 * reuses ApplicationAtRiskListNode's static helpers, so both list types show the same marker
 * string and tooltip for a given factor.
 */
using CyviVia.ManagementSuite.PatchBiz.PredictivePatching;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.PredictivePatching
{
    /// <summary>
    /// TreeListNode class to hold the ApplicationPatch data
    /// </summary>
    public class ApplicationPatchListNode : TreeListNode
    {
        public ApplicationPatch ApplicationPatch { get; }

        public string Vul_ID
        {
            get { return ApplicationPatch.Vul_ID; }
        }

        public string Vul_Title
        {
            get { return ApplicationPatch.Vul_Title; }
        }

        public string PatchName
        {
            get { return ApplicationPatch.PatchName; }
        }

        public string ApplicationName
        {
            // Reads through ApplicationPatch.ApplicationAtRisk, so that link must be set as well
            // as the patch itself.
            get { return ApplicationPatch.ApplicationAtRisk.ApplicationName; }
        }

        public string FileName
        {
            get { return ApplicationPatch.ApplicationAtRisk.FileName; }
        }

        public ApplicationAtRisk.RiskProbabilityFactor RiskFactor
        {
            // This is the patch's own factor, not ApplicationAtRisk.RiskFactor of its parent
            // application.
            get { return ApplicationPatch.RiskFactor; }
        }

        public string RiskFactorAsImageIndexAndString
        {
            get
            {
                var imageIndex = ApplicationAtRiskListNode.RiskFactorToImageIndex(RiskFactor);
                return $"##{imageIndex}##{RiskFactor}";
            }
        }
        public string RiskFactorTooltip
        {
            get { return ApplicationAtRiskListNode.RiskFactorToTooltip(RiskFactor); }
        }

        public ApplicationPatchListNode(ApplicationPatch applicationPatch)
        {
            ApplicationPatch = applicationPatch;
        }
    }
}
