/*
 * Loads the agent-behavior settings for user prompts, repair timeouts, content-process handling
 * and scan progress display from the shared pm.agentBehavior store into Windows Forms controls,
 * and writes them back. OnLoad turns stored strings into combo indexes and spinner values, and
 * SaveSettings reverses each mapping through AddPair. comboBoxDeferOrCancel is shared by the
 * before-repair and before-download choices: on save its index is folded into one enum value per
 * choice, and on load that value is split back out. Enable states follow the selection-change
 * handlers, and SelectProperBeforeRepairAction calls the before-repair handler itself once it has
 * set the combos in code.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using System.Collections.Generic;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	    public class PromptPanel : AgentBehaviorBasePanel
	{
        /// <summary>
        /// Non-negative members equal comboBoxBeforeRepair indexes 0–4, so a cast converts between
        /// them directly. Negative members encode a base choice plus comboBoxDeferOrCancel index 1
        /// (defer) or 2 (cancel); they exist only in the stored value. Values are stored by name
        /// with ToString and read back with Enum.Parse.
        /// </summary>
        public enum PossibleBeforeRepairActions { JustBegin = 0, NotifyUser = 1, NotifyToCloseProcess = 2, DeferTilMachineLocked = 3, DeferTilLoggedOff = 4, PromptUserToDefer = -1, PromptUserToCancel = -2, NotifyToCloseAllowDefer = -3, NotifyToCloseAllowCancel = -4 };

        public ComboBox comboBoxBeforeRepair;
		private System.Windows.Forms.GroupBox groupBoxPromptTimeouts;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox repairTimeoutComboBox;
		private System.Windows.Forms.NumericUpDown repairTimeoutSpinner;
		public System.Windows.Forms.ComboBox comboBoxRepairAction;
		public System.Windows.Forms.RadioButton rbRepairAfterTimeout;
		private System.Windows.Forms.Label labelRepairTimeout;
		private System.Windows.Forms.RadioButton rbRequireInputBeforeRepairing;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Index 0 means no defer or cancel, 1 means defer and 2 means cancel, following the save
		/// mapping. The before-repair and before-download settings share this one selection.
		/// </summary>
		public ComboBox comboBoxDeferOrCancel;
		private System.Windows.Forms.CheckBox cbKillProcesses;
		private System.Windows.Forms.CheckBox cbPreventProcesses;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.NumericUpDown numericUpDownDelay;
		private System.Windows.Forms.Label labelDelay;
		private System.Windows.Forms.Label labelDelay2;
		public ComboBox comboBoxBeforeDownload;
		private Label labelProgressDialog;
		public ComboBox comboBoxShowProgress;
		private GroupBox groupBox2;
		public System.Windows.Forms.CheckBox checkBoxAllowCancelScan;
        private NotificationPreviewUI notificationPreviewUI1;
        private ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// OnLoad treats the stored AutoRepairTimeout as seconds, and SaveSettings writes this
        /// value to that key.
        /// </summary>
        public int RepairTimeout { get { return AgentBehaviorForm.GetTimeoutInSeconds(repairTimeoutSpinner, repairTimeoutComboBox); } }
        /// <summary>
        /// Indexes 1 and 2 correspond to NotifyUser and NotifyToCloseProcess.
        /// </summary>
        public bool WillPromptUserBeforeRepairing { get { return comboBoxBeforeRepair.SelectedIndex == 1 || comboBoxBeforeRepair.SelectedIndex == 2; } }
        public bool WillPromptUserBeforeDownloading { get { return comboBoxBeforeDownload.SelectedIndex == 1; } }
        /// <summary>
        /// Index 2 is the cancel option of the shared defer/cancel combo.
        /// </summary>
        public bool WillLetUserCancel { get { return comboBoxDeferOrCancel.SelectedIndex == 2; } }
        public bool WillWaitForLockOrLogoff
        {
            // Indexes 3 and 4 correspond to DeferTilMachineLocked and DeferTilLoggedOff.
            get { return comboBoxBeforeRepair.SelectedIndex == 4 || comboBoxBeforeRepair.SelectedIndex == 3; }
        }
        public bool IsWaitForUserResponseChecked
        {
            get { return rbRequireInputBeforeRepairing.Checked; }
        }
		public PromptPanel()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Control text, layout and combo items come from the resource file, so item counts are
		/// fixed here: five before-repair choices, two before-download, three defer/cancel, three
		/// progress, three timeout actions and two timeout units. The timeout spinner starts at a
		/// maximum of 10080, and the delay spinner has a minimum of 1 and a default of 5. The
		/// before-download combo is also wired to comboBoxBeforeRepair_SelectedIndexChanged.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PromptPanel));
            this.comboBoxBeforeRepair = new System.Windows.Forms.ComboBox();
            this.groupBoxPromptTimeouts = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.repairTimeoutComboBox = new System.Windows.Forms.ComboBox();
            this.repairTimeoutSpinner = new System.Windows.Forms.NumericUpDown();
            this.comboBoxRepairAction = new System.Windows.Forms.ComboBox();
            this.rbRepairAfterTimeout = new System.Windows.Forms.RadioButton();
            this.labelRepairTimeout = new System.Windows.Forms.Label();
            this.rbRequireInputBeforeRepairing = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxBeforeDownload = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownDelay = new System.Windows.Forms.NumericUpDown();
            this.labelDelay = new System.Windows.Forms.Label();
            this.labelDelay2 = new System.Windows.Forms.Label();
            this.cbPreventProcesses = new System.Windows.Forms.CheckBox();
            this.cbKillProcesses = new System.Windows.Forms.CheckBox();
            this.comboBoxDeferOrCancel = new System.Windows.Forms.ComboBox();
            this.labelProgressDialog = new System.Windows.Forms.Label();
            this.comboBoxShowProgress = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxAllowCancelScan = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.notificationPreviewUI1 = new CyviVia.ManagementSuite.PatchManagement.NotificationPreviewUI();
            this.groupBoxPromptTimeouts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repairTimeoutSpinner)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxBeforeRepair
            // 
            this.comboBoxBeforeRepair.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBeforeRepair.FormattingEnabled = true;
            this.comboBoxBeforeRepair.Items.AddRange(new object[] {
            resources.GetString("comboBoxBeforeRepair.Items"),
            resources.GetString("comboBoxBeforeRepair.Items1"),
            resources.GetString("comboBoxBeforeRepair.Items2"),
            resources.GetString("comboBoxBeforeRepair.Items3"),
            resources.GetString("comboBoxBeforeRepair.Items4")});
            resources.ApplyResources(this.comboBoxBeforeRepair, "comboBoxBeforeRepair");
            this.comboBoxBeforeRepair.Name = "comboBoxBeforeRepair";
            this.comboBoxBeforeRepair.SelectedIndexChanged += new System.EventHandler(this.comboBoxBeforeRepair_SelectedIndexChanged);
            // 
            // groupBoxPromptTimeouts
            // 
            this.groupBoxPromptTimeouts.Controls.Add(this.label12);
            this.groupBoxPromptTimeouts.Controls.Add(this.repairTimeoutComboBox);
            this.groupBoxPromptTimeouts.Controls.Add(this.repairTimeoutSpinner);
            this.groupBoxPromptTimeouts.Controls.Add(this.comboBoxRepairAction);
            this.groupBoxPromptTimeouts.Controls.Add(this.rbRepairAfterTimeout);
            this.groupBoxPromptTimeouts.Controls.Add(this.labelRepairTimeout);
            this.groupBoxPromptTimeouts.Controls.Add(this.rbRequireInputBeforeRepairing);
            resources.ApplyResources(this.groupBoxPromptTimeouts, "groupBoxPromptTimeouts");
            this.groupBoxPromptTimeouts.Name = "groupBoxPromptTimeouts";
            this.groupBoxPromptTimeouts.TabStop = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // repairTimeoutComboBox
            // 
            this.repairTimeoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.repairTimeoutComboBox, "repairTimeoutComboBox");
            this.repairTimeoutComboBox.Items.AddRange(new object[] {
            resources.GetString("repairTimeoutComboBox.Items"),
            resources.GetString("repairTimeoutComboBox.Items1")});
            this.repairTimeoutComboBox.Name = "repairTimeoutComboBox";
            this.repairTimeoutComboBox.SelectedIndexChanged += new System.EventHandler(this.repairTimeoutComboBox_SelectedIndexChanged);
            // 
            // repairTimeoutSpinner
            // 
            resources.ApplyResources(this.repairTimeoutSpinner, "repairTimeoutSpinner");
            this.repairTimeoutSpinner.Maximum = new decimal(new int[] {
            10080,
            0,
            0,
            0});
            this.repairTimeoutSpinner.Name = "repairTimeoutSpinner";
            this.repairTimeoutSpinner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repairTimeoutSpinner_KeyPress);
            // 
            // comboBoxRepairAction
            // 
            this.comboBoxRepairAction.Cursor = System.Windows.Forms.Cursors.Default;
            this.comboBoxRepairAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxRepairAction, "comboBoxRepairAction");
            this.comboBoxRepairAction.Items.AddRange(new object[] {
            resources.GetString("comboBoxRepairAction.Items"),
            resources.GetString("comboBoxRepairAction.Items1"),
            resources.GetString("comboBoxRepairAction.Items2")});
            this.comboBoxRepairAction.Name = "comboBoxRepairAction";
            // 
            // rbRepairAfterTimeout
            // 
            this.rbRepairAfterTimeout.Checked = true;
            resources.ApplyResources(this.rbRepairAfterTimeout, "rbRepairAfterTimeout");
            this.rbRepairAfterTimeout.Name = "rbRepairAfterTimeout";
            this.rbRepairAfterTimeout.TabStop = true;
            // 
            // labelRepairTimeout
            // 
            resources.ApplyResources(this.labelRepairTimeout, "labelRepairTimeout");
            this.labelRepairTimeout.Name = "labelRepairTimeout";
            // 
            // rbRequireInputBeforeRepairing
            // 
            resources.ApplyResources(this.rbRequireInputBeforeRepairing, "rbRequireInputBeforeRepairing");
            this.rbRequireInputBeforeRepairing.Name = "rbRequireInputBeforeRepairing";
            this.rbRequireInputBeforeRepairing.CheckedChanged += new System.EventHandler(this.rbRequireInputBeforeRepairing_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxBeforeDownload);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numericUpDownDelay);
            this.groupBox1.Controls.Add(this.labelDelay);
            this.groupBox1.Controls.Add(this.labelDelay2);
            this.groupBox1.Controls.Add(this.cbPreventProcesses);
            this.groupBox1.Controls.Add(this.cbKillProcesses);
            this.groupBox1.Controls.Add(this.comboBoxDeferOrCancel);
            this.groupBox1.Controls.Add(this.comboBoxBeforeRepair);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBoxBeforeDownload
            // 
            this.comboBoxBeforeDownload.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBeforeDownload.FormattingEnabled = true;
            this.comboBoxBeforeDownload.Items.AddRange(new object[] {
            resources.GetString("comboBoxBeforeDownload.Items"),
            resources.GetString("comboBoxBeforeDownload.Items1")});
            resources.ApplyResources(this.comboBoxBeforeDownload, "comboBoxBeforeDownload");
            this.comboBoxBeforeDownload.Name = "comboBoxBeforeDownload";
            this.comboBoxBeforeDownload.SelectedIndexChanged += new System.EventHandler(this.comboBoxBeforeRepair_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericUpDownDelay
            // 
            resources.ApplyResources(this.numericUpDownDelay, "numericUpDownDelay");
            this.numericUpDownDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDelay.Name = "numericUpDownDelay";
            this.numericUpDownDelay.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // labelDelay
            // 
            resources.ApplyResources(this.labelDelay, "labelDelay");
            this.labelDelay.Name = "labelDelay";
            // 
            // labelDelay2
            // 
            resources.ApplyResources(this.labelDelay2, "labelDelay2");
            this.labelDelay2.Name = "labelDelay2";
            // 
            // cbPreventProcesses
            // 
            resources.ApplyResources(this.cbPreventProcesses, "cbPreventProcesses");
            this.cbPreventProcesses.Name = "cbPreventProcesses";
            this.cbPreventProcesses.UseVisualStyleBackColor = true;
            // 
            // cbKillProcesses
            // 
            resources.ApplyResources(this.cbKillProcesses, "cbKillProcesses");
            this.cbKillProcesses.Name = "cbKillProcesses";
            this.cbKillProcesses.UseVisualStyleBackColor = true;
            // 
            // comboBoxDeferOrCancel
            // 
            this.comboBoxDeferOrCancel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeferOrCancel.FormattingEnabled = true;
            this.comboBoxDeferOrCancel.Items.AddRange(new object[] {
            resources.GetString("comboBoxDeferOrCancel.Items"),
            resources.GetString("comboBoxDeferOrCancel.Items1"),
            resources.GetString("comboBoxDeferOrCancel.Items2")});
            resources.ApplyResources(this.comboBoxDeferOrCancel, "comboBoxDeferOrCancel");
            this.comboBoxDeferOrCancel.Name = "comboBoxDeferOrCancel";
            // 
            // labelProgressDialog
            // 
            resources.ApplyResources(this.labelProgressDialog, "labelProgressDialog");
            this.labelProgressDialog.Name = "labelProgressDialog";
            // 
            // comboBoxShowProgress
            // 
            this.comboBoxShowProgress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShowProgress.FormattingEnabled = true;
            this.comboBoxShowProgress.Items.AddRange(new object[] {
            resources.GetString("comboBoxShowProgress.Items"),
            resources.GetString("comboBoxShowProgress.Items1"),
            resources.GetString("comboBoxShowProgress.Items2")});
            resources.ApplyResources(this.comboBoxShowProgress, "comboBoxShowProgress");
            this.comboBoxShowProgress.Name = "comboBoxShowProgress";
            this.comboBoxShowProgress.SelectedIndexChanged += new System.EventHandler(this.comboBoxShowProgress_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxAllowCancelScan);
            this.groupBox2.Controls.Add(this.comboBoxShowProgress);
            this.groupBox2.Controls.Add(this.labelProgressDialog);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxAllowCancelScan
            // 
            resources.ApplyResources(this.checkBoxAllowCancelScan, "checkBoxAllowCancelScan");
            this.checkBoxAllowCancelScan.Name = "checkBoxAllowCancelScan";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // notificationPreviewUI1
            // 
            resources.ApplyResources(this.notificationPreviewUI1, "notificationPreviewUI1");
            this.notificationPreviewUI1.Name = "notificationPreviewUI1";
            // 
            // PromptPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.notificationPreviewUI1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBoxPromptTimeouts);
            this.Name = "PromptPanel";
            this.groupBoxPromptTimeouts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repairTimeoutSpinner)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public override string TreeNodeName { get { return PatchResources2.PromptPanel; } }

		/// <summary>
		/// Prompt choices are decoded first, then the progress index is set, which raises its
		/// handler. After that come the timeout, timeout action and process flags. Returns true
		/// after every path.
		/// </summary>
		public override bool OnLoad()
		{
            toolTip1.SetToolTip(checkBoxAllowCancelScan, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(labelProgressDialog, PatchResources.GetString("Message_NotMac"));
            SelectProperBeforeRepairAction();
			comboBoxShowProgress.SelectedIndex = ConvertShowUIStringToIndex();

            // The preview control calls this delegate when it needs the message, so it reads the
            // current software-distribution text at that moment rather than at load time.
            notificationPreviewUI1.NotificationPreviewOptions = () => {
                string messageWithTokens = pm.GetSoftwareDistUserMessage();
                return new Tuple<string, BrandingItemTypesEnum>(messageWithTokens, BrandingItemTypesEnum.NotifierSoftwareDistribution);
            };

            // "-1" is the sentinel SaveSettings writes when the user must respond before
            // repairing. Checking the radio button raises its CheckedChanged handler, which can
            // prompt about the logged-off-user panel.
            if (pm.agentBehavior.GetValue("AutoRepairTimeout") == "-1")
            {
                rbRequireInputBeforeRepairing.Checked = true;
                repairTimeoutSpinner.Value = 1;
                repairTimeoutComboBox.SelectedIndex = 0;  // minutes
            }
            else
            {
                try
                {
                    // A missing value falls back to 60 seconds, which is 1 minute.
                    int repairTimeoutInSeconds = pm.agentBehavior.GetIntValue("AutoRepairTimeout", 60);
                    repairTimeoutInSeconds /= 60;  // convert to minutes
                    // Example: 7200 s gives 120 min, a whole number of hours, so the spinner shows
                    // 2 hours; 5400 s gives 90 min and stays in minutes. The unit is set before
                    // Value because its handler sets Maximum (168 for hours, 10080 for minutes). A
                    // value above that maximum throws and lands in the catch below, for example
                    // 200 hours.
                    if (repairTimeoutInSeconds % 60 == 0 && repairTimeoutInSeconds >= 60) // Only show hours if they put them in. Testing last condition ensures that 0 min is not shown as hours.
                    {
                        repairTimeoutComboBox.SelectedIndex = 1;  // hours
                        repairTimeoutSpinner.Value = repairTimeoutInSeconds / 60;  // change minutes to hours
                    }
                    else
                    {
                        repairTimeoutComboBox.SelectedIndex = 0;  // minutes
                        repairTimeoutSpinner.Value = repairTimeoutInSeconds;
                    }
                }
                catch
                {
                    // Any failure while reading or assigning the timeout resets it to 1 minute.
                    repairTimeoutSpinner.Value = 1;
                    repairTimeoutComboBox.SelectedIndex = 0;  // minutes
                }
            }

            // Only the exact lowercase string "true" checks the box.
            checkBoxAllowCancelScan.Checked = pm.agentBehavior.GetValue("AllowUserCancelScan") == "true";
            // Unrecognised or missing actions select index 0, "start".
            SetDefaultRepairTimeoutIndex(pm.agentBehavior.GetValue("DefaultRepairTimeoutAction"));

			// Inverted on purpose: the kill box is checked when deferring for content processes is
			// off, which matches the inversion in SaveSettings.
			cbKillProcesses.Checked = !pm.agentBehavior.GetBool("DeferForContentProcesses", true);
			cbPreventProcesses.Checked = pm.agentBehavior.GetBool("PreventContentProcesses", true);
            toolTip1.SetToolTip(cbKillProcesses, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(cbPreventProcesses, PatchResources.GetString("Message_NotMac"));

            toolTip1.SetToolTip(comboBoxBeforeDownload, PatchResources2.ToolTip_NotPatch);

			return true;
		}

        /// <summary>
        /// Decodes the stored BeforeRepair and BeforeDownload names into the two base combos plus
        /// the shared defer/cancel combo. The download step runs second, so a prompting download
        /// choice overwrites the defer/cancel index that the repair step set. A numeric string
        /// outside the enum parses without error but matches no case, which leaves the combos as
        /// they were.
        /// </summary>
        private void SelectProperBeforeRepairAction()
        {
            string oldVal = pm.agentBehavior.GetValue("BeforeRepair");
            PossibleBeforeRepairActions pbra = PossibleBeforeRepairActions.JustBegin;

            try
            {
                oldVal = pm.agentBehavior.GetValue("BeforeRepair");

                if (!string.IsNullOrEmpty(oldVal))
                {
                    // Enum.Parse throws on a name that isn't a member, which sends control to the
                    // legacy catch path below.
                    pbra = (PossibleBeforeRepairActions)PossibleBeforeRepairActions.Parse(typeof(PossibleBeforeRepairActions), oldVal);
                }

                switch (pbra)
                {
                    case PossibleBeforeRepairActions.JustBegin:
                    case PossibleBeforeRepairActions.NotifyUser:
                    case PossibleBeforeRepairActions.NotifyToCloseProcess:
                    case PossibleBeforeRepairActions.DeferTilMachineLocked:
                    case PossibleBeforeRepairActions.DeferTilLoggedOff:
                        // For these members the enum value is the combo index, e.g.
                        // DeferTilLoggedOff (4) selects index 4.
                        comboBoxBeforeRepair.SelectedIndex = (int)pbra;
                        comboBoxDeferOrCancel.SelectedIndex = 0;
                        break;
                    // Combined values split back into base choice 1 (notify) or 2 (notify to
                    // close) and defer/cancel index 1 or 2.
                    case PossibleBeforeRepairActions.PromptUserToDefer:
                        comboBoxBeforeRepair.SelectedIndex = 1;
                        comboBoxDeferOrCancel.SelectedIndex = 1;
                        break;
                    case PossibleBeforeRepairActions.PromptUserToCancel:
                        comboBoxBeforeRepair.SelectedIndex = 1;
                        comboBoxDeferOrCancel.SelectedIndex = 2;
                        break;
                    case PossibleBeforeRepairActions.NotifyToCloseAllowDefer:
                        comboBoxBeforeRepair.SelectedIndex = 2;
                        comboBoxDeferOrCancel.SelectedIndex = 1;
                        break;
                    case PossibleBeforeRepairActions.NotifyToCloseAllowCancel:
                        comboBoxBeforeRepair.SelectedIndex = 2;
                        comboBoxDeferOrCancel.SelectedIndex = 2;
                        break;
                }
            }
            catch
            {
                // OLD WAY
                if (pm.agentBehavior.GetValue("RepairPrompt").Length > 0)
                {
                    // Legacy keys: a non-empty RepairPrompt means prompt before repair, and
                    // AllowUserCancelRepair picks the cancel option. Without it the defer/cancel
                    // combo is left untouched.
                    if (pm.agentBehavior.GetBool("AllowUserCancelRepair"))
                    {
                        // this is the good one for backwards compat
                        comboBoxBeforeRepair.SelectedIndex = 1;
                        comboBoxDeferOrCancel.SelectedIndex = 2;
                    }
                    else
                    {
                        // this is the bad one for backwards compat
                        comboBoxBeforeRepair.SelectedIndex = 1;
                    }
                }
                else
                {
                    // With no legacy prompt, repair begins immediately and deferring is off.
                    comboBoxBeforeRepair.SelectedIndex = 0;
                    comboBoxDeferOrCancel.SelectedIndex = 0;
                }
            }


            // Only JustBegin, NotifyUser and the two prompt values have cases here. Any other
            // stored name, such as NotifyToCloseProcess, leaves the download combo unchanged, and
            // parse errors are ignored.
            oldVal = pm.agentBehavior.GetValue("BeforeDownload");
            pbra = PossibleBeforeRepairActions.JustBegin;

            try
            {
                if (!string.IsNullOrEmpty(oldVal))
                {
                    pbra = (PossibleBeforeRepairActions)PossibleBeforeRepairActions.Parse(typeof(PossibleBeforeRepairActions), oldVal);
                }

                switch (pbra)
                {
                    case PossibleBeforeRepairActions.JustBegin:
                    case PossibleBeforeRepairActions.NotifyUser:
                        comboBoxBeforeDownload.SelectedIndex = (int)pbra;
                        // JustBegin does not touch the shared defer/cancel combo, so the value
                        // decoded from BeforeRepair survives when downloads don't prompt.
                        if (pbra != PossibleBeforeRepairActions.JustBegin)
                            comboBoxDeferOrCancel.SelectedIndex = 0;
                        break;
                    case PossibleBeforeRepairActions.PromptUserToDefer:
                        comboBoxBeforeDownload.SelectedIndex = 1;
                        comboBoxDeferOrCancel.SelectedIndex = 1;
                        break;
                    case PossibleBeforeRepairActions.PromptUserToCancel:
                        comboBoxBeforeDownload.SelectedIndex = 1;
                        comboBoxDeferOrCancel.SelectedIndex = 2;
                        break;
                }
            }
            catch
            { }


            // Selections made in code above may not all raise the handler, so it is called
            // directly to refresh the enable states; it ignores its arguments, so nulls are fine.
            comboBoxBeforeRepair_SelectedIndexChanged((null), null);

            // The delay is read only when a lock or logoff wait is selected; otherwise the
            // designer default of 5 stays.
            if (WillWaitForLockOrLogoff)
            {
                try
                {
                    // A stored value below the spinner minimum of 1, such as 0, throws and falls
                    // back to 5.
                    numericUpDownDelay.Value = pm.agentBehavior.GetIntValue("AfterLockDelay", 5);

                }
                catch
                {
                    numericUpDownDelay.Value = 5;
                }
            }
        }

        /// <summary>
        /// Requiring user input conflicts with the fail-install option on the logged-off-user
        /// panel. The user may jump there, but either way the radio buttons go back to the timeout
        /// choice. Clearing Checked here re-enters this handler, which on that pass skips the guard
        /// and only updates enable states.
        /// </summary>
        private void rbRequireInputBeforeRepairing_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbRequireInputBeforeRepairing.Checked && pm._distLoggedOffUser != null && pm._distLoggedOffUser.IsFailInstallChecked)
            {
                string question = PatchResources.GetString("AgentBehavior.LoggedOffUserOptions.UncheckFailInstall");
                if (MessageBox.Show(question, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    pm.SelectPanel(pm._distLoggedOffUser);
                }

                // should revert to previous radio button selection state before going ahead and setting enabled state async from answer
                this.rbRequireInputBeforeRepairing.Checked = false;
                this.rbRepairAfterTimeout.Checked = true;
            }

            // Timeout controls are enabled only when repair starts automatically after the
            // timeout.
            bool bRepairAfterTimeout = !this.rbRequireInputBeforeRepairing.Checked;

            comboBoxRepairAction.Enabled = bRepairAfterTimeout;
            labelRepairTimeout.Enabled = bRepairAfterTimeout;
            repairTimeoutSpinner.Enabled = bRepairAfterTimeout;
            repairTimeoutComboBox.Enabled = bRepairAfterTimeout;
        }

        private void repairTimeoutComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Both limits equal one week: 10080 minutes or 168 hours. The number isn't converted
            // when the unit changes, so 120 minutes switched to hours reads as 120 hours, and
            // NumericUpDown lowers a value above the new maximum to that maximum.
            repairTimeoutSpinner.Maximum = repairTimeoutComboBox.SelectedIndex == 0 ? 10080 : 168;
        }

		public void comboBoxBeforeRepair_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Read-only mode disables the prompt controls whatever is selected. Otherwise they are
            // enabled when either the repair or the download choice prompts the user.
            bool bEnable = !pm.ReadOnly && (WillPromptUserBeforeRepairing || WillPromptUserBeforeDownloading);
            comboBoxDeferOrCancel.Enabled = bEnable;
            groupBoxPromptTimeouts.Enabled = bEnable;

            bEnable = WillWaitForLockOrLogoff;
            labelDelay.Enabled = bEnable;
            labelDelay2.Enabled = bEnable;
            numericUpDownDelay.Enabled = bEnable;
		}
		
		/// <summary>
		/// Rejects decimal separators and the minus sign so that only whole, non-negative numbers
		/// can be typed.
		/// </summary>
		private void repairTimeoutSpinner_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Same key filter as repairTimeoutSpinner_KeyPress.
		/// </summary>
		private void numericSadBandwidth_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
			{
				e.Handled = true;
			}
		}
		
		/// <summary>
		/// Matching ignores case. A null or unknown action leaves rc at 0 ("start"), because
		/// string.Compare with null never returns 0. The chosen index is also returned.
		/// </summary>
		private int SetDefaultRepairTimeoutIndex(string action)
		{
			int rc = 0;
			if (string.Compare(action, "start", true) == 0)
				rc = 0;
			else if (string.Compare(action, "close", true) == 0)
				rc = 1;
			else if (string.Compare(action, "snooze", true) == 0)
				rc = 2;

			comboBoxRepairAction.SelectedIndex = rc;
			return rc;
		}

		/// <summary>
		/// The inverse of SetDefaultRepairTimeoutIndex. No selection (-1) is saved as "start".
		/// </summary>
		internal string GetDefaultRepairTimeoutAction()
		{
			switch(comboBoxRepairAction.SelectedIndex)
			{
				case 0:
					return "start";
				case 1:
					return "close";
				case 2:
					return "snooze";
				default:
					return "start";
			}
		}

		/// <summary>
		/// Jumps to the user interruption panel in the hosting form.
		/// </summary>
		private void labelUserPresentation_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			pm.SelectPanel(AgentBehaviorForm.Panels.UserInterruption);
		}

        /// <summary>
        /// Folds the defer/cancel index into the base choice before storing it. Example:
        /// NotifyToCloseProcess (index 2) with defer (index 1) is stored as
        /// "NotifyToCloseAllowDefer", which SelectProperBeforeRepairAction splits back into 2 and
        /// 1. Choices 0, 3 and 4 are stored unchanged.
        /// </summary>
        internal void SaveBeforeRepairAction()
        {
            PossibleBeforeRepairActions pbra = (PossibleBeforeRepairActions)comboBoxBeforeRepair.SelectedIndex;

            switch (pbra)
            {
                case PossibleBeforeRepairActions.NotifyUser:
                    switch (comboBoxDeferOrCancel.SelectedIndex)
                    {
                        case 0: // cant defer or cancel 
                            break;
                        case 1: // prompt to defer, existing implementation
                            pbra = PossibleBeforeRepairActions.PromptUserToDefer;
                            break;
                        case 2: // prompt to cancel, existing implementation
                            pbra = PossibleBeforeRepairActions.PromptUserToCancel;
                            break;

                    }
                    break;
                case PossibleBeforeRepairActions.NotifyToCloseProcess:
                    //add value for prompt to defer/cancel when process close is requested 
                    switch (comboBoxDeferOrCancel.SelectedIndex)
                    {
                        case 0: // cant defer or cancel, existing implementation
                            break;
                        case 1: // prompt to defer, new 
                            pbra = PossibleBeforeRepairActions.NotifyToCloseAllowDefer;
                            break;
                        case 2: // prompt to cancel, new
                            pbra = PossibleBeforeRepairActions.NotifyToCloseAllowCancel;
                            break;
                        default:
                            break;
                    }

                    break;
                case PossibleBeforeRepairActions.JustBegin:
                    break;
                case PossibleBeforeRepairActions.DeferTilMachineLocked:
                    break;
                case PossibleBeforeRepairActions.DeferTilLoggedOff:
                    break;
                default:
                    break;
            }


            // Stored by name, which is the form Enum.Parse reads back on load.
            pm.agentBehavior.AddPair("BeforeRepair", pbra.ToString());
        }

        /// <summary>
        /// Only NotifyUser combines with defer or cancel for downloads; JustBegin is stored as is.
        /// </summary>
        internal void SaveBeforeDownloadAction()
        {
            PossibleBeforeRepairActions pbda = (PossibleBeforeRepairActions)comboBoxBeforeDownload.SelectedIndex;

            switch (pbda)
            {
                case PossibleBeforeRepairActions.NotifyUser:
                    switch (comboBoxDeferOrCancel.SelectedIndex)
                    {
                        case 0: // cant defer or cancel
                            break;
                        case 1: // prompt to defer
                            pbda = PossibleBeforeRepairActions.PromptUserToDefer;
                            break;
                        case 2: // prompt to cancel
                            pbda = PossibleBeforeRepairActions.PromptUserToCancel;
                            break;

                    }
                    break;
            }

            pm.agentBehavior.AddPair("BeforeDownload", pbda.ToString());
        }


        #region save behavior settings
        internal void SaveSettings()
		{
			// The legacy RepairPrompt fallback in SelectProperBeforeRepairAction reads this key.
			pm.agentBehavior.AddPair("AllowUserCancelRepair", WillLetUserCancel);// need this for backwards compatibility with agents prior to 9.5 SP1

			// AfterLockDelay is written only for lock or logoff waits, the same condition under
			// which it is loaded.
			if (WillWaitForLockOrLogoff)
			{
				pm.agentBehavior.AddPair("AfterLockDelay", (int)numericUpDownDelay.Value);
			}

            SaveBeforeRepairAction();
            SaveBeforeDownloadAction();

			// "-1" is the sentinel that OnLoad checks to select the require-input radio button.
			pm.agentBehavior.AddPair("AutoRepairTimeout", rbRepairAfterTimeout.Checked ? RepairTimeout.ToString() : "-1");
			pm.agentBehavior.AddPair("DefaultRepairTimeoutAction", GetDefaultRepairTimeoutAction());

			// Inverted to match the kill-processes checkbox, mirroring OnLoad.
			pm.agentBehavior.AddPair("DeferForContentProcesses", !cbKillProcesses.Checked);
			pm.agentBehavior.AddPair("PreventContentProcesses", cbPreventProcesses.Checked);

            pm.agentBehavior.AddPair("AllowUserCancelScan", checkBoxAllowCancelScan.Checked ? "true" : "false");
			pm.agentBehavior.AddPair("showui", ConvertShowUIIndexToString());
		}
        #endregion

		#region showui stuff
		/// <summary>
		/// Cancelling a scan is allowed only with progress index 2 ("true"). Any other index
		/// unchecks and disables the box, so a hidden choice is never saved.
		/// </summary>
		private void comboBoxShowProgress_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(comboBoxShowProgress.SelectedIndex != 2)
			{
				checkBoxAllowCancelScan.Checked = false;
				checkBoxAllowCancelScan.Enabled = false;
				return;
			}
            checkBoxAllowCancelScan.Enabled = (pm.ReadOnly) ? false : true;
		}

		/// <summary>
		/// Matching ignores case: "true" gives 2, "repair" gives 1, and anything else gives 0. Any
		/// exception from the lookup or from ToLower, such as a null value, is caught and also
		/// gives 0.
		/// </summary>
		private int ConvertShowUIStringToIndex()
		{
			try
			{
				string currentUIstatus = pm.agentBehavior.GetValue("showui");
				if(currentUIstatus.ToLower().CompareTo("true") == 0) return 2;
				if(currentUIstatus.ToLower().CompareTo("repair") == 0) return 1;
			}
			catch {}
			return 0;
		}

		/// <summary>
		/// The inverse of ConvertShowUIStringToIndex. No selection (-1) is saved as "false".
		/// </summary>
		public string ConvertShowUIIndexToString()
		{
			switch(comboBoxShowProgress.SelectedIndex)
			{
				case 0: return "false";
				case 1: return "repair";
				case 2: return "true";
			}
			return "false";
		}
		#endregion
	}
}
