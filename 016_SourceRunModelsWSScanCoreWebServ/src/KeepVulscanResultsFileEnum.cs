// The patch setting KeepVulscanResultsFile: whether uploaded scan results are kept as files after they are processed.
namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	public enum KeepVulscanResultsFileEnum
	{
		None = 0,
		Consolidated = 1
	}
}
