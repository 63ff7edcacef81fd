namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    using CyviVia.ManagementSuite.ldPropertySheet;

    /// <summary>
    /// The property sheet that adds or edits one rule of the Windows firewall settings: its
    /// general, program, ports, scope, profile and action pages, moved to and from the rule by
    /// AddEditRulePanelManager. The caller fills the manager (rule, rule set, direction) and then
    /// calls SetPropertySheet before showing the dialog.
    /// </summary>
    public class FirewallAddEditRuleForm : ldPropertySheetDialog
    {
        private const string PanelXML =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
<Collection class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FwRuleGeneralPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FwRuleAddProgramPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FwRulePortPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FwRuleScopePanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FwRuleProfilePanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FwRuleActionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";

        public FirewallAddEditRuleForm()
        {
            AddEditRulePanelManager manager = new AddEditRulePanelManager();
            manager.Dialog = this;
            this.panelManager = manager;
            this.HideHeaderPanels();
        }

        /// <summary>
        /// Loads the rule pages; the pages read the rule the manager holds as they load.
        /// </summary>
        public void SetPropertySheet()
        {
            this.LoadXML(PanelXML);
        }
    }
}
