/*
 * Loads the top out-of-compliance products from the inventory service, turns them into two stacked
 * chart series, and exports the raw product rows to CSV. GetData starts an asynchronous service
 * call whose callback moves to the UI thread. It stores the raw list in
 * OutofComplianceByDeviceCount and the series from CreateDisplayUnlicensedProductListByDeviceCount
 * in OutofComplianceByDeviceCountChartData. The raw list drives export: setting it re-evaluates
 * the export command, whose CanExportData needs a non-empty list. The chart series feed
 * DoesChartHaveData, which expects the licensed series at index 0 and the unlicensed series at
 * index 1.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;

namespace SAM.Client.UI.ViewModel.Charts
{
    /// <summary>
    /// ViewModel for a chart that shows the Top Out of Compliance By Installation Counts
    /// </summary>
    public class TopOutOfComplianceByInstallationCountsViewModel : ChartViewModel
    {
        #region Constructors
        public TopOutOfComplianceByInstallationCountsViewModel(IUnityContainer container)
            :base(container)
        { 
        }
        #endregion

        #region Iv2Base
        /// <summary>
        /// Only starts the load; results arrive later through
        /// GetOutOfComplianceProductsByInstallationCountsCompleted, so callers should watch
        /// ChartState rather than read the properties right after this returns.
        /// </summary>
        public override void GetData()
        {
            GetOutOfComplianceProductsByInstallationCounts(NumberOfTopProducts);
        }
        /// <summary>
        /// Clears only the chart series; the raw list in OutofComplianceByDeviceCount is kept, so
        /// CanExportData can still return true after clearing.
        /// </summary>
        public override void ClearData()
        {
            OutofComplianceByDeviceCountChartData = null;
        }
        /// <summary>
        /// True when at least one of the two series has a point. An empty outer sequence, such as
        /// the zero-series array built for a null service result, counts as no data before any
        /// index is touched.
        /// </summary>
        public override bool DoesChartHaveData
        {
            get
            {
                if (this.OutofComplianceByDeviceCountChartData == null || !this.OutofComplianceByDeviceCountChartData.Any())
                {
                    return false;
                }

                var chartData = this.OutofComplianceByDeviceCountChartData.ToArray();
                return chartData[0].ToArray().Count() > 0 || chartData[1].ToArray().Count() > 0;
            }
        }
        #endregion Iv2Base

        #region Out Of Compliance by Installation Count Chart
        private const string OutofComplianceByDeviceCountChartDataPropertyName = "OutofComplianceByDeviceCountChartData";
        private IEnumerable<IEnumerable<GraphCounter>> outofComplianceByDeviceCountChartData;
        /// <summary>
        /// Holds two series, licensed first and unlicensed second, as built by
        /// CreateDisplayUnlicensedProductListByDeviceCount. The setter compares by reference, so
        /// assigning a newly built sequence raises PropertyChanged.
        /// </summary>
        public IEnumerable<IEnumerable<GraphCounter>> OutofComplianceByDeviceCountChartData
        {
            get
            {
                return this.outofComplianceByDeviceCountChartData;
            }
            set
            {
                if (this.outofComplianceByDeviceCountChartData == value)
                {
                    return;
                }

                this.outofComplianceByDeviceCountChartData = value;
                this.RaisePropertyChanged(OutofComplianceByDeviceCountChartDataPropertyName);
            }
        }
        #endregion

        #region Product Top Out Of Compliance (by Installation Count)
        /// <summary>
        /// The <see cref="OutofComplianceByDeviceCount" /> property's name.
        /// </summary>
        private const string OutofComplianceByDeviceCountPropertyName = "OutofComplianceByDeviceCount";
        private ObservableCollection<UnlicensedProductSummary> outofComplianceByDeviceCount;
        /// <summary>
        /// Raw service rows used for export. Besides PropertyChanged, the setter raises
        /// CanExecuteChanged on the export command so anything bound to it re-queries CanExportData
        /// when the list is replaced.
        /// </summary>
        public ObservableCollection<UnlicensedProductSummary> OutofComplianceByDeviceCount
        {
            get
            {
                return this.outofComplianceByDeviceCount;
            }
            set
            {
                if (this.outofComplianceByDeviceCount == value)
                {
                    return;
                }

                this.outofComplianceByDeviceCount = value;

                this.RaisePropertyChanged(OutofComplianceByDeviceCountPropertyName);
                OutOfComplianceCountExportCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Export Commands

        /// <summary>
        /// Goes through the same guard as the bound command, so an export does not start while
        /// CanExportData is false.
        /// </summary>
        public override void ExportData()
        {
            if (OutOfComplianceCountExportCommand.CanExecute(null))
                OutOfComplianceCountExportCommand.Execute(null);
        }

        private RelayCommand outOfComplianceCountExportCommand;
        /// <summary>
        /// Created on first access and then reused, so the RaiseCanExecuteChanged call in the
        /// OutofComplianceByDeviceCount setter reaches the same instance the view binds to.
        /// </summary>
        public RelayCommand OutOfComplianceCountExportCommand
        {
            get
            {
                return outOfComplianceCountExportCommand
                    ?? (outOfComplianceCountExportCommand = new RelayCommand(OutOfComplianceCountExport, CanExportData));
            }
        }

        /// <summary>
        /// Needs a non-null, non-empty raw list; the chart series are not consulted.
        /// </summary>
        public override bool CanExportData()
        {           
            if (this.OutofComplianceByDeviceCount == null || !this.OutofComplianceByDeviceCount.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ExportOutOfComplianceCount Defects: 4472 as a CSV.
        /// </summary>
        public void OutOfComplianceCountExport()
        {
            // When the dialog is not confirmed (ShowDialog gives false or null) the method returns
            // before any file is written or progress dialog shown.
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog() { Filter = StringResources.CSVFileFilter };
            if (saveFileDialog.ShowDialog() != true)
                return;

            System.IO.MemoryStream memoryStream = null;
            System.IO.StreamWriter streamWriter = null;
            System.IO.Stream streamReport = null;

            try
            {
                Globals.Instance.ShowProgressDialog(SAM.Client.UI.Resources.StringResources.ExportingOutOfComplianceCountStatus);

                // The whole CSV is built in memory first, so the target file is opened only after
                // every row has been formatted.
                memoryStream = new System.IO.MemoryStream();
                streamWriter = new System.IO.StreamWriter(memoryStream);

                // Header row with four quoted columns: product, unlicensed, licensed and total
                // installations, in the same order as each data row below.
                System.Text.StringBuilder headerRowBuilder = new System.Text.StringBuilder();
                headerRowBuilder.Append("\"");
                headerRowBuilder.Append(StringResources.ProductColumnHeader);
                headerRowBuilder.Append("\",\"");
                headerRowBuilder.Append(StringResources.UnlicensedInstallationsColumnHeader);
                headerRowBuilder.Append("\",\"");
                headerRowBuilder.Append(StringResources.LicensedInstallationsColumnHeader);
                headerRowBuilder.Append("\",\"");
                headerRowBuilder.Append(StringResources.TotalInstallationsColumnHeader);
                headerRowBuilder.Append("\"");
                streamWriter.WriteLine(headerRowBuilder.ToString());

                foreach (var productUnderLicensedByInstallCount in OutofComplianceByDeviceCount)
                {
                    // Licensed installations are InstalledQty minus UnlicensedInstallations; for
                    // example InstalledQty 10 and UnlicensedInstallations 3 give the row
                    // "name","3","7","10". UnlicensedInstallations is nullable, so a null value
                    // leaves both the unlicensed and the licensed cells empty.
                    string nextLine = string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\"",
                        productUnderLicensedByInstallCount.ToProductNameAndVersion(),
                        productUnderLicensedByInstallCount.UnlicensedInstallations,
                        productUnderLicensedByInstallCount.InstalledQty - productUnderLicensedByInstallCount.UnlicensedInstallations,
                        productUnderLicensedByInstallCount.InstalledQty);

                    streamWriter.WriteLine(nextLine);
                }

                // The writer must be flushed before ToArray, otherwise text still buffered in the
                // StreamWriter would be missing from the copied bytes.
                streamWriter.Flush();
                memoryStream.Flush();
                // A StreamWriter over a stream writes UTF-8 without a byte-order mark, so the
                // UTF-8 preamble is prepended here to make the saved file start with one.
                var content = System.Text.Encoding.UTF8.GetPreamble().Concat(memoryStream.ToArray()).ToArray();

                streamReport = saveFileDialog.OpenFile();
                streamReport.Write(content, 0, content.Length);
                streamReport.Flush();
                // The progress dialog is closed here only on the success path, and the completion
                // message carries the saved file name without its folder path.
                Globals.Instance.CloseProgressDialog();
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>(saveFileDialog.SafeFileName, "ExportOutOfComplianceCountCompleted");
            }
            catch (Exception exception)
            {
                // Any failure while formatting, opening or writing lands here, together with the
                // token string naming this export's error.
                HandleExportException(exception, "ExportOutOfComplianceCountError");
            }
            finally
            {
                // The finally block closes the writer, the buffer and the file stream whether or
                // not the export succeeded; each is null-checked because an exception can occur
                // before it is created.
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
        #endregion // Export Commands

        #region OutofComplianceByDeviceCount

        /// <summary>
        /// query database for resultset of products out of compliance by device count
        /// </summary>
        public void GetOutOfComplianceProductsByInstallationCounts(int topCount)
        {
            // Sets Loading before the call so the view shows progress. The service instance is
            // passed as the async state so the callback can call the matching End method on it.
            ChartState = Enumerations.DataViewState.Loading;

            IInventoryService inventoryService = UnityContainer.Resolve<IInventoryService>();
            inventoryService.BeginGetTopUnlicensedProductsByDeviceCount(topCount, GetOutOfComplianceProductsByInstallationCountsCompleted, inventoryService);
        }

        /// <summary>
        /// Getting the list returning from async call, and visualize, considering UI thread model.
        /// </summary>
        public void GetOutOfComplianceProductsByInstallationCountsCompleted(IAsyncResult result)
        {
            // Recovers the service from the async state; if it is absent the method returns and
            // ChartState stays Loading.
            var inventoryService = result.AsyncState as IInventoryService;
            if (inventoryService == null)
            {
                return;
            }

            // The End call runs on the callback thread, and only the property updates below are
            // moved to the UI thread.
            var outOfComplianceProducts = inventoryService.EndGetTopUnlicensedProductsByDeviceCount(result);

            Globals.Instance.InvokeOnUiThread(() =>
            {
                this.OutofComplianceByDeviceCount = outOfComplianceProducts;
                this.OutofComplianceByDeviceCountChartData = CreateDisplayUnlicensedProductListByDeviceCount(outOfComplianceProducts);
                // ChartState follows the raw list, so it can be Loaded even when every product has
                // zero unlicensed installations and both chart series are empty; DoesChartHaveData
                // checks the series instead.
                this.ChartState = outOfComplianceProducts != null && outOfComplianceProducts.Count > 0 ? Enumerations.DataViewState.Loaded : Enumerations.DataViewState.NoData;
            });
        }

        /// <summary>
        /// builds the licensed and unlicensed chart series from the query results
        /// </summary>
        private IEnumerable<IEnumerable<GraphCounter>> CreateDisplayUnlicensedProductListByDeviceCount(IEnumerable<UnlicensedProductSummary> unlicensedProducts)
        {
            // A null result yields an outer array with no series, which DoesChartHaveData treats
            // as no data.
            if (unlicensedProducts == null)
            {
                return new GraphCounter[0][];
            }

            // Only products with more than zero unlicensed installations become bars, and a null
            // count compares as false and is dropped. Both series use the same filter and source
            // order, so index i names the same product in each.
            var unlicensedInstallationData = unlicensedProducts.Where(up => up.UnlicensedInstallations > 0)
                                                               .Select(up => new GraphCounter
                                                                {
                                                                    Product = up.ToProductNameAndVersion(),
                                                                    Label = up.ToProductNameAndVersion(), 
                                                                    ToolTip = up.ToComplianceInstalledQuantitiesInfoString(), 
                                                                    Idn = up.Product_Idn, 
                                                                    Count = up.UnlicensedInstallations.GetValueOrDefault(0) 
                                                                }).ToArray();

            var licensedInstallationData = unlicensedProducts.Where(up => up.UnlicensedInstallations > 0)
                                                                .Select(up => new GraphCounter
                                                                {
                                                                    Product = up.ToProductNameAndVersion(),
                                                                    Label = up.ToProductNameAndVersion(),
                                                                    ToolTip = up.ToComplianceInstalledQuantitiesInfoString(),
                                                                    Idn = up.Product_Idn,
                                                                    Count = up.GetLicensedInstallations()
                                                                }).ToArray();

            // Finds the tallest stacked bar, licensed plus unlicensed, to size the y-axis:
            // products with 7+3 and 4+8 give bars of 10 and 12, so 12 is passed to
            // ComputeInterval.
            double maxBarValue = 0.0;
            for (int i = 0; i < licensedInstallationData.Count(); i++)
            {
                double barValue = unlicensedInstallationData[i].Count + licensedInstallationData[i].Count;
                if (barValue > maxBarValue)
                {
                    maxBarValue = barValue;
                }
            }

            YaxisInterval = Utility.Utils.ComputeInterval(maxBarValue);
            // Licensed first, unlicensed second; DoesChartHaveData relies on this order.
            return new[] { licensedInstallationData, unlicensedInstallationData };
        }

        #endregion // OutofComplianceByDeviceCount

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
