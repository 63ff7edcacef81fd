/*
 * A Windows Forms user control that shows tags and their linked counts in a two-column list,
 * filters them as the search box text changes and, when editable, lets the user add, rename and
 * delete tags. LoadAvailableTagsList has to be called to fill the control. It fetches the tags
 * into _allTagList and then rebuilds the visible rows from that list, leaving out hidden names and
 * rows that don't match the search text. The add and edit handlers save through VulTag and patch
 * the in-memory list, while delete saves and then reloads everything. Every successful change sets
 * MustUpdateMainListView. ListViewColumnSorter supplies the row comparison used when a column
 * header is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using System.Collections;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tags
{
	public class AvailableTagsControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private Button buttonEdit;
		private Button buttonDelete;
		private Button buttonAdd;
		private ListView listViewTags;
		/// <summary>
		/// Set to true after every confirmed add, edit or delete; nothing in this control sets it
		/// back to false.
		/// </summary>
		public bool MustUpdateMainListView = false;

		private ListViewColumnSorter _listViewColumnSorter = new ListViewColumnSorter();
		private List<ListViewItem> _listViewItems = new List<ListViewItem>();
		/// <summary>
		/// Holds every loaded tag, hidden ones included; it feeds the search filter and is handed
		/// to EditTagForm.
		/// </summary>
		private List<VulTag> _allTagList = new List<VulTag>();
		private bool _editable;
		/// <summary>
		/// Keyed by tag name; a tag whose name is a key here is never shown as a row.
		/// </summary>
		private Dictionary<string, VulTag> _hideTagDict = new Dictionary<string, VulTag>();
		private Button buttonClear;
		private TextBox textBoxSearchOnDemand;
		private Label labelSearchOnDemand;
		private ColumnHeader chName;
		private ColumnHeader chCount;

		/// <summary>
		/// Returns the VulTag objects behind the selected rows, or an empty ArrayList when no row
		/// is selected.
		/// </summary>
		public ArrayList SelectedTagListToBeRemoved
		{
			get
			{
				ArrayList tags = new ArrayList();
				foreach (ListViewItem item in listViewTags.SelectedItems)
				{
					VulTag tag = item.Tag as VulTag;
					tags.Add(tag);
				}
				return tags;
			}
		}

		public Dictionary<string, VulTag> HideTagDict
		{
			get { return _hideTagDict; }
			set { _hideTagDict = value; }
		}

		/// <summary>
		/// _editable is still false here, so all three buttons start disabled until
		/// LoadAvailableTagsList runs.
		/// </summary>
		public AvailableTagsControl()
		{
			InitializeComponent();
			UpdateButtonStatus();
		}

		/// <summary>
		/// A null hideTagList becomes an empty dictionary; a non-null one is kept by reference, so
		/// later changes the caller makes to it affect the next filter pass.
		/// </summary>
		public void LoadAvailableTagsList(Dictionary<string, VulTag> hideTagList, bool editable)
		{
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			_editable = editable;
			if (hideTagList == null)
			{
				_hideTagDict = new Dictionary<string, VulTag>();
			}
			else
			{
				_hideTagDict = hideTagList;
			}
			List<VulTag> allTagList = VulTag.GetAllTagsWithLinkedCount();
			_listViewItems.Clear();
			_allTagList.Clear();
			foreach (VulTag tag in allTagList)
			{
				if (!HideTagDict.ContainsKey(tag.Name))
				{
					ListViewItem item = new ListViewItem(tag.Name);
					item.SubItems.Add(tag.LinkedCount.ToString());
					item.Tag = tag;
					_listViewItems.Add(item);
				}
				_allTagList.Add(tag);
			}
			// Each load resets sorting to the name column ascending, whatever the user had chosen
			// before.
			_listViewColumnSorter.SortColumn = 0;
			_listViewColumnSorter.Order = SortOrder.Ascending;
			listViewTags.ListViewItemSorter = _listViewColumnSorter;
			// The rows are rebuilt by the search filter, so the current search text is honoured
			// right after loading.
			RefreshList();
			UpdateButtonStatus();
			Cursor.Current = oldCursor;
		}

		private void RefreshList()
		{
			// Calls the search handler with null arguments; the handler ignores both and reads the
			// text box directly.
			textBoxSearchOnDemand_TextChanged(null, null);
		}

		/// <summary>
		/// Edit needs exactly one selected row and delete needs at least one; in read-only mode all
		/// three stay disabled.
		/// </summary>
		private void UpdateButtonStatus()
		{
			if (_editable)
			{
				buttonAdd.Enabled = true;
				buttonEdit.Enabled = listViewTags.SelectedItems.Count == 1;
				buttonDelete.Enabled = listViewTags.SelectedItems.Count > 0;
			}
			else
			{
				buttonAdd.Enabled = false;
				buttonEdit.Enabled = false;
				buttonDelete.Enabled = false;
			}
		}

		private void listViewTags_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateButtonStatus();
		}

		/// <summary>
		/// Clicking the current sort column flips its direction; clicking another column sorts it
		/// ascending. From the initial state, clicking Name once gives descending and clicking
		/// Count then gives Count ascending.
		/// </summary>
		private void listViewTags_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column == _listViewColumnSorter.SortColumn)
			{
				if (_listViewColumnSorter.Order == SortOrder.Ascending)
				{
					_listViewColumnSorter.Order = SortOrder.Descending;
				}
				else
				{
					_listViewColumnSorter.Order = SortOrder.Ascending;
				}
			}
			else
			{
				_listViewColumnSorter.SortColumn = e.Column;
				_listViewColumnSorter.Order = SortOrder.Ascending;
			}
			this.listViewTags.Sort();
		}

		/// <summary>
		/// The Enabled check matters because the Insert key calls this handler directly, bypassing
		/// the button's disabled state.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if (!buttonAdd.Enabled)
				return;
			EditTagForm form = new EditTagForm(TagAction.Add, "", _allTagList);
			if (DialogResult.OK == form.ShowDialog())
			{
				MustUpdateMainListView = true;
				VulTag newTag = new VulTag(form.TagName, -1, 0);
				newTag.Save();
				ListViewItem item = new ListViewItem(newTag.Name);
				item.SubItems.Add(newTag.LinkedCount.ToString());
				item.Tag = newTag;
				_listViewItems.Add(item);
				// The new tag goes into _allTagList before the refresh so that the filter can show
				// it.
				_allTagList.Add(newTag);
				RefreshList();
				// The new row is found by name; if the search text or the hide dictionary filters
				// it out, nothing is selected.
				foreach (ListViewItem listViewItem in listViewTags.Items)
				{
					if (listViewItem.Text == newTag.Name)
					{
						listViewItem.Focused = true;
						listViewItem.Selected = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Reached from the button, a double-click and the Enter key. The tag is looked up by name
		/// through VulTag.Find rather than taken from the row's Tag.
		/// </summary>
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			if (!buttonEdit.Enabled)
				return;
			if (listViewTags.SelectedItems.Count == 0)
				return;
			string tagName = listViewTags.SelectedItems[0].Text;
			VulTag tag = VulTag.Find(tagName);
			EditTagForm form = new EditTagForm(TagAction.Edit, tagName, _allTagList);
			if (DialogResult.OK == form.ShowDialog())
			{
				MustUpdateMainListView = true;
				// The index is taken before the rename. The edited row stays at that index because
				// the list is not re-sorted or re-filtered here.
				int focusItemIndex = listViewTags.SelectedItems[0].Index;
				tag.Name = form.TagName;
				tag.Save();
				listViewTags.SelectedItems[0].Text = tag.Name;
				listViewTags.SelectedItems[0].Tag = tag;
				// Keeps _allTagList in step with the rename so that later filter passes show the
				// new name.
				UpdateTagList(tagName, tag.Name);
				listViewTags.Focus();
				if (listViewTags.Items.Count > focusItemIndex)
				{
					listViewTags.Items[focusItemIndex].Selected = true;
					listViewTags.Items[focusItemIndex].Focused = true;
				}
			}
		}

		/// <summary>
		/// Renames only the first entry whose name equals oldName and stops there.
		/// </summary>
		private void UpdateTagList(string oldName, string newName)
		{
			foreach (VulTag tag in _allTagList)
			{
				if (tag.Name == oldName)
				{
					tag.Name = newName;
					return;
				}
			}
		}

		/// <summary>
		/// Each selected tag is deleted and then the whole list is reloaded, which also resets
		/// sorting to name ascending.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (!buttonDelete.Enabled)
				return;
			if (listViewTags.SelectedItems.Count == 0)
				return;
			if (DialogResult.Yes == StyledMessageBox.Show(
						PatchResources.GetString("DeleteTag_Message"),
						PatchResources.GetString("DeleteTag_Title"),
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Asterisk,
						MessageBoxDefaultButton.Button1))
			{
				int focusItemIndex = 0;
				int deletedCount = 0;
				// SelectedItems enumerates in list order, so focusItemIndex ends as the index of
				// the last selected row.
				foreach (ListViewItem item in listViewTags.SelectedItems)
				{
					VulTag tag = item.Tag as VulTag;
					tag.Delete();
					focusItemIndex = item.Index;
					deletedCount++;
				}
				MustUpdateMainListView = true;
				LoadAvailableTagsList(_hideTagDict, _editable);
				listViewTags.Focus();
				if (listViewTags.Items.Count > 0)
				{
					// This moves focus back to the row that followed the deleted block. For
					// example, deleting rows 2, 3 and 4 leaves 4 − (3 − 1) = 2, and the result is
					// then clamped to the last row.
					if (deletedCount > 1)
						focusItemIndex = focusItemIndex - (deletedCount - 1);
					if (focusItemIndex > (listViewTags.Items.Count - 1))
						focusItemIndex = listViewTags.Items.Count - 1;
					listViewTags.Items[focusItemIndex].Selected = true;
					listViewTags.Items[focusItemIndex].Focused = true;
				}
			}
		}

		/// <summary>
		/// A tag passes when its name contains the search text, ignoring case, or when its linked
		/// count equals the text exactly. With "5", a count of 5 matches but a count of 15 does
		/// not. Empty text matches every name.
		/// </summary>
		private void textBoxSearchOnDemand_TextChanged(object sender, EventArgs e)
		{
			List<ListViewItem> filteredList = new List<ListViewItem>();
			foreach (VulTag tag in _allTagList)
			{
				if (!tag.Name.ToLower().Contains(textBoxSearchOnDemand.Text.ToLower()) &&
					tag.LinkedCount.ToString() != textBoxSearchOnDemand.Text)
				{
					continue;
				}
			
				// Hidden names are dropped after matching, so searching for one never shows it.
				if (!HideTagDict.ContainsKey(tag.Name))
				{
					ListViewItem item = new ListViewItem(tag.Name);
					item.SubItems.Add(tag.LinkedCount.ToString());
					item.Tag = tag;
					filteredList.Add(item);
				}
			}
			// Repainting is suspended while the rows are replaced.
			listViewTags.BeginUpdate();
			listViewTags.Items.Clear();
			listViewTags.Items.AddRange(filteredList.ToArray());
			listViewTags.EndUpdate();
		}

		private void buttonClear_Click(object sender, EventArgs e)
		{
			// Clearing the text raises TextChanged, which rebuilds the list unfiltered.
			this.textBoxSearchOnDemand.Text = "";
		}

		private void listViewTags_DoubleClick(object sender, EventArgs e)
		{
			buttonEdit_Click(null, null);
		}

		/// <summary>
		/// Insert adds, Enter edits and Delete removes. Each handler checks its own button's
		/// Enabled state, so these keys do nothing in read-only mode. SuppressKeyPress stops the
		/// list view from handling the key as well.
		/// </summary>
		private void listViewTags_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case System.Windows.Forms.Keys.Insert:
					{
						buttonAdd_Click(null, null);
						e.SuppressKeyPress = true;
						break;
					}
				case System.Windows.Forms.Keys.Return:
					{
						buttonEdit_Click(null, null);
						e.SuppressKeyPress = true;
						break;
					}
				case System.Windows.Forms.Keys.Delete:
					{
						buttonDelete_Click(null, null);
						e.SuppressKeyPress = true;
						break;
					}
			}
		}

		/// <summary>
		/// Escape arrives here only when the box has text, through the PreviewKeyDown handler
		/// below.
		/// </summary>
		private void textBoxSearchOnDemand_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case System.Windows.Forms.Keys.Escape:
					{
						this.textBoxSearchOnDemand.Text = string.Empty;
						break;
					}
				case System.Windows.Forms.Keys.Insert:
					{
						buttonAdd_Click(null, null);
						e.SuppressKeyPress = true;
						break;
					}
			}
		}

		//==============================================================================
		//  This makes it so that pressing the Escape key while the search text box has
		//  text in it will actually fire the KeyDown event.  If this isn't done, the
		//  event is suppressed.
		//------------------------------------------------------------------------------
		private void textBoxSearchOnDemand_PreviewKeyDown(
			object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Escape
				&& !string.IsNullOrEmpty(this.textBoxSearchOnDemand.Text))
			{
				e.IsInputKey = true;
			}
		}

		//==============================================================================
		//  This makes it so that pressing the Enter key on a listview item will
		//  fire the KeyDown event.  If this isn't done, the event is suppressed.
		//------------------------------------------------------------------------------
		private void listViewTags_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Return
				&& this.listViewTags.SelectedIndices.Count > 0)
			{
				e.IsInputKey = true;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvailableTagsControl));
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listViewTags = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chCount = new System.Windows.Forms.ColumnHeader();
            this.buttonClear = new System.Windows.Forms.Button();
            this.textBoxSearchOnDemand = new System.Windows.Forms.TextBox();
            this.labelSearchOnDemand = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // listViewTags
            // 
            resources.ApplyResources(this.listViewTags, "listViewTags");
            this.listViewTags.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chCount});
            this.listViewTags.FullRowSelect = true;
            this.listViewTags.Name = "listViewTags";
            this.listViewTags.UseCompatibleStateImageBehavior = false;
            this.listViewTags.View = System.Windows.Forms.View.Details;
            this.listViewTags.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewTags_ColumnClick);
            this.listViewTags.SelectedIndexChanged += new System.EventHandler(this.listViewTags_SelectedIndexChanged);
            this.listViewTags.DoubleClick += new System.EventHandler(this.listViewTags_DoubleClick);
            this.listViewTags.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewTags_KeyDown);
            this.listViewTags.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.listViewTags_PreviewKeyDown);
            // 
            // chName
            // 
            this.chName.Tag = "Name";
            resources.ApplyResources(this.chName, "chName");
            // 
            // chCount
            // 
            this.chCount.Tag = "Count";
            resources.ApplyResources(this.chCount, "chCount");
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
            resources.ApplyResources(this.textBoxSearchOnDemand, "textBoxSearchOnDemand");
            this.textBoxSearchOnDemand.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textBoxSearchOnDemand.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBoxSearchOnDemand.Name = "textBoxSearchOnDemand";
            this.textBoxSearchOnDemand.TextChanged += new System.EventHandler(this.textBoxSearchOnDemand_TextChanged);
            this.textBoxSearchOnDemand.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchOnDemand_KeyDown);
            this.textBoxSearchOnDemand.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBoxSearchOnDemand_PreviewKeyDown);
            // 
            // labelSearchOnDemand
            // 
            resources.ApplyResources(this.labelSearchOnDemand, "labelSearchOnDemand");
            this.labelSearchOnDemand.Name = "labelSearchOnDemand";
            // 
            // AvailableTagsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.textBoxSearchOnDemand);
            this.Controls.Add(this.labelSearchOnDemand);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listViewTags);
            this.Name = "AvailableTagsControl";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}

	// Implements the manual sorting of items by columns.
	public class ListViewColumnSorter : IComparer
	{
		/// <summary>
		/// Indexes SubItems, so it must name a column that exists in every row; rows here have two,
		/// name and count.
		/// </summary>
		private int ColumnToSort;
		private SortOrder OrderOfSort;
		private CaseInsensitiveComparer ObjectCompare;

		// Class constructor.  Initializes various elements
		public ListViewColumnSorter()
		{
			ColumnToSort = 0;
			// With SortOrder.None every comparison returns 0, so nothing is ordered until Order is
			// set.
			OrderOfSort = SortOrder.None;
			ObjectCompare = new CaseInsensitiveComparer();
		}

		// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
		public int Compare(object x, object y)
		{
			int result;
			ListViewItem itemX;
			ListViewItem itemY;

			itemX = (ListViewItem) x;
			itemY = (ListViewItem) y;

			// The chosen column's text is compared without regard to case, and counts compare as
			// text too: ascending puts "10" before "9".
			result = ObjectCompare.Compare(itemX.SubItems[ColumnToSort].Text, itemY.SubItems[ColumnToSort].Text);

			if (OrderOfSort == SortOrder.Ascending)
			{
				return result;
			}
			else if (OrderOfSort == SortOrder.Descending)
			{
				// Descending negates the result, so a pair ordered −1 ascending becomes 1.
				return (-result);
			}
			else
			{
				return 0;
			}
		}

		// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
		public int SortColumn
		{
			set
			{
				ColumnToSort = value;
			}
			get
			{
				return ColumnToSort;
			}
		}

		// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
		public SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}
			get
			{
				return OrderOfSort;
			}
		}
	}
}
