/*
 * Loads the manufacturer list for an administration view in pages from IAdministrationService,
 * shows load progress, offers cancel and resume commands, and starts group and ungroup actions.
 * ClearAndGetManufacturers empties the list and asks for the total count.
 * GetManufacturersCountCompleted then requests the first page of 10000 items. Each
 * GetManufacturersCompleted appends one page and requests the next, until the list reaches the
 * total or a page comes back empty. CancelSearch and the two completion callbacks share
 * ShouldCancelSearch and SearchPending: cancelling only raises the flag, and the next callback
 * drops its data, clears the flag and either starts the pending search or works out whether a
 * resume is possible. The entries merged into one manufacturer are fetched separately into that
 * entry's collection, and ungrouping deletes every merge of the single selected row and then runs
 * a follow-up command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using CyviVia.ManagementSuite.Controls;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ObjectBuilder2;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Commands.Administration;
using SAM.Client.UI.Common;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using Telerik.Windows.Data;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.ViewModel.Administration
{
    public class ManufacturersViewModel : GalaSoft.MvvmLight.ViewModelBase, IManufacturersViewModel
    {
        /// <summary>
        /// IAdministrationService and ILogger are resolved from this container at each call rather
        /// than kept in fields.
        /// </summary>
        private readonly IUnityContainer unityContainer;
        /// <summary>
        /// Created on first read of NumConverter.
        /// </summary>
        private NumberConverter numberConverter;
        /// <summary>
        /// Signature of GetMergedManufacturersCompleted; the arguments carry how many merged
        /// entries were added.
        /// </summary>
        public delegate void GetMergedManufacturersCompletedHandler(object sender, GetDataCompleteEventArgs eventArgs);
        /// <summary>
        /// Raised in the UI-thread part of UpdateMergedManufacturersCompleted after the merged
        /// entries are added and before MergedManufacturersLoadingState changes, so handlers see
        /// the filled collection but the old loading state.
        /// </summary>
        public event GetMergedManufacturersCompletedHandler GetMergedManufacturersCompleted;

        /// <summary>
        /// Listens to its own PropertyChanged so that replacing SelectedManufacturers re-evaluates
        /// the ungroup command. Outside the designer it also listens for the edit-right message,
        /// because CanExecuteUngroupManufacturerGroup depends on Globals.Instance.HasEditRight.
        /// </summary>
        public ManufacturersViewModel(IUnityContainer container)
        {
            unityContainer = container;
            PropertyChanged += ModelPropertyChanged;

            if (!IsInDesignMode)
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<bool>(this, Common.Constants.HasEditRightUpdated, HasEditRightUpdated);
            }
        }
        /// <summary>
        /// Drops the edit-right registration made in the constructor, so the messenger stops
        /// calling back into this instance.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister<bool>(this, HasEditRightUpdated);
        }
 
        /// <summary>
        /// Only a replacement of the whole SelectedManufacturers collection reaches here; adding or
        /// removing items inside the same collection raises no PropertyChanged on this view model.
        /// </summary>
        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != SelectedManufacturersPropertyName)
                return;
            UngroupManufacturerGroupCommand.RaiseCanExecuteChanged();
        }

        public const string ManufacturersPropertyName = "Manufacturers";
        /// <summary>
        /// Starts as an empty collection that the paging code appends to, with its notifications
        /// suspended while pages arrive.
        /// </summary>
        private RadObservableCollection<IManufacturerInfoViewModel> manufacturers = new RadObservableCollection<IManufacturerInfoViewModel>();
        public RadObservableCollection<IManufacturerInfoViewModel> Manufacturers
        {
            get { return manufacturers; }
            set
            {
                // A same-reference assignment is ignored; a real change also refreshes both count
                // texts.
                if (manufacturers == value)
                    return;

                manufacturers = value;
                RaisePropertyChanged(ManufacturersPropertyName);
                UpdateDisplayCount();
            }
        }

        public NumberConverter NumConverter
        {
            get { return numberConverter ?? (numberConverter = new NumberConverter()); }
        }


        // Total number of manufacturers returned from the database ignoring any search text.
        public const string ManufacturersTotalCountPropertyName = "ManufacturersTotalCount";
        private int manufacturersTotalCount;
        public int ManufacturersTotalCount
        {
            get { return manufacturersTotalCount; }
            set
            {
                if (manufacturersTotalCount == value) 
                    return;

                manufacturersTotalCount = value;
                RaisePropertyChanged(ManufacturersTotalCountPropertyName);
            }
        }


        public const string SelectedManufacturersPropertyName = "SelectedManufacturers";
        /// <summary>
        /// Starts null; ResultCount, LoadingCount and the ungroup check treat null as zero selected
        /// rows.
        /// </summary>
        private ObservableCollection<IManufacturerInfoViewModel> selectedManufacturers;
        public ObservableCollection<IManufacturerInfoViewModel> SelectedManufacturers
        {
            get { return selectedManufacturers; }
            set
            {
                if (selectedManufacturers == value)
                    return;

                selectedManufacturers = value;
                RaisePropertyChanged(SelectedManufacturersPropertyName);
                UpdateDisplayCount();
            }
        }

        public const string SearchTextPropertyName = "SearchText";
        private string searchText;
        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (searchText == value)
                    return;

                searchText = value;
                RaisePropertyChanged(SearchTextPropertyName);
            }
        }

        public const string ResumeSearchAvailablePropertyName = "ResumeSearchAvailable";
        /// <summary>
        /// True when a stopped load left fewer rows than the total count. The setter also
        /// re-evaluates ResumeSearchCommand.
        /// </summary>
        private bool resumeSearchAvailable;
        public bool ResumeSearchAvailable
        {
            get { return resumeSearchAvailable; }
            set
            {
                if (resumeSearchAvailable == value) 
                    return;

                resumeSearchAvailable = value;
                RaisePropertyChanged(ResumeSearchAvailablePropertyName);

                ResumeSearchCommand.RaiseCanExecuteChanged();
            }
        }

        public const string ResultCountPropertyName = "ResultCount";
        /// <summary>
        /// Builds the status text from the loaded, total and selected counts and the loading flag.
        /// The helper writes loadingPercent through the out parameter, bypassing the LoadingPercent
        /// setter, so the getter raises the LoadingPercent change itself. Reading this property is
        /// therefore what refreshes the percent shown.
        /// </summary>
        public string ResultCount
        {
            get
            {
                string s = this.GetPartialAndTotalResultCount(Manufacturers == null ? 0 : Manufacturers.Count,
                                                              ManufacturersTotalCount,
                                                              SelectedManufacturers == null
                                                                  ? 0
                                                                  : SelectedManufacturers.Count,
                                                              manufacturersLoadingState == DataViewState.Loading,
                                                              out loadingPercent);

                RaisePropertyChanged(LoadingPercentPropertyName);
                return s;
            }
        }

        public const string LoadingCountPropertyName = "LoadingCount";
        /// <summary>
        /// Works like ResultCount but through GetPartialAndTotalLoadingCount, without the loading
        /// flag; it also overwrites loadingPercent.
        /// </summary>
        public string LoadingCount
        {
            get
            {
                string s = this.GetPartialAndTotalLoadingCount(Manufacturers == null ? 0 : Manufacturers.Count,
                                                               ManufacturersTotalCount,
                                                               SelectedManufacturers == null ? 0 : SelectedManufacturers.Count,
                                                               out loadingPercent);

                RaisePropertyChanged(LoadingPercentPropertyName);
                return s;
            }
        }

        public const string LoadingPercentPropertyName = "LoadingPercent";
        /// <summary>
        /// Written by ClearAndGetManufacturers through the setter, and by the two count getters
        /// through their out parameter.
        /// </summary>
        private double loadingPercent;
        public double LoadingPercent
        {
            get { return loadingPercent; }
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN again
                // raises no second change.
                if (loadingPercent.Equals(value))
                    return;

                loadingPercent = value;
                RaisePropertyChanged(LoadingPercentPropertyName);
            }
        }

        public const string ManufacturersLoadingStatePropertyName = "ManufacturersLoadingState";
        /// <summary>
        /// Starts as LoadedNoData, so before the first load refresh is allowed and cancel is not.
        /// </summary>
        private DataViewState manufacturersLoadingState = DataViewState.LoadedNoData;
        public DataViewState ManufacturersLoadingState
        {
            get { return manufacturersLoadingState; }
            set
            {
                // Every change also refreshes both count texts and re-evaluates the cancel and
                // refresh commands, whose availability depends only on whether this is Loading.
                if (manufacturersLoadingState == value) 
                    return;

                manufacturersLoadingState = value;
                RaisePropertyChanged(ManufacturersLoadingStatePropertyName);

                UpdateDisplayCount();
                CancelSearchCommand.RaiseCanExecuteChanged();
                RefreshManufacturersCommand.RaiseCanExecuteChanged();
            }
        }

        public const string MergedManufacturersLoadingStatePropertyName = "MergedManufacturersLoadingState";
        /// <summary>
        /// Starts as Loading; UpdateMergedManufacturersCompleted moves it to a loaded state once
        /// merged entries arrive or the call fails.
        /// </summary>
        private DataViewState mergedManufacturersLoadingState = DataViewState.Loading;
        public DataViewState MergedManufacturersLoadingState
        {
            get { return mergedManufacturersLoadingState; }
            set
            {
                if (mergedManufacturersLoadingState == value)
                    return;

                mergedManufacturersLoadingState = value;
                RaisePropertyChanged(MergedManufacturersLoadingStatePropertyName);
            }
        }

        public string PageHelpTopic { get; set; }
        /// <summary>
        /// Text, next start index and page size of the load that is running or was last stopped.
        /// Paging advances StartIndex, and ResumeSearchExecute continues from it.
        /// </summary>
        public CurrentSearch CurrentActiveSearch { get; set; }
        /// <summary>
        /// Set by CancelSearch, then read and cleared by whichever completion callback arrives
        /// next; that callback drops its data instead of applying it.
        /// </summary>
        public bool ShouldCancelSearch { get; set; }
        // While a search is in progress, this holds onto the fact that another search is needed after
        // the current search gets aborted (should only ever be two searches)
        public bool SearchPending { get; set; }

        private RelayCommand refreshManufacturersCommand;
        public RelayCommand RefreshManufacturersCommand
        {
            get
            {
                return refreshManufacturersCommand ?? (refreshManufacturersCommand = new RelayCommand(RefreshManufacturers, CanRefreshManufacturers));
            }
        }

        private bool CanRefreshManufacturers()
        {
            return ManufacturersLoadingState != DataViewState.Loading;
        }

        private void RefreshManufacturers()
        {
            // This repeats CanRefreshManufacturers, so a direct Execute call during a load does
            // nothing.
            if (ManufacturersLoadingState == DataViewState.Loading)
                return;

            ClearAndGetManufacturers();
        }

        private RelayCommand cancelSearchCommand;
        public RelayCommand CancelSearchCommand
        {
            get
            {
                return cancelSearchCommand ?? (cancelSearchCommand = new RelayCommand(CancelSearch, CanCancelSearch));
            }
        }

        private bool CanCancelSearch()
        {
            return ManufacturersLoadingState == DataViewState.Loading;
        }

        /// <summary>
        /// The request already sent is not stopped. The state changes at once, and the flag is left
        /// for the pending callback, which then discards its page or count.
        /// </summary>
        private void CancelSearch()
        {
            ShouldCancelSearch = true;

            // Change the loading state, but no need to wait until all remaining has been retrieved.
            if (Manufacturers == null || Manufacturers.Count == 0)
            {
                // With no rows yet the state is LoadedNoData, even if the total count is already
                // known.
                ManufacturersLoadingState = DataViewState.LoadedNoData;                
            }
            else // We just need to set our Loading State to LoadedWithData as we will have gotten some portion of the data.
            {
                ManufacturersLoadingState = DataViewState.LoadedWithData;                
            }

            UpdateDisplayCount();
            // Determine if we should be able to resume the search
            if (Manufacturers != null)
            {
                // Example: with 10000 of 25000 rows loaded, resume becomes available; with all
                // 25000 loaded it does not.
                ResumeSearchAvailable = Manufacturers.Count < ManufacturersTotalCount;
            }
            else
            {
                // With no list, any positive total means the load can be resumed.
                ResumeSearchAvailable = ManufacturersTotalCount > 0;
            }

            if (Manufacturers != null)
            {
                // Notifications were suspended when the first page was appended; resuming them
                // here shows the rows loaded so far.
                Manufacturers.ResumeNotifications();
            }
        }

        private RelayCommand resumeSearchCommand;
        public RelayCommand ResumeSearchCommand
        {
            get { return resumeSearchCommand ?? (resumeSearchCommand = new RelayCommand(ResumeSearchExecute, CanResumeSearch)); }
        }

        private bool CanResumeSearch()
        {
            return CurrentActiveSearch != null && ResumeSearchAvailable;
        }

        /// <summary>
        /// Reuses CurrentActiveSearch as the callbacks left it. StartIndex is advanced before each
        /// page request, so after a cancelled page it still points at the dropped page, and that
        /// page is requested again. After a cancelled count it is 1.
        /// </summary>
        private void ResumeSearchExecute()
        {
            // Setting Loading first re-evaluates the cancel and refresh commands before the
            // request goes out.
            ManufacturersLoadingState = DataViewState.Loading;
            GetManufacturers(CurrentActiveSearch.SearchText, CurrentActiveSearch.StartIndex,
                                    CurrentActiveSearch.ItemCount);
            ResumeSearchAvailable = false;
        }
        private ICommand addManufacturerGroupCommand;
        public ICommand AddManufacturerGroupCommand
        {
            // Unlike the group commands below, which are given this view model, this one is
            // created without a reference to it.
            get { return addManufacturerGroupCommand ?? (addManufacturerGroupCommand = new AddManufacturerGroupCommand()); }
        }

        private ICommand editManufacturerGroupCommand;
        public ICommand EditManufacturerGroupCommand
        {
            get { return editManufacturerGroupCommand ?? (editManufacturerGroupCommand = new Commands.EditManufacturerGroupCommand(this)); }
        }

        private ICommand addToNewManufacturerGroupCommand;
        public ICommand AddToNewManufacturerGroupCommand
        {
            get { return addToNewManufacturerGroupCommand ?? (addToNewManufacturerGroupCommand = new AddToNewManufacturerGroupCommand(this)); }
            // The setter lets a caller replace the command; the getter only creates one while the
            // field is null.
            set { addToNewManufacturerGroupCommand = value; }
        }

        private ICommand addToExistingManufacturerGroupDialogCommand;
        public ICommand AddToExistingManufacturerGroupDialogCommand
        {
            get { return addToExistingManufacturerGroupDialogCommand ?? (addToExistingManufacturerGroupDialogCommand = new AddToExistingManufacturerGroupDialogCommand(this)); }
            set { addToExistingManufacturerGroupDialogCommand = value; }
        }

        private ICommand groupManufacturersDialogCommand;
        public ICommand GroupManufacturersDialogCommand
        {
            get { return groupManufacturersDialogCommand ?? (groupManufacturersDialogCommand = new GroupManufacturersDialogCommand(this)); }
            set { groupManufacturersDialogCommand = value; }
        }

        private RelayCommand<ICommand> ungroupManufacturerGroupCommand;
        public RelayCommand<ICommand> UngroupManufacturerGroupCommand
        {
            // The command parameter is a follow-up command, run after the ungroup call succeeds.
            get { return ungroupManufacturerGroupCommand ?? (ungroupManufacturerGroupCommand = new RelayCommand<ICommand>(UngroupManufacturerGroup, CanExecuteUngroupManufacturerGroup)); }
        }

        /// <summary>
        /// Allowed only with edit rights and exactly one selected row that IsMerged; zero or
        /// several selected rows disable it.
        /// </summary>
        private bool CanExecuteUngroupManufacturerGroup(ICommand runAfterCommand)
        {
            if (!Globals.Instance.HasEditRight)
                return false;

            if (SelectedManufacturers == null || SelectedManufacturers.Count != 1)
                return false;

            return SelectedManufacturers[0].IsMerged;
        }

        /// <summary>
        /// The message value is not used; only the re-evaluation matters.
        /// </summary>
        private void HasEditRightUpdated(bool ignore)
        {
            UngroupManufacturerGroupCommand.RaiseCanExecuteChanged();
        }

        private ICommand helpCommand;
        public ICommand HelpCommand
        {
            get
            {
                // HelpTopicText is copied from PageHelpTopic when the command is first created, so
                // a later change to PageHelpTopic does not reach an existing command.
                return helpCommand ?? (helpCommand = new HelpCommand
                {
                    HelpBasePath = StringResources.HelpBasePath,
                    HelpTopicText = this.PageHelpTopic,
                });
            }
        }
       
        /// <summary>
        /// Entry point for a new search. If a load is running, it only cancels it and sets
        /// SearchPending, and the callback of the running request calls this method again.
        /// Otherwise it empties the list, resets the total, the percent and the resume flag, and
        /// requests the count.
        /// </summary>
        public void ClearAndGetManufacturers()
        {
            // Need to confirm that we want to cancel the first load so we update the view properly.
            if (ManufacturersLoadingState == DataViewState.Loading)
            {
                CancelSearch();
                // The callback of the request still running reads this flag and restarts the
                // search with the newest SearchText.
                SearchPending = true;
                return;
            }
            // after the first search, we always need to clear the datagrid prior to searching again.
            if (Manufacturers != null)
            {
                Manufacturers.SuspendNotifications();
                Manufacturers.Clear();
                Manufacturers.ResumeNotifications();
            }
            // The total is reset before the count request, so ResultCount does not show the
            // previous search's total while loading.
            ManufacturersTotalCount = 0;
            LoadingPercent = 0;
            ResumeSearchAvailable = false;
            // Loading is set before the request, so the refresh and cancel commands change before
            // any callback can arrive.
            ManufacturersLoadingState = DataViewState.Loading;
            GetManufacturersCount();
        }

        /// <summary>
        /// Searches with the current SearchText. The service goes along as async state so the
        /// callback ends the call on the same instance that began it.
        /// </summary>
        public void GetManufacturersCount()
        {
            ManufacturersLoadingState = DataViewState.Loading;
            IAdministrationService manufacturerService = unityContainer.Resolve<IAdministrationService>();
            manufacturerService.BeginGetManufacturersCount(SearchText, GetManufacturersCountCompleted, manufacturerService);
        }

        /// <summary>
        /// Called back by the service. The state changes are passed to
        /// Globals.Instance.InvokeOnUiThread rather than run here directly.
        /// </summary>
        public void GetManufacturersCountCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService manufacturerService = (IAdministrationService) result.AsyncState;
                int totalCount = manufacturerService.EndGetManufacturersCount(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ManufacturersTotalCount = totalCount;                    
                    // A cancel was raised while the count was in flight. The count is still stored
                    // above, so the resume check below has a total to compare against.
                    if (ShouldCancelSearch)
                    {
                        ShouldCancelSearch = false;
                        // No page has been requested yet, so the state follows the total and can
                        // be LoadedWithData while the list is empty.
                        ManufacturersLoadingState = totalCount > 0 ? DataViewState.LoadedWithData : DataViewState.LoadedNoData;                        
                        if (SearchPending)
                        {
                            SearchPending = false;
                            ClearAndGetManufacturers();
                        }
                        else
                        {
                            // It's possible that the user may have started another search while the first was still abortable
                            // but we were waiting to get the total count. In that scenario we want to store the current search
                            // state so the user can revert to that search if they select 'Resume previous search results'
                            CurrentActiveSearch = new CurrentSearch
                            {
                                SearchText = SearchText,
                                StartIndex = 1,
                                ItemCount = 10000
                            };
                            UpdateDisplayCount();
                            // Determine if we should be able to resume the search
                            if (Manufacturers != null)
                            {
                                ResumeSearchAvailable = Manufacturers.Count < ManufacturersTotalCount;
                            }
                            else
                            {
                                ResumeSearchAvailable = manufacturersTotalCount > 0;
                            }
                        }
                        return;
                    }

                    UpdateDisplayCount();
                    // Example: a total of 25000 requests the first page from index 1 with 10000
                    // items; a total of 0 ends the load as LoadedNoData without any page request.
                    if (ManufacturersTotalCount > 0)
                    {
                        CurrentActiveSearch = new CurrentSearch
                        {
                            SearchText = SearchText,
                            StartIndex = 1,
                            ItemCount = 10000
                        };
                        GetManufacturers(CurrentActiveSearch.SearchText, CurrentActiveSearch.StartIndex, CurrentActiveSearch.ItemCount);
                    }
                    else
                    {
                        ManufacturersLoadingState = DataViewState.LoadedNoData;
                    }
                });
            }
            catch (Exception ex)
            {
                // When this check returns true, the method returns here, with nothing logged and
                // the loading state unchanged.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ManufacturersLoadingState = DataViewState.LoadedNoData;
                    unityContainer.Resolve<ILogger>().Error("GetMergedManufacturersErrorEvent", ex);
                    Messenger.Default.Send(ex, "GetMergedManufacturersErrorEvent");
                });
            }
        }

        /// <summary>
        /// Requests one page and does not change the loading state itself, so callers set Loading
        /// first where it is needed.
        /// </summary>
        public void GetManufacturers(string manufacturerSearchText, int startIndex, int itemCount)
        {
            IAdministrationService manufacturerService = unityContainer.Resolve<IAdministrationService>();
            manufacturerService.BeginGetManufacturersPaged(manufacturerSearchText, startIndex, itemCount, GetManufacturersCompleted, manufacturerService);
        }

        /// <summary>
        /// A page arriving here is either dropped after a cancel, or appended, after which the next
        /// page is requested. Pages are therefore fetched one after another, each request started
        /// from the previous page's callback.
        /// </summary>
        public void GetManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService manufacturerService = (IAdministrationService)result.AsyncState;
                // If the call failed, EndGetManufacturersPaged throws here, before any state
                // changes, and control goes to the catch.
                ObservableCollection<ManufacturerSummary> results = manufacturerService.EndGetManufacturersPaged(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Select is lazy; the view models are created when AddRange enumerates them.
                    var resultViewModels = results.Select(m => m.ToManufacturerInfoViewModel());

                    if (ShouldCancelSearch)
                    {
                        // The dropped page was never appended, so the state follows the rows
                        // already shown.
                        if (Manufacturers == null)
                        {
                            ManufacturersLoadingState = DataViewState.LoadedNoData;
                        }
                        else
                        {
                            ManufacturersLoadingState = Manufacturers.Count > 0 ?
                                DataViewState.LoadedWithData :
                                DataViewState.LoadedNoData;
                        }
                        ShouldCancelSearch = false;

                        if (SearchPending)
                        {
                            SearchPending = false;
                            // Restarts with the search text as it stands when this callback runs.
                            ClearAndGetManufacturers();
                        }
                        else
                        {                        
                            UpdateDisplayCount();
                            // Determine if we should be able to resume the search
                            if (Manufacturers != null)
                            {
                                ResumeSearchAvailable = Manufacturers.Count < ManufacturersTotalCount;
                            }
                            else
                            {
                                ResumeSearchAvailable = ManufacturersTotalCount > 0;
                            }                            
                        }
                        return;
                    }

                    // Suspended before each append. ResumeNotifications runs only when paging
                    // ends, on cancel or on error, so intermediate pages show up only when a load
                    // stops.
                    Manufacturers.SuspendNotifications();
                    Manufacturers.AddRange(resultViewModels);
                    UpdateDisplayCount();

                    // Determine if we need to retrieve our next chunk of data.
                    if (Manufacturers.Count < ManufacturersTotalCount && results.Count > 0)
                    {
                        // Example: with a total of 25000 and a page size of 10000, StartIndex goes
                        // 1, 10001, 20001. After the third page 25000 rows are loaded and paging
                        // stops. An empty page also stops it, even when fewer rows exist than the
                        // total count.
                        CurrentActiveSearch.StartIndex += CurrentActiveSearch.ItemCount;
                        GetManufacturers(CurrentActiveSearch.SearchText, CurrentActiveSearch.StartIndex,
                                      CurrentActiveSearch.ItemCount);
                    }
                    else
                    {
                        // An empty last page ends paging, so the state follows the whole list,
                        // not the last page.
                        ManufacturersLoadingState = Manufacturers.Count > 0 ? DataViewState.LoadedWithData : DataViewState.LoadedNoData;
                        // Resuming here shows every appended page at once.
                        Manufacturers.ResumeNotifications();
                    }
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ManufacturersLoadingState = DataViewState.LoadedNoData;
                    // Offers resume when the failure left rows missing. StartIndex was already
                    // advanced to the failed page, so resuming requests that page again.
                    ResumeSearchAvailable = Manufacturers.Count < ManufacturersTotalCount;
                    Manufacturers.ResumeNotifications();
                    unityContainer.Resolve<ILogger>().Error("GetMergedManufacturersErrorEvent", ex);
                    Messenger.Default.Send(ex, "GetMergedManufacturersErrorEvent");
                });
            }
        }

        /// <summary>
        /// Fetches the entries merged into one manufacturer. The callback is a lambda that carries
        /// this service instance, and the target view model travels as async state. The rows are
        /// added to the existing MergedManufacturers without clearing it first.
        /// </summary>
        public void UpdateMergedManufacturers(IManufacturerInfoViewModel manufacturerToUpdate)
        {
            mergedManufacturersLoadingState = DataViewState.Loading;
            IAdministrationService manufacturerService = unityContainer.Resolve<IAdministrationService>();
            manufacturerService.BeginGetMergedManufacturers(manufacturerToUpdate.ManufacturerId, ar => UpdateMergedManufacturersCompleted(ar, manufacturerService), manufacturerToUpdate);
        }

        /// <summary>
        /// Overload matching the AsyncCallback shape. It ends the call on a service resolved from
        /// the container, not on the instance that began it.
        /// </summary>
        public void UpdateMergedManufacturersCompleted(IAsyncResult result)
        {
            UpdateMergedManufacturersCompleted(result, unityContainer.Resolve<IAdministrationService>());
        }

        private void UpdateMergedManufacturersCompleted(IAsyncResult result, IAdministrationService manufacturerService)
        {
            // A missing async state, or one of another type, ends here without changing
            // MergedManufacturersLoadingState.
            var viewModelToUpdate = result.AsyncState as IManufacturerInfoViewModel;
            if (viewModelToUpdate == null)
            {
                return;
            }

            ObservableCollection<ManufacturerSummary> manufacturerSummaries;
            try
            {
                // Only EndGetMergedManufacturers is inside the try; exceptions from the UI-thread
                // work below are not caught here.
                manufacturerSummaries = manufacturerService.EndGetMergedManufacturers(result);
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }
                // Marks the merged list as loaded with no data, then logs and broadcasts the
                // exception under the given message token.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    MergedManufacturersLoadingState = DataViewState.LoadedNoData;
                    unityContainer.Resolve<ILogger>().Error("GetMergedManufacturersErrorEvent", ex);
                    Messenger.Default.Send(ex, "GetMergedManufacturersErrorEvent");
                });
                return;
            }

            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Each summary is converted using the parent's ManufacturerId.
                var resultViewModels = manufacturerSummaries.Select(mm => mm.ToManufacturerInfoViewModel(viewModelToUpdate.ManufacturerId));

                resultViewModels.ForEach(manufacturer => viewModelToUpdate.MergedManufacturers.Add(manufacturer));

                // Counts the converted summaries, which equals the number of entries just added.
                var numberOfRecordsRetrieved = resultViewModels.Count();

                // Raise the event notifiying our consumer that we have finished our retrieval
                if (GetMergedManufacturersCompleted != null)
                    GetMergedManufacturersCompleted(this, new GetDataCompleteEventArgs { NumberOfRecordsRetrieved = numberOfRecordsRetrieved });

                MergedManufacturersLoadingState = numberOfRecordsRetrieved > 0 ? DataViewState.LoadedWithData : DataViewState.LoadedNoData;

            });
        }

        /// <summary>
        /// Precondition, kept by CanExecuteUngroupManufacturerGroup: exactly one row is selected.
        /// Its id is sent, and runAfterCommand travels as async state to the callback.
        /// </summary>
        public void UngroupManufacturerGroup(ICommand runAfterCommand)
        {
            IAdministrationService manufacturerService = unityContainer.Resolve<IAdministrationService>();
            manufacturerService.BeginDeleteAllMergedManufacturers(SelectedManufacturers[0].ManufacturerId, UngroupManufacturerGroupCompleted, runAfterCommand);
        }

        public void UngroupManufacturerGroupCompleted(IAsyncResult result)
        {
            try
            {
                var manufacturerService = unityContainer.Resolve<IAdministrationService>();
                manufacturerService.EndDeleteAllMergedManufacturers(result); // not used, but produces exception handling
                // The follow-up command is read only after EndDeleteAllMergedManufacturers returns
                // without throwing, so a failed ungroup does not run it.
                var runAfterCommand = (ICommand) result.AsyncState;
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Runs only when the command accepts a null parameter in CanExecute.
                    if (runAfterCommand != null && runAfterCommand.CanExecute(null))
                    {
                        runAfterCommand.Execute(null);
                    }
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Unlike the load callbacks, no loading state is changed here; the exception
                    // is only logged and broadcast.
                    unityContainer.Resolve<ILogger>().Error("DeleteMergedManufacturersErrorEvent", ex);
                    Messenger.Default.Send(ex, "DeleteMergedManufacturersErrorEvent");
                });
            }
        }

        /// <summary>
        /// Raising the two text properties makes bindings read them again, and each getter
        /// recomputes loadingPercent and raises LoadingPercent.
        /// </summary>
        public void UpdateDisplayCount()
        {
            RaisePropertyChanged(ResultCountPropertyName);
            RaisePropertyChanged(LoadingCountPropertyName);
        }
    }

    /// <summary>
    /// Event data for GetMergedManufacturersCompleted; NumberOfRecordsRetrieved is zero when the
    /// manufacturer has no merged entries.
    /// </summary>
    public class GetDataCompleteEventArgs : EventArgs
    {
        public int NumberOfRecordsRetrieved { get; set; }
    }
}
