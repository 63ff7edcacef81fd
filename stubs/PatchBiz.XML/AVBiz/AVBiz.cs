// Stand-in for the suite's antivirus business layer: its string table (no texts here: a key reads as itself) and the
// antivirus agent settings for Windows and Mac devices.
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.AVBiz
{
    public static class AVResources
    {
        public static string AVNewUpdateServer_LastUpdateTime { get { return "AVNewUpdateServer_LastUpdateTime"; } }
        public static string AVNewUpdateServer_FailedToGetLastUpdateTime { get { return "AVNewUpdateServer_FailedToGetLastUpdateTime"; } }
        public static string AVNewUpdateServer_FailedToProcessRequest { get { return "AVNewUpdateServer_FailedToProcessRequest"; } }
        public static string AgentSettingsMustBeSpecified_AVNew { get { return "AgentSettingsMustBeSpecified_AVNew"; } }
        public static string AgentSettingsMustBeSpecified_AVNewMac { get { return "AgentSettingsMustBeSpecified_AVNewMac"; } }
        public static string AgentSettingsMustBeSpecified_Alert { get { return "AgentSettingsMustBeSpecified_Alert"; } }
    }
}

namespace CyviVia.ManagementSuite.AVBiz.Behaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// The antivirus settings of Windows devices.
    /// </summary>
    public class AVNewBehavior : AgentBehavior
    {
        public AVNewBehavior()
        {
            BehaviorType = AgentBehaviorType.ANTI_VIRUS;
        }
    }

    /// <summary>
    /// The antivirus settings of Mac devices: a kind of their own (the console's ANTI_MAC_VIRUS).
    /// </summary>
    public class MacAVNewBehavior : AgentBehavior
    {
        public MacAVNewBehavior()
        {
            BehaviorType = AgentBehaviorType.ANTI_MAC_VIRUS;
            OSType = "Mac";
        }
    }
}
