using GalaSoft.MvvmLight;
using Microsoft.Practices.Unity;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Attributes;
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Base class used for the search query dialog's view models.
    /// </summary>
    public abstract class SearchObjectDialogViewModelBase : ViewModelBase, ISearchObjectViewModel
    {
        #region Private Properties

        /// <summary>
        /// Container for the dependency injection of our view models
        /// </summary>
        private IUnityContainer unityContainer;
        #endregion
        #region SelectedObject Property

        /// <summary>
        /// The property name for the selected object property
        /// </summary>
        public const string SelectedObjectPropertyName = "SelectedObject";

        /// <summary>
        /// The selected query
        /// </summary>
        private ISearchObjectSummary selectedObject;

        #endregion

        #region SearchResultObjects Property

        /// <summary>
        /// Name of the SearchResultObjects property
        /// </summary>
        public const string SearchResultObjectsPropertyName = "SearchResultObjects";

        /// <summary>
        /// The list of search result reports
        /// </summary>
        private ObservableCollection<ISearchObjectSummary> searchResultObjects;

        #endregion

        #region HaveResults Property

        /// <summary>
        /// Name of the HaveResults property
        /// </summary>
        public const string HaveResultsPropertyName = "HaveResults";

        /// <summary>
        /// True if we have a full list of search result objects, false otherwise.
        /// </summary>
        private bool haveResults = false;

        #endregion

        #region SearchResultsMessage Property

        /// <summary>
        /// Name of the SearchResultsMessage property
        /// </summary>
        public const string SearchResultsMessagePropertyName = "SearchResultsMessage";

        /// <summary>
        /// The message to display to the user when an error has occurred
        /// </summary>
        private string searchResultsMessage;
        #endregion

        #region ResultCount Property

        /// <summary>
        /// Name of the ResultCount property
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";

        #endregion

        #region Events

        /// <summary>
        /// Raised when the search objects have been retrieved.
        /// </summary>
        public event EventHandler OnGetObjectsCompleted;

        /// <summary>
        /// Raised when retrieving the search objects failed.
        /// </summary>
        public event ExceptionEventHandler OnGetObjectsError;

        #endregion

        #region Prperties

        /// <summary>
        /// Constructor
        /// </summary>
        protected SearchObjectDialogViewModelBase()
        {
            // The four headers and visibility flags are plain auto-properties that raise no change
            // notification, so a derived class must set them before the view binds to them.
            ColumnOneName = StringResources.NameColumnHeader;
            ColumnTwoName = StringResources.DescriptionColumnHeader;
            ColumnThreeName = StringResources.TypeColumnHeader;
            ColumnFourName = StringResources.OwnerColumnHeader;
            ColumnOneVisible = true;
            ColumnTwoVisible = true;
            ColumnThreeVisible = true;
            ColumnFourVisible = true;
        }

        /// <summary>
        /// Container for the dependency injection of our view models
        /// </summary>
        public IUnityContainer UnityContainer
        {
            get
            {
                // The container is taken from ViewModelLocator on first read only, so a container
                // assigned through the setter beforehand, for example in a test, takes precedence.
                return unityContainer ?? (unityContainer = ViewModelLocator.Container);
            }
            set
            {
                unityContainer = value;
            }
        }

        /// <summary>
        /// The selected object
        /// </summary>
        public ISearchObjectSummary SelectedObject
        {
            get
            {
                return selectedObject;
            }

            set
            {
                // Reassigning the same selection returns early and raises no notifications.
                if (selectedObject == value)
                {
                    return;
                }
                
                selectedObject = value;
                RaisePropertyChanged( SelectedObjectPropertyName );
                // ResultCount is computed from SelectedObject, so it has to be re-raised whenever
                // the selection changes or a bound count label would show a stale value.
                RaisePropertyChanged( ResultCountPropertyName );
            }
        }
        
        /// <summary>
        /// The list of search result objects
        /// </summary>
        public ObservableCollection<ISearchObjectSummary> SearchResultObjects
        {
            get
            {
                return searchResultObjects;
            }

            set
            {
                // This compares references, so a different collection with the same items still
                // counts as a change and is raised.
                if (searchResultObjects == value)
                {
                    return;
                }

                searchResultObjects = value;
                RaisePropertyChanged( SearchResultObjectsPropertyName );
            }
        }
        
        /// <summary>
        /// True if we have a full list of objects, false otherwise.
        /// </summary>
        public bool HaveResults
        {
            get
            {
                return haveResults;
            }
            set
            {
                if( haveResults == value )
                {
                    return;
                }

                haveResults = value;
                RaisePropertyChanged( HaveResultsPropertyName );
                // ResultCount is raised again here because a bound count should refresh when
                // results arrive or are cleared.
                RaisePropertyChanged( ResultCountPropertyName );
            }
        }
        
        /// <summary>
        /// The message to display to the user when no results have been found.
        /// </summary>
        public string SearchResultsMessage
        {
            get
            {
                return searchResultsMessage;
            }
            set
            {
                if( searchResultsMessage == value )
                {
                    return;
                }
          
                searchResultsMessage = value;
                RaisePropertyChanged( SearchResultsMessagePropertyName );
            }
        }

        /// <summary>
        /// Number of query results
        /// </summary>
        public string ResultCount
        {
            get
            {
                // A null result list counts as zero results, and the selection counts as one or
                // zero. GetResultCount is an extension method that builds the display text from
                // these two numbers.
                return this.GetResultCount( ( SearchResultObjects == null ? 0 : SearchResultObjects.Count ), ( SelectedObject != null ? 1 : 0 ) );
            }
        }

        /// <summary>
        /// The name of the fist column header
        /// </summary>
        public string ColumnOneName { get; set; }

        /// <summary>
        /// The name of the second column header
        /// </summary>
        public string ColumnTwoName { get; set; }

        /// <summary>
        /// The name of the third column header
        /// </summary>
        public string ColumnThreeName { get; set; }

        /// <summary>
        /// The name of the fourth column header
        /// </summary>
        public string ColumnFourName { get; set; }

        /// <summary>
        /// The visibility of the first column
        /// </summary>
        public bool ColumnOneVisible { get; set; }
        
        /// <summary>
        /// The visibility of the second column
        /// </summary>
        public bool ColumnTwoVisible { get; set; }

        /// <summary>
        /// The visibility of the third column
        /// </summary>
        public bool ColumnThreeVisible { get; set; }

        /// <summary>
        /// The visibility of the forth column
        /// </summary>
        public bool ColumnFourVisible { get; set; }

        /// <summary>
        /// True when running inside a designer.
        /// </summary>
        bool ISearchObjectViewModel.IsInDesignMode
        {
            get
            {
                // The interface member forwards to the ViewModelBase design-mode check, so callers
                // that only hold ISearchObjectViewModel can skip service calls inside a designer.
                return base.IsInDesignMode;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Retrieves the objects matching the filter.
        /// </summary>
        /// <param name="filter">The objects to be filtered for.</param>
        public abstract void OnGetObjects( string filter );

        /// <summary>
        /// Starts retrieving the objects matching the filter.
        /// </summary>
        /// <param name="filter">The objects to be filtered for.</param>
        public void GetObjects( string filter )
        {
            // This is the public entry point. Each derived dialog supplies its own retrieval in
            // OnGetObjects.
            OnGetObjects( filter );
        }

        /// <summary>
        /// Raises the OnGetObjectsCompleted event.
        /// </summary>
        public void RaiseOnGetObjectsCompleted()
        {
            // With no subscribers nothing is raised. The handler field is read twice, so an
            // unsubscribe on another thread between the check and the call could leave it null.
            if (OnGetObjectsCompleted != null)
            {
                OnGetObjectsCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the OnGetObjectsError event.
        /// </summary>
        /// <param name="e">The exception that occurred.</param>
        public void RaiseOnGetObjectsError( Exception e )
        {
            if (OnGetObjectsError != null)
            {
                // The exception is wrapped in ExceptionEventArgs so that subscribers can show or
                // log the failure.
                OnGetObjectsError(this, new ExceptionEventArgs(e));
            }
        }
        #endregion
    }
}
