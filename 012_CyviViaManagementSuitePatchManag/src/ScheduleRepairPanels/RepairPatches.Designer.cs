using System;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels
{
    public class RepairPatches : ScheduledTaskPanel
    {
        private RepairDefinitions _repairPanel;
        private ScheduleRepairHelper _repairForm;
        private System.Collections.Generic.Dictionary<string, string> multicast;
        private bool _loadedPatchList = false;

        private RepairDefinitions repairPanel
        {
            get
            {
                if (_repairPanel == null)
                {
                    _repairPanel = FindPanel<RepairDefinitions>();
                }

                return _repairPanel;
            }
        }

        public RepairPatches()
        {
            InitializeComponent();
        }

        private void RepairPatches_Load(object sender, System.EventArgs e)
        {
            LoadPatchList();
        }

        public override bool OnLoad()
        {
            return base.OnLoad();
        }

        private bool SomePatchesAreNotLocal(System.Collections.ArrayList patches)
        {
            foreach (Patch p in patches)
            {
                if (p._data.HasDownloadableFile && !p.IsLocal)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool OnOk()
        {
            ScheduleRepairHelper repairForm = GetNewScheduleRepairHelper();

            // Ensure List Is Up To Date
            if (!_loadedPatchList)
            {
                LoadPatchList();
            }

            foreach (WinConsoleListViewItem item in patchList.Items)
            {
                if (!((Patch)item.TreeNode).IsLocal)
                {
                    // Don't pop up this message when the tests are running
                    if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToLower().Contains("nunit"))
                    {
                        break;
                    }

                    System.Windows.Forms.DialogResult result = StyledForm.StyledMessageBox.Show(PatchBiz.PatchResources.GetString("Patch.ContinueWithoutDownloading"), PatchBiz.PatchResources.GetString("Patch.PatchManager"),
                        System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        break;
                    }

                    return false;
                }
            }
            RememberMulticastList();

            // Add Multicast Items To XML
            int i = 0;
            if (multicast != null)
            {
                eTask.ClientPolicy.RunInfo.AddSetting("MCast_FileCount", multicast.Values.Count.ToString());
                foreach (string chosen in multicast.Values)
                {
                    eTask.ClientPolicy.RunInfo.AddSetting(String.Format("MCast_{0}", i++), chosen);
                }
            }

            // Ensure Old Values Are Removed If They Exist
            while (true)
            {
                string setting = String.Format("MCast_{0}", i);
                if (eTask.ClientPolicy.RunInfo.ContainsSetting(setting))
                {
                    eTask.ClientPolicy.RunInfo.RemoveSetting(setting);
                }
                else
                {
                    break;
                }
                i++;
            }

            return true;
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources2.TreeNode_PatchList;
            }
        }
        private void radioButtonRequiredPatches_CheckedChanged(object sender, System.EventArgs e)
        {
            LoadPatchList();
        }

        internal ScheduleRepairHelper GetNewScheduleRepairHelper()
        {
            ScheduleRepairHelper scheduleRepairHelper = null;
            if (repairPanel.Vulnerabilities != null && repairPanel.Vulnerabilities.Count > 0)
            {
                scheduleRepairHelper = new ScheduleRepairHelper(repairPanel.Vulnerabilities, (System.Collections.Generic.IList<int>)null);
            }
            else if (repairPanel.gc != null)
            {
                scheduleRepairHelper = new ScheduleRepairHelper(repairPanel.gc);
            }
            return scheduleRepairHelper;
        }

        internal System.Collections.Generic.List<Patch> GetMulticastPatchList()
        {
            // Ensure List Is Updated
            if (!_loadedPatchList)
            {
                LoadPatchList();
            }

            System.Collections.Generic.List<Patch> multicastPatches = new System.Collections.Generic.List<Patch>();
            foreach (WinConsoleListViewItem item in patchList.Items)
            {
                Patch p = item.TreeNode as Patch;
                if (p != null && p.Multicast)
                {
                    multicastPatches.Add(p);
                }
            }
            return multicastPatches;
        }

        internal void LoadPatchList()
        {
            using (new WaitCursor())
            {
                RememberMulticastList();

                _repairForm = GetNewScheduleRepairHelper();
                if (_repairForm == null)
                {
                    return;
                }

                patchList.Columns.Clear();

                // Add Columns Which Are Relevant For This Panel
                _repairForm.AddColumns(patchList, ScheduleRepairHelper.PatchColumnToShowEnum.ShowRequiredAndMulticast);

                // Get multicast filelist
                int count = eTask.ClientPolicy.RunInfo.GetSettingInt("MCast_Filecount");

                multicast = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i < count; i++)
                {
                    var chosen = eTask.ClientPolicy.RunInfo.GetSetting(String.Format("MCast_{0}", i));
                    if (!string.IsNullOrEmpty(chosen))
                    {
                        multicast[StreamHelper.GetFilename(chosen)] = chosen;
                    }
                }

                // Keep Track Of The Old Selections
                var selections = new System.Collections.Generic.Dictionary<int, bool>();
                foreach (WinConsoleListViewItem item in patchList.SelectedItems)
                {
                    selections[item.TreeNode.ID] = true;
                }

                // Fill List And Align Multicasts First
                System.Collections.ArrayList localPatches = _repairForm.GetAssociatedPatchesWithActualFiles(false, false, false);
                localPatches.Sort();

                System.Collections.ArrayList newPatchList = new System.Collections.ArrayList();
                patchList.BeginUpdate();
                foreach (Patch patch in localPatches)
                {
                    if (multicast.ContainsKey(patch.UniqueFilename))
                    {
                        patch.Multicast = true;
                        newPatchList.Add(patch);
                    }
                    else
                    {
                        if (patch.Multicast)
                        {
                            patch.Multicast = false;
                        }

                        if (patch.Required)
                        {
                            if (eTask.ID <= 0)
                            {
                                patch.Multicast = true;
                            }
                            newPatchList.Add(patch);
                        }
                        else if (radioButtonAllPatches.Checked)
                        {
                            newPatchList.Add(patch);
                        }
                    }
                }

                patchList.DataSource = newPatchList;

                // Reset Old Selections
                foreach (WinConsoleListViewItem item in patchList.Items)
                {
                    if (selections.ContainsKey(item.TreeNode.ID))
                    {
                        item.Selected = true;
                    }
                }

                patchList.EndUpdate();
                patchList_SelectedIndexChanged(null, null);
                _loadedPatchList = true;
            }
        }

        private void buttonDownload_Click(object sender, System.EventArgs e)
        {
            if (_repairForm == null)
            {
                LoadPatchList();
            }
            _repairForm.HandleDownload(patchList);
        }

        private void patchList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            bool enableButtons = patchList.SelectedItems.Count > 0 && patchList.Enabled;
            this.buttonDownload.Enabled = enableButtons;
            this.buttonMulticast.Enabled = enableButtons;
            this.buttonDontMulticast.Enabled = enableButtons;
        }

        internal void SelectMulticastForRequiredPatches()
        {
            if (!_loadedPatchList)
            {
                LoadPatchList();
            }

            patchList.BeginUpdate();
            foreach (WinConsoleListViewItem item in patchList.Items)
            {
                Patch p = item.TreeNode as Patch;
                if (p != null && p.Required)
                {
                    p.Multicast = true;
                    this.patchList.UpdateItem(p);
                }
            }
            patchList.EndUpdate();
        }

        private void buttonMulticast_Click(object sender, System.EventArgs e)
        {
            using (new WaitCursor())
            {
                patchList.BeginUpdate();
                foreach (WinConsoleListViewItem item in patchList.SelectedItems)
                {
                    Patch p = item.TreeNode as Patch;

                    if (p != null)
                    {
                        p.Multicast = true;
                        this.patchList.UpdateItem(p);
                    }
                }
                patchList.EndUpdate();
            }
        }

        private void RememberMulticastList()
        {
            if (!_loadedPatchList)
            {
                // Nothing to remember before the list has been loaded
                return;
            }

            // Create And Fill New List
            multicast = new System.Collections.Generic.Dictionary<string, string>();
            foreach (WinConsoleListViewItem item in patchList.Items)
            {
                Patch p = item.TreeNode as Patch;
                if (p != null && p.Multicast)
                {
                    multicast[p.UniqueFilename] = p.RemotePath;
                }
            }

            // Create Multicast Items In XML (Add Any That Are Newly Selected As Multicast)
            eTask.ClientPolicy.RunInfo.AddSetting("MCast_FileCount", multicast.Values.Count.ToString());
            int i = 0;
            foreach (string chosen in multicast.Values)
            {
                eTask.ClientPolicy.RunInfo.AddSetting(String.Format("MCast_{0}", i++), chosen);
            }

            // Ensure Old Values Are Removed (Remove Any That Are Not Selected As Multicast)
            while (true)
            {
                string setting = String.Format("MCast_{0}", i);
                if (eTask.ClientPolicy.RunInfo.ContainsSetting(setting))
                {
                    eTask.ClientPolicy.RunInfo.RemoveSetting(setting);
                }
                else
                {
                    break;
                }
                i++;
            }
        }

        internal void DeselectMulticast()
        {
            // Reset Up The File List(s)
            DeselectMulticast(patchList.Items);
        }

        private void DeselectMulticast(System.Collections.IList listViewItemCollection)
        {
            patchList.BeginUpdate();

            // Change Non-Required Patches
            System.Collections.Generic.List<WinConsoleListViewItem> remove = new System.Collections.Generic.List<WinConsoleListViewItem>();
            foreach (WinConsoleListViewItem item in listViewItemCollection)
            {
                Patch p = item.TreeNode as Patch;
                if (p != null)
                {
                    p.Multicast = false;
                    if (!p.Required)
                    {
                        remove.Add(item);
                    }
                    this.patchList.UpdateItem(p);
                }
            }

            // Clean Up Required List
            if (radioButtonRequiredPatches.Checked)
            {
                foreach (WinConsoleListViewItem item in remove)
                {
                    patchList.Items.Remove(item);
                }
            }

            patchList.EndUpdate();
        }

        private void buttonDontMulticast_Click(object sender, System.EventArgs e)
        {
            DeselectMulticast(patchList.SelectedItems);
        }

        public override HelpIDs HelpID
        {
            get 
            { 
                return HelpIDs.eDeployApplyRepairvulnerabilities; 
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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
        
        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepairPatches));
            this.radioButtonAllPatches = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.patchList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.radioButtonRequiredPatches = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonMulticast = new System.Windows.Forms.Button();
            this.buttonDontMulticast = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonAllPatches
            // 
            resources.ApplyResources(this.radioButtonAllPatches, "radioButtonAllPatches");
            this.radioButtonAllPatches.Name = "radioButtonAllPatches";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // patchList
            // 
            this.patchList.AcceptsKeyboardInput = true;
            this.patchList.AllowDrop = true;
            resources.ApplyResources(this.patchList, "patchList");
            this.patchList.CanDiscover = false;
            this.patchList.CanKeyboardPaste = true;
            this.patchList.ColumnSorting = true;
            this.patchList.DataMember = null;
            this.patchList.DataSource = null;
            this.patchList.DoSearch = false;
            this.patchList.FullRowSelect = true;
            this.patchList.HeaderImageList = null;
            this.patchList.HideContextMenu = false;
            this.patchList.HideSelection = false;
            this.patchList.IsAgentList = false;
            this.patchList.LabelEdit = true;
            this.patchList.Name = "patchList";
            this.patchList.SearchColumn = 0;
            this.patchList.SearchCriteria = null;
            this.patchList.ShowAllOnEmptySearch = true;
            this.patchList.ShowAllOnEmptySearchEnabled = false;
            this.patchList.SortAscending = true;
            this.patchList.SortColumn = 0;
            this.patchList.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.patchList.TreeView = null;
            this.patchList.UseCompatibleStateImageBehavior = false;
            this.patchList.View = System.Windows.Forms.View.Details;
            this.patchList.SelectedIndexChanged += new System.EventHandler(this.patchList_SelectedIndexChanged);
            // 
            // buttonDownload
            // 
            resources.ApplyResources(this.buttonDownload, "buttonDownload");
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // radioButtonRequiredPatches
            // 
            this.radioButtonRequiredPatches.Checked = true;
            resources.ApplyResources(this.radioButtonRequiredPatches, "radioButtonRequiredPatches");
            this.radioButtonRequiredPatches.Name = "radioButtonRequiredPatches";
            this.radioButtonRequiredPatches.TabStop = true;
            this.radioButtonRequiredPatches.CheckedChanged += new System.EventHandler(this.radioButtonRequiredPatches_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioButtonRequiredPatches);
            this.groupBox1.Controls.Add(this.radioButtonAllPatches);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonMulticast
            // 
            resources.ApplyResources(this.buttonMulticast, "buttonMulticast");
            this.buttonMulticast.Name = "buttonMulticast";
            this.buttonMulticast.UseVisualStyleBackColor = true;
            this.buttonMulticast.Click += new System.EventHandler(this.buttonMulticast_Click);
            // 
            // buttonDontMulticast
            // 
            resources.ApplyResources(this.buttonDontMulticast, "buttonDontMulticast");
            this.buttonDontMulticast.Name = "buttonDontMulticast";
            this.buttonDontMulticast.UseVisualStyleBackColor = true;
            this.buttonDontMulticast.Click += new System.EventHandler(this.buttonDontMulticast_Click);
            // 
            // RepairPatches
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDontMulticast);
            this.Controls.Add(this.buttonMulticast);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.patchList);
            this.Controls.Add(this.buttonDownload);
            this.Name = "RepairPatches";
            this.Load += new System.EventHandler(this.RepairPatches_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        private System.Windows.Forms.RadioButton radioButtonAllPatches;
        private System.Windows.Forms.Label label1;
        private WinConsoleListView patchList;
        private System.Windows.Forms.Button buttonDownload;
        private System.Windows.Forms.RadioButton radioButtonRequiredPatches;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonMulticast;
        private System.Windows.Forms.Button buttonDontMulticast;
    }
}
