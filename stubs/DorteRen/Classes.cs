// Stand-in for DorteRen.Classes: the stored SNMP and Windows logins and the credential provider that reads them.
using System;
using System.Collections.Generic;
using System.Data;
using DorteRen.Database;

namespace DorteRen.Classes
{
    /// <summary>An SNMP login (MP_SNMP_Logins). Version 1 and 2 are v1 and v2c, which use the community.</summary>
    public class LoginSettings2
    {
        public LoginSettings2(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_SNMP_Logins_Idn"]);
            Name = dr["Name"] as string;
            Version = Convert.ToInt32(dr["Version"]);
            Community = dr["Community"] as string;
        }

        public int Idn { get; private set; }
        public string Name { get; private set; }
        public int Version { get; private set; }
        public string Community { get; private set; }
    }

    /// <summary>A Windows login for WMI scans (MP_Windows_Login).</summary>
    public class WindowsLogin
    {
        public WindowsLogin(DataRow dr)
        {
            Idn = Convert.ToInt32(dr["MP_Windows_Login_Idn"]);
            Name = dr["Name"] as string;
            UserName = dr["UserName"] as string;
            Password = dr["Password"] as string;
        }

        public int Idn { get; private set; }
        public string Name { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
    }

    public interface ICredentialProvider
    {
        List<LoginSettings2> GetAllLoginSettingsAsList();
        List<WindowsLogin> GetAllWindowsLoginsAsList();
    }

    /// <summary>Reads the stored logins from the given database, else the product database.</summary>
    public class CredentialProvider : ICredentialProvider
    {
        private readonly AddonDatabase m_Db;

        public CredentialProvider(AddonDatabase db = null)
        {
            m_Db = db ?? new AddonDatabase();
        }

        public List<LoginSettings2> GetAllLoginSettingsAsList()
        {
            return Read("SELECT * FROM MP_SNMP_Logins ORDER BY MP_SNMP_Logins_Idn", dr => new LoginSettings2(dr));
        }

        public List<WindowsLogin> GetAllWindowsLoginsAsList()
        {
            return Read("SELECT * FROM MP_Windows_Login ORDER BY MP_Windows_Login_Idn", dr => new WindowsLogin(dr));
        }

        private List<T> Read<T>(string sSql, Func<DataRow, T> make)
        {
            List<T> list = new List<T>();
            DataTable dt = m_Db.Get_TableValues(sSql);
            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                    list.Add(make(dr));
            return list;
        }
    }
}
