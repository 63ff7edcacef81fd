/*
 * Loads the top unlicensed products by price from the inventory service, turns them into chart
 * counters and can export them as CSV. GetData starts an asynchronous request. Its completion
 * callback returns to the UI thread, stores the raw list in OutOfCompliance, builds the counters
 * from it and sets ChartState. DoesChartHaveData, and through it CanExportData and CanReportData,
 * looks only at the counter collection, while the CSV export reads the raw list. ExportData runs
 * the lazily created export command only when that command can execute.
 */
namespace SAM.Client.UI.ViewModel.Charts
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using InventoryService;

    using Logging;
    using Converters;
    using Enumerations;
    using Extensions;
    using Resources;
    using Utility;

    using Microsoft.Practices.Unity;
    using Microsoft.Win32;

    public class TopOutOfComplianceByTrueUpCostsViewModel : ChartViewModel
    {
        private const string OutOfCompliancePropertyName = "OutOfCompliance";

        /// <summary>
        /// Raw service result. The CSV export iterates this list, so it includes products that the
        /// chart skips because their total is 0.
        /// </summary>
        private ObservableCollection<UnlicensedProductSummary> outOfCompliance;

        public const string OutOfComplianceGraphCounterPropertyName = "OutOfComplianceGraphCounter";

        /// <summary>
        /// Chart counters built from OutOfCompliance. The collection is empty while a load is
        /// running and null after ClearData.
        /// </summary>
        private ObservableCollection<GraphCounterViewModel> outOfComplianceGraphCounter;

        private RelayCommand outOfComplianceCostExportCommand;

        public TopOutOfComplianceByTrueUpCostsViewModel(IUnityContainer container) : base(container)
        {
        }

        public override void GetData()
        {
            GetOutOfComplianceProducts(NumberOfTopProducts);
        }

        public override void ClearData()
        {
            OutOfCompliance = null;
            OutOfComplianceGraphCounter = null;
        }
        /// <summary>
        /// False both for null after ClearData and for the empty collection set at the start of a
        /// load, so export and reports stay off until counters arrive.
        /// </summary>
        public override bool DoesChartHaveData { get { return OutOfComplianceGraphCounter != null && OutOfComplianceGraphCounter.Any(); } }
        public ObservableCollection<UnlicensedProductSummary> OutOfCompliance
        {
            get
            {
                return this.outOfCompliance;
            }

            set
            {
                // This compares references, so assigning the same collection instance again raises
                // no notification.
                if (this.outOfCompliance == value)
                {
                    return;
                }

                this.outOfCompliance = value;

                // Update bindings, no broadcast
                this.RaisePropertyChanged(OutOfCompliancePropertyName);
                this.OutOfComplianceCostExportCommand.RaiseCanExecuteChanged();
            }
        }
        public ObservableCollection<GraphCounterViewModel> OutOfComplianceGraphCounter
        {
            get
            {
                return this.outOfComplianceGraphCounter;
            }

            set
            {
                if (outOfComplianceGraphCounter == value) return;

                // The command is only refreshed when OutOfCompliance is set.
                outOfComplianceGraphCounter = value;
                this.RaisePropertyChanged(OutOfComplianceGraphCounterPropertyName);
            }
        }

        public override void ExportData()
        {
            // CanExecute goes through CanExportData, so nothing happens when there are no
            // counters.
            if (this.OutOfComplianceCostExportCommand.CanExecute(null))
            {
                this.OutOfComplianceCostExportCommand.Execute(null);
            }
        }

        public RelayCommand OutOfComplianceCostExportCommand
        {
            get
            {
                // The command is created on first access and then cached, so all callers share the
                // one instance whose CanExecuteChanged the OutOfCompliance setter raises.
                return this.outOfComplianceCostExportCommand ?? (this.outOfComplianceCostExportCommand = new RelayCommand(
                    OutOfComplianceCostExport,
                    CanExportData));
            }
        }

        public void GetOutOfComplianceProducts(int topCount)
        {
            // Clearing the list and installing an empty counter collection before the request
            // keeps DoesChartHaveData false while ChartState is Loading.
            OutOfCompliance = null;
            OutOfComplianceGraphCounter = new ObservableCollection<GraphCounterViewModel>();
            ChartState = DataViewState.Loading;
            var iinventoryservice = UnityContainer.Resolve<IInventoryService>();
            // The service instance is passed as the async state so that the callback can call the
            // matching End method on the same object.
            iinventoryservice.BeginGetTopUnlicensedProductsByPrice(topCount, this.GetOutOfComplianceProductsCompleted, iinventoryservice);
        }
        
        public void GetOutOfComplianceProductsCompleted(IAsyncResult result)
        {
            try 
            { 
                var inventoryservice = (IInventoryService)result.AsyncState;
                var unlicensedProducts = inventoryservice.EndGetTopUnlicensedProductsByPrice(result);
              
                // The callback can arrive off the UI thread, so bound properties are updated only
                // inside InvokeOnUiThread.
                Globals.Instance.InvokeOnUiThread( () =>
                {
                    OutOfCompliance = unlicensedProducts;
                    OutOfComplianceGraphCounter = CreateDisplayUnlicensedProductList(unlicensedProducts);
                    // The state is chosen from the counters, not the raw list. If every returned
                    // product has a total of 0, all are skipped and the state is LoadedNoData even
                    // though OutOfCompliance holds items.
                    this.ChartState = OutOfComplianceGraphCounter != null && OutOfComplianceGraphCounter.Count > 0 ? DataViewState.LoadedWithData : DataViewState.LoadedNoData;
                });
            }
            catch (Exception exception)
            {
                // When the failure is handled as an authentication problem, the method returns
                // here without logging, without an error dialog and without changing ChartState.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception)) return;
                
                Globals.Instance.InvokeOnUiThread( () =>
                {
                    // Log
                    UnityContainer.Resolve<ILogger>().Error(OutOfComplianceGraphCounterPropertyName, exception);

                    ChartState = DataViewState.LoadedNoData;
                    // Alert
                    Globals.Instance.ShowErrorDialog(exception, StringResources.UnableToReadOutOfComplianceProductsError, StringResources.ErrorTitle);
                });
            }
        }

        public ObservableCollection<GraphCounterViewModel> CreateDisplayUnlicensedProductList(IEnumerable<UnlicensedProductSummary> unlicensedProducts)
        {
            var counts = new ObservableCollection<GraphCounterViewModel>();

            var highestValue = 0.0;
            var colorIndex = 0;
            foreach (var unlicensedProduct in unlicensedProducts)
            {
                // This is an exact comparison with zero, so a total of 0.01 is still charted.
                if (unlicensedProduct.TotalValue.Equals(0d)) continue;

                // Builds a multi-line description. It holds the name and version, the true-up cost
                // and unit price as currency with 2 decimals, and the unlicensed installations as
                // a whole number, each on its own line.
                var description = new StringBuilder();
                description.AppendFormatLine(unlicensedProduct.GetProductNameVersion());
                description.AppendFormatLine(StringResources.UnlicensedTrueup, new CurrencyConverter().Convert(unlicensedProduct.TotalValue, null, 2, CultureInfo.CurrentUICulture));
                description.AppendFormatLine(StringResources.UnlicensedInstallationsTemplate, new NumberConverter().Convert(unlicensedProduct.UnlicensedInstallations, null, 0, CultureInfo.CurrentUICulture));
                description.AppendFormatLine(StringResources.UnitPriceTemplate, new CurrencyConverter().Convert(unlicensedProduct.UnitPrice, null, 2, CultureInfo.CurrentUICulture));

                string productNameVersion = unlicensedProduct.GetProductNameVersion();

                GraphCounter graphCounter = GetGraphCounter(unlicensedProduct.Product_Idn, description.ToString(), productNameVersion, unlicensedProduct.TotalValue);
                // Each counter takes the brush at the current colorIndex, so consecutive counters
                // get consecutive brushes.
                counts.Add(new GraphCounterViewModel(graphCounter, IndeterminantBrushes[colorIndex], null));
                colorIndex++;
                if (colorIndex >= GradientStopBlueBrushes.Count)
                {
                    colorIndex = 0;
                }
                // Keeps a running maximum over the charted products only, since zero totals were
                // skipped above.
                if (unlicensedProduct.TotalValue > highestValue) highestValue = unlicensedProduct.TotalValue;
            }

            // The axis step is derived from the largest charted total. With totals of 500 and 1200
            // the input is 1200, and with no charted products it is 0.0. This assignment is a side
            // effect of building the list.
            YaxisInterval = highestValue.ComputeInterval();

            return counts;
        }

        public override  bool CanExportData()
        {
            return this.DoesChartHaveData;
        }

        public void OutOfComplianceCostExport()
        {
            var sfd = new SaveFileDialog { Filter = StringResources.CSVFileFilter };
            // The method returns without exporting anything if the user cancels the save dialog.
            if (sfd.ShowDialog() != true) return;

            MemoryStream ms = null;
            StreamWriter sw = null;
            Stream stream = null;

            try
            {
                Globals.Instance.ShowProgressDialog(StringResources.ExportingOutOfComplianceCostStatus);

                // The CSV is built in memory first, so the target file is opened and written only
                // after every row has been formatted.
                ms = new MemoryStream();
                sw = new StreamWriter(ms);

                var headers = new StringBuilder();
                headers.Append("\"");
                headers.Append(StringResources.ProductColumnHeader);
                headers.Append("\",\"");
                headers.Append(StringResources.EstimatedCostToTrueUpColumnHeader);
                headers.Append("\",\"");
                headers.Append(StringResources.UnlicensedInstallationsColumnHeader);
                headers.Append("\",\"");
                headers.Append(StringResources.UnitPriceColumnHeader);
                headers.Append("\"");
                sw.WriteLine(headers.ToString());

                // Every field is wrapped in double quotes. Currency values use 2 decimals in the
                // current UI culture, and installations are written with default formatting.
                foreach (var unlicensed in OutOfCompliance)
                {
                    string row = string.Format
                        ("\"{0}\",\"{1}\",\"{2}\",\"{3}\"",
                            unlicensed.ToProductNameAndVersion(),
                            new CurrencyConverter().Convert(unlicensed.TotalValue, typeof(string), 2, CultureInfo.CurrentUICulture),
                            unlicensed.UnlicensedInstallations,
                            new CurrencyConverter().Convert(unlicensed.UnitPrice, typeof(string), 2, CultureInfo.CurrentUICulture));
                    sw.WriteLine(row);
                }

                // Flushing the writer pushes its buffered text into ms before ToArray reads it.
                sw.Flush();
                ms.Flush();
                // The default UTF-8 encoding of StreamWriter writes no byte order mark, so the
                // preamble is prepended here to give the file one.
                var buffer = Encoding.UTF8.GetPreamble().Concat(ms.ToArray()).ToArray();
                stream = sfd.OpenFile();
                stream.Write(buffer, 0, buffer.Length);
                stream.Flush();

                Globals.Instance.CloseProgressDialog();

                // Sends the chosen file name under the ExportOutOfComplianceCostCompleted token to
                // any registered listener.
                Messenger.Default.Send(sfd.SafeFileName, "ExportOutOfComplianceCostCompleted");
            }
            catch (Exception exception)
            {
                // Failures are handed to the base class handler with this chart's own error token.
                HandleExportException(exception, "ExportOutOfComplianceCostError");
            }
            finally
            {
                // This block runs on both success and failure. Each stream is closed only if it
                // was created.
                if (sw != null) sw.Close();
                if (ms != null) ms.Close();
                if (stream != null) stream.Close();
            }
        }
        public override string ReportName { get { return "ComplianceCosts"; } }

        /// <summary>
        /// Reports follow the same availability rule as export.
        /// </summary>
        public override bool CanReportData()
        {
            return this.DoesChartHaveData;
        }
    }
}
