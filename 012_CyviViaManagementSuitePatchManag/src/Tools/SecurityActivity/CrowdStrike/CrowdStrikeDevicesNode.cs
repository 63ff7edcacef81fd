/*
 * Shows the CrowdStrike device inventory for the current scope as a console list. Devices load on
 * a background task, and the user can narrow them with search text and with Show, device status
 * and last-seen controls added to the shared search bar. OnShowListItems binds a placeholder row,
 * fetches or reuses the device list cached in CrowdStrikeRootNode.Devices under
 * SecurityActivityForm.ActualScopeList, then rebinds through the list's Invoke. Every toolbar
 * change and every search goes through OnFilter, which syncs the filter properties from the
 * toolbar, rebuilds nodes from the cache and keeps those that pass all four predicates in Filters.
 * Each background run cancels the pending continuation of the previous run of the same kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Quamenia.ManagementSuite.Telemetry;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using CyviVia.ManagementSuite.WinConsole;
using Telemetry = Quamenia.ManagementSuite.Telemetry.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CrowdStrike
{
    /// <summary>
    /// Tree node whose list rows are CrowdStrikeDeviceNode items; the filter state lives in its
    /// properties, while the controls that edit it are added to and removed from the shared
    /// TreeListControl.SearchBar.
    /// </summary>
    internal class CrowdStrikeDevicesNode : TreeListNode
    {
        /// <summary>
        /// Device status choice in the toolbar. All applies no status test, while OK and
        /// ActionNeeded are compared with CrowdStrikeDevice.DeviceStatusEnum by name in
        /// DeviceStatusPredicate. Values are stored in drop-down item tags and cast back on click.
        /// </summary>
        internal enum DeviceStatusEnum
        {
            All = 0,
            OK = 1,
            ActionNeeded = 2
        }

        /// <summary>
        /// Show choice in the toolbar, tested against each node's HasEpmAgentInstalled flag; All
        /// keeps every node.
        /// </summary>
        internal enum ShowEnum
        {
            All,
            EPM_Managed,
            EPM_Unmanaged
        }

        /// <summary>
        /// Predicates combined by And in OnFilter. A node is shown only if each returns true, and
        /// they run in list order, stopping at the first false. The setter is private, but the list
        /// itself can still be added to.
        /// </summary>
        public List<Predicate<CrowdStrikeDeviceNode>> Filters { get; private set; }
        /// <summary>
        /// Win32 SB_HORZ value, which asks GetScrollPos for the horizontal scroll bar.
        /// </summary>
        private const int SBS_HORZ = 0;
        /// <summary>
        /// Toolbar items this node added to the search bar, kept so the same items can be removed
        /// later; an empty list means this node has none on the bar.
        /// </summary>
        private List<ToolStripItem> _toolStripItems;
        private ToolTip toolTip;

        /// <summary>
        /// Cancelled and replaced on each OnShowListItems call, so an older load whose continuation
        /// has not started cannot overwrite the list of a newer one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSourceForLoading;
        /// <summary>
        /// Same role for OnFilter: each new filter or search cancels the pending continuation of
        /// the previous one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSourceForSearching;

        /// <summary>
        ///     Determines the current scroll position
        /// </summary>
        /// <param name="hWnd">Window handle</param>
        /// <param name="nBar">Scroll bar</param>
        /// <returns>the scroll position</returns>
        [DllImport("user32.dll")]
        private static extern int GetScrollPos(IntPtr hWnd, int nBar);

        public CrowdStrikeDevicesNode()
        {
            Text = PatchResources.GetString("TreeNode.Devices");
            SelectedImageIndex = ImageIndex = 171;
            _toolStripItems = new List<ToolStripItem>();
            toolTip = new ToolTip();
            // SearchPredicate comes last, so its regex work and row lookup run only for nodes that
            // pass the show, status and last-seen tests.
            Filters = new List<Predicate<CrowdStrikeDeviceNode>>
            {
                ShowPredicate,
                DeviceStatusPredicate,
                LastSeenPredicate,
                SearchPredicate
            };
        }

        /// <summary>
        /// Turns the search text into a regex and tests it against the node's row text, either in
        /// every column (SearchColumn -1) or in one column. Blank search text keeps every node.
        /// </summary>
        private bool SearchPredicate(CrowdStrikeDeviceNode node)
        {
            if (string.IsNullOrWhiteSpace(ListView.SearchCriteria))
			{
				return true;
			}

            string pattern = ListView.SearchCriteria;

            if (pattern != null)
            {
                string ret = pattern;
                ret = ret.Trim();
                // Runs of asterisks collapse to one before escaping, e.g. 'a***b' becomes 'a*b'.
                while (ret.IndexOf("**") != -1)
                {
                    ret = ret.Replace("**", "*");
                }

                // Escaping makes every other character literal, and the escaped '\*' is then
                // turned into '.*'. Example: 'srv*01' escapes to 'srv\*01' and ends as 'srv.*01'.
                ret = Regex.Escape(ret);

                ret = ret.Replace("\\*", ".*");
                pattern = ret;
            }

            if (pattern == "*" || pattern == "*.*")
            {
                pattern = "";
            }

            // A pattern with a wildcard must match the whole text: 'srv*01' becomes '^srv.*01$'
            // and does not match 'xsrv01'. Without a wildcard the pattern is unanchored, so 'srv'
            // matches any text containing it, case ignored. A lone '*' ends as '^.*$' and matches
            // every row.
            if (pattern.IndexOf("*") != -1)
            {
                pattern = string.Format("^{0}$", pattern);
            }

            // Row text comes from the displayed row when the node is on screen, or else from a row
            // built from its properties.
            var listViewItem = GetListViewItem(node);

            if (listViewItem == null) return true;

            string name;

            // -1 means all columns: the node passes if any one column matches.
            if (ListView.SearchColumn == -1)
            {
                foreach (ListViewItem.ListViewSubItem subItem in listViewItem.SubItems)
                {
                    name = subItem.Text;
                    var match = Regex.Match(name, pattern, RegexOptions.IgnoreCase);

                    if (match.Success)
					{
						return true;
					}
                }

                return false;
            }

            // A column index outside the row's sub-items leaves the node out.
            if (ListView.SearchColumn >= 0 && ListView.SearchColumn < listViewItem.SubItems.Count)
            {
                name = listViewItem.SubItems[ListView.SearchColumn].Text;

                var match = Regex.Match(name, pattern, RegexOptions.IgnoreCase);

                if (match.Success)
				{
					return true;
				}
            }

            return false;
        }

        /// <summary>
        /// When enabled, keeps nodes last seen no later than the end of the chosen day. The date
        /// string parses to midnight and one day is added, so for a chosen day D a device seen at
        /// 23:59 on D passes and one seen at 00:01 on D+1 does not. Devices with no last-seen time
        /// are dropped while the filter is on. The string comes from ToShortDateString and is
        /// parsed by Convert.ToDateTime, both under the current culture.
        /// </summary>
        private bool LastSeenPredicate(CrowdStrikeDeviceNode node)
        {
            if (!LastSeenFilter) return true;

            return node.CrowdStrikeAgentLastSeen != null &&
                   (node.CrowdStrikeAgentLastSeen <= Convert.ToDateTime(LastSeenDateFilter).AddDays(1));
        }

        /// <summary>
        /// Maps the toolbar choice onto the device's own status enum; All and any unknown value
        /// keep the node.
        /// </summary>
        private bool DeviceStatusPredicate(CrowdStrikeDeviceNode node)
        {
            switch (DeviceStatusFilter)
            {
                case DeviceStatusEnum.All:
                    return true;
                case DeviceStatusEnum.OK:
                    return node.DeviceStatus == CrowdStrikeDevice.DeviceStatusEnum.OK;
                case DeviceStatusEnum.ActionNeeded:
                    return node.DeviceStatus == CrowdStrikeDevice.DeviceStatusEnum.ActionNeeded;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Unknown values keep the node, as All does.
        /// </summary>
        private bool ShowPredicate(CrowdStrikeDeviceNode node)
        {
            switch (ShowFilter)
            {
                case ShowEnum.All:
                    return true;
                case ShowEnum.EPM_Managed:
                    return node.HasEpmAgentInstalled;
                case ShowEnum.EPM_Unmanaged:
                    return !node.HasEpmAgentInstalled;
                default:
                    return true;
            }
        }


        /// <summary>
        /// Resets the list, shows a single Loading row, adds the filter toolbar and loads the
        /// devices on a background task before rebinding.
        /// </summary>
        protected override void OnShowListItems(ArrayList items)
        {
            try
            {
                // Dropping the image list and calling the list's non-public RecreateHandle through
                // reflection rebuilds the native control; any failure here is ignored and loading
                // goes on.
                ListView.SmallImageList = null;
                var method = ListView.GetType().GetMethod("RecreateHandle",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                method.Invoke(ListView, null);
            }
            catch
            {
            }

            ListView.ShowItemToolTips = true;
            // Every drag started from the list is cancelled by ListView_QueryContinueDrag.
            ListView.QueryContinueDrag += ListView_QueryContinueDrag;
            base.OnShowListItems(items);
            CrowdStrikeWarningMessage.Instance.SetUpToolControls(this.TreeListControl);

            // Cancels the pending continuation of an earlier load, so only the latest load rebinds
            // the list.
            if (_cancellationTokenSourceForLoading == null)
            {
                _cancellationTokenSourceForLoading = new CancellationTokenSource();
            }
            else
            {
                _cancellationTokenSourceForLoading.Cancel();

                _cancellationTokenSourceForLoading = new CancellationTokenSource();
            }

            // Placeholder row with ComputerIdn -1 and every text column set to the Loading string,
            // shown until the background load finishes; the continuation clears it with the other
            // items.
            items.Add(new CrowdStrikeDeviceNode(new CrowdStrikeDevice
            {
                ComputerIdn = -1,
                DeviceId = PatchResources.GetString("CrowdStrike.Loading"),
                DeviceStatus = 0,
                DeviceStatusLocalized = PatchResources.GetString("CrowdStrike.Loading"),
                Reason = PatchResources.GetString("CrowdStrike.Loading"),
                DeviceName = PatchResources.GetString("CrowdStrike.Loading"),
                VersionReportedByCrowdStrike = PatchResources.GetString("CrowdStrike.Loading"),
                VersionReportedByEpm = PatchResources.GetString("CrowdStrike.Loading"),
                CrowdStrikeAgentLastSeen = null,
                AgentStatus = PatchResources.GetString("CrowdStrike.Loading"),
                DeviceIP = PatchResources.GetString("CrowdStrike.Loading"),
                DeviceOs = PatchResources.GetString("CrowdStrike.Loading"),
                DeviceOwner = PatchResources.GetString("CrowdStrike.Loading"),
                HasCrowdStrikeAgentInstalled = false,
                HasEpmAgentInstalled = false,
                SWLastScanDate = null,
                SerialNumber = PatchResources.GetString("CrowdStrike.Loading"),
            }, PatchResources.GetString("CrowdStrike.Loading")));

            // Binding a copy leaves the items list free to be cleared and refilled by the
            // continuation.
            ListView.DataSource = new ArrayList(items);

            CustomizeToolStrip(true);

            // The device list is fetched once per scope key and cached in
            // CrowdStrikeRootNode.Devices; later loads and filters for the same scope reuse it.
            Task.Factory.StartNew(() =>
            {
                if (!CrowdStrikeRootNode.Devices.ContainsKey(SecurityActivityForm.ActualScopeList))
                {
                    CrowdStrikeRootNode.Devices[SecurityActivityForm.ActualScopeList] =
                        CrowdStrikeDevice.GetCrowdStrikeDevices(SecurityActivityForm
                            .ActualScopeList);
                }
            }).ContinueWith(_ =>
            {
                // Replaces everything, the placeholder and the items the base call added included,
                // with one node per device that has a non-blank IP.
                items.Clear();

                CrowdStrikeRootNode.Devices[SecurityActivityForm.ActualScopeList]
                    .Where(d => !string.IsNullOrWhiteSpace(d.DeviceIP)).ToList().ForEach(d =>
                    {
                        // Devices with a ComputerIdn are keyed by it; the others by their IP
                        // address.
                        items.Add(d.ComputerIdn != null
                            ? new CrowdStrikeDeviceNode(d, d.ComputerIdn.Value)
                            : new CrowdStrikeDeviceNode(d, d.DeviceIP));
                    });

                // Invoke runs the rebinding on the thread that owns the list control.
                ListView.Invoke((MethodInvoker)(() => ListView.DataSource = new ArrayList(items)));

                ((TreeView)ListView.TreeView).NodeMouseClick += TreeView_NodeMouseClick;

                // The tree click and header hover handlers are attached only after the devices
                // load; TreeView_NodeMouseClick detaches both again.
                ListView.HeaderMouseOverEvent += ListView_HeaderMouseOverEvent;

                Telemetry.TrackEvent(Telemetry.Component.ManagementSuite,
                    Telemetry.Functionality.CrowdStrikeInventory, Telemetry.FunctionalityAction.OnLoadChildren);
            }, _cancellationTokenSourceForLoading.Token);
        }

        private void ListView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            e.Action = DragAction.Cancel;
        }

        /// <summary>
        /// Reports that this node's children are not to be sorted.
        /// </summary>
        public override bool SortChildren
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// On the first tree click after a load, keeps the toolbar if the clicked node is a device
        /// node and removes it otherwise. It then detaches itself and the header hover handler; the
        /// next load attaches them again.
        /// </summary>
        private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            CustomizeToolStrip(e.Node is CrowdStrikeDeviceNode);

            ((TreeView)ListView.TreeView).NodeMouseClick -= TreeView_NodeMouseClick;
            ListView.HeaderMouseOverEvent -= ListView_HeaderMouseOverEvent;
        }

        /// <summary>
        /// Each column is keyed by the CrowdStrikeDevice property name it shows. GetListViewItem
        /// reads each column's first field as a property name to fill rows for nodes not on screen.
        /// </summary>
        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Add(nameof(CrowdStrikeDevice.DeviceStatusLocalized), PatchResources.GetString("ColumnHeader.DeviceStatus"), 80, HorizontalAlignment.Left);
            listView.Columns.Add(nameof(CrowdStrikeDevice.Reason), PatchResources.GetString("ColumnHeader.Reason"), 100);
            listView.Columns.Add(nameof(CrowdStrikeDevice.DeviceName), PatchResources.GetString("ColumnHeader.DeviceName"), 100);
            listView.Columns.Add(nameof(CrowdStrikeDevice.VersionReportedByCrowdStrike), PatchResources.GetString("ColumnHeader.VersionReportedByCrowdStrike"), 100);
            listView.Columns.Add(nameof(CrowdStrikeDevice.VersionReportedByEpm), PatchResources.GetString("ColumnHeader.VersionReportedByEPM"), 60);
            listView.Columns.Add(nameof(CrowdStrikeDevice.CrowdStrikeAgentLastSeen), PatchResources.GetString("ColumnHeader.CrowdStrikeAgentLastSeen"), 70);
            listView.Columns.Add(nameof(CrowdStrikeDevice.AgentStatus), PatchResources.GetString("ColumnHeader.AgentStatus"), 120);
            listView.Columns.Add(nameof(CrowdStrikeDevice.DeviceIP), PatchResources.GetString("ColumnHeader.IPAddress"), 60);
            listView.Columns.Add(nameof(CrowdStrikeDevice.DeviceOs), PatchResources.GetString("ColumnHeader.DeviceOS"), 200);
            listView.Columns.Add(nameof(CrowdStrikeDevice.DeviceOwner), PatchResources.GetString("ColumnHeader.Owner"), 100);
            listView.Columns.Add(nameof(CrowdStrikeDevice.SWLastScanDate), PatchResources.GetString("ColumnHeader.EPMLastInventoryScanDate"), 100);
        }

        /// <summary>
        ///     Displays the header tooltip.
        /// </summary>
        /// <param name="toolTipText">Tool tip text</param>
        /// <param name="point">Location of the tooltip</param>
        private void ListView_HeaderMouseOverEvent(string toolTipText, Point point)
        {
            // Determine the current scroll position of listview.
            int pos = GetScrollPos(ListView.Handle, SBS_HORZ);

            // Item tooltips are switched back on in case they were turned off.
            if (!ListView.ShowItemToolTips)
			{
				ListView.ShowItemToolTips = true;
			}

            // The point is shifted left by the horizontal scroll position, so the tooltip stays
            // under the hovered header when the list is scrolled; it closes after 2000 ms.
            toolTip.Show(toolTipText, ListView, new Point(point.X - pos, point.Y), 2000);
            
        }

        public override bool CanSearch => true;

        public override bool CanConfigureColumns => true;

        /// <summary>
        /// Filter values read by the predicates. RefreshFilters and the control handlers set them,
        /// and they seed newly built toolbar controls so a rebuilt toolbar shows the same choices.
        /// </summary>
        public ShowEnum ShowFilter { get; private set; }

        public DeviceStatusEnum DeviceStatusFilter { get; private set; }

        public bool LastSeenFilter { get; private set; }

        /// <summary>
        /// Short date string of the picker value; LastSeenPredicate and GetLastSeenToolStripItem
        /// parse it back.
        /// </summary>
        public string LastSeenDateFilter { get; private set; }

        /// <summary>
        /// Adds the filter controls to the search bar when add is true, or removes the ones this
        /// node added when it is false. Layout is suspended during the change and resumed in
        /// finally even if a step throws.
        /// </summary>
        private void CustomizeToolStrip(bool add)
        {
            try
            {
                TreeListControl.SearchBar.SuspendLayout();

                if (add)
                {
                    // Adds nothing if this node already tracks items or the bar already holds an
                    // item named _DeviceStatus_, so repeated loads and clicks never add a second
                    // set.
                    if (!_toolStripItems.Any() && !IsToolStripCustomized())
                    {
                        // Order on the bar: separator, Show label and drop-down, separator, device
                        // status label and drop-down, separator, last-seen control, separator.
                        // Each item is tracked for later removal.
                        ToolStripItem toolStripSeparator1 = new ToolStripSeparator();
                        TreeListControl.SearchBar.AddToolStripItem(toolStripSeparator1);
                        _toolStripItems.Add(toolStripSeparator1);

                        ToolStripItem toolStripLabel1 = new ToolStripLabel(PatchResources.GetString("CrowdStrike.Show") + ":");
                        TreeListControl.SearchBar.AddToolStripItem(toolStripLabel1);
                        _toolStripItems.Add(toolStripLabel1);

                        ToolStripItem toolStripMenuItem = GetShowToolStripItem();
                        TreeListControl.SearchBar.AddToolStripItem(toolStripMenuItem);
                        _toolStripItems.Add(toolStripMenuItem);

                        ToolStripItem toolStripSeparator2 = new ToolStripSeparator();
                        TreeListControl.SearchBar.AddToolStripItem(toolStripSeparator2);
                        _toolStripItems.Add(toolStripSeparator2);

                        ToolStripItem toolStripLabel2 =
                            new ToolStripLabel(PatchResources.GetString("ColumnHeader.DeviceStatus") + ":");
                        TreeListControl.SearchBar.AddToolStripItem(toolStripLabel2);
                        _toolStripItems.Add(toolStripLabel2);

                        ToolStripItem toolStripItem = GetDeviceStatusToolStripItem();
                        TreeListControl.SearchBar.AddToolStripItem(toolStripItem);
                        _toolStripItems.Add(toolStripItem);

                        ToolStripItem toolStripSeparator3 = new ToolStripSeparator();
                        TreeListControl.SearchBar.AddToolStripItem(toolStripSeparator3);
                        _toolStripItems.Add(toolStripSeparator3);

                        ToolStripItem toolStripItem1 = GetLastSeenToolStripItem();
                        TreeListControl.SearchBar.AddToolStripItem(toolStripItem1);
                        _toolStripItems.Add(toolStripItem1);

                        ToolStripItem toolStripSeparator4 = new ToolStripSeparator();
                        TreeListControl.SearchBar.AddToolStripItem(toolStripSeparator4);
                        _toolStripItems.Add(toolStripSeparator4);
                    }
                }
                else
                {
                    // Only tracked items are removed; controls on the bar that this list does not
                    // hold stay.
                    if (_toolStripItems.Any())
                    {
                        _toolStripItems.ForEach(TreeListControl.SearchBar.RemoveToolStripItem);

                        _toolStripItems.Clear();
                    }
                }
            }
            finally
            {
                TreeListControl.SearchBar.ResumeLayout();
            }
        }

        /// <summary>
        /// Reads the filter state back from the search bar controls by name, so the properties
        /// match the toolbar before a filter run. A drop-down whose Tag is null leaves its filter
        /// unchanged, while the last-seen control always sets both the flag and the date.
        /// </summary>
        private void RefreshFilters()
        {
            for (int i = 0; i < TreeListControl.SearchBar.ToolStripItems.Count; i++)
            {
                var item = TreeListControl.SearchBar.ToolStripItems[i];

                if (item.Name == "_Show_")
                {
                    if ((item as ToolStripDropDownButton).Tag != null)
                    {
                        ShowFilter = (ShowEnum)(item as ToolStripDropDownButton).Tag;
                    }
                }
                else if (item.Name == "_DeviceStatus_")
                {
                    if ((item as ToolStripDropDownButton).Tag != null)
                    {
                        DeviceStatusFilter = (DeviceStatusEnum)(item as ToolStripDropDownButton).Tag;
                    }
                }
                else if (item.Name == "_LastSeen_")
                {
                    LastSeenFilter = ((item as ToolStripControlHost).Control as IncludeLastSeen).CheckBox.Checked;

                    LastSeenDateFilter = ((item as ToolStripControlHost).Control as IncludeLastSeen).DateTimePicker
                                                 .Value.ToShortDateString();
                }
            }
        }

        /// <summary>
        /// The device status drop-down serves as the marker that the filter controls are already on
        /// the search bar.
        /// </summary>
        private bool IsToolStripCustomized()
        {
            for (int i = 0; i < TreeListControl.SearchBar.ToolStripItems.Count; i++)
            {
                string name = TreeListControl.SearchBar.ToolStripItems[i].Name;

                if (name == "_DeviceStatus_")
                {
                    return true;
                }
                
            }

            return false;
        }

        /// <summary>
        /// Builds the last-seen checkbox and date picker host, named _LastSeen_ for RefreshFilters,
        /// and seeds it from the current filter. The handlers are attached after the initial values
        /// are set, so seeding does not start a filter run.
        /// </summary>
        private ToolStripItem GetLastSeenToolStripItem()
        {
            var includeLastSeen = new IncludeLastSeen();

            ToolStripControlHost ret = new ToolStripControlHost(includeLastSeen) { Name = "_LastSeen_" };
            includeLastSeen.CheckBox.Text = PatchResources.GetString("CrowdStrike.IncludeLastSeen") + ":";
            includeLastSeen.CheckBox.Checked = LastSeenFilter;

            // The saved date is restored only while the filter is on; otherwise the picker keeps
            // its own default.
            if (LastSeenFilter && !String.IsNullOrWhiteSpace(LastSeenDateFilter))
            {
                includeLastSeen.DateTimePicker.Value = Convert.ToDateTime(LastSeenDateFilter);
            }

            includeLastSeen.DateTimePicker.ValueChanged += DateTimePicker_ValueChanged;
            includeLastSeen.CheckBox.CheckedChanged += CheckBox_CheckedChanged;

            return ret;
        }

        /// <summary>
        /// The hosted last-seen control is the only ToolStripControlHost among the tracked items,
        /// so First finds it and stores its current date with the new checkbox state.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            LastSeenFilter = (sender as CheckBox).Checked;
            LastSeenDateFilter = ((_toolStripItems.First(c => c is ToolStripControlHost) as ToolStripControlHost)
                                 .Control as IncludeLastSeen).DateTimePicker.Value.ToShortDateString();
            OnFilter();
        }

        /// <summary>
        /// A date change reruns the filter even while the checkbox is off, in which case
        /// LastSeenPredicate keeps every node.
        /// </summary>
        private void DateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            LastSeenDateFilter = (sender as DateTimePicker).Value.ToShortDateString();
            OnFilter();
        }

        /// <summary>
        /// Unknown values fall back to the OK text.
        /// </summary>
        private static string GetDeviceStatusResourceString(DeviceStatusEnum deviceStatus)
        {
            switch (deviceStatus)
            {
                case DeviceStatusEnum.OK:
                    return PatchResources.GetString("DeviceStatus.OK");
                case DeviceStatusEnum.ActionNeeded:
                    return PatchResources.GetString("DeviceStatus.ActionNeeded");
                case DeviceStatusEnum.All:
                    return PatchResources.GetString("DeviceStatus.All");
                default:
                    return PatchResources.GetString("DeviceStatus.OK");
            }
        }

        /// <summary>
        ///     Builds and return a tool strip menu item.
        /// </summary>
        /// <returns>A tool strip menu item</returns>
        private ToolStripItem GetDeviceStatusToolStripItem()
        {
            var toolStripMenuItem = new ToolStripDropDownButton
            {
                Text = PatchResources.GetString("DeviceStatus.All")
            };

            toolStripMenuItem.DropDownItemClicked += DeviceStatusToolStripDropDownButton_DropDownItemClicked;
            toolStripMenuItem.Width = 100;
            toolStripMenuItem.AutoSize = false;
            // The name lets IsToolStripCustomized and RefreshFilters find this button; the Tag
            // holds the selected DeviceStatusEnum.
            toolStripMenuItem.Name = "_DeviceStatus_";
            // Replaces the initializer's text with the text for the current filter, so a rebuilt
            // toolbar shows the saved choice.
            toolStripMenuItem.Text = GetDeviceStatusResourceString(DeviceStatusFilter);
            toolStripMenuItem.Tag = DeviceStatusFilter;

            // One entry per enum member, in value order All, OK, ActionNeeded, each tagged with
            // its value for the click handler.
            Enum.GetNames(typeof(DeviceStatusEnum)).ToList().ForEach(name =>
            {
                var item = toolStripMenuItem.DropDownItems.Add(GetDeviceStatusResourceString((DeviceStatusEnum)Enum.Parse(typeof(DeviceStatusEnum), name)));
                item.Tag = (DeviceStatusEnum)Enum.Parse(typeof(DeviceStatusEnum), name);
            });

            return toolStripMenuItem;
        }

        /// <summary>
        /// Copies the clicked entry's text and tag to the button, updates the filter and reruns it;
        /// RefreshFilters later reads the same tag back.
        /// </summary>
        private void DeviceStatusToolStripDropDownButton_DropDownItemClicked(object sender,
            ToolStripItemClickedEventArgs e)
        {
            (sender as ToolStripDropDownButton).Text = e.ClickedItem.Text;
            var status = (DeviceStatusEnum)e.ClickedItem.Tag;
            (sender as ToolStripDropDownButton).Tag = status;
            DeviceStatusFilter = status;

            OnFilter();
        }

        /// <summary>
        ///     Builds and return a tool strip menu item.
        /// </summary>
        /// <returns>A tool strip menu item</returns>
        private ToolStripItem GetShowToolStripItem()
        {
            var toolStripMenuItem = new ToolStripDropDownButton
            {
                Text = PatchResources.GetString("Show.All")
            };

            toolStripMenuItem.DropDownItemClicked += ShowToolStripDropDownButton_DropDownItemClicked;
            toolStripMenuItem.Width = 100;
            toolStripMenuItem.AutoSize = false;
            // Named _Show_ so RefreshFilters can find it; the Tag holds the selected ShowEnum.
            toolStripMenuItem.Name = "_Show_";
            toolStripMenuItem.Text = GetShowResourceString(ShowFilter);
            toolStripMenuItem.Tag = ShowFilter;

            // Entries in value order All, EPM_Managed, EPM_Unmanaged, each tagged with its value.
            Enum.GetNames(typeof(ShowEnum)).ToList().ForEach(name =>
            {
                var item = toolStripMenuItem.DropDownItems.Add(GetShowResourceString((ShowEnum)Enum.Parse(typeof(ShowEnum), name)));
                item.Tag = (ShowEnum)Enum.Parse(typeof(ShowEnum), name);
            });

            return toolStripMenuItem;
        }

        /// <summary>
        /// Same steps as the device status handler, for the Show choice.
        /// </summary>
        private void ShowToolStripDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            (sender as ToolStripDropDownButton).Text = e.ClickedItem.Text;
            var show = (ShowEnum)e.ClickedItem.Tag;
            (sender as ToolStripDropDownButton).Tag = show;
            ShowFilter = show;
            OnFilter();
        }

        /// <summary>
        /// Unknown values fall back to the EPM-managed text.
        /// </summary>
        private string GetShowResourceString(ShowEnum show)
        {
            switch (show)
            {
                case ShowEnum.EPM_Managed:
                    return PatchResources.GetString("Show.EPM_Managed");
                case ShowEnum.EPM_Unmanaged:
                    return PatchResources.GetString("Show.EPM_Unmanaged");
                case ShowEnum.All:
                    return PatchResources.GetString("Show.All");
                default:
                    return PatchResources.GetString("Show.EPM_Managed");
            }
        }

        /// <summary>
        /// Returns the list row that shows this node, or builds one from the node's properties when
        /// no row does.
        /// </summary>
        private WinConsoleListViewItem GetListViewItem(CrowdStrikeDeviceNode node)
        {
            // We should NOT use ListView.VirtualItems[index].TreeNode because it re-uses memory so its doesn't contain the correct TreeNode every time
            foreach (WinConsoleListViewItem item in ListView.VirtualItems)
            {
                // Reference comparison: only the same node instance matches, and OnFilter creates
                // new nodes on every run.
                if (item.TreeNode == node)
                {
                    return item;
                }
            }

            // The nodes a search filters are new ones that the list does not show, so their row is
            // built from the node: each column's text is the node's property that the column names.
            var row = new WinConsoleListViewItem(node);
            // Column 0 fills the row's main text and the rest become sub-items, so SubItems lines
            // up with the column index SearchPredicate uses.
            for (int i = 0; i < ListView.Columns.Count; i++)
            {
                // A column without a field, or a field with no matching property on
                // CrowdStrikeDeviceNode, yields an empty string.
                string text = Convert.ToString(typeof(CrowdStrikeDeviceNode).GetProperty(ListView.Columns[i]?.Fields?[0] ?? "")?.GetValue(node, null));
                if (i == 0) row.Text = text; else row.SubItems.Add(text);
            }

            return row;
        }

        /// <summary>
        /// Reruns all filters. It syncs the properties from the toolbar, shows a single Searching
        /// row, then rebuilds and filters the nodes in the background and binds the result.
        /// </summary>
        private void OnFilter()
        {
            RefreshFilters();

            var listItemsUnfiltered = new List<CrowdStrikeDeviceNode>();

            if (_cancellationTokenSourceForSearching == null)
            {
                _cancellationTokenSourceForSearching = new CancellationTokenSource();
            }
            else
            {
                // Cancelling the previous token stops a still-pending older result from replacing
                // this one.
                _cancellationTokenSourceForSearching.Cancel();

                _cancellationTokenSourceForSearching = new CancellationTokenSource();
            }

            // Placeholder with ComputerIdn -1 and every text set to the Searching string, replaced
            // when the filtered list arrives.
            ListView.DataSource = new ArrayList
            {
                new CrowdStrikeDeviceNode(new CrowdStrikeDevice
                {
                    ComputerIdn = -1,
                    DeviceId = PatchResources.GetString("CrowdStrike.Searching"),
                    DeviceStatus = 0,
                    DeviceStatusLocalized = PatchResources.GetString("CrowdStrike.Searching"),
                    Reason = PatchResources.GetString("CrowdStrike.Searching"),
                    DeviceName = PatchResources.GetString("CrowdStrike.Searching"),
                    VersionReportedByCrowdStrike = PatchResources.GetString("CrowdStrike.Searching"),
                    VersionReportedByEpm = PatchResources.GetString("CrowdStrike.Searching"),
                    CrowdStrikeAgentLastSeen = null,
                    AgentStatus = PatchResources.GetString("CrowdStrike.Searching"),
                    DeviceIP = PatchResources.GetString("CrowdStrike.Searching"),
                    DeviceOs = PatchResources.GetString("CrowdStrike.Searching"),
                    DeviceOwner = PatchResources.GetString("CrowdStrike.Searching"),
                    HasCrowdStrikeAgentInstalled = false,
                    HasEpmAgentInstalled = false,
                    SWLastScanDate = null,
                    SerialNumber = PatchResources.GetString("CrowdStrike.Searching"),
                }, PatchResources.GetString("CrowdStrike.Searching"))
            };

            Task.Factory
                .StartNew(() =>
                {
                    // Loads and caches the scope's devices if none are cached yet, as
                    // OnShowListItems does.
                    if (!CrowdStrikeRootNode.Devices.ContainsKey(SecurityActivityForm.ActualScopeList))
                    {
                        CrowdStrikeRootNode.Devices[SecurityActivityForm.ActualScopeList] =
                            CrowdStrikeDevice.GetCrowdStrikeDevices(SecurityActivityForm
                                .ActualScopeList);
                    }

                    // Nodes are rebuilt from the cache on every run, with the same non-blank IP
                    // rule and ComputerIdn-or-IP key as the initial load.
                    CrowdStrikeRootNode.Devices[SecurityActivityForm.ActualScopeList]
                        .Where(d => !string.IsNullOrWhiteSpace(d.DeviceIP)).ToList().ForEach(d =>
                        {
                            listItemsUnfiltered.Add(d.ComputerIdn != null
                                ? new CrowdStrikeDeviceNode(d, d.ComputerIdn.Value)
                                : new CrowdStrikeDeviceNode(d, d.DeviceIP));
                        });

                    var listItems = listItemsUnfiltered.ToList();

                    // FindAll keeps the nodes for which the combined predicate is true.
                    return listItems.FindAll(And(Filters.ToArray()));
                })
                .ContinueWith(filteredList =>
                {
                    // The result is bound on the list control's own thread through Invoke.
                    ListView.Invoke((MethodInvoker)(() => ListView.DataSource = new ArrayList(filteredList.Result)));
                    
                }, _cancellationTokenSourceForSearching.Token);
        }

        /// <summary>
        /// Search text changes take the same path, so the toolbar filters apply together with the
        /// search.
        /// </summary>
        public override void OnSearch()
        {
            OnFilter();
        }

        /// <summary>
        /// Combines predicates into one that is true only if all are, checked in array order and
        /// stopping at the first false; with no predicates every item passes.
        /// </summary>
        private static Predicate<T> And<T>(params Predicate<T>[] predicates)
        {
            return item =>
            {
                foreach (var predicate in predicates)
                {
                    if (!predicate(item)) return false;
                }

                return true;
            };
        }

        /// <summary>
        /// The node offers no properties or import, and the import menu option is hidden.
        /// </summary>
        public override bool CanProperties => false;

        public override bool CanImport => false;

        public override bool HideImportMenuOption => true;
    }
}
