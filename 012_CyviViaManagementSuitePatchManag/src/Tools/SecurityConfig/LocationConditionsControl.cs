/*
 * A WinForms control for editing a list of location conditions, each a type and value pair. Every
 * condition is wrapped in a LocationConditionNode, which is added both to the backing ArrayList
 * _conditionNodes and to the list view. Conditions come in through AddConditionsToList, the Add
 * dialog, the subnet import or the file import. GetConditionsFromList reads them back out in node
 * order. Edit and Delete act on the rows selected in the view, and SetButtonStates enables those
 * buttons from the view's row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig
{
	public class LocationConditionsControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonAdd;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The list GetConditionsFromList reads; it is also bound as the view's DataSource, but
		/// each node is added to the view separately, so the two must be kept in step by hand.
		/// </summary>
		private ArrayList _conditionNodes;
		private WinConsoleListView conditionsList;
		private bool _AllowImport = true;
		private System.Windows.Forms.Button btnImportFile;
		/// <summary>
		/// Passed to LocationConditionForm; when false, the file import also skips HOST_NAME
		/// conditions.
		/// </summary>
		private bool _AllowHostName = false;

		public LocationConditionsControl()
		{
			InitializeComponent();
			// Columns must be added before ResizeColumns looks them up by key; it skips any key
			// that is missing.
			LocationConditionNode.AddColumns(conditionsList.Columns);
			LocationConditionNode.ResizeColumns(conditionsList.Columns,conditionsList.Width);
			_conditionNodes = new ArrayList(); 
			conditionsList.DataSource = _conditionNodes;
			// The list is empty here, so Edit and Delete start disabled.
			SetButtonStates();
		}

		[System.ComponentModel.Category("Configuration")]
		public bool AllowImport
		{
			get { return _AllowImport; }
			set 
			{
				_AllowImport = value;
				// Applied at once so the buttons change without waiting for the next
				// SetButtonStates call.
				btnImportFile.Visible = _AllowImport;
				buttonImport.Visible = _AllowImport;
			}
		}

		[System.ComponentModel.Category("Configuration")]
		public bool AllowHostName
		{
			get { return _AllowHostName; }
			set { _AllowHostName = value; }
		}

		public void AddConditionsToList(List<LocationCondition> conditions)
		{
			foreach(LocationCondition condition in conditions)
			{
				AddConditionToList(condition);
			}
            // Nodes are added with false in AddConditionToList, so only this one selection is made
            // after the whole batch.
            conditionsList.SelectFirstListItem();
		}
		/// <summary>
		/// Empties the list, so a page loaded again shows its saved conditions once.
		/// </summary>
		public void ClearConditions()
		{
			_conditionNodes.Clear();
			conditionsList.DataSource = _conditionNodes;
		}

		/// <summary>
		/// No duplicate check here; the node is returned so buttonAdd_Click can select it.
		/// </summary>
		private LocationConditionNode AddConditionToList(LocationCondition condition)
		{
			LocationConditionNode conditionNode = new LocationConditionNode(condition);
			_conditionNodes.Add(conditionNode);
			conditionsList.AddItem(conditionNode, false);
			return conditionNode;
		}

		public List<LocationCondition> GetConditionsFromList()
		{
			List<LocationCondition> conditions = new List<LocationCondition>();
			foreach(LocationConditionNode conditionNode in _conditionNodes)
			{
				conditions.Add(conditionNode.Condition);
			}
			return conditions;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			using (LocationConditionForm conditionForm = new LocationConditionForm(_AllowHostName))
			{
				if (conditionForm.ShowDialog() == DialogResult.OK)
				{
					// Check for duplicate value
					bool bDuplicate = false;
					foreach (LocationConditionNode node in _conditionNodes)
					{
						LocationCondition testItem = node.Condition;
						if ((testItem.Type == conditionForm.Condition.Type) && (testItem.Value == conditionForm.Condition.Value))
						{
							bDuplicate = true;
							break;
						}
					}
					if (bDuplicate)
					{
						StyledMessageBox.Show(PatchResources.GetString("Error.DuplicateIPAddress"),
							PatchResources.GetString("LocationCondition.Title"),
							MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						return;

					}

					// The new row is selected so the user sees what was added.
					conditionsList.SelectItem(AddConditionToList(conditionForm.Condition), true);
				}
			}
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// Exactly one row must be selected; zero or several rows show a warning instead of the
			// dialog.
			if (conditionsList.SelectedItems.Count == 1)
			{
				LocationConditionNode conditionNode = ((WinConsoleListViewItem)conditionsList.SelectedItems[0]).TreeNode as LocationConditionNode;
				LocationConditionForm conditionForm = new LocationConditionForm(conditionNode.Condition, _AllowHostName);
				if (conditionForm.ShowDialog() == DialogResult.OK)
				{
					// The edited condition replaces the node's condition, and UpdateItem refreshes
					// that row in the view.
					conditionNode.Condition = conditionForm.Condition;
					conditionsList.UpdateItem(conditionNode);
				}
			}
			else
			{	
				StyledMessageBox.Show(PatchResources.GetString("Hips.OneSelectionOnly"),
					PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (conditionsList.SelectedItems.Count > 0)
			{
				// Each selected node is removed from both the view and the backing list, keeping
				// them in step.
				foreach (WinConsoleListViewItem item in conditionsList.SelectedItems)
				{
					LocationConditionNode conditionNode = item.TreeNode as LocationConditionNode;
					conditionsList.RemoveItem(conditionNode);
					_conditionNodes.Remove(conditionNode);
				}
			}
		}

		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			// Each Subnet is added directly as a condition, and SetButtonStates then enables Edit
			// and Delete once rows exist.
			List<Subnet> subnets = Subnet.Import();
			foreach(Subnet subnet in subnets)
			{
				AddConditionToList(subnet);
			}
			SetButtonStates();
		}
    
		private void listViewConditions_DoubleClick(object sender, System.EventArgs e)
		{
			buttonEdit_Click(sender,e);
		}

		private void LocationConditionsControl_Resize(object sender, System.EventArgs e)
		{
			LocationConditionNode.ResizeColumns(conditionsList.Columns,conditionsList.Width);
		}

		/// <summary>
		/// Edit and Delete follow the total row count, not the selection, so they stay enabled
		/// while any row exists.
		/// </summary>
		private void SetButtonStates()
		{
			if (conditionsList.Items.Count > 0 )
			{
				buttonEdit.Enabled = true;
				buttonDelete.Enabled = true;
			}
			else
			{
				buttonEdit.Enabled = false;
				buttonDelete.Enabled = false;
			}

			btnImportFile.Visible = _AllowImport;
			buttonImport.Visible = _AllowImport;
		}

		private void conditionsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetButtonStates();		
		}

		private void conditionsList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Insert opens the edit dialog, not the add dialog; Handled stops the list view's own
			// key handling.
			if( e.KeyCode == Keys.Insert )
			{
				e.Handled = true;
				buttonEdit_Click(null, null);
			}
			else if( e.KeyCode == Keys.Delete )
			{
				e.Handled = true;
				buttonDelete_Click(null, null);
			}
		}

		private void conditionsList_DoubleClick(object sender, System.EventArgs e)
		{
			buttonEdit_Click(sender,e);
		}

		private void btnImportFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog importDialog = new OpenFileDialog();

			importDialog.Title = PatchResources.GetString("CyviViaFirewallPanels.ImportIP");
			// The two resource filters are joined with "|" into one filter string.
			importDialog.Filter = string.Format(@"{0}|{1}", PatchResources.GetString("OpenDialog.AllFilesFltr"),
				PatchResources.GetString("OpenDialog.TextFilesFltr"));
			importDialog.Multiselect = true;

			if (importDialog.ShowDialog() == DialogResult.OK)
			{
				// Collects conditions across every chosen file, so a value repeated in a second
				// file is added only once.
				List<LocationCondition> duplicatesRemoved = new List<LocationCondition>();

				foreach (string filename in importDialog.FileNames)
				{
					List<LocationCondition> tmpConditions = LocationCondition.Import(filename);

					foreach (LocationCondition conditionFile in tmpConditions)
					{
						// Host-name entries are kept only when AllowHostName is true.
						if ((conditionFile.Type != ConditionType.HOST_NAME) || (AllowHostName))
						{
							// TrueForAll on an empty list returns true, so the first entry always
							// passes. Only Value is compared, and only against other imported
							// entries, not against rows already in the control.
							if (duplicatesRemoved.TrueForAll(delegate(LocationCondition condition)
							{
								return condition.Value != conditionFile.Value;
							}))
							{
								duplicatesRemoved.Add(conditionFile);
							}
						}
					}
				}
				// If nothing usable was read, a warning is shown and the list is left unchanged.
				if (duplicatesRemoved.Count == 0)
				{
					StyledMessageBox.Show(PatchResources.GetString("CyviViaFirewall.NoAddrFound"), 
						importDialog.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}

				AddConditionsToList(new List<LocationCondition>(duplicatesRemoved));
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationConditionsControl));
			this.buttonImport = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.conditionsList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
			this.btnImportFile = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonImport
			// 
			resources.ApplyResources(this.buttonImport, "buttonImport");
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// buttonDelete
			// 
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.UseVisualStyleBackColor = true;
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// conditionsList
			// 
			this.conditionsList.AcceptsKeyboardInput = true;
			this.conditionsList.AllowDrop = true;
			resources.ApplyResources(this.conditionsList, "conditionsList");
			this.conditionsList.CanDiscover = false;
			this.conditionsList.CanKeyboardPaste = true;
			this.conditionsList.ColumnSorting = true;
			this.conditionsList.DataMember = null;
			this.conditionsList.DataSource = null;
			this.conditionsList.DoSearch = false;
			this.conditionsList.FullRowSelect = true;
			this.conditionsList.HeaderImageList = null;
			this.conditionsList.HideContextMenu = false;
			this.conditionsList.HideSelection = false;
			this.conditionsList.IsAgentList = false;
			this.conditionsList.LabelEdit = true;
			this.conditionsList.Name = "conditionsList";
			this.conditionsList.SearchColumn = 0;
			this.conditionsList.SearchCriteria = null;
			this.conditionsList.ShowAllOnEmptySearch = true;
			this.conditionsList.ShowAllOnEmptySearchEnabled = true;
			this.conditionsList.SortAscending = true;
			this.conditionsList.SortColumn = 0;
			this.conditionsList.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
			this.conditionsList.TreeView = null;
			this.conditionsList.UseCompatibleStateImageBehavior = false;
			this.conditionsList.View = System.Windows.Forms.View.Details;
			this.conditionsList.SelectedIndexChanged += new System.EventHandler(this.conditionsList_SelectedIndexChanged);
			this.conditionsList.DoubleClick += new System.EventHandler(this.conditionsList_DoubleClick);
			this.conditionsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.conditionsList_KeyDown);
			// 
			// btnImportFile
			// 
			resources.ApplyResources(this.btnImportFile, "btnImportFile");
			this.btnImportFile.Name = "btnImportFile";
			this.btnImportFile.UseVisualStyleBackColor = true;
			this.btnImportFile.Click += new System.EventHandler(this.btnImportFile_Click);
			// 
			// LocationConditionsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnImportFile);
			this.Controls.Add(this.conditionsList);
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonAdd);
			this.Name = "LocationConditionsControl";
			this.Resize += new System.EventHandler(this.LocationConditionsControl_Resize);
			this.ResumeLayout(false);

		}
		#endregion

	}

	/// <summary>
	/// Wraps one LocationCondition so the list view can show it as a row with a type column and a
	/// value column.
	/// </summary>
	public class LocationConditionNode : TreeListNode
	{
		private LocationCondition _condition;

		public LocationConditionNode(LocationCondition condition)
		{
			_condition = condition;
		}

		public LocationCondition Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		public string Type
		{
			// Builds a resource key from the enum name, for example "ConditionType.HOST_NAME", and
			// shows the localized text.
			get { return PatchResources.GetString("ConditionType." + _condition.Type.ToString()); }
		}

		public string Value
		{
			get { return _condition.Value; }
		}

		/// <summary>
		/// The keys "Type" and "Value" are the ones ResizeColumns looks up.
		/// </summary>
		public static void AddColumns(WinConsoleColumnHeaderCollection columns)
		{
			columns.Add("Type", PatchResources.GetString("ColumnHeader.Type"), 100);
			columns.Add("Value", PatchResources.GetString("ColumnHeader.Value"), 200);
		}

		/// <summary>
		/// Gives Type one third and Value two thirds of the width, less 2 each, with integer
		/// division. For width 300: 300/3-2 = 98 and 300/3*2-2 = 198.
		/// </summary>
		public static void ResizeColumns(WinConsoleColumnHeaderCollection columns, int width)
		{
			if (columns["Type"] != null)
				columns["Type"].Width = width/3 - 2;

			if (columns["Value"] != null)
				columns["Value"].Width = width/3*2 - 2;
		}
	}
}
