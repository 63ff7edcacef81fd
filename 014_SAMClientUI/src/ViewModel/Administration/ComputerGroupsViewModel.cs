/*
 * Drives a computer-group administration list: it asks the administration service for the number
 * of groups that match SearchText, then loads them in pages of 10000 and appends each page to
 * ComputerGroups until the loaded count reaches that total. Each service call is a Begin/End async
 * pair, and its callback passes results to the UI thread through Globals.Instance before touching
 * any bound property. CancelSearch sets ShouldCancelSearch, and the next count or page callback
 * consumes that flag, drops its result and stops paging. ResumeSearchCommand then continues from
 * the cursor kept in CurrentActiveSearch. A save message that arrives mid-load also sets
 * SearchPending, so the consuming callback restarts the whole search instead. The class also
 * deletes the single selected group and looks up the licenses and reclamation-setting products
 * tied to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands.Administration;
using SAM.Client.UI.Converters;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using Telerik.Windows.Data;

namespace SAM.Client.UI.ViewModel.Administration
{
    public class ComputerGroupsViewModel : ViewModelBase, IComputerGroupsViewModel
    {
        #region Member Variables
        /// <summary>
        /// The service and the logger are resolved from this container on every call, so each call
        /// uses whatever instance the container returns at that moment.
        /// </summary>
        private readonly IUnityContainer unityContainer;
        /// <summary>
        /// Created on first read of NumConverter.
        /// </summary>
        private NumberConverter numberConverter;
        #endregion

        /// <summary>
        /// Raised on the UI thread after a delete succeeds, and only when a handler is attached.
        /// The list itself is not reloaded here.
        /// </summary>
        public event EventHandler OnComputerGroupDeletedCompleted;
        /// <summary>
        /// Raised on the UI thread with the exception when a delete fails for a reason other than
        /// authentication.
        /// </summary>
        public event ExceptionEventHandler OnComputerGroupDeletedError;

        #region Properties
        /// <summary>
        /// The PropertyName constants are the names passed to RaisePropertyChanged, so renaming a
        /// property means changing its constant too.
        /// </summary>
        public const string ComputerGroupsPropertyName = "ComputerGroups";

        public const string TotalCountPropertyName = "TotalCount";
        private int totalCount;

        public const string HaveResultsPropertyName = "HaveResults";

        public const string LoadingResultsPropertyName = "LoadingResults";
        private bool loadingResults;

        public const string ResumeSearchAvailablePropertyName = "ResumeSearchAvailable";
        private bool resumeSearchAvailable;


        /// <summary>
        /// Created non-null here, and no code in this class assigns a new collection.
        /// ClearAndGetComputerGroups and the page callback therefore use it without a null check.
        /// The null checks elsewhere cover a null set through the public setter.
        /// </summary>
        private RadObservableCollection<MyComputerGroupSummary> computerGroups = new RadObservableCollection<MyComputerGroupSummary>();
        /// <summary>
        /// Starts true. ClearAndGetComputerGroups sets it false as each new search begins.
        /// </summary>
        private bool haveResults = true;

        public const string SelectedGroupsPropertyName = "SelectedGroups";
        private ObservableCollection<MyComputerGroupSummary> selectedGroups;

        public const string SearchTextPropertyName = "SearchText";
        private string searchText;

        public const string AssociatedLicensesPropertyName = "AssociatedLicenses";
        private ObservableCollection<LicenseSummaryDetail> associatedLicenses;

        public const string HasAssociatedLicensesPropertyName = "HasAssociatedLicenses";
        private bool hasAssociatedLicenses;

        public const string AssociatedReclamationsPropertyName = "AssociatedReclamations";
        private ObservableCollection<AdministrationService.Product> associatedReclamations;

        public const string HasAssociatedReclamationsPropertyName = "HasAssociatedReclamations";
        private bool hasAssociatedReclamations;

        #region Count
        public const string ResultCountPropertyName = "ResultCount";
        public const string LoadingCountPropertyName = "LoadingCount";
        public const string LoadingPercentPropertyName = "LoadingPercent";
        /// <summary>
        /// Written through the out parameter of the ResultCount and LoadingCount getters, as well
        /// as through the LoadingPercent setter.
        /// </summary>
        private double loadingPercent;
        #endregion

        #endregion

        #region Commands
        private RelayCommand computerGroupsRefreshCommand;
        private ICommand addComputerGroupCommand;
        private ICommand editComputerGroupCommand;
        private ICommand deleteComputerGroupCommand;
        private ICommand helpCommand;
        private RelayCommand cancelSearchCommand;
        private RelayCommand resumeSearchCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ComputerGroupsViewModel class.
        /// </summary>
        public ComputerGroupsViewModel(IUnityContainer container)
        {
            unityContainer = container;

            // In the designer or under test, no service call is made and no message handler is
            // registered.
            if (!IsInDesignMode && !Globals.Instance.IsTest)
            {
                ClearAndGetComputerGroups();
                // Saves from the add/edit screen arrive as a string message with this token. Only
                // the arrival matters, and the payload is not read.
                Messenger.Default.Register<string>(this, "SaveComputerGroupCompleted", SaveComputerGroupCompleted);
            }
        }
        #endregion

        #region Properties
        public NumberConverter NumConverter
        {
            get { return numberConverter ?? (numberConverter = new NumberConverter()); }
        }

        public RadObservableCollection<MyComputerGroupSummary> ComputerGroups
        {
            get { return computerGroups; }
            set
            {
                // Reference comparison: assigning the same collection instance raises nothing and
                // leaves HaveResults untouched.
                if (computerGroups == value)
                {
                    return;
                }

                computerGroups = value;
                RaisePropertyChanged(ComputerGroupsPropertyName);
                // HaveResults follows the new collection: null or empty gives false, anything else
                // gives true.
                if (computerGroups == null || computerGroups.Count == 0)
                {
                    HaveResults = false;
                }
                else
                {
                    HaveResults = true;
                }
                UpdateDisplayCount();
            }
        }

        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                if (totalCount == value)
                {
                    return;
                }

                totalCount = value;
                RaisePropertyChanged(TotalCountPropertyName);
            }
        }

        public bool HaveResults
        {
            get { return haveResults; }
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

        public bool LoadingResults
        {
            get { return loadingResults; }
            set
            {
                if (loadingResults == value)
                {
                    return;
                }

                loadingResults = value;
                RaisePropertyChanged(LoadingResultsPropertyName);
                // CanExecute for cancel and for refresh both read LoadingResults, so the bindings
                // are told to query them again. While loading, cancel is enabled and refresh is
                // disabled.
                UpdateDisplayCount();
                CancelSearchCommand.RaiseCanExecuteChanged();
                ComputerGroupsRefreshCommand.RaiseCanExecuteChanged();
            }
        }

        public bool ResumeSearchAvailable
        {
            get { return resumeSearchAvailable; }
            set
            {
                if (resumeSearchAvailable == value)
                {
                    return;
                }

                resumeSearchAvailable = value;
                RaisePropertyChanged(ResumeSearchAvailablePropertyName);
                // CanResumeSearch reads this flag, so the resume command's enabled state is
                // re-evaluated whenever it changes.
                ResumeSearchCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<MyComputerGroupSummary> SelectedGroups
        {
            get { return selectedGroups; }
            set
            {
                if (selectedGroups == value)
                {
                    return;
                }

                selectedGroups = value;
                RaisePropertyChanged(SelectedGroupsPropertyName);
                // The selected count is part of the display strings, so they are raised again.
                UpdateDisplayCount();
            }
        }

        public string SearchText
        {
            get { return searchText; }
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

        public ObservableCollection<LicenseSummaryDetail> AssociatedLicenses
        {
            get { return associatedLicenses; }
            set
            {
                if (associatedLicenses == value)
                {
                    return;
                }

                associatedLicenses = value;
                RaisePropertyChanged(AssociatedLicensesPropertyName);
            }
        }

        public bool HasAssociatedLicenses
        {
            get { return hasAssociatedLicenses; }
            set
            {
                // There is no equality check, so every assignment raises the change, even when the
                // value is the same.
                hasAssociatedLicenses = value;
                RaisePropertyChanged(HasAssociatedLicensesPropertyName);
            }
        }

        public ObservableCollection<AdministrationService.Product> AssociatedReclamations
        {
            get { return associatedReclamations; }
            set
            {
                if (associatedReclamations == value)
                {
                    return;
                }

                associatedReclamations = value;
                RaisePropertyChanged(AssociatedReclamationsPropertyName);
            }
        }

        public bool HasAssociatedReclamations
        {
            get { return hasAssociatedReclamations; }
            set
            {
                // Like HasAssociatedLicenses, this raises the change on every assignment.
                hasAssociatedReclamations = value;
                RaisePropertyChanged(HasAssociatedReclamationsPropertyName);
            }
        }

        public string ResultCount
        {
            get
            {
                // The extension writes loadingPercent directly through its out parameter and so
                // bypasses the LoadingPercent setter. That is why the change is raised by hand
                // just below. A null collection counts as 0 items.
                string resultCount = this.GetPartialAndTotalResultCount((ComputerGroups == null ? 0 : ComputerGroups.Count), TotalCount, 
                                                                        (SelectedGroups == null ? 0 : SelectedGroups.Count), LoadingResults, out loadingPercent);
                RaisePropertyChanged(LoadingPercentPropertyName);
                return resultCount;
            }
        }
        
        public string LoadingCount
        {
            get
            {
                // Same pattern as ResultCount: the out parameter overwrites loadingPercent, and
                // the change is raised by hand.
                string loadingCount = this.GetPartialAndTotalLoadingCount((ComputerGroups == null ? 0 : ComputerGroups.Count), TotalCount,
                                                                          (SelectedGroups == null ? 0 : SelectedGroups.Count), out loadingPercent);
                RaisePropertyChanged(LoadingPercentPropertyName);
                return loadingCount;
            }
        }

        public double LoadingPercent
        {
            get { return loadingPercent; }
            set
            {
                // The comparison uses double Equals, so an exact repeat of the value raises
                // nothing.
                if (loadingPercent.Equals(value))
                {
                    return;
                }

                loadingPercent = value;
                RaisePropertyChanged(LoadingPercentPropertyName);
            }
        }

        /// <summary>
        /// Read only once, when HelpCommand first builds its command.
        /// </summary>
        public string PageHelpTopic { get; set; }

        /// <summary>
        /// Paging cursor holding the search text, the next 1-based start index and the page size.
        /// The count callback creates it, and StartIndex advances only after a page has been
        /// appended. ResumeSearchExecute continues from it and needs it to be non-null.
        /// </summary>
        public CurrentSearch CurrentActiveSearch { get; set; }

        /// <summary>
        /// Set by CancelSearch, or by a save that arrives mid-load. The next count or page callback
        /// to run sees it, discards its own result and clears it.
        /// </summary>
        public bool ShouldCancelSearch { get; set; }

        /// <summary>
        /// Set only together with ShouldCancelSearch, by SaveComputerGroupCompleted. The callback
        /// that consumes the cancel then calls ClearAndGetComputerGroups instead of offering a
        /// resume.
        /// </summary>
        public bool SearchPending { get; set; }
        #endregion

        #region Commands
        public RelayCommand ComputerGroupsRefreshCommand
        {
            get
            {
                return (computerGroupsRefreshCommand ?? (computerGroupsRefreshCommand =
                                                         new RelayCommand(RefreshComputerGroups, CanRefreshComputerGroups)));
            }
        }

        private bool CanRefreshComputerGroups()
        {
            // Release 1.0: Cannot do a refresh until complete search is done.
            return !LoadingResults;
        }

        private void RefreshComputerGroups()
        {
            // Repeats the CanExecute check in case the method is reached while a load is still
            // running.
            if (LoadingResults)
            {
                return;
            }

            ClearAndGetComputerGroups();
        }

        public ICommand AddComputerGroupCommand
        {
            // Created without a reference to this view model, unlike the edit and delete commands,
            // which receive it.
            get { return addComputerGroupCommand ?? (addComputerGroupCommand = new AddComputerGroupCommand()); }
        }

        public ICommand EditComputerGroupCommand
        {
            get { return editComputerGroupCommand ?? (editComputerGroupCommand = new ComputerGroupDetailsCommand(this)); }
        }

        public ICommand DeleteComputerGroupCommand
        {
            get { return deleteComputerGroupCommand ?? (deleteComputerGroupCommand = new DeleteComputerGroupCommand(this)); }
        }

        public ICommand HelpCommand
        {
            get
            {
                // Built once, with the PageHelpTopic value current at first access. The cached
                // command does not see later changes to PageHelpTopic.
                return helpCommand ?? (helpCommand = new CyviVia.ManagementSuite.Controls.HelpCommand
                {
                    HelpBasePath = StringResources.HelpBasePath,
                    HelpTopicText = PageHelpTopic
                });
            }
        }

        public RelayCommand CancelSearchCommand
        {
            get { return (cancelSearchCommand ?? (cancelSearchCommand = new RelayCommand(CancelSearch, CanCancelSearch))); }
        }

        private bool CanCancelSearch()
        {
            return LoadingResults;
        }

        /// <summary>
        /// The request already sent to the service keeps running. LoadingResults goes false at
        /// once, and the flag makes the pending callback discard its result when it arrives.
        /// </summary>
        private void CancelSearch()
        {
            ShouldCancelSearch = true;
            LoadingResults = false;
            UpdateDisplayCount();

            if (ComputerGroups != null)
            {
                HaveResults = ComputerGroups.Count > 0;
                // Example: 10000 of 25000 groups loaded makes resume available. If every group has
                // already loaded, resume stays off.
                ResumeSearchAvailable = (ComputerGroups.Count < TotalCount);
                // The page callback suspends notifications while pages arrive, so they are resumed
                // here to show the partial list.
                ComputerGroups.ResumeNotifications();
            }
            else
            {
                HaveResults = false;
                // With no collection at all, resume is offered whenever the service reported any
                // matches.
                ResumeSearchAvailable = (TotalCount > 0);
            }
        }

        public RelayCommand ResumeSearchCommand
        {
            get { return resumeSearchCommand ?? (resumeSearchCommand = new RelayCommand(ResumeSearchExecute, CanResumeSearch)); }
        }

        private bool CanResumeSearch()
        {
            // Resume needs both a cursor and an unfinished load.
            return (CurrentActiveSearch != null &&
                     ResumeSearchAvailable);
        }

        private void ResumeSearchExecute()
        {
            LoadingResults = true;
            // Reuses the cursor as it stands. A page dropped by a cancel was never counted,
            // because StartIndex advances only after a page is appended, so that page is requested
            // again. After a cancel during the count phase, the cursor starts at 1.
            GetComputerGroups(CurrentActiveSearch.SearchText, CurrentActiveSearch.StartIndex, CurrentActiveSearch.ItemCount);
            ResumeSearchAvailable = false;
        }
        #endregion

        #region Service Calls
        /// <summary>
        /// Clear and retrieve computer groups.
        /// </summary>
        public void ClearAndGetComputerGroups()
        {
            // Every new search resets the list, the total, the progress and resume before asking
            // for the count, so totals from an old search never mix with new results.
            ComputerGroups.SuspendNotifications();
            ComputerGroups.Clear();
            ComputerGroups.ResumeNotifications();
            TotalCount = 0;
            LoadingPercent = 0;
            ResumeSearchAvailable = false;
            LoadingResults = true;
            HaveResults = false;

            // Paging starts only from the count callback, because the stopping test needs
            // TotalCount.
            GetComputerGroupsCount();
        }

        /// <summary>
        /// A service call to fetch the total count of matching objects.
        /// </summary>
        public void GetComputerGroupsCount()
        {
            LoadingResults = true;

            // The service instance travels as the async state so the callback can call End on the
            // same instance that began the call.
            IAdministrationService service = unityContainer.Resolve<IAdministrationService>();
            service.BeginGetComputerGroupsCountByName(SearchText, GetComputerGroupsCountCompleted,
                                                                service);
        }

        /// <summary>
        /// Service Callback
        /// </summary>
        /// <param name="result"></param>
        public void GetComputerGroupsCountCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService adminService = (IAdministrationService)result.AsyncState;
                int totalcount = adminService.EndGetComputerGroupsCountByName(result);

                // The End call above ran on the callback thread. All property changes happen
                // inside this UI-thread delegate.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // TotalCount is stored even when the search is being cancelled, so the resume
                    // checks below can compare against it.
                    TotalCount = totalcount;

                    if (ShouldCancelSearch)
                    {
                        LoadingResults = false;
                        ShouldCancelSearch = false;
                        HaveResults = false;

                        // Are we about to re-search?  Don't update UI with partial results.
                        if (SearchPending)
                        {
                            SearchPending = false;
                            ClearAndGetComputerGroups();
                        }

                        // We are attempting to cancel while we are still retrieving the count.
                        // Set the active search to the default, so that the filters and any pages based off
                        // the new search are enabled.
                        else
                        {
                            // A cursor starting at index 1 is created here so that
                            // ResumeSearchCommand can later run the whole paged load.
                            CurrentActiveSearch = new CurrentSearch
                            {
                                SearchText = SearchText,
                                StartIndex = 1,
                                ItemCount = 10000
                            };

                            UpdateDisplayCount();

                            if (ComputerGroups != null)
                            {
                                ResumeSearchAvailable = (ComputerGroups.Count < TotalCount);
                            }
                            else
                            {
                                ResumeSearchAvailable = (TotalCount > 0);
                            }
                        }
                    }
                    else
                    {
                        UpdateDisplayCount();

                        // A total of zero skips paging entirely and ends the load with no results.
                        if (TotalCount > 0)
                        {
                            CurrentActiveSearch = new CurrentSearch
                            {
                                SearchText = SearchText,
                                StartIndex = 1,
                                ItemCount = 10000
                            };

                            GetComputerGroups(SearchText, CurrentActiveSearch.StartIndex, CurrentActiveSearch.ItemCount);
                        }
                        else
                        {
                            LoadingResults = false;
                            HaveResults = false;
                            UpdateDisplayCount();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // When the helper treats the exception as an authentication problem and returns
                // true, the callback stops without logging or sending the error message.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    LoadingResults = false;
                    HaveResults = false;
                    unityContainer.Resolve<ILogger>().Error("GetComputerGroupsError", ex);
                    // Subscribers to this token receive the exception itself.
                    Messenger.Default.Send(ex, "GetComputerGroupsError");
                });
            }
        }

        /// <summary>
        /// This method is called when the save command has completed from the Add/Edit Computer Group Screen. 
        /// </summary>
        /// <param name="ignore"></param>
        public void SaveComputerGroupCompleted(string ignore)
        {
            // A running load cannot be restarted from here. Setting both flags lets the in-flight
            // callback stop and call ClearAndGetComputerGroups itself.
            if (LoadingResults)
            {
                SearchPending = true;
                ShouldCancelSearch = true;
                return;
            }

            ClearAndGetComputerGroups();
        }

        /// <summary>
        /// Call the data service to retrieve matching computer groups based on search criteria.
        /// </summary>
        public void GetComputerGroups(string computerGroupsSearchText, int startIndex, int itemCount)
        {
            LoadingResults = true;

            // As with the count call, the service is resolved per call and handed to the callback
            // as state.
            IAdministrationService service = unityContainer.Resolve<IAdministrationService>();
            service.BeginGetComputerGroupsPagedByName(computerGroupsSearchText, startIndex, itemCount, GetComputerGroupsCompleted,
                                                                service);
        }


        /// <summary>
        /// Service Callback
        /// </summary>
        /// <param name="result"></param>
        public void GetComputerGroupsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService adminService = (IAdministrationService)result.AsyncState;
                ObservableCollection<ComputerGroupSummary> myComputerGroupSummaries =
                    adminService.EndGetComputerGroupsPagedByName(result);

                ObservableCollection<MyComputerGroupSummary> results = new ObservableCollection<MyComputerGroupSummary>();
                // Each service summary is wrapped into a MyComputerGroupSummary before the work
                // moves to the UI thread.
                foreach (ComputerGroupSummary myComputerGroup in myComputerGroupSummaries)
                {
                    results.Add(new MyComputerGroupSummary(myComputerGroup));
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // A cancelled load discards this page, and the cursor is not advanced.
                    if (ShouldCancelSearch)
                    {
                        LoadingResults = false;
                        ShouldCancelSearch = false;

                        // Are we about to re-search?  Don't update UI with partial results.
                        if (SearchPending)
                        {
                            SearchPending = false;
                            ClearAndGetComputerGroups();
                        }

                        else
                        {
                            if (ComputerGroups != null)
                            {
                                ResumeSearchAvailable = (ComputerGroups.Count < TotalCount);
                            }
                            else
                            {
                                ResumeSearchAvailable = (TotalCount > 0);
                            }
                        }
                    }
                    else
                    {
                        // Notifications are suspended on every page and resumed only when paging
                        // ends, or by a cancel or an error.
                        ComputerGroups.SuspendNotifications();
                        ComputerGroups.AddRange(results);
                        UpdateDisplayCount();



                        // Paging continues while loaded items fall short of the count. For
                        // example, with a total of 25000 and pages of 10000, requests start at 1,
                        // 10001 and 20001. An empty page ends paging even if the count is not
                        // reached.
                        if (ComputerGroups.Count < TotalCount && results.Count > 0)
                        {
                            CurrentActiveSearch.StartIndex = CurrentActiveSearch.StartIndex + CurrentActiveSearch.ItemCount;

                            GetComputerGroups(SearchText, CurrentActiveSearch.StartIndex, CurrentActiveSearch.ItemCount);
                        }
                        else
                        {
                            // Paging ends here, either because the total was reached or because an
                            // empty page came back.
                            LoadingResults = false;
                            if (ComputerGroups == null || ComputerGroups.Count == 0)
                            {
                                HaveResults = false;
                            }
                            else
                            {
                                HaveResults = true;
                            }

                            UpdateDisplayCount();
                            ComputerGroups.ResumeNotifications();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Unlike the count callback, a page failure sets HaveResults from the pages already
                // loaded, because earlier pages may already be shown.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    LoadingResults = false;
                    if (ComputerGroups != null)
                    {
                        HaveResults = ComputerGroups.Count > 0;
                        // After a failed page, resume is offered if some groups are still missing.
                        ResumeSearchAvailable = (ComputerGroups.Count < TotalCount);
                        ComputerGroups.ResumeNotifications();
                    }
                    unityContainer.Resolve<ILogger>().Error("GetComputerGroupsError", ex);
                    Messenger.Default.Send(ex, "GetComputerGroupsError");
                });
            }
        }

        public void DeleteSelectedComputerGroup()
        {
            // Only a single selected group is deleted. With zero or several selected, nothing
            // happens.
            if (SelectedGroups == null || SelectedGroups.Count != 1)
            {
                return;
            }

            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                {"Action", "Delete"},
            };
            SAM.Telemetry.Telemetry.TelemetryEvent(SAM.Telemetry.Telemetry.TelemetryTypes.GROUP_COMPUTER, properties);

            // The completion callback closes this dialog, both on success and on a failure that is
            // not an authentication problem.
            Globals.Instance.ShowProgressDialog(StringResources.DeletingComputerGroups);

            IAdministrationService adminService = unityContainer.Resolve<IAdministrationService>();
            // Sends the service-side summary that the selected row wraps.
            adminService.BeginDeleteComputerGroup(SelectedGroups[0].ServiceGroupSummary, DeleteSelectedComputerGroupsCompleted, adminService);
        }

        public void DeleteSelectedComputerGroupsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService service = (IAdministrationService)result.AsyncState;
                service.EndDeleteComputerGroup(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    if (OnComputerGroupDeletedCompleted != null)
                    {
                        OnComputerGroupDeletedCompleted(this, new System.EventArgs());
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
                    Globals.Instance.CloseProgressDialog();
                    unityContainer.Resolve<ILogger>().Error("DeleteComputerGroupsError", ex);
                    if (OnComputerGroupDeletedError != null)
                    {
                        OnComputerGroupDeletedError(this, new ExceptionEventArgs(ex));
                    }
                });
            }

        }

        public void GetAssociatedLicenses()
        {
            // The backing fields are cleared without raising a change. The completion callback
            // sets them through the properties, which do raise it. At least one group must be
            // selected, because index 0 is read.
            associatedLicenses = null;
            hasAssociatedLicenses = false;
            ComputerGroupSummary group = SelectedGroups[0].ServiceGroupSummary;

            IAdministrationService service = unityContainer.Resolve<IAdministrationService>();
            service.BeginGetLicensesAssociatedWithComputerGroup(group, GetAssociatedLicensesCompleted,
                                                                service);
        }

        public void GetAssociatedLicensesCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService adminService = (IAdministrationService)result.AsyncState;
                ObservableCollection<LicenseSummaryDetail> licenses =
                    adminService.EndGetLicensesAssociatedWithComputerGroup(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    AssociatedLicenses = licenses;
                    // The flag is derived from the collection that has just been assigned: a count
                    // of 1 or more gives true.
                    HasAssociatedLicenses = (AssociatedLicenses.Count > 0);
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
                    unityContainer.Resolve<ILogger>().Error("GetAssociatedLicensesForComputerGroupsError", ex);
                    Messenger.Default.Send(ex, "GetAssociatedLicensesForComputerGroupsError");
                });
            }
        }

        public void GetProductsWithAssociatedReclamationSettings()
        {
            associatedReclamations = null;
            hasAssociatedReclamations = false;
            ComputerGroupSummary group = SelectedGroups[0].ServiceGroupSummary;
            IAdministrationService service = unityContainer.Resolve<IAdministrationService>();
            // Passes only the group's SLM_ComputerGroup_Idn, whereas the license lookup passes the
            // whole summary.
            service.BeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup(group.SLM_ComputerGroup_Idn, GetProductsWithAssociatedReclamationSettingsCompleted,
                                                                service);
        }

        public void GetProductsWithAssociatedReclamationSettingsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService adminService = (IAdministrationService)result.AsyncState;
                ObservableCollection<AdministrationService.Product> products =
                    adminService.EndGetProductsWithReclamationSettingsAssociatedWithComputerGroup(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    AssociatedReclamations = products;
                    HasAssociatedReclamations = (AssociatedReclamations.Count > 0);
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
                    // Errors here are logged and sent under the same token as the license lookup,
                    // so listeners cannot tell the two lookups apart by token.
                    unityContainer.Resolve<ILogger>().Error("GetAssociatedLicensesForComputerGroupsError", ex);
                    Messenger.Default.Send(ex, "GetAssociatedLicensesForComputerGroupsError");
                });
            }
        }
        #endregion

        /// <summary>
        /// Raising these names makes bound views re-read ResultCount and LoadingCount. Their
        /// getters recompute loadingPercent and raise LoadingPercent.
        /// </summary>
        public void UpdateDisplayCount()
        {
            RaisePropertyChanged(ResultCountPropertyName);
            RaisePropertyChanged(LoadingCountPropertyName);
        }
    }
}
