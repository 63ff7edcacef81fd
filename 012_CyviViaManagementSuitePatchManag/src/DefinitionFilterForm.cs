/*
 * Runs a modal dialog that edits one DefinitionFilter: what a definition must match (type,
 * severity, an optional property comparison) and what is done to matches (scan status, autofix,
 * custom groups, tags, workflows). NewFilter and EditFilter put a filter in _filter, show the form
 * and return _filter only on OK. On Load, LoadFieldsFromFilter copies the filter into the controls
 * and replays the checkbox handlers so dependent controls are enabled to match. On OK,
 * SaveFieldsToFilter copies the controls back and saves. The summary pane is built from a scratch
 * filter filled by that same routine with saving turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class DefinitionFilterForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
	{
		/// <summary>
		/// Starts as a new filter so NewFilter edits a fresh one; EditFilter replaces it before the
		/// dialog is shown.
		/// </summary>
		DefinitionFilter _filter = new DefinitionFilter();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxSetCustomGroup;
		private System.Windows.Forms.Button bGroupPicker;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonDeleteGroup;
		private System.Windows.Forms.ListBox listBoxGroups;
		private System.Windows.Forms.ComboBox comboBoxContainsOrEquals;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxProperty;
		private System.Windows.Forms.TextBox textBoxCompare;
		private System.Windows.Forms.CheckBox checkBoxDisableReplaced;
		private System.Windows.Forms.CheckBox checkBoxTagDefinition;
		private TagHolder tagHolder1;
		private System.Windows.Forms.Panel panelTags;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabFilter;
		private System.Windows.Forms.TabPage tabScan;
		private System.Windows.Forms.Panel panelStatus;
		private ScanStatusPanel scanStatusPanel1;
		private System.Windows.Forms.TabPage tabAutofix;
		private AutoFixForm autoFixForm1;
		private System.Windows.Forms.TabPage tabGroupsAndTags;
		private System.Windows.Forms.Panel panelStatusCheckboxes;
		private System.Windows.Forms.CheckBox checkBoxSetStatus;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.GroupBox groupBox1;
		private SummaryHolder summaryHolder;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox checkBoxApplyAutofix;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripDropDownButton buttonSeverity;
		private System.Windows.Forms.ToolStripMenuItem servicePackToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem criticalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importanthighToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moderatemediumToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lowToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem notApplicableToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unknownToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem anyToolStripMenuItem;
		private System.Windows.Forms.Panel panel3;
		private VulTypeSelectorDropDownButton buttonDefinitionTypes;
		private System.Windows.Forms.TabPage tabPageWorkflows;
		private System.Windows.Forms.CheckBox checkBoxAddToWorkflows;
		private WorkflowList workflowList;

		public DefinitionFilterForm()
		{
			InitializeComponent();
			// Tag edits go through the same EnableOK path as the checkbox handlers.
			tagHolder1.SomethingChanged += new TagHolder.SomethingChangedDelegate(tagHolder1_SomethingChanged);
		}

		void tagHolder1_SomethingChanged()
		{
			EnableOK();
		}

		/// <summary>
		/// Returns the filter after OK has written and saved it, or null when the dialog is
		/// cancelled or closed.
		/// </summary>
		static internal DefinitionFilter NewFilter()
		{
			DefinitionFilterForm form = new DefinitionFilterForm();
			if (DialogResult.OK == form.ShowDialog())
				return form._filter;
			else
				return null;
		}

		/// <summary>
		/// The passed object itself is edited, so on OK the returned reference is the caller's own
		/// filter with the new field values.
		/// </summary>
		static internal DefinitionFilter EditFilter(DefinitionFilter filter)
		{
			DefinitionFilterForm form = new DefinitionFilterForm();

			form._filter = filter;
			if (DialogResult.OK == form.ShowDialog())
				return form._filter;
			else
				return null;
		}

		void checkBoxSetCustomGroup_CheckedChanged(object sender, EventArgs e)
		{
			// Also checks Enabled, because read-only mode can disable the checkbox while it stays
			// checked; LoadFieldsFromFilter calls this with null arguments to sync state.
			bool enable = checkBoxSetCustomGroup.Checked && checkBoxSetCustomGroup.Enabled;
			listBoxGroups.Enabled = enable;
			bGroupPicker.Enabled = enable;
			buttonDeleteGroup.Enabled = enable && listBoxGroups.SelectedIndices.Count > 0;
			EnableOK();
		}

		void bGroupPicker_Click(object sender, EventArgs e)
		{
			// The limit is checked before the picker opens, so at 15 groups the user only sees the
			// warning and the list is unchanged.
			if (listBoxGroups.Items.Count >= 15)
			{
				StyledMessageBox.Show(PatchResources.GetString("Message.MaxGroupsIs15"),
					PatchResources.GetString("Patch.Caption"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				return;
			}

			// Seeds the picker with the selected group, else the first listed one, else -1 when
			// the list is empty; the list is sorted, so Items[0] is the alphabetically first name.
			int previousGroupIdn = -1;
			if (listBoxGroups.SelectedItem != null)
				previousGroupIdn = (listBoxGroups.SelectedItem as CustomGroupListBoxItem).ID;
			else if (listBoxGroups.Items.Count > 0)
				previousGroupIdn = (listBoxGroups.Items[0] as CustomGroupListBoxItem).ID;

			GroupPicker gp = new GroupPicker(previousGroupIdn, false);
			// A group already in the list ends the method at once, skipping the delete-button, OK
			// and focus updates below.
			if (DialogResult.OK == gp.ShowDialog())
			{
				// check for dup
				foreach (CustomGroupListBoxItem item in listBoxGroups.Items)
					if (item.ID == gp.SelectedGroup.ID)
						return;

				CustomGroupListBoxItem newItem = new CustomGroupListBoxItem(Data.AgentBehavior.GetDistinguishedGroupName(gp.SelectedGroup.ID.ToString()), gp.SelectedGroup.ID);
				// The list box is Sorted, so Add returns the position the item actually landed at,
				// and that is the index selected.
				int newIndex = listBoxGroups.Items.Add(newItem);
				listBoxGroups.SetSelected(newIndex, true);
			}
			EnableDeleteButton();
			EnableOK();
            listBoxGroups.Focus();
		}

		private void DefinitionFilterForm_Load(object sender, EventArgs e)
		{
            LoadFieldsFromFilter();
			EnableOK();

            // Runs after the fields are loaded; the assignments below then set the enabled state
            // of the autofix, status and disable-replaced checkboxes themselves.
            WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(this, null, !PatchForm.HasPatchEditRight);

			// Autofix may be turned on only by an unscoped user who also holds the deploy right.
			checkBoxApplyAutofix.Enabled = !CyviVia.ManagementSuite.Data.Scope2.IsCurrentUserScoped() && PatchManagement.PatchForm.HasPatchDeployRight;
			// Replays the handler so autoFixForm1 follows the Enabled value just set.
			checkBoxApplyAutofix_CheckedChanged(null, null);

			// This overrides the Enabled that checkBoxSetStatus_CheckedChanged gave
			// checkBoxDisableReplaced during LoadFieldsFromFilter.
			checkBoxDisableReplaced.Enabled = checkBoxSetStatus.Enabled =
				ResolutionFactory.CheckRights(DALSALORRights.PatchManagement_Filters_EnableDisable);

			summaryHolder.VisibleChanged += new EventHandler(summaryHolder_VisibleChanged);
			// Called once directly so the summary is built at load; the handler tests the form's
			// Visible, not the summary holder's.
			summaryHolder_VisibleChanged(null, null);

			checkBoxAddToWorkflows_CheckedChanged(null, null);
		}

		private void SelectSeverity(ToolStripItem item)
		{
			// The item's index in the drop-down is cast to the enum, so the menu order defines the
			// mapping: clicking the fifth item, index 4, selects (SeverityEnum)4.
			SelectSeverity((Vulnerability.SeverityEnum)buttonSeverity.DropDownItems.IndexOf(item));
		}

		private void SelectSeverity(Vulnerability.SeverityEnum severity)
		{
			// Checks exactly the matching item and unchecks the rest; a value outside the item
			// range unchecks all and leaves the button text and image unchanged.
			for (int i = 0; i < buttonSeverity.DropDownItems.Count; ++i)
			{
				var item = buttonSeverity.DropDownItems[i] as ToolStripMenuItem;
				if (i == (int)severity)
				{
					buttonSeverity.Text = item.Text;
					buttonSeverity.Image = item.Image;
					item.Checked = true;
				}
				else
				{
					item.Checked = false;
				}
			}
		}

		private Vulnerability.SeverityEnum GetSelectedSeverity()
		{
			// Returns the index of the first checked item, or Unknown when none is checked.
			for (int i = 0; i < buttonSeverity.DropDownItems.Count; ++i)
			{
				var item = buttonSeverity.DropDownItems[i] as ToolStripMenuItem;
				if (item.Checked)
					return (Vulnerability.SeverityEnum)i;
			}

			return Vulnerability.SeverityEnum.Unknown;
		}

		private void LoadFieldsFromFilter()
		{
			// The sub-panels are loaded before the null test, so they also receive a null filter.
			scanStatusPanel1.LoadData(_filter);
			autoFixForm1.LoadData(_filter);

			if (_filter == null)
			{
				SelectSeverity(Vulnerability.SeverityEnum.ANY);
				buttonDefinitionTypes.SelectDefinitionType(VulnerabilityType.Any);
				comboBoxProperty.SelectedIndex = 0;
				comboBoxContainsOrEquals.SelectedIndex = 0;
				tagHolder1.LoadTags(null, true);
			}
			else
			{
				SelectSeverity(_filter.Severity);
				buttonDefinitionTypes.SelectDefinitionType(_filter.Type);

				// Set status is on only for these three statuses or the raw value -2; any other
				// TargetStatus leaves it off.
				checkBoxSetStatus.Checked =
					(_filter.TargetStatus == Vulnerability.Statuses.Subscribed ||
					 _filter.TargetStatus == Vulnerability.Statuses.Applicable ||
					 _filter.TargetStatus == Vulnerability.Statuses.Unsubscribed ||
					 (int)_filter.TargetStatus == -2);

				// Either the autofix flag or at least one scope ID turns autofix on.
				checkBoxApplyAutofix.Checked = _filter.TargetAutofix || _filter.AutofixScopeIdns.Count > 0;

				// Stored group IDs are added without the 15-group or duplicate checks that the
				// picker applies.
				if (_filter.TargetCustomGroupIdns.Count > 0)
				{
					foreach (int groupIdn in _filter.TargetCustomGroupIdns)
					{
						CustomGroupListBoxItem item = new CustomGroupListBoxItem(
							Data.AgentBehavior.GetDistinguishedGroupName(groupIdn.ToString()),
							groupIdn);
						listBoxGroups.Items.Add(item);
					}
					checkBoxSetCustomGroup.Checked = true;
				}
				else
				{
					checkBoxSetCustomGroup.Checked = false;
				}

                // Stored tag IDs are resolved against all tags; IDs with no matching tag are
                // dropped, and the result follows the order of GetAllTags, not of TagIdns.
                List<VulTag> tags = new List<VulTag>();
                if ((_filter.TagIdns != null) && (_filter.TagIdns.Count > 0))
                {
                    List<VulTag> allTags = VulTag.GetAllTags();
                    foreach (VulTag t in allTags)
                    {
                        foreach (int tagIdn in _filter.TagIdns)
                        {
                            if (t.ID == tagIdn)
                            {
                                tags.Add(t);
                                break;
                            }
                        }
                    }
                    checkBoxTagDefinition.Checked = true;
                }
                else
                {
                    checkBoxTagDefinition.Checked = false;
                }

                tagHolder1.LoadTags(tags, true);

				// WorkflowIdns is dereferenced here and below without a null test.
				workflowList.LoadWorkflows(_filter.WorkflowIdns);

				if (_filter.WorkflowIdns.Count > 0)
					checkBoxAddToWorkflows.Checked = true;
				else
					checkBoxAddToWorkflows.Checked = false;

				checkBoxDisableReplaced.Checked = _filter.DisableReplaced;

				// A stored value outside a combo box's item range throws; the catch skips the
				// remaining assignments, so for example a bad Comparison also leaves the verb and
				// text unloaded.
				try
				{
					comboBoxProperty.SelectedIndex = (int)_filter.Comparison;
					comboBoxContainsOrEquals.SelectedIndex = (int)_filter.CompareVerb;
					textBoxCompare.Text = _filter.CompareValue;
				}
				catch { }
			}

			// Setting Checked to its current value raises no CheckedChanged, so each handler is
			// called explicitly to bring dependent controls in line.
			checkBoxSetStatus_CheckedChanged(null, null);
			checkBoxApplyAutofix_CheckedChanged(null, null);
			checkBoxSetCustomGroup_CheckedChanged(null, null);
			comboBoxProperty_SelectedIndexChanged(null, null);
			checkBoxTagDefinition_CheckedChanged(null, null);
		}


		private void buttonOk_Click(object sender, EventArgs e)
		{
			// buttonOk's DialogResult is OK, so resetting it to None keeps the dialog open when
			// saving fails or is declined.
			if (!SaveFieldsToFilter())
				DialogResult = DialogResult.None;
		}

		/// <summary>
		/// With saveToDatabase false (ReloadSummary), only the fields are copied; the duplicate
		/// prompt and Save are skipped.
		/// </summary>
		private bool SaveFieldsToFilter(bool saveToDatabase = true)
		{
			_filter.Type = buttonDefinitionTypes.GetSelectedType();
			_filter.Severity = GetSelectedSeverity();
			
			autoFixForm1.SaveChanges(_filter, checkBoxApplyAutofix.Checked);

			// Stored true only while the checkbox is enabled, which follows Set status and the
			// enable/disable right.
			_filter.DisableReplaced = checkBoxDisableReplaced.Checked && checkBoxDisableReplaced.Enabled;

			// Rebuilt from scratch, so with the checkbox cleared the filter gets no groups even if
			// the list still shows some.
			_filter.TargetCustomGroupIdns.Clear();
			if (checkBoxSetCustomGroup.Checked)
			{
				foreach (CustomGroupListBoxItem item in listBoxGroups.Items)
					_filter.TargetCustomGroupIdns.Add(item.ID);
			}

            _filter.TagIdns = new List<int>();
            if (checkBoxTagDefinition.Checked)
            {
                foreach (VulTag tag in tagHolder1.Tags)
                    _filter.TagIdns.Add(tag.ID);
            }

			// Cleared first, so unchecking Add to workflows stores an empty list.
			_filter.WorkflowIdns = new List<int>();
			if (checkBoxAddToWorkflows.Checked)
				_filter.WorkflowIdns = workflowList.SaveWorkflowIdns();

			scanStatusPanel1.SaveChanges(_filter, checkBoxSetStatus.Checked);

			// Comparison is always stored; verb and value only for an index above 0, so choosing
			// index 0 leaves the earlier verb and value on the filter.
			_filter.Comparison = (DefinitionFilter.ComparisonProperty)comboBoxProperty.SelectedIndex;
			if (comboBoxProperty.SelectedIndex > 0)
			{
				_filter.CompareVerb = (DefinitionFilter.ContainsOrEquals)comboBoxContainsOrEquals.SelectedIndex;
				_filter.CompareValue = textBoxCompare.Text;
			}
			// Another filter with the same settings name but a different ID counts as a duplicate;
			// Yes saves anyway, No returns false and keeps the dialog open.
			DefinitionFilter fuser = DefinitionFilter.Find(_filter.PatchSettingsName);
			if (saveToDatabase && fuser != null && fuser.ID != _filter.ID)
				if (DialogResult.Yes != StyledMessageBox.Show(
					String.Format(PatchResources.GetString("Message.FilterAlreadyExists"),
						Vulnerability.GetTypeAsString(_filter.Type),
						Vulnerability.SeverityAsString((int)_filter.Severity),
						_filter.ComparisonAsString),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1)
				)
					return false;

			if (!saveToDatabase)
				return true;

			// A failed Save also returns false, which keeps the dialog open.
			bool success = _filter.Save();

			return success;
		}

		private void checkBoxSetStatus_CheckedChanged(object sender, EventArgs e)
		{
			// Turning status on with nothing chosen in the status combo preselects Unsubscribed.
			checkBoxDisableReplaced.Enabled = scanStatusPanel1.Enabled = checkBoxSetStatus.Checked;
            if (checkBoxSetStatus.Checked && scanStatusPanel1.cbStatus.SelectedIndex < 0)
                ScanStatusPanel.To_cbStatus(scanStatusPanel1.cbStatus, Vulnerability.Statuses.Unsubscribed);
			EnableOK();
			EnableAutofixCheckbox();
		}

		private void EnableAutofixCheckbox()
		{
		}

		/// <summary>
		/// OK is enabled unconditionally; every handler that calls this leaves OK enabled.
		/// </summary>
		private void EnableOK()
		{
			buttonOk.Enabled = true;
		}

		private void comboBoxStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableAutofixCheckbox();
		}

		private void buttonDeleteGroup_Click(object sender, EventArgs e)
		{
			int index = listBoxGroups.SelectedIndex;
			if (index < 0)
				return;

			listBoxGroups.Items.RemoveAt(index);

			// Keeps the selection at the same index, or the new last item when the last was
			// removed: with three items, deleting index 2 selects index 1.
			if (listBoxGroups.Items.Count > 0)
				listBoxGroups.SetSelected(Math.Min(index, listBoxGroups.Items.Count - 1), true);
		}

		private void listBoxGroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableDeleteButton();
		}

		private void EnableDeleteButton()
		{
			buttonDeleteGroup.Enabled = listBoxGroups.SelectedIndex >= 0;
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			WinConsole.Help.HelpApi.Help.ShowHelp(HelpIDs.PatchFilterOptions);
		}

		private void DefinitionFilterForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp(HelpIDs.PatchFilterOptions);
			hlpevent.Handled = true;
		}

		private void comboBoxProperty_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool enable = true;
			// Index 0 means no property comparison, so the verb and value controls are disabled.
			if (comboBoxProperty.SelectedIndex == 0)
				enable = false;
			comboBoxContainsOrEquals.Enabled = enable;
			textBoxCompare.Enabled = enable;
		}
		private void checkBoxDisabledReplaced_CheckedChanged(object sender, EventArgs e)
		{
			EnableOK();
		}

		void checkBoxTagDefinition_CheckedChanged(object sender, EventArgs e)
		{
			// Also checks Enabled, because read-only mode can disable the checkbox while it stays
			// checked.
			bool enable = checkBoxTagDefinition.Checked && checkBoxTagDefinition.Enabled;
			tagHolder1.Enabled = enable;
			panelTags.Enabled = enable;
			EnableOK();
		}

		void ReloadSummary()
		{
			// The summary is read from a new filter that the fields are copied into, so the filter
			// being edited changes only on OK.
			DefinitionFilter filter = _filter;
			_filter = new DefinitionFilter();
			// Fills the scratch filter; the filter being edited is untouched.
			this.SaveFieldsToFilter(false);

			summaryHolder.ClearSummaries();

			summaryHolder.AddSummary(
				PatchResources2.Label_ScanStatus,
				_filter.ScanStatusAsString,
				() => { tabControl1.SelectTab(tabScan); });

			summaryHolder.AddSummary(
				PatchResources2.Label_AutofixStatus,
				_filter.TargetAutoFixAsString,
				() => { tabControl1.SelectTab(tabAutofix); });

			summaryHolder.AddSummary(
				PatchResources2.Label_CustomGroups,
				_filter.GetTargetCustomGroupsAsString("\r\n"),
				() => { tabControl1.SelectTab(tabGroupsAndTags); });

			summaryHolder.AddSummary(
				PatchResources2.Label_AssignTags,
				_filter.TagNamesAsString,
				() => { tabControl1.SelectTab(tabGroupsAndTags); });

			summaryHolder.AddSummary(
				PatchResources2.Label_AssignWorkflows,
				_filter.GetWorkflowNamesAsString("\r\n"),
				() => { tabControl1.SelectTab(tabPageWorkflows); });

			summaryHolder.ArrangeSummaries();
			// Puts back the filter being edited.
			_filter = filter;

		}

		void summaryHolder_VisibleChanged(object sender, EventArgs e)
		{
			// Skipped while the form is hidden; ReloadSummary reads every tab's controls.
			if (!this.Visible)
				return;

			ReloadSummary();
		}

		private void checkBoxApplyAutofix_CheckedChanged(object sender, EventArgs e)
		{
			// autoFixForm1 is usable only while the checkbox is both checked and enabled.
			autoFixForm1.Enabled = checkBoxApplyAutofix.Checked && checkBoxApplyAutofix.Enabled;
		}

		private void buttonSeverity_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The index of the clicked item sets the severity.
			SelectSeverity(e.ClickedItem);
		}

		private void checkBoxAddToWorkflows_CheckedChanged(object sender, EventArgs e)
		{
			// Also checks Enabled, because read-only mode can disable the checkbox while it stays
			// checked.
			bool enable = checkBoxAddToWorkflows.Checked && checkBoxAddToWorkflows.Enabled;
			workflowList.Enabled = enable;
			EnableOK();
		}

		private void listBoxGroups_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Return and Insert open the group picker, and Delete removes the selected group;
				// the handlers are called with null arguments, which they do not read.
				case Keys.Return:
				case Keys.Insert:
					bGroupPicker_Click(null, null);
					e.SuppressKeyPress = true;
					listBoxGroups.Focus();
					break;

				case Keys.Delete:
					buttonDeleteGroup_Click(null, null);
					e.SuppressKeyPress = true;
					listBoxGroups.Focus();
					break;
			}
		}

		/// <summary>
		/// Disposes the designer container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the tabs and controls; the severity drop-down items are added here in the order
		/// that SelectSeverity and GetSelectedSeverity cast to the enum.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefinitionFilterForm));
			this.textBoxCompare = new System.Windows.Forms.TextBox();
			this.comboBoxContainsOrEquals = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxProperty = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panelTags = new System.Windows.Forms.Panel();
			this.tagHolder1 = new TagHolder();
			this.checkBoxTagDefinition = new System.Windows.Forms.CheckBox();
			this.checkBoxDisableReplaced = new System.Windows.Forms.CheckBox();
			this.buttonDeleteGroup = new System.Windows.Forms.Button();
			this.listBoxGroups = new System.Windows.Forms.ListBox();
			this.checkBoxSetCustomGroup = new System.Windows.Forms.CheckBox();
			this.bGroupPicker = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabFilter = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.buttonDefinitionTypes = new VulTypeSelectorDropDownButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonSeverity = new System.Windows.Forms.ToolStripDropDownButton();
			this.servicePackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.criticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importanthighToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moderatemediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.notApplicableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unknownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.anyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.summaryHolder = new SummaryHolder();
			this.tabScan = new System.Windows.Forms.TabPage();
			this.panelStatus = new System.Windows.Forms.Panel();
			this.scanStatusPanel1 = new ScanStatusPanel();
			this.panelStatusCheckboxes = new System.Windows.Forms.Panel();
			this.checkBoxSetStatus = new System.Windows.Forms.CheckBox();
			this.tabAutofix = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.autoFixForm1 = new AutoFixForm();
			this.panel1 = new System.Windows.Forms.Panel();
			this.checkBoxApplyAutofix = new System.Windows.Forms.CheckBox();
			this.tabGroupsAndTags = new System.Windows.Forms.TabPage();
			this.tabPageWorkflows = new System.Windows.Forms.TabPage();
			this.workflowList = new WorkflowList();
			this.checkBoxAddToWorkflows = new System.Windows.Forms.CheckBox();
			this.panelTags.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabFilter.SuspendLayout();
			this.panel3.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabScan.SuspendLayout();
			this.panelStatus.SuspendLayout();
			this.panelStatusCheckboxes.SuspendLayout();
			this.tabAutofix.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabGroupsAndTags.SuspendLayout();
			this.tabPageWorkflows.SuspendLayout();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.METROBLUE;
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.METROBLUE;
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.METROBLUE;
			// 
			// textBoxCompare
			// 
			resources.ApplyResources(this.textBoxCompare, "textBoxCompare");
			this.textBoxCompare.Name = "textBoxCompare";
			// 
			// comboBoxContainsOrEquals
			// 
			this.comboBoxContainsOrEquals.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxContainsOrEquals.FormattingEnabled = true;
			this.comboBoxContainsOrEquals.Items.AddRange(new object[] {
				resources.GetString("comboBoxContainsOrEquals.Items"),
				resources.GetString("comboBoxContainsOrEquals.Items1")});
			resources.ApplyResources(this.comboBoxContainsOrEquals, "comboBoxContainsOrEquals");
			this.comboBoxContainsOrEquals.Name = "comboBoxContainsOrEquals";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// comboBoxProperty
			// 
			this.comboBoxProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxProperty.FormattingEnabled = true;
			this.comboBoxProperty.Items.AddRange(new object[] {
				resources.GetString("comboBoxProperty.Items"),
				resources.GetString("comboBoxProperty.Items1"),
				resources.GetString("comboBoxProperty.Items2")});
			resources.ApplyResources(this.comboBoxProperty, "comboBoxProperty");
			this.comboBoxProperty.Name = "comboBoxProperty";
			this.comboBoxProperty.SelectedIndexChanged += new System.EventHandler(this.comboBoxProperty_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// panelTags
			// 
			resources.ApplyResources(this.panelTags, "panelTags");
			this.panelTags.BackColor = System.Drawing.SystemColors.Window;
			this.panelTags.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelTags.Controls.Add(this.tagHolder1);
			this.panelTags.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panelTags.Name = "panelTags";
			// 
			// tagHolder1
			// 
			resources.ApplyResources(this.tagHolder1, "tagHolder1");
			this.tagHolder1.Name = "tagHolder1";
			// 
			// checkBoxTagDefinition
			// 
			resources.ApplyResources(this.checkBoxTagDefinition, "checkBoxTagDefinition");
			this.checkBoxTagDefinition.Name = "checkBoxTagDefinition";
			this.checkBoxTagDefinition.UseVisualStyleBackColor = true;
			this.checkBoxTagDefinition.CheckedChanged += new System.EventHandler(this.checkBoxTagDefinition_CheckedChanged);
			// 
			// checkBoxDisableReplaced
			// 
			resources.ApplyResources(this.checkBoxDisableReplaced, "checkBoxDisableReplaced");
			this.checkBoxDisableReplaced.Name = "checkBoxDisableReplaced";
			this.checkBoxDisableReplaced.UseVisualStyleBackColor = true;
			this.checkBoxDisableReplaced.CheckedChanged += new System.EventHandler(this.checkBoxDisabledReplaced_CheckedChanged);
			// 
			// buttonDeleteGroup
			// 
			resources.ApplyResources(this.buttonDeleteGroup, "buttonDeleteGroup");
			this.buttonDeleteGroup.Name = "buttonDeleteGroup";
			this.buttonDeleteGroup.Tag = "0";
			this.buttonDeleteGroup.Click += new System.EventHandler(this.buttonDeleteGroup_Click);
			// 
			// listBoxGroups
			// 
			resources.ApplyResources(this.listBoxGroups, "listBoxGroups");
			this.listBoxGroups.DisplayMember = "GroupName";
			this.listBoxGroups.FormattingEnabled = true;
			this.listBoxGroups.Name = "listBoxGroups";
			this.listBoxGroups.Sorted = true;
			this.listBoxGroups.ValueMember = "GroupName";
			this.listBoxGroups.SelectedIndexChanged += new System.EventHandler(this.listBoxGroups_SelectedIndexChanged);
			this.listBoxGroups.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxGroups_KeyDown);
			// 
			// checkBoxSetCustomGroup
			// 
			resources.ApplyResources(this.checkBoxSetCustomGroup, "checkBoxSetCustomGroup");
			this.checkBoxSetCustomGroup.Name = "checkBoxSetCustomGroup";
			this.checkBoxSetCustomGroup.UseVisualStyleBackColor = true;
			this.checkBoxSetCustomGroup.CheckedChanged += new System.EventHandler(this.checkBoxSetCustomGroup_CheckedChanged);
			// 
			// bGroupPicker
			// 
			resources.ApplyResources(this.bGroupPicker, "bGroupPicker");
			this.bGroupPicker.Name = "bGroupPicker";
			this.bGroupPicker.Tag = "0";
			this.bGroupPicker.Click += new System.EventHandler(this.bGroupPicker_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabFilter);
			this.tabControl1.Controls.Add(this.tabScan);
			this.tabControl1.Controls.Add(this.tabAutofix);
			this.tabControl1.Controls.Add(this.tabGroupsAndTags);
			this.tabControl1.Controls.Add(this.tabPageWorkflows);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabFilter
			// 
			this.tabFilter.BackColor = System.Drawing.SystemColors.Control;
			this.tabFilter.Controls.Add(this.panel3);
			this.tabFilter.Controls.Add(this.groupBox1);
			this.tabFilter.Controls.Add(this.textBoxCompare);
			this.tabFilter.Controls.Add(this.comboBoxContainsOrEquals);
			this.tabFilter.Controls.Add(this.label3);
			this.tabFilter.Controls.Add(this.comboBoxProperty);
			this.tabFilter.Controls.Add(this.label2);
			resources.ApplyResources(this.tabFilter, "tabFilter");
			this.tabFilter.Name = "tabFilter";
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.toolStrip);
			this.panel3.Name = "panel3";
			// 
			// toolStrip
			// 
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.buttonDefinitionTypes,
				this.toolStripSeparator1,
				this.buttonSeverity});
			this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.TabStop = true;
			// 
			// buttonDefinitionTypes
			// 
			resources.ApplyResources(this.buttonDefinitionTypes, "buttonDefinitionTypes");
			this.buttonDefinitionTypes.Name = "buttonDefinitionTypes";
			this.buttonDefinitionTypes.ReadOnly = false;
			this.buttonDefinitionTypes.Tag = VulnerabilityType.Any;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// buttonSeverity
			// 
			this.buttonSeverity.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.servicePackToolStripMenuItem,
				this.criticalToolStripMenuItem,
				this.importanthighToolStripMenuItem,
				this.moderatemediumToolStripMenuItem,
				this.lowToolStripMenuItem,
				this.notApplicableToolStripMenuItem,
				this.unknownToolStripMenuItem,
				this.anyToolStripMenuItem});
			this.buttonSeverity.Image = PatchResources2.Sev_Any;
			resources.ApplyResources(this.buttonSeverity, "buttonSeverity");
			this.buttonSeverity.Name = "buttonSeverity";
			this.buttonSeverity.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.buttonSeverity_DropDownItemClicked);
			// 
			// servicePackToolStripMenuItem
			// 
			this.servicePackToolStripMenuItem.Image = PatchResources2.Sev_Service_Pack;
			resources.ApplyResources(this.servicePackToolStripMenuItem, "servicePackToolStripMenuItem");
			this.servicePackToolStripMenuItem.Name = "servicePackToolStripMenuItem";
			// 
			// criticalToolStripMenuItem
			// 
			this.criticalToolStripMenuItem.Image = PatchResources2.Sev_Critical;
			resources.ApplyResources(this.criticalToolStripMenuItem, "criticalToolStripMenuItem");
			this.criticalToolStripMenuItem.Name = "criticalToolStripMenuItem";
			// 
			// importanthighToolStripMenuItem
			// 
			this.importanthighToolStripMenuItem.Image = PatchResources2.Sev_High;
			resources.ApplyResources(this.importanthighToolStripMenuItem, "importanthighToolStripMenuItem");
			this.importanthighToolStripMenuItem.Name = "importanthighToolStripMenuItem";
			// 
			// moderatemediumToolStripMenuItem
			// 
			this.moderatemediumToolStripMenuItem.Image = PatchResources2.Sev_Medium;
			resources.ApplyResources(this.moderatemediumToolStripMenuItem, "moderatemediumToolStripMenuItem");
			this.moderatemediumToolStripMenuItem.Name = "moderatemediumToolStripMenuItem";
			// 
			// lowToolStripMenuItem
			// 
			this.lowToolStripMenuItem.Image = PatchResources2.Sev_Low;
			resources.ApplyResources(this.lowToolStripMenuItem, "lowToolStripMenuItem");
			this.lowToolStripMenuItem.Name = "lowToolStripMenuItem";
			// 
			// notApplicableToolStripMenuItem
			// 
			this.notApplicableToolStripMenuItem.Image = PatchResources2.Sev_Not_Applicable;
			resources.ApplyResources(this.notApplicableToolStripMenuItem, "notApplicableToolStripMenuItem");
			this.notApplicableToolStripMenuItem.Name = "notApplicableToolStripMenuItem";
			// 
			// unknownToolStripMenuItem
			// 
			this.unknownToolStripMenuItem.Image = PatchResources2.Sev_Unknown;
			resources.ApplyResources(this.unknownToolStripMenuItem, "unknownToolStripMenuItem");
			this.unknownToolStripMenuItem.Name = "unknownToolStripMenuItem";
			// 
			// anyToolStripMenuItem
			// 
			this.anyToolStripMenuItem.Image = PatchResources2.Sev_Any;
			resources.ApplyResources(this.anyToolStripMenuItem, "anyToolStripMenuItem");
			this.anyToolStripMenuItem.Name = "anyToolStripMenuItem";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.summaryHolder);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// summaryHolder
			// 
			resources.ApplyResources(this.summaryHolder, "summaryHolder");
			this.summaryHolder.Name = "summaryHolder";
			// 
			// tabScan
			// 
			this.tabScan.BackColor = System.Drawing.SystemColors.Control;
			this.tabScan.Controls.Add(this.panelStatus);
			this.tabScan.Controls.Add(this.panelStatusCheckboxes);
			resources.ApplyResources(this.tabScan, "tabScan");
			this.tabScan.Name = "tabScan";
			// 
			// panelStatus
			// 
			this.panelStatus.Controls.Add(this.scanStatusPanel1);
			resources.ApplyResources(this.panelStatus, "panelStatus");
			this.panelStatus.Name = "panelStatus";
			// 
			// scanStatusPanel1
			// 
			resources.ApplyResources(this.scanStatusPanel1, "scanStatusPanel1");
			this.scanStatusPanel1.Name = "scanStatusPanel1";
			// 
			// panelStatusCheckboxes
			// 
			this.panelStatusCheckboxes.Controls.Add(this.checkBoxSetStatus);
			this.panelStatusCheckboxes.Controls.Add(this.checkBoxDisableReplaced);
			resources.ApplyResources(this.panelStatusCheckboxes, "panelStatusCheckboxes");
			this.panelStatusCheckboxes.Name = "panelStatusCheckboxes";
			// 
			// checkBoxSetStatus
			// 
			resources.ApplyResources(this.checkBoxSetStatus, "checkBoxSetStatus");
			this.checkBoxSetStatus.Name = "checkBoxSetStatus";
			this.checkBoxSetStatus.UseVisualStyleBackColor = true;
			this.checkBoxSetStatus.CheckedChanged += new System.EventHandler(this.checkBoxSetStatus_CheckedChanged);
			// 
			// tabAutofix
			// 
			this.tabAutofix.BackColor = System.Drawing.SystemColors.Control;
			this.tabAutofix.Controls.Add(this.panel2);
			resources.ApplyResources(this.tabAutofix, "tabAutofix");
			this.tabAutofix.Name = "tabAutofix";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.autoFixForm1);
			this.panel2.Controls.Add(this.panel1);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// autoFixForm1
			// 
			resources.ApplyResources(this.autoFixForm1, "autoFixForm1");
			this.autoFixForm1.Name = "autoFixForm1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.checkBoxApplyAutofix);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// checkBoxApplyAutofix
			// 
			resources.ApplyResources(this.checkBoxApplyAutofix, "checkBoxApplyAutofix");
			this.checkBoxApplyAutofix.Name = "checkBoxApplyAutofix";
			this.checkBoxApplyAutofix.UseVisualStyleBackColor = true;
			this.checkBoxApplyAutofix.CheckedChanged += new System.EventHandler(this.checkBoxApplyAutofix_CheckedChanged);
			// 
			// tabGroupsAndTags
			// 
			this.tabGroupsAndTags.BackColor = System.Drawing.SystemColors.Control;
			this.tabGroupsAndTags.Controls.Add(this.panelTags);
			this.tabGroupsAndTags.Controls.Add(this.listBoxGroups);
			this.tabGroupsAndTags.Controls.Add(this.checkBoxTagDefinition);
			this.tabGroupsAndTags.Controls.Add(this.bGroupPicker);
			this.tabGroupsAndTags.Controls.Add(this.buttonDeleteGroup);
			this.tabGroupsAndTags.Controls.Add(this.checkBoxSetCustomGroup);
			resources.ApplyResources(this.tabGroupsAndTags, "tabGroupsAndTags");
			this.tabGroupsAndTags.Name = "tabGroupsAndTags";
			// 
			// tabPageWorkflows
			// 
			this.tabPageWorkflows.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageWorkflows.Controls.Add(this.workflowList);
			this.tabPageWorkflows.Controls.Add(this.checkBoxAddToWorkflows);
			resources.ApplyResources(this.tabPageWorkflows, "tabPageWorkflows");
			this.tabPageWorkflows.Name = "tabPageWorkflows";
			// 
			// workflowList
			// 
			resources.ApplyResources(this.workflowList, "workflowList");
			this.workflowList.Name = "workflowList";
			// 
			// checkBoxAddToWorkflows
			// 
			resources.ApplyResources(this.checkBoxAddToWorkflows, "checkBoxAddToWorkflows");
			this.checkBoxAddToWorkflows.Name = "checkBoxAddToWorkflows";
			this.checkBoxAddToWorkflows.UseVisualStyleBackColor = true;
			this.checkBoxAddToWorkflows.CheckedChanged += new System.EventHandler(this.checkBoxAddToWorkflows_CheckedChanged);
			// 
			// DefinitionFilterForm
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DefinitionFilterForm";
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.METROBLUE;
			this.Load += new System.EventHandler(this.DefinitionFilterForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DefinitionFilterForm_HelpRequested);
			this.Controls.SetChildIndex(this.buttonOk, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonHelp, 0);
			this.Controls.SetChildIndex(this.tabControl1, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.panelTags.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabFilter.ResumeLayout(false);
			this.tabFilter.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.tabScan.ResumeLayout(false);
			this.panelStatus.ResumeLayout(false);
			this.panelStatusCheckboxes.ResumeLayout(false);
			this.panelStatusCheckboxes.PerformLayout();
			this.tabAutofix.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tabGroupsAndTags.ResumeLayout(false);
			this.tabGroupsAndTags.PerformLayout();
			this.tabPageWorkflows.ResumeLayout(false);
			this.tabPageWorkflows.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Pairs a group's display name with its ID; ToString gives the list box text, and
		/// duplicates are detected by ID.
		/// </summary>
		private class CustomGroupListBoxItem
		{
			public string GroupName;
			public int ID;

			public CustomGroupListBoxItem(string groupName, int id)
			{
				GroupName = groupName;
				ID = id;
			}

			public override string ToString()
			{
				return GroupName;
			}
		}
	}
}
