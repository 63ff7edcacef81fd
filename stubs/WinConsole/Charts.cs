// Stand-in for the console dashboard's chart contracts: a chart provider gives a title, its settings and a data
// table the dashboard draws.
using System.Data;
using System.Windows.Forms.DataVisualization.Charting;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.WinConsole.Charts
{
    public interface IChartDataProvider3
    {
        string Title { get; }
        NameValueList Settings { get; set; }
        DataTable GetChartData();
        SeriesChartType GetChartType();
        void PutChartType(SeriesChartType chartType);
        bool GetDisplayOthersValue();
        void PutDisplayOthersValue(bool displayOthersValue);
        bool PropertiesDialog();
        bool DoubleClick(RowHelper rh, string columnName);
        IDashboardHelper DashboardHelper { get; set; }
        string ChartID { get; set; }
    }

    /// <summary>A chart drawn twice as wide as the others.</summary>
    public interface IChartDataProvider_DoubleWide
    {
    }

    /// <summary>A chart whose type the user may not change.</summary>
    public interface IChartDataProvider_DontShowChartTypeButton
    {
    }

    /// <summary>The dashboard a chart sits on: the definition kind, filter and scope it shows.</summary>
    public interface IDashboardHelper
    {
        VulnerabilityType CurrentVulType { get; }
        int CurrentFilterIdn { get; }
        int CurrentScopeIdn { get; }
    }

}
