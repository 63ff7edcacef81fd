/*
 * Edits the legacy Mac reboot settings of the agent behavior in pm.agentBehavior: when to reboot
 * and the message shown with it. OnLoad maps the stored "RebootAction" string onto three radio
 * buttons and decodes "RebootMessage" into the text box. SaveSettings writes both values back with
 * the inverse mapping and token encoding. A missing or unrecognised action loads as
 * reboot-if-needed, which is also the option checked by default at construction.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using System.Data.SqlClient;
using System.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;

using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class RepairOSXPanel : AgentBehaviorBasePanel
    {
        private System.Windows.Forms.ToolTip toolTip1;
        private IContainer components;
        private GroupBox groupBoxMacRebootAction;
        private RadioButton rbRebootIfNeeded;
        private RadioButton rbAlwaysReboot;
        private GroupBox groupBoxRebootMessage;
        private TextBox textBoxRebootMessage;
        private RadioButton rbNeverReboot;
        private Label label20;

        /// <summary>
        /// Each RepairOSXPanel instance creates its own LocalSchedulerHelper when it is
        /// constructed.
        /// </summary>
        public LocalSchedulerHelper _pilotHelper = new LocalSchedulerHelper();

        public RepairOSXPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepairOSXPanel));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxMacRebootAction = new System.Windows.Forms.GroupBox();
            this.rbAlwaysReboot = new System.Windows.Forms.RadioButton();
            this.rbRebootIfNeeded = new System.Windows.Forms.RadioButton();
            this.groupBoxRebootMessage = new System.Windows.Forms.GroupBox();
            this.textBoxRebootMessage = new System.Windows.Forms.TextBox();
            this.rbNeverReboot = new System.Windows.Forms.RadioButton();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBoxMacRebootAction.SuspendLayout();
            this.groupBoxRebootMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMacRebootAction
            // 
            this.groupBoxMacRebootAction.Controls.Add(this.rbNeverReboot);
            this.groupBoxMacRebootAction.Controls.Add(this.rbAlwaysReboot);
            this.groupBoxMacRebootAction.Controls.Add(this.rbRebootIfNeeded);
            resources.ApplyResources(this.groupBoxMacRebootAction, "groupBoxMacRebootAction");
            this.groupBoxMacRebootAction.Name = "groupBoxMacRebootAction";
            this.groupBoxMacRebootAction.TabStop = false;
            // 
            // rbAlwaysReboot
            // 
            resources.ApplyResources(this.rbAlwaysReboot, "rbAlwaysReboot");
            this.rbAlwaysReboot.Name = "rbAlwaysReboot";
            this.rbAlwaysReboot.UseVisualStyleBackColor = true;
            // 
            // rbRebootIfNeeded
            // 
            this.rbRebootIfNeeded.Checked = true;
            resources.ApplyResources(this.rbRebootIfNeeded, "rbRebootIfNeeded");
            this.rbRebootIfNeeded.Name = "rbRebootIfNeeded";
            this.rbRebootIfNeeded.TabStop = true;
            this.rbRebootIfNeeded.UseVisualStyleBackColor = true;
            // 
            // groupBoxRebootMessage
            // 
            this.groupBoxRebootMessage.Controls.Add(this.textBoxRebootMessage);
            this.groupBoxRebootMessage.Controls.Add(this.label20);
            resources.ApplyResources(this.groupBoxRebootMessage, "groupBoxRebootMessage");
            this.groupBoxRebootMessage.Name = "groupBoxRebootMessage";
            this.groupBoxRebootMessage.TabStop = false;
            // 
            // textBoxRebootMessage
            // 
            resources.ApplyResources(this.textBoxRebootMessage, "textBoxRebootMessage");
            this.textBoxRebootMessage.Name = "textBoxRebootMessage";
            // 
            // rbNeverReboot
            // 
            resources.ApplyResources(this.rbNeverReboot, "rbNeverReboot");
            this.rbNeverReboot.Name = "rbNeverReboot";
            this.rbNeverReboot.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // RepairOSXPanel
            // 
            this.Controls.Add(this.groupBoxRebootMessage);
            this.Controls.Add(this.groupBoxMacRebootAction);
            this.Name = "RepairOSXPanel";
            resources.ApplyResources(this, "$this");
            this.groupBoxMacRebootAction.ResumeLayout(false);
            this.groupBoxRebootMessage.ResumeLayout(false);
            this.groupBoxRebootMessage.PerformLayout();
            this.ResumeLayout(false);

        }
         
        #region OOP/IDxBehavior Stuff
        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("AgentBehavior.MacLegacySettings");
            }
        }
        public override bool OnLoad()
        {
            //load all settings from agentBeahvaior

            string sRebootAction = ((EAgentBehavior)pm.agentBehavior).GetValue("RebootAction");

            // The comparison is exact, so "Always", an empty string or null falls through to the
            // else branch and selects reboot-if-needed.
            if (sRebootAction == "always")
            {
                this.rbAlwaysReboot.Checked = true;
            }
            else if (sRebootAction == "never")
            {
                this.rbNeverReboot.Checked = true;
            }
            else
            {
                this.rbRebootIfNeeded.Checked = true;
            }

            string sRebootMessage = ((EAgentBehavior)pm.agentBehavior).GetValue("RebootMessage");
            // Decodes the tokens written by SaveSettings; "&amp;" is undone last so a literal
            // "&amp;LF]" typed by the user is not turned into a line break. A null value gives an
            // empty box.
            this.textBoxRebootMessage.Text = sRebootMessage == null ? "" : sRebootMessage.Replace("[LF]", "\n").Replace("[CR]", "\r").Replace("[TAB]", "\t").Replace("&amp;", "&");

            return true;
        }

        /// <summary>
        /// Both values are written with SetPair. The message's line feeds, carriage returns and
        /// tabs become [LF], [CR] and [TAB], so "a\r\nb" is stored as "a[CR][LF]b", and OnLoad's
        /// Replace chain turns it back into "a\r\nb".
        /// </summary>
        public void SaveSettings()
        {
            // Reboot-if-needed is saved as an empty string rather than a keyword; OnLoad reads ""
            // back through its else branch, so the choice survives a save and reload.
            string rebootAction = "";
            if (this.rbAlwaysReboot.Checked == true)
            {
                rebootAction = "always";
            }
            else if (this.rbNeverReboot.Checked == true)
            {
                // "&" is encoded last so the ampersands of the inserted tokens' own escapes are
                // not doubled, while any user "&" is escaped; "a&b" is stored as "a&amp;b".
                rebootAction = "never";
            }

            ((EAgentBehavior)pm.agentBehavior).SetPair("RebootAction", rebootAction);
            ((EAgentBehavior)pm.agentBehavior).SetPair("RebootMessage", this.textBoxRebootMessage.Text.Replace("\n", "[LF]").Replace("\r", "[CR]").Replace("\t", "[TAB]").Replace("&", "&amp;"));
        }

        #endregion
    }
}
