/*
 * A modal dialog that edits a single MonitoredFolder in place. Before ShowDialog, the caller sets
 * Folder and AddNew, and may set Manager so that duplicate paths can be checked. On Load, a new
 * folder gets default checkboxes, while an existing one has its path, subfolder flag, patterns,
 * exclusions and activities copied into the controls. OK runs IsValid, and only when it passes
 * writes the controls back into Folder and closes with DialogResult.OK. Cancel closes without
 * touching Folder.
 */
namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.StyledForm;

    public class MonitoredFolderForm : StyledForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Label labelFolderName;
        private System.Windows.Forms.TextBox textBoxExclusions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxFilePatterns;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxIncludeSubFolders;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxModify;
        private System.Windows.Forms.CheckBox checkBoxDelete;
        private System.Windows.Forms.CheckBox checkBoxAdd;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.Windows.Forms.ErrorProvider errorProviderPath;

        /// <summary>
        /// Optional. When it is null, IsValid skips the duplicate-path check.
        /// </summary>
        public EndpointSecurityManager Manager { get; set; }

        /// <summary>
        /// The Monitored Folder to read/write the settings for.
        /// </summary>
        public MonitoredFolder Folder { get; set; }

        /// <summary>
        /// True means the dialog starts from default settings and always checks for duplicates.
        /// False means it edits the existing Folder, which must then be non-null.
        /// </summary>
        private bool _addNew = true;
        
        public bool AddNew
        {
            get
            {
                return _addNew;
            }
            set
            {
                _addNew = value;
            }
        }

        public MonitoredFolderForm()
        {
            InitializeComponent();
            this.FixedSized = true;
        }

        /// <summary>
        /// The text box changes only if the user confirms the browser dialog.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == folderBrowser.ShowDialog())
            {
                textBoxFolder.Text = folderBrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Returns false at the first failed rule, showing the message on the failing control. The
        /// rules, in order, are: a non-blank path, no duplicate among Manager's folders, and at
        /// least one activity.
        /// </summary>
        private bool IsValid()
        {
            if (textBoxFolder.Text.Trim().Length == 0)
            {
                errorProviderPath.SetError(textBoxFolder, PatchResources.GetString("EndpointSecurityPanel.MonitoredFolderErrorEmptyPath"));
                return false;
            }

            // When editing, an unchanged path skips the scan; otherwise the folder would collide
            // with its own entry in the list.
            if ((Manager != null) && (_addNew || !Folder.Path.Trim().ToUpper().TrimEnd('\\').Equals(textBoxFolder.Text.Trim().ToUpper().TrimEnd('\\'))))
            {
                foreach (MonitoredFolder mf in Manager.agentBehavior.MonitoredFolders)
                {
                    // Paths are compared trimmed, upper-cased and without trailing backslashes, so
                    // "C:\Data\" and "c:\data" both become "C:\DATA" and count as duplicates.
                    if (mf.Path.Trim().ToUpper().TrimEnd('\\').Equals(textBoxFolder.Text.Trim().ToUpper().TrimEnd('\\')))
                    {
                        errorProviderPath.SetError(textBoxFolder, PatchResources.GetString("EndpointSecurityPanel.MonitoredFolderErrorDuplicatePath"));
                        return false;
                    }
                }
            }

            // The error icon is placed on the Modify box to stand for the whole activity group.
            if (!(checkBoxAdd.Checked || checkBoxDelete.Checked || checkBoxModify.Checked))
            {
                errorProviderPath.SetError(checkBoxModify, PatchResources.GetString("EndpointSecurityPanel.MonitoredFolderErrorNoAction"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Folder is changed only after validation passes; a failed check leaves the dialog open
        /// and the object untouched.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!IsValid())
            {
                return;
            }

            Folder.Path = textBoxFolder.Text.Trim();
            Folder.IncludeSubFolders = checkBoxIncludeSubFolders.Checked;
            // Split does not trim entries: "*.txt, *.log" gives "*.txt" and " *.log", and an empty
            // box gives one empty string.
            Folder.FilePatterns = textBoxFilePatterns.Text.Split(',');
            Folder.Exclusions = textBoxExclusions.Text.Split(',');

            // Activities are stored in the fixed order Add, Delete, Modify, whatever order they
            // were checked in.
            List<MonitoredFolder.Activity> activities = new List<MonitoredFolder.Activity>();
            if (checkBoxAdd.Checked)
            {
                activities.Add(MonitoredFolder.Activity.Add);
            }

            if (checkBoxDelete.Checked)
            {
                activities.Add(MonitoredFolder.Activity.Delete);
            }

            if (checkBoxModify.Checked)
            {
                activities.Add(MonitoredFolder.Activity.Modify);
            }

            Folder.Activities = activities.ToArray();

            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs once, when the form loads, so AddNew, Folder and Manager must be set before
        /// ShowDialog.
        /// </summary>
        private void MonitoredFolderForm_Load(object sender, EventArgs e)
        {
            if (_addNew)
            {
                SetDefaultSettings();
            }
            else
            {
                // The designer starts all three activity boxes checked, so they are cleared first;
                // only the folder's stored activities are then checked again.
                CleanSettings();

                textBoxFolder.Text = Folder.Path;
                checkBoxIncludeSubFolders.Checked = Folder.IncludeSubFolders;
                textBoxFilePatterns.Text = Folder.GetFilePatternString();
                textBoxExclusions.Text = Folder.GetExclusionString();

                foreach (MonitoredFolder.Activity activity in Folder.Activities)
                {
                    switch (activity)
                    {
                        case MonitoredFolder.Activity.Add:
                            checkBoxAdd.Checked = true;
                            break;
                        case MonitoredFolder.Activity.Delete:
                            checkBoxDelete.Checked = true;
                            break;
                        case MonitoredFolder.Activity.Modify:
                            checkBoxModify.Checked = true;
                            break;
                        // Activity values other than the three shown leave every box unchanged.
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A new folder includes subfolders and watches all three activities.
        /// </summary>
        private void SetDefaultSettings()
        {
            checkBoxIncludeSubFolders.Checked = true;
            checkBoxAdd.Checked = true;
            checkBoxDelete.Checked = true;
            checkBoxModify.Checked = true;
        }

        private void CleanSettings()
        {
            checkBoxAdd.Checked = false;
            checkBoxDelete.Checked = false;
            checkBoxModify.Checked = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoredFolderForm));
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.labelFolderName = new System.Windows.Forms.Label();
            this.textBoxExclusions = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxFilePatterns = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxIncludeSubFolders = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxModify = new System.Windows.Forms.CheckBox();
            this.checkBoxDelete = new System.Windows.Forms.CheckBox();
            this.checkBoxAdd = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.errorProviderPath = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderPath)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.CausesValidation = false;
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.CausesValidation = false;
            resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
            this.textBoxFolder.Name = "textBoxFolder";
            // 
            // labelFolderName
            // 
            resources.ApplyResources(this.labelFolderName, "labelFolderName");
            this.labelFolderName.Name = "labelFolderName";
            // 
            // textBoxExclusions
            // 
            this.textBoxExclusions.CausesValidation = false;
            resources.ApplyResources(this.textBoxExclusions, "textBoxExclusions");
            this.textBoxExclusions.Name = "textBoxExclusions";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxFilePatterns
            // 
            this.textBoxFilePatterns.CausesValidation = false;
            resources.ApplyResources(this.textBoxFilePatterns, "textBoxFilePatterns");
            this.textBoxFilePatterns.Name = "textBoxFilePatterns";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxIncludeSubFolders
            // 
            resources.ApplyResources(this.checkBoxIncludeSubFolders, "checkBoxIncludeSubFolders");
            this.checkBoxIncludeSubFolders.CausesValidation = false;
            this.checkBoxIncludeSubFolders.Checked = true;
            this.checkBoxIncludeSubFolders.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeSubFolders.Name = "checkBoxIncludeSubFolders";
            this.checkBoxIncludeSubFolders.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxModify);
            this.groupBox1.Controls.Add(this.checkBoxDelete);
            this.groupBox1.Controls.Add(this.checkBoxAdd);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkBoxModify
            // 
            resources.ApplyResources(this.checkBoxModify, "checkBoxModify");
            this.checkBoxModify.CausesValidation = false;
            this.checkBoxModify.Checked = true;
            this.checkBoxModify.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxModify.Name = "checkBoxModify";
            this.checkBoxModify.UseVisualStyleBackColor = true;
            // 
            // checkBoxDelete
            // 
            resources.ApplyResources(this.checkBoxDelete, "checkBoxDelete");
            this.checkBoxDelete.CausesValidation = false;
            this.checkBoxDelete.Checked = true;
            this.checkBoxDelete.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDelete.Name = "checkBoxDelete";
            this.checkBoxDelete.UseVisualStyleBackColor = true;
            // 
            // checkBoxAdd
            // 
            resources.ApplyResources(this.checkBoxAdd, "checkBoxAdd");
            this.checkBoxAdd.CausesValidation = false;
            this.checkBoxAdd.Checked = true;
            this.checkBoxAdd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAdd.Name = "checkBoxAdd";
            this.checkBoxAdd.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // errorProviderPath
            // 
            this.errorProviderPath.ContainerControl = this;
            // 
            // MonitoredFolderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxExclusions);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxFilePatterns);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxIncludeSubFolders);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxFolder);
            this.Controls.Add(this.labelFolderName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MonitoredFolderForm";
            this.Load += new System.EventHandler(this.MonitoredFolderForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderPath)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
