// One value of the antivirus agent's status table, as the agent reports it for its device.
namespace WSVulnerabilityCore.AntiVirus
{
	public class LdavTableData
	{
		public string Name;
		public string Value;
	}
}
