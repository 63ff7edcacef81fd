/*
 * Builds the firewall behavior property sheet: the constructor creates a
 * FirewallSettingsPanelManager, links it with the dialog both ways, and loads a panel layout
 * chosen by the behavior's OSType. The panel manager later reads those panels to validate and
 * save. Once the sheet is loaded, the constructor hides the header and title panels and switches
 * the sheet to read-only when the current user lacks behavior edit rights.
 */
namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    using System;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.Data;
    using CyviVia.ManagementSuite.UserManagement.Business;
    using CyviVia.ManagementSuite.WinConsole;
    using CyviVia.ManagementSuite.ldPropertySheet;
    using System.Windows.Forms;
    using System.ComponentModel;
    using CyviVia.ManagementSuite.PatchBiz;
    using PatchManagement;
    using System.Diagnostics;

    /// <summary>
    /// Summary description for FirewallSettingsForm.
    /// </summary>
    public class FirewallSettingsForm : ldPropertySheetDialog
    {
        /// <summary>
        /// Holds the behavior and the loaded panels. It is created in SetPropertySheet, and
        /// PanelXML reads it, so it must be set before the XML is loaded.
        /// </summary>
        private FirewallSettingsPanelManager _panelManager;

        /// <summary>
        /// Initializes an instance of the FirewallSettingsForm.
        /// </summary>
        /// <param name="alternateParentNode">the alernate parent node, can be null if there is no alternate parent</param>
        public FirewallSettingsForm(TreeListNode alternateParentNode)
        {
        }


        /// <summary>
        /// Initializes an instance of the FirewallSettingsForm.
        /// </summary>
        /// <param name="alternateParentNode">the alernate parent node, can be null if there is no alternate parent</param>
        /// <param name="ab"></param>
        public FirewallSettingsForm(TreeListNode alternateParentNode, AgentBehavior ab)
        {
            // Must run first: it creates _panelManager and loads the panels, and the read-only
            // step below works on those loaded panels.
            this.SetPropertySheet(alternateParentNode, ab);
            this.HideHeaderPanels();
            this.HideTitlePanel();
            // Check to see if we have edit rights or not
            bool editRights = ResolutionFactory.CheckRights(DALSALORRights.Behavior_Retrieve, DALSALORRights.Behavior_AddEdit);
            // Set read-only mode based on if we are on a child node
            CyviVia.ManagementSuite.WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(this, ab, !editRights);
        }

        /// <summary>
        /// Gives the property-sheet XML naming which panel classes to create. A behavior whose
        /// OSType is "Windows" gets the general panel plus the exceptions panel. Any other OSType
        /// gets the general panel plus the inbound and outbound panels.
        /// </summary>
        private string PanelXML
        {
            get
            {
                // SaveBehavior in the panel manager makes the same test to decide whether to read
                // the exceptions panel or merge the inbound and outbound panels, so the two must
                // stay in step.
                if (_panelManager.InternalAgentBehavior.OSType == AgentBehavior.FirewallType.Windows.ToString())
                {
                    return
@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.GeneralSettingsPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FirewallExceptionsPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
</ldPropertySheet>
";
                }
                else
                {
                    return
@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.GeneralSettingsPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.InboundPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
<Collection 
class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.OutboundPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
</Collection>
</ldPropertySheet>
";

                }
            }
        }

        /// <summary>
        /// Sets the settings based on Behavior.
        /// </summary>
        /// <param name="alternateParentNode">the alertnate parent node</param>
        /// <param name="ab">the behavior.</param>

        private void SetPropertySheet(TreeListNode alternateParentNode, AgentBehavior ab)
        {
            // A failure here is only traced, so the dialog still opens, but with whatever panels
            // were loaded before the exception.
            try
            {
                _panelManager = new FirewallSettingsPanelManager(alternateParentNode, ab);
                _panelManager.Dialog = this;
                // Hands the manager to the base dialog, which routes its OK, Cancel, Apply and
                // Load handling through it.
                this.panelManager = _panelManager;
                // The title is the localized Windows Firewall label followed by the behavior name
                // in parentheses, for example "Windows Firewall (Office)".
                this.DialogTitle = string.Format("{0} ({1})", PatchResources.GetString("BehaviorTypeEnum.WindowsFirewall"), _panelManager.Name);
                this.Icon = PMResource.WindowsFirewall;
                // PanelXML reads _panelManager.InternalAgentBehavior, so this call must come after
                // the manager is created above.
                this.LoadXML(PanelXML);

            }
            catch (Exception e)
            {
                // Only e.Message goes to the trace listeners, so the stack trace is lost.
                Trace.WriteLine("Exception loading Ldpropertysheet " + e.Message);
            }
        }

        /// <summary>
        /// Applies localized resources to the controls inherited from the base dialog, then sets
        /// the form's name, placeholder title and icon visibility.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirewallSettingsForm));
            this.SuspendLayout();
            // 
            // ldPropertySheetCtrl
            // 
            resources.ApplyResources(this.ldPropertySheetCtrl, "ldPropertySheetCtrl");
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // titlePanel
            // 
            resources.ApplyResources(this.titlePanel, "titlePanel");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // 
            // FirewallSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DialogTitle = "FirwallSettingsForm";
            this.Name = "FirewallSettingsForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }
}
