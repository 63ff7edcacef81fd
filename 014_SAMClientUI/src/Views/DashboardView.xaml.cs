/*
 * Shows the dashboard. The advisor chart is placed once at construction, and the selected chart's
 * view is swapped into chartGrid whenever a selection-change message arrives. Activate registers
 * two messenger handlers and picks the first chart when none is selected. Deactivate removes those
 * handlers, so calls to the two should be paired around the time the view is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Common;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    public partial class DashboardView : CyviVia.ManagementSuite.Controls.LDUserControl
    {
        private IDashboardViewModel viewModel;
        
        public DashboardView(IDashboardViewModel model)
        {
            InitializeComponent();
            ViewModel = model;

            // Clearing before adding keeps exactly one chart view in the advisor area. Init runs
            // only after the view has been placed in the panel.
            advisorChart.Children.Clear();
            advisorChart.Children.Add(ViewModel.AdvisorChart.View);
            ViewModel.AdvisorChart.Init();
        }
        public void Activate()
        {
            Messenger.Default.Register<String>(this, "DashboardViewSelectionChanged", ChartViewChanged);
            Messenger.Default.Register<String>(this, "ChartStateChangedMessage", ChartStateChanged);

            if (ViewModel.SelectedChart == null)
            {
                // If Charts is null or empty, SelectedChart stays null. With three charts, for
                // example, Charts[0] is chosen. An existing selection is kept across activations.
                ViewModel.SelectedChart = ViewModel.Charts != null && ViewModel.Charts.Count > 0 ? ViewModel.Charts[0] : null;
            }
        }

        public void Deactivate()
        {
            Messenger.Default.Unregister<String>(this, ChartViewChanged);
            Messenger.Default.Unregister<String>(this, ChartStateChanged);
        }


        private void ChartViewChanged(String ignore)
        {
            // The old chart is cleared first, so the grid holds only the current selection, and
            // Init is then called on the newly hosted chart.
            chartGrid.Children.Clear();
            chartGrid.Children.Add(ViewModel.SelectedChart.View);
            ViewModel.SelectedChart.Init();
        }

        private void ChartStateChanged(String notUsed)
        {
            // The message text is ignored. Any message under this token simply makes the view
            // model handle the state change.
            ViewModel.ChartStateChanged();
        }

        public IDashboardViewModel ViewModel
        {
            get { return viewModel; }
            set 
            {
                viewModel = value;
                // Setting the DataContext here keeps the XAML bindings pointed at whichever view
                // model was assigned last.
                DataContext = viewModel;
            }
        }
    }
}
