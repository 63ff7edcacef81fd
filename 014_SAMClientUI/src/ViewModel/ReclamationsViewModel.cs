/*
 * Loads product reclamation statuses for the Reclamations page from the administration service,
 * loads the child rows beneath a chosen status, and exports selected rows to a CSV file. Each load
 * sets a loading state, starts an asynchronous Begin call, and handles the result in a callback
 * that moves onto the UI thread to fill a bound collection and set the finished state. Every
 * failure path first offers re-authentication and otherwise logs the exception and raises an error
 * event. ReclamationsLoadingState is shared by the load methods and the refresh command, so
 * refresh stays disabled while a top-level load is running. Exporting happens in two steps:
 * ExportSelectedCommand only raises OnExportReclamations, and Export does the writing when
 * something calls it with the rows to save.
 */
using CyviVia.ManagementSuite.Controls;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Telerik.Windows.Data;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Interfaces;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// ViewModel that holds information for the Reclamations page.
    /// </summary>
    public class ReclamationsViewModel : ViewModelBase, IReclamationsViewModel
    {
        /// <summary>
        /// Resolved again on each use to get IAdministrationService and ILogger, so this class
        /// keeps no service instance between calls.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// The four converter fields start null and are filled on first read by the properties
        /// below, then reused for every row Export writes.
        /// </summary>
        private NumberConverter numberConverter;
        private CurrencyConverter currencyConverter;
        private DalsalorTaskStatusConverter dalsalorTaskStatusConverter;
        private ReclamationTypeConverter reclamationTypeConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReclamationsViewModel"/> class.
        /// </summary>
        /// <param name="container">IOC container.</param>
        public ReclamationsViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }

        /// <summary>
        /// Event raised on retrieving the Reclamation Status list error.
        /// </summary>
        public event ExceptionEventHandler OnGetReclamationsError;

        /// <summary>
        /// Event raised on retrieving the list of child Reclamation Statuses.
        /// </summary>
        public event EventHandler OnGetReclamationChildrenCompleted;

        /// <summary>
        /// Event raised child Reclamation Status list retrieval error.
        /// </summary>
        public event ExceptionEventHandler OnGetReclamationChildrenError;

        /// <summary>
        /// Raised by ExportSelected; a handler is expected to call Export with the rows to save.
        /// </summary>
        public event EventHandler OnExportReclamations;

        /// <summary>
        /// Carries the saved file's name without its folder path (SaveFileDialog.SafeFileName).
        /// </summary>
        public event StringEventHandler OnExportReclamationsCompleted;

        /// <summary>
        /// Raised on the UI thread by HandleExportException, after logging, unless the failure was
        /// handled as an authentication prompt.
        /// </summary>
        public event ExceptionEventHandler OnExportReclamationsError;

        /// <summary>
        /// Creates the converter on the first read and returns that same instance on every later
        /// read.
        /// </summary>
        public NumberConverter NumConverter
        {
            get
            {
                if (this.numberConverter == null)
                {
                    this.numberConverter = new NumberConverter();
                }

                return this.numberConverter;
            }
        }

        public CurrencyConverter CurConverter
        {
            get
            {
                if (this.currencyConverter == null)
                {
                    this.currencyConverter = new CurrencyConverter();
                }

                return this.currencyConverter;
            }
        }

        public DalsalorTaskStatusConverter TaskStatusConverter
        {
            get
            {
                if (this.dalsalorTaskStatusConverter == null)
                {
                    this.dalsalorTaskStatusConverter = new DalsalorTaskStatusConverter();
                }

                return this.dalsalorTaskStatusConverter;
            }
        }

        public ReclamationTypeConverter RecTypeConverter
        {
            get
            {
                if (this.reclamationTypeConverter == null)
                {
                    this.reclamationTypeConverter = new ReclamationTypeConverter();
                }

                return this.reclamationTypeConverter;
            }
        }

        #region Reclamations property

        /// <summary>
        /// The <see cref="Reclamations" /> property's name.
        /// </summary>
        public const string ReclamationsPropertyName = "Reclamations";

        /// <summary>
        /// Starts as an empty collection so GetReclamationsCompleted can add to it without a null
        /// check; the setter can still assign null, which ResultCount and ClearAndGetReclamations
        /// guard against.
        /// </summary>
        private RadObservableCollection<ReclamationStatusViewModel> reclamations = new RadObservableCollection<ReclamationStatusViewModel>();

        /// <summary>
        /// Gets the available reclamation list.
        /// </summary>
        public RadObservableCollection<ReclamationStatusViewModel> Reclamations
        {
            get
            {
                return this.reclamations;
            }

            set
            {
                // Reference comparison: assigning the same collection instance raises no change
                // notification and does not refresh the count.
                if (this.reclamations == value)
                {
                    return;
                }

                this.reclamations = value;
                this.RaisePropertyChanged(ReclamationsPropertyName);
                // ResultCount is derived from this collection and has no setter, so its change has
                // to be announced separately.
                this.UpdateDisplayCount();
            }
        }

        #endregion

        #region SelectedReclamations property

        /// <summary>
        /// The <see cref="SelectedReclamations" /> property's name.
        /// </summary>
        public const string SelectedReclamationsPropertyName = "SelectedReclamations";

        /// <summary>
        /// Null until assigned; ResultCount and CanExportSelectedExecute both treat null as zero
        /// selected rows.
        /// </summary>
        private ObservableCollection<ReclamationStatusViewModel> selectedReclamations;

        /// <summary>
        /// Gets selected reclamations in list view.
        /// </summary>
        public ObservableCollection<ReclamationStatusViewModel> SelectedReclamations
        {
            get
            {
                return this.selectedReclamations;
            }

            set
            {
                if (this.selectedReclamations == value)
                {
                    return;
                }

                this.selectedReclamations = value;
                this.RaisePropertyChanged(SelectedReclamationsPropertyName);
                // Export is enabled only when the selection is non-empty, so the command must
                // re-check. This runs only when the whole collection is replaced, not when items
                // are added to or removed from the same instance.
                this.ExportSelectedCommand.RaiseCanExecuteChanged();
                this.UpdateDisplayCount();
            }
        }

        #endregion

        #region SearchText property

        /// <summary>
        /// The <see cref="SearchText" /> property's name.
        /// </summary>
        public const string SearchTextPropertyName = "SearchText";

        /// <summary>
        /// GetReclamations sends this text with the status request; changing it does not start a
        /// load by itself.
        /// </summary>
        private String searchText;

        /// <summary>
        /// Gets or sets the SearchText property.
        /// </summary>
        public string SearchText
        {
            get
            {
                return this.searchText;
            }

            set
            {
                if (this.searchText == value)
                {
                    return;
                }

                this.searchText = value;
                this.RaisePropertyChanged(SearchTextPropertyName);
            }
        }

        #endregion

        #region ResultCount property

        /// <summary>
        /// The <see cref="ResultCount" /> property's name.
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";

        /// <summary>
        /// Gets the text to display in the status bar for list count.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // A null list counts as 0; for example, 25 loaded rows and 3 selected pass (25, 3)
                // to GetResultCount.
                return this.GetResultCount(this.Reclamations == null ? 0 : this.Reclamations.Count, this.SelectedReclamations == null ? 0 : this.SelectedReclamations.Count);
            }
        }

        #endregion

        #region ReclamationsLoadingState property

        /// <summary>
        /// The <see cref="ReclamationsLoadingState" /> property's name.
        /// </summary>
        public const string ReclamationsLoadingStatePropertyName = "ReclamationsLoadingState";

        /// <summary>
        /// Starts as LoadedNoData rather than Loading, so the refresh command is enabled before the
        /// first load.
        /// </summary>
        private DataViewState reclamationsLoadingState = DataViewState.LoadedNoData;

        /// <summary>
        /// Sets and gets the ReclamationsLoadingState property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DataViewState ReclamationsLoadingState
        {
            get
            {
                return this.reclamationsLoadingState;
            }

            set
            {
                if (this.reclamationsLoadingState == value)
                {
                    return;
                }

                this.reclamationsLoadingState = value;
                this.RaisePropertyChanged(ReclamationsLoadingStatePropertyName);
                this.UpdateDisplayCount();
                // CanRefreshReclamations reads this state, so the command's enabled state is
                // re-checked on every change.
                this.RefreshReclamationsCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region ReclamationChildrenLoadingState property

        /// <summary>
        /// The <see cref="ReclamationChildrenLoadingState" /> property's name.
        /// </summary>
        public const string ReclamationChildrenLoadingStatePropertyName = "ReclamationChildrenLoadingState";

        /// <summary>
        /// Starts as Loading, unlike the top-level list; it is set again each time a child load
        /// starts and ends.
        /// </summary>
        private DataViewState reclamationChildrenLoadingState = DataViewState.Loading;

        /// <summary>
        /// Gets and sets the loading state sub list of the Reclamation Status bar and related grid.
        /// </summary>
        public DataViewState ReclamationChildrenLoadingState
        {
            get
            {
                return this.reclamationChildrenLoadingState;
            }

            set
            {
                if (this.reclamationChildrenLoadingState == value)
                {
                    return;
                }

                this.reclamationChildrenLoadingState = value;
                this.RaisePropertyChanged(ReclamationChildrenLoadingStatePropertyName);
            }
        }

        #endregion

        #region PageHelpTopic property

        /// <summary>
        /// Gets and sets the TopicId of the help topic.
        /// This value is updated by the view to match the current tab.
        /// </summary>
        public string PageHelpTopic { get; set; }

        #endregion

        #region RefreshReclamationsCommand Property

        private RelayCommand refreshReclamationsCommand;

        public RelayCommand RefreshReclamationsCommand
        {
            get
            {
                // Built on first read; CanRefreshReclamations blocks execution while a top-level
                // load is in progress.
                return this.refreshReclamationsCommand ?? (this.refreshReclamationsCommand = new RelayCommand(this.RefreshReclamations, this.CanRefreshReclamations));
            }
        }

        private bool CanRefreshReclamations()
        {
            return this.ReclamationsLoadingState != DataViewState.Loading;
        }

        private void RefreshReclamations()
        {
            // Repeats the CanExecute test so that a direct call during a load is ignored;
            // otherwise the list would be cleared and two completions would both add their results
            // to it.
            if (this.ReclamationsLoadingState == DataViewState.Loading)
            {
                return;
            }

            this.ClearAndGetReclamations();
        }

        #endregion

        #region EditReclamationCommand Property

        private ICommand editReclamationCommand;

        /// <summary>
        /// Gets the command to edit SAM reclamation.
        /// </summary>
        public ICommand EditReclamationCommand
        {
            get
            {
                // Built once, on first read, and given this view model.
                return this.editReclamationCommand ?? (this.editReclamationCommand = new EditReclamationCommand(this));
            }
        }

        #endregion EditReclamationCommand

        #region ExportSelectedCommand Property

        private RelayCommand exportSelectedCommand;

        public RelayCommand ExportSelectedCommand
        {
            get
            {
                // Built on first read; CanExportSelectedExecute enables it only when at least one
                // row is selected.
                return this.exportSelectedCommand ?? (this.exportSelectedCommand = new RelayCommand(this.ExportSelected, this.CanExportSelectedExecute));
            }
        }

        private bool CanExportSelectedExecute()
        {
            return (this.SelectedReclamations != null) && (this.SelectedReclamations.Count > 0);
        }

        private void ExportSelected()
        {
            // this event signals to the view that this needs to show a progress dialog
            // and then call the ExportReclamations() method in this viewmodel.
            if (this.OnExportReclamations != null)
            {
                // A plain EventArgs is sent; the listener has to find the rows to export itself.
                this.OnExportReclamations(this, new EventArgs());
            }
        }

        #endregion ExportSelectedCommand

        #region HelpCommand Property

        private ICommand helpCommand;

        // use a local ICommand here and create it if needed
        public ICommand HelpCommand
        {
            get
            {
                // The help topic is read once, when the command is first created; later changes to
                // PageHelpTopic do not reach this instance.
                return this.helpCommand ?? (this.helpCommand = new CyviVia.ManagementSuite.Controls.HelpCommand
                    {
                        HelpBasePath = StringResources.HelpBasePath,
                        HelpTopicText = this.PageHelpTopic // bind to the viewmodel's topic id.
                    });
            }
        }

        #endregion HelpCommand

        /// <summary>
        /// Does nothing unless the user confirms the save dialog; ShowDialog returns false or null
        /// on cancel. Rows are built in memory, a UTF-8 preamble is prepended, and only then is the
        /// chosen file opened and written.
        /// </summary>
        public void Export(ObservableCollection<ReclamationStatusViewModel> itemsToExport)
        {
            // Configure save file dialog box
            var dlg = new SaveFileDialog
                    {
                        Filter = StringResources.CSVFileFilter
                    };

            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                MemoryStream finalMs = null;
                // Declared outside the try block so the finally block can close whichever streams
                // were actually opened.
                StreamWriter streamWriter = null;
                Stream saveFileStream = null;
                try
                {
                    // Closed after the write succeeds, or by HandleExportException on failure,
                    // except when the failure is handled as an authentication prompt.
                    Globals.Instance.ShowProgressDialog(StringResources.ExportingMatchingReclamations);

                    finalMs = new MemoryStream();

                    // A StreamWriter built on a stream with no encoding argument writes UTF-8
                    // without a byte order mark, which is why the preamble is added by hand below.
                    streamWriter = new StreamWriter(finalMs);

                    // The header row has seven quoted titles joined by "," in the same order as
                    // the fields of each data row.
                    var header = new StringBuilder();
                    header.Append("\"");
                    header.Append(StringResources.ProductColumnHeader);
                    header.Append("\",\"");
                    header.Append(StringResources.TaskStartDateColumnHeader);
                    header.Append("\",\"");
                    header.Append(StringResources.DevicesTargetedColumnHeader);
                    header.Append("\",\"");
                    header.Append(StringResources.SuccessfullyUninstalledColumnHeader);
                    header.Append("\",\"");
                    header.Append(StringResources.LicenseValueColumnHeader);
                    header.Append("\",\"");
                    header.Append(StringResources.TaskStatusColumnHeader);
                    header.Append("\",\"");
                    header.Append(StringResources.TypeColumnHeader);
                    header.Append("\"");
                    streamWriter.WriteLine(header.ToString());

                    foreach (ReclamationStatusViewModel item in itemsToExport)
                    {
                        // Every field is wrapped in double quotes. The start date uses the short
                        // date pattern "d" of the current culture. The counts go through
                        // NumConverter with parameter 0, the licence value through CurConverter
                        // with parameter 2, and RecTypeConverter receives the whole item rather
                        // than a single property.
                        string newLine = String.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\"", item.Name, String.Format("{0:d}", item.TaskStartDate),
                            this.NumConverter.Convert(item.TargetCount, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                            this.NumConverter.Convert(item.SuccessCount, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                            this.CurConverter.Convert(item.LicenseValueDisplay, typeof(string), 2, System.Globalization.CultureInfo.CurrentUICulture),
                            this.TaskStatusConverter.Convert(item.TaskStatus, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                            this.RecTypeConverter.Convert(item, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture));
                        streamWriter.WriteLine(newLine);
                    }

                    // Pushes the writer's buffered text into finalMs; without this, ToArray could
                    // miss the last rows.
                    streamWriter.Flush();

                    finalMs.Flush();

                    // Puts the UTF-8 byte order mark ahead of the CSV bytes, followed by the text
                    // written above.
                    byte[] toWrite = Encoding.UTF8.GetPreamble().Concat(finalMs.ToArray()).ToArray();

                    // The file is opened only after every row has been formatted, so a failure in
                    // a converter leaves the chosen file untouched.
                    saveFileStream = dlg.OpenFile();
                    saveFileStream.Write(toWrite, 0, toWrite.Length);
                    saveFileStream.Flush();

                    Globals.Instance.CloseProgressDialog();

                    if (this.OnExportReclamationsCompleted != null)
                    {
                        // Raised after the progress dialog has closed, with the file name taken
                        // from the dialog.
                        this.OnExportReclamationsCompleted(this, new StringEventArgs(dlg.SafeFileName));
                    }
                }
                catch (Exception exception)
                {
                    // Both formatting errors and file write errors end up here.
                    this.HandleExportException(exception);
                }
                finally
                {
                    // Do a finally because the following dialog which can popup if the authentication has expired can cause
                    // the process to not close.
                    if (streamWriter != null)
                    {
                        // Closing the writer also closes finalMs; the second Close on the
                        // MemoryStream below has no further effect.
                        streamWriter.Close();
                    }

                    if (finalMs != null)
                    {
                        finalMs.Close();
                    }

                    if (saveFileStream != null)
                    {
                        saveFileStream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Handles an exception on an export method.
        /// </summary>
        /// <param name="e">Exception.</param>
        private void HandleExportException(Exception e)
        {
            // When the exception is handled as an authentication prompt, the method returns before
            // the UI-thread block, so there is no logging and no error event.
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }
            
            // The dialog close, logging and event are queued onto the UI thread, whatever thread
            // Export ran on.
            Globals.Instance.InvokeOnUiThread(
                () =>
                {
                    Globals.Instance.CloseProgressDialog();
                    this.unityContainer.Resolve<ILogger>().Error("ExportReclamations", e);
                    if (this.OnExportReclamationsError != null)
                    {
                        this.OnExportReclamationsError(this, new ExceptionEventArgs(e));
                    }
                });
        }

        #region Command handlers.

        /// <summary>
        /// Worker method to edit the selected reclamation.
        /// </summary>
        public void EditReclamation()
        {
            // should already be validated by the canexecute method.
        }

        /// <summary>
        /// Clears the list and retrieves the list of Reclamation Statuses from the server again.
        /// </summary>
        public void ClearAndGetReclamations()
        {
            // Clear the list.
            if (this.Reclamations != null)
            {
                // Suspending notifications while clearing means the bound view is not notified
                // during Clear and receives the change only after ResumeNotifications.
                this.Reclamations.SuspendNotifications();
                this.Reclamations.Clear();
                this.Reclamations.ResumeNotifications();
            }

            // Then get them anew.
            this.GetReclamations();
        }

        /// <summary>
        /// Retrieves the list of Reclamation Statuses from the server.
        /// </summary>
        public void GetReclamations()
        {
            // Going through the setter also disables the refresh command and refreshes the count.
            this.ReclamationsLoadingState = DataViewState.Loading;

            IAdministrationService administrationService = this.unityContainer.Resolve<IAdministrationService>();
            // The service instance is passed as the async state so the callback can call End on
            // that same instance.
            administrationService.BeginGetProductReclamationStatuses(
                                                SearchText,
                                                new AsyncCallback(this.GetReclamationsCompleted),
                                                administrationService);
        }

        /// <summary>
        /// Completion method for BeginGetProductReclamationStatuses.
        /// </summary>
        /// <param name="result">IAsyncResult.</param>
        public void GetReclamationsCompleted(IAsyncResult result)
        {
            try
            {
                // Get the results
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;
                // Runs on the callback thread; End rethrows any failure of the request, which the
                // catch below handles.
                System.Collections.ObjectModel.ObservableCollection<ProductReclamationStatus> results = administrationService.EndGetProductReclamationStatuses(result);

                // Reclamations is bound to the view, so it is changed only on the UI thread.
                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // Add the items to the observable collection, which the view is already listening for.
                        this.Reclamations.SuspendNotifications();
                        // Results are appended and never cleared here; calling GetReclamations
                        // without ClearAndGetReclamations adds them to the rows already present.
                        foreach (ProductReclamationStatus productReclamationStatus in results)
                        {
                            this.Reclamations.Add(productReclamationStatus.ToReclamationStatus());
                        }

                        this.UpdateDisplayCount();

                        // Set before notifications resume; for example, 0 results give
                        // LoadedNoData and 12 give LoadedHasData. The setter also re-enables
                        // refresh.
                        this.ReclamationsLoadingState = results.Count > 0 ? DataViewState.LoadedHasData : DataViewState.LoadedNoData;
                        this.Reclamations.ResumeNotifications();
                    });
            }
            catch (Exception exception)
            {
                // This path returns without changing ReclamationsLoadingState.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // Leaving the Loading state re-enables the refresh command.
                        this.ReclamationsLoadingState = DataViewState.LoadedNoData;
                        this.unityContainer.Resolve<ILogger>().Error("GetReclamationsError", exception);
                        if (this.OnGetReclamationsError != null)
                        {
                            this.OnGetReclamationsError(this, new ExceptionEventArgs(exception));
                        }
                    });
            }
        }

        /// <summary>
        /// Retrieves the list of contained Reclamation Statuses from the server.
        /// </summary>
        /// <param name="reclamationStatus">Parent reclamation status.</param>
        public void GetContainedReclamations(ReclamationStatusViewModel reclamationStatus)
        {
            // One state is shared by both kinds of child load, so the most recent load to finish
            // decides the value.
            this.ReclamationChildrenLoadingState = DataViewState.Loading;

            // The parent row, not the service, is passed as the async state, so the callback
            // resolves the service again to call End.
            this.unityContainer.Resolve<IAdministrationService>().BeginGetContainedProductReclamationStatuses(
                                                reclamationStatus.Product_Idn,
                                                new AsyncCallback(this.GetContainedReclamationsCompleted),
                                                reclamationStatus);
        }

        /// <summary>
        /// Completion method for BeginGetContainedProductReclamationStatuses.
        /// </summary>
        /// <param name="result">IAsyncResult.</param>
        public void GetContainedReclamationsCompleted(IAsyncResult result)
        {
            try
            {
                // Get the parent reclamation status
                ReclamationStatusViewModel reclamationStatus = result.AsyncState as ReclamationStatusViewModel;
                // If the state is not a ReclamationStatusViewModel, the method returns without
                // calling End and without changing ReclamationChildrenLoadingState.
                if (reclamationStatus == null)
                {
                    return;
                }

                // Get the results
                IAdministrationService administrationService = this.unityContainer.Resolve<IAdministrationService>();
                // May throw the failure of the request; the catch below handles it.
                System.Collections.ObjectModel.ObservableCollection<ProductReclamationStatus> containedProductStatuses = administrationService.EndGetContainedProductReclamationStatuses(result);

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // Add the items to the observable collection, which the view is already listening for.
                        containedProductStatuses.ForEach(containedProductStatus => reclamationStatus.ChildStatuses.Add(containedProductStatus.ToReclamationStatus()));

                        if (this.OnGetReclamationChildrenCompleted != null)
                        {
                            // Handlers run before the state is updated below, so at that moment
                            // they still read Loading.
                            this.OnGetReclamationChildrenCompleted(this, new EventArgs());
                        }

                        // The count includes any children that were there before this load, so a
                        // parent that already had rows reports LoadedHasData even when this call
                        // returned none.
                        this.ReclamationChildrenLoadingState = reclamationStatus.ChildStatuses.Count > 0 ? DataViewState.LoadedHasData : DataViewState.LoadedNoData;
                    });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // Both child loaders log under the same name and raise the same error
                        // event.
                        this.ReclamationChildrenLoadingState = DataViewState.LoadedNoData;
                        this.unityContainer.Resolve<ILogger>().Error("GetReclamationChildrenError", exception);
                        if (this.OnGetReclamationChildrenError != null)
                        {
                            this.OnGetReclamationChildrenError(this, new ExceptionEventArgs(exception));
                        }
                    });
            }
        }

        /// <summary>
        /// Retrieves the list of Reclamation Task Statuses from the server.
        /// </summary>
        /// <param name="reclamationStatus">Parent reclamation status.</param>
        public void GetReclamationTasks(ReclamationStatusViewModel reclamationStatus)
        {
            // Uses the same child loading state as GetContainedReclamations.
            this.ReclamationChildrenLoadingState = DataViewState.Loading;

            // Task statuses are requested by SLM_ProductReclamation_Idn, whereas contained
            // statuses use Product_Idn; results go into the same ChildStatuses list.
            this.unityContainer.Resolve<IAdministrationService>().BeginGetReclamationTaskStatuses(
                                                reclamationStatus.SLM_ProductReclamation_Idn,
                                                new AsyncCallback(this.GetReclamationTasksCompleted),
                                                reclamationStatus);
        }

        /// <summary>
        /// Completion method for BeginGetReclamationTaskStatuses.
        /// </summary>
        /// <param name="result">IAsyncResult.</param>
        public void GetReclamationTasksCompleted(IAsyncResult result)
        {
            try
            {
                // Get the parent reclamation status
                ReclamationStatusViewModel reclamationStatus = result.AsyncState as ReclamationStatusViewModel;
                // Same guard as in GetContainedReclamationsCompleted: a wrong async state ends the
                // call quietly.
                if (reclamationStatus == null)
                {
                    return;
                }

                // Get the results
                IAdministrationService administrationService = this.unityContainer.Resolve<IAdministrationService>();
                System.Collections.ObjectModel.ObservableCollection<SLM_ReclamationTaskStatus> taskStatuses = administrationService.EndGetReclamationTaskStatuses(result);

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // Add the items to the observable collection, which the view is already listening for.
                        taskStatuses.ForEach(taskStatus => reclamationStatus.ChildStatuses.Add(taskStatus.ToReclamationStatus()));

                        if (this.OnGetReclamationChildrenCompleted != null)
                        {
                            this.OnGetReclamationChildrenCompleted(this, new EventArgs());
                        }

                        // As with contained statuses, rows that were already in the list count
                        // towards LoadedHasData.
                        this.ReclamationChildrenLoadingState = reclamationStatus.ChildStatuses.Count > 0 ? DataViewState.LoadedHasData : DataViewState.LoadedNoData;
                    });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        this.ReclamationChildrenLoadingState = DataViewState.LoadedNoData;
                        this.unityContainer.Resolve<ILogger>().Error("GetReclamationChildrenError", exception);
                        if (this.OnGetReclamationChildrenError != null)
                        {
                            this.OnGetReclamationChildrenError(this, new ExceptionEventArgs(exception));
                        }
                    });
            }
        }

        #endregion Command handlers.

        /// <summary>
        /// Updates the result count property.
        /// </summary>
        public void UpdateDisplayCount()
        {
            // ResultCount has no backing field; raising its name makes bindings read the getter
            // again.
            this.RaisePropertyChanged(ResultCountPropertyName);
        }
    }
}
