/*
 * Represents a preferred server record stored through the Exportable base. The record holds a
 * name, a description, test options, read and write credentials, the IPv4 and IPv6 address ranges
 * the server covers, and its links to file replication source paths. Loading from the database
 * only raises flags, and the ranges, source paths and password decryption are fetched lazily on
 * the first read of the matching property. OnSaveToDB encrypts passwords, makes the name the Guid,
 * writes the base row, and then reconciles the range and FileReplJob link rows according to the
 * save level. Static members find servers by name, address or replicator, keep a two-minute cache
 * of names and ranges for address matching, and read agentless and SNMP credential rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data.SNMP;
using System.Net;
using CyviVia.ManagementSuite.Diagnostics;
using System.Net.Sockets;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Every constructor chains to the connection-string constructor, so each instance has its own
	/// IP limit table helper, and all range reads, writes and deletes go through it.
	/// </summary>
	public class PreferredServer : Exportable, IPreferredServer
	{
		#region Fields
		private PreferredServerIPLimitTable _ipLimitTable;
		protected string _description;
		private TestingModes _testMode;
		/// <summary>
		/// Starts as an empty string rather than null for servers that never set a test URI.
		/// </summary>
		protected string _httpTestUri = "";

		[System.Xml.Serialization.XmlIgnore]
		[EColumn()]
		public int? Replicator_Idn;
		[System.Xml.Serialization.XmlIgnore]
		[EColumn("computer.DisplayName as ReplicatorName", true)]
		public string ReplicatorName;
		[System.Xml.Serialization.XmlIgnore]
		[EColumn("(select count (FileReplSourcePath_Idn) from FileReplJob j where j.PreferredServer_Idn = e.PreferredServer_Idn) as SourcePathCount", true)]
		public int SourcePathCount;

		[System.Xml.Serialization.XmlElement("WritePassword")]
		[EColumn("WritePassword")]
		public string WritePasswordEncrypted;

		/// <summary>
		/// Plain-text passwords, filled by DelayDecryptPasswords or by the setters and turned into
		/// ciphertext by EncryptPasswords.
		/// </summary>
		private string _writePassword;
		private string _password;

		// Delay loading of these items
		private bool _shouldDelayLoadIPAddresses;
		/// <summary>
		/// Set by OnLoadFromDB and cleared when the matching property performs its one deferred
		/// load.
		/// </summary>
		private bool _shouldDelayLoadIPV6Addresses;
		/// <summary>
		/// True when the last IPv6 load threw; OnSaveToDB then leaves the stored IPv6 rows
		/// untouched, and assigning IPV6Addresses or reloading clears it.
		/// </summary>
		private bool _ipV6LoadFailed;
		private bool _shouldDelayLoadSourcePaths;
		private List<FileReplSourcePath> _sourcePaths;
		/// <summary>
		/// Raised after a database load or an XML import, so the first access to either password
		/// property decrypts both once.
		/// </summary>
		private bool shouldDecryptPasswords = false;
		#endregion

		#region Properties

		protected PreferredServerIPLimitTable IPLimitTable
		{
			get { return _ipLimitTable; }
			set { _ipLimitTable = value; }
		}

		[EColumn()]
		public string Description
		{
			get { return _description; }
			set
			{
				_description = value;
			}

		}

		[EColumn("ServerName")]
		public override string Name
		{
			get
			{
				return base.Name;
			}

			set
			{
				base.Name = value;
			}

		}

		public override string TableName
		{
			get { return "PreferredServer"; }
		}

		[EColumn("TestingOptions")]
		public TestingModes TestMode
		{
			get { return _testMode; }
			set { _testMode = value; }
		}

		[EColumn()]
		public string HttpTestUri
		{
			get { return _httpTestUri; }
			set { _httpTestUri = value; }
		}

		public override string SelectPrefix
		{
			get
			{
				// The join provides the computer alias that the ReplicatorName column expression
				// reads.
				return base.SelectPrefix + "LEFT OUTER JOIN Computer on e.Replicator_Idn = computer.Computer_Idn ";
			}
		}

		[EColumn()]
		public string WriteUsername { get; set; }

		/// <summary>
		/// Both accessors run the pending decryption first, so a value assigned before any read is
		/// not later overwritten by the decrypted stored value.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string WritePassword
		{
			get
			{
				DelayDecryptPasswords();
				return _writePassword;
			}
			set
			{
				DelayDecryptPasswords();
				_writePassword = value;
			}
		}

		/// <summary>
		/// Refreshes the ciphertext from the current plain text so the exported XML carries the
		/// encrypted form.
		/// </summary>
		public override void BeforeExport()
		{
			base.BeforeExport();
			EncryptPasswords();
		}

		/// <summary>
		/// The import filled only the encrypted fields, so decryption is deferred to the first
		/// password access.
		/// </summary>
		public override void AfterImport()
		{
			base.AfterImport();
			shouldDecryptPasswords = true;
		}

		[EColumn()]
		public string Username { get; set; }

		[EColumn("Password")]
		[System.Xml.Serialization.XmlElement("Password")]
		public string PasswordEncrypted { get; set; }

		/// <summary>
		/// Follows the same deferred-decryption rule as WritePassword.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string Password
		{
			get
			{
				DelayDecryptPasswords();
				return _password;
			}
			set
			{
				DelayDecryptPasswords();
				_password = value;
			}
		}

		/// <summary>
		/// Loads the ranges at most once after each database load; the flag is cleared before the
		/// load runs.
		/// </summary>
		public List<IPAddressRange> IPAddresses
		{
			get
			{
				if (_shouldDelayLoadIPAddresses)
				{
					_shouldDelayLoadIPAddresses = false;
					_ipAddresses = LoadIPAddressRanges();
				}
				return _ipAddresses;
			}

			set { _ipAddresses = value; }
		}

		/// <summary>
		/// Defaults to an empty list, so servers not loaded from the database return an empty list
		/// rather than null.
		/// </summary>
		protected List<IPAddressRange> _ipAddresses = new List<IPAddressRange>();

		protected List<IPV6AddressRange> _ipV6Addresses = new List<IPV6AddressRange>();
		public List<IPV6AddressRange> IPV6Addresses
		{
			get
			{
				if (_shouldDelayLoadIPV6Addresses)
				{
					_shouldDelayLoadIPV6Addresses = false;
					_ipV6Addresses = LoadIPV6AddressRanges();
				}
				return _ipV6Addresses;
			}

			// A list assigned directly is treated as complete, so the failure flag is cleared and
			// OnSaveToDB will write it.
			set { _ipV6Addresses = value; _ipV6LoadFailed = false; }
		}

		/// <summary>
		/// Has no default, so it stays null until it is assigned or LoadSourcePaths runs;
		/// LoadSourcePaths clears the flag itself.
		/// </summary>
		public List<FileReplSourcePath> SourcePaths
		{
			get
			{
				if (_shouldDelayLoadSourcePaths)
				{
					LoadSourcePaths();
				}
				return _sourcePaths;
			}
			set { _sourcePaths = value; }
		}
		#endregion

		/// <summary>
		/// The flag must be cleared before anything else, because the assignments below go through
		/// the Password and WritePassword setters, which call this method again and would otherwise
		/// recurse.
		/// </summary>
		protected void DelayDecryptPasswords()
		{
			if (shouldDecryptPasswords)
			{
				shouldDecryptPasswords = false;
				// Outside a core, both passwords get the placeholder, and EncryptPasswords skips
				// that value, so the stored ciphertext survives the next save unchanged.
				if (Database.Database.db.IsCore == false)
				{
					// skip decrypting the password because we cant encrypt the password on the next save because certificate is not available
					Password = DataStrings.DecryptNotAvailable;
					WritePassword = DataStrings.DecryptNotAvailable;
				}
				else
				{
					Password = CryptoHelper.Decrypt(PasswordEncrypted, 1);

					// A null write ciphertext becomes a null write password, while the main
					// password ciphertext is always passed to Decrypt.
					if (WritePasswordEncrypted.IsNull())
						WritePassword = null;
					else
						WritePassword = CryptoHelper.Decrypt(WritePasswordEncrypted, 1);
				}
			}
		}

		/// <summary>
		/// Reads the private fields rather than the properties, so a still-pending decryption is
		/// not forced; a null or placeholder value leaves the loaded ciphertext as it is.
		/// </summary>
		protected void EncryptPasswords()
		{
			if (_writePassword != null && _writePassword != DataStrings.DecryptNotAvailable)
			{
				WritePasswordEncrypted = PSCredentials.EncryptV10(_writePassword);
			}
			if (_password != null && _password != DataStrings.DecryptNotAvailable)
			{
				PasswordEncrypted = PSCredentials.EncryptV10(_password);
			}
		}

		#region Constructors

		public PreferredServer()
			: this(Database.Database.db.ConnectionString)
		{
		}

		/// <summary>
		/// The integer is cast to TestingModes without a range check, and the Password assignment
		/// only stores the value because no decryption is pending yet.
		/// </summary>
		public PreferredServer(string name, string description, int testingOptions, string httpTestUri, string username, string password)
			: this(Database.Database.db.ConnectionString)
		{
			Name = name;
			Description = description;
			TestMode = (TestingModes)testingOptions;
			HttpTestUri = httpTestUri;
			Username = username;
			Password = password;
		}

		public PreferredServer(string connectionString)
		{
			IPLimitTable = new PreferredServerIPLimitTable(connectionString);
		}

		/// <summary>
		/// Fills the fields straight from a query row at the FileReplication level.
		/// </summary>
		internal PreferredServer(string connectionString, DataRow row)
			: this(connectionString)
		{
			DB.FillFromRow(this, row, DBLoadSaveLevel.FileReplication);
		}

		#endregion

		#region Store/Load

		/// <summary>
		/// Uses a positive ID as is; otherwise it resolves the ID from the Guid and caches it in ID
		/// for later calls.
		/// </summary>
		protected int GetServerId()
		{
			if (0 < ID)
				return ID;

			ID = GetIDFromGuid(GetType(), Guid);
			return ID;
		}

		/// <summary>
		/// A null or empty collection removes every IPv4 limit row for this server.
		/// </summary>
		protected void StoreIPAddressRange(ICollection<IPAddressRange> addresses)
		{
			if (addresses == null || addresses.Count == 0)
			{
				IPLimitTable.DeleteAll(GetServerId());
				return;
			}

			// Validates every range before any row is changed, so an invalid range throws with the
			// table untouched.
			foreach (IPAddressRange ipAddressRange in addresses)
			{
				ipAddressRange.Validate();
			}

			// Maps each stored Start to its DBStart; a duplicate Start keeps the first row seen.
			List<IPAddressRange> oldValues = LoadIPAddressRanges();
			Hashtable origHash = new Hashtable();

			foreach (IPAddressRange oldRange in oldValues)
			{
				if (!origHash.Contains(oldRange.Start))
					origHash.Add(oldRange.Start, oldRange.DBStart);
			}

			foreach (IPAddressRange ipAddressRange in addresses)
			{
				IPLimitTable.Set(GetServerId(), ipAddressRange.DBStart, ipAddressRange.DBEnd);
				if (origHash.Contains(ipAddressRange.Start))
				{
					origHash.Remove(ipAddressRange.Start);
				}
			}

			foreach (string key in origHash.Keys)
			{
				// Deletes each leftover range by the stored DBStart value.
				IPLimitTable.Delete(GetServerId(), origHash[key] as string);
			}
		}

		/// <summary>
		/// IPv6 ranges are not diffed; after validation, the whole list goes to SetV6All as
		/// (Prefix, NetworkAddress) pairs.
		/// </summary>
		protected void StoreIPV6AddressRange(ICollection<IPV6AddressRange> addresses)
		{
			if (addresses == null || addresses.Count == 0)
			{
				IPLimitTable.DeleteAllV6(GetServerId());
				return;
			}

			foreach (IPV6AddressRange ipAddressRange in addresses)
			{
				ipAddressRange.Validate();
			}

			var ds = new List<Tuple<string,string>>();
			foreach (IPV6AddressRange ipAddressRange in addresses)
			{
				ds.Add(new Tuple<string,string>(ipAddressRange.Prefix, ipAddressRange.NetworkAddress));
			}
			IPLimitTable.SetV6All(GetServerId(), ds);
		}

		/// <summary>
		/// Load all the source paths and FLR jobs associated with this PS
		/// </summary>
		public void LoadSourcePaths()
		{
			// Uses ID directly rather than GetServerId, so the ID must already be known.
			_shouldDelayLoadSourcePaths = false;
			SourcePaths = FileReplSourcePath.GetAllForPreferredServer(ID);
		}

		/// <summary>
		/// Removes only the FileReplJob link rows for this server, not the source paths themselves,
		/// and then empties the in-memory list.
		/// </summary>
		protected void DeleteSourcePaths()
		{
			// Delete the previous relationships in the DB
			Database.Database.db.ExecuteNonQueryP("Delete FileReplJob where PreferredServer_Idn = ?", -1, new object[] { ID });
			if (SourcePaths != null)
				SourcePaths.Clear();
		}

		public void AddSourcePaths(List<FileReplSourcePath> paths)
		{
			// Reloads the current links first, so the merge starts from what the database holds.
			LoadSourcePaths(); //Need to load what we have first..

			// Keyed by ID, so an incoming path replaces an existing one with the same ID.
			Dictionary<int, FileReplSourcePath> newDico = new Dictionary<int, FileReplSourcePath>();

			if (SourcePaths != null)
			{
				foreach (FileReplSourcePath path in SourcePaths)
				{
					newDico[path.ID] = path;
				}
			}

			foreach (FileReplSourcePath path in paths)
			{
				newDico[path.ID] = path;
			}

			SourcePaths = new List<FileReplSourcePath>(newDico.Values);
			// Saves at a level that rewrites links but does not call SaveIfChanged, so paths must
			// already have IDs to be linked.
			SaveSourcePaths(DBLoadSaveLevel.NameSourcePathsAndAddressRanges);
		}

		// When called by the user it is assumed that all source paths without IDs are new and the connection table will be updated to match
		public void SaveSourcePaths(DBLoadSaveLevel whatToSave)
		{
			// If null or no source paths, just delete everything
			if (SourcePaths == null || SourcePaths.Count == 0)
			{
				// A missing or empty list sets the count to zero and removes every link row.
				SourcePathCount = 0;
				DeleteSourcePaths();
				return;
			}

			SourcePathCount = SourcePaths.Count;
			// Collects the linked source path IDs currently stored; whatever is still in idn2bool
			// after the loop is stale.
			DataTable allIds = Database.Database.db.ExecuteDataTableP("Select FileReplSourcePath_Idn from FileReplJob WITH(NOLOCK) where PreferredServer_Idn = ?", false, new object[] { ID });
			Dictionary<int, bool> idn2bool = new Dictionary<int, bool>();

			if (allIds.Rows != null)
			{
				foreach (DataRow row in allIds.Rows)
				{
					idn2bool[RowHelper.GetInt(row, "FileReplSourcePath_Idn", 0)] = true;
				}
			}

			// Correct the IDN relationships
			foreach (FileReplSourcePath path in SourcePaths)
			{
				// Only the FileReplication level saves the paths themselves, which can give new
				// paths an ID; at other levels a path with ID 0 or less gets no link.
				if (whatToSave == DBLoadSaveLevel.FileReplication)
					path.SaveIfChanged();
				if (path.ID > 0)
				{
					if (!idn2bool.ContainsKey(path.ID))
					{
						Database.Database.db.ExecuteNonQueryP("Insert into FileReplJob (FileReplSourcePath_Idn, PreferredServer_Idn) VALUES(?,?)", -1, new object[] { path.ID, ID });
					}
					else
					{
						// Marks this link as still wanted. For example, with stored links 3 and 5
						// and paths 5 and 7, link 7 is inserted, 5 is kept and 3 is deleted below.
						idn2bool.Remove(path.ID);
					}
				}
			}

			// Remove anything that is left over in the DB
			foreach (int key in idn2bool.Keys)
			{
				Database.Database.db.ExecuteNonQueryP("Delete FileReplJob Where FileReplSourcePath_Idn = ? AND PreferredServer_Idn = ?", -1, new object[] { key, ID });
			}
		}

		protected List<IPAddressRange> LoadIPAddressRanges()
		{
			List<IPAddressRange> addresses = new List<IPAddressRange>();
			DataTable dataTable = IPLimitTable.GetIPAddressesForServer(GetServerId());
			// Returns an empty list rather than null when there are no rows.
			if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0)
				return addresses;

			foreach (DataRow row in dataTable.Rows)
			{
				string startAddress = "", endAddress = "";
				PreferredServerIPLimitTable.ExtractDataFromRow(row, ref startAddress, ref endAddress);

				IPAddressRange range = new IPAddressRange();
				range.DBStart = startAddress;
				range.DBEnd = endAddress;
				addresses.Add(range);
			}

			return addresses;
		}

		protected List<IPV6AddressRange> LoadIPV6AddressRanges()
		{
			List<IPV6AddressRange> addresses = new List<IPV6AddressRange>();
			try
			{
				// Errors are caught here, unlike the IPv4 load, so whatever ranges were read
				// before the failure are returned and the failure flag is set.
				DataTable dataTable = IPLimitTable.GetIPV6AddressesForServer(GetServerId());
				if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0)
					return addresses;

				foreach (DataRow row in dataTable.Rows)
				{
					string prefix = "", networkAddress = "";
					PreferredServerIPLimitTable.ExtractDataFromRowV6(row, ref prefix, ref networkAddress);

					IPV6AddressRange range = new IPV6AddressRange();
					range.Prefix = prefix;
					range.NetworkAddress = networkAddress;
					addresses.Add(range);
				}
			}
			catch (Exception e)
			{
				CyviVia.ManagementSuite.Diagnostics.RollingLog.Log("LoadIPV6AddressRanges exception: {0},",e.Message);				
				_ipV6LoadFailed = true;
			}

			return addresses;
		}
		#endregion

		#region Base Class Implementation
		protected override string OrderBy
		{
			get { return "ORDER BY e.ServerName"; }
		}

		/// <summary>
		/// For this type the Guid is the server name; this returns early when a Guid and a positive
		/// ID exist, and otherwise backfills null Guids in the table with ServerName.
		/// </summary>
		protected override void EnsureGuidsAreInTable()
		{
			if (!string.IsNullOrEmpty(Guid) && ID > 0)
				return;

			var sql = string.Format("update {0} set Guid = ServerName WHERE guid is null", TableName);
			Database.Database.db.ExecuteNonQuery(sql);
			Guid = Name;
		}

		/// <summary>
		/// Sets the owner fields to 1, then saves at the level that includes address ranges and
		/// source paths, without the core match check.
		/// </summary>
		public void Commit()
		{
			Owner = "1";
			OwnerID = 1;
			SaveToDB(false, DBLoadSaveLevel.NameSourcePathsAndAddressRanges);
		}


		protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
		{

			// Runs before the base save so the row is written with ciphertext from the current
			// plain text.
			EncryptPasswords();
			// On a rename, the ID is resolved from the old Guid before Guid takes the new name,
			// because the old name is the only key that finds the existing row.
			if (String.Compare(Name, Guid) != 0)
			{
				if (ID <= 0)
				{
					ID = GetIDFromGuid(GetType(), Guid);
				}
				Guid = Name;
			}

			base.OnSaveToDB(failIfCoresDontMatch, whatToSave);
			// Save levels are compared by order, so any level from AddressRange upward also stores
			// ranges.
			if (whatToSave >= DBLoadSaveLevel.AddressRange)
			{
				// Reading the properties here forces any pending lazy load; an unloaded default
				// empty list would otherwise make StoreIPAddressRange delete every stored range.
				StoreIPAddressRange(IPAddresses);
				// The getter runs before the flag check because the load itself is what sets
				// _ipV6LoadFailed.
				List<IPV6AddressRange> ipV6Addresses = IPV6Addresses;
				// Ranges from an incomplete load are not written, so the stored IPv6 limits stay.
				if (!_ipV6LoadFailed)
					StoreIPV6AddressRange(ipV6Addresses);
			}
			if (whatToSave >= DBLoadSaveLevel.NameSourcePathsAndAddressRanges)
			{
				SaveSourcePaths(whatToSave);
			}
		}

		public void Delete()
		{
			DeleteFromDB();
		}

		public override void OnDeleteFromDB()
		{
			try
			{
				// Both range tables, the link rows and the base row are deleted in one
				// transaction.
				Database.Database.db.BeginTransaction();
				Database.Database.db.ExecuteNonQueryP("DELETE PreferredServerIPLimit WHERE PreferredServer_Idn = ?", -1, new object[] { ID });
				Database.Database.db.ExecuteNonQueryP("DELETE PreferredServerIPV6Limit WHERE PreferredServer_Idn = ?", -1, new object[] { ID });
				DeleteSourcePaths();

				base.OnDeleteFromDB();
				Database.Database.db.CommitTransaction();
			}
			catch (Exception ex)
			{
				// On any failure the whole delete is rolled back, and the exception is logged, not
				// rethrown, so callers get no error.
				Database.Database.db.RollbackTransaction();
				RollingLog.Log("Could not delete preferred server exception: {0},", ex.Message);
			}
		}

		public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
		{
			base.OnLoadFromDB(rh, whatToLoad);
			// Nothing extra is read here; only the deferred-load flags are set, according to the
			// load level.
			shouldDecryptPasswords = true;
			if (whatToLoad >= DBLoadSaveLevel.AddressRange)
			{
				_shouldDelayLoadIPAddresses = true;
				_shouldDelayLoadIPV6Addresses = true;
				_ipV6LoadFailed = false;
			}
			if (whatToLoad >= DBLoadSaveLevel.NameSourcePathsAndAddressRanges)
			{
				_shouldDelayLoadSourcePaths = true;
			}
		}
		#endregion

		#region Static Members
		[Obsolete("Use the method that does not required connection string")]
		public static ArrayList GetAll(string connectionString)
		{
			// The connection string is ignored.
			return GetAll();
		}

		public static ArrayList GetAll()
		{
			List<Exportable> allItemsResult = Exportable.EnumerateInDB(typeof(PreferredServer));
			ArrayList rtnVal = new ArrayList();
			// Each enumerated item is cast to PreferredServer while it is copied into the
			// ArrayList.
			foreach (PreferredServer item in allItemsResult)
			{
				rtnVal.Add(item);
			}
			return rtnVal;
		}

		public static PreferredServer Get(int idn)
		{
			return (PreferredServer)LoadFromDB(typeof(PreferredServer), idn);
		}

		public static List<PreferredServer> GetAllForReplicator(int replicatorIdn, DBLoadSaveLevel whatToGet)
		{
			List<Exportable> results = LoadFromDBByColumn(typeof(PreferredServer), whatToGet, "Replicator_Idn", replicatorIdn);
			return DB.ConvertResultsToType<PreferredServer>(results);
		}

		/// <summary>
		/// SQL "= NULL" never matches, so a null old ID builds "is NULL" with just the new value as
		/// parameter. For example, (null, 4) updates every unassigned server to replicator 4, and a
		/// null new ID clears the column.
		/// </summary>
		public static void ReplaceReplicator(int? oldIdn, int? newIdn)
		{
			ArrayList parms = new ArrayList();
			parms.Add(newIdn);
			string sql = "update PreferredServer set Replicator_Idn = ? WHERE Replicator_Idn ";
			if (oldIdn == null)
				sql += "is NULL";
			else
			{
				sql += "= ?";
				parms.Add(oldIdn);
			}
			Database.Database.db.ExecuteNonQueryP(sql, -1, parms.ToArray());
		}

		// Sets the replicator by internal table to avoid a lot of processing.  This 
		// is used for the master core.  This will not refresh the in memory representation.
		public bool SetReplicator(int? replicator_Idn)
		{
			try
			{
				Database.Database.db.ExecuteUpdateP("PreferredServer", "Replicator_Idn", replicator_Idn, ID);
				return true;
			}
			catch (Exception e)
			{
				RollingLog.Log("SetReplicator to {0} failed.  {1}", replicator_Idn, e.Message);
				return false;
			}
		}

		/// <summary>
		/// Builds servers holding only a name and ranges, starting a new object whenever the name
		/// differs from the previous row, so rows for one server must arrive together.
		/// </summary>
		public static List<PreferredServer> GetAllNamesAndIPAddressRanges(string connectionString)
		{
			List<PreferredServer> listOfPreferredServers = new List<PreferredServer>();
			PreferredServerTable psTbl = new PreferredServerTable();

			DataTable dt = psTbl.GetAllNamesAndAddressRanges();

			if (dt == null || psTbl == null) return listOfPreferredServers;

			PreferredServer previous = null;
			foreach (DataRow iterRow in dt.Rows)
			{
				string name = iterRow["ServerName"].ToString().Trim();
				string a, b;

				if (iterRow["StartingIPAddress"] == System.DBNull.Value)
					a = "0.0.0.0";
				else
					a = iterRow["StartingIPAddress"].ToString().Trim();

				if (iterRow["EndingIPAddress"] == System.DBNull.Value)
					b = "255.255.255.255";
				else
					b = iterRow["EndingIPAddress"].ToString().Trim();

				if (previous == null || previous.Name != name)
				{
					previous = new PreferredServer(connectionString);
					previous.Name = name;
					listOfPreferredServers.Add(previous);
				}

				RollingLog.LogDebug("Adding range of {0} to {1}", a, b);
				// These objects were never loaded from the database, so IPAddresses returns the
				// default list and the Add lands there.
				previous.IPAddresses.Add(new IPAddressRange(a, b));
			}

			DataTable ipv6addresses = psTbl.GetAllNamesAndAddressRangesIPv6();
			if (ipv6addresses == null)
				return listOfPreferredServers;

			foreach (DataRow iterRow in ipv6addresses.Rows)
			{
				string name = iterRow["ServerName"].ToString().Trim();
				string prefix, address;

				// A null prefix becomes "0" and a null network address "::1".
				if (iterRow["Prefix"] == System.DBNull.Value)
					prefix = "0";
				else
					prefix = iterRow["Prefix"].ToString().Trim();

				if (iterRow["NetworkAddress"] == System.DBNull.Value)
					address = "::1";
				else
					address = iterRow["NetworkAddress"].ToString().Trim();

				// previous still points at the last server from the IPv4 pass, so IPv6 rows with
				// that name join it, and any other name gets a new object even if the list already
				// has one.
				if (previous == null || previous.Name != name)
				{
					previous = new PreferredServer(connectionString);
					previous.Name = name;
					listOfPreferredServers.Add(previous);
				}

				previous.IPV6Addresses.Add(new IPV6AddressRange(prefix, address));
			}

			return listOfPreferredServers;
		}

		public static ArrayList GetAll(string connectionString, string ipAddress)
		{
			PreferredServerTable psTbl = new PreferredServerTable();

			// The address is padded before the query, so it is compared in the same padded form
			// used by the stored ranges.
			DataTable dt = psTbl.GetAllForIpAddress(IpAddressString.Pad(ipAddress));

			if (dt == null || psTbl == null) return new ArrayList(0);

			ArrayList al = new ArrayList(dt.Rows.Count);

			foreach (DataRow row in dt.Rows)
			{
				al.Add(new PreferredServer(connectionString, row));
			}
			return al;
		}

		public static ArrayList GetDataByName(string serverName)
		{
			return GetDataByName(Database.Database.db.ConnectionString, serverName);
		}

		/// <summary>
		/// Returns the credentials of the first server whose name matches case-insensitively; when
		/// none matches, it returns false with both outputs empty.
		/// </summary>
		public static bool GetPreferredServerCredentials(string serverName, out string userName, out string password)
		{
			ArrayList psServers = PreferredServer.GetDataByName(serverName);
			userName = string.Empty;
			password = string.Empty;

			foreach (PreferredServer ps in psServers)
			{
				if (ps.Name.ToLower() == serverName.ToLower())
				{
					userName = ps.Username;
					password = ps.Password;
					RollingLog.LogDebug("Found credentials for: '{0}'", serverName);
					return true;
				}
			}

			RollingLog.Log("WARNING: Could not find server with name: '" + serverName + "'");
			return false;
		}

		/// <summary>
		/// Fills four parallel lists, one entry per row at the same index, passes passwords through
		/// as stored, and returns true regardless of how many rows matched.
		/// </summary>
		public static bool GetAgentlessAccessCredentialsInternal(string deviceID, string credType, string hostName, int[] ids, out List<string> usernames, out List<string> passwords, out List<string> credTypes, out List<int> outIds)
		{
			AgentlessCredentialsTable acTable = new AgentlessCredentialsTable();
			DataTable dTable = acTable.GetCredentials(deviceID, credType, hostName, ids);

			usernames = new List<string>();
			passwords = new List<string>();
			credTypes = new List<string>();
			outIds = new List<int>();

			foreach (DataRow row in dTable.Rows)
			{
				usernames.Add(row["Username"].ToString());
				passwords.Add(row["Password"].ToString());
				credTypes.Add(row["CredType"].ToString());
				outIds.Add(row.GetInt("CSEPCredentials_Idn"));
			}

			return true;
		}

		/// <summary>
		/// Same as the overload above but without filtering by credential IDs.
		/// </summary>
		public static bool GetAgentlessAccessCredentialsInternal(string deviceID, string credType, string hostName, out List<string> usernames, out List<string> passwords, out List<string> credTypes, out List<int> ids)
		{
			AgentlessCredentialsTable acTable = new AgentlessCredentialsTable();
			DataTable dTable = acTable.GetCredentials(deviceID, credType, hostName);

			usernames = new List<string>();
			passwords = new List<string>();
			credTypes = new List<string>();
			ids = new List<int>();

			foreach (DataRow row in dTable.Rows)
			{
                usernames.Add(row["Username"].ToString());
                passwords.Add(row["Password"].ToString());
                credTypes.Add(row["CredType"].ToString());
                ids.Add(row.GetInt("CSEPCredentials_Idn"));
            }

			return true;
        }

		/// <summary>
		/// Converts every row through GetSNMPCredential, which decrypts the passwords.
		/// </summary>
		public static List<SNMPCredentialHolder> GetAllSNMPCredentials(string deviceID)
		{
			var list = new List<SNMPCredentialHolder>();

			SNMPCredentialsTable acTable = new SNMPCredentialsTable();
			DataTable dTable = acTable.GetAllCredentials(deviceID);

			foreach (DataRow row in dTable.Rows)
			{
				var holder = GetSNMPCredential(row);
				list.Add(holder);
			}

			return list;
		}

		/// <summary>
		/// Like GetAllSNMPCredentials, but limited to the given credential IDs.
		/// </summary>
		public static List<SNMPCredentialHolder> GetSNMPCredentialsByIds(string deviceID, int[] ids)
		{
			var list = new List<SNMPCredentialHolder>();

			SNMPCredentialsTable acTable = new SNMPCredentialsTable();
			DataTable dTable = acTable.GetCredentialsByIds(deviceID, ids);

			foreach (DataRow row in dTable.Rows)
			{
				var holder = GetSNMPCredential(row);
				list.Add(holder);
			}

			return list;
		}

		public static ArrayList GetDataByName(string connectionString, string serverName)
		{
			PreferredServerTable psTbl = new PreferredServerTable();
			DataTable dt = psTbl.GetDataForSpecificServer(serverName);
			if (dt == null || psTbl == null) return new ArrayList(0);

			ArrayList al = new ArrayList(dt.Rows.Count);
			foreach (DataRow row in dt.Rows)
			{
				al.Add(new PreferredServer(connectionString, row));
			}
			return al;
		}

		/// <summary>
		/// Returns 4 for IPv4, 6 for IPv6 and 0 for anything that does not parse or is another
		/// family; 0 matches no range in GetAllFromCache.
		/// </summary>
		private static int GetAddressType(string address)
		{
			IPAddress parsed;
			if (!IPAddress.TryParse(address, out parsed))
			{
				RollingLog.Log("GetAddressType: Unable to parse: {0}", address);
				return 0;
			}

			switch (parsed.AddressFamily)
			{
				case AddressFamily.InterNetwork:
					return 4;
				case AddressFamily.InterNetworkV6:
					return 6;
				default:
					RollingLog.Log("GetAddressType: Unexpected Type: {0} for {1}", parsed.AddressFamily, address);
					return 0;
			}
		}

		/// <summary>
		/// Shared by all callers and guarded by locking the list itself; the MinValue timestamp
		/// forces a load on first use.
		/// </summary>
		private static List<PreferredServer> _preferredServerCache = new List<PreferredServer>();
		private static DateTime _lastLoadedCache = DateTime.MinValue;
		/// <summary>
		/// Returns the names of cached servers with a range containing the address, refreshing the
		/// cache when it is more than two minutes old.
		/// </summary>
		public static List<string> GetAllFromCache(string connectionString, string ipAddress)
		{
			List<string> psList = new List<string>();
			RollingLog.LogDebug("GetAllFromCache: Will search for this addressed: {0}", ipAddress);

			lock (_preferredServerCache)
			{
				// This method can be called a lot... try not to refresh the cache so much
				if (DateTime.Now - _lastLoadedCache > TimeSpan.FromMinutes(2))
				{
					RollingLog.LogDebug("GetAllFromCache: Refresh cache, retrieving ranges");
					_preferredServerCache.Clear();
					_preferredServerCache.AddRange(GetAllNamesAndIPAddressRanges(connectionString));
					_lastLoadedCache = DateTime.Now;
				}

				int addressType = GetAddressType(ipAddress);
				RollingLog.LogDebug("GetAllFromCache: Address type: {0}", addressType);

				// Each server is added at most once because the range loop breaks on the first
				// match; IPv4 compares padded strings, while IPv6 uses the address as given.
				foreach (PreferredServer ps in _preferredServerCache)
				{
					if (4 == addressType)
					{
						string paddedAddress = IpAddressString.Pad(ipAddress);
						foreach (IPAddressRange range in ps.IPAddresses)
						{
							if (range.Contains(paddedAddress))
							{
								RollingLog.Log("GetAllFromCache: adding preferred server: {0} client address {1}, range low {2} high {3}", ps.Name, paddedAddress, range.Start, range.End);
								psList.Add(ps.Name);
								break;
							}
							RollingLog.LogDebug("GetAllFromCache: IPv4 not contained in current range for preferred server: {0} client address {1}, range low {2} high {3}", ps.Name, paddedAddress, range.Start, range.End);
						}
					}
					if (6 == addressType)
					{
						foreach (IPV6AddressRange range in ps.IPV6Addresses)
						{
							if (range.Contains(ipAddress))
							{
								RollingLog.Log("GetAllFromCache: adding preferred server: {0} client address {1}, range NetworkAddress {2} Prefix {3}", ps.Name, ipAddress, range.NetworkAddress, range.Prefix);
								psList.Add(ps.Name);
								break;
							}
							RollingLog.LogDebug("GetAllFromCache: IPv6 not contained in current range for preferred server: {0} client address {1}, range NetworkAddress {2} Prefix {3}", ps.Name, ipAddress, range.NetworkAddress, range.Prefix);
						}
					}
				}
			}
			return psList;
		}

		private static SNMPCredentialHolder GetSNMPCredential(DataRow row)
		{
			SNMPCredentialHolder sh = new SNMPCredentialHolder();
			sh.Idn = row.GetInt("MP_SNMP_Logins_Idn");
			sh.Name = row.GetString("Name");
			sh.MaxRetries = row.GetInt("MaxRetries");
			// Timeout is read twice, and the stored value is used only when it is non-zero.
			sh.Timeout = (row.GetInt("Timeout") == 0) ? 10000 : row.GetInt("Timeout"); // There used to be a bad default value in the DB (we know, we know...) so account for 0 input
			sh.Version = row.GetInt("Version");
			sh.Username = row.GetString("Username");
			sh.Community = row.GetString("Community");
			sh.SecurityLevel = row.GetInt("SecurityLevel");
			sh.AuthenticationProtocol = row.GetInt("AuthProtocol");
			sh.PrivacyProtocol = row.GetInt("PrivProtocol");
			sh.ContextName = row.GetString("ContextName");

			string authPass = row.GetString("AuthPassword");
			// Both SNMP passwords are decrypted as they are read, so holders carry plain text.
			sh.AuthenticationPassword = CryptoHelper.Decrypt(authPass, 1);
			string privPass = row.GetString("PrivPassword");
			sh.PrivacyPassword = CryptoHelper.Decrypt(privPass, 1);
			return sh;
		}

		#endregion
	}
}
