/*
 * Loads the top unused products per time frame from the inventory service and turns them into four
 * stacked chart series and a CSV export. GetData starts an asynchronous call. Its callback stores
 * the result in UnusedProducts, then moves to the UI thread to set ChartState, the Y-axis interval
 * and the series data. UnusedProducts is the shared state: CanExportData checks it, and the export
 * command writes it to a file the user picks. ClearData resets only the series, so UnusedProducts
 * and the export stay available until the next refresh replaces them.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Utility;
using SAM.Client.UI.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Extensions;

namespace SAM.Client.UI.ViewModel.Charts
{
    [Export(typeof(InstallationsNotUsedViewModel))]
    public class InstallationsNotUsedViewModel : ChartViewModel
    {
        #region Fields

        /// <summary>
        /// Created on first read of HarvestOpportunityExportCommand, with CanExportData as its
        /// CanExecute check.
        /// </summary>
        RelayCommand harvestOpportunityExportCommand = null;
        #endregion

        #region Properties
        private const string TopUnusedProductsByTimeFrameChartDataPropertyName = "TopUnusedProductsByTimeFrameChartData";
        /// <summary>
        /// Holds four series in the order built by GetUnusedProductsChartData. It is null before
        /// the first refresh completes and after ClearData.
        /// </summary>
        private IEnumerable<IEnumerable<GraphCounter>> topUnusedProductsByTimeFrameChartData = null;
        /// <summary>
        /// The setter skips equal references.
        /// </summary>
        public IEnumerable<IEnumerable<GraphCounter>> TopUnusedProductsByTimeFrameChartData
        {
            get
            {
                return topUnusedProductsByTimeFrameChartData;
            }

            set
            {
                if (topUnusedProductsByTimeFrameChartData == value)
                {
                    return;
                }

                topUnusedProductsByTimeFrameChartData = value;
                RaisePropertyChanged(TopUnusedProductsByTimeFrameChartDataPropertyName);
            }
        }

        /// <summary>
        /// Assigned on the service callback thread and raises no change notification. It is read by
        /// CanExportData and by the export.
        /// </summary>
        public ObservableCollection<UnusedProductByTimeFrame> UnusedProducts { get; set; }

        #endregion

        #region Constructor

        public InstallationsNotUsedViewModel(IUnityContainer container) : base(container)
        {
        }

        #endregion

        #region Methods

        public override void GetData()
        {
            RefreshTop5UnusedProductsByTimeFrame();
        }

        public override void ClearData()
        {
            TopUnusedProductsByTimeFrameChartData = null;
        }

        public override bool DoesChartHaveData
        {
            // GetUnusedProductsChartData always returns four series, even for zero products, so
            // this is true after any completed load; the empty case shows only in ChartState.
            get { return (TopUnusedProductsByTimeFrameChartData != null) && TopUnusedProductsByTimeFrameChartData.Any(); }
        }

        public void RefreshTop5UnusedProductsByTimeFrame()
        {
            // Stays Loading until the callback sets Success or NoData.
            ChartState = DataViewState.Loading;
            
            IInventoryService inventoryService = UnityContainer.Resolve<IInventoryService>();
            // The service instance is passed as the async state so the callback can end the call
            // on the same instance that began it.
            inventoryService.BeginGetTopUnusedProductsByTimeFrames(NumberOfTopProducts, RefreshTop5UnusedProductsInSpecifiedDaysCompleted, inventoryService);
        }

        public void RefreshTop5UnusedProductsInSpecifiedDaysCompleted(IAsyncResult result)
        {
            IInventoryService inventoryService = (IInventoryService)result.AsyncState;
            // Runs on the thread the service completes on. The result is stored before the
            // UI-thread work so CanExportData sees it right away.
            UnusedProducts = inventoryService.EndGetTopUnusedProductsByTimeFrames(result);
            HandleRefreshUnusedProducts(UnusedProducts);
        }

        private void HandleRefreshUnusedProducts(IEnumerable<UnusedProductByTimeFrame> unusedProducts)
        {
            // Taken as an array once, so the max calculation and the series are built from the
            // same snapshot.
            UnusedProductByTimeFrame[] unusedProductsArray = unusedProducts.ToArray();
            Globals.Instance.InvokeOnUiThread(delegate
            {
                ChartState = unusedProductsArray.Any() ? DataViewState.Success : DataViewState.NoData;
                // The max is the tallest stacked bar: the four buckets summed per product, with
                // null counted as 0. For buckets 3, null, 5 and 2 the bar is 10. The appended 0
                // gives Max an element when there are no products, since Max of an empty int
                // sequence throws; an empty result therefore gives 0.
                int max = unusedProductsArray.Select(unusedProductByTimeFrame =>
                        unusedProductByTimeFrame.NumberOf31To60Days.GetValueOrDefault(0) +
                        unusedProductByTimeFrame.NumberOf61To90Days.GetValueOrDefault(0) +
                        unusedProductByTimeFrame.NumberOfBeyond90Days.GetValueOrDefault(0) +
                        unusedProductByTimeFrame.NumberOfNeverUsed.GetValueOrDefault(0)).Concat(new int[] { 0 }).Max();
                
                // The axis interval is derived from that stacked maximum, not from any single
                // bucket.
                YaxisInterval = Utils.ComputeInterval(max);
                
                TopUnusedProductsByTimeFrameChartData = GetUnusedProductsChartData(unusedProductsArray);
            });
        }

        #endregion

        #region Commands You can bind to One-way

        public RelayCommand HarvestOpportunityExportCommand
        {
            get
            {
                return harvestOpportunityExportCommand ?? (harvestOpportunityExportCommand = new RelayCommand(HarvestOpportunityExport, CanExportData));
            }
        }

        #endregion

        #region Command Functions

        public IEnumerable<IEnumerable<GraphCounter>> GetUnusedProductsChartData(IEnumerable<UnusedProductByTimeFrame> unusedProductsByTimeFrameData)
        {
            UnusedProductByTimeFrame[] unusedProductsByTimeFrameArray = unusedProductsByTimeFrameData.ToArray();
            // Passed to every tooltip, so each point lists the same four frames in this order,
            // whichever series it belongs to.
            ChartTimeFrame[] timeFramesTheChartUses = new [] { ChartTimeFrame.Never, ChartTimeFrame.From31To60Days, ChartTimeFrame.From61To90Days, ChartTimeFrame.Beyond90Days };

            IEnumerable<GraphCounter> beyond90Days = unusedProductsByTimeFrameArray.Select((UnusedProductByTimeFrame upd) => new GraphCounter
            {
                Count = Convert.ToDouble(upd.NumberOfBeyond90Days),
                Idn = upd.Product_Idn,
                Label = upd.ToProductNameAndVersion(),
                Product = upd.ToProductNameAndVersion(),
                ToolTip = upd.ToUnusedTimeFrameChartTooltip(timeFramesTheChartUses)
            });

            IEnumerable<GraphCounter> from61To90Days = unusedProductsByTimeFrameArray.Select((UnusedProductByTimeFrame upd) => new GraphCounter
            {
                Count = Convert.ToDouble(upd.NumberOf61To90Days),
                Idn = upd.Product_Idn,
                Label = upd.ToProductNameAndVersion(),
                Product = upd.ToProductNameAndVersion(),
                ToolTip = upd.ToUnusedTimeFrameChartTooltip(timeFramesTheChartUses)
            });

            IEnumerable<GraphCounter> from31To60Days = unusedProductsByTimeFrameArray.Select((UnusedProductByTimeFrame upd) => new GraphCounter
            {
                Count = Convert.ToDouble(upd.NumberOf31To60Days),
                Idn = upd.Product_Idn,
                Label = upd.ToProductNameAndVersion(),
                Product = upd.ToProductNameAndVersion(),
                ToolTip = upd.ToUnusedTimeFrameChartTooltip(timeFramesTheChartUses)
            });

            IEnumerable<GraphCounter> never = unusedProductsByTimeFrameArray.Select((UnusedProductByTimeFrame upd) => new GraphCounter
            {
                Count = Convert.ToDouble(upd.NumberOfNeverUsed),
                Idn = upd.Product_Idn,
                Label = upd.ToProductNameAndVersion(),
                Product = upd.ToProductNameAndVersion(),
                ToolTip = upd.ToUnusedTimeFrameChartTooltip(timeFramesTheChartUses)
            });

            // Series order runs from beyond 90 days to never, which is the reverse of the tooltip
            // order and of the CSV columns. Keep the three in step when adding or reordering time
            // frames.
            return new IEnumerable<GraphCounter>[]{ beyond90Days, from61To90Days, from31To60Days, never };
        }

        public override bool CanExportData()
        {
            // Tests UnusedProducts rather than the chart series, so export stays enabled after
            // ClearData.
            if ((UnusedProducts == null) || (!UnusedProducts.Any()))
            {
                return false;
            }
            return true;
        }

        public override void ExportData()
        {
            // Goes through the command so the same CanExportData guard applies as for a bound
            // button.
            if (HarvestOpportunityExportCommand.CanExecute(null))
            {
                HarvestOpportunityExportCommand.Execute(null);
            }
        }

        #endregion

        #region Export methods
        public override string ReportName
        {
            get
            {
                // No report name. CanReportData returns false.
                return null;
            }
        }

        #endregion

        #region Report methods

        public override bool CanReportData()
        {
            return false;
        }
        #endregion
        /// <summary>
        /// Writes UnusedProducts as quoted CSV with a UTF-8 byte order mark. A cancelled or closed
        /// dialog returns false or null, and nothing is written.
        /// </summary>
        public void HarvestOpportunityExport()
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = StringResources.CSVFileFilter;
            bool? result = saveFileDialog.ShowDialog();
            if (result ?? false)
            {
                MemoryStream memoryStream = null;
                StreamWriter streamWriter = null;
                System.IO.Stream fileStream = null;

                try
                {
                    Globals.Instance.ShowProgressDialog("Exporting top out of compliance by manufacturer");
                    memoryStream = new MemoryStream();
                    // Rows are built in memory first so the preamble can be put ahead of them.
                    // StreamWriter on a stream defaults to UTF-8 without a byte order mark.
                    streamWriter = new StreamWriter(memoryStream);
                    StringBuilder headerBuilder = new StringBuilder();
                    headerBuilder.Append("\"");
                    headerBuilder.Append(StringResources.ProductColumnHeader);
                    headerBuilder.Append("\",\"");
                    headerBuilder.Append(StringResources.VersionColumnHeader);
                    headerBuilder.Append("\",\"");
                    headerBuilder.Append(StringResources.ChartLegend_NeverUsed);
                    headerBuilder.Append("\",\"");
                    headerBuilder.Append(StringResources.ChartLegend_31To60Days);
                    headerBuilder.Append("\",\"");
                    headerBuilder.Append(StringResources.ChartLegend_61To90Days);
                    headerBuilder.Append("\",\"");
                    headerBuilder.Append(StringResources.ChartLegend_Beyond90Days);
                    headerBuilder.Append("\",\"");
                    headerBuilder.Append(StringResources.ProductPropertiesTotalUnusedColumnHeader);
                    headerBuilder.Append("\"");
                    streamWriter.WriteLine(headerBuilder.ToString());
                    if (this.UnusedProducts != null)
                    {
                        UnusedProductByTimeFrame[] unusedProductByTimeFrames = this.UnusedProducts.ToArray();
                        foreach (UnusedProductByTimeFrame unusedProductByTimeFrame in unusedProductByTimeFrames)
                        {
                            // Every field is wrapped in double quotes, and null counts format as
                            // empty text. For example, a product with counts 2, null, 1, 4 and a
                            // total of 7 gives "Name","Ver","2","","1","4","7".
                            string line = String.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\"", unusedProductByTimeFrame.ProductName,
                                                        unusedProductByTimeFrame.ProductVersion,
                                                        unusedProductByTimeFrame.NumberOfNeverUsed, unusedProductByTimeFrame.NumberOf31To60Days,
                                                        unusedProductByTimeFrame.NumberOf61To90Days, unusedProductByTimeFrame.NumberOfBeyond90Days,
                                                        unusedProductByTimeFrame.TotalUnused);

                            streamWriter.WriteLine(line);
                        }
                    }
                    // The writer must be flushed before memoryStream.ToArray, or buffered rows
                    // would be missing from the bytes.
                    streamWriter.Flush();
                    memoryStream.Flush();

                    //the first three bytes of UTF8Encoding.GetPreamble() identifies the encoding.
                    //UTF8Encoding without the preamble will not give us this, so the excel allows Korean characters.
                    byte[] newMemoryBytes = Encoding.UTF8.GetPreamble().Concat(memoryStream.ToArray()).ToArray();

                    // OpenFile creates or overwrites the file chosen in the dialog.
                    fileStream = saveFileDialog.OpenFile();
                    fileStream.Write(newMemoryBytes, 0, newMemoryBytes.Length);
                    fileStream.Flush();
                    Globals.Instance.CloseProgressDialog();
                    // Other listeners learn of completion through the Messenger token, with the
                    // file name as the message.
                    Messenger.Default.Send<String>(saveFileDialog.SafeFileName, "ExportTopHarvestOpportunitiesCompleted");
                }
                catch (Exception ex)
                {
                    HandleExportException(ex, "ExportTopHarvestOpportunitiesError");
                }
                finally
                {
                    // Closing the writer also closes memoryStream. The second Close on the memory
                    // stream has no further effect.
                    if (streamWriter != null)
                    {
                        streamWriter.Close();
                    }
                    if (memoryStream != null)
                    {
                        memoryStream.Close();
                    }
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }
            }
        }
    }
}
