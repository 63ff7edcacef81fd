/*
 * Hosts a property-sheet dialog for editing one endpoint security behavior. Each constructor
 * builds the designer layout first. SetPropertySheet then creates an EndpointSecurityManager
 * around the behavior, registers it as the sheet's panel manager, titles the dialog and loads the
 * panel tree from PanelXML. When the dialog is shown, it asks the manager to select StartPanel.
 * While it is open, tree selections are reported to telemetry, and that handler is removed on
 * closing. The manager holds the panel instances, so panel selection, validation and saving all go
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using CyviVia.ManagementSuite.Data;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity
{
    public class EndpointSecurityForm : ldPropertySheetDialog
    {
        /// <summary>
        /// Set by SetPropertySheet and used by the Shown and tree-selection handlers; it also keeps
        /// the panel instances collected when the sheet loads.
        /// </summary>
        EndpointSecurityManager _panelManager;

        /// <summary>
        /// Values passed to EndpointSecurityManager.SelectPanel; values it has no case for, such as
        /// Schedule or TrustPanel, end up showing General Settings.
        /// </summary>
        public enum Panels
        {
            GeneralSettings,
            SecurityPolicy,
            TrustedLocation,
            DigitalSignatures,
            Schedule,
            TrustedFolders,
            MonitoredFolders,
            IntermediatePatching,
            AutomateRemediationPanel,
            TriggersPanel,
            ActionsPanel,
            AdvancedPanel,
            TrustPanel,
            ApplicationFileListsPanel
        }

        /// <summary>
        /// Defaults to GeneralSettings, the first enum value, unless a caller sets StartPanel
        /// before the dialog is shown.
        /// </summary>
        Panels startPanel;
        public Panels StartPanel
        {
            get { return startPanel; }
            set { startPanel = value; }
        }

        /// <summary>
        /// Edits a fresh behavior from GetNewBehavior and, unlike the other constructor, adds no
        /// tree-selection handler.
        /// </summary>
        public EndpointSecurityForm(TreeListNode alternateParentNode)
        {
            InitializeComponent();

            SetPropertySheet(alternateParentNode, PatchBiz.AgentBehaviors.EndpointSecurity.GetNewBehavior());
            HideHeaderPanels();
            HideTitlePanel();
        }

        /// <summary>
        /// Edits an existing behavior; the AfterSelect subscription made here is removed again in
        /// EndpointSecurityForm_FormClosing.
        /// </summary>
        public EndpointSecurityForm(TreeListNode alternateParentNode, PatchBiz.AgentBehaviors.EndpointSecurity endpointSecurity)
        {
            InitializeComponent();

            SetPropertySheet(alternateParentNode, endpointSecurity);
            HideHeaderPanels();
            HideTitlePanel();
            ldPropertySheetCtrl.treeView.AfterSelect += TreeView_AfterSelect;
        }

        void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Takes the last dot-separated segment of the node tag as the panel key: a tag
                // ending in "EndpointSecurityPages.TriggersPanel" yields "TriggersPanel", and a
                // tag with no dots is used whole.
                var tag = e.Node.Tag.ToString().Split('.');
                var panel = tag[tag.Length - 1];
                // The event carries the behavior name plus one entry whose key is the panel
                // segment and whose value is the action name; any exception, including one from a
                // null tag, is swallowed so a telemetry failure does not interrupt the selection.
                Telemetry.TrackEvent(
                    Telemetry.Component.PatchAndCompliance,
                    Telemetry.Functionality.EndpointSecurity,
                    Telemetry.FunctionalityAction.EndpointSecuritySelectSubTaskPanel,
                    new Dictionary<string, string>
                    {
                        ["EPS Settings Name"] = _panelManager.agentBehavior.Name,
                        [panel] = Telemetry.FunctionalityAction.EndpointSecuritySelectSubTaskPanel.ToString()
                    });
            }
            catch
            { }
        }

        /// <summary>
        /// Lets other code add a panel object to the sheet under a class path; the form only
        /// forwards the call to the sheet control.
        /// </summary>
        public void LoadNewPanel(string classPath, PanelObject panel)
        {
            this.ldPropertySheetCtrl.loadPanelObject(classPath, panel);
        }

        /// <summary>
        /// The XML by which to configure the tree and the individual panels.
        /// </summary>
        public string PanelXML
        {
            get
            {
                // Declares six top-level tree entries in this order: General Settings, Security
                // Policy, Monitored Folders, Intermediate Patching, Automate Remediation and
                // Advanced. The last two carry expand="true" and nest child nodes: Triggers and
                // Actions under Automate Remediation, and Trusted Folders, Digital Signatures and
                // Application File Lists under Advanced. The final segment of each class path is
                // what TreeView_AfterSelect reports to telemetry.
                return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                    "<ldPropertySheet xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n" +
                    "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.GeneralSettingsPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n" +

                    // SecurityPolicyPanel
                    "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.SecurityPolicyPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n" +
                    // MonitoredFoldersPanel
                    "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.MonitoredFoldersPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n" +
                     // IntermediatePatchingPanel
                    "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.IntermediatePatchingPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n" +
                    // AutomateRemediationPanel
                    "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.AutomateRemediationPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\" expand=\"true\">\r\n" +
                    "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.TriggersPanel\"></Node>\r\n" +
                    "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.ActionsPanel\"></Node>\r\n" +
                    "</Collection>\r\n" +
                    // AdvancedPanel
                    "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.AdvancedPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\" expand=\"true\">\r\n" +
                    "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.TrustedFoldersPanel\"></Node>\r\n" +
                    "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.DigitalSignaturesPanel\"></Node>\r\n" +
                    "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.ApplicationFileListsPanel\"></Node>\r\n" +
                    "</Collection>\r\n" +
                    "</ldPropertySheet>\r\n";
            }
        }

        /// <summary>
        /// The manager is created and assigned to panelManager before anything else, because the
        /// title reads the manager's Name and LoadXML runs only after the manager is in place. Any
        /// exception is only written to the trace output, and the constructor carries on.
        /// </summary>
        void SetPropertySheet(TreeListNode alternateParentNode, PatchBiz.AgentBehaviors.EndpointSecurity eps)
        {
            try
            {
                _panelManager = new EndpointSecurityManager(alternateParentNode, eps, this);
                _panelManager.Dialog = this;
                panelManager = (PanelManager)_panelManager;

                // For a behavior named Servers, the title reads as the localized behavior-type
                // string followed by " (Servers)".
                DialogTitle = String.Format("{0} ({1})", PatchResources.GetString("BehaviorTypeEnum.EndpointSecurity"), _panelManager.Name);

                LoadXML(PanelXML);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception loading Ldpropertysheet " + e.Message);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Sets DialogTitle to a fixed text, but both constructors call SetPropertySheet
        /// afterwards, which replaces it with the behavior-specific title. This method also hooks
        /// the FormClosing, Shown and HelpRequested handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EndpointSecurityForm));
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
            // EndpointSecurityForm
            // 
            resources.ApplyResources(this, "$this");
            DialogTitle = "Endpoint Security";
            this.ForeColor = System.Drawing.Color.White;
            this.MinimizeBox = false;
            this.Name = "EndpointSecurityForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(EndpointSecurityForm_FormClosing);
            this.Shown += new EventHandler(EndpointSecurityForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(EndpointSecurityForm_HelpRequested);



            this.ResumeLayout(false);
        }

        #endregion
        #region External Events
        /// <summary>
        /// Only disables the OK button; EndpointSecurityManager.MakeReadOnly disables the panel
        /// controls separately.
        /// </summary>
        public void MakeReadOnly()
        {
            this.OkButtonEnable = false;
        }
        #endregion

        /// <summary>
        /// Selects StartPanel each time the form is shown, so StartPanel must be set before
        /// ShowDialog to take effect.
        /// </summary>
        void EndpointSecurityForm_Shown(object sender, EventArgs e)
        {
            this._panelManager.SelectPanel(this.StartPanel);
        }

        void EndpointSecurityForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // Skips requests a control has already handled, and marks this one handled so it is
            // not answered again further up.
            if (hlpevent.Handled == false)
            {
                CyviVia.ManagementSuite.WinConsole.Help.HelpApi.Help.ShowHelp(CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.PatchAndComplianceSecurityConfig);
                hlpevent.Handled = true;
            }
        }

        void EndpointSecurityForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removes the handler added by the second constructor; removing a handler that was
            // never added, as with the first constructor, has no effect.
            ldPropertySheetCtrl.treeView.AfterSelect -= TreeView_AfterSelect;
        }
    }
}
