/*
 * Gives a chart view a settable view model typed as the concrete ChartViewModel.
 */
using SAM.Client.UI.ViewModel.Charts;

namespace SAM.Client.UI.Views.Charts
{
    public interface IChartView
    {
        ChartViewModel ViewModel { get; set; }
    }
}
