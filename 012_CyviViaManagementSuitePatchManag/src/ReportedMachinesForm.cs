/*
 * Shows the machines affected by one reported patch problem in a list window. Go builds a key from
 * the node's ID and product name. If a window for that key is already open, Go refreshes it;
 * otherwise it builds a new window, registers it in the static table, fills it and shows it
 * modally. ReloadContents sets the title and binds the node's AffectedMachines to the list, and
 * the column-set dialog calls it again on OK. Closing removes the table entry and asks the main
 * patch window to refresh, while a separate static field lets each new window close the previous
 * one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DataTable = System.Data.DataTable;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Diagnostics;
using System.Threading.Tasks;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class ReportedMachinesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
	{
		/// <summary>
		/// Report node whose ID and product name key this window and whose AffectedMachines feed
		/// the list.
		/// </summary>
		public ReportedPatchReportNode _brokenApp;


		/// <summary>
		/// Open windows keyed by "ID-ProductName"; Go reads and adds entries, while FormClosing and
		/// CloseExistingForms remove them.
		/// </summary>
		static Hashtable existingForms = new Hashtable();
		/// <summary>
		/// Most recently constructed window; the constructor closes and disposes it before taking
		/// its place, and Dispose clears it.
		/// </summary>
		static ReportedMachinesForm _oldSelf = null;
		public static ReportedMachinesForm CurrentInstance
		{
			get
			{
				return _oldSelf;
			}
		}
		CyviVia.ManagementSuite.WinConsole.TreeListNode _rootNode;

		private System.ComponentModel.IContainer components;


		public ReportedMachinesForm( ReportedPatchReportNode brokenApp ) : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_brokenApp = brokenApp;

			// Close may dispose the previous form, and Dispose clears _oldSelf, hence the second
			// null check before Dispose.
			if( _oldSelf != null )
			{
				_oldSelf.Close();
				if( _oldSelf != null )
					_oldSelf.Dispose();
			}
			_oldSelf = this;

			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		}

		public static ReportedMachinesForm Go( ReportedPatchReportNode brokenApp )
		{
			// For example, ID 7 and product "Foo" give the key "7-Foo"; FormClosing rebuilds the
			// same key to remove the entry.
			string key = string.Format( "{0}-{1}", brokenApp.ID, brokenApp.ProductName );
			if( existingForms.ContainsKey( key ) )
			{
				ReportedMachinesForm f = (ReportedMachinesForm)existingForms[key];
				f.Focus();
				f.ReloadContents();
				if( f.WindowState == System.Windows.Forms.FormWindowState.Minimized )
					f.WindowState = System.Windows.Forms.FormWindowState.Normal;
				return f;
			}

			ReportedMachinesForm newForm = new ReportedMachinesForm( brokenApp );
			newForm.Text = string.Format( newForm.Text, brokenApp.ID );

			// ShowDialog blocks until the window closes, and by then FormClosing has already
			// removed this entry again.
			existingForms[key] = newForm;
			newForm.ReloadContents();
			newForm.ShowDialog();
			return newForm;
		}


		public void ReloadContents()
		{
			// The title joins the all-apps or default root-node text, chosen by ShowAllBrokenApps,
			// with the related-machines text holding the product name.
			string sActivityTime = ( PatchIssuesReportNode.ShowAllBrokenApps ) ? PatchResources.GetString( "SecurityActivity.PatchIssueReportRootNodeAll" ) : PatchResources.GetString( "SecurityActivity.PatchIssueReportRootNode" );
			string sMachines = String.Format( PatchResources.GetString( "Text.RelatedMachines" ), _brokenApp.ProductName );
			this.Text = sActivityTime + " | " + sMachines;

			// A fresh root node on every reload carries the saved column layout onto the list,
			// turns on owner drawing and sets the icons before the data is bound.
			_rootNode = new CyviVia.ManagementSuite.WinConsole.TreeListNode( "ReportedMachinesForm", 0, 0 );
			_rootNode.ListView = this.listView;
			_rootNode.RestoreColumns( this.listView );
			_rootNode.ListView.OwnerDraw = true;
			_rootNode.ListView.SmallImageList = PatchForm.LoadViewImageList();

            listView.DataSource = _brokenApp.AffectedMachines;
		}


		internal static void CloseExistingForms()
		{
			// The values are copied first because closing a window runs FormClosing, which removes
			// its entry from the table being looped over.
			ArrayList alist = new ArrayList( existingForms.Values );
			foreach( Form f in alist )
			{
				f.Close();
			}
			existingForms.Clear();
		}


		private void ReportedBadPatchesForm_FormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e )
		{
			string key = string.Format( "{0}-{1}", _brokenApp.ID, _brokenApp.ProductName );
			if( existingForms.ContainsKey( key ) )
			{
				existingForms.Remove( key );
			}

			// The refresh is only queued on the main patch window's UI thread through BeginInvoke,
			// so the wait covers the queueing and not the refresh itself.
			Task.Run( () => PatchForm.CurrentInstance.BeginInvoke( new Action( PatchForm.CurrentInstance.Refresh) ) ).Wait();
		}

		private void toolStripButton1_Click( object sender, System.EventArgs e )
		{
			PatchForm.Help( "ReportedMachinesForm" );
		}

		private void btnColumnSets_Click( object sender, EventArgs e )
		{
			HandleConfigureColumns();
		}

		private void HandleConfigureColumns()
		{
			ConfigureColumns cc = new ConfigureColumns( "ApplicationsColumnSet" );
			// Only on OK is the list rebuilt so the column layout is restored again.
			if( cc.ShowDialog() == System.Windows.Forms.DialogResult.OK )
				ReloadContents();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Clears the static latest-window reference when disposing.
				_oldSelf = null;

			}
			if( disposing && components != null )
			{
				components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportedMachinesForm));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnColumnSets = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.tmpImageList = new System.Windows.Forms.ImageList(this.components);
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.listView = new CyviVia.ManagementSuite.PatchManagement.ReportedMachinesListView(this.components);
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
			this.listView.SortColumnColor = System.Drawing.Color.FromArgb(((System.Byte)(245)), ((System.Byte)(245)), ((System.Byte)(245)));
			this.listView.TreeView = null;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// ReportedMachinesForm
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

		public ReportedMachinesListView listView;
		private ToolStrip toolStrip1;
		private ToolStripButton btnColumnSets;
		private ToolStripButton toolStripButton1;
		private System.Windows.Forms.ImageList tmpImageList;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panel1;
	}
}
