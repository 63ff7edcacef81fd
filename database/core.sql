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
    LoginName NVARCHAR(255) COLLATE NOCASE
);

-- The agent on each device (004).
CREATE TABLE CyviVia (
    Computer_Idn INTEGER,
    RTInventory INTEGER,
    ClientPath NVARCHAR(255) COLLATE NOCASE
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
    Type INT
);
CREATE TABLE CustomGroupPackage (
    CustomGroup_Idn INT,
    Package_Idn INT
);
CREATE TABLE UserList (
    UserList_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    ListItemName NVARCHAR(255) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    ItemType INT
);
-- Saved inventory queries: a condition on Computer; QueryResult holds the machines a prerequisite query found.
CREATE TABLE Query (
    Query_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    Guid NVARCHAR(64) COLLATE NOCASE,
    Name NVARCHAR(255) COLLATE NOCASE,
    ConsoleUser_Idn INT,
    Filter NTEXT,
    LastResolvedDate DATETIME
);
CREATE TABLE QueryResult (
    Query_Idn INT,
    Computer_Idn INT
);
-- Saved directory (LDAP) queries.
CREATE TABLE apm_policy_query (
    apm_policy_query_idn INTEGER PRIMARY KEY AUTOINCREMENT,
    query_name NVARCHAR(255) COLLATE NOCASE,
    query_text NTEXT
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
    STATUS_ONLY BIT DEFAULT 0,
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
