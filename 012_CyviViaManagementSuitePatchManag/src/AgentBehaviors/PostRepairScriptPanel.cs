/*
 * Edits the script run after repair, its description, and whether that script is aborted when the
 * pre-repair step fails. All three are stored as pairs on pm.agentBehavior. OnLoad fills the
 * controls from the same keys that SaveSettings writes.
 */
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class PostRepairScriptPanel : AgentBehaviorBasePanel
    {
        private Label label23;
        private Label label2;
        private ScriptEditorControl scriptEditorControl1;
        private CheckBox checkBoxDontAbortPostRepair;

        public PostRepairScriptPanel()
        {
            InitializeComponent();
            // Set after InitializeComponent because the editor control is only created there.
            scriptEditorControl1.ScriptType = ScriptEditorControl.ScriptTypeEnum.Repair;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostRepairScriptPanel));
            this.label23 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.scriptEditorControl1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.ScriptEditorControl();
            this.checkBoxDontAbortPostRepair = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // scriptEditorControl1
            // 
            this.scriptEditorControl1.Description = "";
            resources.ApplyResources(this.scriptEditorControl1, "scriptEditorControl1");
            this.scriptEditorControl1.Name = "scriptEditorControl1";
            this.scriptEditorControl1.ReadOnly = false;
            this.scriptEditorControl1.Script = "";
            this.scriptEditorControl1.ShowDescription = true;
            // 
            // checkBoxDontAbortPostRepair
            // 
            resources.ApplyResources(this.checkBoxDontAbortPostRepair, "checkBoxDontAbortPostRepair");
            this.checkBoxDontAbortPostRepair.Name = "checkBoxDontAbortPostRepair";
            this.checkBoxDontAbortPostRepair.UseVisualStyleBackColor = true;
            // 
            // PostRepairScriptPanel
            // 
            this.Controls.Add(this.checkBoxDontAbortPostRepair);
            this.Controls.Add(this.scriptEditorControl1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label23);
            this.Name = "PostRepairScriptPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("AgentBehavior.PostRepairNodeName");
            }
        }
        public void SaveSettings()
        {
            pm.agentBehavior.SetPair("PostRepairScriptDescription", scriptEditorControl1.Description);
            pm.agentBehavior.SetPair("PostRepairScript", scriptEditorControl1.Script);
            // The checkbox means "don't abort", so the stored flag is its inverse.
            pm.agentBehavior.SetPair("abortPostIfPreRepairFails", !this.checkBoxDontAbortPostRepair.Checked);
        }
        public override bool OnLoad()
        {
            this.scriptEditorControl1.Description = pm.agentBehavior.GetValue("PostRepairScriptDescription");
            this.scriptEditorControl1.Script = pm.agentBehavior.GetValue("PostRepairScript");
            // Inverted again on load; with no stored value the default true leaves the box
            // unchecked.
            this.checkBoxDontAbortPostRepair.Checked = !pm.agentBehavior.GetBool("abortPostIfPreRepairFails", true);
            return true;
        }
    }
}
