/*
 * Provides the abstract base for dashboard charts. Each chart keeps its configuration as named
 * entries in a NameValueList and exposes typed properties that read those entries with defaults
 * and write them back. When dashboard settings are in use, which is the default, vulnerability
 * type and filter come from DashboardHelper if one is set, otherwise from GlobalBiz. SubTitle
 * combines the type, scope and filter names for display. The DALQuery helpers build a query from a
 * clicked row and run it in the main network view. Derived charts supply the title, properties
 * dialog, double-click handling and data table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using static CyviVia.ManagementSuite.PatchBiz.Charts.ChartData;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    /// <summary>
    /// Defines the basic inteface for a chart that lives on the main page of Patch manager
    /// </summary>
    public abstract class ChartNode : WinConsole.TreeListNode, WinConsole.Charts.IChartDataProvider3
    {
        /// <summary>
        /// Read only by SubTitle; when true, the recent-threshold text is appended there.
        /// </summary>
        protected bool UsesRecentThreshold;

        /// <summary>
        /// Overwritten on every Filter read with a freshly loaded ViewFilter, so it holds nothing
        /// between reads that Filter would reuse.
        /// </summary>
        protected ViewFilter _filter = null;

        public abstract string Title { get; }

        public virtual NameValueList Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }
        /// <summary>
        /// Every typed setting below goes through Settings, so assigning a new list swaps the
        /// chart's whole configuration at once.
        /// </summary>
        protected NameValueList _settings = new NameValueList();
        /// <summary>
        /// AddChartForm clears this on the sample instances it lists, which turns CanProperties off
        /// for them.
        /// </summary>
        internal bool HandleDoubleClick = true;

        public ChartNode()
        {
        }

        #region Settings stuff
        public bool GetSettingsBool(string name, bool defaultValue = false)
        {
            return Settings.GetSettingBool(name, defaultValue);
        }

        public int GetSettingsInt(string name, int defaultValue = 0)
        {
            return Settings.GetSettingInt(name, defaultValue);
        }

        public void SetSettings(string name, bool value)
        {
            Settings.AddSetting(name, value);
        }

        public void SetSettings(string name, int value)
        {
            Settings.AddSetting(name, value);
        }

        /// <summary>
        /// Stored under the key UseDefaultTypeAndFilter. A missing key counts as true, so a chart
        /// follows the dashboard type and filter until this is set false.
        /// </summary>
        public bool UseDashboardSettings
        {
            get
            {
                return GetSettingsBool("UseDefaultTypeAndFilter", true);
            }
            set
            {
                SetSettings("UseDefaultTypeAndFilter", value);
            }
        }

        public VulnerabilityType SelectedVulnerabilityType
        {
            get
            {
                try
                {
                    // The stored type survives only when dashboard settings are off and a "type"
                    // entry exists. Otherwise the dashboard's current type wins, or GlobalBiz's
                    // when no helper is set. For example, with dashboard settings off and a stored
                    // type, that stored value is returned.
                    VulnerabilityType type = (VulnerabilityType)Settings.GetSettingInt("type", (int)VulnerabilityType.AllTypes);

                    if (UseDashboardSettings || (!Settings.ContainsSetting("type")))
                    {
                        if (DashboardHelper != null)
                        {
                            type = DashboardHelper.CurrentVulType;
                        }
                        else
                        {
                            type = GlobalBiz.CurrentVulType;
                        }
                    }

                    // A derived chart that returns false from AllTypesIsAllowed gets All in place
                    // of AllTypes.
                    if (!AllTypesIsAllowed && type == VulnerabilityType.AllTypes)
                    {
                        type = VulnerabilityType.All;
                    }

                    return type;
                }
                catch
                {
                    // An exception while reading returns AllTypes and also skips the
                    // AllTypesIsAllowed mapping above.
                    return VulnerabilityType.AllTypes;
                }
            }
            set
            {
                Settings.AddSetting("type", (int)value);
            }
        }

        protected virtual SeriesChartType ChartType
        {
            get
            {
                try
                {
                    // Stored as the enum member name. A value that does not parse falls back to
                    // Bar through the catch.
                    return (SeriesChartType)Enum.Parse(typeof(SeriesChartType), Settings.GetSetting("ChartType", SeriesChartType.Bar.ToString()));
                }
                catch
                {
                    return SeriesChartType.Bar;
                }
            }
            set
            {
                Settings.AddSetting("ChartType", value.ToString());
            }
        }

        internal GroupCalcType CalcType
        {
            get
            {
                try
                {
                    // Same pattern as ChartType: stored as a name, with Sum when unset or
                    // unparsable.
                    return (GroupCalcType)Enum.Parse(typeof(GroupCalcType), Settings.GetSetting("CalcType", GroupCalcType.Sum.ToString()));
                }
                catch
                {
                    return GroupCalcType.Sum;
                }
            }
            set
            {
                Settings.AddSetting("CalcType", value.ToString());
            }
        }

        internal string GetVulnerabilityName()
        {
            // An id of zero or below means no vulnerability is chosen. That case, and an id with
            // no matching Vulnerability, both give an empty string.
            if (VulnerabilityIdn <= 0)
                return "";

            Vulnerability vul = Vulnerability.Find(Convert.ToInt32(VulnerabilityIdn));
            if (vul == null) return "";
            return String.Format(PatchResources.GetString("ChartSettings.VulIDAndLang"), vul.Vul_ID, vul.Lang);
        }

        internal int VulnerabilityIdn
        {
            get { return Settings.GetSettingInt("VulnerabilityIdn"); }
            set { Settings.AddSetting("VulnerabilityIdn", value); }
        }

        /// <summary>
        /// Finds the custom group of this chart's settings in the Patch main form's tree
        /// </summary>
        protected CustomVulnerabilityGroup FindGroupInMainForm()
        {
            // Searches the first root node of the main form's tree for a CustomVulnerabilityGroup
            // with id GroupIdn and takes the first match.
            return ((WinConsole.TreeListNode)PatchForm.CurrentInstance.TreeView.Nodes[0]).FindChild(typeof(CustomVulnerabilityGroup), GroupIdn)[0] as CustomVulnerabilityGroup;
        }

        internal string GetGroupChartSettingsAsString()
        {
            // Get the current custom group or SDS/Alerts group name
            string groupName = GetGroupShortName();
            string ret = "";
            if (!string.IsNullOrEmpty(groupName))
            {
                // Only the last backslash-separated segment is kept, so "A\B\C" is shown as "C" in
                // quotes, followed by a comma and space.
                string[] testSplit = groupName.Split('\\');
                groupName = testSplit[testSplit.Length - 1];
                ret += string.Format("\"{0}\", ", groupName);
            }
            // Any CalcType other than Sum uses the Max text. Both branches end the result with ",
            // ".
            switch (CalcType)
            {
                case GroupCalcType.Sum:
                    ret += PatchResources.GetString("ChartSettings.CalcType_Sum") + ", ";
                    break;
                case GroupCalcType.Max:
                default:
                    ret += PatchResources.GetString("ChartSettings.CalcType_Max") + ", ";
                    break;
            }
            return ret;
        }

        internal string GetGroupShortName()
        {
            // The ids -1 and -2 are not looked up. They map to the Alert and Compliance resource
            // strings. Other ids are looked up as custom groups, and an unknown id gives an empty
            // string.
            if (GroupIdn == -1)
            {
                return PatchResources.GetString("Vulnerability.Alert");
            }
            if (GroupIdn == -2)
            {
                return PatchResources.GetString("Vulnerability.Compliance");
            }
            ECustomGroup eg = ECustomGroup.Find(GroupIdn);
            if (eg != null)
            {
                return eg.Name;
            }
            
            return "";
        }

        internal int GroupIdn
        {
            // Defaults to -2 when unset, which GetGroupShortName shows as the Compliance name.
            get { return Settings.GetSettingInt("GroupIdn", -2); }
            set { Settings.AddSetting("GroupIdn", value); }
        }

        public virtual int RecentThreshold
        {
            // Defaults to 90 when unset. It appears in SubTitle through RecentThresholdAsString
            // when UsesRecentThreshold is true.
            get { return Settings.GetSettingInt("recent", 90); }
            set { Settings.AddSetting("recent", value); } 
        }

        public virtual int TopItems
        {
            get { return Settings.GetSettingInt("TopItems", 5); }
            set { Settings.AddSetting("TopItems", value); }
        }
        #endregion

        /// <summary>
        /// Properties are offered only while HandleDoubleClick is true.
        /// </summary>
        public override bool CanProperties { get { return HandleDoubleClick; } }

        protected override void OnProperties()
        {
            PropertiesDialog();
            // PropertiesDialog's result is ignored here, so the row is refreshed whether the
            // dialog was accepted or cancelled.
            if (ListView != null)
            {
                ListView.UpdateItem(this);
            }
        }

        public virtual string SubTitle
        {
            get
            {
                string result = "";

                string preString = string.Format(PatchResources.GetString("ChartSettings.ThreeSettings"),
                    TypeAsString, ScopeName, FilterDisplayName).Trim();

                // With the chart's own settings, the three parts end with ", ". With dashboard
                // settings, they are wrapped in the DashboardSettings text and end with "; ". The
                // final Trim strips whichever separator is left when no threshold follows, so "X,
                // " becomes "X".
                if (!UseDashboardSettings)
                {
                    result = preString + ", ";
                }
                else
                {
                    result = string.Format(PatchResources.GetString("ChartSettings.DashboardSettings"), preString) + "; ";
                }

                if (UsesRecentThreshold)
                {
                    result += RecentThresholdAsString;
                }

                return result.Trim(new char[] { ',', ';', ' ' });
            }
        }

        public string RecentThresholdAsString
        {
            get
            {
                return string.Format(PatchResources.GetString("ChartSettings.RecentThreshold"), RecentThreshold.ToString());
            }
        }

        public string CustomTitle
        {
            get
            {
                return this.Get_CustomTitle();
            }

            set
            {
                this.Set_CustomTitle(value);
            }
        }

        internal virtual bool AllTypesIsAllowed { get { return true; } }

        protected string TypeAsString
        {
            get
            {
                return Vulnerability.GetVulnerabilityTypeAsString(SelectedVulnerabilityType);
            }
        }

        protected string FilterDisplayName
        {
            get
            {
                string result = Filter.Name;
                return result;
            }
        }

        /// <summary>
        /// Pulls the current filter
        /// </summary>
        public ViewFilter Filter
        {
            get
            {
                // With dashboard settings, the id comes from DashboardHelper or GlobalBiz, as for
                // the type. Otherwise it comes from the stored FilterIdn, default 0. A new
                // ViewFilter is loaded on every read.
                if (UseDashboardSettings)
                {
                    int id;
                    if (DashboardHelper != null)
                    {
                        id = DashboardHelper.CurrentFilterIdn;
                    }
                    else
                    {
                        id = GlobalBiz.CurrentFilterIdn;
                    }

                    _filter = ViewFilter.Load(id);
                    return _filter;
                }
                _filter = ViewFilter.Load(FilterIdn);
                return _filter;
            }
        }

        public int FilterIdn
        {
            get { return Settings.GetSettingInt("FilterIdn", 0); } 
            set { Settings.AddSetting("FilterIdn", value); }
        }

        // The "Name" (String value) of this chart's scope
        public string ScopeName
        {
            get
            {
                // Scope 0 means all devices. An id missing from the user's allowed scopes is shown
                // as its number, so 17 shows as "17".
                if (ScopeIdn == 0)
                {
                    return DataStrings.Global_AllDevices;
                }
                if (Scope2.GetUserAllowedScopesCached().TryGetValue(ScopeIdn, out Scope2 scope))
                {
                    return scope.Name;
                }
                return ScopeIdn.ToString();
            }
        }

        public List<VulTag> VulTags
        {
            get
            {
                // Without a stored entry, every tag counts as selected. Stored names that
                // VulTag.Find cannot resolve are dropped, and an exception during parsing returns
                // all tags.
                if (!Settings.ContainsSetting("selectedVulTags"))
                {
                    return VulTag.GetAllTags();
                }
                try
                {
                    string[] tagNames = Settings.GetSetting("selectedVulTags").Split(new char[] { ',' });
                    List<VulTag> tags = new List<VulTag>();
                    foreach (string tagName in tagNames)
                    {
                        VulTag tag = VulTag.Find(tagName);
                        if (tag != null)
                        {
                            tags.Add(tag);
                        }
                    }
                    return tags;
                }
                catch (Exception)
                {
                    return VulTag.GetAllTags();
                }
            }

            set
            {
                List<VulTag> selectedTags = value;
                StringBuilder ret = new StringBuilder();

                foreach (VulTag tag in selectedTags)
                {
                    ret.Append(tag.Name);
                    ret.Append(',');
                }
                // Stored as comma-joined tag names with the trailing comma trimmed, which is the
                // form the getter splits.
                Settings.AddSetting("selectedVulTags", ret.ToString().TrimEnd(new char[] { ',' }));
            }
        }

        public List<PatchVulSeverity> VulSeverities
        {
            get
            {
                var vulSeverities = new List<PatchVulSeverity>();
                // No entry means every severity listed here is selected. An empty stored string
                // means none, so the two cases differ.
                if (!Settings.ContainsSetting("selectedVulSeverities"))
                {
                    vulSeverities.Add(PatchVulSeverity.Low);
                    vulSeverities.Add(PatchVulSeverity.Medium);
                    vulSeverities.Add(PatchVulSeverity.High);
                    vulSeverities.Add(PatchVulSeverity.Critical);
                    vulSeverities.Add(PatchVulSeverity.Zero_Day);
                    vulSeverities.Add(PatchVulSeverity.InformationalOnly);
                    vulSeverities.Add(PatchVulSeverity.NotApplicable);
                    return vulSeverities;
                }
                string vulSevString = Settings.GetSetting("selectedVulSeverities");
                if (vulSevString.Length == 0)
                {
                    return vulSeverities;
                }
                // Pieces are integer enum values. Empty pieces and numbers not defined in
                // PatchVulSeverity are skipped, so "2,,5" yields two severities if both numbers
                // are defined.
                var numstringsplit = vulSevString.Split(new char[] { ',' });
                foreach (string num in numstringsplit)
                {
                    if (num.Length > 0)
                    {
                        int i = Convert.ToInt32(num);
                        if (Enum.IsDefined(typeof(PatchVulSeverity), i))
                        {
                            vulSeverities.Add((PatchVulSeverity)i);
                        }
                    }
                }
                return vulSeverities;
            }

            set
            {
                List<PatchVulSeverity> selectedSeverities = value;
                StringBuilder ret = new StringBuilder();

                foreach (var vulSev in selectedSeverities)
                {
                    // Each severity is saved as its integer value, matching the getter's
                    // Convert.ToInt32 parse.
                    ret.Append(Convert.ToInt32(vulSev));
                    ret.Append(',');
                }
                Settings.AddSetting("selectedVulSeverities", ret.ToString().TrimEnd(new char[] { ',' }));
            }
        }

        public int ScopeIdn
        {
            get { return this.Get_ScopeIdn(); }
            set { this.Set_ScopeIdn(value); }
        }

        protected bool DisplayOthersValue
        {
            // Defaults to true when no DisplayOthers entry exists.
            get { return Settings.GetSettingBool("DisplayOthers", true); }
            set { Settings.AddSetting("DisplayOthers", value); }
        }

        /// <summary>
        /// Sets the vulnerability type and filter in the main form.  This ensures that the user sees the same data 
        /// that is contained in the chart/dashboard. Also brings the main form top most
        /// </summary>
        protected void SetMainFormTypeAndFilter()
        {
            // Each differing value (type, filter or scope) is copied into GlobalBiz. The main form
            // reloads its types, scopes and filters only if at least one changed, while the
            // content is brought to front in every case.
            bool loadTSF = false;

            if (GlobalBiz.CurrentVulType != SelectedVulnerabilityType)
            {
                loadTSF = true;
                GlobalBiz.CurrentVulType = SelectedVulnerabilityType;
            }

            // Picks the filter id by the same rule as Filter, but without loading the ViewFilter.
            int filterIdn = UseDashboardSettings ? (DashboardHelper != null ? DashboardHelper.CurrentFilterIdn : GlobalBiz.CurrentFilterIdn) : FilterIdn;
            if (GlobalBiz.CurrentFilterIdn != filterIdn)
            {
                loadTSF = true;
                GlobalBiz.CurrentFilterIdn = filterIdn;
            }

            if (ScopeIdn != GlobalBiz.CurrentScopeIdn)
            {
                loadTSF = true;
                GlobalBiz.CurrentScopeIdn = ScopeIdn;
            }

            if (loadTSF)
            {
                PatchForm.CurrentInstance.LoadTypesScopesAndFilters();
            }

            PatchForm.CurrentInstance.Content.BringToFront();
        }

        public bool CreateSelectAndRunDALQueryForRecentScan(RowHelper rh, DeviceCounts.ScanTypeEnum scanType)
        {
            // The row's ItemName becomes the query alias. A null query returns false without
            // touching the main form.
            string alias = rh.GetString("ItemName");
            var query = ChartDALQueries.CreateDALQueryForRecentScan(Title, alias, scanType, ScopeIdn);
            if (null != query)
            {
                Global.MainForm.NetworkView.SelectAndRunMyQuery(query.ID);
                return true;
            }
            return false;
        }

        public EQuery CreateSelectAndRunDALQueryForVulnerableComputersBySeverity(RowHelper rh)
        {
            string alias = rh.GetString("ItemName");
            int severity = rh.GetInt("Severity");
            var query = ChartDALQueries.CreateDALQueryForVulnerableComputersBySeverity(Title, alias, SelectedVulnerabilityType, severity, Filter, ScopeIdn);
            // Unlike the bool-returning helpers, this checks MainForm and NetworkView before
            // running, and it returns the query even when it could not be run.
            if (null != query && null != Global.MainForm && null != Global.MainForm.NetworkView)
            {
                Global.MainForm.NetworkView.SelectAndRunMyQuery(query.ID);
            }
            return query;
        }

        public EQuery CreateSelectAndRunDALQueryForNotScanned(int severity)
        {
            var query = ChartDALQueries.CreateDALQueryForNotScanned(Title, SelectedVulnerabilityType, severity, ScopeIdn);
            if (null != query && null != Global.MainForm && null != Global.MainForm.NetworkView)
            {
                Global.MainForm.NetworkView.SelectAndRunMyQuery(query.ID);
            }
            return query;
        }

        private string GetNotScannedAlias(VulnerabilityType type, int severity)
        {
            // Both resource keys end in a number: the severity, and the integer value of the type.
            // The severity text is a format string that receives the type text.
            string formattedSev = PatchResources.GetString("NotScannedQueryColumnName.Sev" + severity.ToString());
            string formattedType = PatchResources.GetString("NotScannedQueryColumnName.Type" + ((int)type).ToString());

            string result = string.Format(formattedSev, formattedType);
            return result;
        }

        public bool CreateSelectAndRunDALQueryForOSTypeScan(RowHelper rh, DeviceCounts.ScanTypeEnum scanType)
        {
            string alias = rh.GetString("ItemName");
            var query = ChartDALQueries.CreateDALQueryForOSTypeScan(Title, alias, scanType, ScopeIdn);
            if (null != query)
            {
                Global.MainForm.NetworkView.SelectAndRunMyQuery(query.ID);
                return true;
            }
            return false;
        }

        public bool CreateSelectAndRunDALQueryForAffectedComputers(RowHelper rh, string columnName, int vulnerability_Idn)
        {
            string alias = rh.GetString("ItemName");
            EQuery query = ChartDALQueries.CreateDALQueryForAffectedComputers(Title, alias, vulnerability_Idn, ScopeIdn);
            if (query != null)
            {
                Global.MainForm.NetworkView.SelectAndRunMyQuery(query.ID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// These virtual accessors let derived charts change how chart type and the Others display
        /// are kept. By default they pass through to the settings-backed properties.
        /// </summary>
        public virtual SeriesChartType GetChartType()
        {
            return ChartType;
        }

        public virtual void PutChartType(SeriesChartType chartType)
        {
            ChartType = chartType;
        }

        public virtual bool GetDisplayOthersValue()
        {
            return DisplayOthersValue;
        }

        public virtual void PutDisplayOthersValue(bool displayOthersValue)
        {
            DisplayOthersValue = displayOthersValue;
        }

        public abstract bool PropertiesDialog();
        public abstract bool DoubleClick(RowHelper rh, string columnName);
        public abstract DataTable GetChartData();

        /// <summary>
        /// When set, it supplies the current type and filter in dashboard-settings mode in place of
        /// GlobalBiz.
        /// </summary>
        public IDashboardHelper DashboardHelper { get; set; }

        public string ChartID { get; set; }
    }
}
