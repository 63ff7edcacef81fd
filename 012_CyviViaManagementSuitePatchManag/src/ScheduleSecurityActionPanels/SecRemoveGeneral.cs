/*
 * A scheduled-task panel where the user picks security components to remove, and where those
 * choices become task settings. OnLoad restores the panel from the task's run info and overrides:
 * the reboot behavior, the Mac or Windows radio button, which licensed components are listed and
 * checked, and the show-UI flag. OnOk rebuilds the run info from the controls. It builds Windows
 * switches and Mac arguments from the checked items, checks them against the chosen platform, and
 * then, depending on the task type, creates either a legacy package or a custom job script from a
 * template. Agent settings and the logo are saved last.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GlacialComponents.Controls.GlacialListView;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels;
using CyviVia.ManagementSuite.PatchManagement.ScheduleChangeSettingsPanels;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.AVBiz;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels
{
	public class SecRemoveGeneral : ScheduledPatchTaskPanel
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBoxTaskType;
		private CheckBox checkBoxGenerateLegacyItems;
		private RadioButton radioButtonMacPolicy;
		private RadioButton radioButtonWindowsPolicy;
		private AgentBehaviorTaskSettings rebootBehaviorTaskSettings;
		private GroupBox groupBoxTaskOptions;
		private CheckBox checkBoxShowUI;
		private GroupBox groupBoxSecurityComponents;
		private GlacialListView glacial;
		

		public SecRemoveGeneral()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#region Overrides

		/// <summary>
		/// Always returns true. At most three components are offered, and each one is skipped
		/// unless its license check passes. Each offered item is pre-checked from the run-info flag
		/// for that component.
		/// </summary>
		public override bool OnLoad()
		{
			Manager.Text = PatchResources2.Caption_PatchRemoveSecurityComponents;

			LoadRebootSettings();
			// The Mac radio button is restored from the override that OnOk stores; otherwise the
			// designer default leaves Windows selected.
			if(eTask.GetOverrideBool("CreateMacLegacyCommandline", false))
			{
				radioButtonMacPolicy.Checked = true;
			}

			// LoadRebootSettings has just set ManageBehaviors, so this later assignment decides
			// the control's final mode.
			rebootBehaviorTaskSettings.TaskSettingsType = AgentBehavior.TaskSettingsTypeEnum.SelectItem;

			// AntiVirusRemovalNew supplies the Mac uninstall item in this list.
			BehaviorTypeEnum[] types = new BehaviorTypeEnum[3]{ BehaviorTypeEnum.Eps, BehaviorTypeEnum.AntiVirusDefNew, BehaviorTypeEnum.AntiVirusRemovalNew};
			System.Collections.ArrayList glvItems = new System.Collections.ArrayList();

			// Looping as int lets the switch compare against cast enum constants, and it stores a
			// boxed int in Tag, which OnOk casts back to BehaviorTypeEnum.
			foreach( int type in types)
			{
				GLVItem item = new GLVItem( DBBehaviorType.BehaviorTypes[type].Name );
				item.Tag = type;

				switch(type)
				{
					case (int)BehaviorTypeEnum.AntiVirusDefNew:
						// The continue skips the Add below, so unlicensed components never appear
						// in the list and can never be checked.
						if(!GlobalBiz.QuameniaAVBDSubscriptionIsLicensed)
							continue;

						if(this.eTask.ClientPolicy.RunInfo.GetSettingBool("removeavnew"))
							item.Checked = true;				
						break;
					case (int)BehaviorTypeEnum.AntiVirusRemovalNew:
						if(!GlobalBiz.QuameniaAVBDSubscriptionIsLicensed)
							continue;

						if(this.eTask.ClientPolicy.RunInfo.GetSettingBool("uninstallnew"))
							item.Checked = true;
						break;
					case (int)BehaviorTypeEnum.Eps:
						// The EPS item is shown if any one of the HIPS, device control or firewall
						// licenses is present.
						if(!GlobalBiz.HipsIsLicensed && !GlobalBiz.DeviceControlIsLicensed && !GlobalBiz.CyviViaFirewallIsLicensed )
							continue;

						if(this.eTask.ClientPolicy.RunInfo.GetSettingBool("removeeps"))
							item.Checked = true;
						break;
					default:
						continue;
				}
                
				glvItems.Add(item);
			}

			// Items are sorted before they are added, so the comparer sets the display order
			// rather than the array order.
			glvItems.Sort(new GLVItemComparer());

			foreach( GLVItem item in glvItems)
			{
				glacial.Items.Add( item );
			}
			glacial.Refresh();
			// The first item is selected only when at least one license let an item through; an
			// empty list is left with no selection.
			if( glacial.Items.Count > 0 )
			{
				glacial.Items[0].Selected = true;
			}

			LoadOtherSettings();

			return true;
		}

		private void LoadOtherSettings()
		{
			CRunInfo runInfo = this.eTask.ClientPolicy.RunInfo;

			checkBoxShowUI.Checked = runInfo.GetSettingBool("showui");
		}

		private void LoadRebootSettings()
		{
			// The reboot control is configured before its GUID is loaded from the
			// "ob:RebootBehavior" run-info setting.
			rebootBehaviorTaskSettings.BehaviorType = (int)CyviVia.ManagementSuite.Data.BehaviorTypeEnum.AgentRebootBehavior;
			rebootBehaviorTaskSettings.TaskSettingsType = AgentBehavior.TaskSettingsTypeEnum.ManageBehaviors;
			rebootBehaviorTaskSettings.SetGroupBoxLabel(PatchResources2.Name_RebootSettings);

			// Load the info
			rebootBehaviorTaskSettings.BehaviorGuid = this.eTask.ClientPolicy.RunInfo.GetSetting("ob:RebootBehavior");
		}

		private void SaveAgentSettings()
		{
			CRunInfo runInfo = this.eTask.ClientPolicy.RunInfo;
			// This runs at the end of OnOk. It switches the policy item type to a settings task
			// and merges the reboot behavior's command line into the run info built there.
			this.eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.SettingsTask;

			runInfo.FromCommandline(rebootBehaviorTaskSettings.BehaviorSelected.FormatAgentBehaviorForCommandline());
		}

		/// <summary>
		/// Returns false to keep the panel open when a validation fails, and true once the settings
		/// are saved. The agent settings panel's OnOk runs first, whatever the outcome here.
		/// </summary>
		public override bool OnOk()
		{
			//Configure Agent Settings on the parent of this panel
			AgentSettingsPanel asPanel = FindPanel<AgentSettingsPanel>();
			if (asPanel != null)
			{
				asPanel.OnOk();
			}

			// Create the runinfo
			this.eTask.ClientPolicy.RunInfo = new CRunInfo();

			// mac 
			this.eTask.SetOverride("CreateMacLegacyCommandline", this.radioButtonMacPolicy.Checked);

			// removeAvNew collects Windows switches and removeMacAvNew collects Mac arguments. For
			// example, with AV definitions and EPS checked in that list order, removeAvNew becomes
			// "/removeavnew /nosync /removeeps " before the show-UI and reboot text are appended.
			string removeAvNew = "";
			string removeMacAvNew = "";
			bool removeSomething = false;
			string templateFileName = "InstallEPS.template";
			bool uninstallSelected = false;
			bool isMacRemoveEps = false;

			foreach( GLVItem item in this.glacial.Items )
			{
				// If it's checked 
				if( item.Checked )
				{
					BehaviorTypeEnum bt = (BehaviorTypeEnum)item.Tag;
					removeSomething = true;
					switch(bt)
					{
						case BehaviorTypeEnum.AntiVirusDefNew:
							// The Contains checks keep these switches from being added twice.
							if (!removeAvNew.Contains("/removeavnew"))
								removeAvNew += "/removeavnew ";
							if (!removeAvNew.Contains("/nosync"))
								removeAvNew += "/nosync ";
							break;
						case BehaviorTypeEnum.AntiVirusRemovalNew:
							removeMacAvNew += "--uninstall ";
							uninstallSelected = true;
							break;
						case BehaviorTypeEnum.Eps:
							removeAvNew += "/removeeps ";
							break;
					}
				}
			}

			if(isMacRemoveEps  && uninstallSelected)
			{
				StyledMessageBox.Show(PatchBiz.PatchResources.GetString("MessageText.SecurityInstall.UninstallMacAV"),
					AVResources.AgentSettingsMustBeSpecified_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			// Picks the template: both platforms give the multi-environment template, Windows
			// alone gives InstallEPS, and Mac alone gives the Mac-only template. Every checked
			// item adds text to one of the two strings, so both can be empty only when nothing is
			// checked, which the next check rejects.
			bool isRemoveWindows = !(removeAvNew == "");
			bool isRemoveMac = !(removeMacAvNew == "");
			if(isRemoveWindows && isRemoveMac)
				templateFileName = "InstallEPSMultiEnvSupport.template";
            else if (isRemoveWindows && !isRemoveMac)
                templateFileName = "InstallEPS.template";
            else if (!isRemoveWindows && isRemoveMac)
                templateFileName = "InstallEPSMacOnly.template";

            if (!removeSomething)
			{
				StyledMessageBox.Show(PatchBiz.PatchResources.GetString("MessageText.SecurityInstall.SelectComponents.Remove"),
					PatchBiz.PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
				return false;
			}

			// The Windows-policy check is skipped for PATCH tasks and requires at least one
			// Windows component. A mixed selection with legacy items enabled only shows a warning
			// and does not block.
			if(this.eTask.TaskType != ETask.TaskTypeEnum.PATCH && this.radioButtonWindowsPolicy.Checked)
			{
				if(!isRemoveWindows)
				{
					StyledMessageBox.Show(PatchBiz.PatchResources.GetString("MessageText.SecurityInstall.SelectComponents.PolicyWin"),
						PatchBiz.PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
					return false;
				}
				if(this.checkBoxGenerateLegacyItems.Checked && isRemoveMac)
				{
					StyledMessageBox.Show(PatchBiz.PatchResources.GetString("MessageText.SecurityInstall.OnlyMacOrOnlyWindows"),
						PatchBiz.PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
			}

			// Mac policy requires a Mac component; a mixed selection with legacy items enabled
			// only shows a warning.
			if(this.radioButtonMacPolicy.Checked)
			{
				if(!isRemoveMac)
				{
					StyledMessageBox.Show(PatchBiz.PatchResources.GetString("MessageText.SecurityInstall.SelectComponents.PolicyMac"),
						PatchBiz.PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
					return false;
				}
				if(this.checkBoxGenerateLegacyItems.Checked && isRemoveWindows)
				{
					StyledMessageBox.Show(PatchBiz.PatchResources.GetString("MessageText.SecurityInstall.OnlyMacOrOnlyWindows"),
						PatchBiz.PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
			}

			// These are for all rpms
			if( this.checkBoxShowUI.Checked )
				removeAvNew += "/showui ";

			// Show-UI and the reboot behavior go only into the Windows string, which later feeds
			// the run info and the job script.
			removeAvNew += this.rebootBehaviorTaskSettings.BehaviorSelected.FormatAgentBehaviorForCommandline();	

			PolicyTaskType taskType;
			PolicyOSType os;
			// The task and OS types drive the legacy package. For Mac, --uninstall selects
			// MacAVNewInstall and anything else selects CyviViaAVInstall; Windows always uses
			// Vulscan.
			if( this.radioButtonMacPolicy.Checked )
			{
				ScheduleVulnerabilityScan.FillRunInfo(this.eTask.ClientPolicy.RunInfo, removeMacAvNew);
				
				if (removeMacAvNew.Contains("--uninstall"))
					taskType = PolicyTaskType.MacAVNewInstall;
				else
					taskType = PolicyTaskType.CyviViaAVInstall; 

				os = PolicyOSType.Mac;
			}
			else
			{
				this.eTask.ClientPolicy.RunInfo.FromCommandline(removeAvNew);
				taskType = PolicyTaskType.Vulscan;
				os = PolicyOSType.Windows;
			}

			using( new WaitCursor() )
			{
				// Task types not listed here create no package or script.
				switch(eTask.TaskType)
				{
					case ETask.TaskTypeEnum.MACHINE_POLICY:
					case ETask.TaskTypeEnum.CHG_SETTINGS:
					case ETask.TaskTypeEnum.VSCAN:	
					{
						// Policy, change-settings and vulnerability-scan tasks drop any custom job
						// script and get a legacy package and delivery method instead.
						ScheduleRepairHelper.RemoveCustjobScript(this.eTask);

						ScheduleRepairHelper.CreateLegacyPackageAndDeliveryMethod(Manager.Task as CyviVia.ManagementSuite.SoftwareDistribution.Business.SoftwareDistributionTask, taskType, os);
						break;
					}

					case ETask.TaskTypeEnum.PATCH:
					{
						// PATCH tasks drop the package and delivery method and get a custom job
						// script built from the chosen template.
						ScheduleRepairHelper.RemoveCustjobScript(this.eTask);

						ScheduleRepairHelper.DeletePackageAndDeliveryMethod(Manager.Task as CyviVia.ManagementSuite.SoftwareDistribution.Business.SoftwareDistributionTask);
						SaveCustjobScript(templateFileName, removeAvNew, removeMacAvNew);
						break;
					}
				}
			}

			if( this.radioButtonMacPolicy.Checked )
				this.eTask.ClientPolicy.RunInfo.FromCommandline(removeAvNew);
			else
				this.eTask.ClientPolicy.RunInfo.FromCommandline(removeMacAvNew);

			// This must follow the run-info writes above, because it merges into that run info and
			// resets the item type.
			SaveAgentSettings();
			SaveLogo();
			
			return true;
		}

		private void SaveCustjobScript( string templateName, string commandLine, string commandLineMac)
		{
			// The task's script ID is set before CreateCustjobTaskConfig runs, because that call
			// reads the script from the task.
			JobArguments JA = new JobArguments(commandLine, commandLineMac);
			EScript script = ScheduleVulnerabilityScan.CreateScriptFromTemplate(eTask.Name, JA, templateName, false);

			this.eTask.Script_Idn = script.ID;
			this.eTask.script = script;
			ScheduleRepairHelper.CreateCustjobTaskConfig(this.eTask);
		}

		void AVSelectionChangedEvent(object source, GLVChangedEventArgs e)
		{
			// When an item is checked show the actions required
			// window if needed.
			if(e.ChangedType == GLVChangedTypes.CheckStateChanged && (System.Windows.Forms.CheckState)e.NewValue == CheckState.Checked)
			{
				LaunchActionsRequiredFormIfNecessary();
			}
		}

		/// <summary>
		/// Checks to see if the form needs to appear and displays it
		/// if needed.
		/// </summary>
		private void LaunchActionsRequiredFormIfNecessary()
		{
			// The AVActionsRequired type is created by assembly and type name at runtime, and its
			// public static ShowIfNeeded is called through reflection with false and true. A null
			// handle returns quietly.
			System.Runtime.Remoting.ObjectHandle mySH = Activator.CreateInstance("avui", "CyviVia.ManagementSuite.AVUI.AVActionsRequired");
			if(mySH == null)
				return;
			
			object oTest = mySH.Unwrap();
			Type t = oTest.GetType();
			t.InvokeMember("ShowIfNeeded", System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public, null, null, new object[] {false, true});		}
		#endregion

		#region Properties

		public override string TreeNodeName
		{
			get { return PatchResources2.TreeNode_InstallSec; }
		}

		public override HelpIDs HelpID
		{
			get { return HelpIDs.TTNetVulScanSecurity; }
		}
		#endregion

		private void SecRemoveGeneral_Load(object sender, EventArgs e)
		{
			// Wired to the Load event in InitializeComponent.
			MakeAVTaskReadOnlyIfNecessary();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit dispose, and the base class
			// always runs afterwards.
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
		/// Defaults set here: Windows policy is selected, legacy items are checked, and the list
		/// has a single checkbox column.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecRemoveGeneral));
			GlacialComponents.Controls.GlacialListView.GLVColumn glacialColumn14 = new GlacialComponents.Controls.GlacialListView.GLVColumn();
			this.groupBoxTaskType = new System.Windows.Forms.GroupBox();
			this.radioButtonMacPolicy = new System.Windows.Forms.RadioButton();
			this.checkBoxGenerateLegacyItems = new System.Windows.Forms.CheckBox();
			this.radioButtonWindowsPolicy = new System.Windows.Forms.RadioButton();
			this.rebootBehaviorTaskSettings = new CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels.AgentBehaviorTaskSettings();
			this.groupBoxTaskOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxShowUI = new System.Windows.Forms.CheckBox();
			this.groupBoxSecurityComponents = new System.Windows.Forms.GroupBox();
			this.glacial = new GlacialComponents.Controls.GlacialListView.GlacialListView();
			this.groupBoxTaskType.SuspendLayout();
			this.groupBoxTaskOptions.SuspendLayout();
			this.groupBoxSecurityComponents.SuspendLayout();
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
			// rebootBehaviorTaskSettings
			// 
			resources.ApplyResources(this.rebootBehaviorTaskSettings, "rebootBehaviorTaskSettings");
			this.rebootBehaviorTaskSettings.BehaviorGuid = null;
			this.rebootBehaviorTaskSettings.BehaviorName = "AgentBehavior";
			this.rebootBehaviorTaskSettings.BehaviorSelected = null;
			this.rebootBehaviorTaskSettings.BehaviorType = 0;
			this.rebootBehaviorTaskSettings.IncludeUseCurrentSettingOption = true;
			this.rebootBehaviorTaskSettings.Name = "rebootBehaviorTaskSettings";
			this.rebootBehaviorTaskSettings.TaskSettingsType = CyviVia.ManagementSuite.Data.AgentBehavior.TaskSettingsTypeEnum.SelectItem;
			// 
			// groupBoxTaskOptions
			// 
			resources.ApplyResources(this.groupBoxTaskOptions, "groupBoxTaskOptions");
			this.groupBoxTaskOptions.Controls.Add(this.checkBoxShowUI);
			this.groupBoxTaskOptions.Name = "groupBoxTaskOptions";
			this.groupBoxTaskOptions.TabStop = false;
			// 
			// checkBoxShowUI
			// 
			resources.ApplyResources(this.checkBoxShowUI, "checkBoxShowUI");
			this.checkBoxShowUI.Name = "checkBoxShowUI";
			// 
			// groupBoxSecurityComponents
			// 
			resources.ApplyResources(this.groupBoxSecurityComponents, "groupBoxSecurityComponents");
			this.groupBoxSecurityComponents.Controls.Add(this.glacial);
			this.groupBoxSecurityComponents.Name = "groupBoxSecurityComponents";
			this.groupBoxSecurityComponents.TabStop = false;
			// 
			// glacial
			// 
			resources.ApplyResources(this.glacial, "glacial");
			glacialColumn14.CheckBoxes = true;
			glacialColumn14.ImageIndex = -1;
			glacialColumn14.Name = "DisplayNameColumn";
			resources.ApplyResources(glacialColumn14, "glvColumn1");
			glacialColumn14.Width = 444;
			this.glacial.Columns.AddRange(new GlacialComponents.Controls.GlacialListView.GLVColumn[] {
            glacialColumn14});
			this.glacial.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.glacial.ItemHeight = 22;
			this.glacial.Name = "glacial";
			this.glacial.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.glacial.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.glacial.SnapLastColumn = true;
			this.glacial.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
			// 
			// SecRemoveGeneral
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxSecurityComponents);
			this.Controls.Add(this.groupBoxTaskOptions);
			this.Controls.Add(this.rebootBehaviorTaskSettings);
			this.Controls.Add(this.groupBoxTaskType);
			this.Name = "SecRemoveGeneral";
			this.Load += new System.EventHandler(this.SecRemoveGeneral_Load);
			this.groupBoxTaskType.ResumeLayout(false);
			this.groupBoxTaskType.PerformLayout();
			this.groupBoxTaskOptions.ResumeLayout(false);
			this.groupBoxSecurityComponents.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
