/*
 * Lets a user keep an ordered list of chart providers that are stored in Global hashtables. It
 * also offers static helpers that read or write the show-charts flag and copy stored patch charts
 * into a saved dashboard. Each set of settings has a header key holding ShowCharts and NumCharts,
 * plus one sub-key per chart named prefix_index, where index is the chart's position in the list.
 * GetChartProviders reads those keys, rebuilding defaults when the header is missing or
 * unreadable, and creates each stored class by matching it against the candidate ChartEntry list;
 * LoadChartList binds the result to the list view. The Add, Edit, Delete and move buttons change
 * only the list view; OK rewrites the header and every sub-key in display order, while the Show
 * Charts checkbox writes its flag as soon as it changes.
 */
using CyviVia.ManagementSuite.WinConsole;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchManagement.Charts;
using static CyviVia.ManagementSuite.WinConsole.FormMain;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class ChartPropertiesForm : SaveableForm
    {
        /// <summary>
        /// Header hashtable key that holds ShowCharts and NumCharts for this set of charts.
        /// </summary>
        string _keyName;
        /// <summary>
        /// Prefix for the per-chart sub-keys: "PatchChart" when the header key is "PatchCharts",
        /// otherwise "Chart". Chart 0 therefore lives under "PatchChart_0" or "Chart_0".
        /// </summary>
        string _entryKeyName;
        /// <summary>
        /// Candidate chart types for this dialog. Stored classes are only loaded when they match an
        /// entry here, and the same list is offered by the Add dialog.
        /// </summary>
        private List<ChartEntry> _possibleChartTypes;

        /// <summary>
        /// Theme value applied to the form and to its caption buttons in InitializeComponent.
        /// </summary>
        private const VIBlend.Utilities.VIBLEND_THEME ConsoleTheme = (VIBlend.Utilities.VIBLEND_THEME)19;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxShowCharts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonMoveUp;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ImageList imageListButtons;
        private System.Windows.Forms.Button buttonMoveDown;
        private WinConsoleListView winConsoleListView;
        private System.Windows.Forms.Button buttonCancel;
        private PaletteSelector paletteSelector1;

        /// <summary>
        /// Default candidate list. The second constructor argument is the Include flag:
        /// CreateDefaultChartSettings writes settings only for entries where it is true, but every
        /// entry can still be loaded or added.
        /// </summary>
        internal static readonly ChartEntry[] PossibleChartTypes = new ChartEntry[]
            {
                new ChartEntry(typeof(PatchInstallChart),true),
                new ChartEntry(typeof(VulnerabilitySummaryChart),true),
                new ChartEntry(typeof(ScanSummaryChart),true),

                new ChartEntry(typeof(ComputersWithMostDetectionsChart),true),
                new ChartEntry(typeof(MostDetectedDefinitionsChart),true),
                new ChartEntry(typeof(DetectedDefinitionsBySeverityChart),true),
                new ChartEntry(typeof(VulnerableDeviceCountBySeverityChart),true),
                new ChartEntry(typeof(MostActiveComputersChart),true),
                new ChartEntry(typeof(MostRepairFailedComputersChart),true),
                new ChartEntry(typeof(MostActiveDefinitionsChart),true),
                new ChartEntry(typeof(MostRepairFailedDefinitionsChart),true),

                new ChartEntry(typeof(GroupTrendChart),false),
                new ChartEntry(typeof(InventoryScanRateChart),true),
                new ChartEntry(typeof(InventoryScanPercentChangeChart),true),
                new ChartEntry(typeof(VulscanRateChart),true),
                new ChartEntry(typeof(VulscanPercentChangeChart),true),
                new ChartEntry(typeof(TaggingChart),true),
                new ChartEntry(typeof(TagChartBySeverity),true),
                new ChartEntry(typeof(DeviceTrendChart),true),
                new ChartEntry(typeof(DevicesMissingScanResultsTrendChart),true),
                new ChartEntry(typeof(OSTypeForRecentInventoryScanChart),true),
                new ChartEntry(typeof(OSTypeForRecentVulscanChart),true),
                new ChartEntry(typeof(VulnerabilityTrendChart),false),
                new ChartEntry(typeof(GroupScanStatusChart),false),
                new ChartEntry(typeof(VulScanStatusChart),false),
            };

        /// <summary>
        /// Activity candidates, appended to PossibleChartTypes when no list is passed in. The
        /// object-initializer entries and the two-argument constructor entries both set only
        /// ChartType and Include here.
        /// </summary>
        internal static readonly ChartEntry[] PossibleActivityChartTypes = new ChartEntry[]
            {
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.PatternFileDateRootNode),
                    Include = false,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.LicensesRootNode),
                    Include = false,
                },
                new ChartEntry()
                {
                    ChartType = typeof(EPSActivityTrendChart),
                    Include = true,
                },
                new ChartEntry(typeof(EPSUnauthAppChart),true),
                new ChartEntry(typeof(SecurityActionTopDevicesChart),true),
                new ChartEntry(typeof(MonitoredFolderChart),true),
                new ChartEntry(typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.InfectionsByComputerNode),true),
                new ChartEntry(typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.InfectionsByVirusNode),true),
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.QuarantineByComputerNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.QuarantineByVirusNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.BackupByComputerNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.BackupByVirusNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.AVActivityByComputerNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.AVActivityByVirusNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl.HipsActionsByComputerNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl.HipsActionsByApplicationNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl.HipsActionsByActionNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall.LDFActionsByComputerNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall.LDFActionsByApplicationNode),
                    Include = true,
                },
                new ChartEntry()
                {
                    ChartType = typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall.LDFActionsByActionNode),
                    Include = true,
                }
            };

        /// <summary>
        /// Patch chart defaults: the "PatchCharts" header key, the standard checkbox text, and both
        /// built-in candidate arrays.
        /// </summary>
        public ChartPropertiesForm() : this(null, "PatchCharts", null) { }

        string _showChartsText = "";
        /// <summary>
        /// A null or empty showChartsText keeps the checkbox caption from the resources. A null
        /// possibleChartTypes means PossibleChartTypes followed by PossibleActivityChartTypes.
        /// </summary>
        public ChartPropertiesForm(string showChartsText, string keyName, IEnumerable<ChartEntry> possibleChartTypes)
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            NoResizeOnLoad = true;

            if (!String.IsNullOrEmpty(showChartsText))
                _showChartsText = showChartsText;

            _keyName = keyName;
            if (keyName == "PatchCharts")
            {
                _entryKeyName = "PatchChart";
            }
            else
            {
                _entryKeyName = "Chart";
            }

            if (possibleChartTypes != null)
            {
                // The list is copied so the caller's sequence is not enumerated again later.
                _possibleChartTypes = new List<ChartEntry>(possibleChartTypes);
            }
            else
            {
                _possibleChartTypes = new List<ChartEntry>(PossibleChartTypes);
                _possibleChartTypes.AddRange(PossibleActivityChartTypes);
            }
        }

        /// <summary>
        /// Shows the dialog modally. Changes are persisted by the form's own OK and checkbox
        /// handlers, not here.
        /// </summary>
        public static void Go(string showChartsText = null, string keyName = "PatchCharts", IEnumerable<ChartEntry> possibleChartTypes = null )
        {
            ChartPropertiesForm f = new ChartPropertiesForm(showChartsText, keyName, possibleChartTypes);
            f.ShowDialog();
        }

        /// <summary>
        /// Returns true only when the stored ShowCharts value is exactly "1". A null table makes
        /// the indexer throw, and a missing key makes ToString throw on null; both cases land in
        /// the catch and count as shown.
        /// </summary>
        public static bool ShouldShowCharts(string keyname)
        {
            Hashtable ht = Global.GetHashtable(keyname);
            try
            {
                string val = ht["ShowCharts"].ToString();
                return string.Compare("1", val) == 0;
            }
            catch
            {
                // For an existing table with no readable flag, the flag is written as "1", so it
                // matches the true that is returned.
                if (ht != null)
                    ht["ShowCharts"] = "1";
                return true;
            }
        }

        /// <summary>
        /// Writes "1" or "0". When no table exists, the assignment throws and the catch swallows
        /// it, so nothing is stored.
        /// </summary>
        public static void ShouldShowCharts(string keyname, bool value)
        {
            Hashtable ht = Global.GetHashtable(keyname);
            try
            {
                ht["ShowCharts"] = value ? "1" : "0";
            }
            catch { }
        }

        /// <summary>
        /// Upgrades the default layout of every console user. One try surrounds the whole loop, so
        /// an exception for one user skips all users after it and only logs the error.
        /// </summary>
        public static void UpgradeChartsTo97()
        {
            try
            {
                string defaulLayoutName = Resources.GetString("Default.LayoutName");
                DBConsoleUser[] users = DBConsoleUser.LoadAll();
                foreach (DBConsoleUser user in users)
                {
                    LayoutSettings settings = LayoutSettings.Deserialize(user.ID, defaulLayoutName);
                    ChartPropertiesForm.UpgradeChartsInLayoutToDashboard(user.ID, settings);
                }
            }
            catch(Exception e)
            {
                RollingLog.Log("UpgradeChartsTo97: ERROR: Failed to update charts to 97, {0}", e.ToString());
            }
        }

        /// <summary>
        /// Builds a patch dashboard from the charts stored under "PatchCharts". Layouts that are
        /// null or have no column settings are left untouched.
        /// </summary>
        public static void UpgradeChartsInLayoutToDashboard(int userID, LayoutSettings settings)
        {
            if (settings == null)
                return;
            if (settings.columnSettings.Count == 0)
                return;

            // first restore column widths
            try { Global.SetColumnWidths(settings.columnSettings); } catch (Exception e) { RollingLog.Log("UpgradeChartsInLayoutToDashboard: ERROR: Failed to set column widths, {0}", e.Message); }

            // A failure while restoring widths is only logged, so the chart upgrade still runs.
            RollingLog.Log("Upgrading patch management charts...");

            // The default constructor is used so the providers are read from the patch chart keys
            // with both built-in candidate arrays; GetChartProviders may write default settings if
            // none exist.
            using (ChartPropertiesForm cpf = new ChartPropertiesForm())
            {
                ArrayList chartProviders = cpf.GetChartProviders();
                EDashboard dashboard = new EDashboard();
                dashboard.Name = PatchResources2.PatchDashboard;
                dashboard.DefaultTool = ChartCategoryEnum.Patch;

                foreach (IChartDataProvider provider in chartProviders)
                {
                    DBChart dbChart = new DBChart();
                    dbChart.Settings = provider.Settings;
                    // Old settings name a view filter; it is looked up for this user, and its ID
                    // is added as FilterIdn. If no filter with that name is found, the chart is
                    // still added without FilterIdn, and the miss is logged.
                    if (dbChart.Settings.ContainsSetting("filter"))
                    {
                        // that settings needs to be translated to the new id ...
                        string filterName = dbChart.Settings.GetSetting("filter");
                        ViewFilter filter = ViewFilter.Load(filterName, userID);
                        if (filter != null)
                            dbChart.Settings.AddSetting("FilterIdn", filter.ID);
                        else
                            RollingLog.Log("Unable to find filter named '{0}' when upgrading chart '{1}'", filterName, dbChart.TitleFirstLine());
                    }
                    dbChart.Assembly = "patchmanagement";
                    // Type.ToString gives the namespace-qualified type name, recorded with the
                    // fixed assembly name "patchmanagement".
                    dbChart.Classname = provider.GetType().ToString();
                    dashboard.Charts.Add(dbChart);
                }

                // When a dashboard with the same name already exists for this owner, its Guid is
                // reused, so the save is tied to that same identity.
                Exportable exportable = Exportable.LoadFromDBByNameAndOwner(typeof(EDashboard), dashboard.Name, userID);
                if (exportable != null)
                    dashboard.Guid = exportable.Guid;

                // An empty or null result from SaveToDB counts as failure; the method returns
                // before any group membership is created.
                if (String.IsNullOrEmpty(dashboard.SaveToDB()))
                {
                    RollingLog.Log("Error: Failed to save default patch dashboard");
                    return;
                }
                // The saved dashboard is added as a member of a default group created under the
                // user's root dashboard group. Either step returning null just skips the
                // membership.
                ECustomGroup rootDashboard = ECustomGroup.GetRoot(GroupMemberType.eDashboard, userID);
                if (rootDashboard != null)
                {
                    ECustomGroup defaultGroup = rootDashboard.NewGroup(DataStrings.DefaultDashboardsGroupName);
                    if (defaultGroup != null)
                        defaultGroup.NewMember(dashboard.ID);
                }
            }
        }

        /// <summary>
        /// Writes one sub-key per included entry, numbered from index, and returns the next free
        /// index. Entries with Include false use no number. With PossibleChartTypes and index 0,
        /// the first eleven entries become PatchChart_0 to PatchChart_10, GroupTrendChart is
        /// skipped, and InventoryScanRateChart becomes PatchChart_11.
        /// </summary>
        internal static int CreateDefaultChartSettings(string keyPrefix, int index, IEnumerable<ChartEntry> possibleEntries)
        {
            foreach (ChartEntry entry in possibleEntries)
            {
                if (entry.Include)
                {
                    var null_array = Type.EmptyTypes;
                    // Each chart type needs a public parameterless constructor; otherwise
                    // GetConstructor returns null and Invoke throws.
                    object o = entry.ChartType.GetConstructor(null_array).Invoke(null);
                    // Saving needs IChartDataProvider3, so a type without it stops the whole
                    // default build with an exception.
                    if (!(o is IChartDataProvider3))
                        throw new ApplicationException(string.Format("Chart provider '{0}' doesn't implemented required interface: IChartDataProvider3", o.GetType()));

                    string subkeyname = string.Format(keyPrefix + "_{0}", index++);

                    ChartDataHelper.Save(o as IChartDataProvider3, subkeyname);
                }
            }

            return index;
        }

        /// <summary>
        /// Replaces the header with a fresh table that shows charts and writes default sub-keys
        /// from _possibleChartTypes. NumCharts is set to the number of included entries written,
        /// and the pie palette goes back to 0.
        /// </summary>
        internal void CreateDefaultChartSettings()
        {
            Hashtable ht = new Hashtable();
            ht["ShowCharts"] = "1";
            Global.SetHashtable(_keyName, ht);

            int index = 0;
            index = CreateDefaultChartSettings(_entryKeyName, index, _possibleChartTypes);
            ht["NumCharts"] = index.ToString();
            PieChart.ColorPalette = 0;
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Only an explicit Yes continues, because resetting replaces the user's stored chart
            // list.
            if (DialogResult.Yes != StyledMessageBox.Show(
                            CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Message.ChartsWillBeLost"),
                            CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Patch.PatchManager"),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1))
                return;

            CreateDefaultChartSettings();
            LoadChartList();
        }

        /// <summary>
        /// Reads the stored providers into the list view and syncs the checkbox and palette
        /// selector with the stored values.
        /// </summary>
        void LoadChartList()
        {
            ArrayList chartProviders = GetChartProviders();

            // Sorting is turned off, overriding the designer's ColumnSorting, because the row
            // order is the saved chart order that OK writes back.
            this.winConsoleListView.Sorting = SortOrder.None;
            this.winConsoleListView.ColumnSorting = false;
            this.winConsoleListView.DataSource = chartProviders;

            // The flag keeps checkbox_CheckedChanged from writing back the value that was just
            // read.
            ignorecheckBoxShowCharts = true;            
            this.checkBoxShowCharts.Checked = ShouldShowCharts(_keyName);
            this.paletteSelector1.SetSelectedPalette(PieChart.ColorPalette);
            ignorecheckBoxShowCharts = false;
        }

        private void ChartPropertiesForm_Load(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(_showChartsText))
                this.checkBoxShowCharts.Text = _showChartsText;
            // Column keys "Title" and "SettingsAsString" name the provider values shown in each
            // row.
            this.winConsoleListView.Columns.Add("Title", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.ChartTitle"), 200);
            this.winConsoleListView.Columns.Add("SettingsAsString", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.ChartSettings"), 400);

            // The column layout is restored under the key "ChartProperties.Charts", the same key
            // FormClosing saves to.
            TreeListNode node = new TreeListNode("ChartProperties.Charts", 0, 0);
            node.ListView = winConsoleListView;
            node.RestoreColumns(winConsoleListView);

            LoadChartList();
            EnableButtons();
        }

        /// <summary>
        /// Returns the stored providers in sub-key order. A missing or unreadable header is
        /// replaced with defaults and read once more; if the second read also fails, the loop ends
        /// with numCharts still 0 and an empty list is returned.
        /// </summary>
        public ArrayList GetChartProviders()
        {
            ArrayList cp = new ArrayList();
            Hashtable ht;
            int numCharts = 0;

            for (int retry = 0; retry < 2; retry++)
            {
                try
                {
                    ht = Global.GetHashtable(_keyName);
                    if (ht == null)
                    {
                        CreateDefaultChartSettings();
                        continue;   // try it again
                    }
                    // Convert.ToInt32 accepts both the string count from
                    // CreateDefaultChartSettings and the integer count from
                    // SaveChartOrderAndShowState. A missing value converts to 0.
                    numCharts = Convert.ToInt32(ht["NumCharts"]);
                }
                catch
                {
                    CreateDefaultChartSettings();
                    continue;   // try it again
                }

                break;
            }


            for (int i = 0; i < numCharts; ++i)
            {
                try
                {
                    string subkeyname = string.Format(_entryKeyName + "_{0}", i);
                    Hashtable subht = Global.GetHashtable(subkeyname);
                    // A missing sub-key is skipped with no log, so the result can hold fewer items
                    // than NumCharts.
                    if (subht == null)
                        continue;
                    string classname = subht["ClassName"] as string;

                    bool found = false;
                    foreach (ChartEntry t in _possibleChartTypes)
                    {
                        // Matching compares the type's full name with the stored ClassName. The
                        // first matching candidate is used, and its new instance is filled from
                        // the sub-key table.
                        if (t.ChartType.ToString() == classname)
                        {
                            object o = t.ChartType.GetConstructor(Type.EmptyTypes).Invoke(null);
                            if (o != null)
                            {
                                ChartDataHelper.Load(o as IChartDataProvider, subkeyname, subht);
                                cp.Add(o);
                            }
                            else
                                RollingLog.Log("Failed to instantiate chart for class: {0}", classname);

                            found = true;
                            break;
                        }
                    }

                    if (found == false)
                        RollingLog.Log("Failed to instantiate chart for class: {0}.  Chart type wasn't among the list of possible types.", classname);
                }
                catch (Exception ex)
                {
                    RollingLog.Log(ex.ToString());
                }
            }

            return cp;
        }
        /// <summary>
        /// Saves the list view's column layout whether the dialog closes through OK or Cancel.
        /// </summary>
        private void ChartPropertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TreeListNode node = new TreeListNode("ChartProperties.Charts", 0, 0);
            node.ListView = winConsoleListView;
            node.SaveColumns();
        }
        /// <summary>
        /// Only ChartNode rows open a properties dialog. The row is redrawn only when that dialog
        /// reports a change.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            if (this.winConsoleListView.SelectedItems.Count < 1)
                return;
            WinConsoleListViewItem item = (WinConsoleListViewItem)this.winConsoleListView.SelectedItems[0];
            if (item.TreeNode is ChartNode)
            {
                if ((item.TreeNode as ChartNode).PropertiesDialog())
                    this.winConsoleListView.UpdateItem(item.TreeNode);
            }
        }

        /// <summary>
        /// Moves each selected row up by one, taking indices from first to last. If the top-most
        /// selected row is already at index 0, the loop stops and no row moves.
        /// </summary>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            winConsoleListView.BeginUpdate();
            foreach (int idx in winConsoleListView.SelectedIndices)
            {
                if (idx <= 0)
                    break;
                WinConsoleListViewItem item;
                item = (WinConsoleListViewItem)this.winConsoleListView.Items[idx];
                winConsoleListView.Items.RemoveAt(idx);
                winConsoleListView.Items.Insert(idx - 1, item);
            }
            winConsoleListView.EndUpdate();
        }

        /// <summary>
        /// Writes a new header, replacing the old one, and then saves each row to a sub-key
        /// numbered by its current position. For example, rows A, B, C become prefix_0, prefix_1,
        /// prefix_2. Readers visit only indices below the new NumCharts.
        /// </summary>
        private void SaveChartOrderAndShowState()
        {
            Hashtable ht = new Hashtable();
            ht["ShowCharts"] = checkBoxShowCharts.Checked ? "1" : "0";
            ht["NumCharts"] = winConsoleListView.Items.Count;
            // The palette chosen in the selector becomes the global pie chart palette here, when
            // OK is pressed.
            PieChart.ColorPalette = paletteSelector1.GetSelectedPalette();
            Global.SetHashtable(_keyName, ht);

            int currentIdx = 0;
            foreach (WinConsoleListViewItem item in winConsoleListView.Items)
            {
                // Rows are saved through IChartDataProvider3. Any other node type throws after the
                // header has already been written.
                if (!(item.TreeNode is IChartDataProvider3))
                    throw new ApplicationException(string.Format("Encountered non IChartDataProvider3: {0}", item.TreeNode.GetType()));

                string subkeyname = string.Format(_entryKeyName + "_{0}", currentIdx++);
                ChartDataHelper.Save(item.TreeNode as IChartDataProvider3, subkeyname);
            }
        }

        /// <summary>
        /// True while the form sets the checkbox itself, so the change handler skips persisting.
        /// </summary>
        bool ignorecheckBoxShowCharts = false;
        /// <summary>
        /// User changes to the checkbox are saved immediately, so they remain even if the dialog is
        /// then cancelled.
        /// </summary>
        private void checkBoxShowCharts_CheckedChanged(object sender, EventArgs e)
        {
            if (ignorecheckBoxShowCharts)
                return;

            ShouldShowCharts(_keyName, checkBoxShowCharts.Checked);
        }

        /// <summary>
        /// Walks the selection from the last index to the first, so moving a lower row never shifts
        /// a selected row that has not moved yet. If the bottom-most selected row is already last,
        /// the loop stops and no row moves.
        /// </summary>
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            winConsoleListView.BeginUpdate();
            for (int i = winConsoleListView.SelectedIndices.Count-1; i >= 0; i--)
            {
                int idx = winConsoleListView.SelectedIndices[i];

                if (idx >= winConsoleListView.Items.Count - 1)
                    break;
                WinConsoleListViewItem item;
                item = (WinConsoleListViewItem)this.winConsoleListView.Items[idx];
                winConsoleListView.Items.RemoveAt(idx);
                winConsoleListView.Items.Insert(idx + 1, item);

            }
            winConsoleListView.EndUpdate();
        }

        /// <summary>
        /// Edit and Delete need any selection. Move Up depends on the first selected index and Move
        /// Down on the last. For example, with 5 rows and rows 0 and 4 selected, both move buttons
        /// are disabled.
        /// </summary>
        void EnableButtons()
        {
            if (this.winConsoleListView.SelectedItems.Count < 1)
            {
                this.buttonMoveDown.Enabled = false;
                this.buttonMoveUp.Enabled = false;
                this.buttonEdit.Enabled = false;
                this.buttonDelete.Enabled = false;
                return;
            }
            this.buttonEdit.Enabled = true;
            this.buttonDelete.Enabled = true;

            int index = this.winConsoleListView.SelectedIndices[0];
            if (index < 1)
                this.buttonMoveUp.Enabled = false;
            else
                this.buttonMoveUp.Enabled = true;

            index = this.winConsoleListView.SelectedIndices[this.winConsoleListView.SelectedIndices.Count - 1];
            if (index >= this.winConsoleListView.Items.Count - 1)
                this.buttonMoveDown.Enabled = false;
            else
                this.buttonMoveDown.Enabled = true;
        }
        private void winConsoleListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// After deleting, the selection moves to the row now at the first deleted position,
        /// limited to the last row. For example, deleting row 2 of 3 selects row 1; deleting every
        /// row leaves -1, so nothing is selected.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (winConsoleListView.SelectedIndices.Count < 1)
                return;
            winConsoleListView.BeginUpdate();
            int firstIdx = winConsoleListView.SelectedIndices[0];
            foreach ( WinConsoleListViewItem item in winConsoleListView.SelectedItems)
            {
                winConsoleListView.RemoveItem(item.TreeNode);
            }
            winConsoleListView.EndUpdate();

            firstIdx = Math.Min(firstIdx, winConsoleListView.Items.Count - 1);
            if (firstIdx >= 0)
            {
                winConsoleListView.Items[firstIdx].Selected = true;
                winConsoleListView.Items[firstIdx].Focused = true;
                winConsoleListView.Focus();
            }
        }

        /// <summary>
        /// A null result means nothing was added. ChartNode results have HandleDoubleClick set
        /// before being appended to the end of the list.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            object chart = AddChartForm.Go(_possibleChartTypes);
            if (chart != null)
            {
                if (chart is ChartNode)
                {
                    var chartNode = chart as ChartNode;
                    chartNode.HandleDoubleClick = true;
                }
                this.winConsoleListView.AddItem(chart as TreeListNode, false);
            }
        }

        /// <summary>
        /// Insert and Delete act as shortcuts for Add and Delete. The handler is attached to the
        /// form, the list, the checkbox and most buttons, so the keys work wherever focus is.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                buttonAdd_Click(null, null);
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Delete)
            {
                buttonDelete_Click(null, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Saves before the dialog closes; buttonOK's DialogResult of OK closes the form once this
        /// handler returns.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveChartOrderAndShowState();
        }

        /// <summary>
        /// Disposes the designer container, which owns the image list, and then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. The caption buttons come from the base form and get
        /// this form's theme. Each SetChildIndex(control, 0) call brings that control to the front,
        /// so the last one called, minimizeButton, ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPropertiesForm));
            this.checkBoxShowCharts = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.winConsoleListView = new WinConsoleListView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.paletteSelector1 = new PaletteSelector();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = ConsoleTheme;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = ConsoleTheme;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = ConsoleTheme;
            // 
            // checkBoxShowCharts
            // 
            resources.ApplyResources(this.checkBoxShowCharts, "checkBoxShowCharts");
            this.checkBoxShowCharts.Name = "checkBoxShowCharts";
            this.checkBoxShowCharts.UseVisualStyleBackColor = true;
            this.checkBoxShowCharts.CheckedChanged += new System.EventHandler(this.checkBoxShowCharts_CheckedChanged);
            this.checkBoxShowCharts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            this.buttonAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            this.buttonEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            this.buttonDelete.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // buttonMoveUp
            // 
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.ImageList = this.imageListButtons;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            this.buttonMoveUp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
            this.imageListButtons.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageListButtons.Images.SetKeyName(0, "up_arrow.bmp");
            this.imageListButtons.Images.SetKeyName(1, "down_arrow.bmp");
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.ImageList = this.imageListButtons;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            this.buttonMoveDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // winConsoleListView
            // 
            this.winConsoleListView.AcceptsKeyboardInput = true;
            this.winConsoleListView.AllowDrop = true;
            resources.ApplyResources(this.winConsoleListView, "winConsoleListView");
            this.winConsoleListView.CanDiscover = false;
            this.winConsoleListView.CanKeyboardPaste = true;
            this.winConsoleListView.ColumnSorting = true;
            this.winConsoleListView.DataMember = null;
            this.winConsoleListView.DataSource = null;
            this.winConsoleListView.DoSearch = false;
            this.winConsoleListView.FullRowSelect = true;
            this.winConsoleListView.HeaderImageList = null;
            this.winConsoleListView.HideContextMenu = false;
            this.winConsoleListView.HideSelection = false;
            this.winConsoleListView.IsAgentList = false;
            this.winConsoleListView.LabelEdit = true;
            this.winConsoleListView.Name = "winConsoleListView";
            this.winConsoleListView.SearchColumn = 0;
            this.winConsoleListView.SearchCriteria = null;
            this.winConsoleListView.ShowAllOnEmptySearch = true;
            this.winConsoleListView.ShowAllOnEmptySearchEnabled = false;
            this.winConsoleListView.SortAscending = true;
            this.winConsoleListView.SortColumn = 0;
            this.winConsoleListView.SortColumnColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.winConsoleListView.TreeView = null;
            this.winConsoleListView.UseCompatibleStateImageBehavior = false;
            this.winConsoleListView.View = System.Windows.Forms.View.Details;
            this.winConsoleListView.SelectedIndexChanged += new System.EventHandler(this.winConsoleListView_SelectedIndexChanged);
            this.winConsoleListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // paletteSelector1
            // 
            resources.ApplyResources(this.paletteSelector1, "paletteSelector1");
            this.paletteSelector1.Name = "paletteSelector1";
            // 
            // ChartPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.paletteSelector1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.winConsoleListView);
            this.Controls.Add(this.buttonMoveDown);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonMoveUp);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxShowCharts);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "ChartPropertiesForm";
            this.VIBlendTheme = ConsoleTheme;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartPropertiesForm_FormClosing);
            this.Load += new System.EventHandler(this.ChartPropertiesForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            this.Controls.SetChildIndex(this.checkBoxShowCharts, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.buttonAdd, 0);
            this.Controls.SetChildIndex(this.buttonEdit, 0);
            this.Controls.SetChildIndex(this.buttonDelete, 0);
            this.Controls.SetChildIndex(this.buttonMoveUp, 0);
            this.Controls.SetChildIndex(this.buttonReset, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonMoveDown, 0);
            this.Controls.SetChildIndex(this.winConsoleListView, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.paletteSelector1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
