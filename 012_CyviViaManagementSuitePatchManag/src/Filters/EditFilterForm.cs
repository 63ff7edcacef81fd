/*
 * Edits a ViewFilter in place: its name, its owner and three include-lists for platforms,
 * severities and tags. Load snapshots the filter's current values and fills three checkbox trees,
 * where each node's Tag holds the value that goes into the filter's list. OK trims and checks the
 * name, looks for a duplicate, rebuilds the three lists from the ticked nodes, rejects empty
 * selections, sets the owner and saves. Any rejection sets DialogResult to None so the dialog
 * stays open. If the dialog closes without OK, OnFormClosed copies the snapshots back onto the
 * same filter object.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.CoreViews;
using CyviVia.ManagementSuite.WinConsole.ViewEngine;
using CyviVia.ManagementSuite.WinConsole.ContextMenuExtensions;
using CyviVia.ManagementSuite.WinConsole.Users;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Active_Directory;
using CyviVia.ManagementSuite.WinConsole.Help;


namespace CyviVia.ManagementSuite.PatchManagement.Filters
{
	public class EditFilterForm : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxFilterName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The filter is edited directly rather than through a copy, which is why the snapshots
		/// below are needed.
		/// </summary>
		private ViewFilter _filter;
		/// <summary>
		/// Snapshots taken in Load. _originalPlatforms stays null until Load runs, and OnFormClosed
		/// uses that to skip the restore.
		/// </summary>
		private string _originalName;
		private ArrayList _originalPlatforms;
		private ArrayList _originalSeverities;
		private ArrayList _originalTags;
		private System.Windows.Forms.TabControl tabControlFilters;
		private System.Windows.Forms.TabPage tabPageOS;
		private System.Windows.Forms.CheckBox checkBoxFilterOS;
		private System.Windows.Forms.Label labelOS;
		private System.Windows.Forms.TreeView platformList;
		private System.Windows.Forms.TabPage tabPageSeverity;
		private System.Windows.Forms.CheckBox checkBoxFilterSeverity;
		private System.Windows.Forms.Label labelSeverity;
		private System.Windows.Forms.TreeView severityList;
		private System.Windows.Forms.TabPage tabPageTag;
		private System.Windows.Forms.CheckBox checkBoxFilterTag;
		private System.Windows.Forms.Label labelTag;
		public System.Windows.Forms.ComboBox comboBoxUsers;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TreeView tagList;

		/// <summary>
		/// Only the reference is kept here; the filter's values are first read in
		/// EditFilterForm_Load.
		/// </summary>
		public EditFilterForm(ViewFilter filter)
		{
			_filter = filter;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFilterForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxFilterName = new System.Windows.Forms.TextBox();
            this.tabControlFilters = new System.Windows.Forms.TabControl();
            this.tabPageOS = new System.Windows.Forms.TabPage();
            this.checkBoxFilterOS = new System.Windows.Forms.CheckBox();
            this.labelOS = new System.Windows.Forms.Label();
            this.platformList = new System.Windows.Forms.TreeView();
            this.tabPageSeverity = new System.Windows.Forms.TabPage();
            this.checkBoxFilterSeverity = new System.Windows.Forms.CheckBox();
            this.labelSeverity = new System.Windows.Forms.Label();
            this.severityList = new System.Windows.Forms.TreeView();
            this.tabPageTag = new System.Windows.Forms.TabPage();
            this.checkBoxFilterTag = new System.Windows.Forms.CheckBox();
            this.labelTag = new System.Windows.Forms.Label();
            this.tagList = new System.Windows.Forms.TreeView();
            this.comboBoxUsers = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tabControlFilters.SuspendLayout();
            this.tabPageOS.SuspendLayout();
            this.tabPageSeverity.SuspendLayout();
            this.tabPageTag.SuspendLayout();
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
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxFilterName
            // 
            resources.ApplyResources(this.textBoxFilterName, "textBoxFilterName");
            this.textBoxFilterName.Name = "textBoxFilterName";
            // 
            // tabControlFilters
            // 
            resources.ApplyResources(this.tabControlFilters, "tabControlFilters");
            this.tabControlFilters.Controls.Add(this.tabPageOS);
            this.tabControlFilters.Controls.Add(this.tabPageSeverity);
            this.tabControlFilters.Controls.Add(this.tabPageTag);
            this.tabControlFilters.Name = "tabControlFilters";
            this.tabControlFilters.SelectedIndex = 0;
            // 
            // tabPageOS
            // 
            this.tabPageOS.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageOS.Controls.Add(this.checkBoxFilterOS);
            this.tabPageOS.Controls.Add(this.labelOS);
            this.tabPageOS.Controls.Add(this.platformList);
            resources.ApplyResources(this.tabPageOS, "tabPageOS");
            this.tabPageOS.Name = "tabPageOS";
            // 
            // checkBoxFilterOS
            // 
            this.checkBoxFilterOS.Checked = true;
            this.checkBoxFilterOS.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxFilterOS, "checkBoxFilterOS");
            this.checkBoxFilterOS.Name = "checkBoxFilterOS";
            this.checkBoxFilterOS.CheckedChanged += new System.EventHandler(this.checkBoxFilterOS_CheckedChanged);
            // 
            // labelOS
            // 
            resources.ApplyResources(this.labelOS, "labelOS");
            this.labelOS.Name = "labelOS";
            // 
            // platformList
            // 
            resources.ApplyResources(this.platformList, "platformList");
            this.platformList.CheckBoxes = true;
            this.platformList.FullRowSelect = true;
            this.platformList.HideSelection = false;
            this.platformList.ItemHeight = 16;
            this.platformList.Name = "platformList";
            this.platformList.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("platformList.Nodes")))});
            this.platformList.ShowLines = false;
            this.platformList.ShowPlusMinus = false;
            this.platformList.ShowRootLines = false;
            // 
            // tabPageSeverity
            // 
            this.tabPageSeverity.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSeverity.Controls.Add(this.checkBoxFilterSeverity);
            this.tabPageSeverity.Controls.Add(this.labelSeverity);
            this.tabPageSeverity.Controls.Add(this.severityList);
            resources.ApplyResources(this.tabPageSeverity, "tabPageSeverity");
            this.tabPageSeverity.Name = "tabPageSeverity";
            // 
            // checkBoxFilterSeverity
            // 
            this.checkBoxFilterSeverity.Checked = true;
            this.checkBoxFilterSeverity.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxFilterSeverity, "checkBoxFilterSeverity");
            this.checkBoxFilterSeverity.Name = "checkBoxFilterSeverity";
            this.checkBoxFilterSeverity.CheckedChanged += new System.EventHandler(this.checkBoxFilterSeverity_CheckedChanged);
            // 
            // labelSeverity
            // 
            resources.ApplyResources(this.labelSeverity, "labelSeverity");
            this.labelSeverity.Name = "labelSeverity";
            // 
            // severityList
            // 
            resources.ApplyResources(this.severityList, "severityList");
            this.severityList.CheckBoxes = true;
            this.severityList.FullRowSelect = true;
            this.severityList.HideSelection = false;
            this.severityList.ItemHeight = 16;
            this.severityList.Name = "severityList";
            this.severityList.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("severityList.Nodes")))});
            this.severityList.ShowLines = false;
            this.severityList.ShowPlusMinus = false;
            this.severityList.ShowRootLines = false;
            // 
            // tabPageTag
            // 
            this.tabPageTag.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageTag.Controls.Add(this.checkBoxFilterTag);
            this.tabPageTag.Controls.Add(this.labelTag);
            this.tabPageTag.Controls.Add(this.tagList);
            resources.ApplyResources(this.tabPageTag, "tabPageTag");
            this.tabPageTag.Name = "tabPageTag";
            // 
            // checkBoxFilterTag
            // 
            this.checkBoxFilterTag.Checked = true;
            this.checkBoxFilterTag.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxFilterTag, "checkBoxFilterTag");
            this.checkBoxFilterTag.Name = "checkBoxFilterTag";
            this.checkBoxFilterTag.CheckedChanged += new System.EventHandler(this.checkBoxFilterTag_CheckedChanged);
            // 
            // labelTag
            // 
            resources.ApplyResources(this.labelTag, "labelTag");
            this.labelTag.Name = "labelTag";
            // 
            // tagList
            // 
            resources.ApplyResources(this.tagList, "tagList");
            this.tagList.CheckBoxes = true;
            this.tagList.FullRowSelect = true;
            this.tagList.HideSelection = false;
            this.tagList.ItemHeight = 16;
            this.tagList.Name = "tagList";
            this.tagList.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tagList.Nodes")))});
            this.tagList.ShowLines = false;
            this.tagList.ShowPlusMinus = false;
            this.tagList.ShowRootLines = false;
            // 
            // comboBoxUsers
            // 
            resources.ApplyResources(this.comboBoxUsers, "comboBoxUsers");
            this.comboBoxUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUsers.Items.AddRange(new object[] {
            resources.GetString("comboBoxUsers.Items"),
            resources.GetString("comboBoxUsers.Items1")});
            this.comboBoxUsers.Name = "comboBoxUsers";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // EditFilterForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.comboBoxUsers);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.tabControlFilters);
            this.Controls.Add(this.textBoxFilterName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.buttonHelp);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditFilterForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.EditFilterForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditFilterForm_HelpRequested);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.textBoxFilterName, 0);
            this.Controls.SetChildIndex(this.tabControlFilters, 0);
            this.Controls.SetChildIndex(this.label19, 0);
            this.Controls.SetChildIndex(this.comboBoxUsers, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.tabControlFilters.ResumeLayout(false);
            this.tabPageOS.ResumeLayout(false);
            this.tabPageSeverity.ResumeLayout(false);
            this.tabPageTag.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void EditFilterForm_Load(object sender, System.EventArgs e)
		{
			//Set platforms
            platformList.Nodes.Clear();
            // Together with the platform tree cleared just above, these remove the nodes
            // InitializeComponent loaded from resources, so only the entries added below remain.
            severityList.Nodes.Clear();
            tagList.Nodes.Clear();

			ArrayList platforms = Platform.GetPlatforms();
			textBoxFilterName.Text = _filter.Name;
			_originalName = _filter.Name;
			// New ArrayLists are made so that the Clear and Add calls later made on the filter's
			// lists do not change these snapshots.
			_originalPlatforms = new ArrayList(_filter.IncludedPlatforms);
			_originalSeverities = new ArrayList(_filter.IncludedSeverities);
			_originalTags = new ArrayList(_filter.Tags);
			// A category box starts checked only when the filter already has entries for it. For
			// example, a filter with no severities opens with the severity box unchecked and its
			// tree disabled.
			checkBoxFilterOS.Checked = (_filter.IncludedPlatforms.Count > 0);
			foreach(Platform platform in platforms)
			{
				TreeNode node = new TreeNode(platform.Name);
				node.Checked = _filter.ContainsPlatform(platform.FilePrefix);
				// FilePrefix is what ContainsPlatform tests and what btnOK_Click stores, as a
				// string, in IncludedPlatforms.
				node.Tag = platform.FilePrefix;
				platformList.Nodes.Add(node);
			}
			checkBoxFilterSeverity.Checked = (_filter.IncludedSeverities.Count > 0);
			// Severity levels 0 through 6 are listed. The node Tag is the boxed int level, which
			// btnOK_Click unboxes with (int).
			for(int i=0; i < 7; ++i)
			{
				TreeNode node = new TreeNode(Vulnerability.SeverityAsString(i));
				node.Checked = _filter.ContainsSeverity(i);
				node.Tag = i;
				severityList.Nodes.Add(node);
			}
            
            checkBoxFilterTag.Checked = (_filter.Tags.Count > 0);
            foreach (VulTag tag in VulTag.GetAllTags())
            {
                TreeNode node = new TreeNode(tag.Name);
                node.Checked = _filter.ContainsTag(tag.ID);
                node.Tag = tag.ID;
                tagList.Nodes.Add(node);
            }


			//Set owner combo
            InfoForm.LoadOwnerComboBox(comboBoxUsers, _filter.ConsoleUser_Idn, PatchForm.HasPatchEditRightPublic);
			// These handlers are called directly because CheckedChanged does not fire when a box
			// keeps its designer value of true, which would otherwise leave the label and tree
			// enable states out of step.
			checkBoxFilterSeverity_CheckedChanged(null,null);
			checkBoxFilterOS_CheckedChanged(null,null);
            checkBoxFilterTag_CheckedChanged(null, null);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The trimmed text is written back, so a name made only of spaces counts as empty and
			// the saved name has no surrounding spaces.
			textBoxFilterName.Text = textBoxFilterName.Text.Trim();
			if (textBoxFilterName.Text.Length == 0)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("PatchError.NoFilterName"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
					);
				// Setting None stops the close that btnOK's DialogResult.OK would otherwise cause.
				this.DialogResult = DialogResult.None;
				return;
			}
			// The name is assigned before the duplicate check because TryFindDuplicate works from
			// the filter's own fields. A rejected save returns with the filter object already
			// changed; the original values are put back if the dialog then closes without OK.
			_filter.Name = textBoxFilterName.Text;
			if (_filter.TryFindDuplicate() != null)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("EditAgentBehavior.TitleNotUnique"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Stop
					);
				this.DialogResult = DialogResult.None;
				return;
			}
			_filter.IncludedPlatforms.Clear();
            // The value -1 means the category is switched off, and 0 means it is on but nothing is
            // ticked. The validation block below relies on this difference.
            int numPlatformFilters = -1;
			if (checkBoxFilterOS.Checked)
			{
                numPlatformFilters = 0;
				foreach(TreeNode checkNode in platformList.Nodes)
					if(checkNode.Checked)
					{
						_filter.IncludedPlatforms.Add(checkNode.Tag.ToString());
						++numPlatformFilters;
					}
			}
			_filter.IncludedSeverities.Clear();
            int numSeverityFilters = -1;
			if (checkBoxFilterSeverity.Checked)
			{
                numSeverityFilters = 0;
				foreach(TreeNode checkNode in severityList.Nodes)
					if(checkNode.Checked)
					{
                        ++numSeverityFilters;
						_filter.IncludedSeverities.Add((int)checkNode.Tag);
					}
			}


            _filter.Tags.Clear();
            int numTags = -1;
            if (checkBoxFilterTag.Checked)
            {
                numTags = 0;
                foreach (TreeNode checkNode in tagList.Nodes)
                    if (checkNode.Checked)
                    {
                        ++numTags;
                        _filter.Tags.Add((int)checkNode.Tag);
                    }
            }
            

            // The first clause covers all three boxes unchecked, and the second covers all three
            // checked with nothing ticked. Otherwise the first checked-but-empty category is
            // reported, in the order OS, severity, tags. For example, with OS at 2 ticked,
            // severity at 0 and tags at -1, the severity message is shown.
            if ((!checkBoxFilterSeverity.Checked && !checkBoxFilterOS.Checked && !checkBoxFilterTag.Checked) || (numPlatformFilters == 0 && numSeverityFilters == 0 && numTags == 0))
            {
                this.DialogResult = DialogResult.None;
                StyledMessageBox.Show(
                    PatchResources.GetString("FilterSaveError.NoFiltersChecked"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                    );
                return;
            }
            else if (numPlatformFilters == 0)
            {
                this.DialogResult = DialogResult.None;
                StyledMessageBox.Show(
                    PatchResources.GetString("FilterSaveInformation.NoOSFiltersChecked"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                    );
                return;
            }
            else if (numSeverityFilters == 0)
            {
                this.DialogResult = DialogResult.None;
                StyledMessageBox.Show(
                    PatchResources.GetString("FilterSaveInformation.NoSeverityFiltersChecked"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                    );
                return;
            }
            else if (numTags == 0)
            {
                this.DialogResult = DialogResult.None;
                StyledMessageBox.Show(
                    PatchResources.GetString("FilterSaveInformation.NoTagFiltersChecked"),
                    PatchResources.GetString("Patch.PatchManager"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                    );
                return;
            }

            // If the selected item is not a User, the owner fields keep their current values.
            User user = comboBoxUsers.SelectedItem as User;
			if (user != null)
			{
                _filter.ConsoleUser_Idn = user.ID;
				_filter.Owner = user.UserName;
			}

			// On failure the dialog stays open with the filter already changed in memory. If the
			// user then cancels, OnFormClosed puts the snapshot values back.
			if (!_filter.Save())
			{
				this.DialogResult = DialogResult.None;
				StyledMessageBox.Show(
                    "@@Failed to save filter changes",
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
					);
				return;
			}
		}

		/// <summary>
		/// The label and tree follow the box, so a switched-off category cannot be edited; its
		/// ticks are kept but ignored by btnOK_Click.
		/// </summary>
		private void checkBoxFilterSeverity_CheckedChanged(object sender, System.EventArgs e)
		{
			labelSeverity.Enabled = checkBoxFilterSeverity.Checked;
			severityList.Enabled = checkBoxFilterSeverity.Checked;
		}

		private void checkBoxFilterOS_CheckedChanged(object sender, System.EventArgs e)
		{
			labelOS.Enabled = checkBoxFilterOS.Checked;
			platformList.Enabled = checkBoxFilterOS.Checked;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The restore runs for any result other than OK, such as Cancel or the close button,
			// but only after Load has taken the snapshots. The name, platforms, severities and
			// tags are restored; the owner fields are not.
			if (this.DialogResult != DialogResult.OK && _originalPlatforms != null)
			{
				_filter.Name = _originalName;
				_filter.IncludedPlatforms.Clear();
				foreach (string p in _originalPlatforms)
					_filter.IncludedPlatforms.Add(p);
				_filter.IncludedSeverities.Clear();
				foreach (int s in _originalSeverities)
					_filter.IncludedSeverities.Add(s);
				_filter.Tags.Clear();
				foreach (int t in _originalTags)
					_filter.Tags.Add(t);
			}
			base.OnFormClosed(e);
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			HelpApi.Help.ShowHelp(HelpIDs.EditFilterForm);
		}

		private void EditFilterForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp(HelpIDs.EditFilterForm);
			hlpevent.Handled = true; // Show only one help topic at a time (otherwise also context menu help will appear).
		}

        private void checkBoxFilterTag_CheckedChanged(object sender, EventArgs e)
        {
            labelTag.Enabled = checkBoxFilterTag.Checked;
            tagList.Enabled = checkBoxFilterTag.Checked;
        }
	}
}
