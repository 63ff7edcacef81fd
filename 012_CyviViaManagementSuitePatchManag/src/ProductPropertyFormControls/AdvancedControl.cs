/*
 * Shows and edits a product's detection script and its description through one embedded script
 * editor, which holds the only working copy of both values while the page is open. LoadData first
 * lets the base class store the product XML in _productXML, then pushes the two Advanced fields
 * into the editor. UpdateData copies the editor's current text back into those same fields, so
 * LoadData has to run before UpdateData. SetEditable locks or unlocks the editor along with the
 * base state.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;
#endregion

namespace CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls
{
	[DesignerCategory("UserControl")]
	public class AdvancedControl : ProductPropertyControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelDescription;
		private System.ComponentModel.IContainer components;
	    
        private CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.ScriptEditorControl scriptEditorControl;

		/// <summary>
		/// Reads and writes straight through to the editor, with no copy kept on this control;
		/// Script below works the same way.
		/// </summary>
		public string Description
		{
			get
			{
				return scriptEditorControl.Description;
			}
			set
			{
				scriptEditorControl.Description = value;
			}
		}

		public string Script
		{
			get
			{
				return scriptEditorControl.Script;
			}
			set
			{
				scriptEditorControl.Script = value;
			}
		}

		public override void SetEditable(bool editable)
		{			
			base.SetEditable(editable);

			// The editor's ReadOnly is the inverse of editable, so a read-only page still shows
			// the script and description.
			scriptEditorControl.ReadOnly = !editable;		
		}


		public AdvancedControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Set after InitializeComponent, because the editor only exists once the designer code
            // has created it.
            scriptEditorControl.ScriptType = ScriptEditorControl.ScriptTypeEnum.Product;

            this.helpID = HelpIDs.ProductPropertyFormDetectionScript;
		}

		public override void UpdateData(bool includePendingChanges)
		{
			// Writes both values on every call, whatever includePendingChanges says.
			_productXML.Advanced.DetectScriptDescription = Description;
			_productXML.Advanced.DetectScript = Script;
		}
		
		public override void LoadData(PatchProductXML productXML)
		{
			base.LoadData(productXML);
			
			Description = _productXML.Advanced.DetectScriptDescription;
			Script = _productXML.Advanced.DetectScript;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedControl));
            this.label1 = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.scriptEditorControl = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.ScriptEditorControl();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Name = "label1";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.BackColor = System.Drawing.SystemColors.Control;
            this.labelDescription.Name = "labelDescription";
            // 
            // scriptEditorControl
            // 
            resources.ApplyResources(this.scriptEditorControl, "scriptEditorControl");
            this.scriptEditorControl.Description = "";
            this.scriptEditorControl.Name = "scriptEditorControl";
            this.scriptEditorControl.ReadOnly = false;
            this.scriptEditorControl.Script = "";
            this.scriptEditorControl.ShowDescription = true;
            // 
            // AdvancedControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.scriptEditorControl);
            this.Name = "AdvancedControl";
            this.VisibleChanged += new System.EventHandler(this.AdvancedControl_VisibleChanged);
            this.ResumeLayout(false);

		}
		#endregion

        #region Event handlers

        private void AdvancedControl_VisibleChanged(object sender, EventArgs e)
        {
        }

        #endregion      
    }
}
