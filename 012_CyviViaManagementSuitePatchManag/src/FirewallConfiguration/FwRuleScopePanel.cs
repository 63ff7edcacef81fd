/*
 * Hosts two address-scope editors, one for local and one for remote addresses, and accepts OK only
 * when both pass their own ValidateData. The local editor is checked first, so a local failure
 * returns before the remote one is checked.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    public partial class FwRuleScopePanel : FwRulePanelObject
    {
        #region constructor
        public FwRuleScopePanel()
        {
            InitializeComponent();

        }
        #endregion

        #region public
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("FirewallConfiguration.TreenodeScope"); }
        }
        #endregion

        #region public overrides
        /// <summary>
        /// Called if the "OK" button is pressed.
        /// </summary>
        public override bool OnOk()
        {
            if (!fwScopeControlLocal.ValidateData())
            {
                return false;
            }
            if (!fwScopeControlRemote.ValidateData())
            {
                return false;
            }

            return true;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Clearing the list selection when focus leaves the local editor runs its SetControlState
        /// through SelectedIndexChanged, disabling Edit and Remove; the remote editor gets the same
        /// treatment below.
        /// </summary>
        private void fwScopeControlLocal_Leave(object sender, EventArgs e)
        {
            fwScopeControlLocal.listBoxIP.SelectedItems.Clear();
        }
        #endregion

        #region event handlers
        private void fwScopeControlRemote_Leave(object sender, EventArgs e)
        {
            fwScopeControlRemote.listBoxIP.SelectedItems.Clear();
        }
        #endregion

        /// <summary>
        /// Load replaces the titles set in InitializeComponent with the keys used for this panel.
        /// </summary>
        private void FwRuleScopePanel_Load(object sender, EventArgs e)
        {
            this.fwScopeControlLocal.Title = PatchResources.GetString("FirewallConfiguration.Rule.Scope.LocalIPAddress");
            this.fwScopeControlRemote.Title = PatchResources.GetString("FirewallConfiguration.Rule.Scope.RemoteIPAddress");
        }
    }
}
