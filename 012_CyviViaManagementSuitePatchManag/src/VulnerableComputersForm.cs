/*
 * Shows a window listing the computers affected by one vulnerability definition, optionally
 * narrowed to one "Patch Required" value and to the current scope. Go keeps at most one window per
 * vulID-lang-patchRequired key in a static table, and refocuses and reloads that window when the
 * key is requested again. ReloadContents first rebuilds the list view's columns through
 * ReloadContentsPrep, which fills the shared _columnBnfs and _qualifiers lists in step. It then
 * creates a fresh root node and reads Items, which turns those lists into SQL through GetSql and
 * turns each result row into a list entry. Closing the window removes its key from the table and
 * saves the column layout.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using System.ComponentModel;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// Summary description for VulnerableComputersForm.
    /// </summary>
    [DesignerCategory("Form")]
    public class VulnerableComputersForm : SaveableForm
    {
        /// <summary>
        /// Works directly on the lists and list view passed to its constructor, so every column bnf
        /// and qualifier it adds shows up in the caller's own collections.
        /// </summary>
        public class ColumnLoader
        {
            /// <summary>
            /// Personal-settings key under which the chosen column set ID is stored.
            /// </summary>
            private string _columnset;
            private ArrayList _qualifiers;
            private WinConsoleListView _listView;
            private ArrayList _columnBnfs;

            public ColumnLoader(string columnset, ArrayList columnBnfs, ArrayList qualifiers, WinConsoleListView listView)
            {
                _columnset = columnset;
                _qualifiers = qualifiers;
                _listView = listView;
                _columnBnfs = columnBnfs;
            }

            /// <summary>
            /// Empties both lists and the list view so that a reload starts from nothing; without
            /// this, columns and qualifiers would pile up on every reload.
            /// </summary>
            public void ClearColumns()
            {
                _columnBnfs.Clear();
                _qualifiers.Clear();
                _listView.Clear();
            }

            /// <summary>
            /// If the settings read throws, the ID stays 0. A positive ID reuses Global.Columns
            /// when its id matches; otherwise the set is loaded from the database. Returns null
            /// when no set is saved or loading fails (the error is logged), and the caller then
            /// builds default columns.
            /// </summary>
            public ColumnsInfo LoadColumns()
            {
                ColumnsInfo customColumns = null;


                int columnSetID = 0;

                try
                {
                    PersonalSettingsIntIndexer psInt = new PersonalSettingsIntIndexer();
                    columnSetID = psInt[_columnset];
                }
                catch
                {
                }

                // Zero or a negative ID means no saved column set.
                if (columnSetID > 0)
                {
                    try
                    {
                        if (Global.Columns.id == columnSetID)
                        {
                            customColumns = Global.Columns;
                            if (Global.ColumnQualifiers != null)
                            {
                                _qualifiers.AddRange(Global.ColumnQualifiers);
                            }
                        }
                        else
                        {
                            CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets.ColumnSet columnSet = null;
                            columnSet = new CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets.ColumnSet(columnSetID);
                            columnSet.Initialize();
                            customColumns = new CyviVia.ManagementSuite.WinConsole.Groups.ColumnsInfo(columnSet);
                            _qualifiers.AddRange(columnSet.ColumnQualifiers);
                        }
                    }
                    catch (Exception ex)
                    {
                        RollingLog.Log(ex.ToString());
                    }
                }


                return customColumns;
            }

            /// <summary>
            /// A null argument falls back to Global.Columns. Bnfs already in the list are skipped,
            /// so each column gets one header, each 150 pixels wide.
            /// </summary>
            public void AddColumns(ColumnsInfo customColumns)
            {
                if (customColumns == null)
                {
                    customColumns = Global.Columns;
                    if (Global.ColumnQualifiers != null)
                    {
                        _qualifiers.AddRange(Global.ColumnQualifiers);
                    }
                }

                _listView.Columns.Clear();
                foreach (CustomColumn custColumn in customColumns.Collection)
                {
                    if (!_columnBnfs.Contains(custColumn._bnf))
                    {
                        _columnBnfs.Add(custColumn._bnf);
                        _listView.Columns.Add(new string[] { custColumn.Bnf }, custColumn.Text, 150);
                    }
                }

                _listView.SelectedTreeNode = null;
                _listView.ColumnSorting = true;
            }

            /// <summary>
            /// Passed by ref so that the Global.Columns fallback reaches the caller and ShowColumns
            /// later gets a non-null set. Unlike AddColumns it adds every bnf, duplicates included,
            /// and leaves the list view's headers alone.
            /// </summary>
            public void CheckColumns(ref ColumnsInfo customColumns)
            {
                if (customColumns == null)
                {
                    customColumns = Global.Columns;
                    if (Global.ColumnQualifiers != null)
                    {
                        _qualifiers.AddRange(Global.ColumnQualifiers);
                    }
                }

                foreach (CustomColumn custColumn in customColumns.Collection)
                {
                    _columnBnfs.Add(custColumn._bnf);
                }

            }

            /// <summary>
            /// Adds one header per column, keyed by its bnf, without checking for duplicates; the
            /// argument must not be null.
            /// </summary>
            public void ShowColumns(ColumnsInfo customColumns)
            {
                foreach (CustomColumn custColumn in customColumns.Collection)
                {
                    _listView.Columns.Add(new string[] { custColumn.Bnf }, custColumn.Text, 150);
                }

                _listView.SelectedTreeNode = null;
                _listView.ColumnSorting = true;
            }
        }

        private static string columnFileName = PatchResources.GetString("ColumnHeader.VulnerableComputers");
        private static ImageList _toolbarImageList = new ImageList();
        private string _vulID;
        private string _lang;
        private string _patchRequired;
        /// <summary>
        /// Maps a "vulID-lang-patchRequired" key to its open form. Because it is static, it is
        /// shared across every instance.
        /// </summary>
        private static Hashtable existingForms = new Hashtable();

        internal static void CloseExistingForms()
        {
            // The values are copied first because closing a form runs its Closing handler, which
            // removes the key from this table while the loop would still be enumerating it.
            ArrayList list = new ArrayList(existingForms.Values);
            foreach (Form form in list)
            {
                form.Close();
            }
            existingForms.Clear();
        }

        /// <summary>
        /// Example: vulID "V1", lang "ENU" and a null patchRequired give the key "V1-ENU-", the
        /// same key as an empty patchRequired.
        /// </summary>
        public static VulnerableComputersForm Go(string vulID, string lang, string patchRequired)
        {
            string key = string.Format("{0}-{1}-{2}",
                vulID, lang, patchRequired != null ? patchRequired : "");

            VulnerableComputersForm form;

            if (existingForms.ContainsKey(key))
            {
                form = (VulnerableComputersForm)existingForms[key];
                form.Focus();
                form.ReloadContents();

                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }

                return form;
            }


            form = new VulnerableComputersForm(vulID, lang, patchRequired);
            // The designer text is used as a format string with vulID; ReloadContents sets the
            // title again when the form loads.
            form.Text = string.Format(form.Text, vulID);
            existingForms[key] = form;
            form.Show();

            return form;
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Member variable: contains the status bar of the form.
        /// </summary>
        private System.Windows.Forms.StatusBar statusBar;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter1;
        private VulnerableComputersListView listView;
        private System.Windows.Forms.ImageList tmpImageList;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnColumnSets;
        private ToolStripButton btnRefresh;
        private ToolStripButton toolStripButton1;

        /// <summary>
        /// Parallel to _columnBnfs: entry i of each describes the same column, and
        /// AddColumnQualifiers indexes both lists by that position.
        /// </summary>
        private ArrayList _qualifiers = new ArrayList();
        private ArrayList _columnBnfs = new ArrayList();
        /// <summary>
        /// Parent of the entries built by Items; it is replaced on every reload.
        /// </summary>
        private TreeListNode _rootNode;

        /// <summary>
        /// Constructor: builds a new VulnerableComputersForm.
        /// </summary>
        public VulnerableComputersForm(string vulID, string lang, string patchRequired)
        {
            _vulID = vulID;
            _lang = lang;
            _patchRequired = patchRequired;

            InitializeComponent();

            SizeGripStyle = SizeGripStyle.Hide;
            listView.SmallImageList = Global.Bitmaps._imageList;
        }

        /// <summary>
        /// Method: releases the resources used by the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VulnerableComputersForm));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnColumnSets = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.listView = new CyviVia.ManagementSuite.PatchManagement.VulnerableComputersListView();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            this.maximizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            this.closeButton.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            this.minimizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // tmpImageList
            // 
            this.tmpImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tmpImageList.ImageStream")));
            this.tmpImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.tmpImageList.Images.SetKeyName(0, "");
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listView);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnColumnSets,
            this.btnRefresh,
            this.toolStripButton1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnColumnSets
            // 
            this.btnColumnSets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnColumnSets.Image = PatchResources2.columns;
            resources.ApplyResources(this.btnColumnSets, "btnColumnSets");
            this.btnColumnSets.Name = "btnColumnSets";
            this.btnColumnSets.Click += new System.EventHandler(this.btnColumnSets_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Image = PatchResources2.refresh_transparent;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = PatchResources2.help;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // listView
            // 
            this.listView.AcceptsKeyboardInput = true;
            this.listView.AllowDrop = true;
            this.listView.CanDiscover = false;
            this.listView.CanKeyboardPaste = true;
            this.listView.ColumnSorting = true;
            this.listView.DataMember = null;
            this.listView.DataSource = null;
            resources.ApplyResources(this.listView, "listView");
            this.listView.DoSearch = false;
            this.listView.FullRowSelect = true;
            this.listView.HeaderImageList = null;
            this.listView.HideContextMenu = false;
            this.listView.HideSelection = false;
            this.listView.IsAgentList = false;
            this.listView.LabelEdit = true;
            this.listView.Name = "listView";
            this.listView.SearchColumn = 0;
            this.listView.SearchCriteria = null;
            this.listView.ShowAllOnEmptySearch = true;
            this.listView.ShowAllOnEmptySearchEnabled = false;
            this.listView.SortAscending = true;
            this.listView.SortColumn = 0;
            this.listView.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.listView.TreeView = null;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // VulnerableComputersForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.toolStrip1);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "VulnerableComputersForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.VulnerableComputersForm_Closing);
            this.Load += new System.EventHandler(this.VulnerableComputersForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.VulnerableComputersForm_HelpRequested);
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Property: returns the items of the result.
        /// </summary>
        public ArrayList Items
        {
            get
            {
                ArrayList items = new ArrayList();

                // Each read runs the query and adds new children to _rootNode, so reading it twice
                // adds every row twice. _rootNode must be set first, as ReloadContents does. The
                // result is empty when there is no SQL or no table.
                CyviViaDatabase dalsalor = DBCache.db;

                string sql = GetSql();
                if (sql != null)
                {
                    DataTable results = dalsalor.ExecuteDataTable(sql);
                    if (results != null)
                    {
                        foreach (DataRow row in results.Rows)
                        {
                            ComputerWithNoGroupMenuOptions entry = new ComputerWithNoGroupMenuOptions(row, _columnBnfs);
                            entry.ListView = listView;
                            _rootNode.Nodes.Add(entry);
                            items.Add(entry);
                        }
                    }
                }

                return items;
            }
        }

        public static Array AddColumnQualifiers(ArrayList columnList, ArrayList qualifiers, bool groupMode)
        {
            bool containsDuplicatedQualifier = false;

            // Builds a 2 x n array: row 0 holds the column bnfs and row 1 their qualifiers.
            // Example: columns [A, B] with qualifiers ["", ""] give {{A, B}, {"", ""}}. The
            // qualifiers list must be at least as long as the column list, or the indexer throws.
            Array results = new string[2, columnList.Count];
            for (int i = 0; i < columnList.Count; i++)
            {
                results.SetValue((string)columnList[i], 0, i);
                results.SetValue((string)qualifiers[i], 1, i);
            }

            if (containsDuplicatedQualifier)
            {
                StyledMessageBox.Show(
                    PatchResources.GetString("Message.QualifiersWereRemoved"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1);
            }

            return results;
        }

        private string affectedComputersCountLabel
        {
            get
            {
                // A positive scope ID picks the scoped wording of the status text.
                if (GlobalBiz.CurrentScopeIdn > 0)
                {
                    return PatchResources.GetString("Text.AffectedComputersCountScoped");
                }
                return PatchResources.GetString("Text.AffectedComputersCount");
            }
        }

        private void UpdateAffectedComputersCount()
        {
            // Counts distinct computers by tree-node ID, so several rows for one computer count
            // once. Example: rows with IDs 5, 5 and 7 give a count of 2, which fills the {0}
            // placeholder of the label.
            Dictionary<Int32, bool> computerMap = new Dictionary<Int32, bool>();
            foreach (WinConsoleListViewItem cc in listView.Items)
            {
                computerMap[cc.TreeNode.ID] = true;
            }
            statusBar.Text = string.Format(affectedComputersCountLabel, computerMap.Count);
            computerMap = null;

        }

        private string GetSql()
        {
            // String bnfs to IDAL Ids
            object columns = _columnBnfs.ToArray(); ;
            object qualifiers = AddColumnQualifiers(_columnBnfs, _qualifiers, false);
            object sortOrder = null;

            string filter = string.Format("\"Computer\".\"Detected Patch and Compliance Definitions\".\"Idn\" = \"{0}\"", 
                VulnerabilityCache.LookupIdn(_vulID, _lang));
            if (_patchRequired != null && _patchRequired.Length > 0)
            {
                filter += string.Format(" AND \"Computer\".\"Detected Patch and Compliance Definitions\".\"Patch Required\" = \"{0}\"", _patchRequired);
            }
            filter += Scope2.GetDALScopeFilter(GlobalBiz.CurrentScopeIdn);
            DBConsoleUser user = DBConsoleUser.CurrentUser;
            DBCache.IDAL.UserID = user.ID;
            string sql = DBCache.IDAL.GetSQL(
                CyviViaDatabase.Get().ConnectionString,
                filter,
                ref columns,
                ref sortOrder,
                ref qualifiers,
                0);

            return sql;
        }

        private static bool ColumnExists(ColumnsInfo ci, string find)
        {
            // The bnf strings must match exactly, with no case folding.
            foreach (CustomColumn cc in ci.Collection)
            {
                if (cc.Bnf == find)
                {
                    return true;
                }
            }
            return false;
        }

        public void ReloadContents(int columnSetID)
        {
            // Stores the ID under the same key that ReloadContents passes to ReloadContentsPrep,
            // so LoadColumns picks it up during this reload.
            PersonalSettingsIntIndexer psInt = new PersonalSettingsIntIndexer();
            psInt["PatchColumnSet"] = columnSetID;
            ReloadContents();
        }

        public void ReloadContents()
        {
            Text = string.Format(PatchResources.GetString("Text.AffectedComputersScoped"), _vulID, PatchForm.CurrentScopeName);

            // Columns must be rebuilt before Items is read, because GetSql builds the query from
            // _columnBnfs and _qualifiers. Passing true appends the patch columns, and
            // calculatedCriticalityTable adds no scan-date columns.
            ReloadContentsPrep(
                "PatchColumnSet",
                listView,
                _columnBnfs,
                _qualifiers,
                true,
                CyviVia.ManagementSuite.Data.VulnerabilityType.calculatedCriticalityTable);

            // A new root node drops the entries from the previous load. RestoreColumns applies the
            // layout that the Closing handler saves under the same node name.
            _rootNode = new TreeListNode("VulnerableComputersForm", 0, 0);
            _rootNode.ListView = listView;
            _rootNode.RestoreColumns(listView);
            this.listView.DataSource = Items;

            // Runs after the DataSource is assigned, so the count reflects the rows just loaded.
            UpdateAffectedComputersCount();
        }

        public static void ReloadContentsPrep(
            string columnset,
            WinConsoleListView listView,
            ArrayList columnBnfs,
            ArrayList qualifiers,
            bool showPatchColumns,
            VulnerabilityType whichScanDateToShow)
        {
            // Passes an empty default list, which selects the four built-in device columns.
            ReloadContentsPrep(columnset,
                listView,
                columnBnfs,
                qualifiers,
                showPatchColumns,
                whichScanDateToShow,
                new ArrayList());
        }

        /// <summary>
        /// Adds the default patch columns to the column list that is passed in.
        /// </summary>
        /// <param name="customColumns">The list of columns to add the default patch columns to.</param>
        /// <param name="qualifiers">The list of qualifiers, also to be appending to w/ a valid "" entry for each.</param>
        private static void AddPatchColumns(ColumnsInfo customColumns, ArrayList qualifiers)
        {
            // The loop assumes vulnerableComputersColumnNames is at least as long as
            // vulnerableComputersColumnBnfs, and pairs the two by index. A "" qualifier is added
            // only for columns actually added, which keeps the qualifier count matched to the
            // column count.
            CyviViaDatabase dalsalor = DBCache.db;
            Array attArray = dalsalor.IDal.OpenAttributeSet(dalsalor.ConnectionString, "Vulnerability");
            for (int i = 0; i < ChartDALQueries.vulnerableComputersColumnBnfs.Length; i++)
            {
                if (!ColumnExists(customColumns, ChartDALQueries.vulnerableComputersColumnBnfs[i]))
                {
                    customColumns.Collection.Add(new CustomColumn(dalsalor.GetLocalizedDALAttributeName("Vulnerability", ChartDALQueries.vulnerableComputersColumnNames[i]), ChartDALQueries.vulnerableComputersColumnBnfs[i]));
                    qualifiers.Add("");
                }
            }
        }

        public static void ReloadContentsPrep(
            string columnset,
            WinConsoleListView listView,
            ArrayList columnBnfs,
            ArrayList qualifiers,
            bool showPatchColumns,
            VulnerabilityType whichScanDateToShow,
            ArrayList defaultCustomColumnList)
        {
            // Overall order: clear, load the saved set or build defaults, add extra columns,
            // collect the bnfs, append the required columns, and finally show the headers.
            ColumnLoader loader = new ColumnLoader(columnset, columnBnfs, qualifiers, listView);
            loader.ClearColumns();

            Cursor.Current = Cursors.WaitCursor;

            //load the columns in the given column set. If they don't exist, then make a new Column Info. 
            ColumnsInfo columnsInfo = loader.LoadColumns();

            // No saved set: build one from the defaults, adding one "" qualifier per column so the
            // two lists stay the same length.
            if (columnsInfo == null)
            {
                columnsInfo = new ColumnsInfo();

                if (defaultCustomColumnList.Count == 0)
                {
                    //Add default columns: Device name, type, os name, and ip address
                    columnsInfo.Collection.Add(new CustomColumn(Resources.GetString("ColumnHeader.DeviceName"), Bnf.Computer.DisplayName));
                    columnsInfo.Collection.Add(new CustomColumn(Resources.GetString("ColumnHeader.Type"), Bnf.Computer.Type));
                    columnsInfo.Collection.Add(new CustomColumn(Resources.GetString("ColumnHeader.OsName"), Bnf.Computer.OperatingSystem.Name));
                    columnsInfo.Collection.Add(new CustomColumn(Resources.GetString("ColumnHeader.IPAddress"), Bnf.Computer.Network.TcpIp.Address));

                    //add the qualifiers for the device, type, os name, and ip address
                    qualifiers.Add("");
                    qualifiers.Add("");
                    qualifiers.Add("");
                    qualifiers.Add("");
                }
                else
                {
                    foreach (CustomColumn columnToAdd in defaultCustomColumnList)
                    {
                        columnsInfo.Collection.Add(new CustomColumn(columnToAdd.Text, columnToAdd.Bnf));
                        qualifiers.Add("");
                    }
                }

                if (showPatchColumns)
                {
                    AddPatchColumns(columnsInfo, qualifiers);
                }

                // calculatedCriticalityTable adds no date columns, recalculatedCriticalityTable
                // adds every date mapping, and any other type adds only the first mapping of that
                // type, because the break ends the loop.
                if (whichScanDateToShow != VulnerabilityType.calculatedCriticalityTable)
                {
                    
                    if (whichScanDateToShow == VulnerabilityType.recalculatedCriticalityTable)
                    {
                        // Add all Vulnerability Definitions Dates
                        foreach (DateDictionaryEntry entry in CVResults.dateEntryMappings)
                        {
                            columnsInfo.Collection.Add(new CustomColumn(PatchResources.GetString("ColumnHeader." + entry.DBColumnName), entry.DalColumnName));
                            qualifiers.Add("");
                        }
                    }
                    else
                    {
                        foreach (DateDictionaryEntry entry in CVResults.dateEntryMappings)
                        {
                            if (entry.Type == whichScanDateToShow)
                            {
                                columnsInfo.Collection.Add(new CustomColumn(PatchResources.GetString("ColumnHeader." + entry.DBColumnName), entry.DalColumnName));
                                qualifiers.Add("");
                                //only ADD VSE defs for business reasons, but for vul reason, force in AVBiz default attribute since
                                //quite often one is not set by default even though the other is.
                                if (whichScanDateToShow == VulnerabilityType.vse)
                                {
                                    // The check for an existing column uses the translated form of
                                    // the antivirus bnf, but the column is added with the literal,
                                    // untranslated bnf.
                                    string avBizBnf = CyviViaDatabase.Get().IDal.TranslateBNF(
                                        CyviViaDatabase.Get().ConnectionString,
                                        "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Definition Publish Date\"",
                                        "ENU",
                                        "ENU");

                                    if (!ColumnExists(columnsInfo, avBizBnf))
                                    {
                                        columnsInfo.Collection.Add(new CustomColumn(PatchResources.GetString("ColumnHeader.VirusDefinitions"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Definition Publish Date\""));
                                        qualifiers.Add("");
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                // Stores 0 under the column-set key, so later loads treat this user as having no
                // saved set until one is chosen again.
                if (Global.MainForm != null && Global.MainForm.User != null)
                {
                    PersonalSettingsIntIndexer psInt = new PersonalSettingsIntIndexer();
                    psInt[columnset] = 0;
                }
            }
            else if (showPatchColumns)
            {
                AddPatchColumns(columnsInfo, qualifiers);
            }

            // Now we check for those 'required' columns that we need to display for the app to work.
            // If these columns are empty we need to add them and fix up the qualifiers respectively.
            loader.CheckColumns(ref columnsInfo);
            // Required bnfs are appended to columnBnfs with "" qualifiers but not to columnsInfo.
            // As a result they are included in the query but get no header from ShowColumns.
            foreach (string bnf in Computer.RequiredColumns)
            {
                if (!columnBnfs.Contains(bnf))
                {
                    columnBnfs.Add(bnf);
                    qualifiers.Add("");
                }
            }

            // Only the columns in columnsInfo get headers.
            loader.ShowColumns(columnsInfo);
        }

        private void VulnerableComputersForm_Load(object sender, EventArgs e)
        {
            ReloadContents();
        }

        private void HandleConfigureColumns()
        {
            // The list is reloaded only when the dialog returns OK.
            ConfigureColumns configureColumns = new ConfigureColumns("PatchColumnSet");
            if (configureColumns.ShowDialog() == DialogResult.OK)
            {
                ReloadContents();
            }
        }

        private void VulnerableComputersForm_Closing(object sender, CancelEventArgs e)
        {
            // Builds the same key format as Go, so the next Go for these values creates a new
            // form.
            string key = string.Format("{0}-{1}-{2}",
                _vulID,
                _lang,
                _patchRequired != null ? _patchRequired : "");

            if (existingForms.ContainsKey(key))
            {
                existingForms.Remove(key);
            }

            // Uses the same node name as the root built in ReloadContents, so the layout saved
            // here is the one RestoreColumns applies next time.
            TreeListNode node = new TreeListNode("VulnerableComputersForm", 0, 0);
            node.ListView = listView;
            node.SaveColumns();
        }

        private void VulnerableComputersForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The Handled flag is checked so the help page is not opened a second time for a
            // request that was already handled.
            if (!hlpevent.Handled)
            {
                PatchForm.Help("VulnerableComputersForm");
                hlpevent.Handled = true;
            }
        }

        private void btnColumnSets_Click(object sender, EventArgs e)
        {
            HandleConfigureColumns();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            ReloadContents();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            PatchForm.Help("VulnerableComputersForm");
        }
    }
}
