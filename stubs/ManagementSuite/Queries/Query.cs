// Stand-in for the suite's inventory query engine: a saved query (the Query table) is a condition on the inventory
// (SQL over Computer, alias Computer) that DoQuery runs and ResolvePrerequisites stores the machines of.
using System;
using System.Data;
using System.Linq;
using System.Xml;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// A saved inventory query.
    /// </summary>
    public class EQuery : Exportable
    {
        [System.Xml.Serialization.XmlIgnore]
        public override string TableName
        {
            get { return "Query"; }
        }

        /// <summary>
        /// The condition the machines must meet: SQL on Computer.
        /// </summary>
        [EColumn]
        public string Filter { get; set; }

        [EColumn]
        public DateTime? LastResolvedDate { get; set; }

        /// <summary>
        /// The query's SQL: the devices that meet it.
        /// </summary>
        public string GetSQL()
        {
            return "select Computer.Computer_Idn from Computer" + (string.IsNullOrWhiteSpace(Filter) ? "" : " where " + Filter);
        }

        public static void UpdateLastResolvedDate(int queryIdn)
        {
            DBCache.db.ExecuteNonQueryP("update Query set LastResolvedDate = ? where Query_Idn = ?", DBCache.db.GetDate(), queryIdn);
        }
    }
}

namespace CyviVia.ManagementSuite.Queries
{
    public class Query
    {
        EQuery query;

        public Query(string connectionString, int queryIdn)
        {
            query = Exportable.LoadFromDB(typeof(EQuery), queryIdn) as EQuery;
            if (query == null)
                throw new ArgumentException("There is no query with the id " + queryIdn + ".", "queryIdn");
        }

        public Query(CyviViaDatabase database, int queryIdn) : this(database.ConnectionString, queryIdn)
        {
        }

        Query(EQuery query)
        {
            this.query = query;
        }

        public int Id
        {
            get { return query.ID; }
        }

        public string Name
        {
            get { return query.Name; }
        }

        /// <summary>
        /// The last result of DoQuery: one table, a row per machine.
        /// </summary>
        public DataSet Items { get; private set; }

        /// <summary>
        /// Runs the query for the console user: the machines that meet it, with Computer_Idn and the asked-for columns
        /// ("Computer.ID" is Computer_Idn; "Computer.X" is column X).
        /// </summary>
        public void DoQuery(int consoleUserIdn, string[] columns)
        {
            string select = string.Join("", (columns ?? new string[0])
                .Select(c => c.Split('.').Last()).Where(c => !string.Equals(c, "ID", StringComparison.OrdinalIgnoreCase))
                .Select(c => ", Computer." + c));
            string where = string.IsNullOrWhiteSpace(query.Filter) ? "" : " where " + query.Filter;
            DataSet items = new DataSet();
            items.Tables.Add(DBCache.db.ExecuteDataTable("select Computer.Computer_Idn" + select + " from Computer" + where));
            Items = items;
        }

        /// <summary>
        /// Stores which machines meet the query (QueryResult), for the tasks that use it as a prerequisite.
        /// </summary>
        public void ResolvePrerequisites()
        {
            DoQuery(DBConsoleUser.CurrentUser.ID, new[] { "Computer.ID" });
            DBCache.db.ExecuteNonQueryP("delete from QueryResult where Query_Idn = ?", Id);
            foreach (DataRow row in Items.Tables[0].Rows)
                DBCache.db.ExecuteInsert("QueryResult", new[] { "Query_Idn", "Computer_Idn" }, Id, row["Computer_Idn"]);
            EQuery.UpdateLastResolvedDate(Id);
        }

        /// <summary>
        /// Writes the query as &lt;Query Name="…"&gt;&lt;Filter&gt;…&lt;/Filter&gt;&lt;/Query&gt;.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Query");
            writer.WriteAttributeString("Name", query.Name ?? "");
            writer.WriteAttributeString("Guid", query.Guid ?? "");
            writer.WriteElementString("Filter", query.Filter ?? "");
            writer.WriteEndElement();
        }

        /// <summary>
        /// The query the XML (from WriteXml) describes: the saved one with its Guid, else a new one saved now.
        /// </summary>
        public static Query ReadXml(string connectionString, XmlNode node)
        {
            string guid = node.Attributes["Guid"] == null ? null : node.Attributes["Guid"].Value;
            EQuery existing = string.IsNullOrEmpty(guid) ? null : Exportable.LoadFromDB(typeof(EQuery), DBLoadSaveLevel.Full, guid) as EQuery;
            if (existing != null)
                return new Query(existing);
            EQuery query = new EQuery
            {
                Name = node.Attributes["Name"] == null ? "" : node.Attributes["Name"].Value,
                Guid = string.IsNullOrEmpty(guid) ? null : guid,
                Filter = node["Filter"] == null ? "" : node["Filter"].InnerText,
                OwnerID = DBConsoleUser.CurrentUser.ID,
            };
            query.SaveToDB();
            return new Query(query);
        }
    }
}
