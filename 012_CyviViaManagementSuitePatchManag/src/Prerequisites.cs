/*
 * Edits the prerequisite settings of the package rule held by the PackagePanelManager: a query
 * filter, plus an optional additional file to run first with its command line. OnLoad fills the
 * combo box from the rule's additional files and fills the filter control from the stored filter.
 * ShowPanel later rebuilds the combo from the additional files page and reselects the earlier
 * choice by name. The combo index also serves as the file token: index 0 is the none entry, and
 * index N maps to %AdditionalFileN%. OnOk writes the filter, the token and the command line back
 * to the rule.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.Errors;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;
using System.Linq;
using CyviVia.ManagementSuite.SoftwareDistribution;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for Prerequisites.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class Prerequisites : PanelObject
	{
		#region Class Members

		private System.Windows.Forms.Label helpLabel;
		private System.Windows.Forms.CheckBox runFileCheckBox;
		private System.Windows.Forms.Label additionaFileLabel;
		private System.Windows.Forms.ComboBox fileComboBox;
		private System.Windows.Forms.Label commandLineLabel;
		private System.Windows.Forms.TextBox commandLineTextBox;
		private System.Windows.Forms.ErrorProvider prereqCommandLineErrorProvider;
		private System.Windows.Forms.Label labelAdditionalFilesHelpText;
		private GroupBox groupBoxAdditionalFiles;
		private GroupBox groupBox1;
		private CyviVia.ManagementSuite.WinConsole.Controls.QueryFilterControl queryFilterControl2;
		/// <summary>
		/// Name of the last combo item picked, kept so that ShowPanel can reselect it after the
		/// list is rebuilt.
		/// </summary>
		private string selectedAdditionalFile;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion	// Class Members

		public Prerequisites()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        #region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Prerequisites));
            this.helpLabel = new System.Windows.Forms.Label();
            this.runFileCheckBox = new System.Windows.Forms.CheckBox();
            this.additionaFileLabel = new System.Windows.Forms.Label();
            this.fileComboBox = new System.Windows.Forms.ComboBox();
            this.commandLineLabel = new System.Windows.Forms.Label();
            this.commandLineTextBox = new System.Windows.Forms.TextBox();
            this.prereqCommandLineErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxAdditionalFiles = new System.Windows.Forms.GroupBox();
            this.labelAdditionalFilesHelpText = new System.Windows.Forms.Label();
            this.queryFilterControl2 = new CyviVia.ManagementSuite.WinConsole.Controls.QueryFilterControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.prereqCommandLineErrorProvider)).BeginInit();
            this.groupBoxAdditionalFiles.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpLabel
            // 
            this.helpLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.helpLabel, "helpLabel");
            this.helpLabel.Name = "helpLabel";
            // 
            // runFileCheckBox
            // 
            resources.ApplyResources(this.runFileCheckBox, "runFileCheckBox");
            this.runFileCheckBox.Name = "runFileCheckBox";
            this.runFileCheckBox.CheckedChanged += new System.EventHandler(this.runFileCheckBox_CheckedChanged);
            // 
            // additionaFileLabel
            // 
            this.additionaFileLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.additionaFileLabel, "additionaFileLabel");
            this.additionaFileLabel.Name = "additionaFileLabel";
            // 
            // fileComboBox
            // 
            this.fileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fileComboBox, "fileComboBox");
            this.fileComboBox.Name = "fileComboBox";
            this.fileComboBox.DropDown += new System.EventHandler(this.AdjustWidth_fileComboBox_DropDown);
            this.fileComboBox.SelectedIndexChanged += new System.EventHandler(this.fileComboBox_SelectedIndexChanged);
            // 
            // commandLineLabel
            // 
            this.commandLineLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.commandLineLabel, "commandLineLabel");
            this.commandLineLabel.Name = "commandLineLabel";
            // 
            // commandLineTextBox
            // 
            resources.ApplyResources(this.commandLineTextBox, "commandLineTextBox");
            this.commandLineTextBox.Name = "commandLineTextBox";
            // 
            // prereqCommandLineErrorProvider
            // 
            this.prereqCommandLineErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.prereqCommandLineErrorProvider, "prereqCommandLineErrorProvider");
            // 
            // groupBoxAdditionalFiles
            // 
            this.groupBoxAdditionalFiles.Controls.Add(this.labelAdditionalFilesHelpText);
            this.groupBoxAdditionalFiles.Controls.Add(this.commandLineLabel);
            this.groupBoxAdditionalFiles.Controls.Add(this.commandLineTextBox);
            this.groupBoxAdditionalFiles.Controls.Add(this.additionaFileLabel);
            this.groupBoxAdditionalFiles.Controls.Add(this.fileComboBox);
            this.groupBoxAdditionalFiles.Controls.Add(this.runFileCheckBox);
            this.groupBoxAdditionalFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxAdditionalFiles, "groupBoxAdditionalFiles");
            this.groupBoxAdditionalFiles.Name = "groupBoxAdditionalFiles";
            this.groupBoxAdditionalFiles.TabStop = false;
            // 
            // labelAdditionalFilesHelpText
            // 
            resources.ApplyResources(this.labelAdditionalFilesHelpText, "labelAdditionalFilesHelpText");
            this.labelAdditionalFilesHelpText.Name = "labelAdditionalFilesHelpText";
            // 
            // queryFilterControl2
            // 
            resources.ApplyResources(this.queryFilterControl2, "queryFilterControl2");
            this.queryFilterControl2.Name = "queryFilterControl2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.queryFilterControl2);
            this.groupBox1.Controls.Add(this.helpLabel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // Prerequisites
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxAdditionalFiles);
            this.Name = "Prerequisites";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.prereqCommandLineErrorProvider)).EndInit();
            this.groupBoxAdditionalFiles.ResumeLayout(false);
            this.groupBoxAdditionalFiles.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code


		#region Class members

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Throws InvalidCastException if the panel manager is not a PackagePanelManager.
		/// </summary>
		private VulnerabilityXML Package
		{
			get
			{
				return ((PackagePanelManager) PanelManager).v;
			}
		}

		/// <summary>
		/// Index 0 is always the none entry, so real files start at index 1 and GetSelectedFile can
		/// turn the index directly into a token. Errors are shown in a dialog and not rethrown.
		/// </summary>
		private void InitializeAdditionalFilesListBox(bool isOnLoad)
		{
            try
            {
                fileComboBox.Items.Clear();
                fileComboBox.Items.Insert(0, PatchResources.GetString("Value.NoneSelected"));
                if (isOnLoad)
                {
                    // The rule's first additional file is skipped, and the remaining files fill
                    // the combo from index 1.
                    bool first = true;
                    foreach (AdditionalFile file in Package.FirstRule.AdditionalFiles)
                    {
                        if (first)
                        {
                            first = false;
                            continue;
                        }
                        else
                        {
                            fileComboBox.Items.Add(file.Filename);
                        }
                    }
                    string specify = Package.FirstRule.PrereqPackageFileString;
                    // Parses the stored token back into an index. %AdditionalFile2% loses its
                    // 15-character prefix to give 2%, the trim gives 2, and index 2 is selected if
                    // the list has that many items. A number that fails to parse becomes 0, the
                    // none entry. Selecting an index fires fileComboBox_SelectedIndexChanged,
                    // which checks the run checkbox when the index is above 0.
                    if (specify != null && specify.ToLower().StartsWith("%additionalfile"))
                    {
                        specify = specify.Substring(15).Trim('%');
                        int specifyNum = 0;
                        int.TryParse(specify, out specifyNum);
                        if (specifyNum < fileComboBox.Items.Count)
                            fileComboBox.SelectedIndex = specifyNum;
                    }
                    commandLineTextBox.Text = Package.FirstRule.PrereqCommandLine;
                }
                else
                {
                    foreach (String file in ((PackagePanelManager)PanelManager).PackageAdditionalFilesPage.CurrentAdditionalFiles)
                    {
                        fileComboBox.Items.Add(file);
                        // A case-insensitive name match restores the choice made before the list
                        // was rebuilt.
                        if (string.Compare(selectedAdditionalFile, file, true) == 0)
                            fileComboBox.SelectedItem = file;
                    }
                }
                // Falls back to the none entry when nothing matched. This also fires the change
                // handler, which unchecks the run checkbox.
                if (0 > fileComboBox.SelectedIndex)
                    fileComboBox.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                ErrorForm.ShowError(e, e.Message);
            }
		}

		/// <summary>
		/// True when the combo holds at least one real file besides the none entry.
		/// </summary>
		public bool AdditionalFilesSelected()
		{
			return fileComboBox.Items.Count > 1;
		}

		/// <summary>
		/// Visibility follows whether the package supports additional files. Enabled state follows
		/// the checkbox and the combo, so this must run again after either one changes. The command
		/// line is editable only when the checkbox is checked and a real file is selected.
		/// </summary>
		private void UpdateUI()
		{
			PackagePanelManager pm = PanelManager as PackagePanelManager;
			runFileCheckBox.Visible = pm.v.AreAdditionalFilesSupported();
			additionaFileLabel.Visible = pm.v.AreAdditionalFilesSupported();
			fileComboBox.Visible = pm.v.AreAdditionalFilesSupported();
			runFileCheckBox.Enabled = AdditionalFilesSelected();
			fileComboBox.Enabled = AdditionalFilesSelected() && runFileCheckBox.Checked;
			labelAdditionalFilesHelpText.Visible = (pm.v.AreAdditionalFilesSupported());
			groupBoxAdditionalFiles.Visible = (pm.v.AreAdditionalFilesSupported());
			commandLineLabel.Visible = pm.v.AreAdditionalFilesSupported();
			commandLineTextBox.Visible = pm.v.AreAdditionalFilesSupported();
			additionaFileLabel.Enabled = runFileCheckBox.Checked;
			bool bCommandLine = runFileCheckBox.Checked && 0 != GetSelectedFile().Length;
			commandLineLabel.Enabled = bCommandLine;
			commandLineTextBox.Enabled = bCommandLine;
		}

		/// <summary>
		/// Returns an empty string for the none entry or for no selection; otherwise it builds a
		/// token from the index, so index 3 gives %AdditionalFile3%.
		/// </summary>
		protected string GetSelectedFile()
		{
			if (0 >= fileComboBox.SelectedIndex)
			{
				return "";
			}
			return string.Format("%AdditionalFile{0}%", fileComboBox.SelectedIndex);
		}

		#endregion	// Class members


        #region Overrides from PanelObject

		/// <summary>
		/// Saves the query filter first. The file token and command line are saved only when a real
		/// file is chosen to run; otherwise the token is cleared and the stored command line is
		/// left unchanged. Any exception is traced and reported by returning false.
		/// </summary>
		public override bool OnOk()
		{
			try
			{
				VulnerabilityXML v = (this.PanelManager as PackagePanelManager).v;
				v.FirstRule.QueryFilter = queryFilterControl2.getSelectedQueryFilter();
				if (runFileCheckBox.Checked)
				{
					string selectedFile = GetSelectedFile();
					if (string.IsNullOrEmpty(selectedFile))
					{
						v.FirstRule.PrereqPackageFileString = null;
					}
					else
					{
						v.FirstRule.PrereqPackageFileString = selectedFile;
						v.FirstRule.PrereqCommandLine = commandLineTextBox.Text;
					}
				}
				else
				{
					v.FirstRule.PrereqPackageFileString = null;
				}
				return true;
			}
			catch(Exception e)
			{
				Trace.WriteLine("Exception saving package " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// Rebuilds the combo from the additional files page each time the panel is shown, so the
		/// combo reflects that page's current list.
		/// </summary>
		public override void ShowPanel()
		{
			InitializeAdditionalFilesListBox(false);
			UpdateUI();
			base.ShowPanel ();
		}

		public override bool OnLoad()
		{
			try
			{
				VulnerabilityXML v = (this.PanelManager as PackagePanelManager).v;
				InitializeAdditionalFilesListBox(true);

				//  populate query filter
				//  current value saved in xml is an id, but query filter control expects a string
				if (!string.IsNullOrEmpty(v.FirstRule.QueryFilter))
				{
					// The stored value is passed to LoadFromDB. When it resolves to an EQuery,
					// that query's ID is handed to the filter control.
					var efilter = Exportable.LoadFromDB(typeof(EQuery), DBLoadSaveLevel.BasicLevelSave, v.FirstRule.QueryFilter) as EQuery;
					if (null != efilter)
					{
						queryFilterControl2.updateQuery(efilter.ID);
					}
				}
				return true;
			}
			catch( CyviVia.ManagementSuite.SoftwareDistribution.Business.WarningException w )
			{
				// A WarningException gets a warning box instead of the error form. Both paths
				// return false to signal that the load failed.
				StyledMessageBox.Show(w.Message, L10n.GetString("Tab.DistributionPackages"),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch( Exception e )
			{
                ErrorForm.ShowError(e, e.Message);
				return false;
			}
		}

        #endregion Overrides from PanelObject


        #region Event handlers from WinForms

		private void runFileCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		private void fileComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Picking a real file checks the run checkbox and picking the none entry unchecks it.
			// That change fires runFileCheckBox_CheckedChanged, and UpdateUI also runs again here.
			runFileCheckBox.Checked = fileComboBox.SelectedIndex > 0;
			selectedAdditionalFile = fileComboBox.SelectedItem as String;
			UpdateUI();
		}

        #endregion Event handlers from WinForms


		/// <summary>
		/// Widens the drop-down to fit the longest item and never narrows it. Example: with a width
		/// of 121, a widest item measuring 180 pixels, more items than MaxDropDownItems and a
		/// 17-pixel scroll bar, the new width is 197.
		/// </summary>
		private void AdjustWidth_fileComboBox_DropDown(object sender, EventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			int width = comboBox.DropDownWidth;
			Graphics g = comboBox.CreateGraphics();
			Font font = comboBox.Font;

			int vertScrollBarWidth =
				(comboBox.Items.Count > comboBox.MaxDropDownItems) 
				? SystemInformation.VerticalScrollBarWidth : 0;

			int newWidth;
			foreach (String s in ((ComboBox)sender).Items)
			{
				newWidth = (int)g.MeasureString(s, font).Width 
					+ vertScrollBarWidth;
				if (width < newWidth)
				{
					width = newWidth;
				}
			}
			comboBox.DropDownWidth = width;
		}

        #region Public Properties

		public override CyviVia.ManagementSuite.WinConsole.Help.HelpIDs HelpID
		{
			get
			{
				return HelpIDs.PatchAndCompliance_PackagePanel_Prerequisites;
			}
		}

		public override string TreeNodeName 
		{
			get
			{
				return L10n.GetString("PackagePages.Prerequisites");
			}
		}


        #endregion Public Properties


    }	// End Class Prerequisites
	// =========================================================================
}
