-- The core database's schema (SQLite): the tables the parts' jobs read and write, with the columns their code names.
-- The core database stand-in (stubs/ManagementSuite) makes a new database file from it. Text compares as on the
-- suite's SQL Server, without regard to case.

-- Devices (004, 016).
CREATE TABLE Computer (
    Computer_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    DeviceName NVARCHAR(255) COLLATE NOCASE,
    DeviceID NVARCHAR(64) COLLATE NOCASE,
    DisplayName NVARCHAR(255) COLLATE NOCASE,
    Type NVARCHAR(64) COLLATE NOCASE,
    LoginName NVARCHAR(255) COLLATE NOCASE,
    LastUpdInvSvr DATETIME,
    PrimaryOwner NVARCHAR(255) COLLATE NOCASE,
    ComputerLocation NVARCHAR(255) COLLATE NOCASE
);

-- The agent on each device (004); whether it is its subnet's multicast domain representative (007).
CREATE TABLE CyviVia (
    Computer_Idn INTEGER,
    RTInventory INTEGER,
    ClientPath NVARCHAR(255) COLLATE NOCASE,
    SubnetDomainRep INT
);

-- Server Manager asset information (004).
CREATE TABLE SMAssetInfo (
    SMAssetInfo_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INTEGER,
    Department NVARCHAR(255) COLLATE NOCASE,
    Location NVARCHAR(255) COLLATE NOCASE,
    Designation NVARCHAR(255) COLLATE NOCASE,
    PhoneNumber NVARCHAR(64) COLLATE NOCASE,
    Position NVARCHAR(255) COLLATE NOCASE,
    AssetTag NVARCHAR(64) COLLATE NOCASE
);

-- Patch and security settings by name (010, 012).
CREATE TABLE PatchSettings (
    PatchSettings_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE,
    Value NTEXT
);

