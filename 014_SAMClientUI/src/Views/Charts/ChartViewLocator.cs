/*
 * Maps a chart view ID to a freshly constructed chart control. A static override, when set, is
 * returned for every ID instead. Without the override, each call builds a new control, so callers
 * that want one instance per chart must cache the result, as Chart.View does.
 */
using System.Windows.Controls;

namespace SAM.Client.UI.Views.Charts
{
    public class ChartViewLocator
    {
        /// <summary>
        /// None is not the last member, so its underlying value is 8 and
        /// TopUnusedProductsByTimeFrame is 9. GetChartView has no case for None and returns null
        /// for it through the default branch.
        /// </summary>
        public enum ViewID
        {
            TopOutOfComplianceByInstallationCount,
            TopOutOfComplianceByTrueUpCosts,
            TopOutOfComplianceByManufacturer,
            ComplianceAdvisor,
            TopTotalInstallations,
            AuditsAdvisor,
            EstimatedSavingsFromNeverUsedInstallations,
            LicenseOptimizationAdvisor,
            None,
            TopUnusedProductsByTimeFrame
        }

        private static UserControl _customChart;
        public static UserControl CustomChart
        {
            get { return _customChart; }
            set { _customChart = value; }
        }

        public static UserControl GetChartView(ChartViewLocator.ViewID viewID)
        {
            // A non-null CustomChart takes precedence over the ID, so every caller receives the
            // same control instance until it is set back to null.
            if (_customChart != null)
            {
                return _customChart;
            }
            switch (viewID)
            {
                case ViewID.TopOutOfComplianceByInstallationCount:
                    return new TopOutOfComplianceByInstallationCountsView();
                case ViewID.TopOutOfComplianceByTrueUpCosts:
                    return new TopOutOfComplianceByTrueUpCostsView();
                case ViewID.TopOutOfComplianceByManufacturer:
                    return new TopOutOfComplianceByManufacturerView();
                case ViewID.ComplianceAdvisor:
                    return new ComplianceAdvisorView();
                case ViewID.TopTotalInstallations:
                    return new TopTotalInstallationsView();
                case ViewID.AuditsAdvisor:
                    return new AuditsAdvisorView();
                case ViewID.EstimatedSavingsFromNeverUsedInstallations:
                    return new EstimatedSavingsFromNeverUsedInstallationsView();
                case ViewID.LicenseOptimizationAdvisor:
                    return new LicenseOptimizationAdvisorView();
                case ViewID.TopUnusedProductsByTimeFrame:
                    return new InstallationsNotUsed();
                default: return null;
            }
        }
    }
}
