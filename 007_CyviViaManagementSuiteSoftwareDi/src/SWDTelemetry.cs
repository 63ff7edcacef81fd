/*
 * Maps each software distribution telemetry event kind to an event name string. It then forwards
 * the event, with the properties the caller supplies, to Telemetry.TrackEvent.
 */
using System.Collections.Generic;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class SWDTelemetry
    {
        /// <summary>
        /// Each member needs a matching entry in _telemetryTypes, because TelemetryEvent looks the
        /// event name up by this key.
        /// </summary>
        public enum TelemetryTypes
        {
            PackageCreated = 0,
            PackageEdited,
            PackageDeleted,
            TaskCreated,
            TaskEdited,
            TaskStarted,
            TaskDeleted,
        }
        public static Dictionary<TelemetryTypes, string> _telemetryTypes = new Dictionary<TelemetryTypes, string>
        {
            { TelemetryTypes.PackageCreated, "SWD.Package.Created" },
            { TelemetryTypes.PackageEdited, "SWD.Package.Edited" },
            { TelemetryTypes.PackageDeleted, "SWD.Package.Deleted" },
            { TelemetryTypes.TaskCreated, "SWD.Task.Created" },
            { TelemetryTypes.TaskEdited, "SWD.Task.Edited" },
            { TelemetryTypes.TaskStarted, "SWD.Task.Started" },
            { TelemetryTypes.TaskDeleted, "SWD.Task.Deleted" },
        };

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type that has no entry, such as
        /// an integer cast to TelemetryTypes outside 0 to 6, and then no event is sent.
        /// </summary>
        public static void TelemetryEvent(TelemetryTypes type, Dictionary<string, string> properties)
        {
            Telemetry.TrackEvent(_telemetryTypes[type], properties);
        }
    }
}
