namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using CyviVia.ManagementSuite.Validation;
    using CyviVia.ManagementSuite.Database;
    
	public class GeneralSettingsPanel : PanelObject
    {
        private System.Windows.Forms.Label DefaultSettingText;
        private System.Windows.Forms.CheckBox checkBoxDefault;
        private System.Windows.Forms.TextBox labelID;
        private System.Windows.Forms.Label labelIDTitle;
        private bool _originalMakeDefault;
        private IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label labelPictureDefaultSetting;
        private GroupBox groupBoxMode;
        private System.Windows.Forms.CheckBox checkBoxEnableFirewall;
        private ConfigurationName configurationName;
        private SecurityModeControl FirewallMode;
        private GroupBox groupBoxFileSharing;
        private System.Windows.Forms.CheckBox checkBoxAllowFileSharingUntrusted;
        private System.Windows.Forms.CheckBox checkBoxAllowFileSharingTrusted;
        private CyviViaFirewallManager pm;

        public bool OriginalMakeDefault
        {
            get { return _originalMakeDefault; }
        }

		public GeneralSettingsPanel()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingsPanel));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.DefaultSettingText = new System.Windows.Forms.Label();
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.labelID = new System.Windows.Forms.TextBox();
            this.labelIDTitle = new System.Windows.Forms.Label();
            this.labelPictureDefaultSetting = new System.Windows.Forms.Label();
            this.groupBoxMode = new System.Windows.Forms.GroupBox();
            this.checkBoxEnableFirewall = new System.Windows.Forms.CheckBox();
            this.groupBoxFileSharing = new System.Windows.Forms.GroupBox();
            this.checkBoxAllowFileSharingUntrusted = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowFileSharingTrusted = new System.Windows.Forms.CheckBox();
            this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
            this.FirewallMode = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.SecurityModeControl();
            this.groupBoxMode.SuspendLayout();
            this.groupBoxFileSharing.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "");
            // 
            // DefaultSettingText
            // 
            resources.ApplyResources(this.DefaultSettingText, "DefaultSettingText");
            this.DefaultSettingText.Name = "DefaultSettingText";
            // 
            // checkBoxDefault
            // 
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";

            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            this.labelID.ReadOnly = true;
            // 
            // labelIDTitle
            // 
            resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
            this.labelIDTitle.Name = "labelIDTitle";
            // 
            // labelPictureDefaultSetting
            // 
            resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
            this.labelPictureDefaultSetting.ImageList = this.imageList1;
            this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
            // 
            // groupBoxMode
            // 
            this.groupBoxMode.Controls.Add(this.FirewallMode);
            resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
            this.groupBoxMode.Name = "groupBoxMode";
            this.groupBoxMode.TabStop = false;
            // 
            // checkBoxEnableFirewall
            // 
            resources.ApplyResources(this.checkBoxEnableFirewall, "checkBoxEnableFirewall");
            this.checkBoxEnableFirewall.Name = "checkBoxEnableFirewall";
            this.checkBoxEnableFirewall.UseVisualStyleBackColor = true;
            this.checkBoxEnableFirewall.CheckedChanged += new System.EventHandler(this.checkBoxEnableFirewall_CheckedChanged);
            this.checkBoxEnableFirewall.Visible = false; //not used, now always enabled.
            // 
            // groupBoxFileSharing
            // 
            this.groupBoxFileSharing.Controls.Add(this.checkBoxAllowFileSharingUntrusted);
            this.groupBoxFileSharing.Controls.Add(this.checkBoxAllowFileSharingTrusted);
            resources.ApplyResources(this.groupBoxFileSharing, "groupBoxFileSharing");
            this.groupBoxFileSharing.Name = "groupBoxFileSharing";
            this.groupBoxFileSharing.TabStop = false;
            // 
            // checkBoxAllowFileSharingUntrusted
            // 
            resources.ApplyResources(this.checkBoxAllowFileSharingUntrusted, "checkBoxAllowFileSharingUntrusted");
            this.checkBoxAllowFileSharingUntrusted.Name = "checkBoxAllowFileSharingUntrusted";
            this.checkBoxAllowFileSharingUntrusted.UseVisualStyleBackColor = true;
            // 
            // checkBoxAllowFileSharingTrusted
            // 
            resources.ApplyResources(this.checkBoxAllowFileSharingTrusted, "checkBoxAllowFileSharingTrusted");
            this.checkBoxAllowFileSharingTrusted.Name = "checkBoxAllowFileSharingTrusted";
            this.checkBoxAllowFileSharingTrusted.UseVisualStyleBackColor = true;
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // FirewallMode
            // 
            this.FirewallMode.AutoLearnDays = 3;
            this.FirewallMode.AutoLogDays = 3;
            resources.ApplyResources(this.FirewallMode, "FirewallMode");
            this.FirewallMode.Name = "FirewallMode";
            this.FirewallMode.SelectedMode = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Logging;
            this.FirewallMode.UseAutoLearnDays = false;
            this.FirewallMode.UseAutoLogDays = false;
            // 
            // GeneralSettingsPanel
            // 
            this.Controls.Add(this.groupBoxFileSharing);
            this.Controls.Add(this.configurationName);
            this.Controls.Add(this.checkBoxEnableFirewall);
            this.Controls.Add(this.groupBoxMode);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.DefaultSettingText);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Name = "GeneralSettingsPanel";
            resources.ApplyResources(this, "$this");
            this.groupBoxMode.ResumeLayout(false);
            this.groupBoxFileSharing.ResumeLayout(false);
            this.groupBoxFileSharing.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        public override string TreeNodeName
        {
            get
            {
                return (PatchResources.GetString("CyviViaFirewallPanels.GeneralSettings"));
            }
        }

        public override bool OnLoad()
        {
            pm = (CyviViaFirewallManager)this.PanelManager;
            configurationName.AgentBehavior = pm.agentBehavior;

            LoadSettings();

            //To enable or disable everything else.
            checkBoxEnableFirewall_CheckedChanged(null, null);

            return true;
        }

        public void LoadSettings()
        {
            if (pm.agentBehavior.ID > 0)
                labelID.Text = pm.agentBehavior.Guid;
            else
            {
                labelID.Hide();
                labelIDTitle.Hide();
            }

            if (pm.agentBehavior.Default)
            {
                _originalMakeDefault = true;
                checkBoxDefault.Checked = true;
                checkBoxDefault.Visible = false;
                labelPictureDefaultSetting.Visible = true;
                DefaultSettingText.Visible = true;
            }
            else
            {
                checkBoxDefault.Checked = false;
                checkBoxDefault.Visible = true;
                labelPictureDefaultSetting.Visible = false;
                DefaultSettingText.Visible = false;
            }

            checkBoxEnableFirewall.Checked = pm.agentBehavior.EnableCyviViaFirewall;
            FirewallMode.SelectedMode = pm.agentBehavior.FirewallMode;
            FirewallMode.UseAutoLearnDays = pm.agentBehavior.UseAutoLearnDays;
            FirewallMode.AutoLearnDays = pm.agentBehavior.AutoLearnDays;
            FirewallMode.UseAutoLogDays = pm.agentBehavior.UseAutoLogDays;
            FirewallMode.AutoLogDays = pm.agentBehavior.AutoLogDays;

            checkBoxAllowFileSharingTrusted.Checked = pm.agentBehavior.AllowFileSharingTrusted;
            checkBoxAllowFileSharingUntrusted.Checked = pm.agentBehavior.AllowFileSharingUntrusted;
        }

        public bool ValidateInput()
        {
            string msg = "";
            return configurationName.ValidateName(out msg);
        }

        public void SaveSettings()
        {
            pm.agentBehavior.EnableCyviViaFirewall = checkBoxEnableFirewall.Checked;

            pm.agentBehavior.AllowFileSharingTrusted = checkBoxAllowFileSharingTrusted.Checked;
            pm.agentBehavior.AllowFileSharingUntrusted = checkBoxAllowFileSharingUntrusted.Checked;
            
            pm.agentBehavior.FirewallMode = FirewallMode.SelectedMode;
            pm.agentBehavior.UseAutoLearnDays = FirewallMode.UseAutoLearnDays;
            pm.agentBehavior.AutoLearnDays = FirewallMode.AutoLearnDays;
            pm.agentBehavior.UseAutoLogDays = FirewallMode.UseAutoLogDays;
            pm.agentBehavior.AutoLogDays = FirewallMode.AutoLogDays;
        }

        public override HelpIDs HelpID
        {
            get
            {
                return CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.OmniGeneralSettings;
            }
        }

        internal bool MakeDefault
        {
            get
            {
                return (_originalMakeDefault || checkBoxDefault.Checked);
            }
        }

        private void checkBoxEnableFirewall_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxMode.Enabled = checkBoxEnableFirewall.Checked;
        }

    }
}
