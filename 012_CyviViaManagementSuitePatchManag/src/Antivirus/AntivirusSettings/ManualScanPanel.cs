/*
 * Edits the manual-scan settings in the agentBehavior of the shared AntivirusSettingsPanelManager.
 * OnLoad caches that manager in pm. It then restores the embedded VirusScanFilterControl from
 * agentBehavior under the "_Manual" suffix. SaveSettings writes the filter back under the same
 * suffix, so OnLoad must run before LoadSettings or SaveSettings.
 */
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
	public class ManualScanPanel : PanelObject
	{
		private VirusScanFilterControl _filtersManualScan;
		private System.Windows.Forms.TextBox textBoxNote;

		/// <summary>
		/// Set only in OnLoad; until then LoadSettings and SaveSettings would throw on a null
		/// reference.
		/// </summary>
		private AntivirusSettingsPanelManager pm;

		public ManualScanPanel()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualScanPanel));
			this._filtersManualScan = new VirusScanFilterControl();
			this.textBoxNote = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _filtersManualScan
			// 
			resources.ApplyResources(this._filtersManualScan, "_filtersManualScan");
			this._filtersManualScan.Name = "_filtersManualScan";
			// 
			// textBoxNote
			// 
			this.textBoxNote.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxNote, "textBoxNote");
			this.textBoxNote.Name = "textBoxNote";
			// 
			// ManualScanPanel
			// 
			this.Controls.Add(this.textBoxNote);
			this.Controls.Add(this._filtersManualScan);
			this.Name = "ManualScanPanel";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion



		public override string TreeNodeName
		{
			get 
			{
				return PatchResources.GetString("AntivirusSettings.VirusScanNodeName");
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
			_filtersManualScan.RestoreSettings("_Manual", pm.agentBehavior);
		}

		public bool ValidateInput()
		{
			return true;
		}

		public void SaveSettings()
		{
			pm.agentBehavior.AddPair("EnableCleanupRegistry", true);			// MANUAL scan sets this =1 (always)
			// The suffix must match the one in LoadSettings so the same keys are read and written.
			_filtersManualScan.SaveSettings("_Manual", pm.agentBehavior);
		}


		public override HelpIDs HelpID
		{
			get
			{
				return (HelpIDs)8913;
			}
		}
		#endregion
	}
}
