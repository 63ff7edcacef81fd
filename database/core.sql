-- The core database's schema (SQLite): the tables the parts' jobs read and write, with the columns their code names.
-- The core database stand-in (stubs/ManagementSuite) makes a new database file from it. Text compares as on the
-- suite's SQL Server, without regard to case.

-- Devices (004, 016).
CREATE TABLE Computer (
    Computer_Idn INTEGER PRIMARY KEY AUTOINCREMENT,
    DeviceName NVARCHAR(255) COLLATE NOCASE,
    DeviceID NVARCHAR(64) COLLATE NOCASE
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
