using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Panel showing detection by registry key.
	/// </summary>
	public class DetectByRegPanel : PanelObject
	{
		private DetectByRegKeyControl detectByRegKeyControl1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public DetectByRegPanel()
		{
			InitializeComponent();

			// The control is set to the uninstall type, and OnOk reads the keys back from
			// UninstallInfo, so this type and that copy must stay paired.
			this.detectByRegKeyControl1.Type = PatchPropertyFormControls.PatchPropertyControl.ControlType.PatchUninstall;
			this.detectByRegKeyControl1.Description = PatchResources.GetString("PackageUninstall.DetectByRegKeyDescription");
			this.detectByRegKeyControl1.labelSummary.Text = PatchResources.GetString("PackageUninstall.DetectByRegKeySummary");
		}

		/// <summary>
		/// Occurs before the wizard page is about to move away from the page. When moving forward from
		/// the page, this method is only called if the user pressed the Finish or Next button.
		/// </summary>
		/// <returns>true to allow the user to move away from the page.</returns>
		public override bool OnOk()
		{
			// This must run before the copy below, or the rule would get the keys as they were
			// before this page's edits.
			this.detectByRegKeyControl1.UpdateData(true);

			PatchBiz.XML.PatchXML rule = ((PackagePanelManager)PanelManager).v.FirstRule;

			// Detection uses the registry keys that the control wrote into UninstallInfo.
			rule.AssociatedRegistryKeys = rule.UninstallInfo.AssociatedRegistryKeys;
		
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
			this.detectByRegKeyControl1.LoadData(((PackagePanelManager)PanelManager).v.FirstRule);
		
			return true;
		}

		public override CyviVia.ManagementSuite.WinConsole.Help.HelpIDs HelpID
		{
			get { return HelpIDs.PackageDetectionSettings; }
		}

		public override string TreeNodeName
		{
			get
			{
				return PatchResources.GetString("TreeNode.RegistrySettings");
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectByRegPanel));
			this.detectByRegKeyControl1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByRegKeyControl();
			this.SuspendLayout();
			// 
			// detectByRegKeyControl1
			// 
			this.detectByRegKeyControl1.Description = "Registry keys used for detection";
			resources.ApplyResources(this.detectByRegKeyControl1, "detectByRegKeyControl1");
			this.detectByRegKeyControl1.Name = "detectByRegKeyControl1";
			// 
			// DetectByRegPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.detectByRegKeyControl1);
			this.Name = "DetectByRegPanel";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
