/*
 * Maps UI and operation events to named telemetry events and sends them through an external
 * telemetry client. Exceptions from the name lookup and from sending are caught and written to a
 * Logger that is created on the first failure and reused afterwards. A caller that is about to
 * exit can ask for a flush and a five-second pause so queued events have time to go out.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace SAM.Telemetry
{
    public static class Telemetry
    {
        /// <summary>
        /// Created lazily in the catch block, so this class loads no diagnostics assembly unless a
        /// send actually fails.
        /// </summary>
        private static Logger RollingLog = null;

        /// <summary>
        /// Members take consecutive values from 0, so SLMStarted is 0, ViewChanged 1 and
        /// WebProductAction 35. Several later members reuse earlier event names; for example
        /// DashboardChartView and ChartLoaded both send "SLM.View.ChartLoaded", so the receiver
        /// can't tell them apart.
        /// </summary>
        public enum TelemetryTypes
        {
            SLMStarted = 0,
            ViewChanged,
            PanelLoaded,
            ChartLoaded,
            ViewAssociatedDevices,
            ComputerGroup,
            Manufacturer,
            License,
            Product,
            ProductGroup,
            WebProduct,
            ManualRecalculate,
            ManualPublish,
            ManualReclaim,
            RecalculateSettingChange,
            Recalculate,
            Reclaim,
            GridSelected,
            CalculateProductWhenSaving,
            DashboardChartView,
            DeviceListViewed,
            GROUP_COMPUTER,
            LicensePanelActions,
            OpenDialog,
            Pool,
            ProductChanged,
            ProductDeleteCustomProductAction,
            ProductDeleteCustomUnassociatedAggregateAction,
            ProductDeleteProductGroupAction,
            PublishLdapplClicked,
            RecalculateProductUsageClicked,
            RunReclamationClicked,
            UserAction,
            UserActivity,
            View,
            WebProductAction,
        };

        /// <summary>
        /// The names the SAM client's views use send the same event as the member of the same
        /// meaning above. Every enum member needs an entry here; a missing one throws
        /// KeyNotFoundException, which is caught and logged as a failed send.
        /// </summary>
        static Dictionary<TelemetryTypes, string> _telemetryTypes = new Dictionary<TelemetryTypes, string>
        {
            { TelemetryTypes.SLMStarted, "SLM.LaunchApp" },
            { TelemetryTypes.ViewChanged, "SLM.View.Changed" },
            { TelemetryTypes.PanelLoaded, "SLM.View.PanelLoaded" },
            { TelemetryTypes.ChartLoaded, "SLM.View.ChartLoaded" },
            { TelemetryTypes.ViewAssociatedDevices, "SLM.View.AssociatedDevices" },
            { TelemetryTypes.ComputerGroup, "SLM.Object.ComputerGroup" },
            { TelemetryTypes.Manufacturer, "SLM.Object.Manufacturer" },
            { TelemetryTypes.License, "SLM.Object.License" },
            { TelemetryTypes.Product, "SLM.Object.Product" },
            { TelemetryTypes.ProductGroup, "SLM.Object.ProductGroup" },
            { TelemetryTypes.WebProduct, "SLM.Object.WebProduct" },
            { TelemetryTypes.ManualRecalculate, "SLM.Command.ManualRecalculate" },
            { TelemetryTypes.ManualPublish, "SLM.Command.ManualPublishLdAppl" },
            { TelemetryTypes.ManualReclaim, "SLM.Command.ManualReclaim" },
            { TelemetryTypes.RecalculateSettingChange, "SLM.Command.RecalculateSettingChange" },
            { TelemetryTypes.Recalculate, "SLM.Operation.Recalculate" },
            { TelemetryTypes.Reclaim, "SLM.Operation.Reclaim" },
            { TelemetryTypes.GridSelected, "SLM.View.GridSelected" },
            { TelemetryTypes.CalculateProductWhenSaving, "SLM.Command.RecalculateSettingChange" },
            { TelemetryTypes.DashboardChartView, "SLM.View.ChartLoaded" },
            { TelemetryTypes.DeviceListViewed, "SLM.View.AssociatedDevices" },
            { TelemetryTypes.GROUP_COMPUTER, "SLM.Object.ComputerGroup" },
            { TelemetryTypes.LicensePanelActions, "SLM.Object.License" },
            { TelemetryTypes.OpenDialog, "SLM.Object.ProductGroup" },
            { TelemetryTypes.Pool, "SLM.Object.License" },
            { TelemetryTypes.ProductChanged, "SLM.Object.Product" },
            { TelemetryTypes.ProductDeleteCustomProductAction, "SLM.Object.Product" },
            { TelemetryTypes.ProductDeleteCustomUnassociatedAggregateAction, "SLM.Object.Product" },
            { TelemetryTypes.ProductDeleteProductGroupAction, "SLM.Object.ProductGroup" },
            { TelemetryTypes.PublishLdapplClicked, "SLM.Command.ManualPublishLdAppl" },
            { TelemetryTypes.RecalculateProductUsageClicked, "SLM.Command.ManualRecalculate" },
            { TelemetryTypes.RunReclamationClicked, "SLM.Command.ManualReclaim" },
            { TelemetryTypes.UserAction, "SLM.View.Changed" },
            { TelemetryTypes.UserActivity, "SLM.Object.Manufacturer" },
            { TelemetryTypes.View, "SLM.Object.ComputerGroup" },
            { TelemetryTypes.WebProductAction, "SLM.Object.WebProduct" },
        };

        /// <summary>
        /// properties is passed to the tracking call as given. When delayedExecution is true, the
        /// calling thread is blocked for about five seconds after the event is sent.
        /// </summary>
        public static void TelemetryEvent(TelemetryTypes type, Dictionary<string, string> properties, bool delayedExecution = false)
        {
            try
            {
                // The dictionary lookup runs first, so an enum value without an entry throws here
                // before anything is tracked.
                Ivanti.ManagementSuite.Telemetry.Telemetry.TrackEvent(_telemetryTypes[type], properties);
                if (delayedExecution)
                {
                    // Only reached after TrackEvent returned without throwing; an exception from
                    // TrackEvent or Flush skips the sleep.
                    Ivanti.ManagementSuite.Telemetry.Telemetry.Flush();
                    // At least give the telemetry a chance to send out when this application is exiting.
                    Thread.Sleep(5000);
                }
            }
            catch (Exception e)
            {
                // The Logger constructor tries to load the diagnostics assembly, so the first
                // failed send pays that cost.
                if (RollingLog == null)
                {
                    RollingLog = new Logger();
                }

                // The logged line reads "Send telemetry failed - Exception: " followed by the
                // exception's ToString output.
                RollingLog.Error("Send telemetry failed", e);
            }
        }
    }
}
