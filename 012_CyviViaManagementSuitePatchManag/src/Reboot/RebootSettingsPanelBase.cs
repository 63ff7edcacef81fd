/*
 * Base class for the reboot settings pages. It sets the generic agent-settings panel's type
 * arguments to RebootPanelManager and RebootBehavior.
 */
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
    [LocalizeIgnore]
    public class RebootSettingsPanelBase : CommonAgentSettingsProvider.AgentSettingPanelBase<RebootPanelManager, RebootBehavior>
    {
        public RebootSettingsPanelBase()
        {
        }
    }
}
