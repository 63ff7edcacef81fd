/*
 * Wraps a chart, identified by a display name and a view ID, and forwards lifecycle calls to the
 * view model of its lazily created view. View creates the control through ChartViewLocator on
 * first access and caches it. Every operation casts that view to IChartView. When the cast fails
 * or no view model is set, an operation does nothing, and a Can check answers false.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Charts
{
    public class Chart
    {
        public Chart(string name, ChartViewLocator.ViewID viewId)
        {
            Name = name;
            ViewId = viewId;
        }

        /// <summary>
        /// Cache for the created view. It stays null until View is first read with an ID other than
        /// None.
        /// </summary>
        private UIElement view = null;
        public void Init()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return;

            chartView.ViewModel.Init();
        }
        public bool CanRefresh()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return false;

            return chartView.ViewModel.CanRefresh();
        }
        public void Refresh()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return;

            chartView.ViewModel.Refresh();
        }

        public void Clear()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return;

            chartView.ViewModel.ClearData();
        }
        public void Export()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return;

            chartView.ViewModel.Export();
        }
        public bool CanExport()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return false;

            return chartView.ViewModel.CanExportData();
        }
        public void Report()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return;

            chartView.ViewModel.Report();
        }
        public bool CanReport()
        {
            IChartView chartView = View as IChartView;
            if (chartView == null || chartView.ViewModel == null)
                return false;

            return chartView.ViewModel.CanReportData();
        }

        public string Name { get; set; }
        public ChartViewLocator.ViewID ViewId { get; set; }

        public UIElement View {
            get
            {
                // ViewID.None skips creation. A null from the locator leaves the cache empty, so
                // the next read asks the locator again. Example: a Chart built with
                // ViewID.AuditsAdvisor gets one AuditsAdvisorView on its first read and that same
                // instance on every later read.
                if ((view == null) && (ViewId != ChartViewLocator.ViewID.None))
                    view = ChartViewLocator.GetChartView(ViewId);

                return view;
            }
        }
    }
}
