// Stand-in for the suite's directory (LDAP) access: the directories the core knows (APM_LDAP_SERVER, passwords encrypted
// with the core's key), the saved directory queries (apm_policy_query), and browsing and searching a directory through
// System.DirectoryServices (on Mono, its LDAP client), at the URL the directory row gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Reflection;
using CyviVia.DrManAPI;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.DrManAPI
{
    /// <summary>
    /// A directory entry: its LDAP path, relative name and object class.
    /// </summary>
    public interface IEntryInfo
    {
        string Path { get; }
        string Name { get; }
        string Class { get; }
    }

    public interface IDrManAPI
    {
        /// <summary>
        /// The entry's fully qualified name (its distinguished name) from its LDAP path.
        /// </summary>
        string GetFQName(string path);
    }

    public class EntryInfo : IEntryInfo
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public string Class { get; set; }
    }

    public class DrManApi : IDrManAPI
    {
        /// <summary>
        /// "LDAP://host:389/CN=pc1,OU=x,DC=y" gives "CN=pc1,OU=x,DC=y".
        /// </summary>
        public string GetFQName(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            int scheme = path.IndexOf("://", StringComparison.Ordinal);
            if (scheme < 0)
                return path;
            int slash = path.IndexOf('/', scheme + 3);
            return slash < 0 ? "" : path.Substring(slash + 1);
        }
    }
}

namespace CyviVia.DirectoryService.Data
{
    public class DSDataException : Exception
    {
        public DSDataException(string message) : base(message)
        {
        }
    }

    [Flags]
    public enum LdapSavedQueryFlags
    {
        QF_NONE = 0, QF_RECURSIVE = 1,
    }

    /// <summary>
    /// Where a saved query runs: its directory.
    /// </summary>
    public class LdapSavedQueryApmData
    {
        public int ldap_server_id;
    }

    /// <summary>
    /// A saved directory query (apm_policy_query).
    /// </summary>
    public class LdapSavedQueryData
    {
        public int QueryId;
        public string Name;
        public string Root;
        public string Filter;
        public LdapSavedQueryFlags QueryFlags;
        public LdapSavedQueryApmData QueryApmData = new LdapSavedQueryApmData();

        public static LdapSavedQueryData NewFromQueryId(CyviViaDatabase db, int queryId)
        {
            DataRow row = db.ExecuteRowP("select * from apm_policy_query where apm_policy_query_idn = ?", queryId);
            if (row == null)
                throw new DSDataException("There is no directory query " + queryId + ".");
            return new LdapSavedQueryData
            {
                QueryId = queryId,
                Name = row.GetString("query_name"),
                Root = row.GetString("query_root"),
                Filter = row.GetString("query_text"),
                QueryFlags = (LdapSavedQueryFlags)row.GetInt("query_flags"),
                QueryApmData = new LdapSavedQueryApmData { ldap_server_id = row.GetInt("apm_ldap_server_idn") },
            };
        }
    }
}

namespace CyviVia.DirectoryService.Browse
{
    public class DSBrowseException : Exception
    {
        public DSBrowseException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Runs a saved query on its directory.
    /// </summary>
    public class LdapSavedQueryExec
    {
        Data.LdapSavedQueryData query;
        string user;
        string password;

        public static LdapSavedQueryExec NewFromLdapServerIdn(string connectionString, int ldapServerIdn, Data.LdapSavedQueryData query)
        {
            string server, user, password;
            if (!new CyviVia.ManagementSuite.SoftwareDistribution.Data.DirectoryManager().GetLDAPServer(ldapServerIdn, out server, out user, out password))
                throw new Data.DSDataException("There is no directory " + ldapServerIdn + ".");
            return new LdapSavedQueryExec { query = query, user = user, password = password };
        }

        /// <summary>
        /// The entries the query finds (their paths and classes).
        /// </summary>
        public Array ResolveQueryToDnAndClass()
        {
            try
            {
                return new CyviVia.ManagementSuite.SoftwareDistribution.Data.DirectoryManager().ShowQueryResults(query.Root, query.Filter, user, password);
            }
            catch (Exception e) when (e is DirectoryServicesCOMException || e is InvalidOperationException || e is System.Runtime.InteropServices.COMException)
            {
                throw new DSBrowseException(e.Message, e);
            }
        }
    }
}

namespace CyviVia.DirectoryService.Business
{
    public static class DSAccess
    {
        /// <summary>
        /// Whether directory groups are resolved by the alternate searcher (KeyValue DirectoryService/UseAlternateSearcher).
        /// </summary>
        public static bool UseAlternateSearcher()
        {
            try
            {
                return new CyviVia.ManagementSuite.KeyValue.KeyValue().GetIntValue2(DBCache.idb, "DirectoryService", "UseAlternateSearcher") != 0;
            }
            catch (CyviVia.ManagementSuite.KeyValue.KeyValueException)
            {
                return false;
            }
        }
    }
}

namespace CyviVia.ManagementSuite.SoftwareDistribution.Data
{
    public class DirectoryManager
    {
        static readonly string[] UserClasses = { "user", "person", "inetOrgPerson", "organizationalPerson" };
        static readonly string[] MachineClasses = { "computer", "device" };

