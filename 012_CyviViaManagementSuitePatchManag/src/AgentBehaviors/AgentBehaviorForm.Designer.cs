using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public partial class AgentBehaviorForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentBehaviorForm));
            this.SuspendLayout();
            // 
            // ldPropertySheetCtrl
            // 
            resources.ApplyResources(this.ldPropertySheetCtrl, "ldPropertySheetCtrl");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            // 
            // titlePanel
            // 
            resources.ApplyResources(this.titlePanel, "titlePanel");
            // 
            // dialogLabel
            // 
            resources.ApplyResources(this.dialogLabel, "dialogLabel");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // 
            // AgentBehaviorForm
            // 
            resources.ApplyResources(this, "$this");
            this.DialogTitle = "Distribution and Patch settings";
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "AgentBehaviorForm";
            this.ShowIcon = false;
            this.Shown += new System.EventHandler(this.AgentBehaviorForm_Shown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
