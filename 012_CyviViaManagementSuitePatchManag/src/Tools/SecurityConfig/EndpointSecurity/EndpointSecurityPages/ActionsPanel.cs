/*
 * Edits the response actions kept on the EndpointSecurityManager's shared agent behavior: network
 * isolation, shutdown or restart with a delay and message, a vulscan behavior, and a package to
 * deploy. OnLoad fetches the manager, then fills the controls from the behavior and the package
 * list; SaveSettings copies the control values back. The combo and _packageList are filled
 * together, with an extra do-nothing entry that exists only in the combo, and packages are matched
 * between the two by name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    public partial class ActionsPanel : CyviVia.ManagementSuite.PanelObjectInterface.PanelObject
    {
        #region Variables
        /// <summary>
        /// Set in OnLoad; ShowPanel, LoadSettings, LoadPackage and SaveSettings all read it, so
        /// they depend on OnLoad having run first.
        /// </summary>
        private EndpointSecurityManager pm;
        public ActionsPanel()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds the listed packages in combo order, but shifted by one, since combo item 0 is the
        /// do-nothing entry, which has no package here.
        /// </summary>
        private List<CyviVia.ManagementSuite.SoftwareDistribution.Business.Package> _packageList = new List<CyviVia.ManagementSuite.SoftwareDistribution.Business.Package>();
        #endregion

        #region Methods        
        public override string TreeNodeName
        {
            get
            {
                return CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("EndpointSecurityPanel.ActionsPanel");
            }
        }

        public override void ShowPanel()
        {
            // Greys out the whole panel whenever the manager reports EnabelAutomationFunction as
            // false.
            this.Enabled = pm.EnabelAutomationFunction;
            base.ShowPanel();
        }

        /// <summary>
        /// Loads the available package
        /// </summary>
        private void LoadPackage()
        {
            // Both lists are cleared so that reloading does not duplicate entries, and the
            // do-nothing entry becomes the default selection.
            _packageList.Clear();
            comboBoxPackage.Items.Clear();
            comboBoxPackage.Items.Add("<" + CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("PatchMessage.DoNothing") + ">");
            comboBoxPackage.SelectedIndex = 0;

            //Make sure there's no auto-sort happening
            comboBoxPackage.Sorted = false;

            IPackage[] list = Package.GetAllPackagesByName(string.Empty, ((TreeListNode)Global.MainForm.User).ID);
            foreach (IPackage ipackage in list)
            {
                Package package = (Package)ipackage;
                _packageList.Add(package);
                comboBoxPackage.Items.Add(package.Name);
            }

            // The saved PackageID is looked up only when deployment is enabled; the first package
            // with that ID has its name selected. If no package matches, the do-nothing entry
            // stays selected.
            if (pm.agentBehavior.DeployPackage.Enabled == true)
            {
                foreach (IPackage ipackage in list)
                {
                    Package package = (Package)ipackage;
                    if (package.Id == pm.agentBehavior.DeployPackage.PackageID)
                    {
                        comboBoxPackage.SelectedItem = package.Name;
                        return;
                    }
                }
            }
        }

        public override bool OnLoad()
        {
            try
            {
                // The manager must be taken before LoadSettings and LoadPackage run. Any exception
                // is logged, and OnLoad returns false.
                pm = (EndpointSecurityManager)PanelManager;
                LoadSettings();
                LoadPackage();
                return true;
            }
            catch (Exception ex)
            {
                RollingLog.Log("ActionsPanel.OnLoad: " + ex.ToString());
            }
            return false;
        }

        private void LoadSettings()
        {
            this.checkBoxIsolate.Checked = pm.agentBehavior.IsolateFromNetwork;
            this.checkBoxShutdown.Checked = pm.agentBehavior.ShutdownOrRestart;
            this.radioButtonRestart.Checked = pm.agentBehavior.RestartDeivice;
            // The NumericUpDown setter throws if the stored minutes fall outside the control's
            // Minimum and Maximum, and OnLoad catches that.
            this.numericUpDownDelayTime.Value = pm.agentBehavior.ShutdownDelayMinutes;
            this.textBoxShutDownMessage.Text = pm.agentBehavior.ShutdwonMessage;
            this.checkBoxVulscan.Checked = pm.agentBehavior.RunVulscan;
            this.agentBehaviorTaskSettingsForVulscanAction.BehaviorGuid = pm.agentBehavior.BehaviorGuidForVulscan;
        }

        public override string HelpUrl
        {
            get
            {
                string helpUrl = string.Format(CyviVia.ManagementSuite.PatchBiz.PatchResources.HelpURL, "ActionsPanel");
                return helpUrl;
            }
        }

        internal void SaveSettings()
        {
            pm.agentBehavior.IsolateFromNetwork = this.checkBoxIsolate.Checked ;
            pm.agentBehavior.ShutdownOrRestart = this.checkBoxShutdown.Checked;
            pm.agentBehavior.RestartDeivice = this.radioButtonRestart.Checked;
            // Decimal.ToUInt32 drops any fractional part of the value, so 7.9 becomes 7.
            pm.agentBehavior.ShutdownDelayMinutes = Decimal.ToUInt32(this.numericUpDownDelayTime.Value);
            pm.agentBehavior.ShutdwonMessage = this.textBoxShutDownMessage.Text.Trim();
            pm.agentBehavior.RunVulscan = this.checkBoxVulscan.Checked;
            pm.agentBehavior.BehaviorGuidForVulscan = this.agentBehaviorTaskSettingsForVulscanAction.BehaviorGuid;

            // Deployment is reset first. When the do-nothing entry is selected, or no name
            // matches, it stays disabled with zero IDs and an empty Core.
            pm.agentBehavior.DeployPackage.Enabled = false;
            pm.agentBehavior.DeployPackage.PackageID = 0;
            pm.agentBehavior.DeployPackage.Core = "";
            pm.agentBehavior.DeployPackage.ConsoleUserID = 0;
            foreach (Package package in _packageList)
            {
                // Matching is by name, so if two packages share a name, the first one in the list
                // is saved.
                if (package.Name == (string)comboBoxPackage.SelectedItem)
                {
                    pm.agentBehavior.DeployPackage.Enabled = true;
                    pm.agentBehavior.DeployPackage.PackageID = package.Id;
                    pm.agentBehavior.DeployPackage.Core = Global.Core;
                    pm.agentBehavior.DeployPackage.ConsoleUserID = ((TreeListNode)Global.MainForm.User).ID;

                    break;
                }
            }
        }

        #endregion

        private void checkBoxShutdown_CheckedChanged(object sender, EventArgs e)
        {
            // Shutdown options, message and delay are usable only while this box is checked.
            this.panelShutdown.Enabled = this.checkBoxShutdown.Checked;
            this.labelShutdownMessage.Enabled = this.checkBoxShutdown.Checked;
            this.textBoxShutDownMessage.Enabled = this.checkBoxShutdown.Checked;
            this.numericUpDownDelayTime.Enabled = this.checkBoxShutdown.Checked;
        }

        private void checkBoxVulscan_CheckedChanged(object sender, EventArgs e)
        {
            this.agentBehaviorTaskSettingsForVulscanAction.Enabled = this.checkBoxVulscan.Checked;
        }
    }
}
