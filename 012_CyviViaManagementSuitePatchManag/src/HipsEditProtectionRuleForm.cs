/*
 * A dialog that edits one FileWallRule supplied by the caller. The constructor decodes the rule's
 * bit flags and its semicolon-separated program and file lists into check boxes, radio buttons and
 * list boxes. It then runs the enable handlers once so the controls start in a consistent state.
 * Add, edit and delete buttons, double-click and the Insert and Delete keys share two helpers that
 * work on either list box. On OK, ValidateSettings checks the input and buttonOK_Click rebuilds
 * the rule's fields from the controls; nothing writes to the rule before that point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole.Help;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
    /// Summary description for HipsEditProtectionRuleForm.
	/// </summary>
	public class HipsEditProtectionRuleForm : StyledForm.StyledForm
	{
		private System.Windows.Forms.GroupBox groupBoxRestrictions;
		private System.Windows.Forms.CheckBox chkBoxDenyAccess;
		private System.Windows.Forms.CheckBox chkBoxDenyModification;
		private System.Windows.Forms.CheckBox chkBoxDenyCreation;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox chkBoxDenyExecution;
		private System.Windows.Forms.CheckBox chkBoxExceptions;
		private System.Windows.Forms.CheckBox chkBoxExecutionChain;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxRuleName;
		private System.Windows.Forms.GroupBox groupBoxApply;
		private System.Windows.Forms.RadioButton rbNamedPrograms;
		private System.Windows.Forms.RadioButton rbAllPrograms;
		private System.Windows.Forms.Button btnDeleteProgram;
		private System.Windows.Forms.Button btnEditProgram;
		private System.Windows.Forms.Button btnAddProgram;
		private System.Windows.Forms.ListBox listBoxPrograms;
		private System.Windows.Forms.GroupBox grpBoxFiles;
		private System.Windows.Forms.Button btnDeleteFile;
		private System.Windows.Forms.Button btnEditFile;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.ListBox listBoxFiles;
		private System.Windows.Forms.RadioButton rbNamedFiles;
		private System.Windows.Forms.RadioButton rbAnyFile;
		private System.Windows.Forms.CheckBox chkBoxSubDirs;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// The constructor replaces this initial instance with the rule passed in, and
        /// buttonOK_Click writes the edited values back into it.
        /// </summary>
        private FileWallRule fwr = new FileWallRule();
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox chkBoxDownloadedFilesOnly;
        /// <summary>
        /// Read only by ValidateSettings, and only when the name has been changed, so the rule's
        /// own unchanged name never counts as a duplicate.
        /// </summary>
        private List<FileWallRule> _allExistingRules;

        public HipsEditProtectionRuleForm ( FileWallRule fileWallRuleEditRule, List<FileWallRule> allExistingRules)
		{
            fwr = fileWallRuleEditRule;
            _allExistingRules = allExistingRules;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			FixedSized = true;

			textBoxRuleName.Text = fwr.Description;
			// Bit 4 of SourceProcessFlags drives the exceptions box; buttonOK_Click sets it again
			// through IsExceptionTo.
			chkBoxExceptions.Checked = (( int )fwr.SourceProcessFlags & 4) != 0;

			// Source Program			
			if (fwr.ProcessName == null || fwr.ProcessName.Length == 0 || fwr.ProcessName == "*")
			{
				// Null, empty and "*" all mean every program, and the execution-chain box is
				// cleared because it is disabled in that mode.
				rbAllPrograms.Checked = true;
				chkBoxExecutionChain.Checked = false;
			}
			else
			{
				rbNamedPrograms.Checked = true;
				// Split keeps empty pieces, so "a.exe;;b.exe" loads three entries, one of them an
				// empty string.
				string [] tmp = fwr.ProcessName.Split (';');
				for (int i = 0; i < tmp.Length; i++)
				{
					listBoxPrograms.Items.Add (tmp[i]);
				}
				// Bit 32 of RulesFlags is restored only for named programs, which matches how
				// rbAllPrograms_CheckedChanged clears the box otherwise.
				chkBoxExecutionChain.Checked = (fwr.RulesFlags & 32) != 0;
			}

			// Protection Type
			chkBoxDenyAccess.Checked = (( int )fwr.ProtectionType & 1) != 0;
			chkBoxDenyCreation.Checked = (( int )fwr.ProtectionType & 8) != 0;
			chkBoxDenyExecution.Checked = (( int )fwr.ProtectionType & 4) != 0;
			chkBoxDenyModification.Checked = (( int )fwr.ProtectionType & 2) != 0;

			// Target Name 
			if (fwr.TargetName == null || fwr.TargetName.Length == 0 || fwr.TargetName == "*")
			{
				rbAnyFile.Checked = true;
			}
			else
			{
				rbNamedFiles.Checked = true;
				string [] tmp = fwr.TargetName.Split(';');
				for (int i = 0; i < tmp.Length; i++)
				{
					listBoxFiles.Items.Add (tmp[i]);
				}

				// The subdirectory bit 2 of TargetFlags and the downloaded-only bit 128 of
				// RulesFlags are restored only for named files; for any file both boxes stay
				// unchecked.
				chkBoxSubDirs.Checked = (fwr.TargetFlags &  2) != 0;
                chkBoxDownloadedFilesOnly.Checked = (fwr.RulesFlags & 128) != 0;
			}

            // These are called directly because in the named case rbAllPrograms and rbAnyFile stay
            // unchecked, so no CheckedChanged event fires. The handlers ignore sender and e, so
            // null is passed.
            rbAllPrograms_CheckedChanged(null, null);
			rbAnyFile_CheckedChanged(null, null);
			// Nothing is selected after loading, so Edit and Delete start disabled.
			listBoxPrograms_SelectedIndexChanged(null, null);


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyviVia.ManagementSuite.PatchManagement.HipsEditProtectionRuleForm));
            this.groupBoxRestrictions = new System.Windows.Forms.GroupBox();
            this.chkBoxDenyExecution = new System.Windows.Forms.CheckBox();
            this.chkBoxDenyCreation = new System.Windows.Forms.CheckBox();
            this.chkBoxDenyModification = new System.Windows.Forms.CheckBox();
            this.chkBoxDenyAccess = new System.Windows.Forms.CheckBox();
            this.chkBoxExceptions = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxRuleName = new System.Windows.Forms.TextBox();
            this.groupBoxApply = new System.Windows.Forms.GroupBox();
            this.chkBoxExecutionChain = new System.Windows.Forms.CheckBox();
            this.btnDeleteProgram = new System.Windows.Forms.Button();
            this.btnEditProgram = new System.Windows.Forms.Button();
            this.btnAddProgram = new System.Windows.Forms.Button();
            this.listBoxPrograms = new System.Windows.Forms.ListBox();
            this.rbNamedPrograms = new System.Windows.Forms.RadioButton();
            this.rbAllPrograms = new System.Windows.Forms.RadioButton();
            this.grpBoxFiles = new System.Windows.Forms.GroupBox();
            this.chkBoxSubDirs = new System.Windows.Forms.CheckBox();
            this.btnDeleteFile = new System.Windows.Forms.Button();
            this.btnEditFile = new System.Windows.Forms.Button();
            this.btnAddFile = new System.Windows.Forms.Button();
            this.listBoxFiles = new System.Windows.Forms.ListBox();
            this.rbNamedFiles = new System.Windows.Forms.RadioButton();
            this.rbAnyFile = new System.Windows.Forms.RadioButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chkBoxDownloadedFilesOnly = new System.Windows.Forms.CheckBox();
            this.groupBoxRestrictions.SuspendLayout();
            this.groupBoxApply.SuspendLayout();
            this.grpBoxFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ACCENT;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ACCENT;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ACCENT;
            // 
            // groupBoxRestrictions
            // 
            this.groupBoxRestrictions.Controls.Add(this.chkBoxDenyExecution);
            this.groupBoxRestrictions.Controls.Add(this.chkBoxDenyCreation);
            this.groupBoxRestrictions.Controls.Add(this.chkBoxDenyModification);
            this.groupBoxRestrictions.Controls.Add(this.chkBoxDenyAccess);
            resources.ApplyResources(this.groupBoxRestrictions, "groupBoxRestrictions");
            this.groupBoxRestrictions.Name = "groupBoxRestrictions";
            this.groupBoxRestrictions.TabStop = false;
            // 
            // chkBoxDenyExecution
            // 
            resources.ApplyResources(this.chkBoxDenyExecution, "chkBoxDenyExecution");
            this.chkBoxDenyExecution.Name = "chkBoxDenyExecution";
            // 
            // chkBoxDenyCreation
            // 
            resources.ApplyResources(this.chkBoxDenyCreation, "chkBoxDenyCreation");
            this.chkBoxDenyCreation.Name = "chkBoxDenyCreation";
            // 
            // chkBoxDenyModification
            // 
            resources.ApplyResources(this.chkBoxDenyModification, "chkBoxDenyModification");
            this.chkBoxDenyModification.Name = "chkBoxDenyModification";
            // 
            // chkBoxDenyAccess
            // 
            resources.ApplyResources(this.chkBoxDenyAccess, "chkBoxDenyAccess");
            this.chkBoxDenyAccess.Name = "chkBoxDenyAccess";
            // 
            // chkBoxExceptions
            // 
            resources.ApplyResources(this.chkBoxExceptions, "chkBoxExceptions");
            this.chkBoxExceptions.Name = "chkBoxExceptions";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxRuleName
            // 
            resources.ApplyResources(this.textBoxRuleName, "textBoxRuleName");
            this.textBoxRuleName.Name = "textBoxRuleName";
            // 
            // groupBoxApply
            // 
            this.groupBoxApply.Controls.Add(this.chkBoxExecutionChain);
            this.groupBoxApply.Controls.Add(this.btnDeleteProgram);
            this.groupBoxApply.Controls.Add(this.btnEditProgram);
            this.groupBoxApply.Controls.Add(this.chkBoxExceptions);
            this.groupBoxApply.Controls.Add(this.btnAddProgram);
            this.groupBoxApply.Controls.Add(this.listBoxPrograms);
            this.groupBoxApply.Controls.Add(this.rbNamedPrograms);
            this.groupBoxApply.Controls.Add(this.rbAllPrograms);
            resources.ApplyResources(this.groupBoxApply, "groupBoxApply");
            this.groupBoxApply.Name = "groupBoxApply";
            this.groupBoxApply.TabStop = false;
            // 
            // chkBoxExecutionChain
            // 
            resources.ApplyResources(this.chkBoxExecutionChain, "chkBoxExecutionChain");
            this.chkBoxExecutionChain.Name = "chkBoxExecutionChain";
            // 
            // btnDeleteProgram
            // 
            resources.ApplyResources(this.btnDeleteProgram, "btnDeleteProgram");
            this.btnDeleteProgram.Name = "btnDeleteProgram";
            this.btnDeleteProgram.UseVisualStyleBackColor = true;
            this.btnDeleteProgram.Click += new System.EventHandler(this.btnDeleteProgram_Click);
            // 
            // btnEditProgram
            // 
            resources.ApplyResources(this.btnEditProgram, "btnEditProgram");
            this.btnEditProgram.Name = "btnEditProgram";
            this.btnEditProgram.UseVisualStyleBackColor = true;
            this.btnEditProgram.Click += new System.EventHandler(this.btnEditProgram_Click);
            // 
            // btnAddProgram
            // 
            resources.ApplyResources(this.btnAddProgram, "btnAddProgram");
            this.btnAddProgram.Name = "btnAddProgram";
            this.btnAddProgram.UseVisualStyleBackColor = true;
            this.btnAddProgram.Click += new System.EventHandler(this.btnAddProgram_Click);
            // 
            // listBoxPrograms
            // 
            this.listBoxPrograms.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxPrograms, "listBoxPrograms");
            this.listBoxPrograms.Name = "listBoxPrograms";
            this.listBoxPrograms.Sorted = true;
            this.listBoxPrograms.SelectedIndexChanged += new System.EventHandler(this.listBoxPrograms_SelectedIndexChanged);
            this.listBoxPrograms.DoubleClick += new System.EventHandler(this.listBoxPrograms_DoubleClick);
            this.listBoxPrograms.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxPrograms_KeyDown);
            // 
            // rbNamedPrograms
            // 
            resources.ApplyResources(this.rbNamedPrograms, "rbNamedPrograms");
            this.rbNamedPrograms.Name = "rbNamedPrograms";
            this.rbNamedPrograms.TabStop = true;
            this.rbNamedPrograms.UseVisualStyleBackColor = true;
            // 
            // rbAllPrograms
            // 
            resources.ApplyResources(this.rbAllPrograms, "rbAllPrograms");
            this.rbAllPrograms.Name = "rbAllPrograms";
            this.rbAllPrograms.TabStop = true;
            this.rbAllPrograms.UseVisualStyleBackColor = true;
            this.rbAllPrograms.CheckedChanged += new System.EventHandler(this.rbAllPrograms_CheckedChanged);
            // 
            // grpBoxFiles
            // 
            this.grpBoxFiles.Controls.Add(this.chkBoxDownloadedFilesOnly);
            this.grpBoxFiles.Controls.Add(this.chkBoxSubDirs);
            this.grpBoxFiles.Controls.Add(this.btnDeleteFile);
            this.grpBoxFiles.Controls.Add(this.btnEditFile);
            this.grpBoxFiles.Controls.Add(this.btnAddFile);
            this.grpBoxFiles.Controls.Add(this.listBoxFiles);
            this.grpBoxFiles.Controls.Add(this.rbNamedFiles);
            this.grpBoxFiles.Controls.Add(this.rbAnyFile);
            resources.ApplyResources(this.grpBoxFiles, "grpBoxFiles");
            this.grpBoxFiles.Name = "grpBoxFiles";
            this.grpBoxFiles.TabStop = false;
            // 
            // chkBoxSubDirs
            // 
            resources.ApplyResources(this.chkBoxSubDirs, "chkBoxSubDirs");
            this.chkBoxSubDirs.Name = "chkBoxSubDirs";
            this.chkBoxSubDirs.UseVisualStyleBackColor = true;
            // 
            // btnDeleteFile
            // 
            resources.ApplyResources(this.btnDeleteFile, "btnDeleteFile");
            this.btnDeleteFile.Name = "btnDeleteFile";
            this.btnDeleteFile.UseVisualStyleBackColor = true;
            this.btnDeleteFile.Click += new System.EventHandler(this.btnDeleteFile_Click);
            // 
            // btnEditFile
            // 
            resources.ApplyResources(this.btnEditFile, "btnEditFile");
            this.btnEditFile.Name = "btnEditFile";
            this.btnEditFile.UseVisualStyleBackColor = true;
            this.btnEditFile.Click += new System.EventHandler(this.btnEditFile_Click);
            // 
            // btnAddFile
            // 
            resources.ApplyResources(this.btnAddFile, "btnAddFile");
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.UseVisualStyleBackColor = true;
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // listBoxFiles
            // 
            this.listBoxFiles.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxFiles, "listBoxFiles");
            this.listBoxFiles.Name = "listBoxFiles";
            this.listBoxFiles.Sorted = true;
            this.listBoxFiles.SelectedIndexChanged += new System.EventHandler(this.listBoxFiles_SelectedIndexChanged);
            this.listBoxFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxFiles_KeyDown);
            // 
            // rbNamedFiles
            // 
            resources.ApplyResources(this.rbNamedFiles, "rbNamedFiles");
            this.rbNamedFiles.Name = "rbNamedFiles";
            this.rbNamedFiles.TabStop = true;
            this.rbNamedFiles.UseVisualStyleBackColor = true;
            // 
            // rbAnyFile
            // 
            resources.ApplyResources(this.rbAnyFile, "rbAnyFile");
            this.rbAnyFile.Name = "rbAnyFile";
            this.rbAnyFile.TabStop = true;
            this.rbAnyFile.UseVisualStyleBackColor = true;
            this.rbAnyFile.CheckedChanged += new System.EventHandler(this.rbAnyFile_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.help;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // chkBoxDownloadedFilesOnly
            // 
            resources.ApplyResources(this.chkBoxDownloadedFilesOnly, "chkBoxDownloadedFilesOnly");
            this.chkBoxDownloadedFilesOnly.Name = "chkBoxDownloadedFilesOnly";
            this.chkBoxDownloadedFilesOnly.UseVisualStyleBackColor = true;
            // 
            // HipsEditProtectionRuleForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.grpBoxFiles);
            this.Controls.Add(this.groupBoxApply);
            this.Controls.Add(this.textBoxRuleName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxRestrictions);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HipsEditProtectionRuleForm";
            this.ShowIcon = false;
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ACCENT;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HipsEditProtectionRuleForm_HelpRequested);
            this.Controls.SetChildIndex(this.groupBoxRestrictions, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.textBoxRuleName, 0);
            this.Controls.SetChildIndex(this.groupBoxApply, 0);
            this.Controls.SetChildIndex(this.grpBoxFiles, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.groupBoxRestrictions.ResumeLayout(false);
            this.groupBoxApply.ResumeLayout(false);
            this.groupBoxApply.PerformLayout();
            this.grpBoxFiles.ResumeLayout(false);
            this.grpBoxFiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Assigns source to target and returns true only when the two differed. Equal values leave
		/// target unchanged and return false.
		/// </summary>
		private bool ApplyValue (ref bool target, bool source)
		{
			if (target == source)
				return false;

			target = source;
			return true;
		}

		/// <summary>
		/// String == compares contents, so two null values, or two equal strings, count as
		/// unchanged.
		/// </summary>
		private bool ApplyValue (ref string target, string source)
		{
			if (target == source)
				return false;

			target = source;
			return true;
		}

		/// <summary>
		/// Checks three rules in order and stops at the first one that fails, showing a single
		/// message and returning false.
		/// </summary>
		private bool ValidateSettings()
		{
            // If "Any Program" and "Any File" are both selected, show an error asking to be more specific
            if ((rbAllPrograms.Checked || listBoxPrograms.Items.Count == 0) && rbAnyFile.Checked)
            {
                // A named-program choice with an empty list is treated like all programs, because
                // buttonOK_Click would then write an empty ProcessName, which the constructor
                // reads back as all programs.
                StyledForm.StyledMessageBox.Show(PatchBiz.PatchResources.GetString("Error.MustSpecifyProgramOrFile"), PatchBiz.PatchResources.GetString("BehaviorTypeEnum.Hips"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return false;
            }

			// Only an empty name is rejected; a name made of spaces passes.
			if (textBoxRuleName.Text.Length == 0)
			{
				StyledForm.StyledMessageBox.Show (PatchBiz.PatchResources.GetString ("Error.MustSpecifyDescription"), PatchBiz.PatchResources.GetString ("BehaviorTypeEnum.Hips"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return false;
			}

            // If the description has changed, make sure there isn't an existing filewall rule with the same name
            if (fwr.Description != textBoxRuleName.Text)
            {
                // The comparison is exact and case-sensitive, so "Rule" and "rule" are not treated
                // as duplicates.
                foreach (FileWallRule rule in _allExistingRules)
                {
                    if (textBoxRuleName.Text == rule.Description)
                    {
                        StyledForm.StyledMessageBox.Show(PatchBiz.PatchResources.GetString("Error.DuplicateName"), PatchBiz.PatchResources.GetString("BehaviorTypeEnum.Hips"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
            }

			return true;
		}

		/// <summary>
		/// buttonOK has DialogResult OK, so the dialog would close on its own after this handler.
		/// Setting None on a validation failure keeps it open.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (ValidateSettings() == false)
			{
				DialogResult = DialogResult.None;
				return;
			}

			fwr.Description = textBoxRuleName.Text;

			///-----------------------------------------------------///
			// Source Program			
			///-----------------------------------------------------///
			fwr.SourceProcessFlags = FileWallRule.SourceProcessFlagsFlags.Activated;
			// Every field is reset before it is rebuilt, so switching to all programs leaves an
			// empty ProcessName and clears bits 32 and 128 from an earlier save.
			fwr.ProcessName = "";
			fwr.RulesFlags = 0;

			if (chkBoxExceptions.Checked)
				fwr.SourceProcessFlags |= FileWallRule.SourceProcessFlagsFlags.IsExceptionTo;

			if ( rbAllPrograms.Checked == false )
			{
				foreach (string program in listBoxPrograms.Items)
				{
					fwr.ProcessName += program + ";";
				}
				
				// For example, the items "a.exe" and "b.exe" give "a.exe;b.exe;", and TrimEnd
				// turns that into "a.exe;b.exe".
				fwr.ProcessName = fwr.ProcessName.TrimEnd(';');				
			}

			///-----------------------------------------------------///
			// Protection Type
			///-----------------------------------------------------///
			fwr.ProtectionType = FileWallRule.ProtectionTypeFlags.None;
			if (chkBoxDenyAccess.Checked)
				fwr.ProtectionType |= FileWallRule.ProtectionTypeFlags.Reading;

			if (chkBoxDenyCreation.Checked)
				fwr.ProtectionType |= FileWallRule.ProtectionTypeFlags.Creation;

			if (chkBoxDenyExecution.Checked)
				fwr.ProtectionType |= FileWallRule.ProtectionTypeFlags.Execution;

			if (chkBoxDenyModification.Checked)
				fwr.ProtectionType |= FileWallRule.ProtectionTypeFlags.Writing;


			///-----------------------------------------------------///
			// Target Name 
			///-----------------------------------------------------///
			fwr.TargetName = "";
			// TargetFlags always starts with bit 1 set; bit 2 is added only for named files with
			// subdirectories checked.
			fwr.TargetFlags = 1;

			if ( rbAnyFile.Checked == false )
			{
				if (chkBoxSubDirs.Checked)
					fwr.TargetFlags |= 2;
                // The downloaded-only bit is written only when files are named, even though the
                // box itself stays enabled in any-file mode.
                if (chkBoxDownloadedFilesOnly.Checked)
                    fwr.RulesFlags |= 128;

				foreach (string file in listBoxFiles.Items)
				{
					fwr.TargetName += file + ";";
				}
				fwr.TargetName = fwr.TargetName.TrimEnd(';');				
			}

			///-----------------------------------------------------///
			if (chkBoxExecutionChain.Checked)
				fwr.RulesFlags |= 32;
		}

		/// <summary>
		/// listBoxPrograms.Enabled is set before listBoxPrograms_SelectedIndexChanged runs because
		/// that handler reads Enabled to decide the state of the Edit and Delete buttons.
		/// </summary>
		private void rbAllPrograms_CheckedChanged(object sender, System.EventArgs e)
		{
			btnAddProgram.Enabled =	!rbAllPrograms.Checked;
			listBoxPrograms.Enabled = !rbAllPrograms.Checked;
			listBoxPrograms_SelectedIndexChanged (null, null);

			listBoxPrograms.Enabled = !rbAllPrograms.Checked;
			chkBoxExecutionChain.Enabled = !rbAllPrograms.Checked;
			// Clearing the disabled box stops buttonOK_Click from writing bit 32 for a rule that
			// applies to all programs.
			if (chkBoxExecutionChain.Enabled == false)
				chkBoxExecutionChain.Checked = false;

		}

		/// <summary>
		/// Like the program handler, this sets the list's Enabled state before refreshing the file
		/// Edit and Delete buttons that depend on it.
		/// </summary>
		private void rbAnyFile_CheckedChanged(object sender, System.EventArgs e)
		{
			listBoxFiles.Enabled = !rbAnyFile.Checked;
			btnAddFile.Enabled = !rbAnyFile.Checked;
			chkBoxSubDirs.Enabled = !rbAnyFile.Checked;
			listBoxFiles_SelectedIndexChanged (null, null);
		}

		/// <summary>
		/// When editing, the selected text prefills the form. The result is split on ';' and empty
		/// pieces are skipped. The first piece replaces the selected item and the rest are
		/// appended. For example, editing "a.exe" and entering "b.exe;c.exe" replaces the item with
		/// b.exe and adds c.exe. With ";b.exe", index 0 is empty, so the original item stays and
		/// b.exe is added.
		/// </summary>
		private void DoAddFileOrProgramForm (ListBox listbox, bool editing)
		{
			HipsAddFileOrProgramForm addForm = new HipsAddFileOrProgramForm ();
			
			if (editing)
			{
				addForm.Result = (string)listbox.SelectedItem;
			}

			if (DialogResult.OK == addForm.ShowDialog ())
			{
				// Support multiple entries that are ';' delimited
				string [] list = addForm.Result.Split (';');
				for (int i = 0; i < list.Length; i++)
				{
					string result = list[i];
					if (result.Length == 0)
						continue;

					if (editing && i == 0)
					{
						// if editing, then replace the item
						int selected = listbox.SelectedIndex;
						listbox.Items[selected] = result;
						listbox.SelectedIndex = selected;
                        // Turning Sorted off and back on re-sorts the list, so the replaced text
                        // moves to its sorted position.
                        listbox.Sorted = false;
                        listbox.Sorted = true;
					}
					else
					{
						// else, add
						listbox.Items.Add (result);
					}
				}
			}
		}

		private void btnAddProgram_Click(object sender, System.EventArgs e)
		{
			DoAddFileOrProgramForm (listBoxPrograms, false);
		}

		/// <summary>
		/// Editing happens only when the Edit button is enabled, which means the list is enabled
		/// and has a selection.
		/// </summary>
		private void listBoxPrograms_DoubleClick(object sender, System.EventArgs e)
		{
			if (!btnEditProgram.Enabled)
				return;

			btnEditProgram_Click (null, null);
		}

		private void btnEditProgram_Click(object sender, System.EventArgs e)
		{
			DoAddFileOrProgramForm (listBoxPrograms, true);
		}

		/// <summary>
		/// The buttons stay disabled whenever the list is disabled, even if an item was selected
		/// before.
		/// </summary>
		private void listBoxPrograms_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnEditProgram.Enabled = listBoxPrograms.Enabled && (listBoxPrograms.SelectedItems.Count > 0);
			btnDeleteProgram.Enabled = listBoxPrograms.Enabled && (listBoxPrograms.SelectedItems.Count > 0);
		}

		/// <summary>
		/// Removes the selected item and then selects the one that took its place, or the new last
		/// item. For example, deleting index 2 of three items selects Math.Min(1, 2) = 1, while
		/// deleting index 0 of three selects index 0. An emptied list is left with no selection.
		/// </summary>
		private void DoDelete (ListBox listbox)
		{
			if (listbox.SelectedItems.Count <= 0)
				return;
			
			int selected = listbox.SelectedIndex;
			listbox.Items.RemoveAt (selected);

			// select the item above if we removed the last item
			if ( listbox.Items.Count > 0 )
				listbox.SelectedIndex = Math.Min (listbox.Items.Count - 1, selected);
		}

		private void btnDeleteProgram_Click(object sender, System.EventArgs e)
		{
			DoDelete (listBoxPrograms);
		}

		private void btnAddFile_Click(object sender, System.EventArgs e)
		{
			DoAddFileOrProgramForm (listBoxFiles, false);
		}

		private void btnDeleteFile_Click(object sender, System.EventArgs e)
		{
			DoDelete( listBoxFiles);
		}

		private void btnEditFile_Click(object sender, System.EventArgs e)
		{
			DoAddFileOrProgramForm (listBoxFiles, true);
		}

		/// <summary>
		/// The keys follow the same Enabled state as the buttons, so they do nothing when the list
		/// is in all-programs mode.
		/// </summary>
		private void listBoxPrograms_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Insert && btnAddProgram.Enabled)
			{
				btnAddProgram_Click (null, null);
				e.Handled = true;
			}
			if (e.KeyCode == Keys.Delete && btnDeleteProgram.Enabled)
			{
				btnDeleteProgram_Click (null, null);
				e.Handled = true;
			}
		}

		private void listBoxFiles_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Insert && btnAddFile.Enabled)
			{
				btnAddFile_Click (null, null);
				e.Handled = true;
			}
			if (e.KeyCode == Keys.Delete && btnDeleteFile.Enabled)
			{
				btnDeleteFile_Click (null, null);
				e.Handled = true;
			}		
		}

		private void listBoxFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnEditFile.Enabled = listBoxFiles.Enabled && (listBoxFiles.SelectedItems.Count > 0);
			btnDeleteFile.Enabled = listBoxFiles.Enabled && (listBoxFiles.SelectedItems.Count > 0);
		}

        /// <summary>
        /// Opens the help topic for this dialog; the F1 and picture-box handlers below both call
        /// it.
        /// </summary>
        private void Help()
        {
            HelpApi.Help.ShowHelp(HelpIDs.HIPS_EditProtectionRuleForm);
        }
        private void helpToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            Help();
        }

        private void HipsEditProtectionRuleForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help();
            // Marking the event handled stops the HelpRequested event from going on to the
            // parent's default help.
            hlpevent.Handled = true;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Help();
        }
    }
}
