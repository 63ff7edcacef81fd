using GalaSoft.MvvmLight;
using Microsoft.Practices.Unity;
using System.Collections.ObjectModel;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Add File Dialog view model.
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ViewModelBase" />
    public class AddFileDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// The unity Unity Container.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddFileDialogViewModel.SelectedFiles" /> property's name.
        /// </summary>
        public const string SelectedFilesPropertyName = "SelectedFiles";

        /// <summary>
        /// The SelectedFiles view field.
        /// </summary>
        private ObservableCollection<AdministrationService.FileInfo> selectedFiles;
        /// <summary>
        /// Sets and gets the selected files.
        /// </summary>
        /// <value>
        /// The selected Files.
        /// </value>
        public ObservableCollection<AdministrationService.FileInfo> SelectedFiles
        {
            get
            {
                return selectedFiles;
            }

            set
            {
                // Only a new collection instance raises change notifications; adding to or
                // removing from the current one does not.
                if (selectedFiles == value)
                {
                    return;
                }

                selectedFiles = value;
                RaisePropertyChanged(SelectedFilesPropertyName);
                // ResultCount depends on this collection, so its binding has to be refreshed as
                // well.
                RaisePropertyChanged(ResultCountPropertyName);
            }
        }

        /// <summary>
        /// The event when the Get File operation has completed.
        /// </summary>
        public event System.EventHandler OnGetFilesCompleted;

        /// <summary>
        /// The event when the Get File operation has thrown an Exception.
        /// </summary>
        public event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnGetFilesError;

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddFileDialogViewModel.NewFile" /> property's name.
        /// </summary>
        public const string NewFilePropertyName = "NewFile";

        /// <summary>
        /// The New File view field.
        /// </summary>
        private UI.AdministrationService.FileInfo newFile = new UI.AdministrationService.FileInfo();
        /// <summary>
        /// Sets and gets the new file.
        /// </summary>
        /// <value>
        /// The new file.
        /// </value>
        public UI.AdministrationService.FileInfo NewFile
        {
            get
            {
                return newFile;
            }

            set
            {
                if (newFile == value)
                {
                    return;
                }

                newFile = value;
                RaisePropertyChanged(NewFilePropertyName);
            }
        }
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddFileDialogViewModel.SearchResultFiles" /> property's name.
        /// </summary>
        public const string SearchResultFilesPropertyName = "SearchResultFiles";

        /// <summary>
        /// The search result Files view field.
        /// </summary>
        private ObservableCollection<AdministrationService.FileInfo> searchResultFiles;
        /// <summary>
        /// Sets and gets the search result files.
        /// </summary>
        /// <value>
        /// The search result files.
        /// </value>
        public ObservableCollection<AdministrationService.FileInfo> SearchResultFiles
        {
            get
            {
                return searchResultFiles;
            }

            set
            {
                if (searchResultFiles == value)
                {
                    return;
                }

                searchResultFiles = value;
                RaisePropertyChanged(SearchResultFilesPropertyName);
                // ResultCount is computed from this collection, so its change is raised here too.
                RaisePropertyChanged(ResultCountPropertyName);
            }
        }
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddFileDialogViewModel.HaveResults" /> property's name.
        /// </summary>
        public const string HaveResultsPropertyName = "HaveResults";

        /// <summary>
        /// The have results view field.
        /// </summary>
        private bool haveResults;
        /// <summary>
        /// Sets and gets the whether there were results.
        /// </summary>
        /// <value>
        ///   <c>true</c> if there were results.; otherwise, <c>false</c>.
        /// </value>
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

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddFileDialogViewModel.FilesMessage" /> property's name.
        /// </summary>
        public const string FilesMessagePropertyName = "FilesMessage";

        /// <summary>
        /// The files message view field.
        /// </summary>
        private string filesMessage;
        /// <summary>
        /// Sets and gets the files message.
        /// </summary>
        /// <value>
        /// The files message.
        /// </value>
        public string FilesMessage
        {
            get
            {
                return filesMessage;
            }

            set
            {
                if (filesMessage == value)
                {
                    return;
                }

                filesMessage = value;
                RaisePropertyChanged(FilesMessagePropertyName);
            }
        }

        /// <summary>
        /// The use known files view field.
        /// </summary>
        private bool useKnownFiles = true;
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddFileDialogViewModel.UseKnownFiles" /> property's name.
        /// </summary>
        public const string UseKnownFilesPropertyName = "UseKnownFiles";
        /// <summary>
        /// Sets and gets the use known files.
        /// </summary>
        /// <value>
        /// The use known files.
        /// </value>
        public bool UseKnownFiles
        {
            get
            {
                return useKnownFiles;
            }

            set
            {
                if (useKnownFiles == value)
                {
                    return;
                }

                useKnownFiles = value;
                RaisePropertyChanged(UseKnownFilesPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddFileDialogViewModel.ResultCount" /> property's name.
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";

        /// <summary>
        /// Returns the search result count, or the selected List count.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // A null collection counts as zero, so the count can be formatted before any
                // search has run or finished.
                return Extensions.ViewModelBaseExtensions.GetResultCount(this, this.SearchResultFiles == null ? 0 : this.SearchResultFiles.Count, this.SelectedFiles == null ? 0 : this.SelectedFiles.Count);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddFileDialogViewModel" /> class.
        /// </summary>
        /// <param name="container">Unity Container.</param>
        public AddFileDialogViewModel(IUnityContainer container)
        {
            this.unityContainer = container;

            // Sample rows exist only for the designer and are never loaded at run time.
            if (IsInDesignMode)
            {
                this.SearchResultFiles = new ObservableCollection<UI.AdministrationService.FileInfo>(new UI.AdministrationService.FileInfo[]
                {
                    new UI.AdministrationService.FileInfo()
                    {
                        FileName = "winword.exe",
                        Version = "10.0.0",
                        FileInfo_Idn = 1,
                        FileSize = 293485
                    },
                    new UI.AdministrationService.FileInfo()
                    {
                        FileName = "winword.exe",
                        Version = "11.0.0",
                        FileInfo_Idn = 1,
                        FileSize = 483924
                    }
                });
            }
        }

        /// <summary>
        /// Searches the file name.
        /// </summary>
        /// <param name="filter">The filter for the file name.</param>
        public void GetFiles(string filter)
        {
            // Shows the searching status and clears earlier results before the asynchronous call
            // starts, so stale rows do not stay visible.
            this.FilesMessage = Resources.StringResources.SearchingStatus;
            this.HaveResults = false;
            this.SearchResultFiles = new ObservableCollection<AdministrationService.FileInfo>();

            var service = this.unityContainer.Resolve<UI.AdministrationService.IAdministrationService>();
            // The service proxy goes in as the async state so the callback can call EndGetFiles on
            // that same instance.
            service.BeginGetFiles(filter, this.GetFilesCompleted, service);
        }

        /// <summary>
        /// Called when [get Files completed].
        /// </summary>
        /// <param name="result">The result.</param>
        public void GetFilesCompleted(System.IAsyncResult result)
        {
            // Runs on the callback thread, so every property change below is marshalled to the UI
            // thread.
            try
            {
                var service = ((AdministrationService.IAdministrationService)result.AsyncState);
                // EndGetFiles throws any service failure here, so it is handled by the catch block
                // below.
                var files = service.EndGetFiles(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    this.SearchResultFiles = files;
                    // A null result leaves HaveResults false rather than throwing.
                    this.HaveResults = this.SearchResultFiles != null && this.SearchResultFiles.Count > 0;
                    // The no-results text is set every time; HaveResults decides whether the view
                    // shows results or this message.
                    this.FilesMessage = Resources.StringResources.NoResultsFound;

                    if (this.OnGetFilesCompleted != null)
                    {
                        this.OnGetFilesCompleted(this, new System.EventArgs());
                    }
                });
            }
            catch (System.Exception e)
            {
                // When authentication is being prompted for, the dialog state is left unchanged
                // and no error event is raised.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Closes any open progress dialog so a failed search does not leave it on
                    // screen.
                    Globals.Instance.CloseProgressDialog();
                    // An empty collection rather than null, so bindings and ResultCount still see
                    // a list.
                    this.SearchResultFiles = new ObservableCollection<AdministrationService.FileInfo>();
                    this.HaveResults = false;
                    this.FilesMessage = Resources.StringResources.NoResultsFound;
                    this.unityContainer.Resolve<UI.Logging.ILogger>().Error("GetFilesError", e);

                    if (this.OnGetFilesError != null)
                    {
                        this.OnGetFilesError(this, new EventHandlers.ExceptionEventArgs(e));
                    }
                });
            }
        }

    }
}
