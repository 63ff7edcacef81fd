/*
 * Loads computer-group allocation summaries from the inventory service into a bindable list,
 * fetches contained-product children for a row on request, and exports the rows to CSV or launches
 * reports. A refresh goes through ClearAndGetAllocations, which empties the list and starts an
 * asynchronous request. The completion callback switches to the UI thread to fill the list and set
 * AllocationsLoadingState, and that state enables or disables the refresh command. Children are
 * fetched for one parent row at a time and appended to its ChildStatuses, which ResultCount
 * includes in its total. Failures first go to the authentication check; other errors are logged
 * and raised through the error events.
 */
namespace SAM.Client.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using CyviVia.ManagementSuite.Controls;
    using Microsoft.Practices.ObjectBuilder2;
    using Microsoft.Practices.Unity;
    using Microsoft.Win32;
    using SAM.Client.UI.Commands;
    using SAM.Client.UI.Converters;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.Extensions;
    using SAM.Client.UI.InventoryService;
    using SAM.Client.UI.Logging;
    using SAM.Client.UI.Resources;
    using Telerik.Windows.Data;

    public class AllocationsViewModel : ViewModelBase, IAllocationsViewModel
    {
        #region Constructors and Destructors

        /// <summary>
        /// The container is only stored here; the inventory service and logger are resolved from it
        /// at each request or failure, so those registrations must exist by the time a command
        /// runs.
        /// </summary>
        public AllocationsViewModel(IUnityContainer container)
        {
            unityContainer = container;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised on the UI thread after a failed allocation load, once AllocationsLoadingState has
        /// been reset to LoadedNoData; not raised when the failure was an authentication error.
        /// </summary>
        public event ExceptionEventHandler OnGetAllocationsError;

        /// <summary>
        /// Raised after a parent's children have been appended and the result count refreshed, but
        /// before AllocationChildrenLoadingState is updated.
        /// </summary>
        public event EventHandler OnGetAllocationChildrenCompleted;

        public event ExceptionEventHandler OnGetAllocationChildrenError;

        /// <summary>
        /// ExportSelected only raises this event; the file itself is written by Export, which this
        /// class does not call.
        /// </summary>
        public event EventHandler OnExportAllocations;

        /// <summary>
        /// Carries the chosen file's name without its folder (SafeFileName) once the CSV has been
        /// written and flushed.
        /// </summary>
        public event StringEventHandler OnExportAllocationsCompleted;

        public event ExceptionEventHandler OnExportAllocationsError;

        public event ExceptionEventHandler OnPrintAllocationsError;

        #endregion

        #region Public Properties

        /// <summary>
        /// The three converters are created on first use and reused for every exported row.
        /// </summary>
        public NumberConverter NumConverter
        {
            get { return numberConverter ?? (numberConverter = new NumberConverter()); }
        }

        public CurrencyConverter CurConverter
        {
            get { return currencyConverter ?? (currencyConverter = new CurrencyConverter()); }
        }

        public AllocationTypeConverter TypeConverter
        {
            get { return allocationTypeConverter ?? (allocationTypeConverter = new AllocationTypeConverter()); }
        }

        public const string AllocationsPropertyName = "Allocations";

        /// <summary>
        /// Created up front and filled in place by GetComputerGroupAllocationsCompleted, so the
        /// same instance normally lives across refreshes; the setter replaces it wholesale.
        /// </summary>
        private RadObservableCollection<AllocationStatusViewModel> allocations = new RadObservableCollection<AllocationStatusViewModel>();

        public RadObservableCollection<AllocationStatusViewModel> Allocations
        {
            get { return allocations; }

            // Replacing the collection re-evaluates PrintCommand, whose CanPrint depends on the
            // row count, and refreshes the ResultCount text.
            set
            {
                if (allocations == value)
                {
                    return;
                }

                allocations = value;
                RaisePropertyChanged(AllocationsPropertyName);
                PrintCommand.RaiseCanExecuteChanged();

                UpdateDisplayCount();
            }
        }

        /// <summary>
        ///     Hold the list of expanded rows in memory to prevent the expanded state from being lost after the refresh.
        /// </summary>
        public List<AllocationStatusViewModel> ExpandedAllocations
        {
            get { return expandedAllocations ?? (expandedAllocations = new List<AllocationStatusViewModel>()); }

            set { expandedAllocations = value; }
        }

        public const string SelectedAllocationsPropertyName = "SelectedAllocations";

        /// <summary>
        /// Starts null; ResultCount and the export and print-selected checks treat null as an empty
        /// selection.
        /// </summary>
        private ObservableCollection<AllocationStatusViewModel> selectedAllocations = null;

        public ObservableCollection<AllocationStatusViewModel> SelectedAllocations
        {
            get { return selectedAllocations; }

            set
            {
                if (selectedAllocations == value)
                {
                    return;
                }

                selectedAllocations = value;
                RaisePropertyChanged(SelectedAllocationsPropertyName);
                ExportSelectedCommand.RaiseCanExecuteChanged();

                UpdateDisplayCount();
            }
        }

        public const string SearchTextPropertyName = "SearchText";

        private string searchText;

        /// <summary>
        /// Changing the text does not reload the list; it is read when GetComputerGroupAllocations
        /// or Print builds its filter.
        /// </summary>
        public string SearchText
        {
            get
            {
                return searchText;
            }

            set
            {
                if (searchText == value)
                {
                    return;
                }

                searchText = value;
                RaisePropertyChanged(SearchTextPropertyName);
            }
        }

        public const string ResultCountPropertyName = "ResultCount";

        /// <summary>
        /// Counts top-level rows plus every child row already loaded into ChildStatuses, then
        /// passes that count and the selection size to GetResultCount. For example, 3 parents, one
        /// with 2 loaded children, and 1 selected row give 5 and 1. A null list or selection counts
        /// as 0.
        /// </summary>
        public string ResultCount
        {
            get
            {
                return this.GetResultCount(Allocations == null
                    ? 0
                    : (Allocations.Count
                        + Allocations
                            .Where(item => item.ChildStatuses != null
                                && item.ChildStatuses.Count > 0)
                            .Sum(item => item.ChildStatuses.Count)), 
                        SelectedAllocations == null ? 0 : SelectedAllocations.Count);
            }
        }

        #endregion

        #region Private Properties

        private IUnityContainer unityContainer;

        private List<AllocationStatusViewModel> expandedAllocations = new List<AllocationStatusViewModel>();

        #endregion

        #region Private Members

        private NumberConverter numberConverter;

        private CurrencyConverter currencyConverter;

        private AllocationTypeConverter allocationTypeConverter;
        #endregion

        public const string AllocationsLoadingStatePropertyName = "AllocationsLoadingState";

        /// <summary>
        /// Starts at LoadedNoData so the refresh command is enabled before the first load.
        /// </summary>
        private Enumerations.DataViewState allocationsLoadingState = Enumerations.DataViewState.LoadedNoData;

        public Enumerations.DataViewState AllocationsLoadingState
        {
            get
            {
                return allocationsLoadingState;
            }

            set
            {
                if (allocationsLoadingState == value)
                {
                    return;
                }

                // Each change re-evaluates RefreshAllocationsCommand, which is disabled while the
                // state is Loading.
                allocationsLoadingState = value;
                RaisePropertyChanged(AllocationsLoadingStatePropertyName);
                UpdateDisplayCount();
                RefreshAllocationsCommand.RaiseCanExecuteChanged();
            }
        }

        public const string AllocationChildrenLoadingStatePropertyName = "AllocationChildrenLoadingState";

        private Enumerations.DataViewState allocationChildrenLoadingState = Enumerations.DataViewState.Loading;

        public Enumerations.DataViewState AllocationChildrenLoadingState
        {
            get
            {
                return allocationChildrenLoadingState;
            }

            set
            {
                if (allocationChildrenLoadingState == value)
                {
                    return;
                }

                allocationChildrenLoadingState = value;
                RaisePropertyChanged(AllocationChildrenLoadingStatePropertyName);
            }
        }

        /// <summary>
        /// Read only when HelpCommand is first created, so it must be set before that first access;
        /// later changes do not reach the command.
        /// </summary>
        public string PageHelpTopic { get; set; }

        #region RefreshAllocations

        private RelayCommand refreshAllocationsCommand;
        public RelayCommand RefreshAllocationsCommand
        {
            get
            {
                return refreshAllocationsCommand
                    ?? (refreshAllocationsCommand = new RelayCommand(RefreshAllocations, CanRefreshAllocations));
            }
        }

        /// <summary>
        /// Disabled while a load is in flight, so requests cannot overlap.
        /// </summary>
        private bool CanRefreshAllocations()
        {
            return AllocationsLoadingState != Enumerations.DataViewState.Loading;
        }

        private void RefreshAllocations()
        {
            // Checked again because Execute can be called without CanExecute being consulted
            // first.
            if (AllocationsLoadingState == Enumerations.DataViewState.Loading)
            {
                return;
            }

            ClearAndGetAllocations();
        }

        #endregion

        private ICommand editAllocationCommand;
        public ICommand EditAllocationCommand
        {
            get { return editAllocationCommand ?? (editAllocationCommand = new EditAllocationCommand(this)); }
        }

        private ICommand detailsCommand;
        public ICommand DetailsCommand
        {
            get { return detailsCommand ?? (detailsCommand = new AllocationDetailsCommand(this)); }
        }

        #region PrintCommand
        private RelayCommand printCommand;
        public RelayCommand PrintCommand
        {
            get { return printCommand ?? (printCommand = new RelayCommand(Print, CanPrint)); }
        }
        #endregion

        #region PrintSelectedProductAllocationsReportCommand

        private RelayCommand printSelectedProductAllocationsReportCommand;
        public RelayCommand PrintSelectedProductAllocationsReportCommand
        {
            get
            {
                return printSelectedProductAllocationsReportCommand
                    ?? (printSelectedProductAllocationsReportCommand = new RelayCommand(PrintSelected,
                        CanPrintSelected));
            }
        }

        /// <summary>
        /// Enabled only when exactly one row is selected and that row is neither a computer-group
        /// row nor a contained product. Selecting two rows, or one contained-product child,
        /// disables it.
        /// </summary>
        private bool CanPrintSelected()
        {
            if (SelectedAllocations != null && SelectedAllocations.Count == 1)
            {
                AllocationStatusViewModel allocation = SelectedAllocations.First();

                return allocation.AllocationType != AllocationType.ComputerGroup
                    && !allocation.IsContainedProduct;
            }

            return false;
        }

        private void PrintSelected()
        {
            try
            {
                // FirstOrDefault needs SelectedAllocations to be non-null; CanPrintSelected
                // ensures this when the command is run through it.
                AllocationStatusViewModel allocation = SelectedAllocations.FirstOrDefault();

                if (allocation != null)
                {
                    // Report filter for one product by id: child-product allocations are included
                    // and products without installations or allocations are kept, the opposite of
                    // both flags in the list-load filter.
                    var filter = new ComputerGroupAllocationsFilter
                    {
                        ProductId = allocation.Product_Idn,
                        IncludeChildProductAllocations = true,
                        ExcludeProductsWithNoInstallationsOrAllocations = false
                    };

                    // The filter is serialised to JSON for LaunchReport; any exception, including
                    // an authentication failure, goes to HandlePrintException.
                    this.LaunchReport(filter.ToJsonString());
                }
            }
            catch (Exception ex)
            {
                HandlePrintException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Needs at least one loaded row, although Print builds its report filter from the search
        /// text, not from the rows.
        /// </summary>
        private bool CanPrint()
        {
            return Allocations != null && Allocations.Count > 0;
        }

        private void Print()
        {
            try
            {
                // Null or whitespace-only text is turned into an empty string, whereas
                // GetComputerGroupAllocations passes SearchText unchanged.
                string productNameSearchString = string.IsNullOrWhiteSpace(SearchText) ? string.Empty : SearchText;

                // Uses the same flags as the filter in GetComputerGroupAllocations.
                var filter = new ComputerGroupAllocationsFilter
                {
                    ProductNameSearchString = productNameSearchString,
                    IncludeChildProductAllocations = false,
                    ExcludeProductsWithNoInstallationsOrAllocations = true
                };

                this.LaunchReport(filter.ToJsonString());
            }
            catch (Exception ex)
            {
                HandlePrintException(ex);
            }
        }

        private RelayCommand exportSelectedCommand;
        public RelayCommand ExportSelectedCommand
        {
            get
            {
                return exportSelectedCommand
                    ?? (exportSelectedCommand = new RelayCommand(ExportSelected, CanExportSelectedExecute));
            }
        }

        /// <summary>
        /// Enabled as soon as at least one row is selected.
        /// </summary>
        private bool CanExportSelectedExecute()
        {
            return SelectedAllocations != null && SelectedAllocations.Count > 0;
        }

        private void ExportSelected()
        {
            if (OnExportAllocations != null)
            {
                OnExportAllocations(this, new EventArgs());
            }
        }

        /// <summary>
        /// Writes the given rows to a file the user picks as UTF-8 CSV with a byte-order mark. All
        /// text is first built in a memory stream and then copied to the file in one write.
        /// </summary>
        public void Export(ObservableCollection<AllocationStatusViewModel> itemsToExport)
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = StringResources.CSVFileFilter
            };

            // ShowDialog returns a nullable bool, so both false and null abort, and they do so
            // before the progress dialog is shown.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            MemoryStream memoryStream = null;
            StreamWriter writer = null;
            Stream binaryStream = null;
            try
            {
                // The progress dialog is closed below on success, or by HandleExportException on
                // failure.
                Globals.Instance.ShowProgressDialog(StringResources.ExportingMatchingReclamations);

                memoryStream = new MemoryStream();
                writer = new StreamWriter(memoryStream);

                // Write the column names into the stream writer.
                var columnNames = new StringBuilder();

                // Header row of ten quoted, comma-separated column titles, in the same order as
                // the row format below.
                columnNames.Append("\"");
                columnNames.Append(StringResources.ProductColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.VersionColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.TotalInstalledColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.AllocationColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.OverageColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.LicensesColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.ChargebackColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.ChargebackTotalColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.ManufacturerColumnHeader);
                columnNames.Append("\",\"");
                columnNames.Append(StringResources.TypeColumnHeader);
                columnNames.Append("\"");

                writer.WriteLine(columnNames.ToString());

                foreach (AllocationStatusViewModel allocation in itemsToExport)
                {
                    // Numeric columns are formatted with zero decimals and the two chargeback
                    // columns with two, all in the current UI culture. The type converter receives
                    // the whole allocation rather than one property.
                    var rowItem = string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",\"{8}\",\"{9}\"",
                            allocation.ProductName,
                            NumConverter.Convert(allocation.ProductVersion, typeof(string), 0, CultureInfo.CurrentUICulture),
                            NumConverter.Convert(allocation.InstalledQty, typeof(string), 0, CultureInfo.CurrentUICulture),
                            NumConverter.Convert(allocation.Allocations, typeof(string), 0, CultureInfo.CurrentUICulture),
                            NumConverter.Convert(allocation.Overage, typeof(string), 0, CultureInfo.CurrentUICulture),
                            NumConverter.Convert(allocation.NumberOfLicenses, typeof(string), 0, CultureInfo.CurrentUICulture),
                            CurConverter.Convert(allocation.ChargebackAmount, typeof(string), 2, CultureInfo.CurrentUICulture),
                            CurConverter.Convert(allocation.ChargebackTotal, typeof(string), 2, CultureInfo.CurrentUICulture),
                            allocation.ManufacturerName,
                            TypeConverter.Convert(allocation, typeof(string), null, CultureInfo.CurrentUICulture));

                    writer.WriteLine(rowItem);
                }

                // Flushing the writer pushes its buffered text into the memory stream; without it,
                // the array read from the stream would miss the tail of the data.
                writer.Flush();
                memoryStream.Flush();

                // Convert the memory stream into a utf8 byte stream.
                byte[] buffer = Encoding.UTF8.GetPreamble().Concat(memoryStream.ToArray()).ToArray();

                // Open the save file
                binaryStream = saveFileDialog.OpenFile();
                // The buffer is the UTF-8 preamble (byte-order mark) followed by the encoded CSV
                // text, so the whole file goes out in one call.
                binaryStream.Write(buffer, 0, buffer.Length);
                binaryStream.Flush();
                
                // Successful, close the progress dialog.
                Globals.Instance.CloseProgressDialog();

                // Call the event handle indicating the export has been completed.
                if (OnExportAllocationsCompleted != null)
                {
                    OnExportAllocationsCompleted(this, new StringEventArgs(saveFileDialog.SafeFileName));
                }
            }
            catch (Exception ex)
            {
                HandleExportException(ex);
            }
            finally
            {
                // Closing the writer also closes the memory stream it wraps; each close is
                // null-checked so that a failure at any step still releases whatever had been
                // opened.
                if (writer != null)
                {
                    writer.Close();
                }

                if (memoryStream != null)
                {
                    memoryStream.Close();
                }

                if (binaryStream != null)
                {
                    binaryStream.Close();
                }
            }
        }

        /// <summary>
        /// An authentication failure only brings up the login prompt and returns. Other errors
        /// close the progress dialog, are logged and raise OnExportAllocationsError, all on the UI
        /// thread.
        /// </summary>
        private void HandleExportException(Exception e)
        {
            // Check if it is an authentication exception. In this case, the login modal will be displayed.
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            // Handle the exception.
            Globals.Instance.InvokeOnUiThread(delegate
            {
                Globals.Instance.CloseProgressDialog();
                unityContainer.Resolve<ILogger>().Error("ExportReclamations", e);

                if (OnExportAllocationsError != null)
                {
                    OnExportAllocationsError(this, new ExceptionEventArgs(e));
                }
            });
        }

        /// <summary>
        /// Same split as HandleExportException: authentication failures go to the login prompt,
        /// other errors are logged and raise OnPrintAllocationsError on the UI thread.
        /// </summary>
        private void HandlePrintException(Exception e)
        {
            // Check if it is an authentication exception. In this case, the login modal will be displayed.
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            // Handle the exception.
            Globals.Instance.InvokeOnUiThread(delegate
            {
                unityContainer.Resolve<ILogger>().Error("Show report failed", e);
                Globals.Instance.CloseProgressDialog();

                if (OnPrintAllocationsError != null)
                {
                    OnPrintAllocationsError(this, new ExceptionEventArgs(e));
                }
            });
        }

        #region HelpCommand

        private ICommand helpCommand;
        public ICommand HelpCommand
        {
            get
            {
                // Created once; HelpTopicText takes the value PageHelpTopic has at that moment.
                return helpCommand
                    ?? (helpCommand = new HelpCommand
                    {
                        HelpBasePath = StringResources.HelpBasePath,
                        HelpTopicText = PageHelpTopic
                    });
            }
        }

        #endregion

        public void EditReclamation()
        {
        }

        /// <summary>
        ///     Clears the list and fetches the list of allocations from the web service.
        /// </summary>
        public void ClearAndGetAllocations()
        {
            // Notifications are suspended around Clear so the grid is not updated per item. The
            // list must be emptied first because GetComputerGroupAllocationsCompleted only
            // appends; calling GetComputerGroupAllocations alone would add rows on top of the
            // existing ones.
            if (Allocations != null)
            {
                Allocations.SuspendNotifications();
                Allocations.Clear();
                Allocations.ResumeNotifications();
            }

            GetComputerGroupAllocations();
        }

        #region Get Allocations

        /// <summary>
        ///     Refresh the allocation list.
        /// </summary>
        public void GetComputerGroupAllocations()
        {
            // Mark the loading data state.
            AllocationsLoadingState = Enumerations.DataViewState.Loading;

            // The service instance is passed as the async state so the callback can call End on
            // the same proxy that began the request.
            IInventoryService inventoryService = unityContainer.Resolve<IInventoryService>();

            // SearchText is passed as is, so it may be null.
            var filter = new ComputerGroupAllocationsFilter
            {
                ProductNameSearchString = SearchText,
                IncludeChildProductAllocations = false,
                ExcludeProductsWithNoInstallationsOrAllocations = true
            };

            // Get the list of allocations.
            inventoryService.BeginGetComputerGroupAllocations(
                filter,
                GetComputerGroupAllocationsCompleted,
                inventoryService);
        }

        /// <summary>
        /// Runs on whichever thread the service completes on. End is called there, but every change
        /// to bound state happens inside InvokeOnUiThread.
        /// </summary>
        public void GetComputerGroupAllocationsCompleted(IAsyncResult result)
        {
            try
            {
                IInventoryService inventoryService = (IInventoryService)result.AsyncState;

                ObservableCollection<ComputerGroupAllocationSummary> results = inventoryService.EndGetComputerGroupAllocations(result);

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    // Supress all notifications.
                    Allocations.SuspendNotifications();

                    // Rows are appended while notifications are suspended and released together by
                    // ResumeNotifications, so the grid is not updated per row.
                    foreach (ComputerGroupAllocationSummary item in results)
                    {
                        Allocations.Add(item.ToAllocationStatus());
                    }

                    // This will update the data grid header text with the correct result count.
                    UpdateDisplayCount();
                    PrintCommand.RaiseCanExecuteChanged();

                    // Resume notifications.
                    Allocations.ResumeNotifications();

                    // Mark the loading data state complete.
                    AllocationsLoadingState = results.Count > 0
                        ? Enumerations.DataViewState.Loaded
                        : Enumerations.DataViewState.LoadedNoData;
                });
            }
            catch (Exception e)
            {
                // Check if it is an authentication exception. In this case, the login modal will be displayed.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    // After an authentication failure the state is still reset so refresh works
                    // again, but nothing is logged and no error event is raised.
                    Globals.Instance.InvokeOnUiThread(delegate
                    {
                        AllocationsLoadingState = Enumerations.DataViewState.LoadedNoData;
                    });
                    return;
                }

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    // Mark the loading data state complete.
                    AllocationsLoadingState = Enumerations.DataViewState.LoadedNoData;

                    // Handle the exception.
                    unityContainer.Resolve<ILogger>().Error("GetAllocationError", e);

                    if (OnGetAllocationsError != null)
                    {
                        OnGetAllocationsError(this, new ExceptionEventArgs(e));
                    }
                });
            }
        }

        #endregion

        #region Get Allocation Children

        /// <summary>
        ///     Trigger the request to get the children of the provided allocation status item. At this time this is only for the
        /// contained products, will return if the provided allocation status value is another product type.
        /// </summary>
        /// <param name="allocationStatus">Parent allocation status.</param>
        public void GetContainedProductAllocationsByComputerGroup(AllocationStatusViewModel allocationStatus)
        {
            // Only NormalizedProduct rows have contained products to fetch; other rows return
            // before the progress dialog or the loading state are touched.
            if (allocationStatus.AllocationType != AllocationType.NormalizedProduct)
            {
                return;
            }

            Globals.Instance.ShowProgressDialog(StringResources.GettingProductAllocationsStatus);

            // Mark the loading data state.
            AllocationChildrenLoadingState = Enumerations.DataViewState.Loading;

            // The parent row is the async state, so the callback knows which row's ChildStatuses
            // to fill; the row's ComputerGroupSummary must be non-null here.
            IInventoryService inventoryService = unityContainer.Resolve<IInventoryService>();

            // Get the contained product allocations.
            inventoryService.BeginGetContainedProductAllocationsByComputerGroup(
                allocationStatus.Product_Idn,
                allocationStatus.ComputerGroupSummary.SLM_ComputerGroup_Idn,
                GetContainedProductAllocationsByComputerGroupCompleted,
                allocationStatus);
        }

        public void GetContainedProductAllocationsByComputerGroupCompleted(IAsyncResult result)
        {
            try
            {
                var allocationStatus = result.AsyncState as AllocationStatusViewModel;

                // If the state is not a row, the callback returns without calling End or closing
                // the progress dialog.
                if (allocationStatus == null)
                {
                    return;
                }

                // A freshly resolved proxy is used for End, unlike the list load, which reuses the
                // proxy carried in the async state.
                IInventoryService proxy = unityContainer.Resolve<IInventoryService>();

                ObservableCollection<ProductAllocationStatus> containedProductAllocation =
                    proxy.EndGetContainedProductAllocationsByComputerGroup(result);

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    Globals.Instance.CloseProgressDialog();

                    // Children are appended to whatever ChildStatuses already holds; the
                    // collection is not cleared first.
                    containedProductAllocation.ForEach(
                        delegate(ProductAllocationStatus containedProductStatus)
                        {
                            allocationStatus.ChildStatuses.Add(containedProductStatus.ToAllocationStatus(true));
                        });

                    // This will update the data grid header text with the correct result count.
                    UpdateDisplayCount();

                    if (OnGetAllocationChildrenCompleted != null)
                    {
                        OnGetAllocationChildrenCompleted(this, new EventArgs());
                    }

                    // Mark the loading data state complete.
                    AllocationChildrenLoadingState =
                        allocationStatus.ChildStatuses.Count > 0
                            ? Enumerations.DataViewState.Loaded
                            : Enumerations.DataViewState.LoadedNoData;
                });
            }
            catch (Exception e)
            {
                // Check if it is an authentication exception. In this case, the login modal will be displayed.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    // After an authentication failure the progress dialog stays open and
                    // AllocationChildrenLoadingState stays Loading while the login prompt takes
                    // over.
                    return;
                }

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    Globals.Instance.CloseProgressDialog();

                    // Mark the loading data state complete.
                    AllocationChildrenLoadingState = Enumerations.DataViewState.LoadedNoData;

                    // Handle the exception.
                    unityContainer.Resolve<ILogger>().Error("GetAllocationChildrenError", e);

                    if (OnGetAllocationChildrenError != null)
                    {
                        OnGetAllocationChildrenError(this, new ExceptionEventArgs(e));
                    }
                });
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Causes the UI to be updated since expressing this a function causes the UI to rebind.
        /// </summary>
        public void UpdateDisplayCount()
        {
            // ResultCount has no backing field and is computed on every read, so raising its
            // change notification is what makes the view read it again. This happens after changes
            // to the list, the selection, the loading state and loaded children.
            RaisePropertyChanged(ResultCountPropertyName);
        }

        #endregion
    }

}
