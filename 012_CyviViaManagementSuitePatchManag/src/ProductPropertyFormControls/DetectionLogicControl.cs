/*
 * A fixed page of three labels whose text and layout come entirely from the control's resources.
 * It keeps no data, so the inherited LoadData, UpdateData and ChangesPending apply unchanged.
 */
#region Namespaces

using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls
{
    /// <summary>
    /// Summary description for PatchPropertyDetectionLogic.
    /// </summary>
    [DesignerCategory("UserControl")]
    public class DetectionLogicControl : ProductPropertyControl
    {
        private Label label1;

        private Label label2;

        private Label label3;
        private Container components = null;

        public DetectionLogicControl()
        {
            // This call is required by the Windows.Forms Designer.
            //
            InitializeComponent();
            // Replaces the base class's default help topic so this page opens its own help.
            helpID = HelpIDs.PatchProductPropertiesDetectionLogicHelp;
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DetectionLogicControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // DetectionLogicControl
            // 
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "DetectionLogicControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
