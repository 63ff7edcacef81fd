using System.Net;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.DistApi
{
	/// <summary>
	/// Gets a bearer token for the distribution API of a core.
	/// </summary>
	public interface ITokenRequestor
	{
		string RequestToken(string core, bool isCoreSecure, ICredentials credentials);
	}
}
