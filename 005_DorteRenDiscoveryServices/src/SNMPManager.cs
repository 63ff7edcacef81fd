using System;
using System.Net.Sockets;
using Dart.Snmp;
using DorteRen.Classes;
using DorteRen.Core;

namespace DorteRen.DiscoveryServices
{
    /// <summary>
    /// Talks SNMP to one address with a config's logins: the login that answered last is tried
    /// first, then the others in run order. v1 and v2c logins are used; v3 is not.
    /// </summary>
    public class SNMPManager
    {
        private Manager m_Manager;

        public LogFile Logfile { get; set; }
        /// <summary>Seconds to wait for each answer.</summary>
        public int Timeout { get; set; } = 1;
        public LoginSettings2[] Logins { get; set; }
        /// <summary>Gives the returned variables their MIB definition from the catalogue.</summary>
        public SNMPDatabase Database { get; set; }
        public string Address { get; set; }
        public string LastError { get; private set; } = "";
        /// <summary>The socket error of the last failure; 10054 when the address has no SNMP agent.</summary>
        public int SocketError { get; private set; }
        public LoginSettings2 CurrentLogin { get; private set; }

        /// <summary>GETNEXT of sOid; null when no login got an answer.</summary>
        public VariableList GetNextVariable(string sOid)
        {
            LastError = "";
            SocketError = 0;
            try
            {
                if (m_Manager == null)
                    m_Manager = new Manager(Address);
                m_Manager.Timeout = Timeout * 1000;
                LoginSettings2[] logins = Logins ?? new LoginSettings2[0];
                for (int i = -1; i < logins.Length; i++)
                {
                    LoginSettings2 login = i < 0 ? CurrentLogin : logins[i];
                    if (login == null || (i >= 0 && login == CurrentLogin))
                        continue;
                    if (login.Version != 1 && login.Version != 2)
                    {
                        LastError = "SNMP v3 is not supported (login " + login.Name + ").";
                        continue;
                    }
                    try
                    {
                        VariableList vl = m_Manager.GetNext(login.Community, login.Version == 1 ? SnmpVersion.One : SnmpVersion.Two, sOid);
                        CurrentLogin = login;
                        LastError = "";
                        SetDefinitions(vl, sOid);
                        return vl;
                    }
                    catch (SocketException ex)
                    {
                        LastError = ex.Message;
                        // On Windows sockets an ICMP port-unreachable answer is 10054 (connection reset);
                        // here it is "connection refused". Either way no agent listens.
                        SocketError = ex.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused ? 10054 : ex.ErrorCode;
                        if (SocketError == 10054)
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
            if (LastError == "")
                LastError = "No login for " + Address + ".";
            return null;
        }

        public void Close()
        {
            if (m_Manager != null)
                m_Manager.Close();
            m_Manager = null;
        }

        private void SetDefinitions(VariableList vl, string sOid)
        {
            MibEntry entry = Database == null ? null : Database.GetMibEntry(sOid);
            if (entry == null)
                return;
            foreach (Variable v in vl.Values)
                if (v.Id.StartsWith(sOid.Trim('.') + "."))
                    v.Definition = new MibNode { ComposedSyntax = entry.ComposedSyntax };
        }
    }
}
