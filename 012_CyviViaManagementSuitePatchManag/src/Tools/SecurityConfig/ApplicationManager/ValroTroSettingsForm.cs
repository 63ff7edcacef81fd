/*
 * Opens a property sheet for a privilege management behavior whose only page is ImportPanel. The
 * form creates a ValroTroManager over the behavior and sets it as the sheet's panel manager before
 * loading the page list from XML. The page reaches the behavior by casting its PanelManager back
 * to that manager. It copies the name, setup folder and content from the behavior on load and
 * writes them back in SaveSettings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.ApplicationManager
{
	/// <summary>
	/// The property sheet of a privilege management setting: its import page, saved by
	/// ValroTroManager on OK.
	/// </summary>
	public class ValroTroSettingsForm : ldPropertySheetDialog
	{
		/// <summary>
		/// Lists the pages of the sheet by class and assembly: here a single ImportPanel from
		/// PatchManagement.dll.
		/// </summary>
		private const string PanelXML =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
<Collection class=""CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.ApplicationManager.ImportPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";

		public ValroTroSettingsForm(ValroTroBehavior behavior)
		{
			ValroTroManager manager = new ValroTroManager(behavior, this);
			manager.Dialog = this;
			this.panelManager = manager;
			// The title is the settings node name followed by the behavior's name in parentheses.
			this.DialogTitle = string.Format("{0} ({1})", PatchResources.GetString("PrivilegeManagement.SettingsNodeName"), behavior.Name);
			this.HideHeaderPanels();
			this.HideTitlePanel();
			this.LoadXML(PanelXML);
		}
	}

	/// <summary>
	/// The import page: the setting's name, the configuration file made by the privilege
	/// management editor (read into the setting), and the folder under the core's
	/// ldlogon\HIPS\PrivilegeManagement that holds the agent's installer.
	/// </summary>
	public class ImportPanel : PanelObject
	{
		private TextBox textBoxName;
		private TextBox textBoxFile;
		private TextBox textBoxSetupFolder;
		private string _importedContent;

		public ImportPanel()
		{
			textBoxName = new TextBox();
			textBoxFile = new TextBox();
			textBoxSetupFolder = new TextBox();
			Button buttonBrowse = new Button { Location = new Point(330, 50), Text = PatchResources.GetString("ButtonText.Browse") };
			buttonBrowse.Click += buttonBrowse_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(8, 15), Text = PatchResources.GetString("ColumnHeader.Name") });
			textBoxName.Location = new Point(130, 12);
			textBoxName.Size = new Size(275, 20);
			Controls.Add(new Label { AutoSize = true, Location = new Point(8, 55), Text = PatchResources.GetString("PrivilegeManagement.ConfigFile") });
			textBoxFile.Location = new Point(130, 52);
			// Read-only, so a file can be chosen only through Browse, which is also what loads its
			// content.
			textBoxFile.ReadOnly = true;
			textBoxFile.Size = new Size(194, 20);
			Controls.Add(new Label { AutoSize = true, Location = new Point(8, 95), Text = PatchResources.GetString("PrivilegeManagement.SetupFolder") });
			textBoxSetupFolder.Location = new Point(130, 92);
			textBoxSetupFolder.Size = new Size(275, 20);
			Controls.AddRange(new Control[] { textBoxName, textBoxFile, buttonBrowse, textBoxSetupFolder });
			Name = "ImportPanel";
			Size = new Size(420, 140);
			ResumeLayout(false);
			PerformLayout();
		}

		private ValroTroBehavior Behavior
		{
			// Throws InvalidCastException if the sheet's manager is not a ValroTroManager.
			get { return ((ValroTroManager)PanelManager).ValroTroBehavior; }
		}

		public override string TreeNodeName
		{
			get { return PatchResources.GetString("PrivilegeManagement.SettingsNodeName"); }
		}

		public override bool OnLoad()
		{
			textBoxName.Text = Behavior.Name;
			textBoxSetupFolder.Text = Behavior.SetupSourceFolder;
			// Keeps the behavior's current content, so saving without browsing leaves it
			// unchanged.
			_importedContent = Behavior.ContentBlob;
			return true;
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				textBoxFile.Text = dialog.FileName;
				// The whole chosen file is read as text at once and replaces the content held; the
				// text box only shows which file it came from.
				_importedContent = File.ReadAllText(dialog.FileName);
			}
		}

		/// <summary>
		/// Puts the page's values into the setting (the manager checks and saves them).
		/// </summary>
		public void SaveSettings()
		{
			Behavior.Name = textBoxName.Text.Trim();
			Behavior.SetupSourceFolder = textBoxSetupFolder.Text.Trim();
			// Name and folder are trimmed. The content goes in as read, or unchanged if no file
			// was chosen.
			Behavior.ContentBlob = _importedContent;
		}
	}
}
