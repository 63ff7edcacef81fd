/*
 * Abstract base for forms that show one searchable, sortable list filled by a subclass. A subclass
 * supplies the caption, the rows, the help topic and the columns. The base builds the controls,
 * puts the refresh button on the search bar and shows that bar. ReloadContents fills the list by
 * restoring saved columns and binding Items, and both refresh and column-set changes call it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;

using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public abstract class SearchableListViewForm : SaveableForm
	{
        protected TreeListNode _rootNode;

		public SearchableListView _searchableListView;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripButton btnColumnSets;
		private System.Windows.Forms.ToolStripButton btnRefresh;
		private System.Windows.Forms.ImageList tmpImageList;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panel1;
		
        public abstract string UniqueFormName { get; }

		public abstract void InitializeForm(List<object> parameters);
        protected abstract ArrayList Items { get; }
        protected abstract string HelpKey { get; }

        protected abstract void AddColumns();

        /// <summary>
        /// Columns of the inner list view, for AddColumns implementations to fill; reading it
        /// before InitializeComponent has run throws.
        /// </summary>
        protected WinConsoleColumnHeaderCollection Columns
        {
            get { return _searchableListView.ListView.Columns; }
        }

		/// <summary>
		/// InitializeComponent must run before AddColumns because Columns reads the list view it
		/// creates; AddColumns runs before any subclass constructor body, so overrides can rely
		/// only on state set up here.
		/// </summary>
		public SearchableListViewForm()
		{
            // Don't show size grip because of the status bar
            this.SizeGripStyle = SizeGripStyle.Hide;
			this.InitializeComponent();
            AddColumns();
            
            _searchableListView.SearchBar.Visible = true;
        }

        /// <summary>
        /// Virtual so subclasses can extend reloading; the caption is reset to UniqueFormName on
        /// each call.
        /// </summary>
        public virtual void ReloadContents()
        {
			// Set the caption of this form
			this.Text = UniqueFormName;
			Cursor cur = Cursor.Current;

			_rootNode = new TreeListNode("ListViewForm", 0, 0);
			_rootNode.ListView = _searchableListView.ListView;
			// Restore saved columns and visible columns
			_rootNode.RestoreColumns(this._searchableListView.ListView);
			_rootNode.ListView.OwnerDraw = true;

			// Reading Items is where the subclass queries its rows, and each reload reads it
			// again.
			this._searchableListView.ListView.DataSource = this.Items;
		}

		#region listmethods
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			this.ReloadContents();
		}

		private void toolStripButton1_Click(object sender, System.EventArgs e)
		{
			// Opens the help topic the subclass names in HelpKey.
			PatchForm.Help(this.HelpKey);
		}

		private void btnColumnSets_Click(object sender, EventArgs e)
		{
            // Uses the same column-set name as the reported-bad-patches form; on OK the list
            // reloads so the saved columns are restored.
            ConfigureColumns columns = new ConfigureColumns("ApplicationsColumnSet");
            if (columns.ShowDialog() == DialogResult.OK)
            {
                ReloadContents();
            }
        }
		#endregion
		#region componentcode
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns the image list created with it, so disposing it disposes that
				// too.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchableListViewForm));
            this.btnColumnSets = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this._searchableListView = new CyviVia.ManagementSuite.WinConsole.SearchableListView();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // 
            // btnColumnSets
            // 
            this.btnColumnSets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnColumnSets.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.columns;
            resources.ApplyResources(this.btnColumnSets, "btnColumnSets");
            this.btnColumnSets.Name = "btnColumnSets";
            this.btnColumnSets.Click += new System.EventHandler(this.btnColumnSets_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.refresh_transparent;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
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
            this.panel1.Controls.Add(this._searchableListView);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _searchableListView
            // 
            this._searchableListView.ListView.AcceptsKeyboardInput = true;
            this._searchableListView.ListView.AllowDrop = true;
            this._searchableListView.ListView.CanDiscover = false;
            this._searchableListView.ListView.CanKeyboardPaste = true;
            this._searchableListView.ListView.ColumnSorting = true;
            this._searchableListView.ListView.DataMember = null;
            this._searchableListView.ListView.DataSource = null;
            resources.ApplyResources(this._searchableListView, "listView");
            this._searchableListView.ListView.DoSearch = false;
            this._searchableListView.ListView.FullRowSelect = true;
            this._searchableListView.ListView.HeaderImageList = null;
            this._searchableListView.ListView.HideContextMenu = false;
            this._searchableListView.ListView.HideSelection = false;
            this._searchableListView.ListView.IsAgentList = false;
            this._searchableListView.ListView.LabelEdit = true;
            this._searchableListView.Name = "listView";
            this._searchableListView.ListView.SearchColumn = 0;
            this._searchableListView.ListView.SearchCriteria = null;
            this._searchableListView.ListView.ShowAllOnEmptySearch = true;
            this._searchableListView.ListView.ShowAllOnEmptySearchEnabled = false;
            this._searchableListView.ListView.SortAscending = true;
            this._searchableListView.ListView.SortColumn = 0;
            this._searchableListView.ListView.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this._searchableListView.ListView.TreeView = null;
            this._searchableListView.ListView.UseCompatibleStateImageBehavior = false;
            this._searchableListView.ListView.View = System.Windows.Forms.View.Details;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ListViewForm";
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this._searchableListView.SearchBar.AddToolStripItem(this.btnRefresh);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
