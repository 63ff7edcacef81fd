/*
 * Builds a wizard panel where the user picks security components to install, each list row pairing
 * a behavior type with a chosen agent behavior. OnLoad fills the list from the task's stored run
 * info, falling back to placeholder behaviors, and restores the option check boxes. The cell-edit
 * handlers swap in a drop-down of behaviors and store the pick in the row's Tag, which Edit,
 * Configure and OnOk all read. OnOk validates the checked rows against the Mac or Windows choice
 * and builds a command line for each OS. It then rewrites the run info and, by task type, either
 * rebuilds a package and delivery method or creates a custjob script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Management;
using System.Text;
using System.Windows.Forms;

using GlacialComponents.Controls;
using GlacialComponents.Controls.GlacialListView;

using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;

using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels
{
	/// <summary>
	/// Panel hosted by a Manager whose Dialog and Task it uses; it reads and writes the inherited
	/// eTask, which other panels reached through FindPanel also work on.
	/// </summary>
	public class SecInstallGeneral : ScheduledPatchTaskPanel
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxTaskType;
		/// <summary>
		/// Read only in OnOk, where it decides whether to warn that the selected rows target both
		/// operating systems.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxGenerateLegacyItems;
		private System.Windows.Forms.RadioButton radioButtonMacPolicy;
		private System.Windows.Forms.RadioButton radioButtonWindowsPolicy;
		private System.Windows.Forms.GroupBox groupBoxSecurityComponents;
		/// <summary>
		/// Two columns: column 0 is the behavior type name with a check box, and column 1 is an
		/// embedded combo showing the chosen behavior. Each row's Tag holds that BehaviorType.
		/// </summary>
		private GlacialComponents.Controls.GlacialListView.GlacialListView glacial;
		private System.Windows.Forms.Button buttonConfigure;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.GroupBox groupBoxTaskOptions;
		private System.Windows.Forms.CheckBox checkBoxInteractiveMode;
		private System.Windows.Forms.CheckBox checkBoxShowUI;
		/// <summary>
		/// The designer default is checked, but LoadOtherSettings overwrites it from the stored run
		/// info.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxForceRepairAV;

		public SecInstallGeneral() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Restores the dialog's Accept and Cancel buttons cleared in BeforeCellEdit. Picking a
		/// behavior also checks the row, so it is included in OnOk. If the combo has no selection,
		/// Tag becomes null and EnableEditAndConfigureButtons disables both buttons.
		/// </summary>
		private void glacial_AfterCellEdit(object source, GlacialComponents.Controls.GlacialListView.GLVEmbeddedControlEventArgs args)
		{
			this.Manager.Dialog.CancelButton = this.Manager.Dialog.cancelButton;
			this.Manager.Dialog.AcceptButton = this.Manager.Dialog.okButton;
			ComboBox editCombo = (ComboBox)args.Control;

			BehaviorType bt = editCombo.SelectedItem as BehaviorType;
			args.Item.Tag = bt;
			args.Item.Checked = true;
			EnableEditAndConfigureButtons();
		}

		/// <summary>
		/// Configure works on any behavior, but Edit needs one saved in the database (ID &gt; 0).
		/// For example, the "remove settings" placeholder with ID -2 enables Configure and disables
		/// Edit.
		/// </summary>
		private void EnableEditAndConfigureButtons()
		{
			if ((glacial.SelectedItems != null) && (glacial.SelectedItems.Count > 0)) {
				BehaviorType bt = glacial.SelectedItems[0].Tag as BehaviorType;
				if (bt != null) {
					buttonEdit.Enabled = (bt.ID > 0);
					buttonConfigure.Enabled = true;
					return;
				}
			}
			buttonEdit.Enabled = false;
			buttonConfigure.Enabled = false;
			return;
		}

		private void glacial_BeforeCellEdit(object source, GlacialComponents.Controls.GlacialListView.GLVEmbeddedControlEventArgs args)
		{
			// Clearing Accept and Cancel stops Enter and Escape from closing the dialog while the
			// combo is open; AfterCellEdit puts them back.
			this.Manager.Dialog.CancelButton = null;
			this.Manager.Dialog.AcceptButton = null;
			try {
				int itemCol = args.Column;
				// A negative column means no cell was hit, so the edit is cancelled.
				if (itemCol < 0) {
					args.Cancel = true;
				}
				else {
					string behaviorName = args.Item.SubItems[0].Text;
					EventHandler comboBoxHandler = new EventHandler(comboBox_DropDownClosed);
					BehaviorType bt = args.Item.Tag as BehaviorType;
					ComboBox editCombo = (ComboBox)args.Control;
					editCombo.DropDownStyle = ComboBoxStyle.DropDownList;
					// Because the message is posted rather than sent, the list opens only after
					// this handler returns and the combo has been loaded with behaviors.
					WindowsAPI.PostMessage(editCombo.Handle, 0x014F, 0x1, 0); //CB_SHOWDROPDOWN;
					editCombo.DropDownClosed += comboBoxHandler;
					// Only behaviors of the row's own type are offered, using bt.BehaviorType from
					// the current Tag.
					AgentBehaviors.AgentBehaviorForm.LoadBehaviorsIntoComboBox(editCombo, bt.BehaviorType, null, true, AgentBehavior.TaskSettingsTypeEnum.SAMS_SECURITY_TASK);
				}
			} catch (Exception e) {
				// Exceptions are logged and not rethrown, so the edit goes on with whatever the
				// combo holds.
				RollingLog.Log(string.Format("PatchManagement: exception in BeforeCellEdit : {0}", e.ToString()));
			}
		}

		private void UnselectAVBehavior()
		{
			foreach (GLVItem item in glacial.Items) {
				BehaviorType ab = item.Tag as BehaviorType;
			}
		}

		/// <summary>
		/// Clears the check on every row whose Tag is one of the two new-AV behavior classes, on
		/// Windows or Mac.
		/// </summary>
		private void UnselectAVNewBehavior()
		{
			foreach (GLVItem item in glacial.Items) {
				BehaviorType ab = item.Tag as BehaviorType;
				if ((ab is CyviVia.ManagementSuite.AVBiz.Behaviors.AVNewBehavior) || (ab is CyviVia.ManagementSuite.AVBiz.Behaviors.MacAVNewBehavior))
					item.Checked = false;
			}
		}

		private void glacial_ItemCheck(object source, GlacialComponents.Controls.GlacialListView.GLVItemCheckEventArgs args)
		{
			// Only a change to Checked is handled; unchecking returns at once.
			if (CheckState.Checked != args.NewCheckValue) {
				return;
			}

			BehaviorType ab = args.Item.Tag as BehaviorType;
			if ((ab is CyviVia.ManagementSuite.AVBiz.Behaviors.AVNewBehavior) || (ab is CyviVia.ManagementSuite.AVBiz.Behaviors.MacAVNewBehavior)) {
				UnselectAVBehavior();
			}
		}

		private void comboBox_DropDownClosed(object sender, EventArgs e)
		{
			// Ends the cell edit by removing the embedded combo as soon as its drop-down list
			// closes.
			glacial.DestroyEmbeddedControl();
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			BehaviorType bt = (glacial.SelectedItems[0].Tag as BehaviorType);
			// This repeats the rules of EnableEditAndConfigureButtons because a double-click calls
			// here without regard to buttonEdit.Enabled.
			if (null == bt || bt.ID <= 0 || !buttonEdit.Enabled) {
				return;
			}

			DialogResult rc = AgentBehaviors.ManageAgentBehaviors.EditBehavior(bt);
			if (DialogResult.OK == rc) {
				RefreshSelectedItem(bt);
			}
		}

		/// <summary>
		/// With a null argument, the selected row's own Tag is refreshed. Saved behaviors (ID &gt;
		/// 0) are reloaded by UniqueID so the row shows their current name; if one is gone, a
		/// keep-current placeholder of the same type replaces it. Placeholders with ID ≤ 0 are
		/// shown as passed.
		/// </summary>
		private void RefreshSelectedItem(BehaviorType new_ab)
		{
			if (null == new_ab) {
				new_ab = glacial.SelectedItems[0].Tag as BehaviorType;
				if (null == new_ab) {
					return; // should never happen
				}
			}

			if (new_ab.ID > 0) {
				int typeTemp = new_ab.BehaviorType;
				new_ab = AgentBehavior.FindWithGuid(-1, new_ab.UniqueID);
				if (null == new_ab) {
					// It may have been deleted from the database so create a pseudo version of it for display only
					new_ab = ScheduleRepairPanels.AgentSettings.CreateDummyAgentBehaviorForKeepCurrentSettings(typeTemp);
				}
			}

			// update the UI
			if (null != new_ab) {
				glacial.SelectedItems[0].Tag = new_ab;
				glacial.SelectedItems[0].SubItems[1].Text = new_ab.Name;
			}
		}

		private void glacial_DoubleClick(object sender, System.EventArgs e)
		{
			buttonEdit_Click(null, null);
		}


		private void buttonConfigure_Click(object sender, System.EventArgs e)
		{
			BehaviorType bt = (glacial.SelectedItems[0].Tag as BehaviorType);
			if (null == bt) {
				return;
			}

			// The current ID is stored under the same key the dialog receives. For example, type
			// 51 gives "lastChangeSettings_51".
			PatchSettings.SetIntValue("lastChangeSettings_" + bt.BehaviorType.ToString(), bt.ID);

			AgentBehaviors.ManageAgentBehaviors amf = new AgentBehaviors.ManageAgentBehaviors("lastChangeSettings_" + bt.BehaviorType.ToString(), bt.BehaviorType, bt.UniqueID);
			DialogResult rc = amf.ShowDialog();
			if (DialogResult.OK == rc) {
				// On OK the chosen behavior is fetched again by GUID. On cancel, or if the lookup
				// returns null, RefreshSelectedItem reloads the row's original behavior instead.
				bt = AgentBehavior.FindWithGuid(-1, amf.SelectedAgentBehaviorGuid);
			}

			RefreshSelectedItem(bt);
		}


		public override bool OnLoad()
		{
			this.Manager.Text = PatchResources2.Caption_PatchInstallSecurityComponents;

            // Without the stored override, the designer default of the Windows radio button stays
            // in effect.
            if (eTask.GetOverrideBool("CreateMacLegacyCommandline", false))
                radioButtonMacPolicy.Checked = true;

            ArrayList itemArray = new ArrayList();

			// Only types 7, 51 and 52 can become rows, and each needs the vulnerability read
			// right. Type 7 also needs any one of three licenses, while 51 and 52 need the
			// subscription license; every other type is skipped.
			foreach (DBBehaviorType dbBehaviorType in DBBehaviorType.BehaviorTypes.Values) {
				if (dbBehaviorType.BehaviorType == 7) {
					if (!(GlobalBiz.HipsIsLicensed || GlobalBiz.DeviceControlIsLicensed || GlobalBiz.CyviViaFirewallIsLicensed) || !(UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.VulnerabilityRead))) {
						continue;
					}
				}
				else if ((dbBehaviorType.BehaviorType == 51) || (dbBehaviorType.BehaviorType == 52)) {
					if (!GlobalBiz.QuameniaAVBDSubscriptionIsLicensed || !(UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.VulnerabilityRead))) {
						continue;
					}
				}
				else {
					continue;
				}

				BehaviorType bt = null;
				// The behavior GUID is looked up under the type's prefix first, then under the
				// same prefix with "ob:" in front.
				string guid = eTask.ClientPolicy.RunInfo.GetSetting(dbBehaviorType.Prefix);
				if (String.IsNullOrEmpty(guid)) {
					guid = eTask.ClientPolicy.RunInfo.GetSetting("ob:" + dbBehaviorType.Prefix);
				}
				if ("-2" == guid) { // special case to support removing settings
					bt = ScheduleRepairPanels.AgentSettings.CreateDummyAgentBehaviorForKeepCurrentSettingsWithName(dbBehaviorType.BehaviorType, PatchResources.GetString("AgentBehaviorName.RemoveSettings"));
					bt.ID = -2; // need to set this differently so we know that this UI was configured to “Remove all Settings” not “Keep all settings”.
				}
				else if (!String.IsNullOrEmpty(guid)) {
					bt = AgentBehavior.FindWithGuid(dbBehaviorType.BehaviorType, guid);
				}
				// If no GUID was stored, or the GUID matched no behavior, the row shows a
				// keep-current placeholder.
				if (null == bt) {
					bt = ScheduleRepairPanels.AgentSettings.CreateDummyAgentBehaviorForKeepCurrentSettings(dbBehaviorType.BehaviorType);
				}

				GLVItem item = new GLVItem(dbBehaviorType.Name);
				item.SubItems.Add(bt.ToString());
				item.Tag = bt;
				// The row is checked whenever a GUID was stored, including "-2" and GUIDs that no
				// longer resolve.
				if (!String.IsNullOrEmpty(guid)) {
					item.Checked = true;
				}
				itemArray.Add(item);
				item.SubItems[1].EmbeddedControlTemplateType = typeof(ComboBox);
			}

			// sort the items by name
			itemArray.Sort(new CyviVia.ManagementSuite.PatchManagement.ScheduleChangeSettingsPanels.GLVItemComparer());
			foreach (GLVItem item in itemArray) {
				glacial.Items.Add(item);
			}
			glacial.Refresh();
			// The list is empty when no type passes the license and rights filter, so the
			// selection is guarded.
			if (glacial.Items.Count > 0) {
				glacial.Items[0].Selected = true;
			}

			// load show ui and interactive for windows patch
			LoadOtherSettings();

			return true;
		}

		/// <summary>
		/// Reads three boolean run info settings, replacing the check box defaults set by the
		/// designer.
		/// </summary>
		private void LoadOtherSettings()
		{
			CRunInfo runInfo = eTask.ClientPolicy.RunInfo;
			this.checkBoxShowUI.Checked = runInfo.GetSettingBool("showui");
			this.checkBoxInteractiveMode.Checked = runInfo.GetSettingBool("interactive");
			this.checkBoxForceRepairAV.Checked = runInfo.GetSettingBool("forceMsiRepair");
		}

		public override bool OnOk()
		{
			// first deal with the agent settings panel
			ScheduleRepairPanels.AgentSettingsPanel agentPanel = FindPanel<ScheduleRepairPanels.AgentSettingsPanel>();
			if (null != agentPanel) {
				agentPanel.OnOk();
			}

			// always erase this between passes
			eTask.ClientPolicy.RunInfo = new CRunInfo();
            // The override is saved before validation, so it persists even when OnOk later returns
            // false.
            eTask.SetOverride("CreateMacLegacyCommandline", radioButtonMacPolicy.Checked);

            string winCommandLine = "";
            string macCommandLine = "";
            bool bFoundAnySecurityOption = false;
            bool bFoundCV = false;
            bool bFoundNewAV = false;
            bool bFoundMacAV = false;
            string templateName = "InstallEPS.template"; //Template file used to generate custjob file

            foreach (GlacialComponents.Controls.GlacialListView.GLVItem item in glacial.Items) {
                if (item.Checked) {
                    BehaviorType ab = item.Tag as BehaviorType;
                    bFoundAnySecurityOption = true;

                    // Type 52 rows go to the Mac command line and all other checked rows to the
                    // Windows line. Each row adds its formatted text plus a trailing space.
                    if (ab.BehaviorType == 52)
                        macCommandLine += ab.FormatAgentBehaviorForCommandline() + " ";
                    else
                        winCommandLine += ab.FormatAgentBehaviorForCommandline() + " ";

                    if (ab.BehaviorType == 7) {
                        bFoundCV = true;
                    } else if (ab.BehaviorType == 51) {
                        BehaviorType bt = item.Tag as BehaviorType;
                        // A type 51 row still holding a placeholder with ID -1 blocks OK. By then
                        // the run info has already been reset, but no package or script has been
                        // touched.
                        if (null == bt || bt.ID == -1) {
                            StyledForm.StyledMessageBox.Show(AVBiz.AVResources.AgentSettingsMustBeSpecified_AVNew, AVBiz.AVResources.AgentSettingsMustBeSpecified_Alert, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return false;
                        }
                        bFoundNewAV = true;
                    } else if (ab.BehaviorType == 52) {
                        if(null == ab || ab.ID == -1) 
                        {
                            StyledForm.StyledMessageBox.Show(AVBiz.AVResources.AgentSettingsMustBeSpecified_AVNewMac, AVBiz.AVResources.AgentSettingsMustBeSpecified_Alert, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return false;
                        }

                        bFoundMacAV = true;
                    }
                }
            }

            bool winCommand = (winCommandLine.Length > 0);
            bool macCommand = (macCommandLine.Length > 0);
            // Template choice: rows of type 7 and 52 together make both lines non-empty and select
            // the multi-environment template. Mac-only selects the Mac template, and Windows-only
            // keeps the default.
            if(winCommand && macCommand)
                templateName = "InstallEPSMultiEnvSupport.template";
            else if (winCommand && !macCommand)
                templateName = "InstallEPS.template";
            else if (!winCommand && macCommand)
                templateName = "InstallEPSMacOnly.template";

            if (!bFoundAnySecurityOption) {
                StyledForm.StyledMessageBox.Show(PatchResources.GetString("MessageText.SecurityInstall.SelectComponents"), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            // The Windows check is skipped for the policy task type. The both-OS warning does not
            // return, so saving continues.
            if ((eTask.TaskType != ETask.TaskTypeEnum.INSTALL_SECURITY_COMPONENT_POLICY) && 
                radioButtonWindowsPolicy.Checked)
            {
                if (!winCommand)
                {
                    StyledForm.StyledMessageBox.Show(PatchResources.GetString("MessageText.SecurityInstall.SelectComponents.PolicyWin"), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
                if (checkBoxGenerateLegacyItems.Checked && macCommand)
                {
                    StyledForm.StyledMessageBox.Show(PatchResources.GetString("MessageText.SecurityInstall.OnlyMacOrOnlyWindows"), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
            if (radioButtonMacPolicy.Checked)
            {
                if (!macCommand)
                {
                    StyledForm.StyledMessageBox.Show(PatchResources.GetString("MessageText.SecurityInstall.SelectComponents.PolicyMac"), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
                if (checkBoxGenerateLegacyItems.Checked && winCommand)
                {
                    StyledForm.StyledMessageBox.Show(PatchResources.GetString("MessageText.SecurityInstall.OnlyMacOrOnlyWindows"), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }

            // Each switch is prepended, so the last one added ends up first. For example, ShowUI
            // and ForceRepair checked with a type 7 row gives "/installeps /forceMsiRepair /showui
            // <behaviors>".
            if (checkBoxShowUI.Checked) {
				winCommandLine = "/showui " + winCommandLine;
			}
			if (checkBoxInteractiveMode.Checked) {
				winCommandLine = "/interactive " + winCommandLine;
			}
			if (checkBoxForceRepairAV.Checked) {
				winCommandLine = "/forceMsiRepair " + winCommandLine;
			}

			if (bFoundCV) {
				winCommandLine = "/installeps " + winCommandLine;
			}
			// The result begins "/installavnew /nosync /removeoldavnew". These switches go on the
			// Windows line even when the Mac radio button is chosen.
			if (bFoundNewAV) {
				winCommandLine = "/removeoldavnew " + winCommandLine;
				winCommandLine = "/installavnew /nosync " + winCommandLine;
			}
			if (bFoundMacAV) {
				macCommandLine = "--install " + macCommandLine;
			}

			// The primary task and OS types are used only when a package and delivery method are
			// created in the switch below.
			PolicyTaskType primaryTaskType;
			PolicyOSType primaryOSType;
			// The Mac choice fills run info from the Mac line through FillRunInfo; otherwise the
			// Windows line is parsed.
			if (radioButtonMacPolicy.Checked)
			{
				ScheduleVulnerabilityScan.FillRunInfo(eTask.ClientPolicy.RunInfo, macCommandLine);

				if (bFoundMacAV)
					primaryTaskType = PolicyTaskType.MacAVNewInstall;
				else
					primaryTaskType = PolicyTaskType.CyviViaAVInstall;
				primaryOSType = PolicyOSType.Mac;

            }
            else
			{
				eTask.ClientPolicy.RunInfo.FromCommandline(winCommandLine);

				primaryTaskType = PolicyTaskType.Vulscan;
				primaryOSType = PolicyOSType.Windows;
			}

			using (new WaitCursor()) {
				// Task types without a case leave the package, delivery method and script
				// unchanged.
				switch (eTask.TaskType) {
					case ETask.TaskTypeEnum.INSTALL_EPS_SECURITY_COMPONENT:
					case ETask.TaskTypeEnum.TAKE_NOW_SECURITY_COMPONENT_INSTALLATION:
					case ETask.TaskTypeEnum.VULSCAN_AV_INSTALL:
					case ETask.TaskTypeEnum.CHG_SETTINGS:
					{
						ScheduleRepairHelper.RemoveCustjobScript(eTask);
						// so here we create a new package and delivery method for whichever task type we are using
						ScheduleRepairHelper.CreateLegacyPackageAndDeliveryMethod(this.Manager.Task as SoftwareDistributionTask, primaryTaskType, primaryOSType);
						break;
					}
					case ETask.TaskTypeEnum.INSTALL_SECURITY_COMPONENT_POLICY:
					{
						// we will be using a custjob script here for our task
						ScheduleRepairHelper.RemoveCustjobScript(eTask);

						// remove any package and delivery method we may have created for this task and recreate them if need be
						ScheduleRepairHelper.DeletePackageAndDeliveryMethod(this.Manager.Task as SoftwareDistributionTask);

						// The template chosen above receives both the Windows and the Mac lines.
						SaveCustjobScript(templateName, winCommandLine, macCommandLine);
						break;
					}
				}
			}

            // After the switch, run info is parsed once more: from the Windows line when Mac is
            // chosen, and from the Mac line otherwise. This replaces what was set before the
            // switch.
            if (radioButtonMacPolicy.Checked)
            {
                eTask.ClientPolicy.RunInfo.FromCommandline(winCommandLine);
            }
            else
            {
                eTask.ClientPolicy.RunInfo.FromCommandline(macCommandLine);
            }            
            
            SaveLogo();

			return true;
		}

		private void SaveCustjobScript(string templateName, string commandLine, string commandLineMac)
		{
			// The script is built from the template with both command lines. Its ID and object are
			// stored on eTask before CreateCustjobTaskConfig receives eTask.
			JobArguments jobArgs = new JobArguments(commandLine, commandLineMac);
			// this is a custjob script type of policy so we need to create the custjob script associated with it.
			EScript script = ScheduleVulnerabilityScan.CreateScriptFromTemplate(eTask.Name, jobArgs, templateName, false);
			eTask.Script_Idn = script.ID;
			eTask.script = script; 
			ScheduleRepairHelper.CreateCustjobTaskConfig(eTask);
		}

		private void AVSelectionChangedEvent(object source, GLVChangedEventArgs e)
		{
			// Acts only on a check-state change whose new value is Checked.
			if ((e.ChangedType == GLVChangedTypes.CHECKED_CHANGED)
				&& ((CheckState)e.NewValue == CheckState.Checked)
				) {
				LaunchActionsRequiredFormIfNecessary();
			}
		}

		private void LaunchActionsRequiredFormIfNecessary() {
			// The type is loaded by assembly name at run time, so this file needs no compile-time
			// reference to it. A null handle skips the call.
			System.Runtime.Remoting.ObjectHandle oh = System.Activator.CreateInstance("avui", "CyviVia.ManagementSuite.AVUI.AVActionsRequired");
			if (null == oh) {
				return;
			}
			Object obInstance = oh.Unwrap();
			System.Type myType = obInstance.GetType();
			// Calls the public static ShowIfNeeded with the arguments false and true; the instance
			// exists only to obtain its Type.
			myType.InvokeMember("ShowIfNeeded", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public, null, null, new object[] { false, true });
		}

		public override string TreeNodeName
		{
			get
			{
				return PatchResources2.TreeNode_InstallSec;
			}
		}

		public override HelpIDs HelpID
		{
			get
			{
				return HelpIDs.SecPolicyInstallEPSActionPanel;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Designer layout. Its defaults (Windows radio button, legacy items and force repair
        /// checked) can be overridden by OnLoad and LoadOtherSettings.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecInstallGeneral));
			GlacialComponents.Controls.GlacialListView.GLVColumn DisplayNameColumn;
			GlacialComponents.Controls.GlacialListView.GLVColumn ValueColumn;
			this.groupBoxTaskType = new System.Windows.Forms.GroupBox();
			this.radioButtonMacPolicy = new System.Windows.Forms.RadioButton();
			this.checkBoxGenerateLegacyItems = new System.Windows.Forms.CheckBox();
			this.radioButtonWindowsPolicy = new System.Windows.Forms.RadioButton();
			this.groupBoxSecurityComponents = new System.Windows.Forms.GroupBox();
			this.glacial = new GlacialComponents.Controls.GlacialListView.GlacialListView();
			this.buttonConfigure = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.groupBoxTaskOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxForceRepairAV = new System.Windows.Forms.CheckBox();
			this.checkBoxInteractiveMode = new System.Windows.Forms.CheckBox();
			this.checkBoxShowUI = new System.Windows.Forms.CheckBox();
			DisplayNameColumn = new GlacialComponents.Controls.GlacialListView.GLVColumn();
			ValueColumn = new GlacialComponents.Controls.GlacialListView.GLVColumn();
			this.groupBoxTaskType.SuspendLayout();
			this.groupBoxSecurityComponents.SuspendLayout();
			this.groupBoxTaskOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxTaskType
			// 
			resources.ApplyResources(this.groupBoxTaskType, "groupBoxTaskType");
			this.groupBoxTaskType.Controls.Add(this.radioButtonMacPolicy);
			this.groupBoxTaskType.Controls.Add(this.checkBoxGenerateLegacyItems);
			this.groupBoxTaskType.Controls.Add(this.radioButtonWindowsPolicy);
			this.groupBoxTaskType.Name = "groupBoxTaskType";
			this.groupBoxTaskType.TabStop = false;
			// 
			// radioButtonMacPolicy
			// 
			resources.ApplyResources(this.radioButtonMacPolicy, "radioButtonMacPolicy");
			this.radioButtonMacPolicy.Name = "radioButtonMacPolicy";
			this.radioButtonMacPolicy.UseVisualStyleBackColor = true;
			// 
			// checkBoxGenerateLegacyItems
			// 
			resources.ApplyResources(this.checkBoxGenerateLegacyItems, "checkBoxGenerateLegacyItems");
			this.checkBoxGenerateLegacyItems.Checked = true;
			this.checkBoxGenerateLegacyItems.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxGenerateLegacyItems.Name = "checkBoxGenerateLegacyItems";
			// 
			// radioButtonWindowsPolicy
			// 
			resources.ApplyResources(this.radioButtonWindowsPolicy, "radioButtonWindowsPolicy");
			this.radioButtonWindowsPolicy.Checked = true;
			this.radioButtonWindowsPolicy.Name = "radioButtonWindowsPolicy";
			this.radioButtonWindowsPolicy.TabStop = true;
			this.radioButtonWindowsPolicy.UseVisualStyleBackColor = true;
			// 
			// groupBoxSecurityComponents
			// 
			resources.ApplyResources(this.groupBoxSecurityComponents, "groupBoxSecurityComponents");
			this.groupBoxSecurityComponents.Controls.Add(this.glacial);
			this.groupBoxSecurityComponents.Controls.Add(this.buttonConfigure);
			this.groupBoxSecurityComponents.Controls.Add(this.label1);
			this.groupBoxSecurityComponents.Controls.Add(this.buttonEdit);
			this.groupBoxSecurityComponents.Name = "groupBoxSecurityComponents";
			this.groupBoxSecurityComponents.TabStop = false;
			// 
			// DisplayNameColumn
			// 
			DisplayNameColumn.CheckBoxes = true;
			DisplayNameColumn.ImageIndex = -1;
			DisplayNameColumn.Name = "DisplayNameColumn";
			resources.ApplyResources(DisplayNameColumn, "glvColumn1");
			DisplayNameColumn.Width = 200;
			// 
			// ValueColumn
			// 
			ValueColumn.EmbeddedControlType = GlacialComponents.Controls.GLVCommon.GEmbeddedControlTypes.ComboBox;
			ValueColumn.EmbeddedDisplayConditions = (GlacialComponents.Controls.GLVCommon.GEmbeddedDisplayConditions)1;
			ValueColumn.ImageIndex = -1;
			ValueColumn.Name = "ValueColumn";
			resources.ApplyResources(ValueColumn, "glvColumn2");
			ValueColumn.Width = 247;
			// 
			// glacial
			// 
			this.glacial.Columns.AddRange(new GlacialComponents.Controls.GlacialListView.GLVColumn[] {
            DisplayNameColumn,
            ValueColumn});
			this.glacial.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.glacial.ItemHeight = 22;
			resources.ApplyResources(this.glacial, "glacial");
			this.glacial.Name = "glacial";
			this.glacial.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.glacial.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.glacial.SnapLastColumn = true;
			this.glacial.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
			this.glacial.AfterCellEdit += new GlacialComponents.Controls.GlacialListView.GLVEmbeddedControlEventHandler(this.glacial_AfterCellEdit);
			this.glacial.DoubleClick += new System.EventHandler(this.glacial_DoubleClick);
			this.glacial.BeforeCellEdit += new GlacialComponents.Controls.GlacialListView.GLVEmbeddedControlEventHandler(this.glacial_BeforeCellEdit);
			this.glacial.ItemCheck += new GlacialComponents.Controls.GlacialListView.GlacialListView.GLVCheckChangedEventDelegate(this.glacial_ItemCheck);
			// 
			// buttonConfigure
			// 
			resources.ApplyResources(this.buttonConfigure, "buttonConfigure");
			this.buttonConfigure.Name = "buttonConfigure";
			this.buttonConfigure.Click += new System.EventHandler(this.buttonConfigure_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// groupBoxTaskOptions
			// 
			this.groupBoxTaskOptions.Controls.Add(this.checkBoxForceRepairAV);
			this.groupBoxTaskOptions.Controls.Add(this.checkBoxInteractiveMode);
			this.groupBoxTaskOptions.Controls.Add(this.checkBoxShowUI);
			resources.ApplyResources(this.groupBoxTaskOptions, "groupBoxTaskOptions");
			this.groupBoxTaskOptions.Name = "groupBoxTaskOptions";
			this.groupBoxTaskOptions.TabStop = false;
			// 
			// checkBoxForceRepairAV
			// 
			this.checkBoxForceRepairAV.Checked = true;
			this.checkBoxForceRepairAV.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBoxForceRepairAV, "checkBoxForceRepairAV");
			this.checkBoxForceRepairAV.Name = "checkBoxForceRepairAV";
			this.checkBoxForceRepairAV.UseVisualStyleBackColor = true;
			// 
			// checkBoxInteractiveMode
			// 
			resources.ApplyResources(this.checkBoxInteractiveMode, "checkBoxInteractiveMode");
			this.checkBoxInteractiveMode.Name = "checkBoxInteractiveMode";
			this.checkBoxInteractiveMode.UseVisualStyleBackColor = true;
			// 
			// checkBoxShowUI
			// 
			resources.ApplyResources(this.checkBoxShowUI, "checkBoxShowUI");
			this.checkBoxShowUI.Name = "checkBoxShowUI";
			// 
			// SecInstallGeneral
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxTaskOptions);
			this.Controls.Add(this.groupBoxSecurityComponents);
			this.Controls.Add(this.groupBoxTaskType);
			this.Name = "SecInstallGeneral";
			this.groupBoxTaskType.ResumeLayout(false);
			this.groupBoxTaskType.PerformLayout();
			this.groupBoxSecurityComponents.ResumeLayout(false);
			this.groupBoxSecurityComponents.PerformLayout();
			this.groupBoxTaskOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}

}
