// Stand-in for the distribution UI's target list: the devices, queries and time zones a task is to run on; devices
// and saved queries dropped on it from the console's trees and lists are added, Delete removes the selected ones.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.WinConsole;
using TaskQuery = CyviVia.ManagementSuite.SoftwareDistribution.Business.TaskQuery;

namespace CyviVia.ManagementSuite.SoftwareDistribution.WinUI.Controls
{
    public class TargetsControl : UserControl
    {
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        private readonly CheckBox _wakeUp = new CheckBox { Dock = DockStyle.Bottom, Text = Resources.GetString("TargetsControl.WakeUp") };

        public TargetsControl()
        {
            _list.Columns.Add(Resources.GetString("ColumnHeader.Name"), 220);
            _list.Columns.Add(Resources.GetString("ColumnHeader.Type"), 100);
            Controls.Add(_list);
            Controls.Add(_wakeUp);
            _wakeUp.Visible = false;
            _list.AllowDrop = true;
            _list.DragEnter += (s, e) => e.Effect = Dropped(e).Count > 0 ? DragDropEffects.Copy : DragDropEffects.None;
            _list.DragDrop += (s, e) => Add(Dropped(e));
            _list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Delete) RemoveSelected(); };
        }

        public List<Target> TargetedObjects { get; set; }
        public List<TaskQuery> TargetedQueries { get; set; }
        public List<TargetTimeZone> TargetedTimeZones { get; set; }

        /// <summary>The wake-up choice is offered.</summary>
        public bool AllowWOL
        {
            get { return _wakeUp.Visible; }
            set { _wakeUp.Visible = value; }
        }

        /// <summary>The devices are woken up for the task.</summary>
        public bool WOLEnabled
        {
            get { return _wakeUp.Checked; }
            set { _wakeUp.Checked = value; }
        }

        /// <summary>Raised after the user added targets.</summary>
        public event EventHandler OnAfterAdd;

        /// <summary>Raised after the user removed targets.</summary>
        public event EventHandler OnAfterRemove;

        /// <summary>Shows the targets set before.</summary>
        public void InitControl()
        {
            TargetedObjects = TargetedObjects ?? new List<Target>();
            TargetedQueries = TargetedQueries ?? new List<TaskQuery>();
            TargetedTimeZones = TargetedTimeZones ?? new List<TargetTimeZone>();
            _list.Items.Clear();
            foreach (Target target in TargetedObjects)
                _list.Items.Add(new ListViewItem(new[] { target.Name, target.TypeOfTarget.ToString() }) { Tag = target });
            foreach (TaskQuery query in TargetedQueries)
                _list.Items.Add(new ListViewItem(new[] { query.Name, TargetType.DbQuery.ToString() }) { Tag = query });
            foreach (TargetTimeZone zone in TargetedTimeZones)
                _list.Items.Add(new ListViewItem(new[] { zone.Name, "TimeZone" }) { Tag = zone });
        }

        /// <summary>The devices and saved queries among the dragged nodes, as targets.</summary>
        private static List<object> Dropped(DragEventArgs e)
        {
            List<object> targets = new List<object>();
            TreeListNodeCollection nodes = e.Data.GetData(typeof(TreeListNodeCollection)) as TreeListNodeCollection;
            if (nodes == null)
                return targets;
            foreach (TreeListNode node in nodes)
            {
                Computer computer = node as Computer;
                if (computer != null)
                    targets.Add(new TargetMachine(new MACHINE_DATA { objid = computer.ID, szDisplayName = computer.DisplayName, szHostName = computer.HostName, szIP = computer.IpAddress, szDeviceID = computer.DeviceID }, false, 0, null));
                else if (node is NetworkView.QueryNode)
                    targets.Add(new TaskQuery(node.Text, TaskQuery.DbQueryType, node.ID));
            }
            return targets;
        }

        /// <summary>Adds the devices and queries not targeted yet.</summary>
        public void Add(List<object> targets)
        {
            InitControl();
            foreach (object target in targets)
            {
                if (target is Target && !TargetedObjects.Exists(t => t.Id == ((Target)target).Id))
                    TargetedObjects.Add((Target)target);
                else if (target is TaskQuery && !TargetedQueries.Exists(q => q.Id == ((TaskQuery)target).Id))
                    TargetedQueries.Add((TaskQuery)target);
            }
            InitControl();
            if (OnAfterAdd != null)
                OnAfterAdd(this, EventArgs.Empty);
        }

        /// <summary>Removes the selected targets.</summary>
        public void RemoveSelected()
        {
            if (_list.SelectedItems.Count == 0)
                return;
            foreach (ListViewItem item in _list.SelectedItems)
            {
                TargetedObjects.Remove(item.Tag as Target);
                TargetedQueries.Remove(item.Tag as TaskQuery);
                TargetedTimeZones.Remove(item.Tag as TargetTimeZone);
            }
            InitControl();
            if (OnAfterRemove != null)
                OnAfterRemove(this, EventArgs.Empty);
        }
    }
}
