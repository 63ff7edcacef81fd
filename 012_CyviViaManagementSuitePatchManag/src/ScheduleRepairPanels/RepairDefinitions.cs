/*
 * Lets the user choose what a repair task will fix: either an explicit list of vulnerabilities or
 * one vulnerability group, both kept in the task's ClientPolicy.RunInfo. The scanFilter setting
 * holds a semicolon-separated guid list and scan holds the distinct vulnerability type numbers,
 * while the group setting holds a group guid. InitialLoadData reads whichever setting exists once,
 * on first access to gc or Vulnerabilities or in OnLoad, and the Load handler shows only the
 * matching group box. Paste, delete, group picking and the dependency buttons change the in-memory
 * list or group and then have the RepairPatches panel reload its patch list. OnOk writes the list
 * or group back, first offering to turn a list longer than fifty entries into a new custom group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels
{
    public class RepairDefinitions : ScheduledTaskPanel
    {
        /// <summary>
        /// Backing fields for gc and Vulnerabilities; InitialLoadData fills at most one of them,
        /// depending on which RunInfo setting is present.
        /// </summary>
        private GroupContainer _gc;
        private ArrayList _vulnerabilities;
        /// <summary>
        /// Assigned in the Load handler only when the task has a ClientPolicy; the edit handlers
        /// call LoadPatchList on it after changing the list or group.
        /// </summary>
        private RepairPatches repairPatchesPanel;
        /// <summary>
        /// Set true at the start of InitialLoadData, before any loading, so the load runs at most
        /// once; OnOk writes settings back only when it is true.
        /// </summary>
        private bool _loadedData;
        /// <summary>
        /// A list of 51 or more entries makes OnOk offer to create a custom group instead of saving
        /// the list.
        /// </summary>
        private const int VULNERABILITY_LIMIT_COUNT = 50;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonGroup;
        public System.Windows.Forms.TextBox repairGroup;
        private System.Windows.Forms.GroupBox groupBoxRepairGroup;
        private System.Windows.Forms.GroupBox groupBoxVulnerabilities;
        private WinConsoleListView vulnerabilityList;
        private System.Windows.Forms.Button buttonAddDependents;
        private System.Windows.Forms.Button buttonAddPrerequisites;
        /// <summary>
        /// Reading this property, like Vulnerabilities below, forces the one-time load from RunInfo
        /// before the field is returned.
        /// </summary>
        internal GroupContainer gc
        {
            get
            {
                InitialLoadData();
                return _gc;
            }
            set
            {
                _gc = value;
            }
        }

        internal ArrayList Vulnerabilities
        {
            get
            {
                InitialLoadData();
                return _vulnerabilities;
            }
            set
            {
                _vulnerabilities = value;
            }
        }

        // Use these 2 to enable the ability to paste on the list view.
        DummyParentThatCanPaste dummyParent = new DummyParentThatCanPaste();
        /// <summary>
        /// vulnerabilityList routes keyboard delete and paste through its selected tree node; the
        /// constructor puts dummyParent into this hidden tree view and selects it so those events
        /// reach the handlers below.
        /// </summary>
        WinConsoleTreeView      dummyTreeView = new WinConsoleTreeView();

        public RepairDefinitions()
        {
            InitializeComponent();

            System.Windows.Forms.ImageList ImageList = PatchForm.LoadViewImageList();
            // Column setup comes after InitializeComponent because that is where vulnerabilityList
            // is created.
            Vulnerability.AddColumns(VulnerabilityType.ANY, vulnerabilityList.Columns, false, false, false, false, false, false);
            vulnerabilityList.SmallImageList = ImageList;

            dummyParent.ListView = vulnerabilityList;
            vulnerabilityList.SelectedTreeNode = dummyParent;

            dummyParent.OnDeleteChildrenEvent += dummyParent_OnDeleteChildrenEvent;
            dummyParent.CanAcceptPasteEvent += dummyParent_CanAcceptPasteEvent;
            dummyParent.ItemPasteEvent += dummyParent_ItemPasteEvent;

            vulnerabilityList.TreeView = dummyTreeView;
            dummyTreeView.Nodes.Add(dummyParent);
            dummyTreeView.SelectedNode = dummyParent;
        }

        private bool dummyParent_OnDeleteChildrenEvent(TreeListNodeCollection nodes)
        {
            // Removal goes through the Vulnerabilities property, so a delete can also trigger the
            // one-time load. The list is then rebound and the patch list reloaded so both panels
            // show the reduced set.
            foreach(TreeListNode nodeToDelete in nodes)
            {
                // The keyboard delete key calls this and gives us a confirm dialog already.
                Vulnerabilities.Remove (nodeToDelete);
            }
            vulnerabilityList.DataSource = Vulnerabilities;
            repairPatchesPanel.LoadPatchList();
            // Returning false would enable us to show our own Are you sure dialog.
            return true;
        }

        private void dummyParent_ItemPasteEvent(bool cutting, TreeListNodeCollection nodes)
        {
            if( nodes == null )
            {
                return;
            }

            // Get a list of the current vulnerability guids so that we can avoid duplicates later.
            Dictionary<int, bool> currentGuids = new Dictionary<int, bool>();
            // With no list yet the paste starts a new one; otherwise the existing IDs are recorded
            // so duplicates are skipped and only new rows get selected. For example, with IDs 5
            // and 7 present, pasting nodes 7 and 9 adds and selects only 9.
            if (Vulnerabilities == null)
            {
                Vulnerabilities = new ArrayList();
            }
            else
            {
                foreach (Vulnerability vul in this.Vulnerabilities)
                {
                    currentGuids[vul.ID] = true;
                }
            }

            foreach(TreeListNode newNode in nodes)
            {
                // Pasted nodes that are not vulnerabilities are ignored; accepted ones are added
                // as new Vulnerability objects built from the pasted node's _data, not as the
                // pasted nodes themselves.
                if( newNode is Vulnerability )
                {
                    if( !currentGuids.ContainsKey(newNode.ID) )
                    {
                        Vulnerabilities.Add(new Vulnerability((newNode as Vulnerability)._data));
                    }
                }
            }

            vulnerabilityList.DataSource = Vulnerabilities;
            repairPatchesPanel.LoadPatchList();

            // Now select the newly added nodes.
            foreach(WinConsoleListViewItem item in vulnerabilityList.Items)
            {
                // Rows whose ID was absent before the paste are the ones just added, so only they
                // become selected.
                if( !currentGuids.ContainsKey(item.TreeNode.ID) )
                {
                    item.Selected = true;
                }
            }
        }

        /// <summary>
        /// Every paste is accepted here; filtering happens in the paste handler.
        /// </summary>
        private bool dummyParent_CanAcceptPasteEvent()
        {
            return(true);
        }

        internal ArrayList LoadVulnerabilities(int grpIdn = 0)
        {
            // Returns the cached list when there is one, so the source is read only once until the
            // field is set to null again.
            if (_vulnerabilities != null)
                return _vulnerabilities;
            _vulnerabilities = new ArrayList();
            string[] patches;
            // A positive group ID takes the guids of that group's members; otherwise the guids
            // come from the scanFilter setting split on semicolons, so "A;B" gives two entries.
            if (grpIdn > 0)
            {
                var idfullnames = new List<string>();
                var vulIdns = CustomVulnerabilityGroup.GetVulIdnsInGroup(grpIdn);
                vulIdns.ForEach(id => idfullnames.Add (Vulnerability.GetGuidFromIdn(id)));
                patches = idfullnames.ToArray();
            }
            else
                patches = this.eTask.ClientPolicy.RunInfo.GetSetting("scanFilter").Split(';');
            int i = 0;
            foreach (string patch in patches)
            {
                // Progress is reported per entry; a cancel stops the loop and keeps the entries
                // read so far, and Done closes the progress display either way. Guids that Find
                // does not resolve are dropped.
                if (!ProgressWithCancel.Update(++i, patches.Length, false))
                {
                    break;
                }
                string guid = patch.Trim();
                Vulnerability vul = Vulnerability.Find(guid, null);
                if (vul != null)
                    _vulnerabilities.Add(vul);
            }
            ProgressWithCancel.Done();
            return _vulnerabilities;
        }

        private void CreateGroupContainerFromGuid(string guid)
        {
            // The values -1 and -2 select the built-in alert and compliance groups; any other
            // value is looked up as a custom group, and a failed lookup is only logged and leaves
            // gc unchanged.
            if( guid == "-1" )
            {
                gc = new GroupContainer(new AlertGroup(VulnerabilityType.ANY));
            }
            else if( guid == "-2" )
            {
                gc = new GroupContainer(new ComplianceGroup(VulnerabilityType.ANY));
            }
            else
            {
                ECustomGroup customGroup = ECustomGroup.Find(guid);
                if(customGroup != null)
                {
                    // The custom group is opened with a user built from the group's owner ID.
                    CustomVulnerabilityGroup customVulGroup = new CustomVulnerabilityGroup(customGroup, new WinConsole.Users.User(customGroup.OwnerIDAsInt), VulnerabilityType.ANY);
                    if(customVulGroup != null)
                    {
                        gc = new GroupContainer(customVulGroup);
                    }
                    else
                    {
                        RollingLog.Log("Unable to create custom vulnerability group for guid: {0}", guid);
                    }
                }
                else
                {
                    RollingLog.Log("Unable to find group with guid: {0}", guid);
                }
            }
        }

        private void InitialLoadData()
        {
            if( _loadedData )
            {
                return;
            }
            _loadedData = true;
            // A scanfilter setting takes precedence over a group setting; a task with neither
            // leaves both fields null.
            if( this.eTask.ClientPolicy.RunInfo.ContainsSetting("scanfilter") )
            {
                LoadVulnerabilities();
            }
            else if( this.eTask.ClientPolicy.RunInfo.ContainsSetting("group") )
            {
                string guid = this.eTask.ClientPolicy.RunInfo.GetSetting("group");
                CreateGroupContainerFromGuid(guid);
            }
        }

        public override bool OnLoad()
        {
            InitialLoadData();
            return base.OnLoad ();
        }

        private string GetTypesStringFromVulnerabilities()
        {
            if( Vulnerabilities == null )
            {
                return null;
            }
            // This method used to match the vulnerabilities against a list of known vulnerability types,
            // but it was decided that we should not do this, which could cause problems if new types
            // were added in the future.
            Dictionary<int,bool> types = new Dictionary<int, bool>();
            foreach(Vulnerability vul in Vulnerabilities)
            {
                // Using the numeric type as a dictionary key keeps each type once; three
                // vulnerabilities of types 1, 1 and 3 yield the two values 1 and 3 joined by a
                // comma.
                types[(int)vul.Type] = true;
            }

            string res = "";
            foreach(int val in types.Keys)
            {
                if( res.Length > 0 )
                {
                    res += ",";
                }
                res += val.ToString();
            }
            return res;
        }
        private bool RepairMoreThanVulLimitCount()
        {
            if (Vulnerabilities == null)
            {
                return false;
            }
            // A null list counts as within the limit.
            return Vulnerabilities.Count > VULNERABILITY_LIMIT_COUNT;
        }
        private bool CreateCustomGroupForVuls()
        {
            // The message shows the list size, the limit and the task name; any answer but Yes
            // returns false, and OnOk then returns false too.
            var continueOp = StyledMessageBox.Show(string.Format(PatchResources.GetString("Message.RepairTaskExceedsMaxVulsCount.CreateCustomGroup"),
                                                                    Vulnerabilities.Count,
                                                                    VULNERABILITY_LIMIT_COUNT,
                                                                    this.Manager.TaskName),
                                                                    PatchResources.GetString("Patch.PatchManager"),
                                                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                                                    System.Windows.Forms.MessageBoxIcon.Exclamation,
                                                                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            if (System.Windows.Forms.DialogResult.Yes != continueOp)
                return false;
            var lastCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The new group is created under the current console user's vulnerability root and
            // named after the task.
            var rootCustomGroup = ECustomGroup.GetRoot(GroupMemberType.Vulnerability, DBConsoleUser.CurrentUser.ID);
            var customGroup = rootCustomGroup.NewGroup(this.Manager.TaskName);
            foreach (Vulnerability vul in Vulnerabilities)
            {
                try
                {
                    // A member already in the group throws DuplicateNameException, which is
                    // ignored so the remaining members are still added.
                    customGroup.NewMember(vul.ID);
                }
                catch (System.Data.DuplicateNameException) {}   // remain silent
            }
            // With the list cleared, OnOk no longer writes scanFilter, and the task now points at
            // the new group instead of a guid list.
            Vulnerabilities = null;
            this.eTask.ClientPolicy.RunInfo.RemoveSetting("scan");
            this.eTask.ClientPolicy.RunInfo.RemoveSetting("scanFilter");
            this.eTask.ClientPolicy.RunInfo.AddSetting("group", customGroup.Guid);
            // The console tree's custom vulnerability group node is refreshed so the new group
            // shows up; the first root node is taken as the VulnerabilityTopNode.
            var patAndCompRoot = PatchForm.CurrentInstance.TreeView.Nodes[0] as VulnerabilityTopNode;
            var nodes = patAndCompRoot.FindChild(typeof(CustomVulnerabilityGroup), rootCustomGroup.ID);
            if (nodes != null && nodes.Count > 0)
                nodes[0].Refresh(true);
            System.Windows.Forms.Cursor.Current = lastCursor;
            return true;
        }

        public override bool OnOk()
        {
            // When no data was ever loaded, the stored settings are left as they were and only the
            // base handler runs.
            if( _loadedData )
            {
                if (RepairMoreThanVulLimitCount() && !CreateCustomGroupForVuls())
                    return false;
                // If you've looked at PM Repair before, you may wonder why this is so much simpler.  Well, the reason
                // is that the old PM Repair always had these 2 modes available, and the new modeless version only uses
                // one of them.  The alert/compliance option is determined by the RepairPatches panel which created
                // the tree nodes above us.
                if (Vulnerabilities != null)
                {
                    // Guids are joined with semicolons, the form LoadVulnerabilities splits again,
                    // so guids A and B become "A;B".
                    string guidString = "";
                    foreach(Vulnerability vul in Vulnerabilities)
                    {
                        if( guidString.Length > 0 )
                        {
                            guidString += ";";
                        }
                        guidString += vul.Guid;
                    }
                    this.eTask.ClientPolicy.RunInfo.AddSetting("scanFilter", guidString);
                    this.eTask.ClientPolicy.RunInfo.AddSetting("scan", this.GetTypesStringFromVulnerabilities());
                    this.eTask.ClientPolicy.RunInfo.RemoveSetting("group");
                }
                else if( gc != null )
                {
                    // Group mode stores the group ID and removes both list settings so only one
                    // mode remains in RunInfo.
                    this.eTask.ClientPolicy.RunInfo.AddSetting("group", gc.ID);
                    this.eTask.ClientPolicy.RunInfo.RemoveSetting("scan");
                    this.eTask.ClientPolicy.RunInfo.RemoveSetting("scanFilter");
                }
            }
            return base.OnOk();
        }

        /// <summary>
        /// Returns the name of the Tree Node
        /// </summary>
        public override string TreeNodeName
        {
            get
            {
                return PatchResources2.TreeNode_SelectedDefinitions;
            }
        }

        private void RepairDefinitions_Load(object sender, EventArgs e)
        {
            // Without a client policy nothing is set up, including repairPatchesPanel.
            if (this.eTask.ClientPolicy == null)
                return;
            repairPatchesPanel = this.FindPanel <RepairPatches>();
            CyviVia.ManagementSuite.Data.CRunInfo runInfo = this.eTask.ClientPolicy.RunInfo;
            // Only one of the two group boxes stays visible, matching the setting InitialLoadData
            // reads; binding Vulnerabilities here may trigger that load.
            if (runInfo.ContainsSetting("scanfilter"))
            {
                groupBoxRepairGroup.Hide();
                vulnerabilityList.DataSource = Vulnerabilities;
            }
            else if (runInfo.ContainsSetting("group"))
            {
                groupBoxVulnerabilities.Hide();
                string grp = runInfo.GetSetting("group");
                // The Tag keeps the raw stored value, which the group picker receives as its
                // starting selection, while the text shows the distinguished name.
                repairGroup.Tag = grp;
                repairGroup.Text = AgentBehavior.GetDistinguishedGroupName(grp);
            }
        }

        private void buttonGroup_Click(object sender, System.EventArgs e)
        {
            // On OK the picked guid replaces the Tag, gc is rebuilt from it, and the patch list
            // and vulnerability list are refreshed.
            AgentBehaviors.GroupPicker gp = new CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.GroupPicker(repairGroup.Tag as String, true);
            if (System.Windows.Forms.DialogResult.OK == gp.ShowDialog()) {
                repairGroup.Text = AgentBehavior.GetDistinguishedGroupName(gp.SelectedGroup.ID.ToString());
                repairGroup.Tag = gp.SelectedGroup.Guid;
                this.CreateGroupContainerFromGuid(gp.SelectedGroup.Guid);
                repairPatchesPanel.LoadPatchList();
                vulnerabilityList.DataSource = Vulnerabilities;
            }
        }

        private void AddDependencies(Vulnerability.ActionToTake action)
        {
            Dictionary<string,bool> currentGuids = new Dictionary<string, bool>();
            // Existing guids are recorded before AddDependenciesToList grows the list in place, so
            // afterwards only the added rows are selected and the patch list reloads only when
            // something was added.
            foreach(Vulnerability vul in this.Vulnerabilities)
            {
                currentGuids[vul.Guid] = true;
            }
            Vulnerability.AddDependenciesToList(action, this.Vulnerabilities);
            vulnerabilityList.DataSource = Vulnerabilities;
            bool changed = false;
            foreach(WinConsoleListViewItem item in vulnerabilityList.Items)
            {
                Vulnerability vul = item.TreeNode as Vulnerability;
                if( !currentGuids.ContainsKey(vul.Guid) )
                {
                    item.Selected = true;
                    changed = true;
                }
                else
                {
                    item.Selected = false;
                }
            }
            if( changed )
                repairPatchesPanel.LoadPatchList();
        }

        private void buttonAddPrereqs_Click(object sender, System.EventArgs e)
        {
            AddDependencies(Vulnerability.ActionToTake.Move_GetParents);
        }

        private void buttonAddDependents_Click(object sender, System.EventArgs e)
        {
            AddDependencies(Vulnerability.ActionToTake.Copy_GetChildren);
        }

        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.ScheduleRepairDefinitions;
            }
        }

        #region Designer generated code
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepairDefinitions));
            this.buttonGroup = new System.Windows.Forms.Button();
            this.repairGroup = new System.Windows.Forms.TextBox();
            this.groupBoxRepairGroup = new System.Windows.Forms.GroupBox();
            this.groupBoxVulnerabilities = new System.Windows.Forms.GroupBox();
            this.buttonAddDependents = new System.Windows.Forms.Button();
            this.buttonAddPrerequisites = new System.Windows.Forms.Button();
            this.vulnerabilityList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.groupBoxRepairGroup.SuspendLayout();
            this.groupBoxVulnerabilities.SuspendLayout();
            this.SuspendLayout();
            //
            // buttonGroup
            //
            resources.ApplyResources(this.buttonGroup, "buttonGroup");
            this.buttonGroup.Name = "buttonGroup";
            this.buttonGroup.Tag = "0";
            this.buttonGroup.Click += new System.EventHandler(this.buttonGroup_Click);
            //
            // repairGroup
            //
            resources.ApplyResources(this.repairGroup, "repairGroup");
            this.repairGroup.Name = "repairGroup";
            this.repairGroup.ReadOnly = true;
            this.repairGroup.TabStop = false;
            //
            // groupBoxRepairGroup
            //
            resources.ApplyResources(this.groupBoxRepairGroup, "groupBoxRepairGroup");
            this.groupBoxRepairGroup.Controls.Add(this.repairGroup);
            this.groupBoxRepairGroup.Controls.Add(this.buttonGroup);
            this.groupBoxRepairGroup.Name = "groupBoxRepairGroup";
            this.groupBoxRepairGroup.TabStop = false;
            //
            // groupBoxVulnerabilities
            //
            resources.ApplyResources(this.groupBoxVulnerabilities, "groupBoxVulnerabilities");
            this.groupBoxVulnerabilities.Controls.Add(this.buttonAddDependents);
            this.groupBoxVulnerabilities.Controls.Add(this.buttonAddPrerequisites);
            this.groupBoxVulnerabilities.Controls.Add(this.vulnerabilityList);
            this.groupBoxVulnerabilities.Name = "groupBoxVulnerabilities";
            this.groupBoxVulnerabilities.TabStop = false;
            //
            // buttonAddDependents
            //
            resources.ApplyResources(this.buttonAddDependents, "buttonAddDependents");
            this.buttonAddDependents.Name = "buttonAddDependents";
            this.buttonAddDependents.UseVisualStyleBackColor = true;
            this.buttonAddDependents.Click += new System.EventHandler(this.buttonAddDependents_Click);
            //
            // buttonAddPrerequisites
            //
            resources.ApplyResources(this.buttonAddPrerequisites, "buttonAddPrerequisites");
            this.buttonAddPrerequisites.Name = "buttonAddPrerequisites";
            this.buttonAddPrerequisites.UseVisualStyleBackColor = true;
            this.buttonAddPrerequisites.Click += new System.EventHandler(this.buttonAddPrereqs_Click);
            //
            // vulnerabilityList
            //
            this.vulnerabilityList.AcceptsKeyboardInput = true;
            this.vulnerabilityList.AllowDrop = true;
            resources.ApplyResources(this.vulnerabilityList, "vulnerabilityList");
            this.vulnerabilityList.CanDiscover = false;
            this.vulnerabilityList.CanKeyboardPaste = true;
            this.vulnerabilityList.ColumnSorting = true;
            this.vulnerabilityList.DataMember = null;
            this.vulnerabilityList.DataSource = null;
            this.vulnerabilityList.DoSearch = false;
            this.vulnerabilityList.FullRowSelect = true;
            this.vulnerabilityList.HeaderImageList = null;
            this.vulnerabilityList.HideContextMenu = false;
            this.vulnerabilityList.HideSelection = false;
            this.vulnerabilityList.IsAgentList = false;
            this.vulnerabilityList.LabelEdit = true;
            this.vulnerabilityList.Name = "vulnerabilityList";
            this.vulnerabilityList.OwnerDraw = true;
            this.vulnerabilityList.SearchColumn = 0;
            this.vulnerabilityList.SearchCriteria = null;
            this.vulnerabilityList.ShowAllOnEmptySearch = true;
            this.vulnerabilityList.ShowAllOnEmptySearchEnabled = false;
            this.vulnerabilityList.SortAscending = true;
            this.vulnerabilityList.SortColumn = 0;
            this.vulnerabilityList.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.vulnerabilityList.TreeView = null;
            this.vulnerabilityList.UseCompatibleStateImageBehavior = false;
            this.vulnerabilityList.View = System.Windows.Forms.View.Details;
            //
            // RepairDefinitions
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxVulnerabilities);
            this.Controls.Add(this.groupBoxRepairGroup);
            this.Name = "RepairDefinitions";
            this.Load += new System.EventHandler(this.RepairDefinitions_Load);
            this.groupBoxRepairGroup.ResumeLayout(false);
            this.groupBoxRepairGroup.PerformLayout();
            this.groupBoxVulnerabilities.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
