// Stand-in for the core's client-certificate check: plain HTTP carries no certificate, so the device a request comes
// from is the one whose address (TCP.Address) is the connection's, and a request from 127.0.0.1 is the core's own.
using System;
using System.Data;
using System.Web;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
	public class ClientAuthStatus
	{
		/// <summary>The request comes from a known device (and from the one it names, when it names one).</summary>
		public bool AuthSucceeded;
		public string DeviceID;
		public int Computer_Idn;

		/// <summary>
		/// The device the request comes from; when deviceID is given, the check succeeds only for that device.
		/// With trustLocal, a request from 127.0.0.1 is the core's own device (its DeviceName is this machine's name).
		/// </summary>
		public static ClientAuthStatus GetClientAuthStatusEx(HttpContext context, string deviceID, bool log, bool trustLocal)
		{
			ClientAuthStatus status = new ClientAuthStatus();
			string address = context.Request.UserHostAddress;
			DataRow row = trustLocal && (address == "127.0.0.1" || address == "::1")
				? DBCache.db.ExecuteRowP("select Computer_Idn, DeviceID from Computer where DeviceName = ?", Environment.MachineName)
				: DBCache.db.ExecuteRowP("select c.Computer_Idn, c.DeviceID from Computer c, TCP t where t.Computer_Idn = c.Computer_Idn and t.Address = ?", address);
			if (row != null)
			{
				status.Computer_Idn = Convert.ToInt32(row["Computer_Idn"]);
				status.DeviceID = row["DeviceID"].ToString();
				status.AuthSucceeded = deviceID == null || string.Equals(deviceID, status.DeviceID, StringComparison.OrdinalIgnoreCase);
			}
			else
			{
				status.DeviceID = address;
			}
			if (log && !status.AuthSucceeded)
				RollingLog.Log("Client check: the request from {0} is not from device {1}.", address, deviceID ?? "known to the core");
			return status;
		}

		public static ClientAuthStatus GetClientAuthStatus(HttpContext context, string deviceID, bool log)
		{
			return GetClientAuthStatusEx(context, deviceID, log, true);
		}

		public static ClientAuthStatus GetClientAuthStatus(HttpContext context, int computerIdn, bool log)
		{
			ClientAuthStatus status = GetClientAuthStatusEx(context, null, false, true);
			status.AuthSucceeded = status.AuthSucceeded && status.Computer_Idn == computerIdn;
			if (log && !status.AuthSucceeded)
				RollingLog.Log("Client check: the request from {0} is not from device {1}.", context.Request.UserHostAddress, computerIdn);
			return status;
		}
	}
}
