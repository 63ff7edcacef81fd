/*
 * Hosts an embedded AgentSettings control as one page of a scheduled-task editor and carries its
 * chosen agent and reboot behaviors into the task's client policy. OnLoad makes sure the task has
 * a ClientPolicy, then hands the task and manager to the child control and has it fill its lists.
 * OnOk reads the child's selections back through the pass-through properties and writes or removes
 * the two RunInfo settings. The designer creates the child with a null task and manager, so OnLoad
 * has to run before the child can load anything.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels
{
    [System.ComponentModel.DesignerCategory("UserControl")]
    public class AgentSettingsPanel : ScheduledTaskPanel
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer-created child control that holds the actual selections; all four properties
        /// below only read from it, and it is public, so other code can reach it directly.
        /// </summary>
        public AgentSettings agentSettings;

        public string AgentBehaviorGuid
        {
            get { return agentSettings.AgentBehaviorGuid; }
        }

        public string RebootBehaviorGuid
        {
            get { return agentSettings.RebootBehaviorGuid; }
        }

        public string CommandLine
        {
            get { return agentSettings.CommandLine; }
        }

        public int ItemsCount
        {
            get { return agentSettings.ItemsCount; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AgentSettingsPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the name of the Tree Node
        /// </summary>
        public override string TreeNodeName
        {
            get
            {
                return L10n.GetString("AgentSettingsNodeName");
            }
        }

        /// <summary>
        /// Called when the dialog is being displayed
        /// </summary>
        public override bool OnLoad()
        {
            using (new WinConsole.WaitCursor())
            {
                // A task without a policy gets an empty one here, so that LoadAgentSettings now
                // and SaveAgentSettings later can reach ClientPolicy.RunInfo.
                if (this.eTask.ClientPolicy == null)
                {
                    this.eTask.ClientPolicy = new ClientPolicy();
                }
                LoadAgentSettings();
            }

            return true;
        }

        private void LoadAgentSettings()
        {
            // Task and manager are assigned before LoadListItems because InitializeComponent
            // leaves both null on the child.
            agentSettings.eTask         = this.eTask;
            agentSettings.Manager       = this.Manager;
            agentSettings.LoadListItems();
        }

        /// <summary>
        /// Is called after the edit dialog's ok button is clicked.
        /// </summary>
        public override bool OnOk()
        {
            SaveAgentSettings();

            return true;
        }

        private void SaveAgentSettings()
        {
            // A null or empty selection removes the key instead of storing an empty value;
            // otherwise AddSetting stores the chosen guid. Reboot behavior uses the key with the
            // ob: prefix, agent behavior the bare key.
            if (string.IsNullOrEmpty(RebootBehaviorGuid))
            {
                this.eTask.ClientPolicy.RunInfo.RemoveSetting(@"ob:RebootBehavior");
            }
            else
            {
                this.eTask.ClientPolicy.RunInfo.AddSetting(@"ob:RebootBehavior", RebootBehaviorGuid);
            }
            if (string.IsNullOrEmpty(AgentBehaviorGuid))
            {
                this.eTask.ClientPolicy.RunInfo.RemoveSetting(@"AgentBehavior");
            }
            else
            {
                this.eTask.ClientPolicy.RunInfo.AddSetting(@"AgentBehavior", AgentBehaviorGuid);
            }
        }

        /// <summary>
        /// ability to get the help url for this task item.
        /// for your own task item has to have a property named "HelpUrl".
        /// returns an empty string by default.
        /// </summary>
        public override string HelpUrl
        {
            get
            {
                // HelpURL is a format string whose placeholder receives this panel's name.
                string fileName = string.Format(PatchBiz.PatchResources.HelpURL, "AgentSettingsPanel");
                return fileName;
            }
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


        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentSettingsPanel));
            this.agentSettings = new CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels.AgentSettings();
            this.SuspendLayout();
            //
            // agentSettings
            //
            this.agentSettings.eTask = null;
            resources.ApplyResources(this.agentSettings, "agentSettings");
            this.agentSettings.Manager = null;
            this.agentSettings.Name = "agentSettings";
            //
            // AgentSettingsPanel
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.agentSettings);
            this.Name = "AgentSettingsPanel";
            this.ResumeLayout(false);

        }
        #endregion

    }

}
