/*
 * Declares the contract shared by chart view models: load data through GetData or GetDataCommand,
 * then refresh, clear, export or report it. CanRefresh, CanExportData and CanReportData are the
 * checks for enabling those actions, and ChartState holds the loading state.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SAM.Client.UI.Enumerations;

namespace SAM.Client.UI.ViewModel.Charts
{
    public interface IChartViewModel
    {
        Microsoft.Practices.Unity.IUnityContainer UnityContainer { get; }

        void Init();
        void Refresh();
        bool CanRefresh();
        void Export();

        void Report();

        ICommand ReportCommand { get; }

        RelayCommand GetDataCommand { get; }

        DataViewState ChartState { get; set; }

        double YaxisInterval { get; set; }

        void ClearData();

        bool DoesChartHaveData { get; }

        void GetData();

        void ExportData();
        bool CanExportData();

        string ReportName { get; }

        bool CanReportData();

    }
}
