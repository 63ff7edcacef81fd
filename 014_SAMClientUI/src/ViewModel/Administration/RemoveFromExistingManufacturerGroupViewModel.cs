/*
 * Starts the removal with a progress dialog shown, on a fresh service proxy that travels as the
 * async state to the completion callback. The completion callback ends the call and, on the UI
 * thread, closes the dialog and raises either the completed or the error event. Before that, an
 * exception is first offered to the authentication check.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration.Interfaces;

namespace SAM.Client.UI.ViewModel.Administration
{
    /// <summary>
    /// Takes manufacturers out of a manufacturer group (Admin.DeleteMergedManufacturers) and tells
    /// the outcome through its events, raised on the UI thread.
    /// </summary>
    public class RemoveFromExistingManufacturerGroupViewModel : ViewModelBase, IRemoveFromExistingManufacturerGroupViewModel
    {
        /// <summary>
        /// Used to resolve a new service proxy for each call, and the logger only when a call
        /// fails.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        public event EventHandler OnDeleteMergedManufacturersCompleted;
        public event ExceptionEventHandler OnDeleteMergedManufacturersError;

        public RemoveFromExistingManufacturerGroupViewModel(IUnityContainer container)
        {
            unityContainer = container;
        }

        public void DeleteMergedManufacturers(int manufacturerGroupId, ObservableCollection<int> manufacturerIdns)
        {
            // Only a null list is rejected; an empty list and any group id go on to the service.
            if (manufacturerIdns == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.RemovingManufacturerGroupMembersStatus);

            var proxy = unityContainer.Resolve<IAdministrationService>();
            // Passing the proxy as the async state lets the callback end the call on the same
            // proxy that began it.
            proxy.BeginDeleteMergedManufacturers(manufacturerGroupId, manufacturerIdns, DeleteMergedManufacturersCompleted, proxy);
        }

        public void DeleteMergedManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                // A failure of the service call surfaces from this End call and goes to the catch
                // below.
                proxy.EndDeleteMergedManufacturers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    if (OnDeleteMergedManufacturersCompleted != null)
                        OnDeleteMergedManufacturersCompleted(this, EventArgs.Empty);
                });
            }
            catch (Exception ex)
            {
                // When the authentication check takes the exception, this returns without closing
                // the dialog, logging or raising the error event.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    // Logged before the error event is raised.
                    unityContainer.Resolve<ILogger>().Error("DeleteMergedManufacturersError", ex);
                    if (OnDeleteMergedManufacturersError != null)
                        OnDeleteMergedManufacturersError(this, new ExceptionEventArgs(ex));
                });
            }
        }
    }
}
