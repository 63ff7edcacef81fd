// The result the AV update server calls hand back, serialized as JSON.
namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	public class MethodOutput
	{
		public bool Result;
		public string ErrorMessage;
		public string ResultString;
	}
}
