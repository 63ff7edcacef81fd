/*
 * Provides the settings page for intermediate patching: which supported products are monitored,
 * and which sites are trusted. OnLoad takes the EndpointSecurityManager from PanelManager and
 * fills the checked list with every supported product. ApplySettings then checks the entries that
 * the manager's agentBehavior already monitors and loads its trusted sites into the sites control.
 * SaveSettings writes the checked entries and the sites back into that same agentBehavior object.
 * OnLoad must run before SaveSettings, because pm is only assigned in OnLoad.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
	public class IntermediatePatchingPanel : PanelObject
	{
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("EndpointSecurityPanel.IntermediatePatchingPanel"); }
        }

        #region Private Vars
        /// <summary>
        /// Reference to the Panel Manager for this panel. The panel manager is the EndpointSecurityManager which handles Policy Save and Load.
        /// </summary>
        private EndpointSecurityManager pm;
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelTrustedSites;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.CheckedListBox applicationsList;
        private LocationConditionsControl trustedSitesControl;
        #endregion

        #region Constructor, Dispose
        public IntermediatePatchingPanel()
        {
            InitializeComponent();
        }
        #endregion

        public override void ShowPanel()
        {
            base.ShowPanel();
        }

        public override bool OnLoad()
        {
            try
            {
                // SaveSettings and ApplySettings both reach agentBehavior through pm, so this cast
                // must succeed before either is used; a different manager type throws and is
                // caught below.
                pm = (EndpointSecurityManager)this.PanelManager;

                // Clearing first keeps a repeated load from listing each product twice;
                // BeginUpdate and EndUpdate batch the redraw.
                applicationsList.BeginUpdate();
                applicationsList.Items.Clear();
                foreach (MonitoredPatchProduct product in MonitoredPatchProduct.SupportedProducts)
                {
                    applicationsList.Items.Add(product);
                }
                applicationsList.EndUpdate();

                // Runs after the list is filled, because ApplySettings checks items by their index
                // in this list.
                this.ApplySettings(pm.agentBehavior);

                return true;
            }
            catch (Exception e)
            {
                // Any failure, including the cast above, is logged rather than thrown, and OnLoad
                // then reports false.
                RollingLog.Log("IntermediatePatchingPanel.OnLoad: " + e.ToString());
            }

            return false;
        }

        /// <summary>
        /// Reads from the manager's agentBehavior. For each list item it scans the monitored
        /// products and sets the check state, so items with no match are explicitly unchecked.
        /// </summary>
        private void ApplySettings(CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity agentBehavior)
        {
            // Select the items for the list of monitored applications.
            for (int i = 0; i < applicationsList.Items.Count; i++)
            {
                MonitoredPatchProduct candidateProduct = (MonitoredPatchProduct)applicationsList.Items[i];
                bool selected = false;
                foreach (MonitoredPatchProduct monitoredProduct in this.pm.agentBehavior.IntermediatePatchingMonitoredProducts)
                {
                    // Identifiers are compared ignoring case, so a stored "abc" checks a supported
                    // product whose identifier is "ABC".
                    if (string.Compare(candidateProduct.identifier, monitoredProduct.identifier, true) == 0)
                    {
                        selected = true;
                        break;
                    }
                }

                applicationsList.SetItemChecked(i, selected);
            }

            // These sites replace the list of trusted sites.
            this.trustedSitesControl.ClearConditions();
            // The control is cleared just before this, so the stored sites replace whatever it
            // showed rather than being appended.
            this.trustedSitesControl.AddConditionsToList(this.pm.agentBehavior.IntermediatePatchingTrustedSites);
        }

        #region IPanelObject implementation
        public override string HelpUrl
        {
            get
            {
                // HelpURL is a format string, and this panel's name fills its placeholder.
                string url = String.Format(PatchResources.HelpURL, "IntermediatePatchingPanel");
                return url;
            }
        }
        #endregion
        #region Monitored Applications
        /// <summary>
        /// The monitored list is cleared and then refilled from the checked items, so unchecking
        /// every product leaves it empty. The stored objects are the instances from
        /// SupportedProducts that fill the list, not the ones that were loaded.
        /// </summary>
        internal void SaveSettings()
        {
            // Save the list of monitored applications
            this.pm.agentBehavior.IntermediatePatchingMonitoredProducts.Clear();
            foreach (object obj in this.applicationsList.CheckedItems)
            {
                this.pm.agentBehavior.IntermediatePatchingMonitoredProducts.Add((MonitoredPatchProduct)obj);
            }

            // Save the list of trusted sites
            this.pm.agentBehavior.IntermediatePatchingTrustedSites = trustedSitesControl.GetConditionsFromList();
        }
        #endregion
        #region Dispose method
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        #endregion
        #region Designer generated code

        /// <summary>
        /// This method is required by the Designer
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntermediatePatchingPanel));
            this.labelTrustedSites = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.applicationsList = new System.Windows.Forms.CheckedListBox();
            this.trustedSitesControl = new LocationConditionsControl();
            this.SuspendLayout();
            // 
            // labelTrustedSites
            // 
            resources.ApplyResources(this.labelTrustedSites, "labelTrustedSites");
            this.labelTrustedSites.Name = "labelTrustedSites";
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // applicationsList
            // 
            this.applicationsList.FormattingEnabled = true;
            resources.ApplyResources(this.applicationsList, "applicationsList");
            this.applicationsList.Name = "applicationsList";
            // 
            // trustedSitesControl
            // 
            this.trustedSitesControl.AllowHostName = true;
            this.trustedSitesControl.AllowImport = true;
            resources.ApplyResources(this.trustedSitesControl, "trustedSitesControl");
            this.trustedSitesControl.Name = "trustedSitesControl";
            // 
            // IntermediatePatchingPanel
            // 
            this.Controls.Add(this.trustedSitesControl);
            this.Controls.Add(this.applicationsList);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelTrustedSites);
            this.Name = "IntermediatePatchingPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
