/*
 * Property page for a firewall behavior's trusted scope: a list of location conditions plus a flag
 * that trusts the client's own subnet. OnLoad takes the owning CyviViaFirewallManager and copies
 * both values from its behavior into the controls. SaveSettings, called by the manager's OnOk,
 * writes them back. SaveSettings depends on pm, which only a successful OnLoad sets.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages
{
    public class TrustedScopePanel : CyviVia.ManagementSuite.PanelObjectInterface.PanelObject
    {
        private System.Windows.Forms.Label labelTrustedScope;

        public ArrayList _certFiles;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set in OnLoad and used by SaveSettings to reach the shared behavior.
        /// </summary>
        private CyviViaFirewallManager pm;

        public TrustedScopePanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose(disposing);
        }

        #region Component Designer generated code

        public LocationConditionsControl scopeControl;
        private CheckBox checkBoxTrustClientSubnet;

        #endregion
        

        public override void ShowPanel()
        {
            Show();
        }

        /// <summary>
        /// No rules apply to this page, so it always succeeds with an empty message.
        /// </summary>
        public virtual bool ValidatePanel(out string errorMsg)
        {
            // check the panel based on its requirements
            errorMsg = "";
            return true;
        }

        /// <summary>
        /// Only direct child controls are touched.
        /// </summary>
        public virtual void EnableControls()
        {
            foreach (Control control in Controls)
                control.Enabled = true;
        }

        public virtual void DisableControls()
        {
            foreach (Control control in Controls)
                control.Enabled = false;
            
        }

        public override string TreeNodeName { get{ return PatchResources.GetString("CyviViaFirewallPanels.TrustedScope"); } }

        /// <summary>
        /// PanelManager must be a CyviViaFirewallManager. Any exception, including a failed cast,
        /// is logged and false is returned.
        /// </summary>
        public override bool OnLoad()
        {
            // The checkbox is set only after the conditions have loaded, so an exception in the
            // condition list leaves the checkbox at its designer default.
            try
            {
                pm = (CyviViaFirewallManager)PanelManager;
                scopeControl.AddConditionsToList(pm.agentBehavior.TrustedScopeConditions);
                this.checkBoxTrustClientSubnet.Checked = pm.agentBehavior.TrustClientSubnet;
                return true;
            }
            catch(Exception e1)
            {
                RollingLog.Log("TrustedScopePanel.OnLoad: " + e1.ToString());
            }
            return false;
        }

        /// <summary>
        /// Always accepts. The values are saved when the manager calls SaveSettings.
        /// </summary>
        public bool OnOk(Hashtable hashTable)
        {
            return true;
        }

        public void SaveSettings()
        {
            // The subnet flag is always written. The condition list is replaced only when
            // scopeControl exists.
            pm.agentBehavior.TrustClientSubnet = this.checkBoxTrustClientSubnet.Checked;
            if (scopeControl != null)
                pm.agentBehavior.TrustedScopeConditions = this.scopeControl.GetConditionsFromList();
        }

        /// <summary>
        /// Selects the help topic for this page.
        /// </summary>
        public override HelpIDs HelpID { get { return HelpIDs.LDF_TrustedScope; } }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrustedScopePanel));
            this.labelTrustedScope = new System.Windows.Forms.Label();
            this.scopeControl = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.LocationConditionsControl();
            this.checkBoxTrustClientSubnet = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelTrustedScope
            // 
            resources.ApplyResources(this.labelTrustedScope, "labelTrustedScope");
            this.labelTrustedScope.Name = "labelTrustedScope";
            // 
            // scopeControl
            // 
            resources.ApplyResources(this.scopeControl, "scopeControl");
            this.scopeControl.Name = "scopeControl";
            // 
            // checkBoxTrustClientSubnet
            // 
            resources.ApplyResources(this.checkBoxTrustClientSubnet, "checkBoxTrustClientSubnet");
            this.checkBoxTrustClientSubnet.Name = "checkBoxTrustClientSubnet";
            this.checkBoxTrustClientSubnet.UseVisualStyleBackColor = true;
            // 
            // TrustedScopePanel
            // 
            this.Controls.Add(this.checkBoxTrustClientSubnet);
            this.Controls.Add(this.scopeControl);
            this.Controls.Add(this.labelTrustedScope);
            this.Name = "TrustedScopePanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
