using System;
using System.Collections.ObjectModel;
using SAM.Client.UI.AdministrationService;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Logging;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// View model associated with the Uninstall Package Search dialog.
    /// </summary>
    public class UninstallPackageDialogViewModel : SearchObjectDialogViewModelBase
    {
        /// <summary>
        /// Initializes the list of packges.
        /// </summary>
        /// <param name="filter">The packages to be filtered for.</param>
        public override void OnGetObjects( string filter )
        {
            GetPackages( filter );
        }

        /// <summary>
        /// Initializes the list of packges.
        /// </summary>
        /// <param name="filter">The packages to be filtered for.</param>
        public void GetPackages( string filter )
        {
            // The status message, the flag and the list are reset before the call so that stale
            // results are never shown while searching.
            SearchResultsMessage = Resources.StringResources.SearchingStatus;
            HaveResults = false;
            if( SearchResultObjects != null )
            {
                // The existing collection is cleared in place, so bound views empty at once,
                // before the new collection is assigned.
                SearchResultObjects.Clear();
            }

            IAdministrationService config = UnityContainer.Resolve<IAdministrationService>( );

            config.BeginGetPackages( filter, Globals.Instance.ConsoleUserIdn, GetPackagesCompleted, config );
        }
        
        /// <summary>
        /// Callback method for getting packages.
        /// </summary>
        /// <param name="result">The result of the asynchronous operation.</param>
        public void GetPackagesCompleted( IAsyncResult result )
        {
            try
            {
                IAdministrationService config = (IAdministrationService)result.AsyncState;
                ObservableCollection<Package> packageList = config.EndGetPackages( result );
                // The packages are copied into a collection of the summary interface so that the
                // base dialog can list them.
                var searchObjectSummaries = new ObservableCollection<ISearchObjectSummary>(packageList);
                Globals.Instance.InvokeOnUiThread(delegate
                {
                    // The selection is cleared before the list is replaced so that it never points
                    // into the old results.
                    SelectedObject = null;
                    SearchResultObjects = searchObjectSummaries;
                    HaveResults = SearchResultObjects != null &&  SearchResultObjects.Count > 0;
                    // The "no results" text is always set. It is presumably shown only while
                    // HaveResults is false.
                    SearchResultsMessage = Resources.StringResources.NoResultsFound;
                    // This is raised explicitly because the list setter skips notification when
                    // the reference is unchanged.
                    RaisePropertyChanged( ResultCountPropertyName );
                    RaiseOnGetObjectsCompleted();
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
                    //Don't fill the list with empty packages.
                    SearchResultObjects = new ObservableCollection<ISearchObjectSummary>();
                    HaveResults = false;
                    SearchResultsMessage = Resources.StringResources.NoResultsFound;
                    UnityContainer.Resolve<ILogger>().Error( "GetPackagesError", e );
                    RaiseOnGetObjectsError(e);
                } );
            }
        }

    }
}
