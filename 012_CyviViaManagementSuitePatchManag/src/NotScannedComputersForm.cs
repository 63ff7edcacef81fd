/*
 * Lists, in its own window, the computers that have not been scanned for one vulnerability or for
 * one vulnerability group. Go keeps at most one window per id in a static table. Closing a window
 * removes its entry and saves its column layout. ReloadContents prepares the column set and
 * qualifier lists through VulnerableComputersForm.ReloadContentsPrep. It then binds Items, which
 * fetches the not-scanned computer ids, queries them in batches of 100 using SQL from GetSql, and
 * wraps each row for the list view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using IDALLib;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for NotScannedComputersForm.
	/// </summary>
	[DesignerCategory("Form")]
	public class NotScannedComputersForm : WinConsole.SaveableForm
	{
		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panel1;
		public VulnerableComputersListView listView;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton btnColumnSets;
		private System.Windows.Forms.ToolStripButton btnRefresh;
		private System.Windows.Forms.ToolStripButton btnHelp;
		static string columnFileName = PatchResources.GetString("ColumnHeader.NotScannedComputers");
		/// <summary>
		/// Closes all open NotScannedComputersForm windows.
		/// </summary>
		static internal void CloseExistingForms()
		{
			// The values are copied first because Close raises Closing, and that handler removes
			// the entry from existingForms; enumerating the Hashtable while it changes would
			// throw.
			ArrayList a = new ArrayList(existingForms.Values);
			foreach (Form f in a)
				f.Close();
			existingForms.Clear();
		}

		/// <summary>
		/// Keys are "G" or "V" followed by the id, and each value is the open form.
		/// </summary>
		static Hashtable existingForms = new Hashtable();
		static string language = CyviViaDatabase.Get().CurrentLanguage;
		/// <summary>
		/// One window per id: a second request for the same id focuses and reloads the open window
		/// instead of creating another. A group and a single vulnerability with the same id use
		/// different keys.
		/// </summary>
		static internal void Go(string name, bool isGroup, int groupOrVulIdn)
		{
			// For example, group 7 gives "G7" and vulnerability 7 gives "V7".
			string key = (isGroup ? "G" : "V") + groupOrVulIdn.ToString();
			if (existingForms.ContainsKey(key))
			{
				NotScannedComputersForm f = (NotScannedComputersForm)existingForms[key];
				f.Focus();
				f.ReloadContents();
				if (f.WindowState == FormWindowState.Minimized)
					f.WindowState = FormWindowState.Normal;
			}
			else
			{
				NotScannedComputersForm f = new NotScannedComputersForm(isGroup, groupOrVulIdn, name);
				// VulnerableComputersForm_Closing removes this entry.
				existingForms[key] = f;
				f.Show();
			}
		}

		bool _isGroup;
		string _name;
		int _idn;
		/// <summary>
		/// Both lists are passed to ReloadContentsPrep, then read by GetSql and by each row
		/// wrapper, so ReloadContents has to run before Items is read.
		/// </summary>
		ArrayList _qualifiers = new ArrayList();
		ArrayList _columnBnfs = new ArrayList();

		public NotScannedComputersForm(bool isGroup, int groupOrVulIdn, string name)
		{
			_name = name;
			_isGroup = isGroup;
			_idn = groupOrVulIdn;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SizeGripStyle = SizeGripStyle.Hide;

			//set the imaglist
			listView.SmallImageList = Global.Bitmaps._imageList;
		}

		#region Windows Form Designer generated code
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotScannedComputersForm));
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.listView = new CyviVia.ManagementSuite.PatchManagement.VulnerableComputersListView();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnColumnSets = new System.Windows.Forms.ToolStripButton();
			this.btnRefresh = new System.Windows.Forms.ToolStripButton();
			this.btnHelp = new System.Windows.Forms.ToolStripButton();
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
			// statusBar
			// 
			resources.ApplyResources(this.statusBar, "statusBar");
			this.statusBar.Name = "statusBar";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.listView);
			this.panel1.Controls.Add(this.toolStrip1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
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
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnColumnSets,
            this.btnRefresh,
            this.btnHelp});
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
			// btnHelp
			// 
			this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnHelp.Image = PatchResources2.help;
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// NotScannedComputersForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.statusBar);
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "NotScannedComputersForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.VulnerableComputersForm_Closing);
			this.Load += new System.EventHandler(this.VulnerableComputersForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NotScannedComputersForm_HelpRequested);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Joins count ids, starting at startIndex, into a comma list; for ids [5,8,9], start 1 and
		/// count 2 it gives "8,9". The loop tests only count, so the caller keeps startIndex+count
		/// within the list. A count of 0 gives "".
		/// </summary>
		string MakeInClause(List<int> ids, int startIndex, int count)
		{
			string s = "";

			for (int i = startIndex; count > 0; --count, ++i)
				s = s + ids[i].ToString() + ",";

			return s.TrimEnd(',');
		}

		public ArrayList Items
		{
			get
			{
				// Each read runs the database queries again.
				ArrayList vulnerableComputers = new ArrayList();

				CyviViaDatabase ldDB = DBCache.db;

				List<int> notScannedIdns = null;
				if (_isGroup)
					notScannedIdns = Vulnerability.GetNotScannedIdnsForGroup(_idn);
				else
					notScannedIdns = Vulnerability.GetNotScannedIdnsForVulnerability(_idn);


				// 250 ids give batches at 0, 100 and 200 with counts 100, 100 and Math.Min(100,
				// 50) = 50.
				for (int i = 0; i < notScannedIdns.Count; i += 100)
				{
					string idnInClause = MakeInClause(notScannedIdns, i, Math.Min(100, notScannedIdns.Count - i));
					//have to strip out the last ,
					string sql = GetSql(idnInClause);
					// A batch with no SQL or no table is skipped, and its computers are left out
					// of the list.
					if (sql == null)
						continue;

					DataTable computers = ldDB.ExecuteDataTable(sql);
					if (computers == null)
						continue;

					foreach (DataRow compRow in computers.Rows)
					{
						ComputerWithNoGroupMenuOptions comp = new ComputerWithNoGroupMenuOptions(compRow, _columnBnfs);

						comp.ListView = listView;

						vulnerableComputers.Add(comp);
					}
				}

				return vulnerableComputers;
			}
		}

		private string GetSql(string inClause)
		{
			// Passes the selected columns and their qualifiers to IDAL, which turns the ID
			// restriction plus the scope filter into SQL.
			object topBnfs = _columnBnfs.ToArray();
			object filter = VulnerableComputersForm.AddColumnQualifiers(_columnBnfs, _qualifiers, false);

			//The set of supported parameters now requires that the args be passed back as nulls since we aren't using them.
			object sqlArgs = null;

			// An inClause of "8,9" gives ("Computer"."ID" in (8,9)).
			string combinedBNF = string.Format(@"(""Computer"".""ID"" in ({0}))", inClause);

			combinedBNF += Scope2.GetDALScopeFilter(GlobalBiz.CurrentScopeIdn);

			//This is a new setting which will mark the current user in the recordset object
			DBCache.IDAL.UserID = DBConsoleUser.CurrentUser.ID;

			string SQL = DBCache.IDAL.GetSQL(CyviViaDatabase.Get().ConnectionString, combinedBNF, ref topBnfs, ref sqlArgs, ref filter, 0);

			return SQL;
		}

		public void ReloadContents(int columnSetID)
		{
			// Stores the set per user, for example "NotScannedColumnSet3" for user 3, under the
			// prefix that ReloadContents passes to ReloadContentsPrep.
			PatchSettings.SetIntValue("NotScannedColumnSet" + Global.MainForm.User.ID.ToString(), columnSetID);
			ReloadContents();
		}

		string affectedComputersCountLabel
		{
			get
			{
				// A scope id above 0 selects the scoped wording.
				if (GlobalBiz.CurrentScopeIdn > 0)
					return PatchResources.GetString("Text.AffectedComputersCountScoped");
				return PatchResources.GetString("Text.AffectedComputersCount");
			}
		}

		public void ReloadContents()
		{
			this.Text = string.Format(PatchResources.GetString("Text.NotScannedComputersScoped"), _name, PatchForm.CurrentScopeName, PatchTask.LastRunTimeAsString);
			Cursor oldCursor = Cursor.Current;
			VulnerableComputersForm.ReloadContentsPrep("NotScannedColumnSet", listView, _columnBnfs, _qualifiers, false, VulnerabilityType.NotScanned);

			TreeListNode node = new TreeListNode("NotScannedComputersForm", 0, 0);
			node.ListView = listView;


			// Restores the layout saved under the same node name when the window closed.
			node.RestoreColumns(listView);

			listView.DataSource = Items;

			// The count is read after binding, so it reflects the rows that were actually loaded.
			string status = string.Format(affectedComputersCountLabel, listView.Items.Count);

			statusBar.Text = status;

			Cursor.Current = oldCursor;
		}

		private void VulnerableComputersForm_Load(object sender, System.EventArgs e)
		{
			ReloadContents();
		}

		private void HandleConfigureColumns()
		{
			ConfigureColumns form = new ConfigureColumns("NotScannedColumnSet");
			if (form.ShowDialog() == DialogResult.OK)
				ReloadContents();
		}

		private void VulnerableComputersForm_Closing(object sender, CancelEventArgs e)
		{
			// This must build the same key as Go, or the table keeps a stale entry and Go would
			// reuse a closed form.
			string key = (_isGroup ? "G" : "V") + _idn.ToString();
			if (existingForms.ContainsKey(key))
				existingForms.Remove(key);

			TreeListNode node = new TreeListNode("NotScannedComputersForm", 0, 0);
			node.ListView = listView;
			node.SaveColumns();

		}

		private void btnColumnSets_Click(object sender, System.EventArgs e)
		{
			HandleConfigureColumns();
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			ReloadContents();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			PatchForm.Help("NotScannedComputersForm");
		}

		private void NotScannedComputersForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// The check opens help only once when the event has already been handled.
			if (hlpevent.Handled == false)
			{
				hlpevent.Handled = true;
				PatchForm.Help("NotScannedComputersForm");
			}
		}

	}

}
