// Stand-in for the data layer's small object-to-row mapper: [EColumn] members of a DBSaveable read from and written to
// its table in the core database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// Marks a field or property kept in a column: the member's name or the given column. A read-only column is only
    /// read: an expression ("t.Address", "x.Name as Alias") that a query selects, never written back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EColumnAttribute : Attribute
    {
        public EColumnAttribute()
        {
        }

        public EColumnAttribute(string column) : this(column, false)
        {
        }

        public EColumnAttribute(bool readOnly) : this(null, readOnly)
        {
        }

        public EColumnAttribute(string column, bool readOnly)
        {
            Column = column;
            ReadOnly = readOnly;
        }

        public string Column { get; }

        public bool ReadOnly { get; }
    }

    /// <summary>
    /// An object kept as one row of TableName, whose key column is IDColumnName.
    /// </summary>
    public interface DBSaveable
    {
        int ID { get; set; }

        string IDColumnName { get; }

        string TableName { get; }

        void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad);
    }

    /// <summary>
    /// A DBSaveable told before each save.
    /// </summary>
    public interface DBSaveable2 : DBSaveable
    {
        void OnSaveToDB(DBLoadSaveLevel whatToSave = DBLoadSaveLevel.SaveFirst);
    }

    /// <summary>
    /// Typed reads of a row's columns; a missing column or a null gives the default.
    /// </summary>
    public class RowHelper
    {
        public RowHelper(DataRow row)
        {
            Row = row;
        }

        public DataRow Row { get; }

        public bool Has(string column)
        {
            return Row != null && Row.Table.Columns.Contains(column) && !(Row[column] is DBNull);
        }

        public object this[string column]
        {
            get { return Has(column) ? Row[column] : null; }
        }

        public int GetInt(string column, int defaultValue = 0)
        {
            return GetInt(Row, column, defaultValue);
        }

        public string GetString(string column, string defaultValue = null)
        {
            return GetString(Row, column, defaultValue);
        }

        public DateTime GetDateTime(string column, DateTime defaultValue = default(DateTime))
        {
            return GetDateTime(Row, column, defaultValue);
        }

        public static int GetInt(DataRow row, string column, int defaultValue = 0)
        {
            object value = Value(row, column);
            return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(DataRow row, string column, string defaultValue = null)
        {
            object value = Value(row, column);
            return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static DateTime GetDateTime(DataRow row, string column, DateTime defaultValue = default(DateTime))
        {
            object value = Value(row, column);
            return value == null ? defaultValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        static object Value(DataRow row, string column)
        {
            if (row == null || !row.Table.Columns.Contains(column) || row[column] is DBNull)
                return null;
            return row[column];
        }
    }

    /// <summary>
    /// Loads and saves DBSaveable objects and fills any object's [EColumn] members from a row.
    /// </summary>
    public static class DB
    {
        static readonly Dictionary<string, HashSet<string>> tableColumns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The level at which table-backed objects are loaded and saved.
        /// </summary>
        public const DBLoadSaveLevel DataTableSaveLevel = DBLoadSaveLevel.SaveLoad;

        /// <summary>
        /// The core's install folder, where its tools and scripts are.
        /// </summary>
        public static string SetupPath
        {
            get { return DBCache.db.LDMainPath; }
        }

        public static string LDLogonPath
        {
            get { return DBCache.db.LDLogonPath; }
        }

        /// <summary>
        /// One mapped member: where its value is read from and, unless read-only, written to.
        /// </summary>
        internal class Column
        {
            public MemberInfo Member;
            public string Name;
            public bool ReadOnly;
            public string Expression;

            public Type Type
            {
                get { return Member is FieldInfo ? ((FieldInfo)Member).FieldType : ((PropertyInfo)Member).PropertyType; }
            }

            public object Get(object target)
            {
                return Member is FieldInfo ? ((FieldInfo)Member).GetValue(target) : ((PropertyInfo)Member).GetValue(target, null);
            }

            public void Set(object target, object value)
            {
                if (Member is FieldInfo)
                    ((FieldInfo)Member).SetValue(target, value);
                else if (((PropertyInfo)Member).CanWrite)
                    ((PropertyInfo)Member).SetValue(target, value, null);
            }
        }

        /// <summary>
        /// The [EColumn] members of a type, the most derived declaration of each name first.
        /// </summary>
        internal static List<Column> Columns(Type type)
        {
            List<Column> columns = new List<Column>();
            HashSet<string> seen = new HashSet<string>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MemberInfo member in t.GetFields(flags).Cast<MemberInfo>().Concat(t.GetProperties(flags)))
                {
                    EColumnAttribute attribute = member.GetCustomAttribute<EColumnAttribute>();
                    if (attribute == null || !seen.Add(member.Name))
                        continue;
                    string expression = attribute.Column ?? member.Name;
                    int alias = expression.LastIndexOf(" as ", StringComparison.OrdinalIgnoreCase);
                    string name = alias >= 0 ? expression.Substring(alias + 4).Trim() : expression.Substring(expression.LastIndexOf('.') + 1);
                    columns.Add(new Column { Member = member, Name = name, ReadOnly = attribute.ReadOnly, Expression = expression });
                }
            }
            return columns;
        }

        /// <summary>
        /// Sets the object's [EColumn] members from the row's columns of the same names; an exportable object loads
        /// from the row as a load from the database does (OnLoadFromDB).
        /// </summary>
        public static void FillFromRow(object target, DataRow row, DBLoadSaveLevel whatToLoad)
        {
            Exportable exportable = target as Exportable;
            if (exportable != null)
                exportable.OnLoadFromDB(new RowHelper(row), whatToLoad);
            else
                FillColumns(target, row);
        }

        internal static void FillColumns(object target, DataRow row)
        {
            foreach (Column column in Columns(target.GetType()))
            {
                if (!row.Table.Columns.Contains(column.Name))
                    continue;
                column.Set(target, ToMemberType(row[column.Name], column.Type));
            }
        }

        /// <summary>
        /// A column's value as the member's type: null for DBNull, enums and nullables from their numbers.
        /// </summary>
        internal static object ToMemberType(object value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (value == null || value is DBNull)
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            Type target = underlying ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (target == typeof(Guid))
                return new Guid(value.ToString());
            if (target == typeof(bool) && value is string)
                return value.ToString() == "1" || string.Equals(value.ToString(), "true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The table's column names, read once from the database.
        /// </summary>
        internal static HashSet<string> TableColumns(CyviViaDatabase database, string table)
        {
            lock (tableColumns)
            {
                HashSet<string> names;
                if (!tableColumns.TryGetValue(table, out names))
                {
                    names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (DataRow row in database.ExecuteDataTable("pragma table_info('" + table.Replace("'", "''") + "')").Rows)
                        names.Add(row["name"].ToString());
                    if (names.Count > 0)
                        tableColumns[table] = names;
                }
                return names;
            }
        }

        /// <summary>
        /// Inserts the object's row (ID 0 or below) or updates it, with the writable [EColumn] members the table has;
        /// returns the row's id, which the object then carries.
        /// </summary>
        public static int Save(DBSaveable target)
        {
            DBSaveable2 saveable2 = target as DBSaveable2;
            if (saveable2 != null)
                saveable2.OnSaveToDB(DataTableSaveLevel);
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (Column column in Columns(target.GetType()).Where(c => !c.ReadOnly))
                values[column.Name] = column.Get(target);
            target.ID = SaveRow(DBCache.db, target.TableName, target.IDColumnName, target.ID, values);
            return target.ID;
        }

        /// <summary>
        /// Writes the values whose columns the table has into the row with the id, or a new row when the id is 0 or
        /// below or no such row exists; returns the row's id.
        /// </summary>
        internal static int SaveRow(CyviViaDatabase database, string table, string idColumn, int id, Dictionary<string, object> values)
        {
            HashSet<string> existing = TableColumns(database, table);
            List<string> names = values.Keys.Where(n => existing.Contains(n) && !string.Equals(n, idColumn, StringComparison.OrdinalIgnoreCase)).ToList();
            object[] args = names.Select(n => values[n]).ToArray();
            if (id > 0 && database.ExecuteScalarP("select count(*) from " + table + " where " + idColumn + " = ?", 0, new object[] { id }) > 0)
            {
                if (names.Count > 0)
                    database.ExecuteUpdate(table, names.ToArray(), args, id, idColumn);
                return id;
            }
            if (id > 0)
            {
                names.Insert(0, idColumn);
                args = new object[] { id }.Concat(args).ToArray();
                database.ExecuteInsert(table, names.ToArray(), args);
                return id;
            }
            return database.ExecuteInsert(table, names.ToArray(), args);
        }

        public static void Delete(DBSaveable target)
        {
            DBCache.db.ExecuteNonQueryP("delete from " + target.TableName + " where " + target.IDColumnName + " = ?", target.ID);
        }

        /// <summary>
        /// The objects made from each row the query returns: [EColumn] members filled, the id taken from the key
        /// column, then told by OnLoadFromDB.
        /// </summary>
        public static List<DBSaveable> Load(string sql, DBLoadSaveLevel whatToLoad, Type type, params object[] args)
        {
            List<DBSaveable> list = new List<DBSaveable>();
            DataTable table = DBCache.db.ExecuteDataTableP(DatabaseBnfMacros.ReplaceMacros(sql), args);
            foreach (DataRow row in table.Rows)
            {
                DBSaveable item = (DBSaveable)Activator.CreateInstance(type, true);
                FillColumns(item, row);
                if (table.Columns.Contains(item.IDColumnName) && !(row[item.IDColumnName] is DBNull))
                    item.ID = Convert.ToInt32(row[item.IDColumnName]);
                item.OnLoadFromDB(new RowHelper(row), whatToLoad);
                list.Add(item);
            }
            return list;
        }

        public static List<T> Load<T>(string sql, DBLoadSaveLevel whatToLoad, params object[] args) where T : DBSaveable
        {
            return Load(sql, whatToLoad, typeof(T), args).Cast<T>().ToList();
        }

        public static T LoadWithID<T>(DBLoadSaveLevel whatToLoad, int id) where T : DBSaveable
        {
            T prototype = (T)Activator.CreateInstance(typeof(T), true);
            return LoadWithColumnValue<T>(whatToLoad, prototype.IDColumnName, id);
        }

        /// <summary>
        /// The first row of the type's table whose column holds the value, or null.
        /// </summary>
        public static T LoadWithColumnValue<T>(DBLoadSaveLevel whatToLoad, string column, object value) where T : DBSaveable
        {
            T prototype = (T)Activator.CreateInstance(typeof(T), true);
            return Load<T>("select * from " + prototype.TableName + " where " + column + " = ?", whatToLoad, value).FirstOrDefault();
        }

        public static List<T> ConvertResultsToType<T>(List<Exportable> results) where T : Exportable
        {
            return results == null ? new List<T>() : results.Cast<T>().ToList();
        }
    }

    /// <summary>
    /// The macros the data layer's query text may hold, replaced by SQL.
    /// </summary>
    public static class DatabaseBnfMacros
    {
        public static string ReplaceMacros(string sql)
        {
            return sql == null ? null : sql.Replace("#CURRENT_DATE#", "getdate()");
        }

        /// <summary>
        /// Replaces %Computer.Column% in the text with that column of the computer's inventory row (empty when the
        /// computer or column is not there).
        /// </summary>
        public static void ReplaceMacros(CyviViaDatabase db, int computerId, ref string text)
        {
            DataRow row = db.ExecuteRowP("select * from Computer where Computer_Idn = ?", computerId);
            text = System.Text.RegularExpressions.Regex.Replace(text, @"%Computer\.(\w+)%", m =>
                row != null && row.Table.Columns.Contains(m.Groups[1].Value) ? Convert.ToString(row[m.Groups[1].Value], CultureInfo.InvariantCulture) : "");
        }
    }
}
