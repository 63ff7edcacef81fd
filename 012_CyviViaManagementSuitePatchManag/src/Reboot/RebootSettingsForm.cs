using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.Database;

using System.ComponentModel;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
	/// <summary>
	/// Dialog to edit a reboot settings.
	/// </summary>
	public class RebootSettingsForm : ldPropertySheetDialog
	{
		private RebootPanelManager _panelManager;
		private Container components = null;

		public RebootPanelManager RebootPM
		{
			get
			{
				return _panelManager;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ab">What reboot settings to edit.
		/// </param>
		public RebootSettingsForm(RebootBehavior ab)
		{
			SetPropertySheet(ab);
			this.HideTitlePanel();

			this.ShowIcon = false;
		}

		/// <summary>
		/// Any exception during setup is logged and swallowed, so the dialog can still open with
		/// some or all panels missing.
		/// </summary>
		private void SetPropertySheet(RebootBehavior ab)
		{
			try
			{
				this.titlePanel.Visible = false;
				
				// Create the panel manager, we'll pass this to each panel.
				_panelManager = new RebootPanelManager(ab);
				_panelManager.ParentLDPropSheet = this;
				
				// Set the panel manager, then change the title
				this.panelManager = _panelManager;
				// This produces, for example, "<dialog title> (<behavior name>)".
				this.DialogTitle = string.Format("{0} ({1})", PatchResources2.RebootBehavior_DialogTitle, ab.Name);
				
				this.LoadXML(this.PanelXML);
			}
			catch (Exception ex)
			{
				RollingLog.Log("RebootSetttingException loading Ldpropertysheet " + ex.Message);
			}
		}

		/// <summary>
		///  Panel xml, this specifies the panels and the order they appear.
		/// </summary>
		private string PanelXML
		{
			get
			{
				return 
					@"<?xml version=""1.0"" encoding=""utf-8""?><ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">" +
					@"<Collection class=""CyviVia.ManagementSuite.PatchManagement.Reboot.GeneralPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"" expand=""true"">"+
					@"<Node class=""CyviVia.ManagementSuite.PatchManagement.Reboot.PromptPanel""></Node>" + "\r\n" +
					@"<Node class=""CyviVia.ManagementSuite.PatchManagement.Reboot.AutoRebootPanel""></Node>" + "\r\n" +
					@"<Node class=""CyviVia.ManagementSuite.PatchManagement.Reboot.ProcessPanel""></Node>" + "\r\n" +
					@"</Collection>" + "\r\n" +
					@"</ldPropertySheet>";
			}
		}

		private void helpButton_Click(object sender, System.EventArgs e)
		{
			((HelpEventArgs)e).Handled = true;
		}

		/// <summary>
		/// Restore's the acceptbutton to the ok button on the main settings form.
		/// </summary>
		public void RestoreAcceptButton()
		{
			// Makes Enter trigger OK on this form again.
			this.AcceptButton = this.okButton;
		}
		#region Form Designer generated code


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


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "RebootSettingsForm";
		}
		#endregion
		#endregion
	}
}
