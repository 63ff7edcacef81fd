using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data.SqlClient;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ScheduledTasks;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    #region Output Classes


    /// <summary>
    /// Obsolete without the error flag, so existing callers still build but get a compiler warning.
    /// </summary>
    [Obsolete("Use PackageRelationships function that does not required to pass Relationships as a parameter")]
    public enum Relationships
    {
        /// <summary>
        /// Implicit values: Dependent is 0 and Conflict is 1, so reordering changes any value
        /// already stored or passed.
        /// </summary>
        Dependent,
        Conflict
    }

    /// <summary>
    ///                 Interface for DirectoryManager.
    /// </summary>
    public interface IDirectoryManager
    {
        /// <summary>
        /// Adds a LDAP Server that we can get data from
        /// </summary>
        /// <param name="url">location of the server</param>
        /// <param name="userName">LDAP username</param>
        /// <param name="password">LDAP password</param>
        /// <returns>true if successfull added to the DB</returns>
        bool AddLDAPServer(string url, string userName, string password);

        /// <summary>
        /// Loads the available LDAP Servers
        /// </summary>
        /// <returns>A list object containing  a LDAP object that includes id, server, username and password.</returns>
        ArrayList LoadLDAPServers();

        /// <summary>
        /// deletes an LDAP Server
        /// </summary>
        /// <param name="directoryId">ID of the LDAP Server being deleted.</param>
        void DeleteLDAPServer( int directoryId );

        int FindLDAPServer( String url );

        /// <summary>
        /// serverId refers to a server held by this manager, such as one added with AddLDAPServer.
        /// </summary>
        void SaveQuery( int serverId, string name, string LDAPRoot, string query );

        /// <summary>
        /// HybridDictionary keys and values are untyped object, so callers must cast them.
        /// </summary>
        HybridDictionary GetQueries();

        void DeleteQuery( int queryId );
    }
    #endregion
}
