/*
 * Edits the 802.1x behavior settings: the enable flag, the quarantine addressing mode, the
 * remediation and backup servers, the quarantine timeout, the PEAP options and the menu options.
 * OnLoad copies values from pm.Behavior into the controls and into the _peap holder, fills the
 * remediation server combo from the RemediationServer table, and restricts the enable checkbox
 * according to _ltaKeyValue.Status. OnOkInternal writes the values back to pm.Behavior. When
 * 802.1x is unchecked it writes only the enable flag and EAP type, and it writes the PEAP keys
 * only for the Peap EAP type. Two dialogs feed the panel: one reloads the server list, the other
 * edits _peap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Remoting;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
    public class Lta8021xSupportPanel : OtherSecuritySettingsPanelBase
    {
        /// <summary>
        /// Assigned in OnLoad; every later member that uses it relies on that.
        /// </summary>
        OtherSecurityPanelManager pm;
        /// <summary>
        /// Holds the PEAP values between load, the PEAP dialog and save. No control shows them
        /// directly.
        /// </summary>
        PEAPSettings _peap = new PEAPSettings();
        /// <summary>
        /// Supplies the Status that gates the enable checkbox and the EAPType that decides whether
        /// the PEAP keys are saved.
        /// </summary>
        internal LtaKeyValue _ltaKeyValue = new LtaKeyValue();
        internal DatabaseHelper _dbhelper = new DatabaseHelper();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button buttonConfigurePeap;
        private System.Windows.Forms.Label labelConfigPeap;
        private System.Windows.Forms.GroupBox groupBoxQuarantine;
        private System.Windows.Forms.TextBox textBoxBackupServer;
        private System.Windows.Forms.Label labelBackupServer;
        private System.Windows.Forms.RadioButton rbUseDHCP;
        private System.Windows.Forms.RadioButton rbUseSelfAssignedRange;
        private System.Windows.Forms.Button buttonConfigureBackupServer;
        private System.Windows.Forms.Label labelRemediationServer;
        private ComboBox comboBoxRemediationServer;
        private CheckBox checkboxEnable8021x;
        private Label labelHour;
        private Label labelTimeOut;
        private NumericUpDown spinnerTimeout;
        private CheckBox checkBoxShowMenu;

        public Lta8021xSupportPanel():base()
        {
            InitializeComponent();
        }

        protected override string HelpPageString
        {
            get
            {
                return "OtherSecuritySettings_Lta8021xSupport";
            }
        }

        public override string TreeNodeName
        {
            get { return PatchResources2.OtherSecurityBehavior_CyviVia8021x; }
        }

        /// <summary>
        /// The checks run in order and the last match wins. Licensed with the RADIUS flag off gives
        /// Managed, and the RADIUS flag on gives Standalone whatever the licence.
        /// </summary>
        public LTA_802_1x_Status Lta8021xSupportStatus
        {
            get
            {
                LTA_802_1x_Status status = LTA_802_1x_Status.Disabled;

                if (GlobalBiz.SecurityManagerIsLicensed)
                {
                    status = LTA_802_1x_Status.Managed;
                }

                if (_dbhelper.EnableRadiusServer8021x)
                {
                    status = LTA_802_1x_Status.Standalone;
                }

                return status;
            }
        }

        public override bool OnLoad()
        {
            pm = (OtherSecurityPanelManager)PanelManager;

            checkboxEnable8021x.Checked = pm.Behavior.GetBool("8021x_Enable", false);

            // Update the 802.1x checkbox based on the current mode
            if (_ltaKeyValue.Status == LTA_802_1x_Status.Disabled)
            {
                // Disabled forces the box off and also disables and hides it. Managed forces it
                // off and disables it but keeps it visible. Either way OnOkInternal saves false
                // and returns early. Any other status keeps the stored value.
                checkboxEnable8021x.Checked = false;
                checkboxEnable8021x.Enabled = false;
                checkboxEnable8021x.Visible = false;
            }
            else if (_ltaKeyValue.Status == LTA_802_1x_Status.Managed)
            {
                checkboxEnable8021x.Checked = false;
                checkboxEnable8021x.Enabled = false;
            }

            // Both radio buttons sit in the same group box. Checking DHCP here clears the designer
            // default of the self-assigned option.
            rbUseDHCP.Checked = pm.Behavior.GetBool("8021x_UseDHCP", false);
            // This call may fill textBoxBackupServer from the database row whose name matches. The
            // next line then overwrites it with the stored value, so the stored backup server wins
            // on load.
            UpdateRemediationServerList(pm.Behavior.GetValue("8021x_RemediationServer"));
            textBoxBackupServer.Text = pm.Behavior.GetValue("8021x_BackupServer");
            // A missing key gives 48. NumericUpDown throws when a value falls outside its 4–720
            // range.
            spinnerTimeout.Value = pm.Behavior.GetIntValue("8021x_QuarantineTimeoutInHours", 48);

            _peap.ValidateServer = pm.Behavior.GetBool("8021x_Peap_ValidateServer", false);
            _peap.ConnectToServers = pm.Behavior.GetBool("8021x_Peap_ConnectToServers", false);
            _peap.ServerNames = pm.Behavior.GetValue("8021x_Peap_ServerNames");
            _peap.TrustedRootCertPath = pm.Behavior.GetValue("8021x_Peap_TrustedRootCertPath");
            // The file name is rebuilt from the stored path rather than read from the saved
            // 8021x_Peap_TrustedRootCertFilename key.
            _peap.TrustedRootCertFilename = Path.GetFileName(_peap.TrustedRootCertPath);
            _peap.TrustedRootCertFormattedName = pm.Behavior.GetValue("8021x_Peap_TrustedRootCertFormattedName");
            _peap.TrustedRootCertThumbPrint = pm.Behavior.GetValue("8021x_Peap_TrustedRootCertThumbPrint");
            _peap.NoPrompt = pm.Behavior.GetBool("8021x_Peap_NoPrompt", false);
            _peap.UseWinowAuthentication = pm.Behavior.GetBool("8021x_Peap_UseWindowsAuthentication", false);
            _peap.FastReconnectEnabled = pm.Behavior.GetBool("8021x_Peap_FastReconnectEnabled", false);

            checkBoxShowMenu.Checked = pm.Behavior.GetBool("8021x_ShowMenu", true);

            // These direct calls apply the enabled states even when loading left Checked
            // unchanged, which raises no event. The DHCP handler sets its controls from rbUseDHCP
            // alone, but they sit in groupBoxQuarantine, which the first handler disables when
            // 802.1x is off.
            checkboxEnable8021x_CheckedChanged(null, null);
            rbUseDHCP_CheckedChanged(null, null);

            return true;
        }

        /// <summary>
        /// Rebuilds the combo from the database every call and selects the entry whose name equals
        /// remediationServer, copying its backup server into the text box. With duplicate names the
        /// last match wins. With no match, index 0 is selected and the text box is left alone.
        /// Example: rows A and B with argument "B" give index 1 and B's backup server. An empty
        /// table leaves the combo empty with no selection.
        /// </summary>
        private void UpdateRemediationServerList(string remediationServer)
        {
            comboBoxRemediationServer.Items.Clear();

            System.Collections.ArrayList serverlist = GetRememdiationServerList();
            if (serverlist.Count == 0)
            {
                return;
            }

            int selectedIndex = 0;
            for (int i = 0; i < serverlist.Count; i++)
            {
                ServerInfo server = (ServerInfo)serverlist[i];

                comboBoxRemediationServer.Items.Add(server.serverName);

                if (server.serverName == remediationServer)
                {
                    textBoxBackupServer.Text = server.backupServer;
                    selectedIndex = i;
                }
            }

            comboBoxRemediationServer.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Both columns are trimmed, and a DBNull column becomes an empty string through
        /// Convert.ToString. Any exception is logged, and the rows read before the failure are
        /// returned, possibly none.
        /// </summary>
        public static System.Collections.ArrayList GetRememdiationServerList()
        {
            System.Collections.ArrayList retVal = new System.Collections.ArrayList();

            try
            {
                string strSQL = "select ServerName, BackupServer from RemediationServer";

                System.Data.DataTable t = ((CyviVia.ManagementSuite.Database.Database)DBCache.db).ExecuteDataTable(strSQL);

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    ServerInfo server = new ServerInfo();
                    server.serverName = Convert.ToString(t.Rows[i][0]).Trim();
                    server.backupServer = Convert.ToString(t.Rows[i][1]).Trim();
                    retVal.Add(server);
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("ERROR: Failed to get remediation server list: {0}", ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// The enable flag and EAP type are written on every save. The early return writes no other
        /// key when 802.1x is off.
        /// </summary>
        protected override bool OnOkInternal()
        {
            pm.Behavior.AddPair("8021x_Enable", checkboxEnable8021x.Checked);
            pm.Behavior.AddPair("8021x_EAPType", _ltaKeyValue.EAPType.ToString());
            
            if (checkboxEnable8021x.Checked == false)
            {
                return true;
            }

            pm.Behavior.AddPair("8021x_UseDHCP", rbUseDHCP.Checked);

            // The server keys are written only in DHCP mode. With the self-assigned range chosen
            // they are not touched.
            if (rbUseDHCP.Checked == true)
            {
                pm.Behavior.AddPair("8021x_RemediationServer", comboBoxRemediationServer.Text);
                pm.Behavior.AddPair("8021x_BackupServer", textBoxBackupServer.Text);
            }

            // The spinner holds a decimal, so it is rounded to an int before storing.
            pm.Behavior.AddPair("8021x_QuarantineTimeoutInHours", (int)Math.Round(spinnerTimeout.Value));

            // Matches the gate on buttonConfigurePeap. PEAP values are only written for the EAP
            // type whose dialog could have edited them.
            if (_ltaKeyValue.EAPType == LTA_802_1x_Type.Peap)
            {
                pm.Behavior.AddPair("8021x_Peap_ValidateServer", _peap.ValidateServer);
                pm.Behavior.AddPair("8021x_Peap_ConnectToServers", _peap.ConnectToServers);
                pm.Behavior.AddPair("8021x_Peap_ServerNames", _peap.ServerNames);
                pm.Behavior.AddPair("8021x_Peap_TrustedRootCertPath", _peap.TrustedRootCertPath);
                pm.Behavior.AddPair("8021x_Peap_TrustedRootCertFilename", _peap.TrustedRootCertFilename);
                pm.Behavior.AddPair("8021x_Peap_TrustedRootCertFormattedName", _peap.TrustedRootCertFormattedName);
                pm.Behavior.AddPair("8021x_Peap_TrustedRootCertThumbPrint", _peap.TrustedRootCertThumbPrint);
                pm.Behavior.AddPair("8021x_Peap_NoPrompt", _peap.NoPrompt);
                pm.Behavior.AddPair("8021x_Peap_UseWindowsAuthentication", _peap.UseWinowAuthentication);
                pm.Behavior.AddPair("8021x_Peap_FastReconnectEnabled", _peap.FastReconnectEnabled);
            }   

            pm.Behavior.AddPair("8021x_ShowMenu", checkBoxShowMenu.Checked);
            // Saves the localized menu texts from resources along with the settings, so they
            // follow the console's resource strings and not any user input.
            pm.Behavior.AddPair("8021x_LDProgramGroup", PatchResources.GetString("OtherSecurityBehavior_MenuItem_CyviVia8021x_CyviViaProgramGroup"));
            pm.Behavior.AddPair("8021x_RestartNic", PatchResources.GetString("OtherSecurityBehavior_MenuItem_CyviVia8021x_RestartNic"));
            pm.Behavior.AddPair("8021x_ComplianceScan", PatchResources.GetString("OtherSecurityBehavior_MenuItem_CyviVia8021x_ComplianceScan"));
           
            return true;	
        }

        protected override bool ValidateFields()
        {
            return true;
        }

        public override bool IsPanelActive()
        {
            return pm.Is8021xLicensed;
        }

        /// <summary>
        /// Every 802.1x control follows the enable checkbox. The DHCP-only server controls are
        /// handled separately in rbUseDHCP_CheckedChanged.
        /// </summary>
        private void checkboxEnable8021x_CheckedChanged(object sender, EventArgs e)
        {
            labelConfigPeap.Enabled = checkboxEnable8021x.Checked;
            // The PEAP dialog is reachable only when 802.1x is on and the EAP type is Peap.
            buttonConfigurePeap.Enabled = checkboxEnable8021x.Checked && _ltaKeyValue.EAPType == LTA_802_1x_Type.Peap;

            rbUseDHCP.Enabled = checkboxEnable8021x.Checked;
            groupBoxQuarantine.Enabled = checkboxEnable8021x.Checked;
            labelTimeOut.Enabled = checkboxEnable8021x.Checked;
            spinnerTimeout.Enabled = checkboxEnable8021x.Checked;
            labelHour.Enabled = checkboxEnable8021x.Checked;
            
            checkBoxShowMenu.Enabled = checkboxEnable8021x.Checked;
        }

        private void rbUseDHCP_CheckedChanged(object sender, EventArgs e)
        {
            labelRemediationServer.Enabled = rbUseDHCP.Checked;
            comboBoxRemediationServer.Enabled = rbUseDHCP.Checked;
            labelBackupServer.Enabled = rbUseDHCP.Checked;
            buttonConfigureBackupServer.Enabled = rbUseDHCP.Checked;
        }

        private void buttonConfigureBackupServer_Click(object sender, EventArgs e)
        {
            // Loads the remediation server form by assembly and type name, so this panel needs no
            // compile-time reference to it. If the unwrapped object is not a Form, nothing is
            // shown.
            ObjectHandle handle = Activator.CreateInstance(
                                                    @"CyviVia.ManagementSuite.ScanAndBlock.Winconsole", 
                                                    @"CyviVia.ManagementSuite.ScanAndBlock.Winconsole.Remediation8021xForm");
            Form remediationServerForm = handle.Unwrap() as Form;

            if (remediationServerForm != null)
            {
                if (remediationServerForm.ShowDialog() == DialogResult.OK)
                {
                    // Reloads the list after the dialog may have changed the table, keeping the
                    // current name. A null SelectedItem becomes "", which matches nothing, so
                    // index 0 is selected.
                    UpdateRemediationServerList(Convert.ToString(comboBoxRemediationServer.SelectedItem));
                }
            }
        }

        private void buttonConfigurePeap_Click(object sender, EventArgs e)
        {
            // The dialog receives _peap. Only OK copies its result back through Update, which also
            // rebuilds the certificate file name.
            Lta8021xPeapSettings form = new Lta8021xPeapSettings(_peap);
            form.StartPosition = FormStartPosition.CenterParent;  
            
            if (DialogResult.OK == form.ShowDialog())
            {
                _peap.Update(form.SelectedPEAPSettings);
            }
        }

        private void comboBoxRemediationServer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Fires only on a user's pick, so SelectedItem is set. Reloading refreshes the list
            // and copies that server's backup into the read-only text box, which is the only way
            // the user changes it.
            UpdateRemediationServerList(comboBoxRemediationServer.SelectedItem.ToString());
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Lta8021xSupportPanel));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelHour = new System.Windows.Forms.Label();
            this.spinnerTimeout = new System.Windows.Forms.NumericUpDown();
            this.labelTimeOut = new System.Windows.Forms.Label();
            this.checkboxEnable8021x = new System.Windows.Forms.CheckBox();
            this.textBoxBackupServer = new System.Windows.Forms.TextBox();
            this.labelBackupServer = new System.Windows.Forms.Label();
            this.rbUseDHCP = new System.Windows.Forms.RadioButton();
            this.rbUseSelfAssignedRange = new System.Windows.Forms.RadioButton();
            this.buttonConfigureBackupServer = new System.Windows.Forms.Button();
            this.labelRemediationServer = new System.Windows.Forms.Label();
            this.comboBoxRemediationServer = new System.Windows.Forms.ComboBox();
            this.buttonConfigurePeap = new System.Windows.Forms.Button();
            this.labelConfigPeap = new System.Windows.Forms.Label();
            this.groupBoxQuarantine = new System.Windows.Forms.GroupBox();
            this.checkBoxShowMenu = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinnerTimeout)).BeginInit();
            this.groupBoxQuarantine.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelHour
            // 
            resources.ApplyResources(this.labelHour, "labelHour");
            this.labelHour.Name = "labelHour";
            // 
            // spinnerTimeout
            // 
            resources.ApplyResources(this.spinnerTimeout, "spinnerTimeout");
            this.spinnerTimeout.Maximum = new decimal(new int[] {
            720,
            0,
            0,
            0});
            this.spinnerTimeout.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.spinnerTimeout.Name = "spinnerTimeout";
            this.spinnerTimeout.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // labelTimeOut
            // 
            resources.ApplyResources(this.labelTimeOut, "labelTimeOut");
            this.labelTimeOut.Name = "labelTimeOut";
            // 
            // checkboxEnable8021x
            // 
            resources.ApplyResources(this.checkboxEnable8021x, "checkboxEnable8021x");
            this.checkboxEnable8021x.Name = "checkboxEnable8021x";
            this.checkboxEnable8021x.UseVisualStyleBackColor = true;
            this.checkboxEnable8021x.CheckedChanged += new System.EventHandler(this.checkboxEnable8021x_CheckedChanged);
            // 
            // textBoxBackupServer
            // 
            resources.ApplyResources(this.textBoxBackupServer, "textBoxBackupServer");
            this.textBoxBackupServer.Name = "textBoxBackupServer";
            this.textBoxBackupServer.ReadOnly = true;
            this.textBoxBackupServer.TabStop = false;
            // 
            // labelBackupServer
            // 
            resources.ApplyResources(this.labelBackupServer, "labelBackupServer");
            this.labelBackupServer.Name = "labelBackupServer";
            // 
            // rbUseDHCP
            // 
            resources.ApplyResources(this.rbUseDHCP, "rbUseDHCP");
            this.rbUseDHCP.Name = "rbUseDHCP";
            this.rbUseDHCP.UseVisualStyleBackColor = true;
            this.rbUseDHCP.CheckedChanged += new System.EventHandler(this.rbUseDHCP_CheckedChanged);
            // 
            // rbUseSelfAssignedRange
            // 
            resources.ApplyResources(this.rbUseSelfAssignedRange, "rbUseSelfAssignedRange");
            this.rbUseSelfAssignedRange.Checked = true;
            this.rbUseSelfAssignedRange.Name = "rbUseSelfAssignedRange";
            this.rbUseSelfAssignedRange.TabStop = true;
            this.rbUseSelfAssignedRange.UseVisualStyleBackColor = true;
            // 
            // buttonConfigureBackupServer
            // 
            resources.ApplyResources(this.buttonConfigureBackupServer, "buttonConfigureBackupServer");
            this.buttonConfigureBackupServer.Name = "buttonConfigureBackupServer";
            this.buttonConfigureBackupServer.UseVisualStyleBackColor = true;
            this.buttonConfigureBackupServer.Click += new System.EventHandler(this.buttonConfigureBackupServer_Click);
            // 
            // labelRemediationServer
            // 
            resources.ApplyResources(this.labelRemediationServer, "labelRemediationServer");
            this.labelRemediationServer.Name = "labelRemediationServer";
            // 
            // comboBoxRemediationServer
            // 
            this.comboBoxRemediationServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRemediationServer.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxRemediationServer, "comboBoxRemediationServer");
            this.comboBoxRemediationServer.Name = "comboBoxRemediationServer";
            this.comboBoxRemediationServer.SelectionChangeCommitted += new System.EventHandler(this.comboBoxRemediationServer_SelectionChangeCommitted);
            // 
            // buttonConfigurePeap
            // 
            resources.ApplyResources(this.buttonConfigurePeap, "buttonConfigurePeap");
            this.buttonConfigurePeap.Name = "buttonConfigurePeap";
            this.buttonConfigurePeap.UseVisualStyleBackColor = true;
            this.buttonConfigurePeap.Click += new System.EventHandler(this.buttonConfigurePeap_Click);
            // 
            // labelConfigPeap
            // 
            resources.ApplyResources(this.labelConfigPeap, "labelConfigPeap");
            this.labelConfigPeap.Name = "labelConfigPeap";
            // 
            // groupBoxQuarantine
            // 
            this.groupBoxQuarantine.Controls.Add(this.textBoxBackupServer);
            this.groupBoxQuarantine.Controls.Add(this.labelBackupServer);
            this.groupBoxQuarantine.Controls.Add(this.rbUseDHCP);
            this.groupBoxQuarantine.Controls.Add(this.rbUseSelfAssignedRange);
            this.groupBoxQuarantine.Controls.Add(this.buttonConfigureBackupServer);
            this.groupBoxQuarantine.Controls.Add(this.labelRemediationServer);
            this.groupBoxQuarantine.Controls.Add(this.comboBoxRemediationServer);
            resources.ApplyResources(this.groupBoxQuarantine, "groupBoxQuarantine");
            this.groupBoxQuarantine.Name = "groupBoxQuarantine";
            this.groupBoxQuarantine.TabStop = false;
            // 
            // checkBoxShowMenu
            // 
            this.checkBoxShowMenu.Checked = true;
            this.checkBoxShowMenu.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxShowMenu, "checkBoxShowMenu");
            this.checkBoxShowMenu.Name = "checkBoxShowMenu";
            // 
            // Lta8021xSupportPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxShowMenu);
            this.Controls.Add(this.buttonConfigurePeap);
            this.Controls.Add(this.labelConfigPeap);
            this.Controls.Add(this.groupBoxQuarantine);
            this.Controls.Add(this.checkboxEnable8021x);
            this.Controls.Add(this.labelHour);
            this.Controls.Add(this.labelTimeOut);
            this.Controls.Add(this.spinnerTimeout);
            this.Name = "Lta8021xSupportPanel";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinnerTimeout)).EndInit();
            this.groupBoxQuarantine.ResumeLayout(false);
            this.groupBoxQuarantine.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
