-- The discovery database of the network discovery engine (005): scan configurations, address ranges,
-- logins, the MIB and WMI catalogues, remote scanners and duplicate-device rules. SQLite.
CREATE TABLE MP_Addresses (MP_Addresses_Idn INTEGER PRIMARY KEY AUTOINCREMENT, AddressName NVARCHAR(255), Type INT,
    StartAddress NVARCHAR(255), EndAddress NVARCHAR(255), OtherIdn INT NULL, Timeout INT, AddrUserName NVARCHAR(255),
    LDAPServer NVARCHAR(255), AddrPassword NVARCHAR(255), Container NVARCHAR(255), SubContainers BIT DEFAULT 0);
CREATE TABLE MP_Addresses_Groups (MP_Addresses_Groups_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_Addon_Groups_Idn INT, MP_Addresses_Idn INT);
CREATE TABLE MP_Addon_Groups (MP_AddOn_Groups_Idn INTEGER PRIMARY KEY AUTOINCREMENT, GroupName NVARCHAR(255), Product INT);
CREATE TABLE MP_SNMP_Config (MP_SNMP_Config_Idn INTEGER PRIMARY KEY AUTOINCREMENT, ConfigName NVARCHAR(255), Description NVARCHAR(1024),
    AddIpOnly BIT DEFAULT 0, AddSNMPOnly BIT DEFAULT 0, ConfigType INT, ProductName NVARCHAR(64), AvailableClients BIT DEFAULT 0,
    AutoDistribute BIT DEFAULT 0, HourToStart INT, MinutesTilNext INT, ConTimeout INT);
CREATE TABLE MP_SNMP_Config_Addrs (MP_SNMP_Config_Addrs_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_Addresses_Idn INT);
CREATE TABLE MP_SNMP_Config_Logins (MP_SNMP_Config_Logins_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_SNMP_Logins_Idn INT, RunOrder INT);
CREATE TABLE MP_SNMP_Config_WLogins (MP_SNMP_Config_WLogins_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_Windows_Login_Idn INT, RunOrder INT);
CREATE TABLE MP_SNMP_Config_OIDs (MP_SNMP_Config_OIDs_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_SNMP_OIDS_Idn INT);
CREATE TABLE MP_SNMP_Config_OIDGr (MP_SNMP_Config_OIDGr_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_AddOn_Groups_Idn INT);
CREATE TABLE MP_SNMP_Config_WMIGr (MP_SNMP_Config_WMIGr_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_AddOn_Groups_Idn INT);
CREATE TABLE MP_SNMP_Config_Groups (MP_SNMP_Config_Groups_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_Addon_Groups_Idn INT);
CREATE TABLE MP_SNMP_Config_Scanners (MP_SNMP_Config_Scanners_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Config_Idn INT, MP_SNMP_Scanners_Idn INT);
CREATE TABLE MP_SNMP_Logins (MP_SNMP_Logins_Idn INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(255), Version INT, Community NVARCHAR(255));
CREATE TABLE MP_Windows_Login (MP_Windows_Login_Idn INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(255), UserName NVARCHAR(255), Password NVARCHAR(255));
CREATE TABLE MP_SNMP_OIDS (MP_SNMP_OIDS_Idn INTEGER PRIMARY KEY AUTOINCREMENT, AccessA INT, Augments NVARCHAR(255), ComposedSyntax NVARCHAR(255),
    DefVal NVARCHAR(255), Description NVARCHAR(2048), MibIndex NVARCHAR(255), Module NVARCHAR(255), Name NVARCHAR(255), NodeType INT,
    Notifications NVARCHAR(255), Objects NVARCHAR(1024), OID NVARCHAR(255), Status INT, Syntax NVARCHAR(255), Units NVARCHAR(255), ValueType NVARCHAR(64));
CREATE TABLE MP_AC_Groups_MemsOID (MP_AC_Groups_MemsOID_Idn INTEGER PRIMARY KEY AUTOINCREMENT, OID NVARCHAR(255), MP_Addon_Groups_Idn INT);
CREATE TABLE MP_AC_Groups_MemsWMI (MP_AC_Groups_MemsWMI_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_WMI_Rule_Idn INT, MP_Addon_Groups_Idn INT);
CREATE TABLE MP_AC_Groups_MemsRS (MP_AC_Groups_MemsRS_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_SNMP_Scanners_Idn INT, MP_Addon_Groups_Idn INT);
CREATE TABLE MP_SNMP_Scanners (MP_SNMP_Scanners_Idn INTEGER PRIMARY KEY AUTOINCREMENT, Computer_Idn INT, DeviceId NVARCHAR(255),
    LastStatus INT, LastMessage NVARCHAR(1024), StatusTime DATETIME, Cancel BIT DEFAULT 0);