-- Console users (the data layer's DBConsoleUser, rights): the built-in users first; the user the console runs as is
-- added on first use. Teams are console users that hold other users (ConsoleUserTeam).
CREATE TABLE ConsoleUser (
    ConsoleUser_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName NVARCHAR(255) COLLATE NOCASE,
    Rights INT DEFAULT 0,
    ADRights INT DEFAULT 0,
    UserType INT DEFAULT 0
);
INSERT INTO ConsoleUser (ConsoleUser_Idn, UserName, Rights, ADRights, UserType) VALUES
    (1, 'PUBLIC', 0, 0, 0), (2, 'TEMPLATE', 0, 0, 0), (3, 'CYVIVIA_COMPLUS', 0, 0, 0), (4, 'CYVIVIA_COREADMIN', -1, 0, 0);
CREATE TABLE ConsoleUserTeam (
    Team_Idn INT,
    ConsoleUser_Idn INT
);

-- Agent behaviors: delivery methods, replication and other agent settings (007, 012); the settings are BehaviorXML.
CREATE TABLE AgentBehavior (
    AgentBehavior_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    BehaviorType INT,
    BehaviorXML NTEXT,
    IsDefault BIT DEFAULT 0,
    ConsoleUser_Idn INT,
    Notes NTEXT,
    Revision INT DEFAULT 0,
    LastSavedBy NVARCHAR(255),
    LastSavedDate DATETIME,
    SourceCore NVARCHAR(255),
    SyncEnabled INT DEFAULT 0
);
-- The kinds of agent behavior (012, 016): the switch prefix agents know a kind by, the class its settings are made as
-- (assembly-qualified; none: the plain agent behavior), the console provider that edits it (assembly, class), and
-- whether adaptive-settings rules may switch agents to settings of the kind.
CREATE TABLE BehaviorType (
    BehaviorType INT PRIMARY KEY,
    Name NVARCHAR(255),
    Prefix NVARCHAR(64),
    CanBeAdaptive BIT DEFAULT 0,
    BehaviorClass NVARCHAR(255),
    ParentBehaviorType INT,
    ProviderAssembly NVARCHAR(255),
    ProviderClass NVARCHAR(255)
);
INSERT INTO BehaviorType (BehaviorType, Name, Prefix, CanBeAdaptive, BehaviorClass, ParentBehaviorType, ProviderAssembly, ProviderClass) VALUES
    (0, 'Scan and repair settings', 'AgentBehavior', 1, NULL, NULL, NULL, NULL),
    (3, 'Compliance settings', 'ComplianceBehavior', 0, NULL, NULL, NULL, NULL),
    (4, 'Application control settings', 'HipsBehavior', 0, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.HipsState, CyviVia.ManagementSuite.PatchBiz', 7, NULL, NULL),
    (5, 'Windows firewall settings', 'FirewallBehavior', 0, NULL, NULL, NULL, NULL),
    (7, 'Endpoint security', 'EndpointSecurity', 1, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity, CyviVia.ManagementSuite.PatchBiz', NULL, NULL, NULL),
    (8, 'Device control', 'DeviceControl', 0, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl, CyviVia.ManagementSuite.PatchBiz', 7, NULL, NULL),
    (2, 'Custom variables override settings', 'CustomVariables', 0, NULL, NULL, NULL, NULL),
    (13, 'Firewall', 'CyviViaFirewall', 0, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall, CyviVia.ManagementSuite.PatchBiz', 7, NULL, NULL),
    (15, 'Trusted file lists', 'TrustedFileList', 0, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList, CyviVia.ManagementSuite.PatchBiz', 7, NULL, NULL),
    (29, 'Reboot settings', 'RebootBehavior', 0, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.RebootBehavior, CyviVia.ManagementSuite.PatchBiz', NULL,
        'PatchManagement', 'CyviVia.ManagementSuite.PatchManagement.Reboot.RebootSettingsProvider'),
    (30, 'Other security settings', 'OtherSecurity', 0, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.OtherSecurityBehavior, CyviVia.ManagementSuite.PatchBiz', NULL,
        'PatchManagement', 'CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity.OtherSecuritySettingsProvider'),
    (51, 'Antivirus settings', 'AVNewBehavior', 1, 'CyviVia.ManagementSuite.AVBiz.Behaviors.AVNewBehavior, CyviVia.ManagementSuite.PatchBiz', NULL, NULL, NULL),
    (52, 'Mac antivirus settings', 'MacAVNewBehavior', 1, 'CyviVia.ManagementSuite.AVBiz.Behaviors.MacAVNewBehavior, CyviVia.ManagementSuite.PatchBiz', NULL, NULL, NULL),
    (55, 'Privilege management settings', 'ApplicationManager', 0, 'CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.ValroTroBehavior, CyviVia.ManagementSuite.PatchBiz', 7,
        'PatchManagement', 'CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.ApplicationManager.ValroTroSettingsProvider');
-- The core's public default configuration of each kind an endpoint security policy names (012's policy page lists
-- them): device control, application control, firewall and privilege management, as a new one of the kind is saved.
INSERT INTO AgentBehavior (Guid, Name, BehaviorType, BehaviorXML, IsDefault, ConsoleUser_Idn) VALUES
    ('f689699d-f257-4fab-b2fe-25b038300ca8', 'Device control', 8, '<DeviceControl><pairs><p><n>EnableDeviceControl</n><v>True</v></p><p><n>StorageAccess</n><v>Allow</v></p><p><n>CdDvdAccess</n><v>Allow</v></p><p><n>ShadowMode</n><v>Off</v></p><p><n>ShadowCopyDirMaxSize</n><v>100</v></p><p><n>ShadowCopyDirMaxSizeUnits</n><v>MB</v></p><p><n>ShadowCopyDirMaxAge</n><v>30</v></p><p><n>EncryptionMaxFileSize</n><v>100</v></p><p><n>StorageExceptions</n><v>&lt;StorageExceptions /&gt;</v></p><p><n>DriveExceptions</n><v>&lt;DriveExceptions /&gt;</v></p><p><n>AdvancedExceptions</n><v>&lt;AdvancedExceptions /&gt;</v></p><p><n>ShadowCopyExceptions</n><v>&lt;ShadowCopyExceptions /&gt;</v></p><p><n>DeviceTable</n><v>&lt;DeviceTable&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Unknown&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Tape&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Portable&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Modem&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Printer&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Imaging&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Bluetooth&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Infrared&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;SmartCard&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;DeviceEntry&gt;&lt;Type&gt;Biometric&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;AlwaysAllow&gt;false&lt;/AlwaysAllow&gt;&lt;/DeviceEntry&gt;&lt;/DeviceTable&gt;</v></p><p><n>InterfaceTable</n><v>&lt;InterfaceTable&gt;&lt;InterfaceEntry&gt;&lt;Type&gt;Serial&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;/InterfaceEntry&gt;&lt;InterfaceEntry&gt;&lt;Type&gt;Parallel&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;/InterfaceEntry&gt;&lt;InterfaceEntry&gt;&lt;Type&gt;USB&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;/InterfaceEntry&gt;&lt;InterfaceEntry&gt;&lt;Type&gt;Firewire&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;/InterfaceEntry&gt;&lt;InterfaceEntry&gt;&lt;Type&gt;PCMCIA&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;/InterfaceEntry&gt;&lt;InterfaceEntry&gt;&lt;Type&gt;Wireless&lt;/Type&gt;&lt;Blocked&gt;false&lt;/Blocked&gt;&lt;/InterfaceEntry&gt;&lt;/InterfaceTable&gt;</v></p></pairs></DeviceControl>', 1, 1),
    ('70ca7b51-bc3d-4122-a867-3ae9face58e1', 'Application control settings', 4, '<HipsState><pairs><p><n>HipsMode</n><v>UseAutoLearning</v></p><p><n>WhiteListMode</n><v>Disabled</v></p><p><n>AutoLearnDays</n><v>3</v></p><p><n>AutoLogDays</n><v>3</v></p><p><n>WhitelistAutoLearnDays</n><v>3</v></p><p><n>WhitelistAutoLogDays</n><v>3</v></p><p><n>ActionToTake</n><v>None</v></p><p><n>Filewall</n><v>&lt;Filewall&gt;&lt;Rules /&gt;&lt;/Filewall&gt;</v></p><p><n>ScriptInterpreters</n><v>&lt;ScriptInterpreters /&gt;</v></p></pairs></HipsState>', 1, 1),
    ('dcd66bab-be07-4128-ae29-707551eff4fd', 'Firewall', 13, '<CyviViaFirewall><pairs><p><n>EnableCyviViaFirewall</n><v>True</v></p><p><n>FirewallMode</n><v>UseAutoLearning</v></p><p><n>AutoLearnDays</n><v>3</v></p><p><n>AutoLogDays</n><v>3</v></p><p><n>TrustClientSubnet</n><v>True</v></p><p><n>Rules</n><v>&lt;Rules /&gt;</v></p><p><n>TrustedScopeConditions</n><v>&lt;TrustedScopeConditions /&gt;</v></p></pairs></CyviViaFirewall>', 1, 1),
    ('6cb0600a-3e34-4905-9959-1e402b738282', 'Privilege management settings', 55, '<ValroTroBehavior><pairs /></ValroTroBehavior>', 1, 1);
-- The custom variables settings kind: the core's variables a configuration overrides, edited in the data layer's sheet
-- with 012's variables page.
INSERT INTO BehaviorType (BehaviorType, Name, Prefix, CanBeAdaptive, BehaviorClass, ParentBehaviorType, ProviderAssembly, ProviderClass) VALUES
    (56, 'Custom variables settings', 'Variables', 0, NULL, NULL, 'CommonAgentSettingsProvider', 'CyviVia.ManagementSuite.Data.Variables.VariablesSettingsProvider');
-- The agent (scanner) version on each device (007, 012).
CREATE TABLE Scanner (
    Computer_Idn INT,
    Version NVARCHAR(64)
);
-- The files found on each device with their versions (012 reads the remote-control agent's).
CREATE TABLE RC_Files (
    Computer_Idn INT,
    FileName NVARCHAR(1024) COLLATE NOCASE,
    Version NVARCHAR(64)
);
-- What else the web console's device information (004's ComputerInfo) reads of each device: its system, health state,
-- server use and the versions of the agent's other files.
CREATE TABLE CompSystem (
    Computer_Idn INT
);
CREATE TABLE AlertHealth (
    Computer_Idn INT,
    State INT
);
CREATE TABLE ServerAttribute (
    Computer_Idn INT,
    ServerType NVARCHAR(64)
);
CREATE TABLE CBA8_Files (
    Computer_Idn INT,
    FileName NVARCHAR(1024) COLLATE NOCASE,
    Version NVARCHAR(64)
);
CREATE TABLE VULSCAN_Files (
    Computer_Idn INT,
    FileName NVARCHAR(1024) COLLATE NOCASE,
    Version NVARCHAR(64)
);
CREATE TABLE ESD_Files (
    Computer_Idn INT,
    FileName NVARCHAR(1024) COLLATE NOCASE,
    Version NVARCHAR(64)
);
CREATE TABLE CDF_Files (
    Computer_Idn INT,
    FileName NVARCHAR(1024) COLLATE NOCASE,
    Version NVARCHAR(64)
);
CREATE TABLE BANDWIDTH_Files (
    Computer_Idn INT,
    FileName NVARCHAR(1024) COLLATE NOCASE,
    Version NVARCHAR(64)
);
-- The cores of this database (012 names the core by its row 0, which the stand-in adds when it makes the database).
CREATE TABLE METASYSTEMS (
    SYSTEM_IDN INT PRIMARY KEY,
    CORESERVER NVARCHAR(255)
);
-- What each replicator last reported about its replication behavior (007).
CREATE TABLE BehaviorInfo (
    ReplicationBehaviorID NVARCHAR(64) COLLATE NOCASE,
    ReplicationBehaviorRevision INT,
    LastContactDate DATETIME
);

-- Commands the console sent to devices' agents (console host stand-in, 012): the core that would carry them out is
-- not rebuilt, so they are kept here.
CREATE TABLE DeviceCommand (
    DeviceCommand_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    DeviceName NVARCHAR(255) COLLATE NOCASE,
    CommandType NVARCHAR(64),
    Arguments NTEXT,
    ConsoleUser_Idn INT,
    Issued DATETIME
);

-- The console users' column sets (console host stand-in; 012's device lists): the inventory (BNF) columns of each,
-- in order.
CREATE TABLE ColumnSet (
    ColumnSet_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255),
    ConsoleUser_Idn INT
);
CREATE TABLE ColumnSetColumn (
    ColumnSetColumn_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    ColumnSet_Idn INT,
    Position INT,
    Bnf NVARCHAR(1024),
    Header NVARCHAR(255),
    Qualifier NVARCHAR(255)
);

-- Saved items the console copied to other cores (console host stand-in; 012's download settings): the core that would
-- send them is not rebuilt, so each copy waits here with the item's XML.
CREATE TABLE CoreSyncQueue (
    CoreSyncQueue_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    TargetCore NVARCHAR(255),
    ItemType NVARCHAR(255),
    ItemGuid NVARCHAR(64),
    ItemName NVARCHAR(255),
    ItemXml NTEXT,
    ConsoleUser_Idn INT,
    Queued DATETIME
);

-- Software distribution (007): packages, their files, hashes, dependencies, detection rules and RPM libraries.
CREATE TABLE PACKAGE (
    PACKAGE_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    Type INT,
    ConsoleUser_Idn INT,
    Description NTEXT,
    PrimaryFile NVARCHAR(1024) COLLATE NOCASE,
    Command_Line NTEXT,
    Install BIT, HealOptions INT, Background BIT, UninstallPackage_Idn INT, RunAs INT, UACElevation BIT,
    DisableClientQueue BIT, EnableLoggedOffUserInstall BIT, DiscardPeriodHours INT, DesktopShortcut INT,
    ShortcutStartMenuPath NVARCHAR(1024), ShortcutName NVARCHAR(255), EnableVirtualAppShortcuts BIT,
    IsCyviviaVirtualApp2 BIT, DisableWow64Redirect BIT, RunMsiexecDirectly BIT, TimeoutEnabled BIT, TimeoutPeriod INT,
    IsContentPackage BIT DEFAULT 0,
    Category_Idn INT,
    Username NVARCHAR(255), Password NVARCHAR(1024),
    LegacyApmGuid NVARCHAR(64) COLLATE NOCASE,
    PrereqQuery_Idn INT, PrereqCommandLine NTEXT, PrereqPackageFileString NTEXT,
    PresignedUrl NTEXT,
    ReturnCodeTemplate_Idn INT,
    Package_Files_Hash_Idn INT,
    Settings NTEXT,
    AdditionalFiles NTEXT,
    FileSize BIGINT,
    Revision INT DEFAULT 0, LastSavedBy NVARCHAR(255), LastSavedDate DATETIME, SourceCore NVARCHAR(255), SyncEnabled INT DEFAULT 0
);
CREATE TABLE PACKAGE_FILES_HASH (
    PACKAGE_FILES_HASH_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    PACKAGE_IDN INT,
    FULLPATH NVARCHAR(1024) COLLATE NOCASE,
    IS_PRIMARY BIT DEFAULT 0,
    HASH NVARCHAR(64),
    SHA256HASH NVARCHAR(128),
    FILESIZE BIGINT,
    FILETIME DATETIME
);
CREATE TABLE PACKAGE_DEPENDENCIES (
    PACKAGE_DEPENDENCIES_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    PACKAGE_IDN INT,
    CHILD_PACKAGE_IDN INT,
    REBOOT BIT DEFAULT 0,
    CONTINUE_ON_FAILURE BIT DEFAULT 0
);
CREATE TABLE PackageDetectableItems (
    PACKAGE_IDN INT,
    ItemIndex INT,
    ItemKey NVARCHAR(255),
    ItemValue NTEXT
);
CREATE TABLE PACKAGE_RPM_INFO (
    PACKAGE_RPM_INFO_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    RPMName NVARCHAR(255) COLLATE NOCASE,
    HashCode NVARCHAR(64)
);
CREATE TABLE PACKAGE_RPM_DEPENDENCY (
    PACKAGE_RPM_INFO_IDN INT,
    LibraryName NVARCHAR(255) COLLATE NOCASE,
    LibraryType INT
);
CREATE TABLE RPM_EXCLUDED_LIBRARY (
    LibraryName NVARCHAR(255) COLLATE NOCASE
);
-- Custom groups (package folders) and their members; package categories are UserList items.
CREATE TABLE CustomGroup (
    CustomGroup_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    ParentGroup_Idn INT,
    ConsoleUser_Idn INT,
    Type INT,
    ReadOnly INT DEFAULT 0
);
CREATE TABLE CustomGroupPackage (
    CustomGroup_Idn INT,
    Package_Idn INT
);
CREATE TABLE UserList (
    UserList_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    ListItemName NVARCHAR(255) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    ItemType INT,
    Settings NTEXT
);
CREATE TABLE CustomGroupComputer (
    CustomGroup_Idn INT,
    Computer_Idn INT
);
-- Saved inventory queries: a condition on Computer; QueryResult holds the machines a prerequisite query found.
CREATE TABLE Query (
    Query_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    ConsoleUser_Idn INT,
    Filter NTEXT,
    LastResolvedDate DATETIME,
    QueryType INT DEFAULT 0
);
CREATE TABLE QueryResult (
    Query_Idn INT,
    Computer_Idn INT
);
-- Saved directory (LDAP) queries.
CREATE TABLE apm_policy_query (
    apm_policy_query_idn INTEGER PRIMARY KEY AUTOINCREMENT,
    query_name NVARCHAR(255) COLLATE NOCASE,
    apm_ldap_server_idn INT,
    query_root NVARCHAR(1024),
    query_text NTEXT,
    query_flags INT DEFAULT 0
);
-- Directories (LDAP) the core knows, and the directory objects tasks target.
CREATE TABLE APM_LDAP_SERVER (
    APM_LDAP_SERVER_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    LDAP_SERVER_URL NVARCHAR(1024),
    LDAP_USERNAME NVARCHAR(255),
    LDAP_PASSWORD NVARCHAR(1024)
);
CREATE TABLE APM_OBJECT (
    APM_OBJECT_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    NAME NVARCHAR(1024) COLLATE NOCASE,
    OBJECT_TYPE INT,
    ConsoleUser_Idn INT
);

-- Scheduled tasks (007, 011, 012, 016), their targets, targeted queries and directory objects, configurations,
-- content and files; what the last resolution of each targeted query found.
CREATE TABLE LD_TASK (
    LD_TASK_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    TASK_NAME NVARCHAR(255) COLLATE NOCASE,
    TaskType INT,
    PACKAGE_IDN INT,
    DELIVERYMETHOD_IDN INT,
    CONSOLEUSER_IDN INT,
    ScopeUser_Idn INT,
    TASK_STATUS INT,
    Initial_Start DATETIME,
    Next_Start DATETIME,
    Last_Start DATETIME,
    DoNow BIT DEFAULT 0,
    LD_Task_Config_Idn INT,
    UserGroup_Idn INT, CommonGroup_Idn INT,
    RescheduleType INT, WakeMachines INT, DayFlags INT, WeekFlags INT,
    UI NVARCHAR(255), IsTemplate BIT DEFAULT 0, Query_Idn INT, FilenamePrefix NVARCHAR(255), ScriptName NVARCHAR(255),
    ClientPolicy NTEXT, Overrides NTEXT,
    LimitByAllowedMachines INT DEFAULT 0,
    RemoteOperationHash NVARCHAR(255), RemoteOperationObject NVARCHAR(255),
    TemplateType INT DEFAULT 0, IsDefaultTemplate BIT DEFAULT 0, TemplateTargets NTEXT,
    Revision INT DEFAULT 0, LastSavedBy NVARCHAR(255), LastSavedDate DATETIME, SourceCore NVARCHAR(255), SyncEnabled INT DEFAULT 0
);
CREATE TABLE LD_TASK_MACHINE (
    LD_TASK_MACHINE_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    LD_TASK_IDN INT,
    COMPUTER_IDN INT,
    MAC_STATUS INT,
    MAC_RETCODE INT,
    RETCODE_MESSAGE NTEXT,
    STATUS_TIME DATETIME,
    STAGE INT,
    PACKAGE_IDN INT,
    SOURCE_TYPE INT,
    LDAP_OBJECT_IDN INT
);
CREATE TABLE LD_TASK_QUERY (
    LD_TASK_IDN INT,
    QUERY_IDN INT,
    QUERY_TYPE INT
);
CREATE TABLE LD_TASK_LDAP (
    LD_TASK_IDN INT,
    APM_OBJECT_IDN INT
);
CREATE TABLE LD_TASK_CONFIG (
    LD_TASK_CONFIG_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    CFG_NAME NVARCHAR(255) COLLATE NOCASE,
    SCHEDULE_EXE_IDN INT,
    PARAMS NTEXT
);
CREATE TABLE SCHEDULE_EXE (
    SCHEDULE_EXE_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    EXE_NAME NVARCHAR(255) COLLATE NOCASE,
    EXE_UNC NVARCHAR(1024) COLLATE NOCASE
);
-- The core's own handler that configures agents (011 pushes agents with it).
INSERT INTO SCHEDULE_EXE (EXE_NAME) VALUES ('Agent Configuration');
CREATE TABLE TASK_CONTENT (
    TASK_CONTENT_IDN INTEGER PRIMARY KEY AUTOINCREMENT,
    LD_TASK_IDN INT,
    PACKAGE_IDN INT,
    CONTENT_DESCRIPTION NVARCHAR(255)
);
CREATE TABLE TASK_FILES (
    LD_TASK_IDN INT,
    SourceUri NVARCHAR(1024),
    DestinationPath NVARCHAR(1024),
    Hash NVARCHAR(128)
);
CREATE TABLE SCHEDULED_QUERY_RESULT (
    QUERY_TYPE INT,
    QUERY_IDN INT,
    COMPUTER_IDN INT
);

-- Settings by application and key (the suite's key/value store; 007, 012).
CREATE TABLE KeyValue (
    KeyValue_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    ApplicationName NVARCHAR(255) COLLATE NOCASE,
    KeyName NVARCHAR(255) COLLATE NOCASE,
    StringValue NTEXT
);
-- The console shows the trusted access (802.1X) features (WinConsole's Global.EnableLta, set when the user signs in).
INSERT INTO KeyValue (ApplicationName, KeyName, StringValue) VALUES ('Lta', 'EnableLta', '1');

-- What the inventory knows of each device beside Computer (007's targets and task machines).
CREATE TABLE TCP (
    Computer_Idn INT,
    Address NVARCHAR(64),
    HostName NVARCHAR(255) COLLATE NOCASE
);
CREATE TABLE BoundAdapter (
    Computer_Idn INT,
    PhysAddress NVARCHAR(64)
);
CREATE TABLE Operating_System (
    Computer_Idn INT,
    OSType NVARCHAR(255),
    Version NVARCHAR(64)
);
-- The device's user as the directory knows them, whether its agent allows HTML remote control (1 allows), and the
-- mobile devices a device management authority (MDM, EAS) reports (007).
CREATE TABLE LDAPUserAttrV (
    Computer_Idn INT,
    EmailAddr NVARCHAR(255) COLLATE NOCASE
);
CREATE TABLE wuseragent (
    Computer_Idn INT,
    HtmlAccess INT
);
CREATE TABLE MobileDevices (
    Computer_Idn INT,
    Authority NVARCHAR(64) COLLATE NOCASE,
    NotifyType NVARCHAR(64) COLLATE NOCASE,
    SerialNumber NVARCHAR(64) COLLATE NOCASE,
    Product NVARCHAR(255) COLLATE NOCASE
);
CREATE TABLE UnmanagedNodes (
    UnmanagedNodes_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    NodeName NVARCHAR(255) COLLATE NOCASE
);
CREATE TABLE AgentState (
    Computer_Idn INT,
    State INT
);
-- Scopes: named sets of devices; a console user with scopes sees their devices only.
CREATE TABLE Scope (
    Scope_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE
);
CREATE TABLE ScopeComputer (
    Scope_Idn INT,
    Computer_Idn INT
);
CREATE TABLE ConsoleUserScope (
    ConsoleUser_Idn INT,
    Scope_Idn INT
);
-- Credentials for machines and shares, agentless devices and SNMP (passwords encrypted with the core's key).
CREATE TABLE RemoteCredential (
    MachineName NVARCHAR(255) COLLATE NOCASE,
    Username NVARCHAR(255),
    Password NVARCHAR(1024)
);
CREATE TABLE CSEPCredentials (
    CSEPCredentials_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    DeviceID NVARCHAR(64) COLLATE NOCASE,
    HostName NVARCHAR(255) COLLATE NOCASE,
    CredType NVARCHAR(64),
    Username NVARCHAR(255),
    Password NVARCHAR(1024)
);
CREATE TABLE MP_SNMP_Logins (
    MP_SNMP_Logins_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    DeviceID NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255), MaxRetries INT, Timeout INT, Version INT, Username NVARCHAR(255), Community NVARCHAR(255),
    SecurityLevel INT, AuthProtocol INT, PrivProtocol INT, ContextName NVARCHAR(255), AuthPassword NVARCHAR(1024),
    PrivPassword NVARCHAR(1024)
);
-- Task side tables: machines' logs, machines the prerequisites allow, status kept from before directory targeting
-- changed, policy command lines per agent version, tasks run by another core, the scheduler's directory queue.
CREATE TABLE TaskMachineLog (
    LD_TASK_IDN INT,
    Computer_Idn INT,
    Log NTEXT
);
CREATE TABLE ALLOWED_MACHINES (
    LD_TASK_IDN INT,
    COMPUTER_IDN INT
);
CREATE TABLE MigratedAPMStatus (
    LD_TASK_IDN INT,
    COMPUTER_IDN INT,
    MAC_STATUS INT,
    MAC_RETCODE INT
);
CREATE TABLE TaskApmCommandLine (
    LD_TASK_IDN INT,
    SWDVersion INT,
    CommandLine NTEXT
);
CREATE TABLE DelegatedTask (
    DelegatedTask_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    LD_TASK_IDN INT,
    Status INT,
    RemoteOperationObject NVARCHAR(255),
    RemoteOperationHash NVARCHAR(255)
);
CREATE TABLE DelegatedTaskMachine (
    DelegatedTask_Idn INT,
    Computer_Idn INT,
    Status INT, RetCode INT, StatusTime DATETIME, Message NTEXT, Stage INT
);
CREATE TABLE SchedulerDirectoryQueue (
    Name NVARCHAR(255) COLLATE NOCASE,
    Executable NVARCHAR(1024), Parameters NTEXT, RelativePath NVARCHAR(1024), SearchFilter NVARCHAR(255),
    ProcessingDelay INT, Silent INT
);
-- Return-code templates and their mappings (007).
CREATE TABLE ReturnCodeTemplate (
    ReturnCodeTemplate_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    Type INT,
    IsDefault BIT DEFAULT 0,
    ConsoleUser_Idn INT,
    EnuName NVARCHAR(255), DeuName NVARCHAR(255), FraName NVARCHAR(255), JpnName NVARCHAR(255), ChsName NVARCHAR(255),
    ChtName NVARCHAR(255), PtbName NVARCHAR(255), EspName NVARCHAR(255), RusName NVARCHAR(255), KorName NVARCHAR(255),
    EnuDescription NTEXT, DeuDescription NTEXT, FraDescription NTEXT, JpnDescription NTEXT, ChsDescription NTEXT,
    ChtDescription NTEXT, PtbDescription NTEXT, EspDescription NTEXT, RusDescription NTEXT, KorDescription NTEXT,
    Revision INT DEFAULT 0, LastSavedBy NVARCHAR(255), LastSavedDate DATETIME, SourceCore NVARCHAR(255), SyncEnabled INT DEFAULT 0
);
CREATE TABLE ReturnCodeMapping (
    ReturnCodeMapping_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    ReturnCodeTemplate_Idn INT,
    ReturnCode NVARCHAR(64),
    MapToCode INT,
    EnuDescription NTEXT, DeuDescription NTEXT, FraDescription NTEXT, JpnDescription NTEXT, ChsDescription NTEXT,
    ChtDescription NTEXT, PtbDescription NTEXT, EspDescription NTEXT, RusDescription NTEXT, KorDescription NTEXT
);
-- Delivery: multicast options, delivery methods as older versions kept them, preferred servers and their address
-- ranges, file replication sources and jobs (007).
CREATE TABLE MulticastOptions (
    MulticastOptions_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    DomainDiscovery INT, MaxThreads INT, FailedMachineLimit INT, DaysInCache INT, RepDaysInCache INT, WANMinSleep INT,
    WANMaxSleep INT, LocalMinSleep INT, LocalMaxSleep INT, MCRepWOL NVARCHAR(8), WOLSleep INT
);
CREATE TABLE DeliveryMethod (
    DeliveryMethod_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE,
    Type INT,
    MulticastOptions_Idn INT,
    ConsoleUser_Idn INT
);
CREATE TABLE PreferredServer (
    PreferredServer_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(255) COLLATE NOCASE,
    ServerName NVARCHAR(255) COLLATE NOCASE,
    Description NTEXT,
    Username NVARCHAR(255), Password NVARCHAR(1024), WriteUsername NVARCHAR(255), WritePassword NVARCHAR(1024),
    TestingOptions INT, HttpTestUri NVARCHAR(1024), Replicator_Idn INT, Credentials NTEXT,
    ConsoleUser_Idn INT,
    Revision INT DEFAULT 0, LastSavedBy NVARCHAR(255), LastSavedDate DATETIME, SourceCore NVARCHAR(255), SyncEnabled INT DEFAULT 0
);
CREATE TABLE PreferredServerIPLimit (
    PreferredServer_Idn INT,
    StartingIPAddress NVARCHAR(64),
    EndingIPAddress NVARCHAR(64)
);
CREATE TABLE PreferredServerIPV6Limit (
    PreferredServer_Idn INT,
    Prefix NVARCHAR(8),
    NetworkAddress NVARCHAR(64)
);
CREATE TABLE FileReplSourcePath (
    FileReplSourcePath_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE,
    SourcePath NVARCHAR(1024) COLLATE NOCASE,
    Username NVARCHAR(255), Password NVARCHAR(1024), Description NTEXT, Mirroring INT, SourcePathAgentId INT, Credentials NTEXT
);
CREATE TABLE FileReplJob (
    FileReplJob_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    FileReplSourcePath_Idn INT, PreferredServer_Idn INT,
    LastResultDate DATETIME, CurrentStartTime DATETIME, LastStartTime DATETIME, LastResultCode INT, LastResultReplicatorIdn INT,
    LastResultMessage NTEXT, LastProgressPercent INT, Paused INT, LastContactDate DATETIME, CurrentCode INT,
    CurrentReplicatorIdn INT, CurrentMessage NTEXT, CurrentProgressPercent INT, JobLog NTEXT
);

-- Patches of vulnerabilities (011's patch data list and device vulnerabilities).
CREATE TABLE Patch (
    Patch_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Vulnerability_Idn INT,
    Name NVARCHAR(255) COLLATE NOCASE,
    UniqueFilename NVARCHAR(255) COLLATE NOCASE,
    Reboot INT DEFAULT 0,
    PatchData BLOB,
    URL NVARCHAR(1024),
    Hash NVARCHAR(128),
    CanRunSilent INT DEFAULT 0,
    State INT DEFAULT 1,
    Guid NVARCHAR(64) COLLATE NOCASE,
    HasCustomVariables BIT DEFAULT 0
);

-- Patch process states the agents report per task and device (016 stores them, 011 lists them).
CREATE TABLE PatchProcessHistory (
    PatchProcessHistory_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    TaskID INT,
    ComputerID INT,
    PatchGuid NVARCHAR(64) COLLATE NOCASE,
    Time DATETIME,
    ReturnCode INT
);

-- The antivirus agent's status table per device, as it uploads it (016).
CREATE TABLE LdavTableData (
    Computer_Idn INT,
    Name NVARCHAR(255) COLLATE NOCASE,
    Value NTEXT
);

-- Users' requests for an exception to a security action on a device, and the console's answer (016).
CREATE TABLE SecurityExceptionRequest (
    SecurityExceptionRequest_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    SecurityAction_Idn INT,
    Computer_Idn INT,
    Description NTEXT,
    ExceptReqStatus INT,
    CommentToClient NTEXT
);

-- The antivirus mailbox repositories each device uses (016).
CREATE TABLE AntidoteMboxes (
    Computer_Idn INT,
    MailBoxLoc NVARCHAR(1024) COLLATE NOCASE,
    MailBoxNumber INT
);

-- Products rules apply to, with their detection as the product's XML (PatchBiz.XML).
CREATE TABLE Product (
    Product_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Prod_ID NVARCHAR(255) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    Vendor NVARCHAR(255) COLLATE NOCASE,
    Version NVARCHAR(64),
    Custom BIT DEFAULT 0,
    Revision INT DEFAULT 0,
    LastSerialized DATETIME,
    ProductData BLOB
);

-- The definitions a definition (package) needs installed first, in order (PatchBiz.XML).
CREATE TABLE VulnerabilityDependency (
    VulnerabilityDependency_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Vulnerability_Idn INT,
    DependsOnVul_ID NVARCHAR(255) COLLATE NOCASE
);

-- Files the core knows, with their reputation, and the devices that have them (PatchBiz.XML, 012).
CREATE TABLE FileInfo (
    FileInfo_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    FileName NVARCHAR(255) COLLATE NOCASE,
    FileSize BIGINT,
    Vendor NVARCHAR(255) COLLATE NOCASE,
    Title NVARCHAR(255) COLLATE NOCASE,
    Version NVARCHAR(64),
    MD5 NVARCHAR(64),
    SHA1 NVARCHAR(64) COLLATE NOCASE,
    SHA256 NVARCHAR(128) COLLATE NOCASE,
    CyviViaTrustValue INT,
    OverrideTrustValue INT,
    PatchAction INT
);
CREATE TABLE FileInfoInstance (
    FileInfoInstance_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    FileInfo_Idn INT,
    Computer_Idn INT,
    Path NVARCHAR(1024)
);

-- The files of application file lists (trusted file list agent behaviours) and their rights (PatchBiz.XML).
CREATE TABLE TrustedFile (
    TrustedFile_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    AgentBehavior_Idn INT,
    FileInfo_Idn INT,
    Rights BIGINT,
    Description NTEXT,
    LockFileRights BIT DEFAULT 0,
    TrustDate DATETIME
);

-- Adaptive settings: address-range triggers and the rules they fire (PatchBiz.XML).
CREATE TABLE AdaptiveSettingsTrigger (
    AdaptiveSettingsTrigger_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    DisplayName NVARCHAR(255) COLLATE NOCASE,
    StartIP NVARCHAR(64),
    EndIP NVARCHAR(64),
    VerifyCore BIT DEFAULT 0
);
CREATE TABLE AdaptiveSettingsRule (
    AdaptiveSettingsRule_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    DisplayName NVARCHAR(255) COLLATE NOCASE,
    AdaptiveSettingsTrigger_Idn INT,
    RuleXML NTEXT
);

-- The 802.1X remediation servers and the server devices fall back to (012's 802.1X page lists them; PatchBiz.XML).
CREATE TABLE RemediationServer (
    RemediationServer_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    ServerName NVARCHAR(255),
    BackupServer NVARCHAR(255)
);

-- Patch and security definitions (PatchBiz): one row per definition and language; Status: 0 do not scan, 1 scan,
-- 2 unassigned; Type: a VulnerabilityType; Severity: a Vulnerability.SeverityEnum.
CREATE TABLE Vulnerability (
    Vulnerability_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Vul_ID NVARCHAR(255) COLLATE NOCASE,
    Lang NVARCHAR(16) COLLATE NOCASE,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Title NVARCHAR(1024) COLLATE NOCASE,
    Description NTEXT,
    Summary NTEXT,
    Vendor NVARCHAR(255) COLLATE NOCASE,
    CVE_ID NVARCHAR(255) COLLATE NOCASE,
    MoreInfoURL NVARCHAR(1024),
    FAQURL NVARCHAR(1024),
    Severity INT DEFAULT 0,
    Status INT DEFAULT 2,
    Type INT DEFAULT 0,
    AutoFix INT DEFAULT 0,
    PublishDate DATETIME,
    Revision INT DEFAULT 0,
    LastSerialized DATETIME,
    ConsoleUser_Idn INT,
    PackageType INT DEFAULT 0,
    CanRunSilent INT DEFAULT 0,
    Fixable INT DEFAULT 0,
    Reboot INT DEFAULT 0,
    Compliance INT DEFAULT 0,
    Alert INT DEFAULT 0,
    Downloaded INT DEFAULT 0,
    DetectedCount INT DEFAULT 0,
    ScannedCount INT DEFAULT 0
);
-- The platforms patches are for, by their result-file prefix (PatchBiz, 011).
CREATE TABLE Platform (
    Platform_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE,
    FilePrefix NVARCHAR(64) COLLATE NOCASE
);
CREATE TABLE PatchToPlatform (
    Patch_Idn INT,
    Platform_Idn INT
);
-- A device's last scan (PatchBiz CVResults): when, in which language and platform, which types, and each type's date.
CREATE TABLE CVResults (
    CVResults_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    LastScanDate DATETIME,
    Lang NVARCHAR(16) COLLATE NOCASE,
    Platform NVARCHAR(64) COLLATE NOCASE,
    Types NVARCHAR(255),
    VulnerabilityScanDate DATETIME, SpywareScanDate DATETIME, UpdateScanDate DATETIME, BlockerScanDate DATETIME,
    CustomScanDate DATETIME, AVScanDate DATETIME, DriversScanDate DATETIME, SoftwareScanDate DATETIME, ConfigurationScanDate DATETIME
);
-- Every result of a device's last scan, detected or not (PatchBiz).
CREATE TABLE CVResultEntry (
    CVResults_Idn INT,
    Computer_Idn INT,
    Vulnerability_Idn INT,
    Vul_ID NVARCHAR(255) COLLATE NOCASE,
    Lang NVARCHAR(16) COLLATE NOCASE,
    Detected INT DEFAULT 0,
    PatchDetected INT DEFAULT 0,
    Patch NVARCHAR(255) COLLATE NOCASE,
    Reason NTEXT,
    Expected NTEXT,
    Found NTEXT
);
-- The definitions each device detects, with its install of their patch (PatchBiz, 011, 012).
CREATE TABLE CVDetected (
    CVDetected_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    Vulnerability_Idn INT,
    Patch NVARCHAR(255) COLLATE NOCASE,
    Reason NTEXT,
    Expected NTEXT,
    Found NTEXT,
    PatchDetected INT DEFAULT 0,
    DateDetected DATETIME,
    ActionCode INT DEFAULT 0,
    PatchInstallStatus NVARCHAR(1024),
    PatchInstallDate DATETIME,
    PatchInstallSucceeded INT DEFAULT 0,
    NumInstallTries INT DEFAULT 0
);
-- The definitions in custom definition groups (CustomGroup rows of type 2) and tagged with VulTag rows.
CREATE TABLE CustomGroupVuln (
    CustomGroup_Idn INT,
    Member_Idn INT
);
CREATE TABLE VulTag (
    VulTag_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE
);
CREATE TABLE VulToTag (
    VulTag_Idn INT,
    Vulnerability_Idn INT
);
-- What the devices' agents did: patch installs, antivirus events and other actions (PatchBiz, 012).
CREATE TABLE PatchHistory (
    PatchHistory_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    Patch NVARCHAR(255) COLLATE NOCASE,
    ActionCode INT DEFAULT 0,
    ActionDate DATETIME,
    Message NTEXT,
    Type INT,
    CurrentUser NVARCHAR(255),
    LD_Task_Idn INT
);
-- When the core's definitions were last changed (011 reads EventType 0).
CREATE TABLE PatchAuditTrail (
    PatchAuditTrail_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    EventType INT,
    EventDate DATETIME
);
-- What endpoint security reported (PatchBiz SecurityAction; 012, 016): ActionCode a SecurityActionCode, Type a
-- SecurityActionType.
CREATE TABLE SecurityAction (
    SecurityAction_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    ActionCode INT,
    Type INT DEFAULT 0,
    ActionType INT DEFAULT 0,
    ActionDate DATETIME,
    ActionTaken NTEXT,
    Application NVARCHAR(1024) COLLATE NOCASE,
    UserName NVARCHAR(255),
    FileVersion NVARCHAR(64),
    FileDate DATETIME,
    FileSize BIGINT,
    CompanyName NVARCHAR(255) COLLATE NOCASE,
    ProductName NVARCHAR(255) COLLATE NOCASE,
    ProductVersion NVARCHAR(64),
    MD5Hash NVARCHAR(64) COLLATE NOCASE,
    SHA1Hash NVARCHAR(64) COLLATE NOCASE,
    SHA256Hash NVARCHAR(128) COLLATE NOCASE,
    ConfigGUID NVARCHAR(64) COLLATE NOCASE,
    LocationID NVARCHAR(255),
    RawEventData NTEXT,
    ViolationType INT DEFAULT 0,
    MonitoredDir NVARCHAR(1024),
    MonitoredDirModifiedInfo NTEXT
);
-- The changes to monitored folders that endpoint security actions reported (012's monitored folders view).
CREATE TABLE SAMonitoredDirModi (
    SAMonitoredDirModi_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    SecurityAction_Idn INT,
    Computer_Idn INT,
    MonitoredDir NVARCHAR(1024),
    MonitoredDirModifiedInfo NTEXT
);
-- Devices device control blocked, and files shadow-copied from removable devices (PatchBiz, 012).
CREATE TABLE DeviceControlAction (
    DeviceControlAction_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    ActionCode INT,
    ActionDate DATETIME,
    ActionType INT DEFAULT 0,
    ConfigGUID NVARCHAR(64) COLLATE NOCASE,
    Description NVARCHAR(1024),
    DeviceClass NVARCHAR(255),
    DeviceID NVARCHAR(1024) COLLATE NOCASE,
    Enumerator NVARCHAR(255),
    HardwareID NVARCHAR(1024) COLLATE NOCASE,
    InstancePath NVARCHAR(1024),
    LocationID NVARCHAR(255),
    Service NVARCHAR(255),
    UserName NVARCHAR(255),
    VendorID NVARCHAR(64),
    VolumeSerial NVARCHAR(64)
);
CREATE TABLE ShadowCopyAction (
    ShadowCopyAction_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    ActionCode INT,
    ActionDate DATETIME,
    ActionType INT DEFAULT 0,
    ConfigGUID NVARCHAR(64) COLLATE NOCASE,
    CachedFileName NVARCHAR(1024),
    DeviceDescription NVARCHAR(1024),
    DeviceLabel NVARCHAR(255),
    FileDate DATETIME,
    FileName NVARCHAR(1024) COLLATE NOCASE,
    FileSize BIGINT,
    InstancePath NVARCHAR(1024),
    UserName NVARCHAR(255),
    VolumeSerial NVARCHAR(64)
);
-- What privilege management on the devices did (012's privilege management events).
CREATE TABLE PrivilegeManagementAction (
    PrivilegeManagementAction_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    ActionDate DATETIME,
    UserName NVARCHAR(255),
    ActionCode INT,
    Description NVARCHAR(1024),
    Machine NVARCHAR(255),
    RawEventData NTEXT
);
-- The devices' antivirus: its state, infected, quarantined and backed-up files, trusted items (PatchBiz, 012, 016).
CREATE TABLE AntiVirus (
    Computer_Idn INT,
    ProductName NVARCHAR(255) COLLATE NOCASE,
    ProductVersion NVARCHAR(64),
    EngineVersion NVARCHAR(64),
    VendorId INT,
    AutoProtect NVARCHAR(64),
    VirusDefinitionServer NVARCHAR(255),
    DefinitionPublishDate DATETIME,
    LicenseExpirationDate DATETIME,
    LicenseNumber NVARCHAR(255),
    LicenseProductName NVARCHAR(255),
    LicensePeriod NVARCHAR(64)
);
CREATE TABLE InfectedFiles (
    InfectedFiles_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    Filename NVARCHAR(1024),
    Virus NVARCHAR(255) COLLATE NOCASE,
    DetectedDate DATETIME,
    Status NVARCHAR(64)
);
CREATE TABLE QuarantinedFiles (
    QuarantinedFiles_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    Filename NVARCHAR(1024),
    GUIDFilename NVARCHAR(255),
    OriginalLocation NVARCHAR(1024),
    Virus NVARCHAR(255) COLLATE NOCASE,
    QuarantineDate DATETIME,
    Status NVARCHAR(64)
);
CREATE TABLE BackupFiles (
    BackupFiles_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    Filename NVARCHAR(1024),
    GUIDFilename NVARCHAR(255),
    OriginalLocation NVARCHAR(1024),
    Virus NVARCHAR(255) COLLATE NOCASE,
    BackupDate DATETIME,
    Status NVARCHAR(64)
);
CREATE TABLE TrustedItems (
    TrustedItems_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    Item NVARCHAR(1024),
    Folder NVARCHAR(1024),
    ObjectType INT,
    AddedDate DATETIME,
    Status NVARCHAR(64)
);
-- A device's scan or repair run state, and the agent settings it reported running (PatchBiz, 016).
CREATE TABLE RunStatus (
    Computer_Idn INT,
    State INT,
    Code INT,
    StatusDate DATETIME
);
CREATE TABLE ComputerBehaviorInstance (
    Computer_Idn INT,
    Prefix NVARCHAR(64),
    Name NVARCHAR(255),
    AgentBehavior_Idn INT,
    Revision INT
);
-- What devices reported of their applications after a definition's patch (PatchBiz application monitor).
CREATE TABLE PatchFeedbackReport (
    PatchFeedbackReport_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Computer_Idn INT,
    Vul_ID NVARCHAR(255) COLLATE NOCASE,
    AppName NVARCHAR(255) COLLATE NOCASE,
    FileName NVARCHAR(255) COLLATE NOCASE,
    ProductName NVARCHAR(255),
    CompanyName NVARCHAR(255),
    Version NVARCHAR(64),
    Description NTEXT,
    FileSize INT,
    UserName NVARCHAR(255),
    Md5 NVARCHAR(64),
    ImageName NVARCHAR(1024),
    Crashed INT,
    IsGoodApp INT DEFAULT 0,
    Reason INT,
    Impact INT,
    PatchAssociated INT,
    Notes NTEXT,
    ReportDate DATETIME
);
-- Device counts the history gathering recorded per scope and definition type (PatchBiz trend charts).
CREATE TABLE TrendInfo (
    TrendDate DATETIME,
    Scope_Idn INT DEFAULT 0,
    Type INT DEFAULT 100,
    DeviceCount INT,
    ScannedCount INT,
    VulnerableCount INT,
    NotScannedSev0 INT DEFAULT 0,
    NotScannedSev1 INT DEFAULT 0,
    NotScannedSev2 INT DEFAULT 0,
    NotScannedSev3 INT DEFAULT 0,
    NotScannedSev4 INT DEFAULT 0,
    NotScannedSev5 INT DEFAULT 0,
    NotScannedSev6 INT DEFAULT 0
);
-- CrowdStrike: the clouds (their API base URLs, a setting here) and the core's credentials (PatchBiz).
CREATE TABLE CrowdStrikeEndpoint (
    CrowdStrikeEndpoint_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Code NVARCHAR(64),
    BaseUrl NVARCHAR(1024)
);
INSERT INTO CrowdStrikeEndpoint (Code, BaseUrl) VALUES ('Local', 'http://127.0.0.1:8089');
CREATE TABLE CrowdStrikeConfig (
    CrowdStrikeConfig_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    ClientId NVARCHAR(255),
    ClientSecret NVARCHAR(1024),
    CrowdStrikeEndpoint_Idn INT,
    LastTestedDate DATETIME,
    LastConnectionStatus NVARCHAR(64)
);

-- Cloud storage that software distribution keeps package files in (007): S3 buckets (Type 1, with their region) and
-- Azure blob containers (Type 2), each with its credential (keys encrypted with the core's key; Type 2 holds an Azure
-- connection string in AccessKey, 3 and 4 an account key used over HTTPS or HTTP).
CREATE TABLE CloudStorageCredential (
    CloudStorageCredential_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    UniqueName NVARCHAR(255) COLLATE NOCASE,
    AccessKey NVARCHAR(2048),
    SecurityKey NVARCHAR(2048),
    Type INT
);
CREATE TABLE CloudStorage (
    CloudStorage_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Storage NVARCHAR(255) COLLATE NOCASE,
    Type INT,
    Region NVARCHAR(64),
    CloudStorageCredential_Idn INT
);
-- Apple volume-purchase tokens (a VPP token's Token is Base64 of its JSON: token, expDate, orgName) and the apps and
-- assets the core's VPP cache keeps for them (007 AppleVPPUtility).
CREATE TABLE AppleDepVppTokens (
    AppleDepVppTokens_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Type NVARCHAR(16) COLLATE NOCASE,
    Token NTEXT,
    Alias NVARCHAR(255) COLLATE NOCASE,
    uId INT
);
CREATE TABLE AppleAppStoreApps (
    AppleAppStoreApps_Idn INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE AppleVppAssets (
    AppleVppAssets_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    VPPTokenID INT,
    AppleAppStoreAppsId INT
);

-- The console users' definition view filters (data layer ViewFilter; 012, PatchBiz): comma lists of platform
-- result-file prefixes, severities and VulTag ids; an empty list leaves its category open.
CREATE TABLE ViewFilter (
    ViewFilter_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE,
    ConsoleUser_Idn INT,
    Platforms NTEXT,
    Severities NTEXT,
    Tags NTEXT
);
-- Definition workflows (data layer EWorkflow; 012, PatchBiz).
CREATE TABLE Workflow (
    Workflow_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    ConsoleUser_Idn INT,
    Revision INT DEFAULT 0,
    LastSavedBy NVARCHAR(255),
    LastSavedDate DATETIME,
    SourceCore NVARCHAR(255),
    SyncEnabled INT DEFAULT 0
);
-- Rules for downloaded definitions of a type and severity matching a comparison (PatchBiz DefinitionFilter).
CREATE TABLE DefinitionFilter (
    DefinitionFilter_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    PatchSettingsName NVARCHAR(1024) COLLATE NOCASE,
    Type INT,
    Severity INT,
    Comparison INT,
    CompareVerb INT,
    CompareValue NVARCHAR(1024),
    TargetStatus INT,
    TargetAutofix INT DEFAULT 0,
    AutofixScopeIdns NVARCHAR(1024),
    TargetCustomGroupIdns NVARCHAR(1024),
    TagIdns NVARCHAR(1024),
    WorkflowIdns NVARCHAR(1024),
    DisableReplaced INT DEFAULT 0
);

-- The history of finished tasks and what they delivered (007's streamed documents read the documents delivered).
CREATE TABLE TaskHistory (
    TaskHistory_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    PackageID INT,
    PkgName NVARCHAR(255) COLLATE NOCASE,
    PackageType NVARCHAR(64) COLLATE NOCASE
);

-- Custom scripts (data layer EScript; 012's repair and security tasks): the text the core's "Execute INI Script"
-- handler runs, also written to Scripts\<Name>.ini in the core's install folder.
CREATE TABLE Script (
    Script_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    ScriptType INT,
    Description NTEXT,
    IsMBCSScript BIT DEFAULT 0,
    Content NTEXT,
    ConsoleUser_Idn INT,
    Revision INT DEFAULT 0,
    LastSavedBy NVARCHAR(255),
    LastSavedDate DATETIME,
    SourceCore NVARCHAR(255),
    SyncEnabled INT DEFAULT 0
);
-- The console users' dashboards (data layer EDashboard; 012's security activity): the charts as XML.
CREATE TABLE Dashboard (
    Dashboard_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    DefaultTool INT DEFAULT 0,
    ChartsXML NTEXT,
    ConsoleUser_Idn INT,
    Revision INT DEFAULT 0,
    LastSavedBy NVARCHAR(255),
    LastSavedDate DATETIME,
    SourceCore NVARCHAR(255),
    SyncEnabled INT DEFAULT 0
);
-- Members of custom groups of other kinds (queries, dashboards, behaviors: data layer ECustomGroup).
CREATE TABLE CustomGroupMember (
    CustomGroup_Idn INT,
    Member_Idn INT
);
-- What devices' agents keep in the core's client data store (data layer CDSClient; 012's FileVault key recovery):
-- named items, their data Base64 and encrypted with the core's key.
CREATE TABLE CDSData (
    DeviceID NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255),
    Data NTEXT
);
-- Custom variables agents substitute in their settings (data layer Variables; 012's custom variables page).
CREATE TABLE Variable (
    Variable_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE,
    Description NTEXT,
    DefaultValue NTEXT,
    Type INT DEFAULT 0,
    IsReadOnly BIT DEFAULT 0
);
-- Agent configurations (011's agent push): the settings as UTF-8 XML bytes and the platform.
CREATE TABLE ClientConfig (
    ClientConfig_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(255) COLLATE NOCASE,
    Settings IMAGE,
    OsType INT
);
-- Where the outcome of a task started by a web API call is to be reported (011): the caller's two reply values.
CREATE TABLE LD_ASYNC_REPLY (
    LD_TASK_IDN INT,
    ReplyTo NVARCHAR(1024),
    ReplyData NVARCHAR(1024)
);
-- Trusted access (802.1X) settings published from the console (stubs/ScanAndBlock), for the core's services to take up.
CREATE TABLE TrustedAccessPublish (
    TrustedAccessPublish_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    FileName NVARCHAR(255),
    Settings NTEXT,
    PublishDate DATETIME
);
-- The policy servers' log (012's policy server log node, through stubs/ScanAndBlock's report).
CREATE TABLE PolicyServerLog (
    PolicyServerLog_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    LogDate DATETIME,
    Level NVARCHAR(32),
    State NVARCHAR(64),
    Reason NVARCHAR(255),
    Device NVARCHAR(255),
    UserName NVARCHAR(255),
    Domain NVARCHAR(255),
    DeviceID NVARCHAR(64),
    IPAddress NVARCHAR(64),
    MACAddress NVARCHAR(64),
    PostureValidationServer NVARCHAR(255)
);
