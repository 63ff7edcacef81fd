using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
    partial class TrustedFileListForm
    {
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private Panel panel1;
        private ConfigurationName configurationName;
        public Label labelPictureDefaultSetting;
        public Label DefaultSettingText;
        public CheckBox checkBoxDefault;
        private TextBox labelID;
        private Label labelIDTitle;
        private WinConsoleListView trustedFiles;
        private SearchBar searchBar;
        private Label labelStatus;
        private Panel panel2;
        private CheckBox chbxIncludeGoodFiles;
        private Button buttonTrustSettings;
        private ToolStrip toolStrip1;
        private ToolStripDropDownButton buttonAdd;
        private ToolStripDropDownButton buttonImport2;
        private ToolStripMenuItem subMenuImportAppList;
        private ToolStripMenuItem subMenuImportExcel;
        private ToolStripButton buttonEdit;
        private ToolStripButton buttonDelete;
        private ToolStripButton buttonMoveCopyToList;
        private ToolStripButton buttonDeleteFromList;
        private ToolStripButton buttonOverrideReputaion;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButton1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton buttonViewList;
        private Button buttonPrevPage;
        private Button buttonNextPage;
        private ToolStripMenuItem subMenuImportComputers;
        private ToolStripMenuItem subMenuAddByBrowse;
        private ToolStripMenuItem subMenuAddByFileName;
        private CheckBox chbxIncludeBadFiles;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TrustedFileListForm));
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.trustedFiles = new WinConsoleListView();
            this.searchBar = new SearchBar();
            this.toolStrip1 = new ToolStrip();
            this.buttonAdd = new ToolStripDropDownButton();
            this.subMenuAddByBrowse = new ToolStripMenuItem();
            this.subMenuAddByFileName = new ToolStripMenuItem();
            this.buttonImport2 = new ToolStripDropDownButton();
            this.subMenuImportAppList = new ToolStripMenuItem();
            this.subMenuImportExcel = new ToolStripMenuItem();
            this.subMenuImportComputers = new ToolStripMenuItem();
            this.buttonEdit = new ToolStripButton();
            this.buttonDelete = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.buttonMoveCopyToList = new ToolStripButton();
            this.buttonDeleteFromList = new ToolStripButton();
            this.buttonViewList = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.buttonOverrideReputaion = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButton1 = new ToolStripButton();
            this.labelPictureDefaultSetting = new Label();
            this.DefaultSettingText = new Label();
            this.checkBoxDefault = new CheckBox();
            this.labelID = new TextBox();
            this.labelIDTitle = new Label();
            this.labelStatus = new Label();
            this.chbxIncludeGoodFiles = new CheckBox();
            this.buttonTrustSettings = new Button();
            this.buttonPrevPage = new Button();
            this.buttonNextPage = new Button();
            this.chbxIncludeBadFiles = new CheckBox();
            this.configurationName = new ConfigurationName();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)9;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)9;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)9;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.trustedFiles);
            this.panel2.Controls.Add(this.searchBar);
            this.panel2.Name = "panel2";
            // 
            // trustedFiles
            // 
            this.trustedFiles.AcceptsKeyboardInput = true;
            this.trustedFiles.AllowDrop = true;
            this.trustedFiles.BorderStyle = BorderStyle.None;
            this.trustedFiles.CanDiscover = false;
            this.trustedFiles.CanKeyboardPaste = true;
            this.trustedFiles.ColumnSorting = true;
            this.trustedFiles.DataMember = null;
            this.trustedFiles.DataSource = null;
            resources.ApplyResources(this.trustedFiles, "trustedFiles");
            this.trustedFiles.DoSearch = false;
            this.trustedFiles.FullRowSelect = true;
            this.trustedFiles.HeaderImageList = null;
            this.trustedFiles.HideContextMenu = false;
            this.trustedFiles.HideSelection = false;
            this.trustedFiles.IsAgentList = false;
            this.trustedFiles.LabelEdit = true;
            this.trustedFiles.Name = "trustedFiles";
            this.trustedFiles.SearchColumn = 0;
            this.trustedFiles.SearchCriteria = null;
            this.trustedFiles.ShowAllOnEmptySearch = true;
            this.trustedFiles.ShowAllOnEmptySearchEnabled = true;
            this.trustedFiles.SortAscending = true;
            this.trustedFiles.SortColumn = 0;
            this.trustedFiles.SortColumnColor = Color.FromArgb(245, 245, 245);
            this.trustedFiles.TreeView = null;
            this.trustedFiles.UseCompatibleStateImageBehavior = false;
            this.trustedFiles.View = View.Details;
            this.trustedFiles.ColumnClick += new ColumnClickEventHandler(this.trustedFiles_ColumnClick);
            this.trustedFiles.SelectedIndexChanged += new EventHandler(this.trustedFiles_SelectedIndexChanged);
            this.trustedFiles.DoubleClick += new EventHandler(this.trustedFiles_DoubleClick);
            this.trustedFiles.Enter += new EventHandler(this.trustedFiles_Enter);
            this.trustedFiles.KeyDown += new KeyEventHandler(this.trustedFiles_KeyDown);
            // 
            // searchBar
            // 
            resources.ApplyResources(this.searchBar, "searchBar");
            this.searchBar.EndDateTime = new DateTime(2007, 8, 21, 11, 12, 45, 880);
            this.searchBar.Name = "searchBar";
            this.searchBar.SearchColumnIndex = -1;
            this.searchBar.SearchText = "";
            this.searchBar.ShowColumnFilter = true;
            this.searchBar.ShowDateFilter = false;
            this.searchBar.StartDateTime = new DateTime(2007, 8, 21, 11, 12, 45, 880);
            this.searchBar.Search += new SearchEventHandler(this.searchBar_Search);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.buttonAdd,
                this.buttonImport2,
                this.buttonEdit,
                this.buttonDelete,
                this.toolStripSeparator1,
                this.buttonMoveCopyToList,
                this.buttonDeleteFromList,
                this.buttonViewList,
                this.toolStripSeparator2,
                this.buttonOverrideReputaion,
                this.toolStripSeparator3,
                this.toolStripButton1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = ToolStripRenderMode.System;
            // 
            // buttonAdd
            // 
            this.buttonAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonAdd.DropDownItems.AddRange(new ToolStripItem[] {
                this.subMenuAddByBrowse,
                this.subMenuAddByFileName});
            this.buttonAdd.Image = ((Image)(PatchResources2.Add2));
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            // 
            // subMenuAddByBrowse
            // 
            this.subMenuAddByBrowse.Name = "subMenuAddByBrowse";
            resources.ApplyResources(this.subMenuAddByBrowse, "subMenuAddByBrowse");
            this.subMenuAddByBrowse.Click += new EventHandler(this.subMenuAddByBrowse_Click);
            // 
            // subMenuAddByFileName
            // 
            this.subMenuAddByFileName.Name = "subMenuAddByFileName";
            resources.ApplyResources(this.subMenuAddByFileName, "subMenuAddByFileName");
            this.subMenuAddByFileName.Click += new EventHandler(this.subMenuAddByFileName_Click);
            // 
            // buttonImport2
            // 
            this.buttonImport2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonImport2.DropDownItems.AddRange(new ToolStripItem[] {
                this.subMenuImportAppList,
                this.subMenuImportExcel,
                this.subMenuImportComputers});
            this.buttonImport2.Image = ((Image)(PatchResources2.import_vulnerability));
            resources.ApplyResources(this.buttonImport2, "buttonImport2");
            this.buttonImport2.Name = "buttonImport2";
            // 
            // subMenuImportAppList
            // 
            this.subMenuImportAppList.Name = "subMenuImportAppList";
            resources.ApplyResources(this.subMenuImportAppList, "subMenuImportAppList");
            this.subMenuImportAppList.Click += new EventHandler(this.subMenuImportAppList_Click);
            // 
            // subMenuImportExcel
            // 
            this.subMenuImportExcel.Name = "subMenuImportExcel";
            resources.ApplyResources(this.subMenuImportExcel, "subMenuImportExcel");
            this.subMenuImportExcel.Click += new EventHandler(this.subMenuImportExcel_Click);
            // 
            // subMenuImportComputers
            // 
            this.subMenuImportComputers.Name = "subMenuImportComputers";
            resources.ApplyResources(this.subMenuImportComputers, "subMenuImportComputers");
            this.subMenuImportComputers.Click += new EventHandler(this.buttonImportComputers_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonEdit.Image = ((Image)(PatchResources2.properties));
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new EventHandler(this.buttonEditFile_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonDelete.Image = ((Image)(PatchResources2.delete));
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new EventHandler(this.buttonDeleteFile_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonMoveCopyToList
            // 
            resources.ApplyResources(this.buttonMoveCopyToList, "buttonMoveCopyToList");
            this.buttonMoveCopyToList.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonMoveCopyToList.Image = ((Image)(PatchResources2.CopyOrMove));
            this.buttonMoveCopyToList.Name = "buttonMoveCopyToList";
            this.buttonMoveCopyToList.Click += new EventHandler(this.buttonMove_Click);
            // 
            // buttonDeleteFromList
            // 
            resources.ApplyResources(this.buttonDeleteFromList, "buttonDeleteFromList");
            this.buttonDeleteFromList.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonDeleteFromList.Image = ((Image)(PatchResources2.Remove2));
            this.buttonDeleteFromList.Name = "buttonDeleteFromList";
            this.buttonDeleteFromList.Click += new EventHandler(this.buttonDeleteFromList_Click);
            // 
            // buttonViewList
            // 
            this.buttonViewList.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonViewList.Image = ((Image)(PatchResources2.copy));
            resources.ApplyResources(this.buttonViewList, "buttonViewList");
            this.buttonViewList.Name = "buttonViewList";
            this.buttonViewList.Click += new EventHandler(this.buttonViewList_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buttonOverrideReputaion
            // 
            this.buttonOverrideReputaion.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonOverrideReputaion.Image = ((Image)(ReputationImages.Unknown_override_16));
            resources.ApplyResources(this.buttonOverrideReputaion, "buttonOverrideReputaion");
            this.buttonOverrideReputaion.Name = "buttonOverrideReputaion";
            this.buttonOverrideReputaion.Click += new EventHandler(this.buttonOverrideReputaion_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((Image)(PatchResources2.help));
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // labelPictureDefaultSetting
            // 
            resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
            this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
            this.labelPictureDefaultSetting.Click += new EventHandler(this.labelPictureDefaultSetting_Click);
            // 
            // DefaultSettingText
            // 
            resources.ApplyResources(this.DefaultSettingText, "DefaultSettingText");
            this.DefaultSettingText.Name = "DefaultSettingText";
            this.DefaultSettingText.Click += new EventHandler(this.DefaultSettingText_Click);
            // 
            // checkBoxDefault
            // 
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";
            this.checkBoxDefault.CheckedChanged += new EventHandler(this.checkBoxDefault_CheckedChanged);
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            this.labelID.ReadOnly = true;
            // 
            // labelIDTitle
            // 
            resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
            this.labelIDTitle.Name = "labelIDTitle";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // chbxIncludeGoodFiles
            // 
            resources.ApplyResources(this.chbxIncludeGoodFiles, "chbxIncludeGoodFiles");
            this.chbxIncludeGoodFiles.Name = "chbxIncludeGoodFiles";
            this.chbxIncludeGoodFiles.UseVisualStyleBackColor = true;
            this.chbxIncludeGoodFiles.CheckedChanged += new EventHandler(this.chbxIncludeGoodFiles_CheckedChanged);
            // 
            // buttonTrustSettings
            // 
            resources.ApplyResources(this.buttonTrustSettings, "buttonTrustSettings");
            this.buttonTrustSettings.Name = "buttonTrustSettings";
            this.buttonTrustSettings.Click += new EventHandler(this.buttonTrustSettings_Click);
            // 
            // buttonPrevPage
            // 
            resources.ApplyResources(this.buttonPrevPage, "buttonPrevPage");
            this.buttonPrevPage.Name = "buttonPrevPage";
            this.buttonPrevPage.UseVisualStyleBackColor = true;
            this.buttonPrevPage.Click += new EventHandler(this.buttonPrevPage_Click);
            // 
            // buttonNextPage
            // 
            resources.ApplyResources(this.buttonNextPage, "buttonNextPage");
            this.buttonNextPage.Name = "buttonNextPage";
            this.buttonNextPage.UseVisualStyleBackColor = true;
            this.buttonNextPage.Click += new EventHandler(this.buttonNextPage_Click);
            // 
            // chbxIncludeBadFiles
            // 
            resources.ApplyResources(this.chbxIncludeBadFiles, "chbxIncludeBadFiles");
            this.chbxIncludeBadFiles.Name = "chbxIncludeBadFiles";
            this.chbxIncludeBadFiles.UseVisualStyleBackColor = true;
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // TrustedFileListForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.chbxIncludeBadFiles);
            this.Controls.Add(this.buttonNextPage);
            this.Controls.Add(this.buttonPrevPage);
            this.Controls.Add(this.buttonTrustSettings);
            this.Controls.Add(this.chbxIncludeGoodFiles);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.DefaultSettingText);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Controls.Add(this.configurationName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = SystemColors.WindowText;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrustedFileListForm";
            this.ShowIcon = false;
            this.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)9;
            this.HelpButtonClicked += new CancelEventHandler(this.TrustedFileListForm_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(this.TrustedFileListForm_FormClosing);
            this.Load += new EventHandler(this.TrustedFileListForm_Load);
            this.HelpRequested += new HelpEventHandler(this.TrustedFileListForm_HelpRequested);
            this.Paint += new PaintEventHandler(this.TrustedFileListForm_Paint);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.configurationName, 0);
            this.Controls.SetChildIndex(this.labelIDTitle, 0);
            this.Controls.SetChildIndex(this.labelID, 0);
            this.Controls.SetChildIndex(this.checkBoxDefault, 0);
            this.Controls.SetChildIndex(this.DefaultSettingText, 0);
            this.Controls.SetChildIndex(this.labelPictureDefaultSetting, 0);
            this.Controls.SetChildIndex(this.labelStatus, 0);
            this.Controls.SetChildIndex(this.chbxIncludeGoodFiles, 0);
            this.Controls.SetChildIndex(this.buttonTrustSettings, 0);
            this.Controls.SetChildIndex(this.buttonPrevPage, 0);
            this.Controls.SetChildIndex(this.buttonNextPage, 0);
            this.Controls.SetChildIndex(this.chbxIncludeBadFiles, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
