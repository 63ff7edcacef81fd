/*
 * Edits how the agent gets antivirus definition updates: scheduled updates, user and pilot
 * downloads, the download-source order, and the peer and redirection options. LoadSettings fills
 * the controls from the shared agentBehavior with _loadingSettings raised, so restoring the pilot
 * box does not prompt the user. SaveSettings writes every value back. A LocalSchedulerHelper holds
 * the update schedule under the "_Update" suffix. The download order maps combo indexes directly
 * to BasesDownloadOrderEnum values in both directions.
 */
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
	public class UpdateSettingsPanel : PanelObject
	{
		private System.Windows.Forms.CheckBox cbPilot;
		private System.Windows.Forms.CheckBox _cbUserDownloadAVUpdates;
		private AntivirusSettingsPanelManager pm;
		private System.Windows.Forms.ComboBox comboBoxDownloadOrder;
		private System.Windows.Forms.CheckBox checkBoxNoPeer;
		private System.Windows.Forms.CheckBox checkBoxNoRedir;
		private System.Windows.Forms.GroupBox groupBoxCoreDownloadOptions;
		private System.Windows.Forms.Label label2;

		private PatchManagement.AgentBehaviors.LocalSchedulerHelper _updateScheduleHelper = new PatchManagement.AgentBehaviors.LocalSchedulerHelper();
		private System.Windows.Forms.GroupBox groupBoxScheduleUpdates;
		private System.Windows.Forms.Button _btnChangeUpdateSchedule;
		private System.Windows.Forms.Label _lblUpdateSchedule;
		private System.Windows.Forms.CheckBox _cbEnableScheduledUpdate;
		/// <summary>
		/// True only while LoadSettings runs; HandlePilotModeSelection ignores pilot changes while
		/// it is set.
		/// </summary>
		private bool _loadingSettings = false;

		public UpdateSettingsPanel()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSettingsPanel));
			this.comboBoxDownloadOrder = new System.Windows.Forms.ComboBox();
			this.cbPilot = new System.Windows.Forms.CheckBox();
			this._cbUserDownloadAVUpdates = new System.Windows.Forms.CheckBox();
			this.checkBoxNoPeer = new System.Windows.Forms.CheckBox();
			this.checkBoxNoRedir = new System.Windows.Forms.CheckBox();
			this.groupBoxCoreDownloadOptions = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBoxScheduleUpdates = new System.Windows.Forms.GroupBox();
			this._btnChangeUpdateSchedule = new System.Windows.Forms.Button();
			this._lblUpdateSchedule = new System.Windows.Forms.Label();
			this._cbEnableScheduledUpdate = new System.Windows.Forms.CheckBox();
			this.groupBoxCoreDownloadOptions.SuspendLayout();
			this.groupBoxScheduleUpdates.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxDownloadOrder
			// 
			this.comboBoxDownloadOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDownloadOrder.FormattingEnabled = true;
			this.comboBoxDownloadOrder.Items.AddRange(new object[] {
            resources.GetString("comboBoxDownloadOrder.Items"),
            resources.GetString("comboBoxDownloadOrder.Items1"),
            resources.GetString("comboBoxDownloadOrder.Items2"),
            resources.GetString("comboBoxDownloadOrder.Items3")});
			resources.ApplyResources(this.comboBoxDownloadOrder, "comboBoxDownloadOrder");
			this.comboBoxDownloadOrder.Name = "comboBoxDownloadOrder";
			this.comboBoxDownloadOrder.SelectedIndexChanged += new System.EventHandler(this.comboBoxDownloadOrder_SelectedIndexChanged);
			// 
			// cbPilot
			// 
			resources.ApplyResources(this.cbPilot, "cbPilot");
			this.cbPilot.Name = "cbPilot";
			this.cbPilot.CheckedChanged += new System.EventHandler(this.cbPilot_CheckedChanged);
			// 
			// _cbUserDownloadAVUpdates
			// 
			resources.ApplyResources(this._cbUserDownloadAVUpdates, "_cbUserDownloadAVUpdates");
			this._cbUserDownloadAVUpdates.Name = "_cbUserDownloadAVUpdates";
			// 
			// checkBoxNoPeer
			// 
			resources.ApplyResources(this.checkBoxNoPeer, "checkBoxNoPeer");
			this.checkBoxNoPeer.Name = "checkBoxNoPeer";
			this.checkBoxNoPeer.UseVisualStyleBackColor = true;
			// 
			// checkBoxNoRedir
			// 
			resources.ApplyResources(this.checkBoxNoRedir, "checkBoxNoRedir");
			this.checkBoxNoRedir.Name = "checkBoxNoRedir";
			this.checkBoxNoRedir.UseVisualStyleBackColor = true;
			// 
			// groupBoxCoreDownloadOptions
			// 
			this.groupBoxCoreDownloadOptions.Controls.Add(this.checkBoxNoRedir);
			this.groupBoxCoreDownloadOptions.Controls.Add(this.checkBoxNoPeer);
			resources.ApplyResources(this.groupBoxCoreDownloadOptions, "groupBoxCoreDownloadOptions");
			this.groupBoxCoreDownloadOptions.Name = "groupBoxCoreDownloadOptions";
			this.groupBoxCoreDownloadOptions.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// groupBoxScheduleUpdates
			// 
			this.groupBoxScheduleUpdates.Controls.Add(this._btnChangeUpdateSchedule);
			this.groupBoxScheduleUpdates.Controls.Add(this._lblUpdateSchedule);
			this.groupBoxScheduleUpdates.Controls.Add(this._cbEnableScheduledUpdate);
			resources.ApplyResources(this.groupBoxScheduleUpdates, "groupBoxScheduleUpdates");
			this.groupBoxScheduleUpdates.Name = "groupBoxScheduleUpdates";
			this.groupBoxScheduleUpdates.TabStop = false;
			// 
			// _btnChangeUpdateSchedule
			// 
			resources.ApplyResources(this._btnChangeUpdateSchedule, "_btnChangeUpdateSchedule");
			this._btnChangeUpdateSchedule.Name = "_btnChangeUpdateSchedule";
			this._btnChangeUpdateSchedule.Click += new System.EventHandler(this._btnChangeUpdateSchedule_Click);
			// 
			// _lblUpdateSchedule
			// 
			resources.ApplyResources(this._lblUpdateSchedule, "_lblUpdateSchedule");
			this._lblUpdateSchedule.Name = "_lblUpdateSchedule";
			// 
			// _cbEnableScheduledUpdate
			// 
			resources.ApplyResources(this._cbEnableScheduledUpdate, "_cbEnableScheduledUpdate");
			this._cbEnableScheduledUpdate.Name = "_cbEnableScheduledUpdate";
			this._cbEnableScheduledUpdate.Click += new System.EventHandler(this._cbEnableScheduledUpdate_CheckedChanged);
			// 
			// UpdateSettingsPanel
			// 
			this.Controls.Add(this.groupBoxScheduleUpdates);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.groupBoxCoreDownloadOptions);
			this.Controls.Add(this.cbPilot);
			this.Controls.Add(this.comboBoxDownloadOrder);
			this.Controls.Add(this._cbUserDownloadAVUpdates);
			this.Name = "UpdateSettingsPanel";
			resources.ApplyResources(this, "$this");
			this.groupBoxCoreDownloadOptions.ResumeLayout(false);
			this.groupBoxCoreDownloadOptions.PerformLayout();
			this.groupBoxScheduleUpdates.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public override string TreeNodeName
		{
			get 
			{
				return PatchResources.GetString("AntivirusSettings.DefinitionUpdatesNodeName");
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
			_loadingSettings = true;
			bool scheduledUpdate = pm.agentBehavior.GetBool("AVSchedUpdateEnabled");

			// Convert.ToBoolean turns a missing value into false and accepts "true" or "false" in
			// any casing; other text throws FormatException.
			_cbUserDownloadAVUpdates.Checked = Convert.ToBoolean(pm.agentBehavior.GetValue("AVUsersCanDownloadUpdates"));
            cbPilot.Checked = Convert.ToBoolean(pm.agentBehavior.GetValue("AVPilot"));

			if (scheduledUpdate)
			{
				_updateScheduleHelper.ReadScheduleDataFromBehavior("_Update", pm.agentBehavior);
			}
			_cbEnableScheduledUpdate.Checked = scheduledUpdate;
			// Needed because the schedule checkbox is wired to Click, not CheckedChanged, so
			// setting Checked here raises no handler.
			_cbEnableScheduledUpdate_CheckedChanged(null, null);


			BasesDownloadOrderEnum bdo = BasesDownloadOrderEnum.Undefined;
			string defMaintsites = pm.agentBehavior.GetValue("AVAltUpdateSites");
			// Fallback used when no order is stored: no alternate update sites means CoreOnly, and
			// any sites mean CoreThenInternet.
			if (defMaintsites == null || defMaintsites.Length == 0)
			{
                bdo = BasesDownloadOrderEnum.CoreOnly;
			}
			else
			{
                bdo = BasesDownloadOrderEnum.CoreThenInternet;
			}

            string basesDownloadOrder = pm.agentBehavior.GetValue("BasesDownloadOrder");
            try
            {
                // A stored enum name or number overrides the fallback; a null or unknown value
                // makes Enum.Parse throw, and the fallback is kept.
                bdo = (BasesDownloadOrderEnum)Enum.Parse(typeof(BasesDownloadOrderEnum), basesDownloadOrder);
            }
            catch
            {
            }

            // Combo items must be in the same order as the enum's numeric values; changing the
            // index raises SelectedIndexChanged, which enables or disables the core options group.
            comboBoxDownloadOrder.SelectedIndex = (int)bdo;

			// Case-insensitive compare, so any casing of "true" checks the box and a missing value
			// leaves it unchecked.
			checkBoxNoPeer.Checked = String.Compare("true", pm.agentBehavior.GetValue("nopeer"), true) == 0;
			checkBoxNoRedir.Checked = String.Compare("true", pm.agentBehavior.GetValue("noredir"), true) == 0;
			_loadingSettings = false;
		}

		public bool ValidateInput()
		{
			return true;
		}

		public void SaveSettings()
		{
			pm.agentBehavior.AddPair("AVSchedUpdateEnabled", _cbEnableScheduledUpdate.Checked);
			// When enabled, the helper's current schedule is written; when disabled, the stored
			// "_Update" parameters are cleared.
			if (_cbEnableScheduledUpdate.Checked)
			{
				_updateScheduleHelper.WriteScheduleDataToBehavior("_Update", pm.agentBehavior);
			}
			else
			{
				_updateScheduleHelper.ClearLocalSchedulerParams("_Update", pm.agentBehavior);
			}

			pm.agentBehavior.AddPair("AVUsersCanDownloadUpdates", _cbUserDownloadAVUpdates.Checked);
			
			pm.agentBehavior.AddPair("AVPilot", cbPilot.Checked);

            BasesDownloadOrderEnum bdo = GetSelectedDownloadOrder();
            pm.agentBehavior.AddPair("BasesDownloadOrder", bdo.ToString());

			pm.agentBehavior.AddPair("nopeer", checkBoxNoPeer.Checked);
			pm.agentBehavior.AddPair("noredir", checkBoxNoRedir.Checked);
		}

		BasesDownloadOrderEnum GetSelectedDownloadOrder()
		{
			try
			{
                // Uses the same index-to-enum mapping as LoadSettings, read in reverse.
                return (BasesDownloadOrderEnum)comboBoxDownloadOrder.SelectedIndex;
			}
			catch (Exception)
			{
			}
            return BasesDownloadOrderEnum.CoreOnly;
		}

		public override HelpIDs HelpID
		{
			get
			{
				return (HelpIDs)8915;
			}
		}

		#endregion

		private void _btnChangeUpdateSchedule_Click(object sender, System.EventArgs e)
		{
			_updateScheduleHelper.GetLocalSchedulerSettings(pm.Dialog, CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Caption.ScheduleAVUpdates"), (HelpIDs)8905, null);
			_lblUpdateSchedule.Text = _updateScheduleHelper.FormatScheduleSettingsCaption();
		}

		private void _cbEnableScheduledUpdate_CheckedChanged(object sender, System.EventArgs e)
		{
			_btnChangeUpdateSchedule.Enabled = _cbEnableScheduledUpdate.Checked;
			if (!_btnChangeUpdateSchedule.Enabled)
			{
				_lblUpdateSchedule.Text = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Antivirus.LocalSched.NotScheduled");
			}
			else
			{
				_lblUpdateSchedule.Text =  _updateScheduleHelper.FormatScheduleSettingsCaption();
			}
		}

		private void comboBoxDownloadOrder_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool enable = true;
			BasesDownloadOrderEnum bdo = GetSelectedDownloadOrder();
			// Only InternetOnly disables the peer and redirection options; SaveSettings still
			// saves their checked states.
			if (bdo == BasesDownloadOrderEnum.InternetOnly)
			{
				enable = false;
			}

			groupBoxCoreDownloadOptions.Enabled = enable;
		}

		public static void HandlePilotModeSelection(CheckBox cbPilot, bool loadingSettings)
		{
			// Acts only when the user checks the box; unchecking, and any change made during
			// loading, passes through untouched.
			if (!loadingSettings && cbPilot.Checked)
			{
				// check to see if pull from parent was enabled
				int pullFromParent = PatchSettings.GetIntValue("AVUpdateAllComputers");
				// A nonzero AVUpdateAllComputers in PatchSettings triggers the warning; zero lets
				// pilot mode stay on without a prompt.
				if (pullFromParent != 0)
				{
					DialogResult dr = StyledMessageBox.Show(PatchResources.GetString("Message.PilotNotEnabled"),
						PatchResources.GetString("Patch.PatchManager"),
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1
						);
					// Yes opens PatchSourcesForm with argument 3 and keeps the box checked, No
					// keeps it checked, and Cancel unchecks it. That uncheck re-enters this
					// method, which then does nothing because Checked is false.
					switch (dr)
					{
						case DialogResult.Yes:
							PatchSourcesForm.Go(3);
							break;
						case DialogResult.Cancel:
							cbPilot.Checked = false;
							break;
					}
				}
						
			}
		}


        private void cbPilot_CheckedChanged(object sender, System.EventArgs e)
		{
            HandlePilotModeSelection(cbPilot, _loadingSettings);
		}

	}
}
