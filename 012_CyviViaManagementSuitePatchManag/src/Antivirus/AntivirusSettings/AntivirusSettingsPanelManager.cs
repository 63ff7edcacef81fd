/*
 * Drives the antivirus settings dialog for one agent behavior, acting as the coordinator between
 * the dialog's six settings panels and the AgentBehavior record they edit. OnLoad picks the panels
 * out of the dialog's panel table, and RestoreControls then has each panel load its settings. OnOk
 * validates every panel, has each one write its values back, and compares the result against the
 * values held before. It saves only when something differs and closes the dialog with OK or Cancel
 * to match. A user without the antivirus save right is flagged read-only from construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using sysWindowsForms = System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;


namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
	public class AntivirusSettingsPanelManager : PanelManager
	{
		GeneralSettingsPanel _generalPanel = null;
		RealTimeScanPanel _realTimeScanPanel = null;
		ManualScanPanel _manualScanPanel = null;
		ScheduledScanPanel _scheduledScanPanel = null;
		UpdateSettingsPanel _updateSettingsPanel = null;
		QuarantineBackupPanel _quarantineBackupPanel = null;
		private string _behaviorName = "";
		private CyviVia.ManagementSuite.Data.AgentBehavior _ab;
		private ldPropertySheetDialog _dialog;
		private AntivirusSettingsForm _avsDialog;
		private bool _readOnly = false;

		public AgentBehavior agentBehavior
		{
			get{ return _ab;}
			set{ _ab = value;}
		}

		public ldPropertySheetDialog Dialog
		{
			get{ return _dialog;}
			set{_dialog = value;}
		}

		public String Name
		{
			get{return _behaviorName;}
			set{_behaviorName = value;}
		}
		
		public bool ReadOnly
		{
			get{return _readOnly;}
			set{_readOnly = value;}
		}

		/// <summary>
		/// Checks the current console user for the single UI_AV_SAVE right through
		/// ResolutionFactory; it is re-evaluated on every read.
		/// </summary>
		private static bool HasAVEditRights
        {
			get
            {
				DALSALORRights[] rightsRequired = { DALSALORRights.UI_AV_SAVE };
				return ResolutionFactory.CheckRights(rightsRequired);
            }
        }

		public AntivirusSettingsPanelManager(TreeListNode alternateParentNode, AgentBehavior ab, AntivirusSettingsForm avsDialog)
		{
			this.agentBehavior = ab;

			this.Name = ab.Name;
			this._avsDialog = avsDialog;
			// Lacking the save right still lets the dialog open; only the read-only flag is set
			// here.
			if(!AntivirusSettingsPanelManager.HasAVEditRights)
			{
				this._readOnly = true; // they can view settings, but not save
			}
		}

		/// <summary>
		/// Returns false when validation or the save fails, leaving the dialog open. Returns true
		/// once it has closed the dialog: with OK after a successful save, or with Cancel when
		/// nothing changed. All six panels must have been found by OnLoad, because their
		/// SaveSettings calls are not null-checked.
		/// </summary>
		public bool OnOk(Hashtable hashTable)
		{
			bool saveIt = false;

			if(!ValidatePanels())
			{
				return false;
			}
			
			Cursor savedCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			if (_ab.Name != this.Name)
				saveIt = true;

			// Store the current OSType...
			string currentOSType = _ab.OSType;

			// See if the AV values have changed...
			List<NameValuePair> oldvalues = new List<NameValuePair>(_ab.values);
			_ab.values.Clear();
			// The list is rebuilt from scratch: these two fixed actions go in first, and the
			// panels' SaveSettings calls follow them.
			_ab.AddPair("InfectedObjectsAction", "CleanElseQuarantine");
			_ab.AddPair("SuspiciousObjectsAction", "CleanElseQuarantine");

			// Get the values from the panels...
			_generalPanel.SaveSettings();
			_realTimeScanPanel.SaveSettings();
			_manualScanPanel.SaveSettings();
			_scheduledScanPanel.SaveSettings();
			_updateSettingsPanel.SaveSettings();
			_quarantineBackupPanel.SaveSettings();

			// Restore the OSType (just in case...);
			_ab.OSType = currentOSType;

            // An ID of -1 marks a behavior not yet stored, which always forces a save even if no
            // values differ.
            bool isNewAV = (_ab.ID == -1);


            saveIt |= isNewAV || EAgentBehavior.BehaviorListsAreDifferent(_ab.values, oldvalues);

			// Then see if the "Make Default" has changed...
			if(_generalPanel.OriginalMakeDefault != _generalPanel.MakeDefault)
			{
				saveIt = true;
			}
			// A change of owner alone is enough to trigger a save.
			if (this._generalPanel.OriginalConsoleUserIdn != this._ab.OwnerID)
			{
				saveIt = true;
			}
			bool saveFailed = true;
			if(saveIt)
			{
				// A true result from Save is handled as success: the dialog closes with OK. A
				// false result shows the behavior's LastErrorMessage.
				saveFailed = _ab.Save(_generalPanel.MakeDefault);
				Cursor.Current = savedCursor;

				if(saveFailed)
				{
					this.Dialog.DialogResult = DialogResult.OK;
					this.Dialog.Close();
					return true;
				}
				else
				{
					StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.BehaviorSaveFailed"), PatchResources.GetString("GroupName.Antivirus"), _ab.LastErrorMessage), PatchResources.GetString("AgentSettings.Title"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1);
					return false;
				}
			}
			else
			{
				this.Dialog.DialogResult = DialogResult.Cancel;
				this.Dialog.Close();
				return true;
			}
		}

		/// <summary>
		/// Apply is not supported; the call always reports false.
		/// </summary>
		public bool OnApply(Hashtable hashTable)
		{
			return false;
		}

		/// <summary>
		/// Maps panels by runtime type, so table keys and order do not matter. Objects of any other
		/// type are ignored, and a later panel of the same type replaces an earlier one.
		/// </summary>
		public bool OnLoad(Hashtable hashTable)
		{
			foreach(PanelObject panelObject in hashTable.Values)
			{
				if(panelObject is GeneralSettingsPanel)
				{
					_generalPanel = panelObject as GeneralSettingsPanel;
				}
				else if(panelObject is RealTimeScanPanel)
				{
					_realTimeScanPanel = panelObject as RealTimeScanPanel;
				}
				else if(panelObject is ManualScanPanel)
				{
					_manualScanPanel = panelObject as ManualScanPanel; 
				}
				else if(panelObject is ScheduledScanPanel)
				{
					_scheduledScanPanel = panelObject as ScheduledScanPanel;
				}
				else if(panelObject is UpdateSettingsPanel)
				{
					_updateSettingsPanel = panelObject as UpdateSettingsPanel;
				}
				else if(panelObject is QuarantineBackupPanel)
				{
					_quarantineBackupPanel = panelObject as QuarantineBackupPanel;
				}
			}
			return true;
		}

		/// <summary>
		/// Call after OnLoad. Panels not found are skipped, and any exception from a panel's
		/// LoadSettings is shown in a message box instead of propagating.
		/// </summary>
		public void RestoreControls()
		{
			try
			{
				// load profile
				if(_generalPanel != null)
				{
					_generalPanel.LoadSettings();
				}
				if(_realTimeScanPanel != null)
				{
					_realTimeScanPanel.LoadSettings();
				}
				if(_manualScanPanel != null)
				{
					_manualScanPanel.LoadSettings();
				}
				if(_scheduledScanPanel != null)
				{
					_scheduledScanPanel.LoadSettings();
				}
				if(_updateSettingsPanel != null)
				{
					_updateSettingsPanel.LoadSettings();
				}
				if(_quarantineBackupPanel != null)
				{
					_quarantineBackupPanel.LoadSettings();
				}
			}
			catch(Exception ex)
			{
				StyledMessageBox.Show(ex.ToString(), PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);
			}
		}


		public bool OnCancel(Hashtable hashTable)
		{
			this.Dialog.DialogResult = DialogResult.Cancel;
			this.Dialog.Close();
			return true;
		}

		/// <summary>
		/// Checks panels in a fixed order and stops at the first failure, bringing that panel to
		/// the front so the user sees the invalid input; later panels are not validated on that
		/// pass.
		/// </summary>
		private bool ValidatePanels()
		{
			if(_generalPanel != null && !_generalPanel.ValidateInput())
			{
				this.SelectPanel(AntivirusSettingsForm.Panels.GeneralSettings);
				return false;
			}
			if(_realTimeScanPanel != null && !_realTimeScanPanel.ValidateInput())
			{
				this.SelectPanel(AntivirusSettingsForm.Panels.RealTimeScan);
				return false;
			}
			if(_manualScanPanel != null && !_manualScanPanel.ValidateInput())
			{
				this.SelectPanel(AntivirusSettingsForm.Panels.ManualScan);
				return false;
			}
			if(_scheduledScanPanel != null && !_scheduledScanPanel.ValidateInput())
			{
				this.SelectPanel(AntivirusSettingsForm.Panels.ScheduledScan);
				return false;
			}
			if(_updateSettingsPanel != null && !_updateSettingsPanel.ValidateInput())
			{
				this.SelectPanel(AntivirusSettingsForm.Panels.UpdateSettings);
				return false;
			}
			if(_quarantineBackupPanel != null && !_quarantineBackupPanel.ValidateInput())
			{
				this.SelectPanel(AntivirusSettingsForm.Panels.QuarantineBackup);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Disables the direct child controls of every panel in the table, one level deep, after
		/// the form's own read-only switch.
		/// </summary>
		private void MakeReadOnly(Hashtable hashTable)
		{
			this._avsDialog.MakeReadOnly();
			foreach (PanelObject panelObject in hashTable.Values)
			{
				foreach (Control c in ((Control)panelObject).Controls)
				{
					c.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Any unlisted enum value falls back to the general settings panel.
		/// </summary>
		public void SelectPanel(AntivirusSettingsForm.Panels panel)
		{
			switch(panel)
			{
				case AntivirusSettingsForm.Panels.GeneralSettings:
				this._avsDialog.SelectPanel(_generalPanel);
					break;
				case AntivirusSettingsForm.Panels.RealTimeScan:
				this._avsDialog.SelectPanel(_realTimeScanPanel);
					break;
				case AntivirusSettingsForm.Panels.ManualScan:
				this._avsDialog.SelectPanel(_manualScanPanel);
					break;
				case AntivirusSettingsForm.Panels.ScheduledScan:
				this._avsDialog.SelectPanel(_scheduledScanPanel);
					break;
				case AntivirusSettingsForm.Panels.UpdateSettings:
				this._avsDialog.SelectPanel(_updateSettingsPanel);
					break;
				case AntivirusSettingsForm.Panels.QuarantineBackup:
				this._avsDialog.SelectPanel(_quarantineBackupPanel);
					break;
				default:
				this._avsDialog.SelectPanel(_generalPanel);
					break;
			}
		}
	}
}
