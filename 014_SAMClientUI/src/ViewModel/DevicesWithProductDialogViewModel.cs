using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using static SAM.Client.UI.Common.Constants;
using SAM.Client.UI.Converters;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Represents the View Model for the Devices With a Product dialog window.
    /// </summary>
    public class DevicesWithProductDialogViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private readonly IUnityContainer unityContainer;


        #region Events

        /// <summary>
        /// Occurs when an error is encountered tryihg to print or "save to pdf" the product summary.
        /// </summary>
        public event ExceptionEventHandler OnPrintProductSummaryError;


        /// <summary>
        /// Occurs when an error is encountered when calling out to the server to get devices with product information.
        /// </summary>
        public event ExceptionEventHandler OnGetProductComputerSummariesError;


        ///<summary>        
        /// Occurs when the "Export Device Names" button has been click and the user has elected to export the selected items.
        ///</summary>   
        public event EventHandler OnExportSelectedDevices;


        ///<summary>        
        /// Occurs when the "Export Device Names" button has been click and the user has elected to export all items.
        ///</summary>   
        public event EventHandler OnExportAllDevices;


        ///<summary>        
        /// Occurs when the exporting process to a local .csv file has completed succesfully.
        ///</summary>   
        public event StringEventHandler OnExportDevicesCompleted;


        ///<summary>        
        /// Occurs when the exporting process to a local .csv file fails.
        ///</summary>   
        public event ExceptionEventHandler OnExportDevicesError;

        #endregion Events


        #region Property - DetailInstalled

        /// <summary>
        /// The <see cref="DetailInstalled" /> property's name.
        /// </summary>
        public const string DetailInstalledPropertyName = "DetailInstalled";

        // is the bound backing collection for the UI data grid
        private ObservableCollection<ProductSummaryDetail> detailInstalled = new ObservableCollection<ProductSummaryDetail>();

        /// <summary>
        /// Gets or sets the collection of DetailInstalled.
        /// </summary>
        public ObservableCollection<ProductSummaryDetail> DetailInstalled
        {
            get { return detailInstalled; }

            set
            {
                // Reference comparison only: assigning a different collection with the same items
                // still refreshes the commands, the flags and the count, but assigning the same
                // instance does nothing.
                if (detailInstalled == value)
                {
                    return;
                }

                detailInstalled = value;

                // back up the bound commands state to the current selection
                PrintCommand.RaiseCanExecuteChanged();
                // Print and Export All share one can-execute rule, so both must be re-queried
                // whenever the collection is replaced. Adding or removing items in the existing
                // collection does not re-query them.
                ExportAllCommand.RaiseCanExecuteChanged();

                RaisePropertyChanged(DetailInstalledPropertyName);

                // HaveResults starts true and is only recomputed here, so the view shows results
                // until the first assignment. A null or empty collection sets it to false.
                if (detailInstalled == null || detailInstalled.Count == 0)
                {
                    HaveResults = false;
                }
                else
                {
                    HaveResults = true;
                }

                // The count text depends on both this collection and DetailsSelectedDevices, so
                // each setter has to raise the change itself.
                UpdateDisplayCount();
            }
        }

        #endregion


        #region Property - DetailSortColumn

        /// <summary>
        /// The <see cref="DetailSortColumn" /> property's name.
        /// </summary>
        public const string DetailSortColumnPropertyName = "DetailSortColumn";

        private InstalledComputerDetailsColumn detailSortColumn;

        /// <summary>
        /// Gets or sets the last column that triggered a sort in the datagrid.
        /// </summary>
        public InstalledComputerDetailsColumn DetailSortColumn
        {
            get
            {
                return detailSortColumn;
            }

            set
            {
                if (detailSortColumn == value)
                {
                    return;
                }

                detailSortColumn = value;
                RaisePropertyChanged(DetailSortColumnPropertyName);
            }
        }

        #endregion Detail Sort Column


        #region Property - DetailSortDirection

        /// <summary>
        /// The <see cref="DetailSortDirection" /> property's name.
        /// </summary>
        public const string DetailSortDirectionPropertyName = "DetailSortDirection";

        private ListSortDirection detailSortDirection;

        /// <summary>
        /// Gets or sets the sort direction for the datagrid.
        /// </summary>
        public ListSortDirection DetailSortDirection
        {
            get
            {
                return detailSortDirection;
            }

            set
            {
                if (detailSortDirection == value)
                {
                    return;
                }

                detailSortDirection = value;
                RaisePropertyChanged(DetailSortDirectionPropertyName);
            }
        }

        #endregion Property - DetailsSortDirection
        

        #region Property - HaveResults

        /// <summary>
        /// The <see cref="HaveResults" /> property's name.
        /// </summary>
        public const string HaveResultsPropertyName = "HaveResults";

        /// <summary>
        /// It starts true so an empty-results message is not shown before the first load finishes.
        /// GetProductComputerSummaries assigns an empty collection first, which turns it false
        /// while loading.
        /// </summary>
        private bool haveResults = true;

        /// <summary>
        /// Gets or sets a value whether data is available to display.
        /// </summary>
        public bool HaveResults
        {
            get
            {
                return haveResults;
            }

            set
            {
                if (haveResults == value)
                {
                    return;
                }

                haveResults = value;
                RaisePropertyChanged(HaveResultsPropertyName);
            }
        }

        #endregion Property - HaveResults


        #region Property - LoadingResults

        /// <summary>
        /// The <see cref="LoadingResults" /> property's name.
        /// </summary>
        public const string LoadingResultsPropertyName = "LoadingResults";

        private bool loadingResults;

        /// <summary>
        /// Gets or sets a value whether we are fetching data to display.
        /// </summary>
        public bool LoadingResults
        {
            get
            {
                return loadingResults;
            }

            set
            {
                if (loadingResults == value)
                {
                    return;
                }

                loadingResults = value;
                RaisePropertyChanged(LoadingResultsPropertyName);
            }
        }

        #endregion LoadingResults


        #region Property - ResultCount

        /// <summary>
        /// The <see cref="ResultCount" /> property's name.
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";

        /// <summary>
        /// Gets the number of results found.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // A null collection counts as zero, so the text can be built before any selection
                // exists, for example 12 devices with none selected gives counts of 12 and 0.
                return this.GetResultCount(DetailInstalled == null ? 0 : DetailInstalled.Count, DetailsSelectedDevices == null ? 0 : DetailsSelectedDevices.Count);
            }
        }

        /// <summary>
        /// Forces a recount of all selections
        /// </summary>
        public void UpdateDisplayCount()
        {
            RaisePropertyChanged(ResultCountPropertyName);
        }
        #endregion Property - ResultCount


        #region Property - DetailsSelectedDevice

        /// <summary>
        /// The <see cref="DetailsSelectedDevice" /> property's name.
        /// </summary>
        public const string DetailsSelectedDevicePropertyName = "DetailsSelectedDevice";

        // holds the detail information associated with the selected device
        private ProductSummaryDetail detailsSelectedDevice;

        /// <summary>
        /// Sets and gets the DetailsSelectedDevice property.
        /// </summary>
        public ProductSummaryDetail DetailsSelectedDevice
        {
            get
            {
                return detailsSelectedDevice;
            }
            set
            {
                if (detailsSelectedDevice == value)
                {
                    return;
                }

                detailsSelectedDevice = value;

                RaisePropertyChanged(DetailsSelectedDevicePropertyName);
                // Only Export Selected depends on the selection. Its can-execute rule reads
                // DetailsSelectedDevices, not this single item, so this refresh alone does not
                // enable it.
                ExportSelectedCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion Property - DetailsSelectedDevice


        #region Property - SelectedProduct

        /// <summary>
        /// The <see cref="SelectedProduct" /> property's name.
        /// </summary>
        public const string SelectedProductPropertyName = "SelectedProduct";

        // holds the selected product to display
        private ProductSummary selectedProduct;

        /// <summary>
        /// Gets or sets the production selection to display.
        /// </summary>
        public ProductSummary SelectedProduct
        {
            get
            {
                return selectedProduct;
            }

            set
            {
                if (selectedProduct == value)
                {
                    return;
                }

                selectedProduct = value;
                RaisePropertyChanged(SelectedProductPropertyName);
            }
        }

        /// <summary>
        /// Gets the name of the selected product with its version
        /// </summary>
        public string DetailsSelectedProductDisplay
        {
            get
            {
                if (DetailsSelectedDevice != null)
                {
                    // Nothing raises a change for this derived property, so a bound view will not
                    // refresh when the selected device changes.
                    return Utils.GetProductNameVersion(DetailsSelectedDevice);
                }

                return string.Empty;
            }
        }
        #endregion SelectedProduct


        #region Property - DetailsSelectedDevices

        /// <summary>
        /// The <see cref="DetailsSelectedDevices" /> property's name.
        /// </summary>
        public const string DetailsSelectedDevicesPropertyName = "DetailsSelectedDevices";

        // is the bound list of selected items for the data grid
        private ObservableCollection<ProductSummaryDetail> detailsSelectedDevices;

        /// <summary>
        /// Sets and gets the DetailsSelectedDevice property.
        /// </summary>
        public ObservableCollection<ProductSummaryDetail> DetailsSelectedDevices
        {
            get
            {
                return detailsSelectedDevices;
            }
            set
            {
                if (detailsSelectedDevices == value)
                {
                    return;
                }

                detailsSelectedDevices = value;

                RaisePropertyChanged(DetailsSelectedDevicesPropertyName);
                // The selection count shows in ResultCount, so the display count is raised here as
                // well as the command state.
                ExportSelectedCommand.RaiseCanExecuteChanged();

                UpdateDisplayCount();
            }
        }

        #endregion Property - DetailsSelectedDevices


        #region Property - SelectedInventoryFilter

        /// <summary>
        /// The <see cref="SelectedInventoryFilter" /> property's name.
        /// </summary>
        public const string SelectedInventoryFilterPropertyName = "SelectedInventoryFilter";

        // stores the current inventory filter state
        private InventoryFilter selectedInventoryFilter;

        /// <summary>
        /// Gets or sets the value of the selected inventory state for this view detail.
        /// </summary>
        public InventoryFilter SelectedInventoryFilter
        {
            get
            {
                // Created on first read, so GetProductComputersFilter never sees null here. Once
                // created, the same default instance is reused.
                return selectedInventoryFilter ?? (selectedInventoryFilter = Utils.InitInventoryFilter());
            }

            set
            {
                if (selectedInventoryFilter == value)
                {
                    return;
                }

                selectedInventoryFilter = value;
                RaisePropertyChanged(SelectedInventoryFilterPropertyName);
            }
        }

        #endregion Property - SelectedInventoryFilter


        #region Command - Print

        private RelayCommand printCommand;

        /// <summary>
        /// Gets the PrintCommand
        /// </summary>
        public RelayCommand PrintCommand
        {
            get
            {
                // Created lazily so the command exists before the DetailInstalled setter calls
                // RaiseCanExecuteChanged on it.
                return printCommand
                    ?? (printCommand = new RelayCommand(Print, CanPrintExportAllExecute));
            }
        }

        #endregion Command - Print


        #region Command - Export Selected

        private RelayCommand exportSelectedCommand;

        /// <summary>
        /// Gets the ExportCommand
        /// </summary>
        public RelayCommand ExportSelectedCommand
        {
            get
            {
                return exportSelectedCommand
                    ?? (exportSelectedCommand = new RelayCommand(ExportSelected, CanExportSelectedExecute));
            }
        }

        #endregion Command - Export Selected


        #region Command - Export All

        private RelayCommand exportAllCommand;

        /// <summary>
        /// Gets the ExportAllCommand
        /// </summary>
        public RelayCommand ExportAllCommand
        {
            get
            {
                return exportAllCommand
                    ?? (exportAllCommand = new RelayCommand(ExportAll, CanPrintExportAllExecute));
            }
        }

        #endregion Command - Export All


        /// <summary>
        /// Initializes a new instance of the DevicesWithProductDialogViewModel class.
        /// </summary>
        public DevicesWithProductDialogViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }


        // returns whether or not the print/exportall commands can be executed
        private bool CanPrintExportAllExecute()
        {
            return DetailInstalled != null && DetailInstalled.Count > 0;
        }


        // returns whether or not the export selected command can be executed
        private bool CanExportSelectedExecute()
        {
            return DetailsSelectedDevices != null && DetailsSelectedDevices.Count > 0;
        }


        // performs the actual print command function
        private void Print()
        {
            try
            {
                // The report is keyed by the same filter used to load the grid, serialized as
                // JSON, so the printout matches the dialog's product and group scope.
                string filterParameters = GetProductComputersFilter().ToJsonString();
                this.LaunchReport(filterParameters);
            }
            catch (Exception ex)
            {
                HandlePrintException(ex);
            }
        }


        // performs the actual export selected command function
        private void ExportSelected()
        {
            // The view-model only raises the event. The subscriber decides which items to pass
            // back to Export.
            if (this.OnExportSelectedDevices != null)
            {
                this.OnExportSelectedDevices(this, new EventArgs());
            }
        }


        // performs the actual export all command function
        private void ExportAll()
        {
            if (this.OnExportAllDevices != null)
            {
                this.OnExportAllDevices(this, new EventArgs());
            }
        }


        /// <summary>
        /// Exports the specified devices to a file in .csv (Comma Separated Values)
        /// </summary>
        public void Export(ObservableCollection<ProductSummaryDetail> itemsToExport)
        {
            // Prepare file name to save as:
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = StringResources.CSVFileFilter
            };
            // Cancelling or closing the dialog (a false or null result) ends the export before the
            // progress dialog is shown, so there is nothing to close.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            MemoryStream memoryStream = null;
            StreamWriter streamWriter = null;
            Stream fileStream = null;
            try
            {
                Globals.Instance.ShowProgressDialog(StringResources.ExportingMatchingProducts);
                memoryStream = new MemoryStream();
                // Rows are built in memory so the file is opened and written in one pass only
                // after every row has formatted. A formatting error leaves the chosen file
                // untouched.
                streamWriter = new StreamWriter(memoryStream);

                // construct and write the header line
                StringBuilder buildHeaderLine = new StringBuilder();
                // Every field is wrapped in double quotes so commas in names or versions stay in
                // one column. Quotes inside a value are not escaped.
                buildHeaderLine.Append("\"");
                buildHeaderLine.Append(SAM.Client.UI.Resources.StringResources.DeviceColumnHeader);
                buildHeaderLine.Append("\",\"");
                buildHeaderLine.Append(SAM.Client.UI.Resources.StringResources.PrimaryUserColumnHeader);
                buildHeaderLine.Append("\",\"");
                buildHeaderLine.Append(SAM.Client.UI.Resources.StringResources.LastUsedColumnHeader);
                buildHeaderLine.Append("\",\"");
                buildHeaderLine.Append(SAM.Client.UI.Resources.StringResources.LaunchesColumnHeader);
                buildHeaderLine.Append("\",\"");
                buildHeaderLine.Append(SAM.Client.UI.Resources.StringResources.MinutesColumnHeader);
                buildHeaderLine.Append("\",\"");
                buildHeaderLine.Append(SAM.Client.UI.Resources.StringResources.ProductColumnHeader);
                buildHeaderLine.Append("\",\"");
                buildHeaderLine.Append(SAM.Client.UI.Resources.StringResources.VersionColumnHeader);
                buildHeaderLine.Append("\"");
                streamWriter.WriteLine(buildHeaderLine.ToString());

                // construct and write the detail lines
                foreach (ProductSummaryDetail detailItem in itemsToExport)
                {
                    // Dates and numbers go through the same converters as the grid, in the current
                    // UI culture, so the file matches what is shown. A null LastUsed or count is
                    // left to the converter.
                    string buildDetailsCsv = string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\"",
                                                    detailItem.DeviceName,
                                                    detailItem.PrimaryOwner,
                                                    (string)new DateConverter().Convert(detailItem.LastUsed, typeof(string), null, CultureInfo.CurrentUICulture),
                                                    (string)new NumberConverter().Convert(detailItem.LaunchCount, typeof(string), 0, CultureInfo.CurrentUICulture),
                                                    (string)new NumberConverter().Convert(detailItem.MinutesUsed, typeof(string), 0, CultureInfo.CurrentUICulture),
                                                    detailItem.ProductName,
                                                    detailItem.ProductVersion);

                    streamWriter.WriteLine(buildDetailsCsv);
                }

                // flush the in memory buffers
                streamWriter.Flush();
                // The writer must be flushed before ToArray, or its buffered tail would be missing
                // from the bytes copied out.
                memoryStream.Flush();

                // add utf-8 BOM fingerprint at the start
                byte[] bytesFileContents = System.Text.Encoding.UTF8.GetPreamble().Concat(memoryStream.ToArray()).ToArray();

                // dump the in memory buffer to the file
                fileStream = saveFileDialog.OpenFile();
                fileStream.Write(bytesFileContents, 0, bytesFileContents.Length);
                fileStream.Flush();

                // notify the calling method that the export has finished successfully
                Globals.Instance.CloseProgressDialog();
                if (OnExportDevicesCompleted != null)
                {
                    // SafeFileName is the name without its folder, so only the file name is
                    // reported to the listener.
                    OnExportDevicesCompleted(this, new StringEventArgs(saveFileDialog.SafeFileName));
                }
            }
            catch (Exception ex)
            {
                // Generic Exception handler
                HandleExportException(ex);
            }
            finally
            {
                // Closing the writer also closes the memory stream beneath it. The second Close
                // then has no effect, but it still runs if the writer was never created.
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


        private void HandleExportException(Exception e)
        {
            // Authentication failures hand control to the sign-in prompt. The progress dialog is
            // not closed and no error is raised on that path.
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            Globals.Instance.InvokeOnUiThread(() =>
            {
                Globals.Instance.CloseProgressDialog();

                // Log error
                ILogger logger = unityContainer.Resolve<ILogger>();
                logger.Error("ExportProductSummary", e);

                // Notify error occurred
                if (OnExportDevicesError != null)
                {
                    OnExportDevicesError(this, new ExceptionEventArgs(e));
                }
            });
        }


        private void HandlePrintException(Exception e)
        {
            // As with export, an authentication failure returns before logging or raising the
            // print error event.
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Log error
                ILogger logger = unityContainer.Resolve<ILogger>();
                logger.Error("Show report failed", e);

                Globals.Instance.CloseProgressDialog();

                if (OnPrintProductSummaryError != null)
                {
                    // raise error to caller to handle
                    OnPrintProductSummaryError(this, new ExceptionEventArgs(e));
                }
            });
        }


        #region Service calls

        /// <summary>
        /// Gets a collection of computers related to a product and displays them
        /// </summary>
        public void GetProductComputerSummaries()
        {
            if (SelectedProduct == null)
            {
                // The SelectedProduct check comes first so the grid is not cleared and loading is
                // not shown for a request that cannot run.
                throw new ArgumentException(SAM.Client.UI.Resources.StringResources.InvalidArgumentsSpecifiedError);
            }

            // The old rows are cleared before the call, so the grid and commands show empty while
            // the request is in flight.
            DetailInstalled = new ObservableCollection<ProductSummaryDetail>();
            LoadingResults = true;

            IInventoryService serviceClient = unityContainer.Resolve<IInventoryService>();
            InventoryFilter filter = GetProductComputersFilter();
            // The client is passed as AsyncState so the completion callback can call End on that
            // same instance.
            serviceClient.BeginGetProductSummaryDetails(filter, this.GetProductComputerSummariesCompleted, serviceClient);
        }


        /// <summary>
        /// Completion method for GetProductComputerSummaries
        /// </summary>
        /// <param name="result"></param>
        public void GetProductComputerSummariesCompleted(IAsyncResult result)
        {
            try
            {
                // The callback may run on a service thread, so collection work happens here and
                // only the property assignments are sent to the UI thread.
                ObservableCollection<ProductSummaryDetail> computerSummariesResult = ((IInventoryService)result.AsyncState).EndGetProductSummaryDetails(result);

                ObservableCollection<ProductSummaryDetail> updatedSummaries = UpdateProductSummaryDetails(computerSummariesResult);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    DetailInstalled = updatedSummaries;
                    LoadingResults = false;
                });
            }
            catch (Exception e)
            {
                // On an authentication failure LoadingResults stays true, because this path
                // returns before it is reset.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    LoadingResults = false;

                    // Log error
                    ILogger logger = unityContainer.Resolve<ILogger>();
                    logger.Error("GetProductComputerSummariesError", e);

                    if (OnGetProductComputerSummariesError != null)
                    {
                        OnGetProductComputerSummariesError(this, new ExceptionEventArgs(e));
                    }
                });
            }
        }

        /// <summary>
        /// Gets the inventory fitler for the product
        /// </summary>
        /// <returns>The Inventory Filter</returns>
        public InventoryFilter GetProductComputersFilter()
        {
            InventoryFilter filter = SAM.Client.UI.Utility.Utils.InitInventoryFilter();
            if (SelectedProduct != null)
            {
                // With no product selected the filter has no product id, so the request is not
                // narrowed to one product.
                filter.ProductFilter.ProductIds.Add(SelectedProduct.Product_Idn);
            }
            // Hidden product statuses are always included, whatever the caller's filter says.
            filter.ProductStatusFilter.ShowHidden = true;
            if (SelectedInventoryFilter != null &&
                SelectedInventoryFilter.ComputerGroupFilter != null &&
                SelectedInventoryFilter.ComputerGroupFilter.ComputerGroupIds != null)
            {
                // Only the computer group ids are copied from SelectedInventoryFilter. Every other
                // part of that filter is ignored, and the list instance is shared rather than
                // copied.
                filter.ComputerGroupFilter.ComputerGroupIds = SelectedInventoryFilter.ComputerGroupFilter.ComputerGroupIds;
            }
            return filter;
        }


        /// <summary>
        /// Uses the sub-product name and version for animated sub-products.
        /// </summary>
        /// <param name="summaries">The collect of summary items.</param>
        public ObservableCollection<ProductSummaryDetail> UpdateProductSummaryDetails( IEnumerable<ProductSummaryDetail> summaries)
        {
            ObservableCollection<ProductSummaryDetail> updatedSummaries = new ObservableCollection<ProductSummaryDetail>();
            foreach (ProductSummaryDetail summary in summaries)
            {
                // Only items with this DalsalorProduct value have their name and version replaced
                // by the sub-product values. The items are changed in place, not copied.
                if (summary.DalsalorProduct == DalsalorProductType.ProductGroup)
                {
                    summary.ProductName = summary.SubProductTitle;
                    summary.ProductVersion = summary.SubProductVersion;
                }

                updatedSummaries.Add(summary);
            }
            return updatedSummaries;
        }
        #endregion Service calls
    }
}