        public static IDrManAPI DrManApi
        {
            get { return new DrManApi(); }
        }

        #region Directories

        /// <summary>
        /// The directories: APM_LDAP_SERVER_IDN, LDAP_SERVER_URL, LDAP_USERNAME, LDAP_PASSWORD (decrypted).
        /// </summary>
        public DataTable LoadLDAPServers()
        {
            DataTable servers = DBCache.db.ExecuteDataTable("select APM_LDAP_SERVER_IDN, LDAP_SERVER_URL, LDAP_USERNAME, LDAP_PASSWORD from APM_LDAP_SERVER");
            foreach (DataRow row in servers.Rows)
                row["LDAP_PASSWORD"] = CryptoHelper.Decrypt(row.GetString("LDAP_PASSWORD"), 1) ?? "";
            return servers;
        }

        public bool AddLDAPServer(string url, string userName, string password)
        {
            return DBCache.db.ExecuteInsert("APM_LDAP_SERVER", new[] { "LDAP_SERVER_URL", "LDAP_USERNAME", "LDAP_PASSWORD" },
                url, userName, CryptoHelper.EncryptWithCore(password ?? "", 1)) > 0;
        }

        public bool UpdateLDAPServer(int id, string url, string userName, string password)
        {
            return DBCache.db.ExecuteUpdate("APM_LDAP_SERVER", new[] { "LDAP_SERVER_URL", "LDAP_USERNAME", "LDAP_PASSWORD" },
                new object[] { url, userName, CryptoHelper.EncryptWithCore(password ?? "", 1) }, id) > 0;
        }

        public bool GetLDAPServer(int id, out string server, out string userName, out string password)
        {
            DataRow row = DBCache.db.ExecuteRow("APM_LDAP_SERVER", id);
            server = row == null ? null : row.GetString("LDAP_SERVER_URL");
            userName = row == null ? null : row.GetString("LDAP_USERNAME");
            password = row == null ? null : CryptoHelper.Decrypt(row.GetString("LDAP_PASSWORD"), 1);
            return row != null;
        }

        /// <summary>
        /// Deletes the directory and its saved queries.
        /// </summary>
        public void DeleteLDAPServer(int id)
        {
            DBCache.db.ExecuteNonQueryP("delete from apm_policy_query where apm_ldap_server_idn = ?", id);
            DBCache.db.ExecuteDelete("APM_LDAP_SERVER", id);
        }

        #endregion

        #region Saved queries

        static HybridDictionary Queries(DataTable rows)
        {
            HybridDictionary queries = new HybridDictionary();
            foreach (DataRow row in rows.Rows)
                queries[row.GetInt("apm_policy_query_idn")] = row.GetString("query_name");
            return queries;
        }

        /// <summary>
        /// The saved queries by id: their names.
        /// </summary>
        public HybridDictionary GetQueries(string connectionString)
        {
            return Queries(DBCache.db.ExecuteDataTable("select apm_policy_query_idn, query_name from apm_policy_query order by query_name"));
        }

        public HybridDictionary GetQueriesForLdapServer(string connectionString, int ldapServerId)
        {
            return Queries(DBCache.db.ExecuteDataTableP("select apm_policy_query_idn, query_name from apm_policy_query where apm_ldap_server_idn = ?", ldapServerId));
        }

        public bool SaveQuery(string connectionString, int ldapServerId, string name, string root, string query, ref string errorMessage)
        {
            if (DBCache.db.ExecuteScalarP("select count(*) from apm_policy_query where query_name = ?", 0, new object[] { name }) > 0)
            {
                errorMessage = "A query of this name exists.";
                return false;
            }
            DBCache.db.ExecuteInsert("apm_policy_query", new[] { "query_name", "apm_ldap_server_idn", "query_root", "query_text", "query_flags" }, name, ldapServerId, root, query, 0);
            return true;
        }

        public void GetQuery(string connectionString, int queryId, ref int ldapServerId, ref string name, ref string root, ref string query)
        {
            DataRow row = DBCache.db.ExecuteRowP("select * from apm_policy_query where apm_policy_query_idn = ?", queryId);
            if (row == null)
                return;
            ldapServerId = row.GetInt("apm_ldap_server_idn");
            name = row.GetString("query_name");
            root = row.GetString("query_root");
            query = row.GetString("query_text");
        }

