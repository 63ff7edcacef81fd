/*
 * Shows a two-page wizard dialog that estimates how a list of vulnerabilities affects a set of
 * target machines. The first page collects targets, and the second lists machines and applications
 * at risk. The constructor builds a view model from the vulnerabilities, seeds it with the
 * console's global task targets, and binds control state to the view model's flags. Each add or
 * remove on the targets control resolves machine ids in the background. The Calculate button runs
 * the risk engine, fills the view model's result collections and starts a background count of
 * unpatched machines. Two cancellation token sources are shared by these steps, and closing
 * cancels both.
 */
using Quamenia.ManagementSuite.Telemetry;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.PredictivePatching;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.Controls;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Task = System.Threading.Tasks.Task;
using TaskQuery = CyviVia.ManagementSuite.SoftwareDistribution.Business.TaskQuery;

namespace CyviVia.ManagementSuite.PatchManagement.PredictivePatching
{
    /// <summary>
    /// Wizard form whose pages are switched only from code: btnCalculateRisk moves forward and
    /// btnBack moves back.
    /// </summary>
    public class PatchImpactAnalysisForm : StyledForm.StyledForm
    {
        /// <summary>
        /// Single view model created in InitViewModel. It holds the vulnerabilities, targets,
        /// result lists and the boolean flags that every binding in CreateBindings reads.
        /// </summary>
        private PatchImpactAnalysisViewModel patchImpactAnalysisViewModel;
        /// <summary>
        /// Token source for the risk calculation, the list refreshes and the telemetry tasks.
        /// btnCalculateRisk_Click replaces it on each recalculation, and a cancelled source forces
        /// the next click to recompute.
        /// </summary>
        private CancellationTokenSource computeRiskcancellationTokenSource;
        /// <summary>
        /// Token source for target resolution. UpdateTargetMachines replaces it on every target
        /// change, and OnClose and OnFormClosing cancel the current one.
        /// </summary>
        private CancellationTokenSource getMachinescancellationTokenSource;
        /// <summary>
        /// Continuation of the unpatched-machine count started by OnCalculate; the calculation does
        /// not wait for it.
        /// </summary>
        private Task computeNoOfUnpatchedMachinesTask;
        /// <summary>
        /// Designer container that owns the tooltip; Dispose releases it.
        /// </summary>
        private IContainer components;
        private TargetsControl targetsControl;
        private TabControl tabControlViews;
        private TabPage tabPageAppsAtRiskView;
        private TableLayoutPanel tlpApplications;
        private TabPage tabPageMachinesAtRiskView;
        private TableLayoutPanel tlpMachines;
        private Button btnSuggest;
        private TableLayoutPanel tlpViews;
        /// <summary>
        /// Outer wizard with the targets page and the results page; InitializeTabControlWizard
        /// hides its tab headers.
        /// </summary>
        private TabControl tabControlWizard;
        private TabPage tabPageTargets;
        private TabPage tabPageViews;
        private SearchableListView applicationList;
        private SearchableListView machineList;
        private ToolTip toolTip;
        private TableLayoutPanel tlpViewsButtons;
        private Button btnBack;
        private Button btnMachinesClose;
        private Button btnMachinesHelp;
        private Panel pnlViewsLine;
        private TableLayoutPanel tlpTargets;
        private TableLayoutPanel tlpTargetsButtons;
        private Button btnCalculateRisk;
        private Button btnAppsClose;
        private Button btnAppsHelp;
        private Panel pnlTargetsLine;
        private Label lblCalculationStatus;
        private TableLayoutPanel tlpSuggestPilotGroup;
        private Label lblSuggestPilotGroupStatus;
        private TableLayoutPanel tlpNoOfImpactedApps;
        private Label lblComputeNoOfUnpatchedMachinesStatus;
        private Label lblNoOfImpactedApps;
        /// <summary>
        /// Guards the shared machine id list and serialises the API calls made by the parallel
        /// tasks in GetTargetMachines.
        /// </summary>
        private readonly object machinesLock = new object();
        /// <summary>
        /// Held while the application list's DataSource is swapped in RefreshApplicationsView.
        /// </summary>
        private readonly object applicationListLock = new object();
        /// <summary>
        /// Held while the machine list's DataSource is swapped in RefreshMachinesView.
        /// </summary>
        private readonly object machineListLock = new object();

        /// <summary>
        /// Controls must exist before InitControls touches them, and the view model must exist
        /// before InitControls copies its targets and before CreateBindings binds to it. Both token
        /// sources are created here so the refreshes in OnLoad and the cancels on close have a
        /// source to use.
        /// </summary>
        public PatchImpactAnalysisForm(List<Vulnerability> vulList)
        {
            InitializeComponent();
            getMachinescancellationTokenSource = new CancellationTokenSource();
            computeRiskcancellationTokenSource = new CancellationTokenSource();
            InitViewModel(vulList);
            InitControls();
            CreateBindings();
        }

        /// <summary>
        /// A one-pixel item height with fixed sizing and flat buttons leaves the tab headers
        /// effectively invisible, so the user cannot click between pages.
        /// </summary>
        private void InitializeTabControlWizard()
        {
            tabControlWizard.Appearance = TabAppearance.FlatButtons;
            tabControlWizard.ItemSize = new Size(0, 1);
            tabControlWizard.SizeMode = TabSizeMode.Fixed;
        }

        /// <summary>
        /// Seeds the targets from the console's global software distribution task, looked up by the
        /// ID of the main form's current user node. Directly picked machines and LDAP machines both
        /// go into TargetedObjects.
        /// </summary>
        private void InitViewModel(List<Vulnerability> vulList)
        {
            patchImpactAnalysisViewModel = new PatchImpactAnalysisViewModel(vulList);
            SoftwareDistributionTask globalTask = new SoftwareDistributionTask(((WinConsole.TreeListNode)WinConsole.Global.MainForm.User).ID);
            patchImpactAnalysisViewModel.TargetedObjects.AddRange(globalTask.GetSingleTargetMachinesForConsoleDisplay());
            patchImpactAnalysisViewModel.TargetedObjects.AddRange(globalTask.GetLdapSingleTargetMachinesForConsoleDisplay());
            // Each query is rewrapped as a TaskQuery carrying only its name, type and id. Those
            // are the fields GetTargetMachines later filters and resolves by.
            patchImpactAnalysisViewModel.TargetedQueries.AddRange(globalTask.TargetedQueries().Select(q => new TaskQuery(q.Name, q.Type, q.Id)));
        }

        private void InitControls()
        {
            InitializeTabControlWizard();
            InitTargetsControl();
            InitApplicationsView();
            InitMachinesView();
        }

        /// <summary>
        /// The control receives new lists filled from the view model. Later edits in the control
        /// change its own lists, which UpdateTargetMachines reads. The add and remove handlers are
        /// attached before InitControl runs.
        /// </summary>
        private void InitTargetsControl()
        {
            targetsControl.TargetedObjects = new List<Target>();
            targetsControl.TargetedObjects.AddRange(patchImpactAnalysisViewModel.TargetedObjects);

            targetsControl.TargetedQueries = new List<TaskQuery>();
            targetsControl.TargetedQueries.AddRange(patchImpactAnalysisViewModel.TargetedQueries);

            targetsControl.TargetedTimeZones = new List<TargetTimeZone>();
            targetsControl.TargetedTimeZones.AddRange(patchImpactAnalysisViewModel.TargetedTimeZones);

            targetsControl.OnAfterAdd += TargetsControl_OnAfterAdd;
            targetsControl.OnAfterRemove += TargetsControl_OnAfterRemove;
            targetsControl.InitControl();
        }

