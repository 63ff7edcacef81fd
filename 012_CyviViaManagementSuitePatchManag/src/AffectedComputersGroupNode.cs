using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The scan-information node that holds one affected-devices node per severity.
	/// </summary>
	public class AffectedComputersGroupNode : TreeListNode
	{
		private static readonly Vulnerability.SeverityEnum[] Severities =
		{
			Vulnerability.SeverityEnum.Critical,
			Vulnerability.SeverityEnum.High,
			Vulnerability.SeverityEnum.Medium,
			Vulnerability.SeverityEnum.Low,
			Vulnerability.SeverityEnum.NotApplicable,
			Vulnerability.SeverityEnum.Unknown,
		};

		public AffectedComputersGroupNode(StateInformation typeToDisplay)
		{
			Text = PatchResources.GetString("TreeNode.AffectedComputers");
			ImageIndex = SelectedImageIndex = VulnerabilityNode.GetImageIndex(typeToDisplay.Type);
			foreach (Vulnerability.SeverityEnum severity in Severities)
				Nodes.Add(new AffectedComputersNode(typeToDisplay, severity));
		}
	}
}
