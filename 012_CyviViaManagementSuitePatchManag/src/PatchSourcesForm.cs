/*
 * Presents a tabbed settings dialog for patch content sources, languages, proxy, patch storage
 * location, definition updates, content verification and import/export. PatchSourcesForm_Load
 * builds an EPatchSettings object and fills every control from it, and UpdateSources copies the
 * controls back, saves to the database and asks the update server to reload. The static
 * _currentInstance lets Go bring an open dialog forward instead of creating another; Load sets it,
 * and Closing and Dispose clear it. Most control events end in EnableButtons or re-enable the save
 * button, so that button also marks unsaved changes for the cancel and export prompts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CyviVia.ManagementSuite.Database;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using Crownwood.Magic.Collections;
using CyviVia.ManagementSuite.PatchBiz.Antivirus;
using CyviVia.ManagementSuite.PatchBiz;
using System.Linq;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.Tasks;
using CyviVia.ManagementSuite.AVBiz;
using CyviVia.ManagementSuite.AVBiz.Behaviors;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.PatchBiz.PatchTelemetry;
using CyviVia.ManagementSuite.WinConsole.Console.CopyToCores;
using Quamenia.ManagementSuite.Telemetry;
using CyviVia.ManagementSuite.WinConsole.Controls;
using Office365Util;

namespace CyviVia.ManagementSuite.PatchManagement {
    public partial class PatchSourcesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm {
        private TabControl tabControl1;
        /// <summary>
        /// False until Load finishes. rbUpdateAllComputers_CheckedChanged skips its pilot prompt
        /// while this is false, and the prompt's Cancel branch clears it briefly to revert the
        /// radio buttons without prompting again.
        /// </summary>
        bool _loaded = false;
        /// <summary>
        /// Held in a field so Dispose can remove exactly this delegate from the static
        /// PatchForm.closingHook event.
        /// </summary>
        PatchForm.ClosingDelegate myClosingHook;

        /// <summary>
        /// Created in PatchSourcesForm_Load, so every handler that reads or writes it relies on
        /// Load having run first. UpdateSources copies the controls into it before SaveToDB.
        /// </summary>
        private EPatchSettings _ePatchSettings;
        /// <summary>
        /// These five objects live for the whole form. buttonGetLatestDefinitions_Click sets their
        /// download flags, and the pilot-approval path checks PilotDataExists on them. Other
        /// methods build fresh instances for one-off work.
        /// </summary>
        private AVDefWinBases _winBases;
        private AVDefWinPre97Bases _winPre97Bases;
        private AVDefMacKES8Bases _macKES8Bases;
        private AVDefWinSDKBases _winSDKBases;
        private AVDefMacKES10Bases _macKES10Bases;

        private TabPage updatesTab;
        private TabPage patchLocationTab;
        private GroupBox groupBox1;
        private Button BrowseBtn;
        private System.Windows.Forms.TextBox UNCPath;
        private System.Windows.Forms.TextBox HttpURL;
        private Label label3;
        private Button ResetBtn;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label9;
        private System.Windows.Forms.TextBox Username;
        private System.Windows.Forms.TextBox Password;
        private Button TestBtn;
        private TabPage proxySettingsTab;
        private CheckBox checkBoxUseProxyServer;
        private GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxUserName;
        private Label label7;
        private Label label8;
        private System.Windows.Forms.TextBox textBoxPassword;
        private CheckBox checkBoxRequiresLogin;
        private GroupBox grpHttpsProxy;
        private Label label10;
        private Label label11;
        private System.Windows.Forms.TextBox textBoxProxyServerAddress;
        private System.Windows.Forms.TextBox textBoxProxyServerPort;
        private System.ComponentModel.IContainer components;
        private FolderBrowserDialog folderBrowserDialog1;
        private CheckBox checkBoxSquid;
        private GroupBox groupBox7;
        private Button buttonGroupSettings;
        private Label label15;
        private ComboBox cbSourceSite;
        private Label label12;
        private RadioButton rbAutoDownloadDetectedOnly;
        private RadioButton rbAutoDownload;
        private CheckBox chkDownloadAssociatedPatches;
        private TreeView LanguagesTree;
        private Label label2;
        private GroupBox groupBox3;
        private TabPage tabPageAV;
        private TabPage tabPageAVNew;
        private Label labelUpdateFrequency;
        private NumericUpDown numUpdateFrequency;
        private Label labelLastUpdateTime;
        private NumericUpDown numBackupsToKeepSpinner;
        private Label label14;
        private CheckBox checkBoxBackupPrevious;
        private GroupBox groupBox4;
        private Button buttonApprovePilotDefinitions;
        private RadioButton rbUpdatePilotComputersOnly;
        private RadioButton rbUpdateAllComputers;
        private ToolStripPanel BottomToolStripPanel;
        private ToolStripPanel TopToolStripPanel;
        private ToolStripPanel RightToolStripPanel;
        private ToolStripPanel LeftToolStripPanel;
        private ToolStripContentPanel ContentPanel;
        private Button buttonUpdate;
        private Button buttonScheduleUpdate;
        private Button buttonSaveOptions;
        private Button buttonCancel;
        private Button buttonHelp;
        private Button buttonViewLog;
        private TabPage tabPageImportExport;
        private Label label17;
        private Button buttonCopyToCore;
        private Button buttonExport;
        private Button buttonImport;
        private TabPage tabPageSigning;
        private CheckBox checkBoxVerifyHashes;
        private GroupBox groupBoxVerify;
        private Label label19;
        private CheckBox checkBoxGroupPatches;
        private CheckBox checkBoxDeleteUndetectedOldPatches;
        private CheckBox checkBoxDeletePatches;
        private Label label20;
        private NumericUpDown numericPublishDaysOld;
        private GroupBox groupBoxPatchCleanup;
        private Button buttonScheduleApproval;
        private System.Windows.Forms.TextBox textBoxPilotDrescription;
        /// <summary>
        /// Brought to the front whenever this dialog is activated, and cleared by ProgressResult
        /// when the work it shows has finished.
        /// </summary>
        private ProgressForm _currentProgressForm;
        private ToolTip toolTip1;
        private TabControl BasesTabs;
        private TabPage tabWin97;
        private TabPage tabWinPre97;
        private TabPage tabMac;
        private TabPage tabWinLegacy;
        private BasesInfo basesInfoWin97;
        private BasesInfo basesInfoWinPre97;
        private BasesInfo basesInfoMac;
        private BasesInfo basesInfoWinLegacy;
        private Button buttonGetLatestDefinitions;
        private SearchableTreeView treeView1;
        private TabPage tabMacKES10;
        private BasesInfo basesInfoMacKES10;
        internal ComboBox cbStatus;
        private Label label1;
        private CheckBox chkAutoUpdateRelayServer;
        private Label lblRelayServerStatus;
        private GroupBox grpRelayServer;
        private TabPage filterDefinitionsTab;
        private AllFilterControl allFilterControl1;
        private GroupBox Other_groupBox;
        private Label Other_Title;
        private Button Other_button_configureOffice365;
        private Label Other_label_configure;
        private Button Other_button_viewOffice365Logs;
        private Label labelOffice365ProxyNoteText;
        private Label labelOffice365ProxyNote;
        private Button buttonApplyBackup;

        /// <summary>
        /// Opens on the given tab; the form closes when the patch tool closes.
        /// </summary>
        public PatchSourcesForm(int tabIndexToSelect) {
            InitializeComponent();
            // Created after InitializeComponent and before any handler can run, so the approve and
            // get-latest paths always find them non-null.
            _winBases = new AVDefWinBases();
            _winPre97Bases = new AVDefWinPre97Bases();
            _macKES8Bases = new AVDefMacKES8Bases();
            _winSDKBases = new AVDefWinSDKBases();
            _macKES10Bases = new AVDefMacKES10Bases();
            // Subscribing to the static closing event makes this dialog close along with the patch
            // window. Dispose detaches it again, so the static event does not keep calling Close
            // on a dead form.
            myClosingHook = new PatchForm.ClosingDelegate(PatchFormClosingEventHandler);
            PatchForm.closingHook += myClosingHook;
            // Set after InitializeComponent, because InitializeComponent resets SelectedIndex to
            // 0.
            tabControl1.SelectedIndex = tabIndexToSelect;
        }

        /// <summary>
        /// Creates the controls, nests them into tabs and group boxes, applies localized resources
        /// and wires each control event to its handler. It also fixes the spinner ranges: backups
        /// to keep runs 1 to 20 (default 5), update frequency 1 to 240 (default 24), and publish
        /// age 0 to 10000 days (default 180). Save is the AcceptButton and Cancel is the
        /// CancelButton.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchSourcesForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.updatesTab = new System.Windows.Forms.TabPage();
            this.Other_groupBox = new System.Windows.Forms.GroupBox();
            this.labelOffice365ProxyNoteText = new System.Windows.Forms.Label();
            this.labelOffice365ProxyNote = new System.Windows.Forms.Label();
            this.Other_button_viewOffice365Logs = new System.Windows.Forms.Button();
            this.Other_label_configure = new System.Windows.Forms.Label();
            this.Other_Title = new System.Windows.Forms.Label();
            this.Other_button_configureOffice365 = new System.Windows.Forms.Button();
            this.treeView1 = new CyviVia.ManagementSuite.WinConsole.Controls.SearchableTreeView();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbStatus = new System.Windows.Forms.ComboBox();
            this.buttonGroupSettings = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.cbSourceSite = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.LanguagesTree = new System.Windows.Forms.TreeView();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkDownloadAssociatedPatches = new System.Windows.Forms.CheckBox();
            this.rbAutoDownloadDetectedOnly = new System.Windows.Forms.RadioButton();
            this.rbAutoDownload = new System.Windows.Forms.RadioButton();
            this.filterDefinitionsTab = new System.Windows.Forms.TabPage();
            this.allFilterControl1 = new AllFilterControl();
            this.proxySettingsTab = new System.Windows.Forms.TabPage();
            this.checkBoxSquid = new System.Windows.Forms.CheckBox();
            this.grpHttpsProxy = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxProxyServerPort = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxProxyServerAddress = new System.Windows.Forms.TextBox();
            this.checkBoxRequiresLogin = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.checkBoxUseProxyServer = new System.Windows.Forms.CheckBox();
            this.patchLocationTab = new System.Windows.Forms.TabPage();
            this.groupBoxPatchCleanup = new System.Windows.Forms.GroupBox();
            this.checkBoxDeletePatches = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.checkBoxDeleteUndetectedOldPatches = new System.Windows.Forms.CheckBox();
            this.numericPublishDaysOld = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxGroupPatches = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.HttpURL = new System.Windows.Forms.TextBox();
            this.BrowseBtn = new System.Windows.Forms.Button();
            this.UNCPath = new System.Windows.Forms.TextBox();
            this.Username = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.Password = new System.Windows.Forms.TextBox();
            this.ResetBtn = new System.Windows.Forms.Button();
            this.TestBtn = new System.Windows.Forms.Button();
            this.tabPageAV = new System.Windows.Forms.TabPage();
            this.BasesTabs = new System.Windows.Forms.TabControl();
            this.tabWin97 = new System.Windows.Forms.TabPage();
            this.basesInfoWin97 = new BasesInfo();
            this.tabWinPre97 = new System.Windows.Forms.TabPage();
            this.basesInfoWinPre97 = new BasesInfo();
            this.tabWinLegacy = new System.Windows.Forms.TabPage();
            this.basesInfoWinLegacy = new BasesInfo();
            this.tabMacKES10 = new System.Windows.Forms.TabPage();
            this.basesInfoMacKES10 = new BasesInfo();
            this.tabMac = new System.Windows.Forms.TabPage();
            this.basesInfoMac = new BasesInfo();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.buttonGetLatestDefinitions = new System.Windows.Forms.Button();
            this.textBoxPilotDrescription = new System.Windows.Forms.TextBox();
            this.buttonScheduleApproval = new System.Windows.Forms.Button();
            this.buttonApprovePilotDefinitions = new System.Windows.Forms.Button();
            this.rbUpdatePilotComputersOnly = new System.Windows.Forms.RadioButton();
            this.rbUpdateAllComputers = new System.Windows.Forms.RadioButton();
            this.buttonApplyBackup = new System.Windows.Forms.Button();
            this.checkBoxBackupPrevious = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.numBackupsToKeepSpinner = new System.Windows.Forms.NumericUpDown();
            this.tabPageAVNew = new System.Windows.Forms.TabPage();
            this.grpRelayServer = new System.Windows.Forms.GroupBox();
            this.lblRelayServerStatus = new System.Windows.Forms.Label();
            this.chkAutoUpdateRelayServer = new System.Windows.Forms.CheckBox();
            this.labelUpdateFrequency = new System.Windows.Forms.Label();
            this.numUpdateFrequency = new System.Windows.Forms.NumericUpDown();
            this.labelLastUpdateTime = new System.Windows.Forms.Label();
            this.tabPageSigning = new System.Windows.Forms.TabPage();
            this.groupBoxVerify = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.checkBoxVerifyHashes = new System.Windows.Forms.CheckBox();
            this.tabPageImportExport = new System.Windows.Forms.TabPage();
            this.buttonCopyToCore = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonScheduleUpdate = new System.Windows.Forms.Button();
            this.buttonSaveOptions = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonViewLog = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.updatesTab.SuspendLayout();
            this.Other_groupBox.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.filterDefinitionsTab.SuspendLayout();
            this.proxySettingsTab.SuspendLayout();
            this.grpHttpsProxy.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.patchLocationTab.SuspendLayout();
            this.groupBoxPatchCleanup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericPublishDaysOld)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabPageAV.SuspendLayout();
            this.BasesTabs.SuspendLayout();
            this.tabWin97.SuspendLayout();
            this.tabWinPre97.SuspendLayout();
            this.tabWinLegacy.SuspendLayout();
            this.tabMacKES10.SuspendLayout();
            this.tabMac.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBackupsToKeepSpinner)).BeginInit();
            this.tabPageAVNew.SuspendLayout();
            this.grpRelayServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateFrequency)).BeginInit();
            this.tabPageSigning.SuspendLayout();
            this.groupBoxVerify.SuspendLayout();
            this.tabPageImportExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            ((VIBlend.WinForms.Controls.vButton)(this.maximizeButton)).VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(9));
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            ((VIBlend.WinForms.Controls.vButton)(this.closeButton)).VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(9));
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            ((VIBlend.WinForms.Controls.vButton)(this.minimizeButton)).VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(9));
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.updatesTab);
            this.tabControl1.Controls.Add(this.filterDefinitionsTab);
            this.tabControl1.Controls.Add(this.proxySettingsTab);
            this.tabControl1.Controls.Add(this.patchLocationTab);
            this.tabControl1.Controls.Add(this.tabPageAVNew);
            this.tabControl1.Controls.Add(this.tabPageSigning);
            this.tabControl1.Controls.Add(this.tabPageImportExport);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            // 
            // updatesTab
            // 
            this.updatesTab.BackColor = System.Drawing.SystemColors.Control;
            this.updatesTab.Controls.Add(this.Other_groupBox);
            this.updatesTab.Controls.Add(this.treeView1);
            this.updatesTab.Controls.Add(this.groupBox7);
            this.updatesTab.Controls.Add(this.cbSourceSite);
            this.updatesTab.Controls.Add(this.label12);
            this.updatesTab.Controls.Add(this.LanguagesTree);
            this.updatesTab.Controls.Add(this.label2);
            this.updatesTab.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.updatesTab, "updatesTab");
            this.updatesTab.Name = "updatesTab";
            // 
            // Other_groupBox
            // 
            this.Other_groupBox.Controls.Add(this.labelOffice365ProxyNoteText);
            this.Other_groupBox.Controls.Add(this.labelOffice365ProxyNote);
            this.Other_groupBox.Controls.Add(this.Other_button_viewOffice365Logs);
            this.Other_groupBox.Controls.Add(this.Other_label_configure);
            this.Other_groupBox.Controls.Add(this.Other_Title);
            this.Other_groupBox.Controls.Add(this.Other_button_configureOffice365);
            resources.ApplyResources(this.Other_groupBox, "Other_groupBox");
            this.Other_groupBox.Name = "Other_groupBox";
            this.Other_groupBox.TabStop = false;
            // 
            // labelOffice365ProxyNoteText
            // 
            resources.ApplyResources(this.labelOffice365ProxyNoteText, "labelOffice365ProxyNoteText");
            this.labelOffice365ProxyNoteText.CausesValidation = false;
            this.labelOffice365ProxyNoteText.Name = "labelOffice365ProxyNoteText";
            // 
            // labelOffice365ProxyNote
            // 
            resources.ApplyResources(this.labelOffice365ProxyNote, "labelOffice365ProxyNote");
            this.labelOffice365ProxyNote.CausesValidation = false;
            this.labelOffice365ProxyNote.Name = "labelOffice365ProxyNote";
            // 
            // Other_button_viewOffice365Logs
            // 
            resources.ApplyResources(this.Other_button_viewOffice365Logs, "Other_button_viewOffice365Logs");
            this.Other_button_viewOffice365Logs.Name = "Other_button_viewOffice365Logs";
            this.Other_button_viewOffice365Logs.Click += new System.EventHandler(this.Other_button_viewOffice365Logs_Click);
            // 
            // Other_label_configure
            // 
            resources.ApplyResources(this.Other_label_configure, "Other_label_configure");
            this.Other_label_configure.CausesValidation = false;
            this.Other_label_configure.Name = "Other_label_configure";
            // 
            // Other_Title
            // 
            resources.ApplyResources(this.Other_Title, "Other_Title");
            this.Other_Title.Name = "Other_Title";
            // 
            // Other_button_configureOffice365
            // 
            resources.ApplyResources(this.Other_button_configureOffice365, "Other_button_configureOffice365");
            this.Other_button_configureOffice365.Name = "Other_button_configureOffice365";
            this.Other_button_configureOffice365.Click += new System.EventHandler(this.Other_button_configureOffice365_Click);
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.Name = "treeView1";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label1);
            this.groupBox7.Controls.Add(this.cbStatus);
            this.groupBox7.Controls.Add(this.buttonGroupSettings);
            this.groupBox7.Controls.Add(this.label15);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbStatus
            // 
            this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbStatus, "cbStatus");
            this.cbStatus.Items.AddRange(new object[] {
                resources.GetString("cbStatus.Items"),
                resources.GetString("cbStatus.Items1"),
                resources.GetString("cbStatus.Items2"),
                resources.GetString("cbStatus.Items3"),
                resources.GetString("cbStatus.Items4")});
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.SelectedIndexChanged += new System.EventHandler(this.cbStatus_SelectedIndexChanged);
            // 
            // buttonGroupSettings
            // 
            resources.ApplyResources(this.buttonGroupSettings, "buttonGroupSettings");
            this.buttonGroupSettings.Name = "buttonGroupSettings";
            this.buttonGroupSettings.Click += new System.EventHandler(this.buttonGroupSettings_Click);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // cbSourceSite
            // 
            this.cbSourceSite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSourceSite, "cbSourceSite");
            this.cbSourceSite.Name = "cbSourceSite";
            this.cbSourceSite.SelectedIndexChanged += new System.EventHandler(this.cbSourceSite_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // LanguagesTree
            // 
            this.LanguagesTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LanguagesTree.CheckBoxes = true;
            this.LanguagesTree.FullRowSelect = true;
            this.LanguagesTree.HideSelection = false;
            resources.ApplyResources(this.LanguagesTree, "LanguagesTree");
            this.LanguagesTree.ItemHeight = 16;
            this.LanguagesTree.Name = "LanguagesTree";
            this.LanguagesTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                ((System.Windows.Forms.TreeNode)(resources.GetObject("LanguagesTree.Nodes")))});
            this.LanguagesTree.ShowLines = false;
            this.LanguagesTree.ShowPlusMinus = false;
            this.LanguagesTree.ShowRootLines = false;
            this.LanguagesTree.Sorted = true;
            this.LanguagesTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.LanguagesTree_AfterCheck);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkDownloadAssociatedPatches);
            this.groupBox3.Controls.Add(this.rbAutoDownloadDetectedOnly);
            this.groupBox3.Controls.Add(this.rbAutoDownload);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // chkDownloadAssociatedPatches
            // 
            resources.ApplyResources(this.chkDownloadAssociatedPatches, "chkDownloadAssociatedPatches");
            this.chkDownloadAssociatedPatches.BackColor = System.Drawing.SystemColors.Control;
            this.chkDownloadAssociatedPatches.Name = "chkDownloadAssociatedPatches";
            this.chkDownloadAssociatedPatches.UseVisualStyleBackColor = false;
            this.chkDownloadAssociatedPatches.CheckedChanged += new System.EventHandler(this.chkDownloadAssociatedPatches_CheckedChanged);
            // 
            // rbAutoDownloadDetectedOnly
            // 
            resources.ApplyResources(this.rbAutoDownloadDetectedOnly, "rbAutoDownloadDetectedOnly");
            this.rbAutoDownloadDetectedOnly.BackColor = System.Drawing.SystemColors.Control;
            this.rbAutoDownloadDetectedOnly.Name = "rbAutoDownloadDetectedOnly";
            this.rbAutoDownloadDetectedOnly.UseVisualStyleBackColor = false;
            this.rbAutoDownloadDetectedOnly.CheckedChanged += new System.EventHandler(this.SomethingChanged);
            // 
            // rbAutoDownload
            // 
            resources.ApplyResources(this.rbAutoDownload, "rbAutoDownload");
            this.rbAutoDownload.BackColor = System.Drawing.SystemColors.Control;
            this.rbAutoDownload.Name = "rbAutoDownload";
            this.rbAutoDownload.UseVisualStyleBackColor = false;
            this.rbAutoDownload.CheckedChanged += new System.EventHandler(this.SomethingChanged);
            // 
            // filterDefinitionsTab
            // 
            this.filterDefinitionsTab.Controls.Add(this.allFilterControl1);
            resources.ApplyResources(this.filterDefinitionsTab, "filterDefinitionsTab");
            this.filterDefinitionsTab.Name = "filterDefinitionsTab";
            this.filterDefinitionsTab.UseVisualStyleBackColor = true;
            // 
            // allFilterControl1
            // 
            this.allFilterControl1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.allFilterControl1, "allFilterControl1");
            this.allFilterControl1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.allFilterControl1.Name = "allFilterControl1";
            // 
            // proxySettingsTab
            // 
            this.proxySettingsTab.BackColor = System.Drawing.SystemColors.Control;
            this.proxySettingsTab.Controls.Add(this.checkBoxSquid);
            this.proxySettingsTab.Controls.Add(this.grpHttpsProxy);
            this.proxySettingsTab.Controls.Add(this.checkBoxRequiresLogin);
            this.proxySettingsTab.Controls.Add(this.groupBox2);
            this.proxySettingsTab.Controls.Add(this.checkBoxUseProxyServer);
            resources.ApplyResources(this.proxySettingsTab, "proxySettingsTab");
            this.proxySettingsTab.Name = "proxySettingsTab";
            // 
            // checkBoxSquid
            // 
            resources.ApplyResources(this.checkBoxSquid, "checkBoxSquid");
            this.checkBoxSquid.Name = "checkBoxSquid";
            this.checkBoxSquid.CheckedChanged += new System.EventHandler(this.checkBoxSquid_CheckedChanged);
            // 
            // grpHttpsProxy
            // 
            this.grpHttpsProxy.BackColor = System.Drawing.SystemColors.Control;
            this.grpHttpsProxy.Controls.Add(this.label10);
            this.grpHttpsProxy.Controls.Add(this.textBoxProxyServerPort);
            this.grpHttpsProxy.Controls.Add(this.label11);
            this.grpHttpsProxy.Controls.Add(this.textBoxProxyServerAddress);
            this.grpHttpsProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.grpHttpsProxy, "Servera");
            this.grpHttpsProxy.Name = "Servera";
            this.grpHttpsProxy.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxProxyServerPort
            // 
            resources.ApplyResources(this.textBoxProxyServerPort, "textBoxProxyServerPort");
            this.textBoxProxyServerPort.Name = "textBoxProxyServerPort";
            this.textBoxProxyServerPort.TextChanged += new System.EventHandler(this.proxyTextSettings_TextChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // textBoxProxyServerAddress
            // 
            resources.ApplyResources(this.textBoxProxyServerAddress, "textBoxProxyServerAddress");
            this.textBoxProxyServerAddress.Name = "textBoxProxyServerAddress";
            this.textBoxProxyServerAddress.TextChanged += new System.EventHandler(this.proxyTextSettings_TextChanged);
            // 
            // checkBoxRequiresLogin
            // 
            resources.ApplyResources(this.checkBoxRequiresLogin, "checkBoxRequiresLogin");
            this.checkBoxRequiresLogin.Name = "checkBoxRequiresLogin";
            this.checkBoxRequiresLogin.CheckedChanged += new System.EventHandler(this.checkBoxRequiresLogin_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.textBoxPassword);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.textBoxUserName);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextChanged += new System.EventHandler(this.proxyTextSettings_TextChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBoxUserName
            // 
            resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.TextChanged += new System.EventHandler(this.proxyTextSettings_TextChanged);
            // 
            // checkBoxUseProxyServer
            // 
            resources.ApplyResources(this.checkBoxUseProxyServer, "checkBoxUseProxyServer");
            this.checkBoxUseProxyServer.Name = "checkBoxUseProxyServer";
            this.checkBoxUseProxyServer.CheckedChanged += new System.EventHandler(this.checkBoxUseProxyServer_CheckedChanged);
            // 
            // patchLocationTab
            // 
            this.patchLocationTab.BackColor = System.Drawing.SystemColors.Control;
            this.patchLocationTab.Controls.Add(this.groupBoxPatchCleanup);
            this.patchLocationTab.Controls.Add(this.groupBox1);
            this.patchLocationTab.Controls.Add(this.ResetBtn);
            this.patchLocationTab.Controls.Add(this.TestBtn);
            resources.ApplyResources(this.patchLocationTab, "patchLocationTab");
            this.patchLocationTab.Name = "patchLocationTab";
            // 
            // groupBoxPatchCleanup
            // 
            this.groupBoxPatchCleanup.Controls.Add(this.checkBoxDeletePatches);
            this.groupBoxPatchCleanup.Controls.Add(this.label20);
            this.groupBoxPatchCleanup.Controls.Add(this.checkBoxDeleteUndetectedOldPatches);
            this.groupBoxPatchCleanup.Controls.Add(this.numericPublishDaysOld);
            resources.ApplyResources(this.groupBoxPatchCleanup, "groupBoxPatchCleanup");
            this.groupBoxPatchCleanup.Name = "groupBoxPatchCleanup";
            this.groupBoxPatchCleanup.TabStop = false;
            // 
            // checkBoxDeletePatches
            // 
            resources.ApplyResources(this.checkBoxDeletePatches, "checkBoxDeletePatches");
            this.checkBoxDeletePatches.Name = "checkBoxDeletePatches";
            this.checkBoxDeletePatches.UseVisualStyleBackColor = true;
            this.checkBoxDeletePatches.CheckedChanged += new System.EventHandler(this.checkBoxDeletePatches_CheckedChanged);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // checkBoxDeleteUndetectedOldPatches
            // 
            resources.ApplyResources(this.checkBoxDeleteUndetectedOldPatches, "checkBoxDeleteUndetectedOldPatches");
            this.checkBoxDeleteUndetectedOldPatches.Name = "checkBoxDeleteUndetectedOldPatches";
            this.checkBoxDeleteUndetectedOldPatches.UseVisualStyleBackColor = true;
            this.checkBoxDeleteUndetectedOldPatches.CheckedChanged += new System.EventHandler(this.checkBoxDeleteUndetectedOldPatches_CheckedChanged);
            // 
            // numericPublishDaysOld
            // 
            resources.ApplyResources(this.numericPublishDaysOld, "numericPublishDaysOld");
            this.numericPublishDaysOld.Maximum = new decimal(new int[] {
                10000,
                0,
                0,
                0});
            this.numericPublishDaysOld.Name = "numericPublishDaysOld";
            this.numericPublishDaysOld.Value = new decimal(new int[] {
                180,
                0,
                0,
                0});
            this.numericPublishDaysOld.ValueChanged += new System.EventHandler(this.numericPublishDaysOld_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxGroupPatches);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.HttpURL);
            this.groupBox1.Controls.Add(this.BrowseBtn);
            this.groupBox1.Controls.Add(this.UNCPath);
            this.groupBox1.Controls.Add(this.Username);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.Password);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkBoxGroupPatches
            // 
            resources.ApplyResources(this.checkBoxGroupPatches, "checkBoxGroupPatches");
            this.checkBoxGroupPatches.Name = "checkBoxGroupPatches";
            this.checkBoxGroupPatches.UseVisualStyleBackColor = true;
            this.checkBoxGroupPatches.CheckedChanged += new System.EventHandler(this.checkBoxGroupPatches_CheckedChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // HttpURL
            // 
            resources.ApplyResources(this.HttpURL, "HttpURL");
            this.HttpURL.Name = "HttpURL";
            this.HttpURL.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // BrowseBtn
            // 
            resources.ApplyResources(this.BrowseBtn, "BrowseBtn");
            this.BrowseBtn.Name = "BrowseBtn";
            this.BrowseBtn.Click += new System.EventHandler(this.BrowseBtn_Click);
            // 
            // UNCPath
            // 
            resources.ApplyResources(this.UNCPath, "UNCPath");
            this.UNCPath.Name = "UNCPath";
            this.UNCPath.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // Username
            // 
            resources.ApplyResources(this.Username, "Username");
            this.Username.Name = "Username";
            this.Username.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // Password
            // 
            resources.ApplyResources(this.Password, "Password");
            this.Password.Name = "Password";
            this.Password.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // ResetBtn
            // 
            resources.ApplyResources(this.ResetBtn, "ResetBtn");
            this.ResetBtn.Name = "ResetBtn";
            this.ResetBtn.Click += new System.EventHandler(this.ResetBtn_Click);
            // 
            // TestBtn
            // 
            resources.ApplyResources(this.TestBtn, "TestBtn");
            this.TestBtn.Name = "TestBtn";
            this.TestBtn.Click += new System.EventHandler(this.TestBtn_Click);
            // 
            // tabPageAV
            // 
            this.tabPageAV.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageAV.Controls.Add(this.BasesTabs);
            this.tabPageAV.Controls.Add(this.groupBox4);
            this.tabPageAV.Controls.Add(this.buttonApplyBackup);
            this.tabPageAV.Controls.Add(this.checkBoxBackupPrevious);
            this.tabPageAV.Controls.Add(this.label14);
            this.tabPageAV.Controls.Add(this.numBackupsToKeepSpinner);
            resources.ApplyResources(this.tabPageAV, "tabPageAV");
            this.tabPageAV.Name = "tabPageAV";
            // 
            // BasesTabs
            // 
            this.BasesTabs.Controls.Add(this.tabWin97);
            this.BasesTabs.Controls.Add(this.tabWinPre97);
            this.BasesTabs.Controls.Add(this.tabWinLegacy);
            this.BasesTabs.Controls.Add(this.tabMacKES10);
            this.BasesTabs.Controls.Add(this.tabMac);
            resources.ApplyResources(this.BasesTabs, "BasesTabs");
            this.BasesTabs.Name = "BasesTabs";
            this.BasesTabs.SelectedIndex = 0;
            // 
            // tabWin97
            // 
            this.tabWin97.BackColor = System.Drawing.SystemColors.Control;
            this.tabWin97.Controls.Add(this.basesInfoWin97);
            resources.ApplyResources(this.tabWin97, "tabWin97");
            this.tabWin97.Name = "tabWin97";
            // 
            // basesInfoWin97
            // 
            this.basesInfoWin97.AlertIfDefsOutOfDate = false;
            this.basesInfoWin97.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.basesInfoWin97, "basesInfoWin97");
            this.basesInfoWin97.Name = "basesInfoWin97";
            // 
            // tabWinPre97
            // 
            this.tabWinPre97.BackColor = System.Drawing.SystemColors.Control;
            this.tabWinPre97.Controls.Add(this.basesInfoWinPre97);
            resources.ApplyResources(this.tabWinPre97, "tabWinPre97");
            this.tabWinPre97.Name = "tabWinPre97";
            // 
            // basesInfoWinPre97
            // 
            this.basesInfoWinPre97.AlertIfDefsOutOfDate = false;
            this.basesInfoWinPre97.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.basesInfoWinPre97, "basesInfoWinPre97");
            this.basesInfoWinPre97.Name = "basesInfoWinPre97";
            // 
            // tabWinLegacy
            // 
            this.tabWinLegacy.BackColor = System.Drawing.SystemColors.Control;
            this.tabWinLegacy.Controls.Add(this.basesInfoWinLegacy);
            resources.ApplyResources(this.tabWinLegacy, "tabWinLegacy");
            this.tabWinLegacy.Name = "tabWinLegacy";
            // 
            // basesInfoWinLegacy
            // 
            this.basesInfoWinLegacy.AlertIfDefsOutOfDate = false;
            this.basesInfoWinLegacy.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.basesInfoWinLegacy, "basesInfoWinLegacy");
            this.basesInfoWinLegacy.Name = "basesInfoWinLegacy";
            // 
            // tabMacKES10
            // 
            this.tabMacKES10.BackColor = System.Drawing.SystemColors.Control;
            this.tabMacKES10.Controls.Add(this.basesInfoMacKES10);
            resources.ApplyResources(this.tabMacKES10, "tabMacKES10");
            this.tabMacKES10.Name = "tabMacKES10";
            // 
            // basesInfoMacKES10
            // 
            this.basesInfoMacKES10.AlertIfDefsOutOfDate = false;
            this.basesInfoMacKES10.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.basesInfoMacKES10, "basesInfoMacKES10");
            this.basesInfoMacKES10.Name = "basesInfoMacKES10";
            // 
            // tabMac
            // 
            this.tabMac.BackColor = System.Drawing.SystemColors.Control;
            this.tabMac.Controls.Add(this.basesInfoMac);
            resources.ApplyResources(this.tabMac, "tabMac");
            this.tabMac.Name = "tabMac";
            // 
            // basesInfoMac
            // 
            this.basesInfoMac.AlertIfDefsOutOfDate = false;
            this.basesInfoMac.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.basesInfoMac, "basesInfoMac");
            this.basesInfoMac.Name = "basesInfoMac";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.buttonGetLatestDefinitions);
            this.groupBox4.Controls.Add(this.textBoxPilotDrescription);
            this.groupBox4.Controls.Add(this.buttonScheduleApproval);
            this.groupBox4.Controls.Add(this.buttonApprovePilotDefinitions);
            this.groupBox4.Controls.Add(this.rbUpdatePilotComputersOnly);
            this.groupBox4.Controls.Add(this.rbUpdateAllComputers);
            this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // buttonGetLatestDefinitions
            // 
            resources.ApplyResources(this.buttonGetLatestDefinitions, "buttonGetLatestDefinitions");
            this.buttonGetLatestDefinitions.Name = "buttonGetLatestDefinitions";
            this.buttonGetLatestDefinitions.Click += new System.EventHandler(this.buttonGetLatestDefinitions_Click);
            // 
            // textBoxPilotDrescription
            // 
            this.textBoxPilotDrescription.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxPilotDrescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxPilotDrescription, "textBoxPilotDrescription");
            this.textBoxPilotDrescription.Name = "textBoxPilotDrescription";
            this.textBoxPilotDrescription.TabStop = false;
            // 
            // buttonScheduleApproval
            // 
            resources.ApplyResources(this.buttonScheduleApproval, "buttonScheduleApproval");
            this.buttonScheduleApproval.Name = "buttonScheduleApproval";
            this.buttonScheduleApproval.Click += new System.EventHandler(this.buttonScheduleApproval_Click);
            // 
            // buttonApprovePilotDefinitions
            // 
            resources.ApplyResources(this.buttonApprovePilotDefinitions, "buttonApprovePilotDefinitions");
            this.buttonApprovePilotDefinitions.Name = "buttonApprovePilotDefinitions";
            this.buttonApprovePilotDefinitions.Click += new System.EventHandler(this.buttonApprovePilotDefinitions_Click);
            // 
            // rbUpdatePilotComputersOnly
            // 
            resources.ApplyResources(this.rbUpdatePilotComputersOnly, "rbUpdatePilotComputersOnly");
            this.rbUpdatePilotComputersOnly.Name = "rbUpdatePilotComputersOnly";
            this.rbUpdatePilotComputersOnly.CheckedChanged += new System.EventHandler(this.rbUpdatePilotComputersOnly_CheckedChanged);
            // 
            // rbUpdateAllComputers
            // 
            this.rbUpdateAllComputers.Checked = true;
            resources.ApplyResources(this.rbUpdateAllComputers, "rbUpdateAllComputers");
            this.rbUpdateAllComputers.Name = "rbUpdateAllComputers";
            this.rbUpdateAllComputers.TabStop = true;
            this.rbUpdateAllComputers.CheckedChanged += new System.EventHandler(this.rbUpdateAllComputers_CheckedChanged);
            // 
            // buttonApplyBackup
            // 
            resources.ApplyResources(this.buttonApplyBackup, "buttonApplyBackup");
            this.buttonApplyBackup.Name = "buttonApplyBackup";
            this.buttonApplyBackup.UseVisualStyleBackColor = true;
            this.buttonApplyBackup.Click += new System.EventHandler(this.buttonApplyBackup_Click);
            // 
            // checkBoxBackupPrevious
            // 
            resources.ApplyResources(this.checkBoxBackupPrevious, "checkBoxBackupPrevious");
            this.checkBoxBackupPrevious.Name = "checkBoxBackupPrevious";
            this.checkBoxBackupPrevious.CheckedChanged += new System.EventHandler(this.checkBoxBackupPrevious_CheckedChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // numBackupsToKeepSpinner
            // 
            resources.ApplyResources(this.numBackupsToKeepSpinner, "numBackupsToKeepSpinner");
            this.numBackupsToKeepSpinner.Maximum = new decimal(new int[] {
                20,
                0,
                0,
                0});
            this.numBackupsToKeepSpinner.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.numBackupsToKeepSpinner.Name = "numBackupsToKeepSpinner";
            this.numBackupsToKeepSpinner.Value = new decimal(new int[] {
                5,
                0,
                0,
                0});
            this.numBackupsToKeepSpinner.ValueChanged += new System.EventHandler(this.numBackupsToKeepSpinner_ValueChanged);
            this.numBackupsToKeepSpinner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SpinnerKeyPress);
            this.numBackupsToKeepSpinner.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinnerKeyUp);
            // 
            // tabPageAVNew
            // 
            this.tabPageAVNew.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageAVNew.Controls.Add(this.grpRelayServer);
            this.tabPageAVNew.Controls.Add(this.labelUpdateFrequency);
            this.tabPageAVNew.Controls.Add(this.numUpdateFrequency);
            this.tabPageAVNew.Controls.Add(this.labelLastUpdateTime);
            resources.ApplyResources(this.tabPageAVNew, "tabPageAVNew");
            this.tabPageAVNew.Name = "tabPageAVNew";
            this.tabPageAVNew.Enter += new System.EventHandler(this.tabPageAVNew_Enter);
            // 
            // grpRelayServer
            // 
            this.grpRelayServer.Controls.Add(this.lblRelayServerStatus);
            this.grpRelayServer.Controls.Add(this.chkAutoUpdateRelayServer);
            resources.ApplyResources(this.grpRelayServer, "grpRelayServer");
            this.grpRelayServer.Name = "grpRelayServer";
            this.grpRelayServer.TabStop = false;
            // 
            // lblRelayServerStatus
            // 
            resources.ApplyResources(this.lblRelayServerStatus, "lblRelayServerStatus");
            this.lblRelayServerStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblRelayServerStatus.Name = "lblRelayServerStatus";
            // 
            // chkAutoUpdateRelayServer
            // 
            resources.ApplyResources(this.chkAutoUpdateRelayServer, "chkAutoUpdateRelayServer");
            this.chkAutoUpdateRelayServer.Name = "chkAutoUpdateRelayServer";
            this.chkAutoUpdateRelayServer.UseVisualStyleBackColor = true;
            this.chkAutoUpdateRelayServer.CheckedChanged += new System.EventHandler(this.chkAutoUpdateRelayServer_CheckedChanged);
            // 
            // labelUpdateFrequency
            // 
            resources.ApplyResources(this.labelUpdateFrequency, "labelUpdateFrequency");
            this.labelUpdateFrequency.Name = "labelUpdateFrequency";
            // 
            // numUpdateFrequency
            // 
            resources.ApplyResources(this.numUpdateFrequency, "numUpdateFrequency");
            this.numUpdateFrequency.Maximum = new decimal(new int[] {
                240,
                0,
                0,
                0});
            this.numUpdateFrequency.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.numUpdateFrequency.Name = "numUpdateFrequency";
            this.numUpdateFrequency.Value = new decimal(new int[] {
                24,
                0,
                0,
                0});
            this.numUpdateFrequency.ValueChanged += new System.EventHandler(this.numUpdateFrequency_ValueChanged);
            this.numUpdateFrequency.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.updateFrequencySpinnerKeyPress);
            this.numUpdateFrequency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.updateFrequencySpinnerKeyUp);
            // 
            // labelLastUpdateTime
            // 
            resources.ApplyResources(this.labelLastUpdateTime, "labelLastUpdateTime");
            this.labelLastUpdateTime.Name = "labelLastUpdateTime";
            this.labelLastUpdateTime.AutoSize = true;
            // 
            // tabPageSigning
            // 
            this.tabPageSigning.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSigning.Controls.Add(this.groupBoxVerify);
            resources.ApplyResources(this.tabPageSigning, "tabPageSigning");
            this.tabPageSigning.Name = "tabPageSigning";
            // 
            // groupBoxVerify
            // 
            this.groupBoxVerify.Controls.Add(this.label19);
            this.groupBoxVerify.Controls.Add(this.checkBoxVerifyHashes);
            resources.ApplyResources(this.groupBoxVerify, "groupBoxVerify");
            this.groupBoxVerify.Name = "groupBoxVerify";
            this.groupBoxVerify.TabStop = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // checkBoxVerifyHashes
            // 
            this.checkBoxVerifyHashes.Checked = true;
            this.checkBoxVerifyHashes.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxVerifyHashes, "checkBoxVerifyHashes");
            this.checkBoxVerifyHashes.Name = "checkBoxVerifyHashes";
            this.checkBoxVerifyHashes.CheckedChanged += new System.EventHandler(this.checkBoxVerifyHashes_CheckedChanged);
            // 
            // tabPageImportExport
            // 
            this.tabPageImportExport.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageImportExport.Controls.Add(this.buttonCopyToCore);
            this.tabPageImportExport.Controls.Add(this.buttonExport);
            this.tabPageImportExport.Controls.Add(this.buttonImport);
            this.tabPageImportExport.Controls.Add(this.label17);
            resources.ApplyResources(this.tabPageImportExport, "tabPageImportExport");
            this.tabPageImportExport.Name = "tabPageImportExport";
            // 
            // buttonCopyToCore
            // 
            resources.ApplyResources(this.buttonCopyToCore, "buttonCopyToCore");
            this.buttonCopyToCore.Name = "buttonCopyToCore";
            this.buttonCopyToCore.UseVisualStyleBackColor = true;
            this.buttonCopyToCore.Click += new System.EventHandler(this.coreSyncToolStripMenuItem_Click);
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // BottomToolStripPanel
            // 
            resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // TopToolStripPanel
            // 
            resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // RightToolStripPanel
            // 
            resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // LeftToolStripPanel
            // 
            resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // ContentPanel
            // 
            resources.ApplyResources(this.ContentPanel, "ContentPanel");
            // 
            // buttonUpdate
            // 
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonScheduleUpdate
            // 
            resources.ApplyResources(this.buttonScheduleUpdate, "buttonScheduleUpdate");
            this.buttonScheduleUpdate.Name = "buttonScheduleUpdate";
            this.buttonScheduleUpdate.UseVisualStyleBackColor = true;
            this.buttonScheduleUpdate.Click += new System.EventHandler(this.buttonScheduleUpdate_Click);
            // 
            // buttonSaveOptions
            // 
            resources.ApplyResources(this.buttonSaveOptions, "buttonSaveOptions");
            this.buttonSaveOptions.Name = "buttonSaveOptions";
            this.buttonSaveOptions.UseVisualStyleBackColor = true;
            this.buttonSaveOptions.Click += new System.EventHandler(this.buttonSaveOptions_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonViewLog
            // 
            resources.ApplyResources(this.buttonViewLog, "buttonViewLog");
            this.buttonViewLog.Name = "buttonViewLog";
            this.buttonViewLog.UseVisualStyleBackColor = true;
            this.buttonViewLog.Click += new System.EventHandler(this.buttonViewLog_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 300;
            this.toolTip1.ReshowDelay = 100;
            // 
            // PatchSourcesForm
            // 
            this.AcceptButton = this.buttonSaveOptions;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonViewLog);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSaveOptions);
            this.Controls.Add(this.buttonScheduleUpdate);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.tabControl1);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.MaximizeBox = false;
            this.Name = "PatchSourcesForm";
            this.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(9));
            this.Activated += new System.EventHandler(this.PatchSourcesForm_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PatchSourcesForm_Closing);
            this.Load += new System.EventHandler(this.PatchSourcesForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PatchSourcesForm_HelpRequested);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.buttonUpdate, 0);
            this.Controls.SetChildIndex(this.buttonScheduleUpdate, 0);
            this.Controls.SetChildIndex(this.buttonSaveOptions, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.buttonViewLog, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.tabControl1.ResumeLayout(false);
            this.updatesTab.ResumeLayout(false);
            this.Other_groupBox.ResumeLayout(false);
            this.Other_groupBox.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.filterDefinitionsTab.ResumeLayout(false);
            this.proxySettingsTab.ResumeLayout(false);
            this.grpHttpsProxy.ResumeLayout(false);
            this.grpHttpsProxy.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.patchLocationTab.ResumeLayout(false);
            this.groupBoxPatchCleanup.ResumeLayout(false);
            this.groupBoxPatchCleanup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericPublishDaysOld)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageAV.ResumeLayout(false);
            this.BasesTabs.ResumeLayout(false);
            this.tabWin97.ResumeLayout(false);
            this.tabWinPre97.ResumeLayout(false);
            this.tabWinLegacy.ResumeLayout(false);
            this.tabMacKES10.ResumeLayout(false);
            this.tabMac.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBackupsToKeepSpinner)).EndInit();
            this.tabPageAVNew.ResumeLayout(false);
            this.grpRelayServer.ResumeLayout(false);
            this.grpRelayServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateFrequency)).EndInit();
            this.tabPageSigning.ResumeLayout(false);
            this.groupBoxVerify.ResumeLayout(false);
            this.tabPageImportExport.ResumeLayout(false);
            this.tabPageImportExport.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the dialog that is currently open, or null when none is open.
        /// </summary>
        public static PatchSourcesForm CurrentInstance {
            get { return _currentInstance;  }
        }

        /// <summary>
        /// System is about to close.
        /// </summary>
        private void PatchFormClosingEventHandler(object sender, EventArgs args) {
            // Runs on whatever thread raises PatchForm.closingHook and closes this dialog
            // directly.
            this.Close();
        }

        /// <summary>
        /// Detaches from the static closing event and clears the shared instance, so Go never tries
        /// to bring a disposed form forward. BringUp also rejects disposed forms.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(myClosingHook != null) {
                    PatchForm.closingHook -= myClosingHook;
                }
				_currentInstance = null;
                
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// When the form gets closed, the AVNewUpdateServer is uninitialized.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Shuts down the update-server connection once the dialog has closed. UpdateSources
            // and Load use that connection through RefreshSettingsRemotely and GetLastUpdateTime.
            AVNewUpdateServer.Uninit();
            base.OnClosed(e);
        }

        /// <summary>
        /// Logger names given to ProgressForm for detailed output during an update run.
        /// </summary>
        private string DetailLoggerName { get { return "Optional.PatchUpdatesDetailed"; } }
        /// <summary>
        /// Logger name given to ProgressForm for the event log of an update run.
        /// </summary>
        private string EventLoggerName { get { return "Optional.PatchUpdatesEvents"; } }

        /// <summary>
        /// Matches ProgressForm.ResultDelegate and ignores its data, success flag and message. It
        /// is static because buttonUpdate_Click closes this dialog before the update finishes, so
        /// the callback cannot depend on an instance.
        /// </summary>
        public static void StatusResult(System.Collections.ArrayList data, bool succeeded, string message){
            UpdateRelatedUIButtonStates(true);
        }

        /// <summary>
        /// Touches only the windows that are open at the moment of the call, so it can run when
        /// neither the patch window nor the security configuration window exists.
        /// </summary>
        private static void UpdateRelatedUIButtonStates(bool enabled){
            if(PatchForm.CurrentInstance != null){
                    UpdatePatchFormUIButtons(enabled);
            }
            if(Tools.SecurityConfig.SecurityConfigForm.CurrentInstance != null){
                    UpdateSecurityConfigFormUIButtons(enabled);
            }
        }
        /// <summary>
        /// Used to post the static updaters back onto the owning window's UI thread through
        /// BeginInvoke.
        /// </summary>
        public delegate void UpdateRelatedUIButtonsDelegate(bool enabled);
        /// <summary>
        /// When called from a worker thread, it queues itself on the patch window's thread and
        /// returns, and the queued call does the work. The purge button follows the admin right
        /// whatever the argument is, and the tree is refreshed only when enabled is true.
        /// </summary>
        private static void UpdatePatchFormUIButtons(bool enabled){
            if (PatchForm.CurrentInstance != null) {
                // work around any threading issues before actually modifying the UI
                if (PatchForm.CurrentInstance.InvokeRequired) {
                    PatchForm.CurrentInstance.BeginInvoke(new UpdateRelatedUIButtonsDelegate
                        (UpdatePatchFormUIButtons), new object[] { enabled });
                    return;
                }

                // Checked again inside the UI-thread pass, because the queued call can run after
                // the patch window has gone.
                if (PatchForm.CurrentInstance != null) {
                    PatchForm.CurrentInstance.purgeButton2.Enabled = PatchForm.HasAdminRight;
                    if (enabled) {
                        PatchForm.CurrentInstance.RefreshTree();
                    }
                }
            }
        }

        /// <summary>
        /// Re-queues itself on the security configuration window's thread when called from another
        /// thread. On that thread it makes no further change.
        /// </summary>
        private static void UpdateSecurityConfigFormUIButtons(bool enabled){
            if(Tools.SecurityConfig.SecurityConfigForm.CurrentInstance != null
                ){
                Tools.SecurityConfig.SecurityConfigForm sfrm = Tools.SecurityConfig.SecurityConfigForm.CurrentInstance;
                // work around any threading issues before actually modifying the UI
                if (sfrm.InvokeRequired) {
                    sfrm.BeginInvoke(new UpdateRelatedUIButtonsDelegate
                        (UpdateSecurityConfigFormUIButtons), new object[] { enabled });
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false for a null form, a disposed form or a form whose window handle does not
        /// exist yet, so Go treats all three as "not open". Otherwise it shows and activates the
        /// form and restores it from minimized.
        /// </summary>
        private static bool BringUp(Form form){
            if(form==null){
                return false;
            }
            if(form.IsDisposed){
                return false;
            }
            if(!form.IsHandleCreated){
                return false;
            }
            form.Show();
            form.Activate();
            if(form.WindowState == FormWindowState.Minimized){
                form.WindowState = FormWindowState.Normal;
            }
            return true;
        }
        /// <summary>
        /// Checks three cases in order. An open settings dialog is brought forward and switched to
        /// the requested tab, so Go(2) on an open dialog jumps to tab index 2. If the
        /// vulnerability-update progress form is open instead, that form is brought forward and no
        /// settings dialog opens. Only when neither is open is a new dialog created.
        /// </summary>
        public static void Go(int tabIndexToSelect){

            // if our source manager is already up put it up front
            if(BringUp(_currentInstance)){
                _currentInstance.tabControl1.SelectedIndex = tabIndexToSelect;
                return;
            }

            // if our VulnerabilityUpdates form is already up put it up front
            if(BringUp(ProgressForm.UpdateVulnerabilitiesForm)){
                return;
            }

            // create a new one, no old one was running
            PatchSourcesForm form = new PatchSourcesForm(tabIndexToSelect);
            // Shown modeless with the console main form as owner, so the console stays usable
            // while the dialog is open.
            form.Show(CyviVia.ManagementSuite.WinConsole.Global.MainForm);
        }

		/// <summary>
		/// Shared across all callers. It is set in Load and cleared in Closing and Dispose.
		/// </summary>
		static PatchSourcesForm _currentInstance;

        public bool IsAVTabSelected
        {
            get
            {
                // True only when the AV licence flag is set and the tab at index 3 of tabControl1
                // is selected.
                if (PatchBiz.GlobalBiz.CyviViaAVIsLicensed && tabControl1.SelectedIndex == 3) return true;

                return false;
            }
        }

        /// <summary>
        /// Copies the pilot mode, backup options and out-of-date alert flags from the controls into
        /// _ePatchSettings.
        /// </summary>
        private void UpdateAVSettings()
        {
            if (CyviVia.ManagementSuite.WinConsole.Global.MainForm != null)
            {
                if (WinConsole.Global.MainForm.User != null)
                {
                    // Leaves the AV values untouched when a signed-in user lacks the Carbonite
                    // right. If there is no main form or no user, the copy goes ahead.
                    if (!CyviVia.ManagementSuite.WinConsole.Global.MainForm.NTUser.CheckRights(DALSALORRights.Carbonite))
                    {
                        return;
                    }
                }
            }

            _ePatchSettings.UpdateAllComputers = rbUpdateAllComputers.Checked;

            _ePatchSettings.BackupPrevious = checkBoxBackupPrevious.Checked;
            // The spinner holds whole numbers from 1 to 20, so the conversion never rounds in
            // practice.
            _ePatchSettings.NumberOfBackupsToKeep = Convert.ToInt32(numBackupsToKeepSpinner.Value);
            
            // Only the four panels with visible alert checkboxes are copied. The legacy panel's
            // checkbox is hidden in LoadAVSettings.
            _ePatchSettings.AlertWin97Defs = basesInfoWin97.AlertIfDefsOutOfDate;
            _ePatchSettings.AlertWinPre97Defs = basesInfoWinPre97.AlertIfDefsOutOfDate;
            _ePatchSettings.AlertMacDefs = basesInfoMac.AlertIfDefsOutOfDate;
            _ePatchSettings.AlertMacKES10Defs = basesInfoMacKES10.AlertIfDefsOutOfDate;
        }

        /// <summary>
        /// Public entry point for other code to reload the backup lists in the four bases panels.
        /// </summary>
        public void RefreshBackupsList()
        {
            this.LoadPatternfileInfo();
        }

        /// <summary>
        /// Pushes the stored AV settings into the controls. NumericUpDown.Value throws when it is
        /// given a value outside Minimum..Maximum, so the stored backup count must lie within 1 to
        /// 20 and the update frequency within 1 to 240.
        /// </summary>
        private void LoadAVSettings()
        {
            rbUpdateAllComputers.Checked = _ePatchSettings.UpdateAllComputers;
            rbUpdatePilotComputersOnly.Checked = _ePatchSettings.UpdatePilotComputersOnly;
            // Called directly because setting Checked to its current value raises no
            // CheckedChanged event, and the pilot controls must still be set. _loaded is still
            // false here, so no pilot prompt appears.
            rbUpdateAllComputers_CheckedChanged(null, null);

            checkBoxBackupPrevious.Checked = _ePatchSettings.BackupPrevious;
            // Called directly for the same reason. It also requires _ePatchSettings to exist,
            // because the handler writes BackupPrevious into it.
            checkBoxBackupPrevious_CheckedChanged(null, null);
            numBackupsToKeepSpinner.Value = _ePatchSettings.NumberOfBackupsToKeep;
            
            numUpdateFrequency.Value = _ePatchSettings.AVNewUpdateFrequency;

            // Each panel receives fresh production and pilot bases objects, plus the backup and
            // pilot states that were just loaded.
            basesInfoWin97.LoadSettings(
                new AVDefWinBases(), 
                new AVDefWinPilotBases(), 
                checkBoxBackupPrevious.Checked, 
                rbUpdatePilotComputersOnly.Checked,
                _ePatchSettings.AlertWin97Defs);

            basesInfoWinPre97.LoadSettings(
                new AVDefWinPre97Bases(),
                new AVDefWinPre97PilotBases(), 
                checkBoxBackupPrevious.Checked, 
                rbUpdatePilotComputersOnly.Checked,
                _ePatchSettings.AlertWinPre97Defs);

            basesInfoMac.LoadSettings(
                new AVDefMacKES8Bases(),
                new AVDefMacKES8PilotBases(),
                checkBoxBackupPrevious.Checked,
                rbUpdatePilotComputersOnly.Checked,
                _ePatchSettings.AlertMacDefs);

            basesInfoMacKES10.LoadSettings(
                new AVDefMacKES10Bases(),
                new AVDefMacKES10PilotBases(),
                checkBoxBackupPrevious.Checked,
                rbUpdatePilotComputersOnly.Checked,
                _ePatchSettings.AlertMacKES10Defs);

            // The legacy panel gets no pilot bases and false flags, and then has its alert, pilot
            // and backup sections hidden.
            basesInfoWinLegacy.LoadSettings(
                new AVDefWinSDKBases(),
                null,
                false,
                false,
                false);
            basesInfoWinLegacy.HideAlertCheckbox();
            basesInfoWinLegacy.HidePilotInfo();
            basesInfoWinLegacy.HideBackups();

            // Subscribed only after LoadSettings, so changes raised while the panels fill are not
            // heard. Load also disables the save button at its end.
            basesInfoWin97.SomethingChangedEvent += new BasesInfo.SomethingChangedDelegate(basesInfoWin97_SomethingChanged);
            basesInfoWinPre97.SomethingChangedEvent += new BasesInfo.SomethingChangedDelegate(basesInfoWinPre97_SomethingChanged);
            basesInfoMac.SomethingChangedEvent += new BasesInfo.SomethingChangedDelegate(basesInfoMac_SomethingChanged);
            basesInfoMacKES10.SomethingChangedEvent += new BasesInfo.SomethingChangedDelegate(basesInfoMacKES10_SomethingChanged);
        }

        /// <summary>
        /// Any edit inside a bases panel marks the settings as unsaved by enabling the save button.
        /// The next three handlers do the same for their panels.
        /// </summary>
        private void basesInfoWin97_SomethingChanged()
        {
            buttonSaveOptions.Enabled = true;
        }

        private void basesInfoWinPre97_SomethingChanged()
        {
            buttonSaveOptions.Enabled = true;
        }

        private void basesInfoMac_SomethingChanged()
        {
            buttonSaveOptions.Enabled = true;
        }

        private void basesInfoMacKES10_SomethingChanged()
        {
            buttonSaveOptions.Enabled = true;
        }

        /// <summary>
        /// Recursively update sources to make sure they are disabled or enabled as needed.
        /// </summary>
        private void UpdateSourcesEnabledState(TreeNodeCollection nodes)
        {
            if (nodes == null) return;

            foreach (TreeNode node in nodes)
            {
                PatchSource source = (PatchSource)node.Tag;
                if (source != null)
                {
                    // Clears the cached spyware counts when a source whose URL contains "spyware"
                    // in any letter case is enabled.
                    source.Enabled = node.Checked;
                    //Check for this in case a new src was just toggled on
                    if (source.Enabled && source.URL.ToLower().IndexOf("spyware") >= 0)
                    {
                        PatchBiz.GlobalBiz.SpywareFamilyCount = null;
                        PatchBiz.GlobalBiz.SpywareSignatureCount = null;
                    }
                    UpdateSourcesEnabledState(node.Nodes);
                }
            }
        }
        /// <summary>
        /// Copies every control into _ePatchSettings, saves it to the database and asks the update
        /// server to reload. It returns false only when that remote refresh fails, and by then the
        /// database save has already happened and the save button is already disabled.
        /// </summary>
        private bool UpdateSources() {

            UpdateAVSettings();

            // options
            _ePatchSettings.AutoStatus = ScanStatusPanel.From_cbStatus(this.cbStatus);
            // Both auto-download flags become false when the associated-patches box is unchecked,
            // whichever radio button is selected.
            _ePatchSettings.AutoDownload = (this.rbAutoDownload.Checked && this.chkDownloadAssociatedPatches.Checked);
            _ePatchSettings.AutoDownloadDetectedOnly = (this.rbAutoDownloadDetectedOnly.Checked && this.chkDownloadAssociatedPatches.Checked);
            _ePatchSettings.HttpUrl = this.HttpURL.Text;
            _ePatchSettings.UNCPath = this.UNCPath.Text;
            _ePatchSettings.Username = this.Username.Text;
            _ePatchSettings.Password = this.Password.Text;
            _ePatchSettings.GroupPatchesByLangVendor = checkBoxGroupPatches.Checked;
            _ePatchSettings.DeleteOrphanPatches = checkBoxDeletePatches.Checked;
            // Zero stands for "keep regardless of age". Load reads any value above zero as the box
            // being checked and restores the number of days.
            if (checkBoxDeleteUndetectedOldPatches.Checked) {
                _ePatchSettings.MaxPatchAgeToKeep = Convert.ToInt32(numericPublishDaysOld.Value);
            }
            else {
                _ePatchSettings.MaxPatchAgeToKeep = 0;
            }
            _ePatchSettings.UseProxyServer = checkBoxUseProxyServer.Checked;
            _ePatchSettings.ProxyServerAddress = textBoxProxyServerAddress.Text;
            // An empty port box is stored as "8080". Load applies the same default when the stored
            // port is empty.
            if (textBoxProxyServerPort.Text == "")
            {
                _ePatchSettings.ProxyServerPort = "8080";
            }
            else _ePatchSettings.ProxyServerPort = textBoxProxyServerPort.Text;
            _ePatchSettings.HttpSquidProxy = checkBoxSquid.Checked;
            _ePatchSettings.RequiresLogin = checkBoxRequiresLogin.Checked;
            _ePatchSettings.ProxyServerUserName = textBoxUserName.Text;
            _ePatchSettings.ProxyServerPassword = textBoxPassword.Text;

            // sources
            PatchSite selectedSite = this.cbSourceSite.SelectedItem as PatchSite;

            // Exactly one site ends up enabled: the one selected in the combo box. With no
            // selection, selectedSite is null and Equals(null) is false by contract, so every site
            // is disabled.
            foreach (PatchSite site in _ePatchSettings.VulnerabilitySites) {
                // enable only the selected site, disable all the others
                if (site.Equals(selectedSite)) {
                    site.Enabled = true;
                }
                else {
                    site.Enabled = false;
                }
            }

            UpdateSourcesEnabledState(treeView1.treeView.Nodes);

            // languages
            foreach (TreeNode node in LanguagesTree.Nodes) {
                // Languages are matched by the prefix stored in the node tag. INTL has no node, so
                // it keeps the enabled state Load forced on it.
                PatchLanguage language = _ePatchSettings.PatchSources.FindLanguageByTag(node.Tag as string );
                if (language != null) {
                    language.Enabled = node.Checked;
                }
            }

            // Tries to create the storage folder ahead of time and ignores any failure.
            // SaveOptions has already required the path to start with two backslashes.
            try {
                if (!Directory.Exists(_ePatchSettings.UNCPath)) {
                    Directory.CreateDirectory(_ePatchSettings.UNCPath);
                }
            }
            catch { }

            _ePatchSettings.AVNewUpdateFrequency = (int)numUpdateFrequency.Value;

            _ePatchSettings.AVNewAutoUpdateRelayServer = this.chkAutoUpdateRelayServer.Checked;
            // The save button is disabled right after saving, which marks the form as having no
            // pending changes.
            _ePatchSettings.SaveToDB();
            this.buttonSaveOptions.Enabled = false;

            //this line calls RefreshSettingsRemotely in the newUpdateServer to reload them all
            //and run thru all the repopulation logic
            string errorMessage = "";
            // On failure, the server's error text is shown inside the localized message.
            if (!AVNewUpdateServer.RefreshSettingsRemotely(ref errorMessage))
            {
                StyledMessageBox.Show(String.Format(PatchResources.GetString("MessageText.FailedToRefreshUpdateServer"), errorMessage),
                    PatchResources.GetString("MessageTitle.Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }
        
        private void buttonHelp_Click(object sender, System.EventArgs e) {
            CyviVia.ManagementSuite.WinConsole.Help.HelpApi.Help.ShowHelp((CyviVia.ManagementSuite.WinConsole.Help.HelpIDs)CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.PatchDownloadSettings);
        }
        /// <summary>
        /// Refuses any storage path that does not start with two backslashes. For example, a
        /// drive-letter path is rejected with an error and nothing is saved, while a path starting
        /// with a server share passes on to UpdateSources.
        /// </summary>
        private bool SaveOptions(){
            // make sure the location is a UNC path
            if (UNCPath.Text.StartsWith("\\\\") == false) {
                // warn the user
                StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.NotUNCPath"), UNCPath.Text),
                    PatchResources.GetString("MessageTitle.Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                return false;
            }

            return UpdateSources();
        }
        
        /// <summary>
        /// Sends the save-settings telemetry event after the save attempt.
        /// </summary>
        private void buttonSaveOptions_Click(object sender, EventArgs e) {
            SaveOptions();
            PatchDownloadTelemetry telemetryObject = new PatchDownloadTelemetry();
            telemetryObject.SendTelemetryData(Telemetry.Component.PatchUpdates, Telemetry.Functionality.PatchDownloadSettings, Telemetry.FunctionalityAction.PatchSaveSettings, null);
        }

        /// <summary>
        /// Builds tree nodes from the sources, recursing through ChildSources. A source is skipped
        /// when it is hidden in a rollup database, when IsSLM is set, when it is not authorized, or
        /// when its URL ends in "LDDA" unless this is a licensed core. Sources with a virus-type
        /// licence appear only when the entry assembly name starts with "VAMiner" or the user has
        /// the Carbonite right.
        /// </summary>
        private void LoadSources(TreeNodeCollection nodes, List<PatchSource> sources) {
            if(sources==null){
                return;
            }
            foreach (PatchSource source in sources )
            {
                if (source.ShowInRollup || !Database.DBCache.db.IsRollup)
                {
                    if (!source.IsSLM)
                    {
                        if (   source.IsAuthorized()
                            // Don't display the LDDA unless this is the core and it is licensed
                            && (  !source.URL.EndsWith("LDDA", StringComparison.CurrentCultureIgnoreCase)
                                 || (Database.DBCache.db.IsCore && GlobalBiz.LDDAIsLicensed)
                               )
                           )
                        {
                            if (  (source.License == "VirusSubscription")
                                || (source.License == "CyviViaAVSubscription")
                                || (source.License == "QuameniaAVSubscription") 
                                ) {

                                // don't shower virus and vuln definitions upon non-core
                                // Need to use WinConsole main form because this can be run from outside of PatchMan.
                                string assemblyName = System.Reflection.Assembly.GetEntryAssembly().FullName;
                                if (assemblyName.StartsWith("VAMiner")==false &&
                                    CyviVia.ManagementSuite.WinConsole.Global.MainForm.NTUser.CheckRights(DALSALORRights.Carbonite) == false)
                                {
                                    continue;
                                }
                            }

                            TreeNode node = new TreeNode( source.Description );
                            // An enabled virus source whose licence confirmation fails the 185
                            // check triggers the licence prompt. The prompt shows at most once per
                            // form because the answer is cached, and a No disables every such
                            // source as it loads.
                            if ( source.Enabled
                                && source.License == "VirusSubscription"
                                && PatchSourceIO.VerifyRecentVirusLicenseConfirmation(185) == false )
                            {
                                PromptForVirusLicenseForm vlfrm = new PromptForVirusLicenseForm(false);
                                if (_drAgreedToVirusLicenseWhenLoading == DialogResult.None)
                                {
                                    _drAgreedToVirusLicenseWhenLoading = vlfrm.ShowDialog(this);
                                }
                                if (_drAgreedToVirusLicenseWhenLoading == DialogResult.No)
                                {
                                    source.Enabled = false;
                                }
                            }

                            node.EnsureVisible();
                            node.Checked = source.Enabled;
                            node.Tag = source;
                            // The node is added before its children are loaded, so child nodes
                            // already have a parent chain for ExpandParents to walk.
                            nodes.Add( node );

                            // If our source is enabled, make sure we are visible
                            if (source.Enabled)
                            {
                                ExpandParents(node);
                            }

                            // If we are a tree of sources, iterate through them
                            if ( source.ChildSources != null )
                            {
                                LoadSources(node.Nodes, source.ChildSources);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands every ancestor up to the root so that an enabled source is visible. The node
        /// itself is left collapsed.
        /// </summary>
        private void ExpandParents(TreeNode node)
        {
            // If the node passed in is null, we can't go anywhere
            if (node != null)
            {
                // Start at the node above the node that we were passed in
                TreeNode parent = node.Parent;

                // While our parent node is not null we should expand it.
                while (parent != null)
                {
                    if (!parent.IsExpanded)
                    {
                        parent.Expand();
                    }
                    parent = parent.Parent;
                }
            }
        }

        /// <summary>
        /// Order matters here. The settings object must exist before the AV controls are loaded,
        /// and the status list must be filled before a value is selected in it. When PatchSources
        /// is null, only the status combo is set, to FAILED, and every other control keeps its
        /// designer default.
        /// </summary>
        private void PatchSourcesForm_Load(object sender, EventArgs e) {
            _currentInstance = this;
            this.KeyPreview = true;

            _ePatchSettings = new EPatchSettings();

            LoadAVSettings();

            LoadContentSettings();

            ScanStatusPanel.Load_cbStatus(cbStatus);
            if (_ePatchSettings.PatchSources != null)
            {
                ScanStatusPanel.To_cbStatus(cbStatus, _ePatchSettings.AutoStatus);
                chkDownloadAssociatedPatches.Checked = _ePatchSettings.DownloadAssociatedPatches;
                // Called before the radio buttons are restored, because the handler forces the
                // detected-only choice. Assigning the stored radio values afterwards overrides
                // that forced choice.
                chkDownloadAssociatedPatches_CheckedChanged(null, null);
                rbAutoDownload.Checked = _ePatchSettings.AutoDownload;
                rbAutoDownloadDetectedOnly.Checked = _ePatchSettings.AutoDownloadDetectedOnly;
                Username.Text = _ePatchSettings.Username;
                Password.Text = _ePatchSettings.Password;
                checkBoxGroupPatches.Checked = _ePatchSettings.GroupPatchesByLangVendor;

                checkBoxDeletePatches.Checked = _ePatchSettings.DeleteOrphanPatches;
                if( _ePatchSettings.MaxPatchAgeToKeep > 0 ) {
                    checkBoxDeleteUndetectedOldPatches.Checked = true;
                    numericPublishDaysOld.Value = _ePatchSettings.MaxPatchAgeToKeep;
                }
                else {
                    checkBoxDeleteUndetectedOldPatches.Checked = false;
                    numericPublishDaysOld.Value = 180;
                }
                checkBoxDeletePatches_CheckedChanged(null, null);
                checkBoxDeleteUndetectedOldPatches_CheckedChanged(null, null);

                UNCPath.Text = _ePatchSettings.UNCPath;
                HttpURL.Text = _ePatchSettings.HttpUrl;

                // load the patch repository sites
                cbSourceSite.Items.Clear();
                foreach( PatchSite site in  _ePatchSettings.VulnerabilitySites ){
                    int ii = cbSourceSite.Items.Add( site );
                    // Selects the first enabled site. If no site is enabled, the next check falls
                    // back to the first item in the list.
                    if( site.Enabled && cbSourceSite.SelectedIndex < 0 ){
                        cbSourceSite.SelectedIndex = ii;
                    }
                }
                if( cbSourceSite.SelectedIndex < 0 && cbSourceSite.Items.Count > 0 ){
                    cbSourceSite.SelectedIndex = 0;
                }

                // load the patch sources
                LoadSources(treeView1.Nodes, _ePatchSettings.PatchSources.VulnerabilityInfoRelativePathsPreLicenseCheck );

                #region "Load Languages"

                LanguagesTree.Nodes.Clear();
                int enabledCount = 0;
                foreach (PatchLanguage language in _ePatchSettings.PatchLanguages) {
                    // HACK! Skip INTL
                    if (language.Prefix == "INTL") {
                        // INTL is always enabled and never shown, so the user cannot turn it off.
                        language.Enabled = true;
                    }
                    else {
                        TreeNode node = new TreeNode(language.LanguageName);
                        if (language.Enabled) {
                            node.Checked = true;
                            enabledCount++;
                        }
                        node.Tag = language.Prefix;
                        LanguagesTree.Nodes.Add(node);
                    }
                }
                // When no language is enabled, the node matching the UI's three-letter language is
                // checked. For example, if GetThreeLetterLanguage returns "ESP", the node tagged
                // "ESN" is also accepted. The loop stops at the first match.
                if (enabledCount == 0) {
                    string resString = PatchBiz.PatchResources.GetThreeLetterLanguage();
                    foreach (TreeNode node in LanguagesTree.Nodes) {
                        if (node.Tag as string == resString ||
                            ((node.Tag as string == "ESN") && (resString == "ESP"))) {
                            node.Checked = true;
                            break;
                        }
                    }
                }

                #endregion

                // Proxy Settings
                checkBoxUseProxyServer.Checked = _ePatchSettings.UseProxyServer;
                textBoxProxyServerAddress.Text = _ePatchSettings.ProxyServerAddress;
                if (_ePatchSettings.ProxyServerPort == "")
                {
                    textBoxProxyServerPort.Text = "8080";
                }
                else textBoxProxyServerPort.Text = _ePatchSettings.ProxyServerPort;
                checkBoxSquid.Checked = _ePatchSettings.HttpSquidProxy;
                checkBoxRequiresLogin.Checked = _ePatchSettings.RequiresLogin;
                textBoxUserName.Text = _ePatchSettings.ProxyServerUserName;
                textBoxPassword.Text = _ePatchSettings.ProxyServerPassword;
                // Called explicitly because the CheckedChanged handlers run only when a value
                // actually changes.
                ResetProxyChecks();

                long lUpdateTime = 0;
                string lastUpdateServerErrorMessage = "";
                if (AVNewUpdateServer.GetLastUpdateTime(ref lUpdateTime, ref lastUpdateServerErrorMessage))
                {
                    // The server reports the time as a tick count, which becomes a DateTime for
                    // the label.
                    DateTime updateTime = new DateTime(lUpdateTime);
                    this.labelLastUpdateTime.Text = string.Format(
                        AVResources.AVNewUpdateServer_LastUpdateTime,
                        updateTime);
                }
                else
                {
                    // Uses the generic failure text when the server gives no message, and
                    // otherwise appends the server's message to the failed-request text.
                    if (String.IsNullOrWhiteSpace(lastUpdateServerErrorMessage))
                    {
                        this.labelLastUpdateTime.Text = AVResources.AVNewUpdateServer_FailedToGetLastUpdateTime;
                    }
                    else
                    {
                        this.labelLastUpdateTime.Text = AVResources.AVNewUpdateServer_FailedToProcessRequest + " " + lastUpdateServerErrorMessage;
                    }
                }

                // Reads the saved global proxy flag. tabControl1_Selected later reads the live
                // checkbox instead.
                if (PatchSources.Sources.UseProxyServer == true)
                {
                    this.labelOffice365ProxyNoteText.Visible = true;
                    this.labelOffice365ProxyNote.Visible = true;
                }
                else
                {
                    this.labelOffice365ProxyNoteText.Visible = false;
                    this.labelOffice365ProxyNote.Visible = false;
                }
            }
            else
            {
                ScanStatusPanel.To_cbStatus(cbStatus, PatchBiz.Vulnerability.Statuses.FAILED);
            }

            EnableButtons();
            // EnableButtons turns the save button on for users with edit rights, so it is switched
            // off again to show that nothing has changed yet.
            buttonSaveOptions.Enabled = false;
            // Set last, so handlers raised during loading do not show the pilot prompt.
            _loaded = true;
        }

        /// <summary>
        /// Forces hash verification on and disables its group, so the user cannot change the
        /// setting.
        /// </summary>
        private void LoadContentSettings()
        {
            checkBoxVerifyHashes.Checked = true;
            groupBoxVerify.Enabled = false;
        }

        /// <summary>
        /// Returns true only when the registry key exists and its InstallPath value is not null. A
        /// value of the wrong type makes the cast throw, and that exception is logged and returns
        /// false.
        /// </summary>
        private bool IsLPMInstalled()
        {
            RegistryKey serviceManKey;
            string serviceManInstall = null;
            bool isLPMInstalled = false;

            serviceManKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CyviVia\\ServiceManagement");

            if (serviceManKey != null)
            {
                try
                {
                    serviceManInstall = (string)serviceManKey.GetValue("InstallPath");

                    if (serviceManInstall != null)
                    {
                        isLPMInstalled = true;
                    }
                }
                catch (Exception ex)
                {
                    RollingLog.Log("PatchManager:PatchSourcesForm - Error reading LPM install registry key " + ex.Message);
                }
                serviceManKey.Close();
            }

            return isLPMInstalled;
        }

        /// <summary>
        /// Depth-first search that returns at the first checked node. Unlike
        /// UpdateSourcesEnabledState, it descends under every node whatever its tag.
        /// </summary>
        private bool AtLeastOneTreeNodeIsChecked(TreeNodeCollection nodes) {
            foreach (TreeNode node in nodes) {
                if (node.Checked) {
                    return true;
                }
                if (AtLeastOneTreeNodeIsChecked(node.Nodes)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Without the edit right, all six action buttons are disabled and nothing else changes.
        /// Otherwise save is enabled, and update and schedule are enabled when any source node is
        /// checked or associated-patch download is on. For example, with no node checked and
        /// associated patches off, both stay disabled. Finally, a missing deploy right turns off
        /// schedule and copy-to-core.
        /// </summary>
        private void EnableButtons() {
            if(PatchForm.HasPatchEditRightPublic == false) {
                buttonSaveOptions.Enabled = false;
                buttonUpdate.Enabled = false;
                buttonScheduleUpdate.Enabled = false;
                buttonExport.Enabled = false;
                buttonImport.Enabled = false;
                buttonCopyToCore.Enabled = false;
                return;
            }

            buttonSaveOptions.Enabled = true;
            buttonUpdate.Enabled = false;
            buttonScheduleUpdate.Enabled = false;
            //If patches are checked in the tree then the languages checkboxes
            //need to be enabled so the agent can check for patch source patches
            //based on locale.
            bool oneOrMoreNodesInTreeChecked = AtLeastOneTreeNodeIsChecked(treeView1.Nodes);
            // The language tree is usable only while at least one content source is checked.
            LanguagesTree.Enabled = oneOrMoreNodesInTreeChecked;

            if (!oneOrMoreNodesInTreeChecked &&
                chkDownloadAssociatedPatches.Checked == true)
            {
                buttonUpdate.Enabled = true;
                buttonScheduleUpdate.Enabled = true;
            }
            else if (oneOrMoreNodesInTreeChecked)
            {
                buttonUpdate.Enabled = true;
                buttonScheduleUpdate.Enabled = true;
            }
            else
            {
                buttonUpdate.Enabled = false;
                buttonScheduleUpdate.Enabled = false;
            }

            if(PatchForm.HasPatchDeployRight == false) {
                buttonScheduleUpdate.Enabled = false;
                buttonCopyToCore.Enabled = false;
            }
        }

        /// <summary>
        /// Searches a TreeNodeCollection to recursively uncheck the one wih the given license
        /// </summary>
        private void UncheckNodesWithLicense(TreeNodeCollection nodes, string license)
        {
            foreach (TreeNode node in nodes)
            {
                PatchSource source = (PatchSource)node.Tag;

                if (source != null)
                {
                    if ((node.Checked) && (source.License == license))
                    {
                        node.Checked = false;
                    }
                    UncheckNodesWithLicense(node.Nodes, license);
                }
            }
        }

        /// <summary>
        /// Kept separately from the answers below and never reset by HandleAfterCheck, so the
        /// loading-time virus prompt shows at most once per form.
        /// </summary>
        DialogResult _drAgreedToVirusLicenseWhenLoading;
        /// <summary>
        /// Cached answers for each prompt kind. A prompt shows only while its cached value is None,
        /// and a call to HandleAfterCheck with a null node resets all four.
        /// </summary>
        DialogResult _drLicenseResponse;
        DialogResult _drAppBlockerResponse;
        DialogResult _drTrustedFileResponse;
        DialogResult _drResponse;
        /// <summary>
        /// A null node means "reset the cached prompt answers and refresh the buttons". For a
        /// checked node with a PatchSource tag, it shows the prompt that matches the source's
        /// licence or URL and unchecks the node unless the answer is OK. Unchecking a node never
        /// prompts.
        /// </summary>
        private void HandleAfterCheck(TreeNode node, int recursionLevel)
        {
            if (node == null)
            {
                _drLicenseResponse = DialogResult.None;
                _drAppBlockerResponse = DialogResult.None;
                _drTrustedFileResponse = DialogResult.None;
                _drResponse = DialogResult.None;
                EnableButtons();
                return;
            }

            PatchSource source = (PatchSource)node.Tag;
            if (source == null)
                return;

            if (node.Checked)
            {
                if (source.License == "ApplicationBlockerSubscription")
                {
                    PromptForVirusLicenseForm vlfrm = new PromptForVirusLicenseForm(true);
                    if (_drAppBlockerResponse == DialogResult.None)
                    {
                        _drAppBlockerResponse = vlfrm.ShowDialog(this);
                    }
                    if (_drAppBlockerResponse != DialogResult.OK)
                    {
                        node.Checked = false;
                        return;
                    }
                }
                else if (source.License == "VirusSubscription")
                {
                    PromptForVirusLicenseForm vlfrm = new PromptForVirusLicenseForm(false);
                    if (_drLicenseResponse == DialogResult.None)
                    {
                        _drLicenseResponse = vlfrm.ShowDialog(this);
                    }
                    if (_drLicenseResponse != DialogResult.OK)
                    {
                        node.Checked = false;
                    }
                    // Only an explicit No unchecks every virus-subscription source in the tree. A
                    // Cancel unchecks just this node.
                    if (_drLicenseResponse == DialogResult.No)
                    {
                        UncheckNodesWithLicense(treeView1.Nodes, "VirusSubscription");
                        return;
                    }
                }
                else if (source.URL.EndsWith("=EPS"))
                {
                    PromptForTrustedFileGatherInfoOKForm tffrm = new PromptForTrustedFileGatherInfoOKForm();
                    if (_drTrustedFileResponse == DialogResult.None)
                    {
                        _drTrustedFileResponse = tffrm.ShowDialog(this);
                    }

                    if (_drTrustedFileResponse != DialogResult.OK)
                    {
                        node.Checked = false;
                        return;
                    }
                }
                else if (source.URL.IndexOf("=AVCoreFiles") > 0)
                {
                    PromptForSelectingContent prompt = new PromptForSelectingContent(
                        PatchResources2.QuameniaAVCoreFilesContentText, 
                        PatchResources2.QuameniaAVCoreFilesContentTitle);
                    if (_drResponse == DialogResult.None)
                    {
                        _drResponse = prompt.ShowDialog(this);
                    }
                    if (_drResponse != DialogResult.OK)
                    {
                        node.Checked = false;
                    }
                }
            }
        }

        private void checkBoxAutoInclude_CheckedChanged(object sender, EventArgs e) {
            EnableButtons();
        }

        /// <summary>
        /// Toggles the check only when the selected node is the one under the mouse, so
        /// double-clicking empty space changes nothing.
        /// </summary>
        private void treeView1_DoubleClick(object sender, EventArgs e) {
            if (treeView1.SelectedNode != null && treeView1.SelectedNode == treeView1.GetNodeAt( treeView1.PointToClient(Control.MousePosition))) {
                treeView1.SelectedNode.Checked = !treeView1.SelectedNode.Checked;
            }
        }

        private void LanguagesTree_AfterCheck(object sender, TreeViewEventArgs e) {
            EnableButtons();
        }

        /// <summary>
        /// Resets the storage location to the default share and HTTP URL on the core named by
        /// GlobalBiz.CoreName, both ending in the same folder, and clears the credentials.
        /// </summary>
        private void ResetBtn_Click(object sender, System.EventArgs e) {
            UNCPath.Text = String.Format(@"\\{0}\LDLogon\patch", PatchBiz.GlobalBiz.CoreName);
            HttpURL.Text = String.Format(@"http://{0}/LDLogon/patch", PatchBiz.GlobalBiz.CoreName);
            Username.Text = "";
            Password.Text = "";
            EnableButtons();
        }

        /// <summary>
        /// Takes the text between the two leading backslashes and the next backslash, so a path of
        /// the form \\SRV1\share\patch gives "SRV1". It compares that text with the machine name,
        /// case-sensitively. It is only called inside TestBtn_Click's inner try, where any
        /// exception shows the create-directory failure message.
        /// </summary>
        private bool IsPathOnLocalMachine(string UNCPath)
        {
            int indexSecondSlash = UNCPath.IndexOf(@"\",2);
            string pathServer = UNCPath.Substring(2, indexSecondSlash-2);

            return (pathServer == Environment.MachineName);
        }

        /// <summary>
        /// Checks the storage location end to end. It connects to the share, creates the folder,
        /// writes a test file through the UNC path, reads it back through the HTTP URL, compares
        /// the two and deletes the file. Each failed step shows its own message and stops.
        /// </summary>
        private void TestBtn_Click(object sender, System.EventArgs e) {
            UNCUtils.ConnectResult connectResult = UNCUtils.ConnectResult.Error;
            try {
                try {
                    // connect to the target machine
                    connectResult = UNCUtils.Connect(UNCPath.Text, Username.Text, Password.Text);
                    if (connectResult == UNCUtils.ConnectResult.InvalidUNCPath) {
                        StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.NotUNCPath"), UNCPath.Text),
                            PatchResources.GetString("MessageTitle.AccessError"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }
                    else if(connectResult == UNCUtils.ConnectResult.Error){
                        StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.ConnectFailed"), UNCUtils.GetUNCFromPatchDir(UNCPath.Text)),
                            PatchResources.GetString("MessageTitle.AccessError"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }
                    else if (IsPathOnLocalMachine(UNCPath.Text) == false && connectResult == UNCUtils.ConnectResult.AlreadyExists) {
                        StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.AlreadyConnected"), UNCUtils.GetUNCFromPatchDir(UNCPath.Text)),
                            PatchResources.GetString("Patch.PatchManager"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // make sure the target exists
                    Directory.CreateDirectory(UNCPath.Text);
                }
                catch {
                    StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.TestCreateDirFailed"), UNCPath.Text),
                        this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                // write our test data
                string filePath = StreamHelper.AddSlash(UNCPath.Text) + "TestWritePatchData.txt";
                string httpPath = StreamHelper.AddSlash(HttpURL.Text) + "TestWritePatchData.txt";

                string textData = "This is a test";
                try {
                    if(File.Exists(filePath)){
                        File.Delete(filePath);
                    }
                    using (StreamWriter writer = new StreamWriter(filePath)) {
                        writer.Write(textData);
                    }
                }
                catch {
                    StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.TestWriteFailed"), filePath),
                        this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                // read back our test data from the http service
                try {
                    Stream responseStream   = StreamHelper.GetStreamForPath(httpPath);
                    string responseData;
                    using (StreamReader reader = new StreamReader(responseStream)) {
                        responseData = reader.ReadToEnd();
                    }

                    // check for non-matching text
                    if (responseData != textData) {
                        // On a content mismatch the test file is deleted before the error is
                        // shown.
                        File.Delete(filePath);
                        StyledMessageBox.Show( PatchResources.GetString("MessageText.TestFailedContentMismatch"),
                            this.Text,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
                catch {
                    StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.TestReadFailed"), httpPath),
                        this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                // remove our test data
                try {
                    File.Delete(filePath);
                }
                catch {
                    StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.TestRemoveFailed"), filePath),
                        this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                // everything is golden
                StyledMessageBox.Show(PatchResources.GetString("MessageText.TestSuccessful"),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);
            }
            finally {
                // only disconnect if we connected
                if (connectResult == UNCUtils.ConnectResult.Success) {
                    // Disconnects only when this call made the connection itself, so any
                    // connection that existed beforehand is left in place.
                    UNCUtils.Disconnect(UNCPath.Text);
                }
            }
        }
        
        private void HandleTextChanged(object sender, System.EventArgs e) {
            EnableButtons();
        }

        /// <summary>
        /// Validates the path, saves and starts the vulnerability update, then closes. The update
        /// runs only when the patch window is open.
        /// </summary>
        private void buttonUpdate_Click(object sender, System.EventArgs e) {
            // make sure the location is a UNC path
            if (UNCPath.Text.StartsWith("\\\\") == false) {
                // warn the user
                StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.NotUNCPath"), UNCPath.Text),
                    PatchResources.GetString("MessageTitle.Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            if (UpdateSources() == false) {
                return;
            }

            this.buttonUpdate.Enabled = false;
            if(PatchForm.CurrentInstance != null){
                ProgressForm form = new ProgressForm(PatchResources.GetString("EventText.UpdatingVulnerabilities"), EventLoggerName, DetailLoggerName);
                form.patchForm = PatchForm.CurrentInstance;
                form.UpdateVulnerabilities(PatchSourceIO.WhatToUpdate.Both, null, new ProgressForm.ResultDelegate(StatusResult));
            }
            // Setting OK stops PatchSourcesForm_Closing from re-enabling the related buttons.
            // StatusResult re-enables them when the update finishes.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            PatchDownloadTelemetry telemetryObject = new PatchDownloadTelemetry();
            telemetryObject.SendTelemetryData(Telemetry.Component.PatchUpdates, Telemetry.Functionality.PatchDownloadSettings, Telemetry.FunctionalityAction.PatchDownload, null);

            this.Close();
        }

        private void checkBoxAutoPublish_CheckedChanged(object sender, System.EventArgs e) {
            EnableButtons();
        }

        /// <summary>
        /// Accepts only a folder chosen through a network share. Choosing a local folder shows an
        /// error and leaves the path box unchanged.
        /// </summary>
        private void BrowseBtn_Click(object sender, System.EventArgs e) {
            // get the browse dialog going
            folderBrowserDialog1.SelectedPath = UNCPath.Text;
            folderBrowserDialog1.Description = label4.Text;
            DialogResult res = folderBrowserDialog1.ShowDialog();

            // make sure we've got a valid dir/UNC
            if (res == DialogResult.OK) {
                string newPath = folderBrowserDialog1.SelectedPath;
                if (newPath.StartsWith("\\\\")) {
                    this.UNCPath.Text = newPath;
                    return;
                }

                // only change on a UNC, warn about anything else
                StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.NotUNCPath"), newPath),
                    PatchResources.GetString("MessageTitle.Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
        }

        private void rbAutoDownload_CheckedChanged(object sender, System.EventArgs e) {
            EnableButtons();
        }

        private void SomethingChanged(object sender, EventArgs e) {
            EnableButtons();
        }
        /// <summary>
        /// The two auto-download radio buttons are usable only when associated patches are on and
        /// the user has the edit right. Enabling them always selects the detected-only option.
        /// </summary>
        private void chkDownloadAssociatedPatches_CheckedChanged(object sender, EventArgs e) {
            rbAutoDownload.Enabled = chkDownloadAssociatedPatches.Checked && PatchForm.HasPatchEditRightPublic;
            rbAutoDownloadDetectedOnly.Enabled = chkDownloadAssociatedPatches.Checked && PatchForm.HasPatchEditRightPublic;
            if (rbAutoDownload.Enabled) {
                rbAutoDownloadDetectedOnly.Checked = true;
            }

            EnableButtons();
        }

        private void checkBoxUseProxyServer_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
            ResetProxyChecks();
        }
        /// <summary>
        /// Enables the proxy fields only when the proxy box is checked, and the credential fields
        /// only when login is also required. In every other state all of them are disabled.
        /// </summary>
        private void ResetProxyChecks()
        {
            if (checkBoxUseProxyServer.Checked == true)
            {
                textBoxProxyServerAddress.Enabled = true;
                textBoxProxyServerPort.Enabled = true;
                checkBoxSquid.Enabled = true;
                checkBoxRequiresLogin.Enabled = true;
                if (checkBoxRequiresLogin.Checked == true)
                {
                    textBoxUserName.Enabled = true;
                    textBoxPassword.Enabled = true;
                }
                else
                {
                    textBoxUserName.Enabled = false;
                    textBoxPassword.Enabled = false;          
                }
            }
            else
            {
                textBoxProxyServerAddress.Enabled = false;
                textBoxProxyServerPort.Enabled = false;
                checkBoxSquid.Enabled = false;
                checkBoxRequiresLogin.Enabled = false;
                textBoxUserName.Enabled = false;
                textBoxPassword.Enabled = false;
            }
        }

        private void PatchSourcesForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent) {
            CyviVia.ManagementSuite.WinConsole.Help.HelpApi.Help.ShowHelp((CyviVia.ManagementSuite.WinConsole.Help.HelpIDs)CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.PatchDownloadSettings);
        }

        private void checkBoxRequiresLogin_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
            ResetProxyChecks();
        }

        private void proxyTextSettings_TextChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
        }

        private void checkBoxSquid_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
        }
        private void cbSourceSite_SelectedIndexChanged(object sender, EventArgs e) {
            EnableButtons();
        }

        /// <summary>
        /// Saves first, then takes a settings snapshot from the global patch sources, asks for a
        /// task name and stores the snapshot serialized with the new task. It then opens the task
        /// scheduler on that task.
        /// </summary>
        private void buttonScheduleUpdate_Click(object sender, EventArgs e) {
            // make sure we've got local settings
            if(SaveOptions() == false) {
                return;
            }

            // create a new source, just in case the system has changed
            PatchSourcesSettings psrc = new PatchSourcesSettings(PatchBiz.PatchSources.Sources);

            // get a name for our task
            VaMinerTaskNameForm scheduleForm = new VaMinerTaskNameForm(psrc);
            if( DialogResult.Cancel == scheduleForm.ShowDialog()) {
                return;
            }

            // make sure the location is a UNC path
            if (this.UNCPath.Text.StartsWith("\\\\") == false) {
                // warn the user
                StyledMessageBox.Show( String.Format(PatchResources.GetString("MessageText.NotUNCPath"), this.UNCPath.Text),
                    PatchResources.GetString("MessageTitle.Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }

            int taskID = PatchBiz.Tasks.TaskHelper.CreateVaMinerTask(scheduleForm.TaskName,
                psrc.SerializeToString());

            if (taskID < 0) {
                StyledMessageBox.Show( PatchResources.GetString("MessageText.AddTaskFailed"),
                    PatchResources.GetString("MessageTitle.Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }

            // bring up our task scheduler and select the new item
            TaskSchedulerForm taskSchedulerForm = WinConsole.FormMain.GetTool("TaskSchedulerForm") as TaskSchedulerForm;
            if (taskSchedulerForm != null) {
                // Telemetry is sent only once the scheduler reports that the task has been
                // defined.
                taskSchedulerForm.NotifyTaskDefined += new EventHandler(ScheduledTaskDefined);
                taskSchedulerForm.SelectAndScheduleTask(taskID);
            }
            // Closing with Cancel lets PatchSourcesForm_Closing re-enable the related buttons.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void ScheduledTaskDefined(object sender, EventArgs e)
        {
            PatchDownloadTelemetry telemetryObject = new PatchDownloadTelemetry();
            telemetryObject.SendTelemetryData(Telemetry.Component.PatchUpdates, Telemetry.Functionality.PatchDownloadSettings, Telemetry.FunctionalityAction.PatchScheduleAScan, sender);
        }

        private void ShouldEnableApplyButton(object sender, System.EventArgs e) {
            EnableButtons();
        }

        /// <summary>
        /// Prompts only when there are unsaved changes and the user has the edit right. Yes saves
        /// and keeps the dialog open if the save fails, No closes without saving, and Cancel keeps
        /// the dialog open.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e) {
            if (this.buttonSaveOptions.Enabled == true && PatchForm.HasPatchEditRightPublic) {
                DialogResult drSaveChanges = StyledMessageBox.Show(
                    PatchResources.GetString("MessageBox.SaveDownloadSettingsPrompt"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                if (drSaveChanges != DialogResult.Cancel) {
                    if (drSaveChanges == DialogResult.Yes)
                    {
                        if (!SaveOptions())
                            return;
                    }
                } else {
                    return;
                }
            }
            this.Close();
        }

        private void ButtonConfigureProcess_Click(object sender, System.EventArgs e) {
            ConfigureProcessManagerForm.Go();
        }

        /// <summary>
        /// After Load, switching to all computers while any pilot data exists asks what to do. Yes
        /// copies pilot data into the production bases, No deletes the pilot data, and Cancel
        /// switches back to pilot mode. The AV start times are then reset on new local bases
        /// objects.
        /// </summary>
        private void rbUpdateAllComputers_CheckedChanged(object sender, System.EventArgs e) {
            if (_loaded &&
                this.rbUpdateAllComputers.Checked == true)
            {
                // prompt about pilot
                AVDefWinBases winBases = new AVDefWinBases();
                AVDefWinPre97Bases winPre97Bases = new AVDefWinPre97Bases();
                AVDefMacKES8Bases macKES8Bases = new AVDefMacKES8Bases();
                AVDefMacKES10Bases macKES10Bases = new AVDefMacKES10Bases();

                if (winBases.PilotDataExists ||
                    winPre97Bases.PilotDataExists ||
                    macKES10Bases.PilotDataExists ||
                    macKES8Bases.PilotDataExists)
                {
                    DialogResult res = StyledMessageBox.Show(this,
                        PatchResources.GetString("MessageBox.PromptPilotToBases"),
                        PatchResources.GetString("Patch.PatchManager"),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);

                    ProgressForm progressForm;

                    switch (res)
                    {
                        case DialogResult.Yes:
                            progressForm = new ProgressForm( PatchResources.GetString("Event.MovingPilotToBases") );
                            progressForm.CopyPilotToBases( true );
                            this.LoadPatternfileInfo();
                            break;

                        case DialogResult.Cancel:
                            // Selecting the pilot radio unchecks this one and raises this handler
                            // again. With _loaded false, that inner run skips the prompt and only
                            // takes the pilot branch below.
                            _loaded = false;
                            this.rbUpdatePilotComputersOnly.Checked = true;
                            _loaded = true;
                            return;

                        case DialogResult.No:
                            winBases.RemovePilotData();
                            winPre97Bases.RemovePilotData();
                            macKES8Bases.RemovePilotData();
                            macKES10Bases.RemovePilotData();
                            break;
                    }
                }
                winBases.AVStartTime = DateTime.MinValue;
                winPre97Bases.AVStartTime = DateTime.MinValue;
                macKES8Bases.AVStartTime = DateTime.MinValue;
                macKES10Bases.AVStartTime = DateTime.MinValue;
            }

            // Pilot mode enables pilot controls and the approve and schedule buttons.
            // All-computers mode disables them and clears the pilot info shown in each panel.
            buttonApprovePilotDefinitions.Enabled = (!this.rbUpdateAllComputers.Checked);
            if (!this.rbUpdateAllComputers.Checked)
            {
                this.basesInfoWin97.UpdatePilotControls(true);
                this.basesInfoWinPre97.UpdatePilotControls(true);
                this.basesInfoMac.UpdatePilotControls(true);
                this.basesInfoMacKES10.UpdatePilotControls(true);
                buttonApprovePilotDefinitions.Enabled = true;
                buttonScheduleApproval.Enabled = true;
            }
            else
            {
                this.basesInfoWin97.UpdatePilotControls(false);
                this.basesInfoWin97.ClearpilotInfo();
                this.basesInfoWinPre97.UpdatePilotControls(false);
                this.basesInfoWinPre97.ClearpilotInfo();
                this.basesInfoMac.UpdatePilotControls(false);
                this.basesInfoMac.ClearpilotInfo();
                this.basesInfoMacKES10.UpdatePilotControls(false);
                this.basesInfoMacKES10.ClearpilotInfo();
                buttonApprovePilotDefinitions.Enabled = false;
                buttonScheduleApproval.Enabled = false;
            }

            EnableButtons();
        }

        /// <summary>
        /// The backup controls are enabled only when the box is both checked and enabled. The
        /// choice is written into _ePatchSettings right away rather than waiting for save, and the
        /// backup lists are then reloaded.
        /// </summary>
        private void checkBoxBackupPrevious_CheckedChanged(object sender, System.EventArgs e) {

            bool enableBackupControls = (this.checkBoxBackupPrevious.Checked && this.checkBoxBackupPrevious.Enabled == true);

            this.numBackupsToKeepSpinner.Enabled = enableBackupControls;
            this.buttonApplyBackup.Enabled = enableBackupControls;

            this._ePatchSettings.BackupPrevious = checkBoxBackupPrevious.Checked;

            this.basesInfoWin97.UpdateBackupControls(enableBackupControls);
            this.basesInfoWinPre97.UpdateBackupControls(enableBackupControls);
            this.basesInfoMac.UpdateBackupControls(enableBackupControls);
            this.basesInfoMacKES10.UpdateBackupControls(enableBackupControls);

            this.basesInfoWin97.LoadPatternfileInfo(enableBackupControls);
            this.basesInfoWinPre97.LoadPatternfileInfo(enableBackupControls);
            this.basesInfoMac.LoadPatternfileInfo(enableBackupControls);
            this.basesInfoMacKES10.LoadPatternfileInfo(enableBackupControls);

            EnableButtons();
        }

        private void numUpdateFrequency_ValueChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// Blocks the decimal point, the comma and the minus sign, so the keyboard can enter only
        /// non-negative whole numbers. Other keys pass through.
        /// </summary>
        private void updateFrequencySpinnerKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
                e.Handled = true;
        }

        private void updateFrequencySpinnerKeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown spinner = (NumericUpDown)sender;
            decimal oldValue = spinner.Value;
            return;
        }

        private void numBackupsToKeepSpinner_ValueChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }


        /// <summary>
        /// Asks for confirmation first. Only Yes copies the pilot definitions.
        /// </summary>
        private void buttonApprovePilotDefinitions_Click(object sender, System.EventArgs e) {
            if (StyledMessageBox.Show(this,
                                    PatchResources.GetString("MessageBox.CopyPilotToBases"),
                                    PatchResources.GetString("Patch.PatchManager"),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button1)
                == DialogResult.Yes) {
                buttonApprovePilotDefinitions_Click_Internal(false);
            }
        }

        /// <summary>
        /// Does nothing when none of the four field-held bases objects has pilot data. The message
        /// box appears only outside unit-test runs. In a test run, the progress form is set to
        /// close by itself and the backup lists are not reloaded.
        /// </summary>
        public void buttonApprovePilotDefinitions_Click_Internal( bool bRunAsUnitTest)
        {
            if (!_winBases.PilotDataExists &&
                !_winPre97Bases.PilotDataExists &&
                !_macKES8Bases.PilotDataExists &&
                !_macKES10Bases.PilotDataExists)
            {
                if (!bRunAsUnitTest)
                {
                    StyledMessageBox.Show(PatchResources.GetString("Error.PilotDefinitionsApproveNow.NoPilotDefs"),
                            PatchResources.GetString("Patch.PatchManager"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);

                }
                return;
            }



            ProgressForm progressForm = new ProgressForm(PatchResources.GetString("Event.MovingPilotToBases"));

            if (bRunAsUnitTest)
            {
                progressForm.AutoClose = true;
            }

            progressForm.CopyPilotToBases(false);

            if (!bRunAsUnitTest)
            {
                this.LoadPatternfileInfo();
            }
        }

        /// <summary>
        /// ProgressForm callback: re-enables and activates the dialog, reloads the backup lists and
        /// releases the tracked progress form.
        /// </summary>
        private void ProgressResult(System.Collections.ArrayList data, bool succeeded, string message) {
            this.Enabled = true;
            this.Activate();
            this.LoadPatternfileInfo();
            _currentProgressForm = null;
        }

        /// <summary>
        /// Returns true when the folder does not exist. Otherwise it removes av.key, deletes the
        /// folder recursively and, if the folder survives, retries after clearing read-only
        /// attributes. It returns whether the folder is gone. Any exception is logged and returns
        /// false.
        /// </summary>
        private bool DeleteBackupBases( string folderPath )
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    return true;
                }

                if (File.Exists(Path.Combine(folderPath, "av.key")))
                {
                    File.Delete(Path.Combine(folderPath, "av.key"));
                }

                Directory.Delete(folderPath, true);
 
                    // check to see if the folder still exists
                if(Directory.Exists(folderPath)){
                    RollingLog.Log("{0} still exists, removing read-only attribute and try deleting again...", folderPath);
                    // If there are read-only files, that would keep the folder from being deleted.
                    // So try to unset the attribute now, and try to delete again.
                    AVFileUtils.RemoveReadOnlyAttributesAndDeleteDir(folderPath, true);
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log(string.Format(PatchResources.GetString("Message.FailedToDeleteFolder"), folderPath, ex.Message));

                return false;
            }
            return !Directory.Exists( folderPath );
        }

        private void testPeriodSpinner_ValueChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
        }

        private void testPeriodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
        }
        /// <summary>
        /// Same filter as updateFrequencySpinnerKeyPress, used for the backups-to-keep spinner.
        /// </summary>
        private void SpinnerKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
                e.Handled = true;
        }

        private void SpinnerKeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown spinner = (NumericUpDown)sender;
            decimal oldValue = spinner.Value;
            return;
        }

        /// <summary>
        /// Any result other than OK means no update callback is coming, so the related buttons are
        /// re-enabled here.
        /// </summary>
        private void PatchSourcesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                UpdateRelatedUIButtonStates(true);
            }
			_currentInstance = null;
        }

        /// <summary>
        /// False unless the database is a core. When it is, compares the registry's CoreServer
        /// value with the database core name, ignoring case. A missing key or an empty value also
        /// gives false.
        /// </summary>
        public bool bIsRunningOnLocalCore
        {
            get
            {
                bool bReturn = false;

                if (Database.DBCache.db.IsCore)
                {
                    RegistryKey key;

                    key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CyviVia\\ManagementSuite\\Setup");

                    if (key != null)
                    {
                        object value = key.GetValue("CoreServer");

                        if (value != null && value.ToString().Length > 0)
                        {
                            RollingLog.Log(string.Format("coreserver in registry: {0}, in db: {1}", value.ToString(), Database.DBCache.db.CoreName));

                            bReturn = (string.Compare(value.ToString(), Database.DBCache.db.CoreName, true) == 0);

                        }
                        key.Close();
                    }
                }
                return bReturn;
            }
        }

        /// <summary>
        /// Only the bases types picked in the dialog get their download flag set. Types not picked
        /// keep whatever flag they already had. The settings are then saved, and the out-of-band
        /// definition update starts and the dialog closes only when the patch window is open.
        /// </summary>
        private void buttonGetLatestDefinitions_Click(object sender, System.EventArgs e)
        {
            SelectAVDefTypesToDownload    frm = new SelectAVDefTypesToDownload();
            if (DialogResult.OK != frm.ShowDialog())
                return;


            AVDefBases DefBases = new AVDefBases();
            DefBases.SetToDownloadBases = false;

            if (frm.Win97BasesSelected)
                _winBases.SetToDownloadBases = true;

            if (frm.PreWin97BasesSelected)
                _winPre97Bases.SetToDownloadBases = true;

            if (frm.WinLegacyBasesSelected)
                _winSDKBases.SetToDownloadBases = true;

            if (frm.MacKES10BasesSelected)
                _macKES10Bases.SetToDownloadBases = true;

            if (frm.MacKES8BasesSelected)
                _macKES8Bases.SetToDownloadBases = true;

            if (UpdateSources() == false)
            {
                return;
            }

            if (PatchForm.CurrentInstance != null)
            {
                ProgressForm tmp = new ProgressForm(PatchResources.GetString("EventText.UpdatingVulnerabilities"), EventLoggerName, DetailLoggerName);
                tmp.patchForm = PatchForm.CurrentInstance;
                tmp.UpdateVulnerabilities(PatchSourceIO.WhatToUpdate.AVDefsOOB, null, new ProgressForm.ResultDelegate(ProgressResult));
                DialogResult = System.Windows.Forms.DialogResult.OK;

                this.Close();
            }
        }

        /// <summary>
        /// Keeps the tracked progress form in front of this dialog.
        /// </summary>
        private void PatchSourcesForm_Activated(object sender, EventArgs e)
        {
            if (_currentProgressForm != null)
            {
                _currentProgressForm.Activate();
            }
        }
        private void buttonGroupSettings_Click(object sender, EventArgs e)
        {
            StatusAndGroupsForm groups = new StatusAndGroupsForm();
            groups.ShowDialog();
        }

        private void buttonTutorial_Click(object sender, EventArgs e)
        {
            ConfigureProcessManagerForm.StartExe(Path.Combine(ConfigureProcessManagerForm.GetAssemblyPath(), "ProcessManagerTutorial.exe"), "", false, false);
        }

        private void checkBoxShowReminderDialog_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
        }

        private void buttonViewLog_Click(object sender, EventArgs e)
        {
            ViewLogForm viewForm = new ViewLogForm(new ProgressControl());
            viewForm.ShowDialog();
        }

        #region Import/Export methods

        private delegate void ImportCompleteCallBackDelegate();

        /// <summary>
        /// Hides the dialog during import. ImportCompleteCallBack closes it afterwards.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Hide();
            ImportExportForm.Import(null, new ImportManager.ImportCompleteCallBack(this.ImportCompleteCallBack));
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Export and copy-to-core both use the saved settings, so pending changes are offered
            // for saving first.
            if (SaveBeforeExport() == false)
                return;

            ImportExportForm.Export(this, this._ePatchSettings.GetExportableItem());
        }

        private void coreSyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SaveBeforeExport() == false)
                return;

            CopyToCoreManager copyToCoreManager = new CopyToCoreManager();
            copyToCoreManager.CopyToCores(this._ePatchSettings);
        }
        #endregion
        /// <summary>
        /// Returns true without asking when there are no unsaved changes. Yes saves and returns
        /// false if the save fails, No continues without saving, and Cancel returns false.
        /// </summary>
        private bool SaveBeforeExport()
        {
            // if changes have been made, ask user if they wish to save the current settings prior to exporting
            if (this.buttonSaveOptions.Enabled)
            {
                DialogResult result = StyledMessageBox.Show(
                    PatchResources.GetString("MessageBox.SaveDownloadSettingsPrompt"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);

                // save settings
                if (result == DialogResult.Yes)
                {
                    if (SaveOptions() == false)
                    {
                        return false;
                    }
                }

                // do not continue exporting as user decided to cancel out
                if (result == DialogResult.Cancel)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Can be called from a worker thread, so it re-queues itself on the UI thread before
        /// closing the dialog.
        /// </summary>
        private void ImportCompleteCallBack()
        {
            if( this.InvokeRequired )
            {
                this.BeginInvoke(new ImportCompleteCallBackDelegate(this.ImportCompleteCallBack));
                return;
            }

            this.Close();
        }

        private void checkBoxVerifyHashes_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
        }

        private void checkBoxGroupPatches_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonSaveOptions.Enabled = true;
        }

        /// <summary>
        /// The age spinner is usable only while undetected old patches are set to be deleted.
        /// </summary>
        private void checkBoxDeleteUndetectedOldPatches_CheckedChanged(object sender, EventArgs e) {
            this.buttonSaveOptions.Enabled = true;
            numericPublishDaysOld.Enabled = checkBoxDeleteUndetectedOldPatches.Checked;
        }

        /// <summary>
        /// Only users with the edit right can toggle whether the age option is enabled. Unchecking
        /// delete-patches also unchecks the age option, whose handler then disables the age
        /// spinner.
        /// </summary>
        private void checkBoxDeletePatches_CheckedChanged(object sender, EventArgs e) {
            if( PatchForm.HasPatchEditRightPublic == true) {
                checkBoxDeleteUndetectedOldPatches.Enabled = checkBoxDeletePatches.Checked;
            }
            if( checkBoxDeletePatches.Checked == false ) {
                checkBoxDeleteUndetectedOldPatches.Checked = false;
            }
            this.buttonSaveOptions.Enabled = true;
        }

        private void numericPublishDaysOld_ValueChanged(object sender, EventArgs e) {
            this.buttonSaveOptions.Enabled = true;
        }

        /// <summary>
        /// If approval tasks already exist, a list of them is shown and Cancel aborts. Otherwise,
        /// or after OK, a new approval task is created and the scheduler opens on it without asking
        /// for a schedule.
        /// </summary>
        private void buttonScheduleApproval_Click(object sender, EventArgs e)
        {
            // are there any other definition tasks scheduled?
            System.Collections.ArrayList avUpdateTasks = TaskHelper.GetAVDefPusherTasks();
            if (avUpdateTasks.Count > 0)
            {
                // then let user pick a task to work with
                Antivirus.AVDefPusherTasks tasksForm = new Antivirus.AVDefPusherTasks(avUpdateTasks);
                DialogResult dr = tasksForm.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    RollingLog.Log("Schedule approval task canceled.");
                    return;
                }
            }

            // Got this far - Either there are no scheduled av description approval tasks 
            // or the user wishes to create another one use the APPTASK_AVDefPush "tasktype"
            int taskID = TaskHelper.CreateAVDefPusherTask(PatchResources.GetString("Patch.AVDefPusherTask"));

            // something blew up? Let the user know
            if (taskID < 0)
            {
                StyledMessageBox.Show(PatchResources.GetString("MessageText.AddTaskFailed"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }

            // open up the task form
            WinConsole.Tools.IScheduler taskSchedulerForm =
                WinConsole.FormMain.GetTool("TaskSchedulerForm") as WinConsole.Tools.IScheduler;

            // make sure we have a task form open and we can bring it up front and center.
            // SelectTask just puts up the scheduling tool, it doesn't ask for a schedule
            if (taskSchedulerForm != null)
            {
                taskSchedulerForm.SelectTask(taskID);
            }
            // Closing with Cancel lets PatchSourcesForm_Closing re-enable the related buttons.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void buttonApplyBackup_Click(object sender, EventArgs e)
        {
            // The spinner value is rounded to an int. For example, 5 keeps the five newest backups
            // for each of the four bases types, while the legacy bases are not trimmed.
            int tempNumberOfBackupsToKeep = (int)Math.Round(this.numBackupsToKeepSpinner.Value);

            AVDefWinBases winBases = new AVDefWinBases();
            System.Collections.ArrayList backups = winBases.GetAVBackups();
            winBases.RemoveExtraBackups(backups, tempNumberOfBackupsToKeep);

            AVDefWinPre97Bases winPre97Bases= new AVDefWinPre97Bases();
            backups = winPre97Bases.GetAVBackups();
            winPre97Bases.RemoveExtraBackups(backups, tempNumberOfBackupsToKeep);

            AVDefMacKES8Bases macKES8Bases = new AVDefMacKES8Bases();
            backups = macKES8Bases.GetAVBackups();
            macKES8Bases.RemoveExtraBackups(backups, tempNumberOfBackupsToKeep);

            AVDefMacKES10Bases macKESBases = new AVDefMacKES10Bases();
            backups = macKESBases.GetAVBackups();
            macKESBases.RemoveExtraBackups(backups, tempNumberOfBackupsToKeep);

            this.LoadPatternfileInfo();
        }

        /// <summary>
        /// Flattens the tree in pre-order. For example, roots A (with children A1 and A2) and B
        /// give A, A1, A2, B.
        /// </summary>
        private List<TreeNode> GetTreeNodesAsList(TreeNodeCollection nodes)
        {
            List<TreeNode> list = new List<TreeNode>();
            foreach (TreeNode node in nodes)
            {
                list.Add(node);
                list.AddRange(GetTreeNodesAsList(node.Nodes));
            }

            return list;
        }

        /// <summary>
        /// Built on first read and not rebuilt afterwards, so it does not reflect nodes added
        /// later.
        /// </summary>
        private List<TreeNode> _treeNodesAsList;
        private List<TreeNode> TreeNodesAsList
        {
            get
            {
                if (this._treeNodesAsList == null)
                {
                    this._treeNodesAsList = this.GetTreeNodesAsList(this.treeView1.Nodes);
                }

                return this._treeNodesAsList;
            }
        }

        private void checkBoxDownloadWinPre97Defs_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        private void checkBoxDownloadMacDefs_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        private void checkBoxDownloadLegacyDefs_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        private void rbUpdatePilotComputersOnly_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// Reloads the pattern-file and backup info in the four panels. Backup controls are enabled
        /// only when the backup box is both checked and enabled.
        /// </summary>
        private void LoadPatternfileInfo()
        {
            bool enableBackupControls = (this.checkBoxBackupPrevious.Checked && this.checkBoxBackupPrevious.Enabled == true);

            this.basesInfoWin97.LoadPatternfileInfo(enableBackupControls);
            this.basesInfoWinPre97.LoadPatternfileInfo(enableBackupControls);
            this.basesInfoMac.LoadPatternfileInfo(enableBackupControls);
            this.basesInfoMacKES10.LoadPatternfileInfo(enableBackupControls);
        }

        private void cbStatus_SelectedIndexChanged(object sender, EventArgs e) {
            EnableButtons();
        }

        private void chkAutoUpdateRelayServer_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// Shows whether the relay server is initialized, in red when it is not. The auto-update
        /// box is enabled and loaded from the settings only when the server is initialized;
        /// otherwise it keeps its current check state.
        /// </summary>
        private void tabPageAVNew_Enter(object sender, EventArgs e)
        {
            lblRelayServerStatus.Text = _ePatchSettings.AVNewUpdateServerInitialized
                ? PatchResources2.AVNewUpdateServerInitialized
                : PatchResources2.AVNewUpdateServerNotInitialized;

            lblRelayServerStatus.ForeColor = _ePatchSettings.AVNewUpdateServerInitialized
                ? SystemColors.WindowText
                : Color.Red;

            chkAutoUpdateRelayServer.Enabled = _ePatchSettings.AVNewUpdateServerInitialized;
            if (chkAutoUpdateRelayServer.Enabled)
                chkAutoUpdateRelayServer.Checked = _ePatchSettings.AVNewAutoUpdateRelayServer;
        }

        /// <summary>
        /// Opens, through their shell associations, each file in the log folder's top level whose
        /// path contains this machine's name. A missing folder or no matching file shows the same
        /// warning.
        /// </summary>
        private void Other_button_viewOffice365Logs_Click(object sender, EventArgs e)
        {
            var ldlogonPath = GlobalBiz.LDLogon;
            var officeLogsPath = Path.Combine(ldlogonPath, "Office365Tool");

            if (Directory.Exists(officeLogsPath))
            {
                var files = Directory.EnumerateFiles(officeLogsPath, "*", SearchOption.TopDirectoryOnly)
                    .Where(x => x.Contains(Environment.MachineName));

                    if (files.Any())
                    {
                        foreach (var file in files)
                        {
                            var tempFile = new FileInfo(file);
                            Process.Start(tempFile.FullName);
                        }
                    }
                    else
                    {
                        MessageBox.Show(PatchResources2.Office365NoLogs, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
            }
            else
            {
                MessageBox.Show(PatchResources2.Office365NoLogs, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Opens the configuration form modeless and hands it a callback that downloads the
        /// configuration.
        /// </summary>
        private void Other_button_configureOffice365_Click(object sender, EventArgs e)
        {
            var form = new ConfigureOffice365Form(() =>
            {
                CyviVia.ManagementSuite.PatchBiz.Office365.ConfigurationDownloaderOffice365.DownloadOffice365Configuration();
            });

            form.Show();
        }

        /// <summary>
        /// Runs only for the first tab. It shows the proxy note from the live, possibly unsaved,
        /// proxy checkbox.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                
                if (this.checkBoxUseProxyServer.Checked)
                {
                    this.labelOffice365ProxyNoteText.Visible = true;
                    this.labelOffice365ProxyNote.Visible = true;
                }
                else
                {
                    this.labelOffice365ProxyNoteText.Visible = false;
                    this.labelOffice365ProxyNote.Visible = false;
                }
            }
        }
    }
}