        /// <summary>
        /// Column keys matter. ListView_MachineItemMouseHover finds the three risk columns by these
        /// keys, so renaming a key silently turns its tooltip into plain cell text. The context
        /// menu starts empty and is rebuilt on each right-button press.
        /// </summary>
        private void InitMachinesView()
        {
            machineList.ListView.Columns.Add("MachineName", PatchResources.GetString("ColumnHeader.MachineName"), 280);
            machineList.ListView.Columns.Add("User", PatchResources.GetString("ColumnHeader.MachineOwner"), 180);
            machineList.ListView.Columns.Add("AppsWithCriticalRisk", PatchResources.GetString("ColumnHeader.Critical"), 100, HorizontalAlignment.Right);
            machineList.ListView.Columns.Add("AppsWithHighRisk", PatchResources.GetString("ColumnHeader.High"), 100, HorizontalAlignment.Right);
            machineList.ListView.Columns.Add("AppsWithMediumRisk", PatchResources.GetString("ColumnHeader.Medium"), 100, HorizontalAlignment.Right);
            machineList.SearchBar.ShowColumnFilter = false;
            machineList.SearchBar.ShowDateFilter = false;
            machineList.SearchBar.ShowFindFilter = true;
            machineList.ListView.ShowItemToolTips = true;
            machineList.ListView.DoubleClick += HandleMachineDoubleClick;
            machineList.ListView.ItemMouseHover += ListView_MachineItemMouseHover;
            machineList.ListView.ContextMenu = new ContextMenu();
            machineList.ListView.MouseDown += ListView_MouseDown;
        }

        /// <summary>
        /// The risk factor column's key is looked up by ListView_ApplicationItemMouseHover for its
        /// special tooltip. Owner drawing and the image list let that column show an image
        /// alongside its text.
        /// </summary>
        private void InitApplicationsView()
        {
            applicationList.ListView.Columns.Add("ApplicationName", PatchResources.GetString("ColumnHeader.ApplicationName"), 250, HorizontalAlignment.Left);
            applicationList.ListView.Columns.Add("RiskFactorAsImageIndexAndString", "RiskFactor", PatchResources.GetString("ColumnHeader.RiskFactor"), 80, HorizontalAlignment.Left);
            applicationList.ListView.Columns.Add("NoOfUnpatchedMachines", PatchResources.GetString("ColumnHeader.NoOfUnpatchedMachines"), 120, HorizontalAlignment.Right);
            applicationList.ListView.Columns.Add("VulIDs", PatchResources.GetString("ColumnHeader.Vulnerabilities"), 160, HorizontalAlignment.Left);
            applicationList.ListView.Columns.Add("PatchNames", PatchResources.GetString("ColumnHeader.PatchNames"), 180, HorizontalAlignment.Left);
            applicationList.ListView.ShowItemToolTips = true;
            applicationList.ListView.OwnerDraw = true;
            applicationList.ListView.SmallImageList = PatchForm.LoadViewImageList();
            applicationList.SearchBar.ShowColumnFilter = false;
            applicationList.SearchBar.ShowDateFilter = false;
            applicationList.SearchBar.ShowFindFilter = true;
            applicationList.ListView.ContextMenu = new ContextMenu();
            applicationList.ListView.ItemMouseHover += ListView_ApplicationItemMouseHover;
        }

        /// <summary>
        /// Enabled and Visible bind directly to boolean view model properties. Each Text binding
        /// has formatting on and a Format handler, and the bound property acts only as a trigger.
        /// Whenever that property is reported changed, the handler builds the text from other view
        /// model state. For example, the close button text refreshes on CanRunCalculation but is
        /// chosen from CalculationIsRunning.
        /// </summary>
        private void CreateBindings()
        {
            targetsControl.DataBindings.Add(new Binding("Enabled", patchImpactAnalysisViewModel, "CanChangeTargets", false, DataSourceUpdateMode.OnPropertyChanged));
            btnCalculateRisk.DataBindings.Add(new Binding("Enabled", patchImpactAnalysisViewModel, "CanRunCalculation", false, DataSourceUpdateMode.OnPropertyChanged));
            lblCalculationStatus.DataBindings.Add(new Binding("Visible", patchImpactAnalysisViewModel, "IsCalculationStatusVisible", false, DataSourceUpdateMode.OnPropertyChanged));
            btnSuggest.DataBindings.Add(new Binding("Enabled", patchImpactAnalysisViewModel, "CanSuggestPilotGroup", false, DataSourceUpdateMode.OnPropertyChanged));

            Binding bindingBtnClose = new Binding("Text", patchImpactAnalysisViewModel, "CanRunCalculation", true, DataSourceUpdateMode.OnPropertyChanged);
            btnAppsClose.DataBindings.Add(bindingBtnClose);
            bindingBtnClose.Format += new ConvertEventHandler(BtnCloseBinding_Format);

            Binding bindingLblRunningStatus = new Binding("Text", patchImpactAnalysisViewModel, "IsCalculationStatusVisible", true, DataSourceUpdateMode.OnPropertyChanged);
            lblCalculationStatus.DataBindings.Add(bindingLblRunningStatus);
            bindingLblRunningStatus.Format += new ConvertEventHandler(LblRunningStatusBinding_Format);

            Binding bindingLblComputeNoOfUnpatchedMachinesStatus = new Binding("Text", patchImpactAnalysisViewModel, "IsComputeNoOfUnpatchedMachinesStatusVisible", true, DataSourceUpdateMode.OnPropertyChanged);
            lblComputeNoOfUnpatchedMachinesStatus.DataBindings.Add(bindingLblComputeNoOfUnpatchedMachinesStatus);
            bindingLblComputeNoOfUnpatchedMachinesStatus.Format += new ConvertEventHandler(LblComputeNoOfUnpatchedMachinesStatusBinding_Format);

            Binding bindingSuggestPilotGroupStatus = new Binding("Text", patchImpactAnalysisViewModel, "IsSuggestPilotGroupStatusVisible", true, DataSourceUpdateMode.OnPropertyChanged);
            lblSuggestPilotGroupStatus.DataBindings.Add(bindingSuggestPilotGroupStatus);
            bindingSuggestPilotGroupStatus.Format += new ConvertEventHandler(LblSuggestPilotGroupStatusBinding_Format);

            Binding bindingBtnSuggest = new Binding("Text", patchImpactAnalysisViewModel, "CanSuggestPilotGroup", true, DataSourceUpdateMode.OnPropertyChanged);
            btnSuggest.DataBindings.Add(bindingBtnSuggest);
            bindingBtnSuggest.Format += new ConvertEventHandler(BtnSuggestBinding_Format);

            // Refreshes whenever CalculationIsRunning changes. That includes the end of a
            // calculation, when ApplicationsAtRisk has just been filled.
            Binding bindingLblNoOfImpactedApps = new Binding("Text", patchImpactAnalysisViewModel, "CalculationIsRunning", true, DataSourceUpdateMode.OnPropertyChanged);
            lblNoOfImpactedApps.DataBindings.Add(bindingLblNoOfImpactedApps);
            bindingLblNoOfImpactedApps.Format += new ConvertEventHandler(LblNoOfImpactedAppsBinding_Format);
        }

