// Stand-in for the core's endpoint-security helpers: the products a device's detected vulnerabilities concern, which its
// endpoint security is told of, kept for ten minutes per device; and the commands the core sends a device's endpoint
// security (isolate or recover, remote actions), which no agent receives here: they are recorded in DeviceCommand.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
	public static class EPSHelpers
	{
		private static readonly Dictionary<int, Tuple<DateTime, List<string>>> cache = new Dictionary<int, Tuple<DateTime, List<string>>>();

		/// <summary>
		/// The names of the products that the rules (patches) of the device's detected vulnerabilities apply to.
		/// </summary>
		public static List<string> GetVulnerableProductListWithCache(int computerIdn)
		{
			lock (cache)
			{
				Tuple<DateTime, List<string>> entry;
				if (cache.TryGetValue(computerIdn, out entry) && DateTime.Now.Subtract(entry.Item1).TotalMinutes < 10)
					return entry.Item2;
				List<string> products = new List<string>();
				DataTable rules = DBCache.db.ExecuteDataTableP("SELECT p.Patch_Idn FROM CVDetected cvd, Patch p WHERE cvd.Computer_Idn = ? AND p.Vulnerability_Idn = cvd.Vulnerability_Idn" +
					" AND (p.UniqueFilename = cvd.Patch OR p.Name = cvd.Patch OR COALESCE(cvd.Patch, '') = '')", computerIdn);
				foreach (DataRow rule in rules.Rows)
				{
					foreach (object productId in new Patch(Convert.ToInt32(rule["Patch_Idn"])).AssociatedProductIDs)
					{
						DataRow product = DBCache.db.ExecuteRowP("SELECT Name FROM Product WHERE Prod_ID = ?", Convert.ToString(productId));
						if (product != null && !products.Contains(product["Name"].ToString()))
							products.Add(product["Name"].ToString());
					}
				}
				products.Sort(StringComparer.OrdinalIgnoreCase);
				cache[computerIdn] = Tuple.Create(DateTime.Now, products);
				return products;
			}
		}
	
		/// <summary>
		/// Tells the device to cut itself off the network (or to come back); true when the command was recorded.
		/// </summary>
		public static bool IsolateOrRecoverDevice(int computerIdn, string displayName, bool isolate)
		{
			return Send(computerIdn, displayName, isolate ? "IsolateDevice" : "RecoverDevice", string.Empty);
		}

		public static class Remote
		{
			public enum Action
			{
				ZipAndCopyRootCauseFiles
			}

			/// <summary>
			/// Runs an endpoint-security action on the device; true when the command was recorded.
			/// </summary>
			public static bool Execute(int computerIdn, Action action)
			{
				return Send(computerIdn, null, "EndpointSecurity", action.ToString());
			}
		}

		private static bool Send(int computerIdn, string deviceName, string command, string arguments)
		{
			try
			{
				if (deviceName == null)
				{
					DataRow device = DBCache.db.ExecuteRowP("SELECT DeviceName FROM Computer WHERE Computer_Idn = ?", computerIdn);
					deviceName = device == null ? string.Empty : Convert.ToString(device["DeviceName"]);
				}
				DBCache.db.ExecuteInsert("DeviceCommand", new[] { "Computer_Idn", "DeviceName", "CommandType", "Arguments", "ConsoleUser_Idn", "Issued" },
					computerIdn, deviceName, command, arguments, DBConsoleUser.CurrentUser.ID, DBCache.db.GetDate());
				return true;
			}
			catch (Exception ex)
			{
				RollingLog.Log("EPSHelpers.{0} for device {1}: {2}", command, computerIdn, ex.Message);
				return false;
			}
		}
	}
}
