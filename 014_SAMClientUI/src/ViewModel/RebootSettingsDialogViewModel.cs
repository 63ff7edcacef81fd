/*
 * Searches reboot behaviors through the administration service and publishes them as search
 * results in a dialog that shows only its first column. GetRebootSettings clears the earlier state
 * and starts an asynchronous Begin call. GetRebootSettingsCompleted ends that call, then updates
 * results and raises completion on the UI thread. On failure it first offers authentication; if
 * that does not handle the exception, it clears results, logs the error and raises the error event
 * on the UI thread.
 */
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using System;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.ViewModel
{
    public class RebootSettingsDialogViewModel : SearchObjectDialogViewModelBase
    {
        public RebootSettingsDialogViewModel()
        {
            // Reboot behaviors need only one column, so the other two are hidden from the start.
            ColumnTwoVisible = false;
            ColumnThreeVisible = false;
        }

        #region Overrides

        public override void OnGetObjects(string filter)
        {
            GetRebootSettings(filter);
        }

        #endregion

        public void GetRebootSettings(string filter)
        {
            // The status message, flag and old results are reset before the request, so the dialog
            // shows a search in progress and no stale rows.
            SearchResultsMessage = StringResources.SearchingStatus;
            HaveResults = false;
            if (SearchResultObjects != null)
                SearchResultObjects.Clear();

            var adminService = UnityContainer.Resolve<IAdministrationService>();
            // The service instance travels as the async state so the callback can call the
            // matching End method on the same object.
            adminService.BeginGetRebootBehaviors(filter, Globals.Instance.ConsoleUserIdn, 
                GetRebootSettingsCompleted, adminService);
        }

        public void GetRebootSettingsCompleted(IAsyncResult result)
        {
            try
            {
                var adminService = (IAdministrationService) result.AsyncState;
                var resultObjects = adminService.EndGetRebootBehaviors(result);
                // The collection is built before switching threads; only property assignments run
                // in the UI-thread delegate.
                var searchObjectSummaries = new ObservableCollection<ISearchObjectSummary>(resultObjects);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    SelectedObject = null;
                    SearchResultObjects = searchObjectSummaries;
                    // For example, zero returned behaviors leaves HaveResults false; one or more
                    // sets it true.
                    HaveResults = (SearchResultObjects != null) && (SearchResultObjects.Count > 0);
                    SearchResultsMessage = StringResources.NoResultsFound;
                    RaisePropertyChanged(ResultCountPropertyName);
                    RaiseOnGetObjectsCompleted();
                });
            }
            catch (Exception e)
            {
                // When an authentication prompt handles the exception, nothing else is updated or
                // raised.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Results become an empty collection rather than null, so bound lists and
                    // counts still have a source.
                    SearchResultObjects = new ObservableCollection<ISearchObjectSummary>();
                    HaveResults = false;
                    SearchResultsMessage = StringResources.NoResultsFound;
                    var logger = UnityContainer.Resolve<ILogger>();
                    logger.Error("GetRebootSettingsError", e);
                    RaiseOnGetObjectsError(e);
                });
            }
        }
    }
}
