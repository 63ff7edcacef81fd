/*
 * A WinForms settings panel for the scan part of an agent behavior. OnLoad copies stored values
 * from pm.agentBehavior into the controls: the "scan" digit string, the "group" and
 * "blockedAppGroup" groups, "FixNow" and "autofix". ValidateInput checks the group choices before
 * saving, and GetScanTypes turns the check boxes back into the digit string. Two radio buttons
 * switch between scanning by type and scanning one custom group, and their handlers enable one set
 * of controls or the other. GrayOutUnLicensedThings runs after that enabling, so unlicensed scan
 * types end up disabled and unchecked.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.ToolsXml;
using CyviVia.ManagementSuite.Validation;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    /// <summary>
    /// Each picked group's number is kept in the Tag of its read-only text box, and the text box
    /// shows only the group's display name.
    /// </summary>
    public class ScanSettingsPanel : AgentBehaviorBasePanel
    {
        public System.Windows.Forms.CheckBox checkBoxAutoFixScan;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel1;
        private RadioButton radioButtonAllBlockedApps;
        private RadioButton radioButtonAppsInGroup;
        private Button bBlockedAppsGroupPicker;
        public TextBox textBoxBlockedAppsGroup;
        public System.Windows.Forms.CheckBox checkBoxRepairAllDetectedItemsScan;
        private System.Windows.Forms.Button bGroupPicker;
        public System.Windows.Forms.TextBox customGroup;
        public System.Windows.Forms.RadioButton rbScanGroup;
        private System.Windows.Forms.RadioButton rbScanType;
        private System.Windows.Forms.CheckBox checkBoxBlockedApps;
        private System.Windows.Forms.CheckBox checkBoxScanThreats;
        private System.Windows.Forms.CheckBox checkBoxScanVulnerabilities;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.CheckBox checkBoxAVUpdates;



        /// <summary>
        /// True only in scan-by-type mode with blocked apps checked and the group option chosen,
        /// which is the one case where ValidateInput requires a blocked-apps group.
        /// </summary>
        public bool CustomGroupForBlockedAppsIsChecked { get { return (rbScanType.Checked && checkBoxBlockedApps.Checked && radioButtonAppsInGroup.Checked);} 
        }

        private System.Windows.Forms.CheckBox checkBoxDriverUpdates;
        private System.Windows.Forms.CheckBox checkBoxSoftwareUpdates;
        private CheckBox checkBoxScanUpdates;
        private CheckBox checkBoxScanUserDefined;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label2;
        const int DEFAULT_SCAN_FILE_MAX_SIZE = 100;
        private decimal oldScanFileMaxSize = DEFAULT_SCAN_FILE_MAX_SIZE;

        public ScanSettingsPanel()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the controls, with text and layout taken from resources. Scan-by-type mode and
        /// auto-fix start checked, and both group picker buttons carry a Tag of "0".
        /// </summary>
        private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanSettingsPanel));
			this.checkBoxAutoFixScan = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.checkBoxAVUpdates = new System.Windows.Forms.CheckBox();
			this.checkBoxDriverUpdates = new System.Windows.Forms.CheckBox();
			this.checkBoxSoftwareUpdates = new System.Windows.Forms.CheckBox();
			this.checkBoxScanUpdates = new System.Windows.Forms.CheckBox();
			this.checkBoxScanUserDefined = new System.Windows.Forms.CheckBox();
			this.checkBoxScanVulnerabilities = new System.Windows.Forms.CheckBox();
			this.bBlockedAppsGroupPicker = new System.Windows.Forms.Button();
			this.checkBoxScanThreats = new System.Windows.Forms.CheckBox();
			this.checkBoxBlockedApps = new System.Windows.Forms.CheckBox();
			this.textBoxBlockedAppsGroup = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radioButtonAllBlockedApps = new System.Windows.Forms.RadioButton();
			this.radioButtonAppsInGroup = new System.Windows.Forms.RadioButton();
			this.checkBoxRepairAllDetectedItemsScan = new System.Windows.Forms.CheckBox();
			this.bGroupPicker = new System.Windows.Forms.Button();
			this.customGroup = new System.Windows.Forms.TextBox();
			this.rbScanGroup = new System.Windows.Forms.RadioButton();
			this.rbScanType = new System.Windows.Forms.RadioButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxAutoFixScan
			// 
			resources.ApplyResources(this.checkBoxAutoFixScan, "checkBoxAutoFixScan");
			this.checkBoxAutoFixScan.Checked = true;
			this.checkBoxAutoFixScan.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAutoFixScan.Name = "checkBoxAutoFixScan";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.panel3);
			this.groupBox2.Controls.Add(this.checkBoxRepairAllDetectedItemsScan);
			this.groupBox2.Controls.Add(this.bGroupPicker);
			this.groupBox2.Controls.Add(this.customGroup);
			this.groupBox2.Controls.Add(this.rbScanGroup);
			this.groupBox2.Controls.Add(this.rbScanType);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.checkBoxAVUpdates);
			this.panel3.Controls.Add(this.checkBoxDriverUpdates);
			this.panel3.Controls.Add(this.checkBoxSoftwareUpdates);
			this.panel3.Controls.Add(this.checkBoxScanUpdates);
			this.panel3.Controls.Add(this.checkBoxScanUserDefined);
			this.panel3.Controls.Add(this.checkBoxScanVulnerabilities);
			this.panel3.Controls.Add(this.bBlockedAppsGroupPicker);
			this.panel3.Controls.Add(this.checkBoxScanThreats);
			this.panel3.Controls.Add(this.checkBoxBlockedApps);
			this.panel3.Controls.Add(this.textBoxBlockedAppsGroup);
			this.panel3.Controls.Add(this.panel1);
			this.panel3.Name = "panel3";
			this.panel3.Click += new System.EventHandler(this.panel3_Click);
			// 
			// checkBoxAVUpdates
			// 
			resources.ApplyResources(this.checkBoxAVUpdates, "checkBoxAVUpdates");
			this.checkBoxAVUpdates.Name = "checkBoxAVUpdates";
			// 
			// checkBoxDriverUpdates
			// 
			resources.ApplyResources(this.checkBoxDriverUpdates, "checkBoxDriverUpdates");
			this.checkBoxDriverUpdates.Name = "checkBoxDriverUpdates";
			// 
			// checkBoxSoftwareUpdates
			// 
			resources.ApplyResources(this.checkBoxSoftwareUpdates, "checkBoxSoftwareUpdates");
			this.checkBoxSoftwareUpdates.Name = "checkBoxSoftwareUpdates";
			// 
			// checkBoxScanUpdates
			// 
			resources.ApplyResources(this.checkBoxScanUpdates, "checkBoxScanUpdates");
			this.checkBoxScanUpdates.Name = "checkBoxScanUpdates";
			// 
			// checkBoxScanUserDefined
			// 
			resources.ApplyResources(this.checkBoxScanUserDefined, "checkBoxScanUserDefined");
			this.checkBoxScanUserDefined.Name = "checkBoxScanUserDefined";
			// 
			// checkBoxScanVulnerabilities
			// 
			resources.ApplyResources(this.checkBoxScanVulnerabilities, "checkBoxScanVulnerabilities");
			this.checkBoxScanVulnerabilities.Name = "checkBoxScanVulnerabilities";
			// 
			// bBlockedAppsGroupPicker
			// 
			resources.ApplyResources(this.bBlockedAppsGroupPicker, "bBlockedAppsGroupPicker");
			this.bBlockedAppsGroupPicker.Name = "bBlockedAppsGroupPicker";
			this.bBlockedAppsGroupPicker.Tag = "0";
			this.bBlockedAppsGroupPicker.Click += new System.EventHandler(this.bBlockedAppsGroupPicker_Click);
			// 
			// checkBoxScanThreats
			// 
			resources.ApplyResources(this.checkBoxScanThreats, "checkBoxScanThreats");
			this.checkBoxScanThreats.Name = "checkBoxScanThreats";
			// 
			// checkBoxBlockedApps
			// 
			resources.ApplyResources(this.checkBoxBlockedApps, "checkBoxBlockedApps");
			this.checkBoxBlockedApps.Name = "checkBoxBlockedApps";
			this.checkBoxBlockedApps.CheckedChanged += new System.EventHandler(this.checkBoxBlockedApps_CheckedChanged);
			// 
			// textBoxBlockedAppsGroup
			// 
			resources.ApplyResources(this.textBoxBlockedAppsGroup, "textBoxBlockedAppsGroup");
			this.textBoxBlockedAppsGroup.Name = "textBoxBlockedAppsGroup";
			this.textBoxBlockedAppsGroup.ReadOnly = true;
			this.textBoxBlockedAppsGroup.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.radioButtonAllBlockedApps);
			this.panel1.Controls.Add(this.radioButtonAppsInGroup);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// radioButtonAllBlockedApps
			// 
			resources.ApplyResources(this.radioButtonAllBlockedApps, "radioButtonAllBlockedApps");
			this.radioButtonAllBlockedApps.Name = "radioButtonAllBlockedApps";
			this.radioButtonAllBlockedApps.TabStop = true;
			// 
			// radioButtonAppsInGroup
			// 
			resources.ApplyResources(this.radioButtonAppsInGroup, "radioButtonAppsInGroup");
			this.radioButtonAppsInGroup.Name = "radioButtonAppsInGroup";
			this.radioButtonAppsInGroup.CheckedChanged += new System.EventHandler(this.radioButtonAppsInGroup_CheckedChanged);
			// 
			// checkBoxRepairAllDetectedItemsScan
			// 
			resources.ApplyResources(this.checkBoxRepairAllDetectedItemsScan, "checkBoxRepairAllDetectedItemsScan");
			this.checkBoxRepairAllDetectedItemsScan.Name = "checkBoxRepairAllDetectedItemsScan";
			// 
			// bGroupPicker
			// 
			resources.ApplyResources(this.bGroupPicker, "bGroupPicker");
			this.bGroupPicker.Name = "bGroupPicker";
			this.bGroupPicker.Tag = "0";
			this.bGroupPicker.Click += new System.EventHandler(this.bGroupPicker_Click);
			// 
			// customGroup
			// 
			resources.ApplyResources(this.customGroup, "customGroup");
			this.customGroup.Name = "customGroup";
			this.customGroup.ReadOnly = true;
			this.customGroup.TabStop = false;
			// 
			// rbScanGroup
			// 
			resources.ApplyResources(this.rbScanGroup, "rbScanGroup");
			this.rbScanGroup.Name = "rbScanGroup";
			this.rbScanGroup.TabStop = true;
			this.rbScanGroup.CheckedChanged += new System.EventHandler(this.rbScanGroup_CheckedChanged);
			// 
			// rbScanType
			// 
			this.rbScanType.Checked = true;
			resources.ApplyResources(this.rbScanType, "rbScanType");
			this.rbScanType.Name = "rbScanType";
			this.rbScanType.TabStop = true;
			this.rbScanType.CheckedChanged += new System.EventHandler(this.rbScanType_CheckedChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// ScanSettingsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBoxAutoFixScan);
			this.Controls.Add(this.groupBox2);
			this.Name = "ScanSettingsPanel";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The panel's label comes from the resource key "AgentBehavior.ScanNodeName".
		/// </summary>
		public override string TreeNodeName
		{
			get
			{
				return PatchResources.GetString( "AgentBehavior.ScanNodeName" );
			}
		}

		/// <summary>
		/// The order matters: scan boxes first, then mode, then blocked-apps group, then license
		/// gray-out, then the fix flags. A later step can disable or clear what an earlier one set.
		/// </summary>
		public override bool OnLoad() {
            toolTip1.SetToolTip(checkBoxAVUpdates, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(checkBoxScanUpdates, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(checkBoxSoftwareUpdates, PatchResources.GetString("Message_NotMac"));
            toolTip1.SetToolTip(checkBoxDriverUpdates, PatchResources.GetString("Message_NotMac"));
			// Each scan type is one digit in this string, and only 0 and 2 to 8 are tested, each
			// with IndexOf. For example, "057" checks vulnerabilities, blocked apps and driver
			// updates.
			string scanTypes = pm.agentBehavior.GetValue("scan");
			// On a null or empty value every scan box keeps its initial unchecked state.
			if (scanTypes != null && scanTypes.Length > 0)
			{
                checkBoxScanVulnerabilities.Checked = scanTypes.IndexOf("0") >= 0;
                checkBoxScanThreats.Checked = scanTypes.IndexOf("2") >= 0;
                checkBoxScanUpdates.Checked = scanTypes.IndexOf("3") >= 0;
                checkBoxScanUserDefined.Checked = scanTypes.IndexOf("4") >= 0;
                checkBoxBlockedApps.Checked = scanTypes.IndexOf("5") >= 0;
                // Called directly because setting Checked to the value it already has raises no
                // CheckedChanged, so the blocked-apps sub-options would otherwise not follow the
                // loaded value.
                checkBoxBlockedApps_CheckedChanged(null, null);
                checkBoxSoftwareUpdates.Checked = scanTypes.IndexOf("6") >= 0;
                checkBoxDriverUpdates.Checked = scanTypes.IndexOf("7") >= 0;
                checkBoxAVUpdates.Checked = scanTypes.IndexOf("8") >= 0;
			}

			// A stored "group" value of any kind, even empty, selects group mode.
			bool scanGroup = pm.agentBehavior.GetValue("group") != null;		
			string value = pm.agentBehavior.GetValue( "group" );
			// The Tag holds whatever number the lookup returns, and ValidateInput and the picker
			// later read it with Convert.ToInt32.
			customGroup.Tag = ECustomGroup.GetGroupIdnFromPossibleGuid(value);
			customGroup.Text = AgentBehavior.GetDistinguishedGroupName(customGroup.Tag.ToString() );	

			rbScanGroup.Checked = scanGroup;
			
            // Called directly so the enabling is applied even when rbScanGroup stays false and no
            // event fires.
            rbScanGroup_CheckedChanged(null, null);

            //blocked Apps group
            if (scanGroup == false && pm.agentBehavior.GetValue("blockedAppGroup") != null)
            {
                value = pm.agentBehavior.GetValue("blockedAppGroup");
                textBoxBlockedAppsGroup.Tag = ECustomGroup.GetGroupIdnFromPossibleGuid(value);
                textBoxBlockedAppsGroup.Text = AgentBehavior.GetDistinguishedGroupName(textBoxBlockedAppsGroup.Tag.ToString());

                radioButtonAppsInGroup.Checked = true;
            }
            else
            {
                radioButtonAllBlockedApps.Checked = true;
            }

            
            // Refreshes the group text box and picker button, because the radio button chosen
            // above may already have held that value.
            radioButtonAppsInGroup_CheckedChanged(null, null);

            // Must follow the mode handlers, which re-enable every scan box.
            GrayOutUnLicensedThings();

            checkBoxRepairAllDetectedItemsScan.Checked	= pm.agentBehavior.GetBool( "FixNow" );
			checkBoxAutoFixScan.Checked					= pm.agentBehavior.GetBool( "autofix" ); 

            checkBoxScanSpyware_CheckedChanged(null, null);

			return true;
		}

		/// <summary>
		/// Returns false to stop the save after telling the user why. A group Tag of 0 means no
		/// group was picked.
		/// </summary>
		internal override bool ValidateInput() {
			if (rbScanGroup.Checked && Convert.ToInt32( customGroup.Tag ) == 0)	{
				// No custom group was chosen.
				StyledMessageBox.Show(
					PatchResources.GetString( "EditAgentBehavior.CustomGroupRequired.Message" ),
					PatchResources.GetString( "EditAgentBehavior.CustomGroupRequired.Caption" ),
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk,
					MessageBoxDefaultButton.Button1
					);
				return false;
			}

            if (CustomGroupForBlockedAppsIsChecked)
            {
                // A Tag of 0 also means no blocked-apps group was chosen. Convert.ToInt32 turns a
                // null Tag into 0 as well.
                int groupID = Convert.ToInt32(textBoxBlockedAppsGroup.Tag);

                //if no number was selected
                if (groupID == 0)
                {
                    // No custom group was chosen for blocked apps.
                    StyledMessageBox.Show(
                        PatchResources.GetString("EditAgentBehavior.MustSpecifyCustomGroupInAppBlocker"),
                        PatchResources.GetString("EditAgentBehavior.CustomGroupRequired.Caption"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1
                        );
                    return false;
                }
                else if (CustomVulnerabilityGroup.DoesGroupContainVulnerabilityType(groupID, VulnerabilityType.Blocker) == false)
                {
                    DialogResult result = StyledMessageBox.Show(
                        string.Format(PatchResources.GetString("EditAgentBehavior.NoBlockerEntriesInGroup"), textBoxBlockedAppsGroup.Text),
                        PatchResources.GetString("Patch.PatchManager"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1
                    );

                    if (result != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

			return true;
		}

		/// <summary>
		/// Appends the digits in fixed ascending order, the same codes OnLoad reads. Ticking
		/// vulnerabilities, blocked apps and driver updates gives "057".
		/// </summary>
		public string GetScanTypes()	{
			string result = "";

            if (checkBoxScanVulnerabilities.Checked)
            {
                result = result + "0";
            }
            if (checkBoxScanThreats.Checked)
            {
                result = result + "2";
            }
            if (checkBoxScanUpdates.Checked)
            {
                result = result + "3";
            }
            if (checkBoxScanUserDefined.Checked)
            {
                result = result + "4";
            }
            if (checkBoxBlockedApps.Checked)
            {
                result = result + "5";
            }
            if (checkBoxSoftwareUpdates.Checked)
            {
                result = result + "6";
            }
            if (checkBoxDriverUpdates.Checked)
            {
                result = result + "7";
            }
            if (checkBoxAVUpdates.Checked)
            {
                result = result + "8";
            }

            // With nothing ticked the user is told and "" is returned, so callers must treat an
            // empty result as a failed save.
            if (result.Length == 0) 
            {
                // None were selected
                StyledMessageBox.Show(
                    PatchResources.GetString( "ScheduleScanForm.PleaseSelectWhatToScan" ),
                    PatchResources.GetString( "Patch.PatchManager" ),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1
                    );
                return "";
            }

			// save the last scan types selected
			CyviVia.ManagementSuite.Data.PatchSettings.SetStringValue( "ScanTypes", result );

			return result;
		}

        /// <summary>
        /// Only ever disables and unchecks, never re-enables, so it must run after any code that
        /// turns boxes back on.
        /// </summary>
        private void GrayOutUnLicensedThings()
        {
            if (! GlobalBiz.SecurityManagerIsLicensed)
            {
                checkBoxScanThreats.Enabled = false;
                checkBoxScanThreats.Checked = false;
            }
            if (! GlobalBiz.PatchManagerIsLicensed)
            {
                checkBoxScanVulnerabilities.Enabled = false;
                checkBoxScanVulnerabilities.Checked = false;
            }
            if (! GlobalBiz.BlockerIsLicensed)
            {
                checkBoxBlockedApps.Enabled = false;
                checkBoxBlockedApps.Checked = false;
            }
            if (! GlobalBiz.SoftwareIsLicensed)
            {
                checkBoxSoftwareUpdates.Enabled = false;
                checkBoxSoftwareUpdates.Checked = false;
            }
            if (! GlobalBiz.DriversIsLicensed)
            {
                checkBoxDriverUpdates.Enabled = false;
                checkBoxDriverUpdates.Checked = false;
            }
            if (! GlobalBiz.AVIsLicensed)
            {
                checkBoxAVUpdates.Enabled = false;
                checkBoxAVUpdates.Checked = false;
            }
            if (! GlobalBiz.SWPackageIsLicensed)
            {
                //not currently used
            }
        }

        /// <summary>
        /// The group box and its picker follow through radioButtonAppsInGroup_CheckedChanged, which
        /// needs the radio button to be both checked and enabled.
        /// </summary>
        private void EnableBlockedAppsSubItems(bool enabled)
        {
            radioButtonAppsInGroup.Enabled = enabled;
            radioButtonAllBlockedApps.Enabled = enabled;
            radioButtonAppsInGroup_CheckedChanged(null, null); //perform logic in this sub, not just in the event since this will not trigger the event because it's disabled
        }


        /// <summary>
        /// The two radio buttons share groupBox2, so checking one unchecks the other and both
        /// handlers run. This one also sets the blocked-apps sub-options from the mode, not from
        /// checkBoxBlockedApps.
        /// </summary>
        private void rbScanType_CheckedChanged(object sender, System.EventArgs e) {
			bool scanType = rbScanType.Checked;
			
			customGroup.Enabled						= !scanType;
			bGroupPicker.Enabled					= !scanType;
			checkBoxScanThreats.Enabled				= scanType;
            checkBoxScanUpdates.Enabled             = scanType;
            checkBoxScanUserDefined.Enabled         = scanType;
            checkBoxBlockedApps.Enabled             = scanType;
            EnableBlockedAppsSubItems(scanType);
            checkBoxScanVulnerabilities.Enabled     = scanType;
			
			checkBoxScanVulnerabilities.Enabled		= scanType;
            checkBoxSoftwareUpdates.Enabled         = scanType;
            checkBoxDriverUpdates.Enabled           = scanType;
            checkBoxAVUpdates.Enabled               = scanType;
            
            // Runs last so that unlicensed scan types do not stay enabled after the lines above.
            GrayOutUnLicensedThings();
        }

		/// <summary>
		/// Enables the group box and picker and disables every scan-type box. "Repair all detected
		/// items" is only usable in group mode.
		/// </summary>
		private void rbScanGroup_CheckedChanged(object sender, System.EventArgs e) {
			bool scanGroup = rbScanGroup.Checked;
			
			customGroup.Enabled				= scanGroup;
			bGroupPicker.Enabled			= scanGroup;
			checkBoxScanThreats.Enabled	    = !scanGroup;
            checkBoxScanUpdates.Enabled     = !scanGroup;
            checkBoxScanUserDefined.Enabled = !scanGroup;
            checkBoxBlockedApps.Enabled     = !scanGroup;
            checkBoxScanVulnerabilities.Enabled = !scanGroup;
            checkBoxSoftwareUpdates.Enabled = !scanGroup;
            checkBoxDriverUpdates.Enabled   = !scanGroup;
            checkBoxAVUpdates.Enabled       = !scanGroup;
            checkBoxRepairAllDetectedItemsScan.Enabled = scanGroup;
		}




		private void bGroupPicker_Click(object sender, System.EventArgs e)
		{
			// The picker opens at the current group number. Only OK updates both the name and the
			// Tag, and Cancel leaves the previous choice.
			GroupPicker picker = new GroupPicker( Convert.ToInt32( customGroup.Tag ), true);
			if ( DialogResult.OK == picker.ShowDialog() )
			{
				customGroup.Text = AgentBehavior.GetDistinguishedGroupName( picker.SelectedGroup.ID.ToString() );
				customGroup.Tag = picker.SelectedGroup.ID;
			}
		}

    	private void checkBoxBlockedApps_CheckedChanged(object sender, EventArgs e)
        {
            EnableBlockedAppsSubItems(checkBoxBlockedApps.Checked);
        }


        private void radioButtonAppsInGroup_CheckedChanged(object sender, EventArgs e)
        {
            // Requiring Enabled as well means unticking blocked apps, or leaving scan-by-type
            // mode, also disables the group box and picker.
            bool selected = (radioButtonAppsInGroup.Checked && radioButtonAppsInGroup.Enabled);

            textBoxBlockedAppsGroup.Enabled = selected;
            bBlockedAppsGroupPicker.Enabled = selected;
            
        }


        private void bBlockedAppsGroupPicker_Click(object sender, EventArgs e)
        {
            // Works the same way as bGroupPicker_Click, but for the blocked-apps group.
            GroupPicker picker = new GroupPicker(Convert.ToInt32(textBoxBlockedAppsGroup.Tag), true);
            if (DialogResult.OK == picker.ShowDialog())
            {
                textBoxBlockedAppsGroup.Text = AgentBehavior.GetDistinguishedGroupName(picker.SelectedGroup.ID.ToString());
                textBoxBlockedAppsGroup.Tag = picker.SelectedGroup.ID;
            }
        }

        void checkBoxScanSpyware_CheckedChanged(object sender, EventArgs e)
        {
              
        }

        /// <summary>
        /// A click on the panel's empty area moves focus to its first child, checkBoxAVUpdates,
        /// unless a control inside the panel already has it.
        /// </summary>
        private void panel3_Click(object sender, EventArgs e)
        {
            //check to see if focus has been set inside our panel
            if (this.ActiveControl != null && this.ActiveControl.Parent == panel3)
            {
                // Do nothing
            }
            else
            {
                //give the focus to our panel (which also gives focus to whatever control it contains)
                panel3.Controls[0].Focus();
            }

        }

	}
}
