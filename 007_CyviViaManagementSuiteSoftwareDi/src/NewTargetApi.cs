/*
 * Builds the set of target machines for one scheduled task. The constructor reads every machine
 * attached to the task, runs each through an ordered chain of predicate filters, and keeps the
 * machines that pass in a map keyed by object id. Several filters write a failed or deferred
 * status back to the task's machine records when they reject a machine, so loading changes the
 * database. After filtering, a batched query adds the client directory and MAC addresses to each
 * kept target. The allowed-machine list and the agent versions are loaded on first use and reused
 * for the rest of the instance's life.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.Concurrent;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using System.Net;
using System.Linq;
using System.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class NewTargetApi
	{
		private List<Predicate<MACHINE_DATA>> _machineFilters;
		private ETask _task;
		private Task _bizTask;
		private MessageLogger _logger;
		private bool _taskPackagesContainPreReqs;
		private HashSet<int> _allowedMachines;
		private Dictionary<int, VersionInfo> _clientVersions;
		private Dictionary<int, SchedulerTargetMachine> _filteredTargets;
		/// <summary>
		/// Maps "display name:device id" to the first object id seen with that pair, so later
		/// machines with the same pair can be caught as duplicates.
		/// </summary>
		private Dictionary<string, int> _machineCache;

		MobileHybridSingleton MHSingleton = MobileHybridSingleton.Instance;
		AgentStateSingleton _agentState = AgentStateSingleton.Instance;

		/// <summary>
		/// Used only in log text; for example "{1A2B}" becomes "1A2B", and only braces at the two
		/// ends are removed.
		/// </summary>
		Func<string, string> TrimCurlyBraces = s => s.Trim('{', '}');

		#region Properties


		HashSet<int> AllowedMachines
		{
			get
			{
				if (_allowedMachines == null)
				{
					int[] allowedMachineList;
					bool taskPackagesContainPreReqs;

					(allowedMachineList, taskPackagesContainPreReqs) = TaskAllowedMachines.GetAllowedMachinesList(TaskId);
					// The first access also writes the list back with UpdateAllowedMachines and
					// fills _taskPackagesContainPreReqs, so that field holds a real value only
					// after this getter has run.
					TaskAllowedMachines.UpdateAllowedMachines(DBCache.db.ConnectionString, _task.ID, allowedMachineList);

					_taskPackagesContainPreReqs = taskPackagesContainPreReqs;
					// A null list becomes an empty set, which TargetIsAllowed treats as no
					// restriction unless the task's packages contain prerequisites.
					_allowedMachines = new HashSet<int>(allowedMachineList ?? Array.Empty<int>());
				}

				return _allowedMachines;
			}
		}

		private Dictionary<int, VersionInfo> ClientVersions
		{
			get
			{
				// Fetched once per instance on the first version check that needs it; later calls
				// reuse the same dictionary.
				return _clientVersions ?? (_clientVersions = ClientApi.ClientVersionsByTaskId(TaskId));
			}
		}

		public Dictionary<int, SchedulerTargetMachine> FilteredTargets
		{
			get
			{
				return _filteredTargets ??
				(_filteredTargets = new Dictionary<int, SchedulerTargetMachine>());
			}
		}

		public List<SchedulerTargetMachine> FilteredTargetsSortedBySubnet
		{
			get
			{
				// Builds a new list on each read, ordered by each target's address through
				// IPAddressComparer; the dictionary itself is not reordered.
				return FilteredTargets
					.Select(kvp => kvp.Value)
					.OrderBy(target => target.IpAddress(), new IPAddressComparer())
					.ToList();
			}
		}

		private int TaskId { get; set; }


		#endregion

		/// <summary>
		/// All loading happens here, so constructing the object queries the database and may update
		/// machine statuses before the caller receives it.
		/// </summary>
		private NewTargetApi(int iTaskId)
		{
			TaskId = iTaskId;
			_task = ETask.Find(TaskId);
			_bizTask = new Task(_task);
			_logger = new MessageLogger(_task);
			_machineCache = new Dictionary<string, int>();
			_machineFilters = new List<Predicate<MACHINE_DATA>>
			{
				TargetContainsData,
				TargetIsEligable,
				TargetIsAvailable,
				TargetIsAllowed,
				TargetHasASupportedOS,
				TargetAgentVersionIsSupported,
				TargetIpAddressIsValid,
				TargetIsOnLine,
			};

			LoadTaskTargets();
		}

		/// <summary>
		/// Each call builds a fresh instance and reloads its targets; nothing is shared between
		/// calls.
		/// </summary>
		public static NewTargetApi Instance(int iTaskId)
		{
			return new NewTargetApi(iTaskId);
		}

		private bool ApplyFilters(MACHINE_DATA machineData)
		{
			bool bRet = true;
			// bRet turns false when a filter rejects, and the lambda then returns false to
			// ForEachStoppable; the result is true only when every filter that ran accepted the
			// machine.
			_machineFilters.ForEachStoppable(filter => { if (!filter(machineData)) { bRet = false; return bRet; } else { return true; } });
			return bRet;
		}

		private void LoadTaskTargets()
		{
			MACHINE_DATA machineData;
			TaskApi taskApi = new TaskApi();
			// Walks the task's machines with a first/next cursor; with no machines the loop is
			// skipped and only the extra-data step and the count log run.
			if (taskApi.FindFirstTaskMachine(TaskId, out machineData))
			{
				do
				{
					// Logging below can quickly drown the processing agent log, therefore this logging should not occur at the default logging level
					_logger.LogVerbose($"Loading machine: [{machineData.szDisplayName}], IP: [{machineData.szIP}], MAC: [{machineData.szMACAddress}], objid: [{machineData.objid}], OS: [{machineData.szOSType}], OSVersion: [{machineData.szOSVersion}]");
					if (ApplyFilters(machineData))
					{
						// Keyed by object id, so a repeat of the same id replaces the earlier
						// entry.
						FilteredTargets[machineData.objid] = new SchedulerTargetMachine(machineData);
						_logger.LogVerbose($"{nameof(LoadTaskTargets)}: Loaded target machine, ID is: [{machineData.objid}], operating system is: [{machineData.szOSType}] for machine: [{machineData.szDisplayName}]");
					}
				}
				while (taskApi.FindNextTaskMachine(out machineData));
			}
			// Runs after the loop because it works from the final key set of FilteredTargets.
			LoadAdditionalClientData();
			_logger.Log($"{nameof(LoadTaskTargets)}: There were [{FilteredTargets.Count()}] targets loaded");
		}

		private void LoadAdditionalClientData()
		{
			if (FilteredTargets.IsNullOrEmpty() || FilteredTargets.Count < 1)
			{
				_logger.LogVerbose($"{nameof(NewTargetApi)}.{nameof(LoadAdditionalClientData)}: There were no targets that passed the filters, skipping trying to load additional client data...");
				return;
			}

			try
			{
				var stopwatch = Stopwatch.StartNew();
				// Batches ids 1000 at a time to keep each IN list bounded; for example, 2,500
				// targets give three queries of 1000, 1000 and 500 ids.
				var fooChunks = FilteredTargets.Keys.Chunk(1000);

				fooChunks.ForEach(chunk =>
				{
					// The join returns one row per bound adapter, so a machine with two adapters
					// comes back in two rows.
					string queryStringAgent = $"select LD.Computer_Idn as ID, LD.ClientPath as Path, BA.PhysAddress as Address from CyviVia LD with (nolock) join BoundAdapter BA with (nolock) on LD.Computer_Idn = BA.Computer_Idn where LD.Computer_Idn in ({string.Join(",", chunk)})";
					DBCache.db.ExecuteDataTable(queryStringAgent).AsEnumerable().ForEach(row =>
					{
						int objid = row.GetInt("ID");
						// Mobile-only devices are skipped here, so their targets get no client
						// path or MAC data.
						if (MHSingleton.IsMobileOnlyDevice(objid))
						{
							return; //MHi DEV
						}
						string szPath = row.GetString("Path");
						string szAddress = row.GetString("Address");


						if (!FilteredTargets.TryGetValue(objid, out SchedulerTargetMachine mdata))
						{
							_logger.Log($"{nameof(NewTargetApi)}.{nameof(LoadAdditionalClientData)}: Machine with ID: [{objid}], does not exist in the filtered target list, skipping...");
							return;
						}

						// Set the client directory first, since further processing of the target is dependent on it.
						if (mdata.ClientDir().IsNullOrEmpty())
						{
							// Only the first row for a machine sets the path, and trailing slashes
							// are removed; for example "C:\Agent\" becomes "C:\Agent".
							mdata.ClientDir(szPath.TrimEnd(new[] { '\\', '/' }));
						}

						// This is a list, so if there are multiple bound adapters all of the MAC addresses should be added to the target
						List<string> macList =
							mdata.MACAddresses ?? (mdata.MACAddresses = new List<string>());
						macList.Add(szAddress);
						return;
					});
				});

				stopwatch.Stop();
				// Note: this will log at the RollingLogger level because it is only meant to be used in the context of local testing and debugging.
				RollingLog.Log($"{nameof(NewTargetApi)}.{nameof(LoadAdditionalClientData)}: Elapsed time to chunk computer idns and load additional data was: [{stopwatch.Elapsed}]");
			}
			catch (Exception e)
			{
				// The exception is logged and not rethrown, so the constructor still finishes with
				// whatever data was added before the failure.
				_logger.Log($"{nameof(NewTargetApi)}.{nameof(LoadAdditionalClientData)}: Got an exception while trying to load additional client data, exception was: [{e.Message}]");
			}
		}
		/// <summary>
		/// Rejects a machine whose object id is 0 or whose display name or device id is empty;
		/// unlike the later filters it only logs and writes no status. Mobile-only devices bypass
		/// the check.
		/// </summary>
		private bool TargetContainsData(MACHINE_DATA machineData)
		{
			if (MHSingleton.IsMobileOnlyDevice(machineData))
			{
				return true; //MHi DEV
			}

			if (0 == machineData.objid
					|| machineData.szDisplayName.IsNullOrEmpty()
					|| machineData.szDeviceID.IsNullOrEmpty())
			{
				_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetContainsData)}: The machine with id: [{machineData.objid}] is invalid and will not be processed");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Waiting and patch-registering machines pass, and completed ones pass only when the
		/// task's rescheduleType is 4; any other status is rejected with no log and no status
		/// write.
		/// </summary>
		private bool TargetIsEligable(MACHINE_DATA machineData)
		{
			bool bRet = true;
			switch (machineData.iStatus)
			{
				case (int)MACSTATUS.MACSTATUS_WAITING:
				case (int)MACSTATUS.MACSTATUS_PATCH_REGISTERING:
					bRet = true;
					break;
				case (int)MACSTATUS.MACSTATUS_COMPLETE:
					bRet = (_task.rescheduleType == 4);
					break;
				default:
					bRet = false;
					break;
			}
			return bRet;
		}

		private bool TargetIsAvailable(MACHINE_DATA machineData)
		{
			//MHi DEV
			if (MHSingleton.IsMobileOnlyDevice(machineData))
			{
				return true;
			}

			// Duplicate machine check in the device
			// Identify that they're duplicates and fail the target!
			string szIdentKey = $@"{machineData.szDisplayName}:{machineData.szDeviceID}";
			int objID = -1;
			if (_machineCache.TryGetValue(szIdentKey, out objID))
			{
				_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetIsAvailable)}: The machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}]) is duplicated in the database (id's: [{objID}] and [{machineData.objid}])");
				TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)MACSTATUS.MACSTATUS_FAILED, 1209, -1, 0, DBCache.db.DatabaseDateNow);
				return false;
			}
			// The key is recorded even if a later filter rejects this machine, so a later
			// duplicate of it is still failed.
			_machineCache[szIdentKey] = machineData.objid;

			return true;
		}
		private bool TargetIsAllowed(MACHINE_DATA machineData)
		{
			// AllowedMachines is read first, and that read loads _taskPackagesContainPreReqs
			// before the second operand uses it. An empty list without prerequisites allows every
			// machine; an empty list with prerequisites allows none.
			if (AllowedMachines.Count() < 1 && !_taskPackagesContainPreReqs)
			{
				return true;
			}
			var isAllowed = AllowedMachines.Contains(machineData.objid);
			if (!isAllowed)
			{
				_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetIsAllowed)}: The machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}]) is not allowed to be processed because it failed the pre requisite query check.");
				TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)MACSTATUS.MACSTATUS_FAILED, -1918091224, -1, 0, DBCache.db.DatabaseDateNow);
			}
			return isAllowed;
		}

		private bool TargetHasASupportedOS(MACHINE_DATA machineData)
		{
			return true;
		}

		private bool TargetAgentVersionIsSupported(MACHINE_DATA machineData)
		{
			try
			{
				// Custom jobs and mobile-only devices skip the version lookup, so ClientVersions
				// is not loaded for them.
				if (_bizTask.IsCustjob || MHSingleton.IsMobileOnlyDevice(machineData))
				{
					return true;
				}
				// Missing version data, an agent version that IsClient96OrLater rejects, and any
				// exception all write the same failed status and code.
				if (!ClientVersions.TryGetValue(machineData.objid, out VersionInfo versionInfo))
				{
					_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetAgentVersionIsSupported)}: The machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}]) does not have any version information in the database, cannot continue to process.");
					TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)MACSTATUS.MACSTATUS_FAILED, 1355, -1, 0, DBCache.db.DatabaseDateNow);
					return false;
				}
				if (!ClientApi.IsClient96OrLater(versionInfo))
				{
					_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetAgentVersionIsSupported)}: The machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}], agent version: [{versionInfo.ToString()}]) has a version of the agent that is too old.");
					TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)MACSTATUS.MACSTATUS_FAILED, 1355, -1, 0, DBCache.db.DatabaseDateNow);
					return false;
				}
			}
			catch (Exception e)
			{
				_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetAgentVersionIsSupported)}: Got an exception trying to check version information for machine with id: [{machineData.objid}], exception was: [{e.Message}]");
				TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)MACSTATUS.MACSTATUS_FAILED, 1355, -1, 0, DBCache.db.DatabaseDateNow);
				return false;
			}
			return true;
		}

		private bool TargetIsOnLine(MACHINE_DATA machineData)
		{
			// Custom jobs, agents reported online and mobile-only devices pass without any further
			// state check.
			if (_bizTask.IsCustjob ||
				_agentState.IsOnline(machineData) ||
				MHSingleton.IsMobileOnlyDevice(machineData))
			{
				return true;
			}
			if (_agentState.IsUnknown(machineData))
			{
				_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetIsOnLine)}: The machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}]) is in an unknown state, will fall back to legacy discovery mode...");
				// An unknown state keeps the machine as a target; only the log records the
				// fallback.
				return true;
			}
			if (_agentState.IsOffline(machineData))
			{
				// The pending value is always replaced below: download tasks fail an offline
				// machine and other task types defer it, both are written with the same code, and
				// the target is rejected.
				MACSTATUS newStatus = MACSTATUS.MACSTATUS_PENDING;
				string logMessage = string.Empty;
				// If this task is of type download (rollcal), we don't want to mark the machine as deferred.  We want to just fail it.
				if (ETask.TaskTypeEnum.Download == (ETask.TaskTypeEnum)_task.TaskType)
				{
					newStatus = MACSTATUS.MACSTATUS_FAILED;
					logMessage = $"{nameof(NewTargetApi)}.{nameof(TargetIsOnLine)}: The machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}]) is offline and cannot be processed.";
				}
				else
				{
					newStatus = MACSTATUS.MACSTATUS_DEFERRED;
					logMessage = $"{nameof(NewTargetApi)}.{nameof(TargetIsOnLine)}: The machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}]) is offline, processing will be delayed.";

				}
				_logger.Log(logMessage);

				TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)newStatus, 1110, -1, 0, DBCache.db.DatabaseDateNow);
				return false;
			}
			// A machine reported as none of online, unknown or offline is accepted.
			return true;
		}
		private bool TargetIpAddressIsValid(MACHINE_DATA machineData)
		{
			try
			{
				if (MHSingleton.IsMobileOnlyDevice(machineData))
				{
					return true;
				}
				IPAddress ipAddress;
				var isValid = false;
				// TryParse accepts both IPv4 and IPv6 text; a failed parse marks the machine
				// failed before false is returned.
				isValid = IPAddress.TryParse(machineData.szIP, out ipAddress);
				if (!isValid)
				{
					_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetIpAddressIsValid)}: The IP address for machine: [{machineData.szDisplayName}] (device id: [{TrimCurlyBraces(machineData.szDeviceID)}]) with id: [{machineData.objid}] is invalid, cannot continue to process.");
					TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)MACSTATUS.MACSTATUS_FAILED, 1357, -1, 0, DBCache.db.DatabaseDateNow);
				}
				return isValid;
			}
			catch (Exception e)
			{
				_logger.Log($"{nameof(NewTargetApi)}.{nameof(TargetIpAddressIsValid)}: Got an exception trying to check the IP address for machine with id: [{machineData.objid}], exception was: [{e.Message}]");
				TaskApi.SetTaskMachineStatus(DBCache.db, TaskId, machineData.objid, (int)MACSTATUS.MACSTATUS_FAILED, 1357, -1, 0, DBCache.db.DatabaseDateNow);
				return false;
			}
		}
	}
}
