/*
 * A user control that lists the editable trusted file lists it is given and lets the user check
 * some of them, search them, and filter the view. InitializeControls must run after construction:
 * it binds the list view, fills the auto-complete strings from the bound rows and focuses the
 * search box. Checked state lives in a dictionary keyed by each item's UniqueID, not in the list
 * view, so checks survive every rebinding of the view's DataSource by search or filter handlers.
 * Each rebind ends in RefreshList, which re-applies checks from the dictionary and updates the
 * status labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	public class SelectTrustedFileLists : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set while Select All checks or unchecks every row, so the ItemCheck handler skips its
		/// per-item work for those changes.
		/// </summary>
		private bool _applySelectAll = false;
		/// <summary>
		/// Only key presence matters; the stored values are always true, and unchecking removes the
		/// key.
		/// </summary>
		private Dictionary<string, bool> _trustedFileListChecked = new Dictionary<string, bool>();
		/// <summary>
		/// The full set of nodes passed to InitializeControls; filtered views are built as new
		/// lists from it and never change it.
		/// </summary>
		private ArrayList _alEditableTrustedFileList = new ArrayList();
		private AutoCompleteStringCollection _autoSearchStrs = new AutoCompleteStringCollection();

		private SettingsChildNode _parent;

		/// <summary>
		/// The form's default button, held while the search box has focus so that it can be put
		/// back on leave.
		/// </summary>
		private IButtonControl previousAcceptButton = null;

		private bool _showOnlyNonEditable = false;
		/// <summary>
		/// Image index that marks a node as not editable; 0 turns the not-editable filter off.
		/// </summary>
		private int _nonEditableImageIndex = 0;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBoxSearch;
		private System.Windows.Forms.TextBox textBoxSearchOnDemand;
		private System.Windows.Forms.Label labelSearchOnDemand;
		private System.Windows.Forms.CheckBox checkBoxShowOnlyCheckedItems;
		private System.Windows.Forms.Label labelStatusTotal;
		private System.Windows.Forms.Panel panelListView;
		public CyviVia.ManagementSuite.WinConsole.WinConsoleListView trustedFileListView;
		private System.Windows.Forms.Label labelStatus;			
		private System.Windows.Forms.CheckBox checkBoxSelectAll;
		
		private System.Windows.Forms.Panel panelFooter;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.CheckBox checkBoxOnlyShowNotEditable;
		private System.Windows.Forms.Label labelStatusNotEditable;

		/// <summary>
		/// Walks the full editable list rather than the view, so checked items hidden by a search
		/// or filter are still returned, in the order of the editable list.
		/// </summary>
		public ArrayList TrustedFileListTargets
		{
			get
			{
				ArrayList alTrustedFileListTargets = new ArrayList();

				foreach (SettingsTipNode ldNode in _alEditableTrustedFileList)
				{
					CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList trustedFileList = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList)ldNode.MyAgentBehavior;
					if (_trustedFileListChecked.ContainsKey(trustedFileList.UniqueID))
					{
						alTrustedFileListTargets.Add(trustedFileList);
					}
				}

				return alTrustedFileListTargets;
			}
		}

		/// <summary>
		/// Shows or hides check boxes together with the Select All box, the show-checked filter and
		/// both selection counters.
		/// </summary>
		public bool DisplayCheckBox
		{
			set
			{
				this.trustedFileListView.CheckBoxes = value;
				this.checkBoxSelectAll.Enabled = value;
				this.checkBoxSelectAll.Visible = value;
				this.checkBoxShowOnlyCheckedItems.Enabled = value;
				this.checkBoxShowOnlyCheckedItems.Visible = value;
				this.labelStatus.Enabled = value;
				this.labelStatus.Visible = value;
				this.labelStatusTotal.Enabled = value;
				this.labelStatusTotal.Visible = value;
			}		
		}

		public int NonEditableImageIndex
		{
			get { return _nonEditableImageIndex; }
			set { _nonEditableImageIndex = value; }
		}

		/// <summary>
		/// Besides storing the flag, shows or hides the not-editable filter and its counter, moves
		/// both between two fixed vertical positions and clears the counter text.
		/// </summary>
		public bool ShowOnlyNonEditable
		{
			set 
			{
				_showOnlyNonEditable = value;
				this.checkBoxOnlyShowNotEditable.Enabled = value;
				this.checkBoxOnlyShowNotEditable.Visible = value;
				this.checkBoxOnlyShowNotEditable.Top = value ? 1 : 43;
				this.labelStatusNotEditable.Enabled = value;
				this.labelStatusNotEditable.Visible = value;
				this.labelStatusNotEditable.Top = value ? 1 : 40;
				this.labelStatusNotEditable.Text = "";
			}
		}

		public SelectTrustedFileLists()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Binding comes before LoadAutoSearchStrs because that method reads its strings from the
		/// rows now shown in the list view.
		/// </summary>
		public void InitializeControls(ArrayList alEditableTrustedFileList)
		{
			_alEditableTrustedFileList = alEditableTrustedFileList;
			LoadTrustedFileLists();
			LoadAutoSearchStrs();

			if(_alEditableTrustedFileList.Count > 0)
			{
				SetFocusOnAutoSearch();
			}
		}

		/// <summary>
		/// Column setup is taken from a fresh TrustedFileListNode made the view's selected node,
		/// then the full editable list is bound; the status starts at zero checked because the
		/// dictionary is empty on first load.
		/// </summary>
		private void LoadTrustedFileLists()
		{
			System.Windows.Forms.Cursor currentCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			_parent = new TrustedFileListNode(false, -1);
			_parent.ListView = this.trustedFileListView;
			this.trustedFileListView.SelectedTreeNode = _parent;
			_parent.InitializeColumns(this.trustedFileListView);
			_parent.RestoreColumns(this.trustedFileListView);

			System.Windows.Forms.ImageList icons = PatchForm.LoadViewImageList();

			this.trustedFileListView.SmallImageList = icons;
			this.trustedFileListView.DataSource = _alEditableTrustedFileList;

			UpdateStatus(0);
			System.Windows.Forms.Cursor.Current = currentCursor;
		}

		/// <summary>
		/// Setting Checked raises ItemCheck for each row, so callers set _applySelectAll first;
		/// column 0 of each row is read as the UniqueID key.
		/// </summary>
		private void buttonCheckAll(bool bCheck)
		{
			for(int i=0; i< trustedFileListView.Items.Count; i++)
			{
				trustedFileListView.Items[i].Checked = bCheck;
				string uniqueID = trustedFileListView.Items[i].SubItems[0].Text;
				if (bCheck)
				{
					_trustedFileListChecked[uniqueID] = true;
				}
				else
				{
					_trustedFileListChecked.Remove(uniqueID);
				}
			}
		}

		/// <summary>
		/// The first label shows checked rows against rows in the current view; the second shows
		/// all checked IDs against the whole editable list.
		/// </summary>
		private void UpdateStatus(int newCheckedCount)
		{
			labelStatus.Text = String.Format(PatchResources.GetString("StatusBar.ItemsSelected"), newCheckedCount, trustedFileListView.Items.Count);
			labelStatusTotal.Text = String.Format(PatchResources.GetString("StatusBar.TotalItemsSelected"), _trustedFileListChecked.Count, _alEditableTrustedFileList.Count);
		}

		private void UpdateStatusNonEditable()
		{
			labelStatusNotEditable.Text = String.Format(PatchResources.GetString("StatusBar.ItemsSelected"), trustedFileListView.SelectedItems.Count, trustedFileListView.Items.Count);
		}

		/// <summary>
		/// The box has AutoCheck off, so this handler flips its state itself; when only checked
		/// items are shown, unchecking all empties the view directly.
		/// </summary>
		private void checkBoxSelectAll_Click(object sender, System.EventArgs e)
		{
			_applySelectAll = true;

			if (checkBoxSelectAll.CheckState == CheckState.Checked)
			{
				checkBoxSelectAll.CheckState = CheckState.Unchecked;
				buttonCheckAll( false );
				if (checkBoxShowOnlyCheckedItems.Checked)
				{
					trustedFileListView.Items.Clear();
				}
			}
			else
			{
				checkBoxSelectAll.CheckState = CheckState.Checked;
				buttonCheckAll( true );
			}

			_applySelectAll = false;

			UpdateStatus(trustedFileListView.CheckedItems.Count);
		}

		/// <summary>
		/// ItemCheck fires before the row's state changes, so CheckedItems.Count still holds the
		/// old count and is adjusted by one here. For example, with 5 rows and 4 checked, checking
		/// the fifth gives 5-1 == 4, so Select All becomes checked.
		/// </summary>
		private void trustedFileListView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (_applySelectAll)
			{
				return;
			}

			if (e.NewValue == CheckState.Checked && trustedFileListView.Items.Count-1 == trustedFileListView.CheckedItems.Count)
			{
				checkBoxSelectAll.CheckState = CheckState.Checked;
			}
			else
			{
				checkBoxSelectAll.CheckState = CheckState.Unchecked;
			}
			
			int newCount = trustedFileListView.CheckedItems.Count;
			string uniqueID = trustedFileListView.Items[e.Index].SubItems[0].Text;
			if (e.NewValue == CheckState.Checked)
			{
				newCount++;
				if (!_trustedFileListChecked.ContainsKey(uniqueID))
				{
					_trustedFileListChecked.Add(uniqueID, true);
				}
			}
			else
			{
				newCount--;
				_trustedFileListChecked.Remove(uniqueID);
				// With the show-checked filter on, the view is rebuilt at once without the item
				// just removed from the dictionary.
				if (checkBoxShowOnlyCheckedItems.Checked)
				{
					checkBoxShowOnlyCheckedItems_CheckedChanged(null, null);
					e.NewValue = CheckState.Checked;
				}
			}
			UpdateStatus(newCount);
		}

		/// <summary>
		/// Only sets rows to checked, never clears them; the final UpdateStatus replaces the counts
		/// written by any ItemCheck calls raised here.
		/// </summary>
		private void RefreshList()
		{
			int iCheckCount = 0;
			for (int idx = 0; idx < trustedFileListView.Items.Count; idx++)
			{
				string uniqueID = trustedFileListView.Items[idx].SubItems[0].Text;
				if (_trustedFileListChecked.ContainsKey(uniqueID))
				{
					trustedFileListView.Items[idx].Checked = true;
					iCheckCount++;
				}
			}

			UpdateStatus(iCheckCount);
		}

		private void checkBoxShowOnlyCheckedItems_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkBoxShowOnlyCheckedItems.Checked)
			{
				ArrayList alTrustedFileList = new ArrayList();
				foreach (SettingsTipNode ldNode in _alEditableTrustedFileList)
				{
					CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList trustedFileList = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList)ldNode.MyAgentBehavior;
					if (_trustedFileListChecked.ContainsKey(trustedFileList.UniqueID))
					{
						alTrustedFileList.Add(ldNode);
					}
				}
				
				trustedFileListView.DataSource = alTrustedFileList;
			}
			else
			{
                trustedFileListView.DataSource = _alEditableTrustedFileList;
			}

			RefreshList();
		}

		/// <summary>
		/// Builds a new view from the full list: rows hidden by the show-checked or not-editable
		/// filters are skipped, and the rest are kept when the search text appears, ignoring case,
		/// in the name, UniqueID or owner. An empty search text keeps every row that passes the
		/// filters.
		/// </summary>
		private void textBoxSearchOnDemand_TextChanged(object sender, System.EventArgs e)
		{
			ArrayList alTrustedFileList = new ArrayList();
			foreach (SettingsTipNode ldNode in _alEditableTrustedFileList)
			{
				CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList trustedFileList = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList)ldNode.MyAgentBehavior;

				if (checkBoxShowOnlyCheckedItems.Checked && !_trustedFileListChecked.ContainsKey(trustedFileList.UniqueID))
				{
					continue;
				}

				// The image index test applies only when a nonzero index was configured, matching
				// ShowItemsWithSelectedImageIndex.
				if (checkBoxOnlyShowNotEditable.Checked && _nonEditableImageIndex > 0 && ldNode.ImageIndex != _nonEditableImageIndex)
				{
					continue;
				}

				if (trustedFileList.Name.ToLower().Contains(textBoxSearchOnDemand.Text.ToLower()) ||
					trustedFileList.UniqueID.ToLower().Contains(textBoxSearchOnDemand.Text.ToLower()) ||
					trustedFileList.Owner.ToLower().Contains(textBoxSearchOnDemand.Text.ToLower()))
				{
					alTrustedFileList.Add(ldNode);
				}
			}

			trustedFileListView.DataSource = alTrustedFileList;

			RefreshList();
		}

		/// <summary>
		/// Reads columns 0 to 2 of each bound row, so it reflects only the rows shown when it runs.
		/// </summary>
		private void LoadAutoSearchStrs()
		{
			textBoxSearchOnDemand.AutoCompleteCustomSource = _autoSearchStrs;
			for (int idx = 0; idx < trustedFileListView.Items.Count; idx++)
			{
				if (!_autoSearchStrs.Contains(trustedFileListView.Items[idx].SubItems[0].Text))
				{
					_autoSearchStrs.Add(trustedFileListView.Items[idx].SubItems[0].Text);
				}
				_autoSearchStrs.Add(trustedFileListView.Items[idx].SubItems[1].Text);
				if (!_autoSearchStrs.Contains(trustedFileListView.Items[idx].SubItems[2].Text))
				{
					_autoSearchStrs.Add(trustedFileListView.Items[idx].SubItems[2].Text);
				}
			}
		}

		private void buttonClear_Click(object sender, EventArgs e)
		{
			textBoxSearchOnDemand.Text = "";
		}

		/// <summary>
		/// Enter moves the user from the search box to the first visible row; nothing happens when
		/// the view is empty.
		/// </summary>
		private void textBoxSearchOnDemand_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyValue == (int)Keys.Enter && this.trustedFileListView.Items.Count > 0)
			{
				this.trustedFileListView.Items[0].Selected = true;
				this.trustedFileListView.Focus();
			}
		}

		public void SetFocusOnAutoSearch()
		{

			this.textBoxSearchOnDemand.Focus();
		}

		/// <summary>
		/// Gives the form back the default button that was removed when the search box got focus.
		/// </summary>
		private void textBoxSearchOnDemand_Leave(object sender, EventArgs e)
		{
			if (previousAcceptButton != null && this.ParentForm != null) { this.ParentForm.AcceptButton = previousAcceptButton; }
		}

		/// <summary>
		/// Removing the default button lets Enter reach the KeyDown handler instead of pressing
		/// that button while the user types a search.
		/// </summary>
		private void textBoxSearchOnDemand_Enter(object sender, EventArgs e)
		{
			if (this.ParentForm != null && this.ParentForm.AcceptButton != null) {
				previousAcceptButton = this.ParentForm.AcceptButton;
				this.ParentForm.AcceptButton = null;
			}
		}

		/// <summary>
		/// Rebinds to the nodes whose ImageIndex equals the not-editable index; with index 0 the
		/// view is left as it is.
		/// </summary>
		private void ShowItemsWithSelectedImageIndex()
		{
			if (_nonEditableImageIndex == 0)
				return;

			ArrayList alTrustedFileList = new ArrayList();
			foreach (SettingsTipNode ldNode in _alEditableTrustedFileList)
			{
				if (ldNode.ImageIndex == _nonEditableImageIndex)
				{
					alTrustedFileList.Add(ldNode);
				}
			}
				
			trustedFileListView.DataSource = alTrustedFileList;

			RefreshList();
		}

		/// <summary>
		/// Restores the full editable list, dropping any search or filter, and re-applies checks
		/// from the dictionary.
		/// </summary>
		public void ShowAll()
		{
			trustedFileListView.DataSource = _alEditableTrustedFileList;
			RefreshList();
		}

		private void checkBoxOnlyShowNotEditable_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxOnlyShowNotEditable.Checked)
			{
				ShowItemsWithSelectedImageIndex();
			}
			else
			{
				ShowAll();
			}

			// The not-editable counter counts selected rows, not checked ones, against rows in the
			// view.
			UpdateStatusNonEditable();
		}

		/// <summary>
		/// The counter is kept current only when the not-editable mode was turned on through
		/// ShowOnlyNonEditable.
		/// </summary>
		private void trustedFileListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_showOnlyNonEditable)
			{
				UpdateStatusNonEditable();
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer's component container when called from Dispose, not from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

        /// <summary>
        /// Wires every event handler in this control. Select All is set to three-state with
        /// AutoCheck off, so only its Click handler changes its state.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTrustedFileLists));
            this.groupBoxSearch = new System.Windows.Forms.GroupBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.textBoxSearchOnDemand = new System.Windows.Forms.TextBox();
            this.labelSearchOnDemand = new System.Windows.Forms.Label();
            this.checkBoxShowOnlyCheckedItems = new System.Windows.Forms.CheckBox();
            this.labelStatusTotal = new System.Windows.Forms.Label();
            this.panelListView = new System.Windows.Forms.Panel();
            this.trustedFileListView = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.labelStatus = new System.Windows.Forms.Label();
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.labelStatusNotEditable = new System.Windows.Forms.Label();
            this.checkBoxOnlyShowNotEditable = new System.Windows.Forms.CheckBox();
            this.groupBoxSearch.SuspendLayout();
            this.panelListView.SuspendLayout();
            this.panelFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSearch
            // 
            this.groupBoxSearch.Controls.Add(this.buttonClear);
            this.groupBoxSearch.Controls.Add(this.textBoxSearchOnDemand);
            this.groupBoxSearch.Controls.Add(this.labelSearchOnDemand);
            resources.ApplyResources(this.groupBoxSearch, "groupBoxSearch");
            this.groupBoxSearch.Name = "groupBoxSearch";
            this.groupBoxSearch.TabStop = false;
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.clear;
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // textBoxSearchOnDemand
            // 
            this.textBoxSearchOnDemand.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textBoxSearchOnDemand.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            resources.ApplyResources(this.textBoxSearchOnDemand, "textBoxSearchOnDemand");
            this.textBoxSearchOnDemand.Name = "textBoxSearchOnDemand";
            this.textBoxSearchOnDemand.TextChanged += new System.EventHandler(this.textBoxSearchOnDemand_TextChanged);
            this.textBoxSearchOnDemand.Enter += new System.EventHandler(this.textBoxSearchOnDemand_Enter);
            this.textBoxSearchOnDemand.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchOnDemand_KeyDown);
            this.textBoxSearchOnDemand.Leave += new System.EventHandler(this.textBoxSearchOnDemand_Leave);
            // 
            // labelSearchOnDemand
            // 
            resources.ApplyResources(this.labelSearchOnDemand, "labelSearchOnDemand");
            this.labelSearchOnDemand.Name = "labelSearchOnDemand";
            // 
            // checkBoxShowOnlyCheckedItems
            // 
            resources.ApplyResources(this.checkBoxShowOnlyCheckedItems, "checkBoxShowOnlyCheckedItems");
            this.checkBoxShowOnlyCheckedItems.Name = "checkBoxShowOnlyCheckedItems";
            this.checkBoxShowOnlyCheckedItems.UseVisualStyleBackColor = true;
            this.checkBoxShowOnlyCheckedItems.CheckedChanged += new System.EventHandler(this.checkBoxShowOnlyCheckedItems_CheckedChanged);
            // 
            // labelStatusTotal
            // 
            resources.ApplyResources(this.labelStatusTotal, "labelStatusTotal");
            this.labelStatusTotal.Name = "labelStatusTotal";
            // 
            // panelListView
            // 
            resources.ApplyResources(this.panelListView, "panelListView");
            this.panelListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelListView.Controls.Add(this.trustedFileListView);
            this.panelListView.Name = "panelListView";
            this.panelListView.TabStop = true;
            // 
            // trustedFileListView
            // 
            this.trustedFileListView.AcceptsKeyboardInput = true;
            this.trustedFileListView.AllowDrop = true;
            this.trustedFileListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trustedFileListView.CanDiscover = false;
            this.trustedFileListView.CanKeyboardPaste = true;
            this.trustedFileListView.CheckBoxes = true;
            this.trustedFileListView.ColumnSorting = true;
            this.trustedFileListView.DataMember = null;
            this.trustedFileListView.DataSource = null;
            resources.ApplyResources(this.trustedFileListView, "trustedFileListView");
            this.trustedFileListView.DoSearch = false;
            this.trustedFileListView.FullRowSelect = true;
            this.trustedFileListView.HeaderImageList = null;
            this.trustedFileListView.HideContextMenu = false;
            this.trustedFileListView.HideSelection = false;
            this.trustedFileListView.IsAgentList = false;
            this.trustedFileListView.LabelEdit = true;
            this.trustedFileListView.Name = "trustedFileListView";
            this.trustedFileListView.SearchColumn = 0;
            this.trustedFileListView.SearchCriteria = null;
            this.trustedFileListView.ShowAllOnEmptySearch = true;
            this.trustedFileListView.ShowAllOnEmptySearchEnabled = true;
            this.trustedFileListView.SortAscending = true;
            this.trustedFileListView.SortColumn = 0;
            this.trustedFileListView.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.trustedFileListView.TreeView = null;
            this.trustedFileListView.UseCompatibleStateImageBehavior = false;
            this.trustedFileListView.View = System.Windows.Forms.View.Details;
            this.trustedFileListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.trustedFileListView_ItemCheck);
            this.trustedFileListView.SelectedIndexChanged += new System.EventHandler(this.trustedFileListView_SelectedIndexChanged);
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // checkBoxSelectAll
            // 
            resources.ApplyResources(this.checkBoxSelectAll, "checkBoxSelectAll");
            this.checkBoxSelectAll.AutoCheck = false;
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.ThreeState = true;
            this.checkBoxSelectAll.UseVisualStyleBackColor = true;
            this.checkBoxSelectAll.Click += new System.EventHandler(this.checkBoxSelectAll_Click);
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.labelStatusNotEditable);
            this.panelFooter.Controls.Add(this.checkBoxOnlyShowNotEditable);
            this.panelFooter.Controls.Add(this.labelStatusTotal);
            this.panelFooter.Controls.Add(this.labelStatus);
            this.panelFooter.Controls.Add(this.checkBoxShowOnlyCheckedItems);
            this.panelFooter.Controls.Add(this.checkBoxSelectAll);
            this.panelFooter.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.panelFooter, "panelFooter");
            this.panelFooter.Name = "panelFooter";
            // 
            // labelStatusNotEditable
            // 
            resources.ApplyResources(this.labelStatusNotEditable, "labelStatusNotEditable");
            this.labelStatusNotEditable.Name = "labelStatusNotEditable";
            // 
            // checkBoxOnlyShowNotEditable
            // 
            resources.ApplyResources(this.checkBoxOnlyShowNotEditable, "checkBoxOnlyShowNotEditable");
            this.checkBoxOnlyShowNotEditable.Name = "checkBoxOnlyShowNotEditable";
            this.checkBoxOnlyShowNotEditable.UseVisualStyleBackColor = true;
            this.checkBoxOnlyShowNotEditable.CheckedChanged += new System.EventHandler(this.checkBoxOnlyShowNotEditable_CheckedChanged);
            // 
            // SelectTrustedFileLists
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFooter);
            this.Controls.Add(this.groupBoxSearch);
            this.Controls.Add(this.panelListView);
            this.Name = "SelectTrustedFileLists";
            this.groupBoxSearch.ResumeLayout(false);
            this.groupBoxSearch.PerformLayout();
            this.panelListView.ResumeLayout(false);
            this.panelFooter.ResumeLayout(false);
            this.panelFooter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
