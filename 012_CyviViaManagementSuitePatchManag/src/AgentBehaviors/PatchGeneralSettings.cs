/*
 * Loads patch agent behavior values from pm.agentBehavior into WinForms controls in OnLoad, and
 * SaveSettings writes the controls' current state back with AddPair. The values cover task log
 * level, CPU time share, auto-close timeout, alternate core server, url2 mode, trace flag, vendor
 * flag with a VPN keyword list, and minimum free disk space. OnLoad converts each stored value
 * into a control setting, and SaveSettings applies the reverse mapping. Event handlers keep
 * enabled states, spinner limits and keyword validation consistent while the user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class PatchGeneralSettings : AgentBehaviorBasePanel
    {
        private System.Windows.Forms.GroupBox groupBoxAutoCloseOptions;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox closeTimeoutComboBox;
        public System.Windows.Forms.NumericUpDown closeTimeoutSpinner;
        public System.Windows.Forms.RadioButton rbAutomaticallyCloseAfterTimeout;
        private System.Windows.Forms.Label labelAutCloseTimeout;
        public System.Windows.Forms.RadioButton rbRequireUserInputBeforeClosing;
        private bool _originalMakeDefault = false;
        /// <summary>
        /// Captured from pm.agentBehavior.OwnerID in OnLoad and exposed read-only through
        /// OriginalConsoleUserIdn.
        /// </summary>
        private int? _originalConsoleUserIdn = null;

        public bool OriginalMakeDefault
        {
            get { return _originalMakeDefault; }
        }

        public int? OriginalConsoleUserIdn
        {
            get { return _originalConsoleUserIdn; }
        }

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
        private ImageList imageList1;
        private GroupBox groupBox4;
        private Label labelHigh;
        private Label labelLow;
        internal TrackBar trackBarCPU;
        private Label label1;
        public ComboBox comboBoxTaskStatus;
        private ToolTip toolTip1;
        private GroupBox groupBox1;
        public ComboBox comboBoxURL2;
        public TextBox textBoxServerName;
        private Label label2;
        public CheckBox checkBoxAlternateServer;
        private GroupBox groupBoxEnableDpdTrace;
        private CheckBox checkBoxEnableDpdTrace;

        private const string EnableDpdTrace = "EnableDpdTrace";

        /// <summary>
        /// Combines the spinner number with the unit chosen in closeTimeoutComboBox; SaveSettings
        /// stores this as AutoCloseTimeout, and OnLoad reads it back as seconds.
        /// </summary>
        public int CloseTimeout
        {
            get { return AgentBehaviorForm.GetTimeoutInSeconds(closeTimeoutSpinner, closeTimeoutComboBox); }
        }
        private GroupBox vpnGroupBox;
        private DataGridView vpnKeywordsDataGridView;
        private CheckBox vendorCheckBox;
        private DataGridViewTextBoxColumn keywordHeaderColumn;
        private Label vpnInfoLabel;
        private Color DGOriginalHeaderColor;
        /// <summary>
        /// Pink is a sentinel meaning "not captured yet"; SetDataGridState records the grid's real
        /// colors only while this still holds Pink.
        /// </summary>
        private Color DGOriginalForeColor = Color.Pink;
        private GroupBox groupBox2;
        private Label label4;
        public NumericUpDown minimumDiskSpaceSize;
        public CheckBox chkAvailableDiskSpace;
        private Label label3;
        private Panel panel1;
        private GroupBox groupBoxAlternateCore;
        public PatchGeneralSettings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchGeneralSettings));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxAutoCloseOptions = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.closeTimeoutComboBox = new System.Windows.Forms.ComboBox();
            this.closeTimeoutSpinner = new System.Windows.Forms.NumericUpDown();
            this.rbAutomaticallyCloseAfterTimeout = new System.Windows.Forms.RadioButton();
            this.labelAutCloseTimeout = new System.Windows.Forms.Label();
            this.rbRequireUserInputBeforeClosing = new System.Windows.Forms.RadioButton();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.labelHigh = new System.Windows.Forms.Label();
            this.labelLow = new System.Windows.Forms.Label();
            this.trackBarCPU = new System.Windows.Forms.TrackBar();
            this.comboBoxTaskStatus = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxURL2 = new System.Windows.Forms.ComboBox();
            this.textBoxServerName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxAlternateServer = new System.Windows.Forms.CheckBox();
            this.groupBoxAlternateCore = new System.Windows.Forms.GroupBox();
            this.groupBoxEnableDpdTrace = new System.Windows.Forms.GroupBox();
            this.checkBoxEnableDpdTrace = new System.Windows.Forms.CheckBox();
            this.vpnGroupBox = new System.Windows.Forms.GroupBox();
            this.vpnInfoLabel = new System.Windows.Forms.Label();
            this.vpnKeywordsDataGridView = new System.Windows.Forms.DataGridView();
            this.keywordHeaderColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vendorCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.minimumDiskSpaceSize = new System.Windows.Forms.NumericUpDown();
            this.chkAvailableDiskSpace = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxAutoCloseOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.closeTimeoutSpinner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCPU)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBoxAlternateCore.SuspendLayout();
            this.groupBoxEnableDpdTrace.SuspendLayout();
            this.vpnGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vpnKeywordsDataGridView)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minimumDiskSpaceSize)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "");
            // 
            // groupBoxAutoCloseOptions
            // 
            this.groupBoxAutoCloseOptions.Controls.Add(this.label11);
            this.groupBoxAutoCloseOptions.Controls.Add(this.closeTimeoutComboBox);
            this.groupBoxAutoCloseOptions.Controls.Add(this.closeTimeoutSpinner);
            this.groupBoxAutoCloseOptions.Controls.Add(this.rbAutomaticallyCloseAfterTimeout);
            this.groupBoxAutoCloseOptions.Controls.Add(this.labelAutCloseTimeout);
            this.groupBoxAutoCloseOptions.Controls.Add(this.rbRequireUserInputBeforeClosing);
            resources.ApplyResources(this.groupBoxAutoCloseOptions, "groupBoxAutoCloseOptions");
            this.groupBoxAutoCloseOptions.Name = "groupBoxAutoCloseOptions";
            this.groupBoxAutoCloseOptions.TabStop = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // closeTimeoutComboBox
            // 
            this.closeTimeoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.closeTimeoutComboBox, "closeTimeoutComboBox");
            this.closeTimeoutComboBox.Items.AddRange(new object[] {
            resources.GetString("closeTimeoutComboBox.Items"),
            resources.GetString("closeTimeoutComboBox.Items1")});
            this.closeTimeoutComboBox.Name = "closeTimeoutComboBox";
            this.closeTimeoutComboBox.SelectedIndexChanged += new System.EventHandler(this.closeTimeoutComboBox_SelectedIndexChanged);
            // 
            // closeTimeoutSpinner
            // 
            resources.ApplyResources(this.closeTimeoutSpinner, "closeTimeoutSpinner");
            this.closeTimeoutSpinner.Maximum = new decimal(new int[] {
            10080,
            0,
            0,
            0});
            this.closeTimeoutSpinner.Name = "closeTimeoutSpinner";
            this.closeTimeoutSpinner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.closeTimeoutSpinner_KeyPress);
            // 
            // rbAutomaticallyCloseAfterTimeout
            // 
            this.rbAutomaticallyCloseAfterTimeout.Checked = true;
            resources.ApplyResources(this.rbAutomaticallyCloseAfterTimeout, "rbAutomaticallyCloseAfterTimeout");
            this.rbAutomaticallyCloseAfterTimeout.Name = "rbAutomaticallyCloseAfterTimeout";
            this.rbAutomaticallyCloseAfterTimeout.TabStop = true;
            // 
            // labelAutCloseTimeout
            // 
            resources.ApplyResources(this.labelAutCloseTimeout, "labelAutCloseTimeout");
            this.labelAutCloseTimeout.Name = "labelAutCloseTimeout";
            // 
            // rbRequireUserInputBeforeClosing
            // 
            resources.ApplyResources(this.rbRequireUserInputBeforeClosing, "rbRequireUserInputBeforeClosing");
            this.rbRequireUserInputBeforeClosing.Name = "rbRequireUserInputBeforeClosing";
            this.rbRequireUserInputBeforeClosing.CheckedChanged += new System.EventHandler(this.rbRequireUserInputBeforeClosing_CheckedChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.labelHigh);
            this.groupBox4.Controls.Add(this.labelLow);
            this.groupBox4.Controls.Add(this.trackBarCPU);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // labelHigh
            // 
            resources.ApplyResources(this.labelHigh, "labelHigh");
            this.labelHigh.Name = "labelHigh";
            // 
            // labelLow
            // 
            resources.ApplyResources(this.labelLow, "labelLow");
            this.labelLow.Name = "labelLow";
            // 
            // trackBarCPU
            // 
            resources.ApplyResources(this.trackBarCPU, "trackBarCPU");
            this.trackBarCPU.Maximum = 25;
            this.trackBarCPU.Name = "trackBarCPU";
            this.trackBarCPU.Value = 12;
            // 
            // comboBoxTaskStatus
            // 
            this.comboBoxTaskStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxTaskStatus, "comboBoxTaskStatus");
            this.comboBoxTaskStatus.Items.AddRange(new object[] {
            resources.GetString("comboBoxTaskStatus.Items"),
            resources.GetString("comboBoxTaskStatus.Items1"),
            resources.GetString("comboBoxTaskStatus.Items2")});
            this.comboBoxTaskStatus.Name = "comboBoxTaskStatus";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxURL2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBoxURL2
            // 
            this.comboBoxURL2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxURL2.FormattingEnabled = true;
            this.comboBoxURL2.Items.AddRange(new object[] {
            resources.GetString("comboBoxURL2.Items"),
            resources.GetString("comboBoxURL2.Items1"),
            resources.GetString("comboBoxURL2.Items2"),
            resources.GetString("comboBoxURL2.Items3")});
            resources.ApplyResources(this.comboBoxURL2, "comboBoxURL2");
            this.comboBoxURL2.Name = "comboBoxURL2";
            // 
            // textBoxServerName
            // 
            resources.ApplyResources(this.textBoxServerName, "textBoxServerName");
            this.textBoxServerName.Name = "textBoxServerName";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxAlternateServer
            // 
            resources.ApplyResources(this.checkBoxAlternateServer, "checkBoxAlternateServer");
            this.checkBoxAlternateServer.Name = "checkBoxAlternateServer";
            this.checkBoxAlternateServer.CheckedChanged += new System.EventHandler(this.checkBoxAlternateServer_CheckedChanged);
            // 
            // groupBoxAlternateCore
            // 
            this.groupBoxAlternateCore.Controls.Add(this.checkBoxAlternateServer);
            this.groupBoxAlternateCore.Controls.Add(this.textBoxServerName);
            this.groupBoxAlternateCore.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBoxAlternateCore, "groupBoxAlternateCore");
            this.groupBoxAlternateCore.Name = "groupBoxAlternateCore";
            this.groupBoxAlternateCore.TabStop = false;
            // 
            // groupBoxEnableDpdTrace
            // 
            this.groupBoxEnableDpdTrace.Controls.Add(this.checkBoxEnableDpdTrace);
            resources.ApplyResources(this.groupBoxEnableDpdTrace, "groupBoxEnableDpdTrace");
            this.groupBoxEnableDpdTrace.Name = "groupBoxEnableDpdTrace";
            this.groupBoxEnableDpdTrace.TabStop = false;
            // 
            // checkBoxEnableDpdTrace
            // 
            resources.ApplyResources(this.checkBoxEnableDpdTrace, "checkBoxEnableDpdTrace");
            this.checkBoxEnableDpdTrace.Name = "checkBoxEnableDpdTrace";
            this.checkBoxEnableDpdTrace.UseVisualStyleBackColor = true;
            // 
            // vpnGroupBox
            // 
            this.vpnGroupBox.Controls.Add(this.vpnInfoLabel);
            this.vpnGroupBox.Controls.Add(this.vpnKeywordsDataGridView);
            this.vpnGroupBox.Controls.Add(this.vendorCheckBox);
            resources.ApplyResources(this.vpnGroupBox, "vpnGroupBox");
            this.vpnGroupBox.Name = "vpnGroupBox";
            this.vpnGroupBox.TabStop = false;
            // 
            // vpnInfoLabel
            // 
            resources.ApplyResources(this.vpnInfoLabel, "vpnInfoLabel");
            this.vpnInfoLabel.Name = "vpnInfoLabel";
            // 
            // vpnKeywordsDataGridView
            // 
            this.vpnKeywordsDataGridView.AllowUserToResizeColumns = false;
            this.vpnKeywordsDataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.vpnKeywordsDataGridView, "vpnKeywordsDataGridView");
            this.vpnKeywordsDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.vpnKeywordsDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vpnKeywordsDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.vpnKeywordsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.vpnKeywordsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.vpnKeywordsDataGridView.ColumnHeadersVisible = false;
            this.vpnKeywordsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.keywordHeaderColumn});
            this.vpnKeywordsDataGridView.EnableHeadersVisualStyles = false;
            this.vpnKeywordsDataGridView.Name = "vpnKeywordsDataGridView";
            this.vpnKeywordsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.vpnKeywordsDataGridView_CellEndEdit);
            this.vpnKeywordsDataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.vpnKeywordsDataGridView_CellValidating);
            // 
            // keywordHeaderColumn
            // 
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            this.keywordHeaderColumn.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.keywordHeaderColumn, "keywordHeaderColumn");
            this.keywordHeaderColumn.Name = "keywordHeaderColumn";
            this.keywordHeaderColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // vendorCheckBox
            // 
            resources.ApplyResources(this.vendorCheckBox, "vendorCheckBox");
            this.vendorCheckBox.Name = "vendorCheckBox";
            this.vendorCheckBox.UseVisualStyleBackColor = true;
            this.vendorCheckBox.CheckedChanged += new System.EventHandler(this.vendorCheckBox_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.minimumDiskSpaceSize);
            this.groupBox2.Controls.Add(this.chkAvailableDiskSpace);
            this.groupBox2.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // minimumDiskSpaceSize
            // 
            resources.ApplyResources(this.minimumDiskSpaceSize, "minimumDiskSpaceSize");
            this.minimumDiskSpaceSize.Maximum = new decimal(new int[] {
            51200,
            0,
            0,
            0});
            this.minimumDiskSpaceSize.Name = "minimumDiskSpaceSize";
            // 
            // chkAvailableDiskSpace
            // 
            resources.ApplyResources(this.chkAvailableDiskSpace, "chkAvailableDiskSpace");
            this.chkAvailableDiskSpace.Name = "chkAvailableDiskSpace";
            this.chkAvailableDiskSpace.CheckedChanged += new System.EventHandler(this.chkAvailableDiskSpace_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.comboBoxTaskStatus);
            this.panel1.Controls.Add(this.groupBoxAutoCloseOptions);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupBoxAlternateCore);
            this.panel1.Controls.Add(this.groupBoxEnableDpdTrace);
            this.panel1.Controls.Add(this.vpnGroupBox);
            this.panel1.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // PatchGeneralSettings
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Name = "PatchGeneralSettings";
            this.groupBoxAutoCloseOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.closeTimeoutSpinner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCPU)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBoxAlternateCore.ResumeLayout(false);
            this.groupBoxAlternateCore.PerformLayout();
            this.groupBoxEnableDpdTrace.ResumeLayout(false);
            this.vpnGroupBox.ResumeLayout(false);
            this.vpnGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vpnKeywordsDataGridView)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.minimumDiskSpaceSize)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources2.PatchGeneralSettings;
            }
        }

        /// <summary>
        /// Reads every setting from pm.agentBehavior into the controls and returns true.
        /// SelectedIndex is set before Value in the timeout branch, so the SelectedIndexChanged
        /// handler adjusts the spinner Maximum first.
        /// </summary>
        public override bool OnLoad()
        {
            toolTip1.SetToolTip(checkBoxAlternateServer, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(groupBox1, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(groupBoxAutoCloseOptions, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(label1, PatchResources.GetString("Message_NotMac"));

            _originalConsoleUserIdn = pm.agentBehavior.OwnerID;

            // Clamps the stored log level into the combo's index range. With the three designer
            // items, a stored 7 becomes index 2, and a missing value defaults to index 1.
            int nTaskStatus = pm.agentBehavior.GetIntValue("settasklog", 1);

            if (nTaskStatus < 0) nTaskStatus = 0;
            if (nTaskStatus > (comboBoxTaskStatus.Items.Count - 1)) nTaskStatus = comboBoxTaskStatus.Items.Count - 1;
            comboBoxTaskStatus.SelectedIndex = nTaskStatus;

            // The stored share is four times the 0..25 slider scale. A default of 50 gives 12, and
            // SaveSettings then writes 48, so the round trip can shift a value down to a multiple
            // of 4.
            int nTimeShare = (pm.agentBehavior.GetIntValue("TimeShare", 50)) / 4;
            if (nTimeShare < 0) nTimeShare = 0;
            if (nTimeShare > 25) nTimeShare = 25;
            trackBarCPU.Value = nTimeShare;

            // "-1" marks "require user input"; the spinner is reset to 1 minute so that switching
            // back to automatic starts from a valid value.
            if (pm.agentBehavior.GetValue("AutoCloseTimeout") == "-1")
            {
                rbRequireUserInputBeforeClosing.Checked = true;
                closeTimeoutSpinner.Value = 1;
                closeTimeoutComboBox.SelectedIndex = 0;
            }
            else
            {
                rbAutomaticallyCloseAfterTimeout.Checked = true;
                try
                {
                    // Stored seconds are turned into minutes, and whole hours of at least 60
                    // minutes switch to the hours unit. For example, 7200 gives 120 minutes, so
                    // index 1 and spinner 2. 5400 gives 90 minutes, so index 0 and spinner 90.
                    int autoCloseTimeout = int.Parse(pm.agentBehavior.GetValue("AutoCloseTimeout"));
                    autoCloseTimeout = autoCloseTimeout / 60;
                    if (((autoCloseTimeout % 60) == 0) && (autoCloseTimeout >= 60))
                    {
                        closeTimeoutComboBox.SelectedIndex = 1;
                        closeTimeoutSpinner.Value = autoCloseTimeout / 60;
                    }
                    else
                    {
                        closeTimeoutComboBox.SelectedIndex = 0;
                        closeTimeoutSpinner.Value = autoCloseTimeout;
                    }
                }
                catch
                {
                    // A missing or non-numeric value lands here. So does a value the spinner
                    // rejects, such as a negative one below its minimum. Each falls back to 1
                    // minute.
                    closeTimeoutSpinner.Value = 1;
                    closeTimeoutComboBox.SelectedIndex = 0;
                }
            }

            // Any non-empty stored server enables the alternate server and shows it; an empty or
            // absent one leaves the box as designed.
            string server = pm.agentBehavior.GetValue("coreserver");
            if (server != null && server.Length > 0)
            {
                checkBoxAlternateServer.Checked = true;
                textBoxServerName.Text = server;
            }

            // Unknown or absent values map to index 0, which SaveSettings writes back as "never".
            string url2 = pm.agentBehavior.GetValue("url2");
            if (url2 == "fail")
                comboBoxURL2.SelectedIndex = 1;
            else if (url2 == "fallback")
                comboBoxURL2.SelectedIndex = 2;
            else if (url2 == "only")
                comboBoxURL2.SelectedIndex = 3;
            else
                comboBoxURL2.SelectedIndex = 0;

            // Setting Checked raises CheckedChanged only when the value changes, so the handler is
            // called directly to make the text box's enabled state match even when the box stays
            // unchecked.
            checkBoxAlternateServer_CheckedChanged(null, null);

            checkBoxEnableDpdTrace.Checked = pm.agentBehavior.GetBool(EnableDpdTrace, false);

            vendorCheckBox.Checked = pm.agentBehavior.GetBool("useVendor", false);
            // Skip C5406: PH text should not be localized
            string availableDiskSpace = pm.agentBehavior.GetValue("minimumAvailableDiskSpace");
            // A null value or "-1" means the check is off. Setting Checked also runs
            // chkAvailableDiskSpace_CheckedChanged, which enables or clears the size spinner.
            chkAvailableDiskSpace.Checked = (availableDiskSpace != null && !availableDiskSpace.Equals("-1"));
            minimumDiskSpaceSize.Value = chkAvailableDiskSpace.Checked ? Convert.ToDecimal(availableDiskSpace) : 0;

            // Keywords are stored colon-separated; the grid state is applied afterwards whether or
            // not any were loaded.
            string vpnKeywords = pm.agentBehavior.GetValue("vpnKeywords");
            if (!string.IsNullOrEmpty(vpnKeywords))
            {
                SetVPNKeywords(vpnKeywords);
            }
            SetDataGridState(vendorCheckBox.Checked);

            return true;
        }

        /// <summary>
        /// Appends one row per colon-separated piece without clearing existing rows. Empty pieces,
        /// as in "a::b", become empty rows that GetVPNKeywordsFromGrid later drops.
        /// </summary>
        private void SetVPNKeywords(string vpnKeywords)
        {
            string[] keywords = vpnKeywords.Split(':');
            foreach (string keyword in keywords)
            {
                vpnKeywordsDataGridView.Rows.Add(keyword);
            }
        }

        /// <summary>
        /// Writes each control back into pm.agentBehavior, mirroring the conversions OnLoad
        /// applies.
        /// </summary>
        public void SaveSettings()
        {
            // The slider value is multiplied by 4 and never written below 1, so slider 0 saves 1
            // and slider 25 saves 100.
            pm.agentBehavior.AddPair("TimeShare", Math.Max(1, trackBarCPU.Value * 4));
            pm.agentBehavior.AddPair("settasklog", comboBoxTaskStatus.SelectedIndex);
            pm.agentBehavior.AddPair("AutoCloseTimeout", rbAutomaticallyCloseAfterTimeout.Checked ? CloseTimeout.ToString() : "-1");
            // Skip C5406: PH text should not be localized
            pm.agentBehavior.AddPair("minimumAvailableDiskSpace", chkAvailableDiskSpace.Checked ? minimumDiskSpaceSize.Value.ToString() : "-1"); 


            // An empty "coreserver" is written when the box is unchecked or empty, so a value
            // already stored is cleared.
            if (checkBoxAlternateServer.Checked && textBoxServerName.Text.Length > 0)
            {
                pm.agentBehavior.AddPair("coreserver", textBoxServerName.Text);
            }
            else
            {
                pm.agentBehavior.AddPair("coreserver", "");
            }
            // Inverse of the mapping in OnLoad; any index other than 1 to 3, including -1 for no
            // selection, saves "never".
            string url2 = "never";
            switch (comboBoxURL2.SelectedIndex)
            {
                case 1: url2 = "fail"; break;
                case 2: url2 = "fallback"; break;
                case 3: url2 = "only"; break;
                default: url2 = "never"; break;
            }
            pm.agentBehavior.AddPair("url2", url2);
            pm.agentBehavior.AddPair("useVendor", vendorCheckBox.Checked);
            // The keyword list is saved even when the vendor box is unchecked, so it survives
            // toggling.
            pm.agentBehavior.AddPair("vpnKeywords", GetVPNKeywordsFromGrid());
            pm.agentBehavior.AddPair(EnableDpdTrace, checkBoxEnableDpdTrace.Checked);
        }

        /// <summary>
        /// Joins grid cells with ':' after skipping null cells, empty strings and repeats. Null
        /// cells include those of the grid's new-row placeholder. Rows "a", "b", "a" give "a:b".
        /// IsValidKeyword rejects colons, which keeps the separator unambiguous.
        /// </summary>
        private string GetVPNKeywordsFromGrid()
        {
            List<string> keywords = new List<string>();
            foreach (DataGridViewRow row in vpnKeywordsDataGridView.Rows)
            {
                if (row == null || row.Cells.Count == 0 || row.Cells[0].Value == null)
                {
                    continue;
                }

                string keyWord = row.Cells[0].Value.ToString();
                if (!keywords.Contains(keyWord) && !string.IsNullOrEmpty(keyWord))
                {
                    keywords.Add(keyWord);
                }
            }
            return string.Join(":", keywords);
        }

        private void closeTimeoutComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both limits describe the same span, since 168 hours equals 10080 minutes; index 0 is
            // the minutes unit.
            closeTimeoutSpinner.Maximum = closeTimeoutComboBox.SelectedIndex == 0 ? 10080 : 168;
        }

        private void rbRequireUserInputBeforeClosing_CheckedChanged(object sender, EventArgs e)
        {
            // The spinner is also locked while pm.Enforce8021x is set, whereas the unit combo and
            // label follow only the radio button.
            closeTimeoutSpinner.Enabled = !rbRequireUserInputBeforeClosing.Checked && !pm.Enforce8021x;
            closeTimeoutComboBox.Enabled = !rbRequireUserInputBeforeClosing.Checked;
            labelAutCloseTimeout.Enabled = !rbRequireUserInputBeforeClosing.Checked;
            chkAvailableDiskSpace.Enabled = true;
        }

        private void closeTimeoutSpinner_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks decimal separators and the minus sign so that only whole non-negative numbers
            // can be typed.
            if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
                e.Handled = true;
        }

        /// <summary>
        /// Public and also called directly from OnLoad. When checked with an empty box, it fills in
        /// "&lt;core name&gt;:80" from DBCache.db.CoreName.
        /// </summary>
        public void checkBoxAlternateServer_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAlternateServer.Checked)
            {
                textBoxServerName.Enabled = true;
                if (textBoxServerName.Text.Length == 0)
                    textBoxServerName.Text = string.Format("{0}:80", DBCache.db.CoreName);
            }
            else
            {
                textBoxServerName.Enabled = false;
            }
        }

        private void vendorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
           SetDataGridState(vendorCheckBox.Checked);         
        }

        /// <summary>
        /// Enables or grays out the keyword grid. When disabling, it saves the current colors and
        /// paints cells gray. When enabling, it restores the saved colors, capturing them first if
        /// the Pink sentinel shows they were never saved.
        /// </summary>
        private void SetDataGridState(bool enabled)
        {
            if (enabled)
            {
                vpnKeywordsDataGridView.Enabled = true;
                vpnInfoLabel.Enabled = true;

                if(Color.Pink == DGOriginalForeColor)
                {
                    DGOriginalForeColor = vpnKeywordsDataGridView.ForeColor;
                    DGOriginalHeaderColor = vpnKeywordsDataGridView.ColumnHeadersDefaultCellStyle.ForeColor;
                }

                vpnKeywordsDataGridView.DefaultCellStyle.ForeColor = DGOriginalForeColor;
                vpnKeywordsDataGridView.ColumnHeadersDefaultCellStyle.ForeColor = DGOriginalHeaderColor;
                vpnKeywordsDataGridView.DefaultCellStyle.BackColor = SystemColors.Window;               
            }
            else
            {
                vpnKeywordsDataGridView.Enabled = false;
                vpnInfoLabel.Enabled = false;

                DGOriginalForeColor = vpnKeywordsDataGridView.ForeColor;
                DGOriginalHeaderColor = vpnKeywordsDataGridView.ColumnHeadersDefaultCellStyle.ForeColor;

                vpnKeywordsDataGridView.DefaultCellStyle.ForeColor = Color.Gray;
                vpnKeywordsDataGridView.ColumnHeadersDefaultCellStyle.ForeColor = Color.Gray;
                vpnKeywordsDataGridView.DefaultCellStyle.BackColor = Color.Gray;
            }

            vpnKeywordsDataGridView.Invalidate();
        }

        private void vpnKeywordsDataGridView_Paint(object sender, PaintEventArgs e)
        {
            SetDataGridState(vendorCheckBox.Checked);
        }

        private void vpnKeywordsDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The last row is the grid's new-row placeholder, so it is exempt from validation.
            if(e.RowIndex == vpnKeywordsDataGridView.Rows.Count - 1)
            {
                return; 
            }

            string errorDescription;
            // Setting Cancel keeps the cell in edit mode until the value passes, and the row's
            // ErrorText shows the reason.
            if(!IsValidKeyword(e.FormattedValue.ToString(), out errorDescription))
            {
                vpnKeywordsDataGridView.Rows[e.RowIndex].ErrorText = errorDescription;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Rejects empty keywords and keywords containing ':', the separator used when keywords are
        /// saved, and returns a localized message for each case.
        /// </summary>
        private bool IsValidKeyword(string keyword, out string errorDescription)
        {
            if(string.IsNullOrEmpty(keyword))
            {
                errorDescription = PatchResources.GetString("VPNKeywordsEmpty");
                return false;
            }
            if (keyword.Contains(":"))
            {
                errorDescription = PatchResources.GetString("VPNKeywordInvalid");
                return false;
            }
            errorDescription = "";
            return true;
        }

        private void vpnKeywordsDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Clears the message left by CellValidating once an edit is accepted.
            vpnKeywordsDataGridView.Rows[e.RowIndex].ErrorText = String.Empty;
        }

        /// <summary>
        /// Unchecking also resets the size to 0, though SaveSettings writes "-1" whenever the box
        /// is unchecked.
        /// </summary>
        private void chkAvailableDiskSpace_CheckedChanged(object sender, EventArgs e)
        {
            minimumDiskSpaceSize.Enabled = chkAvailableDiskSpace.Checked;
            if (!minimumDiskSpaceSize.Enabled)
            {
                minimumDiskSpaceSize.Value = 0;
            }
        }
    }
}
