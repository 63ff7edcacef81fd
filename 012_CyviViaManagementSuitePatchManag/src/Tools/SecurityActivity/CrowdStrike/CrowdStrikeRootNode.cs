/*
 * Root chart node of the CrowdStrike section. It adds one CrowdStrikeDevicesNode child on first
 * expansion and supplies itself as the chart data provider. GetChartData loads the devices for
 * SecurityActivityForm.ActualScopeList on a background task, keeps those with a non-blank IP and
 * counts them as managed or not managed into a chart table. Devices is static, so every instance
 * shares it, and each new instance replaces it with an empty dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using CyviVia.ManagementSuite.PatchManagement.Charts;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CrowdStrike
{
    internal class CrowdStrikeRootNode : ChartNode
    {
        /// <summary>
        /// Replaced on every GetChartData call, after the previous source has been cancelled.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;


        public static Dictionary<string, List<CrowdStrikeDevice>> Devices { get; set; }  

        public CrowdStrikeRootNode()
        {
            Text = PatchResources.GetString("CrowdStrike.Title");
            SelectedImageIndex = ImageIndex = 171;

            Devices = new Dictionary<string, List<CrowdStrikeDevice>>();
        }

        protected override void OnShowTreeNodes()
        {
            if (Nodes.Count != 0)
                return;

            Nodes.Add(new CrowdStrikeDevicesNode());
        }

        public override bool CanViewAsReport => true;

        /// <summary>
        /// The list holds only this node, so chart data comes from this class's GetChartData.
        /// </summary>
        protected override ArrayList GetAdditionalChartDataProviders()
        {
            ArrayList result = new ArrayList();
            result.Add(this);
            return result;
        }

        public override DataTable GetChartData()
        {
            try
            {
                // The first call creates a source. Later calls cancel the previous source, which
                // stops an earlier continuation that has not started yet, and then create a fresh
                // one.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                else
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                // The device fetch runs as a separate task. Only the counting continuation
                // observes the token.
                var getChartDataTask = System.Threading.Tasks.Task.Factory
                    .StartNew(() => CrowdStrikeDevice.GetCrowdStrikeDevices(SecurityActivityForm.ActualScopeList))
                    .ContinueWith(devices =>
                    {
                        // Devices with a blank or whitespace IP are left out of both counts. For
                        // example, 5 devices with one blank IP, 3 managed and 1 not managed give a
                        // table built from (1, 3).
                        var devicesWithIp = devices.Result.Where(d => !string.IsNullOrWhiteSpace(d.DeviceIP));
                        return ChartData.GetCrowdStrikeDevicesTable(
                            devicesWithIp.Where(d => d.DeviceStatus == CrowdStrikeDevice.DeviceStatusEnum.CrowdStrikeDeviceNotManaged)
                                .Count(),
                            devicesWithIp.Where(d => d.DeviceStatus == CrowdStrikeDevice.DeviceStatusEnum.CrowdStrikeDeviceManaged)
                                .Count()
                        );
                    }, _cancellationTokenSource.Token);
                // Blocks the caller until the continuation finishes. Failures and cancellation
                // surface as an AggregateException.
                return getChartDataTask.Result;
            }
            catch (AggregateException e)
            {
                // Only cancellation writes a console message. Any AggregateException returns an
                // empty table.
                if(e.InnerException is System.Threading.Tasks.TaskCanceledException)
                {
                    Console.WriteLine("The get chart data operation was canceled.");
                }
                return new DataTable();
            }
        }

        public override bool CanSearchDateRangeOnly => true;

        public override bool CanConfigureColumns => false;

        /// <summary>
        /// Both return false, so no properties dialog opens and a double-click is not handled.
        /// </summary>
        public override bool PropertiesDialog()
        {
            return false;
        }

        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            return false;
        }

        public override string Title => PatchResources.GetString("TreeNode.Devices");

        public override bool CanProperties => false;

        public override bool CanImport => false;

        public override bool HideImportMenuOption => true;

        public override bool SortChildren { get { return false; } }
    }
}
