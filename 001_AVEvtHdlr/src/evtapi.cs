/*
 * Declares enums of integer codes: trigger kinds, log parts, security action codes, an action
 * reason and check rule kinds. Members without an explicit value count up from the one before.
 */
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.Eventing.Reader;
using System.Security.Claims;

namespace AVEvtHdlr
{
    enum TriggerEnum
    {
        Malware = 0,
        Ransomware = 1,
        Api = 2,
    }

    public enum LogPartType
    {
        TimeT = 0,
        /// <summary>
        /// Counts up from TimeT, so DateString is 1 and VirusFoundMark is 6.
        /// </summary>
        DateString,
        TimeString,
        VirusType,
        VirusPath,
        VirusMD5,
        VirusFoundMark
    }

    public enum SecurityActionCode 
    {
        SecurityActionCodeAutoIsolate = 135,
        /// <summary>
        /// Counts up from 135, so AutoShutdown is 136 and AutoDeployPackage ends at 140.
        /// </summary>
        SecurityActionCodeAutoShutdown,
        SecurityActionCodeAutoRestart,
        SecurityActionCodeAutoRunVulscan,
        SecurityActionCodeAutoRunValscanWithAutofix,
        SecurityActionCodeAutoDeployPackage,     // 140
    };

    public enum SecurityActionType
    {
        VIGMODE_REASON_TRIGGER_BY_MALWARE = 92
    };

    public enum CheckRuleType
    {
        FileExists = 0,
        DirectoryExists,
        RegistryExists,
        FindUninstallKey
    }
}
