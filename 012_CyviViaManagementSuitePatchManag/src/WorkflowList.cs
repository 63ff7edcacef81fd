/*
 * Keeps a list of workflows chosen by the user and passes their integer IDs in and out:
 * LoadWorkflows fills the list box from IDs loaded from the database, and SaveWorkflowIdns reads
 * the IDs back from whatever the list holds. The add button, Enter or Insert opens a picker over
 * the workflow tool's All workflows group and merges the choice into the list. The delete button
 * or Delete removes the selected entry. The list box is sorted, so positions shift as items are
 * added, which is why selection after adding is restored by ID rather than by index.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.Workflow;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;
using CyviVia.ManagementSuite.WinConsole.Tools;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class WorkflowList : UserControl
	{
        #region Fields

        /// <summary>
        /// Wraps a loaded workflow so the list shows it as name and owner, for example Patch  [ ops
        /// ], while its ID stays available for saving.
        /// </summary>
        private class WorkflowListBoxItem
        {
            private EWorkflow _workflow;

            public string WorkflowName {get {return _workflow.Name;}}
            public string Owner {get {return _workflow.Owner;}}
            public int ID {get {return _workflow.ID;}}

            public WorkflowListBoxItem(EWorkflow workflow)
            {
                _workflow = workflow;
            }

            public override string ToString()
            {
                return String.Format("{0}  [ {1} ]", WorkflowName, Owner);
            }
        }

		private System.ComponentModel.IContainer components;
		private ListBox listBoxWorkflows;
		private Button buttonAddWorkflow;
		private Button buttonDeleteWorkflow;

		#endregion

        #region Constructors
        public WorkflowList()
		{
			InitializeComponent();
        }
        #endregion

        #region Command/Event Handlers
        
        private void listBoxWorkflows_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                case Keys.Insert:
                    this.buttonAddWorkflow_Click(null, null);
                    // SuppressKeyPress stops the key from being handled further once it has
                    // triggered the action.
                    e.SuppressKeyPress = true;
                    break;
                case Keys.Delete:
                    this.buttonDeleteWorkflow_Click(null, null);
                    e.SuppressKeyPress = true;
                    break;
            }
        }

        private void EnableDeleteButton()
        {
            // Deleting needs both an enabled list and a selection.
            if (this.listBoxWorkflows.Enabled && this.listBoxWorkflows.SelectedIndex >= 0)
            {
                this.buttonDeleteWorkflow.Enabled = true;
            }
            else
            {
                this.buttonDeleteWorkflow.Enabled = false;
            }
        }

        #endregion

        #region Public/Private Methods    
        internal void LoadWorkflows(List<int> idns)
        {
            // Appends to the current contents without clearing; IDs for which the database returns
            // nothing are skipped, and duplicates are not filtered.
            foreach(int idn in idns)
            {
                EWorkflow workflow = (EWorkflow)Exportable.LoadFromDB(typeof(EWorkflow), idn);
                if (workflow != null)
                {
                    WorkflowListBoxItem item = new WorkflowListBoxItem(workflow);
                    this.listBoxWorkflows.Items.Add(item);
                }
            }
        }

        internal List<int> SaveWorkflowIdns()
        {
            List<int> idns = new List<int>();

            // IDs come out in the list box's display order, not in the order passed to
            // LoadWorkflows.
            foreach(WorkflowListBoxItem item in this.listBoxWorkflows.Items)
            {
                idns.Add(item.ID);
            }

            return idns;
        }
        #endregion

        private void listBoxWorkflows_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDeleteButton();
        }

        private void buttonAddWorkflow_Click(object sender, EventArgs e)
        {
            SelectWorkflows();
            this.listBoxWorkflows.Focus();
        }

        void SelectWorkflows()
        {
            // The workflow tool is looked up by its type name; if it is absent or returns no
            // group, the failure is only logged and the list is left unchanged.
            IWorkflowForm itool = FormMain.GetTool("CyviVia.ManagementSuite.WorkflowUI.WorkflowForm", false) as IWorkflowForm;

            if (itool == null)
            {
                RollingLog.Log("Error: Unable to find tool 'WorkflowForm'");
                return;
            }

            CustomGroup allWorkflowsGroup = itool.GetAllWorkflowsGroup();

            if (allWorkflowsGroup == null)
            {
                RollingLog.Log("Error: Unable to get 'All workflows' group");
                return;
            }

            // Refreshing before opening the picker lets it show the group's current members.
            allWorkflowsGroup.Refresh();

            AddMemberForm addMemberForm = new AddMemberForm(allWorkflowsGroup, true);
            addMemberForm.Title = PatchResources2.SelectWorkflows;
            addMemberForm.MultiSelect = true;
            addMemberForm.ImageList = itool.GetImageList();

            // Nothing changes if the dialog is cancelled or closed with no selection.
            if (DialogResult.OK == addMemberForm.ShowDialog() && addMemberForm.SelectedMembers.Count > 0)
            {
                // Both dictionaries serve as sets of IDs; only their keys are read.
                Dictionary<int, bool> existingIDs = new Dictionary<int, bool>();
                Dictionary<int, bool> selectedIDs = new Dictionary<int, bool>();

                this.listBoxWorkflows.ClearSelected();

                foreach (WorkflowListBoxItem item in this.listBoxWorkflows.Items)
                {
                    existingIDs[item.ID] = true;
                }

                foreach (TreeListNode node in addMemberForm.SelectedMembers)
                {
                    selectedIDs[node.ID] = true;

                    // Workflows already in the list are not added again, so choosing one that is
                    // already listed keeps a single entry.
                    if (!existingIDs.ContainsKey(node.ID))
                    {
                        WorkflowListBoxItem item = new WorkflowListBoxItem(node.ExportableItem as EWorkflow);
                        listBoxWorkflows.Items.Add(item);
                    }
                }

                // New items can land anywhere in the sorted list, so every position is scanned and
                // each chosen workflow, new or already present, is selected.
                for (int lookIndex = 0; lookIndex < listBoxWorkflows.Items.Count; lookIndex++)
                {
                    WorkflowListBoxItem item = this.listBoxWorkflows.Items[lookIndex] as WorkflowListBoxItem;

                    if (selectedIDs.ContainsKey(item.ID))
                    {
                        this.listBoxWorkflows.SetSelected(lookIndex, true);
                    }
                }
            }
        }

        private void buttonDeleteWorkflow_Click(object sender, EventArgs e)
        {
            int workflowIndex = this.listBoxWorkflows.SelectedIndex;

            if (workflowIndex >= 0)
            {
                this.listBoxWorkflows.Items.RemoveAt(workflowIndex);

                // Go to the next item (if there is one)
                if (this.listBoxWorkflows.Items.Count > 0)
                {
                    // Selects the item that moved into the removed slot, or the new last one:
                    // deleting index 2 of 3 selects index 1.
                    this.listBoxWorkflows.SetSelected(Math.Min(workflowIndex, this.listBoxWorkflows.Items.Count - 1), true);
                }
            }
            // Focus goes back to the list so its keyboard shortcuts keep working after a button
            // click.
            this.listBoxWorkflows.Focus();
        }

        #region Component Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowList));
            this.listBoxWorkflows = new System.Windows.Forms.ListBox();
            this.buttonAddWorkflow = new System.Windows.Forms.Button();
            this.buttonDeleteWorkflow = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxWorkflows
            // 
            resources.ApplyResources(this.listBoxWorkflows, "listBoxWorkflows");
            this.listBoxWorkflows.DisplayMember = "Name";
            this.listBoxWorkflows.FormattingEnabled = true;
            this.listBoxWorkflows.Name = "listBoxWorkflows";
            this.listBoxWorkflows.Sorted = true;
            this.listBoxWorkflows.ValueMember = "Name";
            this.listBoxWorkflows.SelectedIndexChanged += new System.EventHandler(this.listBoxWorkflows_SelectedIndexChanged);
            this.listBoxWorkflows.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxWorkflows_KeyDown);
            // 
            // buttonAddWorkflow
            // 
            resources.ApplyResources(this.buttonAddWorkflow, "buttonAddWorkflow");
            this.buttonAddWorkflow.Name = "buttonAddWorkflow";
            this.buttonAddWorkflow.Tag = "0";
            this.buttonAddWorkflow.Click += new System.EventHandler(this.buttonAddWorkflow_Click);
            // 
            // buttonDeleteWorkflow
            // 
            resources.ApplyResources(this.buttonDeleteWorkflow, "buttonDeleteWorkflow");
            this.buttonDeleteWorkflow.Name = "buttonDeleteWorkflow";
            this.buttonDeleteWorkflow.Tag = "0";
            this.buttonDeleteWorkflow.Click += new System.EventHandler(this.buttonDeleteWorkflow_Click);
            // 
            // WorkflowList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBoxWorkflows);
            this.Controls.Add(this.buttonAddWorkflow);
            this.Controls.Add(this.buttonDeleteWorkflow);
            this.Name = "WorkflowList";
            this.ResumeLayout(false);

		}
		#endregion

    }
}
