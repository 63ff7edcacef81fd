/*
 * Backs the editing screen for a product group. It loads the group record, its member products,
 * its rules and the products those rules match, and it loads and saves membership, rules, unit
 * price and reclamation settings. Each server call follows the same path: a Begin call passes the
 * resolved service proxy as the async state, and the callback casts it back to call End, then
 * moves its result to the UI thread through Globals.Instance.InvokeOnUiThread. Outcomes go to
 * listeners as Messenger messages keyed by string tokens or as inherited events. Loading a group
 * runs in a fixed chain: the group, then setup, then members, then rules, then matching products.
 * OriginalContainedProducts holds the membership as loaded and is later compared with the edited
 * ContainedProducts.
 */
#region Imports

using Microsoft.Practices.Unity;
using System;
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Data;
using SAM.Client.UI.AdvisorService;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using System.Collections.Generic;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Utility;
using System.Collections.ObjectModel;
using SAM.Client.UI.ViewModel.DataModels;
using System.Linq;
using SAM.Client.UI.Resources;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;

#endregion

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Extends the reclamation base view model and implements the group, allocation, unit-price and
    /// reclamation view-model interfaces, so one instance serves every tab of the group editor.
    /// Members that apply only to single products are overridden to throw.
    /// </summary>
    public class ProductGroupViewModel : ReclaimableProductTypeViewModelBase, IProductGroupViewModel, IProductDetailsViewModelBase, IProductAllocationViewModel, IViewModelBase, INotifyPropertyChanged, IUnitPriceViewModel, IProductReclamationViewModel
    {
        #region Public Constructors

        /// <summary>
        /// The container is passed to the base class and later resolves service proxies and the
        /// logger on each call, so every call gets its proxy from the container when it runs.
        /// </summary>
        public ProductGroupViewModel(IUnityContainer container)
            : base(container)
        {
            // In design mode it fills the bindable collections with fixed sample rows and returns
            // early. Because of that return, the designer instance never registers with the
            // Messenger and never calls a service.
            if (IsInDesignMode)
            {
                SelectedGroup = new ProductGroup
                {
                    Name = "Microsoft Office 2010",
                    ConsoleUserIdn = 1,
                    CustomGroupIdn = 1,
                    ManufacturerIdn = 1,
                    ParentCustomGroupIdn = 1
                };

                ContainedProducts = new RadObservableCollection<ProductSummary>
                {
                    new ProductSummary
                    {
                        ProductName = "Microsoft Office Professional 2010", ProductVersion = "12.0.0.1", ManufacturerName = "Microsoft Corporation"
                    },
                    new ProductSummary
                    {
                        ProductName = "Microsoft Office Standard 2010", ProductVersion = "12.0.0.1", ManufacturerName = "Microsoft Corporation"
                    }
                };

                MatchingProducts = new ObservableCollection<DynamicRuleResult>
                {
                    new DynamicRuleResult
                    {
                        Product = "Microsoft Office Professional 2010", Version = "12.0.0.1", Manufacturer = "Microsoft Corporation", Status = 2
                    },
                    new DynamicRuleResult
                    {
                        Product = "Microsoft Office Standard 2010", Version = "12.0.0.1", Manufacturer = "Microsoft Corporation", Status = 2
                    }
                };

                // Returning here skips the Messenger registration below, so design-time instances
                // receive no manufacturer lookups.
                return;
            }

            // Subscribes to ManufacturerSummary messages sent under this token. A lookup finished
            // elsewhere can then fill in the manufacturer fields without a direct reference to
            // this instance.
            Messenger.Default.Register<ManufacturerSummary>("GetManufacturerSummaryByNameCompleted",
                Messenger_ManufacturerSummaryEventTriggered);
        }

        #endregion

        #region SelectedGroup Property

        public const string SelectedGroupPropertyName = "SelectedGroup";
        private ProductGroup selectedGroup;

        /// <summary>
        /// Assigning a group only raises PropertyChanged. It does not run SetupProductGroup or load
        /// members, so a caller that sets this directly must start those steps itself, as
        /// GetProductGroupCompleted does.
        /// </summary>
        public ProductGroup SelectedGroup
        {
            get
            {
                return selectedGroup;
            }

            set
            {
                // Uses reference equality, so assigning the same instance again raises no
                // notification, but assigning an equal copy does.
                if (selectedGroup == value)
                {
                    return;
                }
                selectedGroup = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(SelectedGroupPropertyName);
            }
        }

        #endregion

        #region OnSelectedGroupChanged Event

        /// <summary>
        /// Raised at the end of SetupProductGroup, after the status, unit price request and
        /// allocation request have been set up for the new group.
        /// </summary>
        public event EventHandler OnSelectedGroupChanged;

        /// <summary>
        /// The null check stops the raise from throwing when nothing has subscribed.
        /// </summary>
        private void CallOnSelectedGroupChanged()
        {
            if (OnSelectedGroupChanged != null)
            {
                OnSelectedGroupChanged(this, new EventArgs());
            }
        }

        #endregion

        #region ContainedProducts Property

        public const string ContainedProductsPropertyName = "ContainedProducts";
        private RadObservableCollection<ProductSummary> containedProducts;

        /// <summary>
        /// The working membership list that the screen edits. SaveProductGroup sends its
        /// Product_Idn values, and DeleteProductGroupMembers compares it against
        /// OriginalContainedProducts.
        /// </summary>
        public RadObservableCollection<ProductSummary> ContainedProducts
        {
            get
            {
                // Created lazily, so callers such as AddProducts and RemoveContainedProducts can
                // use it without a null check. After the setter assigns null, the next read
                // returns a fresh empty collection.
                return containedProducts ?? (containedProducts = new RadObservableCollection<ProductSummary>());
            }

            set
            {
                if (containedProducts == value)
                {
                    return;
                }
                containedProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(ContainedProductsPropertyName);
                RaisePropertyChanged(ContainedProductsResultCountPropertyName);

                // Keeps HaveContainedProducts in step with a replaced collection. Example:
                // assigning a collection of 3 sets it true, while assigning null or an empty
                // collection sets it false.
                if (containedProducts == null || containedProducts.Count == 0)
                {
                    HaveContainedProducts = false;

                    return;
                }

                HaveContainedProducts = true;
            }
        }

        #endregion

        #region HaveContainedProducts Property

        public const string HaveContainedProductsPropertyName = "HaveContainedProducts";
        private bool haveContainedProducts;

        /// <summary>
        /// A derived flag. Anything that changes ContainedProducts in place, such as AddProducts,
        /// AddProductCompleted or RemoveContainedProducts, sets it again itself, because the flag
        /// is only recomputed when the collection is replaced.
        /// </summary>
        public bool HaveContainedProducts
        {
            get
            {
                return haveContainedProducts;
            }

            set
            {
                if (haveContainedProducts == value)
                {
                    return;
                }
                haveContainedProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(HaveContainedProductsPropertyName);
            }
        }

        #endregion

        #region LoadingContainedProducts Property

        public const string LoadingContainedProductsPropertyName = "LoadingContainedProducts";
        private bool loadingContainedProducts;

        /// <summary>
        /// Set true when the members request starts and set false in both the success and the error
        /// path of GetProductGroupMembersCompleted. The one exception is the path that hands the
        /// error to authentication, which returns before clearing it.
        /// </summary>
        public bool LoadingContainedProducts
        {
            get
            {
                return loadingContainedProducts;
            }

            set
            {
                if (loadingContainedProducts == value)
                {
                    return;
                }
                loadingContainedProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(LoadingContainedProductsPropertyName);
            }
        }

        #endregion

        #region OriginalContainedProducts Property

        public const string OriginalContainedProductsPropertyName = "OriginalContainedProducts";
        private ObservableCollection<ProductSummary> originalContainedProducts;

        /// <summary>
        /// The membership as loaded from the server. Its items are the same instances placed in
        /// ContainedProducts, which is what lets DeleteProductGroupMembers find removed members
        /// with Contains.
        /// </summary>
        public ObservableCollection<ProductSummary> OriginalContainedProducts
        {
            get
            {
                return originalContainedProducts ?? (originalContainedProducts = new ObservableCollection<ProductSummary>());
            }

            set
            {
                if (originalContainedProducts == value)
                {
                    return;
                }
                originalContainedProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(OriginalContainedProductsPropertyName);
            }
        }

        #endregion

        #region SelectedProducts Property

        public const string SelectedProductsPropertyName = "SelectedProducts";
        private ObservableCollection<ProductSummary> selectedProducts;

        /// <summary>
        /// Unlike ContainedProducts this getter is not lazy and may return null. The readers here
        /// guard for that: the result count and the command's CanExecute check.
        /// </summary>
        public ObservableCollection<ProductSummary> SelectedProducts
        {
            get
            {
                return selectedProducts;
            }

            set
            {
                if (selectedProducts == value)
                {
                    return;
                }
                selectedProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(SelectedProductsPropertyName);
                RaisePropertyChanged(ContainedProductsResultCountPropertyName);
                // The remove command's CanExecute depends on this collection. It is re-evaluated
                // only when the collection is replaced, not when items inside it change.
                RemoveContainedProductsCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region NewProductGroup Property

        public const string NewProductGroupPropertyName = "NewProductGroup";
        private bool newProductGroup;

        /// <summary>
        /// Marks a group that has not yet been stored. SetupProductGroup skips the unit price
        /// request for it, and DeleteProductGroupMembers refuses to run while it is true.
        /// </summary>
        public bool NewProductGroup
        {
            get
            {
                return newProductGroup;
            }

            set
            {
                if (newProductGroup == value)
                {
                    return;
                }
                newProductGroup = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(NewProductGroupPropertyName);
            }
        }

        #endregion

        #region ProductGroupRules Property

        public const string ProductGroupRulesPropertyName = "ProductGroupRules";
        private ObservableCollection<ProductRule> productGroupRules;

        /// <summary>
        /// Assigned by GetProductGroupRulesCompleted and reset to null before each rules request.
        /// SaveProductGroupRules sends an empty collection in place of null.
        /// </summary>
        public ObservableCollection<ProductRule> ProductGroupRules
        {
            get
            {
                return productGroupRules;
            }
            set
            {
                if (productGroupRules == value)
                {
                    return;
                }
                productGroupRules = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(ProductGroupRulesPropertyName);
            }
        }

        #endregion

        #region MatchingProducts Property

        public const string MatchingProductsPropertyName = "MatchingProducts";
        private ObservableCollection<DynamicRuleResult> matchingProducts;

        /// <summary>
        /// Holds the products the current rules resolve to. GetMatchingProducts sets it to null
        /// before each request, which also clears HaveMatchingProducts.
        /// </summary>
        public ObservableCollection<DynamicRuleResult> MatchingProducts
        {
            get
            {
                return matchingProducts;
            }
            set
            {
                if (matchingProducts == value)
                {
                    return;
                }
                matchingProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(MatchingProductsPropertyName);
                RaisePropertyChanged(MatchingProductsResultCountPropertyName);

                // Example: a result of 0 rows or null sets HaveMatchingProducts false, and 2 rows
                // set it true.
                if (matchingProducts == null || matchingProducts.Count == 0)
                {
                    HaveMatchingProducts = false;

                    return;
                }

                HaveMatchingProducts = true;
            }
        }

        #endregion

        #region HaveMatchingProducts Property

        public const string HaveMatchingProductsPropertyName = "HaveMatchingProducts";
        private bool haveMatchingProducts;

        /// <summary>
        /// Derived only in the MatchingProducts setter, so it changes only when that collection is
        /// replaced.
        /// </summary>
        public bool HaveMatchingProducts
        {
            get
            {
                return haveMatchingProducts;
            }

            set
            {
                if (haveMatchingProducts == value)
                {
                    return;
                }
                haveMatchingProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(HaveMatchingProductsPropertyName);
            }
        }

        #endregion

        #region LoadingMatchingProducts Property

        public const string LoadingMatchingProductsPropertyName = "LoadingMatchingProducts";
        private bool loadingMatchingProducts;

        /// <summary>
        /// True while the dynamic-rule resolution is in flight. It is never set when there are no
        /// rules, because GetMatchingProducts returns before the request.
        /// </summary>
        public bool LoadingMatchingProducts
        {
            get
            {
                return loadingMatchingProducts;
            }

            set
            {
                if (loadingMatchingProducts == value)
                {
                    return;
                }
                loadingMatchingProducts = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(LoadingMatchingProductsPropertyName);
            }
        }

        #endregion

        #region ContainedProductsResultCount Property

        public const string ContainedProductsResultCountPropertyName = "ContainedProductsResultCount";

        /// <summary>
        /// Computed on every read, so it has no backing field. Code that changes ContainedProducts
        /// or SelectedProducts raises ContainedProductsResultCountPropertyName so the binding reads
        /// it again.
        /// </summary>
        public string ContainedProductsResultCount
        {
            get
            {
                // Null collections count as 0. Example: 5 contained and 2 selected passes (5, 2)
                // to GetResultCount, and with SelectedProducts null it passes (5, 0).
                return this.GetResultCount(ContainedProducts == null ? 0 : ContainedProducts.Count,
                    SelectedProducts == null ? 0 : SelectedProducts.Count);
            }
        }

        #endregion

        #region MatchingProductsResultCount Property

        public const string MatchingProductsResultCountPropertyName = "MatchingProductsResultCount";

        /// <summary>
        /// The matching list has no selection, so the second argument is always 0. Example: 4
        /// matches passes (4, 0).
        /// </summary>
        public string MatchingProductsResultCount
        {
            get
            {
                return this.GetResultCount(MatchingProducts == null ? 0 : MatchingProducts.Count, 0);
            }
        }

        #endregion

        #region UninstallPackageInfos Property

        public const string UninstallPackageInfosPropertyName = "UninstallPackageInfos";
        private ObservableCollection<ProductUninstallPackageInfo> uninstallPackageInfos;

        /// <summary>
        /// Loaded with the reclamation settings and sent back unchanged by SetProductReclamation.
        /// ValidateAndUpdateUninstallPackageDisplay checks each entry.
        /// </summary>
        public ObservableCollection<ProductUninstallPackageInfo> UninstallPackageInfos
        {
            get
            {
                // Lazy creation means the foreach in ValidateAndUpdateUninstallPackageDisplay
                // never reads a null collection, even after null is assigned.
                return uninstallPackageInfos ?? (uninstallPackageInfos = new ObservableCollection<ProductUninstallPackageInfo>());
            }

            set
            {
                if (uninstallPackageInfos == value)
                {
                    return;
                }
                uninstallPackageInfos = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(UninstallPackageInfosPropertyName);
            }
        }
        #endregion

        #region RemoveContainedProductCommand Property

        private RelayCommand removeContainedProductsCommand;

        /// <summary>
        /// Created on first read with a CanExecute that needs at least one selected product. The
        /// SelectedProducts setter calls RaiseCanExecuteChanged on it.
        /// </summary>
        public RelayCommand RemoveContainedProductsCommand
        {
            get
            {
                return removeContainedProductsCommand ??
                       (removeContainedProductsCommand =
                           new RelayCommand(RemoveContainedProducts,
                               () => SelectedProducts != null && SelectedProducts.Count > 0));
            }
        }

        private SelectProductGroupUninstallPackageCommand selectUninstallPackageCommand;

        /// <summary>
        /// Built on first read, with the container and this view model handed to it. The change
        /// handler is attached only once, because the attachment happens inside the null check.
        /// </summary>
        public SelectProductGroupUninstallPackageCommand SelectUninstallPackageCommand
        {
            get
            {
                if (selectUninstallPackageCommand == null)
                {
                    selectUninstallPackageCommand = new SelectProductGroupUninstallPackageCommand
                    {
                        UnityContainer = Container,
                        ViewModel = this
                    };

                    // When the command reports a new uninstall package, UninstallPackageChanged
                    // refreshes the display text and notifies listeners.
                    selectUninstallPackageCommand.OnUninstallPackageChanged += UninstallPackageChanged;
                }
                return selectUninstallPackageCommand;
            }
        }

        /// <summary>
        /// Refreshes UninstallPackageDisplay first, so listeners of the raised event read the
        /// updated text.
        /// </summary>
        private void UninstallPackageChanged(object sender, EventArgs e)
        {
            ValidateAndUpdateUninstallPackageDisplay();
            // Notify listeners that the uninstall package has been changed
            RaiseUninstallPackageChanged();
        }

        /// <summary>
        /// Removes each selected item from the contained list. Remove matches by Equals, so an item
        /// that is no longer present is skipped without error. OriginalContainedProducts keeps the
        /// item, which lets DeleteProductGroupMembers later detect the removal.
        /// </summary>
        public void RemoveContainedProducts()
        {
            foreach (var productSummary in SelectedProducts)
            {
                ContainedProducts.Remove(productSummary);
            }

            // Removing items in place does not pass through the setter, so the flag is recomputed
            // here. Example: removing 2 of 2 leaves a count of 0 and sets it false.
            HaveContainedProducts = ContainedProducts.Count > 0;
        }

        #endregion

        #region GetProductGroup

        /// <summary>
        /// Starts the load chain for an existing group. The callback sets the group and runs setup,
        /// then loads members and rules.
        /// </summary>
        public void GetProductGroup(int productIdn)
        {
            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProductGroup(productIdn, GetProductGroupCompleted, administrationService);
        }

        /// <summary>
        /// A null group from the server is turned into an exception, so it travels the same
        /// log-and-message path as a service failure.
        /// </summary>
        public void GetProductGroupCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                var productGroup = administrationService.EndGetProductGroup(result);

                if (productGroup == null)
                {
                    throw new Exception(StringResources.ProductGroupIdnNotFound);
                }

                // The order matters. SetupProductGroup and GetProductGroupMembers both read
                // SelectedGroup, so it must be assigned first. The rules request then chains on to
                // GetMatchingProducts.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    SelectedGroup = productGroup;

                    SetupProductGroup();

                    GetProductGroupMembers();
                    // A group without a ProductIdn requests the rules of idn 0.
                    GetProductGroupRules(productGroup.ProductIdn.GetValueOrDefault());
                });
            }
            catch (Exception e)
            {
                // When the helper handles the exception as an authentication failure, the callback
                // stops here and nothing is logged or sent to listeners.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("GetProductGroupError", e);
                    Messenger.Default.Send(e, "GetProductGroupError");
                });
            }
        }

        #endregion

        #region GetProductGroupByNameAndVersion

        /// <summary>
        /// Opens a progress dialog, which the callback closes on both success and error, apart from
        /// the path handed to authentication.
        /// </summary>
        public void GetProductGroupByNameAndVersion(string productName, string version)
        {
            Globals.Instance.ShowProgressDialog(StringResources.CheckingForDuplicateProductGroupStatus);
            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProductGroupByNameAndVersion(productName, version, GetProductGroupByNameCompleted,
                administrationService);
        }

        /// <summary>
        /// The service result is sent as-is under "GetProductGroupByNameCompleted", so a null
        /// result reaches listeners as null and they must handle that case.
        /// </summary>
        public void GetProductGroupByNameCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                var productGroup = administrationService.EndGetProductGroupByNameAndVersion(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send(productGroup, "GetProductGroupByNameCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("GetProductGroupByNameError", e);
                    Messenger.Default.Send(e, "GetProductGroupByNameError");
                });
            }
        }

        #endregion

        #region GetProductGroupMembers

        /// <summary>
        /// Sends the whole SelectedGroup object to the server, so SelectedGroup must be set before
        /// this is called.
        /// </summary>
        public void GetProductGroupMembers()
        {
            LoadingContainedProducts = true;

            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProductGroupsMembers(SelectedGroup, GetProductGroupMembersCompleted,
                administrationService);
        }

        /// <summary>
        /// Builds the member list off the UI thread and assigns it on the UI thread. The contained
        /// list and the original snapshot are both filled from the same cloned instances.
        /// </summary>
        public void GetProductGroupMembersCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                var productSummaries = administrationService.EndGetProductGroupsMembers(result);

                var productGroupMembers = new RadObservableCollection<ProductSummary>();
                foreach (var administrationProductSummary in productSummaries)
                {
                    // Deep-clones each returned item into the ProductSummary type aliased at the
                    // top, the inventory-service one, which the rest of this view model uses.
                    var productSummary = Utils.DeepClone<ProductSummary>(administrationProductSummary);
                    productGroupMembers.Add(productSummary);
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ContainedProducts = productGroupMembers;
                    // The snapshot is a new collection that holds the same item instances as
                    // ContainedProducts. Removing an item from one collection leaves it in the
                    // other. The empty case yields an empty snapshot either way.
                    OriginalContainedProducts = productSummaries.Count == 0
                        ? new ObservableCollection<ProductSummary>()
                        : new ObservableCollection<ProductSummary>(productGroupMembers);
                    LoadingContainedProducts = false;
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    LoadingContainedProducts = false;
                    Container.Resolve<ILogger>().Error("GetProductGroupMembersError", e);
                    Messenger.Default.Send(e, "GetProductGroupMembersError");
                });
            }
        }

        #endregion

        #region SaveProductGroup

        /// <summary>
        /// Throws before any dialog opens when no group is selected. Otherwise it sends the group
        /// together with the Product_Idn of every contained product.
        /// </summary>
        public void SaveProductGroup()
        {
            if (SelectedGroup == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.SavingProductGroupStatus);
            // Example: contained products with Product_Idn 10, 11 and 12 produce the id list {10,
            // 11, 12}. The list reflects the membership at the moment of the call.
            var containedProductIdns =
                new ObservableCollection<int>(
                    ContainedProducts.Select(
                        containedProduct => containedProduct.Product_Idn));
            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginSaveProductGroup(SelectedGroup, containedProductIdns,
                SaveProductGroupCompleted,
                administrationService);
        }

        /// <summary>
        /// Copies the server-assigned ProductIdn and CustomGroupIdn back onto SelectedGroup. Later
        /// calls such as SaveProductGroupRules, GetUnitPriceDetails and ProductIdReportFilter read
        /// the ProductIdn set here.
        /// </summary>
        public void SaveProductGroupCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                var productGroup = administrationService.EndSaveProductGroup(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    // Skips the copy-back when either side is null, but still sends the message,
                    // with a possibly null payload.
                    if (SelectedGroup != null && productGroup != null)
                    {
                        SelectedGroup.ProductIdn = productGroup.ProductIdn;
                        SelectedGroup.CustomGroupIdn = productGroup.CustomGroupIdn;
                    }

                    Messenger.Default.Send(productGroup, "SaveProductGroupCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("SaveProductGroupError", e);
                    Messenger.Default.Send(e, "SaveProductGroupError");
                });
            }
        }

        #endregion

        #region Messenger_ManufacturerSummaryEventTriggered

        /// <summary>
        /// Fills manufacturer fields from a lookup reply. The work runs on the UI thread because
        /// Messenger can deliver on the sending thread.
        /// </summary>
        private void Messenger_ManufacturerSummaryEventTriggered(ManufacturerSummary summary)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // A null reply is ignored, leaving the current values in place.
                if (summary == null)
                {
                    return;
                }

                // Auto-fill the manufacturer ID
                SelectedProduct.Manufacturer_Idn = summary.Manufacturer_Idn;
                // SelectedProduct.Name receives ManufacturerName here.
                SelectedProduct.Name = summary.ManufacturerName;
            });
        }

        #endregion

        #region AddProducts

        /// <summary>
        /// Adds products that are not already present, matched by Product_Idn. Because each added
        /// item is checked against the growing list, duplicates inside the input are also added
        /// only once. Example: existing {10} with input {10, 11, 11} ends as {10, 11}.
        /// </summary>
        public void AddProducts(IEnumerable<ProductSummary> products)
        {
            // Telerik's SuspendNotifications holds back per-item change events until
            // ResumeNotifications, so a bound grid refreshes once instead of once per item.
            ContainedProducts.SuspendNotifications();

            foreach (var productSummary in products)
            {
                // The Any scan is linear per input item, so the cost grows with existing count
                // times input count.
                if (!ContainedProducts.Any(containedProduct => containedProduct.Product_Idn == productSummary.Product_Idn))
                {
                    ContainedProducts.Add(productSummary);
                }
            }

            // Raised while notifications are still suspended. Only the collection's own events are
            // held back; this is the view model's own property notification.
            RaisePropertyChanged(ContainedProductsResultCountPropertyName);
            HaveContainedProducts = ContainedProducts.Count > 0;
            ContainedProducts.ResumeNotifications();
        }

        #endregion

        #region AddProduct

        /// <summary>
        /// Fetches one product by idn and adds it on completion. Nothing is reported when the
        /// server returns no product.
        /// </summary>
        public void AddProduct(int productIdn)
        {
            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProduct(productIdn, AddProductCompleted, administrationService);
        }

        /// <summary>
        /// A null product ends the callback silently, with no message and no change.
        /// </summary>
        public void AddProductCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService)result.AsyncState;
                var product = administrationService.EndGetProduct(result);

                if (product == null)
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // save Product group members
                    if (!ContainedProducts.Any(containedProduct => containedProduct.Product_Idn == product.Product_Idn))
                    {
                        // The fetched product is converted with ToProductSummary, and the result
                        // count and flag are refreshed by hand because Add bypasses the setter.
                        ContainedProducts.Add(product.ToProductSummary());

                        RaisePropertyChanged(ContainedProductsResultCountPropertyName);
                        HaveContainedProducts = true;
                    }

                    // Auto-fill missing fields from product
                    if (SelectedGroup != null)
                    {
                        // Fills the group's manufacturer only when both the id (null or 0) and the
                        // name are empty. Here ManufacturerName receives product.Name and
                        // ManufacturerIdn receives product.Manufacturer_Idn.
                        if (SelectedGroup.ManufacturerIdn.GetValueOrDefault(0) == 0 && 
                            string.IsNullOrEmpty(SelectedGroup.ManufacturerName))
                        {
                            SelectedGroup.ManufacturerName = product.Name;
                            SelectedGroup.ManufacturerIdn = product.Manufacturer_Idn;
                        }

                        // The group name defaults to the first added product's Title. Products
                        // added later do not overwrite it.
                        if (string.IsNullOrEmpty(SelectedGroup.Name))
                        {
                            SelectedGroup.Name = product.Title;
                        }
                    }
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("GetProductError", e);
                    Messenger.Default.Send(e, "GetProductError");
                });
            }
        }

        #endregion

        #region DeleteProductGroupMembers

        /// <summary>
        /// Sends only the removals from the membership as loaded. Additions are sent separately by
        /// AddProductGroupMembers or by the id list in SaveProductGroup. It throws for a new group,
        /// a missing group or an empty snapshot.
        /// </summary>
        public void DeleteProductGroupMembers()
        {
            // An empty snapshot is rejected, so a group loaded with no members cannot go through
            // this path.
            if (NewProductGroup || SelectedGroup == null ||
                OriginalContainedProducts == null || OriginalContainedProducts.Count == 0)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            // Example: original {P1, P2, P3} and contained {P1, P3, P4} produce the list
            // [P2.Product_Idn]. P4 is ignored here.
            var productIdnsToBeDeleted = new ObservableCollection<int>();

            foreach (var containedProduct in OriginalContainedProducts)
            {
                // Contains relies on the snapshot and the contained list holding the same
                // instances, which GetProductGroupMembersCompleted guarantees for loaded members.
                if (!ContainedProducts.Contains(containedProduct))
                {
                    productIdnsToBeDeleted.Add(containedProduct.Product_Idn);
                }
            }

            // When nothing was removed, the completion message is sent right away on the calling
            // thread, with no progress dialog and no server call, so listeners see the same token
            // either way.
            if (productIdnsToBeDeleted.Count == 0)
            {
                Messenger.Default.Send("DeleteProductGroupMembersCompleted", "DeleteProductGroupMembersCompleted");

                return;
            }

            // Opened only when a request will actually be sent, because only the callback closes
            // it.
            Globals.Instance.ShowProgressDialog(StringResources.SavingProductGroupStatus);

            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginDeleteProductGroupMembers(SelectedGroup, productIdnsToBeDeleted,
                DeleteProductGroupMembersCompleted,
                administrationService);
        }

        /// <summary>
        /// Sends the same completion token that the no-op path uses, after closing the progress
        /// dialog.
        /// </summary>
        public void DeleteProductGroupMembersCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                administrationService.EndDeleteProductGroupMembers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("DeleteProductGroupMembersCompleted", "DeleteProductGroupMembersCompleted");
                });

            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("DeleteProductGroupMembersError", e);
                    Messenger.Default.Send(e, "DeleteProductGroupMembersError");
                });
            }
        }

        #endregion

        #region AddProductGroupMembers

        /// <summary>
        /// Unlike the other save calls this reads no view-model state: the caller supplies both the
        /// group and the ids.
        /// </summary>
        public void AddProductGroupMembers(ProductGroup productGroup, ObservableCollection<int> productIdns)
        {
            Globals.Instance.ShowProgressDialog(StringResources.AddingProductGroupMembersStatus);

            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginAddProductGroupMembers(productGroup, productIdns, AddProductGroupMembersCompleted,
                administrationService);
        }

        /// <summary>
        /// On success the progress dialog is closed and a string token message is sent. No local
        /// collection is changed.
        /// </summary>
        public void AddProductGroupMembersCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                administrationService.EndAddProductGroupMembers(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("AddProductGroupMembersCompleted", "AddProductGroupMembersCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("AddProductGroupMembersError", e);
                    Messenger.Default.Send(e, "AddProductGroupMembersError");
                });
            }
        }

        #endregion

        #region Product Group Rules

        /// <summary>
        /// Clears the current rules before the request, so bindings show none while it runs and a
        /// failure leaves them null.
        /// </summary>
        public void GetProductGroupRules(int productGroupIdn)
        {
            // Setting null here does not clear MatchingProducts. GetMatchingProducts does that
            // once the new rules arrive.
            ProductGroupRules = null;

            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProductGroupRules(productGroupIdn, GetProductGroupRulesCompleted,
                administrationService);
        }

        /// <summary>
        /// Assigning the rules and then calling GetMatchingProducts keeps the matching list tied to
        /// the rules just loaded.
        /// </summary>
        public void GetProductGroupRulesCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                var productRules = administrationService.EndGetProductGroupRules(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ProductGroupRules = productRules;
                    // Runs on the UI thread after the assignment, so GetMatchingProducts reads the
                    // new ProductGroupRules.
                    GetMatchingProducts();
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("GetProductGroupRulesError", e);
                    Messenger.Default.Send(e, "GetProductGroupRulesError");
                });
            }
        }

        /// <summary>
        /// Uses ProductIdn 0 when the group has none. A null rules collection is sent as an empty
        /// one, which gives the server an empty rule set to store.
        /// </summary>
        public void SaveProductGroupRules()
        {
            if (SelectedGroup == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.SavingProductGroupRulesStatus);

            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginSaveProductGroupRules(SelectedGroup.ProductIdn.GetValueOrDefault(),
                ProductGroupRules ?? new ObservableCollection<ProductRule>(), SaveProductGroupRulesCompleted,
                administrationService);
        }

        public void SaveProductGroupRulesCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                administrationService.EndSaveProductGroupRules(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("SaveProductGroupRulesCompleted", "SaveProductGroupRulesCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("SaveProductGroupRulesError", e);
                    Messenger.Default.Send(e, "SaveProductGroupRulesError");
                });
            }
        }

        /// <summary>
        /// Searches inventory products by name. Monitored and discovered products are included;
        /// ignored products, product groups, web products and data-analytics products are excluded.
        /// </summary>
        public void GetProductSummary(string filter)
        {
            var inventoryService = Container.Resolve<IInventoryService>();
            var filterObject = new ProductSummariesFilter
            {
                ProductNameFilter = filter,
                NotFilter = null,
                IncludeMonitored = true,
                IncludeDiscovered = true,
                IncludeIgnored = false,
                IncludeProductGroups = false,
                IncludeWebProducts = false,
                IncludeDataAnalytics = false
            };
            inventoryService.BeginGetProductSummariesByProductSummariesFilter(filterObject, GetProductSummaryCompleted, inventoryService);
        }

        /// <summary>
        /// Converts the summaries into display rows on the callback thread, then sends them on the
        /// UI thread under "GetProductSummaryCompleted".
        /// </summary>
        public void GetProductSummaryCompleted(IAsyncResult result)
        {
            try
            {
                var inventoryService = (IInventoryService)result.AsyncState;
                var productSummaries = inventoryService.EndGetProductSummariesByProductSummariesFilter(result);

                // CreateProductSummaryDetailSummaryList materializes its list, so the rows are
                // built once here and not on each enumeration by listeners.
                var displaySummaries = CreateProductSummaryDetailSummaryList(productSummaries);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Messenger.Default.Send(displaySummaries, "GetProductSummaryCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("GetProductSummaryError", e);
                    Messenger.Default.Send(e, "GetProductSummaryError");
                });
            }
        }

        /// <summary>
        /// Resolves the current rules into matching products on the server. It always clears the
        /// previous result first.
        /// </summary>
        public void GetMatchingProducts()
        {
            // Setting null also sets HaveMatchingProducts false through the setter.
            MatchingProducts = null;

            // With no rules there is nothing to resolve. The loading flag is never raised, so no
            // spinner appears.
            if (ProductGroupRules == null || ProductGroupRules.Count == 0)
            {
                return;
            }

            LoadingMatchingProducts = true;

            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginResolveDynamicProductRules(ProductGroupRules, GetMatchingProductsCompleted,
                administrationService);
        }

        /// <summary>
        /// Failures here are logged and sent under the "GetProductSummaryError" token.
        /// </summary>
        public void GetMatchingProductsCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                var productSummaries = administrationService.EndResolveDynamicProductRules(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The loading flag is cleared before the result is assigned. In the error path
                    // it is cleared too, apart from the authentication early return.
                    LoadingMatchingProducts = false;
                    MatchingProducts = productSummaries;
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    LoadingMatchingProducts = false;
                    Container.Resolve<ILogger>().Error("GetProductSummaryError", e);
                    Messenger.Default.Send(e, "GetProductSummaryError");
                });
            }
        }

        #endregion

        #region Unit Price

        /// <summary>
        /// Requires a group that has a ProductIdn, and throws otherwise. SetupProductGroup calls it
        /// only for monitored groups that are not new.
        /// </summary>
        public void GetUnitPriceDetails()
        {
            if (selectedGroup == null || !selectedGroup.ProductIdn.HasValue)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            var advisorService = Container.Resolve<IAdvisorService>();
            advisorService.BeginGetUnitPriceDetails(selectedGroup.ProductIdn.Value, GetUnitPriceDetailsCompleted, advisorService);
        }

        /// <summary>
        /// Errors are only logged. No message is sent, so the screen keeps its previous unit price
        /// details.
        /// </summary>
        public void GetUnitPriceDetailsCompleted(IAsyncResult result)
        {
            try
            {
                var advisorService = (IAdvisorService) result.AsyncState;
                var productUnitPriceDetails = advisorService.EndGetUnitPriceDetails(result);

                // ProductUnitPriceDetails is an inherited bindable property, and it is assigned on
                // the UI thread for that reason.
                Globals.Instance.InvokeOnUiThread(() => { ProductUnitPriceDetails = productUnitPriceDetails; });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("ProductUnitPriceDetails", e);
                });
            }
        }

        /// <summary>
        /// Needs a group with a ProductIdn and loaded price details, and throws before any dialog
        /// opens otherwise.
        /// </summary>
        public override void SaveUnitPriceDetails()
        {
            if (selectedGroup == null || !selectedGroup.ProductIdn.HasValue || ProductUnitPriceDetails == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            // Example: with UseOverriddenPrice false and OverriddenUnitPrice 12.5, the value sent
            // is 0.0. The stale override is zeroed on this object before the request.
            if (!ProductUnitPriceDetails.UseOverriddenPrice)
            {
                ProductUnitPriceDetails.OverriddenUnitPrice = 0.0;
            }

            Globals.Instance.ShowProgressDialog(StringResources.SavingUnitPriceInformationStatus);

            var advisorService = Container.Resolve<IAdvisorService>();
            advisorService.BeginSaveUnitPriceDetails(ProductUnitPriceDetails, selectedGroup.ProductIdn.Value,
                SaveUnitPriceDetailsCompleted, advisorService);
        }

        public void SaveUnitPriceDetailsCompleted(IAsyncResult result)
        {
            try
            {
                var advisorService = (IAdvisorService) result.AsyncState;
                advisorService.EndSaveUnitPriceDetails(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("SaveUnitPriceDetailsCompleted", "SaveUnitPriceDetailsCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("SaveUnitPriceDetailsError", e);
                    Messenger.Default.Send(e, "SaveUnitPriceDetailsError");
                });
            }
        }

        #endregion

        #region Product Reclamation

        /// <summary>
        /// Loads the group's reclamation settings. A group with no ProductIdn gets the template or
        /// application defaults instead of a server lookup by id.
        /// </summary>
        public override void GetProductReclamation()
        {
            var administrationService = Container.Resolve<IAdministrationService>();

            // A null ProductIdn is treated like a missing group.
            if (SelectedGroup == null || SelectedGroup.ProductIdn == null)
            {
                LoadReclamationDefaults();

                return;
            }

            administrationService.BeginGetProductGroupReclamation(SelectedGroup.ProductIdn.GetValueOrDefault(),
                GetProductReclamationCompleted, administrationService);
        }

        /// <summary>
        /// Fetches defaults with a lambda callback and null async state. The proxy is captured by
        /// the closure instead of being carried in AsyncState.
        /// </summary>
        private void LoadReclamationDefaults()
        {
            var administrationService = Container.Resolve<IAdministrationService>();

            // An exception thrown by the End call is reported the way the other callbacks
            // report theirs.
            administrationService.BeginGetReclamationTemplateOrAppDefaults(asyncResult =>
            {
                // Without this try, an exception from the End call would escape on the callback
                // thread and never be logged.
                try
                {
                var reclamationTemplate = administrationService.EndGetReclamationTemplateOrAppDefaults(asyncResult);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Replaces the computer groups with the template's groups, converted to the
                    // SAM type, and copies the template's email settings into
                    // ReclamationEmailInfo.
                    ReclamationComputerGroups =
                            new ObservableCollection<SAMComputerGroup>(
                                reclamationTemplate.ComputerGroups.Select(cg => cg.ToSAMComputerGroup()));

                    ProductReclamation = reclamationTemplate.ProductReclamation;
                    ReclamationEmailInfo.DoSendEmail = reclamationTemplate.ProductReclamation.SendAnEmail;
                    ReclamationEmailInfo.EmailDistributionList =
                        reclamationTemplate.ProductReclamation.DistributionList;
                });
                }
                catch (Exception e)
                {
                    if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    {
                        return;
                    }

                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Container.Resolve<ILogger>().Error("GetProductReclamationError", e);
                        RaiseGetProductReclamationError(e);
                    });
                }
            }, null);

        }

        /// <summary>
        /// Uses the stored settings when both they and their ProductReclamation exist, and
        /// otherwise falls back to defaults. Completion is raised right away in both branches, so
        /// in the fallback branch it comes before the defaults' own async call finishes.
        /// </summary>
        public override void GetProductReclamationCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                var reclamationSettings = administrationService.EndGetProductGroupReclamation(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (reclamationSettings != null && reclamationSettings.ProductReclamation != null)
                    {
                        // Name and version are then overwritten from SelectedGroup. The group
                        // record wins over whatever the stored reclamation held.
                        ProductReclamation = reclamationSettings.ProductReclamation;

                        // These fields now come from the Product Group record
                        ProductReclamation.ProductName = SelectedGroup.Name;
                        ProductReclamation.ProductVersion = SelectedGroup.Version;

                        ReclamationEmailInfo.DoSendEmail = reclamationSettings.ProductReclamation.SendAnEmail;
                        ReclamationEmailInfo.EmailDistributionList =
                            reclamationSettings.ProductReclamation.DistributionList;

                        UninstallPackageInfos = reclamationSettings.UninstallPackageInfos;

                        var computerGroupSummaries =
                            reclamationSettings.ComputerGroups.Select(s => s.ToSAMComputerGroup());

                        ReclamationComputerGroups = new ObservableCollection<SAMComputerGroup>(computerGroupSummaries);
                        ValidateAndUpdateUninstallPackageDisplay();
                    }
                    else
                    {
                        // Starts a second async request, whose result arrives after
                        // RaiseGetProductReclamationCompleted below has run.
                        LoadReclamationDefaults();
                    }

                    // Raised after the settings branch has called
                    // ValidateAndUpdateUninstallPackageDisplay, so listeners see updated display
                    // text in that case.
                    RaiseGetProductReclamationCompleted();
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("GetProductReclamationError", e);
                    RaiseGetProductReclamationError(e);
                });
            }
        }

        /// <summary>
        /// Gathers the reclamation object, email settings, computer groups and uninstall packages
        /// into one settings object and saves it with SelectedGroup. The progress dialog opens
        /// first and is closed in the completion helpers.
        /// </summary>
        public override void SetProductReclamation()
        {
            Globals.Instance.ShowProgressDialog(StringResources.SavingProductReclamationStatus);
            var rs = new ProductGroupReclamationSettings();

            // The email choices live in ReclamationEmailInfo while the screen is being edited, so
            // they are copied back onto the reclamation object before sending.
            ProductReclamation.SendAnEmail = ReclamationEmailInfo.DoSendEmail;
            ProductReclamation.DistributionList = ReclamationEmailInfo.EmailDistributionList;
            // The reclamation object is assigned to rs before ConsoleUser_Idn is set. The id is
            // written onto that same object, which rs still holds.
            rs.ProductReclamation = ProductReclamation;
            // set the console user idn to the currently logged in console user
            ProductReclamation.ConsoleUser_Idn = Globals.Instance.ConsoleUserIdn;

            // Computer groups are converted back to summaries. When the list is null or empty,
            // rs.ComputerGroups is not assigned at all.
            var oc = new ObservableCollection<ComputerGroupSummary>();
            if (ReclamationComputerGroups != null && ReclamationComputerGroups.Count > 0)
            {
                foreach (var cg in ReclamationComputerGroups)
                {
                    oc.Add(cg.ToComputerGroupSummary());
                }

                rs.ComputerGroups = oc;
            }

            // Sent as held. The getter turns a null collection into an empty one.
            rs.UninstallPackageInfos = UninstallPackageInfos;

            var administrationService = Container.Resolve<IAdministrationService>();
            administrationService.BeginSaveProductGroupReclamation(SelectedGroup, rs, SetProductReclamationCompleted, administrationService);
        }

        /// <summary>
        /// On success it closes the dialog and raises completion through the helper. Failures go to
        /// the error helper, apart from the authentication early return.
        /// </summary>
        public override void SetProductReclamationCompleted(IAsyncResult result)
        {
            try
            {
                var administrationService = (IAdministrationService) result.AsyncState;
                administrationService.EndSaveProductGroupReclamation(result);

                // Passes the current ProductReclamation through, so the helper assigns that same
                // object back before raising completion.
                CloseProgressAndFireSetProductReclamationCompletedEvent(ProductReclamation);
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }
                CloseProgressAndFireProductReclamationErrorEvent(e);
            }
        }
        #endregion Product Reclamation

        /// <summary>
        /// Marshals closing, logging and raising the error event to the UI thread as a single step.
        /// </summary>
        private void CloseProgressAndFireProductReclamationErrorEvent(Exception e)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                Globals.Instance.CloseProgressDialog();
                Container.Resolve<ILogger>().Error("SetProductReclamationError", e);
                RaiseSetProductReclamationError(e);
            });
        }

        /// <summary>
        /// Closes the dialog and assigns the reclamation before raising completion, so handlers
        /// read the saved value.
        /// </summary>
        private void CloseProgressAndFireSetProductReclamationCompletedEvent(SLM_ProductReclamation reclamation)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                Globals.Instance.CloseProgressDialog();

                ProductReclamation = reclamation;

                RaiseSetProductReclamationCompleted();
            });
        }

        /// <summary>
        /// Sets the text describing the uninstall package and returns whether a valid package is
        /// set. It returns false when the reclamation has no valid package or when any package
        /// entry lacks an id or name.
        /// </summary>
        public override bool ValidateAndUpdateUninstallPackageDisplay()
        {
            // A package counts as set only with an id above 0 and a non-blank name. Example: id 5
            // with a blank name clears the display and returns false.
            if (ProductReclamation == null || 
                ProductReclamation.UninstallPackage_Idn == null || 
                ProductReclamation.UninstallPackage_Idn <= 0 ||
                string.IsNullOrWhiteSpace(ProductReclamation.UninstallPackage))
            {
                // there is no uninstall package
                UninstallPackageDisplay = string.Empty;
                return false;
            }

            string reclamationUninstallPackage = ProductReclamation.UninstallPackage;
            // Starts from the reclamation's own package name. With no entries in
            // UninstallPackageInfos that name is shown and true is returned.
            var display = reclamationUninstallPackage;

            // loop through uninstall packages and validate that there is one for each product in the group
            foreach (var ups in UninstallPackageInfos)
            {
                // Example: reclamation package "A" with entries A and B sets the text to
                // MultipleUninstallPackages. The loop keeps going so later entries are still
                // checked for missing ids.
                if (ups.UninstallPackageName != reclamationUninstallPackage)
                {
                    display = StringResources.MultipleUninstallPackages; // handles multiple uninstall packages
                }

                // A missing entry ends the check at once with the missing-package text. This
                // overrides the multiple-package text even when an earlier entry had already set
                // it.
                if (ups.UninstallPackageID == null || ups.UninstallPackageID <= 0 ||
                    string.IsNullOrWhiteSpace(ups.UninstallPackageName))
                {
                    UninstallPackageDisplay = StringResources.MissingUninstallPackages; // if there is a uninstall package missing, then set the display to error
                    return false;
                }
            }
            // Reached only when every entry has an id above 0 and a name, so the result is either
            // the single name or the multiple-package text.
            UninstallPackageDisplay = display;
            return true;
        }

        /// <summary>
        /// Prepares tab state for the current group: reclamation name and version, the original
        /// status, the monitored flag, unit price and allocations. It ends by raising
        /// OnSelectedGroupChanged.
        /// </summary>
        public void SetupProductGroup()
        {
            if (selectedGroup != null)
            {
                // These fields now come from the Product Group record
                ProductReclamation.ProductName = selectedGroup.Name;
                ProductReclamation.ProductVersion = selectedGroup.Version;
            }

            // A missing group defaults to Monitored. Otherwise the group's Action is kept as the
            // status the screen started with.
            OriginalStatus = selectedGroup == null ? InventoryStatus.Monitored : selectedGroup.Action;

            // Unit price is requested only for monitored groups that already exist, because
            // GetUnitPriceDetails throws without a ProductIdn.
            if (OriginalStatus == InventoryStatus.Monitored)
            {
                MonitoredProduct = true;
                if (!NewProductGroup)
                {
                    GetUnitPriceDetails();
                }
            }
            else
            {
                MonitoredProduct = false;
            }

            // Allocations are requested with 0 when there is no group or no ProductIdn.
            GetProductAllocations(SelectedGroup == null ? 0 : SelectedGroup.ProductIdn.GetValueOrDefault());
            // Raised last, so handlers see the finished status and flags.
            CallOnSelectedGroupChanged();
        }

        /// <summary>
        /// Builds display rows with a combined name-and-version label, the product idn, and the
        /// full detail. ToList runs the projection once. A null input makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public static IEnumerable<ProductSummaryDetailSummary> CreateProductSummaryDetailSummaryList(IEnumerable<ProductSummaryDetail> productSummaries)
        {
            // using linq select
            return
                productSummaries.Select(productSummary => new ProductSummaryDetailSummary()
                {
                    DisplayName = Utils.GetProductNameVersion(productSummary),
                    Idn = productSummary.Product_Idn,
                    SummaryDetail = productSummary
                }).ToList();
        }

        /// <summary>
        /// Gives 0 when the group has no ProductIdn, for example before SaveProductGroupCompleted
        /// copies one back.
        /// </summary>
        public override int ProductIdReportFilter { get => SelectedGroup.ProductIdn.GetValueOrDefault(0); }

        /// <summary>
        /// Product-level load and save are not used for a group. GetProductGroup and
        /// SaveProductGroup do that work, and these overrides throw if they are called.
        /// </summary>
        public override void GetProduct(int productIdn)
        {
            throw new NotSupportedException();
        }

        public override void SaveProduct()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// An explicit interface member that forwards to the inherited IsInDesignMode, so code that
        /// holds only the IViewModelBase interface sees the same value.
        /// </summary>
        bool IViewModelBase.IsInDesignMode
        {
            get
            {
                return IsInDesignMode;
            }
        }
    }
}
