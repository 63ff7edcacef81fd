/*
 * Loads the top five manufacturers by unlicensed installations, builds licensed and unlicensed
 * stacked series, and exports the unlicensed counts to CSV.
 * RefreshTop5UnlicensedInstallationsByManufacturer starts an asynchronous service call. Its
 * callback builds the series on the UI thread, stores them in the chartData field and broadcasts
 * them through the default Messenger under the UnlicensedInstallationsByManufacturer token. Each
 * instance registers for that token in its constructor, and its handler sets ChartState and the
 * bound Top5UnlicensedByManufacturerChartData property. DoesChartHaveData and export read the
 * chartData field, which is set in the service callback rather than in the message handler.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAM.Client.UI.ViewModel.Charts
{
    /// <summary>
    /// ViewModel for a chart that shows the Top Out of Compliance By Manufacturer
    /// </summary>
    public class TopOutOfComplianceByManufacturerViewModel : ChartViewModel
    {
        #region Constructors
        public TopOutOfComplianceByManufacturerViewModel(IUnityContainer container)
            :base(container)
        {
            // Registering at construction means any later broadcast under this token reaches the
            // handler, including the one sent by this instance's own refresh callback with the
            // same token and payload type.
            Messenger.Default.Register<IEnumerable<IEnumerable<GraphCounter>>>(this, MessengerTokens.UnlicensedInstallationsByManufacturer, HandleRefreshTop5UnlicensedInstallationsByManufacturer);
        }
        #endregion

        #region Iv2Base
        public override void GetData()
        {
            // Always asks for five manufacturers; results reach the view later through the message
            // handler.
            RefreshTop5UnlicensedInstallationsByManufacturer();
        }
        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised and a bound chart
        /// keeps its last data until the property is set again. Clearing chartData makes
        /// DoesChartHaveData and CanExportData false.
        /// </summary>
        public override void ClearData()
        {
            this.top5UnlicensedByManufacturerChartData = null;
            this.chartData = null;
        }
        /// <summary>
        /// Reads the chartData field, not the bound property. Index 0 is licensed and index 1
        /// unlicensed, and at least one must contain a point.
        /// </summary>
        public override bool DoesChartHaveData
        {
            get
            {
                if (this.chartData == null || !this.chartData.Any())
                {
                    return false;
                }

                var chartData = this.chartData.ToArray();
                return chartData[0].ToArray().Count() > 0 || chartData[1].ToArray().Count() > 0;
            }
        }
        #endregion Iv2Base

        #region Top5UnlicensedByManufacturerChartData

        private const string Top5UnlicensedByManufacturerChartDataPropertyName = "Top5UnlicensedByManufacturerChartData";
        /// <summary>
        /// Series last built by this instance's own refresh callback; DoesChartHaveData and export
        /// both read it.
        /// </summary>
        IEnumerable<IEnumerable<GraphCounter>> chartData;
        private IEnumerable<IEnumerable<GraphCounter>> top5UnlicensedByManufacturerChartData;

        #region ExportTop5OutOfComplianceByManufacturerCommand

        private RelayCommand topOutOfComplianceByManufacturerExportCommand;

        /// <summary>
        /// Gets the TopOutOfComplianceByManufacturerExportCommand.
        /// ExportTopOutofComplianceByManufacturer as a CSV
        /// </summary>
        public RelayCommand TopOutOfComplianceByManufacturerExportCommand
        {
            get
            {
                // Created on first access and reused; its CanExecute is CanExportData, which
                // mirrors DoesChartHaveData.
                return topOutOfComplianceByManufacturerExportCommand
                    ?? (topOutOfComplianceByManufacturerExportCommand = new RelayCommand(OutComplainManufacturerExport, CanExportData));
            }
        }

        #endregion

        /// <summary>
        /// Gets the Top5UnlicensedByManufacturerChartData property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public IEnumerable<IEnumerable<GraphCounter>> Top5UnlicensedByManufacturerChartData
        {
            get
            {
                return this.top5UnlicensedByManufacturerChartData;
            }

            set
            {
                if (this.top5UnlicensedByManufacturerChartData == value)
                {
                    return;
                }

                this.top5UnlicensedByManufacturerChartData = value;

                RaisePropertyChanged(Top5UnlicensedByManufacturerChartDataPropertyName);
            }
        }

        /// <summary>
        /// The payload must hold at least two series, licensed then unlicensed. Both come from the
        /// same summaries with no filtering, so Loaded means at least one manufacturer was
        /// returned. Setting the property here is what raises PropertyChanged for the view.
        /// </summary>
        private void HandleRefreshTop5UnlicensedInstallationsByManufacturer(IEnumerable<IEnumerable<GraphCounter>> unlicensedInstallationsByManufacturerChartData)
        {
            var chartData = unlicensedInstallationsByManufacturerChartData.ToArray();
            var licensedData = chartData[0];
            var unlicensedData = chartData[1];

            ChartState = licensedData.Any() && unlicensedData.Any() ? Enumerations.DataViewState.Loaded : Enumerations.DataViewState.NoData;
            this.Top5UnlicensedByManufacturerChartData = chartData;
        }

        public void RefreshTop5UnlicensedInstallationsByManufacturer()
        {
            // Going through the property raises PropertyChanged, so the view drops old bars before
            // the Loading state shows.
            Top5UnlicensedByManufacturerChartData = null; // clear it out if already has values
            ChartState = Enumerations.DataViewState.Loading;

            IInventoryService inventoryService = UnityContainer.Resolve<IInventoryService>();
            // The lambda captures inventoryService, so no async state is passed. End runs on the
            // callback thread, and only chart building and the broadcast are moved to the UI
            // thread.
            inventoryService.BeginGetTopUnlicensedInstallationsByManufacturer(5,
                                                                              asyncResult =>
                                                                              {
                                                                                  var unlicensedManufacturerSummaries =
                                                                                      inventoryService.EndGetTopUnlicensedInstallationsByManufacturer(asyncResult);
                                                                                  Globals.Instance.InvokeOnUiThread(() =>
                                                                                  {
                                                                                      chartData = CreateTop5UnlicensedInstallationsByManufacturerChartData(unlicensedManufacturerSummaries);
                                                                                      // The backing field is written directly; the bound
                                                                                      // property and ChartState are updated when the
                                                                                      // broadcast below reaches the handler.
                                                                                      this.top5UnlicensedByManufacturerChartData = chartData;
                                                                                      Messenger.Default.Send(chartData, MessengerTokens.UnlicensedInstallationsByManufacturer);
                                                                                  });
                                                                              },
                                                                              null);
        }
        #endregion // Top5UnlicensedByManufacturerChartData

        /// <summary>
        /// The constant serves as both the registration token and the send token, so sender and
        /// receivers must use this same string.
        /// </summary>
        public class MessengerTokens
        {
            public const string UnlicensedInstallationsByManufacturer = "UnlicensedInstallationsByManufacturer";
        }

        #region CreateTop5UnlicensedInstallationsByManufacturerChartData

        private IEnumerable<IEnumerable<GraphCounter>> CreateTop5UnlicensedInstallationsByManufacturerChartData(IEnumerable<UnlicensedManufacturerSummary> unlicensedManufacturerSummaries)
        {
            // UnlicensedManufacturerSummary as a 1-1 with Manufacture name so no grouping or aggregation is necessary.
            UnlicensedManufacturerSummary[] summaries = unlicensedManufacturerSummaries.ToArray();
            // Both series use the same ordering, most unlicensed installations first and then most
            // installed, so index i is the same manufacturer in each. Example: A (5 unlicensed of
            // 20), B (5 of 30) and C (8 of 10) sort as C, B, A, giving licensed counts 2, 25 and
            // 15.
            var licensedData = summaries.OrderByDescending(ums => ums.UnlicensedInstallations)
                                        .ThenByDescending(ums => ums.InstalledQuantity)
                                        .Select(ums => new GraphCounter
                                        {
                                            Count = ums.InstalledQuantity - ums.UnlicensedInstallations,
                                            Idn = ums.ManufacturerId,
                                            Label = ums.ManufacturerName,
                                            ToolTip = string.Format(StringResources.LicensedInstallationsOutOfTotalTemplate, ums.InstalledQuantity - ums.UnlicensedInstallations, ums.InstalledQuantity)
                                        }).ToArray();

            var unlicensedData = summaries.OrderByDescending(ums => ums.UnlicensedInstallations)
                                        .ThenByDescending(ums => ums.InstalledQuantity)
                                        .Select(ums => new GraphCounter
                                        {
                                            Count = ums.UnlicensedInstallations,
                                            Idn = ums.ManufacturerId,
                                            Label = ums.ManufacturerName,
                                            ToolTip = string.Format(StringResources.UnlicensedInstallationsOutOfTotalTemplate, ums.UnlicensedInstallations, ums.InstalledQuantity)
                                        }).ToArray();

            // Each stacked bar adds back to InstalledQuantity, since licensed is installed minus
            // unlicensed; in the example above the bars are 10, 30 and 20, so 30 goes to
            // ComputeInterval.
            double maxBarValue = 0.0;
            for (int i = 0; i < licensedData.Count(); i++)
            {
                double barValue = unlicensedData[i].Count + licensedData[i].Count;
                if (barValue > maxBarValue)
                {
                    maxBarValue = barValue;
                }
            }

            YaxisInterval = Utility.Utils.ComputeInterval(maxBarValue);
            // Licensed first, unlicensed second; DoesChartHaveData, the handler and export rely on
            // this order.
            return new[] { licensedData, unlicensedData };
        }
        #endregion // CreateTop5UnlicensedInstallationsByManufacturerChartData

        #region ExportCommands
        /// <summary>
        /// Export is allowed exactly when the chart has data, using the same test as
        /// DoesChartHaveData.
        /// </summary>
        public override bool CanExportData()
        {
            return DoesChartHaveData;
        }

        public override void ExportData()
        {
            if (TopOutOfComplianceByManufacturerExportCommand.CanExecute(null))
                TopOutOfComplianceByManufacturerExportCommand.Execute(null);
        }

        public void OutComplainManufacturerExport()
        {
            // When the dialog is not confirmed the method returns before any file is written or
            // progress dialog shown.
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog() { Filter = StringResources.CSVFileFilter };
            if (saveFileDialog.ShowDialog() != true)
                return;

            System.IO.MemoryStream memoryStream = null;
            System.IO.StreamWriter streamWriter = null;
            System.IO.Stream streamReport = null;

            try
            {
                Globals.Instance.ShowProgressDialog("Exporting top out of compliance by manufacturer");

                memoryStream = new System.IO.MemoryStream();
                // The whole CSV is built in memory before the chosen file is opened.
                streamWriter = new System.IO.StreamWriter(memoryStream);

                // Header row with two quoted columns, manufacturer and unlicensed installations,
                // matching the rows written below.
                System.Text.StringBuilder headerRowBuilder = new System.Text.StringBuilder();
                headerRowBuilder.Append("\"");
                headerRowBuilder.Append(StringResources.ManufacturerColumnHeader);
                headerRowBuilder.Append("\",\"");
                headerRowBuilder.Append(StringResources.UnlicensedInstallationsColumnHeader);
                headerRowBuilder.Append("\"");
                streamWriter.WriteLine(headerRowBuilder.ToString());

                // Only the unlicensed series at index 1 is written, one row per manufacturer with
                // its label and unlicensed count, in chart order. Licensed counts are not
                // exported, and null entries are skipped.
                if (chartData != null)
                {
                    var unlicensed = chartData.ToArray()[1];
                    foreach (var product in unlicensed)
                    {
                        if (product != null)
                        {
                            string nextLine = string.Format("\"{0}\",\"{1}\"", product.Label, product.Count);
                            streamWriter.WriteLine(nextLine);
                        }
                    }
                }

                // The writer must be flushed before ToArray so no buffered text is lost from the
                // copied bytes.
                streamWriter.Flush();
                memoryStream.Flush();
                // Prepends the UTF-8 preamble because a StreamWriter over a stream writes UTF-8
                // without a byte-order mark.
                var content = System.Text.Encoding.UTF8.GetPreamble().Concat(memoryStream.ToArray()).ToArray();

                streamReport = saveFileDialog.OpenFile();
                streamReport.Write(content, 0, content.Length);
                streamReport.Flush();
                // The progress dialog is closed only on success, and the completion message
                // carries the saved file name without its folder path.
                Globals.Instance.CloseProgressDialog();
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>(saveFileDialog.SafeFileName, "ExportOutOfComplianceManufacturerCompleted");
            }
            catch (Exception exception)
            {
                // Any failure while writing lands here, together with the token string naming this
                // export's error.
                HandleExportException(exception, "ExportOutOfComplianceManufacturerError");
            }
            finally
            {
                // The finally block closes the writer, the buffer and the file stream on both
                // paths; each is null-checked because an exception can occur before it exists.
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }

                if (memoryStream != null)
                {
                    memoryStream.Close();
                }

                if (streamReport != null)
                {
                    streamReport.Close();
                }
            }
        }
        #endregion ExportCommands

        #region Report

        /// <summary>
        /// Returns null with CanReportData false, so this chart offers no report.
        /// </summary>
        public override string ReportName
        {
            get
            {
                return null;
            }
        }

        public override bool CanReportData()
        {
            return false;
        }
        #endregion // Report
     }
}
