/*
 * Lists the monitored folders held in the manager's agentBehavior and lets the user add, edit and
 * delete them through MonitoredFolderForm. Each list row keeps its MonitoredFolder object in Tag,
 * which links the row to the entry in agentBehavior.MonitoredFolders. Add puts a new object into
 * both the list and the view. Edit changes the shared object in place and then refreshes the row.
 * Delete removes the object from both. Changes reach the manager only through that shared list;
 * this panel keeps no separate copy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PanelObjectInterface;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
	/// <summary>
	/// Summary description for MonitoredFoldersPanel.
	/// </summary>
	public class MonitoredFoldersPanel : PanelObject
	{
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("EndpointSecurityPanel.MonitoredFoldersPanel"); }
        }

        #region Private Vars
        /// <summary>
        /// Reference to the Panel Manager for this panel. The panel manager is the EndpointSecurityManager which handles Policy Save and Load.
        /// </summary>
        private EndpointSecurityManager pm;
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.ListView listViewFolders;
        private System.Windows.Forms.ColumnHeader columnHeaderPath;
        private System.Windows.Forms.ColumnHeader columnHeaderActivities;
        private System.Windows.Forms.ColumnHeader columnHeaderIncludeSubFolders;
        private System.Windows.Forms.ColumnHeader columnHeaderFilePatterns;
        private System.Windows.Forms.ColumnHeader columnHeaderExclusions;
        private System.Windows.Forms.Label labelMonitoredFolders;
        #endregion

        #region Constructor, Dispose
        public MonitoredFoldersPanel()
		{
            InitializeComponent();
        }
        #endregion

        public override void ShowPanel()
        {
            base.ShowPanel();
        }

        /// <summary>
        /// Each stored folder becomes one row. The view is not cleared here, so rows already
        /// present stay.
        /// </summary>
        public override bool OnLoad()
        {
            try
            {
                pm = (EndpointSecurityManager)this.PanelManager;

                // This is the manager's own list, not a copy, so later additions and removals act
                // on the stored policy directly.
                List<MonitoredFolder> folders = pm.agentBehavior.MonitoredFolders;

                foreach (MonitoredFolder folder in folders)
                {
                    this.AddFolderToUI(folder);
                }

                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("MonitoredFoldersPanel.OnLoad: " + e.ToString());
            }

            return false;
        }

        #region UI Glue
        /// <summary>
        /// The new object joins the list only if the dialog returns OK; on Cancel it is dropped.
        /// The form receives pm, so its duplicate check compares against the current list.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Launch monitor folder UI for a new folder
            MonitoredFolder folder = new MonitoredFolder();
            MonitoredFolderForm form = new MonitoredFolderForm();
            form.AddNew = true;
            form.Manager = pm;
            form.Folder = folder;

            if (DialogResult.OK == form.ShowDialog())
            {
                this.AddFolderToAgentBehavior(folder);
                this.AddFolderToUI(folder);
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            this.EditMonitoredFolder();
        }

        /// <summary>
        /// Removes each selected folder from agentBehavior by reference, then removes its row, so
        /// several rows can be deleted at once.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Delete selected folders
            foreach (ListViewItem item in this.listViewFolders.SelectedItems)
            {
                MonitoredFolder folder = item.Tag as MonitoredFolder;

                this.pm.agentBehavior.MonitoredFolders.Remove(folder);
                this.listViewFolders.Items.Remove(item);
            }
        }

        /// <summary>
        /// Delete needs at least one selected row; Edit needs exactly one, because
        /// EditMonitoredFolder works only on a single item.
        /// </summary>
        private void listViewFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update button state
            this.buttonDelete.Enabled = (this.listViewFolders.SelectedItems.Count > 0);
            this.buttonEdit.Enabled = (this.listViewFolders.SelectedItems.Count == 1);
        }

        private void listViewFolders_DoubleClick(object sender, EventArgs e)
        {
            if (this.listViewFolders.SelectedItems.Count == 1)
            {
                this.EditMonitoredFolder();
            }
        }
        #endregion

        #region Helper Functions
        private void AddFolderToAgentBehavior(MonitoredFolder folder)
        {
            // Add it to the list we're editing (when user clicks "Save").
            this.pm.agentBehavior.MonitoredFolders.Add(folder);
        }

        private void AddFolderToUI(MonitoredFolder folder)
        {
            ListViewItem item = new ListViewItem();

            this.SetFolderToItem(item, folder);

            this.listViewFolders.Items.Add(item);
        }

        /// <summary>
        /// Replaces each English activity name in the folder's activity string with its localized
        /// text. For example, every "Add" becomes String_Add; the separators are left as they are.
        /// </summary>
        private string GetLocalizedActivityStrings(MonitoredFolder folder)
        {
            string ret = folder.GetActivityString();

            ret = ret.Replace("Add", PatchResources2.String_Add);
            ret = ret.Replace("Delete", PatchResources2.String_Delete);
            ret = ret.Replace("Modify", PatchResources2.String_Modify);

            return ret;
        }

        /// <summary>
        /// Fills a row in column order: path, activities, subfolder Yes/No, file patterns,
        /// exclusions. This matches the column headers added in InitializeComponent.
        /// </summary>
        private void SetFolderToItem(ListViewItem item, MonitoredFolder folder)
        {
            // Clearing first lets an edited row be rebuilt without sub-items being appended after
            // the old ones.
            item.SubItems.Clear();

            // Folder path
            item.Text = folder.Path;
            // Tag is how the edit and delete handlers find the folder behind a row.
            item.Tag = folder;

            // Action
            item.SubItems.Add(this.GetLocalizedActivityStrings(folder));

            // IncludeSubFolders
            item.SubItems.Add(folder.IncludeSubFolders ? PatchResources2.String_Yes : PatchResources2.String_No);

            // FilePatterns
            item.SubItems.Add(folder.GetFilePatternString());

            // Exclusions
            item.SubItems.Add(folder.GetExclusionString());
        }

        /// <summary>
        /// Does nothing unless exactly one row is selected.
        /// </summary>
        private void EditMonitoredFolder()
        {
            // Launch monitor folder UI for an exisitng folder
            if (this.listViewFolders.SelectedItems.Count == 1)
            {
                ListViewItem item = this.listViewFolders.SelectedItems[0];
                MonitoredFolder folder = item.Tag as MonitoredFolder;

                MonitoredFolderForm form = new MonitoredFolderForm();
                // AddNew false makes the form load the folder's current values and skip the
                // duplicate check while the path is unchanged.
                form.AddNew = false;
                form.Manager = pm;
                form.Folder = folder;

                // The form writes into the same object already held in agentBehavior, so only the
                // row needs rebuilding. On Cancel the object is left unchanged.
                if (DialogResult.OK == form.ShowDialog())
                {
                    this.SetFolderToItem(item, folder);
                    this.listViewFolders.Update();
                    item.Selected = true;
                }
            }
        }
        #endregion

        #region IPanelObject implementation
        public override string HelpUrl
        {
            get
            {
                // The panel name is the argument for the HelpURL format string.
                string url = String.Format(PatchResources.HelpURL, "MonitoredFoldersPanel");
                return url;
            }
        }
        #endregion
        #region Dispose method
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoredFoldersPanel));
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listViewFolders = new System.Windows.Forms.ListView();
            this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderActivities = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderIncludeSubFolders = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFilePatterns = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExclusions = new System.Windows.Forms.ColumnHeader();
            this.labelMonitoredFolders = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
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
            // listViewFolders
            // 
            this.listViewFolders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderPath,
            this.columnHeaderActivities,
            this.columnHeaderIncludeSubFolders,
            this.columnHeaderFilePatterns,
            this.columnHeaderExclusions});
            this.listViewFolders.FullRowSelect = true;
            this.listViewFolders.HideSelection = false;
            resources.ApplyResources(this.listViewFolders, "listViewFolders");
            this.listViewFolders.Name = "listViewFolders";
            this.listViewFolders.UseCompatibleStateImageBehavior = false;
            this.listViewFolders.View = System.Windows.Forms.View.Details;
            this.listViewFolders.SelectedIndexChanged += new System.EventHandler(this.listViewFolders_SelectedIndexChanged);
            this.listViewFolders.DoubleClick += new System.EventHandler(this.listViewFolders_DoubleClick);
            // 
            // columnHeaderPath
            // 
            resources.ApplyResources(this.columnHeaderPath, "columnHeaderPath");
            // 
            // columnHeaderActivities
            // 
            resources.ApplyResources(this.columnHeaderActivities, "columnHeaderActivities");
            // 
            // columnHeaderIncludeSubFolders
            // 
            resources.ApplyResources(this.columnHeaderIncludeSubFolders, "columnHeaderIncludeSubFolders");
            // 
            // columnHeaderFilePatterns
            // 
            resources.ApplyResources(this.columnHeaderFilePatterns, "columnHeaderFilePatterns");
            // 
            // columnHeaderExclusions
            // 
            resources.ApplyResources(this.columnHeaderExclusions, "columnHeaderExclusions");
            // 
            // labelMonitoredFolders
            // 
            resources.ApplyResources(this.labelMonitoredFolders, "labelMonitoredFolders");
            this.labelMonitoredFolders.Name = "labelMonitoredFolders";
            // 
            // MonitoredFoldersPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listViewFolders);
            this.Controls.Add(this.labelMonitoredFolders);
            this.Name = "MonitoredFoldersPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
