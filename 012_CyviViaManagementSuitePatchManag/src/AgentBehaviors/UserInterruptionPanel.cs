/*
 * Lets the user view and edit a list of rules, each pairing an application name with interrupt
 * flags (full-screen, hide our UI, defer action), and stores them in pm.agentBehavior. OnLoad
 * reads the numbered DeferApp keys back into listViewApps, and SaveSettings writes them out again
 * in the same layout. Every add or edit goes through the static AddOrFindMatchingListViewItem,
 * which reuses a row when the same name and flags already exist. Each row's Tag holds a
 * DontInterruptAppEntry, which builds the row's three column texts and which the save and lookup
 * code read back.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class UserInterruptionPanel : AgentBehaviorBasePanel
    {
        private System.Windows.Forms.Label label23;
        public System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
        public ListView listViewApps;
        private ColumnHeader columnHeaderApplyTo;
        private ColumnHeader columnHeaderFullScreen;
        private Button buttonAddPowerpnt;
        private Button buttonAddRule;
        private Button buttonDeleteRule;
        private Button buttonEditRule;
        private ColumnHeader columnHeaderBehavior;
        private GroupBox groupBox2;
        private CheckBox checkBoxHideUI;
        private CheckBox checkBoxDeferRepair;

        public UserInterruptionPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserInterruptionPanel));
            this.label23 = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.listViewApps = new System.Windows.Forms.ListView();
            this.columnHeaderApplyTo = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFullScreen = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderBehavior = new System.Windows.Forms.ColumnHeader();
            this.buttonAddPowerpnt = new System.Windows.Forms.Button();
            this.buttonAddRule = new System.Windows.Forms.Button();
            this.buttonDeleteRule = new System.Windows.Forms.Button();
            this.buttonEditRule = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxHideUI = new System.Windows.Forms.CheckBox();
            this.checkBoxDeferRepair = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // listViewApps
            // 
            resources.ApplyResources(this.listViewApps, "listViewApps");
            this.listViewApps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeaderApplyTo,
            this.columnHeaderFullScreen,
            this.columnHeaderBehavior});
            this.listViewApps.FullRowSelect = true;
            this.listViewApps.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewApps.HideSelection = false;
            this.listViewApps.Name = "listViewApps";
            this.listViewApps.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewApps.UseCompatibleStateImageBehavior = false;
            this.listViewApps.View = System.Windows.Forms.View.Details;
            this.listViewApps.SelectedIndexChanged += new System.EventHandler(this.listViewApps_SelectedIndexChanged);
            this.listViewApps.DoubleClick += new System.EventHandler(this.listViewApps_DoubleClick);
            this.listViewApps.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewApps_KeyDown);
            // 
            // columnHeaderApplyTo
            // 
            resources.ApplyResources(this.columnHeaderApplyTo, "columnHeaderApplyTo");
            // 
            // columnHeaderFullScreen
            // 
            resources.ApplyResources(this.columnHeaderFullScreen, "columnHeaderFullScreen");
            // 
            // columnHeaderBehavior
            // 
            resources.ApplyResources(this.columnHeaderBehavior, "columnHeaderBehavior");
            // 
            // buttonAddPowerpnt
            // 
            resources.ApplyResources(this.buttonAddPowerpnt, "buttonAddPowerpnt");
            this.buttonAddPowerpnt.Name = "buttonAddPowerpnt";
            this.buttonAddPowerpnt.Click += new System.EventHandler(this.buttonAddDefaults_Click);
            // 
            // buttonAddRule
            // 
            resources.ApplyResources(this.buttonAddRule, "buttonAddRule");
            this.buttonAddRule.Name = "buttonAddRule";
            this.buttonAddRule.Click += new System.EventHandler(this.buttonAddRule_Click);
            // 
            // buttonDeleteRule
            // 
            resources.ApplyResources(this.buttonDeleteRule, "buttonDeleteRule");
            this.buttonDeleteRule.Name = "buttonDeleteRule";
            this.buttonDeleteRule.Click += new System.EventHandler(this.buttonDeleteRule_Click);
            // 
            // buttonEditRule
            // 
            resources.ApplyResources(this.buttonEditRule, "buttonEditRule");
            this.buttonEditRule.Name = "buttonEditRule";
            this.buttonEditRule.Click += new System.EventHandler(this.buttonEditRule_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.checkBoxHideUI);
            this.groupBox2.Controls.Add(this.checkBoxDeferRepair);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxHideUI
            // 
            resources.ApplyResources(this.checkBoxHideUI, "checkBoxHideUI");
            this.checkBoxHideUI.Name = "checkBoxHideUI";
            this.checkBoxHideUI.UseVisualStyleBackColor = true;
            // 
            // checkBoxDeferRepair
            // 
            resources.ApplyResources(this.checkBoxDeferRepair, "checkBoxDeferRepair");
            this.checkBoxDeferRepair.Name = "checkBoxDeferRepair";
            this.checkBoxDeferRepair.UseVisualStyleBackColor = true;
            // 
            // UserInterruptionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.listViewApps);
            this.Controls.Add(this.buttonAddPowerpnt);
            this.Controls.Add(this.buttonAddRule);
            this.Controls.Add(this.buttonDeleteRule);
            this.Controls.Add(this.buttonEditRule);
            this.Controls.Add(this.label23);
            this.Name = "UserInterruptionPanel";
            this.Load += new System.EventHandler(this.UserInterruptionPanel_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UserInterruptionPanel_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public override string TreeNodeName
        {
            get { return PatchResources.GetString("AgentBehavior.UserInterruptionTreeNodeName"); }
        }

        /// <summary>
        /// Writes the count first, then one name key and one flags key per row, numbered from 0 in
        /// the list's current order. OnLoad reads these exact keys, so any change to their names
        /// must be made in both places.
        /// </summary>
        public void SaveSettings()
        {
            // 1. First, save how many entries we have
            pm.agentBehavior.AddPair("DeferAppCount", listViewApps.Items.Count);

            // 2. Second, save each entry on its own line.    
            int nIndex = 0;
            foreach (ListViewItem item in listViewApps.Items)
            {
                // Every row is expected to carry a DontInterruptAppEntry Tag; rows are created
                // only through ToListViewItem, which sets it.
                DontInterruptAppEntry entry = (DontInterruptAppEntry)item.Tag;

                pm.agentBehavior.AddPair("DeferApp_" + nIndex.ToString(), entry.AppName);
                pm.agentBehavior.AddPair("DeferAppFlags_" + nIndex.ToString(), (int)entry.Flags);
                nIndex++;
            }

            pm.agentBehavior.AddPair("HideIfPresentation", checkBoxHideUI.Checked);
            pm.agentBehavior.AddPair("DeferIfFullScreen", checkBoxDeferRepair.Checked);
        }

        /// <summary>
        /// Restores the rows, then the two checkboxes, and then selects the first row so that Edit
        /// and Delete have a target.
        /// </summary>
        public override bool OnLoad()
        {
            int nAppCount = pm.agentBehavior.GetIntValue("DeferAppCount");
            for (int nIndex = 0; nIndex < nAppCount; nIndex++)
            {
                string appName = pm.agentBehavior.GetValue("DeferApp_" + nIndex.ToString());
                UserInterruptFlags behavior = (UserInterruptFlags)pm.agentBehavior.GetIntValue("DeferAppFlags_" + nIndex.ToString());

                // Entries with an empty stored name are skipped and never turned into rows.
                if (!string.IsNullOrEmpty(appName))
                {
                    AddOrFindMatchingListViewItem(appName, behavior, false);
                }
            }

            checkBoxHideUI.Checked = pm.agentBehavior.GetBool("HideIfPresentation", false);
            checkBoxDeferRepair.Checked = pm.agentBehavior.GetBool("DeferIfFullScreen", false);

            // When no DeferAppCount value is stored at all, the checkbox settings are turned into
            // rules. For example, with only the hide box checked, powerpnt.exe and pptview.exe
            // each get AppIsFullScreen | HideOurUI.
            if (string.IsNullOrEmpty(pm.agentBehavior.GetValue("DeferAppCount")))
            {
                if (checkBoxHideUI.Checked || checkBoxDeferRepair.Checked)
                {
                    UserInterruptFlags flags = UserInterruptFlags.AppIsFullScreen;
                    if (checkBoxDeferRepair.Checked)
                        flags |= UserInterruptFlags.DeferAction;

                    if (checkBoxHideUI.Checked)
                        flags |= UserInterruptFlags.HideOurUI;

                    AddOrFindMatchingListViewItem("powerpnt.exe", flags, true);
                    AddOrFindMatchingListViewItem("pptview.exe", flags, false);
                }
            }

            if (listViewApps.Items.Count > 0)
            {
                listViewApps.Items[0].Selected = true;
                listViewApps.Items[0].Focused = true;
            }
            return true;
        }

        private void UserInterruptionPanel_Load(object sender, System.EventArgs e)
        {
       
        }

        private void buttonAddRule_Click(object sender, EventArgs e)
        {
            // Checking Enabled matters because the keyboard handlers call this method directly,
            // and that call does not pass through the disabled button.
            if (!buttonAddRule.Enabled)
                return;

            AppForm form = new AppForm();
            DialogResult res = form.ShowDialog();
            if (DialogResult.OK == res)
            {
                // We're going to select the new item, so unselect everything else...
                foreach (ListViewItem item in listViewApps.Items)
                {
                    item.Selected = false;
                }
                // If an identical rule already exists, that row is selected instead of a duplicate
                // being added.
                AddOrFindMatchingListViewItem(form.AppName, form.Flags, true);
            }
        }

        private void buttonEditRule_Click(object sender, EventArgs e)
        {
            if (!buttonEditRule.Enabled)
                return;

            if (listViewApps.SelectedItems.Count == 0)
                return;

            ListViewItem item = listViewApps.SelectedItems[0];
            DontInterruptAppEntry entry = (DontInterruptAppEntry)item.Tag;
            // The edited row is removed and the dialog's result is re-added. If the result matches
            // another existing row, the two merge into that one row.
            AppForm form = new AppForm(entry);
            DialogResult res = form.ShowDialog();
            if (DialogResult.OK == res)
            {
                listViewApps.Items.Remove(item);
                AddOrFindMatchingListViewItem(form.AppName, form.Flags, true);
            }
        }

        private void buttonDeleteRule_Click(object sender, EventArgs e)
        {
            if (!buttonDeleteRule.Enabled)
                return;

            if (listViewApps.SelectedItems.Count == 0)
                return;

            // Remembers where the first selected row sat so that a neighbouring row can be
            // selected afterwards.
            int nIndex = listViewApps.SelectedIndices[0];

            foreach (ListViewItem item in listViewApps.SelectedItems)
            {
                listViewApps.Items.Remove(item);
            }


            if (listViewApps.Items.Count > 0)
            {
                // Clamps to the new last row. For example, with 5 rows and index 4 deleted, 4 rows
                // remain and Min(4, 3) picks index 3.
                nIndex = Math.Min(nIndex, listViewApps.Items.Count - 1);
                
                listViewApps.Items[nIndex].Selected = true;
                listViewApps.Items[nIndex].Focused = true;
            }
        }

        private void listViewApps_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A does not return, so it selects every row and then falls through to the Insert
            // and Delete checks, which it never matches.
            if (e.Control && e.KeyCode == Keys.A)
            {
                // Select all the items
                e.Handled = true;
                foreach (ListViewItem lvi in listViewApps.Items)
                {
                    lvi.Selected = true;
                }
            }
            
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                buttonAddRule_Click(null, null);
                return;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                buttonDeleteRule_Click(null, null);
                return;
            }
        }

        /// <summary>
        /// Adding is allowed whenever the settings are writable. Editing and deleting also need a
        /// selection. This runs only from the selection-change handler.
        /// </summary>
        private void UpdateButtonStates()
        {
            bool rw = (!pm.ReadOnly);
            bool edit = rw && (listViewApps.SelectedItems.Count > 0);

            buttonAddPowerpnt.Enabled = rw; // Always
            buttonAddRule.Enabled = rw; // Always
            buttonDeleteRule.Enabled = edit;
            buttonEditRule.Enabled = edit;
            listViewApps.Enabled = true;
        }

        private void listViewApps_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        private void listViewApps_DoubleClick(object sender, EventArgs e)
        {
            // Edit the currently selected one.
            buttonEditRule_Click(null, null);
        }

        /// <summary>
        /// Passes keys pressed on the panel itself to the list handler, so Insert, Delete and
        /// Ctrl+A work in the same way there.
        /// </summary>
        private void UserInterruptionPanel_KeyDown(object sender, KeyEventArgs e)
        {
            listViewApps_KeyDown(sender, e);
        }

        private void UnselectListItems()
        {
            foreach (ListViewItem item in listViewApps.Items)
            {
                item.Selected = false;
            }
        }

        private ListViewItem AddOrFindMatchingListViewItem(string app, UserInterruptFlags flags, bool select)
        {
            return AddOrFindMatchingListViewItem(listViewApps, app, flags, select);
        }

        // Although this isn't a elegant as it could be, this is a pretty nice shared function
        // to deal with the listviews that are defined all over the UI stuff...
        public static ListViewItem AddOrFindMatchingListViewItem(ListView listViewApps, string app, UserInterruptFlags flags, bool select)
        {
            ListViewItem lvi = null;
            foreach (ListViewItem item in listViewApps.Items)
            {
                DontInterruptAppEntry entry = (DontInterruptAppEntry)item.Tag;
                if (string.Compare(entry.AppName, app, true) == 0 && entry.Flags == flags)
                {
                    lvi = item;
                    break;
                }
            }

            if (lvi == null)
            {
                // Can't find a match, create one
                DontInterruptAppEntry entry = new DontInterruptAppEntry(app, flags);
                lvi = entry.ToListViewItem();
                // The list sorts ascending, so the new row takes its sorted position by the text
                // of its first column rather than landing at the end.
                listViewApps.Items.Add(lvi);
            }

            if (select)
            {
                lvi.Selected = true;
                lvi.Focused = true;
            }

            return lvi;
        }

        private void buttonAddDefaults_Click(object sender, EventArgs e)
        {
            // Clears the selection first so that only the four default rows end up selected. Each
            // default is added only if an identical rule is not already present.
            UnselectListItems();
            AddOrFindMatchingListViewItem("powerpnt.exe", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
            AddOrFindMatchingListViewItem("pptview.exe", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
            AddOrFindMatchingListViewItem("keynote.app", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
            AddOrFindMatchingListViewItem("PowerPoint.app", UserInterruptFlags.AppIsFullScreen | UserInterruptFlags.HideOurUI | UserInterruptFlags.DeferAction, true);
        }

        private void labelUserPresentation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Click our link to the repair behavior section
            pm.SelectPanel(AgentBehaviorForm.Panels.Repair);
        }
    }

    /// <summary>
    /// Holds one rule's application name and flags, and produces the row that shows it. The rule
    /// bit tests below read from the single Flags value.
    /// </summary>
    class DontInterruptAppEntry : IComparable
    {
        internal string AppName;
        internal UserInterruptFlags Flags;

        /// <summary>
        /// Display texts are read from resources once for the whole type and shared by all entries.
        /// </summary>
        static string HideString = PatchResources.GetString("ProcessFilterBehavior.Hide");
        static string DeferString = PatchResources.GetString("ProcessFilterBehavior.Defer");

        internal DontInterruptAppEntry(string appName, UserInterruptFlags flags)
        {
            AppName = appName;
            Flags = flags;
        }

        internal bool IsFullScreen
        {
            get
            {
                return (Flags & UserInterruptFlags.AppIsFullScreen) != 0;
            }
        }

        internal bool ShouldHideOurUI
        {
            get
            {
                return (Flags & UserInterruptFlags.HideOurUI) != 0;
            }
        }

        internal bool ShouldDeferRepair
        {
            get
            {
                return (Flags & UserInterruptFlags.DeferAction) != 0;
            }
        }

        private string BehaviorString
        {
            get
            {
                // Appends the hide text and then the defer text with no separator between them.
                // The trim removes commas or spaces at either end, and the result is empty when
                // neither flag is set.
                string behaviorString = string.Empty;

                if (ShouldHideOurUI)
                    behaviorString += HideString;

                if (ShouldDeferRepair)
                    behaviorString += DeferString;

                behaviorString = behaviorString.Trim(new char[] { ',', ' ' });

                return behaviorString;
            }
        }

        static string FullScreenString = PatchResources.GetString("ProcessState.FullScreen");
        static string RunningString = PatchResources.GetString("ProcessState.Running");

        private string AppStateString
        {
            get
            {
                // Any entry without AppIsFullScreen is shown with the running text.
                if (IsFullScreen)
                    return FullScreenString;
                else
                    return RunningString;
            }
        }

        internal ListViewItem ToListViewItem()
        {
            ListViewItem lvi = new ListViewItem(new string[] {
                 this.AppName, 
                 this.AppStateString,
                 this.BehaviorString}
            );

            // The Tag links the row back to this entry. Saving, editing and the duplicate lookup
            // all depend on it.
            lvi.Tag = this;
            return lvi;
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Orders entries by name using the string's own culture-aware comparison. Passing
            // anything other than a DontInterruptAppEntry fails the cast.
            return this.AppName.CompareTo(((DontInterruptAppEntry)obj).AppName);
        }

        #endregion
    }
}
