/*
 * Defines the contract for a delivery method record: its identity and ownership, plus settings for
 * bandwidth, peer and source download, user prompts and custom messages, reboot, discovery,
 * deferral and multicast. Commit and Delete save or remove the record. IsPublic,
 * SupportsMultiplePackages, Owner, LastSavedDate, SourceCore and Revision are get-only, so callers
 * can read them but not set them through this interface; every other property also has a setter. A
 * second contract gives the default delivery method's id and name and the method itself.
 * MULTICAST_OPTIONS_DATA carries multicast option values as plain fields.
 */
#region Namespaces

using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

#endregion

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Summary description for DeliveryMethod.
    /// </summary>

    public interface IDeliveryMethod
    {
        #region Public Propeties

        int Id
        {
            get;
            set;
        }

        string Guid
        {
            get;
            set;
        }

        int ConsoleUserIdn
        {
            get;
            set;
        }

        bool IsPublic
        {
            get;
        }

        /// <summary>
        /// Holds a DELIVERY_METHODS value, numbered consecutively from UNKNOWN 0 to RECURSIVE_FIELD
        /// 11.
        /// </summary>
        DELIVERY_METHODS Type
        {
            get;
            set;
        }

        bool RunFromSource
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        BANDWIDTH BandwidthOption
        {
            get;
            set;
        }

        bool HideAllFeedback
        {
            get;
            set;
        }

        bool UseMulticast
        {
            get;
            set;
        }
        bool AllowCancel
        {
            get;
            set;
        }

        bool AllowPreDownloadPopup
        {
            get;
            set;
        }

        bool AllowPreDeployPopup
        {
            get;
            set;
        }

        bool EnableTaskBasedCustomMessage
        {
            get;
            set;
        }

        bool ShowFullUI
        {
            get;
            set;
        }

        bool OnlyDownloadFromPeer
        {
            get;
            set;
        }

        bool DownloadFromSourceOnly
        {
            get;
            set;
        }

        int AllowedBandwidthLAN
        {
            get;
            set;
        }

        int AllowedBandwidthWAN
        {
            get;
            set;
        }

        bool UseDynamicBandwidth
        {
            get;
            set;
        }

        int MinDynamicBandwidth
        {
            get;
            set;
        }

        int PeerPacketDelay
        {
            get;
            set;
        }

        int SourcePacketDelay
        {
            get;
            set;
        }

        /// <summary>
        /// REBOOT_OPTIONS values are NEVER 0, IF_NEEDED 1 and ALWAYS 2.
        /// </summary>
        REBOOT_OPTIONS RebootOption
        {
            get;
            set;
        }

        bool DelayUntilLogin
        {
            get;
            set;
        }

        bool AllowUserDelay
        {
            get;
            set;
        }

        bool AllowOfflineInstall
        {
            get;
            set;
        }

        bool UseCustomMessage
        {
            get;
            set;
        }

        string CustomMessage
        {
            get;
            set;
        }

        /// <summary>
        /// This is a bare number whose companion CustomMessageTimeoutPeriod is a TIMEOUT_PERIOD
        /// (SECONDS 0, MINUTES 1, HOURS 2).
        /// </summary>
        int CustomMessageTimeout
        {
            get;
            set;
        }

        TIMEOUT_PERIOD CustomMessageTimeoutPeriod
        {
            get;
            set;
        }

        APMAPI_POLICY_TYPE APMType
        {
            get;
            set;
        }

        APMAPI_FREQUENCY APMFrequency
        {
            get;
            set;
        }

        int APMPeriodicPeriod
        {
            get;
            set;
        }

        bool APMStartNow
        {
            get;
            set;
        }

        bool OSDowngrade
        {
            get;
            set;
        }

        bool ClientDowngrade
        {
            get;
            set;
        }

        /// <summary>
        /// DiscoveryMethods values are UDP 0, TCP 1 and Both 2.
        /// </summary>
        DiscoveryMethods DiscoveryMethod
        {
            get;
            set;
        }

        int DiscoveryRetries
        {
            get;
            set;
        }

        int DiscoveryTimeout
        {
            get;
            set;
        }

        int DiscoverySubnetBroadcastTimeout
        {
            get;
            set;
        }

        bool IsSubnetBroadcastDisabled
        {
            get;
            set;
        }

        bool IsDNSWINSLookupDisabled
        {
            get;
            set;
        }

        bool SupportsMultiplePackages
        {
            get;
        }

        string Owner
        {
            get;
        }

        string LastSavedDate
        {
            get;
        }

        string SourceCore
        {
            get;
        }

        int Revision
        {
            get;
        }

        /// <summary>
        /// This is a bare number paired with DeferralSnoozeTimePeriod, which uses the same
        /// TIMEOUT_PERIOD units as the custom message timeout.
        /// </summary>
        int DeferralSnoozeTime
        {
            get;
            set;
        }

        TIMEOUT_PERIOD DeferralSnoozeTimePeriod
        {
            get;
            set;
        }

        /// <summary>
        /// This is a separate flag from MaximumNumberOfDeferrals; the interface holds both values
        /// independently.
        /// </summary>
        bool UnlimitedDeferrals
        {
            get;
            set;
        }

        int MaximumNumberOfDeferrals
        {
            get;
            set;
        }

        bool WaitForUserResponse
        {
            get;
            set;
        }

        /// <summary>
        /// DeployPackage and Continue share the value 0 in TimeoutAction, so a stored 0 reads back
        /// under either name.
        /// </summary>
        TimeoutAction DefaultTimeoutAction
        {
            get;
            set;
        }

        bool DisplayResultToUser
        {
            get;
            set;
        }

        #endregion

        #region SWD Distribution options
        /// <summary>
        /// DOMAIN_DISCOVERY values are DISCOVER 0, DISCOVER_AND_SAVE_RESULTS 1 and
        /// USE_SAVED_RESULTS 2.
        /// </summary>
        DOMAIN_DISCOVERY Multicast_DomainDiscoveryOption
        {
            get;
            set;
        }
        int Multicast_MaxThreads
        {
            get;
            set;
        }
        int Multicast_FailedMachineLimit
        {
            get;
            set;
        }
        int Multicast_DaysInCache
        {
            get;
            set;
        }
        int Multicast_DaysInCacheOnRep
        {
            get;
            set;
        }
        bool Multicast_MCRepWakeOnLAN
        {
            get;
            set;
        }
        int Multicast_WakeOnLANSleep
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Both Commit and Delete return a bool rather than throwing by signature, so callers get
        /// the outcome from the return value.
        /// </summary>
        bool Commit();
        bool Delete();

    }

    /// <summary>
    /// The id and name are read-only here. DefaultDM is a concrete DeliveryMethod rather than an
    /// IDeliveryMethod, and it can be replaced through its setter.
    /// </summary>
    public interface IDefaultDeliveryMethod
    {
        int DefaultDeliveryMethodId { get; }
        string DefaultDeliveryMethodName { get; }
        DeliveryMethod DefaultDM { get; set; }
    }

    /// <summary>
    /// This is a mutable value struct: assignment copies all twelve fields.
    /// default(MULTICAST_OPTIONS_DATA) has every int at 0 and MCRepWakeOnLAN false.
    /// </summary>
    public struct MULTICAST_OPTIONS_DATA
    {
        public int multicastIdn;
        /// <summary>
        /// Held as a raw int, whereas IDeliveryMethod uses DOMAIN_DISCOVERY, so moving a value
        /// between them needs a cast.
        /// </summary>
        public int DomainDiscoveryOption;
        public int MaxThreads;
        public int FailedMachineLimit;
        public int DaysInCache;
        public int RepDaysInCache;
        /// <summary>
        /// The WAN and local minimum and maximum sleep values are separate ints, and the struct
        /// does not tie each minimum to its maximum.
        /// </summary>
        public int WANMinSleep;
        public int WANMaxSleep;
        public int LocalMinSleep;
        public int LocalMaxSleep;
        public bool MCRepWakeOnLAN;
        public int WakeOnLANSleep;
    }
}
