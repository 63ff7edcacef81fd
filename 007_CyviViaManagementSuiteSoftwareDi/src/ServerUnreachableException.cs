/*
 * An exception that only carries a message, passed unchanged to Exception.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class ServerUnreachableException : Exception
	{
		public ServerUnreachableException(string msg) : base(msg)
		{
		}
	}
}
