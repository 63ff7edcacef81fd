/*
 * Builds a day-bucketed trend table of endpoint security action counts, one column per enabled
 * action category and one row per period boundary. GetChartData reads the category toggles from
 * settings, picks the period boundaries into _iDaysSplitter, fixes m_dtToday, fetches raw rows
 * since RecentThreshold days ago through _dateFilter with an action-code SQL filter, then hands
 * them to BuildActivityTrendTable. That method walks the raw rows once with a single enumerator,
 * and CalculateNumberForDaysAgo consumes every row dated before each boundary in turn.
 * CreateEmptyChartTable and InsertNumbers must add columns in the same order under the same flags,
 * because row values are written by position.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class EPSActivityTrendChart : ChartNode
    {
        /// <summary>
        /// Category toggles copied from settings by UpdateActionsCheckStatus; they decide the SQL
        /// filter, which columns exist and which values each row holds, so they must not change
        /// between building the table and filling it.
        /// </summary>
        private bool _bFileAccessionChecked;
        private bool _bProcViolationChecked;
        private bool _bRegWriteChecked;
        private bool _bModifyExeChecked;
        private bool _bUnauthExeChecked;
        private bool _bSendMailChecked;
        private bool _bOtherActionChecked;

        /// <summary>
        /// Per-bucket counters; NoNextRow is set when the raw rows ran out while this bucket was
        /// being counted.
        /// </summary>
        private class ActionCodeNumbers
        {
            internal int FileAccession;
            internal int ProcessViolation;
            internal int RegistryWrite;
            internal int ModifyExecutable;
            internal int UnauthorizedExe;
            internal int SendEmail;
            internal int OtherCode;
            internal bool NoNextRow;
        }

        /// <summary>
        /// Period boundaries in days before today, largest first; -1 makes the last boundary
        /// tomorrow so that today's rows are counted.
        /// </summary>
        internal int[] _iDaysSplitter;
        /// <summary>
        /// Captured once per GetChartData so that every bucket boundary is measured from the same
        /// day.
        /// </summary>
        internal DateTime m_dtToday;
        private SearchBarDateFilter _dateFilter;

        public EPSActivityTrendChart()
        {
            _dateFilter = new SearchBarDateFilter(null);
        }

        public override string Title
        {
            // Falls back to the localized default whenever no custom title is set.
            get
            {
                string title = CustomTitle;
                if (String.IsNullOrEmpty(CustomTitle))
                {
                    title = PatchResources.GetString("ChartTitle.EPSActivityTrend");
                }
                return title;
            }
        }

        public override DataTable GetChartData()
        {
            UpdateActionsCheckStatus();

            // Without LimitDataPoints the chart gets one row per day; with it only the coarse
            // GetPeriods boundaries are used.
            int daysAgo = RecentThreshold;
            if (GetSettingsBool("LimitDataPoints", true))
                _iDaysSplitter = GetPeriods(daysAgo);
            else
            {
                _iDaysSplitter = new int[daysAgo + 1];
                for (int i = 0; i <= daysAgo; ++i)
                {
                    // since we start count from zero.
                    _iDaysSplitter[i] = daysAgo - i - 1;
                }
            }

            m_dtToday = DateTime.Today;
            // Rows older than RecentThreshold days are not fetched, so the first bucket only
            // covers the span from here up to its boundary.
            DateTime earliestDay = m_dtToday.Date.Subtract(TimeSpan.FromDays(RecentThreshold));
            DataTable tableRaw = _dateFilter.GetEPSActivityData(earliestDay, GetActionCodeSqlCondition());
            // A null result means no table at all, which differs from an empty table with columns
            // returned when the query yields no rows.
            if (tableRaw == null)
                return null;

            return BuildActivityTrendTable(tableRaw);
        }

        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            // Returns false for every cell, so double-clicking this chart never drills down.
            return false;
        }


        public override bool PropertiesDialog()
        {
             EPSTrendChartPropertiesForm sCPF = new EPSTrendChartPropertiesForm(this);
            
            // Reports a change only when the dialog is closed with OK.
            return sCPF.ShowDialog() == DialogResult.OK;
        }


        public override SeriesChartType GetChartType()
        {
            // Any chart type other than Column, including unset values, is drawn as a line.
            if (ChartType != SeriesChartType.Column)
                return SeriesChartType.Line;

            return SeriesChartType.Column;
        }


        public override int RecentThreshold
        {
            // Defaults to a 120-day window.
            get { return Settings.GetSettingInt("recent", 120); }
            set { Settings.AddSetting("recent", value); }
        }


        internal void UpdateActionsCheckStatus()
        {
            _bFileAccessionChecked = GetSettingsBool("ShowFileAccession", true);
            _bProcViolationChecked = GetSettingsBool("ShowProcessViolation", true);
            _bRegWriteChecked = GetSettingsBool("ShowRegistryWrite", true);
            _bModifyExeChecked = GetSettingsBool("ShowModifyExecutable", true);
            _bUnauthExeChecked = GetSettingsBool("ShowUnauthorizedExe", true);
            _bSendMailChecked = GetSettingsBool("ShowSendEmail", true);
            _bOtherActionChecked = GetSettingsBool("ShowOtherCode", true);
        }

        /// <summary>
        /// Picks the largest fixed boundary set that fits the window, for example 45 days gives
        /// {29, 13, 6, -1}, labelled 30, 14 and 7 days ago and Today; under 7 days only the Today
        /// bucket remains.
        /// </summary>
        public static int[] GetPeriods(int daysAgo)
        {
            if (daysAgo >= 90)
                return new int[] { 89, 59, 29, 13, 6, -1 };

            if (daysAgo >= 60)
                return new int[] { 59, 29, 13, 6, -1 };
 
            if (daysAgo >= 30)
                return new int[] { 29, 13, 6, -1 };

            if (daysAgo >= 14)
                return new int[] { 13, 6, -1 };

            if (daysAgo >= 7)
                return new int[] { 6, -1 };

            return new int[] { -1 };
        }


        /// <summary>
        /// For the data query to get all the EPS action data, we only need one SQL query.
        /// For efficiency, we use 100, 104, 106, 109, 113 and 114 as the known action code.
        /// 
        /// 100 File Accession
        /// 104 Process Violation
        /// 106 Registry Write
        /// 109 Modify Executable
        /// 113 Unauthorized Exe
        /// 114 Send Email
        /// </summary>
        private string GetActionCodeSqlCondition()
        {
            // Reads the same setting that UpdateActionsCheckStatus stored in _bOtherActionChecked,
            // and the known-code flags must already be loaded before this runs.
            bool bShowOtherCode = GetSettingsBool("ShowOtherCode", true);
            string strCode = null;
            // A known code is listed when its flag differs from the Other setting: with Other
            // shown, unchecked codes go into a NOT IN list; with Other hidden, checked codes go
            // into an IN list.
            if (_bFileAccessionChecked != bShowOtherCode)
                strCode += 100.ToString() + ",";

            if (_bProcViolationChecked != bShowOtherCode)
                strCode += 104.ToString() + ",";

            if (_bRegWriteChecked != bShowOtherCode)
                strCode += 106.ToString() + ",";

            if (_bModifyExeChecked != bShowOtherCode)
                strCode += 109.ToString() + ",";

            if (_bUnauthExeChecked != bShowOtherCode)
                strCode += 113.ToString() + ",";

            if (_bSendMailChecked != bShowOtherCode)
                strCode += 114.ToString() + ",";

            // Drops the trailing comma, for example "100,106," becomes "100,106"; with Other shown
            // and Registry Write off the result is " AND ActionCode NOT IN (106)".
            if (strCode != null)
                strCode = strCode.Substring(0, strCode.Length - 1);
            else
                strCode = "-1";  // There are some action codes for sure, so "-1" should not have any matching for action code.

            return (bShowOtherCode ? " AND ActionCode NOT IN (" : " AND ActionCode IN (") + strCode + ")";          
        }


        /// <summary>
        /// Build the trend chart data.  
        /// 1, Prepare empty chart table.
        /// 2, Start from the beginning of the "earliest date - ending date" order - oldest first.
        /// 3, Find all info until it's later than our designated day
        /// 4, Continue to the next designated day.
        /// </summary>
        public DataTable BuildActivityTrendTable(DataTable tableRaw)
        {
            // The columns are always created, so an empty raw table still yields a table with
            // headers but no rows.
            DataTable tableChart = CreateEmptyChartTable();

            IEnumerator rowEnum = tableRaw.Rows.GetEnumerator();
            // The enumerator is left on the first row because CalculateNumberForDaysAgo reads
            // Current before moving.
            if (!rowEnum.MoveNext())    // No data for us to start.
                return tableChart;

            for (int i = 0; i < _iDaysSplitter.Length; ++i)
            {
                // Bucket i counts rows dated before today minus the splitter value, continuing
                // from where the previous bucket stopped, so each row is counted exactly once.
                DateTime dayDesigated = m_dtToday.Subtract(TimeSpan.FromDays(_iDaysSplitter[i]));

                ActionCodeNumbers numbers = CalculateNumberForDaysAgo(rowEnum, dayDesigated);
                // The label is one more than the splitter value, so -1 becomes 0 and is shown as
                // Today.
                InsertNumbers(tableChart, _iDaysSplitter[i] + 1, numbers);
                // Once the rows are exhausted, the remaining boundaries still get rows, filled
                // with zero counts, so the X axis stays complete.
                if (numbers.NoNextRow)
                {
                    for (int j = i + 1; j < _iDaysSplitter.Length; ++j)
                    {
                        numbers = new ActionCodeNumbers();
                        InsertNumbers(tableChart, _iDaysSplitter[j] + 1, numbers);
                    }
                    break;
                }
            }
            return tableChart;
        }

        private DataTable CreateEmptyChartTable()
        {
            DataTable tableChart = new DataTable(); ;

            tableChart.Columns.Add("XAxis", typeof(String));    // First column is the X values/table row label.
            if (_bFileAccessionChecked)
                tableChart.Columns.Add(PatchResources.GetString("EPSTrendChart.FileAccession"), typeof(int));
            if (_bProcViolationChecked)
                tableChart.Columns.Add(PatchResources.GetString("EPSTrendChart.ProcessViolation"), typeof(int));
            if (_bRegWriteChecked)
                tableChart.Columns.Add(PatchResources.GetString("EPSTrendChart.RegistryWrite"), typeof(int));
            if (_bModifyExeChecked)
                tableChart.Columns.Add(PatchResources.GetString("EPSTrendChart.ModifyExecutable"), typeof(int));
            if (_bUnauthExeChecked)
                tableChart.Columns.Add(PatchResources.GetString("EPSTrendChart.UnauthorizedExe"), typeof(int));
            if (_bSendMailChecked)
                tableChart.Columns.Add(PatchResources.GetString("EPSTrendChart.SendEmail"), typeof(int));
            if (_bOtherActionChecked)
                tableChart.Columns.Add(PatchResources.GetString("EPSTrendChart.OtherCode"), typeof(int));

            return tableChart;
        }


        /// <summary>
        /// Counting stops at the first row on or after endingDay, so this relies on the raw rows
        /// arriving in ascending ActionDate order; that row stays current for the next bucket.
        /// </summary>
        private ActionCodeNumbers CalculateNumberForDaysAgo(IEnumerator rowEnum, DateTime endingDay)
        {
            ActionCodeNumbers numbers = new ActionCodeNumbers();

            DataRow row = (DataRow)rowEnum.Current;
            DateTime actionDate = (DateTime)row["ActionDate"];
            int number = (int)row["ActionCode"];
            while (actionDate < endingDay)
            {
                IncrementNumber(numbers, number);
                // The row already counted was the last one, so the bucket is complete and the
                // caller is told to stop reading.
                if (rowEnum.MoveNext() == false)
                {
                    numbers.NoNextRow = true;
                    break;
                }

                row = (DataRow)rowEnum.Current;
                actionDate = (DateTime)row["ActionDate"];
                number = (int)row["ActionCode"];
            }

            return numbers;
        }

        private void IncrementNumber(ActionCodeNumbers numbers, int code)
        {
            // Codes other than the six known ones, which only arrive when Other is shown, all fall
            // into OtherCode.
            switch (code)
            {
                case 100 :
                    numbers.FileAccession++;
                    break;
                case 104:
                    numbers.ProcessViolation++;
                    break;
                case 106 :
                    numbers.RegistryWrite++;
                    break;
                case 109 :
                    numbers.ModifyExecutable++;
                    break;
                case 113 :
                    numbers.UnauthorizedExe++;
                    break;
                case 114 :
                    numbers.SendEmail++;
                    break;
                default : 
                    numbers.OtherCode++;
                    break;
            }
        }

        private void InsertNumbers(DataTable tableChart, int daysAgo, ActionCodeNumbers numbers)
        {
            // A value of 0 uses the Today resource; any other value is formatted into the "N days
            // ago" label.
            string formatString = 
                daysAgo == 0 ? PBResources.ColumnHeader_Today : String.Format(DataStrings.ChartLabelNDaysAgo, daysAgo);    // The first X axis label is "Today"
            DataRow row = tableChart.NewRow();

            // The column index advances only for enabled categories, matching the positions
            // created in CreateEmptyChartTable.
            int i = 0;
            row[i++] = formatString;        // The first column is X series value.
            if (_bFileAccessionChecked)
                row[i++] = numbers.FileAccession;
            if (_bProcViolationChecked)
                row[i++] = numbers.ProcessViolation;
            if (_bRegWriteChecked)
                row[i++] = numbers.RegistryWrite;
            if (_bModifyExeChecked)
                row[i++] = numbers.ModifyExecutable;
            if (_bUnauthExeChecked)
                row[i++] = numbers.UnauthorizedExe;
            if (_bSendMailChecked)
                row[i++] = numbers.SendEmail;
            if (_bOtherActionChecked)
                row[i++] = numbers.OtherCode;

            tableChart.Rows.Add(row);
        }
    }
}
