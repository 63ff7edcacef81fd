using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// What the device picker searches the blocked devices by, in the order its search box lists
	/// them (the picker reads the box's index plus one).
	/// </summary>
	public enum DevicePickerColumns
	{
		Device = 1,
		FriendName,
		HardwareID,
		IPAddress,
		User,
	}

	/// <summary>
	/// A device control record as the device picker finds it: the record with its device's name
	/// and address.
	/// </summary>
	public class DeviceControlActionWithFilter : PatchBiz.DeviceControlAction
	{
		public string Address = "";

		public DeviceControlActionWithFilter(DataRow row)
			: base(row)
		{
			Address = Convert.ToString(row["Address"]);
		}

		/// <summary>
		/// The records from start up to end whose searched column contains the value (any when it
		/// is empty), of devices in the scopes (every device when the list is empty), USB devices
		/// only unless allDevices; newest first, at most 501 so the picker can tell there are more
		/// than the 500 it shows.
		/// </summary>
		internal static List<DeviceControlActionWithFilter> Search(string column, string searchValue, DateTime startDate, DateTime endDate, string scopeList, bool allDevices)
		{
			string sql = "SELECT * FROM (SELECT dca.*, c.DisplayName, (SELECT MIN(t.Address) FROM TCP t WHERE t.Computer_Idn = c.Computer_Idn) AS Address"
				+ " FROM DeviceControlAction dca, Computer c WHERE c.Computer_Idn = dca.Computer_Idn AND dca.ActionDate >= ? AND dca.ActionDate < ?";
			if (!string.IsNullOrEmpty(scopeList))
				sql += " AND dca.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN (" + scopeList + "))";
			if (!allDevices)
				sql += " AND dca.Enumerator LIKE 'USB%'";
			sql += ") found";
			List<object> parameters = new List<object> { startDate, endDate };
			if (!string.IsNullOrEmpty(searchValue))
			{
				sql += " WHERE " + column + " LIKE ?";
				parameters.Add("%" + searchValue + "%");
			}
			sql += " ORDER BY ActionDate DESC LIMIT 501";
			return DBCache.db.ExecuteDataTableP(sql, parameters.ToArray()).Rows.Cast<DataRow>().Select(r => new DeviceControlActionWithFilter(r)).ToList();
		}
	}

	/// <summary>Blocked devices by the name of the device they were used on.</summary>
	public static class BlockedDevicesByComputerSearch
	{
		public static List<DeviceControlActionWithFilter> GetBlockedDevices(string searchValue, DateTime startDate, DateTime endDate, string scopeList, bool allDevices)
		{
			return DeviceControlActionWithFilter.Search("DisplayName", searchValue, startDate, endDate, scopeList, allDevices);
		}
	}

	/// <summary>Blocked devices by their friendly name.</summary>
	public static class BlockedDevicesByFriendlyName
	{
		public static List<DeviceControlActionWithFilter> GetBlockedDevices(string searchValue, DateTime startDate, DateTime endDate, string scopeList, bool allDevices)
		{
			return DeviceControlActionWithFilter.Search("Description", searchValue, startDate, endDate, scopeList, allDevices);
		}
	}

	/// <summary>Blocked devices by their hardware ID.</summary>
	public static class BlockedDevicesByHardwareID
	{
		public static List<DeviceControlActionWithFilter> GetBlockedDevices(string searchValue, DateTime startDate, DateTime endDate, string scopeList, bool allDevices)
		{
			return DeviceControlActionWithFilter.Search("HardwareID", searchValue, startDate, endDate, scopeList, allDevices);
		}
	}

	/// <summary>Blocked devices by the address of the device they were used on.</summary>
	public static class BlockedDevicesByIPSearch
	{
		public static List<DeviceControlActionWithFilter> GetBlockedDevices(string searchValue, DateTime startDate, DateTime endDate, string scopeList, bool allDevices)
		{
			return DeviceControlActionWithFilter.Search("Address", searchValue, startDate, endDate, scopeList, allDevices);
		}
	}

	/// <summary>Blocked devices by the user who plugged them in.</summary>
	public static class BlockedDevicesByUserSearch
	{
		public static List<DeviceControlActionWithFilter> GetBlockedDevices(string searchValue, DateTime startDate, DateTime endDate, string scopeList, bool allDevices)
		{
			return DeviceControlActionWithFilter.Search("UserName", searchValue, startDate, endDate, scopeList, allDevices);
		}
	}
}
