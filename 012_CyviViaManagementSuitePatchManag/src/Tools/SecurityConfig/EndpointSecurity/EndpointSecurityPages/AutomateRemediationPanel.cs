/*
 * Shows the auto-remediation flag of the shared agent behavior as an enable/disable radio pair.
 * OnLoad reads the flag and SaveSettings writes it back. Changing the enable button also tells the
 * EndpointSecurityManager to enable or disable the actions and triggers panels.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    public partial class AutomateRemediationPanel : CyviVia.ManagementSuite.PanelObjectInterface.PanelObject
    {
        private EndpointSecurityManager pm;

        public AutomateRemediationPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reflects the current radio state, not the saved value, so it changes as soon as the user
        /// clicks.
        /// </summary>
        public bool EnableAutomationFunction
        {
            get
            {
                return radioButtonEnable.Checked;
            }
        }

        public override string TreeNodeName
        {
            get
            {
                return CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("EndpointSecurityPanel.AutomateRemediationPanel"); ;
            }
        }

        public override void ShowPanel()
        {            
            base.ShowPanel();
        }

        public override bool OnLoad()
        {
            try
            {
                // pm must be set before LoadSettings, because checking radioButtonEnable there
                // fires radioButtonEnable_CheckedChanged, which calls into pm.
                pm = (EndpointSecurityManager)PanelManager;
                LoadSettings();
                return true;
            }
            catch (Exception ex)
            {
                RollingLog.Log("AutomateRemediationPanel.OnLoad: " + ex.ToString());
            }
            return false;
        }

        private void LoadSettings()
        {
            this.radioButtonEnable.Checked = pm.agentBehavior.AutoRemediation;
            // Unchecking radioButtonEnable does not check its partner by itself, so
            // radioButtonDisable is set explicitly to keep exactly one of the pair checked.
            this.radioButtonDisable.Checked = !this.radioButtonEnable.Checked;
        }

        public override string HelpUrl
        {
            get
            {
                string helpUrl = string.Format(CyviVia.ManagementSuite.PatchBiz.PatchResources.HelpURL, "AutomateRemediationPanel");
                return helpUrl;
            }
        }

        internal void SaveSettings()
        {
            pm.agentBehavior.AutoRemediation = radioButtonEnable.Checked;
        }

        private void radioButtonEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both checking and unchecking, and passes the new state to both panels.
            pm.EnableActionsPanel(radioButtonEnable.Checked);
            pm.EnableTriggersPanel(radioButtonEnable.Checked);
        }        

    }
}
