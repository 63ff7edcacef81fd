/*
 * Shows a property-sheet dialog for editing one firewall agent behavior. Its three panels (general
 * settings, trusted scope and rules) are declared in PanelXML and loaded through a
 * CyviViaFirewallManager, which SetPropertySheet creates and hands to the base dialog. Each
 * constructor first builds the controls, then the sheet, and then hides the header and title
 * panels. The constructor that takes an existing behavior also makes the dialog read-only when the
 * user lacks edit rights, and it subscribes a tree-selection handler that sends one telemetry
 * event per panel selection; FormClosing removes that handler again. When the form is shown, the
 * panel named by StartPanel is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using System.Diagnostics;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.UI;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.WinConsole.Help;
using System.Collections.Generic;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall
{
	/// <summary>
	/// Summary description for CyviViaFirewallForm.
	/// </summary>
	public class CyviViaFirewallForm : ldPropertySheetDialog
	{
		#region IVars
		private CyviViaFirewallManager _panelManager;

		/// <summary>
		/// Lists the panels a caller can ask to open first, in the same order as the collections in
		/// PanelXML.
		/// </summary>
		public enum Panels
		{
			GeneralSettings,
			TrustedScope,
			ConnectionRules
		}
		/// <summary>
		/// Defaults to GeneralSettings, the first enum value, unless a caller sets StartPanel
		/// before the form is shown.
		/// </summary>
		Panels startPanel;
		public Panels StartPanel
		{
			get { return startPanel; }
			set { startPanel = value; }
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Used for a brand-new behavior, so no read-only check and no telemetry subscription
		/// happen here.
		/// </summary>
		public CyviViaFirewallForm(TreeListNode alternateParentNode)
			: base()
		{
			InitializeComponent();
			SetPropertySheet(alternateParentNode, PatchBiz.AgentBehaviors.CyviViaFirewall.GetNewBehavior());
			base.HideHeaderPanels();
			base.HideTitlePanel();
		}

		public CyviViaFirewallForm(TreeListNode alternateParentNode, PatchBiz.AgentBehaviors.CyviViaFirewall firewall)
			: base()
		{
			InitializeComponent();
			SetPropertySheet(alternateParentNode, firewall);
			base.HideHeaderPanels();
			base.HideTitlePanel();
			// Read-only mode is applied when UserHasEditRight returns false.
			WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(this, firewall, !firewall.UserHasEditRight());
			this.ldPropertySheetCtrl.treeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
		}

		private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Any exception here, such as one from a null node Tag, is discarded, so tracking
			// never interrupts panel selection.
			try
			{
				//split the ldpropsheet.treeview node tag to grab the panels assembly name
				//e.g. CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages
				string[] tag = e.Node.Tag.ToString().Split('.');
				// The last dot-separated segment of the tag is the panel class name. For example,
				// a tag ending in ".TrustedScopePanel" gives "TrustedScopePanel", which becomes a
				// telemetry key.
				string currentPanel = tag[tag.Length - 1];
				//setup a new dictionary and track the event
				var Values = new Dictionary<string, string>();
				Values.Add("Quamenia Firewall Settings Name", _panelManager.agentBehavior.Name);
				Values.Add(currentPanel, Telemetry.FunctionalityAction.SelectedTab.ToString());
				Telemetry.TrackEvent(Telemetry.Component.WinConsole,
					Telemetry.Functionality.Properties,
					Telemetry.FunctionalityAction.SelectedTab,
					Values);
			}
			catch
			{ }
		}

		#endregion

		#region PanelXML
		private string PanelXML
		{
			get
			{
				// Each Collection names a panel class that the base dialog loads from
				// PatchManagement.dll, and their order here is their order in the tree.
				return
@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages.GeneralSettingsPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages.TrustedScopePanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages.FirewallRulesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
</ldPropertySheet>
";
			}
		}
		#endregion

		private void SetPropertySheet(TreeListNode alternateParentNode, PatchBiz.AgentBehaviors.CyviViaFirewall firewall)
		{
			try
			{
				// The manager must exist before the title is built, because the title reads its
				// Name.
				_panelManager = new CyviViaFirewallManager(alternateParentNode, firewall, this);
				_panelManager.Dialog = this;
				panelManager = _panelManager;
				// The title takes the form "<behavior type name> (<behavior name>)".
				this.DialogTitle = string.Format("{0} ({1})", PatchResources.GetString("BehaviorTypeEnum.CyviViaFirewall"), _panelManager.Name);

				LoadXML(this.PanelXML);
			}
			catch (Exception e)
			{
				// Failures are only traced, so the dialog still opens, without panels, if creating
				// the manager or loading the layout throws.
				Trace.WriteLine("Exception loading Ldpropertysheet " + e.Message);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyviViaFirewallForm));
			this.SuspendLayout();
			// 
			// ldPropertySheetCtrl
			// 
			resources.ApplyResources(this.ldPropertySheetCtrl, "ldPropertySheetCtrl");
			this.ldPropertySheetCtrl.Load += new System.EventHandler(this.ldPropertySheetCtrl_Load);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			// 
			// helpButton
			// 
			resources.ApplyResources(this.helpButton, "helpButton");
			// 
			// titlePanel
			// 
			resources.ApplyResources(this.titlePanel, "titlePanel");
			// 
			// dialogLabel
			// 
			resources.ApplyResources(this.dialogLabel, "dialogLabel");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			// 
			// CyviViaFirewallSettingsForm
			// 
			resources.ApplyResources(this, "$this");
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "CyviViaFirewallForm";
			this.ShowIcon = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CyviViaFirewallForm_FormClosing);
			this.Shown += new System.EventHandler(this.CyviViaFirewallSettingsForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CyviViaFirewallSettingsForm_HelpRequested);
			this.ResumeLayout(false);

		}
		#endregion


		public void MakeReadOnly()
		{
			// Only the OK button is disabled; the panel controls themselves are left as they are.
			OkButtonEnable = false;
		}

		#region event handlers		

		private void CyviViaFirewallSettingsForm_Shown(object sender, EventArgs e)
		{
			_panelManager.SelectPanel(StartPanel);
		}

		private void ldPropertySheetCtrl_Load(object sender, EventArgs e)
		{
		}

		private void CyviViaFirewallSettingsForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp(HelpIDs.CyviViaFirewall_CyviViaFirewallForm_HelpPage);
			// Marking the event handled keeps it from passing on to parent controls.
			hlpevent.Handled = true;
		}

		private void CyviViaFirewallForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Removing a handler that was never added, as happens after the new-behavior
			// constructor, does nothing.
			this.ldPropertySheetCtrl.treeView.AfterSelect -= new TreeViewEventHandler(TreeView_AfterSelect);
		}

		#endregion
	}
}
