/*
 * Creates preferred-server records and commits each one at once, with read credentials and
 * optionally a second set of write credentials. It also looks records up by id, by name, or all
 * together. The create methods return the object after Commit whatever Commit reports.
 */
using System.Collections;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class PreferreserServerFactory
    {
        public static IPreferredServer CreatePreferredServer(string name, string description, string username, string password)
        {
            IPreferredServer ps = new PreferredServer();
            ps.Name = name;
            ps.Description = description;
            ps.Username = username;
            ps.Password = password;
            ps.Commit();
            return ps;
        }

        public static IPreferredServer CreatePreferredServerWithWriteCredentials(string name, string description, string userName, string password, string writeUserName, string writePassword)
        {
            IPreferredServer ps = new PreferredServer();
            ps.Name = name;
            ps.Description = description;
            ps.Username = userName;
            ps.Password = password;
            ps.WriteUsername = writeUserName;
            ps.WritePassword = writePassword;
            ps.Commit();
            return ps;
        }

        public static IPreferredServer GetPreferredServerById(int id)
        {
            return PreferredServer.Get(id);
        }

        public static IPreferredServer GetPreferredServerByName(string name)
        {
            // When several records share the name, only the first one returned is used; when there
            // is no match, the result is null.
            ArrayList psList = PreferredServer.GetDataByName(DBCache.db.ConnectionString, name);
            if (psList.Count > 0)
                return (PreferredServer)psList[0];

            return null;
        }

        public static ArrayList GetAllPreferredServers()
        {
            return PreferredServer.GetAll();
        }

        /// <summary>
        /// A null server gives false without calling anything; a null replicatorIdn is passed on to
        /// SetReplicator unchanged.
        /// </summary>
        public static bool AddReplicator(IPreferredServer ps, int? replicatorIdn)
        {
            if (ps != null)
                return ps.SetReplicator(replicatorIdn);
            return false;
        }
    }
}
