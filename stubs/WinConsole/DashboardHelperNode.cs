// Stand-in for the console's dashboard node: a tree node that shows, in place of its list, the charts of its
// dashboard and the chart providers among its own and its children's charts, for the definition kind, filter and scope
// it is set to.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.WinConsole.Charts;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class DashboardHelperNode : TreeListNode, IDashboardHelper
    {
        private readonly EDashboard _dashboard;
        private int _scopeIdn;

        public DashboardHelperNode(EDashboard dashboard, VulnerabilityType vulType, int filterIdn, int scopeIdn)
            : base(dashboard == null ? "" : dashboard.Name)
        {
            _dashboard = dashboard;
            CurrentVulType = vulType;
            CurrentFilterIdn = filterIdn;
            _scopeIdn = scopeIdn;
        }

        public VulnerabilityType CurrentVulType { get; set; }

        public int CurrentFilterIdn { get; set; }

        /// <summary>The scope the charts count devices of; setting it redraws them.</summary>
        public int CurrentScopeIdn
        {
            get { return _scopeIdn; }
            set
            {
                _scopeIdn = value;
                if (_panel != null)
                    DrawCharts();
            }
        }

        public override bool UsePanel
        {
            get { return true; }
        }

        private FlowLayoutPanel _panel;

        public override Control Panel
        {
            get
            {
                if (_panel == null)
                    _panel = new FlowLayoutPanel { AutoScroll = true, BackColor = Color.White };
                DrawCharts();
                return _panel;
            }
        }

        /// <summary>The dashboard's charts, then the charts this node and its children provide.</summary>
        public List<IChartDataProvider3> ChartProviders()
        {
            List<IChartDataProvider3> providers = new List<IChartDataProvider3>();
            if (_dashboard != null)
            {
                foreach (DBChart chart in _dashboard.Charts)
                {
                    Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(chart.Classname, false, true)).FirstOrDefault(t => t != null);
                    IChartDataProvider3 provider = type == null ? null : Activator.CreateInstance(type) as IChartDataProvider3;
                    if (provider == null)
                    {
                        RollingLog.Log("Dashboard {0}: no chart class {1}", _dashboard.Name, chart.Classname);
                        continue;
                    }
                    provider.Settings = chart.Settings;
                    providers.Add(provider);
                }
            }
            ShowTreeNodes();
            providers.AddRange(GetChartDataProviders().OfType<IChartDataProvider3>());
            foreach (TreeNode child in Nodes)
            {
                if (child is IChartDataProvider3)
                    providers.Add((IChartDataProvider3)child);
                else if (child is TreeListNode)
                    providers.AddRange(((TreeListNode)child).GetChartDataProviders().OfType<IChartDataProvider3>());
            }
            foreach (IChartDataProvider3 provider in providers)
                provider.DashboardHelper = this;
            return providers;
        }

        private void DrawCharts()
        {
            _panel.SuspendLayout();
            _panel.Controls.Clear();
            foreach (IChartDataProvider3 provider in ChartProviders())
            {
                try
                {
                    _panel.Controls.Add(DrawChart(provider));
                }
                catch (Exception e)
                {
                    RollingLog.Log("Dashboard chart {0} failed: {1}", provider.Title, e.Message);
                }
            }
            _panel.ResumeLayout();
        }

        /// <summary>
        /// A chart as a box titled with the provider's title, listing its table (Mono's chart control draws nothing);
        /// double-clicking a row hands it to the provider.
        /// </summary>
        private static Control DrawChart(IChartDataProvider3 provider)
        {
            DataTable table = provider.GetChartData() ?? new DataTable();
            GroupBox box = new GroupBox { Text = provider.Title, Width = provider is IChartDataProvider_DoubleWide ? 640 : 320, Height = 240 };
            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            foreach (DataColumn column in table.Columns)
                list.Columns.Add(column.ColumnName, column.Ordinal == 0 ? 140 : 80);
            foreach (DataRow row in table.Rows)
                list.Items.Add(new ListViewItem(row.ItemArray.Select(v => Convert.ToString(v)).ToArray()) { Tag = row });
            list.DoubleClick += (s, e) =>
            {
                if (list.SelectedItems.Count > 0 && table.Columns.Count > 1)
                    provider.DoubleClick(new RowHelper((DataRow)list.SelectedItems[0].Tag), table.Columns[1].ColumnName);
            };
            box.Controls.Add(list);
            return box;
        }
    }
}
