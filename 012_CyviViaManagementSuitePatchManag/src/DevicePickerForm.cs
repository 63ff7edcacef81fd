/*
 * Dialog that lists recorded device-control actions in a sortable grid and turns the rows the user
 * ticks into deny exceptions. A search picks one of five search classes by the chosen column and
 * caps the result at 500 rows. It then refills the BindingList deviceList with DevicePickerRow
 * objects. A search runs on load, from the search bar, and whenever the Only USB box changes.
 * Every reload rebuilds the grid's columns, including a fresh check-box header cell, and binds a
 * sorted list built from deviceList. On OK, each ticked row becomes a DeviceExceptionNode added to
 * _exceptionList, which the list constructor shares with the caller.
 */
namespace CyviVia.ManagementSuite.PatchManagement
{
    using CyviVia.ManagementSuite.PatchBiz;
    using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
    using CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings;
    using CyviVia.ManagementSuite.StyledForm;
    using CyviVia.ManagementSuite.WinConsole;
    using CyviVia.ManagementSuite.WinConsole.Users;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class DevicePickerForm : StyledForm
    {
        /// <summary>
        /// Row model bound to the grid: each column reads the property named by its
        /// DataPropertyName, and Blocked backs the column-0 check box that
        /// AddSelectedToExceptionList reads back through the cell.
        /// </summary>
        public class DevicePickerRow
        {
            #region Display Property on Winform

            /// <summary>
            /// Written by the check-box column binding and by the header's select-all; starts false
            /// for every row built from a search.
            /// </summary>
            public bool Blocked { get; set; }

            /// <summary>
            /// Becomes the exception's Name; no grid column shows it.
            /// </summary>
            public string Name { get; set; }

            public string Access { get; set; }

            public string ComputerName { get; set; }

            public string FriendName { get; set; }

            public string HardwareID { get; set; }

            public string DeviceClass { get; set; }

            public string Enumerator { get; set; }

            public string DeviceID { get; set; }

            public string VendorID { get; set; }

            public string InstancePath { get; set; }

            public string VolumeSerial { get; set; }

            public DateTime ActionDate { get; set; }

            public string UserName { get; set; }

            public string ConfigGUID { get; set; }

            public string LocationID { get; set; }

            public string Address { get; set; }

            #endregion

            public DevicePickerRow()
            {
            }

            /// <summary>
            /// Copies the action's fields one to one, except Description, which becomes FriendName,
            /// and VendorID, which goes through GetVendor.
            /// </summary>
            public DevicePickerRow(DeviceControlActionWithFilter actionItem)
                : this()
            {
                this.Blocked = false;
                this.ComputerName = actionItem.ComputerName;
                this.FriendName = actionItem.Description;
                this.HardwareID = actionItem.HardwareID;
                this.DeviceClass = actionItem.DeviceClass;
                this.Enumerator = actionItem.Enumerator;
                this.DeviceID = actionItem.DeviceID;
                this.VendorID = GetVendor(actionItem.VendorID);
                this.InstancePath = actionItem.InstancePath;
                this.VolumeSerial = actionItem.VolumeSerial;
                this.ActionDate = actionItem.ActionDate;
                this.UserName = actionItem.UserName;
                this.ConfigGUID = actionItem.ConfigGUID;
                this.Address = actionItem.Address;
                // Uses the local time at which the row is built, formatted by the current culture,
                // not ActionDate; for example a computer PC1 and user user1 give "PC1-user1-"
                // followed by that time.
                this.Name = string.Format("{0}-{1}-{2}", this.ComputerName, this.UserName, DateTime.Now.ToString());
            }

            /// <summary>
            /// Maps a vendor ID through VendorDict: null or empty gives an empty string, a known ID
            /// gives the entry's text, and an unknown ID is returned unchanged.
            /// </summary>
            private string GetVendor(string vendorId)
            {
                if (string.IsNullOrEmpty(vendorId))
                {
                    return string.Empty;
                }

                if (VendorDict.ContainsKey(vendorId))
                {
                    return VendorDict[vendorId].ToString();
                }
                else
                {
                    return vendorId;
                }
            }
        }

        /// <summary>
        /// Folder of the picker images under the launch folder; the images below are loaded once,
        /// when the class is first used, so a missing file makes that type initialisation fail.
        /// </summary>
        private static string _pngPath = Global.LaunchFolder + "/resources/patch/bmps/";

        private static Image _imageUncheck = Image.FromFile(_pngPath + "devicePickerUncheck.png");

        private static Image _imageAllow = Image.FromFile(_pngPath + "devicePickerAllow.png");

        private static Image _imageBlock = Image.FromFile(_pngPath + "devicePickerBlock.png");

        private static Image _imageDelete = Image.FromFile(_pngPath + "devicePickerDelete.png");

        public enum ActionType
        {
            Allow = 0,
            Block = 1,
            Delete = 2
        }

        private Button buttonOK;
        private Button buttonCancel;
        private SearchBar searchBar;
        /// <summary>
        /// Exceptions built on OK; the list constructor replaces this with the caller's list, so
        /// additions land in that list directly.
        /// </summary>
        private List<DeviceExceptionNode> _exceptionList = new List<DeviceExceptionNode>();
        private Label labelSelected;
        private DataGridView dataGridViewInstancePath;
        private CheckBox checkBoxOnlyUSB;
        private RadioButton rbAddByHardwareID;
        private RadioButton rbAddByInstancePath;
        private Label labelShowingFirst500;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Header cell of the current check-box column; each GetDevicePickerColumns call replaces
        /// it, and ReloadDataSource then puts that same header into the grid.
        /// </summary>
        private DataGridViewCheckBoxHeaderCell checkBoxColumnHeader;
        /// <summary>
        /// Rows from the last search; the grid is bound to a sorted List built from these rows, not
        /// to this BindingList, so changes here appear only after ReloadDataSource.
        /// </summary>
        private BindingList<DevicePickerRow> deviceList = new BindingList<DevicePickerRow>();

        public DevicePickerForm()
        {
            this.InitializeComponent();
            // Only the columns GetDevicePickerColumns builds: columns generated for the bound rows
            // would move the sorted column past the end of that list on the next reload.
            this.dataGridViewInstancePath.AutoGenerateColumns = false;

            // The designer's fixed dates are overwritten, so the default range runs from midnight
            // seven days ago to now; searchBar_Search later moves the end to midnight after the
            // end day.
            this.searchBar.EndDateTime = DateTime.Now;

            this.searchBar.StartDateTime = DateTime.Today.AddDays(-7);
        }

        /// <summary>
        /// Adds the search bar's column choices in enum order with localised headers, binds the
        /// grid and sets OK from the ticked rows. Each call adds the combo items again.
        /// </summary>
        public void LoadData()
        {
            foreach (DevicePickerColumns searchItem in Enum.GetValues(typeof(DevicePickerColumns)))
            {
                searchBar.AddComboItem(
                    PatchResources.GetString("ColumnHeader." + searchItem.ToString())
                    , searchItem);
            }

            this.ReloadDataSource();
            this.SetControlStateWhenUncheck(-1);
        }

        public DevicePickerForm(List<DeviceExceptionNode> exceptionList)
            : this()
        {
            this._exceptionList = exceptionList;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicePickerForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.searchBar = new CyviVia.ManagementSuite.WinConsole.SearchBar();
            this.labelSelected = new System.Windows.Forms.Label();
            this.dataGridViewInstancePath = new System.Windows.Forms.DataGridView();
            this.checkBoxOnlyUSB = new System.Windows.Forms.CheckBox();
            this.rbAddByHardwareID = new System.Windows.Forms.RadioButton();
            this.rbAddByInstancePath = new System.Windows.Forms.RadioButton();
            this.labelShowingFirst500 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInstancePath)).BeginInit();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // searchBar
            // 
            resources.ApplyResources(this.searchBar, "searchBar");
            this.searchBar.EndDateTime = new System.DateTime(2015, 9, 17, 0, 0, 0, 0);
            this.searchBar.Name = "searchBar";
            this.searchBar.SearchColumnIndex = -1;
            this.searchBar.SearchText = "";
            this.searchBar.ShowColumnFilter = true;
            this.searchBar.ShowDateFilter = true;
            this.searchBar.StartDateTime = new System.DateTime(2015, 9, 10, 0, 0, 0, 0);
            this.searchBar.Search += new CyviVia.ManagementSuite.WinConsole.SearchEventHandler(this.searchBar_Search);
            // 
            // labelSelected
            // 
            resources.ApplyResources(this.labelSelected, "labelSelected");
            this.labelSelected.Name = "labelSelected";
            // 
            // dataGridViewInstancePath
            // 
            this.dataGridViewInstancePath.AllowUserToAddRows = false;
            this.dataGridViewInstancePath.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dataGridViewInstancePath, "dataGridViewInstancePath");
            this.dataGridViewInstancePath.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewInstancePath.Name = "dataGridViewInstancePath";
            this.dataGridViewInstancePath.RowHeadersVisible = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.dataGridViewInstancePath.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewInstancePath.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewInstancePath_CellClick);
            this.dataGridViewInstancePath.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewInstancePath_CellFormatting);
            // 
            // checkBoxOnlyUSB
            // 
            resources.ApplyResources(this.checkBoxOnlyUSB, "checkBoxOnlyUSB");
            this.checkBoxOnlyUSB.Name = "checkBoxOnlyUSB";
            this.checkBoxOnlyUSB.UseVisualStyleBackColor = true;
            this.checkBoxOnlyUSB.CheckedChanged += new System.EventHandler(this.checkBoxOnlyUSB_CheckedChanged);
            // 
            // rbAddByHardwareID
            // 
            resources.ApplyResources(this.rbAddByHardwareID, "rbAddByHardwareID");
            this.rbAddByHardwareID.Name = "rbAddByHardwareID";
            this.rbAddByHardwareID.UseVisualStyleBackColor = true;
            // 
            // rbAddByInstancePath
            // 
            resources.ApplyResources(this.rbAddByInstancePath, "rbAddByInstancePath");
            this.rbAddByInstancePath.Checked = true;
            this.rbAddByInstancePath.Name = "rbAddByInstancePath";
            this.rbAddByInstancePath.TabStop = true;
            this.rbAddByInstancePath.UseVisualStyleBackColor = true;
            // 
            // labelShowingFirst500
            // 
            resources.ApplyResources(this.labelShowingFirst500, "labelShowingFirst500");
            this.labelShowingFirst500.Name = "labelShowingFirst500";
            // 
            // DevicePickerForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelShowingFirst500);
            this.Controls.Add(this.rbAddByInstancePath);
            this.Controls.Add(this.rbAddByHardwareID);
            this.Controls.Add(this.checkBoxOnlyUSB);
            this.Controls.Add(this.dataGridViewInstancePath);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.searchBar);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.Color.White;
            this.MinimizeBox = false;
            this.Name = "DevicePickerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            this.Load += new System.EventHandler(this.DevicePickerForm_Load);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.searchBar, 0);
            this.Controls.SetChildIndex(this.labelSelected, 0);
            this.Controls.SetChildIndex(this.dataGridViewInstancePath, 0);
            this.Controls.SetChildIndex(this.checkBoxOnlyUSB, 0);
            this.Controls.SetChildIndex(this.rbAddByHardwareID, 0);
            this.Controls.SetChildIndex(this.rbAddByInstancePath, 0);
            this.Controls.SetChildIndex(this.labelShowingFirst500, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInstancePath)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Chooses which row field becomes the exception value: hardware ID when that radio button
        /// is checked, otherwise instance path, which the designer checks by default.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DeviceIdentifier parameterType;
            if (this.rbAddByHardwareID.Checked)
            {
                parameterType = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl.DeviceIdentifier.HardwareID;
            }
            else
            {
                parameterType = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl.DeviceIdentifier.DeviceInstanceID;
            }

            AddSelectedToExceptionList(parameterType);
        }

        /// <summary>
        /// For every ticked row, builds a Deny exception named after the row, with Parameter set to
        /// the identifier's name and Value taken from the matching field. Rows whose chosen field
        /// is null or empty are skipped. Entries are appended without comparing them to ones
        /// already in the list.
        /// </summary>
        private void AddSelectedToExceptionList(DeviceIdentifier parameterType)
        {
            bool hasBlankEntries = false;
            foreach (DataGridViewRow dr in this.dataGridViewInstancePath.Rows)
            {
                // Column 0 is the check-box column bound to Blocked, so its value is a bool.
                if ((bool)dr.Cells[0].Value)
                {
                    DevicePickerRow device = (DevicePickerRow)dr.DataBoundItem;

                    DeviceExceptionNode exception = new DeviceExceptionNode();
                    exception.Name = device.Name;
                    exception.Access = AllowDenyType.Deny.ToString();
                    exception.Parameter = parameterType.ToString();
                    switch (parameterType)
                    {
                        case DeviceIdentifier.HardwareID:
                            exception.Value = device.HardwareID;
                            break;
                        case DeviceIdentifier.DeviceInstanceID:
                            exception.Value = device.InstancePath;
                            break;
                        // Only the two identifiers above map to a field; any other value throws.
                        default:
                            throw new ApplicationException(string.Format("Unexpected device idenfier type: {0}", parameterType));
                    }

                    if (string.IsNullOrEmpty(exception.Value))
                    {
                        hasBlankEntries = true;
                        continue;
                    }
                    _exceptionList.Add(exception);
                }
            }

            // When rows were skipped, OK in the message box keeps the other entries and lets the
            // dialog close. Cancel empties the whole list and sets DialogResult to None; this
            // overrides the OK result the button already set, so the modal dialog stays open.
            if (hasBlankEntries && (DialogResult.Cancel == StyledMessageBox.Show(
                                                                PatchManagement.PatchResources2.BlankEntriesSkipped,
                                                                PatchResources.Title,
                                                                MessageBoxButtons.OKCancel,
                                                                MessageBoxIcon.Asterisk,
                                                                MessageBoxDefaultButton.Button1)))
            {
                _exceptionList.Clear();
                this.DialogResult = DialogResult.None;
            }
        }

        #region set datasource using BindingList<>
        /// <summary>
        /// Calls the search class that matches the chosen column, passing the text, date range,
        /// scope list and the negation of the Only USB box. A column value matching none of the
        /// five cases leaves the list empty.
        /// </summary>
        private List<DeviceControlActionWithFilter> DeviceControlActionWithFilter(string searchValue, DateTime startDate, DateTime endDate, DevicePickerColumns type, String scopeList)
        {
            List<DeviceControlActionWithFilter> deviceControlActionList = new List<DeviceControlActionWithFilter>();

            switch (type)
            {
                case DevicePickerColumns.Device:
                    deviceControlActionList = BlockedDevicesByComputerSearch.GetBlockedDevices(searchValue, startDate,
                        endDate, scopeList, !OnlyUSB);
                    break;
                case DevicePickerColumns.FriendName:
                    deviceControlActionList = BlockedDevicesByFriendlyName.GetBlockedDevices(searchValue, startDate,
                        endDate, scopeList, !OnlyUSB);
                    break;
                case DevicePickerColumns.HardwareID:
                    deviceControlActionList = BlockedDevicesByHardwareID.GetBlockedDevices(searchValue, startDate,
                        endDate, scopeList, !OnlyUSB);
                    break;
                case DevicePickerColumns.IPAddress:
                    deviceControlActionList = BlockedDevicesByIPSearch.GetBlockedDevices(searchValue, startDate,
                        endDate, scopeList, !OnlyUSB);
                    break;
                case DevicePickerColumns.User:
                    deviceControlActionList = BlockedDevicesByUserSearch.GetBlockedDevices(searchValue, startDate,
                        endDate, scopeList, !OnlyUSB);
                    break;
            }
            // Exactly 501 results means more than 500 exist, so the 501st is dropped and the label
            // shown. For example, 501 becomes 500 with the label, while 500 or 37 results hide it.
            if (deviceControlActionList.Count == 501)
            {
                deviceControlActionList.RemoveAt(500);
                labelShowingFirst500.Visible = true;
            }
            else
            {
                labelShowingFirst500.Visible = false;
            }
            return deviceControlActionList;
        }

        /// <summary>
        /// Builds a new set of columns on every call, with a new header cell whose click event is
        /// subscribed here. The check-box column must stay first, because Cells[0], the formatting
        /// handler and the sort indexes starting at 1 all rely on it.
        /// </summary>
        public List<DataGridViewColumn> GetDevicePickerColumns()
        {
            checkBoxColumnHeader = new DataGridViewCheckBoxHeaderCell();
            checkBoxColumnHeader.OnCheckBoxClicked += new CheckBoxClickedHandler(checkBoxColumnHeader_OnCheckBoxClicked);
            DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn()
            {
                HeaderText = "",
                DataPropertyName = "Blocked",
                Width = 35,
            };
            checkBoxColumn.HeaderCell = checkBoxColumnHeader;
            List<DataGridViewColumn> gridviewColumnList = new List<DataGridViewColumn>();
            gridviewColumnList.Add(checkBoxColumn);
            // Text columns are read-only, so only the check box can be edited. Each
            // DataPropertyName must match a DevicePickerRow property for binding and for GetInfo's
            // sort key.
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "ComputerName",
                DataPropertyName = "ComputerName",
                HeaderText = PatchResources.GetString("ColumnHeader.Device"),
                ReadOnly = true
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "FriendName",
                DataPropertyName = "FriendName",
                HeaderText = PatchResources.GetString("ColumnHeader.Description"),
                ReadOnly = true
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "ActionDate",
                DataPropertyName = "ActionDate",
                HeaderText = PatchResources.GetString("ColumnHeader.DateBlocked"),
                ReadOnly = true
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "UserName",
                DataPropertyName = "UserName",
                HeaderText = PatchResources.GetString("ColumnHeader.User"),
                ReadOnly = true
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "Address",
                DataPropertyName = "Address",
                HeaderText = PatchResources.GetString("ColumnHeader.IPAddress"),
                ReadOnly = true
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "VendorID",
                DataPropertyName = "VendorID",
                HeaderText = PatchResources.GetString("ColumnHeader.VendorID"),
                ReadOnly = true,
                Width = 80
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "DeviceID",
                DataPropertyName = "DeviceID",
                HeaderText = PatchResources.GetString("ColumnHeader.DeviceID"),
                ReadOnly = true,
                Width = 80
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "InstancePath",
                DataPropertyName = "InstancePath",
                HeaderText = PatchResources.GetString("ColumnHeader.InstancePath"),
                ReadOnly = true,
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "HardwareID",
                DataPropertyName = "HardwareID",
                HeaderText = PatchResources.GetString("ColumnHeader.HardwareID"),
                ReadOnly = true
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "DeviceClass",
                DataPropertyName = "DeviceClass",
                HeaderText = PatchResources.GetString("ColumnHeader.DeviceClass"),
                ReadOnly = true,
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "Enumerator",
                DataPropertyName = "Enumerator",
                HeaderText = PatchResources.GetString("ColumnHeader.Enumerator"),
                ReadOnly = true,
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "VolumeSerial",
                DataPropertyName = "VolumeSerial",
                HeaderText = PatchResources.GetString("ColumnHeader.VolumeSerial"),
                ReadOnly = true,
            });
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "ConfigGUID",
                DataPropertyName = "ConfigGUID",
                HeaderText = PatchResources.GetString("ColumnHeader.ConfigGUID"),
                ReadOnly = true,
            });
            // Filler column with no bound property that takes up the remaining width.
            gridviewColumnList.Add(new DataGridViewTextBoxColumn()
            {
                Name = "Empty",
                HeaderText = "",
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            });

            return gridviewColumnList;
        }

        /// <summary>
        /// Select-all from the header: copies the header's new state into every row cell, commits
        /// the edit and sets Blocked on every row in deviceList. OK follows the state only when
        /// there are rows. The handler reads the header's Checked, which already holds the toggled
        /// value passed as state.
        /// </summary>
        private void checkBoxColumnHeader_OnCheckBoxClicked(bool state)
        {
            if (checkBoxColumnHeader != null)
            {
                foreach (DataGridViewRow dr in this.dataGridViewInstancePath.Rows)
                {
                    dr.Cells[0].Value = checkBoxColumnHeader.Checked;
                }
                this.dataGridViewInstancePath.EndEdit();
                //businesslist
                if (this.deviceList != null && this.deviceList.Count > 0)
                {
                    foreach (var item in this.deviceList)
                    {
                        item.Blocked = checkBoxColumnHeader.Checked;
                    }
                    buttonOK.Enabled = checkBoxColumnHeader.Checked;
                }
                this.dataGridViewInstancePath.Update();
            }
        }

        /// <summary>
        /// Finds the first column from index 1 that shows a sort glyph and reloads with it. With
        /// none, such as before any columns exist, it sorts by column 1, the computer name,
        /// ascending. A reload marks just one column, so the first glyph found is the current sort.
        /// </summary>
        private void ReloadDataSource()
        {
            int columnIndex = 1;
            SortOrder orderDirection = SortOrder.Ascending;
            for (int i = 1; i < this.dataGridViewInstancePath.Columns.Count; i++)
            {
                if (this.dataGridViewInstancePath.Columns[i].HeaderCell.SortGlyphDirection != SortOrder.None)
                {
                    columnIndex = i;
                    orderDirection = this.dataGridViewInstancePath.Columns[i].HeaderCell.SortGlyphDirection;
                    break;
                }
            }
            ReloadDataSource(columnIndex, orderDirection);
        }

        /// <summary>
        /// Binds deviceList sorted on the chosen column's property, then swaps in the new columns
        /// and marks the sort column. Row ticks survive because they live in Blocked on the row
        /// objects, but the new header cell starts unchecked. columnIndex must be below the 15
        /// columns built.
        /// </summary>
        private void ReloadDataSource(int columnIndex, SortOrder sortOrder)
        {
            List<DataGridViewColumn> columnList = GetDevicePickerColumns();
            this.dataGridViewInstancePath.DataSource = GetOrderedList(this.deviceList, sortOrder, columnList[columnIndex].DataPropertyName);
            this.dataGridViewInstancePath.Columns.Clear();
            this.dataGridViewInstancePath.Columns.AddRange(columnList.ToArray());
            columnList[columnIndex].HeaderCell.SortGlyphDirection = sortOrder;
        }

        #endregion

        #region event handler
        /// <summary>
        /// Adds one to the bar's index to get the enum value and moves the end to midnight after
        /// the chosen end day, so day D ends at D+1 00:00. It limits the search to the current
        /// user's scopes, replaces all rows with new unticked ones and reloads with the current
        /// sort.
        /// </summary>
        private void searchBar_Search(object sender, SearchEventArgs e)
        {
            DevicePickerColumns parameter = (DevicePickerColumns)(e.SearchColumnIndex + 1);
            string columnValue = this.searchBar.SearchText;
            DateTime startTime = this.searchBar.StartDateTime;
            DateTime endTime = this.searchBar.EndDateTime.Date.AddDays(1);
            List<DeviceControlActionWithFilter> searchResultList = DeviceControlActionWithFilter(columnValue, startTime, endTime, parameter, ((TreeListNodeEx)Global.MainForm.User).Scopes.CSVScopeList);
            this.deviceList.Clear();
            foreach (DeviceControlActionWithFilter item in searchResultList)
            {
                deviceList.Add(new DevicePickerRow(item));
            }
            ReloadDataSource();
        }

        /// <summary>
        /// Updates controls after a row is unticked, leaving out the row at exceptIndex; -1 leaves
        /// out none. OK stays enabled only if some other row is ticked, and the header is cleared.
        /// </summary>
        private void SetControlStateWhenUncheck(int exceptIndex)
        {
            bool anySelected = false;
            foreach (DataGridViewRow dr in this.dataGridViewInstancePath.Rows)
            {
                if (dr.Index == exceptIndex)
                {
                    continue;
                }
                if ((bool)dr.Cells[0].Value)
                {
                    anySelected = true;
                    break;
                }
            }
            this.buttonOK.Enabled = anySelected;
            this.checkBoxColumnHeader.Checked = false;
            this.dataGridViewInstancePath.Refresh();
        }

        /// <summary>
        /// Counterpart for a row being ticked: OK is enabled outright, and the header is checked
        /// only if every other row is ticked. With rows 0 and 2 ticked and row 1 clicked, the scan
        /// skips row 1, finds no false and checks the header.
        /// </summary>
        private void SetControlStateWhenCheck(int exceptIndex)
        {
            this.buttonOK.Enabled = true;
            bool allSelected = true;
            foreach (DataGridViewRow dr in this.dataGridViewInstancePath.Rows)
            {
                if (dr.Index == exceptIndex)
                {
                    continue;
                }
                if ((bool)dr.Cells[0].Value == false)
                {
                    allSelected = false;
                    break;
                }
            }
            this.checkBoxColumnHeader.Checked = allSelected;
            this.dataGridViewInstancePath.Refresh();
        }

        /// <summary>
        /// Orders by Convert.ToString of the named property, so every column sorts as text,
        /// ActionDate included, in the current culture's format. A null value becomes an empty
        /// string and comes first in ascending order. SortOrder.None returns an empty list.
        /// </summary>
        private List<DevicePickerRow> GetOrderedList(BindingList<DevicePickerRow> deviceList, SortOrder orderDirction, string propertyName)
        {
            List<DevicePickerRow> orderedList = new List<DevicePickerRow>();
            if (orderDirction == SortOrder.Ascending)
            {
                var resultList = from device in deviceList
                                 orderby Convert.ToString(GetInfo(device, propertyName))
                                 select device;
                orderedList = resultList.ToList<DevicePickerRow>();
            }
            else if (orderDirction == SortOrder.Descending)
            {
                var resultList = from device in deviceList
                                 orderby Convert.ToString(GetInfo(device, propertyName)) descending
                                 select device;
                orderedList = resultList.ToList<DevicePickerRow>();
            }
            return orderedList;
        }

        /// <summary>
        /// Reads a public instance property by name through reflection; a name matching no property
        /// gives null.
        /// </summary>
        private object GetInfo(DevicePickerRow row, string propertyName)
        {
            System.Reflection.PropertyInfo property = row.GetType().GetProperty(propertyName);
            return property == null ? null : property.GetValue(row, null);
        }
        #endregion

        private bool OnlyUSB
        {
            get { return checkBoxOnlyUSB.Checked; }
            set { checkBoxOnlyUSB.Checked = value; }
        }

        private void checkBoxOnlyUSB_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the bar's index as a normal search does; searchBar_Search adds one to get the
            // enum value.
            searchBar_Search(searchBar, new SearchEventArgs(searchBar.SearchText, searchBar.SearchColumnIndex));
        }

        /// <summary>
        /// For any data cell, paints every column from 1 onward in that row ControlLight, so the
        /// check-box column keeps the grid's default row colour.
        /// </summary>
        private void dataGridViewInstancePath_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            foreach (DataGridViewColumn col in dataGridViewInstancePath.Columns)
            {
                if (col.Index < 1)
                {
                    continue;
                }
                dataGridViewInstancePath.Rows[e.RowIndex].Cells[col.Index].Style.BackColor = System.Drawing.SystemColors.ControlLight;
            }
        }

        /// <summary>
        /// Fills the search choices and binds the grid first, then runs the first search through
        /// the Only USB handler with the default date range.
        /// </summary>
        private void DevicePickerForm_Load(object sender, EventArgs e)
        {
            this.LoadData();
            checkBoxOnlyUSB_CheckedChanged(null, null);
        }

        /// <summary>
        /// A click on a check-box cell updates OK and the header from the cell's editing value.
        /// False calls SetControlStateWhenCheck and true calls SetControlStateWhenUncheck, each
        /// leaving the clicked row out of its scan. Clicks on text cells change nothing here.
        /// </summary>
        private void dataGridViewInstancePath_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && e.RowIndex < dataGridViewInstancePath.Rows.Count)
            {//rowClick
                if (e.RowIndex >= 0)
                {
                    DataGridViewCheckBoxCell boxCell = this.dataGridViewInstancePath.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewCheckBoxCell;
                    if (boxCell != null)
                    {
                        if ((bool)boxCell.EditingCellFormattedValue == false)
                        {
                            SetControlStateWhenCheck(e.RowIndex);
                        }
                        else
                        {
                            SetControlStateWhenUncheck(boxCell.RowIndex);
                        }
                    }
                }
            }
            else if (e.RowIndex == -1)
            { //headerCellClick
                // Header clicks on columns 1 onward cycle the sort: Ascending goes to Descending
                // and any other state to Ascending, so a first click on User sorts ascending and
                // the next descending. Column 0's header is handled by the header cell's own
                // click.
                if (e.ColumnIndex >= 1 && e.ColumnIndex < dataGridViewInstancePath.Columns.Count)
                {
                    DataGridViewColumn col = this.dataGridViewInstancePath.Columns[e.ColumnIndex];
                    SortOrder orderDirection;
                    switch (col.HeaderCell.SortGlyphDirection)
                    {
                        case SortOrder.Ascending:
                            orderDirection = SortOrder.Descending;
                            break;
                        default:
                            orderDirection = SortOrder.Ascending;
                            break;
                    }
                    this.ReloadDataSource(e.ColumnIndex, orderDirection);
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.AddSelectedToExceptionList(DeviceIdentifier.HardwareID);
        }

        /// <summary>
        /// Signature of the select-all header event; the argument is the header's state after the
        /// toggle.
        /// </summary>
        public delegate void CheckBoxClickedHandler(bool state);

        public class DataGridViewCheckBoxHeaderCellEventArgs : EventArgs
        {
            private bool _bChecked;

            public DataGridViewCheckBoxHeaderCellEventArgs(bool bChecked)
            {
                _bChecked = bChecked;
            }

            public bool Checked
            {
                get
                {
                    return _bChecked;
                }
            }
        }

        /// <summary>
        /// Column header that draws a check box centred in the cell, toggles its own state on click
        /// and reports the new state through OnCheckBoxClicked.
        /// </summary>
        class DataGridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
        {
            private System.Windows.Forms.VisualStyles.CheckBoxState _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            private Point checkBoxLocation;
            private Size checkBoxSize;
            private bool _checked;
            private Point _cellLocation;

            public event CheckBoxClickedHandler OnCheckBoxClicked;

            public DataGridViewCheckBoxHeaderCell()
            {

            }

            /// <summary>
            /// Setting Checked does not repaint; the two SetControlState methods refresh the grid
            /// afterwards.
            /// </summary>
            public bool Checked
            {
                get
                {
                    return _checked;
                }
                set
                {
                    _checked = value;
                }
            }

            /// <summary>
            /// Draws the normal header, then the glyph centred with integer division. For example,
            /// a 35-pixel-wide cell at X 0 and a 13-pixel glyph give X = 0 + 17 - 6 = 11. The
            /// stored location and size are updated on each paint.
            /// </summary>
            protected override void Paint(System.Drawing.Graphics graphics,
                System.Drawing.Rectangle clipBounds,
                System.Drawing.Rectangle cellBounds,
                int rowIndex,
                DataGridViewElementStates dataGridViewElementState,
                object value,
                object formattedValue,
                string errorText,
                DataGridViewCellStyle cellStyle,
                DataGridViewAdvancedBorderStyle advancedBorderStyle,
                DataGridViewPaintParts paintParts)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                Point point = new Point();
                Size size = CheckBoxRenderer.GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                point.X = cellBounds.Location.X + (cellBounds.Width / 2) - size.Width / 2;
                point.Y = cellBounds.Location.Y + (cellBounds.Height / 2) - size.Height / 2;
                _cellLocation = cellBounds.Location;
                checkBoxLocation = point;
                checkBoxSize = size;

                if (_checked)
                    _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
                else
                    _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;

                CheckBoxRenderer.DrawCheckBox(graphics, checkBoxLocation, _cbState);
            }

            /// <summary>
            /// Any click in the header cell toggles the state, not only a click on the glyph. The
            /// cell is invalidated to show the new state only when a handler is attached;
            /// GetDevicePickerColumns attaches one to every header it makes.
            /// </summary>
            protected override void OnClick(DataGridViewCellEventArgs e)
            {
                _checked = !_checked;
                if (OnCheckBoxClicked != null)
                {
                    OnCheckBoxClicked(_checked);
                    DataGridView.InvalidateCell(this);

                }
                base.OnClick(e);
            }
        }
    }
}
