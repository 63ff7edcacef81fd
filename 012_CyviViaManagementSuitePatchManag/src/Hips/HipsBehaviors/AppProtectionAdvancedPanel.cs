/*
 * Shows the advanced application-protection settings, a single security-mode control inside a
 * group box, as one panel of the HIPS property sheet. OnLoad takes the shared
 * HipsSettingsPanelManager from PanelManager and copies the mode and the auto-learn and auto-log
 * day settings from its hipsState into the control. ShowPanel then enables the group box only when
 * the manager reports HIPS as enabled, so OnLoad has to run before ShowPanel or pm is still null.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
  public class AppProtectionAdvancedPanel : PanelObject
  {
    /// <summary>
    /// Assigned in OnLoad by casting PanelManager; ShowPanel and ReadOptionsFromDB both read it.
    /// </summary>
    private HipsSettingsPanelManager pm;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.GroupBox groupBoxHipsMode;
    /// <summary>
    /// Public, so code outside the panel can reach the control; the designer values of Enforced and
    /// three days are replaced by ReadOptionsFromDB on load.
    /// </summary>
    public CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.SecurityModeControl HipsMode;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    public AppProtectionAdvancedPanel()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
          components.Dispose();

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppProtectionAdvancedPanel));
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.groupBoxHipsMode = new System.Windows.Forms.GroupBox();
      this.HipsMode = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.SecurityModeControl();
      this.groupBoxHipsMode.SuspendLayout();
      this.SuspendLayout();
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
      this.imageList1.Images.SetKeyName(0, "");
      // 
      // groupBoxHipsMode
      // 
      this.groupBoxHipsMode.Controls.Add(this.HipsMode);
      resources.ApplyResources(this.groupBoxHipsMode, "groupBoxHipsMode");
      this.groupBoxHipsMode.Name = "groupBoxHipsMode";
      this.groupBoxHipsMode.TabStop = false;
      // 
      // HipsMode
      // 
      this.HipsMode.AutoLearnDays = 3;
      this.HipsMode.AutoLogDays = 3;
      resources.ApplyResources(this.HipsMode, "HipsMode");
      this.HipsMode.Name = "HipsMode";
      this.HipsMode.SelectedMode = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Enforced;
      this.HipsMode.UseAutoLearnDays = false;
      this.HipsMode.UseAutoLogDays = false;
      // 
      // AppProtectionAdvancedPanel
      // 
      this.Controls.Add(this.groupBoxHipsMode);
      this.Name = "AppProtectionAdvancedPanel";
      resources.ApplyResources(this, "$this");
      this.groupBoxHipsMode.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    public override void ShowPanel()
    {
      // Evaluated on every show, so the group box follows the manager's current answer each time
      // the panel is displayed.
      this.groupBoxHipsMode.Enabled = pm.IsHipsEnabled();
      Show();

    }

    /// <summary>
    /// Accepts every input: errorMsg is always empty and the result is always true.
    /// </summary>
    public virtual bool ValidatePanel(out string errorMsg)
    {
      errorMsg = "";
      return true;
    }


    public override string TreeNodeName
    {
      get
      {
        return PatchResources.GetString("HipsPanels.AppProtectionAdvanced");
      }
    }

    /// <summary>
    /// Copies the mode, both use flags and both day counts from hipsState into the control,
    /// overwriting the designer values.
    /// </summary>
    private void ReadOptionsFromDB()
    {
    
      this.HipsMode.SelectedMode = pm.hipsState.HipsMode;
      this.HipsMode.UseAutoLearnDays = pm.hipsState.UseAutoLearnDays;
      this.HipsMode.AutoLearnDays = pm.hipsState.AutoLearnDays;
      this.HipsMode.UseAutoLogDays = pm.hipsState.UseAutoLogDays;
      this.HipsMode.AutoLogDays = pm.hipsState.AutoLogDays;
    }

    public override bool OnLoad()
    {
      pm = (HipsSettingsPanelManager)PanelManager;
      ReadOptionsFromDB();
      return true;
    }

    public override bool OnOk()
    {
      return true;
    }

    public override HelpIDs HelpID
    {
      get { return HelpIDs.Console_Patch_Behaviors_HipsSettings_AppProtectionAdvance; }
    }
  }
}
