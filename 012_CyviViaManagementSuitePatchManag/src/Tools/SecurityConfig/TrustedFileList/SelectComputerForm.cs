/*
 * Runs a modal dialog for picking one computer from the database, filtered by text typed into a
 * search bar. The constructor builds the list columns and does an initial unfiltered load. Each
 * search then rebuilds a SQL query from the same column list, narrows it to the current user's
 * scopes, and rebinds the list to at most 500 results. Callers read the choice through
 * SelectedComputer or ComputerName after the dialog closes with OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Results;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	public class SelectComputerForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
	{
		private IContainer components;

        private Button buttonCancel;
        private Button buttonOK;
        private ImageList imageList1;
        private ImageList imageList2;
        /// <summary>
        /// Internal rather than private, so code in the same assembly can reach the list directly.
        /// </summary>
        internal WinConsoleListView availableComputers;
        private SearchBar searchBar;
        private Panel panel2;
        private Label labelMaxAvailableComputers;
        private Label labelAvailableComputers;

		public SelectComputerForm()
		{
			InitializeComponent();

			NoResizeOnLoad = true;

            availableComputers.IgnoreDoubleClick = true;
			AddMachineColumns();
			// With "*" and column 0, GetSql turns the pattern into "%", which matches every row in
			// the first column.
			LoadMachines("*", 0);
		}

		private void AddMachineColumns()
		{
			availableComputers.SmallImageList = Global.Bitmaps._imageList;			 
            availableComputers.Columns.Clear();
            foreach (WinConsoleColumnHeader col in ComputerWithNoGroupMenuOptions.GetColumnHeaders())
            {
                availableComputers.Columns.Add(col);
            }			
			// Must run after the columns are added, so the search bar offers exactly the columns
			// that GetSql filters on.
			this.searchBar.SearchColumnItems = this.availableComputers.Columns;
		}

        public ComputerWithNoGroupMenuOptions SelectedComputer
        {
            get
            {
                if (availableComputers.SelectedItems.Count == 0) return null;
                // The "as" cast returns null when the selected row's node is not a
                // ComputerWithNoGroupMenuOptions, just as when nothing is selected.
                ComputerWithNoGroupMenuOptions selectedComputer = ((WinConsoleListViewItem)availableComputers.SelectedItems[0]).TreeNode as ComputerWithNoGroupMenuOptions;
                return selectedComputer;
            }
        }

		private string GetSql(string searchText, int columnIndex)
		{
            ArrayList columns = ComputerWithNoGroupMenuOptions.GetColumnBnfs();

			// A 2 by N array: row 0 holds each column name and row 1 an empty direction string,
			// handed to GetSQL as the sort specification.
			Array sortNames = new string[2, columns.Count];
			string filter = "";
			
			for (int i = 0; i < columns.Count; i++)
			{
				sortNames.SetValue(columns[i], 0, i);
				sortNames.SetValue("", 1, i);

				if (searchText != null && searchText.Length > 0)
				{
					// A negative columnIndex ORs the pattern across every column; otherwise only
					// the matching column is filtered.
					if (columnIndex == i || columnIndex < 0)
					{						
						if (filter.Length > 0) filter += " OR ";

						// searchText is rewritten in place, so later columns see the converted
						// form. For "abc" the first column gets "%abc%" and the next gets
						// "%%abc%%", which matches the same rows.
						if (searchText.IndexOf("*") < 0) searchText = "*" + searchText + "*";
						searchText = searchText.Replace("*", "%");
						// Double quotes are stripped because the value is placed inside a
						// double-quoted LIKE literal.
						searchText = searchText.Replace("\"", "");

						filter += string.Format("({0} LIKE \"{1}\")", columns[i], searchText);
					}
				}
			}

			object columnNames = columns.ToArray();
			object columnDirections = sortNames;
			object parmVals = null;

			if (Global.MainForm.User != null)
			{
				//filter user scopes
				if (!Global.MainForm.User.Scopes.HasAll)
				{
					// Scope narrowing is skipped when no user is set or the user has all scopes,
					// leaving the search filter as is.
					filter = Global.MainForm.User.Scopes.Filter(filter);
				}
			}

			String sql = DBCache.db.IDal.GetSQL(DBCache.db.ConnectionString, filter, ref columnNames, ref parmVals, ref columnDirections, 0);

			return sql;
		}

		//this function loads the machines matching the search text
		public void LoadMachines(string searchText, int columnIndex)
		{            
            Cursor currentCursor = Cursor.Current;

			Cursor.Current = Cursors.WaitCursor;
			
			ArrayList alist = new ArrayList();
            // The wait cursor is already showing while the query is built and run. The saved
            // cursor is put back at the end.
            string sql = GetSql(searchText, columnIndex);

			if ( sql != null )
			{
				DataTable dt = DBCache.db.ExecuteDataTable(sql);
                if (dt != null)
                {
                    ArrayList columnBnfs = ComputerWithNoGroupMenuOptions.GetColumnBnfs();
                    int i = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        ComputerWithNoGroupMenuOptions cnam = new ComputerWithNoGroupMenuOptions(dr, columnBnfs);
                        cnam.ListView = availableComputers;
                        alist.Add(cnam);

                        i++;
                        // Loading stops after 500 rows, and any further matches are never shown.
                        if (i >= 500) break;   //only load the first 500
                    }
                }
			}

			// Binding happens even when the SQL or table is null, so a failed query leaves the
			// list empty rather than stale.
			availableComputers.DataSource = alist;

			Cursor.Current = currentCursor;
		}




        private void SelectComputerForm_Load(object sender, EventArgs e)
        {
            InitializeSearchBar();
        }
        private void InitializeSearchBar()
        {
            searchBar.SearchColumnItems = this.availableComputers.Columns;
            searchBar.SearchColumnIndex = 0;
            // Resets the list's own search state so that a filter left over from an earlier use of
            // the list does not carry into this one.
            availableComputers.DoSearch = true;//start clean from previous run
            availableComputers.SearchColumn = 0;
            availableComputers.SearchCriteria = "";
        }

        public string ComputerName
        {
            get
            {
                ComputerWithNoGroupMenuOptions computer = SelectedComputer;
                return computer == null ? null : computer.DisplayName;
            }
        }

        internal static Computer GetSelectedComputer()
        {
            // Reads the main window's network view, not this dialog. It returns null when nothing
            // is selected there or the first selected node is not a Computer.
            if (Global.MainForm.NetworkView.ListView.SelectedIndices.Count < 1) return null;
            WinConsoleListViewItem vi = Global.MainForm.NetworkView.ListView.SelectedItems_VirtualOrNot[0];
            if (!(vi.TreeNode is Computer))
            {
                return null;
            }
            return vi.TreeNode as Computer;
        }

        private void Help()
        {
        }

        private void helpToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            Help();
        }

        private void SelectComputerForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Help();
            hlpevent.Handled = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
        }

        private void searchBar_Search(object sender, SearchEventArgs e)
        {
            LoadMachines(e.SearchText, e.SearchColumnIndex);
        }

        private void availableComputers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK is usable only while a row is selected, so closing with OK normally comes with a
            // selection.
            buttonOK.Enabled = (availableComputers.SelectedItems.Count >= 1);
        }

        private void availableComputers_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Setting DialogResult closes the modal dialog with OK, the same result as the OK
            // button's designer-assigned DialogResult.
            this.DialogResult = DialogResult.OK;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer-owned container is released here. The base class handles the rest.
			if (disposing)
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectComputerForm));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.availableComputers = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.searchBar = new CyviVia.ManagementSuite.WinConsole.SearchBar();
            this.labelMaxAvailableComputers = new System.Windows.Forms.Label();
            this.labelAvailableComputers = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(resources.GetObject("minimizeButton.VIBlendTheme")));
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(resources.GetObject("closeButton.VIBlendTheme")));
            // 
            // titleBarPanel
            // 
            resources.ApplyResources(this.titleBarPanel, "titleBarPanel");
            // 
            // maximizeButton
            // 
            this.maximizeButton.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(resources.GetObject("maximizeButton.VIBlendTheme")));
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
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
            this.panel2.Controls.Add(this.availableComputers);
            this.panel2.Controls.Add(this.searchBar);
            this.panel2.Name = "panel2";
            // 
            // availableComputers
            // 
            this.availableComputers.AcceptsKeyboardInput = true;
            this.availableComputers.AllowDrop = true;
            this.availableComputers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.availableComputers.CanDiscover = false;
            this.availableComputers.CanKeyboardPaste = true;
            this.availableComputers.ColumnSorting = true;
            this.availableComputers.DataMember = null;
            this.availableComputers.DataSource = null;
            resources.ApplyResources(this.availableComputers, "availableComputers");
            this.availableComputers.DoSearch = false;
            this.availableComputers.FullRowSelect = true;
            this.availableComputers.HeaderImageList = null;
            this.availableComputers.HideContextMenu = false;
            this.availableComputers.HideSelection = false;
            this.availableComputers.IsAgentList = false;
            this.availableComputers.LabelEdit = true;
            this.availableComputers.MultiSelect = false;
            this.availableComputers.Name = "availableComputers";
            this.availableComputers.SearchColumn = 0;
            this.availableComputers.SearchCriteria = null;
            this.availableComputers.ShowAllOnEmptySearch = true;
            this.availableComputers.ShowAllOnEmptySearchEnabled = true;
            this.availableComputers.SmallImageList = this.imageList2;
            this.availableComputers.SortAscending = true;
            this.availableComputers.SortColumn = 0;
            this.availableComputers.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.availableComputers.TreeView = null;
            this.availableComputers.UseCompatibleStateImageBehavior = false;
            this.availableComputers.View = System.Windows.Forms.View.Details;
            this.availableComputers.SelectedIndexChanged += new System.EventHandler(this.availableComputers_SelectedIndexChanged);
            this.availableComputers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.availableComputers_MouseDoubleClick);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList2.Images.SetKeyName(0, "");
            this.imageList2.Images.SetKeyName(1, "Good.png");
            this.imageList2.Images.SetKeyName(2, "Unknown.png");
            this.imageList2.Images.SetKeyName(3, "Bad.png");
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
            this.searchBar.Search += new CyviVia.ManagementSuite.WinConsole.SearchEventHandler(this.searchBar_Search);
            // 
            // labelMaxAvailableComputers
            // 
            resources.ApplyResources(this.labelMaxAvailableComputers, "labelMaxAvailableComputers");
            this.labelMaxAvailableComputers.Name = "labelMaxAvailableComputers";
            // 
            // labelAvailableComputers
            // 
            resources.ApplyResources(this.labelAvailableComputers, "labelAvailableComputers");
            this.labelAvailableComputers.Name = "labelAvailableComputers";
            // 
            // SelectComputerForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.labelMaxAvailableComputers);
            this.Controls.Add(this.labelAvailableComputers);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.MinimizeBox = false;
            this.Name = "SelectComputerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.VIBlendTheme = ((VIBlend.Utilities.VIBLEND_THEME)(resources.GetObject("$this.VIBlendTheme")));
            this.Load += new System.EventHandler(this.SelectComputerForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SelectComputerForm_HelpRequested);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.labelAvailableComputers, 0);
            this.Controls.SetChildIndex(this.labelMaxAvailableComputers, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
