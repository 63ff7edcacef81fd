/*
 * Edits whether the agent runs scheduled antivirus scans, their schedule, and whether users may
 * schedule scans. A LocalSchedulerHelper owned by the panel holds the schedule across loading, the
 * change-schedule button and saving. It reads and writes that schedule in agentBehavior under the
 * "_Scan" suffix. OnLoad caches the panel manager, loads the values, then refreshes the schedule
 * label.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
	public class ScheduledScanPanel : PanelObject
	{
		private System.Windows.Forms.CheckBox checkBoxScheduledScans;
		private System.Windows.Forms.GroupBox groupBoxSchedule;
		private System.Windows.Forms.Label _lblScanSchedule;
		private System.Windows.Forms.Button _btnChangeScanSchedule;
		private System.Windows.Forms.CheckBox _cbEnableScheduledScan;
        
		private AntivirusSettingsPanelManager pm;

		/// <summary>
		/// Starts empty; it is filled from agentBehavior only when scheduled scans were enabled,
		/// and otherwise only through the change-schedule dialog.
		/// </summary>
		private PatchManagement.AgentBehaviors.LocalSchedulerHelper _scanScheduleHelper = new PatchManagement.AgentBehaviors.LocalSchedulerHelper();

		public ScheduledScanPanel()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduledScanPanel));
			this.checkBoxScheduledScans = new System.Windows.Forms.CheckBox();
			this.groupBoxSchedule = new System.Windows.Forms.GroupBox();
			this._lblScanSchedule = new System.Windows.Forms.Label();
			this._btnChangeScanSchedule = new System.Windows.Forms.Button();
			this._cbEnableScheduledScan = new System.Windows.Forms.CheckBox();
			this.groupBoxSchedule.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxScheduledScans
			// 
			resources.ApplyResources(this.checkBoxScheduledScans, "checkBoxScheduledScans");
			this.checkBoxScheduledScans.Name = "checkBoxScheduledScans";
			// 
			// groupBoxSchedule
			// 
			this.groupBoxSchedule.Controls.Add(this._lblScanSchedule);
			this.groupBoxSchedule.Controls.Add(this._btnChangeScanSchedule);
			resources.ApplyResources(this.groupBoxSchedule, "groupBoxSchedule");
			this.groupBoxSchedule.Name = "groupBoxSchedule";
			this.groupBoxSchedule.TabStop = false;
			// 
			// _lblScanSchedule
			// 
			resources.ApplyResources(this._lblScanSchedule, "_lblScanSchedule");
			this._lblScanSchedule.Name = "_lblScanSchedule";
			// 
			// _btnChangeScanSchedule
			// 
			resources.ApplyResources(this._btnChangeScanSchedule, "_btnChangeScanSchedule");
			this._btnChangeScanSchedule.Name = "_btnChangeScanSchedule";
			this._btnChangeScanSchedule.Click += new System.EventHandler(this._btnChangeScanSchedule_Click);
			// 
			// _cbEnableScheduledScan
			// 
			resources.ApplyResources(this._cbEnableScheduledScan, "_cbEnableScheduledScan");
			this._cbEnableScheduledScan.Name = "_cbEnableScheduledScan";
			this._cbEnableScheduledScan.CheckedChanged += new System.EventHandler(this._cbEnableScheduledScan_CheckedChanged);
			// 
			// ScheduledScanPanel
			// 
			this.Controls.Add(this.checkBoxScheduledScans);
			this.Controls.Add(this.groupBoxSchedule);
			this.Controls.Add(this._cbEnableScheduledScan);
			this.Name = "ScheduledScanPanel";
			resources.ApplyResources(this, "$this");
			this.groupBoxSchedule.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		public override string TreeNodeName
		{
			get 
			{
				return PatchResources.GetString("AntivirusSettings.SchedScanNodeName");
			}
		}

		#region IPanel Members

		public override bool OnLoad()
		{
			pm = (AntivirusSettingsPanelManager)PanelManager;
			LoadSettings();
			// Called directly because setting Checked to its current value raises no
			// CheckedChanged, which would leave the group and label unset.
			_cbEnableScheduledScan_CheckedChanged(null, null);
			return true;
		}

		public void LoadSettings()
		{
			bool useSched = pm.agentBehavior.GetBool("AVSchedScanEnabled");
			if (useSched)
			{
				_scanScheduleHelper.ReadScheduleDataFromBehavior("_Scan", pm.agentBehavior);
			}
			_cbEnableScheduledScan.Checked = useSched;

			checkBoxScheduledScans.Checked = pm.agentBehavior.GetBool("AllowUserSchedScan");
		}

		public bool ValidateInput()
		{
			return true;
		}

		public void SaveSettings()
		{
			pm.agentBehavior.AddPair("AVSchedScanEnabled", _cbEnableScheduledScan.Checked);
			if (_cbEnableScheduledScan.Checked)
			{
				_scanScheduleHelper.WriteScheduleDataToBehavior("_Scan", pm.agentBehavior);
			}
			else
			{
				// A disabled schedule clears its stored "_Scan" parameters rather than leaving the
				// old ones in agentBehavior.
				_scanScheduleHelper.ClearLocalSchedulerParams("_Scan", pm.agentBehavior);
			}

			pm.agentBehavior.AddPair("AllowUserSchedScan", checkBoxScheduledScans.Checked);
		}

		public override HelpIDs HelpID
		{
			get
			{
				return (HelpIDs)8914;
			}
		}
		#endregion

		private void _btnChangeScanSchedule_Click(object sender, System.EventArgs e)
		{
			// Opens the helper's schedule dialog owned by pm.Dialog, then refreshes the caption
			// from whatever the helper now holds.
			_scanScheduleHelper.GetLocalSchedulerSettings(pm.Dialog, CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Caption.ScheduleAVScans"), (HelpIDs)8906, null);
			_lblScanSchedule.Text = _scanScheduleHelper.FormatScheduleSettingsCaption();
		}

		private void _cbEnableScheduledScan_CheckedChanged(object sender, System.EventArgs e)
		{
			groupBoxSchedule.Enabled = _cbEnableScheduledScan.Checked;
			// When disabled, the label shows the not-scheduled text instead of the helper's
			// schedule, but the helper keeps that schedule in case the box is checked again.
			if (!groupBoxSchedule.Enabled)
			{
				_lblScanSchedule.Text = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Antivirus.LocalSched.NotScheduled");
			}
			else
			{
				_lblScanSchedule.Text = _scanScheduleHelper.FormatScheduleSettingsCaption();
			}
		}
	}
}
