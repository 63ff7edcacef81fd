/*
 * Fills a checkbox list with every tag, marking each by how many of the given definitions carry
 * it, and tracks the user's changes per tag so a caller can ask what to link and unlink.
 * LoadSelectedTagsList must run first: it builds the name-keyed dictionary that the ItemCheck
 * handler and the change properties read. A user click only ever yields Checked or Unchecked, so a
 * tag that started indeterminate counts as changed as soon as it is clicked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tags
{
	public enum CheckedState
	{
		Unchecked,
		Checked,
		Indeterminate,
	}

	/// <summary>
	/// A tag as the tag picker shows it for a set of definitions: checked when every definition
	/// carries it, indeterminate when some do, and what the user made of it.
	/// </summary>
	public class VulTagWithCheckedInfo
	{
		public VulTag Tag;
		public CheckedState InitialCheckedState;
		public CheckedState CurrentCheckedState;

		public VulTagWithCheckedInfo(VulTag tag, CheckedState state)
		{
			Tag = tag;
			InitialCheckedState = CurrentCheckedState = state;
		}
	}

	/// <summary>
	/// The tag picker of the definitions' tag dialog: every tag with a three-state box telling
	/// whether the chosen definitions carry it.
	/// </summary>
	public class SelectedTagsControl : UserControl
	{
		private ListView listViewTags;
		/// <summary>
		/// Keyed by tag name, which is also each list item's text; the ItemCheck handler finds its
		/// entry that way.
		/// </summary>
		private Dictionary<string, VulTagWithCheckedInfo> _allTagDict = new Dictionary<string, VulTagWithCheckedInfo>();
		/// <summary>
		/// Set while the list is being filled so the ItemCheck handler ignores checks made by the
		/// code.
		/// </summary>
		private bool _loading;

		public SelectedTagsControl()
		{
			listViewTags = new ListView();
			SuspendLayout();
			listViewTags.CheckBoxes = true;
			listViewTags.Dock = DockStyle.Fill;
			listViewTags.HeaderStyle = ColumnHeaderStyle.None;
			listViewTags.Columns.Add("", 300);
			listViewTags.View = View.Details;
			listViewTags.ItemCheck += listViewTags_ItemCheck;
			Controls.Add(listViewTags);
			Name = "SelectedTagsControl";
			Size = new Size(320, 240);
			ResumeLayout(false);
		}

		public Dictionary<string, VulTagWithCheckedInfo> AllTagDict
		{
			get { return _allTagDict; }
		}

		public bool SomethingChanged
		{
			get
			{
				foreach (VulTagWithCheckedInfo tag in _allTagDict.Values)
					if (tag.InitialCheckedState != tag.CurrentCheckedState)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Comma-separated names of tags now checked that didn't start checked, including
		/// indeterminate ones the user checked.
		/// </summary>
		public string TagsToLinkAsString
		{
			get { return ChangedTags(CheckedState.Checked); }
		}

		public string TagsToUnlinkAsString
		{
			get { return ChangedTags(CheckedState.Unchecked); }
		}

		public void LoadSelectedTagsList(List<Vulnerability> vulList, bool editable)
		{
			// Counts, per tag ID, how many of the definitions carry that tag.
			Dictionary<int, int> carriers = new Dictionary<int, int>();
			foreach (Vulnerability vul in vulList)
				foreach (VulTag tag in VulTag.GetLinked(vul.ID))
					carriers[tag.ID] = carriers.TryGetValue(tag.ID, out int n) ? n + 1 : 1;

			_loading = true;
			_allTagDict.Clear();
			listViewTags.Items.Clear();
			foreach (VulTag tag in VulTag.GetAllTags())
			{
				carriers.TryGetValue(tag.ID, out int count);
				// Example with three definitions: a tag on none is Unchecked, on all three
				// Checked, on two Indeterminate. With no definitions every count is zero, so every
				// tag is Unchecked.
				CheckedState state = count == 0 ? CheckedState.Unchecked : (count == vulList.Count ? CheckedState.Checked : CheckedState.Indeterminate);
				_allTagDict[tag.Name] = new VulTagWithCheckedInfo(tag, state);
				ListViewItem item = new ListViewItem(tag.Name);
				item.Checked = state != CheckedState.Unchecked;
				if (state == CheckedState.Indeterminate)
					item.ForeColor = SystemColors.GrayText;
				listViewTags.Items.Add(item);
			}
			listViewTags.Enabled = editable;
			_loading = false;
		}

		private void listViewTags_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_loading)
				return;
			ListViewItem item = listViewTags.Items[e.Index];
			VulTagWithCheckedInfo tag = _allTagDict[item.Text];
			// NewValue is the state after the click. The grey indeterminate colour is dropped
			// because the tag now applies to all of the definitions or to none.
			tag.CurrentCheckedState = e.NewValue == CheckState.Checked ? CheckedState.Checked : CheckedState.Unchecked;
			item.ForeColor = SystemColors.WindowText;
		}

		private string ChangedTags(CheckedState state)
		{
			StringBuilder names = new StringBuilder();
			foreach (VulTagWithCheckedInfo tag in _allTagDict.Values)
			{
				if (tag.CurrentCheckedState == state && tag.InitialCheckedState != state)
				{
					if (names.Length > 0)
						names.Append(", ");
					names.Append(tag.Tag.Name);
				}
			}
			return names.ToString();
		}
	}
}
