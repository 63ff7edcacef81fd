// Stand-in for the patch business layer's other security agent settings: the "other security" setting (application
// blocker, spyware, 802.1X, written by its pages as name/value pairs), the reboot setting, and the privilege
// management setting (an imported configuration file and the folder its agent installs from).
using System;
using System.Collections;
using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// The agent behaviour kinds the security pages name by number.
    /// </summary>
    public enum AgentBehaviorID
    {
        TrustedFileList = (int)BehaviorTypeEnum.TrustedFileList
    }

    public class OtherSecurityBehavior : AgentBehavior
    {
        public OtherSecurityBehavior()
        {
            BehaviorType = (int)BehaviorTypeEnum.OtherSecurity;
        }

        public static OtherSecurityBehavior GetNewBehavior()
        {
            OtherSecurityBehavior behavior = new OtherSecurityBehavior();
            behavior.LoadBehaviorDefaults();
            return behavior;
        }

        /// <summary>
        /// Stores a default "other security" setting when there is none yet.
        /// </summary>
        public static void EnsureDefaultBehaviorExists()
        {
            foreach (AgentBehavior behavior in GetBehaviors((int)BehaviorTypeEnum.OtherSecurity))
                if (behavior.Default)
                    return;
            OtherSecurityBehavior created = GetNewBehavior();
            created.Name = PatchResources.GetString("OtherSecurityBehavior_DefaultName");
            created.Save(true);
        }
    }

    /// <summary>
    /// The reboot setting: when and how a device restarts after repairs.
    /// </summary>
    public class RebootBehavior : AgentBehavior
    {
        public RebootBehavior()
        {
            BehaviorType = (int)BehaviorTypeEnum.AgentRebootBehavior;
        }

        /// <summary>
        /// Whether the device restarts always, never, or as each repair asks.
        /// </summary>
        public RebootActionType RebootAction
        {
            get { return BehaviorSettings.Enum(this, "RebootAction", RebootActionType.SPECIALIZED); }
            set { SetPair("RebootAction", value.ToString()); }
        }
    }

    /// <summary>
    /// The kind the shared settings provider keeps reboot settings under.
    /// </summary>
    public class RebootBehaviorGroup
    {
        public const int BehaviorType = (int)BehaviorTypeEnum.AgentRebootBehavior;
    }

    /// <summary>
    /// Privilege management: the configuration imported from its own editor (ContentBlob) and the folder under
    /// ldlogon's HIPS\PrivilegeManagement its agent installs from.
    /// </summary>
    public class ValroTroBehavior : SecurityConfiguration
    {
        public ValroTroBehavior()
        {
            BehaviorType = (int)BehaviorTypeEnum.Eps;
        }

        public string ContentBlob
        {
            get { return GetValue("ContentBlob"); }
            set { SetPair("ContentBlob", value); }
        }

        public string SetupSourceFolder
        {
            get { return GetValue("SetupSourceFolder"); }
            set { SetPair("SetupSourceFolder", value); }
        }
    }
}
