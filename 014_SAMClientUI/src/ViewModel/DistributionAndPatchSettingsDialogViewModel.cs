using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using System;
using System.Collections.ObjectModel;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Represents the View Model for the dialog for the custom distribution and patch settings page.
    /// </summary>
    public class DistributionAndPatchSettingsDialogViewModel : SearchObjectDialogViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DistributionAndPatchSettingsDialogViewModel" /> class.
        /// </summary>
        public DistributionAndPatchSettingsDialogViewModel()
        {
            // This search shows just one data column, so the other two base columns are hidden.
            ColumnTwoVisible = false;
            ColumnThreeVisible = false;
        }

        /// <summary>
        /// Gets the distribution and patch settings.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public override void OnGetObjects(string filter)
        {
            GetDistributionAndPatchSettings(filter);
        }

        /// <summary>
        /// Gets a list of the distribution and patch settings.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public void GetDistributionAndPatchSettings(string filter)
        {
            this.SearchResultsMessage = StringResources.SearchingStatus;
            this.HaveResults = false;

            // Clearing the existing list in place, rather than replacing it, keeps the current
            // binding while the search runs. The list is replaced again when the results arrive.
            if (this.SearchResultObjects != null)
            {
                this.SearchResultObjects.Clear();
            }

            // Callout asynchronously to get the settings list
            IAdministrationService serviceService = this.UnityContainer.Resolve<IAdministrationService>();
            // The console user id is sent with the filter, and the client is passed as AsyncState
            // so the callback can finish the call on the same instance.
            serviceService.BeginGetDistAndPatchBehaviors(filter, Globals.Instance.ConsoleUserIdn, this.GetDistributionAndPatchSettingsCompleted, serviceService);
        }

        /// <summary>
        /// The WCF async callback for the BeginGetDistAndPatchBehaviors call.
        /// </summary>
        /// <param name="result">The result.</param>
        public void GetDistributionAndPatchSettingsCompleted(IAsyncResult result)
        {
            try
            {
                ObservableCollection<AgentBehavior> foundAgentBehaviors = ((IAdministrationService)result.AsyncState).EndGetDistAndPatchBehaviors(result);

                // AgentBehavior items are wrapped as ISearchObjectSummary so the shared search
                // base can show them.
                ObservableCollection<ISearchObjectSummary> searchObjectSummaries = new ObservableCollection<ISearchObjectSummary>(foundAgentBehaviors);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The selection is cleared before the list is replaced, so nothing stays
                    // selected from the previous results.
                    this.SelectedObject = null;
                    this.SearchResultObjects = searchObjectSummaries;
                    this.HaveResults = this.SearchResultObjects != null && this.SearchResultObjects.Count > 0;
                    // The message is set even when results are found, because it only shows when
                    // HaveResults is false.
                    this.SearchResultsMessage = StringResources.NoResultsFound;
                    this.RaisePropertyChanged(ResultCountPropertyName);

                    this.RaiseOnGetObjectsCompleted();
                });
            }
            catch (Exception e)
            {
                // An authentication failure returns before the list is reset, so the search
                // message stays on its searching status.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    this.SearchResultObjects = new ObservableCollection<ISearchObjectSummary>();
                    this.HaveResults = false;
                    this.SearchResultsMessage = StringResources.NoResultsFound;

                    // log the error
                    this.UnityContainer.Resolve<ILogger>().Error("GetDistributionAndPatchSettingsError", e);
                    this.RaiseOnGetObjectsError(e);
                });                
            }
        }
    }
}
