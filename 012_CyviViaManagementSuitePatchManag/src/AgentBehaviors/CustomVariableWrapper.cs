/*
 * Pairs a custom variable with its parent vulnerability and an override value. It also stores the
 * variable's Value as read at construction, so later changes to cv.Value can be compared against
 * originalValue.
 */
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class CustomVariableWrapper
    {
        public string override_value;
        public CustomVariableXML cv;
        public VulnerabilityXML vxml;
        public string originalValue;

        public CustomVariableWrapper(VulnerabilityXML parentVulnerability, CustomVariableXML customVariable, string overriden_value)
        {
            override_value = overriden_value;
            vxml = parentVulnerability;
            cv = customVariable;
            originalValue = cv.Value;
        }
    }
}
