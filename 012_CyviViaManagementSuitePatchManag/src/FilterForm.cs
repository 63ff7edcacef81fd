/*
 * Provides a tabbed dialog for creating or editing a patch filter definition: name and
 * description, operating systems, products, severities, groups with a Patch Tuesday option, and
 * workflows. A FilterFormController holds the filter state. The name, description, Patch Tuesday
 * checkbox, delay and two error labels are data-bound to it, while the tree and list controls are
 * filled by the controller on Load and read back into it on Save. The OS and product trees arrive
 * asynchronously and are attached through Invoke, and in edit mode the stored selections are
 * applied after each tree is built. Save copies every tab into the controller, validates, clears
 * the bindings and writes to the database, reporting any exception in a message box.
 */
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.PatchFiltering;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Groups;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// The controller is created in each constructor before CreateBindings, because every binding
    /// and every load or save step goes through it.
    /// </summary>
    public class FilterForm : StyledForm.StyledForm
    {
        /// <summary>
        /// Shared by the bindings, the Load sequence, the Save handler and the cancel handlers; it
        /// is never replaced after construction.
        /// </summary>
        FilterFormController _controller;
        List<TreeListNode> _workflowListItems = new List<TreeListNode>();
        /// <summary>
        /// Holds one item, built in InitializeGroupsContextMenu; the group tree's mouse-down
        /// handler enables or disables Items[0] before showing the menu.
        /// </summary>
        ContextMenuStrip groupContextMenuStrip = new ContextMenuStrip();
        /// <summary>
        /// Set only by the editing constructor; it decides whether Load applies the stored
        /// selections after the lists and trees are built.
        /// </summary>
        private bool _isEdit;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabOS;
        private System.Windows.Forms.TabPage tabProducts;
        private System.Windows.Forms.TabPage tabSeverity;
        private System.Windows.Forms.TabPage tabGroups;
        private System.Windows.Forms.TabPage tabRolloutProjects;
        private System.Windows.Forms.Label labelTitleOS;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelTitleProducts;
        private System.Windows.Forms.Panel panelSearchProducts;
        private System.Windows.Forms.Label lagelSearchProducts;
        private System.Windows.Forms.TextBox textBoxSearchProduct;
        private System.Windows.Forms.Label labelTitleSeverity;
        private System.Windows.Forms.Label labelTitleGroups;
        private TreeViewEx treeViewCustomGroups;
        private System.Windows.Forms.TabPage tabName;
        private System.Windows.Forms.TextBox textBoxDefinitionName;
        private System.Windows.Forms.Label labelTitleName;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.RichTextBox richTextBoxDescription;
        private TreeListControl workflowTreeList;
        private TriStateTreeView treeViewSeverity;
        private FiltrableTriStateTreeView treeViewProducts;
        private FiltrableTriStateTreeView treeViewOS;
        private System.Windows.Forms.Label productPlaceHolder;
        private System.Windows.Forms.Label rolloutProjectsLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label platformsPlaceholder;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label LoadNoteBold;
        private System.Windows.Forms.Label LoadNote;
        private System.Windows.Forms.CheckBox checkBoxPatchTuesday;
        private System.Windows.Forms.NumericUpDown numericUpDownDelayPatchTuesday;
        private System.Windows.Forms.RadioButton radioButtonPatchTuesday;
        private System.Windows.Forms.RadioButton radioButtonPatchTuesdayDelayed;
        private System.Windows.Forms.Label labelTitlePatchTuesday;
        private System.Windows.Forms.Label labelNotePatchTuesday;
        private System.Windows.Forms.Label label1DelayedPatchTuesday;
        private System.Windows.Forms.Label labelPatchTuesday;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// Opens the dialog for a new filter, with a controller that has no existing definition;
        /// NoResizeOnLoad is set only here.
        /// </summary>
        public FilterForm()
        {
            this.InitializeComponent();
            NoResizeOnLoad = true;
            this._controller = new FilterFormController();
            this.CreateBindings();
        }

        /// <summary>
        /// Opens the dialog on an existing filter and puts its name in the title through a resource
        /// format string. CreateBindings runs last because it binds to the controller created just
        /// before it.
        /// </summary>
        public FilterForm(FilterDefinition filter)
        {
            this.InitializeComponent();
            this._isEdit = true;
            textBoxDefinitionName.Select();
            this._controller = new FilterFormController(filter);
            this.Text = String.Format(
                    PatchResources2.FilterForm_EditFormTitle,
                    filter.FilterName);
            this.CreateBindings();
        }

        /// <summary>
        /// Disables Save and shows the load notes when the product tree is not yet populated;
        /// RefreshProductsTreeView reverses this once the products arrive.
        /// </summary>
        private void FilterForm_Load(object sender, EventArgs e)
        {
            if (!treeViewProducts.IsPopulated)
            {
                this.buttonSave.Enabled = false;
                this.LoadNote.Visible = true;
                this.LoadNoteBold.Visible = true;
            }

            // Sets the Patch Tuesday controls from the controller. Setting the checkbox can raise
            // CheckedChanged, which checks the plain radio button, so the branch below runs
            // afterwards and sets the final radio state.
            if (this._controller.IsPatchTuesday)
            {
                this.checkBoxPatchTuesday.Checked = true;
                this.radioButtonPatchTuesday.Enabled = true;
                this.radioButtonPatchTuesdayDelayed.Enabled = true;
                this.label1DelayedPatchTuesday.Enabled = true;
                this.labelNotePatchTuesday.Enabled = true;
                this.labelPatchTuesday.Enabled = true;
                if (this._controller.DelayedPatchTuesday)
                {

                    this.radioButtonPatchTuesday.Checked = false;
                    this.radioButtonPatchTuesdayDelayed.Checked = true;
                    this.numericUpDownDelayPatchTuesday.Enabled = true;
                    // NumericUpDown rejects a value above the Maximum of 31 set in
                    // InitializeComponent, so the controller's delay must already fall within the
                    // control's range.
                    this.numericUpDownDelayPatchTuesday.Value = this._controller.DelayPatchTuesday;
                }
                else
                {
                    this.radioButtonPatchTuesday.Checked = true;
                    this.radioButtonPatchTuesdayDelayed.Checked = false;
                    this.numericUpDownDelayPatchTuesday.Value = 0;
                    this.numericUpDownDelayPatchTuesday.Enabled = false;
                }

            }
            else
            {
                this.radioButtonPatchTuesday.Enabled = false;
                this.radioButtonPatchTuesdayDelayed.Enabled = false;
                this.label1DelayedPatchTuesday.Enabled = false;
                this.labelNotePatchTuesday.Enabled = false;
                this.labelPatchTuesday.Enabled = false;
                this.numericUpDownDelayPatchTuesday.Enabled = false;
            }


            // LoadOperatingSystems and LoadProductsAndApplyFilter are async void: each returns at
            // its first await and finishes later, while severities, groups and workflows load
            // synchronously. The Populate calls below must follow their Load calls because they
            // mark entries in controls those calls fill. The OS selection is applied separately
            // inside LoadOperatingSystems.
            InitializeGroupsContextMenu();
            this.LoadOperatingSystems();
            this.LoadProductsAndApplyFilter();
            this.LoadSeverities();
            this.LoadGroups();
            this.LoadWorkflows();
            this.textBoxDefinitionName.Select();
            if (this._isEdit)
            {
                this.PopulateSeverities();
                this.PopulateGroupsAndWorkflows();
            }
        }


        private void CreateBindings()
        {
            this.platformsPlaceholder.DataBindings.Add("Text", this._controller, "DownloadPlatformsErrorMessage");
            this.productPlaceHolder.DataBindings.Add("Text", this._controller, "ProductTreeErrorMessage");
            this.checkBoxPatchTuesday.DataBindings.Add("Checked", this._controller, "IsPatchTuesday");
            // The delay is bound through the Value property, not Text, so the controller receives
            // the value kept within the control's range.
            this.numericUpDownDelayPatchTuesday.DataBindings.Add("Value", this._controller, "DelayPatchTuesday");
            textBoxDefinitionName.DataBindings.Add("Text", this._controller, "FilterName");
            richTextBoxDescription.DataBindings.Add("Text", this._controller, "FilterDescription");
        }

        /// <summary>
        /// Detaches every control from the controller; buttonSave_Click calls it after the filter
        /// has been filled and validated and before the database write.
        /// </summary>
        private void ClearBindings()
        {

            this.platformsPlaceholder.DataBindings.Clear();
            this.productPlaceHolder.DataBindings.Clear();
            this.checkBoxPatchTuesday.DataBindings.Clear();
            textBoxDefinitionName.DataBindings.Clear();
            richTextBoxDescription.DataBindings.Clear();
            this.numericUpDownDelayPatchTuesday.DataBindings.Clear();
            this.radioButtonPatchTuesdayDelayed.DataBindings.Clear();
        }

        /// <summary>
        /// Copies name and description into the text boxes directly, without going through the
        /// bindings.
        /// </summary>
        private void LoadNameAndDescription()
        {
            textBoxDefinitionName.Text = this._controller.FilterName;
            richTextBoxDescription.Text = this._controller.FilterDescription;
        }

        /// <summary>
        /// Waits for the OS tree from the controller, then attaches it on the UI thread with
        /// Invoke. The placeholder label that shows the download error message is disposed once
        /// data arrives.
        /// </summary>
        private async void LoadOperatingSystems()
        {
            TreeView cacheTreeviewOS = await this._controller.DownloadOsTreeData();
            this.Invoke((MethodInvoker)(() =>
            {
                this.platformsPlaceholder.Dispose();
                treeViewOS.CacheTree = cacheTreeviewOS;
                foreach (TreeNode node in treeViewOS.Nodes)
                {
                    // Setting Checked on and then off runs the tree's check handling for both
                    // states and leaves every root unchecked and collapsed.
                    node.Checked = true;
                    node.Checked = false;
                    node.Collapse();
                }
               
            }));

            // In edit mode the stored OS selection can only be applied after the downloaded tree
            // is attached above.
            if (this._isEdit)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this._controller.PopulateOSTree(treeViewOS);
                }));
            }
        }

        private async void LoadProductsAndApplyFilter()
        {
            TreeView treeViewProductsData = new TreeView();
            // The awaited tree replaces the empty one created on the previous line and is handed
            // to the refresh step.
            treeViewProductsData = await this._controller.LoadProductsAndApplyFilter();
            RefreshProductsTreeView(treeViewProductsData);
        }

        /// <summary>
        /// Attaches the product tree inside BeginUpdate and EndUpdate so the control does not
        /// redraw node by node. It also removes the placeholder, re-enables Save and hides the load
        /// notes that FilterForm_Load may have shown.
        /// </summary>
        private void RefreshProductsTreeView(TreeView treeView)
        {
            treeViewProducts.BeginUpdate();
            this.Invoke((MethodInvoker)(() =>
            {
                this.Controls.Remove(this.productPlaceHolder);
                this.productPlaceHolder.Dispose();
                treeViewProducts.CacheTree = treeView;
                foreach (TreeNode node in this.treeViewProducts.Nodes)
                {
                    node.Collapse();
                }
                treeViewProducts.Refresh();
                this.buttonSave.Enabled = true;
                this.LoadNote.Visible = false;
                this.LoadNoteBold.Visible = false;
            }));
            treeViewProducts.EndUpdate();
        }

        /// <summary>
        /// Marks the stored severities; it relies on LoadSeverities having filled the tree first.
        /// </summary>
        private void PopulateSeverities()
        {
            this._controller.PopulateSeverities(treeViewSeverity);
        }

        /// <summary>
        /// Fills the severity tree through the controller, then clears and collapses each root in
        /// the same way as the OS tree.
        /// </summary>
        private void LoadSeverities()
        {
            this._controller.LoadSeverities(treeViewSeverity);
            foreach (TreeNode node in treeViewSeverity.Nodes)
            {
                node.Checked = true;
                node.Checked = false;
                node.Collapse();
            }
        }

        /// <summary>
        /// Sets up the workflow list: columns come from the workflow group, and the second column
        /// (index 1) is then removed, which needs at least two columns. A single empty tree node is
        /// added, selected and hidden, so only the list pane is visible. The list runs in virtual
        /// mode over the controller's WorkFlowListItems, and its checkbox toggling is handled by
        /// workflowListView_MouseClick.
        /// </summary>
        private void LoadWorkflows()
        {
            CustomGroup workFlowGroup = this._controller.LoadWorkflows();

            workFlowGroup.InitializeColumns(this.workflowTreeList.ListView);
            this.workflowTreeList.ListView.Columns.RemoveAt(1);

            TreeListNode treeNode = new TreeListNode();
            this.workflowTreeList.TreeView.Nodes.Add(treeNode);
            this.workflowTreeList.TreeView.SelectedNode = treeNode;
            this.workflowTreeList.TreeView.Visible = false;

            this.workflowTreeList.ListView.AcceptsKeyboardInput = false;
            this.workflowTreeList.ListView.CheckBoxes = true;
            this.workflowTreeList.ListView.VirtualMode = true;
            this.workflowTreeList.ListView.HideContextMenu = true;
            this.workflowTreeList.ListView.IgnoreDoubleClick = true;
            this.workflowTreeList.ListView.MouseClick += workflowListView_MouseClick;
            this.workflowTreeList.ListView.MouseDoubleClick += workflowListView_MouseDoubleClick;
            this.workflowTreeList.ListView.SmallImageList = _controller.GetWorkflowsImageList();
            this.workflowTreeList.ListView.DataSource = this._controller.WorkFlowListItems;
            // Runs after DataSource is assigned so that VirtualItems holds the items to clear.
            this.DrawCheckboxes();

            this.workflowTreeList.SearchBar.Visible = true;
            this.workflowTreeList.SearchBar.ShowDateFilter = false;
            // The search bar offers the list's columns and starts on column 0.
            this.workflowTreeList.SearchBar.SearchColumnItems = this.workflowTreeList.ListView.Columns;
            this.workflowTreeList.SearchBar.SearchColumnIndex = 0;

        }

        private void LoadGroups()
        {
            this._controller.LoadGroups(treeViewCustomGroups);
        }

        /// <summary>
        /// Marks the stored groups and workflows; it must follow LoadGroups and LoadWorkflows.
        /// </summary>
        void PopulateGroupsAndWorkflows()
        {
            this._controller.PopulateGroups(treeViewCustomGroups);
            this._controller.PopulateWorkflows(workflowTreeList.ListView);
        }

        /// <summary>
        /// Builds the single "CreateGroup" menu item and hooks right mouse-down on the group tree,
        /// which selects the node and shows this menu.
        /// </summary>
        private void InitializeGroupsContextMenu()
        {
            ToolStripMenuItem itemNew = new ToolStripMenuItem()
            {
                Name = "CreateGroup",
                Text = PatchResources2.FilterForm_NewGroup
            };
            itemNew.Click += new System.EventHandler(groupContextMenuStrip_createGroup);
            groupContextMenuStrip.Items.Add(itemNew);
            treeViewCustomGroups.MouseDown += new System.Windows.Forms.MouseEventHandler(
                                    this.treeViewCustomGroups_mouseDownHandler);
        }

        /// <summary>
        /// The mouse-down handler selected the right-clicked node before showing the menu, so
        /// SelectedNode is the parent of the new group. The dialog is disposed explicitly because
        /// ShowDialog does not dispose it.
        /// </summary>
        private void groupContextMenuStrip_createGroup(object sender, EventArgs e)
        {
            AddGroupForm _addGroupForm = new AddGroupForm(treeViewCustomGroups.SelectedNode.Text);
            _addGroupForm.ShowDialog();
            if (_addGroupForm.DialogResult == DialogResult.OK)
            {
                AddGroup(_addGroupForm.GroupName);
            }
            _addGroupForm.Dispose();
        }

        /// <summary>
        /// The controller builds the new node from the group name, the parent's text and the
        /// parent's id stored in Tag. Tag must hold a boxed int, or the cast throws. The node is
        /// appended under the parent, which is then expanded.
        /// </summary>
        private void AddGroup(string groupName)
        {
            this.treeViewCustomGroups.SelectedNode.Nodes.Add(
                this._controller.AddGroup(
                    groupName,
                    this.treeViewCustomGroups.SelectedNode.Text,
                    (int)this.treeViewCustomGroups.SelectedNode.Tag
                    )
                );
            this.treeViewCustomGroups.SelectedNode.Expand();
        }

        /// <summary>
        /// Copies each tab into the controller in turn, then validates and writes to the database.
        /// Any exception, including one from CheckFilterValidity, is caught below.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                this._controller.SaveNameAndDescriptionToFilter();
                // A delay of 0 always counts as not delayed, whatever radio is chosen; for
                // example, the delayed radio with 0 days stores DelayedPatchTuesday as false.
                if (this._controller.DelayPatchTuesday == 0)
                {
                    this._controller.DelayedPatchTuesday = false;
                }
                else
                {
                    this._controller.DelayedPatchTuesday = this.radioButtonPatchTuesdayDelayed.Checked;
                }
                // Until the OS tree has arrived, the filter keeps its stored OS selection.
                if (treeViewOS.CacheTree != null)
                {
                    this._controller.SaveOsToFilter(treeViewOS.Nodes);
                }
                // Reads the nodes of the tree attached as CacheTree rather than the displayed
                // nodes, which the product search box can filter.
                this._controller.SaveProductsToFilter(treeViewProducts.CacheTree.Nodes);
                this._controller.SaveSeverityToFilter(treeViewSeverity.Nodes);
                this._controller.SaveGroupsToFilter(treeViewCustomGroups.Nodes);
                this._controller.SaveWorkflowsToFilter(workflowTreeList.ListView.VirtualItems);
                this._controller.CheckFilterValidity();
                this.ClearBindings();
                // buttonSave's DialogResult is OK, so the dialog closes with OK unless the handler
                // changes it; a failed database write closes it with No instead.
                if (!this._controller.SaveFilterToDb())
                {
                    this.DialogResult = DialogResult.No;
                }
            }
            catch (Exception ex)
            {
                // Setting None keeps the dialog open after an error so the user can correct the
                // input.
                this.DialogResult = DialogResult.None;
                string caption = PatchResources2.FilterForm_ErrorBoxTitle;
                MessageBox.Show(ex.Message,
                    caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Enter, character code 13, moves focus from the search box to the OS tree.
        /// </summary>
        private void textBoxSearchOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                treeViewOS.Select();
            }
        }

        private void textBoxSearchProduct_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                treeViewProducts.Select();
            }
        }

        /// <summary>
        /// Re-filters the product tree on every text change, including when the box is emptied.
        /// </summary>
        private void textBoxSearchProduct_TextChanged(object sender, EventArgs e)
        {
            treeViewProducts.FilterTreeView(this.textBoxSearchProduct.Text);
        }


        #region WorkflowListView

        /// <summary>
        /// A click within 16 pixels of the item's left edge counts as a click on its checkbox. For
        /// example, with Bounds.Left at 0, a click at x 10 toggles the item and one at x 20 does
        /// not. Only that item's area is repainted.
        /// </summary>
        private void workflowListView_MouseClick(object sender, MouseEventArgs e)
        {
            ListView selectedListView = (ListView)sender;
            ListViewItem item = selectedListView.GetItemAt(e.X, e.Y);

            if (item != null)
            {
                if (e.X < item.Bounds.Left + 16)
                {
                    item.Checked = !item.Checked;
                    selectedListView.Invalidate(item.Bounds);
                }
            }
        }

        /// <summary>
        /// Double clicks change nothing and only repaint the item under the cursor; the list is
        /// also set to IgnoreDoubleClick.
        /// </summary>
        private void workflowListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListView selectedListView = (ListView)sender;
            ListViewItem item = selectedListView.GetItemAt(e.X, e.Y);

            if (item != null)
            {
                selectedListView.Invalidate(item.Bounds);
            }

        }

        /// <summary>
        /// Sets each virtual item checked and then unchecked, so all items start cleared after the
        /// check handling has run for both states. Each item must be a WinConsoleListViewItem, or
        /// the loop's cast throws.
        /// </summary>
        private void DrawCheckboxes()
        {
            foreach (WinConsoleListViewItem item in this.workflowTreeList.ListView.VirtualItems)
            {
                item.Checked = true;
                item.Checked = false;
            }
        }
        #endregion

        /// <summary>
        /// Stops any running controller tasks; the button's DialogResult of Cancel then closes the
        /// dialog.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this._controller.CancelTasks();
        }

        /// <summary>
        /// The title-bar close button stops the controller tasks in the same way as Cancel.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this._controller.CancelTasks();
        }

        /// <summary>
        /// Handles right clicks on a node only. The node is selected so the create handler knows
        /// the parent, and "new group" is enabled only when its int Tag is above 0; a Tag of 0 or
        /// less disables it.
        /// </summary>
        private void treeViewCustomGroups_mouseDownHandler(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = this.treeViewCustomGroups.GetNodeAt(e.X, e.Y);
                if (node != null)
                {
                    treeViewCustomGroups.SelectedNode = node;
                    if ((int)node.Tag > 0)
                    {
                        this.groupContextMenuStrip.Items[0].Enabled = true;
                    }
                    else
                    {
                        this.groupContextMenuStrip.Items[0].Enabled = false;
                    }
                    groupContextMenuStrip.Show(treeViewCustomGroups, new Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Checking the box enables the options and defaults to the undelayed radio; the delay
        /// field itself is enabled only by the delayed radio's handler. Unchecking disables the
        /// options, resets the delay to 0 and clears the controller's delayed flag.
        /// </summary>
        private void CheckBoxPatchTuesday_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxPatchTuesday.Checked)
            {
                this.radioButtonPatchTuesday.Enabled = true;
                this.radioButtonPatchTuesdayDelayed.Enabled = true;
                this.radioButtonPatchTuesday.Checked = true;
                this.label1DelayedPatchTuesday.Enabled = true;
                this.labelNotePatchTuesday.Enabled = true;
                this.labelPatchTuesday.Enabled = true;
            }
            else
            {
                this.radioButtonPatchTuesday.Enabled = false;
                this.radioButtonPatchTuesdayDelayed.Enabled = false;
                this.label1DelayedPatchTuesday.Enabled = false;
                this.labelNotePatchTuesday.Enabled = false;
                this.labelPatchTuesday.Enabled = false;
                this.numericUpDownDelayPatchTuesday.Enabled = false;
                this.numericUpDownDelayPatchTuesday.Value = 0;
                this._controller.DelayedPatchTuesday = false;
            }
        }

        /// <summary>
        /// Selecting the delayed radio enables the day count; leaving it resets the count to 0 and
        /// disables it.
        /// </summary>
        private void RadioButtonPatchTuesdayDelayed_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonPatchTuesdayDelayed.Checked)
            {
                this.numericUpDownDelayPatchTuesday.Enabled = true;
                return;
            }
            else
            {
                this.numericUpDownDelayPatchTuesday.Value = 0;
                this.numericUpDownDelayPatchTuesday.Enabled = false;
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the base form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the tab layout, applies text and layout from the form's resources, caps the delay
        /// at 31 and wires the event handlers used above. It sets Save to OK and Cancel to Cancel
        /// as dialog results.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabName = new System.Windows.Forms.TabPage();
            this.richTextBoxDescription = new System.Windows.Forms.RichTextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDefinitionName = new System.Windows.Forms.TextBox();
            this.labelTitleName = new System.Windows.Forms.Label();
            this.tabOS = new System.Windows.Forms.TabPage();
            this.platformsPlaceholder = new System.Windows.Forms.Label();
            this.treeViewOS = new FiltrableTriStateTreeView();
            this.labelTitleOS = new System.Windows.Forms.Label();
            this.tabProducts = new System.Windows.Forms.TabPage();
            this.productPlaceHolder = new System.Windows.Forms.Label();
            this.treeViewProducts = new FiltrableTriStateTreeView();
            this.labelTitleProducts = new System.Windows.Forms.Label();
            this.panelSearchProducts = new System.Windows.Forms.Panel();
            this.lagelSearchProducts = new System.Windows.Forms.Label();
            this.textBoxSearchProduct = new System.Windows.Forms.TextBox();
            this.tabSeverity = new System.Windows.Forms.TabPage();
            this.treeViewSeverity = new TriStateTreeView();
            this.labelTitleSeverity = new System.Windows.Forms.Label();
            this.tabGroups = new System.Windows.Forms.TabPage();
            this.labelTitlePatchTuesday = new System.Windows.Forms.Label();
            this.labelTitleGroups = new System.Windows.Forms.Label();
            this.treeViewCustomGroups = new TreeViewEx();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelNotePatchTuesday = new System.Windows.Forms.Label();
            this.numericUpDownDelayPatchTuesday = new System.Windows.Forms.NumericUpDown();
            this.label1DelayedPatchTuesday = new System.Windows.Forms.Label();
            this.labelPatchTuesday = new System.Windows.Forms.Label();
            this.checkBoxPatchTuesday = new System.Windows.Forms.CheckBox();
            this.radioButtonPatchTuesday = new System.Windows.Forms.RadioButton();
            this.radioButtonPatchTuesdayDelayed = new System.Windows.Forms.RadioButton();
            this.tabRolloutProjects = new System.Windows.Forms.TabPage();
            this.rolloutProjectsLabel = new System.Windows.Forms.Label();
            this.workflowTreeList = new TreeListControl();
            this.buttonSave = new System.Windows.Forms.Button();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.LoadNote = new System.Windows.Forms.Label();
            this.LoadNoteBold = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabName.SuspendLayout();
            this.tabOS.SuspendLayout();
            this.tabProducts.SuspendLayout();
            this.panelSearchProducts.SuspendLayout();
            this.tabSeverity.SuspendLayout();
            this.tabGroups.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelayPatchTuesday)).BeginInit();
            this.tabRolloutProjects.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)19;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)19;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)19;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabName);
            this.tabControl.Controls.Add(this.tabOS);
            this.tabControl.Controls.Add(this.tabProducts);
            this.tabControl.Controls.Add(this.tabSeverity);
            this.tabControl.Controls.Add(this.tabGroups);
            this.tabControl.Controls.Add(this.tabRolloutProjects);
            this.tabControl.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabName
            // 
            this.tabName.BackColor = System.Drawing.SystemColors.Control;
            this.tabName.Controls.Add(this.richTextBoxDescription);
            this.tabName.Controls.Add(this.labelDescription);
            this.tabName.Controls.Add(this.textBoxDefinitionName);
            this.tabName.Controls.Add(this.labelTitleName);
            this.tabName.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.tabName, "tabName");
            this.tabName.Name = "tabName";
            // 
            // richTextBoxDescription
            // 
            resources.ApplyResources(this.richTextBoxDescription, "richTextBoxDescription");
            this.richTextBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxDescription.Name = "richTextBoxDescription";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // textBoxDefinitionName
            // 
            this.textBoxDefinitionName.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.textBoxDefinitionName.AllowDrop = true;
            resources.ApplyResources(this.textBoxDefinitionName, "textBoxDefinitionName");
            this.textBoxDefinitionName.BackColor = System.Drawing.Color.White;
            this.textBoxDefinitionName.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textBoxDefinitionName.Name = "textBoxDefinitionName";
            // 
            // labelTitleName
            // 
            resources.ApplyResources(this.labelTitleName, "labelTitleName");
            this.labelTitleName.Name = "labelTitleName";
            this.labelTitleName.UseCompatibleTextRendering = true;
            // 
            // tabOS
            // 
            this.tabOS.BackColor = System.Drawing.SystemColors.Control;
            this.tabOS.Controls.Add(this.platformsPlaceholder);
            this.tabOS.Controls.Add(this.treeViewOS);
            this.tabOS.Controls.Add(this.labelTitleOS);
            this.tabOS.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabOS.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.tabOS, "tabOS");
            this.tabOS.Name = "tabOS";
            // 
            // platformsPlaceholder
            // 
            resources.ApplyResources(this.platformsPlaceholder, "platformsPlaceholder");
            this.platformsPlaceholder.BackColor = System.Drawing.SystemColors.Window;
            this.platformsPlaceholder.Name = "platformsPlaceholder";
            // 
            // treeViewOS
            // 
            resources.ApplyResources(this.treeViewOS, "treeViewOS");
            this.treeViewOS.CacheTree = null;
            this.treeViewOS.CheckBoxes = true;
            this.treeViewOS.Name = "treeViewOS";
            // 
            // labelTitleOS
            // 
            resources.ApplyResources(this.labelTitleOS, "labelTitleOS");
            this.labelTitleOS.Name = "labelTitleOS";
            // 
            // tabProducts
            // 
            this.tabProducts.BackColor = System.Drawing.SystemColors.Control;
            this.tabProducts.Controls.Add(this.productPlaceHolder);
            this.tabProducts.Controls.Add(this.treeViewProducts);
            this.tabProducts.Controls.Add(this.labelTitleProducts);
            this.tabProducts.Controls.Add(this.panelSearchProducts);
            this.tabProducts.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabProducts.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.tabProducts, "tabProducts");
            this.tabProducts.Name = "tabProducts";
            // 
            // productPlaceHolder
            // 
            resources.ApplyResources(this.productPlaceHolder, "productPlaceHolder");
            this.productPlaceHolder.BackColor = System.Drawing.SystemColors.Window;
            this.productPlaceHolder.Name = "productPlaceHolder";
            // 
            // treeViewProducts
            // 
            resources.ApplyResources(this.treeViewProducts, "treeViewProducts");
            this.treeViewProducts.CacheTree = null;
            this.treeViewProducts.CheckBoxes = true;
            this.treeViewProducts.Name = "treeViewProducts";
            // 
            // labelTitleProducts
            // 
            resources.ApplyResources(this.labelTitleProducts, "labelTitleProducts");
            this.labelTitleProducts.Name = "labelTitleProducts";
            // 
            // panelSearchProducts
            // 
            this.panelSearchProducts.Controls.Add(this.lagelSearchProducts);
            this.panelSearchProducts.Controls.Add(this.textBoxSearchProduct);
            resources.ApplyResources(this.panelSearchProducts, "panelSearchProducts");
            this.panelSearchProducts.Name = "panelSearchProducts";
            // 
            // lagelSearchProducts
            // 
            resources.ApplyResources(this.lagelSearchProducts, "lagelSearchProducts");
            this.lagelSearchProducts.Name = "lagelSearchProducts";
            // 
            // textBoxSearchProduct
            // 
            resources.ApplyResources(this.textBoxSearchProduct, "textBoxSearchProduct");
            this.textBoxSearchProduct.Name = "textBoxSearchProduct";
            this.textBoxSearchProduct.Tag = "";
            this.textBoxSearchProduct.TextChanged += new System.EventHandler(this.textBoxSearchProduct_TextChanged);
            this.textBoxSearchProduct.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxSearchProduct_KeyPress);
            // 
            // tabSeverity
            // 
            this.tabSeverity.BackColor = System.Drawing.SystemColors.Control;
            this.tabSeverity.Controls.Add(this.treeViewSeverity);
            this.tabSeverity.Controls.Add(this.labelTitleSeverity);
            this.tabSeverity.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabSeverity.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.tabSeverity, "tabSeverity");
            this.tabSeverity.Name = "tabSeverity";
            // 
            // treeViewSeverity
            // 
            resources.ApplyResources(this.treeViewSeverity, "treeViewSeverity");
            this.treeViewSeverity.CheckBoxes = true;
            this.treeViewSeverity.Name = "treeViewSeverity";
            // 
            // labelTitleSeverity
            // 
            resources.ApplyResources(this.labelTitleSeverity, "labelTitleSeverity");
            this.labelTitleSeverity.Name = "labelTitleSeverity";
            // 
            // tabGroups
            // 
            this.tabGroups.BackColor = System.Drawing.SystemColors.Control;
            this.tabGroups.Controls.Add(this.labelTitlePatchTuesday);
            this.tabGroups.Controls.Add(this.labelTitleGroups);
            this.tabGroups.Controls.Add(this.treeViewCustomGroups);
            this.tabGroups.Controls.Add(this.panel1);
            this.tabGroups.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabGroups.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.tabGroups, "tabGroups");
            this.tabGroups.Name = "tabGroups";
            // 
            // labelTitlePatchTuesday
            // 
            resources.ApplyResources(this.labelTitlePatchTuesday, "labelTitlePatchTuesday");
            this.labelTitlePatchTuesday.Name = "labelTitlePatchTuesday";
            // 
            // labelTitleGroups
            // 
            resources.ApplyResources(this.labelTitleGroups, "labelTitleGroups");
            this.labelTitleGroups.Name = "labelTitleGroups";
            // 
            // treeViewCustomGroups
            // 
            resources.ApplyResources(this.treeViewCustomGroups, "treeViewCustomGroups");
            this.treeViewCustomGroups.CheckBoxes = true;
            this.treeViewCustomGroups.Name = "treeViewCustomGroups";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.labelNotePatchTuesday);
            this.panel1.Controls.Add(this.numericUpDownDelayPatchTuesday);
            this.panel1.Controls.Add(this.label1DelayedPatchTuesday);
            this.panel1.Controls.Add(this.labelPatchTuesday);
            this.panel1.Controls.Add(this.checkBoxPatchTuesday);
            this.panel1.Controls.Add(this.radioButtonPatchTuesday);
            this.panel1.Controls.Add(this.radioButtonPatchTuesdayDelayed);
            this.panel1.Name = "panel1";
            // 
            // labelNotePatchTuesday
            // 
            resources.ApplyResources(this.labelNotePatchTuesday, "labelNotePatchTuesday");
            this.labelNotePatchTuesday.Name = "labelNotePatchTuesday";
            // 
            // numericUpDownDelayPatchTuesday
            // 
            resources.ApplyResources(this.numericUpDownDelayPatchTuesday, "numericUpDownDelayPatchTuesday");
            this.numericUpDownDelayPatchTuesday.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.numericUpDownDelayPatchTuesday.Name = "numericUpDownDelayPatchTuesday";
            // 
            // label1DelayedPatchTuesday
            // 
            resources.ApplyResources(this.label1DelayedPatchTuesday, "label1DelayedPatchTuesday");
            this.label1DelayedPatchTuesday.Name = "label1DelayedPatchTuesday";
            // 
            // labelPatchTuesday
            // 
            resources.ApplyResources(this.labelPatchTuesday, "labelPatchTuesday");
            this.labelPatchTuesday.Name = "labelPatchTuesday";
            // 
            // checkBoxPatchTuesday
            // 
            resources.ApplyResources(this.checkBoxPatchTuesday, "checkBoxPatchTuesday");
            this.checkBoxPatchTuesday.Name = "checkBoxPatchTuesday";
            this.checkBoxPatchTuesday.UseVisualStyleBackColor = true;
            this.checkBoxPatchTuesday.CheckedChanged += new System.EventHandler(this.CheckBoxPatchTuesday_CheckedChanged);
            // 
            // radioButtonPatchTuesday
            // 
            resources.ApplyResources(this.radioButtonPatchTuesday, "radioButtonPatchTuesday");
            this.radioButtonPatchTuesday.Name = "radioButtonPatchTuesday";
            this.radioButtonPatchTuesday.TabStop = true;
            this.radioButtonPatchTuesday.UseVisualStyleBackColor = true;
            // 
            // radioButtonPatchTuesdayDelayed
            // 
            resources.ApplyResources(this.radioButtonPatchTuesdayDelayed, "radioButtonPatchTuesdayDelayed");
            this.radioButtonPatchTuesdayDelayed.Name = "radioButtonPatchTuesdayDelayed";
            this.radioButtonPatchTuesdayDelayed.TabStop = true;
            this.radioButtonPatchTuesdayDelayed.UseVisualStyleBackColor = true;
            this.radioButtonPatchTuesdayDelayed.CheckedChanged += new System.EventHandler(this.RadioButtonPatchTuesdayDelayed_CheckedChanged);
            // 
            // tabRolloutProjects
            // 
            this.tabRolloutProjects.BackColor = System.Drawing.SystemColors.Control;
            this.tabRolloutProjects.Controls.Add(this.rolloutProjectsLabel);
            this.tabRolloutProjects.Controls.Add(this.workflowTreeList);
            this.tabRolloutProjects.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabRolloutProjects.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.tabRolloutProjects, "tabRolloutProjects");
            this.tabRolloutProjects.Name = "tabRolloutProjects";
            // 
            // rolloutProjectsLabel
            // 
            resources.ApplyResources(this.rolloutProjectsLabel, "rolloutProjectsLabel");
            this.rolloutProjectsLabel.Name = "rolloutProjectsLabel";
            // 
            // workflowTreeList
            // 
            resources.ApplyResources(this.workflowTreeList, "workflowTreeList");
            this.workflowTreeList.CanKeyboardPaste = true;
            this.workflowTreeList.FixedToolBarButtons = new string[0];
            this.workflowTreeList.Name = "workflowTreeList";
            this.workflowTreeList.ToolBar = null;
            this.workflowTreeList.ToolStrip = null;
            this.workflowTreeList.ViewImageList = null;
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSave.ForeColor = System.Drawing.SystemColors.WindowText;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.tabControl, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.LoadNote, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.LoadNoteBold, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // LoadNote
            // 
            resources.ApplyResources(this.LoadNote, "LoadNote");
            this.LoadNote.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LoadNote.Name = "LoadNote";
            // 
            // LoadNoteBold
            // 
            resources.ApplyResources(this.LoadNoteBold, "LoadNoteBold");
            this.LoadNoteBold.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.LoadNoteBold.Name = "LoadNoteBold";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonSave, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FilterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "FilterForm";
            this.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)19;
            this.Load += new System.EventHandler(this.FilterForm_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel, 0);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.tabControl.ResumeLayout(false);
            this.tabName.ResumeLayout(false);
            this.tabName.PerformLayout();
            this.tabOS.ResumeLayout(false);
            this.tabOS.PerformLayout();
            this.tabProducts.ResumeLayout(false);
            this.tabProducts.PerformLayout();
            this.panelSearchProducts.ResumeLayout(false);
            this.panelSearchProducts.PerformLayout();
            this.tabSeverity.ResumeLayout(false);
            this.tabSeverity.PerformLayout();
            this.tabGroups.ResumeLayout(false);
            this.tabGroups.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelayPatchTuesday)).EndInit();
            this.tabRolloutProjects.ResumeLayout(false);
            this.tabRolloutProjects.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
