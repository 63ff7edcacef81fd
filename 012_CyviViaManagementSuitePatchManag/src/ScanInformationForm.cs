/*
 * Shows computer scan status in a single-instance window with two areas. The upper area is a tree
 * list with three root nodes. The lower area is a tabbed panel that appears only when the selected
 * tree node is an AffectedComputersNode. Selecting computers in the upper list clears the lower
 * panel at once; after a short timer-driven delay, only the visible tab is rebuilt, filtered to
 * those computers. The vulnerability type comes from a sorted dropdown and is kept in a shared
 * StateInformation object that every root node is built with. Splitter position and selected tab
 * are saved per user, and an application-wide message filter turns F5 into a refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz.Filters;
using static CyviVia.ManagementSuite.PatchBiz.Vulnerability;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// Only one instance is kept, in the static field myself. Callers open it through Go or its
    /// overloads rather than the constructor, and the Closing handler clears the field so that the
    /// next Go builds a fresh window.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Form")]
    public class ScanInformationForm :
        CyviVia.ManagementSuite.WinConsole.SaveableForm,
        System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Win32 message identifiers for key-down and system-key-down; PreFilterMessage compares
        /// only against WM_KEYDOWN.
        /// </summary>
        public const Int32 WM_KEYDOWN = 0x100;
        public const Int32 WM_SYSKEYDOWN = 0x104;

        /// <summary>
        /// Static, so shared by every instance. The constructor replaces _viewImageList with the
        /// list loaded from PatchForm and hands it to the tree list and to all four lower list
        /// views.
        /// </summary>
        private static System.Windows.Forms.ImageList _viewImageList = new System.Windows.Forms.ImageList();
        private static System.Windows.Forms.ImageList _toolbarImageList = new System.Windows.Forms.ImageList();

        private System.ComponentModel.IContainer components;
        public CyviVia.ManagementSuite.WinConsole.TreeListControl treeListControl1;

        /// <summary>
        /// The three root nodes of the upper tree. LoadTree replaces them on each call, and the
        /// static Go overloads select one of them after the form is shown.
        /// </summary>
        private NotRecentlyScannedNode _notRecentlyScannedNode;
        private NeverScannedNode _neverScannedNode;
        private AffectedComputersGroupNode _affectedComputersGroup;
        /// <summary>
        /// Node backing the list view on the visible lower tab. It is null whenever the lower panel
        /// is cleared, so every user of it checks for null first.
        /// </summary>
        private ComputerVulnerabilitiesNode _definitions;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.TabControl tabControlScanInfo;
        private System.Windows.Forms.TabPage tabPageDetected;
        private System.Windows.Forms.TabPage tabPageNotDetected;
        private CyviVia.ManagementSuite.WinConsole.WinConsoleListView listViewDetected;
        private CyviVia.ManagementSuite.WinConsole.WinConsoleListView listViewNotDetected;
        private System.Windows.Forms.Label labelDetected;
        private System.Windows.Forms.Label labelNotDetected;
        private System.Windows.Forms.TabPage tabPageNotScanned;
        private CyviVia.ManagementSuite.WinConsole.WinConsoleListView listViewNotScanned;
        private System.Windows.Forms.Label labelNotScanned;
        private System.Windows.Forms.ComboBox cbTypes;
        private System.Windows.Forms.Label labelTypes;
        private System.Windows.Forms.ToolStripStatusLabel status;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabPage tabPagePatchInstalled;
        private CyviVia.ManagementSuite.WinConsole.WinConsoleListView listViewPatchInstalled;
        private System.Windows.Forms.Label labelPatchInstalled;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Filter state passed to each root node's constructor. Its Type is set from the dropdown
        /// before the tree is built and again on every refresh.
        /// </summary>
        private StateInformation _stateInfo;
        private System.Windows.Forms.Label labelFilter;
        private CyviVia.ManagementSuite.WinConsole.WinConsoleTreeView winConsoleTreeView1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnAdjustThresholds;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem upperPanelColumnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lowerPanelColumnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton btnViewAsReport;
        private System.Windows.Forms.ToolStripMenuItem upperPanelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lowerPanelToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnHelp;
        /// <summary>
        /// One entry per lower tab, tying a tab page to its label, label format string,
        /// vulnerability category and list view. UpdatePanelInfo scans it for the entry matching
        /// the selected tab.
        /// </summary>
        private PanelUpdateInfo[] _panelUpdateInfo;

        /// <summary>
        /// Rebuilds the upper tree while keeping the same root position selected. The old selection
        /// is located by reference among the previous roots, and its index (default 0) is applied
        /// to the new array, because the new node objects are different instances.
        /// </summary>
        private void LoadTree()
        {
            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            #region Remember the selected tree node
            TreeListNode[] nodes = new TreeListNode[] { _notRecentlyScannedNode,
                                                        _neverScannedNode,
                                                        _affectedComputersGroup };
            int selectedNodeIndex = 0;
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i] == this.treeListControl1.TreeView.SelectedNode)
                {
                    selectedNodeIndex = i;
                    break;
                }
            }
            #endregion // Remember the selected tree node

            #region Create the tree structure
            // Type has to be current before the nodes are constructed, since each of them receives
            // _stateInfo.
            _stateInfo.Type = this.GetCurrentTypeToDisplay();
            _notRecentlyScannedNode = new NotRecentlyScannedNode(this._stateInfo);
            _neverScannedNode = new NeverScannedNode(this._stateInfo);
            _affectedComputersGroup = new AffectedComputersGroupNode(this._stateInfo);

            nodes = new TreeListNode[] { _notRecentlyScannedNode,
                                         _neverScannedNode,
                                         _affectedComputersGroup };
            this.treeListControl1.SetRootTreeNodes(nodes);

            this.treeListControl1.TreeView.SelectedNode = nodes[selectedNodeIndex];
            #endregion // Create the tree structure

            this._affectedComputersGroup.ExpandAll();
            // The handler is called directly so that the lower panel and status text are reset and
            // the saved computer selection is reapplied to the rebuilt list.
            this.TreeView_AfterSelect(null, new TreeViewEventArgs(this.treeListControl1.TreeView.SelectedNode));

            System.Windows.Forms.Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Re-reads the dropdown type into the shared state, updates the scope label and refreshes
        /// the selected tree node. It is reached from the dropdown, F5, the refresh button and an
        /// accepted thresholds dialog. Any exception inside is caught and discarded.
        /// </summary>
        public void RefreshInfo()
        {
            try
            {
                System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                this._stateInfo.Type = this.GetCurrentTypeToDisplay();

                this.labelFilter.Text = string.Format(PatchResources.GetString("Text.Scope"), PatchForm.CurrentScopeName);
                this.treeListControl1.TreeView.SelectedNode.Refresh();

                System.Windows.Forms.Cursor.Current = oldCursor;
            }
            catch { }
        }

        /// <summary>
        /// Closes the single instance if there is one and clears the static field, so a later Go
        /// creates a new form.
        /// </summary>
        internal static void CloseExistingForms()
        {
            if (myself != null)
            {
                myself.Close();
                myself = null;
            }
        }
        private static ScanInformationForm myself = null;

        /// <summary>
        /// Returns the single instance, creating and showing it on first use. An existing instance
        /// is focused, has its type dropdown reloaded and is restored if minimized. For a new
        /// instance, Show raises Load, which builds the tree before Go returns.
        /// </summary>
        public static ScanInformationForm Go()
        {
            ScanInformationForm form;

            if (myself != null)
            {
                form = myself;

                form.Focus();
                form.LoadTypesDropdown();

                if (form.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                    form.WindowState = System.Windows.Forms.FormWindowState.Normal;
                return form;
            }

            form = new ScanInformationForm();
            myself = form;
            form.Show();
            return form;
        }
        /// <summary>
        /// Delay counter for timer1. A value of -1 means no update is pending. A selection in the
        /// upper list sets it to 0, and each tick advances it until the delayed panel update fires.
        /// </summary>
        private Int32 timerCount = -1;
        /// <summary>
        /// Used as a set of computer IDs selected in the upper list; only the keys matter. It
        /// survives tree rebuilds so RestoreSelectedComputerIdns can reselect the same computers.
        /// </summary>
        private Dictionary<Int32, bool> selectedComputerIDs = new Dictionary<Int32, bool>();

        /// <summary>
        /// The message filter registered here is removed in Dispose. Each lower list view is linked
        /// to winConsoleTreeView1, which UpdatePanelInfo fills with the node that backs the visible
        /// list.
        /// </summary>
        public ScanInformationForm()
        {
            this.InitializeComponent();

            this.NoResizeOnLoad = true;

            this._stateInfo = new StateInformation();
            // UpdatePanelInfo formats each label string with three arguments: severity, type
            // display string and the selected computer names.
            this._panelUpdateInfo = new PanelUpdateInfo[] {
                new PanelUpdateInfo(tabPageDetected, labelDetected, PatchResources.GetString("ScanInformation.DetectedLabel"), ComputerVulnerabilityType.Detected, listViewDetected),
                new PanelUpdateInfo(tabPageNotDetected, labelNotDetected, PatchResources.GetString("ScanInformation.NotDetectedLabel"), ComputerVulnerabilityType.NotDetected, listViewNotDetected),
                new PanelUpdateInfo(tabPageNotScanned, labelNotScanned, PatchResources.GetString("ScanInformation.NotScannedLabel"), ComputerVulnerabilityType.NotScanned, listViewNotScanned),
                new PanelUpdateInfo(tabPagePatchInstalled, labelPatchInstalled, PatchResources.GetString("ScanInformation.PatchInstalledLabel"), ComputerVulnerabilityType.PatchInstalled, listViewPatchInstalled)
            };

            System.Windows.Forms.Application.AddMessageFilter(this);

            this.treeListControl1.ListView.SelectedIndexChanged += new EventHandler(this.HandleSelectedIndexChanged);
            this.treeListControl1.TreeView.AfterSelect += new TreeViewEventHandler(this.TreeView_AfterSelect);
            this.treeListControl1.ListView.Enter += new EventHandler(this.ListView_Enter);

            // Several computers can be chosen. The delayed update filters the lower panel by all
            // of them, up to the cap in GetSelectedComputerIdnsAndNames.
            this.treeListControl1.ListView.MultiSelect = true;
            
            // Set the ImageLists.
            _viewImageList = PatchForm.LoadViewImageList();

            this.treeListControl1.ViewImageList = _viewImageList;
            this.listViewDetected.SmallImageList = _viewImageList;
            this.listViewDetected.OwnerDraw = true;
            this.listViewNotDetected.SmallImageList = _viewImageList;
            this.listViewNotDetected.OwnerDraw = true;
            this.listViewNotScanned.SmallImageList = _viewImageList;
            this.listViewNotScanned.OwnerDraw = true;
            this.listViewPatchInstalled.SmallImageList = _viewImageList;
            this.listViewPatchInstalled.OwnerDraw = true;

            this.listViewDetected.TreeView = this.winConsoleTreeView1;
            this.listViewNotDetected.TreeView = this.winConsoleTreeView1;
            this.listViewNotScanned.TreeView = this.winConsoleTreeView1;
            this.listViewPatchInstalled.TreeView = this.winConsoleTreeView1;
        }

        private void ListView_Enter(object sender, EventArgs e)
        {
            this.UpdateStatus(sender);
        }

        /// <summary>
        /// The application-wide filter is removed regardless of disposing, so it no longer calls
        /// into this form after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            System.Windows.Forms.Application.RemoveMessageFilter(this);

            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Among the settings made here: timer1 starts enabled with a 250 ms interval, the four
        /// lower list views share BottomListIndexChanged and BottomListEntered, and cbTypes is
        /// sorted and allows picking only existing items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanInformationForm));
            this.treeListControl1 = new CyviVia.ManagementSuite.WinConsole.TreeListControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.status = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.winConsoleTreeView1 = new CyviVia.ManagementSuite.WinConsole.WinConsoleTreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnAdjustThresholds = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.upperPanelColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lowerPanelColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnViewAsReport = new System.Windows.Forms.ToolStripDropDownButton();
            this.upperPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lowerPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.tabControlScanInfo = new System.Windows.Forms.TabControl();
            this.tabPageDetected = new System.Windows.Forms.TabPage();
            this.labelDetected = new System.Windows.Forms.Label();
            this.listViewDetected = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.tabPageNotDetected = new System.Windows.Forms.TabPage();
            this.listViewNotDetected = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.labelNotDetected = new System.Windows.Forms.Label();
            this.tabPagePatchInstalled = new System.Windows.Forms.TabPage();
            this.listViewPatchInstalled = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.labelPatchInstalled = new System.Windows.Forms.Label();
            this.tabPageNotScanned = new System.Windows.Forms.TabPage();
            this.listViewNotScanned = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.labelNotScanned = new System.Windows.Forms.Label();
            this.cbTypes = new System.Windows.Forms.ComboBox();
            this.labelTypes = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.labelFilter = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.tabControlScanInfo.SuspendLayout();
            this.tabPageDetected.SuspendLayout();
            this.tabPageNotDetected.SuspendLayout();
            this.tabPagePatchInstalled.SuspendLayout();
            this.tabPageNotScanned.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            ((VIBlend.WinForms.Controls.vButton)(this.maximizeButton)).VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ONENOTE2010;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            ((VIBlend.WinForms.Controls.vButton)(this.closeButton)).VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ONENOTE2010;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            ((VIBlend.WinForms.Controls.vButton)(this.minimizeButton)).VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ONENOTE2010;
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
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.status});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // status
            // 
            this.status.Name = "status";
            resources.ApplyResources(this.status, "status");
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.winConsoleTreeView1);
            this.panelTop.Controls.Add(this.treeListControl1);
            this.panelTop.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // winConsoleTreeView1
            // 
            this.winConsoleTreeView1.AllowDrop = true;
            this.winConsoleTreeView1.CanKeyboardPaste = true;
            resources.ApplyResources(this.winConsoleTreeView1, "winConsoleTreeView1");
            this.winConsoleTreeView1.HandleCutCopyPasteHotkeys = true;
            this.winConsoleTreeView1.HideSelection = false;
            this.winConsoleTreeView1.ItemHeight = 17;
            this.winConsoleTreeView1.LabelEdit = true;
            this.winConsoleTreeView1.Name = "winConsoleTreeView1";
            this.winConsoleTreeView1.PathSeparator = "+";
            this.winConsoleTreeView1.SelectedNode = null;
            this.winConsoleTreeView1.SuckMyKeys = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefresh,
            this.btnAdjustThresholds,
            this.toolStripDropDownButton1,
            this.btnViewAsReport,
            this.btnHelp});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.refresh_transparent;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnAdjustThresholds
            // 
            this.btnAdjustThresholds.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdjustThresholds.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.agentBehavior;
            resources.ApplyResources(this.btnAdjustThresholds, "btnAdjustThresholds");
            this.btnAdjustThresholds.Name = "btnAdjustThresholds";
            this.btnAdjustThresholds.Click += new System.EventHandler(this.btnAdjustThresholds_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upperPanelColumnsToolStripMenuItem,
            this.lowerPanelColumnsToolStripMenuItem});
            this.toolStripDropDownButton1.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.columns;
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // upperPanelColumnsToolStripMenuItem
            // 
            this.upperPanelColumnsToolStripMenuItem.Name = "upperPanelColumnsToolStripMenuItem";
            resources.ApplyResources(this.upperPanelColumnsToolStripMenuItem, "upperPanelColumnsToolStripMenuItem");
            this.upperPanelColumnsToolStripMenuItem.Click += new System.EventHandler(this.menuItemUpperPanelColumns_Select);
            // 
            // lowerPanelColumnsToolStripMenuItem
            // 
            this.lowerPanelColumnsToolStripMenuItem.Name = "lowerPanelColumnsToolStripMenuItem";
            resources.ApplyResources(this.lowerPanelColumnsToolStripMenuItem, "lowerPanelColumnsToolStripMenuItem");
            this.lowerPanelColumnsToolStripMenuItem.Click += new System.EventHandler(this.menuItemLowerPanelColumns_Select);
            // 
            // btnViewAsReport
            // 
            this.btnViewAsReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewAsReport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upperPanelToolStripMenuItem,
            this.lowerPanelToolStripMenuItem});
            this.btnViewAsReport.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.log1;
            resources.ApplyResources(this.btnViewAsReport, "btnViewAsReport");
            this.btnViewAsReport.Name = "btnViewAsReport";
            // 
            // upperPanelToolStripMenuItem
            // 
            this.upperPanelToolStripMenuItem.Name = "upperPanelToolStripMenuItem";
            resources.ApplyResources(this.upperPanelToolStripMenuItem, "upperPanelToolStripMenuItem");
            this.upperPanelToolStripMenuItem.Click += new System.EventHandler(this.upperPanelReportMenuItem_Click);
            // 
            // lowerPanelToolStripMenuItem
            // 
            this.lowerPanelToolStripMenuItem.Name = "lowerPanelToolStripMenuItem";
            resources.ApplyResources(this.lowerPanelToolStripMenuItem, "lowerPanelToolStripMenuItem");
            this.lowerPanelToolStripMenuItem.Click += new System.EventHandler(this.lowerPanelReportMenuItem_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.help;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.tabControlScanInfo);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // tabControlScanInfo
            // 
            this.tabControlScanInfo.Controls.Add(this.tabPageDetected);
            this.tabControlScanInfo.Controls.Add(this.tabPageNotDetected);
            this.tabControlScanInfo.Controls.Add(this.tabPagePatchInstalled);
            this.tabControlScanInfo.Controls.Add(this.tabPageNotScanned);
            resources.ApplyResources(this.tabControlScanInfo, "tabControlScanInfo");
            this.tabControlScanInfo.Name = "tabControlScanInfo";
            this.tabControlScanInfo.SelectedIndex = 0;
            this.tabControlScanInfo.SelectedIndexChanged += new System.EventHandler(this.tabControlScanInfo_SelectedIndexChanged);
            // 
            // tabPageDetected
            // 
            this.tabPageDetected.BackColor = System.Drawing.Color.Transparent;
            this.tabPageDetected.Controls.Add(this.labelDetected);
            this.tabPageDetected.Controls.Add(this.listViewDetected);
            resources.ApplyResources(this.tabPageDetected, "tabPageDetected");
            this.tabPageDetected.Name = "tabPageDetected";
            this.tabPageDetected.UseVisualStyleBackColor = true;
            // 
            // labelDetected
            // 
            resources.ApplyResources(this.labelDetected, "labelDetected");
            this.labelDetected.AutoEllipsis = true;
            this.labelDetected.Name = "labelDetected";
            // 
            // listViewDetected
            // 
            this.listViewDetected.AcceptsKeyboardInput = true;
            this.listViewDetected.AllowDrop = true;
            resources.ApplyResources(this.listViewDetected, "listViewDetected");
            this.listViewDetected.CanDiscover = false;
            this.listViewDetected.CanKeyboardPaste = true;
            this.listViewDetected.ColumnSorting = true;
            this.listViewDetected.DataMember = null;
            this.listViewDetected.DataSource = null;
            this.listViewDetected.DoSearch = false;
            this.listViewDetected.FullRowSelect = true;
            this.listViewDetected.HeaderImageList = null;
            this.listViewDetected.HideContextMenu = false;
            this.listViewDetected.HideSelection = false;
            this.listViewDetected.IsAgentList = false;
            this.listViewDetected.LabelEdit = true;
            this.listViewDetected.Name = "listViewDetected";
            this.listViewDetected.SearchColumn = 0;
            this.listViewDetected.SearchCriteria = null;
            this.listViewDetected.ShowAllOnEmptySearch = true;
            this.listViewDetected.ShowAllOnEmptySearchEnabled = false;
            this.listViewDetected.SortAscending = true;
            this.listViewDetected.SortColumn = 0;
            this.listViewDetected.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.listViewDetected.TreeView = null;
            this.listViewDetected.UseCompatibleStateImageBehavior = false;
            this.listViewDetected.View = System.Windows.Forms.View.Details;
            this.listViewDetected.SelectedIndexChanged += new System.EventHandler(this.BottomListIndexChanged);
            this.listViewDetected.Enter += new System.EventHandler(this.BottomListEntered);
            // 
            // tabPageNotDetected
            // 
            this.tabPageNotDetected.BackColor = System.Drawing.Color.Transparent;
            this.tabPageNotDetected.Controls.Add(this.listViewNotDetected);
            this.tabPageNotDetected.Controls.Add(this.labelNotDetected);
            resources.ApplyResources(this.tabPageNotDetected, "tabPageNotDetected");
            this.tabPageNotDetected.Name = "tabPageNotDetected";
            this.tabPageNotDetected.UseVisualStyleBackColor = true;
            // 
            // listViewNotDetected
            // 
            this.listViewNotDetected.AcceptsKeyboardInput = true;
            this.listViewNotDetected.AllowDrop = true;
            resources.ApplyResources(this.listViewNotDetected, "listViewNotDetected");
            this.listViewNotDetected.CanDiscover = false;
            this.listViewNotDetected.CanKeyboardPaste = true;
            this.listViewNotDetected.ColumnSorting = true;
            this.listViewNotDetected.DataMember = null;
            this.listViewNotDetected.DataSource = null;
            this.listViewNotDetected.DoSearch = false;
            this.listViewNotDetected.FullRowSelect = true;
            this.listViewNotDetected.HeaderImageList = null;
            this.listViewNotDetected.HideContextMenu = false;
            this.listViewNotDetected.HideSelection = false;
            this.listViewNotDetected.IsAgentList = false;
            this.listViewNotDetected.LabelEdit = true;
            this.listViewNotDetected.Name = "listViewNotDetected";
            this.listViewNotDetected.SearchColumn = 0;
            this.listViewNotDetected.SearchCriteria = null;
            this.listViewNotDetected.ShowAllOnEmptySearch = true;
            this.listViewNotDetected.ShowAllOnEmptySearchEnabled = false;
            this.listViewNotDetected.SortAscending = true;
            this.listViewNotDetected.SortColumn = 0;
            this.listViewNotDetected.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.listViewNotDetected.TreeView = null;
            this.listViewNotDetected.UseCompatibleStateImageBehavior = false;
            this.listViewNotDetected.View = System.Windows.Forms.View.Details;
            this.listViewNotDetected.SelectedIndexChanged += new System.EventHandler(this.BottomListIndexChanged);
            this.listViewNotDetected.Enter += new System.EventHandler(this.BottomListEntered);
            // 
            // labelNotDetected
            // 
            resources.ApplyResources(this.labelNotDetected, "labelNotDetected");
            this.labelNotDetected.AutoEllipsis = true;
            this.labelNotDetected.Name = "labelNotDetected";
            // 
            // tabPagePatchInstalled
            // 
            this.tabPagePatchInstalled.BackColor = System.Drawing.Color.Transparent;
            this.tabPagePatchInstalled.Controls.Add(this.listViewPatchInstalled);
            this.tabPagePatchInstalled.Controls.Add(this.labelPatchInstalled);
            resources.ApplyResources(this.tabPagePatchInstalled, "tabPagePatchInstalled");
            this.tabPagePatchInstalled.Name = "tabPagePatchInstalled";
            this.tabPagePatchInstalled.UseVisualStyleBackColor = true;
            // 
            // listViewPatchInstalled
            // 
            this.listViewPatchInstalled.AcceptsKeyboardInput = true;
            this.listViewPatchInstalled.AllowDrop = true;
            resources.ApplyResources(this.listViewPatchInstalled, "listViewPatchInstalled");
            this.listViewPatchInstalled.CanDiscover = false;
            this.listViewPatchInstalled.CanKeyboardPaste = true;
            this.listViewPatchInstalled.ColumnSorting = true;
            this.listViewPatchInstalled.DataMember = null;
            this.listViewPatchInstalled.DataSource = null;
            this.listViewPatchInstalled.DoSearch = false;
            this.listViewPatchInstalled.FullRowSelect = true;
            this.listViewPatchInstalled.HeaderImageList = null;
            this.listViewPatchInstalled.HideContextMenu = false;
            this.listViewPatchInstalled.HideSelection = false;
            this.listViewPatchInstalled.IsAgentList = false;
            this.listViewPatchInstalled.LabelEdit = true;
            this.listViewPatchInstalled.Name = "listViewPatchInstalled";
            this.listViewPatchInstalled.SearchColumn = 0;
            this.listViewPatchInstalled.SearchCriteria = null;
            this.listViewPatchInstalled.ShowAllOnEmptySearch = true;
            this.listViewPatchInstalled.ShowAllOnEmptySearchEnabled = false;
            this.listViewPatchInstalled.SortAscending = true;
            this.listViewPatchInstalled.SortColumn = 0;
            this.listViewPatchInstalled.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.listViewPatchInstalled.TreeView = null;
            this.listViewPatchInstalled.UseCompatibleStateImageBehavior = false;
            this.listViewPatchInstalled.View = System.Windows.Forms.View.Details;
            this.listViewPatchInstalled.SelectedIndexChanged += new System.EventHandler(this.BottomListIndexChanged);
            this.listViewPatchInstalled.Enter += new System.EventHandler(this.BottomListEntered);
            // 
            // labelPatchInstalled
            // 
            resources.ApplyResources(this.labelPatchInstalled, "labelPatchInstalled");
            this.labelPatchInstalled.AutoEllipsis = true;
            this.labelPatchInstalled.Name = "labelPatchInstalled";
            // 
            // tabPageNotScanned
            // 
            this.tabPageNotScanned.BackColor = System.Drawing.Color.Transparent;
            this.tabPageNotScanned.Controls.Add(this.listViewNotScanned);
            this.tabPageNotScanned.Controls.Add(this.labelNotScanned);
            resources.ApplyResources(this.tabPageNotScanned, "tabPageNotScanned");
            this.tabPageNotScanned.Name = "tabPageNotScanned";
            this.tabPageNotScanned.UseVisualStyleBackColor = true;
            // 
            // listViewNotScanned
            // 
            this.listViewNotScanned.AcceptsKeyboardInput = true;
            this.listViewNotScanned.AllowDrop = true;
            resources.ApplyResources(this.listViewNotScanned, "listViewNotScanned");
            this.listViewNotScanned.CanDiscover = false;
            this.listViewNotScanned.CanKeyboardPaste = true;
            this.listViewNotScanned.ColumnSorting = true;
            this.listViewNotScanned.DataMember = null;
            this.listViewNotScanned.DataSource = null;
            this.listViewNotScanned.DoSearch = false;
            this.listViewNotScanned.FullRowSelect = true;
            this.listViewNotScanned.HeaderImageList = null;
            this.listViewNotScanned.HideContextMenu = false;
            this.listViewNotScanned.HideSelection = false;
            this.listViewNotScanned.IsAgentList = false;
            this.listViewNotScanned.LabelEdit = true;
            this.listViewNotScanned.Name = "listViewNotScanned";
            this.listViewNotScanned.SearchColumn = 0;
            this.listViewNotScanned.SearchCriteria = null;
            this.listViewNotScanned.ShowAllOnEmptySearch = true;
            this.listViewNotScanned.ShowAllOnEmptySearchEnabled = false;
            this.listViewNotScanned.SortAscending = true;
            this.listViewNotScanned.SortColumn = 0;
            this.listViewNotScanned.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.listViewNotScanned.TreeView = null;
            this.listViewNotScanned.UseCompatibleStateImageBehavior = false;
            this.listViewNotScanned.View = System.Windows.Forms.View.Details;
            this.listViewNotScanned.SelectedIndexChanged += new System.EventHandler(this.BottomListIndexChanged);
            this.listViewNotScanned.Enter += new System.EventHandler(this.BottomListEntered);
            // 
            // labelNotScanned
            // 
            resources.ApplyResources(this.labelNotScanned, "labelNotScanned");
            this.labelNotScanned.AutoEllipsis = true;
            this.labelNotScanned.Name = "labelNotScanned";
            // 
            // cbTypes
            // 
            this.cbTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTypes, "cbTypes");
            this.cbTypes.Name = "cbTypes";
            this.cbTypes.Sorted = true;
            this.cbTypes.SelectedIndexChanged += new System.EventHandler(this.cbTypes_SelectedIndexChanged);
            // 
            // labelTypes
            // 
            this.labelTypes.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.labelTypes, "labelTypes");
            this.labelTypes.Name = "labelTypes";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 250;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.AutoEllipsis = true;
            this.label1.Name = "label1";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.tabPage2.Controls.Add(this.label2);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.AutoEllipsis = true;
            this.label2.Name = "label2";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.Transparent;
            this.tabPage3.Controls.Add(this.label3);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.AutoEllipsis = true;
            this.label3.Name = "label3";
            // 
            // labelFilter
            // 
            this.labelFilter.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.labelFilter, "labelFilter");
            this.labelFilter.Name = "labelFilter";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.cbTypes);
            this.Controls.Add(this.labelTypes);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.statusStrip1);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ScanInformationForm";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ONENOTE2010;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ScanInformationForm_Closing);
            this.Load += new System.EventHandler(this.ScanInformationForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScanInformationForm_HelpRequested);
            this.Resize += new System.EventHandler(this.ScanInformationForm_Resize);
            this.Controls.SetChildIndex(this.statusStrip1, 0);
            this.Controls.SetChildIndex(this.panelTop, 0);
            this.Controls.SetChildIndex(this.splitter1, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.Controls.SetChildIndex(this.labelTypes, 0);
            this.Controls.SetChildIndex(this.cbTypes, 0);
            this.Controls.SetChildIndex(this.labelFilter, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.tabControlScanInfo.ResumeLayout(false);
            this.tabPageDetected.ResumeLayout(false);
            this.tabPageNotDetected.ResumeLayout(false);
            this.tabPagePatchInstalled.ResumeLayout(false);
            this.tabPageNotScanned.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // Windows Form Designer generated code

        private void HandleConfigureLowerPanelColumns()
        {
            if (this._definitions != null)
                this._definitions.ConfigureColumns();
        }

        /// <summary>
        /// The status follows a lower list only while that list has focus. Selection changes made
        /// while focus is elsewhere leave the status text alone.
        /// </summary>
        private
        void BottomListIndexChanged(object sender, System.EventArgs e)
        {
            if (((WinConsoleListView)sender).Focused)
            {
                this.UpdateStatus(sender);
            }
        }

        /// <summary>
        /// Clears and rebuilds the lower panel at once with an empty computer list, then arms the
        /// timer if anything is selected. Every further change resets the counter to 0, so a burst
        /// of clicks yields one filtered update about 1.5 seconds after the last click.
        /// </summary>
        private void HandleSelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SaveSelectedComputerIdns();
            this.UpdatePanelInfo(false);
            this.UpdateStatus(sender);
            if(this.treeListControl1.ListView.SelectedItems.Count > 0)
            {
                timerCount = 0;
            }
        }

        /// <summary>
        /// The filter sees messages for the whole application, so ContainsFocus limits it to this
        /// form. Returning true consumes the key press; every other message passes through
        /// untouched.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.WParam.ToInt64() == 116 && // F5 key
                m.Msg == ScanInformationForm.WM_KEYDOWN &&
                this.ContainsFocus)
            {
                this.RefreshInfo();
                return true;
            }
            return false;
        }

        private void ScanInformationForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            HelpApi.Help.ShowHelp(HelpIDs.PatchScanInfo);
        }

        /// <summary>
        /// Selects the first dropdown item when none is selected, and returns Unknown if there is
        /// still no selection. Items are expected to be VulTypeToDisplay instances.
        /// </summary>
        private VulnerabilityType GetCurrentTypeToDisplay()
        {
            var vulType = VulnerabilityType.Unknown;

            if (this.cbTypes.SelectedItem == null)
                this.cbTypes.SelectedIndex = 0;
            if (this.cbTypes.SelectedItem != null)
                vulType = ((VulTypeToDisplay)this.cbTypes.SelectedItem).Type;
            return vulType;
        }

        private string GetTypeToDisplayString()
        {
            // The resource key is built from the enum name. For example, Unknown gives the key
            // "VulnerabilityType.Unknown".
            return PatchResources.GetString("VulnerabilityType." + this.GetCurrentTypeToDisplay());
        }

        private void LoadTypesDropdown()
        {
            PatchForm.LoadTypesDropdown(this.cbTypes);
        }

        private void cbTypes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.RefreshInfo();
        }

        private void ScanInformationForm_Load(object sender, System.EventArgs e)
        {
            // Order matters here: the dropdown must be loaded before LoadTree, because LoadTree
            // reads the current type from it.
            this.RestoreSplitterPosition();
            this.LoadTypesDropdown();
            this.LoadTree();
        }

        private void ScanInformationForm_Closing(object sender, CancelEventArgs e)
        {
            // Persists the layout and lower-panel column settings. Clearing myself makes the next
            // Go create a new form.
            this.SaveSplitterPosition();
            if (this._definitions != null)
                this._definitions.SaveColumns();
            myself = null;
        }

        #region Status bar

        /// <summary>
        /// Writes the selected and total item counts of the given list, for example 3 of 40. A
        /// sender that is not a WinConsoleListView falls back to the upper list.
        /// </summary>
        private void UpdateStatus(object sender)
        {
            WinConsoleListView listView = sender as WinConsoleListView;
            if (listView == null)
                listView = this.treeListControl1.ListView;
            this.status.Text = string.Format(PatchResources.GetString("StatusBar.ItemsSelected"),
                                               listView.SelectedItems.Count, listView.Items.Count);
        }

        /// <summary>
        /// Runs on tree selection changes and directly from LoadTree. Reselecting saved computers
        /// can raise the upper list's SelectedIndexChanged, which in turn schedules the delayed
        /// lower-panel update.
        /// </summary>
        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.ClearPanelInfo();
            this.status.Text = "";
            this.RestoreSelectedComputerIdns();
        }

        #endregion // Status bar

        #region Panels update

        // This gets called every 250 milli-seconds and the TimerCount
        //  increments by 1 until it reaches 6 (1.5 seconds).
        private void timer1_Tick(object sender, EventArgs e)
        {
            // While idle the counter stays at -1, which is below 6, so the tick returns. Once
            // armed at 0, six ticks bring it to 6; it is then reset to -1 and the panel is rebuilt
            // with the selected computers.
            if(timerCount >= 0)
            {
                timerCount++;
            }
            if(timerCount < 6)
            {
                return;
            }

            timerCount = -1;
            this.UpdatePanelInfo(true);
        }
        /// <summary>
        /// Settings keys include the user ID, so each user keeps their own layout. A saved splitter
        /// position is applied only if it is positive and still fits above the status strip. For
        /// example, with panelTop.Top 30, a splitter height of 4 and a status strip top of 500, a
        /// saved 400 gives 434 and is applied, while 480 gives 514 and is ignored.
        /// </summary>
        private void RestoreSplitterPosition()
        {
            int pos = PatchSettings.GetIntValue("ScanInformationFormSplitter." + GlobalBiz.UserID.ToString());
            if ( ((pos > 0) ) &&
				 ((pos + this.panelTop.Top + this.splitter1.Height) < this.statusStrip1.Top)
               )
            {
                this.splitter1.SplitPosition = pos;
            }

            try
            {
                // Restoring the tab index is wrapped in try/catch, so any exception from a stored
                // value is ignored.
                int nSelectedIndex = PatchSettings.GetIntValue("ScanInformationFormTabs." + GlobalBiz.UserID.ToString(), 0);
                this.tabControlScanInfo.SelectedIndex = nSelectedIndex;
            }
            catch { }
        }
        private void SaveSplitterPosition()
        {
            // The splitter position is saved only while the splitter is enabled, so the collapsed
            // position set by ClearPanelInfo is never stored. The tab index is always saved.
            if ( this.splitter1.Enabled )
                PatchSettings.SetIntValue("ScanInformationFormSplitter." + GlobalBiz.UserID.ToString(), this.splitter1.SplitPosition);
            PatchSettings.SetIntValue("ScanInformationFormTabs." + GlobalBiz.UserID.ToString(), this.tabControlScanInfo.SelectedIndex);
        }
        /// <summary>
        /// Saves the lower node's columns before dropping it, empties all four lists and labels,
        /// then collapses or reopens the bottom panel depending on the selected tree node.
        /// </summary>
        private void ClearPanelInfo()
        {
            if (this._definitions != null)
            {
                this._definitions.SaveColumns();
                this._definitions = null;
            }

            this.listViewDetected.Clear();
            this.labelDetected.Text = "";

            this.listViewPatchInstalled.Clear();
            this.labelPatchInstalled.Text = "";

            this.listViewNotDetected.Clear();
            this.labelNotDetected.Text = "";

            this.listViewNotScanned.Clear();
            this.labelNotScanned.Text = "";

            if (!this.ShouldShowBottomPanel())
            {
                // Saving happens before the collapse, while the splitter is still enabled, so the
                // user's position is available when the panel comes back.
                this.SaveSplitterPosition();
                // Moves the splitter down to the status strip, leaving no visible lower area.
                this.splitter1.SplitPosition = this.statusStrip1.Top - this.panelTop.Top;
                this.splitter1.Enabled = false;
            }
            else
            {
                // The saved position is restored only on the change from collapsed to shown, so a
                // splitter the user has moved is not reset on every clear.
                if (!this.splitter1.Enabled)
                {
                    this.RestoreSplitterPosition();
                    this.splitter1.Enabled = true;
                }
            }
        }

        private bool ShouldShowBottomPanel()
        {
            if (this.treeListControl1.TreeView.SelectedNode == null)
                return false;
            if (this.treeListControl1.TreeView.SelectedNode is AffectedComputersNode)
                return true;
            return false;
        }

        /// <summary>
        /// Returns Unknown when the selected node is not an affected-computers node.
        /// </summary>
        private SeverityEnum GetCurrentSeverity()
        {
            AffectedComputersNode node = this.treeListControl1.TreeView.SelectedNode as AffectedComputersNode;
            if (node == null)
                return SeverityEnum.Unknown;
            return node.Severity;
        }

        /// <summary>
        /// When delayAchieved is true, the panel is filtered by the upper list's selected computers
        /// and their names. When false, it uses an empty ID list and null names, which
        /// string.Format renders as empty text. Only the selected tab is filled; other tabs stay
        /// empty until a tab change rebuilds them.
        /// </summary>
        private void UpdatePanelInfo(bool delayAchieved)
        {
            this.ClearPanelInfo();

            if (!this.ShouldShowBottomPanel())
                return;

            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string selectedComputerNames = null;
            List<int> selectedComputerIDs = null;
            if(delayAchieved)
            {
                selectedComputerIDs = this.GetSelectedComputerIdnsAndNames(out selectedComputerNames);
            }
            else
            {
                selectedComputerIDs = new List<int>();
            }
            
            string severity = SeverityAsString(this.GetCurrentSeverity());

            string type = GetTypeToDisplayString();
            foreach (PanelUpdateInfo updateInfo in this._panelUpdateInfo)
            {
                if (this.tabControlScanInfo.SelectedTab == updateInfo.tabpage)
                {
                    updateInfo.label.Text = string.Format(updateInfo.labelFormatString, severity, type, selectedComputerNames);
                    // The new node is linked to the list view, its saved columns are restored, and
                    // only then is its item list bound as the data source.
                    this._definitions = new ComputerVulnerabilitiesNode(this._stateInfo.Type, updateInfo.computerVulnerabilityType, this.GetCurrentSeverity(), selectedComputerIDs);
                    this._definitions.InitializeWhenContained(updateInfo.listView);
                    this._definitions.RestoreColumns(updateInfo.listView);
                    // The selected node's parent text is used. ShouldShowBottomPanel has already
                    // confirmed that the selection is an AffectedComputersNode.
                    this._definitions.Text = string.Format("{0}: {1}", this.treeListControl1.TreeView.SelectedNode.Parent.Text, this.treeListControl1.TreeView.SelectedNode.Text);
                    this._definitions.ShowFullReport = false;
                    updateInfo.listView.DataSource = this._definitions.ListItems;

                    // The node becomes the only, selected entry of the list views' linked tree
                    // view.
                    this.winConsoleTreeView1.BeginUpdate();
                    this.winConsoleTreeView1.Nodes.Clear();
                    this.winConsoleTreeView1.Nodes.Add(this._definitions);
                    this.winConsoleTreeView1.SelectedNode = this._definitions;
                    this.winConsoleTreeView1.EndUpdate();

                    break;
                }
            }

            System.Windows.Forms.Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Only list items backed by WinConsole.Computer are counted. The cap is checked after each
        /// item: once more than 20 IDs are collected (the 21st), a message naming 20 is shown and
        /// the loop stops. Names build up as "A, B, " and are trimmed to "A, B". An empty selection
        /// gives an empty list and an empty string.
        /// </summary>
        private List<Int32> GetSelectedComputerIdnsAndNames(out string computerNames)
        {
            List<Int32> ids = new List<Int32>();
            computerNames = "";
            foreach (WinConsoleListViewItem item in this.treeListControl1.ListView.SelectedItems_VirtualOrNot)
            {
                if (item.TreeNode is WinConsole.Computer)
                {
                    ids.Add(((Computer)item.TreeNode).ID);
                    computerNames = computerNames + ((Computer)item.TreeNode).DisplayName + ", ";
                }
                if (ids.Count > 20)
                {
                    StyledForm.StyledMessageBox.Show(
                        string.Format(PatchResources.GetString("PatchMessage.FirstItemsOnly"), 20),
                        PatchResources.GetString("Patch.PatchManager"),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Asterisk,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    break;
                }
            }
            computerNames = computerNames.TrimEnd(',', ' ');
            return ids;
        }
        #endregion // Panels update

        private void menuItemUpperPanelColumns_Select(object sender, System.EventArgs e)
        {
            if (this.treeListControl1.TreeView.SelectedNode != null)
            {
                // Upper-panel columns can be configured only when the selected node is a
                // PatchTreeListNode; otherwise the menu item does nothing.
                if (this.treeListControl1.TreeView.SelectedNode is PatchTreeListNode)
                {
                    ((PatchTreeListNode)this.treeListControl1.TreeView.SelectedNode).ConfigureColumns();
                }
            }
        }

        private void menuItemLowerPanelColumns_Select(object sender, System.EventArgs e)
        {
            this.HandleConfigureLowerPanelColumns();
        }

        private void tabControlScanInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A tab change rebuilds the lower panel for the new tab right away, using the current
            // selection.
            this.UpdatePanelInfo(true);
        }

        private void BottomListEntered(object sender, EventArgs e)
        {
            this.UpdateStatus(sender);
        }



        private void SaveSelectedComputerIdns()
        {
            // Rebuilt from scratch on every upper selection change, so deselected computers drop
            // out of the set.
            this.selectedComputerIDs.Clear();
            foreach (WinConsoleListViewItem item in this.treeListControl1.ListView.SelectedItems_VirtualOrNot)
            {
                if (item.TreeNode is WinConsole.Computer)
                {
                    this.selectedComputerIDs[((Computer)item.TreeNode).ID] = true;
                }
            }
        }

        private void RestoreSelectedComputerIdns()
        {
            // Works on a copy because setting Selected can raise the upper list's
            // SelectedIndexChanged, whose handler clears and refills selectedComputerIDs while
            // this loop is still running. Saved IDs that are missing from the new list are
            // skipped, and no item is ever deselected.
            Dictionary<Int32, bool> savedComputerIDs = new Dictionary<Int32, bool>(this.selectedComputerIDs);
            foreach (WinConsoleListViewItem item in this.treeListControl1.ListView.Items)
            {
                if (item.TreeNode is WinConsole.Computer)
                {
                    if(savedComputerIDs.ContainsKey(((Computer)item.TreeNode).ID))
                    {
                        item.Selected = true;
                    }
                }
            }
        }

        private void upperPanelReportMenuItem_Click(object sender, EventArgs e)
        {
            WinConsole.TreeListNode selectedTreeListNode = this.treeListControl1.TreeView.SelectedNode;

            if (selectedTreeListNode != null)
            {
                // Affected-computers nodes produce their own report; any other node falls back to
                // its list view's report.
                if (selectedTreeListNode is AffectedComputersNode)
                    ((AffectedComputersNode) selectedTreeListNode).HandleViewAsReport();
                else
                    selectedTreeListNode.ListView.ViewAsReport();
            }
        }

        private void lowerPanelReportMenuItem_Click(object sender, EventArgs e)
        {
            if (this._definitions != null)
                this._definitions.HandleViewAsReport();
        }

        /// <summary>
        /// The global vulnerability type is swapped only around Go and then put back. The scan
        /// threshold set on ChartData is left in place. The form and its root nodes exist once Go
        /// returns, so the selection can be made directly.
        /// </summary>
        internal static void Go_NotRecentlyScanned(VulnerabilityType type, Int32 recentThreshold)
        {
            VulnerabilityType oldType = GlobalBiz.CurrentVulType;
            GlobalBiz.CurrentVulType = type;
            ChartData.RecentVulscanThreshold = recentThreshold;
            Go();
            GlobalBiz.CurrentVulType = oldType;

            myself._notRecentlyScannedNode.TreeView.SelectedNode = myself._notRecentlyScannedNode;
        }

        internal static void Go_NeverScanned(VulnerabilityType type)
        {
            VulnerabilityType oldType = GlobalBiz.CurrentVulType;
            GlobalBiz.CurrentVulType = type;
            Go();
            GlobalBiz.CurrentVulType = oldType;

            myself._neverScannedNode.TreeView.SelectedNode = myself._neverScannedNode;
        }

        /// <summary>
        /// Selects the first child of the affected-computers group whose severity matches; if none
        /// matches, the selection is left unchanged. The foreach casts every child to
        /// AffectedComputersNode.
        /// </summary>
        internal static void Go(VulnerabilityType type, SeverityEnum severityEnum)
        {
            VulnerabilityType oldType = GlobalBiz.CurrentVulType;
            GlobalBiz.CurrentVulType = type;
            Go();
            GlobalBiz.CurrentVulType = oldType;

            if (myself._affectedComputersGroup != null)
            {
                foreach (AffectedComputersNode node in myself._affectedComputersGroup.Nodes)
                {
                    if (node.Severity == severityEnum)
                    {
                        node.TreeView.SelectedNode = node;
                        return;
                    }
                }
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.RefreshInfo();
        }

        private void btnAdjustThresholds_Click(object sender, EventArgs e)
        {
            ScanThresholdSettingsForm form = new ScanThresholdSettingsForm();

            // The view is refreshed only when the dialog returns OK.
            if (System.Windows.Forms.DialogResult.OK == form.ShowDialog())
            {
                this.RefreshInfo();
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpApi.Help.ShowHelp(HelpIDs.PatchScanInfo);
        }

        /// <summary>
        /// Each adjustment is deferred with BeginInvoke so it runs after the current resize message
        /// has been handled. While collapsed, the splitter is kept at the status strip. Otherwise
        /// it is clamped to leave at least 60 pixels below it. For example, with statusStrip1.Top
        /// at 600 and panelTop.Top at 40, a position of 540 is reduced to 500.
        /// </summary>
        private void ScanInformationForm_Resize(object sender, EventArgs e)
        {
            if (!this.IsHandleCreated)
                return;

            if (!this.splitter1.Enabled)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.splitter1.SplitPosition = this.statusStrip1.Top - this.panelTop.Top;
                    
                }));
            }
            else
            {
                this.BeginInvoke(new Action(() =>
                    {
                        if (this.splitter1.SplitPosition > (this.statusStrip1.Top - this.panelTop.Top - 60))
                        {
                            this.splitter1.SplitPosition = this.statusStrip1.Top - this.panelTop.Top - 60;
                        }

                    }));
            }
        }
    }
}
