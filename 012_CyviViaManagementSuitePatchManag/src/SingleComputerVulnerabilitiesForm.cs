/*
 * Shows one computer's vulnerability scan state in a window that is kept unique per computer. The
 * type dropdown drives LoadVulnerabilityInfo, which rebuilds the tree's root categories for the
 * chosen type: detected, scanned-not-detected, not-scanned, fixes and install history. It then
 * reselects the category that was selected before. Selecting a tree node switches the lower panel
 * between the details pane, the install-history panel and a collapsed panel, and list selection
 * fills the details pane from the focused Vulnerability. The static Go methods reuse an open form
 * through the existingForms table keyed by computer ID, and Closing removes that entry. Toolbar
 * buttons and an F5 message filter refresh, clear, prune, import and export scan results; import
 * reads either scanner result files or the form's own serialized CVResults format.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Management;
using System.Collections.Generic;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// The designer category makes the IDE open this class in the form designer rather than the
    /// code view.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Form")]
    public class SingleComputerVulnerabilitiesForm : WinConsole.SaveableForm, IMessageFilter
    {
        /// <summary>
        /// Windows message identifiers; PreFilterMessage compares WM_KEYDOWN against Message.Msg to
        /// react to the F5 key.
        /// </summary>
        public const int WM_KEYDOWN = 0x100;  // WindowsMessages...
        public const int WM_SYSKEYDOWN = 0x104;
        /// <summary>
        /// Container that owns designer components such as the image list; Dispose releases it when
        /// disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ImageList tmpImageList;
        private System.Windows.Forms.Panel panelDetails;
        private System.Windows.Forms.TextBox textBoxPatchDetected;
        private System.Windows.Forms.TextBox textBoxAction;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button ClearStatusBtn;
        private System.Windows.Forms.TextBox InstallStatusField;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox InstallDateField;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox PatchRequiredField;
        private System.Windows.Forms.TextBox VulnerabilityNameField;
        private System.Windows.Forms.TextBox ReasonField;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox ExpectedField;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox FoundField;
        private System.Windows.Forms.TextBox DateFirstDetected;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox DetectedField;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Shown instead of panelDetails when a PatchInstallHistoryNode is selected; the
        /// constructor wires its purge button to purgeInstallHistory_Click.
        /// </summary>
        private PatchInstallHistoryPanel panelPatchInstallHistory;
        /// <summary>
        /// The computer this window belongs to; its ID is the existingForms key and is passed to
        /// every node, import and dialog.
        /// </summary>
        private WinConsole.Computer _computer;
        /// <summary>
        /// Detected-items root, replaced on every LoadVulnerabilityInfo call; it is the default
        /// selection and the only root pruneVulsBtn_Click refreshes.
        /// </summary>
        private ComputerVulnerabilitiesNode _vulnerabilities;
        /// <summary>
        /// Added to the tree only for types other than Spyware and Software; TreeView_BeforeSelect
        /// compares against this reference to collapse the lower panel.
        /// </summary>
        private ComputerVulnerabilitiesNode _notScanned;     // represents those vulnerabilities that are not scanned for.
        private ComputerVulnerabilitiesNode _notDetected;     // represents those vulnerabilities that were not detected and don't need fix applied.
        /// <summary>
        /// Sorted drop-down list holding VulTypeToDisplay items; its selection decides which type
        /// every root node is built for, and a change rebuilds the whole tree.
        /// </summary>
        private System.Windows.Forms.ComboBox cbTypes;
        private System.Windows.Forms.Label labelTypes;
        /// <summary>
        /// Tree of root categories on one side and a list of the selected node's children; set to
        /// multi-select and owner-drawn in the constructor and virtual mode on Load.
        /// </summary>
        private WinConsole.TreeListControl treeListControl1;
        private System.Windows.Forms.Label vulInformationLabel;
        private System.Windows.Forms.Label patchInstalledLabel;
        private System.Windows.Forms.Label patchInfoLabel;
        private System.Windows.Forms.Label patchRequiredLabel;
        private System.Windows.Forms.Label vulnerabilityLabel;
        /// <summary>
        /// Null while Spyware or Software is displayed; LoadVulnerabilityInfo and
        /// cbTypes_SelectedIndexChanged test for null to recognise that case.
        /// </summary>
        private ComputerVulnerabilitiesNode _fixes;
        private System.Windows.Forms.Label labelLastScan;
        /// <summary>
        /// Install-history root; rebuilt with the tree and given the current type again after each
        /// type change.
        /// </summary>
        private PatchInstallHistoryNode _historyNode;
        /// <summary>
        /// Both dialogs default to the user's personal folder and to the computer's display name
        /// with the CVResults extension, set in the constructor.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.TextBox textBoxInstallAttempts;
        private System.Windows.Forms.Label labelInstallAttempts;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton RefreshBtn;
        private System.Windows.Forms.ToolStripButton ClearBtn;
        /// <summary>
        /// Check-on-click toggle passed to the detected, not-detected and not-scanned nodes;
        /// ChangePruneButtonState enables it only for some types.
        /// </summary>
        private System.Windows.Forms.ToolStripButton pruneVulnsBtn;
        private System.Windows.Forms.ToolStripButton importButton;
        private System.Windows.Forms.ToolStripButton exportButton;
        private System.Windows.Forms.ToolStripButton HelpBtn;
        private System.Windows.Forms.ToolStripSeparator separatorBtn;
        /// <summary>
        /// HidePanel saves the height only when it is above zero, so a second hide cannot overwrite
        /// it with 0; the show methods restore it only when panel1 is collapsed.
        /// </summary>
        private int _panelHeight;                           // We store the height and later use this to determine whether the panel is hidden or not

        /// <summary>
        /// Asks for confirmation, then clears the stored install status on the vulnerability and
        /// re-reads the four install fields from it so the pane shows the cleared values.
        /// </summary>
        public void ClearPatchInstallStatus(Vulnerability v)
        {
            DialogResult res = StyledForm.StyledMessageBox.Show(PatchResources.GetString("MessageText.ClearPatchInstallInfo"),
                this.Text,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);
            // Any answer other than Yes leaves the vulnerability and the pane untouched.
            if (res != DialogResult.Yes)
            {
                return;
            }

            v.ClearPatchInstallStatus();
            InstallStatusField.Text = v.PatchInstallStatus;
            InstallDateField.Text = v.PatchInstallDateAsString;
            textBoxAction.Text = v.ActionCodeAsString;
            textBoxInstallAttempts.Text = v.NumInstallTries.ToString();
            // The button stays disabled until HandleSelectedIndexChanged shows a vulnerability
            // whose PatchInstallSucceeded is above zero.
            ClearStatusBtn.Enabled = false;

            // Focus goes back to the list view after the modal prompt.
            treeListControl1.ListView.Focus();
        }

        public WinConsole.WinConsoleListView ListView
        {
            // Returns null if the tree-list control has not been created yet.
            get { return (treeListControl1 == null) ? null : treeListControl1.ListView; }
        }

        /// <summary>
        /// Reads the last scan date for this computer from VulScanResult and shows it as text; the
        /// empty initial value is always overwritten.
        /// </summary>
        private void DisplayLastScanDate()
        {
            string lastScanDate = "";

            lastScanDate = VulScanResult.GetLastScanDate(_computer.ID);
            labelLastScan.Text = lastScanDate;
        }

        /// <summary>
        /// Builds new root nodes for the current type and installs them in the tree, then reselects
        /// the same root category that was selected before the rebuild. In the shown code it runs
        /// only from cbTypes_SelectedIndexChanged, so each type change replaces every node field.
        /// </summary>
        private void LoadVulnerabilityInfo()
        {
            Cursor bufferCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // create our array of IDXs to pass into the nodes.
            List<int> idxsForNodes = new List<int>();
            // The nodes take a list of computer IDs; here it holds only this computer's ID.
            idxsForNodes.Add(_computer.ID);

            ArrayList nodes = new ArrayList();
            // Forces the first dropdown item when nothing is selected, so the cast to
            // VulTypeToDisplay below has a value; this needs at least one item in the list.
            if (cbTypes.SelectedItem == null)
                cbTypes.SelectedIndex = 0;

            // Captures which root category was selected before the tree is replaced: Nodes when
            // nothing is selected, the node's own category for a ComputerVulnerabilitiesNode, and
            // install history for any other node.
            CyviVia.ManagementSuite.PatchBiz.Vulnerability.ComputerVulnerabilityType currentNodeType = CyviVia.ManagementSuite.PatchBiz.Vulnerability.ComputerVulnerabilityType.Nodes;
            if (treeListControl1.TreeView.SelectedNode != null)
            {
                if (treeListControl1.TreeView.SelectedNode is ComputerVulnerabilitiesNode)
                    currentNodeType = ((ComputerVulnerabilitiesNode)treeListControl1.TreeView.SelectedNode)._nodeType;
                else
                    currentNodeType = PatchBiz.Vulnerability.ComputerVulnerabilityType.VulnInstallHistory;
            }

            DisplayLastScanDate();

            // After the forced selection above an item is always present, so this yields the same
            // type GetCurrentTypeToDisplay returns.
            PatchBiz.Filters.VulTypeToDisplay currentSelection = (PatchBiz.Filters.VulTypeToDisplay)(cbTypes.SelectedItem);
            Data.VulnerabilityType currentType = currentSelection.Type;

            // Spyware and Software get three roots in the tree (detected, not detected and
            // history), and _fixes stays null to mark this case for later code.
            if (currentType == Data.VulnerabilityType.Spyware || currentType == Data.VulnerabilityType.Software)
            {
                _fixes = null;  // Spyware and Software have no fixes.

                // Each category node receives the display type, its category, Error severity, the
                // ID list and the prune button.
                _vulnerabilities = new ComputerVulnerabilitiesNode(GetCurrentTypeToDisplay(), Vulnerability.ComputerVulnerabilityType.Nodes, CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityEnum.Error, idxsForNodes, pruneVulnsBtn);

                _notDetected = new ComputerVulnerabilitiesNode(GetCurrentTypeToDisplay(), Vulnerability.ComputerVulnerabilityType.ScannedNotDetected, CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityEnum.Error, idxsForNodes, pruneVulnsBtn);

                _notScanned = new ComputerVulnerabilitiesNode(GetCurrentTypeToDisplay(), Vulnerability.ComputerVulnerabilityType.NotScanned, CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityEnum.Error, idxsForNodes, pruneVulnsBtn);

                _historyNode = new PatchInstallHistoryNode(_computer.ID, currentType);

                nodes.Add(_vulnerabilities);
                nodes.Add(_notDetected);
                nodes.Add(_historyNode);
            }
            else
            {
                // All other types get five roots, added in the order detected, not detected, not
                // scanned, fixes, history.
                _vulnerabilities = new ComputerVulnerabilitiesNode
                    (GetCurrentTypeToDisplay(), Vulnerability.ComputerVulnerabilityType.Nodes, CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityEnum.Error, idxsForNodes, pruneVulnsBtn);

                _notDetected = new ComputerVulnerabilitiesNode
                    (GetCurrentTypeToDisplay(), Vulnerability.ComputerVulnerabilityType.ScannedNotDetected, CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityEnum.Error, idxsForNodes, pruneVulnsBtn);

                _notScanned = new ComputerVulnerabilitiesNode
                    (GetCurrentTypeToDisplay(), Vulnerability.ComputerVulnerabilityType.NotScanned, CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityEnum.Error, idxsForNodes, pruneVulnsBtn);

                // The fixes root is built without the prune button.
                _fixes = new ComputerVulnerabilitiesNode(GetCurrentTypeToDisplay(), Vulnerability.ComputerVulnerabilityType.Fixes, CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityEnum.Error, idxsForNodes);
                _historyNode = new PatchInstallHistoryNode(_computer.ID, currentType);

                nodes.Add(_vulnerabilities);
                nodes.Add(_notDetected);
                nodes.Add(_notScanned);
                nodes.Add(_fixes);
                nodes.Add(_historyNode);
            }
            // SetRootTreeNodes takes a typed array, so the ArrayList is copied; the order of
            // addition is the order of the roots in the tree.
            WinConsole.TreeListNode[] resultTreeNodes = new WinConsole.TreeListNode[nodes.Count];
            nodes.CopyTo(resultTreeNodes);
            treeListControl1.SetRootTreeNodes(resultTreeNodes);

            // Select the proper root node
            switch (currentNodeType)
            {
                case PatchBiz.Vulnerability.ComputerVulnerabilityType.ScannedNotDetected:
                    treeListControl1.TreeView.SelectedNode = _notDetected;
                    break;

                case PatchBiz.Vulnerability.ComputerVulnerabilityType.Fixes:
                    // Fixes was selected but the new type has no fixes root, so the detected root
                    // is used; for example, viewing Fixes under Updates and then switching to
                    // Spyware lands on the detected root.
                    treeListControl1.TreeView.SelectedNode = (_fixes == null) ? _vulnerabilities : _fixes;
                    break;

                case PatchBiz.Vulnerability.ComputerVulnerabilityType.NotScanned:
                    // Spyware and Software have no not-scanned root in the tree, so the detected
                    // root is selected instead.
                    treeListControl1.TreeView.SelectedNode = (_fixes == null) ? _vulnerabilities : _notScanned;
                    break;

                case PatchBiz.Vulnerability.ComputerVulnerabilityType.VulnInstallHistory:
                    // Any non-category node that was selected before maps here, so the history
                    // view survives a type change.
                    treeListControl1.TreeView.SelectedNode = _historyNode;
                    break;

                default:
                    treeListControl1.TreeView.SelectedNode = _vulnerabilities;
                    break;
            }

            // Restores the cursor that was current before the wait cursor was shown.
            Cursor.Current = bufferCursor;
        }

        /// <summary>
        /// Refreshes only the selected root and all its children, then the last scan date. With no
        /// node selected the refresh throws, and the empty catch lets the scan date still update.
        /// </summary>
        public void RefreshVulnerabilityInfo()
        {
            Cursor bufferCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                this.treeListControl1.TreeView.SelectedNode.Refresh(true); //refresh all children
            }
            catch
            {
            }
            DisplayLastScanDate();
            Cursor.Current = bufferCursor;
        }

        internal static void CloseExistingForms()
        {
            // The values are copied first because each Close raises Closing, which removes the
            // form from existingForms while the loop would otherwise still be enumerating that
            // table.
            ArrayList theForms = new ArrayList(existingForms.Values);
            foreach (Form form in theForms)
                form.Close();
            existingForms.Clear();
        }


        /// <summary>
        /// Keeps one window per computer ID. An open window is focused, has its type list reloaded
        /// and is restored if minimised; otherwise a new window is registered under the ID and
        /// shown modeless.
        /// </summary>
        public static SingleComputerVulnerabilitiesForm Go(WinConsole.Computer computer)
        {
            if (existingForms.ContainsKey(computer.ID))
            {
                SingleComputerVulnerabilitiesForm existingForm = (SingleComputerVulnerabilitiesForm)existingForms[computer.ID];
                existingForm.Focus();
                existingForm.LoadTypesDropdown();
                if (existingForm.WindowState == FormWindowState.Minimized)
                    existingForm.WindowState = FormWindowState.Normal;
                return existingForm;
            }
            else
            {
                SingleComputerVulnerabilitiesForm form = new SingleComputerVulnerabilitiesForm(computer);
                // Registered under the computer ID; the Closing handler removes this entry again.
                existingForms[computer.ID] = form;
                form.Show();
                return form;
            }
        }

        /// <summary>
        /// Opens or reuses the window with GlobalBiz.CurrentVulType temporarily set to the
        /// requested type, then selects the root chosen by whatToSelect and puts the previous
        /// global type back before returning.
        /// </summary>
        public static SingleComputerVulnerabilitiesForm Go(WinConsole.Computer computer, Data.VulnerabilityType type, WhatToSelect whatToSelect)
        {
            // The previous value is saved so the global type only differs from it while this call
            // runs.
            Data.VulnerabilityType previousVulType = PatchBiz.GlobalBiz.CurrentVulType;

            PatchBiz.GlobalBiz.CurrentVulType = type;
            SingleComputerVulnerabilitiesForm form = Go(computer);

            switch (whatToSelect)
            {
                case WhatToSelect.NotDetected:
                    form.treeListControl1.TreeView.SelectedNode = form._notDetected;
                    break;

                case WhatToSelect.Repairs:
                    // Repairs maps to the install-history root.
                    form.treeListControl1.TreeView.SelectedNode = form._historyNode;
                    break;

                case WhatToSelect.Detections:
                // Detections and any other value select the detected root.
                default:
                    form.treeListControl1.TreeView.SelectedNode = form._vulnerabilities;
                    break;
            }

            PatchBiz.GlobalBiz.CurrentVulType = previousVulType;
            return form;
        }

        /// <summary>
        /// Protected so windows are created through Go, which keeps existingForms accurate.
        /// InitializeComponent must run first because the following lines wire events on the
        /// controls it creates.
        /// </summary>
        protected SingleComputerVulnerabilitiesForm(WinConsole.Computer computer)
        {
            InitializeComponent();
            this.NoResizeOnLoad = true;

            // Subscribe to our event
            panelPatchInstallHistory.buttonPurgeHistory.Click += new EventHandler(purgeInstallHistory_Click);

            // The filter sees messages for the whole application; PreFilterMessage checks
            // ContainsFocus so only the focused window reacts, and Dispose removes the filter.
            Application.AddMessageFilter(this);  // Add this to intercept F5 presses in ListView
            treeListControl1.ListView.SelectedIndexChanged += new EventHandler(HandleSelectedIndexChanged);
            treeListControl1.TreeView.BeforeSelect += new TreeViewCancelEventHandler(TreeView_BeforeSelect);

            // The resource title is used as a format string, so a placeholder in it receives the
            // computer's display name.
            this.Text = string.Format(this.Text, computer.DisplayName);
            treeListControl1.ListView.MultiSelect = true;
            treeListControl1.ListView.OwnerDraw = true;
            this._computer = computer;
            // The view image list is a static field shared by all windows and is reloaded from
            // PatchForm on each construction.
            _viewImageList = PatchForm.LoadViewImageList();
            treeListControl1.ViewImageList = _viewImageList;

            saveFileDialog.Title = PatchResources.GetString("Title.ExportScanResults");
            saveFileDialog.InitialDirectory = PatchBiz.GlobalBiz.GetFolderPath(Environment.SpecialFolder.Personal);
            openFileDialog.InitialDirectory = PatchBiz.GlobalBiz.GetFolderPath(Environment.SpecialFolder.Personal);
            saveFileDialog.FileName = this._computer.DisplayName + ".CVResults";
            openFileDialog.FileName = this._computer.DisplayName + ".CVResults";

            // Without the patch deploy right only import is disabled; export stays available.
            if (!PatchForm.HasPatchDeployRight)
            {
                importButton.Enabled = false;
            }
            // Starts with a blank details pane and the clear-status button disabled.
            ClearPropertiesPane();
        }


        /// <summary>
        /// The message filter is removed before the disposing check, so it is unregistered on
        /// either path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Application.RemoveMessageFilter(this);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the designer layout, applies localized resources and wires the toolbar, dropdown,
        /// clear-status, Load, Closing, HelpRequested and KeyDown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleComputerVulnerabilitiesForm));
            this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.textBoxInstallAttempts = new System.Windows.Forms.TextBox();
            this.labelInstallAttempts = new System.Windows.Forms.Label();
            this.textBoxPatchDetected = new System.Windows.Forms.TextBox();
            this.patchInstalledLabel = new System.Windows.Forms.Label();
            this.textBoxAction = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.patchInfoLabel = new System.Windows.Forms.Label();
            this.ClearStatusBtn = new System.Windows.Forms.Button();
            this.InstallStatusField = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.InstallDateField = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.PatchRequiredField = new System.Windows.Forms.TextBox();
            this.patchRequiredLabel = new System.Windows.Forms.Label();
            this.vulInformationLabel = new System.Windows.Forms.Label();
            this.VulnerabilityNameField = new System.Windows.Forms.TextBox();
            this.ReasonField = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ExpectedField = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.FoundField = new System.Windows.Forms.TextBox();
            this.DateFirstDetected = new System.Windows.Forms.TextBox();
            this.vulnerabilityLabel = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.DetectedField = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.cbTypes = new System.Windows.Forms.ComboBox();
            this.labelTypes = new System.Windows.Forms.Label();
            this.treeListControl1 = new CyviVia.ManagementSuite.WinConsole.TreeListControl();
            this.labelLastScan = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.label4 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.RefreshBtn = new System.Windows.Forms.ToolStripButton();
            this.ClearBtn = new System.Windows.Forms.ToolStripButton();
            this.pruneVulnsBtn = new System.Windows.Forms.ToolStripButton();
            this.importButton = new System.Windows.Forms.ToolStripButton();
            this.exportButton = new System.Windows.Forms.ToolStripButton();
            this.HelpBtn = new System.Windows.Forms.ToolStripButton();
            this.separatorBtn = new System.Windows.Forms.ToolStripSeparator();
            this.panelPatchInstallHistory = new PatchInstallHistoryPanel();
            this.panel1.SuspendLayout();
            this.panelDetails.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            // 
            // tmpImageList
            // 
            this.tmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.tmpImageList, "tmpImageList");
            this.tmpImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelDetails);
            this.panel1.Controls.Add(this.panelPatchInstallHistory);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelDetails
            // 
            this.panelDetails.Controls.Add(this.textBoxInstallAttempts);
            this.panelDetails.Controls.Add(this.labelInstallAttempts);
            this.panelDetails.Controls.Add(this.textBoxPatchDetected);
            this.panelDetails.Controls.Add(this.patchInstalledLabel);
            this.panelDetails.Controls.Add(this.textBoxAction);
            this.panelDetails.Controls.Add(this.label14);
            this.panelDetails.Controls.Add(this.label13);
            this.panelDetails.Controls.Add(this.label12);
            this.panelDetails.Controls.Add(this.patchInfoLabel);
            this.panelDetails.Controls.Add(this.ClearStatusBtn);
            this.panelDetails.Controls.Add(this.InstallStatusField);
            this.panelDetails.Controls.Add(this.label6);
            this.panelDetails.Controls.Add(this.InstallDateField);
            this.panelDetails.Controls.Add(this.label5);
            this.panelDetails.Controls.Add(this.PatchRequiredField);
            this.panelDetails.Controls.Add(this.patchRequiredLabel);
            this.panelDetails.Controls.Add(this.vulInformationLabel);
            this.panelDetails.Controls.Add(this.VulnerabilityNameField);
            this.panelDetails.Controls.Add(this.ReasonField);
            this.panelDetails.Controls.Add(this.label3);
            this.panelDetails.Controls.Add(this.ExpectedField);
            this.panelDetails.Controls.Add(this.label9);
            this.panelDetails.Controls.Add(this.label1);
            this.panelDetails.Controls.Add(this.FoundField);
            this.panelDetails.Controls.Add(this.DateFirstDetected);
            this.panelDetails.Controls.Add(this.vulnerabilityLabel);
            this.panelDetails.Controls.Add(this.label8);
            this.panelDetails.Controls.Add(this.DetectedField);
            this.panelDetails.Controls.Add(this.label2);
            this.panelDetails.Controls.Add(this.menuStrip1);
            resources.ApplyResources(this.panelDetails, "panelDetails");
            this.panelDetails.Name = "panelDetails";
            // 
            // textBoxInstallAttempts
            // 
            resources.ApplyResources(this.textBoxInstallAttempts, "textBoxInstallAttempts");
            this.textBoxInstallAttempts.Name = "textBoxInstallAttempts";
            this.textBoxInstallAttempts.ReadOnly = true;
            this.textBoxInstallAttempts.TabStop = false;
            // 
            // labelInstallAttempts
            // 
            resources.ApplyResources(this.labelInstallAttempts, "labelInstallAttempts");
            this.labelInstallAttempts.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelInstallAttempts.Name = "labelInstallAttempts";
            // 
            // textBoxPatchDetected
            // 
            resources.ApplyResources(this.textBoxPatchDetected, "textBoxPatchDetected");
            this.textBoxPatchDetected.Name = "textBoxPatchDetected";
            this.textBoxPatchDetected.ReadOnly = true;
            this.textBoxPatchDetected.TabStop = false;
            // 
            // patchInstalledLabel
            // 
            resources.ApplyResources(this.patchInstalledLabel, "patchInstalledLabel");
            this.patchInstalledLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.patchInstalledLabel.Name = "patchInstalledLabel";
            // 
            // textBoxAction
            // 
            resources.ApplyResources(this.textBoxAction, "textBoxAction");
            this.textBoxAction.Name = "textBoxAction";
            this.textBoxAction.ReadOnly = true;
            this.textBoxAction.TabStop = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label14.Name = "label14";
            // 
            // label13
            // 
            this.label13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            this.label12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // patchInfoLabel
            // 
            resources.ApplyResources(this.patchInfoLabel, "patchInfoLabel");
            this.patchInfoLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.patchInfoLabel.Name = "patchInfoLabel";
            this.patchInfoLabel.UseMnemonic = false;
            // 
            // ClearStatusBtn
            // 
            resources.ApplyResources(this.ClearStatusBtn, "ClearStatusBtn");
            this.ClearStatusBtn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ClearStatusBtn.Name = "ClearStatusBtn";
            this.ClearStatusBtn.Click += new System.EventHandler(this.ClearStatusBtn_Click);
            // 
            // InstallStatusField
            // 
            resources.ApplyResources(this.InstallStatusField, "InstallStatusField");
            this.InstallStatusField.Name = "InstallStatusField";
            this.InstallStatusField.ReadOnly = true;
            this.InstallStatusField.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label6.Name = "label6";
            // 
            // InstallDateField
            // 
            resources.ApplyResources(this.InstallDateField, "InstallDateField");
            this.InstallDateField.Name = "InstallDateField";
            this.InstallDateField.ReadOnly = true;
            this.InstallDateField.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label5.Name = "label5";
            // 
            // PatchRequiredField
            // 
            resources.ApplyResources(this.PatchRequiredField, "PatchRequiredField");
            this.PatchRequiredField.Name = "PatchRequiredField";
            this.PatchRequiredField.ReadOnly = true;
            this.PatchRequiredField.TabStop = false;
            // 
            // patchRequiredLabel
            // 
            resources.ApplyResources(this.patchRequiredLabel, "patchRequiredLabel");
            this.patchRequiredLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.patchRequiredLabel.Name = "patchRequiredLabel";
            // 
            // vulInformationLabel
            // 
            resources.ApplyResources(this.vulInformationLabel, "vulInformationLabel");
            this.vulInformationLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vulInformationLabel.Name = "vulInformationLabel";
            this.vulInformationLabel.UseMnemonic = false;
            // 
            // VulnerabilityNameField
            // 
            this.VulnerabilityNameField.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.VulnerabilityNameField, "VulnerabilityNameField");
            this.VulnerabilityNameField.Name = "VulnerabilityNameField";
            this.VulnerabilityNameField.ReadOnly = true;
            this.VulnerabilityNameField.TabStop = false;
            // 
            // ReasonField
            // 
            resources.ApplyResources(this.ReasonField, "ReasonField");
            this.ReasonField.Name = "ReasonField";
            this.ReasonField.ReadOnly = true;
            this.ReasonField.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label3.Name = "label3";
            // 
            // ExpectedField
            // 
            this.ExpectedField.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.ExpectedField, "ExpectedField");
            this.ExpectedField.Name = "ExpectedField";
            this.ExpectedField.ReadOnly = true;
            this.ExpectedField.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label9.Name = "label9";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label1.Name = "label1";
            // 
            // FoundField
            // 
            this.FoundField.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.FoundField, "FoundField");
            this.FoundField.Name = "FoundField";
            this.FoundField.ReadOnly = true;
            this.FoundField.TabStop = false;
            // 
            // DateFirstDetected
            // 
            this.DateFirstDetected.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.DateFirstDetected, "DateFirstDetected");
            this.DateFirstDetected.Name = "DateFirstDetected";
            this.DateFirstDetected.ReadOnly = true;
            this.DateFirstDetected.TabStop = false;
            // 
            // vulnerabilityLabel
            // 
            resources.ApplyResources(this.vulnerabilityLabel, "vulnerabilityLabel");
            this.vulnerabilityLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vulnerabilityLabel.Name = "vulnerabilityLabel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label8.Name = "label8";
            // 
            // DetectedField
            // 
            this.DetectedField.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.DetectedField, "DetectedField");
            this.DetectedField.Name = "DetectedField";
            this.DetectedField.ReadOnly = true;
            this.DetectedField.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label2.Name = "label2";
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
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
            // treeListControl1
            // 
            this.treeListControl1.CanKeyboardPaste = true;
            resources.ApplyResources(this.treeListControl1, "treeListControl1");
            this.treeListControl1.FixedToolBarButtons = new string[] {};
            this.treeListControl1.Name = "treeListControl1";
            this.treeListControl1.ToolBar = null;
            this.treeListControl1.ToolStrip = null;
            this.treeListControl1.ViewImageList = null;
            // 
            // labelLastScan
            // 
            this.labelLastScan.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.labelLastScan, "labelLastScan");
            this.labelLastScan.Name = "labelLastScan";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "CVResults";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "CVResults";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label4.Name = "label4";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RefreshBtn,
            this.ClearBtn,
            this.pruneVulnsBtn,
            this.importButton,
            this.exportButton,
            this.HelpBtn,
            this.separatorBtn});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // RefreshBtn
            // 
            this.RefreshBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RefreshBtn.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.refresh_transparent;
            resources.ApplyResources(this.RefreshBtn, "RefreshBtn");
            this.RefreshBtn.Name = "RefreshBtn";
            this.RefreshBtn.Click += new System.EventHandler(this.RefreshBtn_Click);
            // 
            // ClearBtn
            // 
            this.ClearBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ClearBtn.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.delete;
            resources.ApplyResources(this.ClearBtn, "ClearBtn");
            this.ClearBtn.Name = "ClearBtn";
            this.ClearBtn.Click += new System.EventHandler(this.ClearBtn_Click);
            // 
            // pruneVulnsBtn
            // 
            this.pruneVulnsBtn.CheckOnClick = true;
            this.pruneVulnsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pruneVulnsBtn.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.showLatest;
            resources.ApplyResources(this.pruneVulnsBtn, "pruneVulnsBtn");
            this.pruneVulnsBtn.Name = "pruneVulnsBtn";
            this.pruneVulnsBtn.Click += new System.EventHandler(this.pruneVulsBtn_Click);
            // 
            // importButton
            // 
            this.importButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.importButton.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.import_vulnerability;
            resources.ApplyResources(this.importButton, "importButton");
            this.importButton.Name = "importButton";
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.export_vulnerability;
            resources.ApplyResources(this.exportButton, "exportButton");
            this.exportButton.Name = "exportButton";
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // HelpBtn
            // 
            this.HelpBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.HelpBtn.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.help;
            resources.ApplyResources(this.HelpBtn, "HelpBtn");
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
            // 
            // separatorBtn
            // 
            this.separatorBtn.Name = "separatorBtn";
            resources.ApplyResources(this.separatorBtn, "separatorBtn");
            // 
            // panelPatchInstallHistory
            // 
            resources.ApplyResources(this.panelPatchInstallHistory, "panelPatchInstallHistory");
            this.panelPatchInstallHistory.Name = "panelPatchInstallHistory";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labelLastScan);
            this.Controls.Add(this.treeListControl1);
            this.Controls.Add(this.cbTypes);
            this.Controls.Add(this.labelTypes);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.ForeColor = System.Drawing.Color.White;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "SingleComputerVulnerabilitiesForm";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SingleComputerVulnerabilitiesForm_Closing);
            this.Load += new System.EventHandler(this.SingleComputerVulnerabilitiesForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SingleComputerVulnerabilitiesForm_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SingleComputerVulnerabilitiesForm_KeyDown);
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.splitter1, 0);
            this.Controls.SetChildIndex(this.labelTypes, 0);
            this.Controls.SetChildIndex(this.cbTypes, 0);
            this.Controls.SetChildIndex(this.treeListControl1, 0);
            this.Controls.SetChildIndex(this.labelLastScan, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.panel1.ResumeLayout(false);
            this.panelDetails.ResumeLayout(false);
            this.panelDetails.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code

        /// <summary>
        /// Shared by every window of this class; each constructor assigns a freshly loaded list to
        /// it.
        /// </summary>
        private static ImageList _viewImageList = new ImageList();
        private static ImageList _toolbarImageList = new ImageList();
        /// <summary>
        /// Maps a computer ID to its open window; read and written by Go, the Closing handler and
        /// CloseExistingForms.
        /// </summary>
        private static Hashtable existingForms = new Hashtable();


        /// <summary>
        /// Chooses which root the three-argument Go selects after opening the window; Repairs means
        /// the install-history root.
        /// </summary>
        public enum WhatToSelect
        {
            Detections,
            NotDetected,
            Repairs
        }

        #region delegates

        /// <summary>
        /// On OK, finds or updates the CVResults for this computer, calls BeforeSerialize on it and
        /// writes it to the chosen file; Cancel does nothing.
        /// </summary>
        private void ExportScanResults()
        {
            DialogResult result = this.saveFileDialog.ShowDialog(this);
            if (DialogResult.OK == result)
            {
                PatchBiz.CVResults cv = PatchBiz.CVResults.FindAndUpdate(this._computer.ID, PatchBiz.PatchTask.GetTasks(false));
                cv.BeforeSerialize();
                PatchBiz.GlobalBiz.SerializeObjectToFile(cv, saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Imports a scanner-format result file. A failed read or failed processing shows the same
        /// error box and returns false.
        /// </summary>
        private static bool ProcessVulscanResults(int computerIdn, string path)
        {
            // The path is passed by reference, so the deserializer can change it; error messages
            // below use the value as it is after this call.
            PatchBiz.PutResultsDeserializer pr = PatchBiz.PutResultsDeserializer.DeserializeFromFile(ref path, false);  // Read the vulscanner standard format

            if (pr == null)
            {
                StyledForm.StyledMessageBox.Show(string.Format(PatchResources.GetString("ImportScanResultsFailed"), path),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                return false;
            }

            PatchBiz.VulScanResult[] results = new PatchBiz.VulScanResult[pr.results.Count];
            pr.results.CopyTo(results, 0);
            string type = pr.type.ToString();
            if (pr.types != null)
            {
                type = pr.types; // Older files don't have the "types" string.
            }
            // The scan date passed in comes from the database cache's GetDate rather than the
            // local clock.
            bool success = PatchBiz.CVResults.ProcessScanResults(computerIdn,
                pr.Platform,
                pr.Lang,
                Database.DBCache.db.GetDate(),
                type,
                results);

            if (!success)
            {
                StyledForm.StyledMessageBox.Show(string.Format(PatchResources.GetString("ImportScanResultsFailed"), path),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks for confirmation, then for a file, and refreshes the tree only when the static
        /// import reports success.
        /// </summary>
        private void ImportScanResults()
        {
            DialogResult result = StyledForm.StyledMessageBox.Show(string.Format(PatchResources.GetString("ImportScanResultsPrompt"), _computer.DisplayName),
                PatchResources.GetString("Patch.PatchManager"),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1);

            if (result != DialogResult.Yes)
            {
                return;
            }

            result = this.openFileDialog.ShowDialog(this);
            if (DialogResult.OK == result && ImportScanResults(_computer.ID, openFileDialog.FileName))
            {
                this.RefreshVulnerabilityInfo();
            }
        }

        /// <summary>
        /// Chooses the reader by extension, compared in lower case: for example "PC01.VRZ" becomes
        /// ".vrz" and goes to the scanner reader, while any other extension, including CVResults,
        /// is read as serialized CVResults.
        /// </summary>
        public static bool ImportScanResults(int computerIdn, string path)
        {
            if (path.ToLower().EndsWith(".vr") || path.ToLower().EndsWith(".vrz") || path.ToLower().EndsWith(".xml"))  // Imported or Exported Vulscan results
            {
                return ProcessVulscanResults(computerIdn, path);
            }

            ///////////////////////////////////////////
            // The rest of this method is concerned with reading in our own .cvresults format from a file
            PatchBiz.CVResults importCVResults = null;

            // A deserialization exception is logged and then handled the same way as a null
            // result.
            try
            {
                importCVResults = (PatchBiz.CVResults)PatchBiz.GlobalBiz.DeserializeObjectFromFile(path, typeof(PatchBiz.CVResults));
            }
            catch (Exception e)
            {
                Database.RollingLog.Log(e.ToString());
            }

            if (importCVResults == null)
            {
                StyledForm.StyledMessageBox.Show(string.Format(PatchResources.GetString("ImportScanResultsFailed"), path),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                return false;
            }

            // get the old counts so that we can store for any delta computation
            PatchBiz.CVResults oldResults = PatchBiz.CVResults.Get(computerIdn);
            PatchBiz.CVResults.ReferencedVulIdns oldIdns = PatchBiz.CVResults.ReferencedVulIdns.Get(oldResults);

            // AfterDeserialize runs before the identifiers are overwritten below.
            importCVResults.AfterDeserialize();

            // Use the current ID since the imported serialized CV could have originated from another computer
            importCVResults.CVResults_Idn = oldResults.CVResults_Idn;
            importCVResults.Computer_Idn = computerIdn;
            // The scan date becomes the import time, not the date stored in the file.
            importCVResults.LastScanDate = Database.DBCache.db.GetDate();
            // Only after post-processing succeeds are the scanned and detected counts saved
            // against the old referenced IDs.
            if (importCVResults.PostProcessScanResults(null))
            {
                PatchBiz.CVResults.ReferencedVulIdns newResults = PatchBiz.CVResults.ReferencedVulIdns.Get(importCVResults);
                newResults.SaveScanAndDetectedCounts(importCVResults.Computer_Idn, oldIdns);
                return true;
            }
            else
            {
                StyledForm.StyledMessageBox.Show(string.Format(PatchResources.GetString("ImportScanResultsFailed"), path),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        private void ClearStatusBtn_Click(object sender, EventArgs e)
        {
            // If the focused list item is not a Vulnerability, the pane is cleared instead.
            Vulnerability currentVulnerability = this.treeListControl1.ListView.FocusedItem.TreeNode as Vulnerability;
            if (currentVulnerability != null)
                ClearPatchInstallStatus(currentVulnerability);
            else
                this.ClearPropertiesPane();
        }

        /// <summary>
        /// Clears all fields of the details pane.
        /// </summary>
        private void ClearPropertiesPane()
        {
            // clear the properties pane fields
            this.DetectedField.Text = "";
            this.VulnerabilityNameField.Text = "";
            this.ReasonField.Text = "";
            this.InstallStatusField.Text = "";
            this.InstallDateField.Text = "";
            this.textBoxAction.Text = "";
            this.textBoxInstallAttempts.Text = "";
            this.PatchRequiredField.Text = "";
            this.textBoxPatchDetected.Text = "";
            this.textBoxInstallAttempts.Text = "";
            this.FoundField.Text = "";
            this.ExpectedField.Text = "";
            this.DateFirstDetected.Text = "";
            // Disabled until a vulnerability with a successful install is shown again.
            this.ClearStatusBtn.Enabled = false;
        }

        #endregion delegates

        /// <summary>
        /// Hides both sub-panels and collapses panel1 to height 0; for example, at height 220 the
        /// first call saves 220 and a second call keeps it, because the height is then 0.
        /// </summary>
        private void HidePanel()
        {
            this.panelPatchInstallHistory.Hide();
            this.panelDetails.Hide();
            if (this.panel1.Height > 0)
            {
                this._panelHeight = this.panel1.Height;
            }
            this.panel1.Height = 0;
            return;
        }

        /// <summary>
        /// Re-expands panel1 to the saved height if it is collapsed, then shows history and hides
        /// details.
        /// </summary>
        private void ShowPatchInstallHistoryPanel()
        {
            if (this.panel1.Height == 0)
            {
                this.panel1.Height = this._panelHeight;
            }

            this.panelPatchInstallHistory.Show();
            this.panelDetails.Hide();
        }

        /// <summary>
        /// Re-expands panel1 if it is collapsed, blanks the details pane and shows it in place of
        /// the history panel.
        /// </summary>
        private void ShowVulnerabilityPropertiesPanel()
        {
            if (this.panel1.Height == 0)
            {
                this.panel1.Height = this._panelHeight;
            }
            ClearPropertiesPane();
            this.panelPatchInstallHistory.Hide();
            this.panelDetails.Show();
        }

        /// <summary>
        /// Fills the details pane from the focused list item whenever the list selection changes or
        /// the type changes.
        /// </summary>
        private void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            // only fill the properties pane when it is visible
            if (!this.panelDetails.Visible)
                return;

            WinConsole.WinConsoleListViewItem listViewItem = this.treeListControl1.ListView.FocusedItem;
            // With no focused item, the first row is focused, selected and used; an empty list
            // just clears the pane.
            if (this.treeListControl1.ListView.FocusedItem == null)
            {
                // try and focus a specific item if there is one
                if (this.treeListControl1.ListView.Items.Count > 0)
                {
                    this.treeListControl1.ListView.Focus();
                    this.treeListControl1.ListView.Items[0].Selected = true;
                    listViewItem = this.treeListControl1.ListView.Items[0] as WinConsole.WinConsoleListViewItem;
                }
                else
                {
                    ClearPropertiesPane();
                    return;
                }
            }

            // we can handle a vulnerability normally. any other class should just clear the pane.
            Vulnerability vulnerability = null;
            if (listViewItem != null)
                vulnerability = listViewItem.TreeNode as Vulnerability;

            // Rows whose node is not a Vulnerability clear the pane.
            if (vulnerability == null)
            {
                ClearPropertiesPane();
                return;
            }

            ////// We have a Vulnerability type. Display stats!

            // update the properties pane label to be accurate for this list item
            ChangeLabelTextForType(vulnerability.Type);
            panelDetails.Show(); // Display panelDetails panel.

            // Fill in our text for the properties pane
            this.DetectedField.Text = (vulnerability.Detected > 0) ? PatchResources.GetString("Patch.Yes") : PatchResources.GetString("Patch.No");
            this.VulnerabilityNameField.Text = vulnerability.Title;
            // The reason text is stored XML-escaped and is unescaped for display.
            this.ReasonField.Text = PatchBiz.XmlHelper.UnescapeText(vulnerability.Reason);
            this.InstallStatusField.Text = vulnerability.PatchInstallStatus;
            this.InstallDateField.Text = vulnerability.PatchInstallDateAsString;
            this.textBoxAction.Text = vulnerability.ActionCodeAsString;
            this.textBoxInstallAttempts.Text = vulnerability.NumInstallTries.ToString();
            if (vulnerability.bFixable)
            {
                this.PatchRequiredField.Text = vulnerability.PatchRequiredBlankForNoDownload;
            }
            else
            {
                // Non-fixable items wrap the required patch in the no-repair-action resource
                // format string.
                this.PatchRequiredField.Text = string.Format(PatchResources.GetString("String.NoRepairActionSpecified"), vulnerability.PatchRequiredBlankForNoDownload);
            }

            this.textBoxPatchDetected.Text = vulnerability.PatchDetectedAsString;
            this.FoundField.Text = vulnerability.Found;
            this.ExpectedField.Text = vulnerability.Expected;
            this.DateFirstDetected.Text = vulnerability.DateDetected;
            // Clearing the status is offered only when PatchInstallSucceeded is above zero.
            this.ClearStatusBtn.Enabled = (vulnerability.PatchInstallSucceeded > 0);
        }

        /// <summary>
        /// Runs before the selection changes, so the right panel is in place when the list fills:
        /// history node shows the history panel, the not-scanned root collapses the panel, and any
        /// other node shows a blank details pane.
        /// </summary>
        private void TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node is PatchInstallHistoryNode)
            {
                ShowPatchInstallHistoryPanel();
            }
            else
            {
                if (e.Node == this._notScanned)
                {
                    HidePanel();
                }
                else
                {
                    ShowVulnerabilityPropertiesPanel();
                }
            }
        }

        #region IMessageFilter Members

        /// <summary>
        /// Consumes a key-down of virtual-key code 116 (F5) while focus is inside this window by
        /// refreshing and returning true; every other message returns false and passes on.
        /// WM_SYSKEYDOWN is not checked.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (((int)m.WParam == 116) && // F5... is pressed while on this form.
                (m.Msg == WM_KEYDOWN) &&
                (this.ContainsFocus))
            {
                RefreshVulnerabilityInfo();
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// F1 on the form opens the same help topic as the help button.
        /// </summary>
        private void SingleComputerVulnerabilitiesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            WinConsole.Help.HelpApi.Help.ShowHelp(WinConsole.Help.HelpIDs.SecurityDashboard);
        }

        #region EventDelegates

        private void purgeInstallHistory_Click(object sender, System.EventArgs e)
        {
            // The purge dialog is modal and scoped to this computer; only OK refreshes the
            // selected node and its children.
            PurgeInstallHistory copyForm = new PurgeInstallHistory(_computer.ID);
            if (DialogResult.OK == copyForm.ShowDialog())
            {
                treeListControl1.TreeView.SelectedNode.Refresh(true); // Refresh all children
            }
        }
        #endregion

        /// <summary>
        /// Returns All when no dropdown item is selected, otherwise the selected item's type.
        /// </summary>
        private Data.VulnerabilityType GetCurrentTypeToDisplay()
        {
            Data.VulnerabilityType currentType = Data.VulnerabilityType.All;
            if (cbTypes.SelectedItem != null)
                currentType = ((PatchBiz.Filters.VulTypeToDisplay)cbTypes.SelectedItem).Type;

            return currentType;
        }

        private void LoadTypesDropdown()
        {
            PatchForm.LoadTypesDropdown(cbTypes);
        }

        /// <summary>
        /// Sets the two section headings and the patch-field visibility for a type. Spyware and
        /// Software hide the patch fields, Spyware gets the removal heading, and unknown types get
        /// the same result as the patch types.
        /// </summary>
        private void ChangeLabelTextForType(Data.VulnerabilityType vulnType)
        {
            switch (vulnType)
            {
                case Data.VulnerabilityType.CockpitPatch:
                case Data.VulnerabilityType.LocalPatch:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.VulnerabilityInfoLabel");
                    return;

                case Data.VulnerabilityType.Spyware:
                    ShowPatchInfoFields(false);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.RemovalInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.SpywareInfoLabel");
                    return;

                case Data.VulnerabilityType.Software:
                    ShowPatchInfoFields(false);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.BlockedAppsInfoLabel");
                    return;

                case Data.VulnerabilityType.SecurityUpdates:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.SecurityThreatInfoLabel");
                    return;

                case Data.VulnerabilityType.Updates:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.UpdateInfoLabel");
                    return;

                case Data.VulnerabilityType.CustomDefinitions:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.CustomDefinitionInfoLabel");
                    return;

                case Data.VulnerabilityType.SoftwareUpdates:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.SoftwareUpdatesInfoLabel");
                    return;

                case Data.VulnerabilityType.DriverUpdates:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.DriverUpdatesInfoLabel");
                    return;

                case Data.VulnerabilityType.Antivirus:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.AVInfoLabel");
                    return;

                case Data.VulnerabilityType.SoftwarePackages:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.SWPackageInfoLabel");
                    return;

                default:
                    ShowPatchInfoFields(true);
                    this.patchInfoLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.PatchInformation");
                    this.vulInformationLabel.Text = PatchResources.GetString("SecurityAndPatchInformation.VulnerabilityInfoLabel");
                    break;
            }
            return;
        }

        /// <summary>
        /// Toggles the required-patch field and label, the installed label and the patch-detected
        /// box together.
        /// </summary>
        private void ShowPatchInfoFields(bool show)
        {
            this.PatchRequiredField.Visible = show;
            this.patchRequiredLabel.Visible = show;
            this.patchInstalledLabel.Visible = show;
            this.textBoxPatchDetected.Visible = show;

            return;
        }

        /// <summary>
        /// Enables pruning for CockpitPatch, LocalPatch, Updates and All; other types also uncheck
        /// it, so a checked state does not stay set on a type where it cannot be changed.
        /// </summary>
        private void ChangePruneButtonState()
        {
            // Requires a selected item, which LoadVulnerabilityInfo guarantees because it runs
            // first in cbTypes_SelectedIndexChanged.
            PatchBiz.Filters.VulTypeToDisplay vulType = (PatchBiz.Filters.VulTypeToDisplay)this.cbTypes.SelectedItem;

            switch (vulType.Type)
            {
                case Data.VulnerabilityType.CockpitPatch:
                case Data.VulnerabilityType.LocalPatch:
                case Data.VulnerabilityType.Updates:
                case Data.VulnerabilityType.All:
                    this.pruneVulnsBtn.Enabled = true;
                    break;

                default:
                    this.pruneVulnsBtn.Checked = false;
                    this.pruneVulnsBtn.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Order matters: the tree is rebuilt (forcing a selection) before the labels, node types
        /// and prune state are set, and the details pane is refilled last from the new list.
        /// </summary>
        private void cbTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.LoadVulnerabilityInfo();
            ChangeLabelTextForType(GetCurrentTypeToDisplay());
            if (this._fixes != null)
                this._fixes.Type = GetCurrentTypeToDisplay();
            if (this._historyNode != null)
                this._historyNode.Type = GetCurrentTypeToDisplay();
            ChangePruneButtonState();

            this.HandleSelectedIndexChanged(sender, e);  // Clear out the panel
        }

        private void SingleComputerVulnerabilitiesForm_Load(object sender, EventArgs e)
        {
            // In the shown code the tree is built only when the dropdown selection changes, so it
            // stays empty until loading the dropdown causes a selection change.
            treeListControl1.ListView.VirtualMode = true;
            LoadTypesDropdown();
        }

        private void SingleComputerVulnerabilitiesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (existingForms.ContainsKey(_computer.ID))
                existingForms.Remove(_computer.ID); // No more form, no more remembering it's open.
        }

        private void SingleComputerVulnerabilitiesForm_KeyDown(object sender, KeyEventArgs e)
        {
        }



        private void RefreshBtn_Click(object sender, EventArgs e)
        {
            this.RefreshVulnerabilityInfo();
        }

        private void ClearBtn_Click(object sender, EventArgs e)
        {
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            arrayList.Add(_computer);
            // Opens the clear-status dialog modally for a one-item list holding this computer and
            // the current type, then refreshes whatever the dialog's result.
            ClearVulStatusForComputerForm form = new ClearVulStatusForComputerForm(arrayList, GetCurrentTypeToDisplay());
            form.ShowDialog(this);

            this.RefreshVulnerabilityInfo();
        }

        /// <summary>
        /// Refreshes only when the detected root is selected; other roots keep their current
        /// contents until the next refresh.
        /// </summary>
        private void pruneVulsBtn_Click(object sender, EventArgs e)
        {
            // Normally, use the Vulnerabilities.Refresh() call to update display upon checking "Show only latest vulnerabilities" box.
            if (this._vulnerabilities.IsSelected)
                this._vulnerabilities.Refresh();
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            this.ImportScanResults();
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            this.ExportScanResults();
        }

        /// <summary>
        /// Opens the same help topic as F1.
        /// </summary>
        private void HelpBtn_Click(object sender, EventArgs e)
        {
            WinConsole.Help.HelpApi.Help.ShowHelp(WinConsole.Help.HelpIDs.SecurityDashboard);
        }
    }
}
