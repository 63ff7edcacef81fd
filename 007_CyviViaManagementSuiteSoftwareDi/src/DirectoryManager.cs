/*
 * Business logic for LDAP directory servers and saved LDAP queries, built on the data-layer
 * DirectoryManager (aliased DataManager) and the directory API. Most methods create a new
 * DataManager for the call and pass any exception to FriendlyExceptionThrower.Throw. Overloads
 * without a connection string forward DdmDatabase.db.ConnectionString to the overload that takes
 * one. Server lookups by id or URL reload the whole server list each time. Query resolution runs a
 * saved query and turns the returned directory entries into database ids, inserting or updating
 * object rows as a side effect. The instance fields are filled only by GetLDAPServer and read
 * through the three properties.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using CyviVia.DrManAPI;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using DataManager = CyviVia.ManagementSuite.SoftwareDistribution.Data.DirectoryManager;
using DdmDatabase = CyviVia.ManagementSuite.Database.DBCache;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// This class contains all the business logic for the directory manager objects
    /// </summary>
    public class DirectoryManager : IDirectoryManager
    {
        /// <summary>
        /// Represents a node in the LDAP directory tree.
        /// </summary>
        public struct Node
        {
            public bool remove;
            public int id;
            public int directoryId;
            /// <summary>
            /// ListSubNodes fills path, name and type from the directory entry, and type holds the
            /// entry's class string, which also sets isUser and isMachine.
            /// </summary>
            public string path;
            public string type;
            public string name;

            /// <summary>
            /// Nodes built by ListSubNodes use the parameterless struct constructor, so this stays
            /// null unless child listing is requested; only the string-key constructor creates an
            /// empty list.
            /// </summary>
            public ArrayList childNodes;
            public object tag;
            public bool isUser;
            public bool isMachine;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="key">string representing the node.</param>
            public Node(string key)
            {
                id = 0;
                directoryId = 0;
                path = "";
                name = "";
                type = "";
                childNodes = new ArrayList();
                this.remove = false;
                this.tag = null;
                this.isUser = false;
                this.isMachine = false;

                // A key has the form "LDAP_<name>_TYPE_<type>", so "LDAP_Sales_TYPE_group" gives
                // name "Sales" and type "group". A key without the "LDAP_" prefix leaves both
                // empty.
                string deli = "_TYPE_";
                string prefix = "LDAP_";
                if (key.StartsWith(prefix))
                {
                    string tempKey = key.Remove(0, prefix.Length);
                    // If the "_TYPE_" marker is missing, IndexOf returns -1 and the Substring call
                    // below throws ArgumentOutOfRangeException.
                    int deliIndex = tempKey.IndexOf(deli);
                    name  = tempKey.Substring(0, deliIndex);
                    type = tempKey.Substring(deliIndex + deli.Length);
                }
            }

            /// <summary>
            /// True when the entry's class marks it as either a user or a machine.
            /// </summary>
            public bool IsIndividualTarget { get { return this.isUser || this.isMachine; } }
        }

        /// <summary>
        /// Represents an LDAP server.
        /// </summary>
        public struct LDAPServerInfo
        {
            /// <summary>
            /// Holds the APM_LDAP_SERVER_IDN value; 0 marks a server that was not found, as
            /// GetLDAPServerInfo returns and ResolveLDAPQuery tests.
            /// </summary>
            public int id;
            public string LDAPServer;
            public string userName;
            public string password;
            public object tag;
        }

        private string _server = null;
        private string _user = null;
        private string _password = null;

        /// <summary>
        /// GetNodeTypeFromString never returns Unknown; unmatched strings map to Computer.
        /// </summary>
        public enum NodeType
        {
            Unknown,
            Computer,
            Group,
            User,
            Container
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DirectoryManager()
        {

        }

        /// <summary>
        /// The result is the default struct: id 0 and all string fields null.
        /// </summary>
        public LDAPServerInfo CreateLDAPServerInfo()
        {
            LDAPServerInfo info=new LDAPServerInfo();

            return info;
        }

        public string LDAPServer
        {
            get { return this._server; }
            set { this._server = value; }
        }

        public string Username
        {
            get { return this._user;  }
            set { this._user = value; }
        }

        public string Password
        {
            get { return this._password; }
            set { this._password = value; }
        }

        /// <summary>
        /// Loads all the defined LDAP directory servers.
        /// </summary>
        /// <returns>ArrayList containing a list of the LDAP servers.</returns>
        public ArrayList LoadLDAPServers(string connectionString)
        {
            ArrayList serverList = new ArrayList();

            try
            {
                DataManager dirDataMan = new DataManager();

                // The data layer takes no connection string here; the list comes from its own
                // query.
                System.Data.DataTable serverData = dirDataMan.LoadLDAPServers();
                if(serverData != null && serverData.Rows != null)
                {
                    foreach (System.Data.DataRow row in serverData.Rows)
                    {
                        LDAPServerInfo info = new LDAPServerInfo();
                        info.id = row.GetInt("APM_LDAP_SERVER_IDN");
                        // The URL, user name and password are trimmed, so later URL matches in
                        // FindLDAPServer compare against trimmed values.
                        info.LDAPServer = row.GetString("LDAP_SERVER_URL").Trim();
                        info.userName = row.GetString("LDAP_USERNAME").Trim();
                        info.password = row.GetString("LDAP_PASSWORD").Trim();

                        // insert server record in alpha order.
                        int serverIndex = 0;
                        bool added = false;
                        foreach (LDAPServerInfo loopInfo in serverList)
                        {
                            if (loopInfo.LDAPServer.CompareTo(info.LDAPServer) > 0)
                            {
                                serverList.Insert(serverIndex, info);
                                added = true;
                                // Breaking right after Insert is needed because continuing to
                                // enumerate an ArrayList after changing it throws
                                // InvalidOperationException.
                                break;
                            }
                            serverIndex++;
                        }
                        // Nothing compared above the new URL, so it belongs at the end; this also
                        // covers the first row, when the list is empty.
                        if (added == false)
                            serverList.Add(info);
                    }
                }
            }
            catch (Exception exc)
            {
                // If Throw returns, the rows gathered so far are returned.
                FriendlyExceptionThrower.Throw(exc);
            }

            return serverList;
        }
        public ArrayList LoadLDAPServers()
        {
            return LoadLDAPServers(DdmDatabase.db.ConnectionString);
        }

        public LDAPServerInfo GetLDAPServerInfo(string connectionString, int ldapServerIdn)
        {
            // A linear search over the freshly loaded and sorted list; the first entry with a
            // matching id wins.
            ArrayList list = LoadLDAPServers(connectionString);
            if (list != null)
            {
                foreach (LDAPServerInfo info in list)
                {
                    if (info.id == ldapServerIdn)
                        return info;
                }
            }
            // A struct local declared without new must have every field assigned before it can be
            // returned, so each field is set by hand; id 0 tells callers nothing was found.
            LDAPServerInfo emptyInfo;
            emptyInfo.id = 0;
            emptyInfo.LDAPServer = null;
            emptyInfo.userName = null;
            emptyInfo.password = null;
            emptyInfo.tag = null;

            return emptyInfo;
        }

        public bool AddLDAPServer(string url, string userName, string password)
        {
           
            return AddLDAPServer(DdmDatabase.db.ConnectionString, url, userName, password);
        }

        /// <summary>
        /// Adds the LDAP server to the database.
        /// </summary>
        /// <param name="url">LDAP server URL.</param>
        /// <param name="userName">LDAP server username.</param>
        /// <param name="password">LDAP server password.</param>
        /// <returns>Was the action successful.</returns>
        public bool AddLDAPServer(string connectionString, string url, string userName, string password)
        {
            bool successful = false;

            try
            {
                // FindLDAPServer matches URLs without regard to case, so a URL that differs from
                // an existing one only in letter case counts as a duplicate.
                int id = FindLDAPServer(connectionString, url);
                if (id != 0)
                    throw new ApplicationException(L10n.GetString(true, "Directory name already exists"));

                DataManager dirDataMan = new DataManager();
                successful = dirDataMan.AddLDAPServer(url, userName, password);
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }

            return successful;
        }

        /// <summary>
        /// Updates the settings of a LDAP server.
        /// </summary>
        /// <param name="directoryId">The id of the LDAP server to update.</param>
        /// <param name="url">The new url of the LDAP server.</param>
        /// <param name="userName">The new username for the LDAP server.</param>
        /// <param name="password">The new password for the LDAP server.</param>
        /// <returns>Was the action successful.</returns>
        public bool UpdateLDAPServer(string connectionString, int directoryId, string url, string userName, string password)
        {
            bool successful = false;

            try
            {
                DataManager dirDataMan = new DataManager();
                // The values go to the data layer unchanged, and its boolean result is returned as
                // is.
                successful = dirDataMan.UpdateLDAPServer(directoryId, url, userName, password);
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }

            return successful;
        }

        /// <summary>
        /// Loads the settings of a LDAP server into this instance.
        /// </summary>
        /// <param name="directoryId">The id of the LDAP server to load.</param>
        /// <returns>Was the action successful.</returns>
        public bool GetLDAPServer(string connectionString, int directoryId)
        {
            bool successful = false;
            
            try
            {
                string server;
                string username;
                string password;

                DataManager dirDataMan = new DataManager();
                // The data layer returns the stored URL and credentials through out parameters and
                // reports with its boolean whether the row was found.
                if (dirDataMan.GetLDAPServer(directoryId, out server, out username, out password))
                {
                    this.LDAPServer = server;
                    this.Username = username;
                    this.Password = password;

                    string ldapString ="LDAP://";
                    string upper = server.ToUpper();
                    if(upper.StartsWith(ldapString))
                        this.LDAPServer = server.Substring(ldapString.Length);
                    // Success means the row was loaded; the instance properties are left unchanged
                    // when it was not.
                    successful = true;
                }
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }

            return successful;
        }

        /// <summary>
        /// Removes the LDAP server from the database.
        /// </summary>
        /// <param name="directoryId">LDAP server id.</param>
        public void DeleteLDAPServer(int directoryId)
        {
            DeleteLDAPServer(DdmDatabase.db.ConnectionString, directoryId);
        }

        public void DeleteLDAPServer(string connectionString, int directoryId)
        {
            try
            {
                // Collects the names of every query on this server that a task uses, so one
                // exception can report all of them instead of only the first.
                ArrayList names = new ArrayList();
                DataManager dirDataMan = new DataManager();

                // Keys are cast to int by the foreach below and values are query names; a key of
                // another type throws InvalidCastException.
                HybridDictionary queries = dirDataMan.GetQueriesForLdapServer(connectionString, directoryId);

                ITargetedTasks dataService = new TargetedTasks();

                foreach (int key in queries.Keys)
                {
                    string[] guids = dataService.GetTasksByLDAPQuery(connectionString, key);
                    // Only a null result means the query is unused; a non-null array, even an
                    // empty one, marks the query as in use.
                    if (guids != null)
                        names.Add(Convert.ToString(queries[key]));
                }

                if (names.Count != 0)
                    throw new CantDeleteDirectoryQueriesUsedByTask(names);

                // The server is deleted only when no task uses any of its queries.
                dirDataMan.DeleteLDAPServer(directoryId);
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }
        }

        /// <summary>
        /// Validates that we can connect to the LDAP server and list its subnodes.
        /// </summary>
        /// <param name="url">LDAP server URL.</param>
        /// <param name="userName">LDAP server username.</param>
        /// <param name="password">LDAP server password.</param>
        /// <returns>Can we connect and query the LDAP server.</returns>
        public bool ValidateConnection(string url, string userName, string password)
        {
            bool successful = false;

            try
            {
                DataManager dirDataMan = new DataManager();
                successful = dirDataMan.ValidateConnection(url, userName, password);
            }
            catch (Exception exc)
            {
                // Exceptions are logged and not rethrown, so any connection failure simply returns
                // false.
                CyviVia.ManagementSuite.Database.RollingLog.Log("ValidateConnection: exception - {0}", exc.Message);
            }

            return successful;
        }

        public int FindLDAPServer(string url)
        {
            return FindLDAPServer(DdmDatabase.db.ConnectionString, url);
        }

        /// <summary>
        /// Searches the LDAP server list and returns a matching directory id based on the url.
        /// </summary>
        /// <param name="url">LDAP server URL.</param>
        /// <returns>Directory index or 0 if not found.</returns>
        public int FindLDAPServer(string connectionString, string url)
        {
            int directoryId = 0;
            // The list is reloaded on each call; a null url throws NullReferenceException at
            // ToLower, and this overload has no catch to handle it.
            ArrayList serverList = LoadLDAPServers(connectionString);
            foreach (LDAPServerInfo info in serverList)
            {
                // Case-insensitive exact comparison against the trimmed stored URL; because the
                // list is sorted, the first match in alphabetical order wins.
                if (info.LDAPServer.ToLower().Equals(url.ToLower()))
                {
                    directoryId = info.id;
                    break;
                }
            }

            return directoryId;
        }

        /// <summary>
        /// Returns the sub nodes of the current directory path.
        /// </summary>
        /// <param name="info">Current directory path.</param>
        /// <returns>List of Node structures.</returns>
        public static ArrayList ListSubNodes(LDAPServerInfo info)
        {
            // Defaults to listing the full subtree.
            return ListSubNodes(info, true);
        }

        /// <summary>
        /// Lists all sub nodes.
        /// </summary>
        /// <param name="info">Node to list sub nodes for</param>
        /// <param name="returnChildNodes">Return child nodes too?</param>
        /// <returns>ArrayList of nodes.</returns>
        public static ArrayList ListSubNodes(LDAPServerInfo info, bool returnChildNodes)
        {
            ArrayList nodeList = new ArrayList();

            try
            {
                DataManager dirDataMan = new DataManager();
                // The server's URL in info is used as the directory path whose immediate children
                // are listed.
                Array entrys = dirDataMan.ListSubNodes(info.LDAPServer, info.userName, info.password);

                if (entrys != null)
                {
                    foreach (IEntryInfo entry in entrys)
                    {
                        // The parameterless struct constructor leaves childNodes null and both ids
                        // 0.
                        Node node = new Node();
                        node.path = entry.Path;
                        node.name = entry.Name;
                        node.type = entry.Class;
                        node.isUser = dirDataMan.IsLdapUser(entry.Class);
                        node.isMachine = dirDataMan.IsLdapMachine(entry.Class);

                        // Each child path is treated as a server URL and reuses the parent's
                        // credentials, so every level is queried with the same login; id stays 0.
                        LDAPServerInfo tmpInfo = new LDAPServerInfo();
                        tmpInfo.LDAPServer = entry.Path;
                        tmpInfo.userName = info.userName;
                        tmpInfo.password = info.password;

                        if (returnChildNodes)
                            node.childNodes = DirectoryManager.ListSubNodes(tmpInfo);

                        nodeList.Add(node);
                    }
                }
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }

            return nodeList;
        }

        /// <summary>
        /// Returns the node type enumeration for a string.
        /// </summary>
        /// <param name="nodeType">Node type as string.</param>
        /// <returns>Enumeration value.</returns>
        public static NodeType GetNodeTypeFromString(string nodeType)
        {
            // The comparison ignores case; "Unknown" and any unmatched string map to Computer, and
            // a null argument throws NullReferenceException.
            switch (nodeType.ToLower())
            {
                case "computer":
                    return NodeType.Computer;
                case "group":
                    return NodeType.Group;
                case "user":
                    return NodeType.User;
                case "container":
                    return NodeType.Container;
            }
            return NodeType.Computer;
        }

        /// <summary>
        /// Lists the attributes in an LDAP search query.
        /// </summary>
        /// <param name="info">LDAP server to query.</param>
        /// <param name="queryRoot">Root of the query.</param>
        /// <returns>ArrayList containing string values for the attributes</returns>
        public static ArrayList ListAttributes(LDAPServerInfo info, string queryRoot)
        {
            ArrayList attributeList = new ArrayList();

            try
            {
                DataManager dirDataMan = new DataManager();

                Array list = dirDataMan.ListAttributes(info.LDAPServer, info.userName, info.password, queryRoot);
                // If the data layer returns null, the foreach throws NullReferenceException, which
                // the catch below passes on.
                foreach (string item in list)
                {
                    // Removes duplicate attribute names while keeping the order in which they were
                    // first seen; Contains is a linear scan.
                    if (!attributeList.Contains(item))
                    {
                        attributeList.Add(item);
                    }
                }
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }

            return attributeList;
        }

        /// <summary>
        /// Saves a LDAP search query in the database.
        /// </summary>
        /// <param name="serverId">LDAP server id</param>
        /// <param name="name">Name of the query.</param>
        /// <param name="LDAPRoot">Root of the LDAP directory.</param>
        /// <param name="comparisonItems">Comparison items the user created.</param>
        public static void SaveQuery(string connectionString, int serverId, string name, string LDAPRoot, ArrayList comparisonItems)
        {
            // The comparison items are turned into one LDAP filter string before saving.
            string queryData = BuildLDAPQuery(comparisonItems);
            SaveQuery(connectionString, serverId, name, LDAPRoot, queryData);
        }

        /// <summary>
        /// Save a LDAP search query in the database.
        /// </summary>
        /// <param name="serverId">LDAP server id</param>
        /// <param name="name">Name of the query.</param>
        /// <param name="LDAPRoot">Root of the LDAP directory.</param>
        /// <param name="query">Query string.</param>
        public void SaveQuery(int serverId, string name, string LDAPRoot, string query)
        {
            // The named argument matches only the overload whose last parameter is the string
            // query.
            SaveQuery(DdmDatabase.db.ConnectionString, serverId, name, LDAPRoot, query : query);
        }

        public static void SaveQuery(string connectionString, int serverId, string name, string LDAPRoot, string query)
        {
            try
            {
                string errorMessage = "";

                DataManager dirDataMan = new DataManager();

                // The data layer reports failure details through the ref message.
                bool saved = dirDataMan.SaveQuery(connectionString, serverId, name, LDAPRoot, query, ref errorMessage);
                // An exception is raised only when the save failed and a message was given; a
                // failed save with an empty message returns silently.
                if (!saved && !errorMessage.Equals(""))
                    throw new Exception(L10n.GetString(errorMessage));
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }
        }

        /// <summary>
        /// Build an LDAP query from the comparison items.
        /// </summary>
        /// <param name="comparisonList">ArrayList of comparison items.</param>
        /// <returns>Return the build query string.</returns>
        public static string BuildLDAPQuery(ArrayList comparisonList)
        {
            // The first item is a bare condition, and each later item starts with "OR" or "AND"
            // followed by one separator character. Anything that does not start with "OR" is
            // treated as AND and has its first four characters dropped.
            string OR = "OR";
            string AND = "AND";

            string comparisonValue = "";
            string finalString = "";
            string tmpString = "";
            // Starts false, so an OR as the second item goes through the wrapping branch below.
            bool lastComparisonOr = false;

            int index = 0;
            foreach (string value in comparisonList)
            {
                // The first condition is wrapped in parentheses, so "a=1" becomes "(a=1)".
                if (index == 0)
                {
                    comparisonValue = String.Format("({0})", value);
                    finalString = comparisonValue;
                }
                else
                {
                    // Only an "OR" at position 0 counts; "OR" appearing later in the text does
                    // not.
                    int orLocation = value.IndexOf(OR);
                    if (orLocation == 0)
                    {
                        // Skips "OR" plus its separator, so "OR b=2" gives "b=2".
                        comparisonValue = value.Substring(orLocation + OR.Length + 1);
                        if (lastComparisonOr == true)
                        {
                            // Same operator as before, so the closing parenthesis of the open
                            // group is removed and the condition is added inside it.
                            // "(|(a=1)(b=2))" followed by "OR c=3" becomes "(|(a=1)(b=2)(c=3))".
                            if (index != 1)
                                finalString = finalString.Substring(0, finalString.Length - 1);
                            if (index == 1)
                            {
                                tmpString = finalString;
                                finalString = "(|" + tmpString;
                            }
                            finalString += "(" + comparisonValue + "))";
                        }
                        else
                        {
                            // Switching operator wraps everything built so far as the first
                            // operand, so "(a=1)" followed by "OR b=2" gives "(|(a=1)(b=2))".
                            finalString = String.Format("(|{0}({1}))", finalString, comparisonValue);
                        }
                        lastComparisonOr = true;
                    }
                    else
                    {
                        // Skips "AND" plus its separator, so "AND d=4" gives "d=4".
                        comparisonValue = value.Substring(AND.Length + 1);
                        if (lastComparisonOr == false)
                        {
                            if (index != 1)
                                finalString = finalString.Substring(0, finalString.Length - 1);
                            if (index == 1)
                            {
                                tmpString = finalString;
                                finalString = "(&" + tmpString;
                            }
                            finalString += "(" + comparisonValue + "))";
                        }
                        else
                        {
                            // Wrapping after an OR group: "(|(a=1)(b=2)(c=3))" followed by "AND
                            // d=4" gives "(&(|(a=1)(b=2)(c=3))(d=4))". The result is read strictly
                            // left to right, with no operator precedence.
                            finalString = String.Format("(&{0}({1}))", finalString, comparisonValue);
                        }
                        lastComparisonOr = false;
                    }
                }
                index++;
            }
            // An empty list returns an empty string.
            return finalString;
        }

        /// <summary>
        /// Returns the LDAP queries saved in the database.
        /// </summary>
        /// <returns>HybridDictionary.  Key is query id and value is the query information.</returns>
        public HybridDictionary GetQueries()
        {
            return GetQueries(DdmDatabase.db.ConnectionString);
        }

        public static HybridDictionary GetQueries(string connectionString)
        {
            // The empty dictionary is replaced by the data layer's result and is returned only if
            // an exception occurs and Throw returns.
            HybridDictionary queries = new HybridDictionary();
            try
            {
                DataManager dirDataMan = new DataManager();
                queries = dirDataMan.GetQueries(connectionString);
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }
            return queries;
        }

        /// <summary>
        /// Deletes the LDAP query.
        /// </summary>
        /// <param name="queryId">Query id</param>
        public void DeleteQuery(int queryId)
        {
            DeleteQuery(DdmDatabase.db.ConnectionString, queryId);
        }

        public static void DeleteQuery(string connectionString, int queryId)
        {
            try
            {
                ITargetedTasks dataService = new TargetedTasks();

                // A non-null result means tasks use the query; their guids go into the exception
                // and the query is kept.
                string[] guids = dataService.GetTasksByLDAPQuery(connectionString, queryId);
                if (guids != null)
                    throw new CantDeleteQueryUsedByTask(guids);

                DataManager dirDataMan = new DataManager();
                dirDataMan.DeleteQuery(connectionString, queryId);
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }
        }

        /// <summary>
        /// Returns a LDAP query string and the query information and root name.
        /// </summary>
        /// <param name="queryRootData">Query root value</param>
        /// <param name="queryData">Query string</param>
        /// <param name="queryId">Query Id</param>
        public static void GetQuery(string connectionString, int queryId, out int LDAPServerId, out string queryName, out string queryRootData, out string queryData)
        {
            // The locals start with defaults so the out parameters can always be assigned below,
            // as C# requires, even when the data layer throws and Throw returns. A returned server
            // id of 0 tells ResolveLDAPQuery the query was not found.
            string rootData = "";
            string data = "";
            string name = "";
            int id = 0;

            try
            {
                DataManager dirDataMan = new DataManager();
                dirDataMan.GetQuery(connectionString, queryId, ref id, ref name, ref rootData, ref data);
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }

            queryRootData = rootData;
            queryData = data;
            queryName = name;
            LDAPServerId = id;
        }

        public static void ModifyQuery(string connectionString, int queryId, string queryName, string queryData)
        {
            try
            {
                DataManager dirDataMan = new DataManager();
                dirDataMan.ModifyQuery(connectionString, queryId, queryName, queryData);
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }
        }

        /// <summary>
        /// There is no catch here, so directory errors reach the caller; ShowQueryResults catches
        /// them, and ResolveLDAPQuery passes them on.
        /// </summary>
        internal static Array ResolveQuery(string LDAPQueryRoot, string LDAPQuery, string userName, string password)
        {
            DataManager dirDataMan = new DataManager();
            return dirDataMan.ShowQueryResults(LDAPQueryRoot, LDAPQuery, userName, password);
        }

        /// <summary>
        /// Runs a LDAP query
        /// </summary>
        /// <param name="LDAPQuery">LDAP query string.</param>
        /// <param name="LDAPQueryRoot">Root of the LDAP directory.</param>
        /// <returns>ArrayList of strings containing the LDAP objects in the query.</returns>
        public static ArrayList ShowQueryResults(string LDAPQueryRoot, string LDAPQuery, string userName, string password)
        {
            ArrayList resultList = new ArrayList();

            try
            {
                Array results = ResolveQuery(LDAPQueryRoot, LDAPQuery, userName, password);
                if (results != null)
                {
                    foreach (IEntryInfo result in results)
                    {
                        // Entries whose name contains "System.Reflection.Missing" are dropped;
                        // ResolveLdapObjectsToTargets instead compares the full name for equality
                        // with that text.
                        if (result.Name.IndexOf("System.Reflection.Missing") < 0)
                            resultList.Add(result.Name);
                    }
                }
            }
            catch (Exception exc)
            {
                FriendlyExceptionThrower.Throw(exc);
            }

            return resultList;
        }

        protected static LDAP_OBJECT_TYPE GetLdapObjectType(string objectType)
        {
            if (objectType != null)
            {
                // The class value is a comma-separated list. "top,Computer" gives TYPE_COMPUTER,
                // while "top,person,user", null, or " computer" with a leading space gives
                // TYPE_USER, because the parts are not trimmed.
                string[] classes = objectType.Split(',');

                foreach (string objClass in classes)
                {
                    string temp = objClass.ToLower();
                    if (temp == "computer" || temp == "ncpserver" || temp == "ldapserver")
                    {
                        return LDAP_OBJECT_TYPE.TYPE_COMPUTER;
                    }
                }
            }

            return LDAP_OBJECT_TYPE.TYPE_USER;
        }

        public static int[] ResolveLDAPQueryEx(string connectionString, int queryId)
        {
            int[] targets = null;

            try
            {
                // Loads the saved query through the cached database object.
                CyviVia.DirectoryService.Data.LdapSavedQueryData queryData = CyviVia.DirectoryService.Data.LdapSavedQueryData.NewFromQueryId(DdmDatabase.db, queryId);
                if (queryData != null)
                {
                    // A query with any flag set runs through LdapSavedQueryExec against the server
                    // id stored with the query; a query with no flags uses the older path in
                    // ResolveLDAPQuery.
                    if (queryData.QueryFlags != CyviVia.DirectoryService.Data.LdapSavedQueryFlags.QF_NONE)
                    {
                        CyviVia.DirectoryService.Browse.LdapSavedQueryExec queryExec =
                            CyviVia.DirectoryService.Browse.LdapSavedQueryExec.NewFromLdapServerIdn(connectionString, queryData.QueryApmData.ldap_server_id, queryData);

                        // Returns entries with distinguished name and class, which
                        // ResolveLdapObjectsToTargets needs for classification.
                        Array results = queryExec.ResolveQueryToDnAndClass();

                        targets = ResolveLdapObjectsToTargets(results);
                    }
                    else
                    {
                        targets = ResolveLDAPQuery(connectionString, queryId);
                    }
                }
            }
            catch (CyviVia.DirectoryService.Browse.DSBrowseException exc)
            {
                // Only these two directory-service exception types are caught and logged, leaving
                // targets null; any other exception propagates. A missing query also returns null.
                RollingLog.Log("ERROR: ResolveLdapQueryEx exception '{0}'", exc.Message);
            }
            catch (CyviVia.DirectoryService.Data.DSDataException exc)
            {
                RollingLog.Log("ERROR: ResolveLdapQueryEx exception '{0}'", exc.Message);
            }

            return targets;
        }

        /// <summary>
        /// Get the actual targets of the query.
        /// </summary>
        /// <param name="queryId">IdNumber of the LDAP search query.</param>
        /// <returns>Array of LDAP objects.</returns>
        internal static int[] ResolveLDAPQuery(string connectionString, int queryId)
        {
            int[] targets = null;

            string queryRootData, queryData, queryName;
            int id;

            // GetQuery returns server id 0 when the query is not found, which the test below
            // relies on.
            DirectoryManager.GetQuery(connectionString, queryId, out id, out queryName, out queryRootData, out queryData);

            if (id > 0)
            {
                DirectoryManager dirMgr = new DirectoryManager();
                DirectoryManager.LDAPServerInfo ldapInfo = dirMgr.GetLDAPServerInfo(connectionString, id);
                // GetLDAPServerInfo returns id 0 for an unknown server, so no query runs in that
                // case.
                if (ldapInfo.id > 0)
                {
                    Array results = ResolveQuery(queryRootData, queryData, ldapInfo.userName, ldapInfo.password);
                    if (results != null && results.Length > 0)
                    {
                        targets = ResolveLdapObjectsToTargets(results);
                    }
                }
            }
            else
            {
                RollingLog.Log("Failed to find LDAP query " + queryId.ToString());
                return null;
            }

            // targets stays null both when the server is unknown and when the query returns no
            // entries, so both cases log this message and return null.
            if (targets == null)
            {
                RollingLog.Log("Failed to find the LDAP server for query " + queryName);
                return null;
            }

            return targets;
        }

        private static int[] ResolveLdapObjectsToTargets(Array results)
        {
            System.Collections.ArrayList targetList = new System.Collections.ArrayList();

            // Uses the data layer's shared directory API object rather than a new DataManager.
            DrManAPI.IDrManAPI drManAPI = CyviVia.ManagementSuite.SoftwareDistribution.Data.DirectoryManager.DrManApi;

            if (results != null && results.Length > 0)
            {
                foreach (DrManAPI.IEntryInfo result in results)
                {
                    // Converts the entry path to the fully qualified name used as the lookup key
                    // for object rows.
                    string objectName = drManAPI.GetFQName(result.Path);
                    string objectClass = result.Class;
                    string missing = "System.Reflection.Missing";

                    // Entries with no usable name or no class are skipped and add no target.
                    if (objectName == null || missing == objectName || objectName.Length == 0)
                        continue;
                    if (objectClass == null || objectClass.Length == 0)
                        continue;

                    CyviVia.ManagementSuite.Data.LDAP_OBJECT_TYPE objectType = GetLdapObjectType(objectClass);


                    USER_APM_DATA userInfo=new USER_APM_DATA();
                    
                    // GetUser fills userInfo through ref when a row for this name exists. When it
                    // does, the stored object type is corrected if the directory's class now
                    // classifies it differently, and the existing id is reused.
                    if (Apm.ApmLdapObject.GetUser(DdmDatabase.db, objectName, ref userInfo))
                    {
                        if (objectType != userInfo.objectType)
                        {
                            userInfo.objectType = objectType;
                            Apm.ApmLdapObject.UpdateLdapObject(DdmDatabase.db, userInfo);
                        }
                        targetList.Add(userInfo.user_dbid);
                    }
                    else if (LDAP_OBJECT_TYPE.TYPE_COMPUTER == objectType)
                    {
                        // Unknown computers are inserted as machines and unknown users as users,
                        // so resolving a query can add rows to the database.
                        targetList.Add(Apm.ApmLdapObject.AddMachine(DdmDatabase.db, objectName));
                    }
                    else
                    {
                        targetList.Add(Apm.ApmLdapObject.AddUser(DdmDatabase.db, objectName));
                    }
                }
            }

            // The same object listed twice adds its id twice. ToArray(typeof(int)) requires each
            // element to be an int, and an empty input gives an empty array, not null.
            return (int[])targetList.ToArray(typeof(int));
        }
    }
}
