using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The built-in group of the definitions marked as alerts; like the compliance group it is
	/// named by the id -1 wherever a group is chosen (repair tasks, group pickers).
	/// </summary>
	public class AlertGroup : VulnerabilityNode
	{
		public AlertGroup(VulnerabilityType type)
			: base(PatchResources.GetString("Vulnerability.Alert"), PatchBiz.Vulnerability.Statuses.Alert, type)
		{
			ID = -1;
		}
	}
}
