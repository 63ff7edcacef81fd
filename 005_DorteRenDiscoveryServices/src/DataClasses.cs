/*
 * Defines the row models of the discovery database. Each class with a DataRow constructor copies
 * named columns into properties. Text columns use "as string", so DBNull becomes null, while
 * Convert on a DBNull number, flag or date throws InvalidCastException. Enums stored as integers
 * are cast directly; those stored as names go through Enum.TryParse and keep their zero member
 * when the text is null or unknown. WMIRule alone reaches back into the database: given an
 * SNMPDatabase, it loads its class name, namespace, fields and directories on first read and
 * caches them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using DorteRen.Database;

namespace DorteRen.DiscoveryServices
{
    public enum SCANNERSTATUS
    {
        IDLE,
        SCANNING,
        FINISHED,
        FAILED
    }

    /// <summary>
    /// Named list types over the models; they add no members of their own.
    /// </summary>
    public class MibEntryList : List<MibEntry> { }
    public class OID_Addon_GroupList : List<OID_Addon_Group> { }
    public class WMI_Addon_GroupList : List<WMI_Addon_Group> { }
    public class WMIRuleList : List<WMIRule> { }
    public class WMIRuleFieldList : List<WMIRuleField> { }
    public class SNMPScannerList : List<SNMPScanner> { }

    /// <summary>The value type of a registry field, stored as its name.</summary>
    public enum REGISTRYTYPE
    {
        /// <summary>
        /// Member names are the stored text, parsed by WMIRuleField with Enum.TryParse, so renaming
        /// a member makes existing rows fall back to REG_SZ, the zero member.
        /// </summary>
        REG_SZ,
        REG_EXPAND_SZ,
        REG_MULTI_SZ,
        REG_DWORD,
        REG_QWORD,
        REG_BINARY
    }

    /// <summary>
    /// Stored as its integer in the AccessA column and cast without a range check, so member order
    /// must match the stored numbers; a number with no member still casts, to an unnamed value.
    /// </summary>
    public enum MIBACCESS
    {
        NotAccessible,
        ReadOnly,
        ReadWrite,
        ReadCreate,
        AccessibleForNotify
    }

    /// <summary>
    /// Stored as an integer in NodeType and cast the same way as MIBACCESS, so member order carries
    /// meaning.
    /// </summary>
    public enum MIBNODETYPE
    {
        Node,
        Scalar,
        Table,
        Row,
        Column
    }

    /// <summary>
    /// Stored as an integer in Status and cast without a check, like MIBACCESS.
    /// </summary>
    public enum MIBSTATUS
    {
        Current,
        Deprecated,
        Obsolete,
        Mandatory
    }

    /// <summary>
    /// Stored by name, as GetValType writes it. A null or unknown name leaves Unknown, the zero
    /// member.
    /// </summary>
    public enum MIBVALUETYPE
    {
        Unknown,
        Integer,
        OctetString,
        ObjectIdentifier,
        IpAddress,
        Counter32,
        Gauge32,
        TimeTicks,
        Opaque,
        Counter64
    }

    /// <summary>An object of the MIB catalogue (MP_SNMP_OIDS).</summary>
    public class MibEntry
    {
        public MibEntry()
        {
        }

        /// <summary>
        /// Column names differ from some properties: MibIndex fills Index and AccessA fills Access.
        /// </summary>
        public MibEntry(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_SNMP_OIDS_Idn"]);
            Oid = dr["OID"] as string;
            Access = (MIBACCESS)Convert.ToInt32(dr["AccessA"]);
            Augments = dr["Augments"] as string;
            ComposedSyntax = dr["ComposedSyntax"] as string;
            DefVal = dr["DefVal"] as string;
            Description = dr["Description"] as string;
            Index = dr["MibIndex"] as string;
            Module = dr["Module"] as string;
            Name = dr["Name"] as string;
            NodeType = (MIBNODETYPE)Convert.ToInt32(dr["NodeType"]);
            Notifications = dr["Notifications"] as string;
            Objects = dr["Objects"] as string;
            Status = (MIBSTATUS)Convert.ToInt32(dr["Status"]);
            Syntax = dr["Syntax"] as string;
            Units = dr["Units"] as string;
            MIBVALUETYPE type;
            // TryParse here is case-sensitive and also accepts numeric text, so "4" gives
            // IpAddress.
            if (Enum.TryParse(dr["ValueType"] as string, out type))
                ValueType = type;
        }

        /// <summary>
        /// Holds SingleDatabase.NOT_EXIST until something sets it; only the DataRow constructor
        /// replaces it with the row's key.
        /// </summary>
        public int Idn { get; set; } = SingleDatabase.NOT_EXIST;
        public string Oid { get; set; }
        public MIBACCESS Access { get; set; }
        public string Augments { get; set; }
        public string ComposedSyntax { get; set; }
        public string DefVal { get; set; }
        public string Description { get; set; }
        public string Index { get; set; }
        public string Module { get; set; }
        public string Name { get; set; }
        public MIBNODETYPE NodeType { get; set; }
        public string Notifications { get; set; }
        public string Objects { get; set; }
        public MIBSTATUS Status { get; set; }
        public string Syntax { get; set; }
        public string Units { get; set; }
        public MIBVALUETYPE ValueType { get; set; }

        /// <summary>The text form the ValueType column holds.</summary>
        public static string GetValType(MIBVALUETYPE type)
        {
            // The reverse of the TryParse in the row constructor: the member's name, which that
            // constructor reads back to the same value.
            return type.ToString();
        }
    }

    public class OID_Addon_Group : Addon_Group
    {
        public OID_Addon_Group(DataRow dr) : base(dr)
        {
        }

        /// <summary>
        /// The parameterless base constructor runs implicitly; only Idn and Name are then copied
        /// from the given group.
        /// </summary>
        public OID_Addon_Group(Addon_Group group)
        {
            Idn = group.Idn;
            Name = group.Name;
        }
    }

    public class WMI_Addon_Group : Addon_Group
    {
        public WMI_Addon_Group(DataRow dr) : base(dr)
        {
        }
    }

    public class SNMPAddressGroupMember
    {
        public SNMPAddressGroupMember()
        {
        }

        /// <summary>
        /// Idn comes from the link row's own MP_Addresses_Groups_Idn, while Group and Address come
        /// from the two linked columns.
        /// </summary>
        public SNMPAddressGroupMember(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_Addresses_Groups_Idn"]);
            Group = Convert.ToInt32(dr["MP_Addon_Groups_Idn"]);
            Address = Convert.ToInt32(dr["MP_Addresses_Idn"]);
        }

        public int Idn { get; set; } = SingleDatabase.NOT_EXIST;
        public int Group { get; set; }
        public int Address { get; set; }
    }

    public class SNMPConfigGroupMember
    {
        /// <summary>
        /// This link class and the three after it can only be built from a row, and their private
        /// setters keep them unchanged afterwards.
        /// </summary>
        public SNMPConfigGroupMember(DataRow dr)
        {
            Config = Convert.ToInt32(dr["MP_SNMP_Config_Idn"]);
            Group = Convert.ToInt32(dr["MP_Addon_Groups_Idn"]);
        }

        public int Config { get; private set; }
        public int Group { get; private set; }
    }

    public class SNMPRemoteScannersGroupMember
    {
        public SNMPRemoteScannersGroupMember(DataRow dr)
        {
            Scanner = Convert.ToInt32(dr["MP_SNMP_Scanners_Idn"]);
            Group = Convert.ToInt32(dr["MP_Addon_Groups_Idn"]);
        }

        public int Scanner { get; private set; }
        public int Group { get; private set; }
    }

    public class SNMPOIDGroupMember
    {
        public SNMPOIDGroupMember(DataRow dr)
        {
            OID = dr["OID"] as string;
            Group = Convert.ToInt32(dr["MP_Addon_Groups_Idn"]);
        }

        public string OID { get; private set; }
        public int Group { get; private set; }
    }

    public class SNMPWMIGroupMember
    {
        public SNMPWMIGroupMember(DataRow dr)
        {
            RuleIdn = Convert.ToInt32(dr["MP_WMI_Rule_Idn"]);
            Group = Convert.ToInt32(dr["MP_Addon_Groups_Idn"]);
        }

        public int RuleIdn { get; private set; }
        public int Group { get; private set; }
    }

    /// <summary>A remote scanner (MP_SNMP_Scanners).</summary>
    public class SNMPScanner
    {
        /// <summary>
        /// Both columns go through Convert, so a DBNull in either throws.
        /// </summary>
        public SNMPScanner(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_SNMP_Scanners_Idn"]);
            Cancel = Convert.ToBoolean(dr["Cancel"]);
        }

        public int Idn { get; private set; }
        public bool Cancel { get; private set; }
    }

    /// <summary>A WMI class the rules read (MP_WMI_Class).</summary>
    public class WMIClass
    {
        public WMIClass()
        {
        }

        public WMIClass(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_WMI_Class_Idn"]);
            Name = dr["ClassName"] as string;
            Namespace = dr["NameSpace"] as string;
            // SystemClass is read as a flag; DBNull throws, as with the Idn column.
            System = Convert.ToBoolean(dr["SystemClass"]);
        }

        public int Idn { get; set; } = SingleDatabase.NOT_EXIST;
        public string Name { get; set; }
        public string Namespace { get; set; }
        public bool System { get; set; }
    }

    /// <summary>
    /// A WMI rule (MP_WMI_Rule): which properties of a class become which attributes of the
    /// device record. With a Database, its class, fields and directories are read on first use.
    /// </summary>
    public class WMIRule
    {
        /// <summary>
        /// Caches for the lazy getters below; null means not loaded yet.
        /// </summary>
        private string m_ClassName;
        private string m_Namespace;
        private WMIRuleFieldList m_Fields;
        private List<WMIRuleDirectory> m_Directories;

        public WMIRule()
        {
        }

        public WMIRule(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_WMI_Rule_Idn"]);
            Name = dr["RuleName"] as string;
            WMIClass = Convert.ToInt32(dr["MP_WMI_Class_Idn"]);
            Component = dr["Component"] as string;
            Limiter = dr["Limiter"] as string;
            System = Convert.ToBoolean(dr["SystemRule"]);
            Key = dr["KeyAttribute"] as string;
            Hive = dr["Hive"] as string;
            RegKey = dr["RegKey"] as string;
            SubKeys = Convert.ToBoolean(dr["SubKeys"]);
            LDPRODUCT product;
            // An unknown or null ProductName leaves Product at its zero member.
            if (Enum.TryParse(dr["ProductName"] as string, out product))
                Product = product;
            No64Check = Convert.ToBoolean(dr["No64Check"]);
            GroupName = dr["GroupName"] as string;
        }

        public int Idn { get; set; } = SingleDatabase.NOT_EXIST;
        public string Name { get; set; }
        public int WMIClass { get; set; }
        public string Component { get; set; }
        public string Limiter { get; set; }
        public bool System { get; set; }
        public string Key { get; set; }
        public string Hive { get; set; }
        public string RegKey { get; set; }
        public bool SubKeys { get; set; }
        public LDPRODUCT Product { get; set; }
        public bool No64Check { get; set; }
        public string GroupName { get; set; }

        /// <summary>
        /// Not serialized, so a rule read back from XML has no database, and its getters return
        /// only what was set directly.
        /// </summary>
        [XmlIgnore]
        public SNMPDatabase Database { get; set; }

        public string WMIClassName
        {
            get
            {
                // Loads from the database on the first read, only if no class name is set yet.
                LoadClass();
                return m_ClassName;
            }
            set { m_ClassName = value; }
        }

        public string Namespace
        {
            get
            {
                LoadClass();
                return m_Namespace;
            }
            set { m_Namespace = value; }
        }

        public WMIRuleFieldList Fields
        {
            get
            {
                // If the database returns null, the field stays null and the next read asks again.
                if (m_Fields == null && Database != null)
                    m_Fields = Database.GetWMIFieldsForRule(this);
                return m_Fields;
            }
            // Setting null while a Database is attached makes the next read reload from it.
            set { m_Fields = value; }
        }

        public List<WMIRuleDirectory> Directories
        {
            get
            {
                if (m_Directories == null && Database != null)
                    m_Directories = Database.GetWMIDirectoriesForRule(this);
                return m_Directories;
            }
            set { m_Directories = value; }
        }

        private void LoadClass()
        {
            // Only m_ClassName decides whether to load, so once a class name has been set, a null
            // namespace is never filled in. When GetWMIClass returns null, both stay null and
            // every later read queries again.
            if (m_ClassName == null && Database != null)
            {
                WMIClass wclass = Database.GetWMIClass(WMIClass);
                if (wclass != null)
                {
                    m_ClassName = wclass.Name;
                    m_Namespace = wclass.Namespace;
                }
            }
        }
    }

    /// <summary>A property of a rule's class and the attribute it fills (MP_WMI_RuleField).</summary>
    public class WMIRuleField
    {
        public WMIRuleField()
        {
        }

        public WMIRuleField(DataRow dr)
        {
            Rule = Convert.ToInt32(dr["MP_WMI_Rule_Idn"]);
            Field = dr["FieldName"] as string;
            Attribute = dr["AttrName"] as string;
            System = Convert.ToBoolean(dr["SystemField"]);
            Script = dr["VBScript"] as string;
            AutoIncrement = Convert.ToBoolean(dr["AutoIncrement"]);
            REGISTRYTYPE type;
            // An unknown or null RegistryType leaves REG_SZ.
            if (Enum.TryParse(dr["RegistryType"] as string, out type))
                Registry = type;
        }

        public int Rule { get; set; }
        public string Field { get; set; }
        public string Attribute { get; set; }
        public bool System { get; set; }
        public string Script { get; set; }
        public bool AutoIncrement { get; set; }
        public REGISTRYTYPE Registry { get; set; }
    }

    public class WMIRuleDirectory
    {
        public WMIRuleDirectory()
        {
        }

        public WMIRuleDirectory(DataRow dr)
        {
            Rule = Convert.ToInt32(dr["MP_WMI_Rule_Idn"]);
            Drive = dr["Drive"] as string;
            Path = dr["Path"] as string;
        }

        public int Rule { get; set; }
        public string Drive { get; set; }
        public string Path { get; set; }
    }

    /// <summary>A duplicate-device rule (DA_DS_Dupe_Rule) and its attributes.</summary>
    public class DSDupeRule
    {
        public DSDupeRule()
        {
        }

        /// <summary>
        /// Only the rule row itself is read here; Attrs stays an empty list.
        /// </summary>
        public DSDupeRule(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["DA_DS_Dupe_Rule_Idn"]);
            RuleName = dr["RuleName"] as string;
            LastEdited = Convert.ToDateTime(dr["LastEdited"]);
        }

        public int Idn { get; set; } = SingleDatabase.NOT_EXIST;
        public string RuleName { get; set; }
        public DateTime LastEdited { get; set; }
        /// <summary>
        /// Starts empty rather than null, so callers can add to it at once.
        /// </summary>
        public List<DSDupeRuleAttr> Attrs { get; set; } = new List<DSDupeRuleAttr>();
    }

    public class DSDupeRuleAttr
    {
        public DSDupeRuleAttr()
        {
        }

        public DSDupeRuleAttr(DataRow dr)
        {
            AttrName = dr["AttrName"] as string;
            OneToMany = Convert.ToBoolean(dr["OneToMany"]);
            OtherAttr = dr["OtherAttrName"] as string;
            OtherValue = dr["OtherAttrValue"] as string;
            // OtherCondition and OtherMatchCount are kept as plain integers with no enum applied;
            // DBNull in either throws.
            OtherCondition = Convert.ToInt32(dr["OtherCondition"]);
            OtherCount = Convert.ToInt32(dr["OtherMatchCount"]);
        }

        public string AttrName { get; set; }
        public bool OneToMany { get; set; }
        public string OtherAttr { get; set; }
        public string OtherValue { get; set; }
        public int OtherCondition { get; set; }
        public int OtherCount { get; set; }
    }
}
