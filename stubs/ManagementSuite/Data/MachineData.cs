// Stand-in for the data layer's records of a task's target machine and of a directory object.
namespace CyviVia.ManagementSuite.Data
{
    /// <summary>
    /// A target of a task: the machine (objid, the computer's id) and its state in the task.
    /// </summary>
    public struct MACHINE_DATA
    {
        public int objid;
        public int taskid;
        public string szDisplayName;
        public string szHostName;
        public string szIP;
        public string szDeviceID;
        public string szLoginName;
        public string szMACAddress;
        public string szOSType;
        public string szOSVersion;
        public string szScanType;
        public string szType;
        public int iStatus;
        public int iRetCode;
        public string customMessage;
        public int sourceType;
        public int ldapSourceType;
        public int apmPolicyUserId;
        public string apmPolicyUserObjectName;
        public LDAP_OBJECT_TYPE apmPolicyUserType;
    }

    /// <summary>
    /// A directory object (user, machine, group, e-mail address) a task targets.
    /// </summary>
    public struct USER_APM_DATA
    {
        public int user_dbid;
        public string szUserName;
        public LDAP_OBJECT_TYPE objectType;
    }
}
