/*
 * Builds the HIPS settings dialog as a property sheet: a HipsSettingsPanelManager wraps a
 * HipsState, either a new behavior or one passed in, and becomes the manager that the panels read
 * through PanelManager. The panel tree is loaded from an XML description that names panel classes,
 * expanded, and the sheet control is then resized to fit above label1. When opened with an
 * existing state, each tree selection sends a telemetry event naming the settings and the chosen
 * panel; the handler is detached when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Hips
{
  public class hipsps : CyviVia.ManagementSuite.ldPropertySheet.ldPropertySheetDialog
  {
    /// <summary>
    /// Created in SetPropertySheet and also assigned to the base panelManager, so the dialog and
    /// its panels share one instance.
    /// </summary>
    private HipsSettingsPanelManager _panelManager;

    public hipsps(TreeListNode alternateParentNode)
    {
      InitializeComponent();
      SetPropertySheet(alternateParentNode, HipsState.GetNewBehavior());
      HideHeaderPanels();
      HideTitlePanel();
      FixPropertySheetCtrlSize();
    }

    /// <summary>
    /// Only this constructor attaches the selection telemetry handler.
    /// </summary>
    public hipsps(TreeListNode alternateParentNode, HipsState hs)
    {
      InitializeComponent();
      SetPropertySheet(alternateParentNode, hs);
      HideHeaderPanels();
      HideTitlePanel();

      FixPropertySheetCtrlSize();

      this.ldPropertySheetCtrl.treeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
    }
    private void FixPropertySheetCtrlSize()
    {
      // Sizes the sheet from label1's vertical position minus 50 pixels; with label1 at Y 450 the
      // height becomes 400. It relies on InitializeComponent having applied label1's location
      // first.
      this.ldPropertySheetCtrl.Height = this.label1.Location.Y - 50; 
    }

    private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // Any failure, such as a node whose Tag is null, is swallowed, so telemetry never interrupts
      // selecting a panel.
      try
      {
        // The last dot-separated part of the node's Tag becomes a telemetry key; a tag "A.B.C"
        // yields "C".
        var tags = e.Node.Tag.ToString().Split('.');
        var extraName = tags[tags.Length - 1];
        Telemetry.Component component = Telemetry.Component.Console;
        Telemetry.Functionality functionality = Telemetry.Functionality.ApplicationControl;
        Telemetry.FunctionalityAction functionalityAction = Telemetry.FunctionalityAction.ViewedSettings;
        var param = new Dictionary<string, string>
        {
          ["Application Control Settings Name"] = this._panelManager.hipsState.Name,
          [extraName] = Telemetry.FunctionalityAction.ViewedSettings.ToString()

        };
        Telemetry.TrackEvent(component, functionality, functionalityAction, param);
      }
      catch { }

    }

    /// <summary>
    /// Each Collection is a top-level tree entry and each nested Node a child page: general
    /// settings, then application protection with file-protection rules and advanced children, then
    /// whitelisting with its advanced child. Classes are named by full type name in
    /// PatchManagement.dll, so renaming or moving a panel class means changing its string here.
    /// </summary>
    private string PanelXML
    {
      get
      {
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
          "<ldPropertySheet xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n" +
          // GeneralSettingsPanel
          "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.GeneralSettingsPanel\"" +
          " assemblyName=\"PatchManagement\"" +
          " assemblyPath=\"PatchManagement.dll\">\r\n" +
          "</Collection>\r\n" +
          // ApplicationProtectionPanel
          "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.ApplicationProtectionPanel\"" +
          " assemblyName=\"PatchManagement\"" +
          " assemblyPath=\"PatchManagement.dll\">\r\n" +
            // FileProtectionRulesPanel
            "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.FileProtectionRulesPanel\"" +
            " assemblyName=\"PatchManagement\"" +
            " assemblyPath=\"PatchManagement.dll\" />\r\n" +
            // AppProtectionAdvancedPanel
            "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.AppProtectionAdvancedPanel\"" +
            " assemblyName=\"PatchManagement\"" +
            " assemblyPath=\"PatchManagement.dll\" />\r\n" +
          "</Collection>\r\n" +
          // WhitelistingPanel
          "<Collection \r\nclass=\"CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.WhitelistingPanel\"" +
          " assemblyName=\"PatchManagement\"" +
          " assemblyPath=\"PatchManagement.dll\">\r\n" +
          "<Node class=\"CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.WhitelistingAdvancedPanel\"" +
          " assemblyName=\"PatchManagement\"" +
          " assemblyPath=\"PatchManagement.dll\" />\r\n" +          
          "</Collection>\r\n" +

          "</ldPropertySheet>\r\n";
      }
    }

    private void SetPropertySheet(TreeListNode alternateParentNode, HipsState hs)
    {
      try
      {
        this._panelManager = new HipsSettingsPanelManager(alternateParentNode, hs);
        _panelManager.Dialog = this;
        // Assigned before LoadXML; the panels' OnLoad methods cast PanelManager to
        // HipsSettingsPanelManager and read hipsState from it.
        panelManager = _panelManager;

          // Caption has the form "Title (Name)", from the HIPS behavior-type string and the
          // manager's Name.
          DialogTitle = string.Format("{0} ({1})", PatchResources.GetString("BehaviorTypeEnum.Hips"), _panelManager.Name);

          LoadXML(PanelXML);
        ldPropertySheetCtrl.treeView.ExpandAll();
      }
      catch (Exception xmlEx)
      {
        // Errors are only written to Trace and not rethrown, so the constructor goes on to hide
        // the headers and resize.
        Trace.WriteLine("Exception loading Ldpropertysheet " + xmlEx.Message);
      }
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(hipsps));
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
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      // closeButton
      // 
      
      
      resources.ApplyResources(this.closeButton, "closeButton");
      // 
      // minimizeButton
      // 
      
      resources.ApplyResources(this.minimizeButton, "minimizeButton");
      // 
      // hipsps
      // 
      resources.ApplyResources(this, "$this");
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "hipsps";
      this.ShowIcon = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.hipsps_FormClosing);
      this.ResumeLayout(false);

    }

    private void hipsps_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Removes the handler added by the second constructor; for a dialog built with the first
      // constructor the removal does nothing.
      this.ldPropertySheetCtrl.treeView.AfterSelect -= new TreeViewEventHandler(TreeView_AfterSelect);
    }

  }
}
