/*
 * Edits a patch product's ID text, name, vendor and version. LoadData copies these from the
 * PatchProductXML into four text boxes and records the product's numeric ID. SetEditable unlocks
 * the boxes, and UpdateData copies their text back. The ID box is the only one whose lock also
 * depends on the loaded product.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz.XML;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls
{
    /// <summary>
    /// Summary description for DetectPatchProductNodeGeneralInfo.
    /// </summary>
    [DesignerCategory("UserControl")]
    public class GeneralInfoControl : ProductPropertyControl
    {
        private TextBox textBoxID;
        private TextBox textBoxName;
        private TextBox textBoxVendor;
        private TextBox textBoxVersion;
        private Label labelName;
        private Label labelVendor;
        private Label labelHeader;
        private Label labelID;
        private Label labelVersion;
        /// <summary>
        /// The numeric ID from the last LoadData. Only the value -1 allows the ID text to be
        /// edited.
        /// </summary>
        private int productID;
        private Container components = null;

        public GeneralInfoControl()
        {
            // This call is required by the Windows.Forms Designer.
            //
            InitializeComponent();
            helpID = HelpIDs.PatchProductPropertiesGeneralHelp;
        }

        public override void SetEditable(bool editable)
        {
            base.SetEditable(editable);
            // Reads productID, so LoadData must run first; before that, productID is 0 and the ID
            // box stays locked. For example, editable with ID -1 gives ReadOnly false, while
            // editable with ID 42 gives true.
            textBoxID.ReadOnly = !editable || !(productID == -1);
            textBoxName.ReadOnly = !editable;
            textBoxVendor.ReadOnly = !editable;
            textBoxVersion.ReadOnly = !editable;
        }

        public override void LoadData(PatchProductXML productXML)
        {
            base.LoadData(productXML);
            productID = _productXML.ID;
            
            this.textBoxID.Text = _productXML.Prod_ID;
            this.textBoxName.Text = _productXML.Name;
            this.textBoxVendor.Text = _productXML.Vendor;
            this.textBoxVersion.Text = _productXML.Version;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GeneralInfoControl));
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelVendor = new System.Windows.Forms.Label();
            this.labelHeader = new System.Windows.Forms.Label();
            this.textBoxVendor = new System.Windows.Forms.TextBox();
            this.textBoxID = new System.Windows.Forms.TextBox();
            this.labelID = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // labelVendor
            // 
            resources.ApplyResources(this.labelVendor, "labelVendor");
            this.labelVendor.Name = "labelVendor";
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.Name = "labelHeader";
            // 
            // textBoxVendor
            // 
            resources.ApplyResources(this.textBoxVendor, "textBoxVendor");
            this.textBoxVendor.Name = "textBoxVendor";
            this.textBoxVendor.ReadOnly = true;
            // 
            // textBoxID
            // 
            resources.ApplyResources(this.textBoxID, "textBoxID");
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.ReadOnly = true;
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // textBoxVersion
            // 
            resources.ApplyResources(this.textBoxVersion, "textBoxVersion");
            this.textBoxVersion.Name = "textBoxVersion";
            this.textBoxVersion.ReadOnly = true;
            // 
            // GeneralInfoControl
            // 
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.textBoxVersion);
            this.Controls.Add(this.textBoxID);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelVendor);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxVendor);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.labelName);
            this.Name = "GeneralInfoControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Writes all four boxes straight back regardless of Editable, so there is no pending state
        /// to commit. _productXML must already be set by LoadData.
        /// </summary>
        public override void UpdateData(bool includePendingChanges)
        {
            base.UpdateData(false);
            _productXML.Prod_ID = this.textBoxID.Text;
            _productXML.Name = this.textBoxName.Text;
            _productXML.Vendor = this.textBoxVendor.Text;
            _productXML.Version = this.textBoxVersion.Text;
        }
    }
}
