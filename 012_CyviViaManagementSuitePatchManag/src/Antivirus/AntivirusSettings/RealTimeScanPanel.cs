/*
 * Edits the real-time protection part of the shared agentBehavior: whether protection runs, how
 * its UI shows on the client, network path exclusion, how long a user may turn it off, and the
 * real-time filters. OnLoad caches the panel manager and fills the controls, and SaveSettings
 * writes them back. The show-on-client checkbox and combo together encode one three-way
 * RealTimeUIEx string. The two CheckedChanged handlers enable the combo and the minutes spinner
 * only while their checkbox is checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
	public class RealTimeScanPanel : PanelObject
	{
		private System.Windows.Forms.CheckBox checkBoxExcludeNetworkPaths;
		private System.Windows.Forms.Label labelMinutes;
		private System.Windows.Forms.NumericUpDown spinnerRTMinutes;
		private System.Windows.Forms.CheckBox checkBoxAllowUserToDisableRT;
		private System.Windows.Forms.CheckBox _cbShowRtOnClient;
		private RealTimeFilterControl _filtersRealTime;
		private System.Windows.Forms.ComboBox comboBoxShowRTOnClient;
		private System.Windows.Forms.CheckBox checkBoxEnableRealtime;

		private AntivirusSettingsPanelManager pm;

		public RealTimeScanPanel()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealTimeScanPanel));
			this.checkBoxExcludeNetworkPaths = new System.Windows.Forms.CheckBox();
			this.labelMinutes = new System.Windows.Forms.Label();
			this.spinnerRTMinutes = new System.Windows.Forms.NumericUpDown();
			this.checkBoxAllowUserToDisableRT = new System.Windows.Forms.CheckBox();
			this._cbShowRtOnClient = new System.Windows.Forms.CheckBox();
			this.comboBoxShowRTOnClient = new System.Windows.Forms.ComboBox();
			this._filtersRealTime = new RealTimeFilterControl();
			this.checkBoxEnableRealtime = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.spinnerRTMinutes)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxExcludeNetworkPaths
			// 
			resources.ApplyResources(this.checkBoxExcludeNetworkPaths, "checkBoxExcludeNetworkPaths");
			this.checkBoxExcludeNetworkPaths.Name = "checkBoxExcludeNetworkPaths";
			// 
			// labelMinutes
			// 
			resources.ApplyResources(this.labelMinutes, "labelMinutes");
			this.labelMinutes.Name = "labelMinutes";
			// 
			// spinnerRTMinutes
			// 
			resources.ApplyResources(this.spinnerRTMinutes, "spinnerRTMinutes");
			this.spinnerRTMinutes.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.spinnerRTMinutes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spinnerRTMinutes.Name = "spinnerRTMinutes";
			this.spinnerRTMinutes.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// checkBoxAllowUserToDisableRT
			// 
			this.checkBoxAllowUserToDisableRT.Checked = true;
			this.checkBoxAllowUserToDisableRT.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBoxAllowUserToDisableRT, "checkBoxAllowUserToDisableRT");
			this.checkBoxAllowUserToDisableRT.Name = "checkBoxAllowUserToDisableRT";
			this.checkBoxAllowUserToDisableRT.CheckedChanged += new System.EventHandler(this.checkBoxAllowUserToDisableRT_CheckedChanged);
			// 
			// _cbShowRtOnClient
			// 
			resources.ApplyResources(this._cbShowRtOnClient, "_cbShowRtOnClient");
			this._cbShowRtOnClient.Checked = true;
			this._cbShowRtOnClient.CheckState = System.Windows.Forms.CheckState.Checked;
			this._cbShowRtOnClient.Name = "_cbShowRtOnClient";
			this._cbShowRtOnClient.CheckedChanged += new System.EventHandler(this._cbShowRtOnClient_CheckedChanged);
			// 
			// comboBoxShowRTOnClient
			// 
			this.comboBoxShowRTOnClient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxShowRTOnClient.FormattingEnabled = true;
			this.comboBoxShowRTOnClient.Items.AddRange(new object[] {
            resources.GetString("comboBoxShowRTOnClient.Items"),
            resources.GetString("comboBoxShowRTOnClient.Items1")});
			resources.ApplyResources(this.comboBoxShowRTOnClient, "comboBoxShowRTOnClient");
			this.comboBoxShowRTOnClient.Name = "comboBoxShowRTOnClient";
			// 
			// _filtersRealTime
			// 
			resources.ApplyResources(this._filtersRealTime, "_filtersRealTime");
			this._filtersRealTime.Name = "_filtersRealTime";
			// 
			// checkBoxEnableRealtime
			// 
			resources.ApplyResources(this.checkBoxEnableRealtime, "checkBoxEnableRealtime");
			this.checkBoxEnableRealtime.Checked = true;
			this.checkBoxEnableRealtime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxEnableRealtime.Name = "checkBoxEnableRealtime";
			// 
			// RealTimeScanPanel
			// 
			this.Controls.Add(this.checkBoxEnableRealtime);
			this.Controls.Add(this.comboBoxShowRTOnClient);
			this.Controls.Add(this.checkBoxExcludeNetworkPaths);
			this.Controls.Add(this.labelMinutes);
			this.Controls.Add(this.spinnerRTMinutes);
			this.Controls.Add(this.checkBoxAllowUserToDisableRT);
			this.Controls.Add(this._cbShowRtOnClient);
			this.Controls.Add(this._filtersRealTime);
			this.Name = "RealTimeScanPanel";
			resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.spinnerRTMinutes)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public override string TreeNodeName
		{
			get 
			{
				return PatchResources.GetString("AntivirusSettings.RealTimeNodeName");
			}
		}

		#region IPanel Members

		public override bool OnLoad()
		{
			pm = (AntivirusSettingsPanelManager)PanelManager;
			LoadSettings();
			return true;
		}

		public void LoadSettings()
		{
			checkBoxEnableRealtime.Checked = pm.agentBehavior.GetBool("RealTimeFileProtection");
		    string realTimeUIEx = pm.agentBehavior.GetValue("RealTimeUIEx");
		    // Case-insensitive; only "never" clears the box, so a missing or unknown value shows
		    // as checked.
		    _cbShowRtOnClient.Checked = String.Compare(realTimeUIEx, "never", true) != 0;
		    // Set directly because CheckedChanged fires only when the state changes, and the box
		    // starts checked.
		    comboBoxShowRTOnClient.Enabled = _cbShowRtOnClient.Checked;
            // Index 1 is chosen only for "OnlyWhenActionIsRequired"; anything else, such as
            // "always", selects index 0.
            comboBoxShowRTOnClient.SelectedIndex = (String.Compare(realTimeUIEx, "OnlyWhenActionIsRequired", true) == 0) ? 1 : 0;
			checkBoxExcludeNetworkPaths.Checked = pm.agentBehavior.GetBool("ExcludeNetworkPaths");

			int allowUserToDisableRT = pm.agentBehavior.GetIntValue("AllowUserDisableRT", 0);
			checkBoxAllowUserToDisableRT.Checked = allowUserToDisableRT > 0;
			if (allowUserToDisableRT > 0)
			{
				try
				{
					// The spinner accepts 1 to 9999; a larger stored value throws, the exception
					// is swallowed, and the spinner keeps its previous value (10 by default).
					spinnerRTMinutes.Value = (decimal)allowUserToDisableRT;

				}
				catch {}
			}

			_filtersRealTime.RestoreSettings("_RealTime", pm.agentBehavior);
		}

		public bool ValidateInput()
		{
			return true;
		}

		/// <summary>
		/// Inverse of the mapping in LoadSettings: unchecked gives "never", index 0 gives "always",
		/// and any other index gives "OnlyWhenActionIsRequired".
		/// </summary>
		string GetEnableRealtimeUIExString()
		{
			if(!_cbShowRtOnClient.Checked)
			{
				return "never";
			}
			if(comboBoxShowRTOnClient.SelectedIndex == 0)
			{
				return "always";
			}
			return "OnlyWhenActionIsRequired";
		}

		bool GetEnableRealtimeUI()
		{
			return String.Compare( GetEnableRealtimeUIExString(), "never", true) != 0;
		}

		public void SaveSettings()
		{
			pm.agentBehavior.AddPair("RealTimeFileProtection", checkBoxEnableRealtime.Checked);
			pm.agentBehavior.AddPair("RealTimeUIEx", GetEnableRealtimeUIExString());
			// The boolean RealTimeUI is derived from the same string and is false only when that
			// string is "never".
			pm.agentBehavior.AddPair("RealTimeUI", GetEnableRealtimeUI());
			pm.agentBehavior.AddPair("ExcludeNetworkPaths", checkBoxExcludeNetworkPaths.Checked);

			// When unchecked, AllowUserDisableRT is written as 0, so users may not disable
			// protection.
			if (checkBoxAllowUserToDisableRT.Checked)
			{
				// The spinner minimum of 1 means a checked box always writes a positive value,
				// which LoadSettings reads back as checked.
				pm.agentBehavior.AddPair("AllowUserDisableRT", Convert.ToInt32(spinnerRTMinutes.Value));
			}
			else
			{
				pm.agentBehavior.AddPair("AllowUserDisableRT", 0);
			}

			_filtersRealTime.SaveSettings("_RealTime", pm.agentBehavior);
		}


		public override HelpIDs HelpID
		{
			get
			{
				return (HelpIDs)8912;
			}
		}
		#endregion

		private void checkBoxAllowUserToDisableRT_CheckedChanged(object sender, System.EventArgs e)
		{
			spinnerRTMinutes.Enabled = checkBoxAllowUserToDisableRT.Checked;
		}

		private void _cbShowRtOnClient_CheckedChanged(object sender, System.EventArgs e)
		{
			comboBoxShowRTOnClient.Enabled = _cbShowRtOnClient.Checked;
		}
	}
}
