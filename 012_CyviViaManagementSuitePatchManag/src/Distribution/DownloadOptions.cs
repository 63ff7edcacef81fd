/*
 * Lets the user choose between running a distributed package from its source or downloading it and
 * then executing it, and keeps that choice as the "RunFromSource" pair on the agent behavior held
 * in pm. OnLoad sets the radio buttons from the stored value, and SaveSettings writes them back as
 * "True" or "False".
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Distribution
{
    public partial class DownloadOptions : PatchManagement.AgentBehaviors.AgentBehaviorBasePanel
    {
        private System.Windows.Forms.GroupBox groupBoxDownloadOptions;
        private System.Windows.Forms.RadioButton radioButtonDownloadAndExecute;
        private System.Windows.Forms.RadioButton radioButtonRunFromSource;
        public DownloadOptions() : base()
        {
            InitializeComponent();

        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources2.TreeNode_DistDownloadOptions;
            }
        }

        private bool RunFromSource
        {
            get { return this.radioButtonRunFromSource.Checked; }
            // Sets the other button to the opposite value, so exactly one option is checked even
            // when set from code.
            set { this.radioButtonRunFromSource.Checked = value;
            this.radioButtonDownloadAndExecute.Checked = !this.radioButtonRunFromSource.Checked;
            }
        }

        public override bool OnLoad()
        {
            string setting = ((EAgentBehavior)pm.agentBehavior).GetValue("RunFromSource");
            // A missing or empty value selects download and execute; otherwise the match ignores
            // case, so "TRUE" selects run from source and any other text does not.
            if (String.IsNullOrEmpty(setting))
            { RunFromSource = false;  }
            else
                RunFromSource = (String.Compare(setting, "True", true) == 0);
           
           return true;
        }

        public void SaveSettings()
        {
            ((EAgentBehavior)pm.agentBehavior).SetPair("RunFromSource", RunFromSource ? "True" : "False");
        }

        public override string HelpUrl
        {
            get
            {
                // Puts this panel's help topic key into the shared help URL format.
                return String.Format(CyviVia.ManagementSuite.PatchBiz.PatchResources.HelpURL, "SWD_DownloadOptions");
            }
        }
    }
}
