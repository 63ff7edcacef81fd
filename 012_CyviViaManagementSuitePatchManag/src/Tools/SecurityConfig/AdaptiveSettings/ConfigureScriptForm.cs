/*
 * A dialog for editing the script settings of an adaptive-settings rule: script type, script text,
 * the pre-download flag and a list of supplemental files as source/destination pairs. Load copies
 * the rule's OtherSettings into the controls. Add and delete change only the list view. OK writes
 * every control back to the rule. With no rule, load and OK return at once, so the dialog edits
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Controls;
using CyviVia.ManagementSuite.WinConsole.Utility;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
    public class ConfigureScriptForm : SaveableForm
    {
        /// <summary>
        /// The rule is edited in place, and only by the OK handler. It stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private AdaptiveSettingsRule _rule;
        private IContainer components;
        private GroupBox groupBoxSupplementalFiles;
        private Panel panel1;
        private ListView listViewFiles;
        private ColumnHeader sourcePath;
        private ColumnHeader destPath;
        private ToolStrip toolStrip;
        private ToolStripButton btnAdd;
        private ToolStripButton btnDelete;
        private TextEditor textEditor;
        private RadioButton radioButtonBatch;
        private RadioButton radioButtonPowershell;
        private Label labelScriptType;
        private Button buttonOK;
        private Button buttonCancel;
        private CheckBox checkBoxPreDownload;

        public ConfigureScriptForm()
        {
            InitializeComponent();
            FixedSized = true;
        }

        public ConfigureScriptForm(AdaptiveSettingsRule rule)
            : this()
        {
            _rule = rule;
        }

        /// <summary>
        /// Batch maps to Script.bat and anything else to Script.ps1, the same mapping the batch
        /// radio handler uses.
        /// </summary>
        private void SetEditorFilename()
        {
            textEditor.Filename = radioButtonBatch.Checked ? "Script.bat" : "Script.ps1";
        }

        private void ConfigureScriptForm_Load(object sender, EventArgs e)
        {
            if (_rule == null) return;

            // Any script type other than Batch selects the PowerShell button.
            if (_rule.OtherSettings.ScriptType == ScriptTypeEnum.Batch)
                radioButtonBatch.Checked = true;
            else
                radioButtonPowershell.Checked = true;

            textEditor.Content = _rule.OtherSettings.Script;
            // Called explicitly because checking PowerShell leaves the batch button unchecked, so
            // the CheckedChanged handler may never fire and the file name would stay empty.
            SetEditorFilename();

            checkBoxPreDownload.Checked = _rule.OtherSettings.PreDownloadSupplementalFiles;

            // Cleared first so that loading again does not duplicate rows.
            listViewFiles.Items.Clear();
            if (_rule.OtherSettings.SupplementalFiles != null)
            {
                foreach (SupplementalFile file in _rule.OtherSettings.SupplementalFiles)
                {
                    var item = new ListViewItem(new[] { file.SourcePath, file.DestPath });
                    listViewFiles.Items.Add(item);
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (_rule == null) return;

            _rule.OtherSettings.ScriptType = radioButtonBatch.Checked ? ScriptTypeEnum.Batch : ScriptTypeEnum.Powershell;
            _rule.OtherSettings.Script = textEditor.Content;
            _rule.OtherSettings.PreDownloadSupplementalFiles = checkBoxPreDownload.Checked;
            // The rule gets a new list, so rows deleted in the dialog are dropped. Column 0
            // (item.Text) becomes the source and sub-item 1 the destination.
            _rule.OtherSettings.SupplementalFiles = new List<SupplementalFile>();

            foreach (ListViewItem item in listViewFiles.Items)
            {
                var file = new SupplementalFile();
                file.SourcePath = item.Text;
                file.DestPath = item.SubItems[1].Text;
                _rule.OtherSettings.SupplementalFiles.Add(file);
            }
        }

        /// <summary>
        /// Only the batch button is wired to this handler. The two buttons share a parent, so
        /// switching to PowerShell unchecks batch and still runs it.
        /// </summary>
        private void radioButtonBatch_CheckedChanged(object sender, EventArgs e)
        {
            textEditor.Filename = radioButtonBatch.Checked ? "Script.bat" : "Script.ps1";
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (SupplementalFileForm f = new SupplementalFileForm())
            {
                DialogResult r = f.ShowDialog();
                if (r == DialogResult.OK)
                {
                    // Rows are keyed by lower-cased source path, so a file differing only in case
                    // updates a row instead of adding one. Adding "c:\a.TXT" with destination D
                    // when "C:\A.txt" exists sets that row's destination to D and selects it.
                    var existingFiles = new Dictionary<string, ListViewItem>();
                    foreach (ListViewItem item in listViewFiles.Items)
                    {
                        existingFiles[item.Text.ToLower()] = item;
                    }

                    foreach (string fileName in f.Files)
                    {
                        ListViewItem item;
                        if (existingFiles.TryGetValue(fileName.ToLower(), out item))
                        {
                            // Existing selection is kept, and updated or new rows are added to it.
                            item.SubItems[1].Text = f.DestPath;
                            item.Selected = true;
                        }
                        else
                        {
                            item = new ListViewItem(new[] { fileName, f.DestPath });
                            listViewFiles.Items.Add(item);
                            item.Selected = true;
                        }
                    }
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The selection is copied first because removing items while enumerating SelectedItems
            // would change the collection being walked.
            List<ListViewItem> items = new List<ListViewItem>();
            foreach (ListViewItem item in listViewFiles.SelectedItems)
            {
                items.Add(item);
            }

            foreach (ListViewItem item in items)
            {
                item.Remove();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. buttonOK carries DialogResult.OK, so the dialog closes with OK after
        /// buttonOK_Click runs. Each SetChildIndex(…, 0) moves a control to the front, leaving the
        /// last three, the title-bar buttons, topmost.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureScriptForm));
            ExternalEditor externalEditor = new ExternalEditor();
            groupBoxSupplementalFiles = new GroupBox();
            checkBoxPreDownload = new CheckBox();
            panel1 = new Panel();
            listViewFiles = new ListView();
            sourcePath = new ColumnHeader();
            destPath = new ColumnHeader();
            toolStrip = new ToolStrip();
            btnAdd = new ToolStripButton();
            btnDelete = new ToolStripButton();
            textEditor = new TextEditor();
            radioButtonBatch = new RadioButton();
            radioButtonPowershell = new RadioButton();
            labelScriptType = new Label();
            buttonOK = new Button();
            buttonCancel = new Button();
            groupBoxSupplementalFiles.SuspendLayout();
            panel1.SuspendLayout();
            toolStrip.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(maximizeButton, "maximizeButton");
            ((vButton)maximizeButton).VIBlendTheme = (VIBLEND_THEME)19;
            resources.ApplyResources(closeButton, "closeButton");
            ((vButton)closeButton).VIBlendTheme = (VIBLEND_THEME)19;
            resources.ApplyResources(minimizeButton, "minimizeButton");
            ((vButton)minimizeButton).VIBlendTheme = (VIBLEND_THEME)19;

            resources.ApplyResources(groupBoxSupplementalFiles, "groupBoxSupplementalFiles");
            groupBoxSupplementalFiles.Controls.Add(checkBoxPreDownload);
            groupBoxSupplementalFiles.Controls.Add(panel1);
            groupBoxSupplementalFiles.Name = "groupBoxSupplementalFiles";
            groupBoxSupplementalFiles.TabStop = false;

            resources.ApplyResources(checkBoxPreDownload, "checkBoxPreDownload");
            checkBoxPreDownload.Name = "checkBoxPreDownload";
            checkBoxPreDownload.UseVisualStyleBackColor = true;

            panel1.Controls.Add(listViewFiles);
            panel1.Controls.Add(toolStrip);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";

            listViewFiles.Columns.AddRange(new ColumnHeader[] { sourcePath, destPath });
            resources.ApplyResources(listViewFiles, "listViewFiles");
            listViewFiles.FullRowSelect = true;
            listViewFiles.HideSelection = false;
            listViewFiles.Name = "listViewFiles";
            listViewFiles.UseCompatibleStateImageBehavior = false;
            listViewFiles.View = View.Details;

            resources.ApplyResources(sourcePath, "sourcePath");
            resources.ApplyResources(destPath, "destPath");

            toolStrip.CanOverflow = false;
            toolStrip.Items.AddRange(new ToolStripItem[] { btnAdd, btnDelete });
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Name = "toolStrip";

            btnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAdd.Image = PatchResources2.Add2;
            resources.ApplyResources(btnAdd, "btnAdd");
            btnAdd.Name = "btnAdd";
            btnAdd.Click += new EventHandler(btnAdd_Click);

            btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDelete.Image = PatchResources2.delete;
            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Name = "btnDelete";
            btnDelete.Click += new EventHandler(btnDelete_Click);

            textEditor.Content = "";
            textEditor.Editor = externalEditor;
            textEditor.Filename = "";
            resources.ApplyResources(textEditor, "textEditor");
            textEditor.Name = "textEditor";
            textEditor.ReadOnly = false;

            resources.ApplyResources(radioButtonBatch, "radioButtonBatch");
            radioButtonBatch.Name = "radioButtonBatch";
            radioButtonBatch.TabStop = true;
            radioButtonBatch.UseVisualStyleBackColor = true;
            radioButtonBatch.CheckedChanged += new EventHandler(radioButtonBatch_CheckedChanged);

            resources.ApplyResources(radioButtonPowershell, "radioButtonPowershell");
            radioButtonPowershell.Name = "radioButtonPowershell";
            radioButtonPowershell.TabStop = true;
            radioButtonPowershell.UseVisualStyleBackColor = true;

            resources.ApplyResources(labelScriptType, "labelScriptType");
            labelScriptType.Name = "labelScriptType";

            buttonOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);

            buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;

            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(labelScriptType);
            Controls.Add(radioButtonPowershell);
            Controls.Add(radioButtonBatch);
            Controls.Add(textEditor);
            Controls.Add(groupBoxSupplementalFiles);
            ForeColor = Color.White;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigureScriptForm";
            VIBlendTheme = (VIBLEND_THEME)19;
            Load += new EventHandler(ConfigureScriptForm_Load);
            Controls.SetChildIndex(groupBoxSupplementalFiles, 0);
            Controls.SetChildIndex(textEditor, 0);
            Controls.SetChildIndex(radioButtonBatch, 0);
            Controls.SetChildIndex(radioButtonPowershell, 0);
            Controls.SetChildIndex(labelScriptType, 0);
            Controls.SetChildIndex(buttonOK, 0);
            Controls.SetChildIndex(buttonCancel, 0);
            Controls.SetChildIndex(maximizeButton, 0);
            Controls.SetChildIndex(closeButton, 0);
            Controls.SetChildIndex(minimizeButton, 0);
            groupBoxSupplementalFiles.ResumeLayout(false);
            groupBoxSupplementalFiles.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
