/*
 * Pairs a localized display name with an integer access code and keeps two shared option lists:
 * one with allow, block and always allow, and one with only allow and block. The lists are built
 * once when the class is first used, and the getters return those same list objects, so a change
 * made through one caller is seen by every caller.
 */
using System.Collections.Generic;
using System.Text;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
	public class AccessOption
	{
		/// <summary>
		/// Each list holds its options in code order, so an option's index in either list equals
		/// its Value.
		/// </summary>
		public const int ALLOW = 0;
		public const int BLOCK = 1;
		public const int ALWAYS_ALLOW = 2;
		
		public readonly static List<AccessOption> deviceOptions = new List<AccessOption>	{
						new AccessOption(PatchResources.GetString("DeviceControl.Allow"), AccessOption.ALLOW),
						new AccessOption(PatchResources.GetString("DeviceControl.Block"), AccessOption.BLOCK),
						new AccessOption(PatchResources.GetString("DeviceControl.AlwaysAllow"), AccessOption.ALWAYS_ALLOW) };

		public readonly static List<AccessOption> interfaceOptions = new List<AccessOption>	{
						new AccessOption(PatchResources.GetString("DeviceControl.Allow"), AccessOption.ALLOW),
						new AccessOption(PatchResources.GetString("DeviceControl.Block"), AccessOption.BLOCK) };
		
		public string Name { get; set; }
		public int Value { get; set; }

		public AccessOption(string name, int value)
		{
			Name = name;
			Value = value;
		}
		
		public static List<AccessOption> GetDeviceAccessOptions() { return deviceOptions; }
		public static List<AccessOption> GetInterfaceAccessOptions() { return interfaceOptions; }
	}
}
