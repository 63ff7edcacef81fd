/*
 * Settings panel for the agent behavior held in the base class's pm. OnLoad binds the name control
 * to that behavior and shows its Guid when the ID is positive. It also chooses which
 * default-setting controls are visible from the behavior type and Default flag, and records the
 * original default flag and owner ID. Callers then read MakeDefault, which merges that recorded
 * flag with the checkbox and pm.MakeDefault. ValidateInput defers entirely to the name control.
 */
using System;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class GeneralSettingsPanel : AgentBehaviorBasePanel
    {
        private System.Windows.Forms.Label labelPictureDefaultSetting;
        private System.Windows.Forms.Label DefaultSettingText;
        private System.Windows.Forms.CheckBox checkBoxDefault;
        private System.Windows.Forms.TextBox labelID;
        private System.Windows.Forms.Label labelIDTitle;
        /// <summary>
        /// Set only by OnLoad, so it reads false until OnLoad has run on a behavior whose Default
        /// is true.
        /// </summary>
        private bool _originalMakeDefault = false;
        /// <summary>
        /// Stays null until OnLoad copies the behavior's OwnerID.
        /// </summary>
        private int? _originalConsoleUserIdn = null;

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
        private ConfigurationName configurationName;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label2;

        #region public Methods

        public bool OriginalMakeDefault
        {
            get
            {
                return _originalMakeDefault;
            }
        }

        public int? OriginalConsoleUserIdn
        {
            get
            {
                return _originalConsoleUserIdn;
            }
        }
        
        #endregion

        public GeneralSettingsPanel()
        {
            InitializeComponent();

        }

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
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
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
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // GeneralSettingsPanel
            // 
            this.Controls.Add(this.label2);
            this.Controls.Add(this.configurationName);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.DefaultSettingText);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Name = "GeneralSettingsPanel";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #region IAgentBehaviorDisplay implementation

        /// <summary>
        /// Node text comes from the resource key, not from the behavior.
        /// </summary>
        public override string TreeNodeName { get { return PatchResources.GetString("AgentBehavior.GeneralNodeName"); } }

        public override bool OnLoad()
        {
            configurationName.AgentBehavior = pm.agentBehavior;

            // A behavior with ID 0 or below has no Guid shown, and both the ID box and its title
            // are hidden.
            if (pm.agentBehavior.ID > 0)
            {
                this.labelID.Text = pm.agentBehavior.Guid;
            }
            else
            {
                this.labelID.Hide();
                this.labelIDTitle.Hide();
            }

            // Deployment behaviors hide all three default controls, and _originalMakeDefault keeps
            // its false value.
            if (pm.agentBehavior.BehaviorType == (int)EAgentBehavior.BehaviorTypes.DeploymentBehavior)
            {
                this.DefaultSettingText.Visible = false;
                this.labelPictureDefaultSetting.Visible = false;
                this.checkBoxDefault.Visible = false;
            }
            else if (pm.agentBehavior.Default)
            {
                // Recorded so MakeDefault stays true even though the checkbox is hidden below.
                _originalMakeDefault = true;
                

                if (pm.agentBehavior.BehaviorType == (int)EAgentBehavior.BehaviorTypes.DeploymentBehavior)
                {
                    if (pm.agentBehavior.ID > 0)
                    {
                        this.checkBoxDefault.Checked = true;
                    }
                }
                else
                {
                    // The checkbox stays checked but hidden, and the picture label and text are
                    // shown in its place.
                    this.checkBoxDefault.Checked = true;
                    this.checkBoxDefault.Visible = false;
                    this.labelPictureDefaultSetting.Visible = true;
                    this.DefaultSettingText.Visible = true;
                }

            }
            else
            {
                // Non-default behaviors start unchecked, with the checkbox visible and the default
                // indicators hidden.
                this.checkBoxDefault.Checked = false;

                if (pm.agentBehavior.BehaviorType != (int)EAgentBehavior.BehaviorTypes.DeploymentBehavior)
                {
                    this.checkBoxDefault.Checked = false;
                    this.checkBoxDefault.Visible = true;
                    this.labelPictureDefaultSetting.Visible = false;
                    this.DefaultSettingText.Visible = false;
                }
            }

            // Captured for every behavior type, after the visibility choices.
            _originalConsoleUserIdn = pm.agentBehavior.OwnerID;

            return true;
        }


        internal void SaveSettings()
        {
        }
        

        internal override bool ValidateInput()
        {
            // Only the boolean result is returned; the message placed in err_string goes no
            // further.
            return configurationName.ValidateName(out string err_string);
        }

        internal bool MakeDefault
        {
            get
            {
                // Any one true input gives true. For example, if the behavior was not default and
                // the box is unchecked but pm.MakeDefault is true, the result is true. Once OnLoad
                // has recorded true, the result can no longer be false.
                return (_originalMakeDefault || (checkBoxDefault.Checked || pm.MakeDefault));
            }
        }

        #endregion

        private void closeTimeoutSpinner_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Swallows the decimal separators and the minus sign, so those characters never reach
            // the control.
            if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }
    }
}
