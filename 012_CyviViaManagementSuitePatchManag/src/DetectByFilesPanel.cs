using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Panel showing detection by file parameters.
	/// </summary>
	public class DetectByFilesPanel : PanelObject
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DetectByFilesControl detectByFilesControl1;

		public DetectByFilesPanel()
		{
			InitializeComponent();

			// The control is set to the uninstall type, and OnOk reads the files back from
			// UninstallInfo, so this type and that copy must stay paired.
			this.detectByFilesControl1.Type = PatchPropertyFormControls.PatchPropertyControl.ControlType.PatchUninstall;
			this.detectByFilesControl1.Description = PatchBiz.PatchResources.GetString("PackageInstall.DetectByFileDescription");
			this.detectByFilesControl1.labelHeader.Text = PatchBiz.PatchResources.GetString("PackageInstall.DetectByFileHeader");
		}

		/// <summary>
		/// Occurs before the wizard page is about to move away from the page. When moving forward from
		/// the page, this method is only called if the user pressed the Finish or Next button.
		/// </summary>
		/// <returns>true to allow the user to move away from the page.</returns>
		public override bool OnOk()
		{
			// This must run before the copy below, or the rule would get the files as they were
			// before this page's edits.
			this.detectByFilesControl1.UpdateData(true);

			PatchBiz.XML.PatchXML rule = ((PackagePanelManager)PanelManager).v.FirstRule;

			// Detection uses the files that the control wrote into UninstallInfo.
			rule.AssociatedFiles = rule.UninstallInfo.AssociatedFiles;
		
			return true;
		}

		/// <summary>
		/// Occurs when the wizard page is initially displayed. You can perform any processing necessary
		/// at this stage.
		/// </summary>
		/// <returns>true to enable the page to prevent it from displaying.</returns>
		public override bool OnLoad()
		{
			// This loads from the same FirstRule that OnOk writes back to.
			this.detectByFilesControl1.LoadData(((PackagePanelManager)PanelManager).v.FirstRule);
		
			return true;
		}
		
		public override CyviVia.ManagementSuite.WinConsole.Help.HelpIDs HelpID
		{
			get { return HelpIDs.PackageDetectionAppliesTo; }
		}

		public override string TreeNodeName
		{
			get
			{
				return PatchResources.GetString("TreeNode.Files");
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectByFilesPanel));
			this.detectByFilesControl1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControl();
			this.SuspendLayout();
			// 
			// detectByFilesControl1
			// 
			this.detectByFilesControl1.Description = "Detection will occur if any of these conditions are not met.";
			resources.ApplyResources(this.detectByFilesControl1, "detectByFilesControl1");
			this.detectByFilesControl1.Name = "detectByFilesControl1";
			// 
			// DetectByFilesPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.detectByFilesControl1);
			this.Name = "DetectByFilesPanel";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