        public void ModifyQuery(string connectionString, int queryId, string name, string query)
        {
            DBCache.db.ExecuteNonQueryP("update apm_policy_query set query_name = ?, query_text = ? where apm_policy_query_idn = ?", name, query, queryId);
        }

        public void DeleteQuery(string connectionString, int queryId)
        {
            DBCache.db.ExecuteNonQueryP("delete from apm_policy_query where apm_policy_query_idn = ?", queryId);
        }

        #endregion

        #region Browsing

        static DirectoryEntry Entry(string url, string userName, string password)
        {
            return string.IsNullOrEmpty(userName) ? new DirectoryEntry(url) : new DirectoryEntry(url, userName, password);
        }

        /// <summary>
        /// Closes the searcher's and entry's connections. Mono's LDAP client can throw NullReferenceException while it
        /// closes a connection whose reader thread has already ended; what was read stands.
        /// </summary>
        /// <remarks>
        /// Mono's LDAP client closes an authenticated connection by sending an unbind and closing the socket, and only then
        /// aborting its reader thread (Thread.Abort), which by then may be raising the closed socket's exception; Mono 6.8
        /// then fails an assertion (exception.c, "is_ok (error)") and the whole process aborts, or hangs in its crash
        /// reporter. After an anonymous bind the client sends no unbind and leaves the socket open until the reader is
        /// aborted, so the entry's or searcher's own connection (on Mono, its field _conn) is made anonymous before it is
        /// closed.
        /// </remarks>
        static void Close(params IDisposable[] used)
        {
            foreach (IDisposable connection in used)
            {
                Unbind(connection);
                try
                {
                    connection.Dispose();
                }
                catch (NullReferenceException)
                {
                }
            }
        }

        static void Unbind(IDisposable used)
        {
            FieldInfo field = used.GetType().GetField("_conn", BindingFlags.Instance | BindingFlags.NonPublic);
            object ldap = field == null ? null : field.GetValue(used);
            if (ldap == null || !(bool)ldap.GetType().GetProperty("Connected").GetValue(ldap, null))
                return;
            try
            {
                ldap.GetType().GetMethod("Bind", new[] { typeof(string), typeof(string) }).Invoke(ldap, new object[] { null, null });
            }
            catch (TargetInvocationException e)
            {
                RollingLog.Log("The directory refused an anonymous bind: {0}", e.InnerException.Message);
            }
        }

        static IEntryInfo Info(DirectoryEntry entry)
        {
            return new EntryInfo { Path = entry.Path, Name = entry.Name, Class = entry.SchemaClassName };
        }

        /// <summary>
        /// Whether the directory answers at the URL with the credentials.
        /// </summary>
        public bool ValidateConnection(string url, string userName, string password)
        {
            DirectoryEntry entry = Entry(url, userName, password);
            try
            {
                entry.RefreshCache();
                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("The directory {0} does not answer: {1}", url, e.Message);
                return false;
            }
            finally
            {
                Close(entry);
            }
        }

        /// <summary>
        /// The entries right under the one at the URL.
        /// </summary>
        public Array ListSubNodes(string url, string userName, string password)
        {
            DirectoryEntry entry = Entry(url, userName, password);
            try
            {
                return entry.Children.Cast<DirectoryEntry>().Select(Info).ToArray();
            }
            finally
            {
                Close(entry);
            }
        }

        /// <summary>
        /// The attribute names the entries under the root have.
        /// </summary>
        public Array ListAttributes(string root, string userName, string password, string queryRoot)
        {
            DirectoryEntry entry = Entry(string.IsNullOrEmpty(queryRoot) ? root : queryRoot, userName, password);
            DirectorySearcher searcher = new DirectorySearcher(entry, "(objectClass=*)") { SizeLimit = 100 };
            try
            {
                return searcher.FindAll().Cast<SearchResult>().SelectMany(r => r.Properties.PropertyNames.Cast<string>()).Distinct().ToArray();
            }
            finally
            {
                Close(searcher, entry);
            }
        }

        /// <summary>
        /// The entries under the root that match the LDAP filter.
        /// </summary>
        public Array ShowQueryResults(string root, string query, string userName, string password)
        {
            DirectoryEntry entry = Entry(root, userName, password);
            DirectorySearcher searcher = new DirectorySearcher(entry, query);
            try
            {
                return searcher.FindAll().Cast<SearchResult>().Select(r => Info(r.GetDirectoryEntry())).ToArray();
            }
            finally
            {
                Close(searcher, entry);
            }
        }

        public bool IsLdapUser(string objectClass)
        {
            return UserClasses.Contains(objectClass, StringComparer.OrdinalIgnoreCase);
        }

        public bool IsLdapMachine(string objectClass)
        {
            return MachineClasses.Contains(objectClass, StringComparer.OrdinalIgnoreCase);
        }

        #endregion
    }
}