CREATE TABLE Computer (Computer_Idn INTEGER PRIMARY KEY AUTOINCREMENT, DeviceID NVARCHAR(255));
CREATE TABLE MP_WMI_Class (MP_WMI_Class_Idn INTEGER PRIMARY KEY AUTOINCREMENT, ClassName NVARCHAR(255), SystemClass BIT DEFAULT 0, NameSpace NVARCHAR(255));
CREATE TABLE MP_WMI_Rule (MP_WMI_Rule_Idn INTEGER PRIMARY KEY AUTOINCREMENT, RuleName NVARCHAR(255), MP_WMI_Class_Idn INT, Component NVARCHAR(255),
    Limiter NVARCHAR(1024), SystemRule BIT DEFAULT 0, KeyAttribute NVARCHAR(255), Hive NVARCHAR(64), RegKey NVARCHAR(1024), SubKeys BIT DEFAULT 0,
    ProductName NVARCHAR(64), No64Check BIT DEFAULT 0, GroupName NVARCHAR(255));
CREATE TABLE MP_WMI_RuleField (MP_WMI_RuleField_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_WMI_Rule_Idn INT, FieldName NVARCHAR(255), AttrName NVARCHAR(255),
    SystemField BIT DEFAULT 0, VBScript NVARCHAR(2048), "AutoIncrement" BIT DEFAULT 0, RegistryType NVARCHAR(64));
CREATE TABLE MP_WMI_RuleDirectory (MP_WMI_RuleDirectory_Idn INTEGER PRIMARY KEY AUTOINCREMENT, MP_WMI_Rule_Idn INT, Drive NVARCHAR(16), Path NVARCHAR(1024));
CREATE TABLE MP_WMI_FileContents (FileName NVARCHAR(1024), FileSent DATETIME, Contents TEXT);
CREATE TABLE DA_DS_Dupe_Rule (DA_DS_Dupe_Rule_Idn INTEGER PRIMARY KEY AUTOINCREMENT, RuleName NVARCHAR(255), LastEdited DATETIME);
CREATE TABLE DA_DS_Dupe_Attr (DA_DS_Dupe_Attr_Idn INTEGER PRIMARY KEY AUTOINCREMENT, DA_DS_Dupe_Rule_Idn INT, AttrName NVARCHAR(255), OneToMany BIT DEFAULT 0,
    OtherAttrName NVARCHAR(255), OtherAttrValue NVARCHAR(255), OtherCondition INT, OtherMatchCount INT);
CREATE TABLE CSEPCredentials (CSEPCredentials_Idn INTEGER PRIMARY KEY AUTOINCREMENT, Username NVARCHAR(255), Password NVARCHAR(255), CredType NVARCHAR(64));

-- The MIB-II system group, read when a configuration names no OIDs and no groups (AccessA 1 = read-only, NodeType 1 = scalar),
-- and the interfaces' physical addresses.
INSERT INTO MP_SNMP_OIDS (AccessA, Module, Name, NodeType, OID, Status, Syntax, ComposedSyntax, ValueType) VALUES
    (1, 'SNMPv2-MIB', 'sysDescr', 1, '1.3.6.1.2.1.1.1', 0, 'DisplayString', 'DisplayString', 'OctetString'),
    (1, 'SNMPv2-MIB', 'sysObjectID', 1, '1.3.6.1.2.1.1.2', 0, 'OBJECT IDENTIFIER', 'OBJECT IDENTIFIER', 'ObjectIdentifier'),
    (1, 'SNMPv2-MIB', 'sysUpTime', 1, '1.3.6.1.2.1.1.3', 0, 'TimeTicks', 'TimeTicks', 'TimeTicks'),
    (1, 'SNMPv2-MIB', 'sysContact', 1, '1.3.6.1.2.1.1.4', 0, 'DisplayString', 'DisplayString', 'OctetString'),
    (1, 'SNMPv2-MIB', 'sysName', 1, '1.3.6.1.2.1.1.5', 0, 'DisplayString', 'DisplayString', 'OctetString'),
    (1, 'SNMPv2-MIB', 'sysLocation', 1, '1.3.6.1.2.1.1.6', 0, 'DisplayString', 'DisplayString', 'OctetString'),
    (1, 'IF-MIB', 'ifPhysAddress', 4, '1.3.6.1.2.1.2.2.1.6', 0, 'PhysAddress', 'PhysAddress', 'OctetString');

-- The "Default" OID group of the single-address Default scan (Product 1 = OID scanner).
INSERT INTO MP_Addon_Groups (GroupName, Product) VALUES ('Default', 1);
INSERT INTO MP_AC_Groups_MemsOID (OID, MP_Addon_Groups_Idn)
    SELECT OID, (SELECT MP_AddOn_Groups_Idn FROM MP_Addon_Groups WHERE GroupName = 'Default') FROM MP_SNMP_OIDS;
