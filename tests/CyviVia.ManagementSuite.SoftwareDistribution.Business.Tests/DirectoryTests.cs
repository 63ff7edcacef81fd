/*
 * Runs the directory manager against a live LDAP server started for each test instance. It adds
 * the server, refuses a second add, browses the tree, saves a query built from rows, resolves it
 * to device ids, then deletes the query and the server. The server is a field, so every test gets
 * a fresh one. Dispose stops it before the base class disposes.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The console's directory manager: a directory (slapd on 127.0.0.1) is added, browsed, and queried
    /// through a saved query that resolves to the devices it finds.
    /// </summary>
    public class DirectoryTests : CoreDatabase
    {
        /// <summary>
        /// Three computers sit under the Devices unit, two described as Sales and one as Lab, plus
        /// one person under People. This lets browse and query results be told apart.
        /// </summary>
        readonly LdapServer directory = new LdapServer(
            "dn: ou=Devices,dc=example,dc=test\nobjectClass: organizationalUnit\nou: Devices\n\n" +
            "dn: cn=ALPHA,ou=Devices,dc=example,dc=test\nobjectClass: computer\ncn: ALPHA\ndescription: Sales\n\n" +
            "dn: cn=BRAVO,ou=Devices,dc=example,dc=test\nobjectClass: computer\ncn: BRAVO\ndescription: Lab\n\n" +
            "dn: cn=CHARLIE,ou=Devices,dc=example,dc=test\nobjectClass: computer\ncn: CHARLIE\ndescription: Sales\n\n" +
            "dn: ou=People,dc=example,dc=test\nobjectClass: organizationalUnit\nou: People\n\n" +
            "dn: uid=jdoe,ou=People,dc=example,dc=test\nobjectClass: inetOrgPerson\nuid: jdoe\ncn: John Doe\nsn: Doe\n\n");

        [Fact]
        public void DirectoryIsAddedBrowsedAndQueried()
        {
            string url = "LDAP://" + directory.Address + "/" + LdapServer.Suffix;
            IDirectoryManager manager = DirectoryManagerFactory.GetInstance();
            Assert.True(manager.AddLDAPServer(url, LdapServer.Admin, LdapServer.Password));
            // The same URL in lower case throws, so the duplicate check ignores case.
            Assert.ThrowsAny<Exception>(() => manager.AddLDAPServer(url.ToLower(), LdapServer.Admin, LdapServer.Password));
            int serverId = manager.FindLDAPServer(url);

            // Listing from the stored server info gives the top-level units, each with its child
            // nodes.
            ArrayList nodes = DirectoryManager.ListSubNodes(new DirectoryManager().GetLDAPServerInfo(Core.ConnectionString, serverId));
            DirectoryManager.Node devices = nodes.Cast<DirectoryManager.Node>().Single(n => n.name == "ou=Devices");
            // Children are filtered to machines and sorted, so the server's return order does not
            // matter.
            Assert.Equal(new[] { "cn=ALPHA", "cn=BRAVO", "cn=CHARLIE" }, devices.childNodes.Cast<DirectoryManager.Node>().Where(n => n.isMachine).Select(n => n.name).OrderBy(n => n));
            Assert.True(nodes.Cast<DirectoryManager.Node>().Single(n => n.name == "ou=People").childNodes.Cast<DirectoryManager.Node>().Single().isUser);

            // The query builder's rows: computers in sales, or anything in the lab.
            DirectoryManager.SaveQuery(Core.ConnectionString, serverId, "Sales and lab", "LDAP://" + directory.Address + "/ou=Devices," + LdapServer.Suffix,
                new ArrayList { "objectClass=computer", "AND description=Sales", "OR description=Lab" });
            // This is the only saved query, so Single yields its id.
            int queryId = (int)manager.GetQueries().Keys.Cast<object>().Single();
            int ldapServer;
            string name, root, query;
            DirectoryManager.GetQuery(Core.ConnectionString, queryId, out ldapServer, out name, out root, out query);
            // The rows fold left to right. The first two form an AND group, then the OR row wraps
            // that group together with the Lab term.
            Assert.Equal("(|(&(objectClass=computer)(description=Sales))(description=Lab))", query);

            // The ids resolve to APM_OBJECT rows of computer type whose NAME is the full
            // distinguished name. BRAVO matches through the Lab term alone.
            int[] targets = DirectoryManager.ResolveLDAPQueryEx(Core.ConnectionString, queryId);
            Assert.Equal(new[] { "cn=ALPHA,ou=Devices,dc=example,dc=test", "cn=BRAVO,ou=Devices,dc=example,dc=test", "cn=CHARLIE,ou=Devices,dc=example,dc=test" },
                targets.Select(id => Core.ExecuteScalarP<string>("select NAME from APM_OBJECT where APM_OBJECT_IDN = ? and OBJECT_TYPE = ?", null, id, (int)CyviVia.ManagementSuite.Data.LDAP_OBJECT_TYPE.TYPE_COMPUTER)).OrderBy(n => n));

            manager.DeleteQuery(queryId);
            manager.DeleteLDAPServer(serverId);
            // Once the query and then the server are deleted, no servers load.
            Assert.Empty(manager.LoadLDAPServers());
        }

        public override void Dispose()
        {
            directory.Dispose();
            base.Dispose();
        }
    }
}
