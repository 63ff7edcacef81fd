/*
 * Edits the pre-repair script, its description and an abort flag on pm.agentBehavior. It mirrors
 * the post-repair panel but uses "preRepair…" keys. SaveSettings and OnLoad share the same three
 * key strings, so renaming one means changing both.
 */
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class PreRepairScriptPanel : AgentBehaviorBasePanel
    {
        private Label label23;
        private Label label2;
        private ScriptEditorControl scriptEditorControl1;
        private CheckBox checkBoxAbortRepair;

        public PreRepairScriptPanel()
        {
            InitializeComponent();
            // Set after InitializeComponent because the editor control is only created there.
            scriptEditorControl1.ScriptType = ScriptEditorControl.ScriptTypeEnum.Repair;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreRepairScriptPanel));
            this.label23 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.scriptEditorControl1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.ScriptEditorControl();
            this.checkBoxAbortRepair = new System.Windows.Forms.CheckBox();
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
            // checkBoxAbortRepair
            // 
            resources.ApplyResources(this.checkBoxAbortRepair, "checkBoxAbortRepair");
            this.checkBoxAbortRepair.Name = "checkBoxAbortRepair";
            this.checkBoxAbortRepair.UseVisualStyleBackColor = true;
            // 
            // PreRepairScriptPanel
            // 
            this.Controls.Add(this.checkBoxAbortRepair);
            this.Controls.Add(this.scriptEditorControl1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label23);
            this.Name = "PreRepairScriptPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("AgentBehavior.PreRepairNodeName");
            }
        }
        public void SaveSettings()
        {
            pm.agentBehavior.SetPair("preRepairScriptDescription", scriptEditorControl1.Description);
            pm.agentBehavior.SetPair("preRepairScript", scriptEditorControl1.Script);
            // Unlike the post-repair panel's flag, this one is stored exactly as the checkbox
            // shows it, with no inversion.
            pm.agentBehavior.SetPair("abortIfPreRepairFails", checkBoxAbortRepair.Checked);
        }
        public override bool OnLoad()
        {
            scriptEditorControl1.Description = pm.agentBehavior.GetValue("preRepairScriptDescription");
            scriptEditorControl1.Script = pm.agentBehavior.GetValue("preRepairScript");
            // With no stored value the default true shows the abort option checked.
            checkBoxAbortRepair.Checked = pm.agentBehavior.GetBool("abortIfPreRepairFails", true);
            return true;
        }
    }
}
