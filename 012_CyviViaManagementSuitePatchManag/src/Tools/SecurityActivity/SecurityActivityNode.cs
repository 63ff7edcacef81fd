/*
 * Base for security-activity tree nodes that can also act as chart data providers on dashboards.
 * Chart options are kept in the Settings name/value list: ChartType, read with a Bar fallback, and
 * DisplayOthers, which defaults to true. The Get/Put method pairs expose these options to callers.
 * Create builds a node of a named class from the PatchManagement assembly through Activator. By
 * default a node has no chart data and accepts double-clicks and the properties dialog. Its title
 * is the node text, and its subtitle depends on whether the current user is scoped.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.WinConsole.Helpers;
using CyviVia.ManagementSuite.WinConsole.PAM;
using CyviVia.ManagementSuite.WinConsole.SQL;
using CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets;
using System.Windows.Forms.DataVisualization.Charting;
using System.Runtime.Remoting;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public abstract class SecurityActivityNode : PatchTreeListNode, IChartDataProvider3
    {
        /// <summary>
        /// Filter expression that is true when the antivirus product name equals any one of the
        /// four listed values.
        /// </summary>
        public const string AVProductDisplayFilter =
            "(\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CYVIVIA Antivirus\" OR " +
            "\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CyviVia Antivirus\" OR " +
            "\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"Quamenia Antivirus\" OR " +
            "\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"QUAMENIA Antivirus\")";

        public override bool CanViewAsReport
        {
            get { return true; }
        }

        public override bool CanSearch
        {
            get { return true; }
        }

        public override bool CanConfigureColumns
        {
            get { return true; }
        }

        public override bool SortChildren
        {
            get { return true; }
        }


        public SecurityActivityType Type { get; set; }
  
        public virtual ImageList SmallImageList
        {
            get { return PatchForm.LoadViewImageList(); }
        }

        public virtual void OnSearchBarChanged()
        {
            // no op
        }

        /// <summary>
        /// The chart type is stored as the enum's name string. If the stored text is not a
        /// SeriesChartType name, Enum.Parse throws and the catch falls back to Bar, the same as
        /// when nothing is stored.
        /// </summary>
        protected SeriesChartType ChartType
        {
            get
            {
                SeriesChartType chartType;
                try
                {
                    chartType = (SeriesChartType) Enum.Parse(typeof(SeriesChartType),
                                                                  Settings.GetSetting(
                                                                      "ChartType", SeriesChartType.Bar.ToString()));

                }
                catch
                {
                    chartType = SeriesChartType.Bar;
                }

                return chartType;
            }
            set { Settings.AddSetting("ChartType", value.ToString()); }
        }

        public virtual string SubTitle
        {
            get
            {
                string subTitle;
                // Scoped users get the allowed-scopes label; everyone else gets the all-devices
                // label.
                if (Scope2.IsCurrentUserScoped())
                {
                    subTitle = PatchResources2.AllowedScopes;
                }
                else
                {
                    subTitle = DataStrings.Global_AllDevices;
                }

                return subTitle;
            }
        }

        public virtual bool DoubleClick(RowHelper rh, string columnName)
        {
            return true;
        }

        /// <summary>
        /// Null means this node supplies no chart data, and subclasses override this to return a
        /// table.
        /// </summary>
        public virtual DataTable GetChartData()
        {
            return null;
        }

        public virtual string Title
        {
            get { return Text; }
        }

        public virtual SeriesChartType GetChartType()
        {
            return ChartType;
        }

        public virtual void PutChartType(SeriesChartType chartType)
        {
            ChartType = chartType;
        }

        public override bool CanProperties
        {
            get { return false; }
        }

        public virtual bool PropertiesDialog()
        {
            return true;
        }

        public string SettingsSummary
        {
            get { return SubTitle; }
        }

        private void InitChartSettings()
        {
        }

        /// <summary>
        /// Holds ChartType and DisplayOthers. It is created per instance, so each node keeps its
        /// own chart options.
        /// </summary>
        public NameValueList Settings { get; set; } = new NameValueList();

        // prevent any compiler generated default constructors
        protected SecurityActivityNode()
        {
            InitChartSettings();
        }


        /// <summary>
        /// className must name a type that can be found in the assembly named PatchManagement and
        /// that has a parameterless constructor. The unwrapped object is cast directly, so a type
        /// that is not a SecurityActivityNode throws InvalidCastException. InitChartSettings runs
        /// again after the constructor's own call.
        /// </summary>
        public static SecurityActivityNode Create(string className)
        {
            var objectHandle = Activator.CreateInstance("PatchManagement", className);
            var node = (SecurityActivityNode)objectHandle.Unwrap();
            node.InitChartSettings();
            return node;
        }

        protected bool DisplayOthersValue
        {
            // Returns true when the setting has never been stored.
            get { return Settings.GetSettingBool("DisplayOthers", true); }
            set { Settings.AddSetting("DisplayOthers", value); }
        }

        /// <summary>
        /// IDs run 1, 2, 3 in list order, overwriting any earlier IDs; three nodes get 1, 2 and 3.
        /// Every item must be a TreeListNode, or the foreach cast throws.
        /// </summary>
        protected void SetItemIDs(ArrayList items)
        {
            int id = 1;
            foreach (TreeListNode node in items)
            {
                node.ID = id++;
            }
        }

        public bool GetDisplayOthersValue()
        {
            return DisplayOthersValue;
        }

        public void PutDisplayOthersValue(bool displayOthersValue)
        {
            DisplayOthersValue = displayOthersValue;
        }

        #region IChartDataProvider3 Members  Used by Dashboards

        /// <summary>
        /// Assigned from outside; nothing in this class reads it.
        /// </summary>
        public IDashboardHelper DashboardHelper { get; set; }

        // This is the ID of the specific graph or chart on the dashboard, not a node
        public string ChartID { get; set; }

        #endregion
    }
}
