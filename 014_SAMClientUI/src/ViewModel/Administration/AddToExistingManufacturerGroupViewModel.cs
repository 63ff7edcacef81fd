/*
 * Loads the merged manufacturer groups from the administration service and adds products to a
 * chosen group. GetManufacturers clears the list, marks it loading and begins the call. Its
 * callback keeps only merged entries, sorts them by name, and publishes them with a loaded or
 * no-data state on the UI thread. AddMergedManufacturers sends a group id and product ids under a
 * progress dialog, and its callback reports success or failure through events. Outside the
 * designer the constructor starts no load, so GetManufacturers must be called first.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using ViewModelLocator = SAM.Client.UI.ViewModel.ViewModelLocator;

namespace SAM.Client.UI.ViewModel.Administration
{
    public class AddToExistingManufacturerGroupViewModel : ViewModelBase, IAddToExistingManufacturerGroupViewModel
    {
        #region Fields

        private readonly IUnityContainer unityContainer;

        public const string ContainedManufacturersPropertyName = "ContainedManufacturers";
        /// <summary>
        /// In this class, only the designer branch of the constructor assigns this field.
        /// </summary>
        private ObservableCollection<IManufacturerInfoViewModel> containedManufacturers;

        public const string ManufacturerGroupsPropertyName = "ManufacturerGroups";
        private ObservableCollection<IManufacturerInfoViewModel> manufacturerGroups;

        public const string ManufacturersLoadingStatePropertyName = "ManufacturersLoadingState";
        /// <summary>
        /// It starts as Loading, so a view bound before GetManufacturers is called already shows
        /// the loading state.
        /// </summary>
        private Enumerations.DataViewState manufacturersLoadingState = Enumerations.DataViewState.Loading;

        #endregion

        #region Contructors/Finalizer

        /// <summary>
        /// Outside the designer the constructor only stores the container, and ManufacturerGroups
        /// stays null until a load completes.
        /// </summary>
        public AddToExistingManufacturerGroupViewModel(IUnityContainer container)
        {
            this.unityContainer = container;

            if (IsInDesignMode)
            {
                this.ContainedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>
                {
                    new ManufacturerInfoViewModel
                    {
                        ManufacturerName = "Microsoft Corporation",
                        ManufacturerId = 2,
                        InstalledQuantity = 1,
                        IsMerged = true
                    },
                    new ManufacturerInfoViewModel
                    {
                        ManufacturerName = "Microsoft Corp",
                        ManufacturerId = 3,
                        InstalledQuantity = 1,
                        IsMerged = true
                    }
                };

                this.ManufacturerGroups = new ObservableCollection<IManufacturerInfoViewModel>
                {
                    new ManufacturerInfoViewModel
                    {
                        ManufacturerName = "Microsoft Corporation",
                        ManufacturerId = 2,
                        InstalledQuantity = 1,
                        IsMerged = true
                    },
                    new ManufacturerInfoViewModel
                    {
                        ManufacturerName = "Microsoft Corp",
                        ManufacturerId = 3,
                        InstalledQuantity = 1,
                        IsMerged = true
                    },
                    new ManufacturerInfoViewModel
                    {
                        ManufacturerName = "ACME Corp",
                        ManufacturerId = 4,
                        InstalledQuantity = 1,
                        IsMerged = true
                    }
                };
            }
        }

        #endregion

        #region Events

        public event EventHandler OnAddMergedManufacturersCompleted;
        /// <summary>
        /// Both error events are raised on the UI thread, after the failure has been logged.
        /// </summary>
        public event ExceptionEventHandler OnAddMergedManufacturersError;
        public event ExceptionEventHandler OnGetManufacturersError;

        #endregion

        #region Interface Properties

        /// <summary>
        /// The getter creates an empty collection on first read, and again after the setter stores
        /// null, so readers never get null. That lazy creation raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<IManufacturerInfoViewModel> ContainedManufacturers
        {
            get
            {
                return this.containedManufacturers
                    ?? (this.containedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>());
            }

            set
            {
                if (this.containedManufacturers == value)
                {
                    return;
                }

                this.containedManufacturers = value;
                RaisePropertyChanged(ContainedManufacturersPropertyName);
            }
        }

        /// <summary>
        /// Unlike ContainedManufacturers, this can be null. GetManufacturers sets it to null before
        /// loading, and it stays null if the load fails.
        /// </summary>
        public ObservableCollection<IManufacturerInfoViewModel> ManufacturerGroups
        {
            get { return this.manufacturerGroups; }

            set
            {
                if (this.manufacturerGroups == value)
                {
                    return;
                }

                this.manufacturerGroups = value;
                RaisePropertyChanged(ManufacturerGroupsPropertyName);
            }
        }

        public Enumerations.DataViewState ManufacturersLoadingState
        {
            get { return this.manufacturersLoadingState; }

            set
            {
                if (this.manufacturersLoadingState == value)
                {
                    return;
                }

                this.manufacturersLoadingState = value;
                RaisePropertyChanged(ManufacturersLoadingStatePropertyName);
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Clearing the list and setting Loading before the Begin call lets the view show the
        /// loading state for the whole request.
        /// </summary>
        public void GetManufacturers()
        {
            this.ManufacturerGroups = null;
            this.ManufacturersLoadingState = Enumerations.DataViewState.Loading;

            var service = this.unityContainer.Resolve<IAdministrationService>();
            service.BeginGetManufacturers(string.Empty, this.GetManufacturersCompleted, service);
        }

        public void GetManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                var manufacturerResults = service.EndGetManufacturers(result);

                // The query is deferred. Mapping, filtering and sorting run when the
                // ObservableCollection constructor enumerates it inside the UI-thread lambda, not
                // on this callback thread.
                var mergedManufacturers = from m in manufacturerResults.Select(y => y.ToManufacturerInfoViewModel())
                                          where m.IsMerged == true
                                          orderby m.ManufacturerName
                                          select m;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    this.ManufacturerGroups = new ObservableCollection<IManufacturerInfoViewModel>(mergedManufacturers);
                    // The state is based on the count of all returned manufacturers, taken before
                    // the merged filter. For example, 5 results with none merged give Loaded with
                    // an empty list, while 0 results give LoadedNoData.
                    this.ManufacturersLoadingState = manufacturerResults.Count > 0
                        ? Enumerations.DataViewState.Loaded : Enumerations.DataViewState.LoadedNoData;
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // On failure the state becomes LoadedNoData, while ManufacturerGroups stays
                    // null from GetManufacturers.
                    this.ManufacturersLoadingState = Enumerations.DataViewState.LoadedNoData;

                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetMergedManufacturersErrorEvent", exception);

                    if (this.OnGetManufacturersError != null)
                    {
                        this.OnGetManufacturersError(this, new ExceptionEventArgs(exception));
                    }
                });
            }
        }

        /// <summary>
        /// Only a null id collection is rejected, thrown synchronously before the progress dialog
        /// opens. An empty collection and any group id pass straight through to the service.
        /// </summary>
        public void AddMergedManufacturers(int manufacturerGroupId, 
            ObservableCollection<int> productIdns)
        {
            if (productIdns == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.AddingManufacturerGroupMembersStatus);

            var service = this.unityContainer.Resolve<IAdministrationService>();
            service.BeginAddMergedManufacturers(manufacturerGroupId, productIdns,
                this.AddMergedManufacturersCompleted, service);
        }

        public void AddMergedManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                service.EndAddMergedManufacturers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The dialog opened by AddMergedManufacturers is closed here and in the error
                    // path, in each case before any event is raised.
                    Globals.Instance.CloseProgressDialog();

                    if (OnAddMergedManufacturersCompleted != null)
                    {
                        OnAddMergedManufacturersCompleted(this, 
                            new EventArgs());
                    }
                });
            }
            catch (Exception exception)
            {
                // When the helper returns true, the method stops here, so neither the dialog close
                // nor the error event in this callback runs.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("AddMergedManufacturersError", exception);

                    if (this.OnAddMergedManufacturersError != null)
                    {
                        this.OnAddMergedManufacturersError(this, new ExceptionEventArgs(exception));
                    }
                });
            }
        }

        #endregion
    }
}
