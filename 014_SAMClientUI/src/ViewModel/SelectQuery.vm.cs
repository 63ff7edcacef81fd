using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Logging;
using SAM.Client.UI.ViewModel.Administration;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Loads query groups, their sub-groups and their queries from the administration service. Each
    /// Begin call finishes in a callback that hands UI state updates to the UI thread.
    /// </summary>
    public class SelectQueryViewModel : ViewModelBase, ISelectQueryViewModel
    {
        #region Public Events
        
        /// <summary>
        /// Event that fires when we've completed gathering our query groups.
        /// </summary>
        public event EventHandler<GetQueriesEventArgs> OnGetQueriesCompleted;
        #endregion

        #region Private Variables

        /// <summary>
        /// The instance of our unity container for dependency injection.
        /// </summary>
        private readonly IUnityContainer unityContainer;
        #endregion

        #region Properties

        #region RootQueryGroups Property

        /// <summary>
        /// Name of the RootQueryGroups property
        /// </summary>
        public const string RootQueryGroupsPropertyName = "RootQueryGroups";
        
        /// <summary>
        /// The list of all root-level query groups.
        /// </summary>
        private IList<CustomGroup> rootQueryGroups;

        #endregion

        #region CustomGroups Property

        /// <summary>
        /// Name of the CustomGroups property
        /// </summary>
        public const string CustomGroupsPropertyName = "CustomGroups";

        /// <summary>
        /// The list of all report groups.
        /// </summary>
        private IList<CustomGroup> customGroups;

        #endregion

        #region SelectedReportGroupSummary Property

        /// <summary>
        /// Name of the SelectedReportGroupSummary property
        /// </summary>
        public const string SelectedCustomGroupSummaryPropertyName = "SelectedCustomGroupSummary";

        /// <summary>
        /// The selected custom group summary.
        /// </summary>
        private CustomGroupSummary selectedCustomGroupSummary;
        #endregion

        #region QuerySelected Property

        /// <summary>
        /// Name of the QuerySelected property
        /// </summary>
        public const string QuerySelectedPropertyName = "QuerySelected";

        /// <summary>
        /// True if the item selected is a query, false otherwise.
        /// </summary>
        private bool querySelected;

        #endregion

        #region LoadingResults Property

        /// <summary>
        /// Name of the LoadingResults property
        /// </summary>
        public const string LoadingResultsPropertyName = "LoadingResults";

        /// <summary>
        /// True if we are currently loading the device report results, false otherwise.
        /// </summary>
        private bool loadingResults;
        #endregion
        #endregion
        #region Methods

        /// <summary>
        /// Instance-injection ctor for unit testing
        /// </summary>
        /// <param name="container"></param>
        public SelectQueryViewModel(IUnityContainer container)
        {
            // The container is injected rather than taken from a global so that unit tests can
            // supply fake services.
            unityContainer = container;

            if (!IsInDesignMode)
            {
                // The value is read and discarded outside design mode, so reading IsTest here
                // matters only for its side effect.
                _ = Globals.Instance.IsTest;
            }
        }
        #region Query Selection

        #region Property Changed Handlers

        /// <summary>
        /// The list of report custom groups for the view model.
        /// </summary>
        public IList<CustomGroup> RootQueryGroups
        {
            get
            {
                return rootQueryGroups;
            }
            set
            {
                if (rootQueryGroups == value)
                {
                    return;
                }

                rootQueryGroups = value;
                RaisePropertyChanged( RootQueryGroupsPropertyName );
            }
        }

        /// <summary>
        /// The list of report custom groups for the view model.
        /// </summary>
        public IList<CustomGroup> CustomGroups
        {
            get
            {
                return customGroups;
            }
            set
            {
                // Unlike the other setters this one has no equality check, so assigning the same
                // list still raises CustomGroups.
                customGroups = value;
                RaisePropertyChanged( CustomGroupsPropertyName );
            }
        }

        /// <summary>
        /// Gets or sets the selected report group device report summary.
        /// </summary>
        public CustomGroupSummary SelectedCustomGroupSummary
        {
            get
            {
                return selectedCustomGroupSummary;
            }
            set
            {
                if (selectedCustomGroupSummary == value)
                {
                    return;
                }

                selectedCustomGroupSummary = value;
                RaisePropertyChanged( SelectedCustomGroupSummaryPropertyName );

                // A summary counts as a query only when its Query member is set. Clearing the
                // selection always clears QuerySelected.
                if (selectedCustomGroupSummary != null)
                {
                    QuerySelected = ( selectedCustomGroupSummary.Query != null );
                }
                else
                {
                    QuerySelected = false;
                }
            }
        }

        /// <summary>
        /// True if the item selected is a query, false otherwise.
        /// </summary>
        public bool QuerySelected
        {
            get
            {
                return querySelected;
            }
            set
            {
                if (querySelected == value)
                {
                    return;
                }

                querySelected = value;
                RaisePropertyChanged(QuerySelectedPropertyName);
            }
        }
       
        /// <summary>
        /// Gets a bool indicating whether we are currently loading results.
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
                RaisePropertyChanged( LoadingResultsPropertyName );
            }
        }

        #endregion
        #region Asynchronous Methods

        /// <summary>
        /// Initialize the available search queries.
        /// </summary>
        public void GetRootQueryGroups()
        {
            // LoadingResults is set to true before the call and is reset in the callback, on both
            // success and failure. The reset is skipped when the authentication prompt handles the
            // error.
            LoadingResults = true;

            IAdministrationService config = unityContainer.Resolve<IAdministrationService>( );
            // The service instance is passed as the async state so that the callback ends the call
            // on the same proxy that began it.
            config.BeginGetRootCustomGroups(CustomGroupType.Query, Globals.Instance.ConsoleUserIdn, GetRootQueryGroupsCompleted, config);
        }

        /// <summary>
        /// Callback method for getting query groups.
        /// </summary>
        /// <param name="result">The result of the asynchronous operation.</param>
        public void GetRootQueryGroupsCompleted( IAsyncResult result )
        {
            try
            {
                IAdministrationService config = (IAdministrationService)result.AsyncState;
                // The End call runs on the callback thread and rethrows any service fault, so the
                // catch below handles errors.
                var queryGroups = config.EndGetRootCustomGroups(result);

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    LoadingResults = false;
                    // The groups are sorted by name before being assigned for display.
                    RootQueryGroups = queryGroups.OrderBy(qg=>qg.Name).ToList();
                });
            }
            catch ( Exception e )
            {
                // When the failure is an authentication problem the prompt is shown and nothing
                // else happens, so LoadingResults stays true in that case.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    LoadingResults = false;
                    unityContainer.Resolve<ILogger>().Error("GetDeviceCustomGroupsError", e);
                } );
            }
        }
        
        /// <summary>
        /// Gets the sub custom groups of the given group.
        /// </summary>
        public void GetSubCustomGroups( int parentGroupId )
        {

            IAdministrationService config = unityContainer.Resolve<IAdministrationService>( );
            config.BeginGetSubCustomGroups( parentGroupId, GetSubCustomGroupsCompleted, config );
        }
        
        /// <summary>
        /// Callback method for getting sub custom groups.
        /// </summary>
        /// <param name="result">The result of the asynchronous operation.</param>
        public void GetSubCustomGroupsCompleted( IAsyncResult result )
        {
            try
            {
                IAdministrationService config = (IAdministrationService)result.AsyncState;
                var customGroupsList = config.EndGetSubCustomGroups( result );

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    CustomGroups = customGroupsList;
                } );
            }
            catch ( Exception e )
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    unityContainer.Resolve<ILogger>().Error( "GetCustomGroupsError", e );
                    // No sub-groups, so the dialog goes on to the next folder waiting for its own.
                    CustomGroups = new List<CustomGroup>();
                } );
            }
        }
        
        /// <summary>
        /// Gets the queries of the given group.
        /// </summary>
        public void GetQueries( int parentGroupId, object viewNode )
        {
            IAdministrationService config = unityContainer.Resolve<IAdministrationService>( );
            // The view node, not the service, is the async state here, so the callback has to
            // resolve the service again to end the call.
            config.BeginGetQueries( parentGroupId, Globals.Instance.ConsoleUserIdn, GetQueriesCompleted, viewNode );
        }
        
        /// <summary>
        /// Callback method for getting queries.
        /// </summary>
        /// <param name="result">The result of the asynchronous operation.</param>
        public void GetQueriesCompleted( IAsyncResult result )
        {
            try
            {
                // This resolves a new instance from the container. It ends the call correctly only
                // if the container returns the same proxy that began it.
                IAdministrationService config = unityContainer.Resolve<IAdministrationService>( );
                var queries = config.EndGetQueries( result );
                // The caller's view node is passed back unchanged so that the subscriber knows
                // which tree node the queries belong to.
                object viewNode = result.AsyncState;

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    // Update the UI with the new values.
                    if (OnGetQueriesCompleted != null)
                    {
                        // When nobody subscribes the results are discarded without being sorted.
                        IList<AdministrationService.Query> queryList = queries.OrderBy(q=>q.Name).ToList();
                        OnGetQueriesCompleted(this, new GetQueriesEventArgs {Queries = queryList, ViewNode = viewNode});
                    }
                } );
            }
            catch ( Exception e )
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(delegate
                {
                    unityContainer.Resolve<ILogger>().Error("GetQueriesError", e);
                });
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Clears all members of the class.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            // The fields are cleared directly so that cleanup raises no property-change
            // notifications.
            rootQueryGroups = null;
            customGroups = null;
        }
        #endregion
    }
}
