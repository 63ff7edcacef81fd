/*
 * Shows security activity as a tree with a list beside it and a swappable lower detail panel.
 * Selecting a tree node picks one of the prebuilt panels, and a change in list selection passes
 * the focused item's node into that panel. One live form is kept in a static CurrentInstance, and
 * static members read the search bar dates, current scope and tree through it. The scope drop-down
 * is rebuilt from the user's allowed scopes. Picking a scope sets the global current scope,
 * updates the dashboard root and refreshes the tree, keeping expanded nodes and the selection.
 * Toolbar items follow license and rights checks, and the form adds isolate and recover entries to
 * computer context menus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ApplicationManager;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.CrowdStrike;
using CyviVia.ManagementSuite.PatchManagement.Hips;
using CyviVia.ManagementSuite.PatchManagement.ScheduleChangeSettingsPanels;
using CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationManager;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall;
using CyviVia.ManagementSuite.Security;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.WinConsole.Users;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public partial class SecurityActivityForm : ToolForm, IMessageFilter
    {
        /// <summary>
        /// Static handle to the live form. The constructor sets it, and the static date, scope and
        /// node-selection members reach the tree through it.
        /// </summary>
        public static SecurityActivityForm CurrentInstance { get; private set; }

        /// <summary>
        /// Closes and disposes any earlier form before taking its place, so CurrentInstance refers
        /// to a single live form. All lower panels are built here once, so later tree selections
        /// only swap which panel is shown.
        /// </summary>
        public SecurityActivityForm()
        {
            // A reopened tool replaces the old form rather than running beside it.
            if (CurrentInstance != null)
            {
                CurrentInstance.Close();
                CurrentInstance.Dispose();
            }

            CurrentInstance = this;
            InitializeComponent();
            // Registers this form as an application-wide message filter so PreFilterMessage sees
            // F5. Dispose removes it again.
            Application.AddMessageFilter(this);
            // List selection feeds the lower panel, tree selection chooses the panel, and search
            // bar changes go to the selected node.
            treeListControl1.ListView.SelectedIndexChanged += new System.EventHandler(this.HandleSelectedIndexChanged);
            treeListControl1.ListView.Enter += new System.EventHandler(this.ListView_Enter);
            // Virtual mode means the list asks for items on demand instead of holding them all.
            treeListControl1.ListView.VirtualMode = true;
            treeListControl1.TreeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
            treeListControl1.ListView.MultiSelect = true;
            treeListControl1.SearchBar.ChangeEvent += new SearchBar.ChangeEventHandler(SearchBarChanged);
            // Each panel instance is reused for every tree node that maps to it in
            // TreeView_AfterSelect.
            _hipsActionListPanel = new HipsActionListPanel();
            _computerHipsListPanel = new ComputersWithSpecificHipsActionPanel();
            _computerAppStatisticPanel = new ComputerWithAppStatPanel();
            _ldfActionListPanel = new LDFActionListPanel();
            _computerLDFListPanel = new ComputersWithSpecificLDFActionPanel();
            _computerAVActivityPanel = new ComputersWithAVActivityPanel();
            _quarantineListPanel = new QuarantineListPanel();
            _virusListPanel1 = new VirusListPanel();
            _computerQuarantineListPanel = new ComputersWithQuarantinePanel();
            _computerInfectedListPanel = new ComputersWithSpecificVirusPanel();
            _recentAVActivityPanel = new RecentAVActivityPanel();
            _trustedItemListPanel = new TrustedItemListPanel();
            _notRecentlyScannedPanel = new NotRecentlyScannedPanel();
            _allEventsLowerPanel = new AllEventsLowerPanel();
            _backupListPanel = new BackupListPanel();
            _computerBackupListPanel = new ComputersWithBackupPanel();

            treeListControl1.ViewImageList = PatchForm.LoadViewImageList();
            treeListControl1.ListView.CanDiscover = true;

            // Runs after InitializeComponent because it enables and disables the schedule menu
            // items built there.
            SetContextMenu();

            // The flag is static, so the context menu handler is added to the static Computer
            // event at most once, however many forms are created.
            if (!bHookedContextMenusNotify)
            {
                Computer.AddingContextMenus += Computer_AddingContextMenus;
                bHookedContextMenusNotify = true;
            }
        }

        /// <summary>
        /// Calls CheckRights again on every read, so a change in the user's rights is seen without
        /// reopening the form.
        /// </summary>
        internal static bool UserHasDeploymentRight
        {
            get
            {
                return ResolutionFactory.CheckRights(ScheduleDeploymentRight);
            }
        }

        private static bool UserHasDeployRight
        {
            get
            {
                return ResolutionFactory.CheckRights(ScheduleDeploymentRight);
            }
        }

        /// <summary>
        /// Read each time the settings drop-down opens to decide whether the alert and
        /// authorization code items are enabled.
        /// </summary>
        public static bool UserHasEditRight
        {
            get
            {
                return ResolutionFactory.CheckRights(EditSettingsRight);
            }
        }

        /// <summary>
        /// When antivirus is licensed, every agent settings provider gets its form-initialization
        /// hook. Otherwise the antivirus task item is disabled. Lacking the deployment right then
        /// disables all four schedule items, whatever the license state.
        /// </summary>
        private void SetContextMenu()
        {
            // Licensing state has to be initialized before CyviViaAVIsLicensed is read.
            GlobalBiz.Initialize(false);

            if (GlobalBiz.CyviViaAVIsLicensed)
            {
                List<IAgentSettingsProvider> providers = AgentSettingsFactory.GetProviders();

                foreach (IAgentSettingsProvider provider in providers)
                {
                    provider.OnInitializeAgentSettingsForm();
                }
            }
            else
            {
                menuAntivirusTask.Enabled = false;
            }

            if (!UserHasDeploymentRight)
            {
                menuAntivirusTask.Enabled = false;
                menuInstallUpdateComponents.Enabled = false;
                menuRemoveComponents.Enabled = false;
                menuChangeSettings.Enabled = false;
            }
        }

        void ListView_Enter(object sender, EventArgs e)
        {
            UpdateStatus(true);
        }

        /// <summary>
        /// Forwards a search bar change to the selected tree node, but only when that node is a
        /// SecurityActivityNode.
        /// </summary>
        private void SearchBarChanged(object sender)
        {
            if (!(this.treeListControl1?.TreeView?.SelectedNode is SecurityActivityNode))
            {
                return; // Sometimes when switching to this edit view, an event will be thrown prematurely
            }

            (this.treeListControl1.TreeView.SelectedNode as SecurityActivityNode)?.OnSearchBarChanged();
        }

        /// <summary>
        /// The message filter is removed before the disposing check, so it is unregistered on both
        /// the disposing and non-disposing paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Application.RemoveMessageFilter(this);
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar and tree list. Text, sizes and layout come from the form's resources
        /// through ApplyResources, keyed by each control's name, and click and drop-down handlers
        /// are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityActivityForm));
            this.treeListControl1 = new CyviVia.ManagementSuite.WinConsole.TreeListControl();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnScope = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnUpdate = new System.Windows.Forms.ToolStripButton();
            this.btnSchedule = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuChangeSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuInstallUpdateComponents = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRemoveComponents = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAntivirusTask = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSettings = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuShowAlertOnLogon = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThresholdSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAlertSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGenerateAuthCode = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDashboard = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuUpperPanel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLowerPanel = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSummary = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnProperties = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.btnPurge = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.crowdStrikeActionCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeListControl1
            // 
            this.treeListControl1.CanKeyboardPaste = true;
            resources.ApplyResources(this.treeListControl1, "treeListControl1");
            this.treeListControl1.FixedToolBarButtons = new string[0];
            this.treeListControl1.Name = "treeListControl1";
            this.treeListControl1.ToolBar = null;
            this.treeListControl1.ToolStrip = null;
            this.treeListControl1.ViewImageList = null;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnScope,
            this.toolStripSeparator6,
            this.btnUpdate,
            this.btnSchedule,
            this.btnSettings,
            this.btnDashboard,
            this.toolStripDropDownButton1,
            this.btnSummary,
            this.btnRefresh,
            this.toolStripSeparator4,
            this.btnAdd,
            this.btnProperties,
            this.btnDelete,
            this.btnPurge,
            this.toolStripSeparator5,
            this.btnHelp});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // btnScope
            // 
            this.btnScope.Image = PatchResources2.Scope;
            resources.ApplyResources(this.btnScope, "btnScope");
            this.btnScope.Name = "btnScope";
            this.btnScope.DropDownOpening += new System.EventHandler(this.btnScope_DropDownOpening);
            this.btnScope.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.btnScope_DropDownItemClicked);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // btnUpdate
            // 
            this.btnUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUpdate.Image = PatchResources2.download_latest;
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnSchedule
            // 
            resources.ApplyResources(this.btnSchedule, "btnSchedule");
            this.btnSchedule.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSchedule.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuChangeSettings,
            this.toolStripSeparator1,
            this.menuInstallUpdateComponents,
            this.menuRemoveComponents,
            this.toolStripSeparator2,
            this.menuAntivirusTask});
            this.btnSchedule.Image = PatchResources2.schedule_task;
            this.btnSchedule.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.btnSchedule.Name = "btnSchedule";
            // 
            // menuChangeSettings
            // 
            this.menuChangeSettings.Name = "menuChangeSettings";
            resources.ApplyResources(this.menuChangeSettings, "menuChangeSettings");
            this.menuChangeSettings.Click += new System.EventHandler(this.menuChangeSettings_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuInstallUpdateComponents
            // 
            this.menuInstallUpdateComponents.Name = "menuInstallUpdateComponents";
            resources.ApplyResources(this.menuInstallUpdateComponents, "menuInstallUpdateComponents");
            this.menuInstallUpdateComponents.Click += new System.EventHandler(this.menuInstallUpdateComponents_Click);
            // 
            // menuRemoveComponents
            // 
            this.menuRemoveComponents.Name = "menuRemoveComponents";
            resources.ApplyResources(this.menuRemoveComponents, "menuRemoveComponents");
            this.menuRemoveComponents.Click += new System.EventHandler(this.menuRemoveComponents_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // menuAntivirusTask
            // 
            this.menuAntivirusTask.Name = "menuAntivirusTask";
            resources.ApplyResources(this.menuAntivirusTask, "menuAntivirusTask");
            this.menuAntivirusTask.Click += new System.EventHandler(this.menuAntivirusTask_Click);
            // 
            // btnSettings
            // 
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShowAlertOnLogon,
            this.menuThresholdSettings,
            this.menuAlertSettings,
            this.menuGenerateAuthCode,
            this.crowdStrikeActionCenterToolStripMenuItem});
            this.btnSettings.Image = PatchResources2.agentBehavior;
            this.btnSettings.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.DropDownOpening += new System.EventHandler(this.btnSettings_DropDownOpening);
            // 
            // menuShowAlertOnLogon
            // 
            this.menuShowAlertOnLogon.Name = "menuShowAlertOnLogon";
            resources.ApplyResources(this.menuShowAlertOnLogon, "menuShowAlertOnLogon");
            this.menuShowAlertOnLogon.Click += new System.EventHandler(this.menuShowAlertOnLogon_Click);
            // 
            // menuThresholdSettings
            // 
            this.menuThresholdSettings.Name = "menuThresholdSettings";
            resources.ApplyResources(this.menuThresholdSettings, "menuThresholdSettings");
            this.menuThresholdSettings.Click += new System.EventHandler(this.menuThresholdSettings_Click);
            // 
            // menuAlertSettings
            // 
            this.menuAlertSettings.Name = "menuAlertSettings";
            resources.ApplyResources(this.menuAlertSettings, "menuAlertSettings");
            this.menuAlertSettings.Click += new System.EventHandler(this.menuAlertSettings_Click);
            // 
            // menuGenerateAuthCode
            // 
            this.menuGenerateAuthCode.Name = "menuGenerateAuthCode";
            resources.ApplyResources(this.menuGenerateAuthCode, "menuGenerateAuthCode");
            this.menuGenerateAuthCode.Click += new System.EventHandler(this.menuGenerateAuthCode_Click);
            // 
            // btnDashboard
            // 
            this.btnDashboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnDashboard, "btnDashboard");
            this.btnDashboard.Name = "btnDashboard";
            this.btnDashboard.Click += new System.EventHandler(this.btnDashboard_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUpperPanel,
            this.menuLowerPanel});
            this.toolStripDropDownButton1.Image = PatchResources2.report;
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // menuUpperPanel
            // 
            this.menuUpperPanel.Name = "menuUpperPanel";
            resources.ApplyResources(this.menuUpperPanel, "menuUpperPanel");
            this.menuUpperPanel.Click += new System.EventHandler(this.menuUpperPanel_Click);
            // 
            // menuLowerPanel
            // 
            this.menuLowerPanel.Name = "menuLowerPanel";
            resources.ApplyResources(this.menuLowerPanel, "menuLowerPanel");
            this.menuLowerPanel.Click += new System.EventHandler(this.menuLowerPanel_Click);
            // 
            // btnSummary
            // 
            this.btnSummary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSummary.Image = PatchResources2.scanMachines;
            resources.ApplyResources(this.btnSummary, "btnSummary");
            this.btnSummary.Name = "btnSummary";
            this.btnSummary.Click += new System.EventHandler(this.btnSummary_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Image = PatchResources2.refresh;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdd.Image = PatchResources2.new_vulnerability;
            this.btnAdd.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnProperties
            // 
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnProperties.Image = PatchResources2.properties;
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = PatchResources2.delete;
            this.btnDelete.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnPurge
            // 
            this.btnPurge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPurge.Image = PatchResources2.purge;
            resources.ApplyResources(this.btnPurge, "btnPurge");
            this.btnPurge.Name = "btnPurge";
            this.btnPurge.Click += new System.EventHandler(this.btnPurge_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = PatchResources2.help;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // crowdStrikeActionCenterToolStripMenuItem
            // 
            this.crowdStrikeActionCenterToolStripMenuItem.Name = "crowdStrikeActionCenterToolStripMenuItem";
            resources.ApplyResources(this.crowdStrikeActionCenterToolStripMenuItem, "crowdStrikeActionCenterToolStripMenuItem");
            this.crowdStrikeActionCenterToolStripMenuItem.Click += new System.EventHandler(this.crowdStrikeActionCenterToolStripMenuItem_Click);
            // 
            // SecurityActivityForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeListControl1);
            this.Controls.Add(this.toolStrip);
            this.Name = "SecurityActivityForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SecurityActivityForm_Closing);
            this.Load += new System.EventHandler(this.SecurityActivityForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SecurityActivityForm_HelpRequested);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {

        }

        /// <summary>
        /// The list item last passed to the lower panel. It lets repeated selection events for the
        /// same item skip a panel update.
        /// </summary>
        private WinConsoleListViewItem lastSelectedItem;

        /// <summary>
        /// Enable states are refreshed first, so the buttons track the selection even when no lower
        /// panel is shown.
        /// </summary>
        void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateStatus(false);
            EnableButtonsForItems();

            // Tree nodes with no lower panel leave this null, so list selection has nothing more
            // to drive.
            if (_currentSelectedLowerPanel == null) return;

            WinConsoleListViewItem focusedItem = treeListControl1.ListView.FocusedItem;
            // With no focused item, the first row is selected and used. For example, after a
            // refresh with three rows and none focused, row 0 becomes the panel's item. An empty
            // list clears the panel instead.
            if (treeListControl1.ListView.FocusedItem == null)
            {
                if (treeListControl1.ListView.Items.Count > 0)
                {
                    treeListControl1.ListView.Focus();
                    treeListControl1.ListView.Items[0].Selected = true;
                    focusedItem = treeListControl1.ListView.Items[0] as WinConsoleListViewItem;
                }
                else
                {
                    _currentSelectedLowerPanel.Clear();
                    return;
                }
            }
            
            // Updates the panel only when the focused item differs from the last one sent.
            if (lastSelectedItem != focusedItem)
            {
                _currentSelectedLowerPanel.Update(focusedItem.TreeNode);
                lastSelectedItem = focusedItem;
            }
        }

        /// <summary>
        /// Builds the context menu for the current selection and enables each button only if the
        /// matching menu command is enabled. The "@" plus resource string is the same key that
        /// btnDashboard_Click and btnAdd_Click execute.
        /// </summary>
        private void EnableButtons()
        {
            WinConsoleContextMenu menu = treeListControl1.PopupContextMenu();
            btnDashboard.Enabled = treeListControl1.IsMenuItemEnabled(menu, "@" + Resources.GetString("MenuItemDisplayDashboard"));
            btnAdd.Enabled = treeListControl1.IsMenuItemEnabled(menu, "@" + Resources.GetString("MenuItemAddCharts"));
        }

        /// <summary>
        /// Delete is enabled when either the Delete or the Remove command is enabled for the
        /// selected items, though the button itself always executes Delete.
        /// </summary>
        private void EnableButtonsForItems()
        {
            WinConsoleContextMenu menu = treeListControl1.PopupContextMenu();
            btnProperties.Enabled = treeListControl1.IsMenuItemEnabled(menu, "MenuItem.Properties");
            btnDelete.Enabled = treeListControl1.IsMenuItemEnabled(menu, "MenuItem.Delete") || treeListControl1.IsMenuItemEnabled(menu, "MenuItem.Remove");
        }

        /// <summary>
        /// The new panel is shown before the old one gets Update(null). When the same panel is
        /// picked again, it receives the null update itself, and TreeView_AfterSelect then clears
        /// it or redraws it.
        /// </summary>
        private void ShowPanel(LowerDisplayPanel panel)
        {
            treeListControl1.ShowLowerPanel(panel);
            panel.Show();

            _currentSelectedLowerPanel?.Update(null);
            _currentSelectedLowerPanel = panel;
        } 

        /// <summary>
        /// An F5 key-down refreshes only while focus is inside this form. Returning true consumes
        /// the message so the focused control never sees it. Every other message passes through.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (((int)m.WParam == VK_F5) && (m.Msg == WM_KEYDOWN) && ContainsFocus)
            {
                RefreshInfo();
                return true;
            }

            return false;
        }

        private void SecurityActivityForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpApi.Help.ShowHelp(SecurityActivityHelpId);
        }
        
        /// <summary>
        /// Scopes load with refresh suppressed because the tree does not exist yet. The default
        /// search range is the last seven days; for example, opened on the 15th, it runs from the
        /// 8th through the 15th.
        /// </summary>
        private void SecurityActivityForm_Load(object sender, EventArgs e)
        {
            ignoreRefreshRequest = true;
            LoadScopes();
            ignoreRefreshRequest = false;
            
            treeListControl1.SearchBar.StartDateTime = DateTime.Today.AddDays(-7);
            treeListControl1.SearchBar.EndDateTime = DateTime.Today;

            // Purge needs the default right and is set once at load, not on each selection.
            btnPurge.Enabled = ResolutionFactory.CheckRights(DefaultRight);

            LoadTree();
            CustomizeToolStrip();
        }

        /// <summary>
        /// Fills the tree with its one root, the security activity dashboard, and expands it so
        /// its children show on first load.
        /// </summary>
        private void LoadTree()
        {
            treeListControl1.TreeView.Nodes.Clear();
            SecurityActivityRootNode rootNode = new SecurityActivityRootNode();
            treeListControl1.SetRootTreeNodes(new TreeListNode[] { rootNode });
            rootNode.Expand();
        }

        /// <summary>
        /// Hides or shows the listed items together according to the license check. Refresh, Help,
        /// the settings drop-down button itself and the last settings menu entry are not in the
        /// list, so they stay visible either way.
        /// </summary>
        private void CustomizeToolStrip()
        {
            ToolStripItem[] items = new ToolStripItem[]
            {
                btnScope,
                btnUpdate,
                toolStripSeparator6,
                btnSchedule,
                menuThresholdSettings,
                menuAlertSettings,
                menuShowAlertOnLogon,
                menuGenerateAuthCode,
                btnDashboard,
                toolStripDropDownButton1,
                btnSummary,
                toolStripSeparator4,
                btnAdd,
                btnProperties,
                btnDelete,
                btnPurge,
                toolStripSeparator5,
            };

            bool visible = IsLicenseAuthorized();
            foreach (ToolStripItem item in items)
            {
                item.Visible = visible;
            }
        }

        /// <summary>
        /// Returns false in any of the three restricted global modes. Otherwise it returns true
        /// when any one of the four feature licenses is authorized.
        /// </summary>
        private static bool IsLicenseAuthorized()
        {
            return !Global.RemoteControlOnly && !Global.RcInvOnly && !Global.RcInvSwdOnly &&
                (Global.IsLicenseAuthorized("CyviViaAV")
                || Global.IsLicenseAuthorized("HIPS")
                || Global.IsLicenseAuthorized("CyviViaFirewall")
                || Global.IsLicenseAuthorized("DeviceControl"));
        }

        private void SecurityActivityForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        
        private void UpdateStatus(bool force)
        {
        }

        /// <summary>
        /// The node's activity type is stored for later purges and falls back to the default when
        /// the node is not a SecurityActivityNode. The first matching type test picks the panel,
        /// and several node types share one panel. Any other node hides the lower panel and nulls
        /// the current one, so list selection stops updating it.
        /// </summary>
        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            _selectedActivityType = (e.Node as SecurityActivityNode)?.Type ?? DefaultActivityType;

            if (e.Node is InfectionsByComputerNode)
            {
                ShowPanel(_virusListPanel1);
            }
            else if (e.Node is QuarantineByComputerNode)
            {
                ShowPanel(_quarantineListPanel);
            }
            else if (e.Node is BackupByComputerNode)
            {
                ShowPanel(_backupListPanel);
            }
            else if (e.Node is InfectionsByVirusNode)
            {
                ShowPanel(_computerInfectedListPanel);
            }
            else if (e.Node is QuarantineByVirusNode)
            {
                ShowPanel(_computerQuarantineListPanel);
            }
            else if (e.Node is BackupByVirusNode)
            {
                ShowPanel(_computerBackupListPanel);
            }
            else if (e.Node is TrustedItemByComputerNode)
            {
                ShowPanel(_trustedItemListPanel);
            }
            else if (e.Node is NotRecentlyScannedNode)
            {
                ShowPanel(_notRecentlyScannedPanel);
            }
            else if (e.Node is AVActivityByComputerNode)
            {
                ShowPanel(_recentAVActivityPanel);
            }
            else if (e.Node is AVActivityByVirusNode)
            {
                ShowPanel(_computerAVActivityPanel);
            }
            else if (e.Node is HipsActionsByComputerNode)
            {
                ShowPanel(_hipsActionListPanel);
            }
            else if (e.Node is HipsActionsByApplicationNode || e.Node is HipsActionsByActionNode)
            {
                ShowPanel(_computerHipsListPanel);
            }
            else if (e.Node is HipsActionsByAppStatisticsNode)
            {
                ShowPanel(_computerAppStatisticPanel);
            }
            else if (e.Node is AllEventsNode)
            {
                ShowPanel(_allEventsLowerPanel);
            }
            else if (e.Node is LDFActionsByComputerNode)
            {
                ShowPanel(_ldfActionListPanel);
            }
            else if (e.Node is LDFActionsByApplicationNode || e.Node is LDFActionsByActionNode)
            {
                ShowPanel(_computerLDFListPanel);
            }
            else
            {
                treeListControl1.HideLowerPanel();
                _currentSelectedLowerPanel = null;
            }

            // A new panel with an empty list is cleared rather than drawn, so it does not keep
            // stale rows from an earlier node.
            if (_currentSelectedLowerPanel != null)
            {
                if (treeListControl1.ListView.Items.Count < 1)
                {
                    _currentSelectedLowerPanel.Clear();
                }
                else
                {
                    _currentSelectedLowerPanel.UpdateDisplayArea();
                }
            }

            EnableButtons();
        }

        /// <summary>
        /// The upper report needs a selected node that can be viewed as a report. The lower report
        /// needs a current panel that is not the not-recently-scanned panel, plus a focused list
        /// item.
        /// </summary>
        private void contextMenuReport_Popup(object sender, EventArgs e)
        {
            menuUpperPanel.Enabled = treeListControl1.TreeView.SelectedNode != null && treeListControl1.TreeView.SelectedNode.CanViewAsReport;
            menuLowerPanel.Enabled = _currentSelectedLowerPanel != null
                && !(_currentSelectedLowerPanel is NotRecentlyScannedPanel)
                && treeListControl1.ListView.FocusedItem != null;
        }

        /// <summary>
        /// Passed to PurgeActivityForm. It holds the type from the most recent tree selection.
        /// </summary>
        SecurityActivityType _selectedActivityType = DefaultActivityType;

        private System.ComponentModel.IContainer components;
        private TreeListControl treeListControl1;
        /// <summary>
        /// Null when the selected tree node has no lower panel.
        /// </summary>
        private LowerDisplayPanel _currentSelectedLowerPanel;
        HipsActionListPanel _hipsActionListPanel;
        ComputersWithSpecificHipsActionPanel _computerHipsListPanel;
        ComputerWithAppStatPanel _computerAppStatisticPanel;
        LDFActionListPanel _ldfActionListPanel;
        ComputersWithSpecificLDFActionPanel _computerLDFListPanel;
        ComputersWithAVActivityPanel _computerAVActivityPanel;
        QuarantineListPanel _quarantineListPanel;
        VirusListPanel _virusListPanel1;
        ComputersWithQuarantinePanel _computerQuarantineListPanel;
        ComputersWithSpecificVirusPanel _computerInfectedListPanel;
        RecentAVActivityPanel _recentAVActivityPanel;
        TrustedItemListPanel _trustedItemListPanel;
        NotRecentlyScannedPanel _notRecentlyScannedPanel;
        AllEventsLowerPanel _allEventsLowerPanel;
        ComputersWithBackupPanel _computerBackupListPanel;
        BackupListPanel _backupListPanel;
        private ToolStrip toolStrip;
        private ToolStripButton btnUpdate;
        private ToolStripButton btnRefresh;
        private ToolStripDropDownButton btnScope;
        private ToolStripDropDownButton btnSchedule;
        private ToolStripMenuItem menuChangeSettings;
        private ToolStripMenuItem menuInstallUpdateComponents;
        private ToolStripMenuItem menuRemoveComponents;
        private ToolStripMenuItem menuAntivirusTask;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        public ToolStripDropDownButton btnSettings;
        private ToolStripMenuItem menuShowAlertOnLogon;
        private ToolStripMenuItem menuThresholdSettings;
        private ToolStripMenuItem menuAlertSettings;
        private ToolStripMenuItem menuGenerateAuthCode;
        private ToolStripButton btnAdd;
        private ToolStripButton btnProperties;
        private ToolStripButton btnDelete;
        private ToolStripButton btnDashboard;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btnPurge;
        private ToolStripButton btnSummary;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem menuUpperPanel;
        private ToolStripMenuItem menuLowerPanel;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton btnHelp;
        private ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem crowdStrikeActionCenterToolStripMenuItem;

        #region Public Functions
        
        /// <summary>
        /// Date part of the search bar start. Any exception, including one caused by a missing
        /// CurrentInstance, yields DateTime.MinValue instead.
        /// </summary>
        public static DateTime StartDate
        {
            get
            {
                try
                {
                    return CurrentInstance.treeListControl1.SearchBar.StartDateTime.Date;
                }
                catch
                {
                    return DateTime.MinValue.Date;
                }
            }
        }
        
        /// <summary>
        /// Returns midnight after the chosen end date, so it works as an exclusive upper bound. For
        /// example, an end date of the 15th gives the 16th at 00:00, which covers all of the 15th.
        /// On failure it returns the last representable date.
        /// </summary>
        public static DateTime EndDate
        {
            get
            {
                try
                {
                    return CurrentInstance.treeListControl1.SearchBar.EndDateTime.Date.AddDays(1);
                }
                catch
                {
                    return DateTime.MaxValue.Date;
                }
            }
        }

        /// <summary>
        /// Scope id 0 means the user's whole scope list as comma-separated text. Any other id is
        /// returned alone, for example 12 becomes "12".
        /// </summary>
        internal static string ActualScopeList
        {
            get
            {
                if (GlobalBiz.CurrentScopeIdn == 0)
                {
                    return ((TreeListNodeEx)WinConsole.Global.MainForm.User).Scopes.CSVScopeList;
                }
                else
                {
                    return GlobalBiz.CurrentScopeIdn.ToString();
                }

            }
        }
        
        /// <summary>
        /// Rebuilds the tree while keeping the user's place. The focused item's ID and the selected
        /// node's path are captured before the refresh, then the node is found by path and the item
        /// by ID afterwards. Any exception is swallowed, leaving the tree as the failed refresh
        /// left it.
        /// </summary>
        public void RefreshInfo()
        {
            try
            {
                TreeListNode node = treeListControl1.TreeView.SelectedNode as TreeListNode;
                if (node != null)
                {
                    // Zero means no list item is restored, which is also the case when the focused
                    // item has no tree node.
                    int IdnToRestore = 0;
                    if (node.ListView.FocusedItem != null && node.ListView.FocusedItem.TreeNode != null)
                        IdnToRestore = node.ListView.FocusedItem.TreeNode.ID;
                    // The path of the selected node is captured before the walk up, because node
                    // is reassigned to the root.
                    string path = node.FullPath;

                    while (node.Parent != null)
                    {
                        node = node.Parent as TreeListNode;
                    }

                    // Now we need to save off all of the expanded nodes from the root down.
                    treeListControl1.SaveExpandedNodes();

                    // Refresh the whole tree.  This needs to happen because refreshing a node counts on being called from the root up
                    // (e.g., the AVBusinessObjectsNode counts on it having been refreshed before the children nodes are refreshed)
                    node.Refresh();                    
                                       
                    // now restore the expanded nodes from the root down
                    treeListControl1.RestoreExpandedNodes();
                                     
                    // and finally, reselect the previous selection
                    if(path.Length > 0)
                        node = node.FindChild(path);

                    // Null when the old path no longer exists after the refresh, and then nothing
                    // is reselected.
                    if (node != null)
                    {                       
                        node.TreeView.SelectedNode = node;
                        node.EnsureVisible();

                        // Scans the reloaded rows for the same ID and focuses the first match.
                        if (IdnToRestore > 0)
                        {
                            foreach (WinConsoleListViewItem item in node.ListView.Items)
                            {
                                if ((item.TreeNode != null) && (item.TreeNode.ID == IdnToRestore))
                                {
                                    item.Selected = true;
                                    item.Focused = true;
                                    item.EnsureVisible();
                                    node.ListView.Focus();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The all-users entry goes first, only for unscoped users, followed by every allowed
        /// scope. The entry whose ID equals the current global scope is then selected; if none
        /// matches, nothing is selected. The loop casts every item to Scope2, so the dummy entry
        /// must also be a Scope2.
        /// </summary>
        public static void LoadScopes(ComboBox cb)
        {
            cb.Items.Clear();

            // If the user is scoped to something other than root, then don't give them the option to select all users
            if (!Scope2.IsCurrentUserScoped())
            {
                cb.Items.Add(Scope2.CreateDummyAllUsersScope());
            }

            // Now, add all of the of the scopes that the user is able to see.  (User scope filter is enacted in this call)
            foreach (Scope2 scope in Scope2.GetUserAllowedScopes(true))
            {
                cb.Items.Add(scope);
            }

            // See if we need to select anything
            int scopeIdn = GlobalBiz.CurrentScopeIdn;
            foreach (Scope2 scope in cb.Items)
            {
                if (scope.ID == scopeIdn)
                {
                    cb.SelectedItem = scope;
                    break;
                }
            }
        }
        #endregion
        #region Called methods
        /// <summary>
        /// Set around scope reloads so that SelectScope updates the check mark and the global scope
        /// without calling RefreshInfo.
        /// </summary>
        private bool ignoreRefreshRequest;
        public const int WM_KEYDOWN = 256;
        public const int WM_SYSKEYDOWN = 260;
        /// <summary>
        /// Virtual-key code for F5, compared with WParam on key-down messages.
        /// </summary>
        private const int VK_F5 = 116;
        private const HelpIDs SecurityActivityHelpId = (HelpIDs)8970;
        private const SecurityActivityType DefaultActivityType = (SecurityActivityType)5;
        private const DALSALORRights DefaultRight = (DALSALORRights)0;
        private const DALSALORRights EditSettingsRight = (DALSALORRights)50;
        private const DALSALORRights ScheduleDeploymentRight = (DALSALORRights)51;
        private const DALSALORRights ModifySettingsRight = (DALSALORRights)52;
        private const DALSALORRights IsolateRight = (DALSALORRights)301;
        /// <summary>
        /// Tested against a computer's status bits in IsolationFeatureAvailable. Any overlapping
        /// bit rules isolation out.
        /// </summary>
        private const int NonIsolatableStatusMask = 16777228;

        /// <summary>
        /// A throwaway ComboBox reuses the static list-building code. Each scope becomes a menu
        /// item carrying the scope as UserData, and the current scope is then re-checked through
        /// SelectScope.
        /// </summary>
        private void LoadScopes()
        {
            ComboBox cb = new ComboBox();
            LoadScopes(cb);

            btnScope.DropDownItems.Clear();
            foreach (object item in cb.Items)
            {
                Scope2 scope = item as Scope2;
                ToolStripMenuItemEx menuScope = new ToolStripMenuItemEx(scope);
                btnScope.DropDownItems.Add(menuScope);
            }

            SelectScope(GlobalBiz.CurrentScopeIdn);
        } 
        /// <summary>
        /// Reads the per-user show-at-logon flag, keyed by the signed-in user's qualified name.
        /// </summary>
        internal void SetLogonAlertChecked()
        {
            menuShowAlertOnLogon.Checked = GlobalBiz.GetShowAlertAtLogin(((TreeListNode)Global.MainForm.User).QualifiedName);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            PatchSourcesForm.Go(3);
        }


        /// <summary>
        /// Reloads scopes with refresh not suppressed. LoadScopes therefore ends in SelectScope,
        /// which calls RefreshInfo, so Refresh rebuilds the tree whenever at least one scope
        /// exists.
        /// </summary>
        protected override void OnRefresh()
        {
            LoadScopes();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            OnRefresh();
        }
        /// <summary>
        /// The clicked item's UserData is the Scope2 stored by LoadScopes. SelectScope then
        /// refreshes this form's tree.
        /// </summary>
        private void btnScope_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripMenuItemEx menu = e.ClickedItem as ToolStripMenuItemEx;
            Scope2 scope = menu.UserData as Scope2;
            SelectScope(scope.ID);
            // The patch form, when open, is kept on the same scope.
            PatchForm.CurrentInstance?.SelectScope(scope.ID);

        }

        /// <summary>
        /// Rebuilds the list each time it opens, so scope changes show up. Refresh is suppressed,
        /// so opening the menu alone does not reload the tree.
        /// </summary>
        private void btnScope_DropDownOpening(object sender, EventArgs e)
        {
            ignoreRefreshRequest = true;
            LoadScopes();
            ignoreRefreshRequest = false;
        }

        /// <summary>
        /// Checks only the item whose UserData is the same object, because == on object compares
        /// references. The button caption then becomes the chosen scope's text.
        /// </summary>
        private static void CheckMenuItemByUserData(ToolStripDropDownButton button, object userData)
        {
            foreach (ToolStripMenuItemEx item in button.DropDownItems)
            {
                if (userData == item.UserData)
                {
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
            }

            button.Text = userData.ToString();
        }

        /// <summary>
        /// With no scope items, it returns without touching the global scope. An ID that is not in
        /// the list falls back to the first item. For example, if scope 42 is no longer allowed,
        /// the all-users entry or the first allowed scope is chosen.
        /// </summary>
        internal void SelectScope(int scopeIdn)
        {
            if (btnScope.DropDownItems.Count == 0)
            {
                return;
            }
            
            Scope2 selectedScope = ((ToolStripMenuItemEx)btnScope.DropDownItems[0]).UserData as Scope2;

            foreach (ToolStripMenuItemEx item in btnScope.DropDownItems)
            {
                if (((Scope2)item.UserData).ID == scopeIdn)
                {
                    selectedScope = item.UserData as Scope2;
                    break;
                }
            }

            CheckMenuItemByUserData(btnScope, selectedScope);
            // Written before the dashboard node and the refresh, since both read the new scope.
            GlobalBiz.CurrentScopeIdn = selectedScope.ID;

            // Set the scope for the dashboard node if we have one
            if (treeListControl1.TreeView.Nodes != null
                && treeListControl1.TreeView.Nodes.Count > 0
                && treeListControl1.TreeView.Nodes[0] is DashboardHelperNode)
            {
                (treeListControl1.TreeView.Nodes[0] as DashboardHelperNode).CurrentScopeIdn = selectedScope.ID;
            }

            if (ignoreRefreshRequest)
                return;
            
            RefreshInfo();
        }

        /// <summary>
        /// Each schedule menu item hands off to its helper's Go; the availability of these items is
        /// set in SetContextMenu.
        /// </summary>
        private void menuChangeSettings_Click(object sender, EventArgs e)
        {
            ChangeSettingsHelper.Go();
        }

        private void menuInstallUpdateComponents_Click(object sender, EventArgs e)
        {
            SecurityInstallHelper.Go();
        }

        private void menuRemoveComponents_Click(object sender, EventArgs e)
        {
            SecurityRemoveHelper.Go();
        }

        private void menuAntivirusTask_Click(object sender, EventArgs e)
        {
            AVTaskHelper.Go();
        }

        /// <summary>
        /// Toggles the check mark first and then stores the new state for the signed-in user.
        /// </summary>
        private void menuShowAlertOnLogon_Click(object sender, EventArgs e)
        {
            menuShowAlertOnLogon.Checked = !menuShowAlertOnLogon.Checked;
            GlobalBiz.SetShowAlertAtLogin(((TreeListNode)WinConsole.Global.MainForm.User).QualifiedName, menuShowAlertOnLogon.Checked);
        }

        /// <summary>
        /// The settings form opens read-only unless the rights check for the edit and modify rights
        /// passes. The tree refreshes only when the dialog returns OK.
        /// </summary>
        private void menuThresholdSettings_Click(object sender, EventArgs e)
        {
            SettingsForm settingsForm = new SettingsForm();
            MakeReadOnly.ApplyReadOnlyMode(settingsForm, null, !ResolutionFactory.CheckRights(EditSettingsRight, ModifySettingsRight));

            if (DialogResult.OK == settingsForm.ShowDialog())
            {
                RefreshInfo();
            }
        }

        private void menuAlertSettings_Click(object sender, EventArgs e)
        {
            AlertSettings alertSettings = new AlertSettings();
            alertSettings.ShowDialog();
        }

        private void menuGenerateAuthCode_Click(object sender, EventArgs e)
        {
            HipsAuthorizationCodeForm form = new HipsAuthorizationCodeForm();
            form.ShowDialog();
        }
                
        /// <summary>
        /// Shows the selected node's list as a report; it does nothing when no TreeListNode is
        /// selected.
        /// </summary>
        private void menuUpperPanel_Click(object sender, EventArgs e)
        {
            TreeListNode node = treeListControl1.TreeView.SelectedNode as TreeListNode;
            node?.ListView.ViewAsReport();
        }

        /// <summary>
        /// Passes the focused item's node, plus the node and item captions as titles, to the
        /// current panel's report.
        /// </summary>
        private void menuLowerPanel_Click(object sender, EventArgs e)
        {
            TreeListNode node = treeListControl1.TreeView.SelectedNode as TreeListNode;

            if (node == null)
            {
                return;
            }

            WinConsoleListViewItem focusedItem = treeListControl1.ListView.FocusedItem as WinConsoleListViewItem;

            if (_currentSelectedLowerPanel != null && focusedItem != null)
            {
                _currentSelectedLowerPanel.ViewAsReport(focusedItem.TreeNode, node.Text, focusedItem.Text);
            }
        }

        /// <summary>
        /// Runs the same dashboard command whose enabled state EnableButtons checked.
        /// </summary>
        private void btnDashboard_Click(object sender, EventArgs e)
        {
            treeListControl1.ExecuteCommand("@" + Resources.GetString("MenuItemDisplayDashboard"));
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpApi.Help.ShowHelp(SecurityActivityHelpId);
        }

        /// <summary>
        /// The computer defaults to the current panel's computer, or -1 when no panel is shown. It
        /// is replaced by the first selected row when that row is a Computer. Errors in that lookup
        /// are ignored, so the fallback stands.
        /// </summary>
        private void btnPurge_Click(object sender, EventArgs e)
        {
            int computerId = _currentSelectedLowerPanel?.CurrentComputerIdn ?? -1;
            
            try
            {
                if (treeListControl1.ListView.SelectedIndices.Count > 0 && treeListControl1.ListView.SelectedItems_VirtualOrNot[0].TreeNode is Computer)
                {
                    computerId = (((WinConsoleListViewItem)treeListControl1.ListView.SelectedItems[0]).TreeNode as Computer).ID;
                }
            }
            catch (Exception) { }

            PurgeActivityForm form = new PurgeActivityForm(computerId, _selectedActivityType);

            if (DialogResult.OK == form.ShowDialog())
            {
                RefreshInfo();
            }
        }

        /// <summary>
        /// Opens the alert form without blocking, owned by the main window.
        /// </summary>
        private void btnSummary_Click(object sender, EventArgs e)
        {
            AlertForm form = new AlertForm();
            form.Owner = (Form)FormMain._formMain;
            form.Show();
        }

        /// <summary>
        /// Checks again at click time that the add-charts command is enabled before running it.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            WinConsoleContextMenu menu = treeListControl1.PopupContextMenu();
            if (treeListControl1.IsMenuItemEnabled(menu, "@" + Resources.GetString("MenuItemAddCharts")))
            {
                treeListControl1.ExecuteCommand("@" + Resources.GetString("MenuItemAddCharts"));
                return;
            }
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            treeListControl1.ExecuteCommand("MenuItem.Properties");
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            treeListControl1.ExecuteCommand("MenuItem.Delete");

        }

        /// <summary>
        /// Rights are read each time the menu opens. Threshold settings stays enabled here because
        /// its form applies read-only mode itself. The logon check is reloaded from storage.
        /// </summary>
        private void btnSettings_DropDownOpening(object sender, EventArgs e)
        {
            bool canModifySettings = UserHasEditRight;

            menuAlertSettings.Enabled = canModifySettings;
            menuGenerateAuthCode.Enabled = canModifySettings;
            
            SetLogonAlertChecked();
        }
        #endregion

        private static ImageList _toolbarImageList = new ImageList();
        /// <summary>
        /// Empty when no form exists or when the current scope ID is not in the scope drop-down.
        /// </summary>
        internal static string CurrentScopeName
        {
            get
            {
                if (CurrentInstance == null)
                    return "";

                return CurrentInstance.GetScopeNameFromToolbar(GlobalBiz.CurrentScopeIdn);
            }
            
        }

        /// <summary>
        /// Linear search of the drop-down items by scope ID; returns an empty string when no item
        /// matches.
        /// </summary>
        internal string GetScopeNameFromToolbar(int scopeIdn)
        {
            foreach (ToolStripMenuItemEx item in btnScope.DropDownItems)
            {
                if (((Scope2)item.UserData).ID == scopeIdn)
                {
                    return ((Scope2)item.UserData).Name;
                }
            }

            return "";
        }

        private void crowdStrikeActionCenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CrowdStrikeActionCenter crowdStrikeActionCenter = new CrowdStrikeActionCenter();
            crowdStrikeActionCenter.ShowDialog();
        }

        /// <summary>
        /// Only the call flagged as first handler proceeds, and it acts on the whole Nodes
        /// collection. One computer opens the single-computer dialog; any other count, including
        /// zero, opens the multi-computer dialog, which is disposed when it closes.
        /// </summary>
        private void HandleIsolateFromNetwork(object sender, EventArgs e)
        {
            WinconsoleEventArgs args = e as WinconsoleEventArgs;
            if (args == null || !args.bFirstHandler || args.Nodes == null)
                return;

            List<Computer> computerList = new List<Computer>();

            foreach (object item in args.Nodes)
            {
                computerList.Add(item as Computer);
            }

            if (computerList.Count == 1)
            {
                Computer computer = computerList[0];
                IsolateForm isolateForm = new IsolateForm(computer);
                isolateForm.ShowDialog();
            }
            else
            {
                using (MultiIsolateForm isolateForm = new MultiIsolateForm(computerList))
                    isolateForm.ShowDialog(true);
            }
        }

        /// <summary>
        /// A single computer needs a Yes confirmation. The stored isolation action type is set to
        /// recover before the device call, and a failed call shows a warning. Several computers go
        /// to the multi-computer dialog in recover mode. Exceptions are logged, not shown.
        /// </summary>
        private void HandleRecoverFromIsolated(object sender, EventArgs e)
        {
            WinconsoleEventArgs args = e as WinconsoleEventArgs;
            if (args == null || !args.bFirstHandler || args.Nodes == null)
                return;
            try
            {
                List<Computer> computerList = new List<Computer>();

                foreach (object item in args.Nodes)
                {
                    computerList.Add(item as Computer);
                }

                if (computerList.Count == 1)
                {
                    if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(PatchBiz.PatchResources.GetString("PatchMessage.ConfirmRecover.Message"),
                        PatchBiz.PatchResources.GetString("PatchMessage.ConfirmRecover.Title"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning))
                    {
                        Computer computer = computerList[0];

                        PatchBiz.SecurityAction.SetIsolationActionType(computer.ID, false);
                        if (!EPSHelpers.IsolateOrRecoverDevice(computer.ID, computer.DisplayName, false))
                        { 
                            System.Windows.Forms.MessageBox.Show(PatchBiz.PatchResources.GetString("PatchMessage.RecoverError.Message"),
                        PatchBiz.PatchResources.GetString("PatchMessage.RecoverError.Title"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                        }

                    }
                }
                else
                {
                    using (MultiIsolateForm isolateForm = new MultiIsolateForm(computerList))
                        isolateForm.ShowDialog(false);

                }
            }
            catch (Exception exception)
            {
                RollingLog.Log(exception.ToString());
            }
        }
        /// <summary>
        /// Every condition must hold: the computer is not the core by display name, has no status
        /// bit in the mask, the product is not in inventory-only or patch-only mode, the platform
        /// is not Linux, HP-UX, Solaris or Mac, and IsHIPSInstalled returns true. For example, a
        /// Mac is always excluded.
        /// </summary>
        internal static bool IsolationFeatureAvailable(Computer computer)
        {
            if (computer.DisplayName != DBCache.db.CoreName &&
                ((int)computer.Status & NonIsolatableStatusMask) == 0 &&
                !Global.InventoryOnly && !Global.PatchOnly &&
                !computer.IsLinux && !computer.IsHPUX && !computer.IsSolaris && !computer.IsMac &&
                PatchBiz.SecurityAction.IsHIPSInstalled(computer.ID))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Entry requires either the isolate right or the default right, but each item also needs
        /// the isolate right, so the default right alone adds nothing. Only managed or agentless
        /// computers get entries. Availability from IsolationFeatureAvailable is passed to each
        /// item.
        /// </summary>
        private void Computer_AddingContextMenus(object sender, WinConsoleContextMenu menu)
        {
            if (ResolutionFactory.CheckRights(IsolateRight) ||
                ResolutionFactory.CheckRights(DefaultRight))
            {
                Computer computer = sender as Computer;
                List<MenuItem> securityMenuItems = new List<MenuItem>();
                if (computer.DALSALORManaged || computer.IsAgentlessDevice)
                {
                    bool isIsolationAvailable = IsolationFeatureAvailable(computer);
                    bool isCompIsolated, canIsolate;
                    // With several computers selected, both entries are offered without querying
                    // each one. A single computer gets only the entry opposite to its current
                    // isolation state.
                    if (computer.Parent?.SelectedNodesCount > 1)
                    {
                        isCompIsolated = true;
                        canIsolate = true;
                    }
                    else
                    {
                        isCompIsolated = PatchBiz.SecurityAction.IsComputerIsolatedFromNetwork(computer.ID);
                        canIsolate = !isCompIsolated;
                    }


                    if (isCompIsolated && ResolutionFactory.CheckRights(IsolateRight))
                    {
                        securityMenuItems.Add(new WinConsoleMenuItem(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.RecoverFromIsolated"), HandleRecoverFromIsolated, false, isIsolationAvailable));
                    }

                    if (canIsolate && ResolutionFactory.CheckRights(IsolateRight))
                    {
                        securityMenuItems.Add(new WinConsoleMenuItem(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.IsolateFromNetwork"), HandleIsolateFromNetwork, false, isIsolationAvailable));
                    }
                }
                if (securityMenuItems.Count > 0)
                {
                    string securityAndPatchTitle = PatchBiz.PatchResources.GetMenuString("PatchMenuItem.SecurityAndPatch");

                    // New items join an existing security-and-patch submenu when one is present,
                    // and otherwise form that submenu.
                    if (menu.ContainsMenuItem(securityAndPatchTitle))
                    {
                        WinConsoleMenuItem mnuSecurityAndPatch = menu.GetMenuItem(securityAndPatchTitle);
                        mnuSecurityAndPatch.MenuItems.AddRange(securityMenuItems.ToArray());
                    }
                    else
                    {
                        menu.Add(securityAndPatchTitle, securityMenuItems.ToArray());
                    }
                }

            }
        }
        
        private static bool bHookedContextMenusNotify = false;

        /// <summary>
        /// Walks from the root to the antivirus node, then to its licenses node, and selects the
        /// first out-of-date licenses node found. A missing form or an empty tree throws, the error
        /// is logged, and the method returns false, as it does when no such node exists.
        /// </summary>
        public static bool SelectAVLicenseExpiringNodes()   
        {
            // Don't pass addTool==true here because if it isn't already loaded, we don't want to create it, just Find it.
            FormMain.GetTool("SecurityActivityForm");

            try
            {
                SecurityActivityRootNode rootNode = SecurityActivityForm.CurrentInstance.treeListControl1.TreeView.Nodes[0] as SecurityActivityRootNode;
                if (rootNode == null)
                    return false;

                foreach (TreeListNode childNode in rootNode.Nodes)
                {
                    if (childNode is CyviViaAntivirusRootNode)
                    {
                        foreach (TreeListNode licensesNode in childNode.Nodes)
                        {
                            if (licensesNode is LicensesRootNode)
                            {
                                foreach (TreeListNode node in licensesNode.Nodes)
                                {
                                    if (node is LicensesOutOfDateNode)
                                    {
                                        SecurityActivityForm.CurrentInstance.treeListControl1.TreeView.SelectedNode = node;
                                        node.EnsureVisible();
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RollingLog.Log("Failed to select the 'near expiration' node in security activity: {0}", e.Message);
            }

            return false;
        }

        /// <summary>
        /// Searches only the direct children of the application-control node and matches the exact
        /// runtime type, so a subclass of nodeType does not match. Failures are logged and return
        /// false.
        /// </summary>
        public static bool SelectAppActivityNode(Type nodeType)
        {
            // Don't pass addTool==true here because if it isn't already loaded, we don't want to create it, just Find it.
            FormMain.GetTool("SecurityActivityForm");

            try
            {
                SecurityActivityRootNode rootNode = SecurityActivityForm.CurrentInstance.treeListControl1.TreeView.Nodes[0] as SecurityActivityRootNode;
                if (rootNode == null)
                    return false;

                foreach (TreeListNode childNode in rootNode.Nodes)
                {
                    if (childNode is ApplicationControlRootNode)
                    {
                        foreach (TreeListNode node in childNode.Nodes)
                        {
                            if (node.GetType() == nodeType)
                            {
                                SecurityActivityForm.CurrentInstance.treeListControl1.TreeView.SelectedNode = node;
                                node.EnsureVisible();
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RollingLog.Log("Failed to select the 'near expiration' node in security activity: {0}", e.Message);
            }

            return false;
        }

    }
}
