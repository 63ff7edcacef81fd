/*
 * A control that shows a vulnerability's tags as a wrapping row of controls: the tag-management
 * link, one DeleteableLabel per tag, then either the Add button or a combo box used to type or
 * pick a new tag. The Tags list is the data, and the child controls mirror it in Controls order.
 * ArrangeControls places each control to the right of the one before it. LoadTags rebuilds
 * everything, adds and deletes patch the list and controls in place, SaveTags writes the links to
 * the database, and SomethingChanged fires after each user add or delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchManagement.Tags;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class TagHolder : UserControl
    {
        /// <summary>
        /// Gaps in pixels between neighbouring controls and between wrapped rows.
        /// </summary>
        int _xMargin = 4;
        int _yMargin = 2;

        /// <summary>
        /// Sorted when loaded; a tag added later is appended at the end until the next LoadTags.
        /// </summary>
        public List<VulTag> Tags = new List<VulTag>();
        bool _editable = true;

        int _vulIdn;

        private System.ComponentModel.IContainer components;
        internal ButtonWithFocusCuesTrue buttonAdd;
        private AllowEnterOrEscapeComboBox cbTagList;
        private System.Windows.Forms.LinkLabel labelTags;
        private System.Windows.Forms.ToolTip toolTip;

        #region event

        public delegate void SomethingChangedDelegate();
        public event SomethingChangedDelegate SomethingChanged;
        
        #endregion


        public TagHolder()
        {
            InitializeComponent();
            // Gives the combo the button's height so it lines up in the row where the button
            // stood.
            cbTagList.Height = this.buttonAdd.Height; // match height visually to insure labels vertically centered

            // set tooltip on tag administration command
            this.toolTip.SetToolTip(this.labelTags, PatchResources2.ClickToManageTags);
        }

        private void AddControl(Control c)
        {
            this.Controls.Add(c);
        }

        /// <summary>
        /// Enables the control and the add controls to match editable, then loads the tags linked
        /// to vulIdn.
        /// </summary>
        public void LoadTags(int vulIdn, bool editable)
        {
            this.Enabled = true;

            this.buttonAdd.Enabled = editable;
            this.cbTagList.Enabled = editable;

            List<VulTag> tags = VulTag.GetLinked(vulIdn);
            LoadTags(tags, editable);
        }

        /// <summary>
        /// Matches names against the tag cache ignoring case; a name not in the cache is created
        /// with VulTag.Add. If two cached tags differ only in case, the later one wins.
        /// </summary>
        public void LoadTagsByName(List<string> tagNames, bool editable)
        {
            List<VulTag> tags = new List<VulTag>();
            VulTagCache cache = VulTagCache.Cache;
            var tagsByName = new Dictionary<string, VulTag>();
            foreach (var tag in cache.Tags.Values)
            {
                tagsByName[tag.Name.ToLower()] = tag;
            }

            foreach (var tagName in tagNames)
            {
                VulTag tag;
                if (tagsByName.TryGetValue(tagName.ToLower(), out tag))
                {
                    tags.Add(tag);
                }
                else
                {
                    tags.Add(VulTag.Add(tagName));
                }
            }
            LoadTags(tags, editable);
        }

        /// <summary>
        /// Rebuilds the controls from scratch: the link label first, then sorted tag labels, then
        /// the Add button when editable. Sorts the caller's list in place. Because this.Tags is
        /// replaced before the loop, passing this.Tags in, as linkLabel1_LinkClicked does, still
        /// walks the old list. A null list leaves only the link and the button.
        /// </summary>
        public void LoadTags(List<VulTag> tags, bool editable)
        {
            this.Tags = new List<VulTag>();

            _editable = editable;

            this.SuspendLayout();
            this.Controls.Clear();

            AddControl(labelTags);
            if (tags != null)
            {
                tags.Sort();
                foreach (VulTag tag in tags)
                {
                    this.Tags.Add(tag);
                    DeleteableLabel label = new DeleteableLabel(tag.Name, !_editable);
                    AddControl(label);
                }
            }

            Add_buttonAdd();
            ArrangeControls();
            this.ResumeLayout();

            // for whenever internal control resizes
            this.SizeChanged -= new EventHandler(this.TagHolder_SizeChanged);
            this.SizeChanged += new EventHandler(this.TagHolder_SizeChanged);
        }


        /// <summary>
        /// Writes the links for vulIdn and then refreshes the tag tree.
        /// </summary>
        public void SaveTags(int vulIdn)
        {
            _vulIdn = vulIdn;

            Data.VulTag.Link(vulIdn, this.Tags, true);
            TagsNode.RefreshTags();
        }

        /// <summary>
        /// Sorts Tags in place and joins the names with commas and no spaces, so tags "b" and "a"
        /// give "a,b"; no tags give an empty string.
        /// </summary>
        public string GetLinkedTagsAsString()
        {
            this.Tags.Sort();
            StringBuilder sb = new StringBuilder();
            foreach(VulTag vt in this.Tags)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }

                sb.Append(vt.Name);
            }

            return sb.ToString();
        }

        #region internals

        /// <summary>
        /// Needs at least one child control. The first one keeps its designer location and every
        /// later one is placed after its neighbour. The control's height is then set to the last
        /// control's bottom plus _yMargin.
        /// </summary>
        public void ArrangeControls()
        {
            this.SuspendLayout();

            this.Controls[0].TabIndex = 0;
            for (int i = 1; i < this.Controls.Count; ++i)
            {
                this.Controls[i].Location = CalculateNextLoc(this.Controls[i - 1], this.Controls[i]);
                this.Controls[i].TabIndex = 0; // force focus back to "Add" button as earlier tag position on screen jumps around
            }

            int height = this.Controls[this.Controls.Count - 1].Bottom + _yMargin;
            this.Height = height;

            this.ResumeLayout();
        }

        /// <summary>
        /// Centres c vertically on previous and wraps to labelTags.Left when it would pass the
        /// right edge. With previous.Right 100, width 50 and client width 140, X becomes 104,
        /// 104+50 &gt; 140, so c moves to the next row.
        /// </summary>
        private Point CalculateNextLoc(Control previous, Control c)
        {
            if (previous == null)
                return c.Location;

            int y = previous.Top + (previous.Height - c.Height) / 2; // vertically align
            Point next = new Point(previous.Right + _xMargin, y);

            if (next.X + c.Width > this.ClientRectangle.Width && next.X > labelTags.Left)
                next = new Point(labelTags.Left, next.Y + c.Height + _yMargin);

            return next;
        }

        void DropDown(Boolean drop)
        {
            this.cbTagList.DroppedDown = drop;
        }

        /// <summary>
        /// Swaps the Add button for the combo at the end of Controls, so the combo takes the
        /// button's place, then opens the list.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            LoadTagDropdownList();
            this.SuspendLayout();
            this.Controls.Remove(buttonAdd);
            AddControl(cbTagList);
            cbTagList.Show();
            ArrangeControls();
            this.ResumeLayout();

            this.cbTagList.Focus();
            this.cbTagList.Select();
            DropDown(true);
        }

        /// <summary>
        /// Lists every known tag except those already shown, comparing names without case; this
        /// also drops the items set up by the designer.
        /// </summary>
        private void LoadTagDropdownList()
        {
            this.cbTagList.Text = String.Empty;

            // cache set of tags already on control
            Dictionary<String, Boolean> tagOnHolder = new Dictionary<string, bool>();
            foreach (VulTag t in this.Tags)
                tagOnHolder[t.Name.ToLower()] = true;

            // populate list with tags that aren't already on control
            this.cbTagList.Items.Clear();

            List<VulTag> tags = VulTag.GetAllTags();
            foreach(VulTag t in tags)
            {
                if (!tagOnHolder.ContainsKey(t.Name.ToLower()))
                    this.cbTagList.Items.Add(t.Name);
            }
        }

        /// <summary>
        /// Enter adds the text and keeps the combo open for the next tag; Escape puts the Add
        /// button back.
        /// </summary>
        private void cbTagList_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case (char)Keys.Enter:
                    e.SuppressKeyPress = true;
                    AddTag(false);
                    break;
                case (char)Keys.Escape:
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    CancelAddTag();
                    break;
            }
          
        }

        /// <summary>
        /// Adds nothing when read-only, so non-editable holders show only labels.
        /// </summary>
        private void Add_buttonAdd()
        {
            if (!_editable)
                return;

            DropDown(false);
            AddControl(buttonAdd);
            buttonAdd.Show();

        }

        /// <summary>
        /// Returns early if the combo isn't showing, which makes repeated calls harmless.
        /// </summary>
        private void CancelAddTag()
        {
            if (!this.Controls.Contains(cbTagList))
                return;

            this.SuspendLayout();
            this.Controls.Remove(cbTagList);
            Add_buttonAdd();
            ArrangeControls();
            this.ResumeLayout();

            this.buttonAdd.Focus();
            this.buttonAdd.Select();
        }

        /// <summary>
        /// When mustCancel is false, only the text is cleared and the combo stays open.
        /// </summary>
        private void ClearOrCancel(Boolean mustCancel)
        {
            if (mustCancel)
                CancelAddTag();
            else
                this.cbTagList.Text = String.Empty;

        }

        /// <summary>
        /// The Contains guard turns later calls, such as from Leave, into no-ops once the combo is
        /// gone. Empty text and case-insensitive duplicates only clear or close. A valid tag
        /// replaces the combo with a new label and puts the button back after it.
        /// </summary>
        private void AddTag(Boolean mustClose)
        {
            if (!this.Controls.Contains(cbTagList))
                return;

            string tagName = this.cbTagList.Text.Trim();
            if (string.IsNullOrEmpty(tagName))
            {
                ClearOrCancel(mustClose);
                return;
            }

            foreach (VulTag t in Tags)
            {
                if (String.Compare(t.Name, tagName, true) == 0)
                {
                    ClearOrCancel(mustClose);
                    return;
                }
            }

            this.SuspendLayout();

            this.Tags.Add(VulTag.Add(tagName));
            // The combo is removed before the label is added, so the label sits where the combo
            // was and the button returns last.
            this.Controls.Remove(cbTagList);

            DeleteableLabel label = new DeleteableLabel(tagName, !_editable);
            AddControl(label);
            Add_buttonAdd();
            ArrangeControls();
            this.ResumeLayout();

            RememberSomethingChanged();

            this.buttonAdd.Focus();
            this.buttonAdd.Select();
        }

        private void RememberSomethingChanged()
        {

            if (this.SomethingChanged != null)
                SomethingChanged.Invoke();
        }
        /// <summary>
        /// Removes entries whose name matches the label text ignoring case, then removes the label
        /// and re-flows.
        /// </summary>
        public void DeleteTag(DeleteableLabel l)
        {
            for (int i = 0; i < this.Tags.Count; ++i)
            {
                if (String.Compare(this.Tags[i].Name, l.Text, true) == 0)
                {
                    this.Tags.RemoveAt(i);
                }
            }
            this.Controls.Remove(l);
            ArrangeControls();

            RememberSomethingChanged();

            this.buttonAdd.Focus();
            this.buttonAdd.Select();
        }

        /// <summary>
        /// Re-flows whenever the width changes, so rows wrap to the new width.
        /// </summary>
        private void TagHolder_SizeChanged(object sender, EventArgs e)
        {
            ArrangeControls();
        }

        private void cbTagList_Leave(object sender, EventArgs e)
        {
            AddTag(true);
        }

        /// <summary>
        /// Copies the picked item into Text because AddTag reads only Text.
        /// </summary>
        private void cbTagList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (this.cbTagList.SelectedItem != null)
            {
                this.cbTagList.Text = this.cbTagList.SelectedItem.ToString();
                AddTag(true);
            }
        }

        /// <summary>
        /// Clicking the empty background commits whatever is typed and closes the combo.
        /// </summary>
        private void TagHolder_Click(object sender, EventArgs e)
        {
            AddTag(true);
        }

        /// <summary>
        /// After the tag dialog closes, names are refreshed from the cache by ID and tags missing
        /// from it are dropped; i-- keeps the index on the next item after a removal. The controls
        /// are then rebuilt.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AvailableTagsForm form = new AvailableTagsForm();
            form.ShowDialog();

            for (int i = 0; i < this.Tags.Count; i++ )
            {
                VulTag tag;
                VulTagCache cache = VulTagCache.Cache;
                if (cache.Tags.TryGetValue(this.Tags[i].ID, out tag))
                {
                    this.Tags[i].Name = tag.Name;
                }
                else
                {
                    this.Tags.RemoveAt(i);
                    i--;
                }
            }

            LoadTags(this.Tags, _editable);
        }
        #endregion

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagHolder));
            this.labelTags = new System.Windows.Forms.LinkLabel();
            this.cbTagList = new AllowEnterOrEscapeComboBox();
            this.buttonAdd = new ButtonWithFocusCuesTrue();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // labelTags
            // 
            resources.ApplyResources(this.labelTags, "labelTags");
            this.labelTags.Name = "labelTags";
            this.labelTags.TabStop = true;
            this.labelTags.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // cbTagList
            // 
            this.cbTagList.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbTagList.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            resources.ApplyResources(this.cbTagList, "cbTagList");
            this.cbTagList.FormattingEnabled = true;
            this.cbTagList.Items.AddRange(new object[] {
            resources.GetString("cbTagList.Items"),
            resources.GetString("cbTagList.Items1"),
            resources.GetString("cbTagList.Items2"),
            resources.GetString("cbTagList.Items3"),
            resources.GetString("cbTagList.Items4"),
            resources.GetString("cbTagList.Items5")});
            this.cbTagList.Name = "cbTagList";
            this.cbTagList.SelectionChangeCommitted += new System.EventHandler(this.cbTagList_SelectionChangeCommitted);
            this.cbTagList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbTagList_KeyDown);
            this.cbTagList.Leave += new System.EventHandler(this.cbTagList_Leave);
            // 
            // buttonAdd
            // 
            this.buttonAdd.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.buttonAdd.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // TagHolder
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelTags);
            this.Controls.Add(this.cbTagList);
            this.Controls.Add(this.buttonAdd);
            this.Name = "TagHolder";
            this.Click += new System.EventHandler(this.TagHolder_Click);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
