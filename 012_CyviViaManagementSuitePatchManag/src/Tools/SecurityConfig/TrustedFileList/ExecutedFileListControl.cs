/*
 * Shows the files recorded as executed on one computer in a paged, searchable, groupable list
 * view, with toolbar actions aimed at that computer. LoadControl stores the computer and pulls all
 * its files into VisibleFiles. Each page is a slice of PageNumber entries bound to the list.
 * Search moves entries between VisibleFiles and HiddenFiles, then rebinds page 0. A group-by combo
 * added to the search bar regroups the rows of the current page by one column's text. Selection
 * changes refresh the status text and the enabled toolbar buttons, and column layout is saved
 * through a helper created on Load and used on Leave.
 */
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler.ChartForms;
using static CyviVia.ManagementSuite.WinConsole.ShutdownReboot;
using PatchResources = CyviVia.ManagementSuite.PatchBiz.PatchResources;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
    /// <summary>
    /// Callers construct the control and then call LoadControl, because the toolbar handlers read
    /// members of _computer, which only LoadControl sets.
    /// </summary>
    public class ExecutedFileListControl : UserControl
    {

        /// <summary>
        /// Computer whose files are listed; set only by LoadControl and used by every toolbar
        /// action.
        /// </summary>
        private Computer _computer;
        /// <summary>
        /// Zero-based index of the page shown; starts at 0 and each search resets it to 0.
        /// </summary>
        int currentPage;
        ToolStripLabel _labelGroupBy;
        ToolStripComboBox _comboBoxGroupBy;
        /// <summary>
        /// Created in the Load handler, so the Leave handler that saves columns depends on Load
        /// having run first.
        /// </summary>
        FakeTreeNode _fakeTreeNode;
        #region Property

        /// <summary>
        /// Builds a fresh collection on each call, holding the tree node behind each selected row
        /// in the order SelectedItems yields them.
        /// </summary>
        internal TreeListNodeCollection SelectedTrustedFiles
        {
            get
            {
                TreeListNodeCollection items = new TreeListNodeCollection();
                foreach (WinConsoleListViewItem item in trustedFiles.SelectedItems)
                {
                    items.Add(item.TreeNode);
                }
                return items;
            }
        }
        #endregion

        #region Grouping

        /// <summary>
        /// Both items are right-aligned, so the label, added after the combo, is placed to the
        /// combo's left.
        /// </summary>
        private void AddGroupByToSearchBar()
        {
            //group by combo
            _comboBoxGroupBy = new ToolStripComboBox();
            _comboBoxGroupBy.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxGroupBy.Alignment = ToolStripItemAlignment.Right;
            _comboBoxGroupBy.Size = new Size(160, 25);
            _comboBoxGroupBy.SelectedIndexChanged +=
                new EventHandler(groupingComboBox_SelectedIndexChanged);
            _comboBoxGroupBy.Font = searchBar.Font;
            _comboBoxGroupBy.FlatStyle = FlatStyle.System;
            searchBar.AddToolStripItem(_comboBoxGroupBy);
            //group by label
            _labelGroupBy = new ToolStripLabel(PatchResources.GetString("SearchBar.GroupBy"));
            _labelGroupBy.Alignment = ToolStripItemAlignment.Right;
            _labelGroupBy.Font = searchBar.Font;
            searchBar.AddToolStripItem(_labelGroupBy);
        }

        /// <summary>
        /// Puts one row into the group whose header matches, ignoring case, the row's text in the
        /// chosen column, creating that group on first use.
        /// </summary>
        private void AddFileToGroup(ListViewItem file)
        {
            //remove from existing group
            file.Group = null;

            //if not grouping, return
            if (_comboBoxGroupBy.SelectedIndex <= 0) return;

            //get the group for file
            int colIndex = ((WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem).Index;
            string text = "";
            // Column 0 is read from the item's own Text; every other column comes from the
            // sub-item at the same index.
            if (colIndex == 0)
            {
                text = file.Text;
            }
            else
            {
                text = file.SubItems[colIndex].Text;
            }

            //do date translation
            DateTime parsedDate;
            // Any text that parses as a date is cut down to its short date, so timestamps from the
            // same day share one group instead of getting one group per time of day.
            if (DateTime.TryParse(text, out parsedDate))
            {
                text = parsedDate.ToShortDateString();
            }

            //find the group
            foreach (ListViewGroup g in trustedFiles.Groups)
            {
                // Headers are compared lower-cased, so "Yes" and "yes" land in one group, under
                // whichever spelling created it.
                if (g.Header.ToLower() == text.ToLower())
                {
                    file.Group = g;
                    break;
                }
            }
            

            //group doesn't exist, create it
            if (file.Group == null)
            {
                // The new group takes the row's text as its header; because rows were sorted by
                // this column first, groups are created in sorted order.
                ListViewGroup newGroup = new ListViewGroup(text);
                trustedFiles.Groups.Add(newGroup);
                file.Group = newGroup;
            }

        }

        /// <summary>
        /// Any change of the combo, including a change back to index 0, rebuilds the groups from
        /// scratch.
        /// </summary>
        private void groupingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            GroupTrustedFiles();
        }

        /// <summary>
        /// Clears every group first, so index 0 (the no-grouping entry) or no selection leaves the
        /// list ungrouped.
        /// </summary>
        private void GroupTrustedFiles()
        {
            trustedFiles.Groups.Clear();

            //if not grouping, return
            if (_comboBoxGroupBy.SelectedIndex <= 0) return;

            //sort by the grouping column
            WinConsoleColumnHeader groupColumn = (WinConsoleColumnHeader)_comboBoxGroupBy.SelectedItem;
            // Casting to object makes this a reference comparison of header instances; the list is
            // re-sorted only when the grouping column isn't already the sort column, which keeps
            // each group's rows together.
            if ((object)trustedFiles.Columns[trustedFiles.SortColumn] != groupColumn)
            {
                trustedFiles.SortColumn = groupColumn.Index;
                trustedFiles.Sort();
            }

            foreach (ListViewItem file in trustedFiles.Items)
            {
                AddFileToGroup(file);
            }
        }
        
        #endregion


        private int _maxFileCount = 50;

        /// <summary>
        /// Current page slice, rebuilt from VisibleFiles whenever the page or the filter changes
        /// and bound as the list's data source.
        /// </summary>
        List<ExecutedFileNode> Files = new List<ExecutedFileNode>();
        /// <summary>
        /// Files passing the current search, in the order pages are cut from; HiddenFiles holds the
        /// files that fail it.
        /// </summary>
        List<ExecutedFileNode> VisibleFiles = new List<ExecutedFileNode>();
        List<ExecutedFileNode> HiddenFiles = new List<ExecutedFileNode>();
        /// <summary>
        /// Page size, not a page index: each page shows up to this many entries. With 12,000
        /// visible files, page 0 shows entries 0–4999, page 1 shows 5000–9999 and page 2 shows the
        /// last 2000.
        /// </summary>
        int PageNumber = 5000;

        /// <summary>
        /// Group-by items are added here, after the designer code has created the search bar they
        /// go into.
        /// </summary>
        public ExecutedFileListControl()
        {
            InitializeComponent();
            AddGroupByToSearchBar();
        }

        /// <summary>
        /// Stores the computer, loads its files, then calls the selection handler with null
        /// arguments so the toolbar state and status text match the new list.
        /// </summary>
        public void LoadControl(Computer computer, int maxFileCount)
        {
            _computer = computer;
            _maxFileCount = maxFileCount;
            LoadExecutedFiles();
            trustedFiles_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Sets the reputation image list and adds the list columns, then creates the helper that
        /// persists column layout for the list, search bar and group-by combo under a fixed key.
        /// </summary>
        private void TrustedFileListControl_Load(object sender, EventArgs e)
        {
            trustedFiles.SmallImageList = TrustedFile.GetReputationImageList();
            ExecutedFileNode.AddColumns(trustedFiles.Columns, true);

            //Make the controls behave like a tree node for column persistence.
            _fakeTreeNode = new FakeTreeNode("ImportTrustedFilesForm",
                                             trustedFiles,
                                             searchBar,
                                             _comboBoxGroupBy);
        }

        /// <summary>
        /// Fetches every executed file for the computer, wraps each in a node appended to
        /// VisibleFiles, and binds the slice for currentPage. The first row is selected before
        /// groups and nav buttons are refreshed, and the wait cursor is restored at the end.
        /// </summary>
        private void LoadExecutedFiles()
        {
            Cursor oldCurs = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            var files = ExecutedFile.GetFiles(_computer.ID);
            for (int i = 0; i < files.Count; i++)
            {
                VisibleFiles.Add(new ExecutedFileNode(files[i]));
            }
            Files = VisibleFiles.Skip(PageNumber * currentPage).Take(PageNumber).ToList();
            trustedFiles.DataSource = Files;
            trustedFiles.SelectFirstListItem();
            GroupTrustedFiles();
            UpdateNavButtons();
            Cursor.Current = oldCurs;
        }
        /// <summary>
        /// Previous is enabled on any page after the first; Next only while a later page has
        /// entries. With 12,000 files on page 1, (1+1)*5000 = 10,000 &lt; 12,000 keeps Next on; on
        /// page 2, 15,000 &gt;= 12,000 turns it off.
        /// </summary>
        private void UpdateNavButtons()
        {
            buttonPrevPage.Enabled = (currentPage == 0) ? false : true;
            buttonNextPage.Enabled = ((currentPage + 1) * PageNumber >= VisibleFiles.Count) ? false : true;
        }

        /// <summary>
        /// There is no bound check here; it relies on UpdateNavButtons disabling Next on the last
        /// page.
        /// </summary>
        private void buttonNextPage_Click(object sender, EventArgs e)
        {
            currentPage++;
            ShowCurrentPage();
        }

        private void buttonPrevPage_Click(object sender, EventArgs e)
        {
            // The guard keeps the page index from going below zero.
            if (currentPage > 0) currentPage--;
            ShowCurrentPage();
        }

        /// <summary>
        /// Recomputes the slice, rebinds it, rebuilds groups for the new rows, then refreshes the
        /// nav buttons, toolbar and status.
        /// </summary>
        private void ShowCurrentPage()
        {
            Files = VisibleFiles.Skip(PageNumber * currentPage).Take(PageNumber).ToList();
            trustedFiles.DataSource = Files;
            GroupTrustedFiles();
            UpdateNavButtons();
            trustedFiles_SelectedIndexChanged(null, null);
        }

        private void TrustedFileListControl_Leave(object sender, EventArgs e)
        {
            _fakeTreeNode.SaveColumns();
        }

        /// <summary>
        /// Each search button hands the list a menu command looked up by resource key; these
        /// buttons are enabled only while rows are selected (see UpdateToolButtons).
        /// </summary>
        private void toolStripButtonSearchWeb_Click(object sender, EventArgs e)
        {            
            trustedFiles.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.SearchGoogle"));
        }

        private void toolStripButtonSearchLDCommunity_Click(object sender, EventArgs e)
        {
            trustedFiles.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.SearchLDCommunity"));
        }

        private void toolStripButtonSearchVirtusTotal_Click(object sender, EventArgs e)
        {
            trustedFiles.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.SearchVirusTotal"));
        }

        /// <summary>
        /// The status shows the selected count against the rows bound for the current page, not
        /// against every loaded file.
        /// </summary>
        private void UpdateStatus()
        {
            labelStatus.Text = string.Format(PatchResources.GetString("StatusBar.FileListItemsSelected"),
                trustedFiles.SelectedItems.Count,
                trustedFiles.Items.Count);
        }

        /// <summary>
        /// The AV scan button's state is updated only once a computer is set; the four search
        /// buttons need at least one selected row.
        /// </summary>
        private void UpdateToolButtons()
        {
            if (_computer != null)
            {
                toolStripButtonRunAVScan.Enabled = PatchForm.IsQuameniaAvInstalledAndLicensed(_computer);
            }
            bool enabled = (trustedFiles.SelectedItems.Count > 0);
            toolStripButtonSearchLDCommunity.Enabled = enabled;
            toolStripButtonSearchGoogle.Enabled = enabled;
            toolStripButtonSearchVirtusTotal.Enabled = enabled;
            toolStripButtonSearchIOCBucket.Enabled = enabled;
        }

        private void toolStripButtonSearchIOCBucket_Click(object sender, EventArgs e)
        {
            trustedFiles.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.SearchIOCBucket"));
        }

        private void trustedFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateToolButtons();
            UpdateStatus();
        }

        /// <summary>
        /// Copies the first selected row's text to the clipboard, when it has any, before starting
        /// the inventory action for the computer.
        /// </summary>
        private void toolStripButtonInventory_Click(object sender, EventArgs e)
        {
            if (trustedFiles.SelectedItems.Count > 0 && !String.IsNullOrEmpty(trustedFiles.SelectedItems[0].Text))
                Clipboard.SetText(trustedFiles.SelectedItems[0].Text);
            WinConsole.Diagnostics.HandleInventoryClick(_computer.ID);
        }

        /// <summary>
        /// The stored IP address is unpadded before it is passed along with the computer's ID, name
        /// and device ID.
        /// </summary>
        private void toolStripButtonHTML5RC_Click(object sender, EventArgs e)
        {
            var computerIpAddress = CyviVia.ManagementSuite.Database.IpAddressString.Unpad(_computer.IpAddress);
            var deviceId = _computer.DeviceID;
            WinConsole.Diagnostics.HandleRemoteControlClick(_computer.ID, _computer.Name, computerIpAddress, deviceId);
        }

        private void toolStripButtonSecurityAndPatch_Click(object sender, EventArgs e)
        {
            SingleComputerVulnerabilitiesForm.Go(_computer);
        }

        /// <summary>
        /// Diagnostics takes a list, so the single computer is wrapped in one.
        /// </summary>
        private void toolStripButtonDiagnostics_Click(object sender, EventArgs e)
        {
            List<Computer> comps = new List<Computer>();
            comps.Add(_computer);
            Computer.HandleLaunchDiagnostics(comps);
        }

        /// <summary>
        /// Search text made only of '*' and spaces counts as empty and appends every hidden file
        /// back to the end of VisibleFiles. Otherwise non-matching visible files are hidden and
        /// matching hidden ones restored, so each search filters all loaded files rather than just
        /// the previous result.
        /// </summary>
        private void searchBar_Search(object sender, SearchEventArgs e)
        {
            if (e.SearchText.Replace('*', ' ').Trim().Length == 0)
            {
                VisibleFiles.AddRange(HiddenFiles);
                HiddenFiles.Clear();
            }
            else
            {
                // Files hidden by this search wait here until the second loop ends, so they aren't
                // retested against the text they just failed.
                List<ExecutedFileNode> SearchHiddenFiles = new List<ExecutedFileNode>();
                int UpperBound = VisibleFiles.Count;
                // Walking backward keeps the indices still to visit valid as entries are removed.
                for (int i = UpperBound - 1; i >= 0; i--)
                {
                    ExecutedFileNode aNode = VisibleFiles[i];
                    if (!IsMatch(aNode, e.SearchColumnIndex, e.SearchText))
                    {
                        SearchHiddenFiles.Add(aNode);
                        VisibleFiles.Remove(aNode);
                    }
                }
                UpperBound = HiddenFiles.Count;
                for (int i = UpperBound - 1; i >= 0; i--)
                {
                    ExecutedFileNode aNode = HiddenFiles[i];
                    if (IsMatch(aNode, e.SearchColumnIndex, e.SearchText))
                    {
                        VisibleFiles.Add(aNode);
                        HiddenFiles.Remove(aNode);
                    }
                }
                HiddenFiles.AddRange(SearchHiddenFiles);
            }
            // Results always start again on page 0.
            currentPage = 0;
            Files = VisibleFiles.Skip(PageNumber * currentPage).Take(PageNumber).ToList();
            trustedFiles.DataSource = Files;
            UpdateNavButtons();
            trustedFiles_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Case-insensitive substring test, done by upper-casing both sides. Column index -1 means
        /// any column; otherwise only the field named by that column's first Fields entry is
        /// tested. Null text fields never match. The numeric counts are matched on their decimal
        /// text, so a search for "1" matches a NumComputers of 12.
        /// </summary>
        private bool IsMatch(ExecutedFileNode eNode, int searchColumnIndex, string searchText)
        {
            string searchTextForQuery = searchText.ToUpper();
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "FileName")
            {
                if (eNode.FileName != null && eNode.FileName.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "Trusted")
            {
                if (eNode.Trusted != null && eNode.Trusted.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "CyviViaTrusted")
            {
                if (eNode.CyviViaTrusted != null && eNode.CyviViaTrusted.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "NumComputers")
            {
                if (eNode.NumComputers.ToString().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "NumTrustLists")
            {
                if (eNode.NumTrustLists.ToString().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "Version")
            {
                if (eNode.Version != null && eNode.Version.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "CompanyName")
            {
                if (eNode.CompanyName != null && eNode.CompanyName.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "ProductName")
            {
                if (eNode.ProductName != null && eNode.ProductName.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "MD5Hash")
            {
                if (eNode.MD5Hash != null && eNode.MD5Hash.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "SHA1Hash")
            {
                if (eNode.SHA1Hash != null && eNode.SHA1Hash.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }
            if (searchColumnIndex == -1 || trustedFiles.Columns[searchColumnIndex].Fields[0] == "SHA256Hash")
            {
                if (eNode.SHA256Hash != null && eNode.SHA256Hash.ToUpper().Contains(searchTextForQuery))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The single computer is passed in an ArrayList. AfterOKClose runs only when the dialog
        /// returns OK, and an exception from either step is caught and ignored.
        /// </summary>
        private void toolStripButtonRunAVScan_Click(object sender, EventArgs e)
        {
            try
            {
                ArrayList computers = new ArrayList();
                computers.Add(_computer);
                AVScanNow scanNowForm = new AVScanNow(computers);
                DialogResult dRslt = scanNowForm.ShowDialog();
                if (dRslt == DialogResult.OK)
                {
                    scanNowForm.AfterOKClose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Follows the AV scan pattern: a one-computer list, with the follow-up step only on OK.
        /// </summary>
        private void toolStripButtonShutdownOrReboot_Click(object sender, EventArgs e)
        {
            try
            {
                ArrayList computers = new ArrayList();
                computers.Add(_computer);
                RebootShutdownNow scanNowForm = new RebootShutdownNow(computers);
                if (DialogResult.OK == scanNowForm.ShowDialog())
                {
                    scanNowForm.AfterOKClose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The help URL is a format string filled in with the topic key "AppInfo".
        /// </summary>
        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            CyviVia.ManagementSuite.WinConsole.Help.HelpApi.Help.ShowHelp(string.Format(CyviVia.ManagementSuite.PatchBiz.PatchResources.HelpURL, "AppInfo"));
        }

        private void toolStripButtonExtendedInfo_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the connections form for the file in the first selected row, reading
        /// FileInfoID.Value, so it expects a selected row that has an ID.
        /// </summary>
        private void trustedFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ExecutedFileNode eNode = ((WinConsoleListViewItem)trustedFiles.SelectedItems[0]).TreeNode as ExecutedFileNode;
            ExeFileConnectionsForm frm = new ExeFileConnectionsForm(_computer, eNode.FileInfoID.Value);
            frm.ShowDialog();
        }

        /// <summary>
        /// Wired to the data sync button. Mac computers get LDMsi; otherwise virtual hosts,
        /// identified by their hardware monitoring type, get RefreshAndForget; all others get
        /// InventoryScan, each with "-sync" as the argument.
        /// </summary>
        private void toolStripBtnInvScan_Click(object sender, EventArgs e)
        {
            ShutdownRebootForm.Go(_computer, 
                                  _computer.IsMac ? CommandType.LDMsi : 
                                      Computer.IsVHost(_computer.HWMonitoringType) ?
                                                      CommandType.RefreshAndForget :
                                                      CommandType.InventoryScan, string.Empty, "-sync");
        }

        #region Component Designer generated code

        private IContainer components = null;
        private Panel panelTop;
        private Panel panelMain;
        private WinConsoleListView trustedFiles;
        private SearchBar searchBar;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonHelp;
        private Button buttonNextPage;
        private Button buttonPrevPage;
        private Label labelStatus;
        private Panel panelBottom;
        private ToolStripButton toolStripButtonSearchGoogle;
        private ToolStripButton toolStripButtonSearchVirtusTotal;
        private ToolStripButton toolStripButtonSearchLDCommunity;
        private ToolStripButton toolStripButtonSearchIOCBucket;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonDiagnostics;
        private ToolStripButton toolStripButtonInventory;
        private ToolStripButton toolStripButtonHTML5RC;
        private ToolStripButton toolStripButtonSecurityAndPatch;
        private ToolStripButton toolStripButtonRunAVScan;
        private ToolStripButton toolStripButtonShutdownOrReboot;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonExtendedInfo;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripBtnDataSync;
        private ToolStripSeparator toolStripSeparator5;

        /// <summary>
        /// Disposes the designer container only when disposing, then always the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls, wires their events and applies localized resources. Layout is
        /// suspended while the children are added and resumed at the end, so it runs once.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExecutedFileListControl));
            this.labelStatus = new Label();
            this.buttonNextPage = new Button();
            this.buttonPrevPage = new Button();
            this.panelTop = new Panel();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonDiagnostics = new ToolStripButton();
            this.toolStripButtonInventory = new ToolStripButton();
            this.toolStripButtonSecurityAndPatch = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButtonHTML5RC = new ToolStripButton();
            this.toolStripButtonRunAVScan = new ToolStripButton();
            this.toolStripButtonShutdownOrReboot = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButtonExtendedInfo = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButtonSearchLDCommunity = new ToolStripButton();
            this.toolStripButtonSearchGoogle = new ToolStripButton();
            this.toolStripButtonSearchVirtusTotal = new ToolStripButton();
            this.toolStripButtonSearchIOCBucket = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripBtnDataSync = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripButtonHelp = new ToolStripButton();
            this.panelMain = new Panel();
            this.trustedFiles = new WinConsoleListView();
            this.searchBar = new SearchBar();
            this.panelBottom = new Panel();
            this.panelTop.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // buttonNextPage
            // 
            resources.ApplyResources(this.buttonNextPage, "buttonNextPage");
            this.buttonNextPage.Name = "buttonNextPage";
            this.buttonNextPage.UseVisualStyleBackColor = true;
            this.buttonNextPage.Click += new EventHandler(this.buttonNextPage_Click);
            // 
            // buttonPrevPage
            // 
            resources.ApplyResources(this.buttonPrevPage, "buttonPrevPage");
            this.buttonPrevPage.Name = "buttonPrevPage";
            this.buttonPrevPage.UseVisualStyleBackColor = true;
            this.buttonPrevPage.Click += new EventHandler(this.buttonPrevPage_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonDiagnostics,
                this.toolStripButtonInventory,
                this.toolStripButtonSecurityAndPatch,
                this.toolStripSeparator2,
                this.toolStripButtonHTML5RC,
                this.toolStripButtonRunAVScan,
                this.toolStripButtonShutdownOrReboot,
                this.toolStripSeparator3,
                this.toolStripButtonExtendedInfo,
                this.toolStripSeparator4,
                this.toolStripButtonSearchLDCommunity,
                this.toolStripButtonSearchGoogle,
                this.toolStripButtonSearchVirtusTotal,
                this.toolStripButtonSearchIOCBucket,
                this.toolStripSeparator1,
                this.toolStripBtnDataSync,
                this.toolStripSeparator5,
                this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = ToolStripRenderMode.System;
            // 
            // toolStripButtonDiagnostics
            // 
            this.toolStripButtonDiagnostics.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDiagnostics.Image = PatchResources2.diagnostics16;
            resources.ApplyResources(this.toolStripButtonDiagnostics, "toolStripButtonDiagnostics");
            this.toolStripButtonDiagnostics.Name = "toolStripButtonDiagnostics";
            this.toolStripButtonDiagnostics.Click += new EventHandler(this.toolStripButtonDiagnostics_Click);
            // 
            // toolStripButtonInventory
            // 
            this.toolStripButtonInventory.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonInventory.Image = PatchResources2.Inventory;
            resources.ApplyResources(this.toolStripButtonInventory, "toolStripButtonInventory");
            this.toolStripButtonInventory.Name = "toolStripButtonInventory";
            this.toolStripButtonInventory.Click += new EventHandler(this.toolStripButtonInventory_Click);
            // 
            // toolStripButtonSecurityAndPatch
            // 
            this.toolStripButtonSecurityAndPatch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSecurityAndPatch.Image = PatchResources2.Patch;
            resources.ApplyResources(this.toolStripButtonSecurityAndPatch, "toolStripButtonSecurityAndPatch");
            this.toolStripButtonSecurityAndPatch.Name = "toolStripButtonSecurityAndPatch";
            this.toolStripButtonSecurityAndPatch.Click += new EventHandler(this.toolStripButtonSecurityAndPatch_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonHTML5RC
            // 
            this.toolStripButtonHTML5RC.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHTML5RC.Image = PatchResources2.RemoteControl;
            resources.ApplyResources(this.toolStripButtonHTML5RC, "toolStripButtonHTML5RC");
            this.toolStripButtonHTML5RC.Name = "toolStripButtonHTML5RC";
            this.toolStripButtonHTML5RC.Click += new EventHandler(this.toolStripButtonHTML5RC_Click);
            // 
            // toolStripButtonRunAVScan
            // 
            this.toolStripButtonRunAVScan.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRunAVScan.Image = PatchResources2.avUpdateBig;
            resources.ApplyResources(this.toolStripButtonRunAVScan, "toolStripButtonRunAVScan");
            this.toolStripButtonRunAVScan.Name = "toolStripButtonRunAVScan";
            this.toolStripButtonRunAVScan.Click += new EventHandler(this.toolStripButtonRunAVScan_Click);
            // 
            // toolStripButtonShutdownOrReboot
            // 
            this.toolStripButtonShutdownOrReboot.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShutdownOrReboot.Image = PatchResources2.reboot16;
            resources.ApplyResources(this.toolStripButtonShutdownOrReboot, "toolStripButtonShutdownOrReboot");
            this.toolStripButtonShutdownOrReboot.Name = "toolStripButtonShutdownOrReboot";
            this.toolStripButtonShutdownOrReboot.Click += new EventHandler(this.toolStripButtonShutdownOrReboot_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonExtendedInfo
            // 
            this.toolStripButtonExtendedInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonExtendedInfo, "toolStripButtonExtendedInfo");
            this.toolStripButtonExtendedInfo.Name = "toolStripButtonExtendedInfo";
            this.toolStripButtonExtendedInfo.Click += new EventHandler(this.toolStripButtonExtendedInfo_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonSearchLDCommunity
            // 
            this.toolStripButtonSearchLDCommunity.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSearchLDCommunity.Image = PatchResources2.LDCommunity;
            resources.ApplyResources(this.toolStripButtonSearchLDCommunity, "toolStripButtonSearchLDCommunity");
            this.toolStripButtonSearchLDCommunity.Name = "toolStripButtonSearchLDCommunity";
            this.toolStripButtonSearchLDCommunity.Click += new EventHandler(this.toolStripButtonSearchLDCommunity_Click);
            // 
            // toolStripButtonSearchGoogle
            // 
            this.toolStripButtonSearchGoogle.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSearchGoogle.Image = PatchResources2.Discovery;
            resources.ApplyResources(this.toolStripButtonSearchGoogle, "toolStripButtonSearchGoogle");
            this.toolStripButtonSearchGoogle.Name = "toolStripButtonSearchGoogle";
            this.toolStripButtonSearchGoogle.Click += new EventHandler(this.toolStripButtonSearchWeb_Click);
            // 
            // toolStripButtonSearchVirtusTotal
            // 
            this.toolStripButtonSearchVirtusTotal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSearchVirtusTotal.Image = PatchResources2.virustotal16;
            resources.ApplyResources(this.toolStripButtonSearchVirtusTotal, "toolStripButtonSearchVirtusTotal");
            this.toolStripButtonSearchVirtusTotal.Name = "toolStripButtonSearchVirtusTotal";
            this.toolStripButtonSearchVirtusTotal.Click += new EventHandler(this.toolStripButtonSearchVirtusTotal_Click);
            // 
            // toolStripButtonSearchIOCBucket
            // 
            this.toolStripButtonSearchIOCBucket.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSearchIOCBucket.Image = PatchResources2.IOC_Bucket16;
            resources.ApplyResources(this.toolStripButtonSearchIOCBucket, "toolStripButtonSearchIOCBucket");
            this.toolStripButtonSearchIOCBucket.Name = "toolStripButtonSearchIOCBucket";
            this.toolStripButtonSearchIOCBucket.Click += new EventHandler(this.toolStripButtonSearchIOCBucket_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripBtnDataSync
            // 
            this.toolStripBtnDataSync.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripBtnDataSync, "toolStripBtnDataSync");
            this.toolStripBtnDataSync.Name = "toolStripBtnDataSync";
            this.toolStripBtnDataSync.Click += new EventHandler(this.toolStripBtnInvScan_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = PatchResources2.help;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Click += new EventHandler(this.toolStripButtonHelp_Click);
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = SystemColors.Control;
            this.panelMain.BorderStyle = BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.trustedFiles);
            this.panelMain.Controls.Add(this.searchBar);
            this.panelMain.Name = "panelMain";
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
            this.trustedFiles.SelectedIndexChanged += new EventHandler(this.trustedFiles_SelectedIndexChanged);
            this.trustedFiles.MouseDoubleClick += new MouseEventHandler(this.trustedFiles_MouseDoubleClick);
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
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelStatus);
            this.panelBottom.Controls.Add(this.buttonNextPage);
            this.panelBottom.Controls.Add(this.buttonPrevPage);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // ExecutedFileListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.ForeColor = SystemColors.WindowText;
            this.Name = "ExecutedFileListControl";
            this.Load += new EventHandler(this.TrustedFileListControl_Load);
            this.Leave += new EventHandler(this.TrustedFileListControl_Leave);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
