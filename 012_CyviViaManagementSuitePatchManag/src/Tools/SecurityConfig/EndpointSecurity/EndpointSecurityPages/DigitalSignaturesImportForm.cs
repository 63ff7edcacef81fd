/*
 * Lets the user pick one endpoint security behavior from those that are not in a given exclude
 * list. The chosen behavior is returned through SelectedConfig after the dialog closes with OK. On
 * Load, each offered behavior is added to settings and to the combo together, so a combo index
 * picks the matching setting.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using System.IO.Compression;
using CyviVia.ManagementSuite.Data;
using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    public partial class DigitalSignaturesImportForm : CyviVia.ManagementSuite.StyledForm.StyledForm
    {
        private List<CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity> settings;
        private List<CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity> excludes;
        public CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity SelectedConfig
        {
            get
            {
                // Returns null when nothing was offered. Otherwise it uses the combo index, which
                // Load sets to 0 whenever settings is non-empty.
                if (settings.Count > 0)
                {
                    return settings[comboBox1.SelectedIndex];
                }
                return null;
            }
        }

        public DigitalSignaturesImportForm(CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity[] excludes)
        {
            InitializeComponent();
            FixedSized = true;
            settings = new List<CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity>();
            // ToList throws on a null array, so callers pass an empty array when nothing is
            // excluded.
            this.excludes = excludes.ToList();
        }

        private void MonitoredFolderForm_Load(object sender, EventArgs e)
        {
            ArrayList behaviorSettings = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity.GetBehaviors();
            if (behaviorSettings != null)
            {
                foreach (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity es in behaviorSettings)
                {
                    // A behavior is skipped when any excluded item has the same ID.
                    if (excludes.FindIndex(item => item.ID == es.ID)< 0)
                    {
                        settings.Add(es);
                        comboBox1.Items.Add(es.Name);
                    }
                }
            }
            if (settings.Count > 0)
            {
                comboBox1.SelectedIndex = 0;
            }
            else
            {
                // With nothing to offer, Import is disabled, so the dialog cannot return OK
                // without a selection.
                btnImport.Enabled = false;
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {            
            // Setting DialogResult closes a modal dialog and returns OK to the caller.
            this.DialogResult = DialogResult.OK; 
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
