// Stand-in for the data layer's exportable objects: rows of the core database that also travel as XML between cores.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// An object kept as one row of TableName (alias e in every query), keyed by TableName_Idn and known across cores
    /// by its Guid. Its [EColumn] members, and the base columns the table has (Guid, Name, ConsoleUser_Idn, Revision,
    /// LastSavedBy, LastSavedDate, SourceCore, SyncEnabled), are loaded and saved.
    /// </summary>
    public class Exportable
    {
        static readonly Dictionary<string, int> savedOrExported = new Dictionary<string, int>();
        string name;

        /// <summary>
        /// The owners that are not console users.
        /// </summary>
        public enum OwnerType
        {
            LDAPC = -1,
        }

        /// <summary>
        /// Whether Import refuses files from another version; this stand-in has one version, so it only records the
        /// callers' wish.
        /// </summary>
        public static bool CheckIfVersionsMatch = true;

        [XmlIgnore]
        protected Exportable _previousExportable;

        [XmlIgnore]
        public string _lastErrorMessage;

        public Exportable()
        {
            ID = -1;
        }

        public int ID { get; set; }

        [EColumn]
        public string Guid { get; set; }

        [EColumn]
        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The owner's console user name.
        /// </summary>
        public string Owner { get; set; }

        [EColumn("ConsoleUser_Idn")]
        public int? OwnerID { get; set; }

        public int OwnerIDAsInt
        {
            get { return OwnerID ?? 0; }
        }

        [EColumn]
        public int Revision { get; set; }

        [EColumn]
        public string LastSavedBy { get; set; }

        [EColumn]
        public DateTime LastSavedDate { get; set; }

        [EColumn]
        public string SourceCore { get; set; }

        [EColumn]
        public SyncEnabledEnum SyncEnabled { get; set; }

        /// <summary>
        /// Whether the object came from another core (by core synchronization) and may not be changed here.
        /// </summary>
        [XmlIgnore]
        public bool ExportableReadOnly
        {
            get { return !string.IsNullOrEmpty(SourceCore) && !string.Equals(SourceCore, DBCache.db.CoreName, StringComparison.OrdinalIgnoreCase); }
        }

        public string SyncEnabledAsString
        {
            get { return GetSyncEnabledAsString(SyncEnabled); }
        }

        public static string GetSyncEnabledAsString(SyncEnabledEnum syncEnabled)
        {
            return syncEnabled == SyncEnabledEnum.empty ? "" : syncEnabled.ToString();
        }

        [XmlIgnore]
        public virtual string TableName
        {
            get { return GetType().Name; }
        }

        [XmlIgnore]
        public virtual string IDColumnName
        {
            get { return TableName + "_Idn"; }
        }

        /// <summary>
        /// The column that holds Name.
        /// </summary>
        [XmlIgnore]
        public string NameColumn
        {
            get { return DB.Columns(GetType()).First(c => c.Member.Name == "Name").Name; }
        }

        /// <summary>
        /// "SELECT e.*, [the read-only column expressions] FROM TableName e ", to which joins, WHERE and ORDER BY are added.
        /// </summary>
        [XmlIgnore]
        public virtual string SelectPrefix
        {
            get
            {
                StringBuilder select = new StringBuilder("SELECT e.*");
                foreach (DB.Column column in DB.Columns(GetType()).Where(c => c.ReadOnly && c.Expression != c.Member.Name))
                    select.Append(", ").Append(column.Expression);
                return select.Append(" FROM ").Append(TableName).Append(" e ").ToString();
            }
        }

        /// <summary>
        /// What narrows the table to the objects of this kind, or null.
        /// </summary>
        [XmlIgnore]
        public virtual string EnumerateFilter
        {
            get { return null; }
        }

        [XmlIgnore]
        public string And_EnumerateFilter
        {
            get { return string.IsNullOrEmpty(EnumerateFilter) ? "" : " AND " + EnumerateFilter + " "; }
        }

        [XmlIgnore]
        public string Where_EnumerateFilter
        {
            get { return string.IsNullOrEmpty(EnumerateFilter) ? "" : " WHERE " + EnumerateFilter + " "; }
        }

        /// <summary>
        /// What narrows the objects whose names this one's must differ from (FindDuplicate, MakeNameUnique): by
        /// default the objects of its kind.
        /// </summary>
        protected virtual string SiblingFilter
        {
            get { return EnumerateFilter; }
        }

        [XmlIgnore]
        protected virtual string OrderBy
        {
            get { return ""; }
        }

        public virtual void BeforeExport()
        {
        }

        public virtual void AfterImport()
        {
        }

        /// <summary>
        /// Gives rows that have no Guid one before they are looked up by Guid.
        /// </summary>
        protected virtual void EnsureGuidsAreInTable()
        {
        }

        #region Save and delete

        public void SaveToDB()
        {
            SaveToDB(false, DBLoadSaveLevel.Full);
        }

        public void SaveToDB(bool failIfCoresDontMatch)
        {
            SaveToDB(failIfCoresDontMatch, DBLoadSaveLevel.Full);
        }

        public void SaveToDB(DBLoadSaveLevel whatToSave)
        {
            SaveToDB(false, whatToSave);
        }

        /// <summary>
        /// Gives a new object its Guid (and, when it has no owner, the console user as owner), stamps the revision and
        /// who saved it when, then saves through OnSaveToDB.
        /// </summary>
        public void SaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            if (string.IsNullOrEmpty(Guid))
                Guid = System.Guid.NewGuid().ToString();
            if (!OwnerID.HasValue)
            {
                OwnerID = DBConsoleUser.CurrentUser.ID;
                Owner = Owner ?? DBConsoleUser.CurrentUser.UserName;
            }
            Revision++;
            LastSavedBy = DBCache.CurrentUserName;
            LastSavedDate = DateTime.Now;
            if (string.IsNullOrEmpty(SourceCore))
                SourceCore = DBCache.db.CoreName;
            OnSaveToDB(failIfCoresDontMatch, whatToSave);
        }

        /// <summary>
        /// Writes the row: the row of the object's Guid is updated; an object whose Guid no row has is inserted as a new
        /// row (setting ID), unless ID names a row that has no Guid yet.
        /// </summary>
        protected virtual void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (DB.Column column in DB.Columns(GetType()).Where(c => !c.ReadOnly))
                values[column.Name] = column.Get(this);
            AddColumnValues(values);
            ID = DB.SaveRow(DBCache.db, TableName, IDColumnName, RowOfGuid(), values);
        }

        int RowOfGuid()
        {
            if (!DB.TableColumns(DBCache.db, TableName).Contains("Guid"))
                return ID;
            int row = DBCache.db.ExecuteScalarP("select " + IDColumnName + " from " + TableName + " where Guid = ?", -1, new object[] { Guid });
            if (row > 0 || ID <= 0)
                return row;
            string guidOfId = DBCache.db.ExecuteScalarP<string>("select Guid from " + TableName + " where " + IDColumnName + " = ?", null, ID);
            return string.IsNullOrEmpty(guidOfId) ? ID : -1;
        }

        /// <summary>
        /// Values a kind keeps in columns of its own, beside its [EColumn] members.
        /// </summary>
        protected virtual void AddColumnValues(Dictionary<string, object> values)
        {
        }

        public void DeleteFromDB()
        {
            OnDeleteFromDB();
        }

        public virtual void OnDeleteFromDB()
        {
            DBCache.db.ExecuteNonQueryP("delete from " + TableName + " where " + IDColumnName + " = ?", ID);
        }

        /// <summary>
        /// Whether an object of this Guid was already saved or exported in this run (then ID is the id it got); with
        /// mark set, records this one.
        /// </summary>
        public bool AlreadySavedOrExported(bool mark)
        {
            lock (savedOrExported)
            {
                if (mark)
                {
                    savedOrExported[Guid ?? ""] = ID;
                    return true;
                }
                int id;
                if (!savedOrExported.TryGetValue(Guid ?? "", out id))
                    return false;
                ID = id;
                return true;
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Sets the members from the row: [EColumn] members, the id from the key column, the owner's name.
        /// </summary>
        public virtual void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            DB.FillColumns(this, rh.Row);
            if (rh.Has(IDColumnName))
                ID = rh.GetInt(IDColumnName);
            if (OwnerID.HasValue && Owner == null)
                Owner = Convert.ToString(DBCache.db.ExecuteDataTableP("select UserName from ConsoleUser where ConsoleUser_Idn = ?", OwnerID.Value)
                    .Rows.Cast<DataRow>().Select(r => r[0]).FirstOrDefault());
        }

        static Exportable Prototype(Type type)
        {
            return (Exportable)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// The objects made from each row the query returns.
        /// </summary>
        public static List<Exportable> LoadFromDBWithSQL(Type type, DBLoadSaveLevel whatToLoad, string sql, params object[] args)
        {
            List<Exportable> list = new List<Exportable>();
            foreach (DataRow row in DBCache.db.ExecuteDataTableP(DatabaseBnfMacros.ReplaceMacros(sql), args).Rows)
            {
                Exportable item = Prototype(type);
                item.OnLoadFromDB(new RowHelper(row), whatToLoad);
                item._previousExportable = (Exportable)item.MemberwiseClone();
                list.Add(item);
            }
            return list;
        }

        public static List<Exportable> LoadFromDBWithSQL(Type type, string sql, params object[] args)
        {
            return LoadFromDBWithSQL(type, DBLoadSaveLevel.Full, sql, args);
        }

        /// <summary>
        /// The objects of this kind that match the filter (SQL on alias e, with ? for the values).
        /// </summary>
        public static List<Exportable> LoadFromDBByFilter(Type type, DBLoadSaveLevel whatToLoad, string filter, params object[] args)
        {
            Exportable prototype = Prototype(type);
            string where = string.IsNullOrEmpty(filter) ? prototype.Where_EnumerateFilter : " WHERE " + filter + prototype.And_EnumerateFilter;
            return LoadFromDBWithSQL(type, whatToLoad, prototype.SelectPrefix + where + prototype.OrderBy, args);
        }

        public static List<Exportable> LoadFromDBByColumn(Type type, DBLoadSaveLevel whatToLoad, string column, object value)
        {
            return LoadFromDBByFilter(type, whatToLoad, "e." + column + " = ?", value);
        }

        public static List<Exportable> LoadFromDBByColumn(Type type, string column, object value)
        {
            return LoadFromDBByColumn(type, DBLoadSaveLevel.Full, column, value);
        }

        public static Exportable LoadFromDB(Type type, DBLoadSaveLevel whatToLoad, int id)
        {
            return LoadFromDBByColumn(type, whatToLoad, Prototype(type).IDColumnName, id).FirstOrDefault();
        }

        public static Exportable LoadFromDB(Type type, int id)
        {
            return LoadFromDB(type, DBLoadSaveLevel.Full, id);
        }

        /// <summary>
        /// The object with the Guid, or null.
        /// </summary>
        public static Exportable LoadFromDB(Type type, DBLoadSaveLevel whatToLoad, string guid)
        {
            Prototype(type).EnsureGuidsAreInTable();
            return LoadFromDBByColumn(type, whatToLoad, "Guid", guid).FirstOrDefault();
        }

        public static Exportable LoadFromDB(Type type, string guid)
        {
            return LoadFromDB(type, DBLoadSaveLevel.Full, guid);
        }

        public static Exportable LoadFromDBByNameAndOwner(Type type, string name, int ownerId)
        {
            Exportable prototype = Prototype(type);
            return LoadFromDBByFilter(type, DBLoadSaveLevel.Full, "e." + prototype.NameColumn + " = ? AND e.ConsoleUser_Idn = ?", name, ownerId).FirstOrDefault();
        }

        public static List<Exportable> EnumerateInDB(Type type, DBLoadSaveLevel whatToLoad)
        {
            return LoadFromDBByFilter(type, whatToLoad, null);
        }

        public static List<Exportable> EnumerateInDB(Type type)
        {
            return EnumerateInDB(type, DBLoadSaveLevel.Full);
        }

        /// <summary>
        /// The objects of this object's kind (its EnumerateFilter as it is now).
        /// </summary>
        public List<Exportable> EnumerateInDB()
        {
            return LoadFromDBWithSQL(GetType(), SelectPrefix + Where_EnumerateFilter + OrderBy);
        }

        /// <summary>
        /// The id of the object with the Guid, or -1.
        /// </summary>
        public static int GetIDFromGuid(Type type, string guid)
        {
            Exportable prototype = Prototype(type);
            prototype.EnsureGuidsAreInTable();
            return DBCache.db.ExecuteScalarP("select " + prototype.IDColumnName + " from " + prototype.TableName + " where Guid = ?", -1, new object[] { guid });
        }

        /// <summary>
        /// Another object of this kind with the same name and owner, or null.
        /// </summary>
        public Exportable FindDuplicate()
        {
            string filter = "e." + NameColumn + " = ? AND e." + IDColumnName + " <> ?";
            if (OwnerID.HasValue)
                return EnumerateMatching(filter + " AND e.ConsoleUser_Idn = ?", Name, ID, OwnerID.Value).FirstOrDefault();
            return EnumerateMatching(filter, Name, ID).FirstOrDefault();
        }

        List<Exportable> EnumerateMatching(string filter, params object[] args)
        {
            return LoadFromDBWithSQL(GetType(), SelectPrefix + " WHERE " + filter + (string.IsNullOrEmpty(SiblingFilter) ? "" : " AND " + SiblingFilter), args);
        }

        /// <summary>
        /// Adds " (2)", " (3)" … to the name until no other object of this kind has it; true when the name changed.
        /// </summary>
        public bool MakeNameUnique()
        {
            string baseName = Name ?? "";
            string filter = "e." + NameColumn + " = ? AND e." + IDColumnName + " <> ?";
            for (int n = 1; ; n++)
            {
                string candidate = n == 1 ? baseName : baseName + " (" + n + ")";
                if (EnumerateMatching(filter, candidate, ID).Count == 0)
                {
                    Name = candidate;
                    return n > 1;
                }
            }
        }

        #endregion

        #region XML

        static XmlSerializer Serializer(Type type)
        {
            return new XmlSerializer(type);
        }

        public byte[] ExportToByteArray()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Export(stream);
                return stream.ToArray();
            }
        }

        public void Export(Stream stream)
        {
            BeforeExport();
            Serializer(GetType()).Serialize(stream, this);
        }

        /// <summary>
        /// Writes the object as XML to the file, its folder made when missing.
        /// </summary>
        public void ExportToFile(string path, bool markExported)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (FileStream stream = File.Create(path))
                Export(stream);
            if (markExported)
                AlreadySavedOrExported(true);
        }

        public static Exportable Import(Stream stream, Type type)
        {
            Exportable item = (Exportable)Serializer(type).Deserialize(stream);
            item.AfterImport();
            return item;
        }

        public static Exportable ImportFromByteArray(byte[] data, Type type)
        {
            if (data == null)
                return null;
            using (MemoryStream stream = new MemoryStream(data))
                return Import(stream, type);
        }

        public static Exportable ImportFromFile(string path, Type type)
        {
            using (FileStream stream = File.OpenRead(path))
                return Import(stream, type);
        }

        #endregion
    }

    /// <summary>
    /// Exportables of any kinds in one file: each item is written with its type's name.
    /// </summary>
    public class ExportableContainer : Exportable, IXmlSerializable
    {
        public ExportableContainer()
        {
        }

        /// <summary>
        /// The agent behaviors the owner has of the kinds named (by class or by the kind's switch prefix; "AgentBehavior"
        /// names every kind), under the name.
        /// </summary>
        public ExportableContainer(string text, int ownerId, string[] types)
        {
            Name = text;
            OwnerID = ownerId;
            foreach (AgentBehavior behavior in AgentBehavior.GetOwnedBy(ownerId))
                if (types.Any(t => t == "AgentBehavior" || string.Equals(t, behavior.GetType().Name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(t, DBBehaviorType.PrefixOf(behavior.BehaviorType), StringComparison.OrdinalIgnoreCase)))
                    Items.Add(behavior);
        }

        /// <summary>The kinds of exportable object the data layer keeps, for serializers that meet them.</summary>
        public static Type[] PossibleExportableTypes
        {
            get { return new[] { typeof(ETask), typeof(ETaskTemplate), typeof(EAgentBehavior), typeof(AgentBehavior), typeof(CyviVia.SWD.Package.Data.EPackage), typeof(ECustomGroup) }; }
        }

        public List<Exportable> Items { get; set; } = new List<Exportable>();

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                Type type = Type.GetType(reader.GetAttribute("type"), true);
                reader.ReadStartElement("Item");
                reader.MoveToContent();
                Exportable item = (Exportable)new XmlSerializer(type).Deserialize(reader);
                item.AfterImport();
                Items.Add(item);
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (Exportable item in Items)
            {
                item.BeforeExport();
                writer.WriteStartElement("Item");
                writer.WriteAttributeString("type", item.GetType().AssemblyQualifiedName);
                new XmlSerializer(item.GetType()).Serialize(writer, item);
                writer.WriteEndElement();
            }
        }
    }
}
