/*
 * Shows file records loaded from the database as TrustedFile rows in a list and lets the user
 * narrow them with filter checkboxes, which are turned into a parameterized WHERE clause when
 * Apply is pressed. On load the form takes the computer selected in the main network view, builds
 * the columns, wraps the list, search bar and group-by combo in a FakeTreeNode, and runs the
 * filter once. Changing a filter only marks it pending by enabling Apply; nothing reloads until
 * Apply or a search runs LoadTrustedFiles. After each reload the rows are regrouped by the column
 * chosen in the group-by combo. The toolbar adds files from disk, copies selected files into trust
 * lists, removes them from lists, shows their lists or overrides reputation, and the constructor's
 * mode decides which of these stay available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;

using TrustedFile = CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFile;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// Modal picker and browser over the file records; the mode given to the constructor decides
	/// whether a double-click returns OK and which toolbar actions are offered.
	/// </summary>
	public class ImportTrustedFilesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
    {
        private System.Windows.Forms.ToolStripLabel _labelGroupBy;
        private System.Windows.Forms.ToolStripComboBox _comboBoxGroupBy;
        /// <summary>
        /// True by default, so the parameterless constructor behaves as Import: a double-click
        /// closes with OK, and copy, delete and view stay disabled.
        /// </summary>
        private bool _importMode = true;
        
        /// <summary>
        /// Computer used by the computer filter; set from the main view's selection at load or from
        /// SelectComputerForm, and null until one is chosen.
        /// </summary>
        private CyviVia.ManagementSuite.WinConsole.Computer _computer;
        /// <summary>
        /// Created in Load and used on closing to save the column layout.
        /// </summary>
        private FakeTreeNode _fakeTreeNode;

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
        public CyviVia.ManagementSuite.WinConsole.WinConsoleListView trustedFiles;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBoxComputerName;
		private System.Windows.Forms.Button btnSelectComputer;
        private System.Windows.Forms.CheckBox cbFilterByComputer;
        private System.Windows.Forms.CheckBox cbCyviViaTrusted;
		private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBoxProduct;
        private System.Windows.Forms.CheckBox cbProductName;
		private System.Windows.Forms.TextBox textBoxCompanyName;
		private System.Windows.Forms.CheckBox cbCompanyName;
		private System.Windows.Forms.CheckBox cbTrustOverridden;
		private System.Windows.Forms.CheckBox cbFirst5000;
		private System.Windows.Forms.Button buttonApplyFilter;
		private System.Windows.Forms.Label labelTotals;
        private System.Windows.Forms.Label labelSelected;
        private System.Windows.Forms.Button buttonClearFilter;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnOverrideReputation;
        private System.Windows.Forms.ToolStripButton btnCopyToTrustedFileLists;
        private System.Windows.Forms.ToolStripButton btnDeleteFromTrustedFileLists;
        private CyviVia.ManagementSuite.WinConsole.SearchBar searchBar;
        /// <summary>
        /// Set while buttonClearFilter_Click unchecks the boxes, so a nested call of that handler
        /// during the unchecking does nothing.
        /// </summary>
        private bool inFilterChangeHandler;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton btnViewAssociatedTrustedFileLists;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// The group-by combo copies searchBar's font, so it can only be added after
		/// InitializeComponent has created the search bar.
		/// </summary>
		public ImportTrustedFilesForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.AddGroupByToSearchBar();
        }

        /// <summary>
        /// Only SelectMode.Import leaves _importMode true. NotImport hides OK and turns Cancel into
        /// a Close button, AVSettings relabels the caption and buttons and starts with override
        /// disabled, and View removes copy, delete and their separator from the toolbar.
        /// </summary>
        public ImportTrustedFilesForm(SelectMode mode) : this()
		{
			this._importMode = ( mode == SelectMode.Import );
            if (mode == SelectMode.NotImport)
            {
                buttonOK.Hide();
                this.Text = PatchResources.GetString("Caption.TrustableFiles");
                this.buttonCancel.Text = PatchResources.GetString("ButtonText.Close");
            }
            else if (mode == SelectMode.AVSettings)
            {
                this.Text = PatchResources.GetString("Caption_SelectApplication");
                buttonOK.Text = PatchResources.GetString("ButtonText.OK");
                this.buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
                btnOverrideReputation.Enabled = false;
            }
            else if(mode == SelectMode.View)
            {
                toolStrip.Items.Remove(btnCopyToTrustedFileLists);
                toolStrip.Items.Remove(btnDeleteFromTrustedFileLists);
                toolStrip.Items.Remove(toolStripSeparator2);
            }


        }

        /// <summary>
        /// No items are put in the combo here; it is handed to FakeTreeNode in Load.
        /// GroupTrustedFiles and AddFileToGroup treat index 0 or -1 as no grouping and cast any
        /// other item to WinConsoleColumnHeader.
        /// </summary>
        void AddGroupByToSearchBar()
        {
            _comboBoxGroupBy = new ToolStripComboBox();
            _comboBoxGroupBy.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxGroupBy.Alignment = ToolStripItemAlignment.Right;
            _comboBoxGroupBy.Size = new Size(160, 25);
            // Any change of the group-by choice rebuilds the groups at once, with no need to press
            // Apply.
            _comboBoxGroupBy.SelectedIndexChanged += new EventHandler(this.groupingComboBox_SelectedIndexChanged);
            _comboBoxGroupBy.Font = searchBar.Font;
            _comboBoxGroupBy.FlatStyle = FlatStyle.System;
            searchBar.AddToolStripItem(_comboBoxGroupBy);

            _labelGroupBy = new ToolStripLabel(PatchResources.GetString("SearchBar.GroupBy"));
            _labelGroupBy.Alignment = ToolStripItemAlignment.Right;
            _labelGroupBy.Font = searchBar.Font;
            searchBar.AddToolStripItem(_labelGroupBy);
        }

        /// <summary>
        /// The steps run in order: image list, computer, columns, FakeTreeNode, then the initial
        /// query. The name is written to the text box before the filter box is checked.
        /// cbFilterByComputer_CheckedChanged then sees a non-empty name and does not open the
        /// selection dialog.
        /// </summary>
        private void ImportTrustedFilesForm_Load(object sender, System.EventArgs e)
		{

            trustedFiles.SmallImageList = TrustedFile.GetReputationImageList();

			_computer = GetMainFormSelectedComputer();
			if( _computer != null )
			{
				textBoxComputerName.Text = _computer.DisplayName;
                cbFilterByComputer.Checked = true;
			}


            TrustedFile.AddColumns(this.trustedFiles.Columns, false);

            _fakeTreeNode = new FakeTreeNode("ImportTrustedFilesForm", trustedFiles, searchBar, _comboBoxGroupBy);

            // Runs the first query with the designer defaults, where only the 5000 limit is
            // checked, plus the computer filter when a computer was selected in the main view.
            buttonApplyFilter_Click(null,null);

            this.EnableHelp();
        }

		/// <summary>
		/// Returns whatever the read-only box shows, which can be empty, or can be a name left
		/// there after the computer filter was switched off.
		/// </summary>
		public string ComputerName
		{
			get	{ return textBoxComputerName.Text; }
		}

		/// <summary>
		/// Looks only at the first selected row of the main network view. It returns null when
		/// nothing is selected or when that row's node is not a Computer.
		/// </summary>
		internal static Computer GetMainFormSelectedComputer()
		{
			if( Global.MainForm.NetworkView.ListView.SelectedIndices.Count < 1 )
				return null;

			WinConsoleListViewItem s = Global.MainForm.NetworkView.ListView.SelectedItems_VirtualOrNot[0];
			if( ! (s.TreeNode is Computer) )
				return null;
	

			return s.TreeNode as Computer;
		}

		// Populates the ListView with the filtered results.
        private void LoadTrustedFiles()
		{
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // s collects the WHERE fragment and al the positional values for its "?" marks. Values
            // are added in the same order as the marks: computer, then company, then product.
            // Example: computer and company "Abc*" checked gives "fii.Computer_Idn = ? AND
            // fi.Vendor LIKE ?" with values [ID, "Abc%"].
            string s = "";
            ArrayList al = new ArrayList();
            
            // A checked computer box with no computer chosen adds no clause.
            if (cbFilterByComputer.Checked && _computer != null)
            {
                s += "fii.Computer_Idn = ?";
                al.Add(_computer.ID);
            }

            if (cbCyviViaTrusted.Checked)
            {
                // Each later clause adds " AND " only when something is already in s, so the
                // fragment never starts with a joiner.
                if (s != "")
                    s += " AND ";
                s += "fi.CyviViaTrustValue > 9";
            }

            if (cbTrustOverridden.Checked)
            {
                if (s != "")
                    s += " AND ";
                s += "fi.OverrideTrustValue is not NULL";
            }


            if (cbCompanyName.Checked)
            {
                if (s != "")
                    s += " AND ";

                s += "fi.Vendor LIKE ?";
                string filter = textBoxCompanyName.Text;
                // Only the asterisk becomes the SQL % wildcard. Other characters go to LIKE as
                // typed, so an underscore still matches any single character.
                filter = filter.Replace("*", "%");
                al.Add(filter);
            }

            if (cbProductName.Checked)
            {
                if (s != "")
                    s += " AND ";

                s += "fi.Title LIKE ?";
                string filter = textBoxProduct.Text;
                filter = filter.Replace("*", "%");
                al.Add(filter);
            }

            // All matching rows are fetched; the 5000 cap is applied afterwards in memory, so the
            // total in labelTotals is the full match count.
            List<DBFileInfo> dbfiles = DBFileInfo.LoadWithFilter(s, al.ToArray());

			ArrayList arrayList = new ArrayList();
			int count = 0;
            foreach (DBFileInfo f in dbfiles)
            {
				TrustedFile agentFile = new TrustedFile(f);
                arrayList.Add(agentFile);
				// count is incremented before the test, so with the box checked exactly 5000 rows
				// are kept. Example: 12000 matches with the box checked gives count 5000 and a
				// "5000 of 12000" label; 3000 matches gives count 3000, equal to the total, and a
				// blank label.
				if( ++count >= 5000 && cbFirst5000.Checked )
					break;
			}

			// Dispose casts DataSource back to an ArrayList of TrustedFile, so the source must
			// keep that type.
			this.trustedFiles.DataSource = arrayList;
			// Select the first if there are items.
			this.trustedFiles.SelectFirstListItem();
            // Groups are built from the list's current items, so grouping must follow the new
            // DataSource.
            GroupTrustedFiles();
            
            Cursor.Current = currentCursor;

            if (count < dbfiles.Count)
            {
                labelTotals.Text = string.Format(PatchResources2.Status_FileTotals, count, dbfiles.Count);
            }
            else
            {
                labelTotals.Text = "";
            }

            // Refreshes the OK and override buttons and the selection label for the new rows. Only
            // these are refreshed; the copy, delete and view buttons are not touched here.
            trustedFiles_SelectedIndexChanged(null, null);
        }

		/// <summary>
		/// Loads help.bmp from the resources folder under the startup path into imageList1 as an
		/// 18x18, 32-bit image with fuchsia as transparent, replacing the designer's image
		/// settings. If loading fails, the exception text is shown and the image list stays empty.
		/// </summary>
		private void EnableHelp()
		{
			String FilePath = System.Windows.Forms.Application.StartupPath + "/resources/alerting/bmps/";
			imageList1.ColorDepth			=	System.Windows.Forms.ColorDepth.Depth32Bit;
			imageList1.TransparentColor		=	System.Drawing.Color.Fuchsia;
			imageList1.ImageSize			=	new Size(18, 18);

			try
			{
				imageList1.Images.Clear();
				imageList1.Images.Add(new Bitmap(FilePath + "help.bmp"));
			}
			catch (Exception e)
			{
                StyledMessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Shared by the F1 handler, the caption help button and the toolbar help button.
		/// </summary>
		private void Help()
		{
            HelpApi.Help.ShowHelp(HelpIDs.TrustedAntivirusSoftwareSelect);
		}

		private void helpToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			Help();
		}

		private void ImportTrustedFilesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help();

			// Marks the request handled so it is not passed on to the parent.
			hlpevent.Handled = true;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
 		}

        /// <summary>
        /// OK and override are enabled when at least one row is selected. The label shows the
        /// selected count and the total count of rows in the list.
        /// </summary>
        private void trustedFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int count = this.trustedFiles.SelectedItems.Count;

            bool enabled = count > 0;
            buttonOK.Enabled = enabled;
            this.btnOverrideReputation.Enabled = enabled;
            
            labelSelected.Text = string.Format(PatchResources.GetString("StatusBar.ItemsSelected"), count, this.trustedFiles.Items.Count);
        }

        /// <summary>
        /// The item's group is cleared first, so choosing no grouping leaves it ungrouped. Cell
        /// text that DateTime.TryParse accepts in the current culture becomes a short date, so two
        /// timestamps on the same day share one group. Headers are compared case-insensitively, and
        /// a new group is created the first time a value is seen.
        /// </summary>
        void AddFileToGroup(ListViewItem file)
        {
            file.Group = null;

            if (_comboBoxGroupBy.SelectedIndex <= 0)
            {
                return;
            }

            // Column 0 is the item's own Text; any other column is read from its subitem.
            int columnIndex = ((WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem).Index;
            
            string groupText = "";

            if (columnIndex == 0)
                groupText = file.Text;
            else
                groupText = file.SubItems[columnIndex].Text;

            DateTime dt;
            if (DateTime.TryParse(groupText, out dt))
            {
                groupText = dt.ToShortDateString();
            }

            // A linear scan of the groups for each item, so the cost grows with groups times
            // items.
            foreach (ListViewGroup g in trustedFiles.Groups)
            {
                if (g.Header.ToLower() == groupText.ToLower())
                {
                    file.Group = g;
                    break;
                }
            }

            if (file.Group == null)
            {
                ListViewGroup g = new ListViewGroup(groupText);
                this.trustedFiles.Groups.Add(g);
                file.Group = g;
            }
        }

        private void groupingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            GroupTrustedFiles();
        }

        // Arrange the ListView items according to the selected GroupBy option
        private void GroupTrustedFiles()
        {
            // Old groups are removed before the rebuild, so headers for values that no longer
            // appear do not remain.
            trustedFiles.Groups.Clear();

            // Reset to default view
            if (_comboBoxGroupBy.SelectedIndex <= 0)
            {
                return;
            }

            // WinConsoleListView sorts only its Items, not its Groups' Items,
            // hence this sorting requirement
            if (trustedFiles.Columns[trustedFiles.SortColumn] != (WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem)
            {
                // The header objects are compared by reference; re-sorting happens only when the
                // group-by column is not already the sort column.
                trustedFiles.SortColumn = ((WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem).Index;
                trustedFiles.Sort();
            }

            foreach (ListViewItem item in this.trustedFiles.Items)
            {
                this.AddFileToGroup(item);
            }
        }

        /// <summary>
        /// The search bar's column index is one higher than the list's column index, hence the
        /// minus one. The search settings are stored on the list and the rows are then reloaded
        /// from the database with the current filters.
        /// </summary>
        private void searchBar_Search(object sender, SearchEventArgs e)
        {
            this.trustedFiles.DoSearch = true;
            this.trustedFiles.SearchColumn = searchBar.SearchColumnIndex-1;
            this.trustedFiles.SearchCriteria = searchBar.SearchText;
            LoadTrustedFiles();
        }

        /// <summary>
        /// OK stores the chosen computer and marks the filter pending. Cancel with no earlier
        /// computer unchecks the filter box. Cancel with an earlier computer keeps that computer.
        /// </summary>
        private void btnSelectComputer_Click(object sender, EventArgs e)
        {
            using (SelectComputerForm form = new SelectComputerForm())
            {
                DialogResult dr = form.ShowDialog();
                if (DialogResult.OK == dr)
                {
                    _computer = form.SelectedComputer;
                    DisplayApplyButton();
                }
                else
                {
                    // Unchecking calls cbFilterByComputer_CheckedChanged again, but with the box
                    // cleared it only disables the select button, so the dialog does not reopen.
                    if (_computer == null)
                        cbFilterByComputer.Checked = false;
                }
            }

            if (_computer != null)
                textBoxComputerName.Text = _computer.DisplayName;
        }

        /// <summary>
        /// In import mode, setting DialogResult closes the modal dialog with OK. Other modes ignore
        /// the double-click.
        /// </summary>
        private void trustedFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this._importMode)
                return;

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Called by every filter change: enables Apply, makes Enter press it, and updates the
        /// Clear button.
        /// </summary>
        private void DisplayApplyButton()
        {
            buttonApplyFilter.Enabled = true;
            AcceptButton = buttonApplyFilter;
            EnableClearButton();
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK, which would close the dialog. Resetting
        /// the result to None keeps it open, and Enter then goes back to OK once the filter has
        /// run.
        /// </summary>
        private void buttonApplyFilter_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;

            buttonApplyFilter.Enabled = false;
            AcceptButton = buttonOK;
            searchBar_Search(null, null);
        }

        private void buttonOverride_Click(object sender, EventArgs e)
        {
        }


		    #region Simple Filter Events

        /// <summary>
        /// Wired to both the trusted and overridden checkboxes, which need no extra input.
        /// </summary>
        private void SimpleFilterCheckedChanged(object sender, EventArgs e)
        {
            DisplayApplyButton();
        }

        private void cbCompanyName_CheckedChanged(object sender, EventArgs e)
        {
            this.ProductOrVendorCheckedChanged(cbCompanyName, textBoxCompanyName);
        }

        private void textBoxCompanyName_TextChanged(object sender, System.EventArgs e)
        {
            DisplayApplyButton();
        }

        /// <summary>
        /// Checking the box enables the select button. If no name is shown yet, the selection
        /// dialog opens at once.
        /// </summary>
        private void cbFilterByComputer_CheckedChanged(object sender, System.EventArgs e)
        {
            if (cbFilterByComputer.Checked)
            {
                btnSelectComputer.Enabled = true;

                if (string.IsNullOrEmpty(textBoxComputerName.Text))
                    this.btnSelectComputer_Click(null, null);
            }
            else
            {
                btnSelectComputer.Enabled = false;
            }
            DisplayApplyButton();
        }

		/// <summary>
		/// Clear is enabled while any filter box is checked. The 5000 limit starts checked, so it
		/// is normally enabled after load.
		/// </summary>
		private void EnableClearButton()
		{
            bool anyChecked = 
                cbFilterByComputer.Checked || 
                cbCompanyName.Checked ||
                cbProductName.Checked ||
                cbFirst5000.Checked ||
                cbCyviViaTrusted.Checked ||
                cbTrustOverridden.Checked;

            buttonClearFilter.Enabled = anyChecked;
        }

        /// <summary>
        /// Checking makes the box editable, focuses it, puts the hint in when it is empty and
        /// selects all so typing replaces the hint. Unchecking empties the box, which drops its
        /// LIKE clause. Either way, setting Text also fires the TextChanged handler.
        /// </summary>
        private void ProductOrVendorCheckedChanged(CheckBox cb, TextBox textbox)
        {
            if (cb.Checked)
            {
                textbox.ReadOnly = false;
                textbox.Focus();
                if (string.IsNullOrEmpty(textbox.Text))
                {
                    textbox.Text = PatchResources2.Hint_UseAsterisk;
                }
                textbox.SelectAll();
            }
            else
            {
                textbox.ReadOnly = true;
                textbox.Text = "";
            }

            DisplayApplyButton();
        }

        #endregion

        private void cbProductName_CheckedChanged(object sender, EventArgs e)
        {
            this.ProductOrVendorCheckedChanged(cbProductName, textBoxProduct);
        }

        private void textBoxProduct_TextChanged(object sender, EventArgs e)
        {
            DisplayApplyButton();
        }


        private void cbFirst5000_CheckedChanged(object sender, EventArgs e)
        {
            DisplayApplyButton();
        }

        /// <summary>
        /// Each uncheck fires that box's own handler, so the company and product boxes are emptied
        /// and the select button is disabled. The limit box is cleared too, so the next Apply loads
        /// every match. Nothing reloads until Apply is pressed.
        /// </summary>
        private void buttonClearFilter_Click(object sender, EventArgs e)
        {
            this.DisplayApplyButton();

            if (!this.inFilterChangeHandler)
            {
                this.inFilterChangeHandler = true;
                cbFilterByComputer.Checked = false;
                cbCyviViaTrusted.Checked = false;
                cbCompanyName.Checked = false;
                cbProductName.Checked = false;
                cbTrustOverridden.Checked = false;
                cbFirst5000.Checked = false;
                this.inFilterChangeHandler = false;
                
            }
        }

        private void ImportTrustedFilesForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Help();
        }

        private void overrideTrustToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.btnOverrideReputation.Enabled)
            {
                this.buttonOverride_Click(sender, e);
            }
        }

        /// <summary>
        /// Saves the list's column layout through the FakeTreeNode made in Load.
        /// </summary>
        private void ImportTrustedFilesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._fakeTreeNode.SaveColumns();
        }

        /// <summary>
        /// Runs the list's override command, looked up by its menu string, on the list's current
        /// selection.
        /// </summary>
        private void btnOverrideReputation_Click(object sender, EventArgs e)
        {
            trustedFiles.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.OverrideTrust"));
        }

        /// <summary>
        /// The selection is cleared first so that only the newly added rows end up selected.
        /// Sorting and redraw are paused during the adds and restored after the loop, including
        /// when it stops early.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();

            fileDlg.Title = PatchResources.GetString("Hips.AddFileBrowseDialogTitle");
            fileDlg.Filter = PatchResources.GetString("OpenDialog.AllFilesFltr");
            fileDlg.ShowReadOnly = true;
            fileDlg.Multiselect = true;

            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                List<TrustedFile> newFiles = new List<TrustedFile>();

                this.trustedFiles.SelectedItems.Clear();
                int total = fileDlg.FileNames.Length;
                int progress = 0;
                this.trustedFiles.BeginUpdate();
                this.trustedFiles.ColumnSorting = false;
                foreach (string FileName in fileDlg.FileNames)
                {
                    // Returns false once the user cancels; the remaining files are skipped, and
                    // rows already added stay.
                    bool Continue = ProgressWithCancel.Update(++progress, total, false);
                    if (!Continue) // User canceled
                        break;
                    TrustedFile FileObj = TrustedFileListForm.CreateNewTrustedFile(FileName, -1);
                    // When no TrustedFile is built for a path, that file is skipped without a
                    // message.
                    if (FileObj != null)
                    {
                        DialogResult doAdd = DialogResult.None;
                        // For an empty file, OK skips only that file and Cancel stops the whole
                        // batch.
                        if (FileObj.FileSize == 0)
                        {
                            doAdd = StyledMessageBox.Show(PatchResources.GetString("Hips.BlankFile"), PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            if (doAdd != System.Windows.Forms.DialogResult.Cancel)
                                continue; // Don't add blank file
                            else
                                break;
                        }
                        // A database record with the same hash gets the same choice: OK skips this
                        // file and Cancel ends the batch.
                        DBFileInfo dupFile = FileObj._data.GetMatchingFileInfoByHash();
                        if (dupFile != null)    // Found a DB entry with the same file hash
                        {                       //    possible file tampered; someone trying to fake out reputation
                            doAdd = StyledMessageBox.Show(String.Format(PatchResources2.DuplicateFileInfoHash, dupFile.FileName, FileObj.FileName), 
                                                                             PatchResources.GetString("BehaviorTypeEnum.TrustedFileList"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            if (doAdd != System.Windows.Forms.DialogResult.Cancel)
                                continue; // Don't add entry
                            else
                                break;
                        }
                        // Called against the shared database cache before the row is added to the
                        // list.
                        FileObj._data.GetFileInfoID(Database.DBCache.db);
                        WinConsoleListViewItem item = trustedFiles.AddItem(FileObj, false);
                        item.Selected = true;
                        item.Focused = true;
                    }
                }
                this.trustedFiles.ColumnSorting = true;
                this.trustedFiles.EndUpdate();
                ProgressWithCancel.Done();
                this.trustedFiles.Select();
            }
        }

        /// <summary>
        /// Builds a new collection on each read, holding the tree nodes of the selected rows.
        /// </summary>
        internal TreeListNodeCollection SelectedTrustedFiles
        {
            get
            {
                TreeListNodeCollection theFiles = new TreeListNodeCollection();

                foreach (WinConsoleListViewItem item in trustedFiles.SelectedItems)
                {
                    theFiles.Add(item.TreeNode);
                }
                return theFiles;
            }
        }

        /// <summary>
        /// Removes the selected files from the trust lists, then refreshes the list-count columns
        /// of the rows shown.
        /// </summary>
        private void btnDeleteFromTrustedFileLists_Click(object sender, EventArgs e)
        {
            TrustedFileListForm.DeleteFromMultipleTrustedFileLists(SelectedTrustedFiles, null);
            TrustedFileListForm.UpdateReferencedTrustedFileListCounts(trustedFiles);
        }

        /// <summary>
        /// Targets are chosen first, then the settings. A single file is edited directly. Several
        /// files are edited through a placeholder that has a generic name, size 0, empty hashes and
        /// the first file's settings. Each target gets a fresh copy of every file: details from the
        /// file and settings from the edited object. Example: 3 files into 2 lists gives 6 adds and
        /// 2 saves.
        /// </summary>
        private void btnCopyToTrustedFileLists_Click(object sender, EventArgs e)
        {
            TrustedFilesMoveForm moveDlg = new TrustedFilesMoveForm(null);
            DialogResult result = moveDlg.ShowDialog();
            if (result != DialogResult.OK)
                return;

            List<TrustedFile> SelectedFiles = new List<TrustedFile>();

            foreach (ListViewItem item in trustedFiles.SelectedItems)
            {
                TrustedFile file = ((WinConsoleListViewItem)item).TreeNode as TrustedFile;

                SelectedFiles.Add(file);
            }
            TrustedFile aggregateFile = null; 

            if (SelectedFiles.Count == 1)
                aggregateFile = SelectedFiles[0];
            else
            {
                aggregateFile = new TrustedFile();
                aggregateFile.FileName = PatchResources2.SelectedFiles;
                aggregateFile.FileSize = 0;
                aggregateFile.MD5Hash = "";
                aggregateFile.SHA1Hash = "";
                aggregateFile.SHA256Hash = "";
                aggregateFile.CopySettingsFrom(SelectedFiles[0]);
            }
            TrustedFileForm fileDlg = new TrustedFileForm(aggregateFile, (SelectedFiles.Count > 1));
            if (fileDlg.ShowDialog() != DialogResult.OK)
                return;
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            foreach (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList theList in moveDlg.TrustedFileListTargets)
            {
                foreach (TrustedFile file in SelectedFiles)
                {
                    TrustedFile newFile = new TrustedFile();
                    newFile.CopyDetailsFrom(file);
                    newFile.CopySettingsFrom(aggregateFile);
                    theList.Add(newFile._data, moveDlg.ReplaceMethod);
                }
                // Each target list is saved once, after all of its files have been added.
                theList.Save();
            }
            TrustedFileListForm.UpdateReferencedTrustedFileListCounts(trustedFiles);
        }

        /// <summary>
        /// The handler wired in the designer: it updates OK and the label, then the toolbar.
        /// </summary>
        private void trustedFiles_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            trustedFiles_SelectedIndexChanged(sender, e);
            EnableToolStripButtons();
        }

        /// <summary>
        /// Copy needs a selection outside import mode. Delete needs at least one selected file that
        /// is already in a list. View needs exactly one selected file, and that file must be in a
        /// list. Example: two files selected with one in a list enables delete but not view.
        /// </summary>
        private void EnableToolStripButtons()
        {
            bool anySelection = trustedFiles.SelectedIndices.Count > 0;
            btnCopyToTrustedFileLists.Enabled = anySelection && !this._importMode;
            btnOverrideReputation.Enabled = anySelection;
            int listsSpecified = 0;
            foreach (ListViewItem item in trustedFiles.SelectedItems)
            {
                TrustedFile file = ((WinConsoleListViewItem)item).TreeNode as TrustedFile;
                if (file.NumTrustLists > 0)
                    listsSpecified++;
            }
            btnDeleteFromTrustedFileLists.Enabled = (listsSpecified > 0 && !this._importMode);
            btnViewAssociatedTrustedFileLists.Enabled = (this.trustedFiles.SelectedItems.Count == 1 && listsSpecified>0 && !this._importMode);

        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            HelpApi.Help.ShowHelp(HelpIDs.TrustedAntivirusSoftwareSelect);
        }

        /// <summary>
        /// Insert opens the add dialog; Handled keeps the list from also acting on the key.
        /// </summary>
        private void trustedFiles_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                btnAdd_Click(null, null);
            }
        }

        /// <summary>
        /// Shows the lists that the selected file belongs to in a modal dialog.
        /// </summary>
        private void btnViewAssociatedTrustedFileLists_Click(object sender, EventArgs e)
        {
            TrustedFilesViewForm viewDlg = null;

            viewDlg = new TrustedFilesViewForm(SelectedTrustedFiles);

            DialogResult result = viewDlg.ShowDialog();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// For each TrustedFile in the data source, ClearListItems is called before the form
			// goes away. Any exception is ignored so that the components and the base class are
			// still disposed.
			if (disposing)
			{
				try
				{
					if (this.trustedFiles.DataSource != null)
					{
						ArrayList l = (ArrayList)this.trustedFiles.DataSource;

						foreach (object o in l)
						{
							((TrustedFile)o).ClearListItems();
						}
					}
				}
				catch { }
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportTrustedFilesForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.trustedFiles = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.searchBar = new CyviVia.ManagementSuite.WinConsole.SearchBar();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCopyToTrustedFileLists = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteFromTrustedFileLists = new System.Windows.Forms.ToolStripButton();
            this.btnViewAssociatedTrustedFileLists = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnOverrideReputation = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.buttonApplyFilter = new System.Windows.Forms.Button();
            this.textBoxComputerName = new System.Windows.Forms.TextBox();
            this.btnSelectComputer = new System.Windows.Forms.Button();
            this.cbFilterByComputer = new System.Windows.Forms.CheckBox();
            this.cbCyviViaTrusted = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbTrustOverridden = new System.Windows.Forms.CheckBox();
            this.textBoxProduct = new System.Windows.Forms.TextBox();
            this.labelTotals = new System.Windows.Forms.Label();
            this.cbFirst5000 = new System.Windows.Forms.CheckBox();
            this.cbProductName = new System.Windows.Forms.CheckBox();
            this.textBoxCompanyName = new System.Windows.Forms.TextBox();
            this.cbCompanyName = new System.Windows.Forms.CheckBox();
            this.labelSelected = new System.Windows.Forms.Label();
            this.buttonClearFilter = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.trustedFiles);
            this.panel2.Controls.Add(this.searchBar);
            this.panel2.Controls.Add(this.toolStrip);
            this.panel2.Name = "panel2";
            // 
            // trustedFiles
            // 
            this.trustedFiles.AcceptsKeyboardInput = true;
            this.trustedFiles.AllowDrop = true;
            this.trustedFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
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
            this.trustedFiles.SortColumnColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.trustedFiles.TreeView = null;
            this.trustedFiles.UseCompatibleStateImageBehavior = false;
            this.trustedFiles.View = System.Windows.Forms.View.Details;
            this.trustedFiles.SelectedIndexChanged += new System.EventHandler(this.trustedFiles_SelectedIndexChanged_1);
            this.trustedFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trustedFiles_KeyDown);
            // 
            // searchBar
            // 
            resources.ApplyResources(this.searchBar, "searchBar");
            this.searchBar.EndDateTime = new System.DateTime(2007, 8, 21, 11, 12, 45, 880);
            this.searchBar.Name = "searchBar";
            this.searchBar.SearchColumnIndex = -1;
            this.searchBar.SearchText = "";
            this.searchBar.ShowColumnFilter = true;
            this.searchBar.ShowDateFilter = false;
            this.searchBar.StartDateTime = new System.DateTime(2007, 8, 21, 11, 12, 45, 880);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.toolStripSeparator1,
            this.btnCopyToTrustedFileLists,
            this.btnDeleteFromTrustedFileLists,
            this.btnViewAssociatedTrustedFileLists,
            this.toolStripSeparator2,
            this.btnOverrideReputation,
            this.toolStripSeparator3,
            this.toolStripButton1});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdd.Image = PatchResources2.Add2;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnCopyToTrustedFileLists
            // 
            this.btnCopyToTrustedFileLists.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopyToTrustedFileLists.Image = PatchResources2.CopyOrMove;
            resources.ApplyResources(this.btnCopyToTrustedFileLists, "btnCopyToTrustedFileLists");
            this.btnCopyToTrustedFileLists.Name = "btnCopyToTrustedFileLists";
            this.btnCopyToTrustedFileLists.Click += new System.EventHandler(this.btnCopyToTrustedFileLists_Click);
            // 
            // btnDeleteFromTrustedFileLists
            // 
            this.btnDeleteFromTrustedFileLists.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDeleteFromTrustedFileLists.Image = PatchResources2.Remove2;
            resources.ApplyResources(this.btnDeleteFromTrustedFileLists, "btnDeleteFromTrustedFileLists");
            this.btnDeleteFromTrustedFileLists.Name = "btnDeleteFromTrustedFileLists";
            this.btnDeleteFromTrustedFileLists.Click += new System.EventHandler(this.btnDeleteFromTrustedFileLists_Click);
            // 
            // btnViewAssociatedTrustedFileLists
            // 
            this.btnViewAssociatedTrustedFileLists.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewAssociatedTrustedFileLists.Image = PatchResources2.copy;
            resources.ApplyResources(this.btnViewAssociatedTrustedFileLists, "btnViewAssociatedTrustedFileLists");
            this.btnViewAssociatedTrustedFileLists.Name = "btnViewAssociatedTrustedFileLists";
            this.btnViewAssociatedTrustedFileLists.Click += new System.EventHandler(this.btnViewAssociatedTrustedFileLists_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnOverrideReputation
            // 
            this.btnOverrideReputation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOverrideReputation.Image = ReputationImages.Unknown_override_16;
            resources.ApplyResources(this.btnOverrideReputation, "btnOverrideReputation");
            this.btnOverrideReputation.Name = "btnOverrideReputation";
            this.btnOverrideReputation.Click += new System.EventHandler(this.btnOverrideReputation_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = PatchResources2.help;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // buttonApplyFilter
            // 
            resources.ApplyResources(this.buttonApplyFilter, "buttonApplyFilter");
            this.buttonApplyFilter.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonApplyFilter.Name = "buttonApplyFilter";
            this.buttonApplyFilter.Click += new System.EventHandler(this.buttonApplyFilter_Click);
            // 
            // textBoxComputerName
            // 
            resources.ApplyResources(this.textBoxComputerName, "textBoxComputerName");
            this.textBoxComputerName.Name = "textBoxComputerName";
            this.textBoxComputerName.ReadOnly = true;
            // 
            // btnSelectComputer
            // 
            resources.ApplyResources(this.btnSelectComputer, "btnSelectComputer");
            this.btnSelectComputer.Name = "btnSelectComputer";
            this.btnSelectComputer.UseVisualStyleBackColor = true;
            this.btnSelectComputer.Click += new System.EventHandler(this.btnSelectComputer_Click);
            // 
            // cbFilterByComputer
            // 
            resources.ApplyResources(this.cbFilterByComputer, "cbFilterByComputer");
            this.cbFilterByComputer.Name = "cbFilterByComputer";
            this.cbFilterByComputer.UseVisualStyleBackColor = true;
            this.cbFilterByComputer.CheckedChanged += new System.EventHandler(this.cbFilterByComputer_CheckedChanged);
            // 
            // cbCyviViaTrusted
            // 
            resources.ApplyResources(this.cbCyviViaTrusted, "cbCyviViaTrusted");
            this.cbCyviViaTrusted.Name = "cbCyviViaTrusted";
            this.cbCyviViaTrusted.UseVisualStyleBackColor = true;
            this.cbCyviViaTrusted.CheckedChanged += new System.EventHandler(this.SimpleFilterCheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cbTrustOverridden);
            this.groupBox1.Controls.Add(this.textBoxProduct);
            this.groupBox1.Controls.Add(this.labelTotals);
            this.groupBox1.Controls.Add(this.cbFirst5000);
            this.groupBox1.Controls.Add(this.cbProductName);
            this.groupBox1.Controls.Add(this.textBoxCompanyName);
            this.groupBox1.Controls.Add(this.cbCompanyName);
            this.groupBox1.Controls.Add(this.textBoxComputerName);
            this.groupBox1.Controls.Add(this.btnSelectComputer);
            this.groupBox1.Controls.Add(this.cbCyviViaTrusted);
            this.groupBox1.Controls.Add(this.cbFilterByComputer);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbTrustOverridden
            // 
            resources.ApplyResources(this.cbTrustOverridden, "cbTrustOverridden");
            this.cbTrustOverridden.Name = "cbTrustOverridden";
            this.cbTrustOverridden.UseVisualStyleBackColor = true;
            this.cbTrustOverridden.CheckedChanged += new System.EventHandler(this.SimpleFilterCheckedChanged);
            // 
            // textBoxProduct
            // 
            resources.ApplyResources(this.textBoxProduct, "textBoxProduct");
            this.textBoxProduct.Name = "textBoxProduct";
            this.textBoxProduct.ReadOnly = true;
            this.textBoxProduct.TextChanged += new System.EventHandler(this.textBoxProduct_TextChanged);
            // 
            // labelTotals
            // 
            resources.ApplyResources(this.labelTotals, "labelTotals");
            this.labelTotals.Name = "labelTotals";
            // 
            // cbFirst5000
            // 
            resources.ApplyResources(this.cbFirst5000, "cbFirst5000");
            this.cbFirst5000.Checked = true;
            this.cbFirst5000.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFirst5000.Name = "cbFirst5000";
            this.cbFirst5000.UseVisualStyleBackColor = true;
            this.cbFirst5000.CheckedChanged += new System.EventHandler(this.cbFirst5000_CheckedChanged);
            // 
            // cbProductName
            // 
            resources.ApplyResources(this.cbProductName, "cbProductName");
            this.cbProductName.Name = "cbProductName";
            this.cbProductName.UseVisualStyleBackColor = true;
            this.cbProductName.CheckedChanged += new System.EventHandler(this.cbProductName_CheckedChanged);
            // 
            // textBoxCompanyName
            // 
            resources.ApplyResources(this.textBoxCompanyName, "textBoxCompanyName");
            this.textBoxCompanyName.Name = "textBoxCompanyName";
            this.textBoxCompanyName.ReadOnly = true;
            this.textBoxCompanyName.TextChanged += new System.EventHandler(this.textBoxCompanyName_TextChanged);
            // 
            // cbCompanyName
            // 
            resources.ApplyResources(this.cbCompanyName, "cbCompanyName");
            this.cbCompanyName.Name = "cbCompanyName";
            this.cbCompanyName.UseVisualStyleBackColor = true;
            this.cbCompanyName.CheckedChanged += new System.EventHandler(this.cbCompanyName_CheckedChanged);
            // 
            // labelSelected
            // 
            resources.ApplyResources(this.labelSelected, "labelSelected");
            this.labelSelected.Name = "labelSelected";
            // 
            // buttonClearFilter
            // 
            resources.ApplyResources(this.buttonClearFilter, "buttonClearFilter");
            this.buttonClearFilter.Name = "buttonClearFilter";
            this.buttonClearFilter.Click += new System.EventHandler(this.buttonClearFilter_Click);
            // 
            // ImportTrustedFilesForm
            // 
            this.AcceptButton = this.buttonApplyFilter;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonClearFilter);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.buttonApplyFilter);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportTrustedFilesForm";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.ImportTrustedFilesForm_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImportTrustedFilesForm_FormClosing);
            this.Load += new System.EventHandler(this.ImportTrustedFilesForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ImportTrustedFilesForm_HelpRequested);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
    }

}
