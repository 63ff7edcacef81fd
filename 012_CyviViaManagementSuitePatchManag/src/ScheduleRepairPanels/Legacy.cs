using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels
{
    /// <summary>
    /// Summary description for Legacy.
    /// </summary>
    [System.ComponentModel.DesignerCategory("UserControl")]
    public class Legacy : ScheduledTaskPanel
    {
        /// <summary>
        /// Static text panel with a single label whose text comes from the resources.
        /// </summary>
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Shows only a fixed label; it loads and saves nothing on the task.
        /// </summary>
        public Legacy()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Returns the name of the Tree Node
        /// </summary>
        public override string TreeNodeName
        {
            get
            {
                // The tree node caption is localized, so the name shown depends on the
                // "LegacyNodeName" resource.
                return L10n.GetString("LegacyNodeName");
            }
        }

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

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Legacy));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // Legacy
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Name = "Legacy";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
