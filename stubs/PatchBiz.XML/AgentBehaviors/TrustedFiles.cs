// Stand-in for the patch business layer's application file lists (trusted file lists) and file reputation: the files
// the core knows (table FileInfo, FileInfoInstance for the devices that have them), their reputation, and the lists
// that give files rights on the agents (a behaviour whose files are rows of table TrustedFile).
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// What a file may do on the agents.
    /// </summary>
    [Flags]
    public enum FileRights : long
    {
        TF_NONE = 0,
        TF_LIST = 0x1,
        TF_ALL_ALERTS = 0x2,
        TF_READ = 0x4,
        TF_SPAWN = 0x8,
        TF_TERMINATE = 0x10,
        RUN = 0x20,
        TF_INSTALL = 0x40,
    }

    /// <summary>
    /// A file's reputation: good from 10 up, bad below 0, unknown between.
    /// </summary>
    public enum TrustValueEnum
    {
        TrustValue_Bad = -10,
        Unknown = 0,
        TrustValue_Unknown = 0,
        TrustValue_Good = 10,
    }

    public static class TrustedFileHelper
    {
        /// <summary>
        /// A stored trust value as its reputation: good from 10 up, bad below 0, unknown between.
        /// </summary>
        public static TrustValueEnum IntToTrustValueEnum(int value)
        {
            if (value >= (int)TrustValueEnum.TrustValue_Good)
                return TrustValueEnum.TrustValue_Good;
            return value < 0 ? TrustValueEnum.TrustValue_Bad : TrustValueEnum.TrustValue_Unknown;
        }

        public static string TrustValueToString(TrustValueEnum value)
        {
            return PatchResources.GetString("TrustValue." + (value == TrustValueEnum.Unknown ? "TrustValue_Unknown" : value.ToString()));
        }

        public static string TrustValueToString(int? value)
        {
            return TrustValueToString(IntToTrustValueEnum(value ?? 0));
        }
    }

    /// <summary>
    /// A file's identity: names, version, size and hashes (MD5 as Base64, SHA-1 and SHA-256 as hex).
    /// </summary>
    public class FileDetails
    {
        public string Name = "";
        public string CompanyName = "";
        public string ProductName = "";
        public string Version = "";
        public long Size;
        public string MD5Hash = "";
        public string SHA1Hash = "";
        public string SHA256Hash = "";

        [System.Xml.Serialization.XmlIgnore]
        public byte[] MD5Array
        {
            get { return string.IsNullOrEmpty(MD5Hash) ? null : Convert.FromBase64String(MD5Hash); }
            set { MD5Hash = value == null ? "" : Convert.ToBase64String(value); }
        }

        string Extension
        {
            get { return Path.GetExtension(Name ?? "").ToLowerInvariant(); }
        }

        public bool IsEXE()
        {
            return Extension == ".exe" || Extension == ".com" || Extension == ".scr";
        }

        public bool IsDLL()
        {
            return Extension == ".dll" || Extension == ".ocx" || Extension == ".sys";
        }

        public bool IsMSI()
        {
            return Extension == ".msi" || Extension == ".msp";
        }
    }

    /// <summary>
    /// A file in an application file list: its details and the rights the list gives it.
    /// </summary>
    public class TrustedFile
    {
        public FileDetails Details = new FileDetails();
        public FileRights Rights;
        public string Description = "";
        public bool LockFileRights;
        public DateTime TrustDate = DateTime.MinValue;
        public int AgentBehaviorID = -1;
        public int? FileInfoID;
        public int? CyviViaTrustValue;
        public int? OverrideTrustValue;
        public int NumComputers;
        public int NumTrustLists;
        /// <summary>
        /// Set when the entry was changed and not saved yet.
        /// </summary>
        public bool Changed;

        public TrustedFile()
        {
        }

        public TrustedFile(DBFileInfo file)
        {
            Details = file.Details;
            FileInfoID = file.FileInfo_Idn;
            CyviViaTrustValue = file.CyviViaTrustValue;
            OverrideTrustValue = file.OverrideTrustValue;
            NumComputers = file.NumComputers;
        }

        public TrustValueEnum Trusted
        {
            get { return TrustedFileHelper.IntToTrustValueEnum(OverrideTrustValue ?? CyviViaTrustValue ?? 0); }
        }

        public void AddRight(FileRights right)
        {
            Rights |= right;
        }

        public void RemoveRight(FileRights right)
        {
            Rights &= ~right;
        }

        /// <summary>
        /// Counts again, for each file, how many lists hold it.
        /// </summary>
        public static void UpdateNumTrustLists(List<TrustedFile> files)
        {
            foreach (TrustedFile file in files)
                if (file.FileInfoID.HasValue)
                    file.NumTrustLists = DBCache.db.ExecuteScalarP("select count(distinct AgentBehavior_Idn) from TrustedFile where FileInfo_Idn = ?", file.FileInfoID.Value);
        }

        public bool HasRight(FileRights right)
        {
            return (Rights & right) == right;
        }

        /// <summary>
        /// The FileInfo row with this file's hashes, or null.
        /// </summary>
        public DBFileInfo GetMatchingFileInfoByHash()
        {
            return DBFileInfo.FindByHash(Details.MD5Hash, Details.SHA1Hash, Details.SHA256Hash);
        }

        /// <summary>
        /// The file's FileInfo row, added when the core does not know the file yet.
        /// </summary>
        public int? GetFileInfoID(CyviViaDatabase db)
        {
            if (FileInfoID.HasValue && FileInfoID.Value > 0)
                return FileInfoID;
            DBFileInfo known = GetMatchingFileInfoByHash();
            if (known != null)
                FileInfoID = known.FileInfo_Idn;
            else
                FileInfoID = db.ExecuteInsert("FileInfo", new[] { "FileName", "FileSize", "Vendor", "Title", "Version", "MD5", "SHA1", "SHA256", "CyviViaTrustValue" },
                    Details.Name, Details.Size, Details.CompanyName, Details.ProductName, Details.Version, Details.MD5Hash ?? "",
                    Details.SHA1Hash ?? "", Details.SHA256Hash ?? "", CyviViaTrustValue ?? 0);
            return FileInfoID;
        }

        /// <summary>
        /// Whether a hash (MD5 Base64, SHA-1 or SHA-256 hex) is this file's.
        /// </summary>
        internal bool HasHash(string hash)
        {
            return !string.IsNullOrEmpty(hash) &&
                (hash == Details.MD5Hash || string.Compare(hash, Details.SHA1Hash, true) == 0 || string.Compare(hash, Details.SHA256Hash, true) == 0);
        }
    }

    /// <summary>
    /// An application file list: an agent setting holding files and their rights.
    /// </summary>
    public class TrustedFileList : SecurityConfiguration
    {
        /// <summary>
        /// What adding a file the list already holds does: take the new entry's settings, keep the old ones, or
        /// give the entry the rights of both.
        /// </summary>
        public enum ReplaceMethods
        {
            ReplaceExisting,
            KeepExisting,
            MergeRights
        }

        List<TrustedFile> _files;

        public TrustedFileList()
        {
            BehaviorType = (int)BehaviorTypeEnum.TrustedFileList;
        }

        /// <summary>
        /// Every application file list.
        /// </summary>
        public static ArrayList GetTrustedFileLists()
        {
            return GetBehaviors((int)BehaviorTypeEnum.TrustedFileList);
        }

        /// <summary>
        /// The files, loaded from the database the first time.
        /// </summary>
        public List<TrustedFile> GetFileList()
        {
            if (_files == null)
            {
                _files = new List<TrustedFile>();
                if (ID > 0)
                {
                    string sql = "select t.*, fi.* from TrustedFile t left join FileInfo fi on fi.FileInfo_Idn = t.FileInfo_Idn where t.AgentBehavior_Idn = ? order by t.TrustedFile_Idn";
                    foreach (DataRow row in DBCache.db.ExecuteDataTableP(sql, ID).Rows)
                    {
                        RowHelper rh = new RowHelper(row);
                        TrustedFile file = row["FileInfo_Idn"] == DBNull.Value ? new TrustedFile() : new TrustedFile(DBFileInfo.FromRow(row));
                        file.AgentBehaviorID = ID;
                        file.Rights = (FileRights)(row["Rights"] == DBNull.Value ? 0L : Convert.ToInt64(row["Rights"]));
                        file.Description = rh.GetString("Description");
                        file.LockFileRights = rh.GetInt("LockFileRights") != 0;
                        if (row["TrustDate"] != DBNull.Value)
                            file.TrustDate = Convert.ToDateTime(row["TrustDate"]);
                        _files.Add(file);
                    }
                    foreach (TrustedFile file in _files)
                        if (file.FileInfoID.HasValue)
                            file.NumTrustLists = DBCache.db.ExecuteScalarP("select count(distinct AgentBehavior_Idn) from TrustedFile where FileInfo_Idn = ?", file.FileInfoID.Value);
                }
            }
            return _files;
        }

        public bool IsEmpty()
        {
            return GetFileList().Count == 0;
        }

        public void ClearFiles()
        {
            _files = new List<TrustedFile>();
        }

        public void AddFile(TrustedFile file)
        {
            file.AgentBehaviorID = ID;
            GetFileList().Add(file);
        }

        /// <summary>
        /// Adds a file; when the list holds it already (by hash), the method says what happens to the entry.
        /// </summary>
        public void Add(TrustedFile file, ReplaceMethods method)
        {
            TrustedFile existing = GetFileByHash(file.Details.MD5Hash) ?? GetFileByHash(file.Details.SHA1Hash) ?? GetFileByHash(file.Details.SHA256Hash);
            if (existing == null)
            {
                AddFile(file);
                return;
            }
            switch (method)
            {
                case ReplaceMethods.ReplaceExisting:
                    GetFileList()[GetFileList().IndexOf(existing)] = file;
                    file.AgentBehaviorID = ID;
                    break;
                case ReplaceMethods.MergeRights:
                    existing.Rights |= file.Rights;
                    existing.Changed = true;
                    break;
            }
        }

        /// <summary>
        /// Takes the file (the entry with its hash) out of the list.
        /// </summary>
        public void Remove(TrustedFile file)
        {
            GetFileList().RemoveAll(f => f == file || (f.HasHash(file.Details.MD5Hash) || f.HasHash(file.Details.SHA1Hash)));
        }

        /// <summary>
        /// The list's entry with this hash (MD5 Base64, SHA-1 or SHA-256 hex), or null.
        /// </summary>
        public TrustedFile GetFileByHash(string hash)
        {
            return GetFileList().FirstOrDefault(f => f.HasHash(hash));
        }

        /// <summary>
        /// Saves the list and its files; false with LastErrorMessage set when the save failed.
        /// </summary>
        public bool SaveFromUI()
        {
            GetFileList();
            return Save(false);
        }

        /// <summary>
        /// Saves the row, then (when they were loaded or changed) the files, which replace the stored ones.
        /// </summary>
        protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            List<TrustedFile> files = _files;
            base.OnSaveToDB(failIfCoresDontMatch, whatToSave);
            if (files == null)
                return;
            CyviViaDatabase db = DBCache.db;
            db.ExecuteNonQueryP("delete from TrustedFile where AgentBehavior_Idn = ?", ID);
            foreach (TrustedFile file in files)
            {
                file.AgentBehaviorID = ID;
                file.GetFileInfoID(db);
                if (file.TrustDate == DateTime.MinValue)
                    file.TrustDate = DateTime.Now;
                db.ExecuteInsert("TrustedFile", new[] { "AgentBehavior_Idn", "FileInfo_Idn", "Rights", "Description", "LockFileRights", "TrustDate" },
                    ID, file.FileInfoID.Value, (long)file.Rights, file.Description ?? "", file.LockFileRights ? 1 : 0, file.TrustDate);
                file.Changed = false;
            }
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            _files = null;
        }

        /// <summary>
        /// The files, as an exported list carries them (saved with the list when it is imported).
        /// </summary>
        [XmlArray("Files"), XmlArrayItem("File")]
        public List<TrustedFile> ExportedFiles
        {
            get { return _files; }
            set { _files = value; }
        }

        public override void BeforeExport()
        {
            GetFileList();
            base.BeforeExport();
        }

        public override void OnDeleteFromDB()
        {
            DBCache.db.ExecuteNonQueryP("delete from TrustedFile where AgentBehavior_Idn = ?", ID);
            base.OnDeleteFromDB();
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz
{
    using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

    /// <summary>
    /// A file as the agents report it (a SOAP parameter of the core's vulnerability service): name, version
    /// information, size and hashes.
    /// </summary>
    public class FileIdent
    {
        public string FileName;
        public string Version_CompanyName;
        public string Version_FileVersion;
        public long FileSize;
        public byte[] SHA1;
        public byte[] MD5;
        public byte[] SHA256;
    }

    /// <summary>
    /// A row of FileInfo: a file the core has seen, with its reputation.
    /// </summary>
    public class DBFileInfo
    {
        public int FileInfo_Idn = -1;
        public FileDetails Details = new FileDetails();
        public int? CyviViaTrustValue;
        public int? OverrideTrustValue;
        public int NumComputers;

        public TrustValueEnum Trusted
        {
            get { return TrustedFileHelper.IntToTrustValueEnum(OverrideTrustValue ?? CyviViaTrustValue ?? 0); }
        }

        public string FileName
        {
            get { return Details.Name; }
        }

        internal static DBFileInfo FromRow(DataRow row)
        {
            RowHelper rh = new RowHelper(row);
            DBFileInfo file = new DBFileInfo();
            file.FileInfo_Idn = rh.GetInt("FileInfo_Idn", -1);
            file.Details.Name = rh.GetString("FileName");
            file.Details.Size = rh.Has("FileSize") && row["FileSize"] != DBNull.Value ? Convert.ToInt64(row["FileSize"]) : 0;
            file.Details.CompanyName = rh.GetString("Vendor");
            file.Details.ProductName = rh.GetString("Title");
            file.Details.Version = rh.GetString("Version");
            file.Details.MD5Hash = rh.GetString("MD5");
            file.Details.SHA1Hash = rh.GetString("SHA1");
            file.Details.SHA256Hash = rh.GetString("SHA256");
            if (rh.Has("CyviViaTrustValue") && row["CyviViaTrustValue"] != DBNull.Value)
                file.CyviViaTrustValue = Convert.ToInt32(row["CyviViaTrustValue"]);
            if (rh.Has("OverrideTrustValue") && row["OverrideTrustValue"] != DBNull.Value)
                file.OverrideTrustValue = Convert.ToInt32(row["OverrideTrustValue"]);
            file.NumComputers = DBCache.db.ExecuteScalarP("select count(distinct Computer_Idn) from FileInfoInstance where FileInfo_Idn = ?", file.FileInfo_Idn);
            return file;
        }

        /// <summary>
        /// The files matching a condition over FileInfo (alias fi) and the devices that have them (alias fii).
        /// </summary>
        public static List<DBFileInfo> LoadWithFilter(string filter, object[] args)
        {
            string sql = "select distinct fi.* from FileInfo fi left join FileInfoInstance fii on fii.FileInfo_Idn = fi.FileInfo_Idn" +
                (string.IsNullOrEmpty(filter) ? "" : " where " + filter) + " order by fi.FileName";
            return DBCache.db.ExecuteDataTableP(sql, args ?? new object[0]).Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        /// <summary>
        /// The file with one of these hashes (MD5 Base64, SHA-1 hex, SHA-256 hex), or null.
        /// </summary>
        public static DBFileInfo FindByHash(string md5, string sha1, string sha256)
        {
            DataRow row = DBCache.db.ExecuteRowP("select * from FileInfo where (MD5 <> '' and MD5 = ?) or (SHA1 <> '' and upper(SHA1) = upper(?)) or (SHA256 <> '' and upper(SHA256) = upper(?))",
                md5 ?? "", sha1 ?? "", sha256 ?? "");
            return row == null ? null : FromRow(row);
        }

        /// <summary>
        /// Sets (or, with null, clears) the console's own verdict on a file.
        /// </summary>
        public static void OverrideTrust(int fileInfoIdn, int? trustValue)
        {
            DBCache.db.ExecuteNonQueryP("update FileInfo set OverrideTrustValue = ? where FileInfo_Idn = ?",
                trustValue.HasValue ? (object)trustValue.Value : DBNull.Value, fileInfoIdn);
        }

        /// <summary>
        /// The reputation of a file an agent asks about, found by its hashes: the override when there is one, else
        /// the file's trust value; unknown files count as unknown.
        /// </summary>
        public static int GetFileReputation(FileIdent file)
        {
            if (file == null)
                return (int)TrustValueEnum.TrustValue_Unknown;
            DBFileInfo known = FindByHash(file.MD5 == null ? null : Convert.ToBase64String(file.MD5),
                SecurityConfiguration.BinToHex(file.SHA1), SecurityConfiguration.BinToHex(file.SHA256));
            return known == null ? (int)TrustValueEnum.TrustValue_Unknown : (int)known.Trusted;
        }
    }
}
