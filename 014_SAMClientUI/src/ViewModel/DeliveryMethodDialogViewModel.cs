using System;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;


namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Nested ViewModel for the SelectDeliveryMethodDialog view.
    /// </summary>
    public class DeliveryMethodDialogViewModel : SearchObjectDialogViewModelBase
    {
        /// <summary>
        /// When implemented by the class, this is called when the view requests the object to perform the search.
        /// </summary>
        /// <param name="filter">Optional filter for search.</param>
        public override void OnGetObjects(string filter)
        {
            GetDeliveryMethods(filter);
        }

        /// <summary>
        /// Gets the delivery methods.
        /// </summary>
        /// <param name="filter">Optional filter for search.</param>
        public void GetDeliveryMethods(string filter)
        {
            // The old results are cleared and the searching text is shown while the request is in
            // flight.
            SearchResultsMessage = StringResources.SearchingStatus;
            HaveResults = false;
            if (SearchResultObjects != null)
            {
                SearchResultObjects.Clear();
            }

            var administrationService = UnityContainer.Resolve<IAdministrationService>();
            // Results are asked for on behalf of the current console user.
            administrationService.BeginGetDeliveryMethods(filter, Globals.Instance.ConsoleUserIdn, GetDeliveryMethodsCompleted, administrationService);
        }

        /// <summary>
        /// Callback function to handle the server response to receiving the delivery methods.
        /// </summary>
        /// <param name="result">Result from the asynchronous return.</param>
        public void GetDeliveryMethodsCompleted(IAsyncResult result)
        {
            try
            {
                ObservableCollection<DeliveryMethod> deliveryMethods = ((IAdministrationService)result.AsyncState).EndGetDeliveryMethods(result);
                // The delivery methods are wrapped as search summaries off the UI thread, and only
                // the assignment is moved onto it.
                var summaries = new ObservableCollection<ISearchObjectSummary>(deliveryMethods);

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // The selection is cleared first so that it cannot point at an item from
                        // the earlier results.
                        SelectedObject = null;
                        SearchResultObjects = summaries;
                        HaveResults = (SearchResultObjects != null && SearchResultObjects.Count > 0);
                        // The no-results text is always set, and the view is expected to show it
                        // only when HaveResults is false.
                        SearchResultsMessage = Resources.StringResources.NoResultsFound;
                        RaisePropertyChanged(ResultCountPropertyName);
                        RaiseOnGetObjectsCompleted();
                    });
            }
            catch (Exception e)
            {
                // An authentication failure returns early and leaves the searching message shown.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        SearchResultObjects = new ObservableCollection<ISearchObjectSummary>();
                        HaveResults = false;
                        SearchResultsMessage = StringResources.NoResultsFound;

                        UnityContainer.Resolve<ILogger>().Error("GetDeliveryMethodsError", e);
                        RaiseOnGetObjectsError(e);
                    });
            }
        }
    }
}
