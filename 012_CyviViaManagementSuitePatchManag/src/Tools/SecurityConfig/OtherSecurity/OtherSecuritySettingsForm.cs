/*
 * Hosts the other-security property sheet. SetPropertySheet creates an OtherSecurityPanelManager
 * for the given behavior, hands it to the base dialog, sets the title and loads the panel layout
 * from PanelXML. The layout puts the general page at the root, expanded, with the application
 * blocker and spyware pages beneath it. The Lta8021xSupportPanel page is added only when the LTA
 * key value says to display it.
 */
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchBiz.UI;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Framework;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;

using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
	public class OtherSecuritySettingsForm : ldPropertySheetDialog
	{
		#region Properties
		private OtherSecurityPanelManager _panelManager;
		public OtherSecurityPanelManager PM { get { return _panelManager; } }
		#endregion

		#region Form Constructors
		/// <summary>
		/// Initialised as a field so that it exists before the constructor body calls
		/// SetPropertySheet, which reads it through PanelXML.
		/// </summary>
		private LtaKeyValue _ltaKeyValue = new LtaKeyValue();

		public OtherSecuritySettingsForm(OtherSecurityBehavior ab)
			: base()
		{

			SetPropertySheet(ab);

			base.HideTitlePanel();

			this.ShowIcon = false;
		}


		private void SetPropertySheet(OtherSecurityBehavior ab)
		{
			try
			{
				titlePanel.Visible = false;
				_panelManager = new OtherSecurityPanelManager(ab);
				_panelManager.ParentLDPropSheet = this;

				panelManager = _panelManager;
				// The title takes the form "<dialog title> (<behavior name>)".
				this.DialogTitle = string.Format("{0} ({1})",PatchResources2.OtherSecurityBehavior_DialogTitle, ab.Name);
				
				LoadXML(this.PanelXML);					
			}
			catch (Exception e)
			{
				// Errors are only logged, so the dialog still opens, without panels, if creating
				// the manager or loading the layout fails.
				RollingLog.Log("OtherSecuritySettingsForm loading Ldpropertysheet " + e.Message);
			}
		}

		private string PanelXML
		{
			get
			{
				// LtaConfiguredToDisplay is checked each time this property is read, and the
				// Lta8021xSupportPanel node is included only while it is true.
				return
@"<?xml version=""1.0"" encoding=""utf-8""?><ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">" +
					@"<Collection class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity.GeneralPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"" expand=""true"">" +
					@"<Node class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity.ApplicationBlockerPanel""></Node>
"
					+
					@"<Node class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity.SpywarePanel""></Node>
" +
					(_ltaKeyValue.LtaConfiguredToDisplay ?
					@"<Node class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity.Lta8021xSupportPanel""></Node>
"
					: "") +
					@"</Collection>
</ldPropertySheet>";
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Casts e to HelpEventArgs to mark it handled, so it expects to receive that type.
		/// </summary>
		private void helpButton_Click(object sender, EventArgs e)
		{
			((System.Windows.Forms.HelpEventArgs)(e)).Handled = true;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Makes Enter trigger the OK button again.
		/// </summary>
		public void RestoreAcceptButton()
		{
			this.AcceptButton = this.okButton;
		}
		#endregion
	}
}
