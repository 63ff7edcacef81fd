/*
 * Enums for package architecture and bandwidth; LOW shares ANY's value 0.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public enum Architecture
    {
        NotApplicable = 0,
        Bit32,
        Bit64,
        System,
    }
	
	public enum BANDWIDTH
	{
		ANY,
		WAN,
		LAN,
		LOW = ANY
	}
}
