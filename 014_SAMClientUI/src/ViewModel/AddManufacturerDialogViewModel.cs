using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Unity;
using GalaSoft.MvvmLight;
using SAM.Client.UI.AdministrationService;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Add Manufacturer Dialog view model.
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ViewModelBase" />
    public class AddManufacturerDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// The unity Unity Container.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddManufacturerDialogViewModel.SelectedManufacturers" /> property's name.
        /// </summary>
        public const string SelectedManufacturersPropertyName = "SelectedManufacturers";

        /// <summary>
        /// The SelectedManufacturers view field.
        /// </summary>
        private ObservableCollection<ManufacturerSummary> selectedManufacturers;
        /// <summary>
        /// Sets and gets the selected Manufacturers to create or edit Manufacturers.
        /// </summary>
        /// <value>
        /// The selected Manufacturers.
        /// </value>
        public ObservableCollection<ManufacturerSummary> SelectedManufacturers
        {
            get
            {
                return this.selectedManufacturers;
            }

            set
            {
                if (this.selectedManufacturers == value)
                {
                    return;
                }

                this.selectedManufacturers = value;
                this.RaisePropertyChanged(SelectedManufacturersPropertyName);
                // The count comes partly from this collection, so ResultCount is refreshed with
                // it.
                this.RaisePropertyChanged(ResultCountPropertyName);
            }
        }

        /// <summary>
        /// The event when the Get Manufacturers operation has completed.
        /// </summary>
        public event System.EventHandler OnGetManufacturersCompleted;

        /// <summary>
        /// The event when the Get Manufacturers operation has thrown an Exception.
        /// </summary>
        public event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnGetManufacturersError;

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddManufacturerDialogViewModel.SearchResultManufacturers" /> property's name.
        /// </summary>
        public const string SearchResultManufacturersPropertyName = "SearchResultManufacturers";

        /// <summary>
        /// The search result Manufacturers view field.
        /// </summary>
        private ObservableCollection<ManufacturerSummary> searchResultManufacturers;
        /// <summary>
        /// Sets and gets the search result Manufacturers.
        /// </summary>
        /// <value>
        /// The search result Manufacturers.
        /// </value>
        public ObservableCollection<ManufacturerSummary> SearchResultManufacturers
        {
            get
            {
                return searchResultManufacturers;
            }

            set
            {
                if (searchResultManufacturers == value)
                {
                    return;
                }

                searchResultManufacturers = value;
                RaisePropertyChanged(SearchResultManufacturersPropertyName);
                // A new results collection changes the displayed count, so ResultCount is raised
                // too.
                RaisePropertyChanged(ResultCountPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddManufacturerDialogViewModel.HaveResults" /> property's name.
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
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddManufacturerDialogViewModel.ManufacturersMessage" /> property's name.
        /// </summary>
        public const string ManufacturersMessagePropertyName = "ManufacturersMessage";

        /// <summary>
        /// The Manufacturers message view field.
        /// </summary>
        private string manufacturersMessage;
        /// <summary>
        /// Sets and gets the Manufacturers message.
        /// </summary>
        /// <value>
        /// The Manufacturers message.
        /// </value>
        public string ManufacturersMessage
        {
            get
            {
                return manufacturersMessage;
            }

            set
            {
                if (manufacturersMessage == value)
                {
                    return;
                }

                manufacturersMessage = value;
                RaisePropertyChanged(ManufacturersMessagePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddManufacturerDialogViewModel.ResultCount" /> property's name.
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";
        /// <summary>
        /// Returns the search result count, or the selected List count.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // Null collections count as zero, so the count can be read before the first
                // search.
                return Extensions.ViewModelBaseExtensions.GetResultCount(this, this.SearchResultManufacturers == null ? 0 : this.SearchResultManufacturers.Count, this.SelectedManufacturers == null ? 0 : this.SelectedManufacturers.Count);
            }
        }

        /// <summary>
        /// The include manufacturer groups field.
        /// </summary>
        private bool includeManufacturerGroups = true;
        /// <summary>
        /// Sets and gets the include manufacturer groups.
        /// </summary>
        /// <value>
        /// The include manufacturer groups.
        /// </value>
        public bool IncludeManufacturerGroups
        {
            // This setter raises no change notification, so bindings are not told when it changes;
            // it is only read when results arrive.
            get
            {
                return this.includeManufacturerGroups;
            }
            set
            {
                this.includeManufacturerGroups = value;
            }
        }

        /// <summary>
        /// Gets or sets the manufacturer ids to ignore.
        /// </summary>
        /// <value>
        /// The manufacturer ids to ignore.
        /// </value>
        public System.Collections.Generic.IEnumerable<int> ManufacturerIdsToIgnore { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddManufacturerDialogViewModel" /> class.
        /// </summary>
        /// <param name="container">Unity Container.</param>
        public AddManufacturerDialogViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }

        /// <summary>
        /// Gets the managed Manufacturers.
        /// </summary>
        /// <param name="filter">The filter to apply to the search.</param>
        public void GetManufacturers(string filter)
        {
            // Resets the results, the selection and the status before the call, so the dialog does
            // not show an earlier search while this one runs.
            this.ManufacturersMessage = Resources.StringResources.SearchingStatus;
            this.HaveResults = false;
            this.SearchResultManufacturers = new ObservableCollection<ManufacturerSummary>();
            this.SelectedManufacturers = new ObservableCollection<ManufacturerSummary>();

            var service = this.unityContainer.Resolve<AdministrationService.IAdministrationService>();
            // Passing the proxy as async state lets the callback finish the call on that same
            // instance.
            service.BeginGetManufacturers(filter, this.GetManufacturersCompleted, service);
        }

        /// <summary>
        /// Called when [get managed Manufacturers completed].
        /// </summary>
        /// <param name="result">The result.</param>
        public void GetManufacturersCompleted(System.IAsyncResult result)
        {
            try
            {
                var service = ((AdministrationService.IAdministrationService)result.AsyncState);
                // Service errors surface here from EndGetManufacturers and are handled by the
                // catch block.
                var Manufacturers = service.EndGetManufacturers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Filtering happens on the client after the service returns, so the filters
                    // only take effect on the next completed search.
                    System.Collections.Generic.IEnumerable<ManufacturerSummary> manufacturerResults = Manufacturers;

                    if (!this.IncludeManufacturerGroups)
                    {
                        // With groups excluded, merged manufacturers are dropped from the list.
                        manufacturerResults = manufacturerResults.Where(ms => !ms.IsMerged);
                    }

                    // The Count() check walks the sequence once; an empty list skips filtering
                    // entirely.
                    if (this.ManufacturerIdsToIgnore != null && this.ManufacturerIdsToIgnore.Count() > 0)
                    {
                        // Contains runs once per result, so the cost grows with the number of
                        // results times the number of ignored ids.
                        manufacturerResults = manufacturerResults.Where(ms => !this.ManufacturerIdsToIgnore.Contains(ms.Manufacturer_Idn));
                    }

                    // The filtered query runs only here, where it is copied into a new collection,
                    // so a null service result would throw inside this UI callback.
                    this.SearchResultManufacturers = new ObservableCollection<ManufacturerSummary>(manufacturerResults);

                    // HaveResults reflects the count after filtering, so results that were all
                    // filtered out count as none.
                    this.HaveResults = this.SearchResultManufacturers != null && this.SearchResultManufacturers.Count > 0;
                    this.ManufacturersMessage = Resources.StringResources.NoResultsFound;

                    if (this.OnGetManufacturersCompleted != null)
                    {
                        this.OnGetManufacturersCompleted(this, new System.EventArgs());
                    }
                });
            }
            catch (System.Exception e)
            {
                // When the failure leads to an authentication prompt, the results stay as they are
                // and no error event is raised.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Empty instead of null keeps ResultCount and bindings working after a
                    // failure.
                    this.SearchResultManufacturers = new ObservableCollection<ManufacturerSummary>();

                    this.HaveResults = false;
                    this.ManufacturersMessage = Resources.StringResources.NoResultsFound;
                    // The log key differs from the method name, so search the logs for this exact
                    // text.
                    this.unityContainer.Resolve<UI.Logging.ILogger>().Error("GetManufacturerSummaryByNameError", e);

                    if (this.OnGetManufacturersError != null)
                    {
                        this.OnGetManufacturersError(this, new EventHandlers.ExceptionEventArgs(e));
                    }
                });
            }
        }
    }
}
