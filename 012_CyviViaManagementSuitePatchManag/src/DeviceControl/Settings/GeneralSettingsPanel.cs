/*
 * Shows and edits the general settings of a device control configuration. OnLoad has to run first:
 * it takes the panel manager, hands that manager's agent behavior to the name control and calls
 * LoadSettings. LoadSettings, SaveSettings and MakeDefault all read the behavior through the pm
 * field that OnLoad sets. SaveSettings writes back only the enable-device-control flag,
 * ValidateInput goes through the name control, and callers read the default choice through
 * MakeDefault.
 */
namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using CyviVia.ManagementSuite.Data;
	using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using WC = CyviVia.ManagementSuite.WinConsole;


	/// <summary>
	/// General settings page of a device control configuration.
	/// </summary>

	public class GeneralSettingsPanel : PanelObjectInterface.PanelObject
	{
        private System.Windows.Forms.Label DefaultSettingText;
		private System.Windows.Forms.CheckBox	checkBoxDefault;
		private System.Windows.Forms.TextBox	labelID;
        private System.Windows.Forms.Label labelIDTitle;
        /// <summary>
        /// LoadSettings sets this to true when the loaded behavior is already the default, and
        /// nothing here sets it back to false.
        /// </summary>
        private bool _originalMakeDefault;
		private System.ComponentModel.IContainer components;
        private ImageList imageList1;
        private Label labelPictureDefaultSetting;
        private CheckBox checkBoxEnableDeviceControl;
        private ConfigurationName configurationName;
        private DeviceControlSettingsPanelManager pm;
        
        public bool OriginalMakeDefault
        {
            get 
            {
                return _originalMakeDefault;
            }
        }

		public GeneralSettingsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		// NOTE: The following procedure is required by the Windows Form Designer.
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingsPanel));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.DefaultSettingText = new System.Windows.Forms.Label();
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.labelID = new System.Windows.Forms.TextBox();
            this.labelIDTitle = new System.Windows.Forms.Label();
            this.labelPictureDefaultSetting = new System.Windows.Forms.Label();
            this.checkBoxEnableDeviceControl = new System.Windows.Forms.CheckBox();
            this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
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
            // checkBoxEnableDeviceControl
            // 
            resources.ApplyResources(this.checkBoxEnableDeviceControl, "checkBoxEnableDeviceControl");
            this.checkBoxEnableDeviceControl.Name = "checkBoxEnableDeviceControl";
            this.checkBoxEnableDeviceControl.UseVisualStyleBackColor = true;
            this.checkBoxEnableDeviceControl.Visible = false;
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // GeneralSettingsPanel
            // 
            this.Controls.Add(this.configurationName);
            this.Controls.Add(this.checkBoxEnableDeviceControl);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.DefaultSettingText);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Name = "GeneralSettingsPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("DeviceControlPanels.GeneralSettings");
            }
        }

        public override bool OnLoad()
        {
            // This must run before LoadSettings because LoadSettings reads pm; the cast throws if
            // the panel manager is of another type.
            pm = (DeviceControlSettingsPanelManager)this.PanelManager;
            configurationName.AgentBehavior = pm.agentBehavior;

            this.LoadSettings();
            return true;
        }

		public void LoadSettings()
		{
			// The Guid is shown only when the ID is above zero; at zero or below, the ID box and
			// its title are hidden instead.
			if (pm.agentBehavior.ID > 0)
			{
				labelID.Text = pm.agentBehavior.Guid;
			}
			else
			{
				labelID.Hide();
				labelIDTitle.Hide();
			}

			// For a behavior that is already the default, the checkbox stays checked but hidden,
			// so it can't be unticked, and the picture and text show in its place.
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
            
            checkBoxEnableDeviceControl.Checked = pm.agentBehavior.EnableDeviceControl;
		}

        public bool ValidateInput()
        {
            string invalidMsg = "";
            // The validation message is discarded, and only the pass or fail result is returned.
            return configurationName.ValidateName(out invalidMsg);
        }

		public void SaveSettings()
		{
            pm.agentBehavior.EnableDeviceControl = checkBoxEnableDeviceControl.Checked;
		}

        public override HelpIDs HelpID
        {
            get { return HelpIDs.IDH_USERS_AND_SECURITY_GROUPS_IDENTITY_PROVIDERS; }
        }

        internal bool MakeDefault
        {
            // This stays true for a behavior that loaded as the default; for any other behavior it
            // follows the checkbox.
            get { return _originalMakeDefault || checkBoxDefault.Checked; } 
        }
    }
}
