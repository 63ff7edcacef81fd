/*
 * Plain enumerations with explicitly assigned integer values and no behavior, covering policy
 * behaviors, group kinds, product and license classification, package and delivery kinds, task
 * states and query column positions. Because every member carries a fixed number, any code that
 * stores or compares these values depends on the numbers staying as declared: renaming a member
 * keeps its value, but renumbering one changes what existing values mean.
 */
namespace SAM.Business.Enums
{
    /// <summary>
    /// Values are not contiguous: 6, 19 to 22 and 30 to 96 have no member, and Unknown is -1, so a
    /// value cannot serve as an array index or be range-checked as 0 to N.
    /// </summary>
    public enum BehaviorTypes
    {
        Unknown = -1,
        DistributionAndPatch = 0,
        CyviviaAntivirusLegacy = 1,
        CustomVariables = 2,
        Compliance = 3,
        HostIntrusionPrevention = 4,
        WindowsFirewall = 5,
        EndpointSecurity = 7,
        DeviceControl = 8,
        DeliveryMethodMulticast = 9,
        DeliveryMethodPolicySupportedPush = 10,
        DeliveryMethodPush = 11,
        DeliveryMethodPolicy = 12,
        CyviviaFirewall = 13,
        ContentRreplication = 14,
        TrustedFileList = 15,
        CyviviaAntivirus = 16,
        RemoteControl = 17,
        CyviviaAntivirusMac = 18,
        InventorySettings = 23,
        ClientConnectivity = 24,
        PortalManager = 25,
        AdaptiveSettings = 26,
        MacConfigurationProfile = 27,
        SchedulerSettings = 28,
        RebootSettings = 29,
        HpRemoteSecureErase = 97,
        HpSoftwarePolicies = 98,
        HpBiosSettings = 99
    }

    /// <summary>
    /// Members carry consecutive explicit values 0 to 15, so a new member should take 16 to keep
    /// the run unbroken; reordering the declarations leaves the numbers unchanged.
    /// </summary>
    public enum ComputerGroupAllocationsQueryColumns
    {
        ProductAllocationId = 0,
        ProductId = 1,
        ComputerGroupId = 2,
        Chargeback = 3,
        Allocations = 4,
        Installed = 5,
        NumberOfLicenses = 6,
        GroupName = 7,
        GroupType = 8,
        ProductName = 9,
        ProductVersion = 10,
        ManufacturerId = 11,
        ManufacturerName = 12,
        DalsalorProduct = 13,
        DaDefinedColumnIndex = 14,
        ParentProductId = 15
    }

    /// <summary>
    /// None is -1, so default(ComputerGroupType), which is 0, is DALSALORGroup rather than None.
    /// </summary>
    public enum ComputerGroupType
    {
        None = -1,
        DALSALORGroup = 0,
        LDAPGroup = 1,
        DeviceGroup = 2
    }

    /// <summary>
    /// Declares the same names and values as the data-contract CustomGroupType in the
    /// AdministrationService namespace, so the two must change together for values to map across;
    /// LicenseGrouping at 1200 stands apart from the 0 to 16 run.
    /// </summary>
    public enum CustomGroupType
    {
        Computer = 0,
        Query = 1,
        Report = 2,
        Script = 3,
        Patch = 4,
        ColumnSet = 5,
        Product = 6,
        StaticGroup = 7,
        DynamicGroup = 8,
        ChassisGroup = 9,
        PackageGroup = 10,
        TaskUserGroup = 11,
        TaskCommonGroup = 12,
        OSDGroup = 13,
        ProvisioningTemplateGroup = 14,
        BootEnvironmentGroup = 15,
        ProductGroup = 16,
        LicenseGrouping = 1200
    }

    /// <summary>
    /// Agent is an alias with value 1, so Agent == Cyvivia is true and ToString on either may print
    /// either name; no member has value 0, so default(DataSourceType) names no member.
    /// </summary>
    public enum DataSourceType
    {
        Cyvivia = 1,
        Agent = Cyvivia
    }

    public enum DatabaseServer
    {
        MsSqlServer = 0,
        Oracle = 1
    }

