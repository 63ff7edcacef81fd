/*
 * Holds a machine's device ID and display name. The values are copied from a MACHINE_DATA record,
 * or left as empty strings by the parameterless constructor; both are plain settable properties.
 */
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class MDRMachine
	{
		private string deviceID = string.Empty;
		private string displayName = string.Empty;

		public MDRMachine(MACHINE_DATA data)
		{
			DeviceID = data.szDeviceID;
			DisplayName = data.szDisplayName;
		}

		public MDRMachine()
		{
			// dummy constructor
		}

		public string DeviceID
		{
			get { return deviceID; }
			set { deviceID = value; }
		}

		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}
	}
}
