/*
 * Shows a patch's detect script and its description in an embedded script editor, exposed as
 * Description and Script. LoadData copies the Advanced detect-script fields of the patch XML into
 * the editor, and UpdateData writes them back. Both do this only when Type is PatchDetect. For
 * PatchUninstall, the control instead swaps its description label text and enables itself, when
 * shown, only if the patch reports CanRepair.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	[DesignerCategory("UserControl")] // Used by the PropertySheetContainer to determine which controls should be loaded.
	public class AdvancedControl : PatchPropertyControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelDescription;
		private IContainer components;
		private ScriptEditorControl scriptEditorControl1;
		
		/// <summary>
		/// Gets or sets the description of the script.
		/// </summary>
		public string Description
		{
			get { return scriptEditorControl1.Description; }
			set { scriptEditorControl1.Description = value; }
		}

		/// <summary>
		/// Gets or sets the script.
		/// </summary>
		public string Script
		{
			get { return scriptEditorControl1.Script; }
			set { scriptEditorControl1.Script = value; }
		}
		
		/// <summary>
		/// Applies the base editable state first, then makes the script editor read-only whenever
		/// editing is off.
		/// </summary>
		public override void SetEditable(bool editable)
		{
            base.SetEditable(editable);
            this.scriptEditorControl1.ReadOnly = !editable;
		}
		
		/// <summary>
		/// Only the PatchUninstall type replaces the description label text; every type starts the
		/// editor in Detect script mode.
		/// </summary>
		public AdvancedControl(PatchPropertyControl.ControlType type)
			: base(type)
		{
			InitializeComponent();
			
			this.helpID = CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.PatchPropertiesSheet;
			scriptEditorControl1.ScriptType = ScriptEditorControl.ScriptTypeEnum.Detect;
			
			if (type == PatchPropertyControl.ControlType.PatchUninstall)
				labelDescription.Text = PatchResources.GetString("PatchUninstall.AdvancedDescription");
		}
		
		/// <summary>
		/// Sets the same help ID and Detect mode as the typed constructor but never changes the
		/// description label.
		/// </summary>
		public AdvancedControl()
		{
			InitializeComponent();
			
			this.helpID = CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.PatchPropertiesSheet;
			scriptEditorControl1.ScriptType = ScriptEditorControl.ScriptTypeEnum.Detect;
		}
		
		public override void UpdateData(bool includePendingChanges)
		{
			if(Type == ControlType.PatchDetect)
			{
				this._patchXML.Advanced.DetectScriptDescription = this.Description;
				this._patchXML.Advanced.DetectScript = this.Script;
			}
		}
		
		/// <summary>
		/// Reads _patchXML right after base.LoadData without assigning it here, so the base call
		/// must have stored the patch first.
		/// </summary>
		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			
			if (Type == ControlType.PatchDetect)
			{
				this.Description = this._patchXML.Advanced.DetectScriptDescription;
				this.Script = this._patchXML.Advanced.DetectScript;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedControl));
            label1 = new System.Windows.Forms.Label();
            labelDescription = new System.Windows.Forms.Label();
            scriptEditorControl1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.ScriptEditorControl();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.BackColor = SystemColors.Control;
            label1.Name = "label1";
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.BackColor = SystemColors.Control;
            labelDescription.Name = "labelDescription";
            // 
            // scriptEditorControl1
            // 
            resources.ApplyResources(scriptEditorControl1, "scriptEditorControl1");
            scriptEditorControl1.Description = "";
            scriptEditorControl1.Name = "scriptEditorControl1";
            scriptEditorControl1.ReadOnly = false;
            scriptEditorControl1.Script = "";
            scriptEditorControl1.ShowDescription = true;
            // 
            // AdvancedControl
            // 
            BackColor = SystemColors.Control;
            Controls.Add(scriptEditorControl1);
            Controls.Add(label1);
            Controls.Add(labelDescription);
            Name = "AdvancedControl";
            VisibleChanged += new System.EventHandler(AdvancedControl_VisibleChanged);
            ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// Re-evaluates Enabled only when an uninstall control becomes visible; with no patch
		/// loaded yet, Enabled keeps its current value.
		/// </summary>
		private void AdvancedControl_VisibleChanged(object sender, EventArgs e)
		{
			if (Type == ControlType.PatchUninstall && Visible)
			{
				if (_patchXML != null)
				{
					Enabled = _patchXML.CanRepair;
				}
			}
		}
	}
}
