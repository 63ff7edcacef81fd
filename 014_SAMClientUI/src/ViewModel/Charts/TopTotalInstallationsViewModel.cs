/*
 * Loads the top monitored product summaries from the inventory service, shows their installed
 * quantities as chart counters and can export them as CSV. GetData starts an asynchronous request.
 * Its callback returns to the UI thread, builds the counters and sets ChartState from the number
 * of summaries. The counter collection is the only data held, and its setter refreshes the
 * availability of the export command. The export reads the product and count values stored on each
 * counter, and no report is offered for this chart.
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
    using System.Windows.Media;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using InventoryService;

    using Logging;
    using SAM.Client.UI.Converters;
    using SAM.Client.UI.Enumerations;
    using SAM.Client.UI.Resources;

    using Microsoft.Practices.Unity;
    using Microsoft.Win32;
    using Utility;

    public class TopTotalInstallationsViewModel : ChartViewModel
    {
        public const string TotalInstalledGraphCounterPropertyName = "TotalInstalledGraphCounter";

        /// <summary>
        /// Null after ClearData and empty while a load is running. Every change to it raises
        /// CanExecuteChanged on the export command.
        /// </summary>
        private ObservableCollection<GraphCounterViewModel> totalInstalledGraphCounter;

        private RelayCommand totalInstalledExportCommand;
        public TopTotalInstallationsViewModel(IUnityContainer container) : base(container)
        {
        }

        public override void GetData()
        {
            GetTotalInstalledProducts(NumberOfTopProducts);
        }

        public override void ClearData()
        {
            TotalInstalledGraphCounter = null;
        }
        /// <summary>
        /// False for null and for the empty collection set at the start of a load, which keeps
        /// export disabled until summaries arrive.
        /// </summary>
        public override bool DoesChartHaveData { get { return this.TotalInstalledGraphCounter != null && this.TotalInstalledGraphCounter.Any(); } }
        public ObservableCollection<GraphCounterViewModel> TotalInstalledGraphCounter
        {
            get
            {
                return this.totalInstalledGraphCounter;
            }

            set
            {
                // This compares references, so assigning the same instance again raises nothing
                // and does not refresh the command.
                if (this.totalInstalledGraphCounter == value) return;

                this.totalInstalledGraphCounter = value;
                this.RaisePropertyChanged(TotalInstalledGraphCounterPropertyName);
                this.TotalInstalledExportCommand.RaiseCanExecuteChanged();
            }
        }

        public override void ExportData()
        {
            // CanExecute goes through CanExportData, so nothing happens when there are no
            // counters.
            if (this.TotalInstalledExportCommand.CanExecute(null))
            {
                this.TotalInstalledExportCommand.Execute(null);
            }
        }

        public RelayCommand TotalInstalledExportCommand
        {
            get
            {
                // The command is created on first access and then cached, so the setter above and
                // the view share the one instance.
                return this.totalInstalledExportCommand ?? (this.totalInstalledExportCommand = new RelayCommand(
                    TotalInstalledExport,
                    CanExportData));
            }
        }

        public void GetTotalInstalledProducts(int topCount)
        {
            // An empty collection during the load keeps DoesChartHaveData false and, through the
            // setter, disables export.
            TotalInstalledGraphCounter = new ObservableCollection<GraphCounterViewModel>();
            ChartState = DataViewState.Loading;
            var iinventoryservice = UnityContainer.Resolve<IInventoryService>();
            // The service instance is passed as the async state so that the callback can call
            // EndGetTopProductSummaries on the same object.
            iinventoryservice.BeginGetTopProductSummaries(topCount, ProductAction.Monitored, true, this.GetTotalInstalledProductsCompleted, iinventoryservice);
        }

        public void GetTotalInstalledProductsCompleted(IAsyncResult result)
        {
            try
            { 
                var inventoryservice = (IInventoryService)result.AsyncState;
                var productSummaries = inventoryservice.EndGetTopProductSummaries(result);
                  
                // The callback can arrive off the UI thread, so the bound collection and state are
                // updated only inside InvokeOnUiThread.
                Globals.Instance.InvokeOnUiThread( () =>
                {
                    TotalInstalledGraphCounter = CreateGetTotalInstalledSummaryList(productSummaries, null);
                    // The state is based on the raw summaries. A null result gives LoadedNoData,
                    // and the builder then returns an empty collection.
                    ChartState = productSummaries != null && productSummaries.Count > 0 ? DataViewState.LoadedWithData : DataViewState.LoadedNoData;
                });
            }
            catch (Exception exception)
            {
                // When the failure is handled as an authentication problem, the method returns
                // without logging, without an error dialog and without changing ChartState.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception)) return;
                
                Globals.Instance.InvokeOnUiThread( () =>
                {
                    // Log
                    UnityContainer.Resolve<ILogger>().Error(TotalInstalledGraphCounterPropertyName, exception);

                    ChartState = DataViewState.LoadedNoData;
                    // Alert
                    Globals.Instance.ShowErrorDialog(exception, StringResources.UnableToReadTotalInstalledProductsError, StringResources.ErrorTitle);
                });
            }
        }
        /// <summary>
        /// Builds one counter per summary, in order and with no filtering, so the number of
        /// counters equals the number of summaries. A null input gives an empty collection.
        /// </summary>
        private static ObservableCollection<GraphCounterViewModel> CreateGetTotalInstalledSummaryList(IEnumerable<ProductSummaryDetail> productSummaries, Brush brush)
        {
            var productCanAddActionItemGraphCountViewModels = new ObservableCollection<GraphCounterViewModel>();
            foreach (var productSummary in productSummaries ?? Enumerable.Empty<ProductSummaryDetail>())
            {
                var description = new StringBuilder();
                description.AppendLine(productSummary.GetProductNameVersion());
                // Produces a two-line description. AppendLine ends the name line, and AppendFormat
                // then adds the installed quantity as a whole number with no trailing newline.
                description.AppendFormat(StringResources.TotalInstallationsTemplate, new NumberConverter().Convert(productSummary.InstalledQty, null, 0, CultureInfo.CurrentUICulture));

                string productNameVersion = productSummary.GetProductNameVersion();
                int prodId = productSummary.Product_Idn;
                string productDescription = description.ToString();

                GraphCounter graphCounter = GetGraphCounter( prodId, productDescription, productNameVersion, productSummary.InstalledQty);
                // Every counter gets the same brush, which is null when called from the completion
                // callback, and keeps a reference to its source summary.
                productCanAddActionItemGraphCountViewModels.Add(new GraphCounterViewModel(graphCounter, brush, productSummary));
            }

            return productCanAddActionItemGraphCountViewModels;
        }
        
         public override  bool CanExportData()
        {
            return this.DoesChartHaveData;
        }

        public void TotalInstalledExport()
        {
            var sfd = new SaveFileDialog { Filter = StringResources.CSVFileFilter };
            // The method returns without exporting anything if the user cancels the save dialog.
            if (sfd.ShowDialog() != true) return;

            MemoryStream ms = null;
            StreamWriter sw = null;
            Stream stream = null;

            try
            {
                Globals.Instance.ShowProgressDialog(StringResources.ExportingTotalInstalledStatus);

                // The CSV is built in memory first, so the target file is opened and written only
                // after every row has been formatted.
                ms = new MemoryStream();
                sw = new StreamWriter(ms);

                var headers = new StringBuilder();
                headers.Append("\"");
                headers.Append(StringResources.ProductColumnHeader);
                headers.Append("\",\"");
                headers.Append(StringResources.TotalInstallationsColumnHeader);
                headers.Append("\"");
                sw.WriteLine(headers.ToString());

                // Rows come from the counters, so they match what the chart shows. Both fields are
                // quoted, and the count is written with default formatting.
                foreach (var monitored in TotalInstalledGraphCounter)
                {
                    string row = string.Format
                        ("\"{0}\",\"{1}\"",
                         monitored.GraphCounter.Product, 
                         monitored.GraphCounter.Count);
                    sw.WriteLine(row);
                }

                // Flushing the writer pushes its buffered text into ms before ToArray reads it.
                sw.Flush();
                ms.Flush();
                // The default UTF-8 encoding of StreamWriter writes no byte order mark, so the
                // preamble is prepended to give the file one.
                var buffer = Encoding.UTF8.GetPreamble().Concat(ms.ToArray()).ToArray();
                stream = sfd.OpenFile();
                stream.Write(buffer, 0, buffer.Length);
                stream.Flush();

                Globals.Instance.CloseProgressDialog();

                // Sends the chosen file name under the ExportTotalInstalledCompleted token to any
                // registered listener.
                Messenger.Default.Send(sfd.SafeFileName, "ExportTotalInstalledCompleted");
            }
            catch (Exception exception)
            {
                HandleExportException(exception, "ExportTotalInstalledError");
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
        /// <summary>
        /// There is no report name, which matches CanReportData always returning false.
        /// </summary>
        public override string ReportName { get {  return null; } }
        public override bool CanReportData()
        {
            return false;
        }
    }
}
