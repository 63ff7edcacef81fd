using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for DetectionPanel.
	/// </summary>
	public class DetectionPanel : PanelObject
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label label3;
		private Label label2;
		private Label label1;

		/// <summary>
		/// Summary page only. Its text comes from resources and it holds no data.
		/// </summary>
		public DetectionPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Occurs before the wizard page is about to move away from the page. When moving forward from
		/// the page, this method is only called if the user pressed the Finish or Next button.
		/// </summary>
		/// <returns>true to allow the user to move away from the page.</returns>
		public override bool OnOk()
		{
			// There is nothing to save, so leaving is always allowed.
			return true;
		}

		/// <summary>
		/// Occurs when the wizard page is initially displayed. You can perform any processing necessary
		/// at this stage.
		/// </summary>
		/// <returns>true to enable the page to prevent it from displaying.</returns>
		public override bool OnLoad()
		{
			// There is nothing to load, so this always returns true.
			return true;
		}

		public override CyviVia.ManagementSuite.WinConsole.Help.HelpIDs HelpID
		{
			get
			{
				return HelpIDs.PackageDetectionSummary;
			}
		}

		public override string TreeNodeName
		{
			get
			{
				// This is the tree node name for the detection rules summary.
				return PatchResources.GetString("TreeNode.PackageDetectionRules");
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectionPanel));
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// DetectionPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "DetectionPanel";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
