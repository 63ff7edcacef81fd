/*
 * Edits the list of processes whose presence holds off a reboot, and stores them as numbered
 * key/value pairs on the behavior held by the shared RebootPanelManager. OnLoad takes the manager
 * from the base class, and LoadSettings reads "DeferAppCount" followed by each
 * "DeferApp_i"/"DeferAppFlags_i" pair into listViewApps. SaveSettings writes the same keys back
 * when OK is pressed. The checkbox gates the list and buttons through its CheckedChanged handler
 * and copies its state into pm.EnableDoNotDisturb. Add, edit, import and defaults all go through
 * UserInterruptionPanel.AddOrFindMatchingListViewItem, producing items whose Tag is later read as
 * a DontInterruptAppEntry.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.ToolsXml;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{

	/// <summary>
	/// Panel for processes that will prevent a reboot.
	/// </summary>
	public class ProcessPanel : RebootSettingsPanelBase
	{
		#region Fields

		/// <summary>
		/// Assigned only in OnLoad; LoadSettings, SaveSettings, ValidateFields and the checkbox
		/// handler dereference it, so they rely on OnLoad having run first.
		/// </summary>
		private RebootPanelManager pm;
		private Container components = null;
		private CheckBox checkBoxDoNotRebootIfProcessRunning;
		private Label labelSpecifiedProcesses;
		private Button buttonAddDefaults;
		private Button buttonAdd;
		private Button buttonEdit;
		private Button buttonDelete;
		public ListView listViewApps;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Help page for the panel
		/// </summary>
		protected override string HelpPageString
		{
			get { return "RebootSettings_Processes"; }
		}

		/// <summary>
		/// Title of tree node
		/// </summary>
		public override string TreeNodeName
		{
			get { return PatchResources2.RebootBehavior_Process; }
		}

		/// <summary>
		/// Initialize the panel with data from the panel manager.
		/// </summary>
		/// <returns></returns>
		public override bool OnLoad()
		{
			// The cast throws if the panel is hosted by a manager of another type.
			pm = (RebootPanelManager)this.PanelManager;

			LoadSettings();

			return true;
		}

		/// <summary>
		/// Initialize the panel with data.
		/// </summary>
		private void LoadSettings()
		{
			// The checkbox state comes from the stored count, not from a separate flag. A count of
			// 3 checks the box and reads DeferApp_0 to DeferApp_2; a missing key gives 0, which
			// leaves the box unchecked and reads nothing.
			int count = pm.Behavior.GetIntValue("DeferAppCount", 0);
			checkBoxDoNotRebootIfProcessRunning.Checked = (count > 0);
			pm.EnableDoNotDisturb = checkBoxDoNotRebootIfProcessRunning.Checked;

			for (int i = 0; i < count; i++)
			{
				string submiteName = pm.Behavior.GetValue("DeferApp_" + i.ToString());
				UserInterruptFlags flags = (UserInterruptFlags)pm.Behavior.GetIntValue("DeferAppFlags_" + i.ToString());
				// Entries with empty names are skipped, so the list can hold fewer items than the
				// stored count.
				if (!string.IsNullOrEmpty(submiteName))
				{
					// Add this exe to our list.
					UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, submiteName, flags, false);
				}
			}

			// Selecting the first item means Edit and Delete come up enabled once the selection
			// handler runs.
			if (listViewApps.Items.Count > 0)
			{
				listViewApps.Items[0].Selected = true;
				listViewApps.Items[0].Focused = true;
			}

			// Called directly because setting Checked to the value it already had raises no
			// CheckedChanged event, and the controls would otherwise keep their designer state.
			checkBoxDoNotRebootIfProcessRunning_CheckedChanged(null, null);
		}

		/// <summary>
		/// enable/disable the buttons on the panel
		/// </summary>
		/// <param name="enable"></param>
		private void UpdateControlStatus(bool enable)
		{
			listViewApps.Enabled = enable;
			buttonAddDefaults.Enabled = enable;
			buttonAdd.Enabled = enable;
			buttonEdit.Enabled = enable;
			buttonDelete.Enabled = enable;
			buttonImport.Enabled = enable;
		}

		private void checkBoxDoNotRebootIfProcessRunning_CheckedChanged(object sender, EventArgs e)
		{
			// Both conditions are needed: a disabled checkbox keeps the list and buttons locked
			// even while it stays checked.
			bool enable = (checkBoxDoNotRebootIfProcessRunning.Enabled && checkBoxDoNotRebootIfProcessRunning.Checked);
			this.UpdateControlStatus(enable);
			if (enable)
			{
				// UpdateControlStatus has just enabled Edit and Delete unconditionally; this
				// narrows them back to what the current selection allows.
				listViewApps_SelectedIndexChanged(null, null);
			}

			// Mirrors Checked rather than enable, so the manager sees the user's choice even while
			// the checkbox is disabled.
			pm.EnableDoNotDisturb = checkBoxDoNotRebootIfProcessRunning.Checked;
		}

		/// <summary>
		/// Save settings for the panel.
		/// </summary>
		internal void SaveSettings()
		{
			if (!checkBoxDoNotRebootIfProcessRunning.Enabled)
			{
				return;
			}

			// Only the count is removed. Old DeferApp_i pairs are left in place, but LoadSettings
			// reads none of them once the count defaults to 0.
			if (!checkBoxDoNotRebootIfProcessRunning.Checked)
			{
				// save to the database otherwise it will leave the previous setting
				pm.Behavior.RemovePair("DeferAppCount");
				return;
			}

			// Only save the process closing node if we are rebooting
			if (pm.SelectedRebootActionType == RebootActionType.DoNotReboot)
			{
				// In this case nothing is written or removed, so the stored list stays as it was.
				return;
			}

			// The count is written first. Entries are numbered in the list's current order, which
			// is ascending by the sorted display, so indices can differ from the order they were
			// loaded in.
			pm.Behavior.AddPair("DeferAppCount", listViewApps.Items.Count);
			int i = 0;
			foreach (ListViewItem item in listViewApps.Items)
			{
				// The cast relies on every item having come from AddOrFindMatchingListViewItem.
				DontInterruptAppEntry entry = (DontInterruptAppEntry)item.Tag;
				pm.Behavior.AddPair("DeferApp_" + i.ToString(), entry.AppName);
				pm.Behavior.AddPair("DeferAppFlags_" + i.ToString(), (int)entry.Flags);
				i++;
			}
		}
	
		/// <summary>
		/// Save panel settings.
		/// </summary>
		/// <returns></returns>
		protected override bool OnOkInternal()
		{
			SaveSettings();
			return true;
		}
		
		protected override bool ValidateFields()
		{
			if (pm.SelectedRebootActionType == RebootActionType.DoNotReboot)
			{
				return true; // ignore if its not rebooting
			}

			if (!checkBoxDoNotRebootIfProcessRunning.Enabled)
			{
				return true; // ignore if disabled
			}

			// ValidateFields always returns true. Its only effect is to uncheck a checked box when
			// the list is empty, which disables the controls and clears pm.EnableDoNotDisturb
			// through CheckedChanged, so a later SaveSettings removes DeferAppCount instead of
			// saving zero entries.
			if (checkBoxDoNotRebootIfProcessRunning.Checked && listViewApps.Items.Count == 0)
			{
				checkBoxDoNotRebootIfProcessRunning.Checked = false;
				return true;
			}

			return true;
		}

		// Clear all highlights on the list ctrl
		private void UnselectListItems()
		{
			foreach (ListViewItem item in listViewApps.Items)
			{
				item.Selected = false;
			}
		}
		
		/// <summary>
		/// Add the typical power point process names.
		/// </summary>
		private void buttonAddDefaults_Click(object sender, EventArgs e)
		{
			// Clearing the selection first means the selection afterwards reflects only what the
			// four calls below do.
			UnselectListItems();

			UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, "powerpnt.exe", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
			UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, "pptview.exe", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
			UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, "keynote.app", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
			UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, "PowerPoint.app", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
		}

		/// <summary>
		/// Add a new entry.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if (!buttonAdd.Enabled)
			{
				return;
			}

			AppForm form = new AppForm();
			DialogResult result = form.ShowDialog();
			if (DialogResult.OK == result)
			{
				foreach (ListViewItem item in listViewApps.Items)
				{
					item.Selected = false;
				}
				UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, form.AppName, form.Flags, true);
			}
		}

		/// <summary>
		/// Edit an existing entry.
		/// </summary>
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// This guard matters because double-clicking the list calls this handler directly.
			// Edit is enabled only with exactly one selection, so a double-click with several
			// items selected does nothing.
			if (!buttonEdit.Enabled)
			{
				return;
			}

			if (listViewApps.SelectedItems.Count == 0)
			{
				return;
			}

			// Only the first selected item is edited.
			ListViewItem first = listViewApps.SelectedItems[0];
			DontInterruptAppEntry entry = (DontInterruptAppEntry)first.Tag;

			AppForm form = new AppForm(entry);
			DialogResult result = form.ShowDialog();
			if (DialogResult.OK == result)
			{
				// The old item is removed before the edited values are re-added, so a renamed
				// entry does not leave its old name behind. Cancelling leaves the item untouched.
				listViewApps.Items.Remove(first);
				UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, form.AppName, form.Flags, true);
			}
		}

		private void listViewApps_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Edit needs exactly one selected item; Delete accepts one or more.
			buttonEdit.Enabled = listViewApps.SelectedItems.Count == 1;
			buttonDelete.Enabled = (listViewApps.SelectedItems.Count > 0);
		}

		/// <summary>
		/// Delete the selected process(s).
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (!buttonDelete.Enabled)
			{
				return;
			}

			if (listViewApps.SelectedItems.Count == 0)
			{
				return;
			}

			// This is the minimum index of the items we are deleting, save so that we can re-select an item after we are done deleting.
			int index = listViewApps.SelectedIndices[0];

			// Remove items
			foreach (ListViewItem item in listViewApps.SelectedItems)
			{
				listViewApps.Items.Remove(item);
			}

			// Select an item (normally the previous) if it exists.
			if (listViewApps.Items.Count > 0)
			{
				// Example: with 5 items, deleting indices 3 and 4 leaves 3 items, and Min(3, 2)
				// selects the new last item. Deleting only index 1 keeps index 1, which selects
				// the item that moved up.
				index = Math.Min(index, listViewApps.Items.Count - 1);
				listViewApps.Items[index].Selected = true;
				listViewApps.Items[index].Focused = true;
			}
		}

		private void listViewApps_DoubleClick(object sender, System.EventArgs e)
		{
			// Routed through the Edit handler so its enabled and selection guards also apply to
			// double-clicks.
			buttonEdit_Click(null, null);
		}

		private void buttonImport_Click(object sender, EventArgs e)
		{
			// Unlike Add and the defaults, import neither checks the button's state nor clears the
			// selection first.
			ProcessImport processImport = new ProcessImport();
			if (DialogResult.OK == processImport.ShowDialog())
			{
				foreach (DontInterruptAppEntry entry in processImport.ProcessesSelected)
				{
					UserInterruptionPanel.AddOrFindMatchingListViewItem(this.listViewApps, entry.AppName, entry.Flags, true);
				}
			}
		}

		public override bool IsPanelActive()
		{
			// Before OnLoad has set pm, the panel reports itself active without touching any
			// controls.
			if (pm == null)
			{
				return true;
			}
			
			// Recomputes list and button enablement from the checkbox each time the host queries
			// the panel.
			checkBoxDoNotRebootIfProcessRunning_CheckedChanged(null, null);

			return true;
		}

		#region Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private Button buttonImport;
		private WinConsoleColumnHeader HeaderProcess;
		private WinConsoleColumnHeader HeaderFilterMode;
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessPanel));
			this.buttonImport = new System.Windows.Forms.Button();
			this.listViewApps = new System.Windows.Forms.ListView();
			this.HeaderProcess = new CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeader();
			this.HeaderFilterMode = new CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeader();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonAddDefaults = new System.Windows.Forms.Button();
			this.labelSpecifiedProcesses = new System.Windows.Forms.Label();
			this.checkBoxDoNotRebootIfProcessRunning = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// buttonImport
			// 
			resources.ApplyResources(this.buttonImport, "buttonImport");
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// listViewApps
			// 
			this.listViewApps.AllowDrop = true;
			this.listViewApps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.HeaderProcess,
			this.HeaderFilterMode});
			this.listViewApps.FullRowSelect = true;
			this.listViewApps.HideSelection = false;
			this.listViewApps.LabelEdit = false;
			resources.ApplyResources(this.listViewApps, "listViewApps");
			this.listViewApps.Name = "listViewApps";
			this.listViewApps.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewApps.UseCompatibleStateImageBehavior = false;
			this.listViewApps.View = System.Windows.Forms.View.Details;
			this.listViewApps.SelectedIndexChanged += new System.EventHandler(this.listViewApps_SelectedIndexChanged);
			this.listViewApps.DoubleClick += new System.EventHandler(this.listViewApps_DoubleClick);
			// 
			// HeaderProcess
			// 
			this.HeaderProcess.Fields = new string[] {
        "Name"};
			this.HeaderProcess.SortFields = new string[] {
        "Name"};
			resources.ApplyResources(this.HeaderProcess, "HeaderProcess");
			// 
			// HeaderFilterMode
			// 
			this.HeaderFilterMode.Fields = new string[] {
        "FlagStr"};
			this.HeaderFilterMode.SortFields = new string[0];
			resources.ApplyResources(this.HeaderFilterMode, "HeaderFilterMode");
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
			// buttonAddDefaults
			// 
			resources.ApplyResources(this.buttonAddDefaults, "buttonAddDefaults");
			this.buttonAddDefaults.Name = "buttonAddDefaults";
			this.buttonAddDefaults.UseVisualStyleBackColor = true;
			this.buttonAddDefaults.Click += new System.EventHandler(this.buttonAddDefaults_Click);
			// 
			// labelSpecifiedProcesses
			// 
			resources.ApplyResources(this.labelSpecifiedProcesses, "labelSpecifiedProcesses");
			this.labelSpecifiedProcesses.Name = "labelSpecifiedProcesses";
			// 
			// checkBoxDoNotRebootIfProcessRunning
			// 
			resources.ApplyResources(this.checkBoxDoNotRebootIfProcessRunning, "checkBoxDoNotRebootIfProcessRunning");
			this.checkBoxDoNotRebootIfProcessRunning.Name = "checkBoxDoNotRebootIfProcessRunning";
			this.checkBoxDoNotRebootIfProcessRunning.UseVisualStyleBackColor = true;
			this.checkBoxDoNotRebootIfProcessRunning.CheckedChanged += new System.EventHandler(this.checkBoxDoNotRebootIfProcessRunning_CheckedChanged);
			// 
			// ProcessPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.listViewApps);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonAddDefaults);
			this.Controls.Add(this.labelSpecifiedProcesses);
			this.Controls.Add(this.checkBoxDoNotRebootIfProcessRunning);
			this.Name = "ProcessPanel";
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