        /// <summary>
        /// With three applications at risk the label reads "3 " followed by the localized suffix.
        /// </summary>
        private void LblNoOfImpactedAppsBinding_Format(object sender, ConvertEventArgs e)
        {
            e.Value = string.Format("{0} {1}", patchImpactAnalysisViewModel.ApplicationsAtRisk.Count(), PatchResources.GetString("PatchImpactAnalysis.ApplicationsAtRiskFound"));
        }

        /// <summary>
        /// While the pilot filter is on, the button offers to show all machines again; otherwise it
        /// offers the filter.
        /// </summary>
        private void BtnSuggestBinding_Format(object sender, ConvertEventArgs e)
        {
            e.Value = patchImpactAnalysisViewModel.SuggestBestPilotMachines ? PatchResources.GetString("PatchImpactAnalysis.ShowAllMachines") : PatchResources.GetString("PatchImpactAnalysis.SuggestPilotGroupMachines");
        }

        private void LblSuggestPilotGroupStatusBinding_Format(object sender, ConvertEventArgs e)
        {
            // An empty text hides the status without changing the label's visibility.
            e.Value = patchImpactAnalysisViewModel.SuggestBestPilotMachinesRunning ? PatchResources.GetString("LabelText.Running") : string.Empty;
        }

        private void LblComputeNoOfUnpatchedMachinesStatusBinding_Format(object sender, ConvertEventArgs e)
        {
            e.Value = patchImpactAnalysisViewModel.ComputeNoOfUnpatchedMachinesRunning ? PatchResources.GetString("LabelText.CalculateUnpatchedMachines") : string.Empty;
        }

        private void LblRunningStatusBinding_Format(object sender, ConvertEventArgs e)
        {
            // Text for the status label during a run. It switches to the cancelling text once
            // OnClose sets CancellingIsRunning.
            e.Value = patchImpactAnalysisViewModel.CancellingIsRunning ? PatchResources.GetString("LabelText.Cancelling") : PatchResources.GetString("LabelText.Running");
        }

        private void BtnCloseBinding_Format(object sender, ConvertEventArgs e)
        {
            // The targets page close button doubles as Cancel while a calculation or target
            // resolution runs.
            e.Value = patchImpactAnalysisViewModel.CalculationIsRunning ? PatchResources.GetString("ButtonText.Cancel") : PatchResources.GetString("ButtonText.Close");
        }

        /// <summary>
        /// Detaches every binding so later flag changes from still-running tasks no longer update
        /// these controls while the form closes.
        /// </summary>
        private void RemoveBindings()
        {
            btnAppsClose.DataBindings.Clear();
            targetsControl.DataBindings.Clear();
            btnCalculateRisk.DataBindings.Clear();
            lblCalculationStatus.DataBindings.Clear();
            btnMachinesClose.DataBindings.Clear();
            lblSuggestPilotGroupStatus.DataBindings.Clear();
            lblComputeNoOfUnpatchedMachinesStatus.DataBindings.Clear();
            btnSuggest.DataBindings.Clear();
            lblNoOfImpactedApps.DataBindings.Clear();
        }

        /// <summary>
        /// Both target events re-resolve the full machine set rather than applying only the added
        /// or removed item.
        /// </summary>
        private async void TargetsControl_OnAfterRemove(object sender, EventArgs e)
        {
            await UpdateTargetMachines();
        }

        private async void TargetsControl_OnAfterAdd(object sender, EventArgs e)
        {
            await UpdateTargetMachines();
        }

        /// <summary>
        /// CalculationIsRunning stays true during resolution, which switches the close button to
        /// Cancel through its binding. The finally block clears the flag even if resolution throws.
        /// TargetMachines is replaced only when the set really changed, and TargetsChanged then
        /// tells btnCalculateRisk_Click whether it must recompute.
        /// </summary>
        private async Task UpdateTargetMachines()
        {
            try
            {
                patchImpactAnalysisViewModel.CalculationIsRunning = true;

                // A snapshot is taken because TargetMachines itself is cleared and refilled below.
                List<int> oldTargets = patchImpactAnalysisViewModel.TargetMachines.Select(m => m).ToList();

                // A fresh source per call, so a cancel from an earlier close does not block this
                // resolution.
                getMachinescancellationTokenSource = new CancellationTokenSource();
                List<int> newTargets = await GetTargetMachines(targetsControl.TargetedQueries, targetsControl.TargetedObjects, getMachinescancellationTokenSource.Token);
                List<int> targets = newTargets.Select(m => m).ToList();
                // Compares the lists as sets in both directions, so order and duplicates do not
                // count. Old {1,2} and new {2,1} gives false; new {1,2,3} gives true because 3 is
                // not in the old list.
                patchImpactAnalysisViewModel.TargetsChanged = targets.Except(oldTargets).Any() || oldTargets.Except(targets).Any();
                if (patchImpactAnalysisViewModel.TargetsChanged)
                {
                    patchImpactAnalysisViewModel.TargetMachines.Clear();
                    patchImpactAnalysisViewModel.TargetMachines.AddRange(newTargets);
                }
            }
            finally
            {
                patchImpactAnalysisViewModel.CalculationIsRunning = false;
            }
        }

        /// <summary>
        /// Runs on a pool thread and starts one inner task per query of type 1 and per device group
        /// of type 3, plus one task for all type 401 scopes together. Each inner task holds
        /// machinesLock for its whole API call, so the calls run one at a time and the shared list
        /// is never written concurrently. If any inner task fails or is cancelled, WaitAll throws
        /// and the result becomes empty. The outer task is cancelled instead if the token fires
        /// before it starts.
        /// </summary>
        private async Task<List<int>> GetTargetMachines(List<TaskQuery> queries, List<Target> targets, CancellationToken token)
        {
            List<int> targetMachines = await Task.Factory.StartNew(() =>
            {
                APMAPI apm = new APMAPI();
                List<int> machines = new List<int>();
                List<Task> tasks = new List<Task>();

                // Handle queries
                foreach (TaskQuery query in queries.Where(q => 1 == q.Type))
                {
                    tasks.Add(Task.Factory.StartNew(() =>
                    {
                        lock (machinesLock)
                        {
                            int[] machinesFromApi;
                            apm.GetMachines(query.Id, out machinesFromApi);
                            // A null or empty result adds nothing, so an empty query contributes
                            // no machines.
                            if ((machinesFromApi != null) && machinesFromApi.Any())
                            {
                                machines.AddRange(machinesFromApi);
                            }
                        }
                    }, token));
                }

                // Handle query Device Groups
                foreach (TaskQuery query in queries.Where(q => 3 == q.Type))
                {
                    tasks.Add(Task.Factory.StartNew(() =>
                    {
                        lock (machinesLock)
                        {
                            int[] machinesFromApi;
                            apm.GetDeviceGroupMachines(query.Id, out machinesFromApi);
                            if ((machinesFromApi != null) && machinesFromApi.Any())
                            {
                                machines.AddRange(machinesFromApi);
                            }
                        }
                    }, token));
                }

                // Handle Scopes
                List<int> scopes = queries.Where(q => 401 == q.Type).Select(t => t.Id).ToList();
                // All scope ids are passed to the risk engine in one call rather than one task per
                // scope.
                if (scopes.Any())
                {
                    tasks.Add(Task.Factory.StartNew(() =>
                    {
                        lock (machinesLock)
                        {
                            List<int> machinesFromScopes = RiskEngine.GetComputerIdnsFromScopes(scopes);
                            if ((machinesFromScopes != null) && machinesFromScopes.Any())
                            {
                                machines.AddRange(machinesFromScopes);
                            }
                        }
                    }, token));
                }

                // Add directly picked machines
                lock (machinesLock)
                {
                    // Only TargetMachine entries contribute ids here; other target kinds among the
                    // picked objects are ignored.
                    machines.AddRange(targets.OfType<TargetMachine>().Select(t => t.Id));
                }

                try
                {
                    // Blocks this pool thread until every inner task finishes, so the list is
                    // complete before de-duplication.
                    Task.WaitAll(tasks.ToArray());
                }
                catch (AggregateException)
                {
                    // Any failure empties the whole result instead of keeping partial machines,
                    // and the cancelling status is cleared.
                    machines.Clear();
                    patchImpactAnalysisViewModel.CancellingIsRunning = false;
                }

                // Remove duplicates
                machines = machines.Distinct().ToList();

                return machines;
            }, token);

            return targetMachines;
        }

