/*
 * Base class for product-property pages. It holds the shared PatchProductXML reference, the
 * Editable flag and the help topic, and it defines the SetEditable, LoadData, UpdateData and
 * ChangesPending hooks that derived pages override. In the base class these hooks only set the
 * flag, store the product, do nothing, and return false.
 */
#region Namespaces

using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz.XML;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls
{
    /// <summary>
    /// Summary description for ProductPropertyControl.
    /// </summary>
    [DesignerCategory("UserControl")]
    public class ProductPropertyControl : UserControl
    {
        private Container components = null;
        public HelpIDs helpID = HelpIDs.PatchProductPropertiesGeneralHelp;
        /// <summary>
        /// Set by LoadData and read by derived pages; it is null until LoadData runs.
        /// </summary>
        protected PatchProductXML _productXML;
        public bool Editable = false;

        public ProductPropertyControl()
        {
            InitializeComponent();
            // Pages start hidden, so the owner must set Visible to show one.
            Visible = false;
        }

        public virtual void SetEditable(bool editable)
        {
            this.Editable = editable;
        }

        public virtual void LoadData(PatchProductXML productXML)
        {
            _productXML = productXML;
        }

        public virtual void UpdateData(bool includePendingChanges)
        {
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

        public virtual bool ChangesPending()
        {
            return false;
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProductPropertyControl));
            this.SuspendLayout();
            // 
            // ProductPropertyControl
            // 
            this.Name = "ProductPropertyControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

    }
}
