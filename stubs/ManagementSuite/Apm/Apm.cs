// Stand-in for the suite's policy (pull) delivery layer: what the agent is told of a policy task, the directory objects
// policies target (APM_OBJECT), and the contracts of the agents' policy status reports.
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Apm
{
    /// <summary>
    /// A policy task as the agent reads it.
    /// </summary>
    public class TaskPolicy
    {
        public int taskId;
        public string policyName;
        public string policyDescription;
        public string guid;
        public string legacyCmdLine;
        public string fullPath;
        public string hash;
        public int apmType;
        public int apmFrequency;
        public int apmPeriod;
    }

    /// <summary>
    /// A policy task's command line per agent version (SWDVersions).
    /// </summary>
    public class ApmCommandLines : Hashtable
    {
        public string this[SWDVersions version]
        {
            get { return base[version] as string; }
            set { base[version] = value; }
        }
    }

    /// <summary>
    /// Directory objects (APM_OBJECT: id, name, type) that policies target.
    /// </summary>
    public static class ApmLdapObject
    {
        /// <summary>
        /// The object with the name; false when there is none.
        /// </summary>
        public static bool GetUser(CyviViaDatabase db, string name, ref USER_APM_DATA data)
        {
            DataRow row = db.ExecuteRowP("select * from APM_OBJECT where NAME = ?", name);
            if (row == null)
                return false;
            data.user_dbid = row.GetInt("APM_OBJECT_IDN");
            data.szUserName = row.GetString("NAME");
            data.objectType = (LDAP_OBJECT_TYPE)row.GetInt("OBJECT_TYPE");
            return true;
        }

        public static void UpdateLdapObject(CyviViaDatabase db, USER_APM_DATA data)
        {
            db.ExecuteNonQueryP("update APM_OBJECT set NAME = ?, OBJECT_TYPE = ? where APM_OBJECT_IDN = ?", data.szUserName, (int)data.objectType, data.user_dbid);
        }

        static int Add(CyviViaDatabase db, string name, LDAP_OBJECT_TYPE type)
        {
            return db.ExecuteInsert("APM_OBJECT", new[] { "NAME", "OBJECT_TYPE" }, name, (int)type);
        }

        /// <summary>
        /// Stores a directory machine; returns its id.
        /// </summary>
        public static int AddMachine(CyviViaDatabase db, string name)
        {
            return Add(db, name, LDAP_OBJECT_TYPE.TYPE_COMPUTER);
        }

        public static int AddUser(CyviViaDatabase db, string name)
        {
            return Add(db, name, LDAP_OBJECT_TYPE.TYPE_USER);
        }
    }
}

namespace CyviVia.ManagementSuite.APM.Interfaces
{
    /// <summary>
    /// What an agent reports of a policy it ran.
    /// </summary>
    public interface IPolicyStatus
    {
        int TaskID();
        int PackageId();
        bool Completed();
        int RetCode();
        string DeviceId();
        string LDAPInformation();
        string CustomMessage();
        string StatusTime();
        string LogFile();
        string StatusFileName();
    }

    public interface IPolicyStatusObserver
    {
        bool Update(IPolicyStatus status);
    }
}
