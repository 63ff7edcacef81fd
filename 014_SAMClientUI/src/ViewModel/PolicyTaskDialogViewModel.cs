/*
 * Searches policy tasks for a dialog through an asynchronous administration service call and
 * publishes the results on the UI thread. GetPolicyTasks resets the result state and starts the
 * request; GetPolicyTasksCompleted ends it, swaps in a new result collection and raises the base
 * class's completed or error notification.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using Microsoft.Practices.Unity;
namespace SAM.Client.UI.ViewModel
{
	public class PolicyTaskDialogViewModel : SearchObjectDialogViewModelBase
	{
		public PolicyTaskDialogViewModel()
		{
			ColumnOneName = StringResources.NameColumnHeader;
			ColumnTwoName = StringResources.DistributionPackageColumnName;
			ColumnThreeName = StringResources.DeliveryMethodColumnName;
			ColumnFourName = StringResources.OwnerColumnHeader;
		}

		/// <summary>
		/// The base class's search entry point; it simply routes to the policy task query.
		/// </summary>
		public override void OnGetObjects(string filter)
		{
			GetPolicyTasks(filter);
		}

		public void GetPolicyTasks(string filter)
		{
			SearchResultsMessage = StringResources.SearchingStatus;
			HaveResults = false;
			// Clears any current results so the previous search's rows do not show while the new
			// request runs.
			if(SearchResultObjects != null)
			{
				SearchResultObjects.Clear();
			}
			var administrationService = UnityContainer.Resolve<IAdministrationService>();
			// The service instance is passed as async state so the callback can end the call on
			// the same proxy.
			administrationService.BeginGetPolicyTasks(filter, Globals.Instance.ConsoleUserIdn, GetPolicyTasksCompleted, administrationService);
		}

		public void GetPolicyTasksCompleted(IAsyncResult result)
		{
			try
			{
				// EndGetPolicyTasks rethrows any service failure, which lands in the catch block
				// below.
				var servicePolicyTasks = ((IAdministrationService)result.AsyncState).EndGetPolicyTasks(result);
				// The list is built on the callback thread; only the property assignments are
				// marshalled to the UI thread.
				var convertedList = new ObservableCollection<ISearchObjectSummary>((from s in servicePolicyTasks select s));
				Globals.Instance.InvokeOnUiThread(() => 
				{
					SelectedObject = null;
					SearchResultObjects = new ObservableCollection<ISearchObjectSummary>(convertedList);
					HaveResults = SearchResultObjects != null && SearchResultObjects.Count > 0;
					SearchResultsMessage = StringResources.NoResultsFound;
					RaisePropertyChanged(ResultCountPropertyName);
					RaiseOnGetObjectsCompleted();
				});
			}
			catch (Exception exception)
			{
				// When an authentication prompt handles the exception, the method returns without
				// resetting results or raising the error event.
				if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception)) { return; }
				// On other failures the results are replaced with an empty collection, the error
				// is logged, and listeners are told through the error event.
				Globals.Instance.InvokeOnUiThread(() => 
				{
					SearchResultObjects = new ObservableCollection<ISearchObjectSummary>();
					HaveResults = false;
					SearchResultsMessage = StringResources.NoResultsFound;
					UnityContainer.Resolve<ILogger>().Error("GetPolicyTasksError", exception);
					RaiseOnGetObjectsError(exception);
				});
			}
		}
	}
}
