/*
 * Deletes stored security activity records after the user picks a scope (this computer or all
 * computers), an age (all records or those before a date) and one or more activity kinds. The
 * constructor stores the computer id, sets the default cutoff date from a setting and pre-ticks
 * the kind matching the caller's type. The two radio handlers keep the date picker enabled only
 * while the before-date option is selected. On Purge, the two radio groups select one of four call
 * shapes, and each ticked box makes one purge call for its record kind; a telemetry event follows,
 * and its failures are only logged.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public class PurgeActivityForm : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbAllComputers;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rbAllRecords;
		private System.Windows.Forms.RadioButton rbBeforeDate;
		private System.Windows.Forms.DateTimePicker dateTimePicker;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonPurge;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBoxActivityType;
		private System.Windows.Forms.CheckBox checkBoxDeviceControl;
		private System.Windows.Forms.CheckBox checkBoxApplicationControl;
		private System.Windows.Forms.CheckBox checkBoxCyviViaAntivirus;
		private System.Windows.Forms.CheckBox checkBoxCyviViaFirewall;
		private System.Windows.Forms.RadioButton rbThisComputer;
		private System.Windows.Forms.CheckBox checkBoxShadowCopy;
		private System.Windows.Forms.CheckBox checkBoxGeneralEvent;
		private System.Windows.Forms.CheckBox checkBoxEndpointSecurity;
		private System.Windows.Forms.CheckBox checkBoxPrivilegeManager;

		/// <summary>
		/// Computer id passed to the constructor. A value of zero or less disables the scope group
		/// and forces the all-computers option, so the per-computer branches of buttonPurge_Click
		/// only run with a positive id.
		/// </summary>
		private int _computerIdn;

		public PurgeActivityForm(int computerIdn, CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType type)
		{
			_computerIdn = computerIdn;
			InitializeComponent();
			FixedSized = true;
			// The default cutoff is the current moment minus the day count read from the
			// "HipsActivityDeleteDays" setting, with 14 passed as the fallback argument. A count
			// of 14 puts the picker two weeks before the form opened, keeping the time of day.
			dateTimePicker.Value = DateTime.Now.Subtract(TimeSpan.FromDays(PatchSettings.GetIntValue("HipsActivityDeleteDays",
				14)));

			// The designer checks rbThisComputer. Checking rbAllComputers clears it because both
			// buttons share groupBox1, and disabling the group stops the user from switching back.
			if(_computerIdn <= 0)
			{
				groupBox1.Enabled = false;
				rbAllComputers.Checked = true;
			}

			// Exactly one matching kind is pre-ticked, except antivirus, which ticks two boxes. A
			// type without a case leaves every box clear, and Purge then deletes nothing until the
			// user ticks one.
			switch(type)
			{
				case CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.EndpointSecurity:
					checkBoxEndpointSecurity.Checked = true;
					break;
				case CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.ApplicationControl:
					checkBoxApplicationControl.Checked = true;
					break;
				case CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.DeviceControl:
					checkBoxDeviceControl.Checked = true;
					break;
				case CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.CyviViaAntivirus:
					checkBoxCyviViaAntivirus.Checked = true;
					checkBoxGeneralEvent.Checked = true; // We get antivirus events in the general topic
					break;
				case CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.CyviViaFirewall:
					checkBoxCyviViaFirewall.Checked = true;
					break;
				case CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.ShadowCopy:
					checkBoxShadowCopy.Checked = true;
					break;
				case CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.ApplicationManager:
					checkBoxPrivilegeManager.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurgeActivityForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbAllComputers = new System.Windows.Forms.RadioButton();
            this.rbThisComputer = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.rbBeforeDate = new System.Windows.Forms.RadioButton();
            this.rbAllRecords = new System.Windows.Forms.RadioButton();
            this.buttonPurge = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxActivityType = new System.Windows.Forms.GroupBox();
            this.checkBoxEndpointSecurity = new System.Windows.Forms.CheckBox();
            this.checkBoxGeneralEvent = new System.Windows.Forms.CheckBox();
            this.checkBoxShadowCopy = new System.Windows.Forms.CheckBox();
            this.checkBoxCyviViaFirewall = new System.Windows.Forms.CheckBox();
            this.checkBoxDeviceControl = new System.Windows.Forms.CheckBox();
            this.checkBoxApplicationControl = new System.Windows.Forms.CheckBox();
            this.checkBoxCyviViaAntivirus = new System.Windows.Forms.CheckBox();
            this.checkBoxPrivilegeManager = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxActivityType.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbAllComputers);
            this.groupBox1.Controls.Add(this.rbThisComputer);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbAllComputers
            // 
            resources.ApplyResources(this.rbAllComputers, "rbAllComputers");
            this.rbAllComputers.Name = "rbAllComputers";
            // 
            // rbThisComputer
            // 
            this.rbThisComputer.Checked = true;
            resources.ApplyResources(this.rbThisComputer, "rbThisComputer");
            this.rbThisComputer.Name = "rbThisComputer";
            this.rbThisComputer.TabStop = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dateTimePicker);
            this.groupBox2.Controls.Add(this.rbBeforeDate);
            this.groupBox2.Controls.Add(this.rbAllRecords);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // dateTimePicker
            // 
            resources.ApplyResources(this.dateTimePicker, "dateTimePicker");
            this.dateTimePicker.Name = "dateTimePicker";
            // 
            // rbBeforeDate
            // 
            this.rbBeforeDate.Checked = true;
            resources.ApplyResources(this.rbBeforeDate, "rbBeforeDate");
            this.rbBeforeDate.Name = "rbBeforeDate";
            this.rbBeforeDate.TabStop = true;
            this.rbBeforeDate.CheckedChanged += new System.EventHandler(this.rbBeforeDate_CheckedChanged);
            // 
            // rbAllRecords
            // 
            resources.ApplyResources(this.rbAllRecords, "rbAllRecords");
            this.rbAllRecords.Name = "rbAllRecords";
            this.rbAllRecords.CheckedChanged += new System.EventHandler(this.rbAllRecords_CheckedChanged);
            // 
            // buttonPurge
            // 
            this.buttonPurge.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPurge, "buttonPurge");
            this.buttonPurge.Name = "buttonPurge";
            this.buttonPurge.Click += new System.EventHandler(this.buttonPurge_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // groupBoxActivityType
            // 
            this.groupBoxActivityType.Controls.Add(this.checkBoxPrivilegeManager);
            this.groupBoxActivityType.Controls.Add(this.checkBoxEndpointSecurity);
            this.groupBoxActivityType.Controls.Add(this.checkBoxGeneralEvent);
            this.groupBoxActivityType.Controls.Add(this.checkBoxShadowCopy);
            this.groupBoxActivityType.Controls.Add(this.checkBoxCyviViaFirewall);
            this.groupBoxActivityType.Controls.Add(this.checkBoxDeviceControl);
            this.groupBoxActivityType.Controls.Add(this.checkBoxApplicationControl);
            this.groupBoxActivityType.Controls.Add(this.checkBoxCyviViaAntivirus);
            resources.ApplyResources(this.groupBoxActivityType, "groupBoxActivityType");
            this.groupBoxActivityType.Name = "groupBoxActivityType";
            this.groupBoxActivityType.TabStop = false;
            // 
            // checkBoxEndpointSecurity
            // 
            resources.ApplyResources(this.checkBoxEndpointSecurity, "checkBoxEndpointSecurity");
            this.checkBoxEndpointSecurity.Name = "checkBoxEndpointSecurity";
            this.checkBoxEndpointSecurity.UseVisualStyleBackColor = true;
            // 
            // checkBoxGeneralEvent
            // 
            resources.ApplyResources(this.checkBoxGeneralEvent, "checkBoxGeneralEvent");
            this.checkBoxGeneralEvent.Name = "checkBoxGeneralEvent";
            this.checkBoxGeneralEvent.UseVisualStyleBackColor = true;
            // 
            // checkBoxShadowCopy
            // 
            resources.ApplyResources(this.checkBoxShadowCopy, "checkBoxShadowCopy");
            this.checkBoxShadowCopy.Name = "checkBoxShadowCopy";
            this.checkBoxShadowCopy.UseVisualStyleBackColor = true;
            // 
            // checkBoxCyviViaFirewall
            // 
            resources.ApplyResources(this.checkBoxCyviViaFirewall, "checkBoxCyviViaFirewall");
            this.checkBoxCyviViaFirewall.Name = "checkBoxCyviViaFirewall";
            this.checkBoxCyviViaFirewall.UseVisualStyleBackColor = true;
            // 
            // checkBoxDeviceControl
            // 
            resources.ApplyResources(this.checkBoxDeviceControl, "checkBoxDeviceControl");
            this.checkBoxDeviceControl.Name = "checkBoxDeviceControl";
            this.checkBoxDeviceControl.UseVisualStyleBackColor = true;
            // 
            // checkBoxApplicationControl
            // 
            resources.ApplyResources(this.checkBoxApplicationControl, "checkBoxApplicationControl");
            this.checkBoxApplicationControl.Name = "checkBoxApplicationControl";
            this.checkBoxApplicationControl.UseVisualStyleBackColor = true;
            // 
            // checkBoxCyviViaAntivirus
            // 
            resources.ApplyResources(this.checkBoxCyviViaAntivirus, "checkBoxCyviViaAntivirus");
            this.checkBoxCyviViaAntivirus.Name = "checkBoxCyviViaAntivirus";
            this.checkBoxCyviViaAntivirus.UseVisualStyleBackColor = true;
            // 
            // checkBoxPrivilegeManager
            // 
            resources.ApplyResources(this.checkBoxPrivilegeManager, "checkBoxPrivilegeManager");
            this.checkBoxPrivilegeManager.Name = "checkBoxPrivilegeManager";
            this.checkBoxPrivilegeManager.UseVisualStyleBackColor = true;
            // 
            // PurgeActivityForm
            // 
            this.AcceptButton = this.buttonPurge;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxActivityType);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonPurge);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PurgeActivityForm";
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.buttonPurge, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.groupBoxActivityType, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBoxActivityType.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Reads only rbBeforeDate, so either radio's event gives the same result. The designer
		/// sets rbBeforeDate.Checked before attaching the handler, so this first runs on a user
		/// change while the picker starts enabled.
		/// </summary>
		private void EnableDateField()
		{
			dateTimePicker.Enabled = rbBeforeDate.Checked;
		}
		private void rbBeforeDate_CheckedChanged(object sender, EventArgs e)
		{
			EnableDateField();
		}

		private void rbAllRecords_CheckedChanged(object sender, EventArgs e)
		{
			EnableDateField();
		}

		/// <summary>
		/// buttonPurge carries DialogResult.OK, so the form closes after this handler returns. The
		/// purge calls run in order on the UI thread, and an exception from one of them skips the
		/// remaining calls and the telemetry step.
		/// </summary>
		private void buttonPurge_Click(object sender, EventArgs e)
		{
			if(rbAllComputers.Checked)
			{
				// All computers and all records: each ticked kind is cleared with its
				// parameterless PurgeAll, or with the VulnerabilityType-only overload for patch
				// install records.
				if(rbAllRecords.Checked)
				{
					if(checkBoxCyviViaAntivirus.Checked)
						PatchInstallRecord.PurgeAll(VulnerabilityType.CyviViaAntivirus);

					if(checkBoxGeneralEvent.Checked)
						PatchInstallRecord.PurgeAll(VulnerabilityType.GeneralPatchEvent);

					if(checkBoxEndpointSecurity.Checked)
						EndpointSecurityAction.PurgeAll();

					if(checkBoxApplicationControl.Checked)
						HipsAction.PurgeAll();

					if(checkBoxCyviViaFirewall.Checked)
						CyviViaFirewallAction.PurgeAll();

					if(checkBoxDeviceControl.Checked)
						DeviceControlAction.PurgeAll();

					if(checkBoxShadowCopy.Checked)
						ShadowCopyAction.PurgeAll();

					if(checkBoxPrivilegeManager.Checked)
						ApplicationManagerAction.PurgeAll();
				}
				else
				{
					// All computers, records before the cutoff. dateTimePicker.Value includes the
					// time of day, so records later on the cutoff day are kept.
					if(checkBoxCyviViaAntivirus.Checked)
						PatchInstallRecord.Purge(VulnerabilityType.CyviViaAntivirus, dateTimePicker.Value);

					if(checkBoxGeneralEvent.Checked)
						PatchInstallRecord.Purge(VulnerabilityType.GeneralPatchEvent, dateTimePicker.Value);

					if(checkBoxEndpointSecurity.Checked)
						EndpointSecurityAction.Purge(dateTimePicker.Value);

					if(checkBoxApplicationControl.Checked)
						HipsAction.Purge(dateTimePicker.Value);

					if(checkBoxCyviViaFirewall.Checked)
						CyviViaFirewallAction.Purge(dateTimePicker.Value);

					if(checkBoxDeviceControl.Checked)
						DeviceControlAction.Purge(dateTimePicker.Value);

					if(checkBoxShadowCopy.Checked)
						ShadowCopyAction.Purge(dateTimePicker.Value);

					if(checkBoxPrivilegeManager.Checked)
						ApplicationManagerAction.Purge(dateTimePicker.Value);
				}
			}
			else
			{
				// Single computer: the same kinds as above, but every call is narrowed by
				// _computerIdn. The int-only overloads drop all of that computer's records.
				if(rbAllRecords.Checked)
				{
					if(checkBoxCyviViaAntivirus.Checked)
						PatchInstallRecord.Purge(VulnerabilityType.CyviViaAntivirus, _computerIdn);

					if(checkBoxGeneralEvent.Checked)
						PatchInstallRecord.Purge(VulnerabilityType.GeneralPatchEvent, _computerIdn);

					if(checkBoxEndpointSecurity.Checked)
						EndpointSecurityAction.Purge(_computerIdn);

					if(checkBoxApplicationControl.Checked)
						HipsAction.Purge(_computerIdn);

					if(checkBoxCyviViaFirewall.Checked)
						CyviViaFirewallAction.Purge(_computerIdn);

					if(checkBoxDeviceControl.Checked)
						DeviceControlAction.Purge(_computerIdn);

					if(checkBoxShadowCopy.Checked)
						ShadowCopyAction.Purge(_computerIdn);

					if(checkBoxPrivilegeManager.Checked)
						ApplicationManagerAction.Purge(_computerIdn);

				}
				else
				{
					// Single computer and before the cutoff: both the id and the picker value are
					// passed.
					if(checkBoxCyviViaAntivirus.Checked)
						PatchInstallRecord.Purge(VulnerabilityType.CyviViaAntivirus, _computerIdn, dateTimePicker.Value);

					if(checkBoxGeneralEvent.Checked)
						PatchInstallRecord.Purge(VulnerabilityType.GeneralPatchEvent, _computerIdn, dateTimePicker.Value);

					if(checkBoxEndpointSecurity.Checked)
						EndpointSecurityAction.Purge(_computerIdn, dateTimePicker.Value);

					if(checkBoxApplicationControl.Checked)
						HipsAction.Purge(_computerIdn, dateTimePicker.Value);

					if(checkBoxCyviViaFirewall.Checked)
						CyviViaFirewallAction.Purge(_computerIdn, dateTimePicker.Value);

					if(checkBoxDeviceControl.Checked)
						DeviceControlAction.Purge(_computerIdn, dateTimePicker.Value);

					if(checkBoxShadowCopy.Checked)
						ShadowCopyAction.Purge(_computerIdn, dateTimePicker.Value);

					if(checkBoxPrivilegeManager.Checked)
						ApplicationManagerAction.Purge(_computerIdn, dateTimePicker.Value);
				}
			}

			// A telemetry failure is written to RollingLog and not shown to the user. The purges
			// have already run, and the dialog still closes with OK.
			try
			{
				// Track telemetry for purge history
				Quamenia.ManagementSuite.Telemetry.Telemetry.TrackEvent(Quamenia.ManagementSuite.Telemetry.Telemetry.Component.Security, Quamenia.ManagementSuite.Telemetry.Telemetry.Functionality.SecurityActivityHistory, Quamenia.ManagementSuite.Telemetry.Telemetry.FunctionalityAction.Purge);
			}
			catch (Exception ex)
			{
				RollingLog.Log("Error in telemetry for Purge button: " + ex.Message);
			}
		}
	}
}