        /// <summary>
        /// Rebuilt on each right-button press, so the menu reflects the row under the pointer and
        /// the current selection.
        /// </summary>
        private void ListView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                machineList.ListView.ContextMenu = CreateMachineContextMenu();
            }
        }

        /// <summary>
        /// Reuses the list's existing menu object and clears its items. The menu stays empty when
        /// the pointer is not over a row.
        /// </summary>
        private ContextMenu CreateMachineContextMenu()
        {
            ContextMenu contextMenu = machineList.ListView.ContextMenu;
            contextMenu.MenuItems.Clear();
            Point pt = machineList.ListView.PointToClient(Control.MousePosition);
            ListViewHitTestInfo info = machineList.ListView.HitTest(pt);

            if ((info != null) && (info.Item != null))
            {
                // Show patches
                if (machineList.ListView.SelectedItems_VirtualOrNot.Count == 1)
                {
                    contextMenu.MenuItems.Add(PatchResources.GetString("BestPilotGroupMenuItem.ShowPatches"), HandleShowPatchesClick);
                }

                // Repair job
                if (machineList.ListView.SelectedItems_VirtualOrNot.Any() && PatchForm.HasPatchDeployRight)
                {
                    contextMenu.MenuItems.Add(PatchResources.GetString("BestPilotGroupMenuItem.CreateRepairTask"), HandleCreateRepairTaskClick);
                }
            }

            return contextMenu;
        }

        /// <summary>
        /// Collects each distinct machine id from the selected rows. The cast expects every
        /// selected row's node to be a MachineAtRiskListNode. All of the view model's
        /// vulnerabilities go to the repair task, not only those found on the chosen machines.
        /// </summary>
        private void HandleCreateRepairTaskClick(object sender, EventArgs e)
        {
            List<int> targets = new List<int>();
            foreach (var selectedItem in machineList.ListView.SelectedItems_VirtualOrNot.Select(i => i.TreeNode).Cast<MachineAtRiskListNode>())
            {
                if (!targets.Contains(selectedItem.TargetMachineId))
                {
                    targets.Add(selectedItem.TargetMachineId);
                }
            }

            ScheduleRepairHelper.ScheduleRepairWithDefaultTargets(new ArrayList(patchImpactAnalysisViewModel.Vulnerabilities), targets);
        }

        /// <summary>
        /// Uses the first selected row; the menu item exists only when exactly one row is selected.
        /// </summary>
        private void HandleShowPatchesClick(object sender, EventArgs e)
        {
            ShowRelatedPatchesForm(machineList.ListView.SelectedItems_VirtualOrNot.FirstOrDefault().TreeNode as MachineAtRiskListNode);
        }

        /// <summary>
        /// Finds the column under the pointer from the hit sub-item's index. The three risk count
        /// columns show the node's tooltip for that risk level, and other columns show the cell
        /// text so truncated values can be read. If the pointer is not over a sub-item, IndexOf
        /// yields -1, no branch sets text, and an empty tooltip is shown.
        /// </summary>
        private void ListView_MachineItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            Point pt = machineList.ListView.PointToClient(Control.MousePosition);
            ListViewHitTestInfo info = machineList.ListView.HitTest(pt);
            string toolTipText = string.Empty;
            if ((info != null) && (info.Item != null))
            {
                if (info.Item.SubItems != null)
                {
                    int i = info.Item.SubItems.IndexOf(info.SubItem);
                    if (i == machineList.ListView.Columns["AppsWithCriticalRisk"].Index)
                    {
                        // A row that is not a WinConsoleListViewItem ends the handler with no
                        // tooltip at all.
                        WinConsoleListViewItem selectedItem = e.Item as WinConsoleListViewItem;
                        if (selectedItem == null)
                        {
                            return;
                        }

                        MachineAtRiskListNode machineAtRiskListNode = selectedItem.TreeNode as MachineAtRiskListNode;
                        if (machineAtRiskListNode != null)
                        {
                            toolTipText = machineAtRiskListNode.AppsWithCriticalRiskTooltip;
                        }
                    }
                    else if (i == machineList.ListView.Columns["AppsWithHighRisk"].Index)
                    {
                        WinConsoleListViewItem selectedItem = e.Item as WinConsoleListViewItem;
                        if (selectedItem == null)
                        {
                            return;
                        }

                        MachineAtRiskListNode machineAtRiskListNode = selectedItem.TreeNode as MachineAtRiskListNode;
                        if (machineAtRiskListNode != null)
                        {
                            toolTipText = machineAtRiskListNode.AppsWithHighRiskTooltip;
                        }
                    }
                    else if (i == machineList.ListView.Columns["AppsWithMediumRisk"].Index)
                    {
                        WinConsoleListViewItem selectedItem = e.Item as WinConsoleListViewItem;
                        if (selectedItem == null)
                        {
                            return;
                        }

                        MachineAtRiskListNode machineAtRiskListNode = selectedItem.TreeNode as MachineAtRiskListNode;
                        if (machineAtRiskListNode != null)
                        {
                            toolTipText = machineAtRiskListNode.AppsWithMediumRiskTooltip;
                        }
                    }
                    else if (info.SubItem != null)
                    {
                        toolTipText = info.SubItem.Text;
                    }
                }
            }

            if ((info != null) && (info.Item != null))
            {
                // The tooltip appears at the pointer for 2000 ms, even when its text is empty.
                toolTip.Show(toolTipText, info.Item.ListView, pt.X, pt.Y, 2000);
            }
        }

        /// <summary>
        /// Same scheme as the machine list, except that only the risk factor column has a special
        /// tooltip text.
        /// </summary>
        private void ListView_ApplicationItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            Point pt = applicationList.ListView.PointToClient(Control.MousePosition);
            ListViewHitTestInfo info = applicationList.ListView.HitTest(pt);
            string toolTipText = string.Empty;
            if ((info != null) && (info.Item != null))
            {
                if (info.Item.SubItems != null)
                {
                    int i = info.Item.SubItems.IndexOf(info.SubItem);
                    if (i == applicationList.ListView.Columns["RiskFactorAsImageIndexAndString"].Index)
                    {
                        WinConsoleListViewItem selectedItem = e.Item as WinConsoleListViewItem;
                        if (selectedItem == null)
                        {
                            return;
                        }

                        ApplicationAtRiskListNode applicationAtRiskListNode = selectedItem.TreeNode as ApplicationAtRiskListNode;
                        if (applicationAtRiskListNode != null)
                        {
                            toolTipText = applicationAtRiskListNode.RiskFactorTooltip;
                        }
                    }
                    else if (info.SubItem != null)
                    {
                        toolTipText = info.SubItem.Text;
                    }
                }
            }

            if ((info != null) && (info.Item != null))
            {
                toolTip.Show(toolTipText, info.Item.ListView, pt.X, pt.Y, 2000);
            }
        }

        /// <summary>
        /// Loads both result lists from the current view model state without waiting for them, so
        /// the form shows while they fill. Telemetry records the vulnerability count, and a
        /// telemetry failure is only written to the rolling log.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lblCalculationStatus.ForeColor = Color.Red;
            lblSuggestPilotGroupStatus.ForeColor = Color.Red;
            lblComputeNoOfUnpatchedMachinesStatus.ForeColor = Color.Red;
            RefreshApplicationsView();
            RefreshMachinesView();

            try
            {
                Telemetry.TrackEvent(Telemetry.Component.WinConsole, Telemetry.Functionality.PatchPredictivePatching, Telemetry.FunctionalityAction.Opened, new Dictionary<string, string>
                {
                    {"Number of vulnerabilities selected", patchImpactAnalysisViewModel.Vulnerabilities.Count().ToString() }
                });
            }
            catch
            {
                RollingLog.Log("PatchImpactAnalysisForm: Telemetry could not track OnLoad event");
            }
        }

        /// <summary>
        /// Detaches handlers and bindings, then cancels both sources, so pending resolution or
        /// calculation stops and no handler runs against a closing form.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            machineList.ListView.DoubleClick -= HandleMachineDoubleClick;
            targetsControl.OnAfterAdd -= TargetsControl_OnAfterAdd;
            targetsControl.OnAfterRemove -= TargetsControl_OnAfterRemove;
            applicationList.ListView.ItemMouseHover -= ListView_ApplicationItemMouseHover;
            machineList.ListView.ItemMouseHover -= ListView_MachineItemMouseHover;
            machineList.ListView.MouseDown -= ListView_MouseDown;
            RemoveBindings();
            getMachinescancellationTokenSource.Cancel();
            computeRiskcancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Serves both close buttons. While a calculation runs it acts as Cancel: it marks
        /// cancelling, clears the running flag and leaves the form open. Otherwise it closes the
        /// form. Both paths cancel the token sources, so the next Calculate click recomputes. The
        /// telemetry value is "Yes" when no machines at risk exist yet.
        /// </summary>
        private void OnClose()
        {
            if (patchImpactAnalysisViewModel.CalculationIsRunning)
            {
                patchImpactAnalysisViewModel.CancellingIsRunning = true;
                patchImpactAnalysisViewModel.CalculationIsRunning = false;

                try
                {
                    Telemetry.TrackEvent(Telemetry.Component.WinConsole, Telemetry.Functionality.PatchPredictivePatching, Telemetry.FunctionalityAction.Opened, new Dictionary<string, string>
                    {
                        {"User canceled the calculation", patchImpactAnalysisViewModel.MachinesAtRisk.Any() ? "No" : "Yes"}
                    });
                }
                catch
                {
                    RollingLog.Log("PatchImpactAnalysisForm: Telemetry could not track OnClose event");
                }
            }
            else
            {
                try
                {
                    Telemetry.TrackEvent(Telemetry.Component.WinConsole, Telemetry.Functionality.PatchPredictivePatching, Telemetry.FunctionalityAction.Opened, new Dictionary<string, string>
                    {
                        {"User closed the window before running the calculation", patchImpactAnalysisViewModel.MachinesAtRisk.Any() ? "No" : "Yes"}
                    });
                }
                catch
                {
                    RollingLog.Log("PatchImpactAnalysisForm: Telemetry could not track OnClose event");
                }
                Close();
            }

            getMachinescancellationTokenSource.Cancel();
            computeRiskcancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Awaits the view model's visible applications with the compute token. The new list is
        /// swapped in as the DataSource between BeginUpdate and EndUpdate, so the list repaints
        /// once. On any exception, including cancellation, the list keeps its previous data.
        /// </summary>
        private async Task RefreshApplicationsView()
        {
            try
            {
                List<ApplicationAtRiskListNode> applicationsAtRisk = await patchImpactAnalysisViewModel.GetApplicationsAtRiskVisible(computeRiskcancellationTokenSource.Token);
                lock (applicationListLock)
                {
                    applicationList.ListView.BeginUpdate();
                    applicationList.ListView.DataSource = applicationsAtRisk;
                    applicationList.ListView.EndUpdate();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The view model decides which machines are visible. btnSuggest_Click toggles its pilot
        /// filter before calling this through OnFilterMachines.
        /// </summary>
        private async Task RefreshMachinesView()
        {
            try
            {
                List<MachineAtRiskListNode> machinesAtRisk = await patchImpactAnalysisViewModel.GetMachinesAtRiskVisible(computeRiskcancellationTokenSource.Token);
                lock (machineListLock)
                {
                    machineList.ListView.BeginUpdate();
                    machineList.ListView.DataSource = machinesAtRisk;
                    machineList.ListView.EndUpdate();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the patches dialog only when the first selected row holds a machine node.
        /// </summary>
        private void HandleMachineDoubleClick(object sender, EventArgs e)
        {
            WinConsoleListViewItem selectedItem = machineList.ListView.SelectedItems_VirtualOrNot.FirstOrDefault();
            if ((selectedItem != null) && (selectedItem.TreeNode is MachineAtRiskListNode))
                ShowRelatedPatchesForm(selectedItem.TreeNode as MachineAtRiskListNode);
        }

        /// <summary>
        /// Shows the patches of that machine's MachineAtRisk as a modal dialog centred on its
        /// parent and returns the dialog result.
        /// </summary>
        public static DialogResult ShowRelatedPatchesForm(MachineAtRiskListNode machineAtRiskListNode)
        {
            MachinePatchesView machinePatchesView = new MachinePatchesView(machineAtRiskListNode.MachineAtRisk);
            machinePatchesView.StartPosition = FormStartPosition.CenterParent;
            return machinePatchesView.ShowDialog();
        }

        /// <summary>
        /// Recomputes only when the targets changed since the last run or the last run was
        /// cancelled; otherwise it jumps straight to the earlier results. For example, with
        /// unchanged targets after a finished run, TargetsChanged is false and the source is not
        /// cancelled, so only the pages switch. Telemetry runs afterwards in both cases.
        /// </summary>
        private async void btnCalculateRisk_Click(object sender, EventArgs e)
        {
            if (patchImpactAnalysisViewModel.TargetsChanged || computeRiskcancellationTokenSource.IsCancellationRequested)
            {
                patchImpactAnalysisViewModel.MachinesAtRisk.Clear();
                patchImpactAnalysisViewModel.ApplicationsAtRisk.Clear();

                // Cancels any earlier run still holding the old source before a new source
                // replaces it.
                if (computeRiskcancellationTokenSource != null && !computeRiskcancellationTokenSource.IsCancellationRequested)
                {
                    computeRiskcancellationTokenSource.Cancel();
                }

                computeRiskcancellationTokenSource = new CancellationTokenSource();
                CancellationToken token = computeRiskcancellationTokenSource.Token;

                try
                {
                    // The completion handler runs only if the token is still live; a cancel makes
                    // this await throw, and that is caught below.
                    await OnCalculate(token).ContinueWith(CalculationComplete, token);
                }
                catch (OperationCanceledException)
                {
                }

                // The local token reflects a cancel from OnClose during the run. In that case the
                // wizard stays on the targets page.
                if (!token.IsCancellationRequested)
                {
                    await RefreshApplicationsView();
                    await RefreshMachinesView();
                    tabControlViews.SelectedTab = tabPageMachinesAtRiskView;
                    tabControlWizard.SelectedTab = tabPageViews;
                }
            }
            else
            {
                tabControlViews.SelectedTab = tabPageMachinesAtRiskView;
                tabControlWizard.SelectedTab = tabPageViews;
            }

            try
            {
                // Sends the counts on a pool thread using the current compute token. A cancelled
                // token or a telemetry failure ends in the catch, which logs it.
                await Task.Factory.StartNew(() =>
                {
                    Telemetry.TrackEvent(Telemetry.Component.WinConsole, Telemetry.Functionality.PatchPredictivePatchingMachines, Telemetry.FunctionalityAction.Refreshed, new Dictionary<string, string>
                    {
                        {"Number of targets selected", patchImpactAnalysisViewModel.TargetMachines.Count().ToString() },
                        {"Number of applications at risk", patchImpactAnalysisViewModel.ApplicationsAtRisk.Count().ToString() },
                        {"Number of machines with Critical risk", patchImpactAnalysisViewModel.MachinesAtRisk.Count(m => m.AppsWithCriticalRisk > 0).ToString() },
                        {"Number of machines with High risk", patchImpactAnalysisViewModel.MachinesAtRisk.Count(m => m.AppsWithHighRisk > 0).ToString() },
                        {"Number of machines with Medium risk", patchImpactAnalysisViewModel.MachinesAtRisk.Count(m => m.AppsWithMediumRisk > 0).ToString() },
                        {"Number of applications with Critical risk", patchImpactAnalysisViewModel.ApplicationsAtRisk.Count(a => a.RiskFactor == ApplicationAtRisk.RiskProbabilityFactor.Critical).ToString() },
                        {"Number of applications with High risk", patchImpactAnalysisViewModel.ApplicationsAtRisk.Count(a => a.RiskFactor == ApplicationAtRisk.RiskProbabilityFactor.High).ToString() },
                        {"Number of applications with Medium risk", patchImpactAnalysisViewModel.ApplicationsAtRisk.Count(a => a.RiskFactor == ApplicationAtRisk.RiskProbabilityFactor.Medium).ToString() },
                        {"Number of applications with Unknown risk", patchImpactAnalysisViewModel.ApplicationsAtRisk.Count(a => a.RiskFactor == ApplicationAtRisk.RiskProbabilityFactor.Unknown).ToString() }
                    });
                }, computeRiskcancellationTokenSource.Token);
            }
            catch
            {
                RollingLog.Log("PatchImpactAnalysisForm: Telemetry could not track Calculate Risk event");
            }
        }

        /// <summary>
        /// Runs once OnCalculate's task completes, whether or not it failed. Clearing
        /// TargetsChanged makes the next click reuse these results.
        /// </summary>
        private void CalculationComplete(Task task)
        {
            patchImpactAnalysisViewModel.CalculationIsRunning = false;
            patchImpactAnalysisViewModel.TargetsChanged = false;
        }

        /// <summary>
        /// Turns the pilot filter off so fresh results show every machine. The risk engine then
        /// returns machines at risk for the vulnerabilities' data and the target ids. The
        /// unpatched-machine count starts afterwards without being awaited. A cancel clears the
        /// cancelling and counting flags.
        /// </summary>
        private async Task OnCalculate(CancellationToken token)
        {
            try
            {
                patchImpactAnalysisViewModel.CalculationIsRunning = true;
                patchImpactAnalysisViewModel.SuggestBestPilotMachines = false;
                List<MachineAtRisk> machinesAtRisk = await RiskEngine.GetMachinesAtRisk(patchImpactAnalysisViewModel.Vulnerabilities.Select(v => v._data).ToList(), patchImpactAnalysisViewModel.TargetMachines, token);
                // Each machine node gets the matching target id; FirstOrDefault yields 0 when the
                // machine id is not among the targets.
                machinesAtRisk.ForEach(p => patchImpactAnalysisViewModel.MachinesAtRisk.Add(new MachineAtRiskListNode(p, patchImpactAnalysisViewModel.TargetMachines.FirstOrDefault(m => m == p.MachineId))));

                IEnumerable<ApplicationAtRisk> applicationsAtRisk = machinesAtRisk.SelectMany(p => p.AppsAtRisk);
                // Flattens the applications of all machines and keeps one entry per application
                // name: the one with the largest RiskFactor value. If the same name appears with
                // two risk values, the node holds the higher one.
                applicationsAtRisk.GroupBy(a => a.ApplicationName).ForEach(g => patchImpactAnalysisViewModel.ApplicationsAtRisk.Add(new ApplicationAtRiskListNode(g.ToList().OrderByDescending(a => a.RiskFactor).First())));

                patchImpactAnalysisViewModel.ComputeNoOfUnpatchedMachinesRunning = true;
                // The count continues after OnCalculate returns. Its completion handler is skipped
                // if the token is cancelled first.
                computeNoOfUnpatchedMachinesTask = RiskEngine.ComputeNoOfUnpatchedMachines(machinesAtRisk, token).ContinueWith(ComputeNoOfUnpatchedMachinesCompleted, token);
            }
            catch (OperationCanceledException)
            {
                patchImpactAnalysisViewModel.CancellingIsRunning = false;
                patchImpactAnalysisViewModel.ComputeNoOfUnpatchedMachinesRunning = false;
            }
        }

        /// <summary>
        /// Clears the counting status and reloads the application list so the unpatched machine
        /// column shows the computed counts.
        /// </summary>
        private async void ComputeNoOfUnpatchedMachinesCompleted(Task task)
        {
            patchImpactAnalysisViewModel.ComputeNoOfUnpatchedMachinesRunning = false;
            await RefreshApplicationsView();
        }

        /// <summary>
        /// Toggles the pilot filter, shows the running status while the machine list reloads, then
        /// records how many machines remain visible.
        /// </summary>
        private async void btnSuggest_Click(object sender, EventArgs e)
        {
            patchImpactAnalysisViewModel.SuggestBestPilotMachines = !patchImpactAnalysisViewModel.SuggestBestPilotMachines;
            patchImpactAnalysisViewModel.SuggestBestPilotMachinesRunning = true;
            await OnFilterMachines();
            patchImpactAnalysisViewModel.SuggestBestPilotMachinesRunning = false;

            try
            {
                await Task.Factory.StartNew(() =>
                {
                    Telemetry.TrackEvent(Telemetry.Component.WinConsole, Telemetry.Functionality.PatchPredictivePatchingMachines, Telemetry.FunctionalityAction.StateChanged, new Dictionary<string, string>
                    {
                        {"Size of recommended pilot group", patchImpactAnalysisViewModel.GetMachinesAtRiskVisibleCount().ToString() }
                    });
                }, computeRiskcancellationTokenSource.Token);
            }
            catch
            {
                RollingLog.Log("PatchImpactAnalysisForm: Telemetry could not track Calculate Risk event");
            }
        }

        private async Task OnFilterMachines()
        {
            await RefreshMachinesView();
        }

        /// <summary>
        /// Returns to the targets page; the current results stay in place for the next forward
        /// move.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            tabControlWizard.SelectedTab = tabPageTargets;
        }

        private void btnAppsClose_Click(object sender, EventArgs e)
        {
            OnClose();
        }

        private void btnAppsHelp_Click(object sender, EventArgs e)
        {
            OnHelp();
        }

        /// <summary>
        /// Both help buttons open the same help topic.
        /// </summary>
        private void OnHelp()
        {
            HelpApi.Help.ShowHelp(HelpIDs.PatchManagement_PredictivePatching_ConsoleForm);
        }

        private void btnMachinesHelp_Click(object sender, EventArgs e)
        {
            OnHelp();
        }

        private void BtnMachinesClose_Click(object sender, EventArgs e)
        {
            OnClose();
        }

        /// <summary>
        /// Records the selected result view; the machines tab maps to one functionality and any
        /// other tab to the other.
        /// </summary>
        private void TabControlViews_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                Telemetry.TrackEvent(Telemetry.Component.WinConsole, e.TabPage == tabPageMachinesAtRiskView ? Telemetry.Functionality.PatchPredictivePatchingMachines : Telemetry.Functionality.PatchPredictivePatchingUnique, Telemetry.FunctionalityAction.ViewChanged, null);
            }
            catch
            {
                RollingLog.Log("PatchImpactAnalysisForm: Telemetry could not track Selected tab event");
            }
        }

        /// <summary>
        /// Releases the designer container, which owns the tooltip, before the base form disposes
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the wizard holds a targets page and a results page, and the results
        /// page holds the machines and applications tabs. Most sizes and texts come from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PatchImpactAnalysisForm));
            tabControlViews = new TabControl();
            tabPageMachinesAtRiskView = new TabPage();
            tlpMachines = new TableLayoutPanel();
            machineList = new SearchableListView();
            tlpSuggestPilotGroup = new TableLayoutPanel();
            btnSuggest = new Button();
            lblSuggestPilotGroupStatus = new Label();
            tabPageAppsAtRiskView = new TabPage();
            tlpApplications = new TableLayoutPanel();
            applicationList = new SearchableListView();
            tlpNoOfImpactedApps = new TableLayoutPanel();
            lblComputeNoOfUnpatchedMachinesStatus = new Label();
            tlpViewsButtons = new TableLayoutPanel();
            btnBack = new Button();
            btnMachinesClose = new Button();
            btnMachinesHelp = new Button();
            pnlViewsLine = new Panel();
            tlpViews = new TableLayoutPanel();
            tabControlWizard = new TabControl();
            tabPageTargets = new TabPage();
            tlpTargets = new TableLayoutPanel();
            pnlTargetsLine = new Panel();
            tlpTargetsButtons = new TableLayoutPanel();
            btnCalculateRisk = new Button();
            btnAppsClose = new Button();
            btnAppsHelp = new Button();
            lblCalculationStatus = new Label();
            targetsControl = new TargetsControl();
            tabPageViews = new TabPage();
            toolTip = new ToolTip(components);
            lblNoOfImpactedApps = new Label();
            tabControlViews.SuspendLayout();
            tabPageMachinesAtRiskView.SuspendLayout();
            tlpMachines.SuspendLayout();
            tlpSuggestPilotGroup.SuspendLayout();
            tabPageAppsAtRiskView.SuspendLayout();
            tlpApplications.SuspendLayout();
            tlpNoOfImpactedApps.SuspendLayout();
            tlpViewsButtons.SuspendLayout();
            tlpViews.SuspendLayout();
            tabControlWizard.SuspendLayout();
            tabPageTargets.SuspendLayout();
            tlpTargets.SuspendLayout();
            tlpTargetsButtons.SuspendLayout();
            tabPageViews.SuspendLayout();
            SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            resources.ApplyResources(closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(minimizeButton, "minimizeButton");
            // 
            // tabControlViews
            // 
            tabControlViews.Controls.Add(tabPageMachinesAtRiskView);
            tabControlViews.Controls.Add(tabPageAppsAtRiskView);
            resources.ApplyResources(tabControlViews, "tabControlViews");
            tabControlViews.Name = "tabControlViews";
            tabControlViews.SelectedIndex = 0;
            tabControlViews.Selected += new TabControlEventHandler(TabControlViews_Selected);
            // 
            // tabPageMachinesAtRiskView
            // 
            tabPageMachinesAtRiskView.Controls.Add(tlpMachines);
            resources.ApplyResources(tabPageMachinesAtRiskView, "tabPageMachinesAtRiskView");
            tabPageMachinesAtRiskView.Name = "tabPageMachinesAtRiskView";
            tabPageMachinesAtRiskView.UseVisualStyleBackColor = true;
            // 
            // tlpMachines
            // 
            tlpMachines.Controls.Add(machineList, 0, 0);
            tlpMachines.Controls.Add(tlpSuggestPilotGroup, 0, 1);
            resources.ApplyResources(tlpMachines, "tlpMachines");
            tlpMachines.Name = "tlpMachines";
            // 
            // machineList
            // 
            resources.ApplyResources(machineList, "machineList");
            machineList.Name = "machineList";
            // 
            // tlpSuggestPilotGroup
            // 
            resources.ApplyResources(tlpSuggestPilotGroup, "tlpSuggestPilotGroup");
            tlpSuggestPilotGroup.Controls.Add(btnSuggest, 1, 0);
            tlpSuggestPilotGroup.Controls.Add(lblSuggestPilotGroupStatus, 0, 0);
            tlpSuggestPilotGroup.Name = "tlpSuggestPilotGroup";
            // 
            // btnSuggest
            // 
            resources.ApplyResources(btnSuggest, "btnSuggest");
            btnSuggest.Name = "btnSuggest";
            btnSuggest.UseVisualStyleBackColor = true;
            btnSuggest.Click += new EventHandler(btnSuggest_Click);
            // 
            // lblSuggestPilotGroupStatus
            // 
            resources.ApplyResources(lblSuggestPilotGroupStatus, "lblSuggestPilotGroupStatus");
            lblSuggestPilotGroupStatus.ForeColor = Color.Red;
            lblSuggestPilotGroupStatus.Name = "lblSuggestPilotGroupStatus";
            // 
            // tabPageAppsAtRiskView
            // 
            tabPageAppsAtRiskView.Controls.Add(tlpApplications);
            resources.ApplyResources(tabPageAppsAtRiskView, "tabPageAppsAtRiskView");
            tabPageAppsAtRiskView.Name = "tabPageAppsAtRiskView";
            tabPageAppsAtRiskView.UseVisualStyleBackColor = true;
            // 
            // tlpApplications
            // 
            resources.ApplyResources(tlpApplications, "tlpApplications");
            tlpApplications.Controls.Add(applicationList, 0, 0);
            tlpApplications.Controls.Add(tlpNoOfImpactedApps, 0, 1);
            tlpApplications.Name = "tlpApplications";
            // 
            // applicationList
            // 
            resources.ApplyResources(applicationList, "applicationList");
            applicationList.Name = "applicationList";
            // 
            // tlpNoOfImpactedApps
            // 
            resources.ApplyResources(tlpNoOfImpactedApps, "tlpNoOfImpactedApps");
            tlpNoOfImpactedApps.Controls.Add(lblComputeNoOfUnpatchedMachinesStatus, 2, 0);
            tlpNoOfImpactedApps.Controls.Add(lblNoOfImpactedApps, 0, 0);
            tlpNoOfImpactedApps.Name = "tlpNoOfImpactedApps";
            // 
            // lblComputeNoOfUnpatchedMachinesStatus
            // 
            resources.ApplyResources(lblComputeNoOfUnpatchedMachinesStatus, "lblComputeNoOfUnpatchedMachinesStatus");
            lblComputeNoOfUnpatchedMachinesStatus.Name = "lblComputeNoOfUnpatchedMachinesStatus";
            // 
            // tlpViewsButtons
            // 
            resources.ApplyResources(tlpViewsButtons, "tlpViewsButtons");
            tlpViewsButtons.Controls.Add(btnBack, 0, 0);
            tlpViewsButtons.Controls.Add(btnMachinesClose, 1, 0);
            tlpViewsButtons.Controls.Add(btnMachinesHelp, 1, 0);
            tlpViewsButtons.Name = "tlpViewsButtons";
            // 
            // btnBack
            // 
            resources.ApplyResources(btnBack, "btnBack");
            btnBack.Name = "btnBack";
            btnBack.UseVisualStyleBackColor = true;
            btnBack.Click += new EventHandler(btnBack_Click);
            // 
            // btnMachinesClose
            // 
            resources.ApplyResources(btnMachinesClose, "btnMachinesClose");
            btnMachinesClose.Name = "btnMachinesClose";
            btnMachinesClose.UseVisualStyleBackColor = true;
            btnMachinesClose.Click += new EventHandler(BtnMachinesClose_Click);
            // 
            // btnMachinesHelp
            // 
            resources.ApplyResources(btnMachinesHelp, "btnMachinesHelp");
            btnMachinesHelp.Name = "btnMachinesHelp";
            btnMachinesHelp.UseVisualStyleBackColor = true;
            btnMachinesHelp.Click += new EventHandler(btnMachinesHelp_Click);
            // 
            // pnlViewsLine
            // 
            pnlViewsLine.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(pnlViewsLine, "pnlViewsLine");
            pnlViewsLine.Name = "pnlViewsLine";
            // 
            // tlpViews
            // 
            resources.ApplyResources(tlpViews, "tlpViews");
            tlpViews.Controls.Add(pnlViewsLine, 0, 1);
            tlpViews.Controls.Add(tlpViewsButtons, 0, 2);
            tlpViews.Controls.Add(tabControlViews, 0, 0);
            tlpViews.Name = "tlpViews";
            // 
            // tabControlWizard
            // 
            resources.ApplyResources(tabControlWizard, "tabControlWizard");
            tabControlWizard.Controls.Add(tabPageTargets);
            tabControlWizard.Controls.Add(tabPageViews);
            tabControlWizard.Name = "tabControlWizard";
            tabControlWizard.SelectedIndex = 0;
            tabControlWizard.SizeMode = TabSizeMode.Fixed;
            // 
            // tabPageTargets
            // 
            tabPageTargets.Controls.Add(tlpTargets);
            resources.ApplyResources(tabPageTargets, "tabPageTargets");
            tabPageTargets.Name = "tabPageTargets";
            tabPageTargets.UseVisualStyleBackColor = true;
            // 
            // tlpTargets
            // 
            resources.ApplyResources(tlpTargets, "tlpTargets");
            tlpTargets.Controls.Add(pnlTargetsLine, 0, 1);
            tlpTargets.Controls.Add(tlpTargetsButtons, 0, 2);
            tlpTargets.Controls.Add(targetsControl, 0, 0);
            tlpTargets.Name = "tlpTargets";
            // 
            // pnlTargetsLine
            // 
            pnlTargetsLine.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(pnlTargetsLine, "pnlTargetsLine");
            pnlTargetsLine.Name = "pnlTargetsLine";
            // 
            // tlpTargetsButtons
            // 
            resources.ApplyResources(tlpTargetsButtons, "tlpTargetsButtons");
            tlpTargetsButtons.Controls.Add(btnCalculateRisk, 3, 0);
            tlpTargetsButtons.Controls.Add(btnAppsClose, 1, 0);
            tlpTargetsButtons.Controls.Add(btnAppsHelp, 0, 0);
            tlpTargetsButtons.Controls.Add(lblCalculationStatus, 2, 0);
            tlpTargetsButtons.Name = "tlpTargetsButtons";
            // 
            // btnCalculateRisk
            // 
            resources.ApplyResources(btnCalculateRisk, "btnCalculateRisk");
            btnCalculateRisk.Name = "btnCalculateRisk";
            btnCalculateRisk.UseVisualStyleBackColor = true;
            btnCalculateRisk.Click += new EventHandler(btnCalculateRisk_Click);
            // 
            // btnAppsClose
            // 
            resources.ApplyResources(btnAppsClose, "btnAppsClose");
            btnAppsClose.Name = "btnAppsClose";
            btnAppsClose.UseVisualStyleBackColor = true;
            btnAppsClose.Click += new EventHandler(btnAppsClose_Click);
            // 
            // btnAppsHelp
            // 
            resources.ApplyResources(btnAppsHelp, "btnAppsHelp");
            btnAppsHelp.Name = "btnAppsHelp";
            btnAppsHelp.UseVisualStyleBackColor = true;
            btnAppsHelp.Click += new EventHandler(btnAppsHelp_Click);
            // 
            // lblCalculationStatus
            // 
            lblCalculationStatus.AutoEllipsis = true;
            resources.ApplyResources(lblCalculationStatus, "lblCalculationStatus");
            lblCalculationStatus.ForeColor = Color.Red;
            lblCalculationStatus.Name = "lblCalculationStatus";
            // 
            // targetsControl
            // 
            targetsControl.AllowWOL = false;
            resources.ApplyResources(targetsControl, "targetsControl");
            targetsControl.Name = "targetsControl";
            targetsControl.TargetedObjects = null;
            targetsControl.TargetedQueries = null;
            targetsControl.TargetedTimeZones = null;
            targetsControl.WOLEnabled = false;
            // 
            // tabPageViews
            // 
            tabPageViews.Controls.Add(tlpViews);
            resources.ApplyResources(tabPageViews, "tabPageViews");
            tabPageViews.Name = "tabPageViews";
            tabPageViews.UseVisualStyleBackColor = true;
            // 
            // lblNoOfImpactedApps
            // 
            resources.ApplyResources(lblNoOfImpactedApps, "lblNoOfImpactedApps");
            lblNoOfImpactedApps.Name = "lblNoOfImpactedApps";
            // 
            // PatchImpactAnalysisForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControlWizard);
            ForeColor = Color.White;
            Name = "PatchImpactAnalysisForm";
            Controls.SetChildIndex(maximizeButton, 0);
            Controls.SetChildIndex(closeButton, 0);
            Controls.SetChildIndex(minimizeButton, 0);
            Controls.SetChildIndex(tabControlWizard, 0);
            tabControlViews.ResumeLayout(false);
            tabPageMachinesAtRiskView.ResumeLayout(false);
            tlpMachines.ResumeLayout(false);
            tlpSuggestPilotGroup.ResumeLayout(false);
            tlpSuggestPilotGroup.PerformLayout();
            tabPageAppsAtRiskView.ResumeLayout(false);
            tlpApplications.ResumeLayout(false);
            tlpNoOfImpactedApps.ResumeLayout(false);
            tlpNoOfImpactedApps.PerformLayout();
            tlpViewsButtons.ResumeLayout(false);
            tlpViews.ResumeLayout(false);
            tlpViews.PerformLayout();
            tabControlWizard.ResumeLayout(false);
            tabPageTargets.ResumeLayout(false);
            tlpTargets.ResumeLayout(false);
            tlpTargets.PerformLayout();
            tlpTargetsButtons.ResumeLayout(false);
            tlpTargetsButtons.PerformLayout();
            tabPageViews.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
