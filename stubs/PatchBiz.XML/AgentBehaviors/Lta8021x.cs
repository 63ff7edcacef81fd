// Stand-in for the patch business layer's 802.1X (network access control) settings: the settings kind the agent
// settings window lists, the core's 802.1X configuration in the key/value store, and the remediation servers'
// list items.
using System;
using System.Collections;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    /// <summary>
    /// How the core does 802.1X: not at all, managed through the security suite, or with its own RADIUS server.
    /// </summary>
    public enum LTA_802_1x_Status
    {
        Disabled = 0,
        Managed = 1,
        Standalone = 2
    }

    /// <summary>
    /// The EAP method devices authenticate with.
    /// </summary>
    public enum LTA_802_1x_Type
    {
        Peap = 0,
        Md5 = 1,
        Tls = 2
    }

    /// <summary>
    /// The 802.1X settings (behaviour kind 6, as the agent settings window asks for them).
    /// </summary>
    public class Lta8021xBehavior : AgentBehavior
    {
        public const int Lta8021xBehaviorType = 6;

        public Lta8021xBehavior()
        {
            BehaviorType = Lta8021xBehaviorType;
        }

        /// <summary>
        /// The stored 802.1X settings, by name.
        /// </summary>
        public static ArrayList GetBehaviors()
        {
            return GetBehaviors(Lta8021xBehaviorType);
        }

        /// <summary>
        /// A new (unsaved) 802.1X setting.
        /// </summary>
        public static Lta8021xBehavior GetInstance()
        {
            Lta8021xBehavior behavior = new Lta8021xBehavior();
            behavior.LoadBehaviorDefaults();
            return behavior;
        }
    }

    /// <summary>
    /// The core's 802.1X configuration, kept in the key/value store (application "LTA"); read when made.
    /// </summary>
    public class LtaKeyValue
    {
        public const string Application = "LTA";
        const string StatusKey = "802_1x_Status";
        const string TypeKey = "802_1x_EAPType";

        public LTA_802_1x_Status Status;
        public LTA_802_1x_Type EAPType;

        public LtaKeyValue()
        {
            Status = Read(StatusKey, LTA_802_1x_Status.Disabled);
            EAPType = Read(TypeKey, LTA_802_1x_Type.Peap);
        }

        /// <summary>
        /// Whether the console shows the 802.1X page: the core does 802.1X.
        /// </summary>
        public bool LtaConfiguredToDisplay
        {
            get { return Status != LTA_802_1x_Status.Disabled; }
        }

        public void Save()
        {
            KeyValue.KeyValue store = new KeyValue.KeyValue();
            store.SetStringValue2(DBCache.idb, Application, StatusKey, Status.ToString());
            store.SetStringValue2(DBCache.idb, Application, TypeKey, EAPType.ToString());
        }

        static T Read<T>(string key, T defaultValue) where T : struct
        {
            try
            {
                T value;
                string text = new KeyValue.KeyValue().GetStringValue2(DBCache.idb, Application, key);
                return Enum.TryParse(text, true, out value) && Enum.IsDefined(typeof(T), value) ? value : defaultValue;
            }
            catch (KeyValue.KeyValueException)
            {
                return defaultValue;
            }
        }
    }

    /// <summary>
    /// A remediation server (table RemediationServer) and the server devices fall back to.
    /// </summary>
    public class ServerInfo
    {
        public string serverName = "";
        public string backupServer = "";

        public override string ToString()
        {
            return serverName;
        }
    }
}
