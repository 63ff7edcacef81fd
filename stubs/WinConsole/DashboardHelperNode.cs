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
                    DrawCharts(_panel, this);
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
                    _panel = ChartsPanel(this);
                else
                    DrawCharts(_panel, this);
                return _panel;
            }
        }

        public override void ShowContextMenu(WinConsoleContextMenu menu)
        {
            base.ShowContextMenu(menu);
            if (_dashboard != null)
                menu.Add("@" + Resources.GetString("MenuItemAddCharts"), (s, e) => AddCharts(), false, true);
        }

        /// <summary>Lets the user pick chart classes of the loaded plug-ins; each one picked is added to the dashboard,
        /// which is saved, and the charts are drawn again.</summary>
        private void AddCharts()
        {
            using (AddChartsForm form = new AddChartsForm())
            {
                if (form.ShowDialog(Global.MainForm) != DialogResult.OK)
                    return;
                foreach (Type type in form.SelectedChartTypes)
                    _dashboard.Charts.Add(new DBChart { Assembly = type.Assembly.GetName().Name, Classname = type.FullName });
            }
            _dashboard.SaveToDB();
            if (_panel != null)
                DrawCharts(_panel, this);
        }

        private readonly Dictionary<IChartDataProvider3, DBChart> _dbCharts = new Dictionary<IChartDataProvider3, DBChart>();

        /// <summary>A chart of the dashboard keeps its edited settings in the dashboard, which is saved.</summary>
        protected internal override void OnChartEdited(IChartDataProvider3 chart)
        {
            DBChart dbChart;
            if (!_dbCharts.TryGetValue(chart, out dbChart))
                return;
            dbChart.Settings = chart.Settings;
            _dashboard.SaveToDB();
        }

        /// <summary>The dashboard's charts, then the charts this node and its children provide.</summary>
        public override List<IChartDataProvider3> ChartProviders()
        {
            List<IChartDataProvider3> providers = new List<IChartDataProvider3>();
            _dbCharts.Clear();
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
                    _dbCharts[provider] = chart;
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

        /// <summary>A panel of a node's charts, as a dashboard shows them.</summary>
        public static FlowLayoutPanel ChartsPanel(TreeListNode node)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoScroll = true, BackColor = Color.White, Dock = DockStyle.Fill };
            DrawCharts(panel, node);
            return panel;
        }

        private static void DrawCharts(FlowLayoutPanel panel, TreeListNode node)
        {
            panel.SuspendLayout();
            panel.Controls.Clear();
            foreach (IChartDataProvider3 provider in node.ChartProviders())
            {
                IChartDataProvider3 chart = provider;
                try
                {
                    panel.Controls.Add(DrawChart(chart, () =>
                    {
                        node.OnChartEdited(chart);
                        DrawCharts(panel, node);
                    }));
                }
                catch (Exception e)
                {
                    RollingLog.Log("Dashboard chart {0} failed: {1}", provider.Title, e.Message);
                }
            }
            panel.ResumeLayout();
        }

        /// <summary>
        /// A chart as a box titled with the provider's title, listing its table (Mono's chart control draws nothing);
        /// double-clicking a row hands it to the provider; its Properties command opens the provider's dialog.
        /// </summary>
        private static Control DrawChart(IChartDataProvider3 provider, Action edited)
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
            list.ContextMenu = new ContextMenu(new[]
            {
                new MenuItem(Resources.GetString("MenuItem.Properties"), (s, e) =>
                {
                    if (provider.PropertiesDialog())
                        edited();
                }),
            });
            box.Controls.Add(list);
            return box;
        }
    }

    /// <summary>The console's chart picker: the chart classes of the loaded plug-ins, by their titles.</summary>
    public class AddChartsForm : Form
    {
        private readonly CheckedListBox _charts = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public AddChartsForm()
        {
            Text = Resources.GetString("MenuItemAddCharts");
            Width = 400;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            foreach (Type type in FormMain.PluginTypes(typeof(IChartDataProvider3)))
                _charts.Items.Add(new ChartChoice(type));
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = Resources.GetString("ButtonText.Cancel"), DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = Resources.GetString("ButtonText.OK"), DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_charts);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public IEnumerable<Type> SelectedChartTypes
        {
            get { return _charts.CheckedItems.Cast<ChartChoice>().Select(c => c.Type); }
        }

        private class ChartChoice
        {
            public readonly Type Type;
            private readonly string _title;

            public ChartChoice(Type type)
            {
                Type = type;
                try
                {
                    _title = ((IChartDataProvider3)Activator.CreateInstance(type)).Title;
                }
                catch (Exception e)
                {
                    RollingLog.Log("Chart {0} has no title: {1}", type.FullName, e.Message);
                }
                if (string.IsNullOrEmpty(_title))
                    _title = type.Name;
            }

            public override string ToString()
            {
                return _title;
            }
        }
    }
}
