/*
 * Starts a private LDAP server for a test. It picks a free loopback port and writes a config, an
 * extra schema and the entries into a new temp folder. The entries are loaded offline with the add
 * tool, then the server starts and is polled until it accepts connections. Dispose kills the
 * process and deletes the folder, so callers must dispose it to free both.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// A directory on 127.0.0.1 (a free port): Debian's slapd with a database of its own in the temp folder, holding
    /// the test's entries (LDIF) under dc=example,dc=test; its administrator is cn=admin,dc=example,dc=test.
    /// </summary>
    public sealed class LdapServer : IDisposable
    {
        /// <summary>
        /// Callers bind with the suffix, administrator and password, which are also written into
        /// the config.
        /// </summary>
        public const string Suffix = "dc=example,dc=test";
        public const string Admin = "cn=admin," + Suffix;
        public const string Password = "secret";

        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "swd-ldap-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly Process slapd;

        public LdapServer(string entries)
        {
            // Binding to port 0 lets the system pick a free port. It is released at once so the
            // server can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(Path.Combine(folder, "db"));
            // The directory's machine class, as Active Directory names it.
            File.WriteAllText(Path.Combine(folder, "computer.schema"), "objectclass ( 1.2.840.113556.1.3.30 NAME 'computer' SUP device STRUCTURAL MAY ( description ) )\n");
            string config = Path.Combine(folder, "slapd.conf");
            File.WriteAllText(config, "include /etc/ldap/schema/core.schema\ninclude /etc/ldap/schema/cosine.schema\ninclude /etc/ldap/schema/inetorgperson.schema\n" +
                "include " + Path.Combine(folder, "computer.schema") + "\npidfile " + Path.Combine(folder, "slapd.pid") + "\nmodulepath /usr/lib/ldap\nmoduleload back_mdb\n" +
                "database mdb\nmaxsize 10485760\nsuffix \"" + Suffix + "\"\nrootdn \"" + Admin + "\"\nrootpw " + Password + "\ndirectory " + Path.Combine(folder, "db") + "\n");
            // The root entry for the suffix is written first, because entries below it need their
            // parent to exist.
            File.WriteAllText(Path.Combine(folder, "entries.ldif"), "dn: " + Suffix + "\nobjectClass: domain\ndc: example\n\n" + entries);
            // The entries are loaded before the server starts. The wait makes sure the database is
            // complete first.
            Run("/usr/sbin/slapadd", "-f \"" + config + "\" -l \"" + Path.Combine(folder, "entries.ldif") + "\"").WaitForExit();
            slapd = Run("/usr/sbin/slapd", "-d 0 -f \"" + config + "\" -h ldap://" + Address + "/");
            // The loop makes up to 100 attempts 100 ms apart, about ten seconds, before giving up.
            for (int wait = 0; wait < 100; wait++)
            {
                try
                {
                    // A successful connection means the server is listening, and the probe
                    // connection is closed at once.
                    using (new TcpClient("127.0.0.1", int.Parse(Address.Split(':')[1])))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("slapd did not start on " + Address);
        }

        /// <summary>
        /// The host and port, as in an LDAP URL.
        /// </summary>
        public string Address { get; }

        static Process Run(string program, string arguments)
        {
            return Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException if the process has already exited. That is
            // ignored so the folder is still deleted.
            try { slapd.Kill(); slapd.WaitForExit(5000); } catch (InvalidOperationException) { }
            Directory.Delete(folder, true);
        }
    }
}
