// Stand-in for the Telerik charts: each series lists its items, and picking one is the chart's selection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    public abstract class RadChartBase : Control
    {
        private readonly ObservableCollection<ChartSeries> series = new ObservableCollection<ChartSeries>();
        private readonly ObservableCollection<ChartSelectionBehavior> behaviors = new ObservableCollection<ChartSelectionBehavior>();

        protected RadChartBase()
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(ItemsControl));
            panel.SetValue(ItemsControl.ItemsSourceProperty, series);
            // This ItemsControl template lists the series, each a list box of its items; the
            // Telerik chart draws series as a plot instead.
            Template = new ControlTemplate(GetType()) { VisualTree = panel };
            behaviors.CollectionChanged += (sender, e) =>
            {
                foreach (ChartSelectionBehavior behavior in behaviors)
                    behavior.Chart = this;
            };
        }

        public ObservableCollection<ChartSeries> Series
        {
            get { return series; }
        }

        public ObservableCollection<ChartSelectionBehavior> Behaviors
        {
            get { return behaviors; }
        }

        internal void OnPointsSelected(IList<DataPoint> removed, IList<DataPoint> added)
        {
            foreach (ChartSelectionBehavior behavior in behaviors)
                behavior.OnSelectionChanged(new ChartSelectionChangedEventArgs(removed, added));
        }
    }

    public class RadCartesianChart : RadChartBase
    {
    }

    public class RadPieChart : RadChartBase
    {
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A series shows its items as a list; selecting items selects their points.
    /// </summary>
    public abstract class ChartSeries : ListBox
    {
        /// <summary>
        /// Selecting list rows stands in for clicking points on the Telerik chart; each change
        /// wraps the items in new DataPoint objects and reports them to the enclosing chart's
        /// behaviors.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            RadChartBase chart = this.ParentOfType<RadChartBase>();
            if (chart != null)
                chart.OnPointsSelected(e.RemovedItems.Cast<object>().Select(item => new DataPoint(item)).ToList(),
                    e.AddedItems.Cast<object>().Select(item => new DataPoint(item)).ToList());
        }
    }

    public class BarSeries : ChartSeries
    {
    }

    public class PieSeries : ChartSeries
    {
    }

    public class DataPoint
    {
        public DataPoint(object dataItem)
        {
            DataItem = dataItem;
        }

        /// <summary>
        /// The item of the series' source that the point shows.
        /// </summary>
        public object DataItem { get; private set; }
    }

    public class ChartSelectionBehavior
    {
        public event EventHandler<ChartSelectionChangedEventArgs> SelectionChanged;

        public RadChartBase Chart { get; internal set; }

        internal void OnSelectionChanged(ChartSelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }
    }

    public class ChartSelectionChangedEventArgs : EventArgs
    {
        public ChartSelectionChangedEventArgs(IList<DataPoint> removedPoints, IList<DataPoint> addedPoints)
        {
            RemovedPoints = removedPoints;
            AddedPoints = addedPoints;
        }

        public IList<DataPoint> AddedPoints { get; private set; }
        public IList<DataPoint> RemovedPoints { get; private set; }
    }
}
