/*
 * Edits one trusted file list behavior in a dialog. On load, the behavior's files are wrapped in
 * list-view TrustedFile objects and sorted, and one page is shown. Three lists share the state:
 * VisibleFiles holds files that match the current search, in display order; HiddenFiles holds
 * those that don't; Files is the current page slice and serves as the list view's data source.
 * Adding, importing and editing all end in InsertTrustedFile, which keeps those lists and the list
 * view in step. OK writes VisibleFiles and HiddenFiles plus the reputation settings back into the
 * behavior, saves it, and refreshes the parent nodes. Copying, moving and deleting from other
 * lists change those other behaviors and save them at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using CyviVia.ManagementSuite.Database;
using CYVIVIA.LDCrypto.Facade;
using Quamenia.ManagementSuite.Telemetry;
using System.Linq;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
    public partial class TrustedFileListForm : SaveableForm
    {
        /// <summary>
        /// The behavior being edited. It is stored by the constructor, read in Load, rewritten by
        /// buttonOK_Click, and returned as the same object by GetTrustedFileList.
        /// </summary>
        private PatchBiz.AgentBehaviors.TrustedFileList _trustedFileList;

        /// <summary>
        /// The label and combo are created in AddGroupByToSearchBar and placed on the search bar.
        /// </summary>
        private ToolStripLabel _labelGroupBy;
        /// <summary>
        /// A SelectedIndex of 0 or less means no grouping; both GroupTrustedFiles and
        /// AddFileToGroup return early in that case.
        /// </summary>
        private ToolStripComboBox _comboBoxGroupBy;

        /// <summary>
        /// Set only when the caller's node is a SettingsChildNode. After a save it is refreshed as
        /// well as TrustedFileListNode.NodeInstance, unless both are the same node.
        /// </summary>
        private SettingsChildNode _alternateParentNode;
        /// <summary>
        /// Created in Load from the list view, search bar and group-by combo; FormClosing uses it
        /// to save the column layout.
        /// </summary>
        private FakeTreeNode _fakeTreeNode;
        /// <summary>
        /// Zero-based index of the page of VisibleFiles being shown. Each new search sets it back
        /// to 0.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// When more files than this are selected, removing them from other lists first asks the
        /// user to confirm, with this count shown in the message.
        /// </summary>
        private const int MAX_FILE_COUNT = 50;

        /// <summary>
        /// The alternate parent is captured before InitializeComponent; a node of any other type,
        /// or null, leaves _alternateParentNode null.
        /// </summary>
        public TrustedFileListForm(TreeListNode alternateParentNode, PatchBiz.AgentBehaviors.TrustedFileList fileList)
        {
            if (alternateParentNode is SettingsChildNode)
            {
                _alternateParentNode = (SettingsChildNode)alternateParentNode;
            }
            // Must run before AddGroupByToSearchBar, which adds items to the searchBar that
            // InitializeComponent creates.
            InitializeComponent();

            NoResizeOnLoad = true;

            AddGroupByToSearchBar();

            // The list is only stored here; nothing reads it until Load, so it must be set before
            // the form is shown.
            _trustedFileList = fileList;
        }

        /// <summary>
        /// Builds the group-by combo and its label and adds both to the search bar; the combo has
        /// no items at this point and is later handed to the FakeTreeNode in Load.
        /// </summary>
        private void AddGroupByToSearchBar()
        {
            _comboBoxGroupBy = new ToolStripComboBox();
            _comboBoxGroupBy.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxGroupBy.Alignment = ToolStripItemAlignment.Right;
            _comboBoxGroupBy.Size = new System.Drawing.Size(160, 25);

            // Any change of grouping column regroups all items in the list view at once.
            _comboBoxGroupBy.SelectedIndexChanged += new EventHandler(groupingComboBox_SelectedIndexChanged);
            // Font and label font are copied from the search bar so the added items match the rest
            // of its strip.
            _comboBoxGroupBy.Font = searchBar.Font;
            _comboBoxGroupBy.FlatStyle = FlatStyle.System;

            searchBar.AddToolStripItem(_comboBoxGroupBy);

            _labelGroupBy = new ToolStripLabel(PatchResources.GetString("SearchBar.GroupBy"));
            _labelGroupBy.Alignment = ToolStripItemAlignment.Right;
            _labelGroupBy.Font = searchBar.Font;

            searchBar.AddToolStripItem(_labelGroupBy);

        }

        /// <summary>
        /// Callers read this after the dialog closes; after a successful OK it holds the edited
        /// files and attribute values.
        /// </summary>
        public PatchBiz.AgentBehaviors.TrustedFileList GetTrustedFileList()
        {
            return _trustedFileList;
        }

        /// <summary>
        /// Load order matters: columns must exist before FakeTreeNode and LoadTrustedFiles, because
        /// sorting reads Columns[SortColumn].Fields[0].
        /// </summary>
        private void TrustedFileListForm_Load(object sender, EventArgs e)
        {
            configurationName.AgentBehavior = _trustedFileList;

            // Supplies the reputation icons shown on each row.
            trustedFiles.SmallImageList = TrustedFile.GetReputationImageList();

            // Without edit rights only adding and importing are disabled here; edit and delete are
            // enabled per selection in trustedFiles_SelectedIndexChanged.
            if (!_trustedFileList.UserHasEditRight())
            {
                buttonAdd.Enabled = false;
                buttonImport2.Enabled = false;
            }
            
            // A missing flag reads as false, so lists saved without these keys start with both
            // reputation options off.
            chbxIncludeGoodFiles.Checked = _trustedFileList.GetBool("IncludeReputationGoodFiles", false);
            chbxIncludeBadFiles.Checked = _trustedFileList.GetBool("IncludeReputationBadFiles", false);

            long long_defaultRights;
            // buttonOK_Click stores the rights as an integer string, and that string is parsed
            // back here.
            string string_defaultRights = _trustedFileList.GetValue("defaultRights");

            // defaultTrustSettings is a template TrustedFile that is never put in the list; it
            // carries the rights, description and lock flag used for good-reputation files.
            defaultTrustSettings.FileName = PatchResources2.Filename_GoodReputationFiles;
            // A missing or non-numeric value falls back to a fixed default rights value; for
            // example "abc" fails TryParse and takes the fallback, while "12" becomes
            // (FileRights)12.
            if (String.IsNullOrEmpty(string_defaultRights) || !Int64.TryParse(string_defaultRights, out long_defaultRights))
            {
                defaultTrustSettings._data.Rights = (FileRights)283344L;
            
            }
            else
            {
                defaultTrustSettings._data.Rights = (FileRights)long_defaultRights;
            }
            defaultTrustSettings.Description = _trustedFileList.GetValue("defaultDescription");
            defaultTrustSettings.LockFileRights = _trustedFileList.GetBool("defaultLockFileRights");

            TrustedFile.AddColumns(trustedFiles.Columns, true);

            // The combo passed here is the same one AddGroupByToSearchBar created, so both share
            // the grouping selection.
            _fakeTreeNode = new FakeTreeNode("ImportTrustedFilesForm", trustedFiles, searchBar, _comboBoxGroupBy);

            LoadTrustedFiles();

            // For the default list the checkbox is checked and hidden, and the picture and text
            // labels are shown instead; buttonOK_Click therefore keeps Default true.
            if (_trustedFileList.Default)
            {
                checkBoxDefault.Checked = true;
                checkBoxDefault.Visible = false;
                labelPictureDefaultSetting.Visible = true;
                DefaultSettingText.Visible = true;

            }
            else
            {
                checkBoxDefault.Checked = false;
                checkBoxDefault.Visible = true;
                labelPictureDefaultSetting.Visible = false;
                DefaultSettingText.Visible = false;
            }
            // IDs above 0 belong to saved lists; buttonOK_Click treats an ID of -1 as a new list,
            // and no GUID is shown for one.
            if (_trustedFileList.ID > 0)
            {
                labelID.Text = _trustedFileList.Guid;
            }
            // Forced because the list view does not have focus yet, and UpdateStatus(false) would
            // skip the update.
            UpdateStatus(true);
           
            // Records that this settings dialog was opened, along with the list's name.
            Telemetry.TrackEvent(
               Telemetry.Component.PatchManagement,
               Telemetry.Functionality.SecurityPolicies,
               Telemetry.FunctionalityAction.ApplicationFileLists,
               new Dictionary<string, string>
               {
                           {"Application File Lists Settings Name", _trustedFileList.Name }
                                                          ,
                           {"Application File Lists",Telemetry.FunctionalityAction.ApplicationFileLists.ToString() }
               });
        }

        /// <summary>
        /// Appends to VisibleFiles rather than replacing it; Load is its only caller, and it runs
        /// while the list is still empty.
        /// </summary>
        private void LoadTrustedFiles()
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            List<PatchBiz.AgentBehaviors.TrustedFile> files = _trustedFileList.GetFileList();

            for(int i = 0; i < files.Count; i++)
            {
                // Each business-layer file is wrapped in a list-view TrustedFile; these wrappers
                // are what buttonOK_Click later unwraps through _data.
                VisibleFiles.Add(new TrustedFile(files[i]));               
            }

            // Orders VisibleFiles by the list view's current sort column and direction; it also
            // sets the data source, and the lines below repeat that step.
            TrustedFilesSort(trustedFiles.SortColumn, trustedFiles.SortAscending);

            // The page slice: with PageNumber 5000 and currentPage 0 this takes items 0 to 4999;
            // page 1 would take 5000 to 9999.
            Files = VisibleFiles.Skip(PageNumber * currentPage)
                                  .Take(PageNumber)
                                  .ToList();

            trustedFiles.DataSource = Files;
            trustedFiles.SelectFirstListItem();
            // Applies whatever grouping the combo currently selects to the rows just bound.
            GroupTrustedFiles();

            UpdateNavButtons();

            Cursor.Current = currentCursor;
        }

        /// <summary>
        /// Shared by the F1 key and the title-bar help button; the toolbar help button calls the
        /// same help ID directly.
        /// </summary>
        private void Help()
        {
            HelpApi.Help.ShowHelp(HelpIDs.BehaviorTrustedFileListSettings);
        }

        private void TrustedFileListForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help();
            // Marks the request handled so it is not passed on to the parent control.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Saves without closing. DialogResult is preset to OK so that any failure path in
        /// buttonOK_Click, which sets None, can be detected; it is then reset to None so the form
        /// stays open.
        /// </summary>
        public bool Save()
        {
            DialogResult = DialogResult.OK;
            buttonOK_Click(null, null);
            if (DialogResult == DialogResult.None)
            {
                return false;
            }
            DialogResult = DialogResult.None;
            return true;
        }

        /// <summary>
        /// OK button handler. Its button has DialogResult OK, so setting DialogResult to None is
        /// what keeps the modal form open after a failed validation or save.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string sError = string.Empty;
            // Validate the name
            if (!configurationName.ValidateName(out sError))
            {
                DialogResult = DialogResult.None;
                return;
            }

            Cursor currentCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // Captured before saving, because the save may assign a real ID; Refresh receives
            // whether this was a new list.
            bool doingAdd = (_trustedFileList.ID == -1);

            // Save this node's data into the behavior
            _trustedFileList.ClearFiles();
            // Hidden files are added too, so files filtered out by the current search are still
            // saved. Files is a slice of VisibleFiles and is not added separately.
            foreach (TrustedFile file in VisibleFiles)
            {
                _trustedFileList.AddFile(file._data);
            }
            foreach (TrustedFile file in HiddenFiles)
            {
                _trustedFileList.AddFile(file._data);
            }
            _trustedFileList.Default = checkBoxDefault.Checked;

            // Add attribute values to the one (and only one) "details node" in the behavior:
            _trustedFileList.values.Clear();
            _trustedFileList.AddPair("IncludeReputationGoodFiles", chbxIncludeGoodFiles.Checked);
            // The default-rights keys are written only when good-reputation files are included.
            if (chbxIncludeGoodFiles.Checked)
            {
                // defaultRights are in a raw numeric format (integer)
                _trustedFileList.AddPair("defaultRights", ((Int64)defaultTrustSettings._data.Rights).ToString());
                _trustedFileList.AddPair("defaultDescription", defaultTrustSettings.Description);

                _trustedFileList.AddPair("defaultDescription", defaultTrustSettings.Description);
                _trustedFileList.AddPair("defaultLockFileRights", defaultTrustSettings.LockFileRights);

            }
            // Bad-reputation files always get fixed values: rights 0 and no lock.
            _trustedFileList.AddPair("IncludeReputationBadFiles", chbxIncludeBadFiles.Checked);
            if (chbxIncludeBadFiles.Checked)
            {
                // defaultRights are in a raw numeric format (integer)
                _trustedFileList.AddPair("defaultBadFileRights",0);

                _trustedFileList.AddPair("defaultBadFileLockFileRights", false);

            }

            // The nodes are refreshed whether or not the save succeeded; only the message and the
            // DialogResult depend on bSaveOk.
            bool bSaveOk = _trustedFileList.SaveFromUI();

            TrustedFileListNode parentNode = TrustedFileListNode.NodeInstance;
            if (parentNode != null)
            {
                parentNode.Refresh(doingAdd, _trustedFileList);
            }
            // Skipped when the alternate node is the same object as the global node, so that node
            // is not refreshed twice.
            if (_alternateParentNode != null && _alternateParentNode != parentNode)
            {
                _alternateParentNode.Refresh(doingAdd, _trustedFileList);
            }

            Cursor.Current = currentCursor;

            // On failure the user sees the behavior's LastErrorMessage, and the dialog stays open.
            if (bSaveOk == false)
            {
                StyledMessageBox.Show(
                    string.Format(
                        PatchResources.GetString("MessageText.BehaviorSaveFailed"),
                        PatchResources.GetString("TrustedFileList.SettingsNodeName"),
                        _trustedFileList.LastErrorMessage),
                    PatchResources.GetString("AgentSettings.Title"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Double-clicking a row opens the same edit flow as the Edit toolbar button, for the whole
        /// selection.
        /// </summary>
        private void trustedFiles_DoubleClick(object sender, EventArgs e)
        {
            buttonEditFile_Click(sender, e);
        }

        /// <summary>
        /// Insert opens the browse-to-add dialog and Delete runs the confirmed delete; Handled
        /// stops the list view from also processing the key.
        /// </summary>
        private void trustedFiles_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                subMenuAddByBrowse_Click(null, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                buttonDeleteFile_Click(null, null);
            }
        }

        /// <summary>
        /// Button rules: Edit needs edit rights, a selection, and no wildcard file mixed with other
        /// files; View needs exactly one file; Override needs a separate user right. For example,
        /// two files with one wildcard among them disable Edit but still allow Delete.
        /// </summary>
        private void trustedFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            int itemCount = trustedFiles.SelectedItems.Count;

            bool canEditBehavior = _trustedFileList.UserHasEditRight();
            buttonEdit.Enabled = canEditBehavior && (itemCount > 0) && !WildcardFileSelectedWithOthers();
            buttonDelete.Enabled = canEditBehavior && (itemCount > 0);
            buttonMoveCopyToList.Enabled = (itemCount > 0);
            buttonDeleteFromList.Enabled = (itemCount > 0);
            buttonViewList.Enabled = (itemCount == 1);
            buttonOverrideReputaion.Enabled = ResolutionFactory.CheckRights(DALSALORRights.PatchOverrideFileReputation) && (itemCount > 0);
            // Not forced, so the status text changes only while the list view has focus.
            UpdateStatus(false);
        }

        /// <summary>
        /// Gathers the selection and passes it to AddOrEditTrustedFiles; the first entry of the
        /// list matters, because its name goes into the dialog title and its settings seed a
        /// multi-file edit.
        /// </summary>
        private void buttonEditFile_Click(object sender, EventArgs e)
        {
            List<TrustedFile> selectedTrustedFiles = new List<TrustedFile>();
            foreach (WinConsoleListViewItem fileItem in trustedFiles.SelectedItems)
            {
                selectedTrustedFiles.Add(fileItem.TreeNode as TrustedFile);
            }
            // if there is more than one item selected and focused one is selected, put focused in front
            if (trustedFiles.SelectedItems.Count > 1 && trustedFiles.FocusedItem != null && trustedFiles.FocusedItem.Selected)
            {
                // The focused file is moved to the front so that it is the one whose settings and
                // name the dialog shows.
                var focusedItem = trustedFiles.FocusedItem.TreeNode as TrustedFile;
                selectedTrustedFiles.Remove(focusedItem);
                selectedTrustedFiles.Insert(0, focusedItem);
            }

            if (selectedTrustedFiles.Count > 0)
            {
                // For a single file the format string gets that file's name; for several files it
                // gets the first, which is the focused one when it is selected.
                AddOrEditTrustedFiles(String.Format(PatchResources.GetString("Selected_files"), selectedTrustedFiles[0].FileName), selectedTrustedFiles);
            }
        }

        /// <summary>
        /// Builds a TrustedFile from a file on disk by hashing one read stream three times. Any
        /// exception, such as a missing or locked file, is logged and null is returned; callers
        /// skip null.
        /// </summary>
        public static TrustedFile CreateNewTrustedFile(string path, int agentBehaviorID)
        {
            TrustedFile newFile = new TrustedFile();
            try
            {
                FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                newFile._data.Details.MD5Array = LDMD5.GetHash(fileStream);
                // Each hash reads the stream to its end, so it is rewound before the next hash.
                fileStream.Seek(0, SeekOrigin.Begin);
                newFile._data.Details.SHA1Hash = SecurityConfiguration.BinToHex(SHA1.Create().ComputeHash(fileStream));
                fileStream.Seek(0, SeekOrigin.Begin);
                newFile._data.Details.SHA256Hash = SecurityConfiguration.BinToHex(LDSHA256.GetHash(fileStream));
                fileStream.Close();
                newFile.FileName = Path.GetFileName(path);
                FileInfo fileInfo = new FileInfo(path);
                // Callers use this length to reject zero-byte files.
                newFile.FileSize = fileInfo.Length;
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path);
                newFile.Version = versionInfo.FileVersion;
                newFile.CompanyName = versionInfo.CompanyName;
                newFile.ProductName = versionInfo.ProductName;
                newFile.AgentBehaviorID = agentBehaviorID;
                newFile.TrustDate = DateTime.Now;
                // Gives the new file the standard starting rights before it is shown for editing.
                newFile.AddDefaultRights();

                return newFile;
            }
            catch (Exception exp)
            {
                RollingLog.Log("TrustedFileListForm.subMenuAddByBrowse_Click: " + exp);
                return null;
            }
        }

        /// <summary>
        /// Multi-select browse. Each chosen file is hashed with a cancelable progress display; the
        /// files that pass are then edited together and inserted.
        /// </summary>
        private void subMenuAddByBrowse_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog newFile = new System.Windows.Forms.OpenFileDialog();
            newFile.Title = PatchResources.GetString("TrustedFile.AddFileBrowseDialogTitle");
            newFile.Filter = PatchResources.GetString("OpenDialog.AllFilesFltr");
            newFile.ShowReadOnly = true;
            newFile.Multiselect = true;
            if (newFile.ShowDialog() == DialogResult.OK)
            {
                List<TrustedFile> newFiles = new List<TrustedFile>();
                int numFiles = newFile.FileNames.Length;
                int i = 0;
                foreach (string path in newFile.FileNames)
                {
                    // Cancelling returns at once, and every file hashed so far is discarded
                    // without being added.
                    if (!ProgressWithCancel.Update(++i, numFiles))
                    {
                        return;
                    }
                    TrustedFile t = CreateNewTrustedFile(path, _trustedFileList.ID);
                    // A null result means hashing failed and was already logged; that file is
                    // skipped without a message.
                    if (t != null)
                    {
                        // We don't allow 0 byte files as trusted files
                        if (t.FileSize == 0)
                        {
                            // A message is shown for each empty file, and the other files carry
                            // on.
                            StyledMessageBox.Show(
                                PatchResources.GetString("Hips.BlankFile"),
                                PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            newFiles.Add(t);
                        }
                    }
                }
                ProgressWithCancel.Done();

                // The edit dialog opens only if at least one file survived hashing and the size
                // check.
                if (newFiles.Count>0)
                {
                    AddOrEditTrustedFiles(PatchResources.GetString("Added_files"), newFiles);
                }
            }
        }

        /// <summary>
        /// Adds the file at the end of both VisibleFiles and the current page, whatever the page's
        /// size, then shows it, selects it and puts it in its group.
        /// </summary>
        private WinConsoleListViewItem InsertTrustedFile(TrustedFile file, bool selectOnlyThisItem)
        {
            VisibleFiles.Add(file);
            Files.Add(file);
            WinConsoleListViewItem item = trustedFiles.AddItem(file, false);
            trustedFiles.SelectItem(file, selectOnlyThisItem);
            AddFileToGroup(item);
            return item;
        }

        /// <summary>
        /// Removes the file from the list view, the page and VisibleFiles. HiddenFiles is
        /// untouched; callers pass files taken from the list view, and those are visible.
        /// </summary>
        private void RemoveTrustedFile(TrustedFile file)
        {
            trustedFiles.RemoveItem(file);
            Files.Remove(file);
            VisibleFiles.Remove(file);
        }

        private void DeleteSelectedFiles()
        {
            // SelectedTrustedFiles builds a new collection, so removing list-view items during
            // this loop does not change the collection being enumerated.
            foreach (TrustedFile file in SelectedTrustedFiles)
            {
                RemoveTrustedFile(file);
            }
        }
        
        /// <summary>
        /// Removes the selection after a Yes/No prompt; nothing is saved until OK.
        /// </summary>
        private void buttonDeleteFile_Click(object sender, EventArgs e)
        {
            if (trustedFiles.SelectedItems.Count == 0)
            {
                return;
            }

            if (DialogResult.No == StyledMessageBox.Show(
                    PatchResources.GetString("Hips.DeleteTrustedFiles"),
                    PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1))
            {
                return;
            }

            DeleteSelectedFiles();
            
        }

        /// <summary>
        /// Puts one row into the group matching its value in the group-by column, creating the
        /// group if none exists. Header matching ignores case.
        /// </summary>
        private void AddFileToGroup(ListViewItem file)
        {
            ListViewGroup group = null;

            // Cleared first, so a row ends up with no group when grouping is off.
            file.Group = null;

            if (_comboBoxGroupBy.SelectedIndex <= 0)
            {
                return;
            }

            // The combo items are column headers; Index selects Text for column 0, or the matching
            // subitem otherwise.
            int groupColumn = ((WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem).Index;
            string groupString = "";
            if (groupColumn == 0)
            {
                groupString = file.Text;
            }
            else
            {
                groupString = file.SubItems[groupColumn].Text;
            }

            DateTime time;
            // Values that parse as dates are reduced to the short date, so two trust times on the
            // same day fall into one group.
            if (DateTime.TryParse(groupString, out time))
            {
                groupString = time.ToShortDateString();
            }
            foreach (ListViewGroup g in trustedFiles.Groups)
            {
                if (g.Header.ToLower() == groupString.ToLower())
                {
                    file.Group = g;
                    break;
                }
            }

            if (file.Group == null)
            {
                group = new ListViewGroup(groupString);
                trustedFiles.Groups.Add(group);
                file.Group = group;
            }
        }

        private void groupingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            GroupTrustedFiles();
        }

        /// <summary>
        /// Rebuilds every group from scratch. When grouping, it sorts on the group column first,
        /// unless the list view is already sorted on it.
        /// </summary>
        private void GroupTrustedFiles()
        {
            trustedFiles.Groups.Clear();

            if (_comboBoxGroupBy.SelectedIndex <= 0)
            {
                return;
            }

            // When grouping, sort on the active "group by":
            if (trustedFiles.Columns[trustedFiles.SortColumn] != (WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem)
            {
                // Changes the list view's own sort column; this sorts only the rows on the current
                // page, not VisibleFiles.
                trustedFiles.SortColumn = ((WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem).Index;
                trustedFiles.Sort();
            }

            foreach (ListViewItem file in trustedFiles.Items)
            {
                AddFileToGroup(file);
            }
        }


        /// <summary>
        /// Copies or moves the selection into other lists chosen in TrustedFilesMoveForm. This
        /// list's Guid is passed only when the user may edit it, and null otherwise.
        /// </summary>
        private void buttonMove_Click(object sender, EventArgs e)
        {
            TrustedFilesMoveForm newForm = new TrustedFilesMoveForm(_trustedFileList.UserHasEditRight() ? _trustedFileList.Guid : null);

            DialogResult result = newForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                Cursor currentCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                
                // Each target gets a fresh copy of every selected file and is saved right away,
                // independent of this dialog's OK or Cancel.
                foreach (PatchBiz.AgentBehaviors.TrustedFileList behavior in newForm.TrustedFileListTargets)
                {
                    foreach (TrustedFile file in SelectedTrustedFiles)
                    {
                        TrustedFile newFile = new TrustedFile();
                        newFile.CopySettingsFrom(file);
                        newFile.CopyDetailsFrom(file);
                        // newForm.ReplaceMethod decides how the target handles a file it already
                        // has.
                        behavior.Add(newFile._data, newForm.ReplaceMethod);
                    }
                    behavior.Save();
                }
                // A move removes the selection from this list only in memory; the removal is saved
                // when this dialog's OK is pressed.
                if (!newForm.CopyOnly)
                {
                    DeleteSelectedFiles();
                }
                else // We know that our list wasn't changed; but the targets were; so we need to update the 'num referencing behaviors' for our selections:
                {
                    UpdateReferencedTrustedFileListCounts(trustedFiles);
                }
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Case-insensitive substring match. A column index of -1 searches every field listed here;
        /// otherwise only the field bound to that column is checked, and a column whose field is
        /// not listed never matches.
        /// </summary>
        private bool IsMatch(TrustedFile tf, int searchColumnIndex, string searchText)
        {
            // Only the text's case changes here; any '*' left in the search text is matched
            // literally.
            string upper_search = searchText.ToUpper();

            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "FileName"))
            {
                if (tf.FileName != null && tf.FileName.ToUpper().Contains(upper_search))
                    return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "Trusted"))
            {
                if (tf.Trusted != null && tf.Trusted.ToUpper().Contains(upper_search))
                    return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "CyviViaTrusted"))
            {
                if (tf.CyviViaTrusted != null && tf.CyviViaTrusted.ToUpper().Contains(upper_search))
                        return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "NumComputers"))
            {
                // Numbers are matched as text, so a NumComputers of 12 matches the search "1".
                if (tf.NumComputers.ToString().Contains(upper_search))
                    return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "NumTrustLists"))
            {
                if (tf.NumTrustLists.ToString().Contains(upper_search))
                    return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "TrustDate"))
            {
                if (tf.TrustDate != null)
                {
                    // Dates are compared using the current culture's default date-time string.
                    if (tf.TrustDate.Value.ToString().ToUpper().Contains(upper_search))
                        return true;
                }
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "Version"))
            {
                if (tf.Version != null && tf.Version.ToUpper().Contains(upper_search))
                        return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "CompanyName"))
            {
                if (tf.CompanyName != null && tf.CompanyName.ToUpper().Contains(upper_search))
                        return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "ProductName"))
            {
                if (tf.ProductName != null && tf.ProductName.ToUpper().Contains(upper_search))
                        return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "MD5Hash"))
            {
                if (tf.MD5Hash != null && tf.MD5Hash.ToUpper().Contains(upper_search))
                        return true;
            }
            if (searchColumnIndex == -1 || (trustedFiles.Columns[searchColumnIndex].Fields[0] == "SHA1Hash"))
            {
                if (tf.SHA1Hash != null && tf.SHA1Hash.ToUpper().Contains(upper_search))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Moves files between VisibleFiles and HiddenFiles to match the search, then shows page 0.
        /// For example, with Visible [a,b,c], Hidden [d] and a search matching b and d, the result
        /// is Visible [b,d] and Hidden [c,a].
        /// </summary>
        private void searchBar_Search(object sender, SearchEventArgs e)
        {
            //If there is no search text entered, add the trustedFiles from the Hidden list to the Visible list and display all results
            if (e.SearchText.Replace('*', ' ').Trim().Length == 0)
            {
                // Empty text, or text made only of '*' and spaces, brings every hidden file back;
                // they are appended to the end without re-sorting.
                VisibleFiles.AddRange(HiddenFiles);
                HiddenFiles.Clear();
            }
            else //Otherwise, move everything that does not match the search criteria to the Hidden List
            {
                List<TrustedFile> removedFiles = new List<TrustedFile>();
                int count = VisibleFiles.Count;
                // Iterates backwards so that removing an entry does not shift the ones not yet
                // checked.
                for (int i = count - 1; i >= 0; i--)
                {
                    TrustedFile tf = VisibleFiles[i];
                    if (!IsMatch(tf, e.SearchColumnIndex, e.SearchText))
                    {
                        removedFiles.Add(tf);
                        VisibleFiles.Remove(tf);
                    }
                }

                //Add every object in the hidden list that is a match to our search criteria to the visible list
                count = HiddenFiles.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    TrustedFile tf = HiddenFiles[i];
                    if (IsMatch(tf, e.SearchColumnIndex, e.SearchText))
                    {
                        VisibleFiles.Add(tf);
                        HiddenFiles.Remove(tf);
                    }
                }

                // Newly removed files join HiddenFiles only after the hidden scan, so they are not
                // tested a second time.
                HiddenFiles.AddRange(removedFiles);
            }

            //Load Table with files on page 1 of Visible Files
            currentPage = 0;
            Files = VisibleFiles.Skip(PageNumber * currentPage)
                                .Take(PageNumber)
                                .ToList();

            trustedFiles.DataSource = Files;

            UpdateNavButtons();
        }

        /// <summary>
        /// Draws a two-tone border by hand: light lines on the top and left edges, dark lines on
        /// the bottom and right. It clears with panel1's back color whichever panel is passed.
        /// </summary>
        private void PaintPanelBorders(Panel panel, Color TopLeft, Color BottomRight)
        {
            // Based upon: http://support.microsoft.com/kb/319926
            Graphics g = panel.CreateGraphics();
            Rectangle rect = panel.ClientRectangle;

            Point p1 = new Point(rect.Left, rect.Top);
            // ClientRectangle's Right and Bottom lie one pixel past the last drawable pixel, hence
            // the minus one.
            Point p2 = new Point(rect.Right - 1, rect.Top);
            Point p3 = new Point(rect.Left, rect.Bottom - 1);
            Point p4 = new Point(rect.Right - 1, rect.Bottom - 1);


            Pen drawPen = new Pen(TopLeft);
            Pen drawPenDark = new Pen(BottomRight);

            g.Clear(panel1.BackColor);
            g.DrawLine(drawPen, p1, p2);
            g.DrawLine(drawPen, p1, p3);
            g.DrawLine(drawPenDark, p2, p4);
            g.DrawLine(drawPenDark, p3, p4);
            drawPen.Dispose();
            drawPenDark.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Redrawn on every paint of the form, since drawing through CreateGraphics is not kept
        /// between paints.
        /// </summary>
        private void TrustedFileListForm_Paint(object sender, PaintEventArgs e)
        {
            PaintPanelBorders(panel1, Color.White, Color.DarkGray);
        }

        /// <summary>
        /// The counts come from the list view, so the total is the current page's row count, not
        /// VisibleFiles plus HiddenFiles.
        /// </summary>
        private void UpdateStatus(bool force)
        {
            if (trustedFiles.Focused || force)
            {
                labelStatus.Text = String.Format(PatchResources.GetString("StatusBar.ItemsSelected"),
                                                 trustedFiles.SelectedItems.Count, trustedFiles.Items.Count);
            }
        }

        private void trustedFiles_Enter(object sender, EventArgs e)
        {
            UpdateStatus(true);
        }

        /// <summary>
        /// Opens the right edit dialog for new or existing files and then inserts the result.
        /// Wildcard files, those with no MD5 and no SHA1 hash, go through BlockedFileForm one at a
        /// time; other files share one TrustedFileForm.
        /// </summary>
        private void AddOrEditTrustedFiles(string filenameIfMoreThanOne, List<TrustedFile> files)
        {
            bool anyWildcards = files.Any(f => IsWildcardFile(f));
            if (anyWildcards)
            {
                // Several wildcard files at once are refused, and nothing is changed.
                if (files.Count > 1)
                {
                    // API supports, but it could be confusing:
                    StyledMessageBox.Show(PatchResources.GetString("MessageText.CantMultipleWildcardFiles"),
                        PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                BlockedFileForm newForm = new BlockedFileForm(files[0]);

                if (newForm.ShowDialog() == DialogResult.OK)
                {
                    // The file being edited is left out of the duplicate check, so keeping its own
                    // name is allowed.
                    if (WildcardFileNamesDuplicate(newForm.File.FileName, files[0]))
                    {
                        // API supports, but it could be confusing:
                        StyledMessageBox.Show(PatchResources.GetString("DenyFileForm.DuplicateTitle"),
                            PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // The old entry is removed first, so the insert below does not find it as an
                    // existing match.
                    RemoveTrustedFile(files[0]);
                    InsertTrustedFile(new List<TrustedFile> { newForm.File } ); // replace it
                }
            }
            else
            {
                TrustedFile dummyFile = null;
                // A single file is edited directly in the dialog; for several files a placeholder
                // carries the shared settings.
                if (files.Count == 1)
                {
                    dummyFile = files[0];
                }
                else
                {
                    // The placeholder's name is the caption text, for example "Added_files", and
                    // its size and hashes are blank, since it stands for several files; its
                    // settings start from the first file.
                    dummyFile = new TrustedFile();
                    dummyFile.FileName = filenameIfMoreThanOne;
                    dummyFile.FileSize = 0;
                    dummyFile.MD5Hash = "";
                    dummyFile.SHA1Hash = "";
                    dummyFile.SHA256Hash = "";
                    dummyFile.CopySettingsFrom(files[0]); // Give it some defaults
                }
                TrustedFileForm newForm = new TrustedFileForm(dummyFile, files.Count > 1);

                if (newForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // Once OK is pressed the shared settings are copied to every file; with a single
                // file the placeholder is that file, so it copies onto itself.
                files.ForEach(f => f.CopySettingsFrom(dummyFile));
                // Edited files are already in the list under the same objects, so
                // InsertTrustedFile replaces them without asking and moves them to the end.
                InsertTrustedFile(files);
            }
        }

        /// <summary>
        /// True when another wildcard entry among the current page's rows has the same name,
        /// ignoring case; oldFile itself does not count.
        /// </summary>
        private bool WildcardFileNamesDuplicate(string newName, TrustedFile oldFile)
        {
            newName = newName.ToLower();

            foreach (WinConsoleListViewItem item in trustedFiles.Items)
            {
                TrustedFile existing = item.TreeNode as TrustedFile;

                if (IsWildcardFile(existing) && existing.FileName.ToLower() == newName && existing != oldFile)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Add new (unique) files to the list, replacing any duplicate file names (that don't allow override).
        /// Selects (highlights) new file(s).
        /// </summary>
        private void InsertTrustedFile(List<TrustedFile> files)
        {
            // Find any existing file names:
            Dictionary<Int32, TrustedFile> existingFiles = new Dictionary<Int32, TrustedFile>();
            // Indexes the current rows by FileInfoID and clears their selection and focus, so only
            // the newly inserted files end up selected.
            foreach (WinConsoleListViewItem item in trustedFiles.Items)
            {
                TrustedFile file = item.TreeNode as TrustedFile;

                item.Selected = false;
                item.Focused = false;

                existingFiles[(int)file.FileInfoID] = file;
            }

            bool selectedFile = false;

            // Once the user picks "for all", this answer is reused for every later conflict
            // without asking again.
            DialogResult keepOrReplaceResult = DialogResult.None;
            bool didKeepOrReplaceForAll = false;
            int count = files.Count;
            int i = 0;
            // Updates and column sorting are paused so the list does not redraw or re-sort after
            // each insert.
            trustedFiles.BeginUpdate();
            trustedFiles.ColumnSorting = false;
            foreach (TrustedFile newFile in files)
            {
                // A cancel stops the loop; files inserted before it stay in the list.
                if (!ProgressWithCancel.Update(++i, count))
                {
                    break;
                }

                // See if an existing "file" is already in the list:
                TrustedFile existingFile;
                if (existingFiles.TryGetValue((int)newFile.FileInfoID, out existingFile))
                {
                    // The same object means an edit of an existing row, which is replaced without
                    // asking.
                    if (existingFile != newFile)
                    {
                        if (!didKeepOrReplaceForAll)
                        {
                            keepOrReplaceResult = ReplaceOrKeepFileForm.Go(existingFile, newFile, out didKeepOrReplaceForAll);
                        }
                        // Cancel stops all remaining files, Ignore keeps the existing entry and
                        // skips this new one, and any other answer replaces the existing entry.
                        if (keepOrReplaceResult == DialogResult.Cancel)
                        {
                            break;
                        }
                        else if (keepOrReplaceResult == DialogResult.Ignore)
                        {
                            continue;
                        }
                        // else Save
                    }
                    RemoveTrustedFile(existingFile);
                }

                // Only the first inserted file is passed true for selectOnlyThisItem and scrolled
                // into view; later files are passed false.
                WinConsoleListViewItem newItem = InsertTrustedFile(newFile, !selectedFile);
                if (!selectedFile)
                {
                    // Make sure it is seen
                    trustedFiles.EnsureVisible(newItem.Index);
                    selectedFile = true;
                }
            }
            // Sorting is turned back on before the progress display closes and the update ends.
            trustedFiles.ColumnSorting = true;
            UpdateStatus(true);
            ProgressWithCancel.Done();
            trustedFiles.EndUpdate();
            // when the progress bar disappears, it steals focus from list.
            trustedFiles.Focus();
        }

        /// <summary>
        /// Import from an application list. Override-trust changes made in the importer are copied
        /// back even on cancel; on OK the selected files get default rights and go through the edit
        /// dialog.
        /// </summary>
        private void subMenuImportAppList_Click(object sender, EventArgs e)
        {
            List<TrustedFile> newFiles = new List<TrustedFile>();

            using (ImportTrustedFilesForm newForm = new ImportTrustedFilesForm(SelectMode.Import))
            {
                DialogResult dlgRslt = newForm.ShowDialog();

                // Even if canceled, sync up changes to the 'Always Trust' check mark based on changes made in the importer dialog, since that influences the Bad warning in the override screen.
                SynchronizeOverrideTrustValues(newForm.trustedFiles.Items);

                if (dlgRslt == DialogResult.OK)
                {
                    // Only the rows selected in the importer are taken, not every row it shows.
                    foreach (WinConsoleListViewItem fileItem in newForm.trustedFiles.SelectedItems)
                    {
                        TrustedFile file = fileItem.TreeNode as TrustedFile;
                        file.AddDefaultRights();
                        newFiles.Add(file);
                    }
                }
                newForm.Dispose();
            }                
            
            if (newFiles.Count > 0)
            {
                AddOrEditTrustedFiles(PatchResources.GetString("Imported_files"), newFiles);
            }
            
        }

        /// <summary>
        /// Overload that takes the TrustedFile behind each list-view item and passes the list to
        /// the List-based overload.
        /// </summary>
        private void SynchronizeOverrideTrustValues(ListView.ListViewItemCollection sourceList)
        {
            List<TrustedFile> sourceFiles = new List<TrustedFile>();
            foreach (WinConsoleListViewItem item in sourceList)
            {
                sourceFiles.Add(item.TreeNode as TrustedFile);
            }

            SynchronizeOverrideTrustValues(sourceFiles);
        }

        /// <summary>
        /// API helper: other lists may have files that match our visible list, and in some cases, we need to update the visible list to match other import list selections because they are not their own lists
        /// and do not provide <see cref="TrustedFileListForm.buttonOK_Click(object, EventArgs)"/> logic to write to the main (visible) list.
        /// </summary>
        private void SynchronizeOverrideTrustValues(List<TrustedFile> sourceList)
        {
            // Matching uses FileInfoID against the rows of the current page only; files on other
            // pages or in HiddenFiles are not updated.
            Dictionary<int, TrustedFile> visibleFileLookup = new Dictionary<int, TrustedFile>();
            foreach (WinConsoleListViewItem item in trustedFiles.Items)
            {
                var file = item.TreeNode as TrustedFile;
                visibleFileLookup[(int)file.FileInfoID] = file;
            }

            foreach (var source in sourceList)
            {
                TrustedFile candidate;
                if (visibleFileLookup.TryGetValue((int)source.FileInfoID, out candidate))
                {
                    // Only rows whose override value actually differs are changed and redrawn.
                    if (candidate.OverrideTrustValue != source.OverrideTrustValue)
                    {
                        candidate.OverrideTrustValue = source.OverrideTrustValue;
                        trustedFiles.UpdateItem(candidate);
                    }
                }
            }
        }

        private void TrustedFileListForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            Help();
        }

        /// <summary>
        /// The trust-settings button is enabled only when good-reputation files are included,
        /// because only then are its defaults saved.
        /// </summary>
        private void chbxIncludeGoodFiles_CheckedChanged(object sender, EventArgs e)
        {
            buttonTrustSettings.Enabled = chbxIncludeGoodFiles.Checked;
        }

        /// <summary>
        /// Edits the template defaultTrustSettings in place in multi-file mode; the dialog result
        /// is ignored, and the values are written by buttonOK_Click.
        /// </summary>
        private void buttonTrustSettings_Click(object sender, EventArgs e)
        {
            using (TrustedFileForm newForm = new TrustedFileForm(defaultTrustSettings, true))
            {
                newForm.ShowDialog();
            }
        }

        /// <summary>
        /// Saves column layout through the FakeTreeNode created in Load.
        /// </summary>
        private void TrustedFileListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _fakeTreeNode.SaveColumns();
        }

        /// <summary>
        /// Removes the selection from other chosen lists and then refreshes the trust-list counts
        /// of the selected rows; this list's own files are not changed.
        /// </summary>
        private void buttonDeleteFromList_Click(object sender, EventArgs e)
        {
            if (SelectedTrustedFiles.Count > MAX_FILE_COUNT && DialogResult.Yes != StyledMessageBox.Show(
                    string.Format(PatchResources.GetString("Message.LimitingSelectionList.TrustedFiles"), MAX_FILE_COUNT),
                    PatchResources.GetString("TrustedFileList.RemoveFilesFromOther"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1))
            {
                return;
            }

            DeleteFromMultipleTrustedFileLists(SelectedTrustedFiles, _trustedFileList.Guid);
            UpdateReferencedTrustedFileListCounts(trustedFiles);
        }

        /// <summary>
        /// Shared static helper. The user picks the target lists and confirms with their count;
        /// each target then has every file removed and is saved at once.
        /// </summary>
        internal static void DeleteFromMultipleTrustedFileLists(TreeListNodeCollection treeNodes, string ourGuid)
        {
            TrustedFilesDeleteForm newForm = new TrustedFilesDeleteForm(treeNodes, ourGuid);
            DialogResult result = newForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (DialogResult.No == StyledMessageBox.Show(
                    String.Format(PatchResources.GetString("Hips.DeleteTrustedFilesFromTrustedFileLists"), newForm.TrustedFileListTargets.Count),
                    PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1))
                {
                    return;
                }

                Cursor currentCursor = System.Windows.Forms.Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                int k = 0;
                int numSelectedLists = newForm.TrustedFileListTargets.Count;
                foreach (PatchBiz.AgentBehaviors.TrustedFileList behavior in newForm.TrustedFileListTargets)
                {
                    // A cancel stops the loop before the next list; lists already saved stay
                    // changed.
                    if (! ProgressWithCancel.Update(++k, numSelectedLists))
                    {
                        break;
                    }
                    foreach (TrustedFile file in treeNodes)
                    {
                        behavior.Remove(file._data);
                    }
                    behavior.Save();
                }

                ProgressWithCancel.Done();
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// After a trusted file list edit (delete or copy), or perhaps an import of new trusted file list(s), the NumTrustLists needs updating.
        /// </summary>
        internal static void UpdateReferencedTrustedFileListCounts(WinConsoleListView trustedFileList)
        {
            // Only the selected rows are recounted, in one call, and then redrawn so the
            // NumTrustLists column shows the new values.
            List<PatchBiz.AgentBehaviors.TrustedFile> tfs = new List<PatchBiz.AgentBehaviors.TrustedFile>();
            foreach (WinConsoleListViewItem item in trustedFileList.SelectedItems)
            {
                TrustedFile tf = item.TreeNode as TrustedFile;
                tfs.Add(tf._data);
            }
            PatchBiz.AgentBehaviors.TrustedFile.UpdateNumTrustLists(tfs);

            foreach (WinConsoleListViewItem item in trustedFileList.SelectedItems)
            {
                trustedFileList.UpdateItem(item.TreeNode);
            }
        }

        /// <summary>
        /// Opens the reputation override dialog for the selection; its result is not used here.
        /// </summary>
        private void buttonOverrideReputaion_Click(object sender, EventArgs e)
        {
            using (OverrideTrustForm newForm = new OverrideTrustForm(SelectedTrustedFiles))
            {
                DialogResult result = newForm.ShowDialog();
            }
        }

        /// <summary>
        /// Builds a new collection from the selected rows on every access, so callers can change
        /// the list while iterating it.
        /// </summary>
        internal CyviVia.ManagementSuite.WinConsole.TreeListNodeCollection SelectedTrustedFiles
        {
            get
            {
                TreeListNodeCollection selectedFiles = new TreeListNodeCollection();
                foreach (WinConsoleListViewItem fileItem in trustedFiles.SelectedItems)
                {
                    selectedFiles.Add(fileItem.TreeNode);
                }
                return selectedFiles;
            }
        }

        /// <summary>
        /// Toolbar help opens the same help topic as F1 and the title-bar button.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            HelpApi.Help.ShowHelp(HelpIDs.BehaviorTrustedFileListSettings);
        }

        /// <summary>
        /// Shows the lists that contain the selection; the button is enabled only for exactly one
        /// selected file.
        /// </summary>
        private void buttonViewList_Click(object sender, EventArgs e)
        {
            TrustedFilesViewForm newForm = new TrustedFilesViewForm(SelectedTrustedFiles);

            DialogResult result = newForm.ShowDialog();
        }

        /// <summary>
        /// Template holding the default rights, description and lock flag for good-reputation
        /// files; it is never added to the file lists.
        /// </summary>
        private TrustedFile defaultTrustSettings = new TrustedFile();
        /// <summary>
        /// The current page: a slice of VisibleFiles that holds the same objects and serves as the
        /// list view's data source.
        /// </summary>
        private List<TrustedFile> Files = new List<TrustedFile>();
        /// <summary>
        /// Files that match the current search, in display order. Together with HiddenFiles they
        /// make up the full list that OK saves.
        /// </summary>
        private List<TrustedFile> VisibleFiles = new List<TrustedFile>();
        /// <summary>
        /// Files filtered out by the current search; they are kept here so a save still includes
        /// them.
        /// </summary>
        private List<TrustedFile> HiddenFiles = new List<TrustedFile>();
        /// <summary>
        /// Used as the number of items per page in every Skip and Take.
        /// </summary>
        private int PageNumber = 5000;

        /// <summary>
        /// Next is enabled while another page exists. With 12000 visible files, page 1 gives 2*5000
        /// = 10000 &lt; 12000, so Next is on; page 2 gives 15000, so Next is off.
        /// </summary>
        private void UpdateNavButtons()
        {
            buttonPrevPage.Enabled = (currentPage != 0);
            buttonNextPage.Enabled = ((currentPage + 1) * PageNumber) < VisibleFiles.Count;
        }

        /// <summary>
        /// Steps back one page, re-slices VisibleFiles, rebinds the rows, selects the first row and
        /// reapplies grouping.
        /// </summary>
        private void buttonPrevPage_Click(object sender, EventArgs e)
        {
            // Decrement page number and update the table
            if (currentPage > 0)
            {
                Cursor currentCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                currentPage--;
                Files = VisibleFiles.Skip(PageNumber * currentPage)
                    .Take(PageNumber)
                    .ToList();
                trustedFiles.DataSource = Files;
                trustedFiles.SelectFirstListItem();
                GroupTrustedFiles();

                Cursor.Current = currentCursor;
            }
            UpdateNavButtons();
        }

        /// <summary>
        /// Steps forward one page in the same way; UpdateNavButtons, run afterwards, disables Next
        /// once the last page is shown.
        /// </summary>
        private void buttonNextPage_Click(object sender, EventArgs e)
        {
            // Increment page number and update the table
            if (currentPage < VisibleFiles.Count - 1)
            {
                Cursor currentCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                currentPage++;

                Files = VisibleFiles.Skip(PageNumber * currentPage)
                    .Take(PageNumber)
                    .ToList();
                trustedFiles.DataSource = Files;
                trustedFiles.SelectFirstListItem();
                GroupTrustedFiles();

                Cursor.Current = currentCursor;
            }
            UpdateNavButtons();
        }

        /// <summary>
        /// Import from computers. Override values are synced even on cancel; on OK each file gets
        /// default rights and goes through the edit dialog.
        /// </summary>
        private void buttonImportComputers_Click(object sender, EventArgs e)
        {
            ImportComputerForm newForm = new ImportComputerForm();

            DialogResult result = newForm.ShowDialog();
            // This local list shares its name with the list-view field, so inside this method
            // trustedFiles means the local list.
            List<TrustedFile> trustedFiles = new List<TrustedFile>();
            foreach (PatchBiz.AgentBehaviors.TrustedFile info in newForm.trustedFiles)
            {
                trustedFiles.Add(new TrustedFile(info));
            }
            SynchronizeOverrideTrustValues(trustedFiles);
            if (result != DialogResult.OK)
            {
                return;
            }
            foreach (TrustedFile file in trustedFiles)
            {
                file.AddDefaultRights();
            }
            AddOrEditTrustedFiles(PatchResources.GetString("Imported_files"), trustedFiles);
        }

        /// <summary>
        /// Imports one or more CSV files. A failing file shows a message and is skipped while the
        /// others continue; the collected rows are inserted directly, without the edit dialog or
        /// default rights.
        /// </summary>
        private void subMenuImportExcel_Click(object sender, EventArgs e)
        {
            string msg;
            //Opens file dialog window to select a CSV file
            System.Windows.Forms.OpenFileDialog fileImporter = new System.Windows.Forms.OpenFileDialog();
            fileImporter.Title = PatchResources.GetString("TrustedFileList.ImportCSVTitle");
            fileImporter.Filter = PatchResources.GetString("Filter.CSV");
            fileImporter.ShowReadOnly = true;
            fileImporter.Multiselect = true;

            if (fileImporter.ShowDialog() == DialogResult.OK)
            {

                List<TrustedFile> newTrustedFiles = new List<TrustedFile>();

                foreach (String filePath in fileImporter.FileNames)
                {
                    try
                    {
                        // If any line of a file fails, the whole file is dropped, because
                        // ImportListFromFile returns nothing on an exception; rows from earlier
                        // files are kept.
                        newTrustedFiles.AddRange(ImportListFromFile(filePath));
                    }
                    catch (FormatException)
                    {
                        msg = PatchResources.GetString("MessageText.IncorrectFormat") + " " + PatchResources.GetString("ColumnHeader.FileName") + ": " + Path.GetFileName(filePath);
                        StyledMessageBox.Show(msg, PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    catch (Exception ex)
                    {
                        msg = PatchResources.GetString("MessageText.FailImportCSV") + " " + PatchResources.GetString("ColumnHeader.FileName") + ": " + Path.GetFileName(filePath);
                        StyledMessageBox.Show(msg, PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        RollingLog.Log("Failed to import application list from .csv file.\r\n" + ex);
                    }
                }
                InsertTrustedFile(newTrustedFiles);
            }
        }

        /// <summary>
        /// Adds a file by name through BlockedFileForm and inserts it directly, with duplicate
        /// handling done by InsertTrustedFile.
        /// </summary>
        private void subMenuAddByFileName_Click(object sender, EventArgs e)
        {
            BlockedFileForm newForm = new BlockedFileForm(_trustedFileList.ID);

            if (newForm.ShowDialog() == DialogResult.OK)
            {
                InsertTrustedFile(new List<TrustedFile> { newForm.File } );
            }
        }

        /// <summary>
        /// Turns each line of the file into one TrustedFile, with no header row skipped; any
        /// exception from parsing a line propagates, and the partial list is discarded.
        /// </summary>
        private List<TrustedFile> ImportListFromFile(String filePath)
        {
            using (StreamReader reader = new StreamReader(filePath))
            {
                List<TrustedFile> trustedFileList = new List<TrustedFile>();

                string line = reader.ReadLine();

                while (line != null)
                {
                    trustedFileList.Add(TrustedFile.CreateFromString(line, _trustedFileList.ID));
                    line = reader.ReadLine();
                }

                return trustedFileList;
            }
        }

        /// <summary>
        /// True only when more than one row is selected and at least one of them is a wildcard
        /// file.
        /// </summary>
        private bool WildcardFileSelectedWithOthers()
        {
            if (trustedFiles.SelectedItems.Count > 1)
            {
                foreach (WinConsoleListViewItem item in trustedFiles.SelectedItems)
                {
                    if (IsWildcardFile( (TrustedFile)item.TreeNode))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A wildcard file is one with both MD5Hash and SHA1Hash null or empty; SHA256Hash is not
        /// considered.
        /// </summary>
        private bool IsWildcardFile(TrustedFile file)
        {
            return String.IsNullOrEmpty(file.MD5Hash) && String.IsNullOrEmpty(file.SHA1Hash);
        }

        private void labelPictureDefaultSetting_Click(object sender, EventArgs e)
        {

        }

        private void DefaultSettingText_Click(object sender, EventArgs e)
        {

        }

        private void checkBoxDefault_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sorts all of VisibleFiles by reflection, so the column's Fields[0] must name a public
        /// TrustedFile property; ProductVersion maps to Version. It then rebinds the current page.
        /// </summary>
        private void TrustedFilesSort(int column, bool ascending)
        {
            string columnName = trustedFiles.Columns[column].Fields[0];
            if (columnName == "ProductVersion")
            {
                columnName = "Version";
            }

            // LINQ's OrderBy is stable, so after the second sort, rows with equal keys keep this
            // hash order.
            VisibleFiles = VisibleFiles.OrderBy(o => o.SHA1Hash).ToList(); //Sort By Hash first. By having an extra sort, the duplicate files will be displayed next to eachother.
            if(ascending)
            {
                // Values are compared as objects by their default comparer.
                VisibleFiles = VisibleFiles.OrderBy(o => o.GetType().GetProperty(columnName).GetValue(o, null)).ToList();
            }
            else
            {
                VisibleFiles = VisibleFiles.OrderByDescending(o => o.GetType().GetProperty(columnName).GetValue(o, null)).ToList();
            }

            Files = VisibleFiles.Skip(PageNumber * currentPage)
                                .Take(PageNumber)
                                .ToList();

            trustedFiles.DataSource = Files;
            trustedFiles.SelectFirstListItem();
        }

        /// <summary>
        /// When there are more files than one page holds, the sort runs over all of VisibleFiles
        /// here; with fewer, this handler does nothing and sorting is left to the list view.
        /// </summary>
        private void trustedFiles_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (VisibleFiles.Count > PageNumber)
            {
          
                TrustedFilesSort(e.Column, trustedFiles.SortAscending);
            }
        }
    }
}
