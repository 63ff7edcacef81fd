/*
 * Shows, in one window per issue report and application, the published patch vulnerabilities
 * reported bad for that report, each paired with its reported impact. Go either reuses the open
 * window registered under the report id and application name or creates, registers and shows a new
 * one. The FormClosing handler removes that entry, so a later Go builds a fresh window.
 * ReloadContents sets the caption, restores saved columns, appends the Impact column and binds the
 * list to Items. Items queries the data afresh on every read, so each refresh or column change
 * rebuilds the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class ReportedBadPatchesForm : SaveableForm
	{
		/// <summary>
		/// Report id and application name together form the registry key in existingForms and
		/// select which data Items loads.
		/// </summary>
		private int _patchIssueReportId;
		private string _appName;
		
		public ReportedBadPatchesListView listView;
		TreeListNode _rootNode;

		/// <summary>
		/// Static registry shared by all instances, mapping each report/application key to its open
		/// window so Go keeps at most one window per key.
		/// </summary>
		private static Hashtable existingForms = new Hashtable();

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton btnColumnSets;
		private System.Windows.Forms.ToolStripButton btnRefresh;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.ImageList tmpImageList;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panel1;
		
		public ReportedBadPatchesForm(
			int patchIssueReportId,
			string appName)
		{
			this.InitializeComponent();
			_patchIssueReportId = patchIssueReportId;
			_appName = appName;
			// Don't show size grip because of the status bar
			this.SizeGripStyle = SizeGripStyle.Hide;
		}

		public static ReportedBadPatchesForm Go(
			int patchIssueReportId,
			string appName)
		{
			// The key joins id and name with a hyphen, e.g. id 42 and name Viewer give
			// "42-Viewer"; the FormClosing handler must build the same string or the entry is
			// never removed.
			string key = string.Format("{0}-{1}", patchIssueReportId, appName);
			if (existingForms.ContainsKey(key))
			{
				ReportedBadPatchesForm existingForm = (ReportedBadPatchesForm)existingForms[key];
				existingForm.Focus();
				// Reloading re-runs both queries, so bringing an open window forward also
				// refreshes its rows.
				existingForm.ReloadContents();

				// Restore form if it is minimized
				if(existingForm.WindowState == FormWindowState.Minimized)
				{
					existingForm.WindowState = FormWindowState.Normal;
				}

				return existingForm;
			}
			
			ReportedBadPatchesForm form =	new ReportedBadPatchesForm(patchIssueReportId, appName);
			form.Text = string.Format(form.Text, patchIssueReportId);
			// Once registered, later Go calls with the same key reuse this window until it closes.
			existingForms[key] = form;
			form.ReloadContents();
			form.Show();
			return form;
		}

		public void ReloadContents()
		{
			// Set the caption of this form
			this.Text = string.Format(PatchResources.GetString("Text.RelatedPatches"), _appName, SecurityActivityForm.CurrentScopeName);
			Cursor cur = Cursor.Current;

			// A new root node is made on every reload, and RestoreColumns applies the saved column
			// layout before the Impact column is appended.
			_rootNode = new TreeListNode("ReportedBadPatchesForm", 0, 0);
			_rootNode.ListView = this.listView;
			// Restore saved columns and visible columns
			_rootNode.RestoreColumns(this.listView);
			// Adds the column that shows each node's impact value, headed by the localized Reason
			// text, 200 pixels wide.
			listView.Columns.Add(new string[] { "Impact" }, PatchResources.GetString("ColumnHeader.Reason"), 200);
			_rootNode.ListView.OwnerDraw = true;
			_rootNode.ListView.SmallImageList = PatchForm.LoadViewImageList();
			// Reading Items runs both queries, so this assignment is where the list is actually
			// filled.
			this.listView.DataSource = this.Items;
		}

		internal static void CloseExistingForms()
		{
			// Closing a window raises FormClosing, which removes it from existingForms, so the
			// values are copied first; enumerating the hashtable while it changes would throw.
			ArrayList windows = new ArrayList(existingForms.Values);
			foreach (Form form in windows)
			{
				form.Close();
			}

			existingForms.Clear();
		}

		private void ReportedBadPatchesForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			string key = string.Format("{0}-{1}", _patchIssueReportId, _appName);
			if (existingForms.ContainsKey(key))
			{
				existingForms.Remove(key);
			}
		}

		public ArrayList Items
		{
			get
			{
                ArrayList items = new ArrayList();

                // Published patch-type vulnerabilities in the current scope that belong to this
                // report.
                List<PatchBiz.Vulnerability> vulnerabilies = PatchBiz.Vulnerability.GetReportedBadPatches(PatchBiz.Vulnerability.Statuses.Published, VulnerabilityType.Patch, GlobalBiz.CurrentScopeIdn, _patchIssueReportId);
                List<PatchIssueList> patchIssueList = PatchBiz.Vulnerability.GetReportedBadPatches(_patchIssueReportId);

                foreach (PatchBiz.Vulnerability vulnerability in vulnerabilies)
                {
                    // Each vulnerability must have an issue entry whose PatchVulId equals its
                    // Vul_ID, since First throws when none matches; the impact itself may be null.
                    int? impactValue = patchIssueList.First(p => p.PatchVulId == vulnerability.Vul_ID).Impact;
                    items.Add(new PatchIssueListNode(vulnerability, impactValue));
                }

			    return items;
			}
		}
		#region listmethods
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			this.ReloadContents();
		}

		private void toolStripButton1_Click(object sender, System.EventArgs e)
		{
			PatchForm.Help("ReportedBadPatchesForm");
		}

		private void btnColumnSets_Click(object sender, System.EventArgs e)
		{
			this.HandleConfigureColumns();
		}
        private void HandleConfigureColumns()
        {
            // Opens the column-set dialog; the list reloads only on OK, so the newly saved columns
            // are restored.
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
				// components owns the image list and list view created with it, so disposing it
				// disposes them too.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportedBadPatchesForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnColumnSets = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listView = new CyviVia.ManagementSuite.PatchManagement.ReportedBadPatchesListView(this.components);
            this.toolStrip1.SuspendLayout();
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
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.help;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.toolStrip1);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ReportedBadPatchesForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReportedBadPatchesForm_FormClosing);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
