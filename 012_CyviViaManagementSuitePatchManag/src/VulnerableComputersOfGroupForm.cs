/*
 * Shows the computers affected by one vulnerability group and, for the selected computer, the
 * vulnerabilities it has. Go keeps one window per group ID in a static table, and Closing removes
 * the window from it again. ReloadContents prepares the per-user column set "PatchColumnSet2",
 * then binds Items, whose query GetSql builds through the IDAL recordset and then edits as text to
 * add the Vulnerability table and a group-specific filter. Selecting a computer fetches its
 * vulnerability list once and caches it on that row's node. Dropping a column set on the list
 * stores it as the user's choice and reloads the hosting form or panel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets;
using CyviVia.ManagementSuite.Database.Profiler;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Reads and writes integer patch settings per console user by appending the user ID to the
	/// key, so "Cols" for user 7 is stored as "Cols7".
	/// </summary>
	internal class PersonalSettingsIntIndexer
	{
		public int this[string index]
		{
			get
			{
				return CyviVia.ManagementSuite.Data.PatchSettings.GetIntValue(index + DBConsoleUser.CurrentUser.ID.ToString());
			}
			set
			{
				CyviVia.ManagementSuite.Data.PatchSettings.SetIntValue(index + DBConsoleUser.CurrentUser.ID.ToString(),value);
			}
		}
	}
	/// <summary>
	/// Computer list that accepts column sets dragged from the main form's tree and hands the
	/// dropped set's ID to whichever known form or panel hosts it.
	/// </summary>
	public class VulnerableComputersListView : WinConsoleListView 
	{
		public VulnerableComputersListView()
		{
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			TreeListNodeCollection nodes = WinConsole.Global.MainForm.GetDragDropNodes(e);
			if (nodes == null || nodes.Count == 0)
				return;

			if (nodes.Count!=0)
			{
				// Only the first dragged node is used, and a drop of anything other than a column
				// set is ignored.
				ColumnSet set=nodes[0] as ColumnSet;
				if (set==null)
					return;

				// The list sits inside a panel on VulnerableComputersForm, but straight in
				// VulnerableComputersOfGroupForm and the antivirus panels, so the owner is found at
				// different depths. A drop on any other host does nothing.
				if (this.Parent.Parent is VulnerableComputersForm)
					((VulnerableComputersForm)this.Parent.Parent).ReloadContents(set.ID);
				else if(this.Parent is VulnerableComputersOfGroupForm)
					((VulnerableComputersOfGroupForm)this.Parent).ReloadContents(set.ID);
				else if (this.Parent is CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.ComputersWithSpecificVirusPanel)
					((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.ComputersWithSpecificVirusPanel)this.Parent).ReloadContents(set.ID);
				else if (this.Parent is CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.ComputersWithQuarantinePanel)
					((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.ComputersWithQuarantinePanel)this.Parent).ReloadContents(set.ID);
				else if (this.Parent is CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.ComputersWithAVActivityPanel)
					((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus.ComputersWithAVActivityPanel)this.Parent).ReloadContents(set.ID);
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			TreeListNodeCollection nodes = WinConsole.Global.MainForm.GetDragDropNodes(e);
			if (nodes == null || nodes.Count == 0)
				return;

			// The Copy effect is set only for a column set, so other drags keep their default
			// effect and are not offered a drop.
			if (!(nodes[0] is ColumnSet))
				return;
			e.Effect = DragDropEffects.Copy;
		}
	}
	/// <summary>
	/// Summary description for VulnerableComputersOfGroupForm.
	/// </summary>
	[System.ComponentModel.DesignerCategory("Form")]
	public class VulnerableComputersOfGroupForm : SaveableForm
	{
		/// <summary>
		/// Group being shown; the IDs "-1", "-2" and "-3" pick special cases in
		/// GetVulnerabilityFilter and listView_SelectedIndexChanged, and any other ID is treated as
		/// a custom group.
		/// </summary>
		private GroupContainer _vcg;
		private static string columnFileName = PatchResources.GetString("ColumnHeader.VulnerableComputers");

		private static ImageList _toolbarImageList = new ImageList();
		private VulnerableComputersListView listView;
		/// <summary>
		/// Column and qualifier lists handed to ReloadContentsPrep and then read by GetSql and by
		/// each row built in Items, so a reload must prepare them before Items is read.
		/// </summary>
		private ArrayList _qualifiers = new ArrayList();
		private ArrayList _columnBnfs = new ArrayList();
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panel1;
		private WinConsoleListView vulnerabilitiesListView;
		public System.Windows.Forms.Label VulnerabilitiesLabel;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton btnColumnSets;
		private System.Windows.Forms.ToolStripButton btnRefresh;
		private System.Windows.Forms.ToolStripButton btnHelp;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Static table shared by every instance, mapping a group ID string to its open window.
		/// </summary>
		private static Hashtable existingForms = new Hashtable();

		public VulnerableComputersOfGroupForm(GroupContainer vcg)
		{
			// No group is shown as GroupContainer's own no-group ("-3"), which narrows nothing by group.
			_vcg=vcg ?? new GroupContainer((ArrayList)null);

			InitializeComponent();			

			this.SizeGripStyle = SizeGripStyle.Hide;

			// The computer list and the vulnerability list take their icons from different image
			// lists.
			listView.SmallImageList = Global.Bitmaps._imageList;

			vulnerabilitiesListView.SmallImageList = PatchForm.LoadViewImageList();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code to manage existing instances of this form
		internal static void CloseExistingForms()
		{
			// Values are copied first because Close raises Closing, which removes entries from the
			// table while the loop would still be enumerating it.
			System.Collections.ArrayList myForms = new ArrayList(existingForms.Values);
			foreach (Form f in myForms)
			{
				f.Close();
			}
			existingForms.Clear();
		}

		/// <summary>
		/// Only one window is kept for each group ID. A null group uses the key "-3", the ID its
		/// window shows it under, so all such calls share one window. An open window is brought
		/// forward and reloaded.
		/// </summary>
		internal static void Go(GroupContainer cvg)
		{
			string key = "-3";
			if (cvg != null)
			{
				key = cvg.ID;
			}
			VulnerableComputersOfGroupForm existingForm;
			if (existingForms.ContainsKey(key))
			{
				existingForm = (VulnerableComputersOfGroupForm)existingForms[key];
				// Reusing an open window also reruns its query, so a second Go shows fresh data.
				existingForm.Focus();
				existingForm.ReloadContents();
				if (existingForm.WindowState == FormWindowState.Minimized)
				{
					existingForm.WindowState = FormWindowState.Normal;
				}
			}
			else
			{
				existingForm = new VulnerableComputersOfGroupForm(cvg);
				existingForms[key] = existingForm;
				existingForm.Show();
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VulnerableComputersOfGroupForm));
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.vulnerabilitiesListView = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.VulnerabilitiesLabel = new System.Windows.Forms.Label();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnColumnSets = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.listView = new VulnerableComputersListView();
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
            // splitter2
            // 
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.vulnerabilitiesListView);
            this.panel1.Controls.Add(this.VulnerabilitiesLabel);
            this.panel1.Controls.Add(this.statusBar);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // vulnerabilitiesListView
            // 
            this.vulnerabilitiesListView.AcceptsKeyboardInput = true;
            this.vulnerabilitiesListView.AllowDrop = true;
            this.vulnerabilitiesListView.CanDiscover = false;
            this.vulnerabilitiesListView.CanKeyboardPaste = true;
            this.vulnerabilitiesListView.ColumnSorting = true;
            this.vulnerabilitiesListView.DataMember = null;
            this.vulnerabilitiesListView.DataSource = null;
            resources.ApplyResources(this.vulnerabilitiesListView, "vulnerabilitiesListView");
            this.vulnerabilitiesListView.DoSearch = false;
            this.vulnerabilitiesListView.FullRowSelect = true;
            this.vulnerabilitiesListView.HeaderImageList = null;
            this.vulnerabilitiesListView.HideContextMenu = false;
            this.vulnerabilitiesListView.HideSelection = false;
            this.vulnerabilitiesListView.IsAgentList = false;
            this.vulnerabilitiesListView.LabelEdit = true;
            this.vulnerabilitiesListView.Name = "vulnerabilitiesListView";
            this.vulnerabilitiesListView.OwnerDraw = true;
            this.vulnerabilitiesListView.SearchColumn = 0;
            this.vulnerabilitiesListView.SearchCriteria = null;
            this.vulnerabilitiesListView.ShowAllOnEmptySearch = true;
            this.vulnerabilitiesListView.ShowAllOnEmptySearchEnabled = false;
            this.vulnerabilitiesListView.SortAscending = true;
            this.vulnerabilitiesListView.SortColumn = 0;
            this.vulnerabilitiesListView.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.vulnerabilitiesListView.TreeView = null;
            this.vulnerabilitiesListView.UseCompatibleStateImageBehavior = false;
            this.vulnerabilitiesListView.View = System.Windows.Forms.View.Details;
            // 
            // VulnerabilitiesLabel
            // 
            resources.ApplyResources(this.VulnerabilitiesLabel, "VulnerabilitiesLabel");
            this.VulnerabilitiesLabel.Name = "VulnerabilitiesLabel";
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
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
            this.listView.MultiSelect = false;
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
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // VulnerableComputersOfGroupForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.toolStrip1);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "VulnerableComputersOfGroupForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.VulnerableComputersOfGroupForm_Closing);
            this.Load += new System.EventHandler(this.VulnerableComputersOfGroupForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.VulnerableComputersOfGroupForm_HelpRequested);
            this.Resize += new System.EventHandler(this.VulnerableComputersOfGroupForm_Resize);
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.splitter2, 0);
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
		#endregion

		/// <summary>
		/// Each read runs the query again and wraps every result row in a new node tied to this
		/// list and the current column list; a null query or table gives an empty list.
		/// </summary>
		public ArrayList Items
		{
			get
			{
				ArrayList items = new ArrayList();
				CyviViaDatabase db = DBCache.db;

				string sql = GetSql();
				if (sql != null)
				{
					DataTable table = db.ExecuteDataTable(sql);
					if (table != null)
					{
						foreach (DataRow row in table.Rows)
						{
							ComputerWithNoGroupMenuOptions item = new ComputerWithNoGroupMenuOptions(row,_columnBnfs); 
							item.ListView = listView;
							items.Add(item);
						}	
					}
				}
				return items;
			}
		}

		/// <summary>
		/// Returns the predicate that takes the place of the generic vulnerability filter in
		/// GetSql; every branch joins v to a1 on Vulnerability_Idn so that alias v resolves.
		/// </summary>
		private string GetVulnerabilityFilter()
		{
			if (_vcg.ID == "-1")
			{
				return "v.Alert = 1 AND v.Vulnerability_Idn = a1.Vulnerability_Idn";//THIS GATHERS ONE ROW PER GROUP ID!
			}
			else if (_vcg.ID == "-2")
			{
				return "v.Compliance = 1 AND v.Vulnerability_Idn = a1.Vulnerability_Idn";//THIS GATHERS ONE ROW PER GROUP ID!
			}
			else if (_vcg.ID == "-3")
			{
				return "v.Vulnerability_Idn = a1.Vulnerability_Idn";
			}

			// For a custom group, vulnerabilities are taken from CustomGroupVuln members of the
			// groups listed by BuildGroupInClause.
			String groupInClause = CustomVulnerabilityGroup.BuildGroupInClause(_vcg.ID);
			String vulFilter = String.Format(@"v.vulnerability_idn in (select member_idn from CustomGroupVuln cgv 
				WHERE cgv.CustomGroup_Idn in ({0})) AND v.Vulnerability_Idn = a1.Vulnerability_Idn", groupInClause);
			return vulFilter;
		}

		private string GetSql()
		{
			object cols =_columnBnfs.ToArray();			
			object joins = VulnerableComputersForm.AddColumnQualifiers(_columnBnfs,_qualifiers,true);//in addition to qualifying, this brings back the filter
			object orderbys =null;

			// Starts from every detected definition with a positive Idn and then narrows by the
			// current scope.
			string filter ="(\"Computer\".\"Detected Patch and Compliance Definitions\".\"Idn\" > 0)";//HardCoding all vulnerabilities
			filter += Data.Scope2.GetDALScopeFilter(GlobalBiz.CurrentScopeIdn);

			((IDALLib.IIDALRecordset)DBCache.IDAL).UserID = DBConsoleUser.CurrentUser.ID;

			// The generated SQL is later edited as plain text, so it must contain the exact
			// fragments searched for below.
			string vulCols = ((IDALLib.IIDALRecordset)DBCache.IDAL).GetSQL(CyviViaDatabase.Get().ConnectionString, filter, ref cols, ref orderbys, ref joins, 0);

			String vulFilter = GetVulnerabilityFilter();
			string newVulCols = vulCols;

			string oldFilter = "(A1.Vulnerability_Idn > 0)";
			// Upper-cased output is first turned back into mixed case so that one Replace matches
			// either spelling; for example "(A1.VULNERABILITY_IDN > 0)" becomes
			// "(A1.Vulnerability_Idn > 0)" and then "(v.Alert = 1 AND v.Vulnerability_Idn =
			// a1.Vulnerability_Idn)".
			vulCols = vulCols.Replace(oldFilter.ToUpper(), oldFilter);
			vulCols = vulCols.Replace(oldFilter, "("+vulFilter+")");

			// When no replacement happened the user sees an error and it is logged, but the
			// unchanged query is still returned and run.
			if (newVulCols.CompareTo(vulCols) == 0)
			{
				StyledMessageBox.Show(String.Format(PatchResources.GetString("Error.CantReplaceQuery"), vulCols,oldFilter), PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				RollingLog.Log(String.Format("Unable to find string <{1}> for replacement in query <{0}>", vulCols, oldFilter));
			}

			newVulCols = vulCols;
			oldFilter = "FROM Computer A0";
			// Adds Vulnerability v to the FROM list as a comma join, leaving the filter's join
			// condition to tie its rows to a1.
			vulCols = vulCols.Replace(oldFilter, "FROM Vulnerability v, Computer A0");
			if (newVulCols.CompareTo(vulCols) == 0)
			{
				StyledMessageBox.Show(String.Format(PatchResources.GetString("Error.CantReplaceQuery"), vulCols,oldFilter), PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				RollingLog.Log(String.Format("Unable to find string <{1}> for replacement in query <{0}>", vulCols, oldFilter));
			}
			
			return vulCols;
		}

		public void ReloadContents(int columnSetID)
		{
			// Stores the choice under the same "PatchColumnSet2" key that ReloadContentsPrep and
			// ConfigureColumns are given.
			PatchSettings.SetIntValue("PatchColumnSet2"+Global.MainForm.User.ID.ToString(), columnSetID);
			ReloadContents();
		}

		private string affectedComputersCountLabel
		{
			get
			{
				// A scope ID above zero selects the scoped wording of the count.
				if (GlobalBiz.CurrentScopeIdn > 0)
					return PatchResources.GetString("Text.AffectedComputersCountScoped");
				else
					return PatchResources.GetString("Text.AffectedComputersCount");
			}
		}
		internal void ReloadContents()
		{
			Text = string.Format(PatchResources.GetString("Text.AffectedComputersScoped"), _vcg.Name, PatchForm.CurrentScopeName);
			Cursor cursor = Cursor.Current;

			VulnerableComputersForm.ReloadContentsPrep("PatchColumnSet2", listView, _columnBnfs, _qualifiers, false,VulnerabilityType.AllVulnerabilities);

			// A node named after the form restores saved column layout; Closing saves it under the
			// same name.
			TreeListNode node = new TreeListNode("VulnerableComputersOfGroupForm",0,0);
			node.ListView = listView;
			node.RestoreColumns(listView);

			// Reading Items runs the query here, and the count is taken after binding so it
			// matches the rows shown.
			listView.DataSource = Items;
			string countText = string.Format(affectedComputersCountLabel, listView.Items.Count);
			statusBar.Text = countText;

			Cursor.Current = cursor;
		}

		private void VulnerableComputersOfGroupForm_Load(object sender, System.EventArgs e)
		{
			// Vulnerability columns are added once on load; the sixth argument is false only for
			// group "-2".
			Vulnerability.AddColumns(VulnerabilityType.All,vulnerabilitiesListView.Columns,false,true,false,_vcg.ID!="-2", false, true);
			ReloadContents();
		}

		private void HandleConfigureColumns()
		{
			ConfigureColumns dlg = new ConfigureColumns("PatchColumnSet2");
			// The list is reloaded only when the dialog is confirmed.
			if (dlg.ShowDialog()==DialogResult.OK)
			{
				ReloadContents();
			}
		}

		private void ShowHelp()
		{
			HelpApi.Help.ShowHelp(HelpIDs.VulnerableComputersOfGroupForm);
		}

		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// We only care when there's one thing selected.
			if (listView.SelectedItems.Count<1)
			{
				vulnerabilitiesListView.Items.Clear();
				return;
			}

			ComputerWithNoGroupMenuOptions node = ((WinConsoleListViewItem)listView.SelectedItems[0]).TreeNode as ComputerWithNoGroupMenuOptions;
			if(node==null)
			{
				vulnerabilitiesListView.Items.Clear();
				return;
			}

			// The list is cached on the node, which lives until the next reload builds new nodes,
			// so repeated selection does not query again.
			if (node.associatedVulsInSet == null)
			{
				// IDs without a leading "-" are custom groups; a negative ID other than "-1", "-2"
				// or "-3" leaves the cache null and the pane unbound.
				if (!_vcg.ID.StartsWith("-"))
				{
					node.associatedVulsInSet = Vulnerability.GetGroupedVulnerabilitiesForSingleComputer(node.ID, _vcg);
				}
				else if (_vcg.ID == "-3")
				{
					// Group "-3" asks for every type and all three severity levels.
					node.associatedVulsInSet = Vulnerability.GetVulnerabilitiesForSingleComputer(node.ID, VulnerabilityType.All,Vulnerability.ComputerVulnerabilityType.AllComputer, Vulnerability.SeverityEnum.Critical|Vulnerability.SeverityEnum.Warning|Vulnerability.SeverityEnum.Informational, 0);
				}
				else if (_vcg.ID == "-2")
				{
					node.associatedVulsInSet = Vulnerability.GetComplianceVulnerabilitiesForSingleComputer(node.ID);				
				}
				else if (_vcg.ID == "-1")
				{
					node.associatedVulsInSet = Vulnerability.GetAlertVulnerabilitiesForSingleComputer(node.ID);				
				}
			}


			vulnerabilitiesListView.DataSource = node.associatedVulsInSet;
		}

		private void VulnerableComputersOfGroupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A window opened for a null group has the ID "-3", matching the key Go used, so the
			// entry is found and removed here.
			string key = _vcg.ID;
			if (existingForms.ContainsKey(key))
			{
				existingForms.Remove(key);
			}

			TreeListNode node = new TreeListNode("VulnerableComputersOfGroupForm",0,0);
			node.ListView = listView;
			// Column layout is saved on every close so the next window for any group restores it.
			node.SaveColumns();
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			ReloadContents();
		}

		private void btnColumnSets_Click(object sender, EventArgs e)
		{
			HandleConfigureColumns();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
            PatchForm.Help("VulnerableComputersOfGroupForm");
		}

		private void VulnerableComputersOfGroupForm_Resize(object sender, EventArgs e)
		{
			// BeginInvoke needs a window handle, so resizes before it exists are skipped.
			if (!IsHandleCreated)
				return;

			// Deferred so the check runs after layout has settled; for example with Bottom 800 and
			// listView.Top 40 the split position is capped at 500.
			BeginInvoke(new Action(() =>
			{
				if (splitter2.SplitPosition > (Bottom - listView.Top - 260))
				{
					splitter2.SplitPosition = Bottom - listView.Top - 260;
				}
			}));
		}

		private void VulnerableComputersOfGroupForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Help is shown only once per request, and marking it handled stops the request from
			// being passed on.
			if (!hlpevent.Handled)
			{
                PatchForm.Help("VulnerableComputersOfGroupForm");
				hlpevent.Handled = true;
			}
		}
	}
}
