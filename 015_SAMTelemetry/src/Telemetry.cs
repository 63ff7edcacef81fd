using System;
using System.Collections.Generic;
using System.Threading;

namespace SAM.Telemetry
{
    public static class Telemetry
    {
        private static Logger RollingLog = null;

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
        };

        /// <summary>
        /// Every enum member needs an entry here; a missing one throws KeyNotFoundException, which
        /// is caught and logged as a failed send.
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
        };

        /// <summary>
        /// Failures never reach the caller; they go only to the rolling log.
        /// </summary>
        public static void TelemetryEvent(TelemetryTypes type, Dictionary<string, string> properties, bool delayedExecution = false)
        {
            try
            {
                Ivanti.ManagementSuite.Telemetry.Telemetry.TrackEvent(_telemetryTypes[type], properties);
                // Pass true only when the application is about to exit, because the calling thread
                // is blocked for five seconds after the flush.
                if (delayedExecution)
                {
                    Ivanti.ManagementSuite.Telemetry.Telemetry.Flush();
                    // At least give the telemetry a chance to send out when this application is exiting.
                    Thread.Sleep(5000);
                }
            }
            catch (Exception e)
            {
                // Created only on the first failure, so the registry and the diagnostics assembly
                // are never touched while sends succeed. The check is not locked, so concurrent
                // first failures can each create one.
                if (RollingLog == null)
                {
                    RollingLog = new Logger();
                }

                RollingLog.Error("Send telemetry failed", e);
            }
        }
    }
}
