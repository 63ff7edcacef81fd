using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;
using DdmDatabase = CyviVia.ManagementSuite.Database.DBCache;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// A file replication source path. The password is kept encrypted in the "Password" column and
	/// decrypted only on first read after loading.
	/// </summary>
	public class FileReplSourcePath : DBSaveable2
	{

        /// <summary>
        /// True from a database load until the plain password is first read or set, so loading
        /// never decrypts a password that is not used.
        /// </summary>
        private bool shouldDelayDecrypt = false;

        [EColumn]
        public string Name;
        [EColumn]
        public string SourcePath;
        [EColumn]
        public string Username;

        private string _password;
        [System.Xml.Serialization.XmlIgnore]
        public string Password
        {
            // Reading decrypts lazily; setting clears the pending flag so a loaded encrypted value
            // cannot overwrite a newly set password.
            get { 
                DelayDecrypt(); 
                return _password; }
            set { 
                shouldDelayDecrypt = false; 
                _password = value; }
        }

        /// <summary>
        /// Both the database column and XML export carry only the encrypted form; the plain
        /// property is excluded from XML.
        /// </summary>
        [EColumn("Password")]
        [System.Xml.Serialization.XmlElement("Password")]
        public string PasswordEncrypted { get; set; }

        [EColumn]
        public string Description;
        [EColumn]
        public int? Mirroring;

		[EColumn]
		[System.Xml.Serialization.XmlIgnore]
		public int? SourcePathAgentId;

		/// <summary>
		/// These values come from the joined TCP table, aliased t, in the load queries.
		/// </summary>
		[EColumn("t.Address", true)]
		public string SourceAgentIPAddress;
		[EColumn("t.HostName", true)]
		public string SourceAgentHostName;

		private int _id;
		[System.Xml.Serialization.XmlIgnore]
		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public string IDColumnName
		{
			get { return "FileReplSourcePath_Idn"; }
		}

        public void OnLoadFromDB (RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            // Only the encrypted column is loaded here; decryption waits for the first Password
            // read.
            shouldDelayDecrypt = true;
        }

        

		public int SaveIfChanged()
		{
			// we want to AVOID saving this ENTIRE source path if already exported before (used for search replacement on import)

			Exportable export = new Exportable();

			// force an assumption that the SourcePath is a guid identifying this file repl path
			// cannot trust the table field Idn
			export.Guid = "SourcePath:" + this.SourcePath;
			// A path already saved or exported in this run takes the recorded id and skips the
			// database save.
			if (export.AlreadySavedOrExported(false))
			{
				this.ID = export.ID;
				return this.ID;
			}

			// try our best to make sure we will never be using a different ID
			if (this.ID <= 0)
			{
				FileReplSourcePath srcPath = FileReplSourcePath.Get(this.SourcePath);
				// pull the ID to make sure it actually exists in DB
				if (srcPath != null)
					this.ID = srcPath.ID;
			}

			// run the DB save, i.e. normally
			export.ID = this.Save();

			// flag as saved into the DB
			export.AlreadySavedOrExported(true);

			// The id comes from the object, not from the Save result that was recorded for the
			// export.
			return this.ID;
		}

		public int Save()
		{
			int id = DB.Save(this);
			return id;
		}

		#region Implementation of DBSaveable
		public string TableName
		{
			get{return "FileReplSourcePath";}
		}
		#endregion

		public Dictionary<int, bool> GetAssociatedPreferredServerIDs()
		{
			Dictionary<int, bool> serverIDs = new Dictionary<int, bool>();

			System.Data.DataTable preferredServersDT = DdmDatabase.db.ExecuteDataTableP(
				"Select PreferredServer_Idn from FileReplJob where FileReplSourcePath_Idn = ?", false, this.ID);

			foreach (System.Data.DataRow row in preferredServersDT.Rows)
			{
				// The dictionary is used as a set, so duplicate job rows collapse; a null server
				// id reads as 0.
				serverIDs[RowHelper.GetInt(row, "PreferredServer_Idn", 0)] = true;
			}
			
			return serverIDs;
		}

		public List<string> GetAssociatedPreferredServerNames()
		{
			List<string> serverNames = new List<string>();

			System.Data.DataTable preferredServersDT = DdmDatabase.db.ExecuteDataTableP(
				@"Select distinct ServerName from PreferredServer where PreferredServer_Idn in 
							(select PreferredServer_Idn from FileReplJob where FileReplSourcePath_Idn = ?) ORDER BY ServerName", false, this.ID);

			foreach (System.Data.DataRow row in preferredServersDT.Rows)
			{
				serverNames.Add(RowHelper.GetString(row, "ServerName"));
			}

			return serverNames;
		}

		public bool SavePreferredServerAssociations(List<int> serverIDs)
		{
			// A null or empty list removes every association.
			if(serverIDs == null || serverIDs.Count == 0)
			{
				this.DeletePreferredServerAssociations();
				return true;
			}

			//figure out actual change
			System.Data.DataTable preferredServersDT = DdmDatabase.db.ExecuteDataTableP(
				"Select PreferredServer_Idn from FileReplJob where FileReplSourcePath_Idn = ?", false, this.ID);

			Dictionary<int, bool> actualServersAssociated = new Dictionary<int, bool>();
			if (preferredServersDT.Rows != null)
				foreach(System.Data.DataRow row in preferredServersDT.Rows)
				{
					int srvID = RowHelper.GetInt(row, "PreferredServer_Idn", 0);
					actualServersAssociated[ srvID ] = true;
				}
			
			//Add the new servers	
			foreach(int serverID in serverIDs)
			{
				if (!actualServersAssociated.ContainsKey(serverID))
				{
					DdmDatabase.db.ExecuteNonQueryP("Insert into FileReplJob (FileReplSourcePath_Idn, PreferredServer_Idn) VALUES(?,?)",
						-1, this.ID, serverID);
				}
				else
					actualServersAssociated.Remove(serverID);
			}

			//Remove the ones not associated
			foreach (int serverIDNotAssociated in actualServersAssociated.Keys)
			{
				DdmDatabase.db.ExecuteNonQueryP("Delete FileReplJob Where FileReplSourcePath_Idn = ? AND PreferredServer_Idn = ?",
					-1, this.ID, serverIDNotAssociated);
			}
			

			return true;
		}

		/// <summary>
		/// Get a file replication source path by idn.
		/// </summary>
		/// <param name="idn">IdNumber of the source path.</param>
		/// <returns>FileReplSourcePath instance.</returns>
		public static FileReplSourcePath Get(int idn)
		{
			return DB.LoadWithID<FileReplSourcePath>(DB.DataTableSaveLevel, idn);
		}

		/// <summary>
		/// Get a file replication source path by source path.
		/// </summary>
		/// <param name="sourcePath">Name of source path.</param>
		/// <returns>FileReplSourcePath instance.</returns>
		public static FileReplSourcePath Get(string sourcePath)
		{
			return DB.LoadWithColumnValue<FileReplSourcePath>(DB.DataTableSaveLevel, "SourcePath", sourcePath);
		}

		/// <summary>
		/// Get a list of all known file replication source paths.
		/// </summary>
		/// <returns>List of FileReplSourcePath instances.</returns>
		public static List<DBSaveable> GetAll()
		{
			string sql = "SELECT f.*, t.Address, t.HostName FROM FileReplSourcePath f LEFT OUTER JOIN TCP t ON f.SourcePathAgentId = t.Computer_Idn LEFT OUTER JOIN Computer c ON f.SourcePathAgentId = c.Computer_Idn ORDER BY NAME";
			List<DBSaveable> list = DB.Load(sql, DB.DataTableSaveLevel, typeof(FileReplSourcePath));
			return list;
		}

		/// <summary>
		/// Get a list of the file replication source paths associated with a preferred server.
		/// </summary>
		/// <returns>List of FileReplSourcePath instances.</returns>
		/// <param name="idn">IdNumber of preferred server for restricted results</param>
		public static List<FileReplSourcePath> GetAllForPreferredServer(int idn)
		{
			string sql = "SELECT f.*, t.Address, t.HostName FROM FileReplSourcePath f LEFT OUTER JOIN TCP t ON f.SourcePathAgentId = t.Computer_Idn LEFT OUTER JOIN Computer c ON f.SourcePathAgentId = c.Computer_Idn WHERE f.FileReplSourcePath_Idn in (Select FileReplSourcePath_Idn from FileReplJob where PreferredServer_Idn = ?) ORDER BY NAME";
			List<DBSaveable> list = DB.Load(sql, DB.DataTableSaveLevel, typeof(FileReplSourcePath), idn);

			List<FileReplSourcePath> paths = new List<FileReplSourcePath>();
			foreach(FileReplSourcePath path in list)
			{
				paths.Add(path);
			}
			return paths;
		}

        protected void DelayDecrypt()
        {
            if (shouldDelayDecrypt)
            {
                shouldDelayDecrypt = false;
                _password = PSCredentials.DecryptV10(PasswordEncrypted);
            }
        }

        public void EncryptPassword()
        {
            // A null password or the decrypt-unavailable marker leaves the stored ciphertext
            // untouched, so a password that could not be decrypted is not replaced by the marker
            // text.
            if (_password != null && _password != DataStrings.DecryptNotAvailable)
            {
                PasswordEncrypted = PSCredentials.EncryptV10(_password);
            }
        }

        public void DeletePreferredServerAssociations()
        {
            DdmDatabase.db.ExecuteNonQueryP("Delete FileReplJob where " +
                "FileReplSourcePath_Idn = ?", -1, this.ID);
        }

        public void Delete()
        {
            // Job links are deleted before the source path row.
            this.DeletePreferredServerAssociations();
            DB.Delete(this);
        }

        public bool Rename(string text)
        {
            // Only a source path that has already been saved can be renamed; success means the
            // save returned a positive id.
            if (ID > 0)
            {
                this.Name = text;
                return (Save() > 0);
            }
            return false;
        }

        public void OnSaveToDB(DBLoadSaveLevel whatToSave = DBLoadSaveLevel.SaveFirst)
        {
            // Encrypting right before each save keeps the stored column in step with the current
            // plain password.
            this.EncryptPassword();
        }
    }	
}
