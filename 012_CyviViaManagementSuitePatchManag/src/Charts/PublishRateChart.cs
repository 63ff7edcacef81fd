/*
 * Charts how many vulnerability items were published per day, week or month, over a set number of
 * units back, as a column or line series. The unit type, units back and chart type are all stored
 * in the node's Settings, so the properties form, the subtitle and the data query read the same
 * values. GetChartData and DoubleClick both pass the selected vulnerability type, the filter and
 * the unit type to PublishRateChartData. A double-click turns the clicked bucket into a named
 * custom vulnerability group and selects it.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.WinConsole.Charts;
using System.Data;
using System.Windows.Forms;
using System;
using System.Windows.Forms.DataVisualization.Charting;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class PublishRateChart : ChartNode, IChartDataProvider_DoubleWide
    {
        public PublishRateChart()
        {
        }

        public override string Title
        {
            get
            {
                var title = CustomTitle;
                if (string.IsNullOrEmpty(CustomTitle))
                {
                    title = PatchResources2.ChartTitle_PublishedDefinitionsTrend;
                }
                return title;
            }
        }

        public override string SubTitle
        {
            get
            {
                var subTitle = "";

                // subTitle2 joins the type and filter names. In dashboard mode it is wrapped in
                // the dashboard-settings text and followed by "; " rather than ", ".
                var subTitle2 = string.Format(PatchBiz.PatchResources.GetString("ChartSettings.TwoSettings"), TypeAsString, FilterDisplayName).Trim();
                if (!UseDashboardSettings)
                {
                    subTitle = subTitle2 + ", ";
                }
                else
                {
                    subTitle = string.Format(PatchBiz.PatchResources.GetString("ChartSettings.DashboardSettings"), subTitle2) + "; ";
                }

                string numberOfUnitsBack;
                switch (UnitType)
                {
                    case PublishRateUnitEnum.Days:
                        numberOfUnitsBack = PatchResources2.NumberOfDaysBack;
                        break;
                    case PublishRateUnitEnum.Weeks:
                        numberOfUnitsBack = PatchResources2.NumberOfWeeksBack;
                        break;
                    case PublishRateUnitEnum.Months:
                        numberOfUnitsBack = PatchResources2.NumberOfMonthsBack;
                        break;
                    // Any unrecognised unit value is described in months, which matches UnitType's
                    // default.
                    default:
                        numberOfUnitsBack = PatchResources2.NumberOfMonthsBack;
                        break;
                }

                subTitle += string.Format(numberOfUnitsBack, UnitsBack);

                // Trimming both ends removes any separator left over when a piece formats to empty
                // text. For example, empty units-back text would otherwise leave a trailing ", ".
                return subTitle.Trim(new char[] { ',', ';', ' ' });
            }
        }

        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            // Drills into the row's bucket date and the clicked column, using the same
            // vulnerability type, unit and filter as the chart, so the group holds what that bar
            // counted.
            var dt = PublishRateChartData.DrillDown(rh.GetDateTime("_date"), UnitType, columnName, SelectedVulnerabilityType, _filter, null, 0, 0);

            var filterSuffix = "";

            if (_filter != null)
            {
                filterSuffix = string.Format(PBResources.AppendedFilterName, _filter.Name);
            }

            var dt1 = rh.GetDateTime("_date");
            var vulType = Vulnerability.GetVulnerabilityTypeAsString(SelectedVulnerabilityType);

            string dataSourceName;
            // Month buckets are named by month and year, and day and week buckets by their short
            // date. Weeks also get the week-of format chosen below.
            if (UnitType == PublishRateUnitEnum.Months)
            {
                dataSourceName = dt1.ToString(PBResources.MonthAndYear);
            }
            else
            {
                dataSourceName = dt1.ToShortDateString();
            }

            string groupNameFormat;
            if (UnitType == PublishRateUnitEnum.Weeks)
            {
                groupNameFormat = PBResources.PublishedWeekOf_Type_Severity_Filter;
            }
            else
            {
                groupNameFormat = PBResources.Published_Type_Severity_Filter;
            }

            // The format arguments are, in order: the bucket name, the vulnerability type text,
            // the clicked column name and the filter suffix. The suffix stays empty when no filter
            // is set.
            var groupName = string.Format(groupNameFormat, new object[] { dataSourceName, vulType, columnName, filterSuffix });

            return CustomVulnerabilityGroup.CreateAndSelectVulGroup(groupName, dt);
        }

        public override DataTable GetChartData()
        {
            return PublishRateChartData.GetDataTableLocalized(SelectedVulnerabilityType, Filter, UnitType, UnitsBack);
        }

        public override bool PropertiesDialog()
        {
            var propertiesDialog = new PublishRateChartPropertiesForm(this);
            if (DialogResult.OK == propertiesDialog.ShowDialog())
            {
                return true;
            }
            return false;
        }

        public int UnitsBack
        {
            // Defaults to 5 when no setting is stored. The subtitle formats this number into the
            // units-back text for the current unit.
            get { return Settings.GetSettingInt("UnitsBack", 5); }
            set { Settings.AddSetting("UnitsBack", value); }
        }

        protected override SeriesChartType ChartType
        {
            get
            {
                try
                {
                    // A stored name that is missing or is not a SeriesChartType member falls back
                    // to Column instead of throwing.
                    return (SeriesChartType)Enum.Parse(typeof(SeriesChartType), Settings.GetSetting("ChartType", SeriesChartType.Column.ToString()));
                }
                catch (Exception)
                {
                    return SeriesChartType.Column;
                }
            }
            set { Settings.AddSetting("ChartType", value.ToString()); }
        }

        public override SeriesChartType GetChartType()
        {
            // Only Column and Line are ever reported; any other stored type is shown as Line.
            if (ChartType == SeriesChartType.Column)
            {
                return SeriesChartType.Column;
            }
            else
            {
                return SeriesChartType.Line;
            }
        }

        public override void PutChartType(SeriesChartType chartType)
        {
            // Unsupported types are logged and not stored, but the request is still passed on to
            // the base class.
            if (chartType == SeriesChartType.Line || chartType == SeriesChartType.Column)
            {
                ChartType = chartType;
            }
            else
            {
                Database.RollingLog.Log("PublishRateChart is ignoring request to switch to chart type {0}.  That type is not supported.", chartType);
            }

            base.PutChartType(chartType);
        }

        public PublishRateUnitEnum UnitType
        {
            // Stored as the enum's integer, with Months as the default when absent. The properties
            // form maps the combo index straight to this integer, so the enum order must match the
            // combo items.
            get { return (PublishRateUnitEnum)Settings.GetSettingInt("UnitType", (int)PublishRateUnitEnum.Months); }
            set { Settings.AddSetting("UnitType", (int)value); }
        }

    }
}
