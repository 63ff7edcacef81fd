namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.Enumerations;
    using SAM.Client.UI.Views.Charts;
    using System.Collections.ObjectModel;
    using Chart = SAM.Client.UI.Views.Charts.Chart;

    /// <summary>
    /// This is de rigueur when doing an mvvm-light DetailsControl.
    /// Create a simple interface which lists what this viewmodel will
    /// need.  Then there can be multiple design time and real versions
    /// of the same viewmodel, written however the coder wants (and share a
    /// common interface list).
    /// </summary>
    public interface IDashboardViewModel {
        /// <summary>
        /// The charts shown on the dashboard; AdvisorChart is held apart from the selectable list.
        /// </summary>
        ObservableCollection<Chart> Charts { get; set; }
        
        Chart SelectedChart { get; set; }

        Chart AdvisorChart { get; set; }

        DataViewState ChartState { get; }

        /// <summary>
        /// Called so the view model can react to a change in ChartState, which has no setter.
        /// </summary>
        void ChartStateChanged();
    }
}
