/*
 * Drives an administration screen for one manufacturer group: its bound properties hold the
 * selected group, the manufacturers merged into it, its name rules and the manufacturers those
 * rules match, and its public methods start service calls that fill or change them. Each operation
 * resolves an IAdministrationService from the Unity container and calls a Begin method with the
 * proxy as async state. A matching Completed callback calls End, then applies results and closes
 * progress dialogs inside a delegate passed to Globals.Instance.InvokeOnUiThread. Outcomes leave
 * the class as MVVM Light messages keyed by string tokens, and errors are logged first.
 * SetupManufacturerGroup loads members and rules for the already-selected group, and the rules
 * callback then starts loading matches. Saving a group and adding matches are chains of two
 * service calls, each step started from the previous step's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace SAM.Client.UI.ViewModel.Administration
{
    /// <summary>
    /// Every property setter below returns early when the value is unchanged, so PropertyChanged
    /// fires only on a real change; the collections and the group compare by reference with ==.
    /// </summary>
    public class ManufacturerGroupViewModel : ViewModelBase, IManufacturerGroupViewModel
    {
        /// <summary>
        /// Used on each operation to resolve the service proxy and the ILogger, rather than keeping
        /// a proxy in a field.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// Each *PropertyName constant is the string passed to RaisePropertyChanged, so it must
        /// match its property's name exactly or bindings will not refresh.
        /// </summary>
        public const string SelectedManufacturerGroupPropertyName = "SelectedManufacturerGroup";
        private IManufacturerInfoViewModel selectedManufacturerGroup;

        public const string ContainedManufacturersPropertyName = "ContainedManufacturers";
        private ObservableCollection<IManufacturerInfoViewModel> containedManufacturers;

        public const string HaveContainedManufacturersPropertyName = "HaveContainedManufacturers";
        private bool haveContainedManufacturers;

        public const string LoadingContainedManufacturersPropertyName = "LoadingContainedManufacturers";
        private bool loadingContainedManufacturers;

        public const string OriginalContainedManufacturersPropertyName = "OriginalContainedManufacturers";
        private ObservableCollection<IManufacturerInfoViewModel> originalContainedManufacturers;

        public const string SelectedManufacturersPropertyName = "SelectedManufacturers";
        private ObservableCollection<IManufacturerInfoViewModel> selectedManufacturers;

        public const string NewManufacturerGroupPropertyName = "NewManufacturerGroup";
        private bool newManufacturerGroup;

        public const string ManufacturerGroupRulesPropertyName = "ManufacturerGroupRules";
        private ObservableCollection<ManufacturerRule> manufacturerGroupRules;

        public const string MatchingManufacturersPropertyName = "MatchingManufacturers";
        private ObservableCollection<ManufacturerSummary> matchingManufacturers;

        public const string HaveMatchingManufacturersPropertyName = "HaveMatchingManufacturers";
        private bool haveMatchingManufacturers;

        public const string LoadingMatchingManufacturersPropertyName = "LoadingMatchingManufacturers";
        private bool loadingMatchingManufacturers;

        /// <summary>
        /// These two names have no backing field: the count texts are computed on read, so code
        /// that changes the underlying collections must raise these names itself.
        /// </summary>
        public const string ContainedManufacturersResultCountPropertyName = "ContainedManufacturersResultCount";
        public const string MatchingManufacturersResultCountPropertyName = "MatchingManufacturersResultCount";

        /// <summary>
        /// Outside design mode only the container is stored; the collections stay empty or null
        /// until the load methods below run.
        /// </summary>
        public ManufacturerGroupViewModel(IUnityContainer container)
        {
            unityContainer = container;

            // if in design mode, setup some sample data
            if (IsInDesignMode)
            {
                // Design-time sample values go through the setters, so the flags behave as at
                // runtime: two ContainedManufacturers items set HaveContainedManufacturers true,
                // and two MatchingManufacturers items set HaveMatchingManufacturers true.
                SelectedManufacturerGroup = new ManufacturerInfoViewModel
                {
                    ManufacturerName = "Microsoft Corporation",
                    ManufacturerId = 1,
                    InstalledQuantity = 1,
                    IsMerged = true
                };

                ContainedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>
                {
                    new ManufacturerInfoViewModel {ManufacturerName = "Microsoft Corporation", ManufacturerId = 2, InstalledQuantity = 1, IsMerged = true },
                    new ManufacturerInfoViewModel {ManufacturerName = "Microsoft Corp", ManufacturerId = 3, InstalledQuantity = 1, IsMerged = true }
                };

                MatchingManufacturers = new ObservableCollection<ManufacturerSummary>
                {
                    new ManufacturerSummary { ManufacturerName = "Microsoft Corporation"},
                    new ManufacturerSummary { ManufacturerName = "Microsoft" }
                };
            }
        }

        /// <summary>
        /// Setting a group only raises the notification; its members and rules are fetched by
        /// SetupManufacturerGroup.
        /// </summary>
        public IManufacturerInfoViewModel SelectedManufacturerGroup
        {
            get
            {
                return selectedManufacturerGroup;
            }

            set
            {
                if (selectedManufacturerGroup == value)
                {
                    return;
                }

                selectedManufacturerGroup = value;
                RaisePropertyChanged(SelectedManufacturerGroupPropertyName);
            }
        }

        public ObservableCollection<IManufacturerInfoViewModel> ContainedManufacturers
        {
            get
            {
                // Lazily creates an empty collection, so this getter never returns null, even
                // after the setter was given null; that lazy creation raises no change
                // notification.
                return containedManufacturers ?? (containedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>());
            }

            set
            {
                if (containedManufacturers == value)
                {
                    return;
                }

                containedManufacturers = value;
                RaisePropertyChanged(ContainedManufacturersPropertyName);
                RaisePropertyChanged(ContainedManufacturersResultCountPropertyName);
                // Keeps HaveContainedManufacturers in step with a newly assigned collection only;
                // Add, Remove or Clear on the same instance do not pass through here, which is why
                // RemoveContainedManufacturers and SetupManufacturerGroup refresh the flag or its
                // notifications themselves.
                if ((containedManufacturers == null) || (containedManufacturers.Count == 0))
                    HaveContainedManufacturers = false;
                else
                    HaveContainedManufacturers = true;
            }
        }

        public bool HaveContainedManufacturers
        {
            get { return haveContainedManufacturers; }
            set
            {
                if (haveContainedManufacturers == value)
                {
                    return;
                }

                haveContainedManufacturers = value;
                RaisePropertyChanged(HaveContainedManufacturersPropertyName);
            }
        }

        public bool LoadingContainedManufacturers
        {
            get { return loadingContainedManufacturers; }
            set
            {
                if (loadingContainedManufacturers == value)
                {
                    return;
                }

                loadingContainedManufacturers = value;
                RaisePropertyChanged(LoadingContainedManufacturersPropertyName);
            }
        }

        /// <summary>
        /// Holds a separate collection with the items loaded from the service (see
        /// GetMergedManufacturersCompleted), so local removals from ContainedManufacturers leave it
        /// unchanged.
        /// </summary>
        public ObservableCollection<IManufacturerInfoViewModel> OriginalContainedManufacturers
        {
            get
            {
                return originalContainedManufacturers ?? (originalContainedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>());
            }

            set
            {
                if (originalContainedManufacturers == value)
                {
                    return;
                }

                originalContainedManufacturers = value;
                RaisePropertyChanged(OriginalContainedManufacturersPropertyName);
            }
        }

        /// <summary>
        /// Not lazily created, so it can be null; the selection count and the remove command both
        /// treat null as zero selected items.
        /// </summary>
        public ObservableCollection<IManufacturerInfoViewModel> SelectedManufacturers
        {
            get { return selectedManufacturers; }
            set
            {
                if (selectedManufacturers == value)
                {
                    return;
                }

                selectedManufacturers = value;

                RaisePropertyChanged(SelectedManufacturersPropertyName);
                RaisePropertyChanged(ContainedManufacturersResultCountPropertyName);

                // The remove command's CanExecute reads this collection, so it is re-queried when
                // a new instance is assigned; adding to or removing from the same instance does
                // not reach this line.
                RemoveContainedManufacturersCommand.RaiseCanExecuteChanged();
            }
        }

        public bool NewManufacturerGroup
        {
            get { return newManufacturerGroup; }
            set
            {
                if (newManufacturerGroup == value)
                {
                    return;
                }

                newManufacturerGroup = value;
                RaisePropertyChanged(NewManufacturerGroupPropertyName);
            }
        }

        public ObservableCollection<ManufacturerRule> ManufacturerGroupRules
        {
            get
            {
                return manufacturerGroupRules;
            }

            set
            {
                if (manufacturerGroupRules == value)
                {
                    return;
                }

                // Set to null by GetManufacturerRules while a request is pending and replaced by
                // the service result in GetManufacturerRulesCompleted.
                manufacturerGroupRules = value;
                RaisePropertyChanged(ManufacturerGroupRulesPropertyName);
            }
        }

        /// <summary>
        /// Null until matches load, and reset to null by GetMatchingManufacturers at the start of
        /// every load.
        /// </summary>
        public ObservableCollection<ManufacturerSummary> MatchingManufacturers
        {
            get
            {
                return matchingManufacturers;
            }

            set
            {
                if (matchingManufacturers == value)
                {
                    return;
                }

                matchingManufacturers = value;
                RaisePropertyChanged(MatchingManufacturersPropertyName);
                RaisePropertyChanged(MatchingManufacturersResultCountPropertyName);
                // Assigning null or an empty list, as GetMatchingManufacturers does first, sets
                // HaveMatchingManufacturers false.
                if ((matchingManufacturers == null) || (matchingManufacturers.Count == 0))
                    HaveMatchingManufacturers = false;
                else
                    HaveMatchingManufacturers = true;
            }
        }

        public bool HaveMatchingManufacturers
        {
            get { return haveMatchingManufacturers; }
            set
            {
                if (haveMatchingManufacturers == value)
                {
                    return;
                }

                haveMatchingManufacturers = value;
                RaisePropertyChanged(HaveMatchingManufacturersPropertyName);
            }
        }

        public bool LoadingMatchingManufacturers
        {
            get { return loadingMatchingManufacturers; }
            set
            {
                if (loadingMatchingManufacturers == value)
                {
                    return;
                }

                loadingMatchingManufacturers = value;
                RaisePropertyChanged(LoadingMatchingManufacturersPropertyName);
            }
        }

        public string ContainedManufacturersResultCount
        {
            get
            {
                // Computed on each read from the current counts: 12 contained and 3 selected pass
                // (12, 3) to the GetResultCount extension, and a null SelectedManufacturers passes
                // 0 as the selected count.
                return this.GetResultCount(ContainedManufacturers == null ? 0 : ContainedManufacturers.Count, 
                    SelectedManufacturers == null ? 0 : SelectedManufacturers.Count);
            }
        }

        public string MatchingManufacturersResultCount
        {
            get
            {
                // The matching list has no selection, so the second count is always 0.
                return this.GetResultCount(MatchingManufacturers == null ? 0 : MatchingManufacturers.Count, 0);
            }
        }

        /// <summary>
        /// Lets callers refresh the contained count text after in-place edits to
        /// ContainedManufacturers or SelectedManufacturers, which bypass the setters that raise
        /// this name.
        /// </summary>
        public void UpdateContainedManufacturersResultCount()
        {
            RaisePropertyChanged(ContainedManufacturersResultCountPropertyName);
        }

        private RelayCommand removeContainedManufacturersCommand;
        public RelayCommand RemoveContainedManufacturersCommand
        {
            get
            {
                // Created once on first access; CanExecute is true only with at least one selected
                // item, and the SelectedManufacturers setter calls RaiseCanExecuteChanged so bound
                // controls re-evaluate it.
                return removeContainedManufacturersCommand
                    ?? (removeContainedManufacturersCommand = new RelayCommand(RemoveContainedManufacturers,
                                          () => SelectedManufacturers != null && SelectedManufacturers.Count > 0));
            }
        }

        /// <summary>
        /// Removes the selected items from the local list only; no service call is made, so nothing
        /// is persisted by this method.
        /// </summary>
        private void RemoveContainedManufacturers()
        {
            // Enumerates SelectedManufacturers while removing from ContainedManufacturers, so the
            // two must be different collection instances, or modifying a collection during its own
            // enumeration throws.
            foreach (var p in SelectedManufacturers)
            {
                ContainedManufacturers.Remove(p);
            }

            // Remove mutates in place without the setter, so the flag and the count text are
            // refreshed here; removing 2 of 2 items sets HaveContainedManufacturers false.
            HaveContainedManufacturers = ContainedManufacturers.Count > 0;
            RaisePropertyChanged(ContainedManufacturersResultCountPropertyName);
        }

        public void GetMergedManufacturers()
        {
            // Set before the request starts and cleared in GetMergedManufacturersCompleted on
            // success or on a logged error.
            LoadingContainedManufacturers = true;

            // Requires a non-null SelectedManufacturerGroup, which SetupManufacturerGroup checks
            // before calling. The proxy is passed as async state so the callback can call
            // EndGetMergedManufacturers on the same instance.
            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginGetMergedManufacturers(SelectedManufacturerGroup.ManufacturerId, GetMergedManufacturersCompleted, proxy);
        }

        public void GetMergedManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                var mergedManufacturerSummaries = proxy.EndGetMergedManufacturers(result);

                // Maps each summary to a view model before the delegate is handed to
                // InvokeOnUiThread; only the property assignments run inside it.
                var mergedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>(mergedManufacturerSummaries.Select(mm => mm.ToManufacturerInfoViewModel()));

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Assigning through the setter also updates HaveContainedManufacturers and
                    // raises the count notification.
                    ContainedManufacturers = mergedManufacturers;

                    // Builds a new collection from the loaded items, so
                    // OriginalContainedManufacturers and ContainedManufacturers hold the same
                    // items in different instances, and removals from one do not change the other.
                    OriginalContainedManufacturers = mergedManufacturers.Count == 0
                                                         ? new ObservableCollection<IManufacturerInfoViewModel>()
                                                         : new ObservableCollection<IManufacturerInfoViewModel>(mergedManufacturers);

                    LoadingContainedManufacturers = false;
                });
            }
            catch (Exception ex)
            {
                // When this returns true the handler stops here, before the delegate that clears
                // the loading flag, logs and sends the error message.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    LoadingContainedManufacturers = false;

                    unityContainer.Resolve<ILogger>()
                                  .Error("GetProductGroupMembersError", ex);

                    // MVVM Light delivers the exception only to recipients registered for this
                    // token and message type.
                    Messenger.Default.Send(ex, "GetProductGroupMembersError");
                });
            }
        }

        /// <summary>
        /// Starts a two-step chain: check the name for a duplicate, then save it from
        /// DuplicateManufacturerExistsCompleted. A null selection throws ArgumentException before
        /// any dialog is shown.
        /// </summary>
        public void SaveManufacturerGroup()
        {
            if (SelectedManufacturerGroup == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.SavingManufacturerStatus);

            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginDuplicateManufacturerExists(SelectedManufacturerGroup.ManufacturerName, DuplicateManufacturerExistsCompleted, proxy);
        }

        public void DuplicateManufacturerExistsCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                var duplicate = proxy.EndDuplicateManufacturerExists(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The first dialog is closed on both paths and reopened only if the save goes
                    // ahead.
                    Globals.Instance.CloseProgressDialog();

                    // A duplicate name ends the chain: no save starts, and the error is reported
                    // as a new Exception on its token rather than thrown.
                    if (duplicate)
                    {
                        Messenger.Default.Send(new Exception(StringResources.DuplicateManufacturerFoundError), "DuplicateManufacturerFoundError");
                        return;
                    }

                    Globals.Instance.ShowProgressDialog(StringResources.SavingManufacturerStatus);
                    // Reads SelectedManufacturerGroup when this delegate runs, not when the
                    // duplicate check began; the same proxy is passed on as state for
                    // SaveManufacturerGroupCompleted.
                    proxy.BeginSaveManufacturer(SelectedManufacturerGroup.ManufacturerName, SaveManufacturerGroupCompleted, proxy);
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    unityContainer.Resolve<ILogger>()
                                  .Error("SaveProductError", ex);

                    Messenger.Default.Send(ex, "DuplicateProductExistsError");
                });
            }
        }

        public void SaveManufacturerGroupCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                var sLM_Manufacturer = proxy.EndSaveManufacturer(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    if (SelectedManufacturerGroup != null && sLM_Manufacturer != null)
                    {
                        // Copies the id returned by the service into the selected group, so later
                        // calls keyed by SelectedManufacturerGroup.ManufacturerId, such as
                        // GetManufacturerRules and SaveManufacturerRules, use the saved record's
                        // id.
                        SelectedManufacturerGroup.ManufacturerId = sLM_Manufacturer.SLM_Manufacturer_Idn;
                    }

                    // Sent even when the service returned null, so listeners receive a null
                    // payload in that case.
                    Messenger.Default.Send(sLM_Manufacturer, "SaveManufacturerGroupCompleted");
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    unityContainer.Resolve<ILogger>()
                                  .Error("SaveManufacturerGroupError", ex);

                    Messenger.Default.Send(ex, "SaveManufacturerGroupError");
                });
            }
        }

        /// <summary>
        /// The only precondition checked is a non-null id list; an empty list passes and is still
        /// sent, and the group id is passed through unchecked.
        /// </summary>
        public void DeleteMergedManufacturers(int manufacturerGroupId, ObservableCollection<int> manufacturerIdns)
        {
            if (manufacturerIdns == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.RemovingManufacturerGroupMembersStatus);

            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginDeleteMergedManufacturers(manufacturerGroupId, manufacturerIdns, DeleteMergedManufacturersCompleted, proxy);
        }

        public void DeleteMergedManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                proxy.EndDeleteMergedManufacturers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    // The payload is the token string itself; listeners only learn that the call
                    // finished.
                    Messenger.Default.Send("DeleteMergedManufacturersCompleted", "DeleteMergedManufacturersCompleted");
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    unityContainer.Resolve<ILogger>()
                                  .Error("DeleteMergedManufacturersError", ex);

                    Messenger.Default.Send(ex, "DeleteMergedManufacturersError");
                });
            }
        }

        /// <summary>
        /// Same pattern as DeleteMergedManufacturers for adding members; productIdns is passed as
        /// the list of ids to add, and only a null list is rejected.
        /// </summary>
        public void AddMergedManufacturers(int manufacturerGroupId, ObservableCollection<int> productIdns)
        {
            if (productIdns == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.AddingManufacturerGroupMembersStatus);

            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginAddMergedManufacturers(manufacturerGroupId, productIdns, AddMergedManufacturersCompleted, proxy);
        }

        public void AddMergedManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                proxy.EndAddMergedManufacturers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("AddMergedManufacturersCompleted", "AddMergedManufacturersCompleted");
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    unityContainer.Resolve<ILogger>()
                                  .Error("AddMergedManufacturersError", ex);

                    Messenger.Default.Send(ex, "AddMergedManufacturersError");
                });
            }
        }

        /// <summary>
        /// Requires a selected group. Clears the rules first so no rules from an earlier group stay
        /// shown while the request is pending; the callback then starts GetMatchingManufacturers.
        /// </summary>
        public void GetManufacturerRules()
        {
            if (SelectedManufacturerGroup == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            ManufacturerGroupRules = null;

            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginGetManufacturerRules(SelectedManufacturerGroup.ManufacturerId, GetManufacturerRulesCompleted, proxy);
        }

        public void GetManufacturerRulesCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                var manufacturerRules = proxy.EndGetManufacturerRules(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ManufacturerGroupRules = manufacturerRules;
                    // Matching uses the rules just loaded, so it starts only after
                    // ManufacturerGroupRules is set; on an error this step is skipped and
                    // MatchingManufacturers keeps its previous value.
                    GetMatchingManufacturers();
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    unityContainer.Resolve<ILogger>()
                                  .Error("GetManufacturerRulesError", ex);

                    Messenger.Default.Send(ex, "GetManufacturerRulesError");
                });
            }
        }

        /// <summary>
        /// A null ManufacturerGroupRules is sent as an empty collection rather than null, so saving
        /// before the rules have loaded submits zero rules for the group.
        /// </summary>
        public void SaveManufacturerRules()
        {
            if (SelectedManufacturerGroup == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.SavingManufacturerGroupRulesStatus);

            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginSaveManufacturerRules(SelectedManufacturerGroup.ManufacturerId, 
                ManufacturerGroupRules ?? new ObservableCollection<ManufacturerRule>(), SaveManufacturerRulesCompleted, proxy);
        }

        public void SaveManufacturerRulesCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                proxy.EndSaveManufacturerRules(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("SaveManufacturerRulesCompleted", "SaveManufacturerRulesCompleted");
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    unityContainer.Resolve<ILogger>()
                                  .Error("SaveManufacturerRulesError", ex);

                    Messenger.Default.Send(ex, "SaveManufacturerRulesError");
                });
            }
        }

        /// <summary>
        /// Clearing MatchingManufacturers through the setter also sets HaveMatchingManufacturers
        /// false; with no rules the method stops there without setting the loading flag, leaving
        /// the list null.
        /// </summary>
        public void GetMatchingManufacturers()
        {
            MatchingManufacturers = null;

            if (ManufacturerGroupRules == null || ManufacturerGroupRules.Count == 0)
            {
                return;
            }

            LoadingMatchingManufacturers = true;
            // Only each rule's NameRule text is sent, in rule order; two rules produce a
            // two-string list.
            var nameRules = new ObservableCollection<string>(ManufacturerGroupRules.Select(m => m.NameRule));
            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginResolveDynamicManufacturerRules(nameRules, GetMatchingManufacturersCompleted, proxy);
        }

        public void GetMatchingManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                var manufacturerSummaries = proxy.EndResolveDynamicManufacturerRules(result);

                // Drops the group's own record from the results: for group id 5 and results with
                // ids 5, 7 and 9, only 7 and 9 remain. The filter runs inside the try, before the
                // UI delegate.
                var matchingManufacturersWithoutSelectedManufacturer = new ObservableCollection<ManufacturerSummary>(manufacturerSummaries.Where(m => m.Manufacturer_Idn != SelectedManufacturerGroup.ManufacturerId));

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The loading flag is cleared before the list is assigned, so both change
                    // within the same delegate.
                    LoadingMatchingManufacturers = false;
                    MatchingManufacturers = matchingManufacturersWithoutSelectedManufacturer;
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    LoadingMatchingManufacturers = false;

                    unityContainer.Resolve<ILogger>()
                                  .Error("GetMatchingManufacturersError", ex);

                    Messenger.Default.Send(ex, "GetMatchingManufacturersError");
                });
            }
        }

        /// <summary>
        /// Starts a chain: resolve the rules to manufacturers, add them as members in
        /// GetAndAddMatchingManufacturersCompleted, and finish in
        /// AddMatchingManufacturersCompleted. With no rules it sends the completion message at
        /// once, without a dialog or service call, so listeners get the same token on every
        /// successful path.
        /// </summary>
        public void AddMatchingManufacturers()
        {
            if (SelectedManufacturerGroup == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            if (ManufacturerGroupRules == null || ManufacturerGroupRules.Count == 0)
            {
                Messenger.Default.Send("AddMatchingManufacturersCompleted", "AddMatchingManufacturersCompleted");
                return;
            }

            Globals.Instance.ShowProgressDialog(StringResources.AddingMatchingManufacturersStatus);

            var nameRules = new ObservableCollection<string>(ManufacturerGroupRules.Select(m => m.NameRule));
            var proxy = unityContainer.Resolve<IAdministrationService>();
            proxy.BeginResolveDynamicManufacturerRules(nameRules, GetAndAddMatchingManufacturersCompleted, proxy);
        }

        public void GetAndAddMatchingManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                // Resolves the current rules again on the server instead of reusing
                // MatchingManufacturers, so the added set does not depend on whether the displayed
                // list has loaded.
                var manufacturerSummaries = proxy.EndResolveDynamicManufacturerRules(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // No matches: close the dialog and report completion without an add call.
                    if (manufacturerSummaries == null || manufacturerSummaries.Count == 0)
                    {
                        Globals.Instance.CloseProgressDialog();
                        Messenger.Default.Send("AddMatchingManufacturersCompleted", "AddMatchingManufacturersCompleted");
                        return;
                    }

                    // Excludes the group itself: for group 5 with results 5 and 8, only 8 is
                    // added; if the group was its own only match, an empty list is still sent.
                    var matchingManufacturerIdns = new ObservableCollection<int>(
                        manufacturerSummaries.Where(m => m.Manufacturer_Idn != SelectedManufacturerGroup.ManufacturerId)
                            .Select(m => m.Manufacturer_Idn));

                    // The progress dialog opened in AddMatchingManufacturers stays open across
                    // this call and is closed in AddMatchingManufacturersCompleted.
                    proxy.BeginAddMergedManufacturers(SelectedManufacturerGroup.ManufacturerId, matchingManufacturerIdns, AddMatchingManufacturersCompleted, proxy);
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    unityContainer.Resolve<ILogger>()
                                  .Error("AddMatchingManufacturersError", ex);

                    Messenger.Default.Send(ex, "AddMatchingManufacturersError");
                });
            }
        }

        /// <summary>
        /// Final step of the rule-based add. It uses the same error token as the resolve step, so
        /// the token alone does not show which step failed.
        /// </summary>
        public void AddMatchingManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                var proxy = (IAdministrationService)result.AsyncState;
                proxy.EndAddMergedManufacturers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("AddMatchingManufacturersCompleted", "AddMatchingManufacturersCompleted");
                });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    unityContainer.Resolve<ILogger>()
                                  .Error("AddMatchingManufacturersError", ex);

                    Messenger.Default.Send(ex, "AddMatchingManufacturersError");
                });
            }
        }

        /// <summary>
        /// Reads the backing field directly. Merged groups load their members; for other groups the
        /// contained list is emptied. The rules load always follows, and because
        /// GetManufacturerRules throws ArgumentException on a null selection, calling this with no
        /// group selected clears the list and then throws.
        /// </summary>
        public void SetupManufacturerGroup()
        {
            if (selectedManufacturerGroup != null && selectedManufacturerGroup.IsMerged)
            {
                GetMergedManufacturers();
            }
            else
            {
                // Clear mutates the existing instance without going through the setter, so the
                // notifications are raised here; the loading flag's setter alone raises nothing
                // when the flag is already false.
                ContainedManufacturers.Clear();
                LoadingContainedManufacturers = false;
                RaisePropertyChanged(LoadingContainedManufacturersPropertyName);
                RaisePropertyChanged(HaveContainedManufacturersPropertyName);
            }

            // Runs right after GetMergedManufacturers has started, so the members request and the
            // rules request are in flight at the same time, each completing in its own callback.
            GetManufacturerRules();
        }
    }
}
