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
