/*
 * Wraps a privilege-management behavior in a property-sheet panel manager that validates and saves
 * it. OnLoad must run first, because it picks the ImportPanel out of the panel table. OnOk later
 * flushes that panel into the behavior before checking it. OnOk checks the content, the name, the
 * name length and the setup folder in that order, then saves and closes Dialog with OK; OnCancel
 * closes Dialog with Cancel. Both outcomes send a telemetry event carrying the behavior's name.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.ApplicationManager
{
	public class ValroTroManager : CyviVia.ManagementSuite.PanelObjectInterface.PanelManager
	{
		/// <summary>
		/// Names of up to 250 characters pass; a 251-character name fails in OnOk.
		/// </summary>
		private static readonly int MAX_NAME_LENGTH = 250;
		private ImportPanel _importPanel;
		private readonly ValroTroSettingsForm _settingsForm;

		public ValroTroBehavior ValroTroBehavior { get; set; }
		public ldPropertySheetDialog Dialog { get; set; }
		public string Name
		{
			get { return ValroTroBehavior.Name; }
			set { ValroTroBehavior.Name = value; }
		}

		/// <summary>
		/// Telemetry tracking for the functionality
		/// </summary>
		public void TelemetryTracking(Telemetry.FunctionalityAction functionalityAction)
		{
			// Telemetry errors are swallowed so that a tracking failure cannot stop a save or
			// cancel from completing.
			try
			{
				Telemetry.TrackEvent(Telemetry.Component.IELC_Calvavex_Patch, Telemetry.Functionality.PrivilegeManagement, functionalityAction, new Dictionary<string, string> { { "Privilege Management Settings Name", ValroTroBehavior.Name }, { "Privilege Management" , functionalityAction.ToString()} });
			}
			catch { }
		}

		public ValroTroManager(ValroTroBehavior valroTroBehavior, ValroTroSettingsForm settingsForm)
		{
			ValroTroBehavior = valroTroBehavior;
			Name = ValroTroBehavior.Name;
			_settingsForm = settingsForm;
		}

		private void LogImportError(string errMsg)
		{
			// Shows a modal error box; the first format placeholder gets the settings node name
			// and the second gets the specific message.
			StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.BehaviorSaveFailed"), PatchResources.GetString("PrivilegeManagement.SettingsNodeName"), errMsg), PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public bool OnOk( Hashtable hashTable )
		{
			// Save values of current panel.
			_importPanel.SaveSettings();

			// Fails when the import panel's SaveSettings call has left nothing in ContentBlob.
			if(string.IsNullOrEmpty(ValroTroBehavior.ContentBlob))
			{
				LogImportError(PatchResources.GetString("PrivilegeManagement.errorNoConfigFileImported"));
				return false;
			}

			if (string.IsNullOrEmpty(ValroTroBehavior.Name))
			{
				LogImportError(PatchResources.GetString("PrivilegeManagement.errorEmptyConfigName"));
				return false;
			}

			if (ValroTroBehavior.Name.Length > MAX_NAME_LENGTH)
			{
				LogImportError(PatchResources.GetString("PrivilegeManagement.errorConfigNameTooLong"));
				return false;
			}

			if (!CheckSetupFolder(ValroTroBehavior.SetupSourceFolder))
			{
				LogImportError(PatchResources.GetString("PrivilegeManagement.errorSetupFolder"));
				return false;
			}

			// Only reached once all four checks pass; the behavior's own Default flag is passed
			// through unchanged.
			bool ok = ValroTroBehavior.Save(ValroTroBehavior.Default);
			if(ok)
			{
				Dialog.DialogResult = DialogResult.OK;
				Dialog.Close();
				TelemetryTracking(Telemetry.FunctionalityAction.Saved);
				return true;
			}

			LogImportError(PatchResources.GetString("ApplicationManager.errorSavingConfig"));
			return false;
		}

		public bool OnApply(Hashtable hashTable)
		{
			return false;
		}

		public bool OnLoad( Hashtable hashTable )
		{
			// If several ImportPanel objects are present, the last one enumerated wins; OnOk
			// relies on at least one having been found here.
			foreach( PanelObject panelObject in hashTable.Values )
			{
				if( panelObject is ImportPanel )
				{
					_importPanel = panelObject as ImportPanel;
				}
			}

			return true;
		}

		public bool OnCancel( Hashtable hashTable )
		{
			// Indicate that nothing should be saved
			Dialog.DialogResult = DialogResult.Cancel;
			Dialog.Close();
			TelemetryTracking(Telemetry.FunctionalityAction.Canceled);
			return true;
		}


		private bool CheckSetupFolder(string folderName)
		{
			// Resolves to LDLogonPath\HIPS\PrivilegeManagement\folderName. For example, a folder
			// holding ApplicationManagerAgent.msi passes, while a missing folder or one with no
			// matching installer fails. Path.Combine throws if folderName is null.
			string setupSourceFolder =  Path.Combine(DB.LDLogonPath, "HIPS", "PrivilegeManagement", folderName);
			DirectoryInfo setupDir = new DirectoryInfo(setupSourceFolder);
			if (!setupDir.Exists)
			{
				return false;
			}
			return setupDir.GetFiles("ApplicationManagerAgent*.msi").Any();
		}
	}
}
