// Stand-in for the enumerations of the suite's data layer (CyviVia.ManagementSuite.Data): the values the parts name.
namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// A task's overall state (LD_TASK.TASK_STATUS); policy (pull) tasks are kept at PULL.
    /// </summary>
    public enum STATUS
    {
        UNKNOWN = 0, PENDING = 1, ACTIVE = 2, SUCCESSFUL = 3, FAILED = 4, CANCELLED = 5, ACTIVE_WITH_FAILURES = 6,
        COMPLETE_WITH_FAILURES = 7, TIMED_OUT = 8, ON_HOLD = 9, INVALID = 10, UNREACHABLE = 11, PULL = 12, DOWNLOADING = 13,
        STATUS_DOWNLOADCOMPLETE = 14, SOME_SVR_FAILURE = 15, BAD_TOPOLOGY = 16, FAILED_DUETO_COMPLIANCE = 17, DO_NOW = 18,
        PUBLISHED = 19, STATUS_ENABLED = 20, STATUS_LAUNCHING = 21, STATUS_NOTACTIVE_NEW = 22,
        LDM_TASK_ACTIVE = ACTIVE, running = ACTIVE, waiting = PENDING,
    }

    /// <summary>
    /// A machine's state in a task (LD_TASK_MACHINE.MAC_STATUS).
    /// </summary>
    public enum MACSTATUS
    {
        NOCHANGE = -1, WAITING = 0, WORKING = 1, DONE = 2, FAILED = 3, ACTIVE = 4, DELAYED = 5, UNREACHABLE = 6,
        TIMEZONEWAITING = 7, CANCELLED = 8, FAILEDDONTRETRY = 10, INITIATED = 12, NOTPENDING = 13, INVALID = 14, ERROR = 15,
        REBOOTPC = 16, DELIVERY_DOWNLOADING_RUNNING = 17, DELIVERY_DOWNLOADING_PAUSED = 18, DELIVERY_DOWNLOADING_COMPLETE = 19,
        DELIVERY_DOWNLOADING_FAILED = 20, POLICY_SUCCESSFUL = 21, POLICY_FAILED = 22, POLICY_CANCELED_DOWNLOAD = 23,
        POLICY_SUCCESSFUL_REBOOT_REQUIRED = 24, PREVIOUSLY_COMPLIANT = 25, MACSTATUS_DEFERRED = 26,
        MACSTATUS_PATCH_REGISTERING = 27,
        COMPLETED = DONE, SUCCESS = DONE, MAC_SUCCESS = DONE, MACSTATUS_COMPLETE = DONE, FAILURE = FAILED,
        MAC_FAILED = FAILED, MACSTATUS_FAILED = FAILED, FAILED_DONT_RETRY = FAILEDDONTRETRY, MAC_NOTSTARTED = WAITING,
        MACSTATUS_WAITING = WAITING, MACSTATUS_PENDING = WAITING,
    }

    /// <summary>
    /// Where a machine is in running a task (LD_TASK_MACHINE.stage).
    /// </summary>
    public enum TaskMachineStage
    {
        UNKNOWN = -1, Initiated = 0, Starting = 1, Downloading = 2, Installing = 3, Completed = 4, Idle = 5,
        INITIATED = Initiated, STARTING = Starting, DOWNLOADING = Downloading, INSTALLING = Installing, COMPLETING = Completed,
    }

    /// <summary>
    /// How much of an object a load or save takes in; later levels include the earlier ones.
    /// </summary>
    public enum DBLoadSaveLevel
    {
        MINIMUM = 0, ID, BaseOnly, Shallow, Lean, EQueryBaseLevel, BasicLevelSave, SaveFirst, SaveLoad, SaveOnly, LoadOnly,
        BasicsAndAttributes, AllVars, Top, AddressRange, NameSourcePathsAndAddressRanges, FileReplication, PairsOnly,
        FilledExportable, Full, Detached, DBLoadSaveIgnore,
    }

    /// <summary>
    /// The kinds of agent behavior (AgentBehavior.BehaviorType), numbered as the consoles' code names them (0 scan and
    /// repair, 3 compliance, 7 endpoint security and the kinds its policies refer to: 4 application control, 8 device
    /// control, 13 firewall, 15 trusted file lists; 14 replication, 29 reboot, 51 and 52 the Windows and Mac antivirus,
    /// 55 privilege management).
    /// </summary>
    public enum BehaviorTypeEnum
    {
        PatchScanAndRepair = 0, Compliance = 3, PatchHips = 4, Firewall = 5, EndpointSecurity = 7, DeviceControl = 8,
        CustomVariablesOverride = 2, PatchManagedSwitch = 11, LDFirewall = 13, Replication = 14, TrustedFileList = 15,
        LSP = 16, TrustedAccessFramework = 17, PolicyContainer = 18, ClientConnectivity = 24, AgentRebootBehavior = 29,
        OtherSecurity = 30, AntiVirusDefNew = 51, AntiVirusRemovalNew = 52, ApplicationManager = 55,
        PUSH_DELVMETHOD_BEHAVIOR_TYPE = 100, PULL_DELVMETHOD_BEHAVIOR_TYPE = 101, PUSH_AND_PULL_DELVMETHOD_BEHAVIOR_TYPE = 102,
        MULTICAST_DELVMETHOD_BEHAVIOR_TYPE = 103, ControlScript = 104, Scan_Inventory = 105, Scan_DesiredConfiguration = 106,
        Scan_Health = 107, NotifyUser = 108, TaskHandler = 109, PolicySync = 110, Content = 111, UploadLogs = 112, Policy = 113,
        Agent = PatchScanAndRepair, PatchManagement = PatchScanAndRepair, Hips = PatchHips, FWSettings = Firewall,
        WindowsFirewall = Firewall, Endpoint = EndpointSecurity, Eps = EndpointSecurity, CyviViaFirewall = LDFirewall,
        AV = AntiVirusDefNew, AVSettings = AntiVirusDefNew, PatchAntiVirus = AntiVirusDefNew,
    }

    public enum SyncEnabledEnum
    {
        empty = 0, NotControlled = 1, Enabled = 2, Disabled = 3,
    }

    public enum APMAPI_POLICY_TYPE
    {
        REQUIRED = 0, RECOMMENDED = 1, OPTIONAL = 2, ONLY_ONCE = 3,
    }

    public enum APMAPI_FREQUENCY
    {
        ONCE = 0, ASDESIRED = 1, PERIODIC = 2, REDIST_ONLY = 3,
    }

    public enum WakeupType
    {
        NO_WAKEUP = 0, Immediately = 1, Off = NO_WAKEUP, Disabled = NO_WAKEUP, Enabled = Immediately,
    }

    /// <summary>
    /// How the agent treats a policy.
    /// </summary>
    public enum PolicyOperationMode
    {
        Unknown = 0, Required = 1, Optional = 2, Aware = 3, Ubiquitous = 4, CacheOnly = 5, Deliver = 6, Download = 7,
        AnyAvailable = 8,
    }

    public enum PolicyItemType
    {
        UnknownPolicy = 0, SoftwareDistribution = 1, Patch = 2, AntiVirus = 3, ChangeSettings = 4, Installation = 5,
        Provisioning = 6, Reboot = 7, DistTask = 8, Installer = 9, RepairTask = 10, SettingsTask = 11, AntivirusTask = 12,
        Task = 13, WinUI = 14, PolicyItemType_LDPatchReboot = 15, Antivirus = AntiVirus,
    }

    public enum PolicyPeriodicInterval
    {
        Always = 0, Hourly = 1, Daily = 2, Weekly = 3, Monthly = 4,
    }

    public enum LDAP_OBJECT_TYPE
    {
        TYPE_USER = 0, TYPE_COMPUTER = 1, GROUP = 2, APM_USERS_ARRAY_TYPE = 3, APM_MACHINES_ARRAY_TYPE = 4,
        APM_GROUPS_ARRAY_TYPE = 5, APM_EMAIL_OBJECT_TYPE = 6, USER = TYPE_USER, COMPUTER_ACCOUNT = TYPE_COMPUTER,
    }

    public enum UserTypeId
    {
        PUBLIC = 1,
    }

    /// <summary>
    /// The agent versions whose command lines a pull task keeps.
    /// </summary>
    public enum SWDVersions
    {
        Version8 = 8, Version9 = 9, Version10 = 10,
    }

    public enum LinkUserListItemType
    {
        Category = 0, ReportCategory = 1,
    }

    public enum GroupMemberType
    {
        Computers = 0, GroupMemberPackage = 1, Vulnerability = 2, eQuery = 3, eDashboard = 4,
    }
}

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// The kinds of security definitions (Vulnerability.Type), under every name the consoles and services use: a kind
    /// the code names in several ways is one value (ALL, "no kind", is -1); each other name is a value of its own.
    /// </summary>
    public enum VulnerabilityType
    {
        ALL = -1, All = ALL, AllTypes = ALL, ALL_TYPES = ALL, Any = ALL, ANY = ALL,
        VULNERABILITY = 0, Vulnerability = VULNERABILITY, GenericVulnerability = VULNERABILITY, GENERIC = VULNERABILITY,
        SPYWARE = 1, Spyware = SPYWARE,
        CONFIGURATION = 2, Configuration = CONFIGURATION, SECURITY = CONFIGURATION, Security = CONFIGURATION,
        BLOCKER = 3, Blocker = BLOCKER, BlockedApplication = BLOCKER, SPYRARE = BLOCKER,
        UPDATE = 4, Update = UPDATE, Patch = UPDATE, PATCH = UPDATE, THIRD_PARTY = UPDATE,
        SOFTWARE = 5, Software = SOFTWARE, SoftwareUpdate = SOFTWARE, THIRD_PARTY_APP = SOFTWARE,
        DRIVERS = 6, Driver = DRIVERS, THIRD_PARTY_DRIVER = DRIVERS,
        AV = 80, AvDefinition = AV, AntiVirus = AV, Antivirus = AV, AVDAT = AV, ANTI_VIRUS = AV,
        CUSTOM = 8, ApplicationDefinition = CUSTOM, CustomDefinitions = CUSTOM, UserDefined = CUSTOM,
        APP_CONTROL_COLLECTION = 9, CRITICAL = 10, Critical = CRITICAL, WARRANTY = 11, RECOMMENDED = 12,
        CockpitPatch = 13, LocalPatch = 14, SecurityUpdates = 15, Updates = 16, SoftwareUpdates = 17, DriverUpdates = 18,
        SoftwarePackages = 19, Service = 20, ServicePack = 21, Vendor = 22, MAC = 23, Reboot = 24, Recommendation = 25,
        FileBlocker = 26, Telemetry = 27, AllItems = 28, NotApplicable = 29, Bios = 30, BIOS = Bios, DriverPrompt = 31,
        VirusDefenition = 32, Allow = 33, Block = 34, ThisMachine = 35, AgentConfiguration = 36, ThreatProtection = 37,
        SoftwareCatalog = 38, NotData = 39, GeneralPatchEvent = 40, CyviViaAntivirus = AV, Virus = 42,
        SoftwareDistribution = 43, NotSet = 44, Application = 45, calculatedCriticalityTable = 46,
        recalculatedCriticalityTable = 47, vse = 48, SecurityProtection = 49, Unknown = 50, ScriptedMulti = 51, Other = 52,
        OS = 53, NotScanned = 54, None = 55, MOFFiles = 56, Detection = 57, Definition = 58, CustomSoftwareUpdate = 59,
        CustomPatch = 60, BdcProd = 61, Backup = 62, AllVulnerabilities = 63, AffectedApp = 64,
    }
}
