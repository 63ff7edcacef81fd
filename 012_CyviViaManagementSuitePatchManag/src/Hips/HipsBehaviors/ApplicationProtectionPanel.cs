/*
 * Presents the main application-protection options: a master HIPS checkbox, two dependent
 * checkboxes for physical-drive restriction and ransomware protection, and a combo box choosing
 * the action to take. OnLoad fetches the shared HipsSettingsPanelManager, fills the controls from
 * its hipsState, then syncs the dependent checkboxes to the master one. Afterwards the master
 * checkbox's CheckedChanged keeps the two dependents enabled only while it is checked, and turning
 * ransomware protection on when the stored value is off asks the user to confirm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
  public class ApplicationProtectionPanel : PanelObject
  {
    private HipsSettingsPanelManager pm;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.GroupBox groupBoxProtectionSettings;
    public System.Windows.Forms.CheckBox checkBoxRansomwareProtection;
    public System.Windows.Forms.CheckBox checkBoxRestrictPhysicalDrive;
    private System.Windows.Forms.Label labelIntrusionPreventionDescription;
    public System.Windows.Forms.CheckBox checkBoxEnableHips;
    private System.Windows.Forms.GroupBox groupBoxActionToTake;
    public System.Windows.Forms.ComboBox comboBoxSystemStartupAction;
    private System.Windows.Forms.Label labelActionToTake;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    public ApplicationProtectionPanel()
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
        if(components != null)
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationProtectionPanel));
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.groupBoxProtectionSettings = new System.Windows.Forms.GroupBox();
      this.checkBoxRansomwareProtection = new System.Windows.Forms.CheckBox();
      this.checkBoxRestrictPhysicalDrive = new System.Windows.Forms.CheckBox();
      this.labelIntrusionPreventionDescription = new System.Windows.Forms.Label();
      this.checkBoxEnableHips = new System.Windows.Forms.CheckBox();
      this.groupBoxActionToTake = new System.Windows.Forms.GroupBox();
      this.comboBoxSystemStartupAction = new System.Windows.Forms.ComboBox();
      this.labelActionToTake = new System.Windows.Forms.Label();
      this.groupBoxProtectionSettings.SuspendLayout();
      this.groupBoxActionToTake.SuspendLayout();
      this.SuspendLayout();
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
      this.imageList1.Images.SetKeyName(0, "");
      // 
      // groupBoxProtectionSettings
      // 
      this.groupBoxProtectionSettings.Controls.Add(this.checkBoxRansomwareProtection);
      this.groupBoxProtectionSettings.Controls.Add(this.checkBoxRestrictPhysicalDrive);
      this.groupBoxProtectionSettings.Controls.Add(this.labelIntrusionPreventionDescription);
      this.groupBoxProtectionSettings.Controls.Add(this.checkBoxEnableHips);
      resources.ApplyResources(this.groupBoxProtectionSettings, "groupBoxProtectionSettings");
      this.groupBoxProtectionSettings.Name = "groupBoxProtectionSettings";
      this.groupBoxProtectionSettings.TabStop = false;
      this.groupBoxProtectionSettings.Enter += new System.EventHandler(this.groupBoxProtectionSettings_Enter);
      // 
      // checkBoxRansomwareProtection
      // 
      resources.ApplyResources(this.checkBoxRansomwareProtection, "checkBoxRansomwareProtection");
      this.checkBoxRansomwareProtection.Name = "checkBoxRansomwareProtection";
      this.checkBoxRansomwareProtection.UseVisualStyleBackColor = true;
      this.checkBoxRansomwareProtection.CheckedChanged += new System.EventHandler(this.checkBoxRansomwareProtection_CheckedChanged);
      // 
      // checkBoxRestrictPhysicalDrive
      // 
      resources.ApplyResources(this.checkBoxRestrictPhysicalDrive, "checkBoxRestrictPhysicalDrive");
      this.checkBoxRestrictPhysicalDrive.Name = "checkBoxRestrictPhysicalDrive";
      this.checkBoxRestrictPhysicalDrive.UseVisualStyleBackColor = true;
      // 
      // labelIntrusionPreventionDescription
      // 
      resources.ApplyResources(this.labelIntrusionPreventionDescription, "labelIntrusionPreventionDescription");
      this.labelIntrusionPreventionDescription.Name = "labelIntrusionPreventionDescription";
      // 
      // checkBoxEnableHips
      // 
      resources.ApplyResources(this.checkBoxEnableHips, "checkBoxEnableHips");
      this.checkBoxEnableHips.Name = "checkBoxEnableHips";
      this.checkBoxEnableHips.UseVisualStyleBackColor = true;
      this.checkBoxEnableHips.CheckedChanged += new System.EventHandler(this.protectionSettings_CheckedChanged);
      // 
      // groupBoxActionToTake
      // 
      this.groupBoxActionToTake.Controls.Add(this.comboBoxSystemStartupAction);
      this.groupBoxActionToTake.Controls.Add(this.labelActionToTake);
      resources.ApplyResources(this.groupBoxActionToTake, "groupBoxActionToTake");
      this.groupBoxActionToTake.Name = "groupBoxActionToTake";
      this.groupBoxActionToTake.TabStop = false;
      // 
      // comboBoxSystemStartupAction
      // 
      this.comboBoxSystemStartupAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.comboBoxSystemStartupAction, "comboBoxSystemStartupAction");
      this.comboBoxSystemStartupAction.Items.AddRange(new object[] {
            resources.GetString("comboBoxSystemStartupAction.Items"),
            resources.GetString("comboBoxSystemStartupAction.Items1"),
            resources.GetString("comboBoxSystemStartupAction.Items2")});
      this.comboBoxSystemStartupAction.Name = "comboBoxSystemStartupAction";
      // 
      // labelActionToTake
      // 
      resources.ApplyResources(this.labelActionToTake, "labelActionToTake");
      this.labelActionToTake.Name = "labelActionToTake";
      // 
      // ApplicationProtectionPanel
      // 
      this.Controls.Add(this.groupBoxActionToTake);
      this.Controls.Add(this.groupBoxProtectionSettings);
      this.Name = "ApplicationProtectionPanel";
      resources.ApplyResources(this, "$this");
      this.groupBoxProtectionSettings.ResumeLayout(false);
      this.groupBoxProtectionSettings.PerformLayout();
      this.groupBoxActionToTake.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    private bool _ignoreCheckChanges = false;
    public override void ShowPanel()
    {
      Show();
    }
    public override string TreeNodeName
    {
      get
      {
        return PatchResources.GetString("HipsPanels.ApplicationProtection");
      }
    }

    /// <summary>
    /// Reports the checkbox, not hipsState, so it reflects a change made on this panel that has not
    /// been stored.
    /// </summary>
    public bool HipsEnabled
    {
      get
      {
        return checkBoxEnableHips.Checked;
      }
    }

    private void ReadOptionsFromDB()
    {
      // Any mode other than Disabled counts as enabled; for example Enforced checks the box.
      if (pm.hipsState.HipsMode == SecurityConfiguration.ProtectionMode.Disabled)
      {
        checkBoxEnableHips.Checked = false;
      }
      else
      {
        checkBoxEnableHips.Checked = true;
      }

      checkBoxRestrictPhysicalDrive.Checked = pm.hipsState.RestrictPhysicalAccess;
      checkBoxRansomwareProtection.Checked = pm.hipsState.RansomwareProtection;

      // Compares the enum value's name as text: AlertAndPrompt selects item 0, SimplyLogInReport
      // item 1, and any other value falls to item 2. The item order comes from the resource
      // strings Items, Items1 and Items2, so those must stay in this order.
      if (pm.hipsState.ActionToTake.ToString() == "AlertAndPrompt")
      {
        this.comboBoxSystemStartupAction.SelectedItem = this.comboBoxSystemStartupAction.Items[0];
      }
      else if (pm.hipsState.ActionToTake.ToString() == "SimplyLogInReport")
      {
       this.comboBoxSystemStartupAction.SelectedItem = this.comboBoxSystemStartupAction.Items[1];
      }
      else
      {
        this.comboBoxSystemStartupAction.SelectedItem = this.comboBoxSystemStartupAction.Items[2];
      }
    }

    public override bool OnLoad()
    {
      _ignoreCheckChanges = true;
      pm = (HipsSettingsPanelManager)PanelManager;
      ReadOptionsFromDB();

      // Setting Checked raises CheckedChanged only when the value changes; a Disabled mode leaves
      // the box at its default false, no event fires, and this direct call is what disables the
      // two dependent checkboxes.
      protectionSettings_CheckedChanged(null, null);

      _ignoreCheckChanges = false;
      return true;
    }

    public override bool OnOk()
    {
      return true;
    }

    public override HelpIDs HelpID
    {
      get { return HelpIDs.Console_Patch_Behaviors_HipsSettings_AppProtection; }
    }

    /// <summary>
    /// Shared by the master checkbox's event and by OnLoad, which passes null arguments that this
    /// handler never reads.
    /// </summary>
    private void protectionSettings_CheckedChanged(object sender, System.EventArgs e)
    {
      this.checkBoxRestrictPhysicalDrive.Enabled = this.checkBoxEnableHips.Checked;
      this.checkBoxRansomwareProtection.Enabled = this.checkBoxEnableHips.Checked;
    }

    private void groupBoxProtectionSettings_Enter(object sender, System.EventArgs e)
    {

    }

    private void checkBoxRansomwareProtection_CheckedChanged(object sender, System.EventArgs e)
    {      
      // Display information dialog to user when user enable Ransomeware Detection from Disabled status
      if (pm.hipsState.RansomwareProtection == false && checkBoxRansomwareProtection.Checked == true &&
        System.Windows.Forms.DialogResult.Cancel == System.Windows.Forms.MessageBox.Show(PatchResources.GetString("MessageBox.Text.CheckBoxRansomwareChecked"), PatchResources.GetString("MessageBox.Caption.CheckBoxRansomwareChecked"),
       System.Windows.Forms.MessageBoxButtons.OKCancel,
       System.Windows.Forms.MessageBoxIcon.Warning))
      {
        // Clearing the box re-enters this handler, but with Checked false the condition fails, so
        // no second prompt appears.
        this.checkBoxRansomwareProtection.Checked = false;
      }
    }
  }
}
