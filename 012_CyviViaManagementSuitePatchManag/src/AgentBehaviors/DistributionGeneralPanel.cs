/*
 * A settings panel that moves distribution options between its controls and the string-keyed store
 * pm.agentBehavior. OnLoad copies stored values into the controls, and SaveSettings writes them
 * back. The deferral delay is always stored in minutes: unit index 1 counts in blocks of 60
 * minutes, while index 0 counts single minutes. ShowPanel and SaveSettings both call DeferAllowed,
 * which reads the prompt panel's before-repair and before-download choices. Those choices decide
 * whether the deferral controls are enabled and whether the deferral keys are saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class DistributionGeneralPanel : AgentBehaviorBasePanel
    {
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.CheckBox checkBoxDisplayFullPackageInterface;
        internal System.Windows.Forms.CheckBox checkBoxShowStatusToEndUser;
        private System.Windows.Forms.GroupBox groupBoxFeedback;
        private System.Windows.Forms.GroupBox groupBoxDeferralLimits;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label labelDeferralState;
        private System.Windows.Forms.CheckBox checkBoxLimitDeferrral;
        private System.Windows.Forms.NumericUpDown numberTimesUpDown;
        private System.Windows.Forms.Label numberTimesLabel;
        private System.Windows.Forms.ComboBox deployTimeUnitComboBox;
        private System.Windows.Forms.NumericUpDown deployTimeUpDown;
        private System.Windows.Forms.CheckBox EnableLDAPGroupcheckBox;
        private System.Windows.Forms.GroupBox gbVirtualAppAndLDAP;
        private System.Windows.Forms.Label lblClientDestinationDescription;
        private System.Windows.Forms.TextBox textBoxVirtualLocation;
        private System.Windows.Forms.Label lblClientDestination;
        private System.Windows.Forms.Label deferTimeLabel;
        private System.Windows.Forms.CheckBox rbDeferTillLogon;
        private System.Windows.Forms.CheckBox EnableLdapCSACheckBox;
        private System.Windows.Forms.GroupBox groupBoxLDAPOptions;
        private CheckBox checkBoxIgnorePendingReboot;
        private GroupBox groupBoxSWDInstallOptions;
        private GroupBox ldapsGroupBox;
        private RadioButton alwaysUseRadioButton;
        private RadioButton dynamicUseRadioButton;
        private RadioButton neverUseRadioButton;
        public LocalSchedulerHelper _pilotHelper = new LocalSchedulerHelper();

        public DistributionGeneralPanel()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so these PatchResources2 strings replace the texts
            // that ApplyResources set on the same controls.
            localizeComponent();
        }

        public void localizeComponent()
        {
            gbVirtualAppAndLDAP.Text = PatchResources2.DistGenPnl_gbVirtualPathAndLDAP;
            lblClientDestination.Text = PatchResources2.DistGenPnl_lblClientDestination;
            lblClientDestinationDescription.Text = PatchResources2.DistGenPnl_lblClientDescription;
            EnableLDAPGroupcheckBox.Text = PatchResources2.DistGenPnl_LDAP;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DistributionGeneralPanel));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxIgnorePendingReboot = new System.Windows.Forms.CheckBox();
            this.groupBoxSWDInstallOptions = new System.Windows.Forms.GroupBox();
            this.rbDeferTillLogon = new System.Windows.Forms.CheckBox();
            this.groupBoxLDAPOptions = new System.Windows.Forms.GroupBox();
            this.ldapsGroupBox = new System.Windows.Forms.GroupBox();
            this.alwaysUseRadioButton = new System.Windows.Forms.RadioButton();
            this.dynamicUseRadioButton = new System.Windows.Forms.RadioButton();
            this.neverUseRadioButton = new System.Windows.Forms.RadioButton();
            this.EnableLDAPGroupcheckBox = new System.Windows.Forms.CheckBox();
            this.EnableLdapCSACheckBox = new System.Windows.Forms.CheckBox();
            this.gbVirtualAppAndLDAP = new System.Windows.Forms.GroupBox();
            this.lblClientDestinationDescription = new System.Windows.Forms.Label();
            this.textBoxVirtualLocation = new System.Windows.Forms.TextBox();
            this.lblClientDestination = new System.Windows.Forms.Label();
            this.groupBoxDeferralLimits = new System.Windows.Forms.GroupBox();
            this.deferTimeLabel = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.labelDeferralState = new System.Windows.Forms.Label();
            this.checkBoxLimitDeferrral = new System.Windows.Forms.CheckBox();
            this.numberTimesUpDown = new System.Windows.Forms.NumericUpDown();
            this.numberTimesLabel = new System.Windows.Forms.Label();
            this.deployTimeUnitComboBox = new System.Windows.Forms.ComboBox();
            this.deployTimeUpDown = new System.Windows.Forms.NumericUpDown();
            this.checkBoxDisplayFullPackageInterface = new System.Windows.Forms.CheckBox();
            this.checkBoxShowStatusToEndUser = new System.Windows.Forms.CheckBox();
            this.groupBoxFeedback = new System.Windows.Forms.GroupBox();
            this.groupBoxSWDInstallOptions.SuspendLayout();
            this.groupBoxLDAPOptions.SuspendLayout();
            this.ldapsGroupBox.SuspendLayout();
            this.gbVirtualAppAndLDAP.SuspendLayout();
            this.groupBoxDeferralLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberTimesUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deployTimeUpDown)).BeginInit();
            this.groupBoxFeedback.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxIgnorePendingReboot
            // 
            this.checkBoxIgnorePendingReboot.Checked = true;
            this.checkBoxIgnorePendingReboot.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxIgnorePendingReboot, "checkBoxIgnorePendingReboot");
            this.checkBoxIgnorePendingReboot.Name = "checkBoxIgnorePendingReboot";
            toolTip1.SetToolTip(this.checkBoxIgnorePendingReboot, resources.GetString("checkBoxIgnorePendingReboot.ToolTip"));
            this.checkBoxIgnorePendingReboot.UseVisualStyleBackColor = true;
            // 
            // groupBoxSWDInstallOptions
            // 
            this.groupBoxSWDInstallOptions.Controls.Add(this.rbDeferTillLogon);
            this.groupBoxSWDInstallOptions.Controls.Add(this.checkBoxIgnorePendingReboot);
            resources.ApplyResources(this.groupBoxSWDInstallOptions, "groupBoxSWDInstallOptions");
            this.groupBoxSWDInstallOptions.Name = "groupBoxSWDInstallOptions";
            this.groupBoxSWDInstallOptions.TabStop = false;
            // 
            // rbDeferTillLogon
            // 
            resources.ApplyResources(this.rbDeferTillLogon, "rbDeferTillLogon");
            this.rbDeferTillLogon.Name = "rbDeferTillLogon";
            this.rbDeferTillLogon.UseVisualStyleBackColor = true;
            // 
            // groupBoxLDAPOptions
            // 
            this.groupBoxLDAPOptions.Controls.Add(this.ldapsGroupBox);
            this.groupBoxLDAPOptions.Controls.Add(this.EnableLDAPGroupcheckBox);
            this.groupBoxLDAPOptions.Controls.Add(this.EnableLdapCSACheckBox);
            resources.ApplyResources(this.groupBoxLDAPOptions, "groupBoxLDAPOptions");
            this.groupBoxLDAPOptions.Name = "groupBoxLDAPOptions";
            this.groupBoxLDAPOptions.TabStop = false;
            // 
            // ldapsGroupBox
            // 
            this.ldapsGroupBox.Controls.Add(this.alwaysUseRadioButton);
            this.ldapsGroupBox.Controls.Add(this.dynamicUseRadioButton);
            this.ldapsGroupBox.Controls.Add(this.neverUseRadioButton);
            resources.ApplyResources(this.ldapsGroupBox, "ldapsGroupBox");
            this.ldapsGroupBox.Name = "ldapsGroupBox";
            this.ldapsGroupBox.TabStop = false;
            // 
            // alwaysUseRadioButton
            // 
            resources.ApplyResources(this.alwaysUseRadioButton, "alwaysUseRadioButton");
            this.alwaysUseRadioButton.Name = "alwaysUseRadioButton";
            this.alwaysUseRadioButton.TabStop = true;
            this.alwaysUseRadioButton.UseVisualStyleBackColor = true;
            // 
            // dynamicUseRadioButton
            // 
            resources.ApplyResources(this.dynamicUseRadioButton, "dynamicUseRadioButton");
            this.dynamicUseRadioButton.Name = "dynamicUseRadioButton";
            this.dynamicUseRadioButton.TabStop = true;
            this.dynamicUseRadioButton.UseVisualStyleBackColor = true;
            // 
            // neverUseRadioButton
            // 
            resources.ApplyResources(this.neverUseRadioButton, "neverUseRadioButton");
            this.neverUseRadioButton.Name = "neverUseRadioButton";
            this.neverUseRadioButton.TabStop = true;
            this.neverUseRadioButton.UseVisualStyleBackColor = true;
            // 
            // EnableLDAPGroupcheckBox
            // 
            resources.ApplyResources(this.EnableLDAPGroupcheckBox, "EnableLDAPGroupcheckBox");
            this.EnableLDAPGroupcheckBox.Checked = true;
            this.EnableLDAPGroupcheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnableLDAPGroupcheckBox.Name = "EnableLDAPGroupcheckBox";
            this.EnableLDAPGroupcheckBox.UseVisualStyleBackColor = true;
            // 
            // EnableLdapCSACheckBox
            // 
            resources.ApplyResources(this.EnableLdapCSACheckBox, "EnableLdapCSACheckBox");
            this.EnableLdapCSACheckBox.Checked = true;
            this.EnableLdapCSACheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnableLdapCSACheckBox.Name = "EnableLdapCSACheckBox";
            this.EnableLdapCSACheckBox.UseVisualStyleBackColor = true;
            // 
            // gbVirtualAppAndLDAP
            // 
            this.gbVirtualAppAndLDAP.Controls.Add(this.lblClientDestinationDescription);
            this.gbVirtualAppAndLDAP.Controls.Add(this.textBoxVirtualLocation);
            this.gbVirtualAppAndLDAP.Controls.Add(this.lblClientDestination);
            resources.ApplyResources(this.gbVirtualAppAndLDAP, "gbVirtualAppAndLDAP");
            this.gbVirtualAppAndLDAP.Name = "gbVirtualAppAndLDAP";
            this.gbVirtualAppAndLDAP.TabStop = false;
            // 
            // lblClientDestinationDescription
            // 
            resources.ApplyResources(this.lblClientDestinationDescription, "lblClientDestinationDescription");
            this.lblClientDestinationDescription.Name = "lblClientDestinationDescription";
            // 
            // textBoxVirtualLocation
            // 
            resources.ApplyResources(this.textBoxVirtualLocation, "textBoxVirtualLocation");
            this.textBoxVirtualLocation.Name = "textBoxVirtualLocation";
            // 
            // lblClientDestination
            // 
            resources.ApplyResources(this.lblClientDestination, "lblClientDestination");
            this.lblClientDestination.Name = "lblClientDestination";
            // 
            // groupBoxDeferralLimits
            // 
            this.groupBoxDeferralLimits.Controls.Add(this.deferTimeLabel);
            this.groupBoxDeferralLimits.Controls.Add(this.linkLabel1);
            this.groupBoxDeferralLimits.Controls.Add(this.labelDeferralState);
            this.groupBoxDeferralLimits.Controls.Add(this.checkBoxLimitDeferrral);
            this.groupBoxDeferralLimits.Controls.Add(this.numberTimesUpDown);
            this.groupBoxDeferralLimits.Controls.Add(this.numberTimesLabel);
            this.groupBoxDeferralLimits.Controls.Add(this.deployTimeUnitComboBox);
            this.groupBoxDeferralLimits.Controls.Add(this.deployTimeUpDown);
            resources.ApplyResources(this.groupBoxDeferralLimits, "groupBoxDeferralLimits");
            this.groupBoxDeferralLimits.Name = "groupBoxDeferralLimits";
            this.groupBoxDeferralLimits.TabStop = false;
            // 
            // deferTimeLabel
            // 
            resources.ApplyResources(this.deferTimeLabel, "deferTimeLabel");
            this.deferTimeLabel.Name = "deferTimeLabel";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // labelDeferralState
            // 
            resources.ApplyResources(this.labelDeferralState, "labelDeferralState");
            this.labelDeferralState.Name = "labelDeferralState";
            // 
            // checkBoxLimitDeferrral
            // 
            resources.ApplyResources(this.checkBoxLimitDeferrral, "checkBoxLimitDeferrral");
            this.checkBoxLimitDeferrral.Name = "checkBoxLimitDeferrral";
            this.checkBoxLimitDeferrral.CheckedChanged += new System.EventHandler(this.checkBoxLimitDeferrral_CheckedChanged);
            // 
            // numberTimesUpDown
            // 
            resources.ApplyResources(this.numberTimesUpDown, "numberTimesUpDown");
            this.numberTimesUpDown.Name = "numberTimesUpDown";
            this.numberTimesUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numberTimesLabel
            // 
            resources.ApplyResources(this.numberTimesLabel, "numberTimesLabel");
            this.numberTimesLabel.Name = "numberTimesLabel";
            // 
            // deployTimeUnitComboBox
            // 
            this.deployTimeUnitComboBox.AllowDrop = true;
            this.deployTimeUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.deployTimeUnitComboBox, "deployTimeUnitComboBox");
            this.deployTimeUnitComboBox.Items.AddRange(new object[] {
            resources.GetString("deployTimeUnitComboBox.Items"),
            resources.GetString("deployTimeUnitComboBox.Items1")});
            this.deployTimeUnitComboBox.Name = "deployTimeUnitComboBox";
            this.deployTimeUnitComboBox.SelectedIndexChanged += new System.EventHandler(this.deployTimeUnitComboBox_SelectedIndexChanged);
            // 
            // deployTimeUpDown
            // 
            resources.ApplyResources(this.deployTimeUpDown, "deployTimeUpDown");
            this.deployTimeUpDown.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.deployTimeUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.deployTimeUpDown.Name = "deployTimeUpDown";
            this.deployTimeUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // checkBoxDisplayFullPackageInterface
            // 
            resources.ApplyResources(this.checkBoxDisplayFullPackageInterface, "checkBoxDisplayFullPackageInterface");
            this.checkBoxDisplayFullPackageInterface.Name = "checkBoxDisplayFullPackageInterface";
            this.checkBoxDisplayFullPackageInterface.UseVisualStyleBackColor = true;
            this.checkBoxDisplayFullPackageInterface.CheckedChanged += new System.EventHandler(this.checkBoxDisplayFullPackageInterface_CheckedChanged);
            // 
            // checkBoxShowStatusToEndUser
            // 
            resources.ApplyResources(this.checkBoxShowStatusToEndUser, "checkBoxShowStatusToEndUser");
            this.checkBoxShowStatusToEndUser.Name = "checkBoxShowStatusToEndUser";
            this.checkBoxShowStatusToEndUser.UseVisualStyleBackColor = true;
            this.checkBoxShowStatusToEndUser.CheckedChanged += new System.EventHandler(this.checkBoxShowStatusToEndUser_CheckedChanged);
            // 
            // groupBoxFeedback
            // 
            this.groupBoxFeedback.Controls.Add(this.checkBoxDisplayFullPackageInterface);
            this.groupBoxFeedback.Controls.Add(this.checkBoxShowStatusToEndUser);
            resources.ApplyResources(this.groupBoxFeedback, "groupBoxFeedback");
            this.groupBoxFeedback.Name = "groupBoxFeedback";
            this.groupBoxFeedback.TabStop = false;
            // 
            // DistributionGeneralPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxSWDInstallOptions);
            this.Controls.Add(this.groupBoxLDAPOptions);
            this.Controls.Add(this.gbVirtualAppAndLDAP);
            this.Controls.Add(this.groupBoxDeferralLimits);
            this.Controls.Add(this.groupBoxFeedback);
            this.Name = "DistributionGeneralPanel";
            this.groupBoxSWDInstallOptions.ResumeLayout(false);
            this.groupBoxLDAPOptions.ResumeLayout(false);
            this.groupBoxLDAPOptions.PerformLayout();
            this.ldapsGroupBox.ResumeLayout(false);
            this.gbVirtualAppAndLDAP.ResumeLayout(false);
            this.gbVirtualAppAndLDAP.PerformLayout();
            this.groupBoxDeferralLimits.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numberTimesUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deployTimeUpDown)).EndInit();
            this.groupBoxFeedback.ResumeLayout(false);
            this.groupBoxFeedback.PerformLayout();
            this.ResumeLayout(false);
        }

        public override string TreeNodeName
        {
            get { return PatchResources2.TreeNode_DistributionSettings; }
        }

        /// <summary>
        /// Encodes the LDAPS radio group as the stored LDAPSSetting code: dynamic is 0 and always
        /// is 2. Never, or no button checked, gives 1. The switch in OnLoad decodes the same codes.
        /// </summary>
        private int LDAPSControlsSetting
        {
            get
            {
                if (this.dynamicUseRadioButton.Checked)
                    return 0;

                if (this.alwaysUseRadioButton.Checked)
                    return 2;

                return 1;
            }
        }

        public override bool OnLoad()
        {
            checkBoxDisplayFullPackageInterface.Checked = pm.agentBehavior.GetBool("showFullPackageUI");
            checkBoxShowStatusToEndUser.Checked = pm.agentBehavior.GetBool("showFinalStatus");

            RollingLog.Log("EnableLDAPGroup = "+ pm.agentBehavior.GetBool("EnableLDAPGroup"));
            RollingLog.Log("VirtualizedApplicationLocation = "+ pm.agentBehavior.GetValue("VirtualizedApplicationLocation"));
            this.EnableLDAPGroupcheckBox.Checked = pm.agentBehavior.GetBool("EnableLDAPGroup");
            this.EnableLdapCSACheckBox.Checked = pm.agentBehavior.GetBool("EnableLdapCSA");
            this.textBoxVirtualLocation.Text = pm.agentBehavior.GetValue("VirtualizedApplicationLocation");
            this.rbDeferTillLogon.Checked = pm.agentBehavior.GetBool("DeferTillLogon");
            // Falls back to true when the key is absent, matching the box's checked default in the
            // designer.
            this.checkBoxIgnorePendingReboot.Checked = pm.agentBehavior.GetBool("IgnorePendingReboot", true);
            // A missing key or any code other than 1 or 2 selects the dynamic option.
            switch (pm.agentBehavior.GetIntValue("LDAPSSetting", 0))
            {
                case 1:
                    neverUseRadioButton.Checked = true;
                    break;
                case 2:
                    alwaysUseRadioButton.Checked = true;
                    break;
                case 0:
                default:
                    dynamicUseRadioButton.Checked = true;
                    break;
            }

            // Picks the unit by whether the minutes divide evenly by 60. For example, 120 becomes
            // 2 with index 1, while 90 stays 90 with index 0. With DeferTillLogon checked, only
            // the unit is reset and the spinner keeps its current value.
            int nDmin = pm.agentBehavior.GetIntValue("DistDeferMinutes");

            if (this.rbDeferTillLogon.Checked)
                deployTimeUnitComboBox.SelectedIndex = 0;
            else
            {
                if (nDmin % 60 == 0)
                {
                    nDmin = nDmin / 60;
                    deployTimeUnitComboBox.SelectedIndex = 1;
                }
                else
                    deployTimeUnitComboBox.SelectedIndex = 0;


                try
                {
                    // Clamps to the range of the chosen unit, because setting the index can
                    // trigger SetDeployTimeUpDownRange. For example, 0 minutes gives 0 with index
                    // 1 and shows as 1, and 7200 minutes gives 120 and is capped at 60.
                    if (nDmin < deployTimeUpDown.Minimum)
                        nDmin = (int)deployTimeUpDown.Minimum;
                    else if (nDmin > deployTimeUpDown.Maximum)
                        nDmin = (int)deployTimeUpDown.Maximum;

                    deployTimeUpDown.Value = (decimal)nDmin;
                }
                catch
                {
                    // If the assignment still fails, the spinner falls back to its lower bound.
                    deployTimeUpDown.Value = deployTimeUpDown.Minimum;
                }
            }

            // A stored count of 0 or less unchecks the limit and leaves the count spinner as it
            // was. Changing Checked raises the handler that enables or disables the count
            // controls.
            int nMaxDefers = pm.agentBehavior.GetIntValue("DistMaxDefers");
            if (nMaxDefers > 0)
            {
                checkBoxLimitDeferrral.Checked = true;
                numberTimesUpDown.Value = (decimal)nMaxDefers;
            }
            else
            {
                checkBoxLimitDeferrral.Checked = false;
            }

            return true;
        }

        public void SaveSettings()
        {
            pm.agentBehavior.SetPair("showFullPackageUI", this.checkBoxDisplayFullPackageInterface.Checked);
            pm.agentBehavior.SetPair("showFinalStatus", this.checkBoxShowStatusToEndUser.Checked);
            pm.agentBehavior.SetPair("EnableLDAPGroup", this.EnableLDAPGroupcheckBox.Checked);
            pm.agentBehavior.SetPair("EnableLdapCSA", this.EnableLdapCSACheckBox.Checked);
            pm.agentBehavior.SetPair("VirtualizedApplicationLocation", this.textBoxVirtualLocation.Text);
            pm.agentBehavior.SetPair("DeferTillLogon", this.rbDeferTillLogon.Checked);
            pm.agentBehavior.SetPair("IgnorePendingReboot", this.checkBoxIgnorePendingReboot.Checked);
            pm.agentBehavior.SetPair("LDAPSSetting", this.LDAPSControlsSetting);

            // When deferral is not allowed, DistDeferMinutes and DistMaxDefers are left unchanged
            // in the store rather than cleared.
            if (this.DeferAllowed())
            {
                // Converts back to minutes. For example, 2 with unit index 1 is saved as 120.
                int nDmin = (int)deployTimeUpDown.Value;

                if (deployTimeUnitComboBox.SelectedIndex == 1)
                    nDmin *= 60;

                pm.agentBehavior.SetPair("DistDeferMinutes", nDmin);

                // DistMaxDefers holds the count when the limit box is checked and 0 when it is
                // unchecked. On load, a value of 0 or less reads as
                // unlimited.
                if (checkBoxLimitDeferrral.Checked)
                    pm.agentBehavior.SetPair("DistMaxDefers", (int)numberTimesUpDown.Value);
                else
                    pm.agentBehavior.SetPair("DistMaxDefers", 0);
            }
        }

        /// <summary>
        /// The count label and spinner need both deferral enabled and the limit box checked. The
        /// delay and unit controls need only deferral enabled.
        /// </summary>
        void SetDeferTimeControls(bool bEnable)
        {
            this.deployTimeUpDown.Enabled = bEnable;
            this.deployTimeUnitComboBox.Enabled = bEnable;
            this.checkBoxLimitDeferrral.Enabled = bEnable;
            this.numberTimesLabel.Enabled = bEnable && checkBoxLimitDeferrral.Checked;
            this.numberTimesUpDown.Enabled = bEnable && checkBoxLimitDeferrral.Checked;
        }

        public override void ShowPanel()
        {
            // Recomputed on every show, because the prompt panel's actions may have changed since
            // this panel was last visible.
            bool bDeferEnabled = DeferAllowed();

            SetDeferTimeControls(bDeferEnabled);

            if (bDeferEnabled)
                this.labelDeferralState.Text = PatchResources2.Note_DeferralEnabled;
            else
                this.labelDeferralState.Text = PatchResources2.Note_DeferralDisabled;

            // The base ShowPanel runs last, after the enabled states and the note text are in
            // place.
            base.ShowPanel();
        }

        public override string HelpUrl
        {
            get
            {
                // The panel name fills the format placeholder in the shared help URL template.
                string url = string.Format(PatchResources.HelpURL, "DistributionGeneralPanel");
                return url;
            }
        }

        /// <summary>
        /// Before each read, the prompt panel saves its current selection into agentBehavior, so
        /// the check sees unsaved edits and also writes them to the store. The match is a
        /// case-insensitive suffix test on "defer" or "cancel". The repair action is checked first,
        /// and a match there skips the download check.
        /// </summary>
        bool DeferAllowed()
        {
            pm._promptPanel.SaveBeforeRepairAction();
            string strTemp = pm.agentBehavior.GetValue("BeforeRepair").ToLower();
            if (strTemp.EndsWith("defer") || strTemp.EndsWith("cancel"))
            {
                return true;
            }

            pm._promptPanel.SaveBeforeDownloadAction();
            strTemp = pm.agentBehavior.GetValue("BeforeDownload").ToLower();
            if (strTemp.EndsWith("defer") || strTemp.EndsWith("cancel"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The value is adjusted before the bounds change, so it stays inside both the old and the
        /// new range and never falls outside the spinner's limits. The number is not converted
        /// between units. For example, 300 in minutes becomes 60 after switching to index 1.
        /// </summary>
        protected void SetDeployTimeUpDownRange()
        {
            if (deployTimeUnitComboBox.SelectedIndex == 0)
            {
                if (deployTimeUpDown.Value < 10)
                    deployTimeUpDown.Value = 10;

                deployTimeUpDown.Minimum = 10;
                deployTimeUpDown.Maximum = 3600;
            }
            else
            {
                if (deployTimeUpDown.Value > 60)
                    deployTimeUpDown.Value = 60;

                deployTimeUpDown.Minimum = 1;
                deployTimeUpDown.Maximum = 60;
            }
        }

        private void EnsureShowUIIsEnabled()
        {
            if (null != pm._complianceGeneralPanel || null != pm._generalPanel)
            {
                if (pm._promptPanel.comboBoxShowProgress.SelectedIndex < 1)
                {
                    pm._promptPanel.comboBoxShowProgress.SelectedIndex = 1;
                    StyledMessageBox.Show(PatchResources2.Message_ShowProgressWhenInstalling,
                                PatchResources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void checkBoxDisplayFullPackageInterface_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBoxShowStatusToEndUser_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The count controls stay disabled while the panel is read-only, whatever the box state.
        /// </summary>
        private void checkBoxLimitDeferrral_CheckedChanged(object sender, EventArgs e)
        {
            bool isEnable = !pm.ReadOnly && checkBoxLimitDeferrral.Checked;
            numberTimesLabel.Enabled = isEnable;
            numberTimesUpDown.Enabled = isEnable;
        }

        /// <summary>
        /// Opens the prompt panel, whose before-repair and before-download actions decide whether
        /// deferral is allowed here.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            pm.SelectPanel(pm._promptPanel);
        }

        /// <summary>
        /// Each unit change re-ranges the delay spinner to 10–3600 for index 0 or 1–60 otherwise.
        /// </summary>
        private void deployTimeUnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetDeployTimeUpDownRange();
        }
    }
}
