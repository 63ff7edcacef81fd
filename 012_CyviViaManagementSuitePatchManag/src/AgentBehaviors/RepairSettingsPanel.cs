/*
 * Shows two repair options, ignore pending reboot and yield, plus a link that opens the user
 * interruption panel. OnLoad adds a "not Mac" tooltip to both checkboxes and reads the
 * ignorePendingFileRename and yield keys from pm.agentBehavior. SaveSettings writes each key back
 * to the same behavior, but only as true when its box is checked; an unchecked box adds nothing.
 */
namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.Base;
    using CyviVia.ManagementSuite.Data;
    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchManagement;

    public class RepairSettingsPanel : AgentBehaviorBasePanel
    {
        #region Nested types
        /// <summary>
        /// Every member has an explicit number, so a stored integer always maps to the same member;
        /// the actions are split into a non-negative group (0 to 4) and a negative group (-1 to
        /// -4).
        /// </summary>
        public enum PossibleBeforeRepairActions
        {
            JustBegin = 0,
            NotifyUser = 1,
            NotifyToCloseProcess = 2,
            DeferTilMachineLocked = 3,
            DeferTilLoggedOff = 4,

            PromptUserToDefer = -1,
            PromptUserToCancel = -2,
            NotifyToCloseAllowDefer = -3,
            NotifyToCloseAllowCancel = -4,
        }
        #endregion
        public CheckBox checkBoxIgnorePendingReboot;
        private GroupBox groupBoxStartRepair;
        private ToolTip toolTip1;
        private IContainer components;
        private System.Windows.Forms.Label label2;
        private GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        public CheckBox checkBoxYield;
        private LinkLabel labelUserPresentation;

        public RepairSettingsPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepairSettingsPanel));
            this.checkBoxIgnorePendingReboot = new System.Windows.Forms.CheckBox();
            this.groupBoxStartRepair = new System.Windows.Forms.GroupBox();
            this.labelUserPresentation = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxYield = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxStartRepair.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxIgnorePendingReboot
            // 
            resources.ApplyResources(this.checkBoxIgnorePendingReboot, "checkBoxIgnorePendingReboot");
            this.checkBoxIgnorePendingReboot.Name = "checkBoxIgnorePendingReboot";
            // 
            // groupBoxStartRepair
            // 
            this.groupBoxStartRepair.Controls.Add(this.labelUserPresentation);
            this.groupBoxStartRepair.Controls.Add(this.checkBoxIgnorePendingReboot);
            resources.ApplyResources(this.groupBoxStartRepair, "groupBoxStartRepair");
            this.groupBoxStartRepair.Name = "groupBoxStartRepair";
            this.groupBoxStartRepair.TabStop = false;
            // 
            // labelUserPresentation
            // 
            resources.ApplyResources(this.labelUserPresentation, "labelUserPresentation");
            this.labelUserPresentation.Name = "labelUserPresentation";
            this.labelUserPresentation.TabStop = true;
            this.labelUserPresentation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelUserPresentation_LinkClicked);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkBoxYield);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkBoxYield
            // 
            resources.ApplyResources(this.checkBoxYield, "checkBoxYield");
            this.checkBoxYield.Name = "checkBoxYield";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // RepairSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBoxStartRepair);
            this.Name = "RepairSettingsPanel";
            this.groupBoxStartRepair.ResumeLayout(false);
            this.groupBoxStartRepair.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region AgentBehaviorBasePanel implementation
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("AgentBehavior.RepairNodeName"); }
        }
        #endregion
        #region AgentBehaviorBasePanel interface
        public override bool OnLoad()
        {
            // Both checkboxes get the same localized tooltip each time the panel loads.
            this.toolTip1.SetToolTip(this.checkBoxIgnorePendingReboot, PatchResources.GetString("Message_NotMac"));
            this.toolTip1.SetToolTip(this.checkBoxYield, PatchResources.GetString("Message_NotMac"));

            this.checkBoxIgnorePendingReboot.Checked = ((EAgentBehavior)pm.agentBehavior).GetBool("ignorePendingFileRename");
            this.checkBoxYield.Checked = ((EAgentBehavior)pm.agentBehavior).GetBool("yield");
            return true;
        }
        #endregion

        #region Helper functions
        private void labelUserPresentation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Switches the owning form to the UserInterruption panel instead of opening a new
            // window.
            pm.SelectPanel(AgentBehaviorForm.Panels.UserInterruption);
        }

        /// <summary>
        /// Only true is ever written, so unchecking a box here does not add a false value to the
        /// behavior.
        /// </summary>
        internal void SaveSettings()
        {
            if(this.checkBoxIgnorePendingReboot.Checked)
                ((EAgentBehavior)pm.agentBehavior).AddPair("ignorePendingFileRename", true);

            if(this.checkBoxYield.Checked)
                ((EAgentBehavior)pm.agentBehavior).AddPair("yield", true);
        }
        #endregion

    }
}
