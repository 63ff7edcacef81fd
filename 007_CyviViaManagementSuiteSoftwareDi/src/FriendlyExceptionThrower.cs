using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Rethrows a failure as a FriendlyException whose message is the one to show the user.
	/// </summary>
	public class FriendlyExceptionThrower
	{
		public static void Throw(Exception ex)
		{
			throw new FriendlyException(ex.Message, ex);
		}
	}
}
