/*
 * Shows and reads the general page of a Windows firewall setting. OnLoad takes the host's
 * FirewallSettingsPanelManager and hands its agent behavior to the name control. It sets the two
 * check boxes from the behavior's Enable and BlockAll values and records the owner ID.
 * EnableFirewall and BlockAll then report the boxes' current states, and ValidatePanel passes the
 * name check through. The block-all box is enabled only while the firewall box is checked.
 */
namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    using System.Drawing;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.WinConsole.Help;

    /// <summary>
    /// The general page of a Windows firewall setting: its name, whether the firewall is on and
    /// whether it blocks every exception; the manager saves these with the rules.
    /// </summary>
    public class GeneralSettingsPanel : PanelObject
    {
        /// <summary>
        /// Null until OnLoad runs.
        /// </summary>
        private FirewallSettingsPanelManager pm = null;
        private ConfigurationName configurationName;
        private CheckBox checkBoxEnable;
        private CheckBox checkBoxBlockAll;

        /// <summary>The owner of the setting as loaded, so a save can tell an owner change.</summary>
        public int? _originalConsoleUserIdn;

        public GeneralSettingsPanel()
        {
            configurationName = new ConfigurationName();
            checkBoxEnable = new CheckBox();
            checkBoxBlockAll = new CheckBox();
            SuspendLayout();
            configurationName.Location = new Point(0, 0);
            checkBoxEnable.AutoSize = true;
            checkBoxEnable.Location = new Point(0, 36);
            checkBoxEnable.Text = PatchResources.GetString("FirewallConfiguration.EnableFirewall");
            // Disabling the block-all box does not clear it, so BlockAll still reports its check
            // state while the firewall is off.
            checkBoxEnable.CheckedChanged += (s, e) => checkBoxBlockAll.Enabled = checkBoxEnable.Checked;
            checkBoxBlockAll.AutoSize = true;
            checkBoxBlockAll.Location = new Point(20, 60);
            checkBoxBlockAll.Text = PatchResources.GetString("FirewallConfiguration.BlockAll");
            Controls.AddRange(new Control[] { configurationName, checkBoxEnable, checkBoxBlockAll });
            Name = "GeneralSettingsPanel";
            Size = new Size(430, 260);
            ResumeLayout(false);
            PerformLayout();
        }

        public bool EnableFirewall
        {
            get { return checkBoxEnable.Checked; }
        }

        public bool BlockAll
        {
            get { return checkBoxBlockAll.Checked; }
        }

        public override string TreeNodeName
        {
            get { return PatchResources.GetString("AgentBehavior.GeneralNodeName"); }
        }

        public override HelpIDs HelpID
        {
            get { return HelpIDs.PatchConfigurationTab; }
        }

        public override bool OnLoad()
        {
            // OnLoad assumes the host manager is a FirewallSettingsPanelManager; any other type
            // leaves pm null.
            pm = PanelManager as FirewallSettingsPanelManager;
            configurationName.AgentBehavior = pm.InternalAgentBehavior;
            checkBoxEnable.Checked = pm.InternalAgentBehavior.GetBool("Enable");
            checkBoxBlockAll.Checked = pm.InternalAgentBehavior.GetBool("BlockAll");
            // Set directly because CheckedChanged fires only on a change. If Enable loads as
            // false, the box was already unchecked, so no event fires and the block-all box would
            // otherwise stay enabled.
            checkBoxBlockAll.Enabled = checkBoxEnable.Checked;
            _originalConsoleUserIdn = pm.InternalAgentBehavior.OwnerID;
            return true;
        }

        /// <summary>
        /// The name must be acceptable (ConfigurationName gives it to the setting).
        /// </summary>
        public bool ValidatePanel(out string errorMsg)
        {
            // errorMsg is whatever the name control reports.
            return configurationName.ValidateName(out errorMsg);
        }
    }
}
