/*
 * Presents an external device record as a console Computer node. It copies the record's fields
 * into the node's inventory and also exposes them as read-only properties. The context menu
 * includes the standard computer menu only when HasEpmAgentInstalled is true. It also offers
 * scheduling a software distribution task for online devices, when the user may deploy packages.
 * Scheduling gathers the computer IDs of qualifying selected nodes, opens a new task for them and
 * records a telemetry event with their count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quamenia.ManagementSuite.Telemetry;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CrowdStrike
{
	internal class CrowdStrikeDeviceNode : CyviVia.ManagementSuite.WinConsole.Computer
	{
		/// <summary>
		/// Source of every property below. It is set before UpdateInventory runs, which reads it
		/// through those properties.
		/// </summary>
		private readonly CrowdStrikeDevice _crowdStrikeDevice;

		/// <summary>
		/// Built from an IP address rather than a computer ID, so the DeviceID inventory entry is
		/// left empty. The device argument is dereferenced in the base call, so null throws before
		/// the body runs.
		/// </summary>
		public CrowdStrikeDeviceNode(CrowdStrikeDevice crowdStrikeDevice, string deviceIP) : base(deviceIP, crowdStrikeDevice.DeviceName, crowdStrikeDevice.DeviceOs)
		{
			_crowdStrikeDevice = crowdStrikeDevice;
			AddToInventory(Bnf.Computer.DeviceID, string.Empty);
			UpdateInventory();
		}

		/// <summary>
		/// Built from a computer ID; this variant stores the record's DeviceId under the DeviceID
		/// inventory key.
		/// </summary>
		public CrowdStrikeDeviceNode(CrowdStrikeDevice crowdStrikeDevice, int computerIdn) : base(computerIdn, crowdStrikeDevice.DeviceName, crowdStrikeDevice.DeviceOs)
		{
			_crowdStrikeDevice = crowdStrikeDevice;
			AddToInventory(Bnf.Computer.DeviceID, _crowdStrikeDevice.DeviceId);
			UpdateInventory();
		}

		public int? ComputerId
		{
			get { return _crowdStrikeDevice.ComputerIdn; }
		}

		public string DeviceId
		{
			get { return _crowdStrikeDevice.DeviceId; }
		}

		public CrowdStrikeDevice.DeviceStatusEnum DeviceStatus
		{
			get { return _crowdStrikeDevice.DeviceStatus; }
		}

		public string DeviceStatusLocalized
		{
			get { return _crowdStrikeDevice.DeviceStatusLocalized; }
		}

		public string Reason
		{
			get { return _crowdStrikeDevice.Reason; }
		}

		public string DeviceName
		{
			get { return _crowdStrikeDevice.DeviceName; }
		}

		public string VersionReportedByCrowdStrike
		{
			get { return _crowdStrikeDevice.VersionReportedByCrowdStrike; }
		}

		public string VersionReportedByEpm
		{
			get { return _crowdStrikeDevice.VersionReportedByEpm; }
		}

		public DateTime? CrowdStrikeAgentLastSeen
		{
			get { return _crowdStrikeDevice.CrowdStrikeAgentLastSeen; }
		}

		public string AgentStatus
		{
			get { return _crowdStrikeDevice.AgentStatus; }
		}

		public string DeviceIP
		{
			get { return _crowdStrikeDevice.DeviceIP; }
		}

		public string DeviceOs
		{
			get { return _crowdStrikeDevice.DeviceOs; }
		}

		public string DeviceOwner
		{
			get { return _crowdStrikeDevice.DeviceOwner; }
		}

		public bool HasCrowdStrikeAgentInstalled
		{
			get { return _crowdStrikeDevice.HasCrowdStrikeAgentInstalled; }
		}

		public bool HasEpmAgentInstalled
		{
			get { return _crowdStrikeDevice.HasEpmAgentInstalled; }
		}

		public DateTime? SWLastScanDate
		{
			get { return _crowdStrikeDevice.SWLastScanDate; }
		}

		public override bool HideImportMenuOption
		{
			get { return true; }
		}

		/// <summary>
		/// Copies each field into the inventory, replacing null strings with empty strings and null
		/// dates with default(DateTime), so no entry is stored as null. It is called last in each
		/// constructor, after the field is set.
		/// </summary>
		private void UpdateInventory()
		{
			AddToInventory("DeviceStatus", DeviceStatus);
			AddToInventory("DeviceStatusLocalized", DeviceStatusLocalized ?? string.Empty);
			AddToInventory("Reason", Reason ?? string.Empty);
			AddToInventory("DeviceName", DeviceName ?? string.Empty);
			AddToInventory("VersionReportedByCrowdStrike", VersionReportedByCrowdStrike ?? string.Empty);
			AddToInventory("VersionReportedByEpm", VersionReportedByEpm ?? string.Empty);
			AddToInventory("CrowdStrikeAgentLastSeen", CrowdStrikeAgentLastSeen ?? default(DateTime));
			AddToInventory("AgentStatus", AgentStatus ?? string.Empty);
			AddToInventory("DeviceIP", DeviceIP ?? string.Empty);
			AddToInventory("DeviceOs", DeviceOs ?? string.Empty);
			AddToInventory("DeviceOwner", DeviceOwner ?? string.Empty);
			AddToInventory("HasCrowdStrikeAgentInstalled", HasCrowdStrikeAgentInstalled);
			AddToInventory("HasEpmAgentInstalled", HasEpmAgentInstalled);
			AddToInventory("SWLastScanDate", SWLastScanDate ?? default(DateTime));
		}

		/// <summary>
		/// Devices without HasEpmAgentInstalled get no base computer menu at all. For devices with
		/// it, Initialize is called with ComputerId, when one exists, before the base menu is
		/// built. The schedule entry is added separately, and only when the user may deploy
		/// packages and the device is online with the agent installed.
		/// </summary>
		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			if (HasEpmAgentInstalled)
			{
				if (ComputerId.HasValue)
				{
					Initialize(ComputerId.Value);
				}
				base.OnShowContextMenu(menu);
			}

			if (RightsHelper.CanDeployPackage() && HasEpmAgentInstalled && DeviceStatus == CrowdStrikeDevice.DeviceStatusEnum.Online)
			{
				menu.Add(string.Format("@{0}", L10n.GetString("ToolBar.CreateScheduledTask")), HandleSchedulePackage, true);
			}
		}

		/// <summary>
		/// Proceeds only for a WinconsoleEventArgs flagged bFirstHandler with a non-null Nodes
		/// list; other calls return at once. The task gets its IDs from GetSelectedDevicesIdns, not
		/// from args.Nodes, and telemetry records their count as Machines. Any exception is logged
		/// with its message only and is not passed back to the caller.
		/// </summary>
		public void HandleSchedulePackage(object sender, EventArgs e)
		{
			try
			{
				var args = e as WinconsoleEventArgs;

				if (args == null || !args.bFirstHandler || args.Nodes == null)
					return;

				var selectedDeviceIdns = GetSelectedDevicesIdns();
				TaskSchedulerForm.CreateNewSWDTask(Global.MainForm.User.ID, TaskSchedulerForm.NewTaskType.SWD, selectedDeviceIdns);

				var properties = new Dictionary<string, string> {["Machines"] = selectedDeviceIdns .Count.ToString() };
				Telemetry.TrackEvent(Telemetry.Component.PCAndDPatching,
				                     Telemetry.Functionality.PatchRollout,
				                     Telemetry.FunctionalityAction.PackageDeployScheduled,
				                     properties);
            }
			catch (Exception ex)
			{
				RollingLog.Log("HandleSchedulePackage: Got an exception trying to schedule package, exception was: [{0}]", ex.Message);
			}
		}

		/// <summary>
		/// Applies the same rules as the menu entry: a computer ID is present, the agent is
		/// installed and the device is online. With three selected nodes of which one is offline,
		/// two IDs are returned; if none qualify, the list is empty.
		/// </summary>
		private List<int> GetSelectedDevicesIdns()
		{
			var devicesIdns = new List<int>();

			foreach (CrowdStrikeDeviceNode selectedNode in SelectedNodes)
			{
				if (selectedNode.ComputerId != null && selectedNode.HasEpmAgentInstalled && selectedNode.DeviceStatus == CrowdStrikeDevice.DeviceStatusEnum.Online)
				{
					devicesIdns.Add(selectedNode.ComputerId.Value);
				}
			}

			return devicesIdns;
		}

		#region TreeListNode implementation

		/// <summary>
		/// Returns the node itself, so the list row's data is this node and its properties.
		/// </summary>
		public override object ListViewData
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// This and the overrides below turn off properties, import, drag, copy, delete, cut and
		/// paste for device rows.
		/// </summary>
		public override bool CanProperties
		{
			get
			{
				return false;
			}
		}

		public override bool CanImport
		{
			get
			{
				return false;
			}
		}

		protected override bool CanItemDrag
		{
			get
			{
				return false;
			}
		}

		public override bool CanItemCopy
		{
			get
			{
				return false;
			}
		}

		public override bool CanDelete
		{
			get
			{
				return false;
			}
		}

		public override bool CanItemCut
		{
			get
			{
				return false;
			}
		}

		protected override bool CanItemPaste
		{
			get
			{
				return false;
			}
		}

		#endregion
	}
}
