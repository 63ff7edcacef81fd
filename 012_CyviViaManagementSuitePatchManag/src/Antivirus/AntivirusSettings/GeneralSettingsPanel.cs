/*
 * Edits the general antivirus options of the agent behavior held by AntivirusSettingsPanelManager.
 * OnLoad stores the manager in pm, binds the behavior to the ConfigurationName control and calls
 * LoadSettings, which copies the behavior's ID, default flag, owner, five boolean settings and CPU
 * usage into the controls. Because pm is set only in OnLoad, it must run before LoadSettings,
 * SaveSettings or ValidateInput. SaveSettings writes the checkboxes and the scaled CPU value back
 * with AddPair. MakeDefault and the Original properties expose the state captured at load time.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
    /// <summary>
    /// Summary description for GeneralSettingsPanel.
    /// </summary>
    public class GeneralSettingsPanel : PanelObject
    {
        private System.Windows.Forms.Label labelPictureDefaultSetting;
        private System.Windows.Forms.Label DefaultSettingText;
        private System.Windows.Forms.CheckBox checkBoxDefault;
        private System.Windows.Forms.TextBox labelID;
        private System.Windows.Forms.Label labelIDTitle;
        private bool _originalMakeDefault;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.CheckBox checkBoxRightClickScan;
        private System.Windows.Forms.CheckBox checkBoxTrustItems;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label labelHigh;
        private System.Windows.Forms.Label labelLow;
        private System.Windows.Forms.TrackBar trackBarCPU;
        private System.Windows.Forms.CheckBox checkBoxUseExtendedDB;
        private System.Windows.Forms.CheckBox checkBoxSysTray;

        public bool OriginalMakeDefault
        {
            get { return _originalMakeDefault; }
        }

        /// <summary>
        /// Reports -1 whenever the stored owner ID is null.
        /// </summary>
        public int OriginalConsoleUserIdn
        {
            get 
            {
                if (!_originalConsoleUserIdn.HasValue)
                    return -1;

                return _originalConsoleUserIdn.Value; 
            }
        }

        #region Global Behavior Name
        private ConfigurationName configurationName;
        private Label label1;
        private CheckBox checkBoxEmail;
        /// <summary>
        /// Starts at -1 and is overwritten with the behavior's OwnerID in LoadSettings.
        /// </summary>
        private int? _originalConsoleUserIdn = -1;
        #endregion Global AB Name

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
            this.labelPictureDefaultSetting = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.DefaultSettingText = new System.Windows.Forms.Label();
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.labelID = new System.Windows.Forms.TextBox();
            this.labelIDTitle = new System.Windows.Forms.Label();
            this.checkBoxRightClickScan = new System.Windows.Forms.CheckBox();
            this.checkBoxTrustItems = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelHigh = new System.Windows.Forms.Label();
            this.labelLow = new System.Windows.Forms.Label();
            this.trackBarCPU = new System.Windows.Forms.TrackBar();
            this.checkBoxUseExtendedDB = new System.Windows.Forms.CheckBox();
            this.checkBoxSysTray = new System.Windows.Forms.CheckBox();
            this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
            this.checkBoxEmail = new System.Windows.Forms.CheckBox();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCPU)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPictureDefaultSetting
            // 
            resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
            this.labelPictureDefaultSetting.ImageList = this.imageList1;
            this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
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
            // checkBoxRightClickScan
            // 
            this.checkBoxRightClickScan.Checked = true;
            this.checkBoxRightClickScan.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxRightClickScan, "checkBoxRightClickScan");
            this.checkBoxRightClickScan.Name = "checkBoxRightClickScan";
            // 
            // checkBoxTrustItems
            // 
            resources.ApplyResources(this.checkBoxTrustItems, "checkBoxTrustItems");
            this.checkBoxTrustItems.Name = "checkBoxTrustItems";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.labelHigh);
            this.groupBox4.Controls.Add(this.labelLow);
            this.groupBox4.Controls.Add(this.trackBarCPU);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // checkBoxUseExtendedDB
            // 
            resources.ApplyResources(this.checkBoxUseExtendedDB, "checkBoxUseExtendedDB");
            this.checkBoxUseExtendedDB.Name = "checkBoxUseExtendedDB";
            // 
            // checkBoxSysTray
            // 
            this.checkBoxSysTray.Checked = true;
            this.checkBoxSysTray.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxSysTray, "checkBoxSysTray");
            this.checkBoxSysTray.Name = "checkBoxSysTray";
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // checkBoxEmail
            // 
            this.checkBoxEmail.Checked = true;
            this.checkBoxEmail.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxEmail, "checkBoxEmail");
            this.checkBoxEmail.Name = "checkBoxEmail";
            // 
            // GeneralSettingsPanel
            // 
            this.Controls.Add(this.checkBoxEmail);
            this.Controls.Add(this.configurationName);
            this.Controls.Add(this.checkBoxRightClickScan);
            this.Controls.Add(this.checkBoxTrustItems);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.checkBoxUseExtendedDB);
            this.Controls.Add(this.checkBoxSysTray);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.DefaultSettingText);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Name = "GeneralSettingsPanel";
            resources.ApplyResources(this, "$this");
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCPU)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region PanelObject Overrides
        public override string TreeNodeName
        {
            get
            {
                return PatchBiz.PatchResources.GetString("AntivirusSettings.GeneralNodeName");
            }
        }

        private AntivirusSettingsPanelManager pm;

        public override bool OnLoad()
        {
            pm = (AntivirusSettingsPanelManager)this.PanelManager;

            this.configurationName.AgentBehavior = pm.agentBehavior;

            LoadSettings();

            return true;
        }
        #endregion

        public void LoadSettings()
        {
            // A positive ID shows the Guid; for any other ID the ID box and its title are hidden.
            if (pm.agentBehavior.ID > 0)
                labelID.Text = pm.agentBehavior.Guid;
            else
            {
                labelID.Hide();
                labelIDTitle.Hide();
            }

            // An already-default behavior cannot be un-defaulted here: the checkbox is forced on
            // and hidden. _originalMakeDefault is set only in this branch and is never reset to
            // false.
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

            _originalConsoleUserIdn = pm.agentBehavior.OwnerID;

           
            checkBoxEmail.Checked = pm.agentBehavior.GetBool("RealTimeMailProtection");
            checkBoxSysTray.Checked = pm.agentBehavior.GetBool("ShowSystemTray");
            checkBoxUseExtendedDB.Checked = pm.agentBehavior.GetBool("EnableExtendedDB");
            checkBoxTrustItems.Checked = pm.agentBehavior.GetBool("AVTrustItemsEnabled");
            checkBoxRightClickScan.Checked = pm.agentBehavior.GetBool("EnableRightClickScan");

            // The stored percentage defaults to 50 and is clamped, so values above 100 become 100
            // and values of 1 or less become 0.
            int val = pm.agentBehavior.GetIntValue("AVCPUUsage", 50);
            if (val > 100)
                val = 100;
            else if (val <= 1)
                val = 0;

            try
            {
                // The track bar holds a quarter of the percentage using integer division: 50
                // becomes 12, and 100 becomes 25, which is its Maximum.
                trackBarCPU.Value = val / 4;
            }
            catch
            {
                // If the track bar rejects the value, it falls back to 12, the same value the
                // designer sets.
                trackBarCPU.Value = 12;
            }

            
          
        }

        public bool ValidateInput()
        {
            string failDetail = "";
            // Only the result is returned; the failure detail text is discarded.
            return configurationName.ValidateName(out failDetail);
        }



        public void SaveSettings()
        {
            pm.agentBehavior.AddPair("RealTimeMailProtection", checkBoxEmail.Checked);
            pm.agentBehavior.AddPair("ShowSystemTray", checkBoxSysTray.Checked);
            pm.agentBehavior.AddPair("EnableExtendedDB", checkBoxUseExtendedDB.Checked);
            pm.agentBehavior.AddPair("AVTrustItemsEnabled", checkBoxTrustItems.Checked);
            pm.agentBehavior.AddPair("EnableRightClickScan", checkBoxRightClickScan.Checked);

            // Scales back by 4, with a floor of 1, so 12 saves as 48 and 0 saves as 1. A loaded 50
            // therefore round-trips as 48.
            pm.agentBehavior.AddPair("AVCPUUsage", Math.Max(1, trackBarCPU.Value * 4));
            
        }

		public override HelpIDs HelpID
		{
			get
			{
                return HelpIDs.AntivirusSettings_GeneralNode;
			}
		}

        internal bool MakeDefault
        {
            get
            {
                // True if the behavior was already default when loaded or the user checked the
                // box.
                return _originalMakeDefault || checkBoxDefault.Checked;
            }
		}
    }
}
