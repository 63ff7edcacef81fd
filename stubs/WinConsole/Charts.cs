// Stand-in for the console dashboard's chart contracts: a chart provider gives a title, its settings and a data
// table the dashboard draws; the controls of the charts' property dialogs and the saving of a user's charts.
using System.Data;
using System.Windows.Forms.DataVisualization.Charting;
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;

namespace CyviVia.ManagementSuite.Data.ChartData
{
    /// <summary>A chart of the dashboard: its title and the settings it is saved with.</summary>
    public interface IChartDataProvider
    {
        string Title { get; }
        NameValueList Settings { get; set; }
    }
}

namespace CyviVia.ManagementSuite.WinConsole.Charts
{
    public interface IChartDataProvider3 : IChartDataProvider
    {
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

namespace CyviVia.ManagementSuite.WinConsole.Charts
{
    /// <summary>The settings every dashboard chart keeps: its own title and the scope whose devices it counts.</summary>
    public static class ChartSettingsExtensions
    {
        /// <summary>The title the user gave the chart; "" for the chart's own.</summary>
        public static string Get_CustomTitle(this IChartDataProvider chart)
        {
            return chart.Settings.GetSetting("CustomTitle", "");
        }

        public static void Set_CustomTitle(this IChartDataProvider chart, string title)
        {
            chart.Settings.AddSetting("CustomTitle", title ?? "");
        }

        /// <summary>The scope the chart counts devices of: its own, else its dashboard's; 0 for all devices.</summary>
        public static int Get_ScopeIdn(this IChartDataProvider3 chart)
        {
            if (chart.Settings.ContainsSetting("ScopeIdn"))
                return chart.Settings.GetSettingInt("ScopeIdn", 0);
            return chart.DashboardHelper == null ? 0 : chart.DashboardHelper.CurrentScopeIdn;
        }

        public static void Set_ScopeIdn(this IChartDataProvider3 chart, int scopeIdn)
        {
            chart.Settings.AddSetting("ScopeIdn", scopeIdn);
        }
    }

    /// <summary>Keeps chart providers in the console user's settings: a table per chart with its class and settings.</summary>
    public static class ChartDataHelper
    {
        public static void Save(IChartDataProvider3 provider, string subkey)
        {
            Hashtable values = new Hashtable();
            values["ClassName"] = provider.GetType().ToString();
            foreach (NameValuePair setting in provider.Settings)
                values[setting.Name] = setting.Val;
            Global.SetHashtable(subkey, values);
        }

        /// <summary>Gives the provider the settings saved in the table.</summary>
        public static void Load(IChartDataProvider provider, string subkey, Hashtable values)
        {
            NameValueList settings = new NameValueList();
            foreach (DictionaryEntry value in values ?? Global.GetHashtable(subkey) ?? new Hashtable())
                if ((string)value.Key != "ClassName")
                    settings.AddSetting((string)value.Key, value.Value);
            provider.Settings = settings;
        }
    }

    /// <summary>The dashboard's pie charts.</summary>
    public static class PieChart
    {
        /// <summary>The colour palette (a ChartColorPalette) the dashboard's charts are drawn with.</summary>
        public static int ColorPalette { get; set; }
    }

    /// <summary>Picks one of the chart control's colour palettes.</summary>
    public class PaletteSelector : UserControl
    {
        private readonly ComboBox _palettes = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public PaletteSelector()
        {
            _palettes.Items.AddRange(Enum.GetNames(typeof(ChartColorPalette)));
            Controls.Add(_palettes);
            Height = _palettes.Height;
        }

        public int GetSelectedPalette()
        {
            return Math.Max(0, _palettes.SelectedIndex);
        }

        public void SetSelectedPalette(int palette)
        {
            _palettes.SelectedIndex = palette >= 0 && palette < _palettes.Items.Count ? palette : 0;
        }
    }

    /// <summary>Edits the title the user gives a chart.</summary>
    public class ChartTitleControl : UserControl
    {
        private readonly TextBox _title = new TextBox { Dock = DockStyle.Fill };

        public ChartTitleControl()
        {
            Label label = new Label { Text = Resources.GetString("ChartTitleControl.Title"), Dock = DockStyle.Left, Width = 100 };
            Controls.Add(_title);
            Controls.Add(label);
            Height = _title.Height;
        }

        public void LoadSettings(IChartDataProvider3 chart)
        {
            _title.Text = chart.Get_CustomTitle();
        }

        public void SaveSettings(IChartDataProvider3 chart)
        {
            chart.Set_CustomTitle(_title.Text.Trim());
        }
    }

    /// <summary>Picks the scope whose devices a chart counts, among the console user's scopes.</summary>
    public class ChartScopeControl : UserControl
    {
        private readonly ComboBox _scopes = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public ChartScopeControl()
        {
            Label label = new Label { Text = Resources.GetString("ChartScopeControl.Scope"), Dock = DockStyle.Left, Width = 100 };
            Controls.Add(_scopes);
            Controls.Add(label);
            Height = _scopes.Height;
        }

        public void LoadSettings(IChartDataProvider3 chart)
        {
            Users.Scope.LoadScopesIntoComboBox(_scopes);
            int scopeIdn = chart.Get_ScopeIdn();
            _scopes.SelectedItem = _scopes.Items.Cast<Scope2>().FirstOrDefault(s => s.ID == scopeIdn);
            if (_scopes.SelectedIndex < 0 && _scopes.Items.Count > 0)
                _scopes.SelectedIndex = 0;
        }

        public void SaveSettings(IChartDataProvider3 chart)
        {
            Scope2 scope = _scopes.SelectedItem as Scope2;
            if (scope != null)
                chart.Set_ScopeIdn(scope.ID);
        }
    }
}