    public enum DeliveryMethod
    {
        UNKNOWN = 0,
        MULTICAST = 1,
        PUSH_AND_PULL = 2,
        PUSH = 3,
        PULL = 4
    }

    public enum FileAction
    {
        Unknown = 0,
        Scan = 1,
        Exclude = 2,
        Deny = 3,
        Monitor = 4,
        DeniedByAD = 5,
        DeniedByLD = 6,
        DeniedByLDAD = 7
    }

    /// <summary>
    /// Numbering starts at 1, so an uninitialized KeyValueType is 0 and matches no member, not
    /// NONE.
    /// </summary>
    public enum KeyValueType
    {
        STRING = 1,
        INT = 2,
        BYTE = 3,
        NONE = 4
    }

    /// <summary>
    /// Values skip 4 to 9, 11 to 14 and 16 to 19, so a range test such as value &lt;= 21 would
    /// accept undefined numbers like 5.
    /// </summary>
    public enum DalsalorProduct
    {
        CustomProduct = 0,
        RegularAdp = 1,
        Suite = 2,
        Dynamic = 3,
        RegularOsProduct = 10,
        MatchedAdp = 15,
        ProductGroup = 20,
        WebProduct = 21
    }

    /// <summary>
    /// NOCHANGE is -1, outside the 0 to 15 run, so default(DalsalorTaskStatus) is WAITING rather
    /// than NOCHANGE.
    /// </summary>
    public enum DalsalorTaskStatus
    {
        NOCHANGE = -1,
        WAITING = 0,
        WORKING = 1,
        DONE = 2,
        FAILED = 3,
        SERVICESTOP = 4,
        DONEALL = 5,
        DONEPARTIAL = 6,
        DONENONE = 7,
        DONEUNKNOWN = 8,
        HOLD = 9,
        DO_NOW = 10,
        FAILED_DONTRETRY = 11,
        PULL_AVAILABLE = 12,
        INVALID = 13,
        CANCEL_REQUESTED = 14,
        FAILED_EXCEPTION = 15
    }

    public enum LicenseComplianceType
    {
        Unknown = 0,
        NewProduct = 1,
        ProductUpgrade = 2,
        CompetitiveUpgrade = 3,
        Shareware = 4,
        Freeware = 5,
        PublicDomain = 6,
        Oem = 7,
        Floating = 8,
        Site = 9,
        Volume = 10,
        EnterpriseAgreement = 11,
        Maintenance = 12,
        Perpetual = 13
    }

    public enum LicenseConsumption
    {
        OnePerApplication = 0,
        OnePerComputer = 1
    }

    public enum NormalizedProductComputerDetailsQueryColumns
    {
        NormalizedProductId = 0,
        ChildProductId = 1,
        ProductTitle = 2,
        ProductVersion = 3,
        DeviceName = 4,
        PrimaryUser = 5,
        LaunchCount = 6,
        MinutesUsed = 7,
        LastUsed = 8,
        OperatingSystem = 9,
        InstalledQty = 10,
        NeverUsedQty = 11,
        NinetyDaysQty = 12,
        LicensedQty = 13
    }

    public enum PackageType
    {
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
        /// <summary>
        /// ALL and ALL_LDSM sit far outside the 0 to 9 run of concrete package kinds.
        /// </summary>
        ALL = 3502,
        ALL_LDSM = 3503
    }

    public enum ProductAction
    {
        /// <summary>
        /// All is -1 and Hidden is 10, with 6 to 9 unused; default(ProductAction) is Raw.
        /// </summary>
        All = -1,
        Raw = 0,
        Predefine = 1,
        Discovered = 2,
        Monitored = 3,
        Ignored = 4,
        Prohibit = 5,
        Hidden = 10
    }

    public enum ProductMatching
    {
        Any = 0,
        All = 1
    }

    public enum ProductReclamationStatuses
    {
        Disabled = 0,
        Enabled = 1,
        NeedsAttention = 2,
        Error = 3
    }

    /// <summary>
    /// The three members share names with the three last-update operations of the administration
    /// service client: usage and compliance, PublishLdAppl and reclamation.
    /// </summary>
    public enum TimeStampType
    {
        UsageAndCompliance = 0,
        PublishLdAppl = 1,
        RunReclamation = 2
    }
}
