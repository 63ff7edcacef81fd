/*
 * Holds shared enumerations for help topics, task lists and states, machine status, target
 * sources, package view filters and types, reboot, run-as and heal options, delivery methods,
 * discovery, timeouts and overall task status. Many carry explicit numbers that do not follow
 * declaration order. Code that stores or compares these values as integers therefore depends on
 * those numbers rather than on position.
 */
using System;
using System.Data.SqlClient;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ScheduledTasks;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    #region Output Classes



    #region General Enumerations

    /// <summary>
    /// These values are implicitly numbered 0 to 6 in declaration order.
    /// </summary>
    public enum HelpTopics
    {
        ScheduledTasks,
        DistributionPackages,
        DeliveryMethods,
        DirectoryManager,
        LDAPTargets,
        LDAPQueries,
        Unknown
    };


    #endregion

    #region Task Manager enums
    /// <summary>
    /// Type of task list.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// These values are implicitly numbered 0 to 5, so AllTasks is 3 and AllPolicyTasks is 5.
        /// </summary>
        AllScheduledTasks,	//Group Tasks //Web Batch Tasks
        MyTasks,			//Package Tasks //User Package Tasks
        PublicTasks,		//Public Tasks //User Public Tasks
        AllTasks,			// All of the above
        UserTasks,
        AllPolicyTasks
    };

    /// <summary>
    /// Status of entire task.
    /// </summary>
    public enum TaskState
    {
        Active,
        Succeeded,
        Failed,
        Pending,
        UnScheduled,
        Apm
    };
    /// <summary>
    ///  Status of individual machines
    /// </summary>
    public enum TaskMachineStatus
    {
        /// <summary>
        /// The values are declared out of order: Waiting 0, Done 2, Failed 3, Active 4, Canceled 8,
        /// Busy 9, FailedRetrying 11 and All 12. 1, 5 to 7 and 10 have no name, so casting such a
        /// number gives an unnamed value.
        /// </summary>
        Done = 2,
        Failed = 3,
        Canceled = 8,
        Busy = 9,
        Waiting = 0,
        Active = 4,
        FailedRetrying = 11,
        All = 12
    };

    public enum SourceType
    {
        /// <summary>
        /// Matches TargetType number for number (1, 2, 3, 4, 6, 100, 101, 401), with StatusOnly 5
        /// added only here, so an int cast between the two maps by number.
        /// </summary>
        DatabaseQuery = 1,
        DeviceGroup = 3,
        LDAPQuery = 2,
        Scope = 401,
        SingleTarget = 4,
        StatusOnly = 5,
        EmailAddress = 6,
        LDAPObject = 100,
        Unknown = 101
    }

    public enum TARGET_TYPES
    {
        /// <summary>
        /// Overlaps TargetType only partly: 1 and 2 agree, but 3 here is CLIPBOARD where TargetType
        /// has DeviceGroup, and 4 is TARGET_KART where TargetType has Machine.
        /// </summary>
        UNKNOWN = 0,
        QUERY = 1,
        LADP_QUERY = 2,
        CLIPBOARD = 3,
        TARGET_KART = 4,
        LDAP_KART = 5
    }

    public enum TargetType
    {
        Machine = 4,
        DbQuery = 1,
        LdapQuery = 2,
        DeviceGroup = 3,
        LdapObject = 100,
        Scope = 401,
        EmailAddress = 6,
        Unknown = 101
    }

    #endregion

    #region Distribution Package Enums

    /// <summary>
    /// View filters for Package provider function
    /// </summary>
    public enum VIEW_FILTERS
    {
        /// <summary>
        /// These values are implicitly numbered 0 to 7 in declaration order.
        /// </summary>
        Unfiltered,
        My,
        Public,
        All,
        User,
        Group,
        Published,
        NonPublished
    }

    /// <summary>
    /// Package Get Options
    /// </summary>
    public enum PackageProgressOption
    {
        HideFeedback = 1,
        DisplayProgress = 2
    }

    public enum REBOOT_OPTIONS
    {
        NEVER = 0,
        IF_NEEDED = 1,
        ALWAYS = 2
    }

    public enum RUN_AS
    {
        System,
        User,
        DomainUser
    }

    public enum HEAL_OPTIONS
    {
        /// <summary>
        /// The values 1, 2 and 4 each occupy a separate bit, even though no Flags attribute is set;
        /// for example, 3 would be HEAL with FULL_REINSTALL.
        /// </summary>
        HEAL = 1,
        FULL_REINSTALL = 2,
        USER_DECIDE = 4
    }

    public enum TYPES
    {
        /// <summary>
        /// 14 is unused; MAC_VPP is 18, listed last but numbered below the 3500 range. ALL
        /// and ALL_LDSM are not single package types.
        /// </summary>
        UNKNOWN = 0,
        MACINTOSH = 1,
        MSI = 2,
        ESWD = 3,
        GENERIC_EXE = 4,
        BATCH_FILE = 5,
        LINUX = 6,
        THINSTALL = 7,
        WINDOWS_SCRIPT = 8,
        POWERSHELL = 9,
        LINK = 10,
        DOCUMENT = 11,
        ADDITIONAL_STREAMED_DOCUMENT = 12,
        CIDEL_ITUNES_DOCUMENT = 13,
        PROVISIONING = 15,
        WINDOWS_METRO = 16,
        WINDOWS_ACTIONS = 17,
        /// <summary>
        /// The 3500 range sets bundle, content, aggregate and hash entries apart from the single
        /// package types.
        /// </summary>
        PACKAGE_BUNDLE = 3500,
        PACKAGE_CONTENT = 3501,
        ALL = 3502,
        ALL_LDSM = 3503,
        HASH_SUMMARY = 3504,
        HASH_COLLECTION = 3505,
        MAC_VPP = 18
    }

    #endregion

    #region Distribution Method enums

    public enum DELIVERY_METHODS
    {
        /// <summary>
        /// Numbered consecutively from 0 to 11.
        /// </summary>
        UNKNOWN = 0,
        MULTICAST = 1,
        PUSH_AND_PULL = 2,
        PUSH = 3,
        PULL = 4,
        DM_HTTP = 5,
        DM_CIRA = 6,
        DM_REMOTE = 7,
        DM_SILENT = 8,
        DM_SILENT_UNINTERUPTED = 9,
        DM_DOWNLOAD_AND_RUN = 10,
        RECURSIVE_FIELD = 11
    }

    public enum DOMAIN_DISCOVERY
    {
        DISCOVER = 0,
        DISCOVER_AND_SAVE_RESULTS = 1,
        USE_SAVED_RESULTS = 2
    }

    public enum DiscoveryMethods
    {
        UDP = 0,
        TCP = 1,
        Both = 2
    }

    public enum TIMEOUT_PERIOD
    {
        SECONDS = 0,
        MINUTES = 1,
        HOURS = 2
    }

    public enum TimeoutAction
    {
        DeployPackage = 0,
        Snooze = 1,
        Cancel = 2,
        /// <summary>
        /// Continue is an alias of DeployPackage (0). ToString cannot tell the two apart, and a
        /// switch with case labels for both fails to compile as a duplicate.
        /// </summary>
        Continue = DeployPackage
    }

    #endregion

    public enum OverallTaskStatus
    {
        /// <summary>
        /// Only four values are named: 3, 7, 12 and 15. Failed 3 matches the number of
        /// TaskMachineStatus.Failed.
        /// </summary>
        Failed = 3,
        AllMachinesFailed = 7,
        ExceptionOccured = 15,
        AvailableForPull = 12
    }
    #endregion
}
