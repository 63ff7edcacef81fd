/*
 * Shows a rolling list of realtime service events in a tab. SignalEvent posts each event to the UI
 * thread, trims the list, builds a row whose Tag holds the event and picks its icon with
 * RefreshIcon. Selecting a row attaches the context menu only for file events whose row shows the
 * Deny icon. The menu handlers read the selected row's Tag to do three things: add a trusted file
 * through the service after password authorization, toggle notification through EventCache, or
 * create an admin request.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public partial class FormEvents : Form, IFormTab
    {
        /// <summary>
        /// Values are assigned directly to ImageIndex, so their order must match the image list
        /// order: remove, ok, information, add.
        /// </summary>
        enum ItemImage
        {
            Deny,
            Allow,
            Info,
            ExceptionCreated
        }

        readonly ListViewColumnSorter eventsLVsort;
        readonly LDSecSvc service;
        readonly Configuration config;
        readonly string DateFormat;

        public ListView EventListView => eventsLV;

        public FormEvents(LDSecSvc service, Configuration config)
        {
            this.InitializeComponent();

            this.service = service;
            this.config = config;

            // With en-US patterns this gives "h:mm tt, M/d/yyyy". The same string formats the date
            // column and is handed to the sorter.
            DateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern + ", " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            this.eventsLVsort = new ListViewColumnSorter(DateFormat);
            this.eventsLV.ListViewItemSorter = this.eventsLVsort;
            this.eventsLV.Columns[0].Tag = ListViewColumnSorter.Type.EventsLvDateTime;
        }

        private void ReportEvents_Load(object sender, EventArgs e)
        {
            Utils.MakeRowSelect(this.eventsLV.Handle);
        }

        public void SignalEvent(ServiceRealtimeEvent realtimeEvent)
        {
            // BeginInvoke returns at once, so the signalling thread never waits on the UI. Posted
            // events are applied on the UI thread in the order they were posted.
            this.BeginInvoke(new Action(() => 
            {
                // The same lock is taken by ClearEventList.
                lock (eventsLV)
                {
                    //Max items
                    if (eventsLV.Items.Count > 100)
                    {
                        // The display order follows the chosen sort, so the oldest row is found by
                        // its event time. The count stays at most 101: remove at 101, then insert.
                        ListViewItem oldest = eventsLV.Items[0];
                        foreach (ListViewItem candidate in eventsLV.Items)
                        {
                            // Compares the stored event times, not the displayed text. With "<=",
                            // a tie picks the later row in display order.
                            if (((ServiceRealtimeEvent)candidate.Tag).dateTime <= ((ServiceRealtimeEvent)oldest.Tag).dateTime)
                            {
                                oldest = candidate;
                            }
                        }
                        eventsLV.Items.Remove(oldest);
                    }

                    ListViewItem item = new ListViewItem();
                    item.Text = realtimeEvent.dateTime.ToString(DateFormat);
                    item.SubItems.Add(realtimeEvent.Operation);

                    // Only file events fill the program column. Other events get an empty cell, so
                    // the target still lands in the fourth column.
                    if (realtimeEvent.info is ServiceRealtimeEvent.FileEventInfo)
                    {
                        item.SubItems.Add(Utils.GetFileName(((ServiceRealtimeEvent.FileEventInfo)realtimeEvent.info).source));
                    }
                    else
                    {
                        item.SubItems.Add("");
                    }

                    item.SubItems.Add(realtimeEvent.target);

                    // Every handler below casts Tag back to ServiceRealtimeEvent, so each row must
                    // carry one.
                    item.Tag = realtimeEvent;
                    RefreshIcon(item);

                    eventsLV.Items.Insert(0, item);
                }}
            ));
        }

        /// <summary>
        /// A created exception overrides the event's action. Any action other than Allow or Info
        /// shows the Deny icon, and the Deny icon is what enables the context menu.
        /// </summary>
        void RefreshIcon(ListViewItem item)
        {
            ServiceRealtimeEvent realtimeEvent = (ServiceRealtimeEvent)item.Tag;

            var fileEvent = realtimeEvent.info as ServiceRealtimeEvent.FileEventInfo;
            if (fileEvent != null && fileEvent.ExceptionCreated)
            {
                item.ImageIndex = (int)ItemImage.ExceptionCreated;
                return;
            }


            switch (realtimeEvent.action)
            {
            case ServiceRealtimeEvent.Action.Allow:
                item.ImageIndex = (int)ItemImage.Allow;
                break;
            case ServiceRealtimeEvent.Action.Info:
                item.ImageIndex = (int)ItemImage.Info;
                break;
            default:
                item.ImageIndex = (int)ItemImage.Deny;
                break;
            }
        }

        private void eventsLV_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListViewColumnSorter.OnColumnClickSort(e, eventsLV);
        }

        private void eventsMenu_Opening(object sender, CancelEventArgs e)
        {
            // Cancelling stops the menu from opening when nothing is selected.
            if (eventsLV.SelectedItems.Count < 1)
            {
                e.Cancel = true;
                return;
            }
            ListViewItem item = eventsLV.SelectedItems[0];

            if (((ServiceRealtimeEvent)item.Tag).info is ServiceRealtimeEvent.FileEventInfo)
            {
                var lna = ((ServiceRealtimeEvent.FileEventInfo)((ServiceRealtimeEvent)item.Tag).info).LearnNotAllowed;
                learnGloballyMenuItem.Enabled = learnLocallyMenuItem.Enabled = !lna;
            }
            else
            {
                learnGloballyMenuItem.Enabled = learnLocallyMenuItem.Enabled = false;
            }

            // Visibility of the local item follows configuration, independently of whether it is
            // enabled.
            learnLocallyMenuItem.Visible = config.UseLocalPermissionList;
        }

        private void infoMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both learn items share this handler, and the sender tells global from local.
        /// Authorization is checked before the selection.
        /// </summary>
        private void learnMenuItem_Click(object sender, EventArgs e)
        {
            if (PasswordManager.Authorize(PasswordManager.Operation.CertifyFile) == false)
            {
                return;
            }

            if (eventsLV.SelectedItems.Count == 0)
            {
                return;
            }

            bool global = (sender == learnGloballyMenuItem);//Global or Local

            ListViewItem item = eventsLV.SelectedItems[0];
            ServiceRealtimeEvent realtimeEvent = (ServiceRealtimeEvent)item.Tag;

            if (realtimeEvent.info is ServiceRealtimeEvent.FileEventInfo)
            {
                var info = (ServiceRealtimeEvent.FileEventInfo)realtimeEvent.info;
                service.TrustedFilesAdd(global, info.sha1, info.source, info.requiredPermissions, true, realtimeEvent.pid, 0);
                // Marking the exception switches the icon away from Deny. Rerunning the selection
                // logic with null arguments then detaches the menu from this row.
                info.ExceptionCreated = true;
                RefreshIcon(item);
                eventsLV_ItemSelectionChanged(sender, null);
            }
        }

        /// <summary>
        /// Ignores its arguments, which may be null, and always looks at the current selection. Any
        /// row that is not a denied file event leaves the list without a menu.
        /// </summary>
        private void eventsLV_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem item = null;
            if (eventsLV.SelectedItems.Count > 0)
            {
                item = eventsLV.SelectedItems[0];
            }

            if (item != null && ((ServiceRealtimeEvent)item.Tag).info is ServiceRealtimeEvent.FileEventInfo)
            {
                ServiceRealtimeEvent realtimeEvent = (ServiceRealtimeEvent)item.Tag;
                if (item.ImageIndex == (int)ItemImage.Deny)
                {
                    var info = (ServiceRealtimeEvent.FileEventInfo)realtimeEvent.info;
                    eventsLV.ContextMenuStrip = eventsMenu;
                    // Checked means the source is not permanent in EventCache.
                    notifyViolationsMenuItem.Checked = !EventCache.IsPermanent(info.source);
                    learnGloballyMenuItem.Visible = !info.LearnNotAllowed;
                    learnLocallyMenuItem.Visible = !info.LearnNotAllowed && config.UseLocalPermissionList;
                    requestExceptionToolStripMenuItem.Visible = info.userExceptionRequestAllowed;
                    return;
                }
            }

            eventsLV.ContextMenuStrip = null;
        }

        private void notifyViolationsMenuItem_Click(object sender, EventArgs e)
        {
            if (eventsLV.SelectedItems.Count > 0)
            {
                ListViewItem item = eventsLV.SelectedItems[0];

                if (((ServiceRealtimeEvent)item.Tag).info is ServiceRealtimeEvent.FileEventInfo)
                {
                    var info = (ServiceRealtimeEvent.FileEventInfo)((ServiceRealtimeEvent)item.Tag).info;
                    // The current check state is passed as is and then flipped. For example,
                    // Checked true calls SetPermanent(source, true), and the item shows false,
                    // matching the !IsPermanent rule above.
                    var check = notifyViolationsMenuItem.Checked;
                    EventCache.SetPermanent(info.source, check);
                    notifyViolationsMenuItem.Checked = !check;
                }
            }
        }

        private void tsBtnClearEvents_Click(object sender, EventArgs e)
        {
            eventsLV.Items.Clear();
        }

        /// <summary>
        /// IFormTab hooks that this tab leaves empty.
        /// </summary>
        public void OnTabActivate()
        {
        }

        public void OnTabDeactivate()
        {
        }

        public void ContentRefresh()
        {
        }

        private void requestExceptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (eventsLV.SelectedItems.Count > 0)
            {
                ListViewItem item = eventsLV.SelectedItems[0];

                if (((ServiceRealtimeEvent)item.Tag).info is ServiceRealtimeEvent.FileEventInfo)
                {
                    ServiceRealtimeEvent realtimeEvent = (ServiceRealtimeEvent)item.Tag;
                    // The Deny icon is checked again, so a row that has since gained an exception
                    // creates no request.
                    if (item.ImageIndex == (int)ItemImage.Deny)
                    {
                        AdminRequest.Create(
                            realtimeEvent.eventType,
                            (ServiceRealtimeEvent.FileEventInfo)realtimeEvent.info,
                            realtimeEvent.configGUID);
                    }
                }
            }
        }

        public void ClearEventList()
        {
            // Unlike SignalEvent, Invoke blocks the caller until the list has been cleared.
            this.Invoke(new Action(() =>
            {
                lock (eventsLV)
                {
                    eventsLV.Items.Clear();
                }
            }));
        }
    }
}
