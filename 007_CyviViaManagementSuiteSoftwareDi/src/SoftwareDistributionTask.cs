/*
 * Wraps a software distribution task: it loads the main package and optional pre- and post-task
 * packages, fills default scheduler configuration, validates packages before the base class writes
 * the task, and builds the client policy and portal settings. Every constructor ends in
 * PopulateWithDefaultSWDTaskConfigInfo, but packages load only through InitPackage, which Update,
 * FromTaskData and LoadFromTemplate call. SetTaskData runs IsValid and ValidatePackageOSTypes
 * before base.SetTaskData. Pull delivery uses CanTaskBePulled and MakeTaskAvailableForPull, which
 * stores per-version command lines and then updates the scheduler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Apm;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.GlobalScheduler;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.SWD.Package.Data;
using Task = CyviVia.ManagementSuite.Data.Task;
using ApmCommandLines = CyviVia.ManagementSuite.SoftwareDistribution.Apm.ApmCommandLines;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class SoftwareDistributionTask : Task
	{
		/// <summary>
		/// These are the content descriptions that mark a task content row as the pre-task or
		/// post-task package. Rows are matched against these exact strings, and the static
		/// ContentType properties expose them.
		/// </summary>
		protected static string preTaskPackageType = "PreTaskPackage";
		protected static string postTaskPackageType = "PostTaskPackage";
		private DeliveryMethod deliveryMethod;
		public Package package;
		private Package preTaskPackage;
		private Package postTaskPackage;

		/// <summary>
		/// Reads the task's content rows and loads a Package for each row whose description equals
		/// a pre or post type. Rows with any other description are ignored, and when several rows
		/// match one type the last one wins. A missing or empty table leaves both fields as they
		/// were.
		/// </summary>
		protected void InitializePreAndPostTaskPackages()
		{
			var t = new TaskContentTable(_taskTable.ConnectionString);

			DataTable taskContent = t.GetTaskContent(_eTask.ID);
			if (taskContent == null || taskContent.Rows == null || taskContent.Rows.Count == 0)
				return;

			// ReSharper disable once LoopCanBeConvertedToQuery
			foreach (DataRow dr in taskContent.Rows)
			{
				string contentDescription = "";
				int packageId = 0, contentId = 0;
				TaskContentTable.GetTaskContentData(dr, ref contentDescription, ref packageId, ref contentId);

				if (preTaskPackageType == contentDescription)
					preTaskPackage = new Package(_taskTable.ConnectionString, packageId);
				else if (postTaskPackageType == contentDescription)
					postTaskPackage = new Package(_taskTable.ConnectionString, packageId);
			}
		}

		protected void InitPackage(int packageId)
		{
			// A data deletion task with a package id of 0 or less has no package, so the method
			// returns before the negative-id check. For example, packageid -1 returns quietly on a
			// DataDeletion task but throws on any other task type.
			if (packageId <= 0 && this._eTask.TaskType == ETask.TaskTypeEnum.DataDeletion)
			{
				// then this is a data deletion task, data deletion tasks don't have packages
				// don't load a package.
				return;
			}

			if (packageId < 0)
				throw new InvalidSoftwareDistributionTask();

			// An id of 0 loads nothing and leaves package as it was. Only a positive id loads the
			// package and then its pre and post packages, which are looked up by the task id
			// already held in _eTask.
			if (0 < packageId)
			{
				package = new Package(_taskTable.ConnectionString, packageId);

				InitializePreAndPostTaskPackages();
			}
		}

		public override void Update()
		{
			base.Update();

			// After the base refresh, the package set is reloaded from the packageid now stored in
			// _eTask.
			InitPackage(this._eTask.packageid);
		}

		public SoftwareDistributionTask(
			int taskId,
			string connectionString,
			int consoleUserIdn)
			: base(taskId, connectionString, consoleUserIdn)
		{
			// Constructors fill default configuration but never load packages; callers that need
			// Package go through Update, FromTaskData or LoadFromTemplate.
			PopulateWithDefaultSWDTaskConfigInfo();
		}

		public SoftwareDistributionTask(
			int taskId,
			int consoleUserIdn)
			: base(taskId, consoleUserIdn)
		{
			PopulateWithDefaultSWDTaskConfigInfo();
		}

		public SoftwareDistributionTask(int consoleUserIdn)
			: base(consoleUserIdn)
		{
			PopulateWithDefaultSWDTaskConfigInfo();
		}

		public SoftwareDistributionTask(ETask eTask) : base(eTask)
		{
			PopulateWithDefaultSWDTaskConfigInfo();
		}

		public SoftwareDistributionTask(string connectionString, int consoleUserIdn)
			: base(connectionString, consoleUserIdn)
		{
			PopulateWithDefaultSWDTaskConfigInfo();
		}

		public static SoftwareDistributionTask FromTaskData(ETask taskData, string connectionString, int consoleUserIdn)
		{
			SoftwareDistributionTask dest = new SoftwareDistributionTask(connectionString, consoleUserIdn);
			// The given task data replaces the constructor's data before InitPackage, so packages
			// load for that data's package id and task id.
			dest._eTask = taskData;
			dest.InitPackage(taskData.packageid);
			return dest;
		}

		public static SoftwareDistributionTask LoadFromTemplate(ETaskTemplate tmpl)
		{
			// The template goes through the ETask constructor, and its packageid then drives
			// package loading.
			SoftwareDistributionTask tsk = new SoftwareDistributionTask(tmpl);
			tsk.InitPackage(tsk._eTask.packageid);
			return tsk;
		}

		/// <summary>
		/// The computers picked one by one as the task's targets, as the console lists them.
		/// </summary>
		public List<Target> GetSingleTargetMachinesForConsoleDisplay()
		{
			return TargetMachinesFrom(TaskQuery.SourceMachine);
		}

		/// <summary>
		/// The computers the task targets as directory (LDAP) objects, as the console lists them.
		/// </summary>
		public List<Target> GetLdapSingleTargetMachinesForConsoleDisplay()
		{
			return TargetMachinesFrom(TaskQuery.SourceUser);
		}

		List<Target> TargetMachinesFrom(int sourceType)
		{
			// Reads all of this task's machines from the cached database and keeps those whose
			// sourceType equals the given value. Each one is wrapped as a TargetMachine with
			// false, 0 and an empty string as its extra arguments, and every call returns a new
			// list.
			return TaskMachine.GetMachines(Database.DBCache.db, Id).Where(m => m.sourceType == sourceType)
				.Select(m => (Target)new TargetMachine(m, false, 0, "")).ToList();
		}

		public override Task LoadSameTaskFromDb()
		{
			// Builds a new instance from the database by id, using the same connection string and
			// console user, so in-memory changes are not carried over.
			return new SoftwareDistributionTask(Id, _taskTable.ConnectionString, _taskTable.ConsoleUserIdn);
		}

		public Package Package
		{
			get { return package; }
			set { package = value; }
		}

		public DeliveryMethod DeliveryMethod
		{
			get { return deliveryMethod; }
			// The setter also copies the method's data object into _eTask so the stored task
			// matches; a null value throws here because value is dereferenced.
			set { deliveryMethod = value; _eTask.deliveryMethod = value._eDeliveryMethod; }
		}

        public override string XmlFileName {
            get {
                // A UI name stored on the task always wins. Otherwise, a batch file package whose
                // primary file contains delstreameddocs.bat gets the streamed documents form, and
                // every other case, including no package, gets the default distribution form.
                if (_eTask != null && !string.IsNullOrEmpty(_eTask.UI))
                    return _eTask.UI;

                if (Package != null && Package.Type == TYPES.BATCH_FILE && Package.PrimaryFile.Contains("delstreameddocs.bat"))
                    return "Task.Distribution.StreamedDocs.xml";
                else
                    return "Task.Distribution.xml";
            }
        }

		public Package PreTaskPackage
		{
			get { return preTaskPackage; }
			set { preTaskPackage = value; }
		}

		public Package PostTaskPackage
		{
			get { return postTaskPackage; }
			set { postTaskPackage = value; }
		}

		public static string PreTaskPackageContentType
		{
			get { return preTaskPackageType; }
		}

		public static string PostTaskPackageContentType
		{
			get { return postTaskPackageType; }
		}

		protected void PopulateWithDefaultSWDTaskConfigInfo()
		{
			// Fills a missing config name and executable name with the software distribution
			// executable name. If the task has no config id, it then looks up a config row by that
			// name and creates one if none is found, storing the id in _eTask.cfgid. Once cfgid is
			// positive, a second call changes nothing.
			if (_eTask.taskConfig == null)
				_eTask.taskConfig = new DBTaskConfig();

			// Make sure when setting default valies to keep the set text paired to the setting
			if (string.IsNullOrEmpty(_eTask.taskConfig.Cfg_Name))
				_eTask.taskConfig.Cfg_Name = ScheduleExe.SoftwareDistributionExeName;

			if (string.IsNullOrEmpty(_eTask.taskConfig.ScheduleExeName))
				_eTask.taskConfig.ScheduleExeName = ScheduleExe.SoftwareDistributionExeName;

			// task configuration creation
			if (_eTask.cfgid <= 0)
			{
				var cfgIdn = _taskTable.FindTaskConfigurationByName(
					ScheduleExe.SoftwareDistributionExeName,
					ScheduleExe.SoftwareDistributionExeName);
				// this left enough hooks so that you can create an existing TASK_CFG row
				// if you have the exeid and the taskcfg param str.
				// Alloc what the name of the task cfg and then you can create it.
				if (cfgIdn <= 0)
				{
					// A cfgid of 0 and null params describe a new row; the id that
					// AddTaskConfiguration returns becomes the task's cfgid.
					var taskCfg = new TASK_CFG_DATA()
					{
						cfgid = 0,
						exeid = ScheduleExe.SoftwareDistributionExeId(),
						sParams = null,
						szCfgName = ScheduleExe.SoftwareDistributionExeName
					};
					cfgIdn = _taskTable.AddTaskConfiguration(taskCfg);
				}
				_eTask.cfgid = cfgIdn;
			}
		}

		private CRunInfo ClientRunInfo
		{
			get
			{
				CRunInfo clientCRun = new CRunInfo();

				return clientCRun;
			}
		}

		private ETask.TaskTypeEnum TaskType
		{
			get
			{
				DeliveryMethod deliveryMethod = DeliveryMethod;

				if (deliveryMethod.IsDefault())
					return ETask.TaskTypeEnum.Note;

				switch (deliveryMethod.Type)
				{
					case DELIVERY_METHODS.PULL:
						return ETask.TaskTypeEnum.Pull;
					case DELIVERY_METHODS.PUSH:
						return ETask.TaskTypeEnum.Local;
					case DELIVERY_METHODS.PUSH_AND_PULL:
					default:
						return ETask.TaskTypeEnum.Note;
				}
			}
		}

		protected override void SetTaskData()
		{
			// Every task type except data deletion must be a template or have a package, and its
			// pre and post packages must match the main package's platform. The package data is
			// then attached before base.SetTaskData writes the task. Data deletion tasks skip all
			// package checks.
			if (_eTask.TaskType != ETask.TaskTypeEnum.DataDeletion)
			{
				if (!IsValid())
					throw new InvalidSoftwareDistributionTask();

				ValidatePackageOSTypes();

				if (Package != null)
					_eTask.package = Package._PackageData;
			}
			else
				_eTask.TaskType = ETask.TaskTypeEnum.DataDeletion;


			base.SetTaskData();

			_eTask.userGroupId = UserGroupId;

			// make sure the swd task was configured
			if (_eTask.cfgid <= 0)
			{
				PopulateWithDefaultSWDTaskConfigInfo();
			}
		}

		protected void ValidatePackageOSTypes()
		{
			// Returns early when there is nothing to compare: a template without a main package,
			// or a task with no pre and no post package.
			if ((_eTask.IsTemplate && (Package == null)) || ((PreTaskPackage == null) && (PostTaskPackage == null)))
				return;

			// A Windows main package is looked up under TYPES.ALL. A rule fails when any present
			// pre or post package lacks that platform's flag; for example, a LINUX main package
			// with a Windows-only pre package fails the LINUX rule and throws
			// InvalidPrePostPackageOS.
			var packageType = Package.WindowsPackage ? TYPES.ALL : Package.Type;

			// Simplified skipping those that do not pass validation, I thought this nicely contained the type of rule that failed with an Func (inline fn). However it's getting complicated and maybe clunky.

			// this is a mangling of the result of what I am sure someone with actual knowledge of the rules committed using if/elses.
			var PackageTypeValidators = new[] {
				new { PackageType = TYPES.MACINTOSH, ValidateFailed = (Func<bool>)(() => PreTaskPackage != null && !PreTaskPackage.MacintoshPackage || PostTaskPackage != null && !PostTaskPackage.MacintoshPackage) },
				new { PackageType = TYPES.LINUX, ValidateFailed = (Func<bool>)(() => PreTaskPackage != null && !PreTaskPackage.LinuxPackage || PostTaskPackage != null && !PostTaskPackage.LinuxPackage) },
				new { PackageType = TYPES.MAC_VPP, ValidateFailed = (Func<bool>)(() => PreTaskPackage != null && !PreTaskPackage.MacVPPPackage || PostTaskPackage != null && !PostTaskPackage.MacVPPPackage) },
				new { PackageType = TYPES.ALL, ValidateFailed = (Func<bool>)(() => PreTaskPackage != null && !PreTaskPackage.WindowsPackage || PostTaskPackage != null && !PostTaskPackage.WindowsPackage) }
			}.ToDictionary(p => p.PackageType);

			// Any type other than the four keys is logged and then checked with the Windows rule.
			if (!PackageTypeValidators.ContainsKey(packageType))
			{
				RollingLog.Log("ValidatePackageOSTypes:  osFilter missing package type '{0}' defaulting to Windows package types...", packageType.ToString());
				packageType = TYPES.ALL;
			}

			if (PackageTypeValidators[packageType].ValidateFailed())
			{
				throw new InvalidPrePostPackageOS();
			}
		}

		protected override void PostCommit()
		{
		}

		private bool IsValid()
		{
			// A template may be saved without a package; every other task needs one.
			if (_eTask.IsTemplate || package != null)
				return true;

			return false;
		}

		public virtual bool CanTaskBePulled()
		{
			DeliveryMethod dm = DeliveryMethod;
			// Only PULL and PUSH_AND_PULL can be pulled, and only when the task has directory
			// objects or at least one machine in one of the listed delivery or policy states. PUSH
			// and all other methods return false.
			switch (dm.Type)
			{
				case DELIVERY_METHODS.PUSH_AND_PULL:
				case DELIVERY_METHODS.PULL:

				    if(_taskTable.GetLdapObjectsInTaskCount(Id) != 0)
                        return true;

                    MACSTATUS[] macStates =
					{
						MACSTATUS.DELIVERY_DOWNLOADING_COMPLETE,
						MACSTATUS.DELIVERY_DOWNLOADING_FAILED,
						MACSTATUS.DELIVERY_DOWNLOADING_PAUSED,
						MACSTATUS.DELIVERY_DOWNLOADING_RUNNING,
						MACSTATUS.INITIATED,
						MACSTATUS.POLICY_CANCELED_DOWNLOAD,
						MACSTATUS.POLICY_FAILED,
						MACSTATUS.POLICY_SUCCESSFUL,
						MACSTATUS.POLICY_SUCCESSFUL_REBOOT_REQUIRED,
						MACSTATUS.PREVIOUSLY_COMPLIANT
					};

				    if (_taskTable.GetMachineCountByStatus(Id, macStates) != 0)
				        return true;

                    return false;
			}
			return false;
		}

		public void MakeTaskAvailableForPull(ApmCommandLines commands)
		{
			MakeTaskAvailableForPull(_taskTable.ConnectionString, Id, commands);
		}

		public static void MakeTaskAvailableForPull(string connStr, int taskId, ApmCommandLines commands)
		{
			// Missing versions are filled first, so the set that is committed covers every
			// SWDVersions value.
			FillInMissingCommandLines(ref commands);

			var apmCommandLines = new CyviVia.ManagementSuite.SoftwareDistribution.Data.ApmCommandLines();
			apmCommandLines.CommitCmdLines(connStr, taskId, commands);

			var schedulerServerApi = new GlobalSchedulerServerApi();
			var updateToAvailble = 1001;
			var serverId = 0; // server ID is not used in any way
			schedulerServerApi.UpdateAllWorkingMachines(connStr, taskId, serverId, updateToAvailble);
		}

		private static void FillInMissingCommandLines(ref ApmCommandLines commands)
		{
			// Entries that already exist are left alone. For example, if commands holds only one
			// version, every other version is added with an empty command line.
			foreach (SWDVersions ver in Enum.GetValues(typeof(SWDVersions)))
			{
				if (!commands.Contains(ver))
					commands[ver] = "";
			}
		}

		public ArrayList BuildPackagesList()
		{
			// Packages are listed in run order: pre, main, post. With no main package the list is
			// empty even when a pre or post package is set.
			ArrayList packages = new ArrayList();

			// add prepackage

            if (Package != null)
            {
                if (PreTaskPackage != null)
                    packages.Add(PreTaskPackage);

                // add package
                packages.Add(Package);

                // add postpackage
                if (PostTaskPackage != null)
                    packages.Add(PostTaskPackage);
            }

			return packages;
		}

		public List<Package> BuildPackagesAsGenericList()
		{
			var aryList = BuildPackagesList();
			// An empty list gives a new empty List<Package> rather than null.
			return (aryList != null && aryList.Count > 0) ? aryList.Cast<Package>().ToList() : new List<Package>();
		}

		public void AddNewClientPolicyInfo()
		{
			// Replaces any existing client policy and applies the default task options before the
			// mode is set by package type. Documents become ubiquitous and stay in the portal,
			// links become cache only, and other types keep the defaults.
			_eTask.ClientPolicy = new ClientPolicy();

			DefaultTaskOptions.SettingsToETask(_eTask);

			if (Package != null)
			{
				// Special case for Documents
				if (Package.Type == TYPES.DOCUMENT)
				{
					_eTask.ClientPolicy.PolicyInfo.Mode = PolicyOperationMode.Ubiquitous;
					// we always want to leave documnets in the portal folder
					_eTask.ClientPolicy.PolicyInfo.LeaveInPortal = true;
				}
				else if (Package.Type == TYPES.LINK)
				{
					_eTask.ClientPolicy.PolicyInfo.Mode = PolicyOperationMode.CacheOnly;
				}
			}
			// ItemType is set last; UpdateClientPolicyInfo writes portal settings only when the
			// policy carries this item type.
			_eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.SoftwareDistribution;
		}

		public void UpdateClientPolicyInfo()
		{
			// Adds the package's portal settings to the existing policy. These cover title,
			// description, category, ids, size, type, published date, logo and tag values, up to
			// three screenshot pairs, vendor and time estimates, task name, and the uninstall
			// package id and category image when present.
			if (_eTask.ClientPolicy == null || _eTask.ClientPolicy.PolicyInfo.ItemType != PolicyItemType.SoftwareDistribution)
				return;

			// the info we're putting into the policy info structure is for the portal, so if we don't have a package, we don't
			// need to put anything in the policy.  Validation of the assignment has to have already taken place.
			if (Package == null)
				return;

			Action<int> addScreenShotInfo = index =>
			{
				// Adds the standard and high-resolution screenshot settings for one index,
				// skipping any key whose value is null or empty.
				string k = string.Format("ScreenShot_{0}", index);
				string n = Package._PackageData.FindSetting(k);
				if (!n.IsNullOrEmpty())
					_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting(k, n);
				k = string.Format("ScreenShotHighRes_{0}", index);
				n = Package._PackageData.FindSetting(k);
				if (!n.IsNullOrEmpty())
					_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting(k, n);
			};


			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Title", Package.Name);
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Description", Package.Description);
			// if it's a document, send the primary file as the "PrimaryDocumentFilePath"
			if(TYPES.DOCUMENT == Package.Type)
			{
				// send them the reference to primary doc path.
				_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("PrimaryDocumentFilePath", Package.PrimaryFile);
			}

			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Category", Package.CategoryName);

            _eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("CategoryID", Package.CategoryID.ToString());

            _eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("ID", Package.Id.ToString());

			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Size", Package.TotalPackageSize.ToString());
			
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Type", Package.Type.ToString());
			
			// The task's initial start serves as the published date. An unset start
			// (DateTime.MinValue) falls back to the current time; both use the default string
			// format.
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("PublishedDate", _eTask.initialStart != DateTime.MinValue ? _eTask.initialStart.ToString() : DateTime.Now.ToString());

			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Tags", Package._PackageData.FindSetting("Tags"));
			
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Logo", Package._PackageData.FindSetting("PackageLogo"));
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("LogoURL", Package._PackageData.FindSetting("LogoURL"));
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("LogoURLHighRes", Package._PackageData.FindSetting("LogoURLHighRes"));

			// The link folder is sent only for link packages whose LinkFolder setting is not
			// empty.
			if (Package.Type == TYPES.LINK && Package._PackageData.FindSetting("LinkFolder").Length > 0)
				_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("LinkFolder", Package._PackageData.FindSetting("LinkFolder"));

			addScreenShotInfo(0);
			addScreenShotInfo(1);
			addScreenShotInfo(2);

			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("ApplicationVendor", Package._PackageData.FindSetting("ApplicationVendor"));
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("EstDownloadTime", Package._PackageData.FindSetting("EstDownloadTime"));
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("EstInstallTime", Package._PackageData.FindSetting("EstInstallTime")); 
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("RebootExpected", Package._PackageData.FindSetting("RebootExpected"));
			
			// TaskName is needed in policy http response for portal as well
			_eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("TaskName", Name);
            // An uninstall package id is sent only when it is positive.
            if (this.Package.UninstallPackageID > 0)
            {
                _eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("UninstallPackageID", Package.UninstallPackageID.ToString());
            }

            // Here we get the category image if it is available and add it to the package scope
            if (!this.Package.CategoryName.IsNullOrEmpty())
            {
                // A failed category image lookup is logged and ignored, so the policy settings
                // already added still stand.
                try
                {
                    LinkUserListItem linkCategory = LinkDataManager.Instance(LinkUserListItemType.Category).CategoryFromName(Package.CategoryName);
                    if(linkCategory.Settings.ContainsSetting(LinkUserListItem.CategoryImageName))
                        _eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting(LinkUserListItem.CategoryImageName, linkCategory.Settings.GetSetting(LinkUserListItem.CategoryImageName));
                }
                catch(Exception ex)
                {
                    Database.RollingLog.Log("Got an exception trying to set the category image, exception was: [{0}]", ex.Message);
                }
            }
		}
	}
}
