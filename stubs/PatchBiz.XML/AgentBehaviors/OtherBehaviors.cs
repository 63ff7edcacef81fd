// Stand-in for the patch business layer's other security agent settings: the "other security" setting (application
// blocker, spyware, 802.1X, written by its pages as name/value pairs), the reboot setting, and the privilege
// management setting (an imported configuration file and the folder its agent installs from).
using System;
using System.Xml.Serialization;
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
        /// Stores a public default "other security" setting, named after its kind, when the kind has no default yet.
        /// </summary>
        public static void EnsureDefaultBehaviorExists()
        {
            if (!string.IsNullOrEmpty(GetDefaultBehaviorID((int)BehaviorTypeEnum.OtherSecurity)))
                return;
            OtherSecurityBehavior created = GetNewBehavior();
            DBBehaviorType kind = DBBehaviorType.Get(created.BehaviorType);
            created.Name = kind == null ? "Other security settings" : kind.Name;
            created.OwnerID = (int)UserTypeId.PUBLIC;
            if (!created.Save(true))
                RollingLog.Log("The default {0} could not be saved: {1}", created.Name, created.LastErrorMessage);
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
        [XmlIgnore]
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
        /// <summary>
        /// The kind's number, as the endpoint security page names it (SecurityPolicyPanel's BehaviorTypeApplicationManager).
        /// </summary>
        public const int ApplicationManagerBehaviorType = 55;

        public ValroTroBehavior()
        {
            BehaviorType = ApplicationManagerBehaviorType;
        }

        [XmlIgnore]
        public string ContentBlob
        {
            get { return GetValue("ContentBlob"); }
            set { SetPair("ContentBlob", value); }
        }

        [XmlIgnore]
        public string SetupSourceFolder
        {
            get { return GetValue("SetupSourceFolder"); }
            set { SetPair("SetupSourceFolder", value); }
        }
    }
}
