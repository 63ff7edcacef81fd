/*
 * Shows the whitelisting mode settings in one SecurityModeControl inside a group box. OnLoad takes
 * the settings panel manager and copies the mode, the auto-learn days and the auto-log days from
 * the HIPS state into the control. ShowPanel enables the group box only when the manager reports
 * whitelisting as enabled, so OnLoad must run before ShowPanel. No values are copied back here;
 * the control is exposed through the public WhitelistMode field.
 */
namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
    using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class WhitelistingAdvancedPanel : PanelObject
    {
        private HipsSettingsPanelManager pm;
        public SecurityModeControl WhitelistMode;
        private ImageList imageList1;
        private GroupBox groupBoxWhitelistMode;
        private IContainer components;

        public WhitelistingAdvancedPanel()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void ShowPanel()
        {
            // The manager is asked each time the panel is shown, so a change made on another panel
            // takes effect the next time this one appears.
            this.groupBoxWhitelistMode.Enabled = this.pm.IsWhiteListEnabled();
            base.Show();
        }

        public virtual bool ValidatePanel(out string errorMsg)
        {
            errorMsg = "";
            return true;
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("HipsPanels.WhitelistingAdvanced");
            }
        }

        private void ReadOptionsFromDB()
        {
            // The stored mode is cast straight to ProtectionMode, so a stored number outside that
            // enum passes through unchanged. Each day count is paired with its own use flag.
            this.WhitelistMode.SelectedMode = (SecurityConfiguration.ProtectionMode) this.pm.hipsState.WhiteListMode;
            this.WhitelistMode.UseAutoLearnDays = this.pm.hipsState.UseWhitelistAutoLearnDays;
            this.WhitelistMode.AutoLearnDays = this.pm.hipsState.WhitelistAutoLearnDays;
            this.WhitelistMode.UseAutoLogDays = this.pm.hipsState.UseWhitelistAutoLogDays;
            this.WhitelistMode.AutoLogDays = this.pm.hipsState.WhitelistAutoLogDays;
        }

        public override bool OnLoad()
        {
            this.pm = (HipsSettingsPanelManager) base.PanelManager;
            this.ReadOptionsFromDB();
            return true;
        }

        public override bool OnOk()
        {
            return true;
        }

        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.AgentBehaviorsWhitelistingAdvancedPanel;
            }
        }

        /// <summary>
        /// The designer values set here (auto-learning mode, 3 days each, both day options off)
        /// show only until OnLoad overwrites them from the HIPS state.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WhitelistingAdvancedPanel));
            this.imageList1 = new ImageList(this.components);
            this.groupBoxWhitelistMode = new GroupBox();
            this.WhitelistMode = new SecurityModeControl();
            this.groupBoxWhitelistMode.SuspendLayout();
            base.SuspendLayout();
            this.imageList1.ImageStream = (ImageListStreamer) resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "");
            this.groupBoxWhitelistMode.Controls.Add(this.WhitelistMode);
            resources.ApplyResources(this.groupBoxWhitelistMode, "groupBoxWhitelistMode");
            this.groupBoxWhitelistMode.Name = "groupBoxWhitelistMode";
            this.groupBoxWhitelistMode.TabStop = false;
            this.WhitelistMode.AutoLearnDays = 3;
            this.WhitelistMode.AutoLogDays = 3;
            resources.ApplyResources(this.WhitelistMode, "WhitelistMode");
            this.WhitelistMode.Name = "WhitelistMode";
            this.WhitelistMode.SelectedMode = SecurityConfiguration.ProtectionMode.UseAutoLearning;
            this.WhitelistMode.UseAutoLearnDays = false;
            this.WhitelistMode.UseAutoLogDays = false;
            base.Controls.Add(this.groupBoxWhitelistMode);
            base.Name = "WhitelistingAdvancedPanel";
            resources.ApplyResources(this, "$this");
            this.groupBoxWhitelistMode.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
