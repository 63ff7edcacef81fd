/*
 * A base panel that holds a tree view, a list view and a caption label, and shows one supplied
 * node as a report in the list. ViewAsReport makes that node the tree's only root, binds the list
 * to it and then asks the list to draw the report. Focus and selection events on the list go
 * through UpdateStatus, and selection changes then call the UpdateSelectedComputer hook. Update,
 * UpdateDisplayArea, UpdateSelectedComputer and CurrentComputerIdn are virtual and empty or fixed
 * here, so derived panels provide the data-specific behaviour.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public class LowerDisplayPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		protected WinConsoleTreeView winConsoleTreeView1;
		protected WinConsoleListView displayList;
		/// <summary>
		/// Starts at -1 as a "no computer" value, and nothing in this class changes it.
		/// </summary>
		protected int _currentComputerIdn = -1;
		protected Label labelCaption;

		public virtual int CurrentComputerIdn
		{
			get{return _currentComputerIdn;}
		}

		private void UpdateStatusBar( string text )
		{
			SecurityActivityForm securityActivityForm = this.ParentForm as SecurityActivityForm;
			if( securityActivityForm == null )
				return;
		}

		private void UpdateStatus( bool force )
		{
			// Runs only while the list has focus, unless the caller forces it.
			if( displayList.Focused || force )
				UpdateStatusBar( string.Format(PatchResources.GetString( "StatusBar.ItemsSelected" ), displayList.SelectedItems.Count, displayList.Items.Count ) );
		}

		public LowerDisplayPanel()
		{
			InitializeComponent();
		}

		public virtual void Update( TreeListNode node )
		{
		}

		public void ViewAsReport( TreeListNode node, string title, string description )
		{
			if( node == null )
				return;

			// The tree is emptied and refilled between BeginUpdate and EndUpdate, so the selected
			// node is always the report node when its ListView is assigned.
			winConsoleTreeView1.BeginUpdate();
			winConsoleTreeView1.Nodes.Clear();
			winConsoleTreeView1.Nodes.Add( node );
			winConsoleTreeView1.SelectedNode = node;
			winConsoleTreeView1.SelectedNode.ListView = displayList;
			winConsoleTreeView1.EndUpdate();

			// The list is bound to the node before this call, so the report is drawn from that
			// node's data.
			winConsoleTreeView1.SelectedNode.ListView.ViewAsReport( title,  description );
		}

		public virtual void Clear()
		{
			// Clears the list by binding an empty collection rather than null.
			displayList.DataSource = new ArrayList();
		}

		public virtual void UpdateDisplayArea() {
        }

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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LowerDisplayPanel));
			this.winConsoleTreeView1 = new CyviVia.ManagementSuite.WinConsole.WinConsoleTreeView();
			this.displayList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
			this.labelCaption = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// winConsoleTreeView1
			// 
			this.winConsoleTreeView1.AllowDrop = true;
			resources.ApplyResources(this.winConsoleTreeView1, "winConsoleTreeView1");
			this.winConsoleTreeView1.CanKeyboardPaste = true;
			this.winConsoleTreeView1.HandleCutCopyPasteHotkeys = true;
			this.winConsoleTreeView1.HideSelection = false;
			this.winConsoleTreeView1.ItemHeight = 17;
			this.winConsoleTreeView1.LabelEdit = true;
			this.winConsoleTreeView1.Name = "winConsoleTreeView1";
			this.winConsoleTreeView1.PathSeparator = "+";
			this.winConsoleTreeView1.SelectedNode = null;
			this.winConsoleTreeView1.SuckMyKeys = true;
			// 
			// displayList
			// 
			this.displayList.AcceptsKeyboardInput = true;
			this.displayList.AllowDrop = true;
			resources.ApplyResources(this.displayList, "displayList");
			this.displayList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.displayList.CanDiscover = false;
			this.displayList.CanKeyboardPaste = true;
			this.displayList.ColumnSorting = true;
			this.displayList.DataMember = null;
			this.displayList.DataSource = null;
			this.displayList.DoSearch = false;
			this.displayList.FullRowSelect = true;
			this.displayList.HeaderImageList = null;
			this.displayList.HideContextMenu = false;
			this.displayList.HideSelection = false;
			this.displayList.IsAgentList = false;
			this.displayList.LabelEdit = true;
			this.displayList.Name = "displayList";
			this.displayList.SearchColumn = 0;
			this.displayList.SearchCriteria = null;
			this.displayList.ShowAllOnEmptySearch = true;
			this.displayList.ShowAllOnEmptySearchEnabled = false;
			this.displayList.SortAscending = true;
			this.displayList.SortColumn = 0;
			this.displayList.SortColumnColor = System.Drawing.Color.FromArgb(((System.Byte)(245)), ((System.Byte)(245)), ((System.Byte)(245)));
			this.displayList.TreeView = null;
			this.displayList.UseCompatibleStateImageBehavior = false;
			this.displayList.View = System.Windows.Forms.View.Details;
			this.displayList.SelectedIndexChanged += new System.EventHandler(this.displayList_SelectedIndexChanged);
			this.displayList.Enter += new System.EventHandler(this.displayList_Enter);
			// 
			// labelCaption
			// 
			resources.ApplyResources(this.labelCaption, "labelCaption");
			this.labelCaption.Name = "labelCaption";
			// 
			// LowerDisplayPanel
			// 
			this.Controls.Add(this.labelCaption);
			this.Controls.Add(this.displayList);
			this.Controls.Add(this.winConsoleTreeView1);
			resources.ApplyResources(this, "$this");
			this.Name = "LowerDisplayPanel";
			this.ResumeLayout(false);
		}
		#endregion

		protected virtual void UpdateSelectedComputer()
		{
		}

		private void displayList_Enter( object sender, System.EventArgs e )
		{
			// Entering the list forces the count refresh even before focus is reported.
			UpdateStatus( true );
		}

		private void displayList_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			UpdateStatus( false );
			// The status is refreshed first, then derived panels react to the new selection.
			UpdateSelectedComputer();
		}
	}
}
