/*
 * Defines an exception that wraps a causing exception with a message.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class FriendlyException : System.Exception
	{
		/// <summary>
		/// Both arguments pass unchanged to System.Exception, so InnerException holds the cause.
		/// </summary>
		public FriendlyException(string message, Exception ex) : base(message, ex)
		{
		}
	}
}
