/*
 * A settings panel that edits the device-control part of the agent behavior held by its panel
 * manager. OnLoad casts PanelManager to DeviceControlSettingsPanelManager, then LoadSettings
 * copies the device and interface tables, wireless flags, notification options and advanced
 * exceptions into two grids, checkboxes, a text box and a list view. Grid and checkbox edits stay
 * in the controls until SaveSettings writes them back into pm.agentBehavior. Each grid row's Tag
 * keeps its index in the source table, so sorting the rows never breaks the mapping. Exception
 * add, import and delete update both the list view and _exceptionNodes, which SaveSettings turns
 * back into AdvancedExceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.Validation;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
    public class OtherDevicesPanel : PanelObject
    {
        private GroupBox groupBoxNotification;
        private TextBox textBoxMessage;
        private CheckBox checkBoxDisplayMessage;
        private CheckBox checkBoxBlockWirelessWhenWired;
        private CheckBox checkBoxBlockWireless;
        private DataGridView dataGridViewDevices;
        private TabControl tabControlDevices;
        private TabPage tabPageDevices;
        private TabPage tabPageInterfaces;
        private DataGridView dataGridViewInterfaces;
        private DataGridViewTextBoxColumn columnDevice;
        private DataGridViewComboBoxColumn columnDeviceAccess;
        private DataGridViewTextBoxColumn columnInterface;
        private DataGridViewComboBoxColumn columnInterfaceAccess;
        private Label labelAccessOptions;
        private Label labelWirelessOptions;
        private TabPage tabPageExceptions;
        private Label label1;
        private WinConsoleListView exceptionsList;
        private Button buttonDelete;
        private Button buttonEdit;
        private Button buttonAdd;
        /// <summary>
        /// Assigned only in OnLoad; LoadSettings, SaveSettings and the exception handlers all
        /// dereference it, so OnLoad must run first.
        /// </summary>
        private DeviceControlSettingsPanelManager pm;

        private Button buttonImport;

        /// <summary>
        /// Working list of exception nodes bound to exceptionsList; add and delete change the list
        /// view and this list separately, so each must be updated to keep display and saved data in
        /// step.
        /// </summary>
        private ArrayList _exceptionNodes;

        public OtherDevicesPanel()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the three tabs and the notification group and wires the handlers below; most
        /// text, sizes and positions come from the resource file. Both grids forbid adding and
        /// deleting rows, so their rows stay exactly those LoadSettings creates.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OtherDevicesPanel));
            this.tabControlDevices = new System.Windows.Forms.TabControl();
            this.tabPageDevices = new System.Windows.Forms.TabPage();
            this.labelAccessOptions = new System.Windows.Forms.Label();
            this.dataGridViewDevices = new System.Windows.Forms.DataGridView();
            this.columnDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDeviceAccess = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.tabPageInterfaces = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.labelWirelessOptions = new System.Windows.Forms.Label();
            this.dataGridViewInterfaces = new System.Windows.Forms.DataGridView();
            this.columnInterface = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnInterfaceAccess = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.checkBoxBlockWirelessWhenWired = new System.Windows.Forms.CheckBox();
            this.checkBoxBlockWireless = new System.Windows.Forms.CheckBox();
            this.tabPageExceptions = new System.Windows.Forms.TabPage();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.exceptionsList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.groupBoxNotification = new System.Windows.Forms.GroupBox();
            this.checkBoxDisplayMessage = new System.Windows.Forms.CheckBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.tabControlDevices.SuspendLayout();
            this.tabPageDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDevices)).BeginInit();
            this.tabPageInterfaces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInterfaces)).BeginInit();
            this.tabPageExceptions.SuspendLayout();
            this.groupBoxNotification.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlDevices
            // 
            this.tabControlDevices.Controls.Add(this.tabPageDevices);
            this.tabControlDevices.Controls.Add(this.tabPageInterfaces);
            this.tabControlDevices.Controls.Add(this.tabPageExceptions);
            resources.ApplyResources(this.tabControlDevices, "tabControlDevices");
            this.tabControlDevices.Name = "tabControlDevices";
            this.tabControlDevices.SelectedIndex = 0;
            // 
            // tabPageDevices
            // 
            this.tabPageDevices.Controls.Add(this.labelAccessOptions);
            this.tabPageDevices.Controls.Add(this.dataGridViewDevices);
            resources.ApplyResources(this.tabPageDevices, "tabPageDevices");
            this.tabPageDevices.Name = "tabPageDevices";
            this.tabPageDevices.UseVisualStyleBackColor = true;
            // 
            // labelAccessOptions
            // 
            resources.ApplyResources(this.labelAccessOptions, "labelAccessOptions");
            this.labelAccessOptions.Name = "labelAccessOptions";
            // 
            // dataGridViewDevices
            // 
            this.dataGridViewDevices.AllowUserToAddRows = false;
            this.dataGridViewDevices.AllowUserToDeleteRows = false;
            this.dataGridViewDevices.AllowUserToResizeRows = false;
            this.dataGridViewDevices.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewDevices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewDevices.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnDevice,
            this.columnDeviceAccess});
            resources.ApplyResources(this.dataGridViewDevices, "dataGridViewDevices");
            this.dataGridViewDevices.MultiSelect = false;
            this.dataGridViewDevices.Name = "dataGridViewDevices";
            this.dataGridViewDevices.RowHeadersVisible = false;
            this.dataGridViewDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewDevices.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDevices_CellEnter);
            // 
            // columnDevice
            // 
            resources.ApplyResources(this.columnDevice, "columnDevice");
            this.columnDevice.Name = "columnDevice";
            this.columnDevice.ReadOnly = true;
            // 
            // columnDeviceAccess
            // 
            this.columnDeviceAccess.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.columnDeviceAccess, "columnDeviceAccess");
            this.columnDeviceAccess.Name = "columnDeviceAccess";
            // 
            // tabPageInterfaces
            // 
            this.tabPageInterfaces.Controls.Add(this.label1);
            this.tabPageInterfaces.Controls.Add(this.labelWirelessOptions);
            this.tabPageInterfaces.Controls.Add(this.dataGridViewInterfaces);
            this.tabPageInterfaces.Controls.Add(this.checkBoxBlockWirelessWhenWired);
            this.tabPageInterfaces.Controls.Add(this.checkBoxBlockWireless);
            resources.ApplyResources(this.tabPageInterfaces, "tabPageInterfaces");
            this.tabPageInterfaces.Name = "tabPageInterfaces";
            this.tabPageInterfaces.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelWirelessOptions
            // 
            resources.ApplyResources(this.labelWirelessOptions, "labelWirelessOptions");
            this.labelWirelessOptions.Name = "labelWirelessOptions";
            // 
            // dataGridViewInterfaces
            // 
            this.dataGridViewInterfaces.AllowUserToAddRows = false;
            this.dataGridViewInterfaces.AllowUserToDeleteRows = false;
            this.dataGridViewInterfaces.AllowUserToResizeRows = false;
            this.dataGridViewInterfaces.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewInterfaces.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewInterfaces.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewInterfaces.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewInterfaces.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnInterface,
            this.columnInterfaceAccess});
            resources.ApplyResources(this.dataGridViewInterfaces, "dataGridViewInterfaces");
            this.dataGridViewInterfaces.MultiSelect = false;
            this.dataGridViewInterfaces.Name = "dataGridViewInterfaces";
            this.dataGridViewInterfaces.RowHeadersVisible = false;
            this.dataGridViewInterfaces.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewInterfaces.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewInterfaces_CellEnter);
            // 
            // columnInterface
            // 
            resources.ApplyResources(this.columnInterface, "columnInterface");
            this.columnInterface.Name = "columnInterface";
            this.columnInterface.ReadOnly = true;
            // 
            // columnInterfaceAccess
            // 
            this.columnInterfaceAccess.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.columnInterfaceAccess, "columnInterfaceAccess");
            this.columnInterfaceAccess.Name = "columnInterfaceAccess";
            // 
            // checkBoxBlockWirelessWhenWired
            // 
            resources.ApplyResources(this.checkBoxBlockWirelessWhenWired, "checkBoxBlockWirelessWhenWired");
            this.checkBoxBlockWirelessWhenWired.Name = "checkBoxBlockWirelessWhenWired";
            this.checkBoxBlockWirelessWhenWired.UseVisualStyleBackColor = true;
            // 
            // checkBoxBlockWireless
            // 
            resources.ApplyResources(this.checkBoxBlockWireless, "checkBoxBlockWireless");
            this.checkBoxBlockWireless.Name = "checkBoxBlockWireless";
            this.checkBoxBlockWireless.UseVisualStyleBackColor = true;
            this.checkBoxBlockWireless.CheckedChanged += new System.EventHandler(this.checkBoxBlockWirelessLAN_CheckedChanged);
            // 
            // tabPageExceptions
            // 
            this.tabPageExceptions.Controls.Add(this.buttonImport);
            this.tabPageExceptions.Controls.Add(this.buttonDelete);
            this.tabPageExceptions.Controls.Add(this.exceptionsList);
            this.tabPageExceptions.Controls.Add(this.buttonAdd);
            this.tabPageExceptions.Controls.Add(this.buttonEdit);
            resources.ApplyResources(this.tabPageExceptions, "tabPageExceptions");
            this.tabPageExceptions.Name = "tabPageExceptions";
            this.tabPageExceptions.UseVisualStyleBackColor = true;
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // exceptionsList
            // 
            this.exceptionsList.AcceptsKeyboardInput = true;
            this.exceptionsList.AllowDrop = true;
            this.exceptionsList.CanDiscover = false;
            this.exceptionsList.CanKeyboardPaste = true;
            this.exceptionsList.ColumnSorting = true;
            this.exceptionsList.DataMember = null;
            this.exceptionsList.DataSource = null;
            this.exceptionsList.DoSearch = false;
            this.exceptionsList.FullRowSelect = true;
            this.exceptionsList.HeaderImageList = null;
            this.exceptionsList.HideContextMenu = false;
            this.exceptionsList.HideSelection = false;
            this.exceptionsList.IsAgentList = false;
            this.exceptionsList.LabelEdit = true;
            resources.ApplyResources(this.exceptionsList, "exceptionsList");
            this.exceptionsList.Name = "exceptionsList";
            this.exceptionsList.SearchColumn = 0;
            this.exceptionsList.SearchCriteria = null;
            this.exceptionsList.ShowAllOnEmptySearch = true;
            this.exceptionsList.ShowAllOnEmptySearchEnabled = true;
            this.exceptionsList.SortAscending = true;
            this.exceptionsList.SortColumn = 0;
            this.exceptionsList.SortColumnColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.exceptionsList.TreeView = null;
            this.exceptionsList.UseCompatibleStateImageBehavior = false;
            this.exceptionsList.View = System.Windows.Forms.View.Details;
            this.exceptionsList.SelectedIndexChanged += new System.EventHandler(this.exceptionsList_SelectedIndexChanged);
            this.exceptionsList.DoubleClick += new System.EventHandler(this.exceptionsList_DoubleClick);
            this.exceptionsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.exceptionsList_KeyDown);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // groupBoxNotification
            // 
            this.groupBoxNotification.Controls.Add(this.checkBoxDisplayMessage);
            this.groupBoxNotification.Controls.Add(this.textBoxMessage);
            resources.ApplyResources(this.groupBoxNotification, "groupBoxNotification");
            this.groupBoxNotification.Name = "groupBoxNotification";
            this.groupBoxNotification.TabStop = false;
            // 
            // checkBoxDisplayMessage
            // 
            resources.ApplyResources(this.checkBoxDisplayMessage, "checkBoxDisplayMessage");
            this.checkBoxDisplayMessage.Name = "checkBoxDisplayMessage";
            this.checkBoxDisplayMessage.UseVisualStyleBackColor = true;
            this.checkBoxDisplayMessage.CheckedChanged += new System.EventHandler(this.cbNotifyUser_CheckedChanged);
            // 
            // textBoxMessage
            // 
            resources.ApplyResources(this.textBoxMessage, "textBoxMessage");
            this.textBoxMessage.Name = "textBoxMessage";
            // 
            // OtherDevicesPanel
            // 
            this.Controls.Add(this.groupBoxNotification);
            this.Controls.Add(this.tabControlDevices);
            this.Name = "OtherDevicesPanel";
            resources.ApplyResources(this, "$this");
            this.tabControlDevices.ResumeLayout(false);
            this.tabPageDevices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDevices)).EndInit();
            this.tabPageInterfaces.ResumeLayout(false);
            this.tabPageInterfaces.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInterfaces)).EndInit();
            this.tabPageExceptions.ResumeLayout(false);
            this.groupBoxNotification.ResumeLayout(false);
            this.groupBoxNotification.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("DeviceControlPanels.Devices");
            }
        }

        /// <summary>
        /// Binds pm before LoadSettings needs it; always reports success.
        /// </summary>
        public override bool OnLoad()
        {
            pm = (DeviceControlSettingsPanelManager)PanelManager;
            LoadSettings();
            return true;
        }

        public void LoadSettings()
        {
            // Defines the DeviceExceptionNode columns on the list view before the nodes are bound
            // below.
            DeviceExceptionNode.AddColumns(exceptionsList.Columns, false);
            _exceptionNodes = new ArrayList();
            foreach (DeviceException ex in pm.agentBehavior.AdvancedExceptions)
            {
                _exceptionNodes.Add(new DeviceExceptionNode(ex));
            }
            exceptionsList.DataSource = _exceptionNodes;
            exceptionsList.SelectFirstListItem();

            // Each device cell's value is the integer choice computed below, matched against an
            // option's Value; UpdateDeviceTable unboxes it back to int.
            columnDeviceAccess.DataSource = AccessOption.GetDeviceAccessOptions();
            columnDeviceAccess.DisplayMember = "Name";
            columnDeviceAccess.ValueMember = "Value";

            for (int i = 0; i < pm.agentBehavior.DeviceTable.Count; i++)
            {
                DeviceEntry entry = pm.agentBehavior.DeviceTable[i];
                // Unknown, Tape and Portable entries get no row, so UpdateDeviceTable never
                // changes them.
                if (entry.Type != DeviceEntry.DeviceType.Unknown && entry.Type != DeviceEntry.DeviceType.Tape && entry.Type != DeviceEntry.DeviceType.Portable)
                {
                    // 0 means neither flag, 1 blocked, 2 always allow; Blocked wins when both are
                    // set, e.g. Blocked=true and AlwaysAllow=true gives 1, and saving then writes
                    // AlwaysAllow=false.
                    int choice = 0;
                    if (entry.Blocked)
                        choice = 1;
                    else if (entry.AlwaysAllow)
                        choice = 2;

                    int index = dataGridViewDevices.Rows.Add(new object[] 
					{
						PatchResources.GetString("DeviceControl.Device." + entry.Type.ToString()),
						choice
					});
                    // The Tag holds the DeviceTable index because the Sort below reorders rows;
                    // UpdateDeviceTable reads it back with an int cast.
                    dataGridViewDevices.Rows[index].Tag = i;
                }
            }

            // Rows are ordered by their localized names, not by table order.
            dataGridViewDevices.Sort(columnDevice, ListSortDirection.Ascending);

            columnInterfaceAccess.DataSource = AccessOption.GetInterfaceAccessOptions();
            columnInterfaceAccess.DisplayMember = "Name";
            columnInterfaceAccess.ValueMember = "Value";

            for (int i = 0; i < pm.agentBehavior.InterfaceTable.Count; i++)
            {
                InterfaceEntry entry = pm.agentBehavior.InterfaceTable[i];
                int choice = 0;
                if (entry.Blocked) choice = 1; // interfaces can only be blocked or allowed

                int index = dataGridViewInterfaces.Rows.Add(new object[] 
				{
					PatchResources.GetString("DeviceControl.Interface." + entry.Type.ToString()),
					choice
				});
                // Same Tag mapping as the device grid, read back by UpdateInterfaceTable.
                dataGridViewInterfaces.Rows[index].Tag = i;
            }

            dataGridViewInterfaces.Sort(columnInterface, ListSortDirection.Ascending);

            // The block box is ticked when either flag is set, since the when-wired option only
            // applies under blocking; e.g. BlockWireless=false and BlockWirelessWhenWired=true
            // ticks both boxes.
            checkBoxBlockWireless.Checked = pm.agentBehavior.BlockWireless || pm.agentBehavior.BlockWirelessWhenWired;
            checkBoxBlockWirelessWhenWired.Checked = pm.agentBehavior.BlockWirelessWhenWired;

            checkBoxDisplayMessage.Checked = pm.agentBehavior.DeviceNotify;
            textBoxMessage.Text = pm.agentBehavior.DeviceMessage;
        }

        /// <summary>
        /// No checks are made; this always returns true.
        /// </summary>
        public bool ValidateInput()
        {
            return true;
        }

        /// <summary>
        /// Grid values go back into the tables first, then AdvancedExceptions is replaced by a new
        /// list holding the nodes' exceptions in _exceptionNodes order.
        /// </summary>
        public void SaveSettings()
        {
            // Update the device table
            UpdateDeviceTable();

            // Update the interface table
            UpdateInterfaceTable();

            // save advanced exceptions
            pm.agentBehavior.AdvancedExceptions = new List<DeviceException>();
            foreach (DeviceExceptionNode exNode in _exceptionNodes)
            {
                pm.agentBehavior.AdvancedExceptions.Add(exNode.Exception);
            }

            // Save Wireless Interface options
            pm.agentBehavior.BlockWireless = (checkBoxBlockWireless.Checked && !checkBoxBlockWirelessWhenWired.Checked);
            // With the line above, two checkboxes encode three states: block unticked gives both
            // flags false, block alone gives BlockWireless, both ticked give
            // BlockWirelessWhenWired only, so the two flags are never both true after saving.
            pm.agentBehavior.BlockWirelessWhenWired = (checkBoxBlockWireless.Checked && checkBoxBlockWirelessWhenWired.Checked);

            pm.agentBehavior.DeviceNotify = checkBoxDisplayMessage.Checked;
            pm.agentBehavior.DeviceMessage = textBoxMessage.Text;
        }

        public override HelpIDs HelpID
        {

            get
            {

                return HelpIDs.ConfigureAgentDeviceControlDevices;

            }

        }

        /// <summary>
        /// The message is editable only while display message is ticked.
        /// </summary>
        private void cbNotifyUser_CheckedChanged(object sender, EventArgs e)
        {
            textBoxMessage.Enabled = checkBoxDisplayMessage.Checked;
        }

        //open the exceptions window.
        private void buttonExceptions_Click(object sender, EventArgs e)
        {
            ExceptionsForm exForm = ExceptionsForm.GetNewDeviceExceptionsForm(pm.agentBehavior.AdvancedExceptions);

            DialogResult result = exForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                pm.agentBehavior.AdvancedExceptions = exForm.GetExceptions();
            }
        }

        /// <summary>
        /// Unticking the block box also clears and disables the when-wired box, so SaveSettings
        /// cannot write BlockWirelessWhenWired without blocking.
        /// </summary>
        private void checkBoxBlockWirelessLAN_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxBlockWireless.Checked)
            {
                checkBoxBlockWirelessWhenWired.Enabled = true;
            }
            else
            {
                checkBoxBlockWirelessWhenWired.Enabled = false;
                checkBoxBlockWirelessWhenWired.Checked = false;
            }
        }

        /// <summary>
        /// Rows map back by Tag: value 1 sets Blocked only, 2 sets AlwaysAllow only, any other
        /// value clears both. Cell values must be boxed ints or the casts throw.
        /// </summary>
        private void UpdateDeviceTable()
        {
            for (int i = 0; i < dataGridViewDevices.Rows.Count; i++)
            {
                int tableIndex = (int)dataGridViewDevices.Rows[i].Tag;

                if ((int)dataGridViewDevices[1, i].Value == 1)
                {
                    pm.agentBehavior.DeviceTable[tableIndex].Blocked = true;
                    pm.agentBehavior.DeviceTable[tableIndex].AlwaysAllow = false;
                }
                else if ((int)dataGridViewDevices[1, i].Value == 2)
                {
                    pm.agentBehavior.DeviceTable[tableIndex].AlwaysAllow = true;
                    pm.agentBehavior.DeviceTable[tableIndex].Blocked = false;
                }
                else
                {
                    pm.agentBehavior.DeviceTable[tableIndex].AlwaysAllow = false;
                    pm.agentBehavior.DeviceTable[tableIndex].Blocked = false;
                }
            }
        }

        /// <summary>
        /// Value 1 blocks the interface; any other value allows it.
        /// </summary>
        public void UpdateInterfaceTable()
        {
            for (int i = 0; i < dataGridViewInterfaces.Rows.Count; i++)
            {
                int tableIndex = (int)dataGridViewInterfaces.Rows[i].Tag;

                if ((int)dataGridViewInterfaces[1, i].Value == 1)
                    pm.agentBehavior.InterfaceTable[tableIndex].Blocked = true; // interfaces can only be blocked or allowed
                else
                    pm.agentBehavior.InterfaceTable[tableIndex].Blocked = false;
            }
        }

        /// <summary>
        /// Double-click reuses the edit path, including its single-selection warning.
        /// </summary>
        private void exceptionsList_DoubleClick(object sender, System.EventArgs e)
        {
            buttonEdit_Click(sender, e);
        }

        /// <summary>
        /// Edit and delete are enabled whenever the list has any items, whether or not one is
        /// selected.
        /// </summary>
        private void exceptionsList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (exceptionsList.Items.Count > 0)
            {
                buttonEdit.Enabled = true;
                buttonDelete.Enabled = true;
            }
            else
            {
                buttonEdit.Enabled = false;
                buttonDelete.Enabled = false;
            }
        }

        private void exceptionsList_KeyDown(object sender, KeyEventArgs e)
        {
            // Insert is sent to the add handler, which creates a new exception.
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                buttonAdd_Click(null, null);
            }

            // Delete is routed to the delete handler, which asks for confirmation; marking it
            // handled keeps the list view from acting on the key itself.
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                buttonDelete_Click(null, null);
            }
        }

        /// <summary>
        /// The form receives the node itself; callers treat OK as meaning the node now holds the
        /// user's values.
        /// </summary>
        private DialogResult ShowDeviceException(DeviceExceptionNode exception)
        {
            DeviceExceptionForm deviceExceptionForm = new DeviceExceptionForm(exception);
            return deviceExceptionForm.ShowDialog();
        }

        /// <summary>
        /// The picker fills the list it is given; callers read that list after the dialog closes.
        /// </summary>
        private DialogResult ShowDevicePicker(List<DeviceExceptionNode> exceptionList)
        {
            DevicePickerForm devicePickerForm = new DevicePickerForm(exceptionList);
            return devicePickerForm.ShowDialog();
        }

        /// <summary>
        /// Every node whose Parameter and Value both equal the new one's is removed, then the new
        /// node is appended at the end, so a pair appears at most once. Matches are collected first
        /// because removing from _exceptionNodes while enumerating it would throw.
        /// </summary>
        private void AddOrReplaceDuplicateExceptionNode(DeviceExceptionNode exception)
        {
            List<DeviceExceptionNode> exceptionsToRemove = new List<DeviceExceptionNode>();
            foreach (DeviceExceptionNode ex in _exceptionNodes)
            {
                if (ex.Parameter == exception.Parameter && ex.Value == exception.Value)
                {
                    exceptionsToRemove.Add(ex);
                }
            }
            foreach (DeviceExceptionNode ex in exceptionsToRemove)
            {
                _exceptionNodes.Remove(ex);
            }

            _exceptionNodes.Add(exception);
        }

        /// <summary>
        /// Same replacement as above, applied to list view items matched through their TreeNode,
        /// then the new node is added as an item.
        /// </summary>
        private void AddOrReplaceDuplicateInListView(DeviceExceptionNode exception)
        {
            List<WinConsoleListViewItem> itemsToRemove = new List<WinConsoleListViewItem>();
            foreach (WinConsoleListViewItem item in exceptionsList.Items)
            {
                DeviceExceptionNode ex = item.TreeNode as DeviceExceptionNode;
                if (ex.Parameter == exception.Parameter && ex.Value == exception.Value)
                {
                    itemsToRemove.Add(item);
                }
            }
            foreach (WinConsoleListViewItem item in itemsToRemove)
            {
                exceptionsList.Items.Remove(item);
            }

            exceptionsList.AddItem(exception, false);
        }

        /// <summary>
        /// The list view is updated before the backing list; both steps are needed so display and
        /// saved exceptions agree.
        /// </summary>
        private void AddOrReplaceDuplicate(DeviceExceptionNode exception)
        {
            AddOrReplaceDuplicateInListView(exception);
            AddOrReplaceDuplicateExceptionNode(exception);
        }

        /// <summary>
        /// Nodes are added only on OK, in picker order; a later node with the same Parameter and
        /// Value replaces an earlier one, including one imported in the same batch.
        /// </summary>
        private void buttonImport_Click(object sender, System.EventArgs e)
        {
            List<DeviceExceptionNode> exceptionList = new List<DeviceExceptionNode>();
            DialogResult result = ShowDevicePicker(exceptionList);
            List<DeviceExceptionNode> safeCopy = new List<DeviceExceptionNode>(exceptionList.ToArray());
            if (result == DialogResult.OK)
            {
                foreach (DeviceExceptionNode ex in exceptionList)
                {
                    AddOrReplaceDuplicate(ex);
                }

                // Called directly to refresh the edit and delete buttons after the new items.
                exceptionsList_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// A blank node is filled by the dialog and kept only on OK; on cancel it is discarded.
        /// </summary>
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            DeviceExceptionNode exNode = new DeviceExceptionNode();
            if (ShowDeviceException(exNode) == DialogResult.OK)
            {
                AddOrReplaceDuplicate(exNode);
                exceptionsList_SelectedIndexChanged(null, null);
            }

        }

        /// <summary>
        /// Exactly one selection is required; otherwise a warning is shown. On OK, UpdateItem
        /// redraws that node's row.
        /// </summary>
        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            if (exceptionsList.SelectedItems.Count == 1)
            {
                DeviceExceptionNode exNode = ((WinConsoleListViewItem)exceptionsList.SelectedItems[0]).TreeNode as DeviceExceptionNode;
                DialogResult result = ShowDeviceException(exNode);
                if (result == DialogResult.OK)
                {
                    exceptionsList.UpdateItem(exNode);
                }
            }
            else
            {
                StyledForm.StyledMessageBox.Show(PatchResources.GetString("Hips.OneSelectionOnly"), PatchResources.GetString("BehaviorTypeEnum.DeviceControl"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Nothing is removed unless the user answers Yes; each selected node is then taken out of
        /// both the list view and _exceptionNodes.
        /// </summary>
        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            if (exceptionsList.SelectedItems.Count > 0)
            {
                if (DialogResult.No == StyledForm.StyledMessageBox.Show(PatchResources.GetString("DeviceControl.DeleteExceptions"), PatchResources.GetString("BehaviorTypeEnum.DeviceControl"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1))
                    return;

                foreach (WinConsoleListViewItem item in exceptionsList.SelectedItems)
                {
                    DeviceExceptionNode exNode = item.TreeNode as DeviceExceptionNode;
                    exceptionsList.RemoveItem(exNode);
                    _exceptionNodes.Remove(exNode);
                }
            }
        }

        /// <summary>
        /// Editing starts as soon as a cell is entered, and entering the access column (index 1)
        /// opens its drop-down at once, so one click shows the choices.
        /// </summary>
        private void dataGridViewDevices_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            dataGridViewDevices.BeginEdit(false);
            if (e.ColumnIndex == 1 && dataGridViewDevices.EditingControl != null && dataGridViewDevices.EditingControl as ComboBox != null)
            {
                ComboBox cell = dataGridViewDevices.EditingControl as ComboBox;
                cell.DroppedDown = true;
            }
        }

        /// <summary>
        /// Same immediate-edit behaviour as the device grid, for the interface access column.
        /// </summary>
        private void dataGridViewInterfaces_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            dataGridViewInterfaces.BeginEdit(false);
            if (e.ColumnIndex == 1 && dataGridViewInterfaces.EditingControl != null && dataGridViewInterfaces.EditingControl as ComboBox != null)
            {
                ComboBox cell = dataGridViewInterfaces.EditingControl as ComboBox;
                cell.DroppedDown = true;
            }
        }


    }
}
