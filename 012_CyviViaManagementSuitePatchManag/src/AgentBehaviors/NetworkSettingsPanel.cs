/*
 * Edits the network download settings: WAN and LAN bandwidth, which sources to try (peer,
 * preferred server, source), multicast with a delay, and detailed task status. OnLoad reads the
 * keys from pm.agentBehavior into the controls, and SaveSettings writes them into the
 * AgentBehavior it is given. Every download checkbox handler calls DownloadCheckBoxHandler, which
 * keeps at least one source checked. The multicast delay is stored as a single integer but shown
 * as a number plus a unit: index 1 of the combo means the number is multiplied by 60. The delay
 * inputs are enabled only while multicast is checked and pm is not read-only.
 */
namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite;
    using CyviVia.ManagementSuite.Base;
    using CyviVia.ManagementSuite.Data;
    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchManagement;
    using CyviVia.ManagementSuite.SoftwareDistribution.Business;
    using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;

    public class NetworkSettingsPanel : AgentBehaviorBasePanel
    {
        private ToolTip toolTip1;
        private IContainer components;
        private GroupBox groupBoxPreferredServerPeerDownload;
        public CheckBox checkBoxAllowSource;
        public CheckBox checkBoxAttempPreferredServer;
        public CheckBox checkBoxAttemptPeer;
        private CyviVia.WinForms.Control.BandwidthUsageControlLib.BandwidthSlider bandwidthSliderWAN;
        private GroupBox groupBoxWAN;
        private GroupBox groupBoxLAN;
        private CyviVia.WinForms.Control.BandwidthUsageControlLib.BandwidthSlider bandwidthSliderLAN;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.CheckBox checkBoxUseMulticast;
        private System.Windows.Forms.ComboBox delayUnitsComboBox;
        public NumericUpDown delaySpinner;
        private GroupBox gbTaskOptions;
        private CheckBox cbSendDetailedTaskStatus;
        private System.Windows.Forms.Label labelAutCloseTimeout;

        public NetworkSettingsPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkSettingsPanel));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxPreferredServerPeerDownload = new System.Windows.Forms.GroupBox();
            this.delayUnitsComboBox = new System.Windows.Forms.ComboBox();
            this.delaySpinner = new System.Windows.Forms.NumericUpDown();
            this.labelAutCloseTimeout = new System.Windows.Forms.Label();
            this.checkBoxUseMulticast = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxAllowSource = new System.Windows.Forms.CheckBox();
            this.checkBoxAttempPreferredServer = new System.Windows.Forms.CheckBox();
            this.checkBoxAttemptPeer = new System.Windows.Forms.CheckBox();
            this.bandwidthSliderWAN = new CyviVia.WinForms.Control.BandwidthUsageControlLib.BandwidthSlider();
            this.groupBoxWAN = new System.Windows.Forms.GroupBox();
            this.groupBoxLAN = new System.Windows.Forms.GroupBox();
            this.bandwidthSliderLAN = new CyviVia.WinForms.Control.BandwidthUsageControlLib.BandwidthSlider();
            this.label1 = new System.Windows.Forms.Label();
            this.gbTaskOptions = new System.Windows.Forms.GroupBox();
            this.cbSendDetailedTaskStatus = new System.Windows.Forms.CheckBox();
            this.groupBoxPreferredServerPeerDownload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.delaySpinner)).BeginInit();
            this.groupBoxWAN.SuspendLayout();
            this.groupBoxLAN.SuspendLayout();
            this.gbTaskOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPreferredServerPeerDownload
            // 
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.delayUnitsComboBox);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.delaySpinner);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.labelAutCloseTimeout);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.checkBoxUseMulticast);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.label5);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.label4);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.label3);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.checkBoxAllowSource);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.checkBoxAttempPreferredServer);
            this.groupBoxPreferredServerPeerDownload.Controls.Add(this.checkBoxAttemptPeer);
            resources.ApplyResources(this.groupBoxPreferredServerPeerDownload, "groupBoxPreferredServerPeerDownload");
            this.groupBoxPreferredServerPeerDownload.Name = "groupBoxPreferredServerPeerDownload";
            this.groupBoxPreferredServerPeerDownload.TabStop = false;
            // 
            // delayUnitsComboBox
            // 
            this.delayUnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.delayUnitsComboBox, "delayUnitsComboBox");
            this.delayUnitsComboBox.Items.AddRange(new object[] {
            resources.GetString("delayUnitsComboBox.Items"),
            resources.GetString("delayUnitsComboBox.Items1")});
            this.delayUnitsComboBox.Name = "delayUnitsComboBox";
            // 
            // delaySpinner
            // 
            resources.ApplyResources(this.delaySpinner, "delaySpinner");
            this.delaySpinner.Maximum = new decimal(new int[] {
            10080,
            0,
            0,
            0});
            this.delaySpinner.Name = "delaySpinner";
            this.delaySpinner.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelAutCloseTimeout
            // 
            resources.ApplyResources(this.labelAutCloseTimeout, "labelAutCloseTimeout");
            this.labelAutCloseTimeout.Name = "labelAutCloseTimeout";
            // 
            // checkBoxUseMulticast
            // 
            resources.ApplyResources(this.checkBoxUseMulticast, "checkBoxUseMulticast");
            this.checkBoxUseMulticast.Name = "checkBoxUseMulticast";
            this.checkBoxUseMulticast.UseVisualStyleBackColor = true;
            this.checkBoxUseMulticast.CheckedChanged += new System.EventHandler(this.checkBoxUseMulticast_CheckedChanged);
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
            // checkBoxAllowSource
            // 
            resources.ApplyResources(this.checkBoxAllowSource, "checkBoxAllowSource");
            this.checkBoxAllowSource.Name = "checkBoxAllowSource";
            this.checkBoxAllowSource.UseVisualStyleBackColor = true;
            this.checkBoxAllowSource.CheckedChanged += new System.EventHandler(this.checkBoxAllowSource_CheckedChanged);
            // 
            // checkBoxAttempPreferredServer
            // 
            resources.ApplyResources(this.checkBoxAttempPreferredServer, "checkBoxAttempPreferredServer");
            this.checkBoxAttempPreferredServer.Name = "checkBoxAttempPreferredServer";
            this.checkBoxAttempPreferredServer.UseVisualStyleBackColor = true;
            this.checkBoxAttempPreferredServer.CheckedChanged += new System.EventHandler(this.checkBoxAttempPrefferedServer_CheckedChanged);
            // 
            // checkBoxAttemptPeer
            // 
            resources.ApplyResources(this.checkBoxAttemptPeer, "checkBoxAttemptPeer");
            this.checkBoxAttemptPeer.Name = "checkBoxAttemptPeer";
            this.checkBoxAttemptPeer.UseVisualStyleBackColor = true;
            this.checkBoxAttemptPeer.CheckedChanged += new System.EventHandler(this.checkBoxAttemptPeer_CheckedChanged);
            // 
            // bandwidthSliderWAN
            // 
            resources.ApplyResources(this.bandwidthSliderWAN, "bandwidthSliderWAN");
            this.bandwidthSliderWAN.Name = "bandwidthSliderWAN";
            this.bandwidthSliderWAN.Value = 1;
            // 
            // groupBoxWAN
            // 
            this.groupBoxWAN.Controls.Add(this.bandwidthSliderWAN);
            resources.ApplyResources(this.groupBoxWAN, "groupBoxWAN");
            this.groupBoxWAN.Name = "groupBoxWAN";
            this.groupBoxWAN.TabStop = false;
            // 
            // groupBoxLAN
            // 
            this.groupBoxLAN.Controls.Add(this.bandwidthSliderLAN);
            resources.ApplyResources(this.groupBoxLAN, "groupBoxLAN");
            this.groupBoxLAN.Name = "groupBoxLAN";
            this.groupBoxLAN.TabStop = false;
            // 
            // bandwidthSliderLAN
            // 
            resources.ApplyResources(this.bandwidthSliderLAN, "bandwidthSliderLAN");
            this.bandwidthSliderLAN.Name = "bandwidthSliderLAN";
            this.bandwidthSliderLAN.Value = 1;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbTaskOptions
            // 
            this.gbTaskOptions.Controls.Add(this.cbSendDetailedTaskStatus);
            resources.ApplyResources(this.gbTaskOptions, "gbTaskOptions");
            this.gbTaskOptions.Name = "gbTaskOptions";
            this.gbTaskOptions.TabStop = false;
            // 
            // cbSendDetailedTaskStatus
            // 
            resources.ApplyResources(this.cbSendDetailedTaskStatus, "cbSendDetailedTaskStatus");
            this.cbSendDetailedTaskStatus.Name = "cbSendDetailedTaskStatus";
            this.cbSendDetailedTaskStatus.UseVisualStyleBackColor = true;
            // 
            // NetworkSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.gbTaskOptions);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBoxLAN);
            this.Controls.Add(this.groupBoxWAN);
            this.Controls.Add(this.groupBoxPreferredServerPeerDownload);
            this.Name = "NetworkSettingsPanel";
            this.groupBoxPreferredServerPeerDownload.ResumeLayout(false);
            this.groupBoxPreferredServerPeerDownload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.delaySpinner)).EndInit();
            this.groupBoxWAN.ResumeLayout(false);
            this.groupBoxLAN.ResumeLayout(false);
            this.gbTaskOptions.ResumeLayout(false);
            this.gbTaskOptions.PerformLayout();
            this.ResumeLayout(false);
        }

        #region AgentBehaviorBasePanel implementation
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("AgentBehavior.NetworkNodeName"); }
        }
        #endregion
        /// <summary>
        /// Wraps the checkbox so load and save read and write the flag in one place.
        /// </summary>
        private bool SendDetailedTaskStatus {
            get { return cbSendDetailedTaskStatus.Checked; }
            set { cbSendDetailedTaskStatus.Checked = value;}
        }
        #region AgentBehaviorBasePanel interface
        public override bool OnLoad()
        {
            // 50 and 75 are passed as defaults for when the keys are absent.
            bandwidthSliderWAN.Value = ((EAgentBehavior)pm.agentBehavior).GetIntValue("SadBandwidth", 50);
            bandwidthSliderLAN.Value = ((EAgentBehavior)pm.agentBehavior).GetIntValue("PeerBandwidth", 75);

            // Stored as the negative "nopeer", so the checkbox shows its inverse.
            checkBoxAttemptPeer.Checked = !((EAgentBehavior)pm.agentBehavior).GetBool("nopeer", false);
            // A saved peerdownload of true clears this box even when noredir is false, which
            // matches SaveSettings, where peerdownload is true only when this box and allow-source
            // are both unchecked.
            checkBoxAttempPreferredServer.Checked = !((EAgentBehavior)pm.agentBehavior).GetBool("noredir", false) && !((EAgentBehavior)pm.agentBehavior).GetBool("peerdownload", false);
            checkBoxAllowSource.Checked = !((EAgentBehavior)pm.agentBehavior).GetBool("nosource", false) && !((EAgentBehavior)pm.agentBehavior).GetBool("peerdownload", false);
            checkBoxUseMulticast.Checked = ((EAgentBehavior)pm.agentBehavior).GetBool("UseMulticast");
            SendDetailedTaskStatus = ((EAgentBehavior) pm.agentBehavior).GetBool("sendtaskstatus", true);
            try
            {
                int val = ((EAgentBehavior)pm.agentBehavior).GetIntValue("MulticastDelay", 60);
                // A positive multiple of 60 is shown in the larger unit: 120 gives index 1 and a
                // spinner value of 2, while 90 or 0 stay at index 0 with the raw value.
                if (val > 0 && (val % 60) == 0)
                {
                    delayUnitsComboBox.SelectedIndex = 1;
                    val /= 60;
                }
                else
                    delayUnitsComboBox.SelectedIndex = 0;
                // A value above the spinner's maximum of 10080 makes this assignment throw; the
                // empty catch then leaves the spinner at its previous value, although the unit
                // index has already been set.
                delaySpinner.Value = val;
            }
            catch { }

            //ensure the input fields get set correctly
            checkBoxUseMulticast_CheckedChanged(null, null);
            return true;
        }

        public void SaveSettings(AgentBehavior _ab)
        {
            ((EAgentBehavior)_ab).AddPair("SadBandwidth", bandwidthSliderWAN.Value.ToString());
            ((EAgentBehavior)_ab).AddPair("PeerBandwidth", bandwidthSliderLAN.Value.ToString());
            ((EAgentBehavior)_ab).AddPair("nopeer", !checkBoxAttemptPeer.Checked);
            // True only when peer is the sole source; for example, peer on with server and source
            // off saves peerdownload true, noredir true and nosource true.
            bool peerDownloadOnly = checkBoxAttemptPeer.Checked && !checkBoxAttempPreferredServer.Checked && !checkBoxAllowSource.Checked;
            ((EAgentBehavior)_ab).AddPair("peerdownload", peerDownloadOnly);
            ((EAgentBehavior)_ab).AddPair("noredir", !checkBoxAttempPreferredServer.Checked);
            ((EAgentBehavior)_ab).AddPair("nosource", !checkBoxAllowSource.Checked);
            ((EAgentBehavior)_ab).AddPair("UseMulticast", checkBoxUseMulticast.Checked);
            ((EAgentBehavior)_ab).AddPair("sendtaskstatus", SendDetailedTaskStatus);
            // The delay is written only while multicast is checked.
            if (checkBoxUseMulticast.Checked)
            {
                int multicastDelay = (int)delaySpinner.Value;
                // Converts back to the stored unit: a spinner value of 2 with index 1 saves 120.
                if (delayUnitsComboBox.SelectedIndex == 1)
                    multicastDelay *= 60;
                ((EAgentBehavior)_ab).AddPair("MulticastDelay", multicastDelay);
            }
        }
        #endregion

        private void checkBoxAttemptPeer_CheckedChanged(object sender, EventArgs e)
        {
            DownloadCheckBoxHandler();
        }

        private void checkBoxAttempPrefferedServer_CheckedChanged(object sender, EventArgs e)
        {
            DownloadCheckBoxHandler();
        }
        private void checkBoxAllowSource_CheckedChanged(object sender, EventArgs e)
        {
            DownloadCheckBoxHandler();
        }

        /// <summary>
        /// If the user clears the last checked source, peer is checked again. That assignment
        /// raises CheckedChanged and re-enters this method, but the condition is then false, so the
        /// recursion stops after one call.
        /// </summary>
        private void DownloadCheckBoxHandler()
        {
            if (!checkBoxAttemptPeer.Checked &&
                !checkBoxAttempPreferredServer.Checked &&
                !checkBoxAllowSource.Checked)
            {
                checkBoxAttemptPeer.Checked = true;
            }
        }

        private void label3_Click(object sender, EventArgs e)
        {
            if (checkBoxAllowSource.Enabled)
                checkBoxAllowSource.Checked = !checkBoxAllowSource.Checked;
        }

        /// <summary>
        /// The sender and args are not read, so OnLoad can call this with nulls to sync the delay
        /// inputs after loading.
        /// </summary>
        private void checkBoxUseMulticast_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = !pm.ReadOnly && checkBoxUseMulticast.Checked;
            labelAutCloseTimeout.Enabled = enabled;
            delaySpinner.Enabled = enabled;
            delayUnitsComboBox.Enabled = enabled;
        }
    }
}
