using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PanelObjectInterface;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// Base for the rule property pages. It supplies the shared help topic and accept-everything
	/// defaults that the pages override.
	/// </summary>
	public class FwRulePanelObject : PanelObject
	{
		private System.ComponentModel.IContainer components;

		public FwRulePanelObject()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override HelpIDs HelpID
		{
			get
			{
				return HelpIDs.FIREWALL_CONFIGURATION_RULE_PANEL;
			}
		}

		/// <summary>
		/// By default there is no error and the panel is always valid.
		/// </summary>
		public virtual bool ValidatePanel(out string errorMsg)
		{
			errorMsg = "";
			return true;
		}

		public virtual void EnableControls()
		{
			// Walks only direct children. Controls inside a group box follow their container's
			// Enabled state.
			foreach (Control ctrl in this.Controls)
			{
				ctrl.Enabled = true;
			}
		}

		public virtual void DisableControls()
		{
			foreach (Control ctrl in this.Controls)
			{
				ctrl.Enabled = false;
			}
		}

		public override bool OnLoad()
		{
			return true;
		}

		public override bool OnOk()
		{
			return true;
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
			this.SuspendLayout();
			// 
			// FwRulePanelObject
			// 
			this.Name = "FwRulePanelObject";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
