/*
 * Adds a set of products to a manufacturer group through the administration service and reports
 * the outcome through a completed or an error event. AddMergedManufacturers shows a progress
 * dialog and starts the asynchronous call. Its callback then closes the dialog on the UI thread
 * and raises the matching event, logging failures first. ContainedManufacturers is a bindable list
 * that this class fills only with two sample entries when running inside a designer.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.Unity;
using System;
using System.Collections.ObjectModel;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Controls.Validation;
using SAM.Client.UI.ViewModel.Administration.Interfaces;

namespace SAM.Client.UI.ViewModel.Administration
{
    public class GroupManufacturersViewModel : ViewModelBase
    {
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// The <see cref="ContainedManufacturers" /> collection's name.
        /// </summary>
        public const string ContainedManufacturersPropertyName = "ContainedManufacturers";

        /// <summary>
        /// Stays null until first read, when the getter creates an empty collection on demand.
        /// </summary>
        private ObservableCollection<IManufacturerInfoViewModel> containedManufacturers = null;

        public event EventHandler OnAddMergedManufacturersCompleted;
        public event ExceptionEventHandler OnAddMergedManufacturersError;

        public GroupManufacturersViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
            // Sample entries exist only for the designer surface. At run time this class never
            // fills the collection itself.
            if (IsInDesignMode)
            {
                ContainedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>()
                {
                    new ManufacturerInfoViewModel() {
                        ManufacturerName = "Microsoft Corporation",
                        ManufacturerId = 2,
                        InstalledQuantity = 1,
                        IsMerged = true},
                    new ManufacturerInfoViewModel() {
                        ManufacturerName = "Microsoft Corp",
                        ManufacturerId = 3,
                        InstalledQuantity = 1,
                        IsMerged = true}
                 };
            }
        }

        public ObservableCollection<IManufacturerInfoViewModel> ContainedManufacturers
        {
            get
            {
                return this.containedManufacturers ?? (this.containedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>());
            }
            set
            {
                // Reference comparison. Replacing the collection raises a change notification,
                // while edits to the same collection are reported only by the collection itself.
                if (this.containedManufacturers == value)
                {
                    return;
                }
                this.containedManufacturers = value;
                this.RaisePropertyChanged(ContainedManufacturersPropertyName);
            }
        }

        public void AddMergedManufacturers(int manufacturerGroupId, ObservableCollection<int> productIdns)
        {
            // A null id list is rejected before any dialog is shown or service call is started. An
            // empty list is passed through to the service unchanged.
            if (productIdns == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            Globals.Instance.ShowProgressDialog(StringResources.AddingManufacturerGroupMembersStatus);
            IAdministrationService service = this.unityContainer.Resolve<IAdministrationService>();
            // The proxy is passed as the async state, so the callback ends the call on the same
            // instance that began it.
            service.BeginAddMergedManufacturers(manufacturerGroupId, productIdns, this.AddMergedManufacturersCompleted, service);
        }

        public void AddMergedManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                ((IAdministrationService)result.AsyncState).EndAddMergedManufacturers(result);

                // Closing the dialog and raising the event are marshalled to the UI thread,
                // because this callback runs on the service's completion thread.
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Globals.Instance.CloseProgressDialog();

                        if (this.OnAddMergedManufacturersCompleted != null)
                            this.OnAddMergedManufacturersCompleted(this, new EventArgs());
                    });
            }
            catch (Exception ex)
            {
                // If the authentication prompt handles the exception, the method returns here and
                // skips both logging and the error event.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        // The dialog is closed before logging and raising the error event, so
                        // handlers run with it already gone.
                        unityContainer.Resolve<ILogger>().Error("AddMergedManufacturersError", ex);

                        if (this.OnAddMergedManufacturersError != null)
                            this.OnAddMergedManufacturersError(this, new ExceptionEventArgs(ex));
                    });
            }
        }
    }
}
