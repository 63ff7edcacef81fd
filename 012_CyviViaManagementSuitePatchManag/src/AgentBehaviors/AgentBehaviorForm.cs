using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.Data;
using System.Diagnostics;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.PanelObjectInterface;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public partial class AgentBehaviorForm : CyviVia.ManagementSuite.ldPropertySheet.ldPropertySheetDialog
    {
        #region Constructors
        

        public AgentBehaviorForm( WinConsole.TreeListNode alternateParentNode, AgentBehavior ab, bool bHasEditRights )
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The sheet must be filled before read-only mode is applied, so its panels' controls
            // exist to be locked.
            SetPropertySheet(alternateParentNode, ab);
            HideHeaderPanels();
            HideTitlePanel();
            // Height follows the primary screen, leaving 30 pixels; width is fixed at 673.
            this.Size = new System.Drawing.Size(673, Screen.PrimaryScreen.Bounds.Height - 30);
            WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(this, ab, !bHasEditRights);
        }

        #endregion

        

        #region Private properties and code

        public enum Panels
        {
            General,
            Scan,
            Repair,
            Advanced,
            Network,
            Pilot,
            Compliance,
            MaintenanceWindow,
            UserInterruption,
            ScanSchedule,
            RepairOSX,
            PatchFeedback
        }

        internal const int SECONDS_PER_MINUTE = 60;
        internal const int MINUTES_PER_HOUR = 60;
        internal const int SECONDS_PER_HOUR = MINUTES_PER_HOUR * SECONDS_PER_MINUTE;

        internal const int TIMEOUT_MIN = 0;
        /// <summary>
        /// 604800 seconds.
        /// </summary>
        internal const int TIMEOUT_MAX = 7 * 24 * 60 * 60; // one week

        internal const int DEFERRAL_MAX = 100;

        private AgentBehaviorPanelManager _panelManager;

        /// <summary>
        /// The panel collection XML used to fill the property sheet.
        /// </summary>
        private string PanelXML
        {
            get
            {
                string xml;

                // Type 3 gets the compliance panel set; every other type gets the scan-and-repair
                // set.
                if (_panelManager.agentBehavior.BehaviorType == (int)BehaviorType.Compliance)
                {
                    xml = PatchResources2.ComplianceXml;                    
                }
                else
                {
                    xml = PatchResources2.ScanAndRepairXml;
                }

                bool isRepairOSXPanelVisible = _panelManager.agentBehavior.IsMacClientOlderThan96Installed();

                // The chosen XML has one format placeholder; it receives this extra panel entry or
                // an empty string, so the panel appears only when the check returns true.
                string repairOSXPanel = isRepairOSXPanelVisible ? "<Collection class=\"CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.RepairOSXPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\" />\r\n" : "";

                return string.Format(xml, repairOSXPanel);
            }
        }

        /// <summary>
        /// Exceptions are only traced, so a failure leaves the dialog open with a partial or empty
        /// sheet.
        /// </summary>
        private void SetPropertySheet( WinConsole.TreeListNode alternateParentNode, AgentBehavior ab)
        {
            try
            {
                _panelManager = new AgentBehaviorPanelManager(alternateParentNode, ab, this);
                _panelManager.Dialog = this;
                this.panelManager = _panelManager;

                     if (ab.BehaviorType == (int)BehaviorType.Compliance)
                {
                    this.DialogTitle = string.Format("{0} ({1})", PatchResources.GetString("Caption.ComplianceSettings"), _panelManager.Name);
                }
                else
                {
                    this.DialogTitle = string.Format("{0} ({1})", PatchResources.GetString("BehaviorTypeEnum.Agent"), _panelManager.Name);
                }

                // fill propert sheet with panels                
                this.LoadXML(this.PanelXML);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception loading Ldpropertysheet " + e.Message);
            }
        }

        #endregion

        #region Public methods

        public Panels StartPanel { get; set; }

        

        public void MakeReadOnly()
        {
            this.OkButtonEnable = false;
        }

        #endregion

        /// <summary>
        /// Returns seconds; combo index 0 means minutes, any other index means hours.
        /// </summary>
        internal static int GetTimeoutInSeconds(NumericUpDown timeoutInSeconds, ComboBox minutesHoursCombo)
        {
            int scanTimeout = 0;
            string scanTimeoutText = timeoutInSeconds.Text;

            try
            {
                scanTimeout = int.Parse(scanTimeoutText);
            }
            catch
            {
                // it could have failed to do the conversion because it was out of range
                if (scanTimeoutText.Trim().IndexOf('-') >= 0)
                {
                    // Text that fails to parse and holds a minus sign becomes -1, so it stays
                    // below TIMEOUT_MIN and can be caught by range checks.
                    scanTimeout = -1; // it could have had a range, but we know that it was  < 0
                }
                else
                {
                    // Other parse failures, such as values too large for int, become 596523; times
                    // 3600 gives 2147482800, just under int.MaxValue, so the hours branch cannot
                    // overflow.
                    scanTimeout = 596523;
                }
            }

            if (minutesHoursCombo.SelectedIndex == 0)
            {
                return scanTimeout * SECONDS_PER_MINUTE;
            }
            else
            {
                return scanTimeout * SECONDS_PER_HOUR;
            }
        }

        /// <summary>
        /// Copies the chosen owner onto the behavior; with no selection or a non-user item, owner
        /// is cleared and OwnerID set to -1.
        /// </summary>
        internal static void GetSelectedUser(ComboBox combobox, AgentBehavior ab)
        {
            try
            {
                DBConsoleUser dbUser = combobox.SelectedItem as DBConsoleUser;
                ab.Owner = dbUser.UserName;
                ab.OwnerID = dbUser.ID;
            }
            catch
            {
                ab.OwnerID = -1;
                ab.Owner = null;
            }
        }

        /// <summary>
        /// Fills the owner list and selects the owner; returns true when a warning about the owner
        /// was already implied so callers avoid warning twice.
        /// </summary>
        internal static bool LoadOwnerComboBox(ComboBox combobox, int? ownerId)
        {
            bool bAlreadyWarned = false;
            ArrayList userList = new ArrayList();

            // Without view permission, only user 1, the current user, the existing owner (if it is
            // neither of those and above 1) and the user's teams are offered.
            if (ResolutionFactory.CheckRights(DALSALORRights.ViewPermission) == false)
            {
                userList.Add(DBConsoleUser.Load(1));
                userList.Add(DBConsoleUser.Load(GlobalBiz.UserID));
                if (ownerId != GlobalBiz.UserID && ownerId > 1)
                {
                    userList.Add(DBConsoleUser.Load(ownerId.Value));
                }
                userList.AddRange(DBConsoleUser.MyTeams);
                userList.Sort();
            }
            else
            {
                userList.AddRange(DBConsoleUser.LoadAll());
            }

            combobox.DataSource = userList;
            combobox.DisplayMember = "UserName";
            combobox.ValueMember = "ID";

            foreach (DBConsoleUser user in userList)
            {
                // User 1 is selected as a fallback; it is kept unless a later item matches
                // ownerId, which stops the loop.
                if (user.ID == 1)
                {
                    combobox.SelectedItem = user;
                }
                if (user.ID == ownerId)
                {
                    combobox.SelectedItem = user;
                    break;
                }
            }
            if (ownerId == 1)
            {
                    bAlreadyWarned = !ResolutionFactory.CheckRights(DALSALORRights.ExecutePermission); // use to not warn twice
            }
            else if (ResolutionFactory.CheckRights(DALSALORRights.ViewPermission) == false)
            {
                if (DBConsoleUser.IsMine(ownerId) == false)
                {
                    bAlreadyWarned = true;
                }
            }

            return bAlreadyWarned;

            
        }


        /// <summary>
        /// This method encapsulates all logic for loading a BehaviorType-subclassed settings object into the provided combobox.
        /// ONLY SCAN AND REPAIR SETTINGS LOADING LOGIC SHOULD EXIST HERE
        /// Any new behavior types should have their loading logic reside in their code, not here on these methods.
        /// However, there is still a little bit of functionality for all of the setting types below
        /// </summary>
        /// <param name="cb">Settings combobox being populated</param>
        /// <param name="behaviorType">The type of settings to be loaded (see BehaviorType enum for list of valid types)</param>
        /// <param name="selectedBehaviorSettingName">Name of the settings item to be selected in the populated list</param>
        /// <param name="showNoneEntry"></param>
        /// <param name="taskSettingsType">Used to determine if the settings combobox dialog from the scan or repair task window is loading settings (avoid loading not settings entry if so)</param>
        private static ArrayList LoadBehaviors(ComboBox cb, int behaviorType, string selectedBehaviorSettingName, bool showNoneEntry, AgentBehavior.TaskSettingsTypeEnum taskSettingsType, ref BehaviorType abNone, ref BehaviorType lastSelectedBehavior)
        {
            // A non-null name is a settings key whose stored value is the GUID of the settings
            // chosen last; otherwise the current selection is kept as the one to restore.
            if (selectedBehaviorSettingName != null)
            {
                // the stored setting name refers to the settings chosen last
                lastSelectedBehavior = AgentBehavior.FindWithGuid(-1, PatchSettings.GetStringValue(selectedBehaviorSettingName));
            }
            else
            {
                if (cb.SelectedItem != null)
                {
                    lastSelectedBehavior = (AgentBehavior)cb.SelectedItem;
                }
            }

            // reset the settings combobox so the latest settings are reloaded from the database
            cb.Items.Clear();

            // Only the "no settings" entry goes here; the "none" entry is returned through abNone.
            AgentBehavior noSettings = null; //used to store reference to the No settings object from the list that is currently loading

            //load the data from database
            ArrayList alBehaviors = null;

            // MUST ALWAYS LOAD SETTINGS BEFOREHAND (to load proper settings objects for behavior inheritence)
            alBehaviors = GlobalBiz.GetSelectedBehaviors(behaviorType);

            if (showNoneEntry)
            {
                // The "none" entry always has ID -1 and goes first; the caller selects it when
                // there is nothing to restore.
                abNone = (AgentBehavior)EAgentBehavior.New(0); 

                if (taskSettingsType == AgentBehavior.TaskSettingsTypeEnum.Add_Remove_Feature)
                {
                    abNone.Name = PatchResources.GetString("AgentBehaviorName.ChangeSettings.None");
                }
                else if (taskSettingsType == AgentBehavior.TaskSettingsTypeEnum.Adaptive_Settings)
                {
                    abNone.Name = PatchResources2.AdaptiveSettings_UseAgentDefaultSettings;
                }
                else
                {
                    abNone.Name = PatchResources.GetString("AgentBehaviorName.None");
                }

                abNone.ID = -1;
                abNone.UniqueID = "-1";
                abNone.BehaviorType = behaviorType;                
                
                alBehaviors.Insert(0, abNone);

                IAgentSettingsProvider provider = AgentSettingsFactory.GetProvider(behaviorType);
                // A "no settings" (ID 0) or "remove settings" (ID -2) entry is inserted second
                // only for types whose provider allows removal, or for types 2, 3 and 5.
                if (provider != null && provider.AllowsRemoveSettings ||
                   behaviorType == 2 ||
                   behaviorType == 3 ||
                   behaviorType == 5
                   )
                {                    
                    EAgentBehavior ea = EAgentBehavior.New(behaviorType);
                    if (taskSettingsType == AgentBehavior.TaskSettingsTypeEnum.Add_Remove_Feature)
                    {
                        ea.Name = PatchResources.GetString("AgentBehaviorName.RemoveSettings");
                        ea.ID = -2;
                        ea.Guid = "-2";
                    }
                    else
                    {
                        ea.Name = PatchResources.GetString("AgentBehaviorName.NoSettings"); ;
                        ea.ID = 0;
                        ea.Guid = "0";
                    }
                    ea.BehaviorType = behaviorType;
                    noSettings = (AgentBehavior)ea;
                    alBehaviors.Insert(1, noSettings );
                }   
            }
            return alBehaviors;
        }

        /// <summary>
        /// Selection here matches by name, not GUID, and copies ID and name onto a fresh instance
        /// so the ID comparison in the caller finds it.
        /// </summary>
        private static ArrayList LoadLta8021xSettings(string selectedBehaviorSettingName, ref BehaviorType lastSelectedBehavior)
        {
            ArrayList settings = Lta8021xBehavior.GetBehaviors();

            if (selectedBehaviorSettingName != null)
            {
                foreach (BehaviorType BehaviorType in settings)
                {
                    if (BehaviorType.Name == selectedBehaviorSettingName)
                    {
                        lastSelectedBehavior = Lta8021xBehavior.GetInstance();
                        lastSelectedBehavior.ID = BehaviorType.ID;
                        lastSelectedBehavior.Name = BehaviorType.Name;
                    }
                }
            }
            return settings;
        }

        /// <summary>
        /// Layer that abstracts the details of the two methods above for loading behaviors
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="behaviorType"></param>
        /// <param name="selectedBehaviorSettingName"></param>
        /// <param name="showNoneEntry"></param>
        /// <param name="taskSettingsType"></param>
        public static void LoadBehaviorsIntoComboBox( ComboBox cb
                                                , int behaviorType
                                                , string selectedBehaviorSettingName
                                                , bool showNoneEntry
                                                , AgentBehavior.TaskSettingsTypeEnum taskSettingsType )
        {
            BehaviorType abNone = null;
            BehaviorType lastSelectedBehavior = null;
            ArrayList alBehaviors = null;

            // Type 6 has its own loader that never adds a "none" entry, so abNone stays null and
            // the first item becomes the fallback.
            if (behaviorType == 6)
            {
                alBehaviors = LoadLta8021xSettings(selectedBehaviorSettingName, ref lastSelectedBehavior);
            }
            else
            {
                alBehaviors = LoadBehaviors(cb, behaviorType, selectedBehaviorSettingName, showNoneEntry, taskSettingsType, ref abNone, ref lastSelectedBehavior);
            }

            // load the results into the passed combobox
            if (alBehaviors == null || alBehaviors.Count <= 0)
            {
                return;
            }

            foreach (BehaviorType bt in alBehaviors)            
            {
                cb.Items.Add(bt);

                // With something to restore, only a matching ID selects; otherwise the ID -1
                // "none" entry is picked.
                if (lastSelectedBehavior != null)
                {
                    if (lastSelectedBehavior.ID == bt.ID)
                    {
                        cb.SelectedItem = bt;
                    }
                }
                else
                {
                    if (bt.ID == -1)
                    {
                        cb.SelectedItem = bt;
                    }
                }
            }

            //set none setting to combo box's selected item if none of the other found settings set it as selected.  Otherwise, set the first item in the combo box as selected
            //     (This is a catch-all in case the setting has been deleted)
            if (cb.SelectedItem == null && cb.Items.Count > 0)
            {
                if (abNone != null)
                {
                    cb.SelectedItem = abNone;
                }
                else
                {
                    cb.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Index and seconds must stay in step with ConvertFrequencySecondsToIndex; index 3 gives 4
        /// * 3600 = 14400.
        /// </summary>
        internal static int ConvertFrequencyIndexToSeconds (int index)
        {
            switch (index)
            {
                case 0:
                    return 30 * SECONDS_PER_MINUTE;
                case 1:
                    return 1 * SECONDS_PER_HOUR;
                case 2:
                    return 2 * SECONDS_PER_HOUR;
                case 3:
                    return 4 * SECONDS_PER_HOUR;
                case 4:
                    return 6 * SECONDS_PER_HOUR;
                case 5:
                    return 8 * SECONDS_PER_HOUR;
                default:
                    // Unknown indexes fall back to one hour, the same choice the reverse mapping
                    // makes for unknown seconds.
                    return 1 * SECONDS_PER_HOUR;
            }
        }

        /// <summary>
        /// Only the six listed durations map back; any other value, such as 5400, shows as index 1
        /// (one hour).
        /// </summary>
        internal static int ConvertFrequencySecondsToIndex(int seconds)
        {
            switch(seconds)
            {
                case 30 * SECONDS_PER_MINUTE:
                    return 0;
                case 1 * SECONDS_PER_HOUR:
                    return 1;
                case 2 * SECONDS_PER_HOUR:
                    return 2;
                case 4 * SECONDS_PER_HOUR:
                    return 3;
                case 6 * SECONDS_PER_HOUR:
                    return 4;
                case 8 * SECONDS_PER_HOUR:
                    return 5;
                default:
                    return 1;
            }
        }

        private void AgentBehaviorForm_Shown(object sender, EventArgs e)
        {
            // A panel that needs attention takes precedence over StartPanel and is validated at
            // once so its problem is shown.
            var panelToShow = _panelManager.GetFirstAttentionRequiredPanel(ControlHash);

            if (panelToShow == null)
            {
                _panelManager.SelectPanel(StartPanel);
            }
            else
            {
                _panelManager.SelectPanel(panelToShow);
                panelToShow.ValidateInput();
            }            
        }
    }
}
