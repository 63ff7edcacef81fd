/*
 * Sends two usage events through the telemetry library: one on save, carrying the comma-joined
 * DeployTool values of all saved configurations under "Version", and one when the form is opened.
 * Both share the same component and functionality tags.
 */
using System;
using System.Collections.Generic;
using Ivanti.ManagementSuite.Telemetry;


namespace Office365Util
{
    class O365Telemetry
    {
        public static void SendSaveTelemetry(SerializedConfigList config)
        {
            List<string> productList = new List<string>();
            foreach (SerializedConfig sc in config.ConfigList)
            {
                productList.Add(sc.DeployTool);
            }

            var data = new Dictionary<string, string> { { "Version", string.Join(",", productList) } };
            SendTelemetry(Telemetry.FunctionalityAction.FeatureEnabled, data);
        }

        public static void SendFormOpenedTelemetry()
        {
            SendTelemetry( Telemetry.FunctionalityAction.ActionPerformed1);
        }

        /// <summary>
        /// data is null for the form-opened event; only the save event carries a payload.
        /// </summary>
        private static void SendTelemetry(Telemetry.FunctionalityAction action, Dictionary<string, string> data = null)
        {
           Telemetry.TrackEvent(Telemetry.Component.Patch, Telemetry.Functionality.O365, action, data);
        }
    }
}
