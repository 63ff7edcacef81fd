/*
 * Maps discovery-service objects to database tables on top of AddonDatabase's query helpers: SNMP
 * address ranges, MIB entries, scan configurations, WMI classes and rules, remote scanners and
 * duplicate rules. Reads turn DataTable rows into objects through their DataRow constructors.
 * Writes build SQL text with ? placeholders for text values and inline numbers, and most inserts
 * have an Oracle form that names the key column and passes 0 for it. New rows are found again by
 * name or by the table's highest key after the insert. Link tables tie a config to its addresses,
 * logins, OIDs, groups and scanners; config deletes clear those links before the config row, and
 * config updates rebuild them from the object. Some failures set m_LastError, and most methods
 * report failure by returning false, null or NOT_EXIST.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using CyviVia.ManagementSuite.Data;
using DorteRen;
using DorteRen.Database;
using DorteRen.Utility;

namespace DorteRen.DiscoveryServices
{
	/// <summary>
	/// Derives from AddonDatabase and uses its members throughout: Get_TableValues, Get_SingleValue
	/// and Get_Single_Value_Param for reads, Execute_Statement and Execute_Param for writes,
	/// IsOracle to pick the insert form, NOT_EXIST as the marker for an unsaved or missing key, and
	/// m_LastError for messages.
	/// </summary>
	public class SNMPDatabase:AddonDatabase
	{
        public const string DSTHREADS = "DS_THREADS";
        public const string SNMPADDRTYPE = "SNMP_ADDR";
        //----------------------------------------------------------------------
	    public SNMPDatabase():base()
		{
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sConString"></param>
        public SNMPDatabase(string sConString)
            : base(sConString)
        {
        }
        //===========================================================================================
        #region SNMP Address
        public string GetNewAddressName(string sName)
        {
            // Candidate names are sName plus a counter; the SELECT only serves to see whether a
            // row already uses the candidate.
            string sSql = "SELECT MP_Addresses_Idn FROM MP_Addresses WHERE AddressName = ?";
            int i = 0;
            bool bFound = false;
            while(!bFound)
            {
                // The counter rises before the first lookup, so suffixes start at 1. With "Range1"
                // and "Range2" taken, it tries 1, 2 and 3 and returns "Range3".
                i++;
                try
                {
                    // The loop exits only through the catch: an exception from the lookup or from
                    // converting its result to an integer is taken to mean that no row has that
                    // name.
                    int iIdn = Convert.ToInt32(Get_Single_Value_Param(sSql, "AddressName",
                            sName + i.ToString()));
                }
                catch
                {
                    bFound = true;
                    break;
                }
            }
            // Reached after the break; i holds the first suffix whose lookup failed.
            return sName + i.ToString();
        }
        //------------------------------------------------------------------
        public string GetNewAddressName(string sName, ref int i)
        {
            // Same search as the single-argument form, but it continues from the caller's counter
            // and leaves the chosen suffix in it, so repeated calls hand out rising names. With i
            // at 4, the first candidate is sName + "5".
            string sSql = "SELECT MP_Addresses_Idn FROM MP_Addresses WHERE AddressName = ?";
            bool bFound = false;
            while(!bFound)
            {
                // Incremented before testing, so the value passed in is never itself tried.
                i++;
                try
                {
                    int iIdn = Convert.ToInt32(Get_Single_Value_Param(sSql, "AddressName",
                        sName + i.ToString()));
                }
                catch
                {
                    bFound = true;
                    break;
                }
            }
            // On return, i equals the suffix in the returned name, ready for the next call.
            return sName + i.ToString();
        }
        //-------------------------------------------------------------------------------
		public SNMPAddress GetAddress(int iIdn)
		{
			// The key is an int written into the text. Returns the first matching row as an
			// SNMPAddress, or null when none.
			string sSql = "SELECT * FROM MP_Addresses WHERE MP_Addresses_Idn = " + iIdn.ToString();
			DataTable dt = Get_TableValues(sSql);
			if (dt != null && dt.Rows.Count > 0)
				return new SNMPAddress(dt.Rows[0]);
			return null;
		}
        //----------------------------------------------------------------
        public SNMPAddress GetAddress(string sName)
        {
            // Exact name match through a ? parameter; AddAddress uses this lookup to refuse
            // duplicate names.
            string sSql = "SELECT * FROM MP_Addresses WHERE AddressName = ?";
            DataTable dt = Get_TableValues_Param(sSql, "AddressName", sName);
            if (dt != null && dt.Rows.Count > 0)
                return new SNMPAddress(dt.Rows[0]);
            return null;
        }
        //------------------------------------------------------------------------------------------
        public SNMPAddress GetAddress(SNMPADDRESSTYPE type, string sStart, string sEnd, int iOther)
        {
            // Nulls become empty strings so both parameters are bound to a value; a stored empty
            // StartAddress or EndAddress then matches.
            if (sStart == null)
                sStart = "";
            if (sEnd == null)
                sEnd = "";
            // Type is compared as the enum's integer value, the same form AddAddress and
            // UpdateAddress write.
            string sSql = "SELECT * FROM MP_Addresses WHERE Type = " + ((int)type).ToString() +
                " AND StartAddress = ? AND EndAddress = ?";
            switch (type)
            {
                // Only IP ranges also compare OtherIdn. For other types iOther is ignored, so rows
                // with the same type and bounds but different OtherIdn match alike.
                case SNMPADDRESSTYPE.IPRANGE:
                    sSql += " AND OtherIdn = " + iOther.ToString();
                    break;
                default:
                    break;
            }
            // Parameter names and values follow the order of the ? marks: StartAddress first,
            // EndAddress second.
            DataTable dt = Get_TableValues_Param(sSql, new string[] { "StartAddress", "EndAddress" },
                new string[] { sStart, sEnd });
            if (dt != null && dt.Rows.Count > 0)
                return new SNMPAddress(dt.Rows[0]);
            return null;
        }
        //====================================================================================================
        public bool SetAddress(SNMPAddress ad)
        {
            // An Idn of NOT_EXIST marks an address never saved, which goes to AddAddress; any
            // other Idn is treated as an existing row and updated.
            if (ad.Idn == NOT_EXIST)
            {
                // AddAddress returns the new key or NOT_EXIST, so only a key above NOT_EXIST
                // counts as success.
                if (AddAddress(ad) > NOT_EXIST)
                    return true;
                return false;
            }
            return UpdateAddress(ad);
        }
        //---------------------------------------------------------------------------
        public int AddAddress(SNMPAddress ad)
        {
            // Names are kept unique by this check: an existing row with the same name stops the
            // insert, sets m_LastError and returns NOT_EXIST.
            SNMPAddress snmp = GetAddress(ad.Name);
            if (snmp != null)
            {
                m_LastError = Properties.Resources.Address_with_this_name_already;
                return NOT_EXIST;
            }
            string sSql = "";
            // The Oracle insert names the key column and passes 0 for it; other databases leave
            // the key column out of the list.
            if (IsOracle)
                sSql = "INSERT INTO MP_Addresses(MP_Addresses_Idn, AddressName, ";
            else
                sSql = "INSERT INTO MP_Addresses(AddressName, ";
            sSql += "Type, StartAddress, EndAddress, OtherIdn, Timeout, AddrUserName, LDAPServer, AddrPassword, Container, " +
                "SubContainers) VALUES(";
            if (IsOracle)
                sSql += " 0, ";
            // The ? marks stand for AddressName, StartAddress and EndAddress, then, after the
            // inline Timeout, AddrUserName, LDAPServer, AddrPassword and Container. This is the
            // same order as the name and value arrays below.
            sSql += "?, " + ((int)(ad.Type)).ToString() + ", ?, ?, ";
            // An Other of NOT_EXIST is stored as SQL NULL rather than as the marker value.
            if (ad.Other == NOT_EXIST)
                sSql += "NULL";
            else
                sSql += ad.Other.ToString();
            // Timeout goes in as its number and SubContainers as 1 or 0, closing the VALUES list.
            sSql += ", " + ad.Timeout.ToString() + ", ?, ?, ?, ?, " + (ad.SubContainers ? "1" : "0") + ")";
            // The password column receives ad.EncryptedPassword, so the row keeps the encrypted
            // form.
            if (Execute_Param(sSql, new string[] { "AddressName", "StartAddress", "EndAddress", "AddrUserName",
                "LDAPServer", "AddrPassword", "Container" },
                new string[] { ad.Name, ad.Start, ad.End, ad.User, ad.Server, ad.EncryptedPassword, ad.Container }))
            {
                // The new key is read back as the highest key in the table after the insert. If
                // that text does not parse, TryParse leaves iIdn at 0.
                sSql = "SELECT MAX(MP_Addresses_Idn) FROM MP_Addresses";
                int iIdn;
                int.TryParse(Get_SingleValue(sSql), out iIdn);
                return iIdn;
            }
            return NOT_EXIST;
        }
        //------------------------------------------------------------------------
        public bool UpdateAddress(SNMPAddress ad)
        {
		    // Any exception while building or running the update is appended to m_LastError and
		    // becomes a false return.
		    try
		    {
		        string sSql = "SELECT MP_Addresses_Idn FROM MP_Addresses WHERE MP_Addresses_Idn = " +
		            ad.Idn.ToString();
                int iIdn;
                int.TryParse(Get_SingleValue(sSql), out iIdn);
                // Writes the same columns as AddAddress, keyed by ad.Idn: Type as its integer, and
                // Other as NULL when it is NOT_EXIST.
                sSql = "UPDATE MP_Addresses SET AddressName = ?, Type = " + ((int)(ad.Type)).ToString() +
                    ", StartAddress = ?, EndAddress = ?, OtherIdn = ";
                if (ad.Other == NOT_EXIST)
                    sSql += "NULL";
                else
                    sSql += ad.Other.ToString();
                sSql += ", Timeout = " + ad.Timeout.ToString() +
                   ", AddrUserName = ?, LDAPServer = ?, AddrPassword = ?, Container = ?, SubContainers = " + (ad.SubContainers ? "1" : "0") +
                   " WHERE MP_Addresses_Idn = " + ad.Idn.ToString();
                // The value array follows the ? order: name, start, end, user, server, encrypted
                // password, container.
                return Execute_Param(sSql, new string[] { "AddressName", "StartAddress", "EndAddress", "AddrUserName",
                    "LDAPServer", "AddrPassword", "Container" },
                   new string[] { ad.Name, ad.Start, ad.End, ad.User, ad.Server, ad.EncryptedPassword, ad.Container });
            }
            catch (Exception ex)
            {
                // Appends to m_LastError instead of replacing it, so any earlier message stays in
                // front.
                m_LastError += Properties.Resources.Error_updating_MP_Addresses_Idn + ex.Message;
                return false;
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        public List<int> GetWMILoginsIds(int configId)
        {
            // Reads the Windows login keys linked to one config from MP_SNMP_Config_WLogins; the
            // config key is bound as a string parameter.
            string configField = "MP_SNMP_Config_Idn";
            string wLoginField = "MP_Windows_Login_Idn";
            string sSql = "SELECT " + wLoginField + " FROM MP_SNMP_Config_WLogins WHERE " + configField + " = ?";
            DataTable dt = Get_TableValues_Param(sSql, configField, configId.ToString());
            // No table or no rows gives an empty list, never null, so callers can iterate without
            // a null check.
            if (dt == null || dt.Rows.Count == 0)
            {
                return new List<int>();
            }
            else
            {
                List<int> loginIds = new List<int>();
                foreach (DataRow dr in dt.Rows)
                {
                    int wLoginId = dr.GetInt(wLoginField);
                    loginIds.Add(wLoginId);
                }
                return loginIds;
            }
        }

        //-------------------------------------------------------------------------
        public List<int> GetSNMPLoginsIds(int configId)
        {
            // Same as GetWMILoginsIds, but reads MP_SNMP_Logins_Idn from MP_SNMP_Config_Logins.
            string configField = "MP_SNMP_Config_Idn";
            string snmpLoginField = "MP_SNMP_Logins_Idn";
            string sSql = "SELECT " + snmpLoginField + " FROM MP_SNMP_Config_Logins WHERE " + configField + " = ?";
            DataTable dt = Get_TableValues_Param(sSql, configField, configId.ToString());
            if (dt == null || dt.Rows.Count == 0)
            {
                return new List<int>();
            }
            else
            {
                List<int> loginIds = new List<int>();
                foreach (DataRow dr in dt.Rows)
                {
                    int snmpLoginId = dr.GetInt(snmpLoginField);
                    loginIds.Add(snmpLoginId);
                }
                return loginIds;
            }
        }
        //----------------------------------------------------------------------------
		public bool DeleteAddress(SNMPAddress ad)
		{
			// Removal runs from links to the row: group memberships, then config links, then the
			// address itself. The first failing step returns false and leaves the earlier deletes
			// in place.
			if (DeleteAddressGroupMember(ad))
			{
				string sSql = "DELETE FROM MP_SNMP_Config_Addrs WHERE MP_Addresses_Idn = " + ad.Idn.ToString();
				if (!Execute_Statement(sSql))
					return false;
				sSql = "DELETE FROM MP_Addresses WHERE MP_Addresses_Idn = " + ad.Idn.ToString();
				return Execute_Statement(sSql);
			}
			return false;
		}
        //----------------------------------------------------------------------------
        public bool DeleteAddressGroupMember(SNMPAddress ad)
        {
            // Removes the address from every group at once, unlike the two-key overload further
            // down.
            string sSql = "DELETE FROM MP_Addresses_Groups WHERE MP_Addresses_Idn = " + ad.Idn.ToString();
            return Execute_Statement(sSql);
        }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Get all SNMPAddress entries in database
        /// </summary>
        /// <returns>SNMPAddress[]</returns>
        public SNMPAddress[] GetAllAddresses()
        {
            // Sorted by name, then type and bounds. An empty table gives null rather than an empty
            // array.
            string sSql = "SELECT * FROM MP_Addresses ORDER BY AddressName, Type, StartAddress, EndAddress";
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                SNMPAddress[] addresses = new SNMPAddress[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    addresses[i] = new SNMPAddress(dt.Rows[i]);
                return addresses;
            }
            return null;
        }
        //---------------------------------------------------------------------------------
        /// <summary>
        /// Gets all SNMPAddress for given SNMPConfig
        /// </summary>
        /// <param name="cfg">SNMPConfig</param>
        /// <returns>SNMPAddressList</returns>
        public SNMPAddressList GetAddressesForConfig(SNMPConfig cfg)
        {
            // Selects addresses through the MP_SNMP_Config_Addrs link table. Unlike
            // GetAllAddresses, the result is an empty list when none are linked.
            string sSql = "SELECT * FROM MP_Addresses WHERE MP_Addresses_Idn IN " +
                "(SELECT MP_Addresses_Idn FROM MP_SNMP_Config_Addrs WHERE MP_SNMP_Config_Idn = " + cfg.Idn.ToString() + ")" +
                " ORDER BY Type, StartAddress, EndAddress";
            DataTable dt = Get_TableValues(sSql);
            SNMPAddressList list = new SNMPAddressList();
            if (dt != null && dt.Rows.Count > 0)
            {
                for(int i=0; i < dt.Rows.Count; i++)
                    list.Add(new SNMPAddress(dt.Rows[i]));
            }
            return list;
        }
        //--------------------------------------------------------------------
        public SNMPAddressGroupMember[] GetAddressGroupMembers(int iIdn)
        {
            // iIdn is a group key here: returns every membership row of that group, or null when
            // it has none.
            string sSql = "SELECT * FROM MP_Addresses_Groups WHERE MP_Addon_Groups_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                SNMPAddressGroupMember[] addresses = new SNMPAddressGroupMember[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    addresses[i] = new SNMPAddressGroupMember(dt.Rows[i]);
                return addresses;
            }
            return null;
        }
        //------------------------------------------------------------------
        public SNMPAddressGroupMember GetAddressGroupMember(int iIdn)
        {
            // iIdn is the membership row's own key here, not a group key.
            string sSql = "SELECT * FROM MP_Addresses_Groups WHERE MP_Addresses_Groups_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
                return new SNMPAddressGroupMember(dt.Rows[0]);
            return null;
        }
        //----------------------------------------------------------------------------
        public bool SetAddressGroupMember(SNMPAddressGroupMember am)
        {
            try
            {
                // A membership found by its own key goes to UpdateAddressGroupMember.
                SNMPAddressGroupMember ag = GetAddressGroupMember(am.Idn);
                if (ag == null)
                {
                    // With no row for am.Idn, the group and address pair decides. A value that
                    // converts to an integer means the pair is already stored, and true is
                    // returned without a write. An exception from the lookup or the conversion
                    // lands in the empty catch.
                    string sSql = "SELECT MP_Addresses_Groups_Idn FROM MP_Addresses_Groups WHERE MP_Addon_Groups_Idn = " +
                        am.Group.ToString() + " AND MP_Addresses_Idn = " + am.Address.ToString();
                    int iGroup = Convert.ToInt32(Get_SingleValue(sSql));
                    return true;
                }
                return UpdateAddressGroupMember(am);
            }
            catch
            {
            }
            {
                // Runs only after an exception in the try, since every other path there returns.
                // It adds the pair, which first deletes any existing copy.
                return AddAddressGroupMember(am);
            }
      }
        //------------------------------------------------------------------
        public bool AddAddressGroupMember(SNMPAddressGroupMember gm)
        {
            // Uses only Group and Address; gm.Idn plays no part in the insert.
            return AddAddressGroupMember(gm.Group, gm.Address);
        }
        #region Address Group Methods
        /// <summary>
        /// Deletes the link between one scanner and one group in MP_AC_Groups_MemsRS.
        /// </summary>
        public bool DeleteRemoteScannerGroupMember(int iGroup, int iScanner)
        {
            string sSql = "DELETE FROM MP_AC_Groups_MemsRS WHERE MP_SNMP_Scanners_IDn = " + iScanner.ToString() +
               " AND MP_AddOn_Groups_Idn = " + iGroup.ToString();
            return Execute_Statement(sSql);
        }
        /// <summary>
        /// Removes one address from one group and leaves its other memberships.
        /// </summary>
        public bool DeleteAddressGroupMember(int iGroup, int iAddress)
        {
            string sSql = "DELETE FROM MP_Addresses_Groups WHERE MP_Addresses_Idn = " + iAddress.ToString() +
               " AND MP_AddOn_Groups_Idn = " + iGroup.ToString();
            return Execute_Statement(sSql);
        }
        /// <summary>
        /// Deleting the pair first keeps the group from holding the same address twice; the insert
        /// then adds exactly one row for it.
        /// </summary>
        public bool AddAddressGroupMember(int iGroup, int iAddress)
        {
            DeleteAddressGroupMember(iGroup, iAddress);
            string sSql = "";
            if (IsOracle)
                sSql = "INSERT INTO MP_Addresses_Groups(MP_Addresses_Groups_Idn, ";
            else
                sSql = "INSERT INTO MP_Addresses_Groups(";
            sSql += "MP_Addon_Groups_Idn, MP_Addresses_Idn) VALUES(";
            if (IsOracle)
                sSql += " 0, ";
            sSql += iGroup.ToString() + ", " + iAddress.ToString() + ")";
            return Execute_Statement(sSql);
        }
        //---------------------------------------------------------
        public bool UpdateAddressGroupMember(SNMPAddressGroupMember gm)
        {
            try
            {
                // An exception from this key check or from the update below is appended to
                // m_LastError and returns false.
                string sSql = "SELECT * FROM MP_Addresses_Groups WHERE MP_Addresses_Groups_Idn = " + gm.Idn.ToString();
                int iIdn = Convert.ToInt32(Get_SingleValue(sSql));
                // Rewrites both the group and the address of the membership row named by gm.Idn.
                sSql = "UPDATE MP_Addresses_Groups SET MP_Addon_Groups_Idn = " + gm.Group.ToString() +
                      ", MP_Addresses_Idn = " + gm.Address.ToString() + " WHERE MP_Addresses_Groups_Idn = " + gm.Idn.ToString();
                return Execute_Statement(sSql);
            }
            catch (Exception ex)
            {
                m_LastError += Properties.Resources.Error_checking_MP_Addresses + ex.Message;
                return false;
            }
        }
       #endregion 
        //==================================================================================
        #region MIB Entries- OIDS
        public bool SetMibEntry(MibEntry entry)
        {
            // Entries with a key are looked up first. NOT_EXIST, or any exception during the
            // lookup, leads to the insert at the end.
            if (entry.Idn != NOT_EXIST)
            {
                try
                {
                    string sSql = "SELECT MP_SNMP_OIDS_Idn FROM MP_SNMP_OIDS WHERE MP_SNMP_OIDS_Idn = " + entry.Idn.ToString();
                    string sIdn = Get_SingleValue(sSql);
                    // No value back means the key is absent in this database, so the entry is
                    // inserted as new.
                    if (sIdn == null || sIdn.Length == 0)
                        return InsertMibEntry(entry);
                    int iIdn = Convert.ToInt32(sIdn);
                    // An existing key updates that row in place, keeping its key.
                    return UpdateMibEntry(entry);
                }
                catch
                {
                }
            }
            // Also reached after the empty catch swallows an exception from the lookup or the
            // update above.
            return InsertMibEntry(entry);
        }
        //------------------------------------------------------------
        public bool UpdateMibEntry(MibEntry entry)
        {
            // Access, NodeType and Status go in as enum integers; the thirteen text columns are
            // bound in the order of the ? marks.
            string sSql = "UPDATE MP_SNMP_OIDS SET AccessA = " + ((int)(entry.Access)).ToString() +
                ", Augments = ?, ComposedSyntax = ?, " +
               " DefVal = ?, Description = ?, MibIndex = ?, Module = ?, Name = ?, NodeType = " + ((int)(entry.NodeType)).ToString() + ", " +
               " Notifications = ?, Objects = ?, OID = ?, Status = " + ((int)(entry.Status)).ToString() +
               ", Syntax = ?, Units = ?, " +
               " ValueType = ? WHERE MP_SNMP_OIDS_Idn = " + entry.Idn.ToString();
            // ValueType is stored as the string from MibEntry.GetValType, not as the enum's
            // integer.
            string sValType = MibEntry.GetValType(entry.ValueType);
            // entry.Index fills the MibIndex column and entry.Oid the OID column. Both arrays must
            // keep this order to line up with the ? marks.
            return Execute_Param(sSql, new string[] {"Augments", "ComposedSyntax", "DefVal", "Description", "MibIndex", "Module",
                        "Name", "Notifications", "Objects", "OID", "Syntax", "Units", "ValueType"},
                new string[] { entry.Augments, entry.ComposedSyntax, entry.DefVal, entry.Description, entry.Index, entry.Module,
                       entry.Name, entry.Notifications, entry.Objects, entry.Oid, entry.Syntax, entry.Units, sValType });
        }
        //----------------------------------------------------------------
        public bool InsertMibEntry(MibEntry entry)
        {
            // Inserts a new OID row with the same columns as UpdateMibEntry; nothing here checks
            // for an OID already present.
            string sSql = "INSERT INTO MP_SNMP_OIDS(";
            if (IsOracle)
                sSql += "MP_SNMP_OIDS_Idn, ";
            sSql += "AccessA, Augments, ComposedSyntax, DefVal, Description, MibIndex, Module, Name, NodeType, Notifications, Objects, " +
                " OID, Status, Syntax, Units, ValueType) VALUES (";
            if (IsOracle)
                sSql += " 0, ";
            string sValType = MibEntry.GetValType(entry.ValueType);
            // The inline values sit at the positions of AccessA, NodeType and Status in the column
            // list, so the ? marks in between line up with the same arrays UpdateMibEntry uses.
            sSql += ((int)(entry.Access)).ToString() + ", ?, ?, ?, ?, ?, ?, ?, " + ((int)(entry.NodeType)).ToString() + ", ?, ?, " +
                " ?, " + ((int)(entry.Status)).ToString() + ", ?, ?, ?)";
            return Execute_Param(sSql, new string[] {"Augments", "ComposedSyntax", "DefVal", "Description", "MibIndex", "Module",
                        "Name", "Notifications", "Objects", "OID", "Syntax", "Units", "ValueType"},
                new string[] { entry.Augments, entry.ComposedSyntax, entry.DefVal, entry.Description, entry.Index, entry.Module,
                       entry.Name, entry.Notifications, entry.Objects, entry.Oid, entry.Syntax, entry.Units, sValType });
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Gets all MibEntry
        /// </summary>
        /// <returns>MibEntry[]</returns>
        public MibEntry[] GetAllMibEntries()
        {
            // All entries ordered by the OID column, or null when the table is empty;
            // ExportMibData serializes exactly this set.
            string sSql = "SELECT * FROM MP_SNMP_OIDS ORDER BY OID";
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                MibEntry[] entries = new MibEntry[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    entries[i] = new MibEntry(dt.Rows[i]);
                return entries;
            }
            return null;
        }
        //----------------------------------------------------------
        /// <summary>
        /// Gets MibEntries that are part of the SNMPConfig
        /// </summary>
        /// <param name="cfg">SNMPConfig</param>
        /// <returns>MibEntryList</returns>
        public MibEntryList GetMibEntriesForConfig(SNMPConfig cfg)
        {
            // Entries linked to the config through MP_SNMP_Config_OIDs; an empty list when none
            // are linked.
            string sSql = "SELECT * FROM MP_SNMP_OIDS WHERE MP_SNMP_OIDS_Idn IN " +
                "(SELECT MP_SNMP_OIDS_Idn FROM MP_SNMP_Config_OIDs WHERE MP_SNMP_Config_Idn = " + cfg.Idn.ToString() + ")";
            DataTable dt = Get_TableValues(sSql);
            MibEntryList list = new MibEntryList();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                    list.Add(new MibEntry(dt.Rows[i]));
            }
            return list;
        }
        //--------------------------------------------------------------
        public OID_Addon_GroupList GetMibGroupsForConfig(SNMPConfig cfg)
        {
            // OID groups linked to the config through MP_SNMP_Config_OIDGr, read from
            // MP_Addon_Groups; an empty list when none are linked.
            string sSql = "SELECT * FROM MP_Addon_Groups WHERE MP_AddOn_Groups_Idn IN " +
                "(SELECT MP_AddOn_Groups_Idn FROM MP_SNMP_Config_OIDGr WHERE MP_SNMP_Config_Idn = " + cfg.Idn.ToString() + ")";
            DataTable dt = Get_TableValues(sSql);
            OID_Addon_GroupList list = new OID_Addon_GroupList();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                    list.Add(new OID_Addon_Group(dt.Rows[i]));
            }
            return list;
        }
        //----------------------------------------------------------------
        public OID_Addon_Group GetMibGroup(string sName)
        {
            // Looks the name up through the base class among groups of the OID_SCANNER product and
            // wraps the result; null when absent.
            Addon_Group group = GetGroup(sName, Addon_Group.PRODUCT.OID_SCANNER);
            if (group == null)
                return null;
            return new OID_Addon_Group(group);
        }
        //------------------------------------------------------------------
        public MibEntry GetMibEntry(string sOid)
        {
            // Exact match on the OID text; returns the first row or null.
            string sSql = "SELECT * FROM MP_SNMP_OIDS WHERE OID = ?";
            DataTable dt = Get_TableValues_Param(sSql, "OID", sOid);
            if( dt == null || dt.Rows.Count == 0 )
                return null;
            return new MibEntry(dt.Rows[0]);
        }
        //---------------------------------------------------------------------
        public MibEntry GetMibEntry(int iIdn)
        {
            string sSql = "SELECT * FROM MP_SNMP_OIDS WHERE MP_SNMP_OIDS_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            return new MibEntry(dt.Rows[0]);
        }
        #endregion
        //========================================================================================
        public bool DeleteSNMPGroupMember(int iGroup, int iConfig)
        {
            // Removes one config from one group in MP_SNMP_Config_Groups.
            string sSql = "DELETE FROM MP_SNMP_Config_Groups WHERE MP_SNMP_Config_Idn = " + iConfig.ToString() +
                " AND MP_Addon_Groups_Idn = " + iGroup.ToString();
            return Execute_Statement(sSql);
        }
        //----------------------------------------------------------------------
        public bool DeleteSNMPGroupMemberByConfig(int iConfig)
        {
            // Removes every group membership of a config; DeleteSNMPConfig calls it before
            // deleting the config row.
            string sSql = "DELETE FROM MP_SNMP_Config_Groups WHERE MP_SNMP_Config_Idn = " + iConfig.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------------------------
        public bool AddSNMPConfigGroupMember(int iGroup, int iConfig)
        {
            // Delete-then-insert keeps the config in the group exactly once.
            DeleteSNMPGroupMember(iGroup, iConfig);
            string sSql = "INSERT INTO MP_SNMP_Config_Groups(MP_SNMP_Config_Idn, MP_Addon_Groups_Idn) VALUES (" +
                iConfig.ToString() + ", " + iGroup.ToString() + ")";
			if (IsOracle)
				sSql = "INSERT INTO MP_SNMP_Config_Groups(MP_SNMP_Config_Groups_Idn, MP_SNMP_Config_Idn, MP_Addon_Groups_Idn) VALUES (0, " +
                iConfig.ToString() + ", " + iGroup.ToString() + ")";
            return Execute_Statement(sSql);
        }
        #region SNMPConfig
        //==============================================================================
        public bool DeleteSNMPConfig(SNMPConfig cfg)
        {
            // Each link table of the config is cleared before the config row, in this order:
            // addresses, SNMP logins, Windows logins, OIDs, config groups, OID groups, WMI groups,
            // scanners. A failure returns false at once, and the earlier deletions stay.
            if( !DeleteAddressesForConfig(cfg.Idn))
                return false;
            if( !DeleteLoginSettingsForConfig(cfg.Idn))
                return false;
            if (!DeleteWindowsLoginSettingsForConfig(cfg.Idn))
                return false;
            if (!DeleteMibEntriesForConfig(cfg.Idn))
                return false;
            if (!DeleteSNMPGroupMemberByConfig(cfg.Idn))
                return false;
            if (!DeleteOIDGroupsForConfig(cfg.Idn))
                return false;
            if (!DeleteWMIGroupsForConfig(cfg.Idn))
                return false;
            if( !DeleteRemoteScannersForConfig(cfg.Idn))
                return false;
            // The config row goes last, after every table that refers to it has been cleared.
            string sSql = "DELETE FROM MP_SNMP_Config WHERE MP_SNMP_Config_Idn = " + cfg.Idn.ToString();
            return Execute_Statement(sSql);
        }
        //---------------------------------------------------------------------------
        public bool DeleteWindowsLoginSettingsForConfig(int iConfigIdn)
        {
            // Clears every Windows login link of the config.
            string sSql = "DELETE FROM MP_SNMP_Config_WLogins WHERE MP_SNMP_Config_Idn = "
                + iConfigIdn.ToString();
            return Execute_Statement(sSql);
        }
        //---------------------------------------------------------------------
        public bool DeleteWindowsLoginSettingsForConfig(int iConfigIdn,
            int iWLoginIdn)
        {
            // Clears the link to one Windows login and leaves the config's other logins.
            string sSql = "DELETE FROM MP_SNMP_Config_WLogins WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_Windows_Login_Idn = " + iWLoginIdn.ToString();
            return Execute_Statement(sSql);
        }
        //--------------------------------------------------------
        public bool AddLoginSettingsForConfig(int iCfgIdn, int iLoginsIdn)
        {
            // Places the new login after those already linked by asking for the next run order.
            return AddLoginSettingsForConfig(iCfgIdn, iLoginsIdn, GetNextLoginSettingsRunOrderForConfig(iCfgIdn));
        }
        //-----------------------------------------------------------------
        public bool AddLoginSettingsForConfig(int iCfgIdn, int iLoginsIdn, int iRunOrder)
        {
            // An existing config and login pair returns true and keeps its stored RunOrder, so
            // iRunOrder applies only to new links.
            string sSql = "SELECT * FROM MP_SNMP_Config_Logins WHERE MP_SNMP_Config_Idn = " + iCfgIdn.ToString() +
                " AND MP_SNMP_Logins_Idn = " + iLoginsIdn.ToString();
            string sIdn = Get_SingleValue(sSql);
            if (sIdn != null && sIdn.Length > 0)
                return true;
            // The run order is stored exactly as given, with no renumbering of other rows.
            sSql = "INSERT INTO MP_SNMP_Config_Logins(MP_SNMP_Config_Idn, MP_SNMP_Logins_Idn, RunOrder) VALUES (" +
                iCfgIdn.ToString() + ", " + iLoginsIdn.ToString() + ", " + iRunOrder.ToString() + ")";
			if (IsOracle)
				sSql = "INSERT INTO MP_SNMP_Config_Logins(MP_SNMP_Config_Logins_Idn, MP_SNMP_Config_Idn, MP_SNMP_Logins_Idn, RunOrder) VALUES " +
                "(0, " + iCfgIdn.ToString() + ", " + iLoginsIdn.ToString() + ", " + iRunOrder.ToString() + ")";
                
            return Execute_Statement(sSql);
        }
        //-----------------------------------------------------------------
        public bool AddSNMPConfig(SNMPConfig cfg)
        {
            // Booleans are stored as 1 or 0 and ConfigType as its integer. Only ConfigName,
            // Description and ProductName go through ? parameters, with Product written as its
            // ToString text.
            string sSql = "INSERT INTO MP_SNMP_Config(ConfigName, Description, AddIpOnly, AddSNMPOnly, ConfigType, ProductName, " +
                "AvailableClients, AutoDistribute, HourToStart, MinutesTilNext, ConTimeout) VALUES (?, ?, " + 
                (cfg.AddIpOnly ? 1 : 0).ToString()+ ", " + (cfg.AddSNMPOnly ? 1 : 0).ToString() + ", " +
                ((int)(cfg.ConfigType)).ToString() + ", ?, " +
				(cfg.AvailableToClients ? 1 : 0).ToString() + ", " + (cfg.AutoDistribute ? 1 : 0).ToString() + ", " +
				cfg.HourToStart.ToString() + ", " + cfg.MinutesTilNext.ToString() + ", " + cfg.Timeout.ToString() + ")"; 
				// The Oracle form repeats the same values with 0 for the key column.
				if (IsOracle)
					sSql = "INSERT INTO MP_SNMP_Config(MP_SNMP_Config_Idn, ConfigName, Description, AddIpOnly, AddSNMPOnly, ConfigType, ProductName, AvailableClients, " +
                    "AutoDistribute, HourToStart, MinutesTilNext, ConTimeout) VALUES " +
					"(0, ?, ?, " + (cfg.AddIpOnly ? 1 : 0).ToString()+ ", " + (cfg.AddSNMPOnly ? 1 : 0).ToString() + ", " +
					((int)(cfg.ConfigType)).ToString() + ", ?, " +
					(cfg.AvailableToClients ? 1 : 0).ToString() + ", " + (cfg.AutoDistribute ? 1 : 0).ToString() + ", " +
					cfg.HourToStart.ToString() + ", " + cfg.MinutesTilNext.ToString() + ", " + cfg.Timeout.ToString() + ")"; 
	            if (Execute_Param(sSql, new string[] { "ConfigName", "Description", "ProductName" },
                    new string[] { cfg.Name, cfg.Description, cfg.Product.ToString() }))
                {
                    // The new key is found by reading the config back by name, so that name must
                    // be unique for the right row to come back.
                    SNMPConfig cfg1 = GetSNMPConfig(cfg.Name);
                    if (cfg1 != null)
                    {
                        // Idn is set on the caller's object, so later calls such as
                        // UpdateSNMPConfig can address the stored row.
                        cfg.Idn = cfg1.Idn;
                        if (cfg.Addresses != null)
                        {
                            // Every list is linked regardless of ConfigType, unlike
                            // UpdateSNMPConfig. The first link that fails returns false, leaving
                            // the config row and the earlier links stored.
                            for(int i=0; i < cfg.Addresses.Count; i++)
                            {
                                if (!AddAddressForConfig(cfg.Idn, cfg.Addresses[i].Idn))
                                    return false;
                            }
                        }
                        if (cfg.Logins != null)
                        {
                            for (int i = 0; i < cfg.Logins.Count; i++)
                            {
                                // SNMP logins get their list index as RunOrder: the first in
                                // cfg.Logins gets 0, the second 1, and so on.
                                if (!AddLoginSettingsForConfig(cfg.Idn, cfg.Logins[i].Idn, i))
                                    return false;
                            }
                        }
                        if( cfg.WLogins != null )
                        {
                            // Windows logins use the overload that computes the next RunOrder from
                            // what is already stored.
                            for (int i = 0; i < cfg.WLogins.Count; i++)
                                if (!AddWindowsLoginSettingsForConfig(cfg.Idn, cfg.WLogins[i].Idn))
                                    return false;
                        }
                        if (cfg.MibEntries != null)
                        {
                            for (int i = 0; i < cfg.MibEntries.Count; i++)
                            {
                                if (!AddMibEntryForConfig(cfg.Idn, cfg.MibEntries[i].Idn))
                                    return false;
                            }
                        }
                        if (cfg.Groups != null)
                        {
                            for (int i = 0; i < cfg.Groups.Count; i++)
                            {
                                if (!AddOIDGroupForConfig(cfg.Idn, cfg.Groups[i].Idn))
                                    return false;
                            }
                        }
                        if (cfg.WMIGroups != null)
                        {
                            for (int i = 0; i < cfg.WMIGroups.Count; i++)
                            {
                                if (!AddWMIGroupForConfig(cfg.Idn, cfg.WMIGroups[i].Idn))
                                    return false;
                            }
                        }
                        if (cfg.Scanners != null)
                        {
                            for (int i = 0; i < cfg.Scanners.Count; i++)
                                if (!AddSNMPRemoteScannerForConfig(cfg.Idn, cfg.Scanners[i].Idn))
                                    return false;
                        }
                           
                    }
                        // Also reached when the read-back finds no config; no links are then
                        // written, and true reflects only the main insert.
                        return true;
                }
                return false;
        }
        //-----------------------------------------------------------------
        public bool AddWindowsLoginSettingsForConfig(int iCfgIdn, int iLoginsIdn)
        {
            // RunOrder is one past the highest already stored for the config, or 0 if that read
            // throws.
            return AddWindowsLoginSettingsForConfig(iCfgIdn, iLoginsIdn, GetNextWindowsLoginSettingsRunOrderForConfig(iCfgIdn ) );
        }
        //--------------------------------------------------------------------
        public bool AddWindowsLoginSettingsForConfig(int iCfgIdn, int iLoginsIdn, int iRunOrder)
        {
            // As with SNMP logins, an existing pair returns true and keeps its stored order.
            string sSql = "SELECT * FROM MP_SNMP_Config_WLogins WHERE MP_SNMP_Config_Idn = " + iCfgIdn.ToString() +
                " AND MP_Windows_Login_Idn = " + iLoginsIdn.ToString();
            string sIdn = Get_SingleValue(sSql);
            if (sIdn != null && sIdn.Length > 0)
                return true;
            sSql = "INSERT INTO MP_SNMP_Config_WLogins(MP_SNMP_Config_Idn, MP_Windows_Login_Idn, RunOrder) VALUES (" +
                iCfgIdn.ToString() + ", " + iLoginsIdn.ToString() + ", " + iRunOrder.ToString() + ")";
			if (IsOracle)
				sSql = "INSERT INTO MP_SNMP_Config_WLogins(MP_SNMP_Config_WLogins_Idn, MP_SNMP_Config_Idn, MP_Windows_Login_Idn, RunOrder) VALUES " +
                "(0, " + iCfgIdn.ToString() + ", " + iLoginsIdn.ToString() + ", " + iRunOrder.ToString() + ")";
                
            return Execute_Statement(sSql);
        }
        #region UPDATE
        //--------------------------------------------------------------------
        public bool UpdateSNMPConfig(SNMPConfig cfg)
        {
            // ConfigType is not among the columns written, so the row keeps the type it was
            // inserted with. The type on cfg still decides which links are rebuilt below.
            string sSql = "UPDATE MP_SNMP_Config SET ConfigName = ?, Description = ?, AddIpOnly = " + (cfg.AddIpOnly ? 1 : 0).ToString() +
                ", AddSNMPOnly = " + (cfg.AddSNMPOnly ? 1 : 0).ToString() + ", ProductName = ?, AvailableClients = " +
                (cfg.AvailableToClients ? 1 : 0).ToString() + ", AutoDistribute = " + (cfg.AutoDistribute ? 1 : 0).ToString() +
                ", HourToStart = " + cfg.HourToStart.ToString() + ", MinutesTilNext = " + cfg.MinutesTilNext.ToString() +
                ", ConTimeout = " + cfg.Timeout.ToString() + 
                " WHERE MP_SNMP_Config_Idn = " + cfg.Idn.ToString();
            if (Execute_Param(sSql, new string[] { "ConfigName", "Description", "ProductName" },
                new string[] { cfg.Name, cfg.Description, cfg.Product.ToString() }))
            {
                // Links are replaced, not merged: each set is deleted and then re-added from cfg.
                // Any failure returns false with that set partly rebuilt.
                if (!DeleteAddressesForConfig(cfg.Idn))
                    return false;
                if (cfg.Addresses != null)
                {
                    for (int i = 0; i < cfg.Addresses.Count; i++)
                    {
                        if( !AddAddressForConfig(cfg.Idn, cfg.Addresses[i].Idn))
                            return false;
                    }
                }
                // Both login sets are cleared for every type, and only the set matching ConfigType
                // is added back. An SNMP config therefore ends with no Windows logins, and a WMI
                // config with no SNMP logins.
                if( !DeleteLoginSettingsForConfig(cfg.Idn))
                    return false;
                if (!DeleteWindowsLoginSettingsForConfig(cfg.Idn))
                    return false;
                if (cfg.ConfigType == SNMPConfig.CONFIGTYPE.SNMP)
                {
                    if (cfg.Logins != null)
                    {
                        for (int i = 0; i < cfg.Logins.Count; i++)
                        {
                            // RunOrder again follows list position, so the order in cfg.Logins
                            // becomes the stored order.
                            if (!AddLoginSettingsForConfig(cfg.Idn, cfg.Logins[i].Idn, i))
                                return false;
                        }
                    }
                }
                else if (cfg.ConfigType == SNMPConfig.CONFIGTYPE.WMI)
                {
                    if (cfg.WLogins != null)
                    {
                        for (int i = 0; i < cfg.WLogins.Count; i++)
                        {
                            if (!AddWindowsLoginSettingsForConfig(cfg.Idn, cfg.WLogins[i].Idn))
                                return false;
                        }
                    }
                }
                // MIB entries are rebuilt only for SNMP configs; configs of other types are left
                // with none.
                if( !DeleteMibEntriesForConfig(cfg.Idn))
                    return false;
                if (cfg.ConfigType == SNMPConfig.CONFIGTYPE.SNMP)
                {
                    if (cfg.MibEntries != null)
                    {
                        for (int i = 0; i < cfg.MibEntries.Count; i++)
                        {
                            if (!AddMibEntryForConfig(cfg.Idn, cfg.MibEntries[i].Idn))
                                return false;
                        }
                    }
                }
                // Both group sets are cleared; OID groups come back for SNMP configs and WMI
                // groups for WMI configs.
                if (!DeleteOIDGroupsForConfig(cfg.Idn))
                    return false;
                if (!DeleteWMIGroupsForConfig(cfg.Idn))
                    return false;
                if (cfg.ConfigType == SNMPConfig.CONFIGTYPE.SNMP)
                {
                    if (cfg.Groups != null)
                    {
                        for (int i = 0; i < cfg.Groups.Count; i++)
                        {
                            if (!AddOIDGroupForConfig(cfg.Idn, cfg.Groups[i].Idn))
                                return false;
                        }
                    }
                }
                else if( cfg.ConfigType == SNMPConfig.CONFIGTYPE.WMI)
                {
                    if (cfg.WMIGroups != null)
                    {
                        for (int i = 0; i < cfg.WMIGroups.Count; i++)
                        {
                            if (!AddWMIGroupForConfig(cfg.Idn, cfg.WMIGroups[i].Idn))
                                return false;
                        }
                    }
                }
                // Scanners are rebuilt for any config type.
                if( !DeleteRemoteScannersForConfig(cfg.Idn))
                    return false;
                if (cfg.Scanners != null)
                {
                    for (int i = 0; i < cfg.Scanners.Count; i++)
                    {
                        if (!AddSNMPRemoteScannerForConfig(cfg.Idn, cfg.Scanners[i].Idn))
                            return false;
                    }
                }
                return true;

            }
            return false;
        }
        #endregion
        //---------------------------------------------------------------------------
        public bool DeleteMibEntriesForConfig(int iConfigIdn)
        {
            // Clears every OID link of the config in one statement.
            string sSql = "DELETE FROM MP_SNMP_Config_OIDs WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------------
        public bool DeleteMibEntryForConfig(int iConfigIdn, int iMibIdn)
        {
            string sSql = "DELETE FROM MP_SNMP_Config_OIDs WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_SNMP_OIDS_Idn = " + iMibIdn.ToString();
            return Execute_Statement(sSql);
        }
        //----------------------------------------------------------------------
        public bool DeleteAddressesForConfig(int iConfigIdn)
        {
            // Clears every address link of the config; addresses themselves stay in MP_Addresses.
            string sSql = "DELETE FROM MP_SNMP_Config_Addrs WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------------
        public bool DeleteAddressForConfig(int iConfigIdn, int iAddr)
        {
            string sSql = "DELETE FROM MP_SNMP_Config_Addrs WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_Addresses_Idn = " + iAddr.ToString();
            return Execute_Statement(sSql);
        }
        //---------------------------------------------------------------------
        public bool DeleteLoginSettingsForConfig(int iConfigIdn)
        {
            // Clears every SNMP login link of the config; UpdateSNMPConfig calls this before
            // re-adding logins with fresh run orders.
            string sSql = "DELETE FROM MP_SNMP_Config_Logins WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString();
            return Execute_Statement(sSql);
        }
        //----------------------------------------------------------------
        public bool DeleteLoginSettingsForConfig(int iConfigIdn, int iLoginIdn)
        {
            string sSql = "DELETE FROM MP_SNMP_Config_Logins WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString()
                + " AND MP_SNMP_Logins_Idn = "  + iLoginIdn.ToString();
            return Execute_Statement(sSql);
        }
        //----------------------------------------------------------------
        public bool AddMibEntryForConfig(int iConfigIdn, int iMibIdn)
        {
            // Unlike AddAddressForConfig, no check for an existing pair is made before the insert.
            string sSql = "INSERT INTO MP_SNMP_Config_OIDs(MP_SNMP_Config_Idn, MP_SNMP_OIDS_Idn) VALUES(" +
                iConfigIdn.ToString() + ", " + iMibIdn.ToString() + ")";
			if (IsOracle)
				sSql =  "INSERT INTO MP_SNMP_Config_OIDs(MP_SNMP_Config_OIDs_Idn, MP_SNMP_Config_Idn, MP_SNMP_OIDS_Idn) VALUES(0, " +
                iConfigIdn.ToString() + ", " + iMibIdn.ToString() + ")";
                
            return Execute_Statement(sSql);
        }
        //----------------------------
        public bool AddAddressForConfig(int iConfigIdn, int iAddrIdn)
        {
            // An existing pair returns true without inserting, so repeated calls leave one link.
            string sSql = "SELECT * FROM MP_SNMP_Config_Addrs WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_Addresses_Idn = " + iAddrIdn.ToString();
            string sVal = Get_SingleValue(sSql);
            if (sVal == null || sVal.Length == 0)
            {
            sSql = "INSERT INTO MP_SNMP_Config_Addrs(MP_SNMP_Config_Idn, MP_Addresses_Idn) VALUES (" +
                iConfigIdn.ToString() + ", " + iAddrIdn.ToString() + ")";
				if (IsOracle)
			        sSql = "INSERT INTO MP_SNMP_Config_Addrs(MP_SNMP_Config_Addrs_Idn, MP_SNMP_Config_Idn, MP_Addresses_Idn) VALUES (0, " +
                    iConfigIdn.ToString() + ", " + iAddrIdn.ToString() + ")";
                    
	            return Execute_Statement(sSql);
            }
            else
                return true;
        }
        //-------------------------------------------------------------
        public int GetNextLoginSettingsRunOrderForConfig(int iCfgIdn)
        {
            // Starts at 0, and stays 0 if the read or the conversion throws. With stored orders 0,
            // 1 and 2, the result is 3.
            int iRun = 0;
            string sSql = "SELECT MAX(RunOrder) FROM MP_SNMP_Config_Logins WHERE MP_SNMP_Config_Idn = " + 
                iCfgIdn.ToString();
            try
            {
                iRun = Convert.ToInt32(Get_SingleValue(sSql)) + 1;
            }
            catch
            {
            }
            return iRun;
        }
        //-----------------------------------------------------------
        public int GetNextWindowsLoginSettingsRunOrderForConfig(int iCfgIdn)
        {
            // Same as the SNMP form, over MP_SNMP_Config_WLogins.
            int iRun = 0;
            string sSql = "SELECT MAX(RunOrder) FROM MP_SNMP_Config_WLogins WHERE MP_SNMP_Config_Idn = " +
                iCfgIdn.ToString();
            try
            {
                iRun = Convert.ToInt32(Get_SingleValue(sSql)) + 1;
            }
            catch
            {
            }
            return iRun;
        }
        //-------------------------------------------------------------------------
        /// <summary>
        /// Gets all SNMPConfig in database
        /// </summary>
        /// <returns>SNMPConfig[]</returns>
        public SNMPConfig[] GetAllSNMPConfigs()
        {
            // Configs sorted by name, each given this instance as its Database; null when none
            // exist.
            string sSql = "SELECT * FROM MP_SNMP_Config ORDER BY ConfigName";
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                SNMPConfig[] cfg = new SNMPConfig[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cfg[i] = new SNMPConfig(dt.Rows[i]);
                    cfg[i].Database = this;
                }
                return cfg;
            }
            return null;
        }
        //--------------------------------------
        public SNMPConfigGroupMember[] GetConfigsGroupMembers(int iIdn)
        {
            // iIdn is a group key: returns each config membership row of that group, or null.
            string sSql = "SELECT * FROM MP_SNMP_Config_Groups WHERE MP_Addon_Groups_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                SNMPConfigGroupMember[] cfgs = new SNMPConfigGroupMember[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    cfgs[i] = new SNMPConfigGroupMember(dt.Rows[i]);
                return cfgs;
            }
            return null;
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Gets SNMPConfig by name.
        /// </summary>
        /// <param name="sName">name of SNMPConfig</param>
        /// <returns>SNMPConfig</returns>
        public SNMPConfig GetSNMPConfig(string sName)
        {
            // First config with that name, given this instance as its Database; AddSNMPConfig
            // relies on this to learn a new config's key.
            string sSql = "SELECT * FROM MP_SNMP_Config WHERE ConfigName = ?";
            DataTable dt = Get_TableValues_Param(sSql, "ConfigName", sName);
            if(dt != null && dt.Rows.Count > 0)
            {
                SNMPConfig cfg = new SNMPConfig(dt.Rows[0]);
                cfg.Database = this;
                return cfg;
            }
            return null;
        }
        //------------------------------------------------------------------
		public SNMPConfig GetSNMPConfig(int iIdn)
		{
			// Same as the name lookup, but by key.
			string sSql = "SELECT * FROM MP_SNMP_Config WHERE MP_SNMP_Config_Idn = " + iIdn.ToString();
			DataTable dt = Get_TableValues(sSql);
			if(dt != null && dt.Rows.Count > 0)
			{
				SNMPConfig cfg = new SNMPConfig(dt.Rows[0]);
                cfg.Database = this;
                return cfg;
			}
			return null;
		}
        //------------------------------------------------------------------
        #endregion
        #region MibEntry import, export
        //-------------------------------------------------------------------------
        /// <summary>
        /// Xml Serialize all MibEntry and write to file
        /// </summary>
        /// <param name="sFile">fully qualified path to file to save to</param>
        /// <returns>true on success. Error gotten from GetLastError</returns>
        public bool ExportMibData(string sFile)
        {
            try
            {
                // When no entries exist, nothing is written and no file is created, yet true is
                // still returned.
                MibEntry[] entries = GetAllMibEntries();
                if (entries != null)
                {
                    System.Xml.Serialization.XmlSerializer xs = new XmlSerializer(typeof(MibEntry[]));
                    // The writer is closed only on the success path. An exception is caught below
                    // and returned as false, with its message in m_LastError.
                    TextWriter writer = new StreamWriter(sFile);
                    xs.Serialize(writer, entries);
                    writer.Close();
                }
                return true;

            }
            catch (Exception ex)
            {
                m_LastError = Properties.Resources.Error_in_ExportMibData + ex.Message;
                return false;
            }
        }
        //------------------------------------------------------------
        /// <summary>
        /// Read Xml serialized data of MibEntry and inserts into database
        /// </summary>
        /// <param name="sFile">fully qualified path to file to import</param>
        /// <returns>true on success</returns>
        public bool ImportMibData(string sFile)
        {
            try
            {
                // Reads an array of MibEntry from XML and saves each one through SetMibEntry.
                System.Xml.Serialization.XmlSerializer xs = new XmlSerializer(typeof(MibEntry[]));
                // FileMode.Open throws when the file is missing, which ends in the catch below.
                FileStream fs = new FileStream(sFile, FileMode.Open);
                MibEntry[] importedEntries = (MibEntry[])xs.Deserialize(fs);
                fs.Close();
                if (importedEntries != null)
                {
                    // Each entry keeps the key it carried in the file. SetMibEntry updates the row
                    // with that key if this database has it and inserts otherwise; the result of
                    // each save is not checked.
                    for (int i = 0; i < importedEntries.Length; i++)
                        SetMibEntry(importedEntries[i]);
                }
                return true;

            }
            catch (Exception ex)
            {
                m_LastError = Properties.Resources.Error_in_ImportMibData + ex.Message;
                return false;
            }
        }
        #endregion
        #region Remote Scanners
        /// <summary>
        /// Add Remote scanners to groups.
        /// </summary>
        /// <param name="iGroup">SNMP_Group idn</param>
        /// <param name="iScanner">MP_SNMP_Scanners idn</param>
        /// <returns></returns>
        public bool AddSNMPRemoteScannerGroupMember(int iGroup, int iScanner)
        {
            // Delete-then-insert keeps one link per scanner and group.
            DeleteRemoteScannerGroupMember(iGroup, iScanner);
            string sSql = "INSERT INTO MP_AC_Groups_MemsRS(MP_SNMP_Scanners_Idn, MP_Addon_Groups_Idn) VALUES (" +
                iScanner.ToString() + ", " + iGroup.ToString() + ")";
			if (IsOracle)
				sSql = "INSERT INTO MP_AC_Groups_MemsRS(MP_AC_Groups_MemsRS_Idn, MP_SNMP_Scanners_Idn, MP_Addon_Groups_Idn) VALUES " +
                "(0, " + iScanner.ToString() + ", " + iGroup.ToString() + ")";
            return Execute_Statement(sSql);
        }
        /// <summary>
        /// Used for OID Groups
        /// </summary>
        /// <param name="iGroup">Group Idn</param>
        /// <param name="sOID">OID string</param>
        /// <returns></returns>
        public bool AddSNMPOIDGroupMember(int iGroup, string sOID)
        {
            // Same delete-then-insert pattern for OID text members; the OID is bound as a
            // parameter in both statements.
            DeleteOIDGroupMember(iGroup, sOID);
            string sSql = "INSERT INTO MP_AC_Groups_MemsOID(OID, MP_Addon_Groups_Idn) VALUES (?, " +
                iGroup.ToString() + ")";
			if (IsOracle)
				sSql = "INSERT INTO MP_AC_Groups_MemsOID(MP_AC_Groups_MemsOID_Idn, OID, MP_Addon_Groups_Idn) VALUES " +
                "(0, ?, " + iGroup.ToString() + ")";
            return Execute_Param(sSql, "OID", sOID);
        }
        /// <summary>
        /// Delete OID Group Member
        /// </summary>
        /// <param name="iGroup">Group idn</param>
        /// <param name="sOID">OID string</param>
        /// <returns></returns>
        public bool DeleteOIDGroupMember(int iGroup, string sOID)
        {
            string sSql = "DELETE FROM MP_AC_Groups_MemsOID WHERE OID = ? AND MP_Addon_Groups_Idn = " + iGroup.ToString();
            return Execute_Param(sSql, "OID", sOID);
        }
        /// <summary>
        /// Gets SNMPOIDGroupMember by group idn
        /// </summary>
        /// <param name="iIdn">group idn</param>
        /// <returns>SNMPOIDGroupMember[]</returns>
        public SNMPOIDGroupMember[] GetSNMPOIDGroupMembers(int iIdn)
        {
            // Returns null, not an empty array, when the group has no OID members.
            string sSql = "SELECT * FROM MP_AC_Groups_MemsOID WHERE MP_Addon_Groups_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                SNMPOIDGroupMember[] scans = new SNMPOIDGroupMember[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    scans[i] = new SNMPOIDGroupMember(dt.Rows[i]);
                return scans;
            }
            return null;
        }
        /// <summary>
        /// Add OID Group for SNMPConfig
        /// </summary>
        /// <param name="iConfigIdn">SNMPConfig</param>
        /// <param name="iGroup">OID Group</param>
        /// <returns></returns>
        public bool AddOIDGroupForConfig(int iConfigIdn, int iGroup)
        {
            // An existing config and group link returns true without inserting.
            string sSql = "SELECT MP_SNMP_Config_OIDGr_Idn FROM MP_SNMP_Config_OIDGr WHERE MP_SNMP_Config_Idn = " +
                iConfigIdn.ToString() + " AND MP_AddOn_Groups_Idn = " + iGroup.ToString();
            string sVal = Get_SingleValue(sSql);
            if (sVal == null || sVal.Length == 0)
            {
                sSql = "INSERT INTO MP_SNMP_Config_OIDGr(MP_SNMP_Config_Idn, MP_AddOn_Groups_Idn) VALUES (" +
                    iConfigIdn.ToString() + ", " + iGroup.ToString() + ")";
				if (IsOracle)
					sSql = "INSERT INTO MP_SNMP_Config_OIDGr(MP_SNMP_Config_OIDGr_Idn, MP_SNMP_Config_Idn, MP_AddOn_Groups_Idn) VALUES (0, " +
                    iConfigIdn.ToString() + ", " + iGroup.ToString() + ")";
                    
                return Execute_Statement(sSql);
            }
            else
                return true;

        }
        //-------------------------------------------------------------------------
        public bool DeleteOIDGroupsForConfig(int iConfigIdn)
        {
            // Clears every OID group link of the config.
            string sSql = "DELETE FROM MP_SNMP_Config_OIDGr WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString();
            return Execute_Statement(sSql);
        }
       //-------------------------------------------------------------------------
        public bool DeleteRemoteScannersForConfig(int iConfigIdn)
        {
            // Clears every scanner link of the config; the scanner rows stay.
            string sSql = "DELETE FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------------
        public bool DeleteRemoteScannerForConfig(int iConfigIdn, int iScannerIdn)
        {
            string sSql = "DELETE FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_SNMP_Scanners_Idn = " + iScannerIdn.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------------
        public bool DeleteOIDGroupForConfig(int iConfigIdn, int iGroup)
        {
            string sSql = "DELETE FROM MP_SNMP_Config_OIDGr WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_AddOn_Groups_Idn = " + iGroup.ToString();
            return Execute_Statement(sSql);
        }
        //--------------------------------------------------------------
        /// <summary>
        /// Deletes Remote Scanner from the database along with its corresponding 
        /// SNMPConfigRemoteScanner objects
        /// </summary>
        /// <param name="iScannerIdn"></param>
        /// <returns></returns>
        public bool DeleteRemoteScanner(int iScannerIdn)
        {
            // Scanner-to-config links are deleted first, but their result is not checked. The
            // return value reflects only the delete of the scanner row.
            string sSql = "DELETE FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Scanners_Idn = " + iScannerIdn.ToString();
            Execute_Statement(sSql);
            sSql = "DELETE FROM MP_SNMP_Scanners WHERE MP_SNMP_Scanners_Idn = " + iScannerIdn.ToString();
            return Execute_Statement(sSql);
        }
        //===========================================================================================
        #endregion
        #region WMI
        //--------------------------------------------------------------
        /// <summary>
        /// Gets all WMI Classes in database
        /// </summary>
        /// <returns>WMIClass[]</returns>
        public WMIClass[] GetAllWMIClasses()
        {
            // All WMI classes by name, or null when none.
            string sSql = "SELECT * FROM MP_WMI_Class ORDER BY ClassName";
            DataTable dt = Get_TableValues(sSql);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            WMIClass[] clas = new WMIClass[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                clas[i] = new WMIClass(dt.Rows[i]);
            return clas;
        }
        //--------------------------------------------------------------
        /// <summary>
        /// Gets all WMIRule in database that are children of WMIClass
        /// </summary>
        /// <param name="wclass">WMIClass</param>
        /// <returns>WMIRule[]</returns>
        public WMIRule[] GetWMIRulesForClass(WMIClass wclass)
        {
            // Rules whose MP_WMI_Class_Idn is the class key, ordered by name; null when none.
            // DeleteWMIClass walks this list.
            string sSql = "SELECT * FROM MP_WMI_Rule WHERE MP_WMI_Class_Idn = " + wclass.Idn.ToString() + " ORDER BY RuleName";
            DataTable dt = Get_TableValues(sSql);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            WMIRule[] rules = new WMIRule[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                rules[i] = new WMIRule(dt.Rows[i]);
            return rules;
        }
        //---------------------------------------------------------------
        /// <summary>
        /// Gets all The WMIRules in database
        /// </summary>
        /// <returns>WMIRule[]</returns>
        public WMIRule[] GetAllWMIRules()
        {
            // All rules by name, or null when none; ExportWMIData serializes this set.
            string sSql = "SELECT * FROM MP_WMI_Rule ORDER BY RuleName";
            DataTable dt = Get_TableValues(sSql);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            WMIRule[] rules = new WMIRule[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                rules[i] = new WMIRule(dt.Rows[i]);
            return rules;
        }
        public WMIRule[] GetAllWMIRules(LDPRODUCT prod)
        {
            // Filters by the product's ToString text, the same form AddWMIRule and UpdateWMIRule
            // store.
            string sSql = "SELECT * FROM MP_WMI_Rule WHERE ProductName = ? ORDER BY RuleName";
            DataTable dt = Get_TableValues_Param(sSql, "ProductName", prod.ToString());
            if (dt == null || dt.Rows.Count == 0)
                return null;
            WMIRule[] rules = new WMIRule[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                rules[i] = new WMIRule(dt.Rows[i]);
            return rules;
        }
        public WMIRule[] GetAllWMIRulesExceptFiles(LDPRODUCT prod)
        {
            // Same as GetAllWMIRules(prod), but drops rules whose class has ClassName 'Files'.
            string sSql = "SELECT * FROM MP_WMI_Rule WHERE ProductName = ? AND MP_WMI_Class_Idn NOT IN" +
                " (SELECT MP_WMI_Class_Idn FROM MP_WMI_Class WHERE ClassName IN ('Files')) ORDER BY RuleName";
            DataTable dt = Get_TableValues_Param(sSql, "ProductName", prod.ToString());
            if (dt == null || dt.Rows.Count == 0)
                return null;
            WMIRule[] rules = new WMIRule[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                rules[i] = new WMIRule(dt.Rows[i]);
            return rules;
        }
        //----------------------------------------------------------
        /// <summary>
        /// Gets all WMIRuleField that are children of the WMIRule
        /// </summary>
        /// <param name="rule">the parent WMIRule of WMIRuleField desired</param>
        /// <returns>WMIRuleFieldList</returns>
        public WMIRuleFieldList GetWMIFieldsForRule(WMIRule rule)
        {
            // An exception and an empty result both yield null, so callers cannot tell an error
            // from a rule without fields.
            try
            {
                string sSql = "SELECT * FROM MP_WMI_RuleField WHERE MP_WMI_Rule_Idn = " + rule.Idn.ToString();
                DataTable dt = Get_TableValues(sSql);
                if (dt == null || dt.Rows.Count == 0)
                    return null;
                WMIRuleFieldList list = new WMIRuleFieldList();
                for (int i = 0; i < dt.Rows.Count; i++)
                    list.Add(new WMIRuleField(dt.Rows[i]));
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Gets all WMIRuleDirectory that are children of the WMIRule
        /// </summary>
        /// <param name="rule">the parent WMIRule of WMIRuleDirectory desired</param>
        /// <returns>List of WMIRuleDirectory</returns>
        public List<WMIRuleDirectory> GetWMIDirectoriesForRule(WMIRule rule)
        {
            // Returns null, not an empty list, when the rule has no directories.
            string sSql = "SELECT * FROM MP_WMI_RuleDirectory WHERE MP_WMI_Rule_Idn = " + rule.Idn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            List<WMIRuleDirectory> entries = new List<WMIRuleDirectory>();
            for (int i = 0; i < dt.Rows.Count; i++)
                entries.Add(new WMIRuleDirectory(dt.Rows[i]));
            return entries;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Gets WMIClass by name
        /// </summary>
        /// <param name="sName">name of WMIClass</param>
        /// <returns>WMIClass</returns>
        public WMIClass GetWMIClass(string sName)
        {
            // Exact match on ClassName; AddWMIClass and ImportWMIData use it to find an existing
            // class.
            string sSql = "SELECT * FROM MP_WMI_Class WHERE ClassName = ?";
            DataTable dt = Get_TableValues_Param(sSql, "ClassName", sName);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            return new WMIClass(dt.Rows[0]);
        }
        //---------------------------------------------------------
        /// <summary>
        /// Gets (WMIClass) the WMI "class" that the WMIRule contains information for
        /// </summary>
        /// <param name="iIdn">idn of the WMIClass to retrieve</param>
        /// <returns></returns>
        public WMIClass GetWMIClass(int iIdn)
        {
            // Any exception while reading is turned into null.
            try
            {
                string sSql = "SELECT * FROM MP_WMI_Class WHERE MP_WMI_Class_Idn = " + iIdn.ToString();
                DataTable dt = Get_TableValues(sSql);
                if (dt == null || dt.Rows.Count == 0)
                    return null;
                return new WMIClass(dt.Rows[0]);
            }
            catch (Exception)
            {
                return null;
            }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// Inserts a WMIClass into database. 
        /// </summary>
        /// <param name="wmic">WMIClass to insert</param>
        /// <returns>WMIClass if its inserted successfully, Use GetLastError to get error message on
        /// a null return value</returns>
        public WMIClass AddWMIClass(WMIClass wmic)
        {
            // Class names are kept unique by this check; a clash sets m_LastError from a format
            // resource and returns null.
            if (GetWMIClass(wmic.Name) != null)
            {
                m_LastError = String.Format(Properties.Resources.WMI_Class_of_name_already, wmic.Name);
                return null;
            }
            // SystemClass goes in as 1 or 0; ClassName and NameSpace are parameters, in that
            // order.
            string sSql = "INSERT INTO MP_WMI_Class(ClassName, SystemClass, NameSpace) VALUES(?, " +
                (wmic.System ? "1" : "0") + ", ?)";
			if (IsOracle)
				sSql = "INSERT INTO MP_WMI_Class(MP_WMI_Class_Idn, ClassName, SystemClass, NameSpace) VALUES(0, ?, " +
                (wmic.System ? "1" : "0") + ", ?)";
            // On success the class is read back by name, so the caller gets its new key.
            if (Execute_Param(sSql, new string[] { "ClassName", "Namespace" },
                new string[] { wmic.Name, wmic.Namespace }))
                return GetWMIClass(wmic.Name);
            return null;
        }
        //-------------------------------------------------------------------
        /// <summary>
        ///  Updates a WMIClass in database. 
        /// </summary>
        /// <param name="wmic">WMIClass to update</param>
        /// <returns>WMIClass if its updated successfully, Use GetLastError to get error message on
        /// a null return value</returns>
        public WMIClass UpdateWMIClass(WMIClass wmic)
        {
            // A class that was never saved cannot be updated; null is returned without touching
            // m_LastError.
            if (wmic.Idn == NOT_EXIST)
            {
                return null;
            }
            string sSql = "UPDATE MP_WMI_Class SET ClassName = ?, SystemClass = " + (wmic.System ? "1" : "0") +
                ", NameSpace = ? WHERE MP_WMI_Class_Idn = " + wmic.Idn.ToString();
            // Read back by the new name, so a rename returns the renamed row.
            if (Execute_Param(sSql, new string[] { "ClassName", "Namespace" },
                new string[] { wmic.Name, wmic.Namespace }))
                return GetWMIClass(wmic.Name);
            return null;
        }
        //----------------------------------------------------------------
        /// <summary>
        /// Gets WMIRule by name
        /// </summary>
        /// <param name="sName">name of rule to get</param>
        /// <returns>WMIRule</returns>
        public WMIRule GetWMIRule(string sName)
        {
            // Exact match on RuleName; the first row or null.
            string sSql = "SELECT * FROM MP_WMI_Rule WHERE RuleName = ?";
            DataTable dt = Get_TableValues_Param(sSql, "RuleName", sName);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            return new WMIRule(dt.Rows[0]);
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Gets WMIRule by idn
        /// </summary>
        /// <param name="iIdn">idn of WMIRule to get</param>
        /// <returns>Returns WMIRule</returns>
        public WMIRule GetWMIRule(int iIdn)
        {
            string sSql = "SELECT * FROM MP_WMI_Rule WHERE MP_WMI_Rule_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            return new WMIRule(dt.Rows[0]);
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Inserts WMIRule in database along with its child WMIRuleField and WMIRuleDirectory objects, if any.
        /// </summary>
        /// <param name="rule">the WMIRule to insert</param>
        /// <returns>Inserted WMIRule on success, null on error. Use GetLastError to retrieve error messages</returns>
        public WMIRule AddWMIRule(WMIRule rule)
        {
            // Rule names are kept unique by this check; a clash sets m_LastError and returns null.
            if (GetWMIRule(rule.Name) != null)
            {
                m_LastError = String.Format(Properties.Resources.WMI_Rule_of_name_already, rule.Name);
                return null;
            }
			// rule.WMIClass is the class key and goes inline, and System, SubKeys and No64Check
			// become 1 or 0. Eight text values follow the ? order: RuleName, Component, Limiter,
			// KeyAttribute, Hive, RegKey, ProductName, GroupName.
			String sSql = "INSERT INTO MP_WMI_Rule(RuleName, MP_WMI_Class_Idn, Component, Limiter, SystemRule, KeyAttribute, Hive, RegKey, SubKeys, ProductName, " +
                "No64Check, GroupName) VALUES (?, " + rule.WMIClass.ToString() + ", ?, ?, " + (rule.System ? "1" : "0") + ", ?, ?, ?, " + (rule.SubKeys ? "1" : "0") + ", ?, " +
                (rule.No64Check ? "1" : "0") + ", ?)";
			if (IsOracle)
				sSql = "INSERT INTO MP_WMI_Rule(MP_WMI_Rule_Idn, RuleName, MP_WMI_Class_Idn, Component, Limiter, SystemRule, KeyAttribute, Hive, RegKey, " +
                    "SubKeys, ProductName, No64Check, GroupName) VALUES" +
                    "(0, ?, " + rule.WMIClass.ToString() + ", ?, ?, " + (rule.System ? "1" : "0") + ", ?, ?, ?, " + (rule.SubKeys ? "1" : "0") + ", ?, " +
                    (rule.No64Check ? "1" : "0") + ", ?)";
                    
            if (Execute_Param( sSql, new string[] { "RuleName", "Component", "Limiter", "KeyAttribute", "Hive", 
                "RegKey", "ProductName", "GroupName" },
                new string[] { rule.Name, rule.Component, rule.Limiter, rule.Key, rule.Hive, rule.RegKey, rule.Product.ToString(), rule.GroupName}))
            {
                // The rule is read back by name to get its key, and its fields and directories are
                // written under that key; their outcome does not affect the return.
                WMIRule rule1 = GetWMIRule(rule.Name);
                if (rule1 != null)
                {
                    UpdateWMIRuleFields(rule1.Idn, rule.Fields);
                    UpdateWMIRuleDirectories(rule1.Idn, rule.Directories);
                }
                return rule1;
            }
            return null;
        }
        //------------------------------------
        /// <summary>
        /// Inserts a WMIRuleField in database
        /// </summary>
        /// <param name="rulef">The WMIRuleField object to insert</param>
        /// <returns> the inserted WMIRuleField on success, null on failure</returns>
        public WMIRuleField AddWMIRuleField(WMIRuleField rulef)
        {
            // The rule key and booleans go inline. FieldName, AttrName, VBScript and RegistryType
            // are parameters, the last as the Registry value's ToString text.
            string sSql = "INSERT INTO MP_WMI_RuleField(MP_WMI_Rule_Idn, FieldName, AttrName, SystemField, VBScript, AutoIncrement, RegistryType) VALUES( " +
                rulef.Rule.ToString() + ", ?, ?, " + (rulef.System ? "1" : "0") + ", ?, " + (rulef.AutoIncrement ? "1" : "0") + ", ?)";
            if (IsOracle)
                sSql = "INSERT INTO MP_WMI_RuleField(MP_WMI_RuleField_Idn, MP_WMI_Rule_Idn, FieldName, AttrName, SystemField, VBScript, AutoIncrement, RegistryType) VALUES(" +
                0 + ", " + rulef.Rule.ToString() + ", ?, ?, " + (rulef.System ? "1" : "0") + ", ?, " + (rulef.AutoIncrement ? "1" : "0") + ", ?)";
            // Read back by rule key and field name; if two fields share a name, the first row
            // returned wins.
            if (Execute_Param(sSql, new string[] { "FieldName", "AttrName", "VBScript", "RegistryType" },
                new string[] { rulef.Field, rulef.Attribute, rulef.Script, rulef.Registry.ToString() }))
                return GetWMIRuleField(rulef.Rule, rulef.Field);
            return null;
        }
        //------------------------------------
        /// <summary>
        /// Inserts a WMIRuleDirectory in database
        /// </summary>
        /// <param name="rulef">The WMIRuleDirectory object to insert</param>
        /// <returns> the inserted WMIRuleDirectory on success, null on failure</returns>
        public WMIRuleDirectory AddWMIRuleDirectory(WMIRuleDirectory rulef)
        {
            string sSql = "INSERT INTO MP_WMI_RuleDirectory(MP_WMI_Rule_Idn, Drive, Path) VALUES( " +
                rulef.Rule.ToString() + ", ?, ?)";
            if (IsOracle)
                sSql = sSql = "INSERT INTO MP_WMI_RuleDirectory(MP_WMI_RuleDirectory_Idn, MP_WMI_Rule_Idn, Drive, Path) VALUES(" +
                0 + ", " + rulef.Rule.ToString() + ", ?, ?)";
            // Read back by rule key, drive and path together.
            if (Execute_Param(sSql, new string[] { "Drive", "Path" },
                new string[] { rulef.Drive, rulef.Path }))
                return GetWMIRuleDirectory(rulef.Rule, rulef.Drive, rulef.Path);
            return null;
        }
        //----------------------------------------------------------
        /// <summary>
        /// Gets WMIRuleField from database
        /// </summary>
        /// <param name="iRuleIdn">WMIRuleField's parents idn (WMIRule idn)</param>
        /// <param name="sField">WMIRuleField Field Name</param>
        /// <returns>requested WMIRuleField</returns>
        public WMIRuleField GetWMIRuleField(int iRuleIdn, string sField)
        {
            // FieldName is matched exactly within the one rule.
            string sSql = "SELECT * FROM MP_WMI_RuleField WHERE MP_WMI_Rule_Idn = " + iRuleIdn.ToString() + " AND FieldName = ?";
            DataTable dt = Get_TableValues_Param(sSql, "FieldName", sField);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            return new WMIRuleField(dt.Rows[0]);
        }
        //----------------------------------------------------------
        /// <summary>
        /// Gets WMIRuleDirectory from database
        /// </summary>
        /// <param name="iRuleIdn">WMIRuleDirectory's parents idn (WMIRule idn)</param>
        /// <param name="sDrive">drive of the directory</param>
        /// <param name="sPath">path of the directory</param>
        /// <returns>requested WMIRuleDirectory</returns>
        public WMIRuleDirectory GetWMIRuleDirectory(int iRuleIdn, string sDrive, string sPath)
        {
            // Drive and Path are bound in that order and must both match.
            string sSql = "SELECT * FROM MP_WMI_RuleDirectory WHERE MP_WMI_Rule_Idn = " + iRuleIdn.ToString() +
                " AND Drive = ? AND Path = ?";
            DataTable dt = Get_TableValues_Param(sSql, new string[] { "Drive", "Path" },
                new string[] { sDrive, sPath });
            if (dt == null || dt.Rows.Count == 0)
                return null;
            return new WMIRuleDirectory(dt.Rows[0]);
        }
        //----------------------------------------------------------
        /// <summary>
        /// Deletes all WMIRuleField children of the WMIRule
        /// </summary>
        /// <param name="iRuleIdn"></param>
        /// <returns></returns>
        public bool DeleteWMIRuleFields(int iRuleIdn)
        {
            string sSql = "DELETE FROM MP_WMI_RuleField WHERE MP_WMI_Rule_Idn = " + iRuleIdn.ToString();
            return Execute_Statement(sSql);
        }
        //----------------------------------------------------------
        /// <summary>
        /// Deletes all WMIRuleDirectory children of the WMIRule
        /// </summary>
        /// <param name="iRuleIdn"></param>
        /// <returns></returns>
        public bool DeleteWMIRuleDirectories(int iRuleIdn)
        {
            string sSql = "DELETE FROM MP_WMI_RuleDirectory WHERE MP_WMI_Rule_Idn = " + iRuleIdn.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------------
        /// <summary>
        /// Deletes a WMIRule in database along with all its child WMIRuleFields, if any
        /// </summary>
        /// <param name="rule">WMIRule to delete</param>
        /// <returns>true on success, false on failure</returns>
        public bool DeleteWMIRule(WMIRule rule)
        {
            // A null rule counts as already deleted. Otherwise its group memberships, fields and
            // directories go before the rule row, and the first failure returns false.
            if (rule == null)
                return true;
            if (!DeleteWMIRuleFromGroup(rule.Idn))
                return false;
            if( !DeleteWMIRuleFields(rule.Idn))
                return false;
            if( !DeleteWMIRuleDirectories(rule.Idn) )
                return false;
            string sSql = "DELETE FROM MP_WMI_Rule WHERE MP_WMI_Rule_Idn = " + rule.Idn.ToString();
            return Execute_Statement(sSql);
        }
        //-----------------------------------
        public bool DeleteWMIRuleFromGroup(int iIdn)
        {
            string sSql = "DELETE FROM MP_AC_Groups_MemsWMI WHERE MP_WMI_Rule_Idn = " + iIdn.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------------
        /// <summary>
        /// Updates the WMIRule along with any new or removed child WMIRuleField
        /// </summary>
        /// <param name="rule">The WMIRule to update</param>
        /// <returns>updated WMIRule on success, null on failure. 
        /// Use GetLastError to retrieve error messages</returns>
        public WMIRule UpdateWMIRule(WMIRule rule)
        {
            // Rules that were never saved return null.
            if (rule.Idn == NOT_EXIST)
                return null;
            // Same column mapping as AddWMIRule, keyed by rule.Idn.
            string sSql ="UPDATE MP_WMI_Rule SET RuleName = ?, MP_WMI_Class_Idn = " + rule.WMIClass.ToString() +
                ", Component = ?, Limiter = ?, SystemRule = " + (rule.System ? "1" : "0") + 
                ", KeyAttribute = ?, Hive = ?, RegKey = ?, SubKeys = " + (rule.SubKeys ? "1" : "0") + ", ProductName = ?, "
                + "No64Check = " + (rule.No64Check ? "1" : "0") + ", GroupName = ? WHERE MP_WMI_Rule_Idn = " +
                rule.Idn.ToString();
            if (Execute_Param(sSql,  new string[] { "RuleName", "Component", "Limiter", "KeyAttribute", "Hive", 
                "RegKey", "ProductName", "GroupName" },
                new string[] { rule.Name, rule.Component, rule.Limiter, rule.Key, rule.Hive, rule.RegKey, rule.Product.ToString(), rule.GroupName }))
            {
                // Children are replaced from rule.Fields and rule.Directories, so a null or empty
                // list leaves the rule with none.
                UpdateWMIRuleFields(rule.Idn, rule.Fields);
                UpdateWMIRuleDirectories(rule.Idn, rule.Directories);
                // Read back by name, so the returned object reflects the row as stored.
                return GetWMIRule(rule.Name);
            }
            return null;
        }
        /// <summary>
        /// Deletes all fields of the rule, then adds each one from the list after setting its Rule
        /// to iRuleIdn on the caller's object. The results of the adds are ignored.
        /// </summary>
        private void UpdateWMIRuleFields(int iRuleIdn, WMIRuleFieldList fields)
        {
            DeleteWMIRuleFields(iRuleIdn);
            if (fields != null && fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    WMIRuleField field = fields[i];
                    field.Rule = iRuleIdn;
                    AddWMIRuleField(field);
                }
            }
        }
        /// <summary>
        /// Same delete-and-replace for directories, setting each directory's Rule before adding it.
        /// </summary>
        private void UpdateWMIRuleDirectories(int iRuleIdn, List<WMIRuleDirectory> fields)
        {
            DeleteWMIRuleDirectories(iRuleIdn);
            if (fields != null && fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    WMIRuleDirectory field = fields[i];
                    field.Rule = iRuleIdn;
                    AddWMIRuleDirectory(field);
                }
            }
        }
        //--------------------------------------------------------
        /// <summary>
        /// Deletes a WMIClass and all associated objects
        /// </summary>
        /// <param name="wmic">WMIClass to delete</param>
        /// <returns>true on success, false on error.</returns>
        public bool DeleteWMIClass(WMIClass wmic)
        {
            // A null class returns true. Its rules are deleted one by one first; if any fails,
            // false is returned and the class row stays.
            if (wmic != null)
            {
                WMIRule[] rules = GetWMIRulesForClass(wmic);
                if (rules != null)
                {
                    for (int i = 0; i < rules.Length; i++)
                    {
                        if (!DeleteWMIRule(rules[i]))
                            return false;
                    }
                }
                string sSql = "DELETE FROM MP_WMI_Class WHERE MP_WMI_Class_Idn  =" + wmic.Idn.ToString();
                return Execute_Statement(sSql);
            }
            return true;
        }
        //------------------------------------------
        /// <summary>
        /// Used for adding WMIRules to MP_Addon_Groups, both user defined as well as Hardsoft ones
        /// </summary>
        /// <param name="iGroup">idn of the Addon_Group to add WMIRule to</param>
        /// <param name="iRule">idn of WMIRule</param>
        /// <returns></returns>
        public bool AddSNMPWMIGroupMember(int iGroup, int iRule)
        {
            // Delete-then-insert keeps one membership per rule and group.
            DeleteWMIGroupMember(iGroup, iRule);
            string sSql = "INSERT INTO MP_AC_Groups_MemsWMI(MP_WMI_Rule_Idn, MP_Addon_Groups_Idn) VALUES (" +
                iRule.ToString() + ", " + iGroup.ToString() + ")";
			if (IsOracle)
				sSql = "INSERT INTO MP_AC_Groups_MemsWMI(MP_AC_Groups_MemsWMI_Idn, MP_WMI_Rule_Idn, MP_Addon_Groups_Idn) VALUES (0, " +
                iRule.ToString() + ", " + iGroup.ToString() + ")";
            return Execute_Statement(sSql);
        }
        //----------------------------------------------------
        /// <summary>
        /// Used for deleting a WMIRule from an Addon_Group
        /// </summary>
        /// <param name="iGroup">MP_Addon_Groups idn</param>
        /// <param name="iRule">WMIRule idn</param>
        /// <returns></returns>
        public bool DeleteWMIGroupMember(int iGroup, int iRule)
        {
            string sSql = "DELETE FROM MP_AC_Groups_MemsWMI WHERE MP_WMI_Rule_Idn = " + iRule.ToString() +
                " AND MP_Addon_Groups_Idn = " + iGroup.ToString();
            return Execute_Statement(sSql);
        }
        //-------------------------------------------------------
        /// <summary>
        /// Gets all The WMIRules in an Addon_Group
        /// </summary>
        /// <param name="iIdn">idn of an Addon_Group</param>
        /// <returns></returns>
        public SNMPWMIGroupMember[] GetSNMPWMIGroupMembers(int iIdn)
        {
            // iIdn is the group key; returns its WMI rule members, or null when none.
            string sSql = "SELECT * FROM MP_AC_Groups_MemsWMI WHERE MP_Addon_Groups_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                SNMPWMIGroupMember[] rules = new SNMPWMIGroupMember[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    rules[i] = new SNMPWMIGroupMember(dt.Rows[i]);
                return rules;
            }
            return null;
        }
        //====================================================
        /// <summary>
        /// Deletes WMI Groups from SNMPConfig
        /// </summary>
        /// <param name="iConfigIdn">SNMPConfig to delete from</param>
        /// <returns>true on success</returns>
        public bool DeleteWMIGroupsForConfig(int iConfigIdn)
        {
            // Clears every WMI group link of the config.
            string sSql = "DELETE FROM MP_SNMP_Config_WMIGr WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString();
            return Execute_Statement(sSql);
        }
        //--------------------------------------------------------
        /// <summary>
        /// Deletes WMI Group from SNMPConfig
        /// </summary>
        /// <param name="iConfigIdn">SNMPConfig to delete from</param>
        /// <param name="iGroup">Group to delete from SNMPConfig</param>
        /// <returns>true on success</returns>
        public bool DeleteWMIGroupForConfig(int iConfigIdn, int iGroup)
        {
            string sSql = "DELETE FROM MP_SNMP_Config_WMIGr WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_AddOn_Groups_Idn = " + iGroup.ToString();
            return Execute_Statement(sSql);
        }
        //--------------------------------------------------
        /// <summary>
        /// Gets all WMI Groups in a configs
        /// </summary>
        /// <param name="cfg">config</param>
        /// <returns></returns>
        public WMI_Addon_GroupList GetWMIGroupsForConfig(SNMPConfig cfg)
        {
            // WMI groups read from MP_Addon_Groups through MP_SNMP_Config_WMIGr; an empty list
            // when none are linked.
            string sSql = "SELECT * FROM MP_Addon_Groups WHERE MP_AddOn_Groups_Idn IN " +
                "(SELECT MP_AddOn_Groups_Idn FROM MP_SNMP_Config_WMIGr WHERE MP_SNMP_Config_Idn = " + cfg.Idn.ToString() + ")";
            DataTable dt = Get_TableValues(sSql);
            WMI_Addon_GroupList list = new WMI_Addon_GroupList();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                    list.Add(new WMI_Addon_Group(dt.Rows[i]));
            }
            return list;
        }
        //-----------------------------------------------
        /// <summary>
        /// Adds a WMIRule group to a config
        /// </summary>
        /// <param name="iConfigIdn">config idn</param>
        /// <param name="iGroup">group idn</param>
        /// <returns></returns>
        public bool AddWMIGroupForConfig(int iConfigIdn, int iGroup)
        {
            // An existing config and group link returns true without inserting.
            string sSql = "SELECT MP_SNMP_Config_WMIGr_Idn FROM MP_SNMP_Config_WMIGr WHERE MP_SNMP_Config_Idn = " +
                iConfigIdn.ToString() + " AND MP_AddOn_Groups_Idn = " + iGroup.ToString();
            string sVal = Get_SingleValue(sSql);
            if (sVal == null || sVal.Length == 0)
            {
                sSql = "INSERT INTO MP_SNMP_Config_WMIGr(MP_SNMP_Config_Idn, MP_AddOn_Groups_Idn) VALUES (" +
                    iConfigIdn.ToString() + ", " + iGroup.ToString() + ")";
				if (IsOracle)
					sSql = "INSERT INTO MP_SNMP_Config_WMIGr(MP_SNMP_Config_WMIGr_Idn, MP_SNMP_Config_Idn, MP_AddOn_Groups_Idn) VALUES (0, " +
                    iConfigIdn.ToString() + ", " + iGroup.ToString() + ")";
                    
                return Execute_Statement(sSql);
            }
            else
                return true;
        }
        //-------------------------------------------------------
        /// <summary>
        /// Xml Serialize all WMIRule and write to file
        /// </summary>
        /// <param name="sFile">fully qualified path to file to save to</param>
        /// <returns>true on success. Error gotten from GetLastError</returns>
        public bool ExportWMIData(string sFile)
        {
            try
            {
                WMIRule[] rules = GetAllWMIRules();
                if (rules != null)
                {
                    for (int i = 0; i < rules.Length; i++)
                    {
                        // Each rule gets this instance as its Database before serializing. Import
                        // later reads WMIClassName, Namespace and System from each rule in the
                        // file.
                        rules[i].Database = this;
                    }
                    System.Xml.Serialization.XmlSerializer xs = new XmlSerializer(typeof(WMIRule[]));
                    TextWriter writer = new StreamWriter(sFile);
                    xs.Serialize(writer, rules);
                    writer.Close();
                }
                return true;

            }
            catch (Exception ex)
            {
                // The message includes the stack trace as well as the exception text.
                m_LastError = Properties.Resources.Error_in_ExportWMIData + ex.Message + " " + ex.StackTrace;
                return false;
            }
        }
        //------------------------------------------------------------
        /// <summary>
        /// Read Xml serialized data of WMIRules and inserts into database
        /// </summary>
        /// <param name="sFile">fully qualified path to file to import</param>
        /// <returns>true on success</returns>
        public bool ImportWMIData(string sFile)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer xs = new XmlSerializer(typeof(WMIRule[]));
                // Sets the file's attributes to Normal before opening, clearing flags such as
                // read-only. This throws if the file does not exist, which ends in the catch.
                File.SetAttributes(sFile, FileAttributes.Normal);
                FileStream fs = new FileStream(sFile, FileMode.Open);
                WMIRule[] importedEntries = (WMIRule[])xs.Deserialize(fs);
                fs.Close();
                if (importedEntries != null)
                {
                    for (int i = 0; i < importedEntries.Length; i++)
                    {
                        // Each entry has its own try, so a failing entry is skipped and the import
                        // continues with the next one.
                        try
                        {
                            //Insert WMIClass first
                            WMIClass wclass = GetWMIClass(importedEntries[i].WMIClassName);
                            // The class named by the rule is created or updated from the rule's
                            // Namespace and System values, so the rule's System flag also sets
                            // SystemClass.
                            if (wclass == null)
                            {
                                wclass = new WMIClass();
                                wclass.Name = importedEntries[i].WMIClassName;
                                wclass.Namespace = importedEntries[i].Namespace;
                                wclass.System = importedEntries[i].System;
                                wclass = AddWMIClass(wclass);
                            }
                            else 
                            {
                                wclass.Name = importedEntries[i].WMIClassName;
                                wclass.Namespace = importedEntries[i].Namespace;
                                wclass.System = importedEntries[i].System;
                                // UpdateWMIClass returns the class read back, or null, and a null
                                // skips the rule.
                                wclass = UpdateWMIClass(wclass);
                            }
                            if (wclass != null)
                            {
                                // The rule is pointed at the class key in this database, since
                                // keys in the file may differ.
                                importedEntries[i].WMIClass = wclass.Idn;
                                // Matching is by rule name: an existing rule takes over the local
                                // key and is updated, otherwise the rule is added.
                                WMIRule rule = GetWMIRule(importedEntries[i].Name);
                                if (rule != null)
                                {
                                    importedEntries[i].Idn = rule.Idn;
                                    UpdateWMIRule(importedEntries[i]);
                                }
                                else
                                    AddWMIRule(importedEntries[i]);
                            }
                       }
                        catch
                        {
                        }
                    }
                }
                // Returns true even when individual entries were skipped.
                return true;

            }
            catch (Exception ex)
            {
                m_LastError = Properties.Resources.Error_in_ImportMibData + ex.Message;
                return false;
            }
        }
        //------------------------------------------------
        public string GetNextWMIRuleName(string sName)
        {
            bool bFound = false;
            // Tries sName + 1, sName + 2 and so on, and returns the first name with no matching
            // RuleName. A name counts as free when the lookup returns empty text: with "Disk1"
            // taken and "Disk2" free, the result is "Disk2".
            int i = 1;
            while (!bFound)
            {
                string sNameLim = sName + i.ToString();
                string sTemp = Get_Single_Value_Param("SELECT RuleName FROM MP_WMI_Rule WHERE RuleName = ?", "RuleName",
                    sNameLim);
                if (sTemp.Length == 0)
                    return sNameLim;
                i++;
            }
            return "";
        }
        //--------------------
        #endregion
        #region Scanners
      //--------------------------------------------------------------
        /// <summary>
        /// Gets all SNMPRemoteScanner that belong to the SNMPConfig
        /// </summary>
        /// <param name="cfg">The SNMPConfig</param>
        /// <returns>All the scanners in cfg</returns>
        public SNMPScannerList GetScannersForConfig(SNMPConfig cfg)
        {
            // A null or unsaved config gives null, while a saved config with no scanners gives an
            // empty list.
            if (cfg == null || cfg.Idn == NOT_EXIST)
                return null;
            string sSql = "SELECT * FROM MP_SNMP_Scanners WHERE MP_SNMP_Scanners_Idn IN " +
                "(SELECT MP_SNMP_Scanners_Idn FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Config_Idn = " + cfg.Idn.ToString() + ")";
            DataTable dt = Get_TableValues(sSql);
            SNMPScannerList list = new SNMPScannerList();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                    list.Add(new SNMPScanner(dt.Rows[i]));
            }
            return list;
        }
        //--------------------------------------------------------
        /// <summary>
        /// Gets a SNMPRemoteScanner object
        /// </summary>
        /// <param name="iScanner">The scanner to get</param>
        /// <returns>The scanner iScanner</returns>
        public SNMPScanner GetSNMPRemoteScanner(int iScanner)
        {
            // Lookup by scanner key; null when absent.
            string sSql = "SELECT * FROM MP_SNMP_Scanners WHERE MP_SNMP_Scanners_Idn = " + iScanner.ToString();
            DataTable dt = Get_TableValues(sSql);
            SNMPScanner snmp = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                snmp = new SNMPScanner(dt.Rows[0]);
                
            }
            return snmp;
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// Gets all the Remote Scanners in the database
        /// </summary>
        /// <returns>All the Remote Scanners in the database</returns>
        public SNMPScanner[] GetAllSNMPRemoteScanners()
        {
            // All scanners ordered by Computer_Idn, or null when none.
            string sSql = "SELECT * FROM MP_SNMP_Scanners ORDER BY Computer_Idn";
            DataTable dt = Get_TableValues(sSql);
            SNMPScanner[] snmp = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                snmp = new SNMPScanner[dt.Rows.Count];
                for(int i=0; i < dt.Rows.Count; i++)
                    snmp[i] = new SNMPScanner(dt.Rows[i]);
            }
            return snmp;
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets all the SNMPRemoteScanner that are not associated with the SNMPConfig iIdn
        /// </summary>
        /// <param name="iIdn">The SNMPConfig whose children SNMPRemoteScanner the caller is not interested in </param>
        /// <returns>List of SNMPRemoteScanner that the caller is interested in</returns>
        public SNMPScanner[] GetSNMPRemoteScannersNotAssignedToConfig(int iIdn)
        {
            SNMPScanner[] snmp=null;
            // Scanners with no link to config iIdn; null when none exist or every one is linked.
            string sSql = "SELECT * FROM MP_SNMP_Scanners WHERE MP_SNMP_Scanners_Idn NOT IN " +
                "(SELECT MP_SNMP_Scanners_Idn FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Config_Idn = " +
                iIdn.ToString() +
                ")";
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                snmp = new SNMPScanner[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    snmp[i] = new SNMPScanner(dt.Rows[i]);

            }
            return snmp;
        }
        //-------------------------------------------------------
        /// <summary>
        /// Returns a SNMPScanner by its DeviceId. If the SNMPScanner doesn't exist, a new
        /// SNMPScanner is added to the database with the passed in DeviceId.
        /// </summary>
        /// <param name="sDeviceId">DeviceId of Remote Scanner</param>
        /// <returns>SNMPScanner, or null</returns>
        public SNMPScanner GetSNMPRemoteScanner(string sDeviceId)
        {
            SNMPScanner snmp = null;
            // A null or empty id gives null without a query. An unknown id adds a scanner, so this
            // lookup can write to the database.
            if (sDeviceId != null && sDeviceId.Length > 0)
            {
                string sSql = "SELECT * FROM MP_SNMP_Scanners WHERE DeviceId = ?";
                DataTable dt = Get_TableValues_Param(sSql, "DeviceId", sDeviceId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    snmp = new SNMPScanner(dt.Rows[0]);
                }
                else
                {
                    snmp = AddSNMPRemoteScanner(sDeviceId);
                }

            }
            return snmp;
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Adds a Remote SNMPRemoteScanner object to the database. Called internally
        /// by GetSNMPRemoteScanner, this method is made public in case the caller wants to add 
        /// a SNMP Remote SNMPRemoteScanner object to db without adding it to a SNMPConfig
        /// </summary>
        /// <param name="sDeviceId">The DeviceId of the Remote Scanner</param>
        /// <returns>SNMPRemoteScanner object added to db</returns>
        public SNMPScanner AddSNMPRemoteScanner(string sDeviceId)
        {
            SNMPScanner snmp = null;
            if (sDeviceId != null && sDeviceId.Length > 0)
            {
                // A scanner row needs a computer key; when GetComputerIdnByDeviceId gives
                // NOT_EXIST, nothing is inserted and null is returned.
                int iIdn = GetComputerIdnByDeviceId(sDeviceId);
                if(iIdn != NOT_EXIST)
                {
                    string sSql = "INSERT INTO MP_SNMP_Scanners(Computer_Idn, DeviceId) VALUES (" +
                        iIdn.ToString() + ",?)";
					if( IsOracle )
						sSql = "INSERT INTO MP_SNMP_Scanners(MP_SNMP_Scanners_Idn, Computer_Idn, DeviceId) VALUES (0, " +
                        iIdn.ToString() + ",?)";
                        
                    if (Execute_Param(sSql, "DeviceId", sDeviceId))
                    {
                        // Reads the new row back through the device-id lookup, which now finds it.
                        snmp = GetSNMPRemoteScanner(sDeviceId);
                    }
                }

            }
            return snmp;
        }
        //---------------------------------------------------
        /// <summary>
        /// Gets all SNMPRemoteScanner objects that are a part of the MP_Addon_Groups
        /// group. Used for running scans.
        /// </summary>
        /// <param name="iIdn">Group Id</param>
        /// <returns>List of SNMPRemoteScanner Objects</returns>
        public SNMPRemoteScannersGroupMember[] GetSNMPRemoteScannersGroupMembers(int iIdn)
        {
            // iIdn is a group key; returns the scanner memberships of that group, or null.
            string sSql = "SELECT * FROM MP_AC_Groups_MemsRS WHERE MP_Addon_Groups_Idn = " + iIdn.ToString();
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                SNMPRemoteScannersGroupMember[] scans = new SNMPRemoteScannersGroupMember[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    scans[i] = new SNMPRemoteScannersGroupMember(dt.Rows[i]);
                return scans;
            }
            return null;
        }
        //----------------------------------------------------------------
        public SNMPConfig GetSNMPConfigForRemote(string sName)
        {
            string sSql = "SELECT * FROM MP_SNMP_Config WHERE ConfigName = ?";
            DataTable dt = Get_TableValues_Param(sSql, "ConfigName", sName);
            if(dt != null && dt.Rows.Count > 0)
            {
                // Built with this instance passed in, then ConvertAddressesForRemote is applied
                // before the config is returned.
                SNMPConfig cfg = new SNMPConfig(dt.Rows[0], this);
                cfg.ConvertAddressesForRemote();
                return cfg;
            }
            return null;
        }
        //-------------------------------------------------------
        /// <summary>
        /// Gets all the SNMPConfig for the selected SNMPRemoteScanner
        /// </summary>
        /// <param name="scan">The SNMPRemoteScanner for which the caller is interested in the attached SNMPConfig</param>
        /// <returns>All SNMPConfig belonging to scan</returns>
        public SNMPConfigList GetConfigsForScanner(SNMPScanner scan, string[] aIP)
        {
            SNMPConfigList list = new SNMPConfigList();
            //get all configs
            string sSql = "SELECT * FROM MP_SNMP_Config WHERE AvailableClients = 1 AND " +
                "MP_SNMP_Config_Idn IN (SELECT MP_SNMP_Config_Idn FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Scanners_Idn = " +
                scan.Idn.ToString() + ")";
            // First pass: configs that are available to clients and linked to this scanner, each
            // converted for remote use and kept whole.
            DataTable dt = Get_TableValues(sSql);
            if( dt != null && dt.Rows.Count > 0 )
            {
                foreach( DataRow dr in dt.Rows )
                {
                    SNMPConfig cfg = new SNMPConfig(dr, this);
                    cfg.ConvertAddressesForRemote();
                    list.Add(cfg);
                }
            }
            // Second pass: configs that are available and auto-distributed but not linked to this
            // scanner.
            sSql = "SELECT * FROM MP_SNMP_Config WHERE AvailableClients = 1 AND AutoDistribute = 1 AND " +
                "MP_SNMP_Config_Idn NOT IN (SELECT MP_SNMP_Config_Idn FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Scanners_Idn = " +
                scan.Idn.ToString() + ")";
            dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    SNMPConfig cfg = new SNMPConfig(dr, this);
                    cfg.ConvertAddressesForRemote();
                    // Each one is trimmed by RemoveAddresses with aIP and kept only when addresses
                    // remain afterwards.
                    cfg.RemoveAddresses(aIP);
                    if (cfg.Addresses.Count > 0)
                        list.Add(cfg);
                }
            }

            return list;
        }
        //---------------------------------
        /// <summary>
        /// Adds A SNMPRemoteScanner association with SNMPConfig
        /// </summary>
        /// <param name="iConfigIdn">The SNMPConfig to add the association with</param>
        /// <param name="iScanner">The SNMPRemoteScanner to add association with</param>
        /// <returns>True on success, false on error</returns>
        public bool AddSNMPRemoteScannerForConfig(int iConfigIdn, int iScanner)
        {
            // An existing config and scanner link returns true without inserting.
            string sSql = "SELECT MP_SNMP_Config_Scanners_Idn FROM MP_SNMP_Config_Scanners WHERE MP_SNMP_Config_Idn = " + iConfigIdn.ToString() +
                " AND MP_SNMP_Scanners_Idn = " + iScanner.ToString();
            string sVal = Get_SingleValue(sSql);
            if (sVal == null || sVal.Length == 0)
            {
                sSql = "INSERT INTO MP_SNMP_Config_Scanners(MP_SNMP_Config_Idn, MP_SNMP_Scanners_Idn) VALUES (" +
                    iConfigIdn.ToString() + ", " + iScanner.ToString() + ")";
				if( IsOracle )
					sSql = "INSERT INTO MP_SNMP_Config_Scanners(MP_SNMP_Config_Scanners_Idn, MP_SNMP_Config_Idn, MP_SNMP_Scanners_Idn) VALUES " +
                    "(0, " + iConfigIdn.ToString() + ", " + iScanner.ToString() + ")";
                    
                return Execute_Statement(sSql);
            }
            else
                return true;
        }
        public bool SetRemoteScannerStatus(string sDeviceId, SCANNERSTATUS status, string sMessage)
        {
            // Uses the device-id lookup, which adds the scanner when unknown, so a first report
            // also registers the scanner when its computer key is found.
            SNMPScanner snmps = GetSNMPRemoteScanner( sDeviceId);
            if (snmps != null)
            {
                // Records the status as its integer, the message and the current time, and sets
                // Cancel back to 0.
                string sSql = "UPDATE MP_SNMP_Scanners SET LastStatus = " + ((int)status).ToString() + ", LastMessage = ?, " +
                    "StatusTime = ?, Cancel = 0 WHERE MP_SNMP_Scanners_Idn = " + snmps.Idn.ToString();
                Execute_Param(sSql, new string[] { "LastMessage", "StatusTime" }, new object[] { sMessage, DateTime.Now });
            }
            // The Cancel flag returned was read before the update cleared it. A cancel set by
            // RemoteScanCancel is therefore reported once, on the next status call, and then
            // reset; an unknown scanner gives false.
            return snmps != null && snmps.Cancel;
        }
        //----------------------------------------------------
        public void RemoteScanCancel(int iScannerIdn)
        {
            // Only sets the flag; the scanner learns of it from the return value of
            // SetRemoteScannerStatus.
            string sSql = "UPDATE MP_SNMP_Scanners SET Cancel = 1 WHERE MP_SNMP_Scanners_Idn = " + iScannerIdn.ToString();
            Execute_Statement(sSql);
        }
        #endregion
        //========================================================================
        #region dedupe
        //========================================================================
        public DSDupeRule GetDSDupeRule(string sName)
        {
            DSDupeRule rule = null;
            // A null or empty name gives null; a found rule comes back with its attributes loaded.
            if (sName != null && sName.Length > 0)
            {
                string sSql = "SELECT * FROM DA_DS_Dupe_Rule WHERE RuleName = ?";
                DataTable dt = Get_TableValues_Param(sSql, "RuleName", sName);
                if (dt != null && dt.Rows.Count > 0)
                {
                    rule = new DSDupeRule(dt.Rows[0]);
                    rule.Attrs = GetDSDupeRuleAttr(rule);
                }
            }
            return rule;
        }
        //--------------------------------------------------------------------------------
        public List<DSDupeRule> GetAllDSDupeRule()
        {
            // Never null; a row that throws while building its rule or loading its attributes is
            // skipped.
            List<DSDupeRule> rules = new List<DSDupeRule>();
            string sSql = "SELECT * FROM DA_DS_Dupe_Rule ORDER BY RuleName";
            DataTable dt = Get_TableValues(sSql);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        DSDupeRule rule = new DSDupeRule(dr);
                        rule.Attrs = GetDSDupeRuleAttr(rule);
                        rules.Add(rule);
                    }
                    catch
                    {
                    }
                }

            }
            return rules;
        }
        //--------------------------------------
        public List<DSDupeRuleAttr> GetDSDupeRuleAttr(DSDupeRule dsr)
        {
            List<DSDupeRuleAttr> attrs = new List<DSDupeRuleAttr>();
            // A null or unsaved rule gives an empty list; attributes are sorted by AttrName.
            if (dsr != null && dsr.Idn != NOT_EXIST)
            {
                DataTable dt = Get_TableValues("SELECT * FROM DA_DS_Dupe_Attr WHERE DA_DS_Dupe_Rule_Idn = " + dsr.Idn.ToString()
                    + " ORDER BY AttrName");
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach(DataRow dr in dt.Rows)
                    {
                        attrs.Add(new DSDupeRuleAttr(dr));
                    }
                }
            }
            return attrs;
        }
        //-------------------------------------------
        //delete all attributes assosiated with this rule
        public bool DeleteDSDupeRuleAttr(DSDupeRule dsr)
        {
            // A null rule gives false; otherwise every attribute of the rule is deleted.
            if (dsr == null)
                return false;
            string sSql = "DELETE FROM DA_DS_Dupe_Attr WHERE DA_DS_Dupe_Rule_Idn = " + dsr.Idn.ToString();
            return Execute_Statement(sSql);
        }
        //----------------------------------------------
        public bool DeleteDSDupeRule(DSDupeRule dsr)
        {
            if (dsr == null)
                return false;
            // Attributes go first, then the rule row.
            if (!DeleteDSDupeRuleAttr(dsr))
                return false;
            string sSql = "DELETE FROM DA_DS_Dupe_Rule WHERE DA_DS_Dupe_Rule_Idn = " + dsr.Idn.ToString();
            return Execute_Statement(sSql);
        }

        //--------------------------------------------------
        public bool UpdateDSDupeRule(DSDupeRule dsr)
        {
            bool bRet = false;
            // Requires a saved key, a non-empty name and at least one attribute; otherwise false
            // is returned without writing.
            if (dsr != null && dsr.Idn != NOT_EXIST &&
                dsr.RuleName != null && dsr.RuleName.Length > 0 &&
                dsr.Attrs != null && dsr.Attrs.Count > 0)
            {
                //update rule
                string sSql = "UPDATE DA_DS_Dupe_Rule SET RuleName = ?, LastEdited = ? WHERE DA_DS_Dupe_Rule_Idn = " +
                    dsr.Idn.ToString();
                // One timestamp is written to the row and copied to dsr.LastEdited, so both agree.
                DateTime dt = DateTime.Now;
                if (Execute_Param(sSql, new string[] { "RuleName", "LastEdited" }, new object[] { dsr.RuleName, dt }))
                {
                    dsr.LastEdited = dt;
                    // Attributes are replaced wholesale and the result of each add is ignored.
                    // True is returned once the rule row is updated, even if the attribute delete
                    // failed.
                    if (DeleteDSDupeRuleAttr(dsr))
                    {
                        foreach (DSDupeRuleAttr dra in dsr.Attrs)
                            AddDSDupeRuleAttr(dsr.Idn, dra);
                    }
                    bRet = true;
                }
            }
            return bRet;
        }
        //---------------------------------------------
        public int AddDSDupeRule(DSDupeRule dsr)
        {
            int iRet = NOT_EXIST;
            // Same preconditions as the update, except that no key is needed; NOT_EXIST is
            // returned when they fail.
            if (dsr != null &&
                dsr.RuleName != null && dsr.RuleName.Length > 0 &&
                dsr.Attrs != null && dsr.Attrs.Count > 0)
            {
                string sSql = "SELECT DA_DS_Dupe_Rule_Idn FROM DA_DS_Dupe_Rule WHERE RuleName = ?";
                string sRet = Get_Single_Value_Param(sSql, "RuleName", dsr.RuleName);
                // A name already in use sets m_LastError and returns NOT_EXIST.
                if (sRet != null && sRet.Length > 0)
                    m_LastError = Properties.Resources.Rule_with_this_name_already_exists;
                else
                {
                    string sInsert = "INSERT INTO DA_DS_Dupe_Rule(RuleName, LastEdited) VALUES (?, ?)";
					if (IsOracle)
						sInsert = "INSERT INTO DA_DS_Dupe_Rule(DA_DS_Dupe_Rule_Idn, RuleName, LastEdited) VALUES (0, ?, ?)";
                        
                    DateTime dt = DateTime.Now;
                    if (Execute_Param(sInsert, new string[] { "RuleName", "LastEdited" }, new object[] { dsr.RuleName, dt }))
                    {
                        // The key is read back with the same name lookup used for the duplicate
                        // check; if it does not parse, TryParse leaves iRet at 0.
                        sRet = Get_Single_Value_Param(sSql, "RuleName", dsr.RuleName);
                        int.TryParse(sRet, out iRet);
                        // Only a key above NOT_EXIST is stored on dsr and used to add the
                        // attributes.
                        if (iRet > NOT_EXIST)
                        {
                            dsr.Idn = iRet;
                            dsr.LastEdited = dt;
                            foreach (DSDupeRuleAttr dra in dsr.Attrs)
                            {
                                AddDSDupeRuleAttr(dsr.Idn, dra);
                            }
                        }
                    }
                }
            }
            return iRet;
        }
        //------------------
        private int AddDSDupeRuleAttr(int iRule, DSDupeRuleAttr dra)
        {
            int iRet = NOT_EXIST;
            // Attributes without a name are skipped, returning NOT_EXIST.
            if (dra != null &&
                dra.AttrName != null && dra.AttrName.Length > 0)
            {
                string sSql = "INSERT INTO DA_DS_Dupe_Attr(DA_DS_Dupe_Rule_Idn, AttrName, OneToMany, OtherAttrName, OtherAttrValue, OtherCondition, OtherMatchCount) VALUES ( ";
                // The Oracle form opens the VALUES list with 0 for the key column; both forms then
                // continue with the rule key.
                if (IsOracle)
                    sSql = "INSERT INTO DA_DS_Dupe_Attr(DA_DS_Dupe_Attr_Idn, DA_DS_Dupe_Rule_Idn, AttrName, OneToMany, OtherAttrName, OtherAttrValue, OtherCondition, OtherMatchCount) VALUES (0, " +
                    " ";
                // OneToMany becomes 1 or 0, and OtherCondition and OtherCount go inline through
                // ToString. AttrName, OtherAttr and OtherValue are parameters, in that order.
                sSql += iRule.ToString() +
                    ", ?, " + (dra.OneToMany ? "1" : "0") + ", ?, ?, " + 
                    dra.OtherCondition.ToString() + ", " + dra.OtherCount.ToString() + ")";
                if (Execute_Param(sSql, new string[] { "AttrName", "OtherAttrName", "OtherAttrValue" },
                    new string[] { dra.AttrName, dra.OtherAttr, dra.OtherValue }))
                {
                    // Returns the highest attribute key after the insert, or 0 when it does not
                    // parse; callers in this class ignore the value.
                    sSql = "SELECT MAX(DA_DS_Dupe_Attr_Idn) FROM DA_DS_Dupe_Attr";
                    try
                    {
                        int.TryParse(Get_SingleValue(sSql), out iRet);
                    }
                    catch
                    {
                    }
                }
            }
            return iRet;

        }
        //-------------------------
        public bool ExportDupeRuleData(string sFile)
        {
            try
            {
                // GetAllDSDupeRule never returns null, so an empty rule set still writes a file
                // holding an empty list.
                List<DSDupeRule> rules = GetAllDSDupeRule();
                if (rules != null)
                {
                    System.Xml.Serialization.XmlSerializer xs = new XmlSerializer(typeof(List<DSDupeRule>));
                    TextWriter writer = new StreamWriter(sFile);
                    xs.Serialize(writer, rules);
                    writer.Close();
                }
                return true;

            }
            catch (Exception ex)
            {
                m_LastError = Properties.Resources.Error_in_Export_Data + ex.Message;
                return false;
            }
        }
        //-------------------------------------
        /// <summary>
        /// Read Xml serialized data of DSDupeRule and inserts into database
        /// </summary>
        /// <param name="sFile">fully qualified path to file to import</param>
        /// <returns>true on success</returns>
        public bool ImportDupeRuleData(string sFile)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer xs = new XmlSerializer(typeof(List<DSDupeRule>));
                FileStream fs = new FileStream(sFile, FileMode.Open);
                List<DSDupeRule> importedEntries = (List<DSDupeRule>)xs.Deserialize(fs);
                fs.Close();
                if (importedEntries != null)
                {
                    // Matching is by name: a known rule takes the local key and is updated,
                    // replacing its attributes; otherwise it is added. Results are not checked, so
                    // rules without a name or without attributes are left out with no error.
                    foreach (DSDupeRule dsr in importedEntries)
                    {
                        DSDupeRule dsr2 = GetDSDupeRule(dsr.RuleName);
                        if (dsr2 != null)
                        {
                            dsr.Idn = dsr2.Idn;
                            UpdateDSDupeRule(dsr);
                        }
                        else
                            AddDSDupeRule(dsr);
                    }
                }
                return true;

            }
            catch (Exception ex)
            {
                m_LastError = Properties.Resources.Error_in_Importing_Data + ex.Message;
                return false;
            }
        }
        //--------------
        public DateTime GetDSLastEdited()
        {
            string sSql = "SELECT MAX(LastEdited) FROM DA_DS_Dupe_Rule";
            DateTime dt = DateTime.MinValue;
            try
            {
                // MAX over an empty table gives NULL, and casting it to DateTime throws. The catch
                // keeps DateTime.MinValue, so an empty table reads as MinValue.
                dt = (DateTime)Get_TableValues(sSql).Rows[0][0];
            }
            catch { }
            return dt;
        }
        //-----------
        public bool DoesDSDupeNameExistWithDiffIdn(int iIdn, string sName)
        {
            bool bRet = false;
            // Counts rows with the name under a different key. Renaming rule 5 to a name held by
            // rule 7 counts 1 and returns true, while keeping rule 5's own name counts 0.
            string sSql = "SELECT COUNT(*) FROM DA_DS_Dupe_Rule WHERE RuleName = ? AND DA_DS_Dupe_Rule_Idn <> " + iIdn.ToString();
            try
            {
                int iCount;
                int.TryParse(Get_Single_Value_Param(sSql, "RuleName", sName), out iCount);
                bRet = iCount > 0;
            }
            catch { }
            return bRet;
        }
        #endregion
    //=================================================================================
        public bool AddWMIFileContentsEntry(string sFile)
        {
            // Adds a row with only the name and the send time; there is no check for an existing
            // name and no Oracle form.
            string sSql = "INSERT INTO MP_WMI_FileContents(FileName, FileSent) VALUES(?, ?)";
            return Execute_Param(sSql, new string[] { "FileName", "FileSent" }, new object[] { sFile, DateTime.Now });

        }
        public bool AddWMIFileContentsContents(string sFile, string sContents)
        {
            // Rows sent more than an hour ago are purged before each write.
            DeleteWMIFileContentsOld();
            string sSql = "SELECT FileName FROM MP_WMI_FileContents WHERE FileName = ?";
            string sTemp = Get_Single_Value_Param(sSql, "FileName", sFile);
            // A new name is inserted with the current time. A known name only gets new Contents
            // while FileSent keeps its first value, so the row still expires an hour after it was
            // first written.
            if (sTemp == null || sTemp.Length == 0)
            {
                sSql = "INSERT INTO MP_WMI_FileContents(FileName, FileSent, Contents) VALUES(?, ?, ?)";
                return Execute_Param(sSql, new string[] { "FileName", "FileSent", "Contents" }
                    , new object[] { sFile, DateTime.Now, sContents });
            }
            else
            {
                sSql = "UPDATE MP_WMI_FileContents SET Contents = ? WHERE FileName = ?";
                return Execute_Param(sSql, new string[] { "Contents", "FileName" }
            , new object[] { sContents, sFile });
            }
        }
        //-------------------------------------
        public string GetWMIFileContentsContents(string sFile)
        {
            string sSql = "SELECT Contents FROM MP_WMI_FileContents WHERE FileName = ?";
            // Returns the stored contents for the exact file name, as returned by
            // Get_Single_Value_Param.
            return Get_Single_Value_Param(sSql, "FileName", sFile);
        }
        //-------------------------------------------
        public bool DeleteWMIFileContents(string sFile)
        {
            string sSql = "DELETE FROM MP_WMI_FileContents WHERE FileName = ?";
            return Execute_Param(sSql, "FileName", sFile);
        }

        //-------------------------------------------
        public bool DeleteWMIFileContentsOld()
        {
            // The cutoff is now minus one hour: a row sent 61 minutes ago is deleted, one sent 59
            // minutes ago stays.
            DateTime time = DateTime.Now.Subtract(TimeSpan.FromHours(1));
            string sSql = "DELETE FROM MP_WMI_FileContents WHERE FileSent < ?";
            return Execute_Param(sSql, "FileSent", time);
        }
        //===============================
        public IList<string> GetCredentialManagerLogins()
        {
            // Selects credential rows whose CredType is RemoteScanner and returns the string array
            // from Get_MultipleValues as the list.
            string sSql = "SELECT * FROM CSEPCredentials where CredType = 'RemoteScanner'";
            string[] sLogins = Get_MultipleValues(sSql);

            return sLogins;
        }

    }
}
