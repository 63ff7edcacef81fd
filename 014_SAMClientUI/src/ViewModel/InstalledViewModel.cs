/*
 * Loads, shows, filters, exports and acts on the list of installed products, talking to the
 * inventory, administration and licensing services through asynchronous Begin/End calls whose
 * callbacks move every state change onto the UI thread. A load starts in
 * ClearAndGetProductSummaryResults: it asks for a total count, and its callback then requests
 * pages of 10000 rows, each page callback asking for the next until the list reaches the total.
 * The flags LoadingResults, ShouldCancelSearch and SearchPending are shared by these callbacks,
 * the cancel command and filter changes, so a load in flight can be dropped, restarted with a new
 * filter or resumed later. Changes to the selection re-evaluate command availability and, while
 * the licenses tab is active, fetch license data for the first selected product. Group rows get
 * their members through two chained administration calls, and Export writes the given rows to a
 * UTF-8 CSV file chosen by the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Common;
using static SAM.Client.UI.Common.Constants;
using SAM.Client.UI.Converters;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using ILogger = SAM.Client.UI.Logging.ILogger;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using ProductAction = SAM.Client.UI.AdministrationService.ProductAction;
using InventoryFilter = SAM.Client.UI.InventoryService.InventoryFilter;
using System.Windows.Controls;
using Telerik.Windows.Data;
using System.Collections.ObjectModel;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// View model for the installed products.
    /// </summary>
    public class InstalledViewModel : ViewModelBase, IInstalledViewModel
    {
        /// <summary>
        /// Every event starts with an empty delegate, so the callbacks below can raise them without
        /// a null check even when no view has subscribed.
        /// </summary>
        public event EventHandler OnGetProductGroupMembersCompleted = delegate { };
        public event ExceptionEventHandler OnGetProductGroupMembersError = delegate { };

        /// <summary>
        /// Raised from GetProductLicenseInfoCompleted when the license request fails for a reason
        /// that did not lead to an authentication prompt.
        /// </summary>
        public event ExceptionEventHandler OnGetProductLicensesError = delegate { };

        /// <summary>
        /// Carries the file name without its folder (SafeFileName) once Export has written the
        /// whole file.
        /// </summary>
        public event StringEventHandler OnExportProductSummaryCompleted = delegate { };
        public event ExceptionEventHandler OnExportProductSummaryError = delegate { };

        /// <summary>
        /// Raised both when the last page of a load has been added and when CancelSearch stops a
        /// load, so listeners see one end-of-load signal either way.
        /// </summary>
        public event EventHandler OnGetProductSummaryResultsCompleted = delegate { };
        public event ExceptionEventHandler OnGetProductSummaryResultsError = delegate { };
        /// <summary>
        /// Raised when the group lookup fails, including the case where the service returns no
        /// group for the product id.
        /// </summary>
        public event ExceptionEventHandler OnGetProductGroupError = delegate { };

        public event ExceptionEventHandler OnPrintProductSummaryError = delegate { };

        /// <summary>
        /// ExportSelected and ExportAll only raise these; neither passes any rows, and Export takes
        /// the collection to write as its argument.
        /// </summary>
        public event EventHandler OnExportSelectedProducts = delegate { };
        public event EventHandler OnExportAllProducts = delegate { };

        /// <summary>
        /// Forwarded from the MoveProductsToStatusCommand that MoveProducts creates on each call,
        /// so subscribers attach once here rather than to every short-lived command.
        /// </summary>
        public event BoolEventHandler OnSetSelectedProductsActionCompleted = delegate { };
        public event ExceptionEventHandler OnSetSelectedProductsActionError = delegate { };
        /// <summary>
        /// Services and the logger are resolved from this container each time they are needed; no
        /// service instance is kept in a field.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// These three converters are created on first use by NumConverter, RecStatusConverter and
        /// ProductStatusConverter, and Export uses them to turn numbers and statuses into CSV cell
        /// text.
        /// </summary>
        private NumberConverter numberConverter;
        private ReclamationStatusConverter recStatusConverter;
        private StatusConverter productStatusConverter;

        public const string SearchTextPropertyName = "SearchText";
        private string searchText = "test";

        public const string SelectedInventoryFilterPropertyName = "SelectedInventoryFilter";
        /// <summary>
        /// The filter that drives count and page requests, Print and the computer-group restriction
        /// in GetProductGroupMembers.
        /// </summary>
        private InventoryFilter selectedInventoryFilter;

        public const string SummaryInstalledPropertyName = "SummaryInstalled";
        /// <summary>
        /// Starts as an empty collection rather than null, and loads fill it in place with Clear
        /// and AddRange while change notifications are suspended.
        /// </summary>
        private RadObservableCollection<ProductSummary> summaryInstalled = new RadObservableCollection<ProductSummary>();
        public const string SummaryInstalledTotalCountPropertyName = "SummaryInstalledTotalCount";
        /// <summary>
        /// The total reported by the count request; comparing it with SummaryInstalled.Count
        /// decides whether another page is requested and whether resuming is offered.
        /// </summary>
        private int summaryInstalledTotalCount;
        public const string LoadingPercentPropertyName = "LoadingPercent";
        /// <summary>
        /// Written directly by the ResultCount and LoadingCount getters through an out argument,
        /// which skips the LoadingPercent setter, so those getters raise the change themselves.
        /// </summary>
        private double loadingPercent;

        public const string ResumeSearchAvailablePropertyName = "ResumeSearchAvailable";
        /// <summary>
        /// True when a load stopped with fewer rows than SummaryInstalledTotalCount, which is what
        /// enables ResumeSearchCommand.
        /// </summary>
        private bool resumeSearchAvailable;

        public const string ProductSummarySortColumnPropertyName = "ProductSummarySortColumn";
        private InstalledProductSummaryColumn productSummarySortColumn;

        public const string ProductSummarySortDirectionPropertyName = "ProductSummarySortDirection";
        private ListSortDirection productSummarySortDirection;

        public const string HaveResultsPropertyName = "HaveResults";
        /// <summary>
        /// Starts true so an empty-results state is not shown before the first load has run.
        /// </summary>
        private bool haveResults = true;

        public const string LoadingResultsPropertyName = "LoadingResults";
        /// <summary>
        /// InventoryFilterChanged reads this field directly, so it sees the same value as the
        /// LoadingResults property.
        /// </summary>
        private bool loadingResults;

        public const string HaveProductLicenseResultsPropertyName = "HaveProductLicenseResults";
        /// <summary>
        /// Starts true for the same reason as haveResults, before any license request has
        /// completed.
        /// </summary>
        private bool haveProductLicenseResults = true;

        public const string LoadingProductLicenseResultsPropertyName = "LoadingProductLicenseResults";
        private bool loadingProductLicenseResults;

        public const string SelectedProductsPropertyName = "SelectedProducts";
        /// <summary>
        /// Null until the view assigns a selection; every member that reads it checks for null
        /// first.
        /// </summary>
        private ObservableCollection<ProductSummary> selectedProducts;

        public const string FirstSelectedProductPropertyName = "FirstSelectedProduct";

        public const string FirstSelectedProductLicensesPropertyName = "FirstSelectedProductLicenses";
        private ObservableCollection<ProductLicenseInfo> firstSelectedProductLicenses;

        public const string IsLicensesTabActivePropertyName = "IsLicensesTabActive";
        private bool isLicensesTabActive;

        /// <summary>
        /// Private, yet the SelectedProducts setter raises it, because SingleSelectedProduct has no
        /// setter of its own and is recomputed from the selection.
        /// </summary>
        private const string SingleSelectedProductPropertyName = "SingleSelectedProduct";

        public const string ResultCountPropertyName = "ResultCount";
        /// <summary>
        /// ResultCount and LoadingCount are raised together by UpdateDisplayCount; their getters
        /// build the text on each read.
        /// </summary>
        public const string LoadingCountPropertyName = "LoadingCount";

        public const string ContainedProductsPropertyName = "ContainedProducts";
        private ObservableCollection<ProductSummary> containedProducts;

        public const string IsProductPropertiesPanelCollapsedPropertyName = "IsProductPropertiesPanelCollapsed";
        private bool isProductPropertiesPanelCollapsed;

        public const string IsProductFiltersPanelCollapsedPropertyName = "IsProductFiltersPanelCollapsed";
        private bool isProductFiltersPanelCollapsed;

        /// <summary>
        /// There is no backing field for this name; the value lives in Globals and
        /// DataChangedMustRecalculateUpdated raises the change.
        /// </summary>
        public const string DataChangedMustRecalculatePropertyName = "DataChangedMustRecalculate";

        /// <summary>
        /// The container is stored before anything else because every service call and log entry
        /// resolves through it.
        /// </summary>
        public InstalledViewModel(IUnityContainer container)
        {
            unityContainer = container;
            
            // In design mode no messages are registered and PropertyChanged is not hooked, so a
            // designer instance never triggers loads or license requests.
            if (IsInDesignMode == false)
            {
                // The string payload of this message is ignored; the handler simply runs
                // RefreshProducts, which also defers to a load already in flight.
                Messenger.Default.Register<string>(this, "RefreshInstalledFilterView", RefreshInstalledFilterView);
                Messenger.Default.Register<bool>(this, Constants.HasEditRightUpdated, HasEditRightUpdated);
                Messenger.Default.Register<bool>(this, Constants.DataChangedMustRecalculateUpdated, DataChangedMustRecalculateUpdated);

                // The view model listens to its own PropertyChanged, so the reactions in
                // ModelPropertyChanged run after the setters of SelectedProducts and
                // IsLicensesTabActive have stored their new values.
                PropertyChanged += ModelPropertyChanged;
            }
        }

        /// <summary>
        /// Reacts to two of this class's own property changes; every other property name falls
        /// through the switch with no effect.
        /// </summary>
        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case SelectedProductsPropertyName:
                    // The flag is cleared before the call, otherwise GetProductLicenseInfo would
                    // see the previous product's licenses as already retrieved and skip the
                    // request for the new selection.
                    IsLicenseInfoRetrievedForSelectedProduct = false;
                    GetProductLicenseInfo();
                    // These three commands depend on the selection or the loaded rows, and the
                    // SelectedProducts setter does not raise them itself, so their enablement is
                    // refreshed here.
                    PrintCommand.RaiseCanExecuteChanged();
                    LaunchNormalizedProductComputerDetailsReportCommand.RaiseCanExecuteChanged();
                    ExportAllCommand.RaiseCanExecuteChanged();
                    break;
                case IsLicensesTabActivePropertyName:
                    // Activating the tab fetches licenses only if they have not been fetched for
                    // the current selection; switching back and forth does not repeat the request.
                    GetProductLicenseInfo();
                    break;
            }
        }

        /// <summary>
        /// Base cleanup runs first, then the string and bool message registrations for the two
        /// named handlers are removed.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister<string>(this, RefreshInstalledFilterView);
            Messenger.Default.Unregister<bool>(this, HasEditRightUpdated);
        }

        /// <summary>
        /// Stores the new filter and then either starts a load or defers to the load in flight; the
        /// order matters because both paths read SelectedInventoryFilter later.
        /// </summary>
        public void InventoryFilterChanged(InventoryFilter inventoryFilter)
        {
            SelectedInventoryFilter = inventoryFilter;

            // While loading, the next count or page callback sees ShouldCancelSearch and
            // SearchPending together, drops its data and calls ClearAndGetProductSummaryResults,
            // which picks up the filter just stored.
            if (loadingResults)
            {
                SearchPending = true;
                ShouldCancelSearch = true;
            }
            else
            {
                // CanExecute is !LoadingResults, so in this branch it is expected to be true; the
                // check keeps the command's own rule in one place.
                if (RefreshProductsCommand.CanExecute(null))
                {
                    RefreshProductsCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Gets the number converter
        /// </summary>
        public NumberConverter NumConverter
        {
            // Created on first access and reused for every later row, the same pattern as the next
            // two converters.
            get { return numberConverter ?? (numberConverter = new NumberConverter()); }
        }

        /// <summary>
        /// Gets the ReclamationStatus converter
        /// </summary>
        public ReclamationStatusConverter RecStatusConverter
        {
            get { return recStatusConverter ?? (recStatusConverter = new ReclamationStatusConverter()); }
        }

        /// <summary>
        /// Gets the ProductStatus converter
        /// </summary>
        public StatusConverter ProductStatusConverter
        {
            get { return productStatusConverter ?? (productStatusConverter = new StatusConverter()); }
        }

        public string SearchText
        {
            get
            {
                return searchText;
            }

            set
            {
                // Each setter in this class returns early on an equal value, so bindings and
                // listeners get no change event for a repeated assignment.
                if (searchText == value)
                {
                    return;
                }

                searchText = value;
                RaisePropertyChanged(SearchTextPropertyName);
            }
        }

        public InventoryFilter SelectedInventoryFilter
        {
            get
            {
                return selectedInventoryFilter;
            }

            set
            {
                // Assigning the same filter instance again raises nothing; InventoryFilterChanged
                // starts its refresh regardless of whether this setter raised a change.
                if (selectedInventoryFilter == value)
                {
                    return;
                }

                selectedInventoryFilter = value;
                RaisePropertyChanged(SelectedInventoryFilterPropertyName);
            }
        }

        /// <summary>
        /// Gets the SummaryInstalled property.
        /// </summary>
        public RadObservableCollection<ProductSummary> SummaryInstalled
        {
            get { return summaryInstalled; }

            // Replacing the whole collection recomputes HaveResults and the count text; loads that
            // fill the existing collection set HaveResults themselves instead.
            set
            {
                if (summaryInstalled == value)
                {
                    return;
                }

                summaryInstalled = value;
                RaisePropertyChanged(SummaryInstalledPropertyName);

                // A null collection and an empty one are both treated as having no results.
                if(summaryInstalled == null || summaryInstalled.Count == 0)
                {
                    HaveResults = false;
                }
                else
                {
                    HaveResults = true;
                }

                UpdateDisplayCount();
            }
        }

        /// <summary>
        /// Gets the SummaryInstalledTotalCount property.
        /// </summary>
        public int SummaryInstalledTotalCount
        {
            get { return summaryInstalledTotalCount; }

            set
            {
                if (summaryInstalledTotalCount == value)
                {
                    return;
                }

                summaryInstalledTotalCount = value;
                RaisePropertyChanged(SummaryInstalledTotalCountPropertyName);
            }
        }

        /// <summary>
        /// Gets the LoadingPercent property.
        /// </summary>
        public double LoadingPercent
        {
            get { return loadingPercent; }

            set
            {
                // Double.Equals is used, so a NaN assigned twice counts as equal and raises only
                // once.
                if (loadingPercent.Equals(value))
                {
                    return;
                }

                loadingPercent = value;
                RaisePropertyChanged(LoadingPercentPropertyName);
            }
        }

        /// <summary>
        /// Gets the ResumeSearchAvailable property.
        /// </summary>
        public bool ResumeSearchAvailable
        {
            get { return resumeSearchAvailable; }

            set
            {
                if (resumeSearchAvailable == value)
                {
                    return;
                }

                resumeSearchAvailable = value;
                RaisePropertyChanged(ResumeSearchAvailablePropertyName);
                // ResumeSearchCommand's CanExecute reads this flag, so the button's state is
                // refreshed with every change.
                ResumeSearchCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the ProductSummarySortColumn property.
        /// </summary>
        public InstalledProductSummaryColumn ProductSummarySortColumn
        {
            get { return productSummarySortColumn; }

            set
            {
                if (productSummarySortColumn == value)
                {
                    return;
                }

                productSummarySortColumn = value;
                RaisePropertyChanged(ProductSummarySortColumnPropertyName);
            }
        }

        /// <summary>
        /// Gets the ProductSummarySortDirection property.
        /// </summary>
        public ListSortDirection ProductSummarySortDirection
        {
            get { return productSummarySortDirection; }

            set
            {
                if (productSummarySortDirection == value)
                {
                    return;
                }

                productSummarySortDirection = value;
                RaisePropertyChanged(ProductSummarySortDirectionPropertyName);
            }
        }

        /// <summary>
        /// Gets the HaveResults property.
        /// </summary>
        public bool HaveResults
        {
            get { return haveResults; }

            set
            {
                if (haveResults == value)
                {
                    return;
                }

                haveResults = value;
                RaisePropertyChanged(HaveResultsPropertyName);
                // The count text depends on HaveResults, so it is rebuilt whenever this changes.
                UpdateDisplayCount();
            }
        }

        /// <summary>
        /// Gets the LoadingResults property.
        /// </summary>
        public bool LoadingResults
        {
            get { return loadingResults; }

            set
            {
                if (loadingResults == value)
                {
                    return;
                }

                loadingResults = value;
                // Besides the flag itself, the count text depends on the loading state and is
                // rebuilt.
                RaisePropertyChanged(LoadingResultsPropertyName);
                UpdateDisplayCount();

                // CancelSearchCommand is enabled by LoadingResults and RefreshProductsCommand by
                // its negation, so exactly one of the two is available at any moment.
                CancelSearchCommand.RaiseCanExecuteChanged();
                RefreshProductsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the HaveProductLicenseResults property.
        /// </summary>
        public bool HaveProductLicenseResults
        {
            get { return haveProductLicenseResults; }

            set
            {
                if (haveProductLicenseResults == value)
                {
                    return;
                }

                haveProductLicenseResults = value;
                RaisePropertyChanged(HaveProductLicenseResultsPropertyName);
            }
        }

        /// <summary>
        /// Gets the LoadingProductLicenseResults property.
        /// </summary>
        public bool LoadingProductLicenseResults
        {
            get { return loadingProductLicenseResults; }

            set
            {
                if (loadingProductLicenseResults == value)
                {
                    return;
                }

                loadingProductLicenseResults = value;
                RaisePropertyChanged(LoadingProductLicenseResultsPropertyName);
            }
        }

        /// <summary>
        /// Gets the SelectedProducts property.
        /// </summary>
        public ObservableCollection<ProductSummary> SelectedProducts
        {
            get { return selectedProducts; }

            set
            {
                if (selectedProducts == value)
                {
                    return;
                }

                // Only replacing the collection reaches this code; items added to or removed from
                // the same ObservableCollection raise none of these notifications or command
                // updates.
                selectedProducts = value;
                RaisePropertyChanged(SelectedProductsPropertyName);
                // SingleSelectedProduct and FirstSelectedProduct are computed from the selection,
                // so their bindings are told to re-read them as well.
                RaisePropertyChanged(SingleSelectedProductPropertyName);
                RaisePropertyChanged(FirstSelectedProductPropertyName);

                // The move commands use CanMove, which needs a non-empty selection without group
                // members, and export-selected needs at least one selected row.
                MoveToMonitoredCommand.RaiseCanExecuteChanged();
                MoveToDiscoveredCommand.RaiseCanExecuteChanged();
                MoveToIgnoredCommand.RaiseCanExecuteChanged();
                ExportSelectedCommand.RaiseCanExecuteChanged();

                UpdateDisplayCount();
            }
        }

        /// <summary>
        /// Gets the FirstSelectedProduct property.
        /// </summary>
        public ProductSummary FirstSelectedProduct
        {
            get
            {
                // Returns the item at index 0 of the selection, or null when the selection is null
                // or empty; the license lookup and the licenses view depend on it.
                if (selectedProducts != null && selectedProducts.Count > 0)
                {
                    return selectedProducts[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the FirstSelectedProductLicenses property.
        /// </summary>
        public ObservableCollection<ProductLicenseInfo> FirstSelectedProductLicenses
        {
            get { return firstSelectedProductLicenses; }

            set
            {
                if (firstSelectedProductLicenses == value)
                {
                    return;
                }

                firstSelectedProductLicenses = value;
                RaisePropertyChanged(FirstSelectedProductLicensesPropertyName);
                // The license flag follows the same null-or-empty rule as HaveResults does for the
                // product list.
                if (firstSelectedProductLicenses == null || firstSelectedProductLicenses.Count == 0)
                {
                    HaveProductLicenseResults = false;
                }
                else
                {
                    HaveProductLicenseResults = true;
                }
            }
        }

        /// <summary>
        /// Gets the IsLicensesTabActive property.
        /// </summary>
        public bool IsLicensesTabActive
        {
            get
            {
                return isLicensesTabActive;
            }

            set
            {
                if (isLicensesTabActive == value)
                {
                    return;
                }

                isLicensesTabActive = value;
                RaisePropertyChanged(IsLicensesTabActivePropertyName);
            }
        }

        /// <summary>
        /// Gets or sets whether or not product License information has been retreived for the currently selected product.
        /// </summary>
        public bool IsLicenseInfoRetrievedForSelectedProduct { get; set; }


        /// <summary>
        /// Wraps the first selected product for an auto-complete display; because Select is lazy
        /// and FirstOrDefault stops after one item, only that first wrapper is built.
        /// </summary>
        public AutoCompleteDisplaySummary SingleSelectedProduct
        {
            get
            {
                // A null selection gives null, and an empty one gives null through FirstOrDefault.
                if (SelectedProducts == null)
                {
                    return null;
                }
                return SelectedProducts
                    .Select(p => new AutoCompleteDisplaySummary
                    {
                        DisplayName = Utils.GetProductNameVersion(p),
                        Idn = p.Product_Idn,
                        Original = p
                    })
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns a deferred query, so the ids reflect the selection at the time it is enumerated;
        /// LaunchNormalizedProductComputerDetailsReport takes a snapshot with ToArray.
        /// </summary>
        public IEnumerable<int> SelectedProductIds
        {
            get
            {
                if (SelectedProducts != null)
                {
                    return SelectedProducts.Select(sp => sp.Product_Idn);
                }

                // An empty array rather than null, so callers can enumerate without checking.
                return new int[] { };
            }
        }

        /// <summary>
        /// Builds the count text from loaded rows, total, selected rows and the loading flag; the
        /// helper also writes the percentage straight into loadingPercent.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // Null collections are passed as zero, so the helper never sees a null.
                var result = this.GetPartialAndTotalResultCount(
                    SummaryInstalled == null ? 0 : SummaryInstalled.Count,
                    SummaryInstalledTotalCount,
                    SelectedProducts == null ? 0 : SelectedProducts.Count,
                    LoadingResults,
                    out loadingPercent);

                // The out argument bypassed the LoadingPercent setter, so the change is raised
                // here; this means each read of ResultCount also raises a property change.
                RaisePropertyChanged(LoadingPercentPropertyName);

                return result;
            }
        }

        public string LoadingCount
        {
            get
            {
                // Same inputs as ResultCount except the loading flag, and it also writes
                // loadingPercent through its out argument.
                var result = this.GetPartialAndTotalLoadingCount(
                    SummaryInstalled == null ? 0 : SummaryInstalled.Count,
                    SummaryInstalledTotalCount,
                    SelectedProducts == null ? 0 : SelectedProducts.Count,
                    out loadingPercent);

                RaisePropertyChanged(LoadingPercentPropertyName);

                return result;
            }
        }

        /// <summary>
        /// Gets the ContainedProducts property.
        /// </summary>
        public ObservableCollection<ProductSummary> ContainedProducts
        {
            // Created empty on first read, so bindings never receive null unless null is assigned
            // through the setter.
            get { return containedProducts ?? (containedProducts = new ObservableCollection<ProductSummary>()); }

            set
            {
                if (containedProducts == value)
                {
                    return;
                }

                containedProducts = value;
                RaisePropertyChanged(ContainedProductsPropertyName);
            }
        }

        /// <summary>
        /// Gets the IsProductPropertiesPanelCollapsed property.
        /// </summary>
        public bool IsProductPropertiesPanelCollapsed
        {
            get { return isProductPropertiesPanelCollapsed; }

            set
            {
                if (isProductPropertiesPanelCollapsed == value)
                {
                    return;
                }

                isProductPropertiesPanelCollapsed = value;
                RaisePropertyChanged(IsProductPropertiesPanelCollapsedPropertyName);
                CollapseDetailsCommand.RaiseCanExecuteChanged();
                ExpandDetailsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the IsProductFiltersPanelCollapsed property.
        /// </summary>
        public bool IsProductFiltersPanelCollapsed
        {
            get { return isProductFiltersPanelCollapsed; }

            set
            {
                // Unlike the other setters there is no equality check, so every assignment raises
                // a change, even with the same value.
                isProductFiltersPanelCollapsed = value;
                RaisePropertyChanged(IsProductFiltersPanelCollapsedPropertyName);
            }
        }

        public bool DataChangedMustRecalculate
        {
            // Read from Globals on every access; the bool message handled by
            // DataChangedMustRecalculateUpdated is what tells bindings to read it again.
            get { return Globals.Instance.DataChangedMustRecalculate; }
        }

        /// <summary>
        /// HelpCommand copies this value only when it is first created, so a topic set after that
        /// point does not reach the existing command.
        /// </summary>
        public string PageHelpTopic { get; set; }
        /// <summary>
        /// Holds the filter, start index and page size of the current chain of page requests; the
        /// start index advances per page, and ResumeSearchExecute continues from it.
        /// </summary>
        public CurrentInventorySearch CurrentActiveSearch { get; set; }

        /// <summary>
        /// Set by CancelSearch, InventoryFilterChanged and RefreshProducts; the next count or page
        /// callback acts on it and clears it.
        /// </summary>
        public bool ShouldCancelSearch { get; set; }

        /// <summary>
        /// When true together with ShouldCancelSearch, the callback that sees the cancel starts a
        /// fresh load instead of stopping.
        /// </summary>
        public bool SearchPending { get; set; }

        private RelayCommand printCommand;

        public RelayCommand PrintCommand
        {
            get
            {
                // Enabled only when rows are loaded; ModelPropertyChanged refreshes its state when
                // the selection changes.
                return printCommand ??
                       (printCommand = new RelayCommand(Print, CanPrintExportAllExecute));
            }
        }

        private RelayCommand launchNormalizedProductComputerDetailsReportCommand;

        public RelayCommand LaunchNormalizedProductComputerDetailsReportCommand
        {
            get
            {
                // Enabled only when every selected item is a SoftwareGroup; the Count check is
                // needed because All returns true for an empty selection.
                return launchNormalizedProductComputerDetailsReportCommand ??
                       (launchNormalizedProductComputerDetailsReportCommand = new RelayCommand(
                            LaunchNormalizedProductComputerDetailsReport,
                            () => SelectedProducts != null && SelectedProducts.Count > 0 && SelectedProducts.All(selectedProduct => selectedProduct.DalsalorProduct == DalsalorProductType.SoftwareGroup)));
            }
        }

        private RelayCommand exportSelectedCommand;

        public RelayCommand ExportSelectedCommand
        {
            get
            {
                // Enabled by a non-empty selection, refreshed from the SelectedProducts setter.
                return exportSelectedCommand ?? (exportSelectedCommand = new RelayCommand(ExportSelected, CanExportSelectedExecute));
            }
        }

        private RelayCommand exportAllCommand;

        public RelayCommand ExportAllCommand
        {
            get
            {
                // Shares its rule with PrintCommand: at least one loaded row.
                return exportAllCommand ?? (exportAllCommand = new RelayCommand(ExportAll, CanPrintExportAllExecute));
            }
        }

        private ICommand detailsCommand;

        public ICommand DetailsCommand
        {
            get
            {
                // Created on first read with this view model; the setter lets a caller replace the
                // command, and later reads return the replacement.
                return detailsCommand ?? (detailsCommand = new InstalledDetailsCommand(this));
            }

            set
            {
                detailsCommand = value;
            }
        }

        private ICommand addCustomProductCommand;

        public ICommand AddCustomProductCommand
        {
            get
            {
                // These add commands are created without a reference to this view model, unlike
                // the details and group commands.
                return addCustomProductCommand ?? (addCustomProductCommand = new AddCustomProductCommand());
            }

            set
            {
                addCustomProductCommand = value;
            }
        }

        private ICommand addProductGroupCommand;

        public ICommand AddProductGroupCommand
        {
            get
            {
                return addProductGroupCommand ?? (addProductGroupCommand = new AddProductGroupCommand());
            }

            set
            {
                addProductGroupCommand = value;
            }
        }

        private ICommand addWebProductCommand;

        public ICommand AddWebProductCommand
        {
            get
            {
                return addWebProductCommand ?? (addWebProductCommand = new AddWebProductCommand());
            }

            set
            {
                addWebProductCommand = value;
            }
        }

        private ICommand addToNewProductGroupCommand;

        public ICommand AddToNewProductGroupCommand
        {
            get
            {
                return addToNewProductGroupCommand ?? (addToNewProductGroupCommand = new AddToNewProductGroupCommand(this));
            }

            set
            {
                addToNewProductGroupCommand = value;
            }
        }

        private ICommand deleteProductCommand;

        public ICommand DeleteProductCommand
        {
            get
            {
                // Created once with this view model and, unlike several other commands here, has
                // no setter.
                return deleteProductCommand ?? (deleteProductCommand = new InstalledDeleteCommand(this));
            }
        }

        private RelayCommand refreshProductsCommand;
        public RelayCommand RefreshProductsCommand
        {
            get
            {
                // Runs RefreshProducts, and is disabled while a load is in progress through
                // CanRefreshProducts.
                return refreshProductsCommand ?? (refreshProductsCommand = new RelayCommand(RefreshProducts, CanRefreshProducts));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "This cannot be null per implementation with addProductGroupCommand in DiscoveredView.xaml.")]
        private bool CanRefreshProducts()
        {
            return !LoadingResults;
        }

        /// <summary>
        /// Message handler registered in the constructor; the string it receives is not used.
        /// </summary>
        private void RefreshInstalledFilterView(string ignore)
        {
            RefreshProducts();
        }

        /// <summary>
        /// Either restarts immediately or, during a load, asks the running load to stop and restart
        /// on its next callback.
        /// </summary>
        private void RefreshProducts()
        {
            if (LoadingResults)
            {
                SearchPending = true;
                ShouldCancelSearch = true;
            }
            else
            {
                ClearAndGetProductSummaryResults();
            }
        }

        private ICommand productDetailsCommand;

        public ICommand ProductDetailsCommand
        {
            get
            {
                return productDetailsCommand ?? (productDetailsCommand = new InstalledProductDetailsCommand(this));
            }

            set
            {
                productDetailsCommand = value;
            }
        }

        private ICommand viewLicensesCommand;

        public ICommand ViewLicensesCommand
        {
            get
            {
                // Receives the licenses view model from the static locator in addition to this
                // one.
                return viewLicensesCommand ?? (viewLicensesCommand = new ViewLicensesCommand(this, ViewModelLocator.LicensesViewModelStatic));
            }
        }

        private ICommand addProductLicenseCommand;

        public ICommand AddProductLicenseCommand
        {
            get
            {
                return addProductLicenseCommand ?? (addProductLicenseCommand = new AddProductLicenseCommand(this));
            }

        }

        private RelayCommand moveToMonitoredCommand;

        public RelayCommand MoveToMonitoredCommand
        {
            get
            {
                // The three move commands share CanMove and differ only in the target status
                // passed to MoveProducts.
                return moveToMonitoredCommand ?? (moveToMonitoredCommand = new RelayCommand(MoveToMonitored, CanMove));
            }
        }

        private RelayCommand moveToDiscoveredCommand;

        public RelayCommand MoveToDiscoveredCommand
        {
            get
            {
                return moveToDiscoveredCommand ?? (moveToDiscoveredCommand = new RelayCommand(MoveToDiscovered, CanMove));
            }
        }

        private RelayCommand moveToIgnoredCommand;

        public RelayCommand MoveToIgnoredCommand
        {
            get
            {
                return moveToIgnoredCommand ?? (moveToIgnoredCommand = new RelayCommand(MoveToIgnored, CanMove));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Does this do anything?")]
        public void HasEditRightUpdated(bool ignore)
        {
            MoveToMonitoredCommand.RaiseCanExecuteChanged();
            MoveToDiscoveredCommand.RaiseCanExecuteChanged();
            MoveToIgnoredCommand.RaiseCanExecuteChanged();
        }

        public void DataChangedMustRecalculateUpdated(bool ignore)
        {
            // Tells bindings to re-read DataChangedMustRecalculate, which has no setter to raise
            // it.
            RaisePropertyChanged(DataChangedMustRecalculatePropertyName);
        }

        private RelayCommand collapseDetailsCommand;

        public RelayCommand CollapseDetailsCommand
        {
            get
            {
                // Collapse is enabled only while the panel is expanded and Expand only while it is
                // collapsed; the panel setter refreshes both.
                return collapseDetailsCommand ?? (collapseDetailsCommand = new RelayCommand(
                                                    () => { IsProductPropertiesPanelCollapsed = true; },
                                                    () => { return !IsProductPropertiesPanelCollapsed; }));
            }
        }

        private RelayCommand expandDetailsCommand;

        public RelayCommand ExpandDetailsCommand
        {
            get
            {
                return expandDetailsCommand ?? (expandDetailsCommand = new RelayCommand(
                                                    () => { IsProductPropertiesPanelCollapsed = false; },
                                                    () => { return IsProductPropertiesPanelCollapsed; }));
            }
        }

        private ICommand resetProductUsageCommand;
        public ICommand ResetProductUsageCommand
        {
            get { return resetProductUsageCommand ?? (resetProductUsageCommand = new ResetProductUsageCommand(this)); }
        }

        /// <summary>
        /// Moving needs the edit right, a non-empty selection and no selected item that has a
        /// ParentProduct; for example, selecting a group row plus one of its member rows disables
        /// all three move commands.
        /// </summary>
        public bool CanMove()
        {
            if (!Globals.Instance.HasEditRight)
            {
                return false;
            }

            if (SelectedProducts == null || selectedProducts.Count == 0)
            {
                return false;
            }
            return SelectedProducts.All(productSummary => productSummary.ParentProduct == null);
        }

        private void MoveToMonitored()
        {
            MoveProducts(ProductAction.Monitored);
        }

        private void MoveToDiscovered()
        {
            MoveProducts(ProductAction.Discovered);
        }

        private void MoveToIgnored()
        {
            MoveProducts(ProductAction.Ignored);
        }

        /// <summary>
        /// A new command is built for each move; items whose status is Excluded are left out of the
        /// ids, and the Where/Select query is deferred until the command reads it.
        /// </summary>
        private void MoveProducts(ProductAction action)
        {
            var command = new MoveProductsToStatusCommand
                              {
                                  ProductIdsToMove = SelectedProducts == null ? null : SelectedProducts.Where(psd => psd.ProductStatus != (int)ProductStatus.Excluded).Select(psd => psd.Product_Idn),
                                  TargetStatus = action,
                              };

            // The lambdas forward each command event to this view model's events, so subscribers
            // keep one subscription across many short-lived commands.
            command.SetSelectedProductsActionCompleted += (sender, args) => OnSetSelectedProductsActionCompleted(sender, args);
            command.SetSelectedProductsActionError += (sender, args) => OnSetSelectedProductsActionError(sender, args);

            // Bypass the limited edit rights check as the user is only able to
            // perform this action on products in records that they have access to.
            if (command.CanExecute(true))
            {
                command.Execute(true);
            }
        }

        private ICommand installedUngroupCommand;
        public ICommand InstalledUngroupCommand
        {
            get { return installedUngroupCommand ?? (installedUngroupCommand = new InstalledUngroupCommand(this)); }
        }

        private ICommand helpCommand;

        public ICommand HelpCommand
        {
            get
            {
                // The help path and topic are copied when the command is first created and not
                // updated afterwards.
                return helpCommand ?? (helpCommand = new CyviVia.ManagementSuite.Controls.HelpCommand
                                                         {
                                                             HelpBasePath = StringResources.HelpBasePath,
                                                             HelpTopicText = PageHelpTopic
                                                         });
            }
        }

        private RelayCommand cancelSearchCommand;

        public RelayCommand CancelSearchCommand
        {
            get
            {
                // Enabled only while rows are loading.
                return cancelSearchCommand ?? (cancelSearchCommand = new RelayCommand(
                                                    CancelSearch,
                                                    () => { return LoadingResults; }));
            }
        }

        /// <summary>
        /// Stops a load from the UI side at once: the flag makes the next service callback discard
        /// its data, while the list, flags and notifications are settled here without waiting for
        /// that callback.
        /// </summary>
        private void CancelSearch()
        {
            ShouldCancelSearch = true;
            LoadingResults = false;
            UpdateDisplayCount();
            if (SummaryInstalled != null)
            {
                HaveResults = SummaryInstalled.Count > 0;
                // For example, with 10000 of 25000 rows loaded, resuming becomes available; with
                // all 25000 it does not.
                ResumeSearchAvailable = SummaryInstalled.Count < SummaryInstalledTotalCount;
                // Page callbacks suspend notifications and resume them only at the end, so a
                // cancel must resume them to let the grid show the rows already added.
                SummaryInstalled.ResumeNotifications();
            }
            else
            {
                HaveResults = false;
                ResumeSearchAvailable = SummaryInstalledTotalCount > 0;
            }
            // Raised so a cancelled load looks to listeners like a finished one.
            OnGetProductSummaryResultsCompleted(this, new EventArgs());
        }

        private RelayCommand resumeSearchCommand;

        public RelayCommand ResumeSearchCommand
        {
            get
            {
                // Enabled only when a search record exists and the last load stopped short of the
                // total.
                return resumeSearchCommand ?? (resumeSearchCommand = new RelayCommand(
                                                    ResumeSearchExecute,
                                                    () => { return CurrentActiveSearch != null && ResumeSearchAvailable; }));
            }
        }

        /// <summary>
        /// Continues from CurrentActiveSearch.StartIndex; a page dropped by a cancel did not
        /// advance it, so that page is requested again, e.g. a cancelled page at 10001 is
        /// re-requested from 10001.
        /// </summary>
        private void ResumeSearchExecute()
        {
            LoadingResults = true;
            GetProductSummaryResults(CurrentActiveSearch.SearchFilter, CurrentActiveSearch.StartIndex, CurrentActiveSearch.ItemCount);
            // Cleared after the request is sent; its setter disables the resume button.
            ResumeSearchAvailable = false;
        }

        /// <summary>
        /// Starts a load from scratch, in this order: empty the list, reset counters and flags,
        /// then ask for the total count.
        /// </summary>
        public void ClearAndGetProductSummaryResults()
        {
            // Clearing inside a suspend/resume pair gives the grid one reset notification.
            SummaryInstalled.SuspendNotifications();
            SummaryInstalled.Clear();
            SummaryInstalled.ResumeNotifications();

            SummaryInstalledTotalCount = 0;
            LoadingPercent = 0;
            ResumeSearchAvailable = false;
            LoadingResults = true;
            HaveResults = false;

            // Uses the stored filter, which is why InventoryFilterChanged stores it before any
            // load starts.
            GetProductSummaryResultsCount(SelectedInventoryFilter);
        }

        /// <summary>
        /// Asks only for the number of matching products; GetProductSummaryResultsCountCompleted
        /// decides whether pages are requested.
        /// </summary>
        public void GetProductSummaryResultsCount(InventoryFilter inventoryFilter)
        {
            LoadingResults = true;

            // A null filter, a missing status filter, or one with Discovered, Ignored and
            // Monitored all off sends no request and ends the load with no results.
            if(inventoryFilter == null || inventoryFilter.ProductStatusFilter == null || (!inventoryFilter.ProductStatusFilter.ShowDiscovered && !inventoryFilter.ProductStatusFilter.ShowIgnored && !inventoryFilter.ProductStatusFilter.ShowMonitored))
            {
                LoadingResults = false;
                HaveResults = false;
            }
            else
            {
                IInventoryService service = unityContainer.Resolve<IInventoryService>();
                // The service instance is passed as the async state, so the callback ends the call
                // on the same instance.
                service.BeginGetProductSummaryResultsCount(inventoryFilter, GetProductSummaryResultsCountCompleted, service);
            }
        }

        /// <summary>
        /// May run off the UI thread; the count is read here, and every property change is made
        /// inside InvokeOnUiThread.
        /// </summary>
        public void GetProductSummaryResultsCountCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IInventoryService)result.AsyncState;
                int totalcount = service.EndGetProductSummaryResultsCount(result);

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        SummaryInstalledTotalCount = totalcount;

                        // A cancel that arrived during the count request is handled here, before
                        // any page has been asked for.
                        if (ShouldCancelSearch)
                        {
                            LoadingResults = false;
                            ShouldCancelSearch = false;
                            HaveResults = false;

                            if (SearchPending)
                            {
                                // The pending flag is cleared first, so the restarted load is not
                                // itself treated as pending.
                                SearchPending = false;
                                ClearAndGetProductSummaryResults();
                            }
                            else
                            {
                                // A search record starting at index 1 is kept so
                                // ResumeSearchCommand can start the page requests that the cancel
                                // prevented.
                                CurrentActiveSearch = new CurrentInventorySearch
                                                          {
                                                              SearchFilter = SelectedInventoryFilter,
                                                              StartIndex = 1,
                                                              ItemCount = 10000
                                                          };

                                UpdateDisplayCount();

                                if (SummaryInstalled != null)
                                {
                                    ResumeSearchAvailable = SummaryInstalled.Count < SummaryInstalledTotalCount;
                                }
                                else
                                {
                                    ResumeSearchAvailable = SummaryInstalledTotalCount > 0;
                                }
                            }
                        }
                        else
                        {
                            UpdateDisplayCount();

                            // A positive total starts the page chain at index 1 with 10000 rows
                            // per page; a total of zero ends loading with no results.
                            if (SummaryInstalledTotalCount > 0)
                            {
                                CurrentActiveSearch = new CurrentInventorySearch
                                                          {
                                                              SearchFilter = SelectedInventoryFilter,
                                                              StartIndex = 1,
                                                              ItemCount = 10000
                                                          };

                                GetProductSummaryResults(CurrentActiveSearch.SearchFilter, CurrentActiveSearch.StartIndex, CurrentActiveSearch.ItemCount);
                            }
                            else
                            {
                                LoadingResults = false;
                                HaveResults = false;
                                UpdateDisplayCount();
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                // If ShowAuthenticateIfNotAuthenticated reports that it handled the exception,
                // nothing is logged and no error event is raised.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        LoadingResults = false;
                        HaveResults = false;

                        // Other failures end loading, are logged and are reported through
                        // OnGetProductSummaryResultsError on the UI thread.
                        unityContainer.Resolve<ILogger>().Error("GetProductSummaryResultsError", ex);
                        OnGetProductSummaryResultsError(this, new ExceptionEventArgs(ex));
                    });
            }
        }

        public void GetProductSummaryResults(InventoryFilter inventoryFilter, int startIndex, int itemCount)
        {
            // Every page request sets the loading flag, so resuming or continuing a chain keeps
            // the cancel button enabled.
            LoadingResults = true;

            IInventoryService service = unityContainer.Resolve<IInventoryService>();
            // As with the count call, the service travels as the async state so
            // GetProductSummaryResultsCompleted can end the call on it.
            service.BeginGetProductSummaryResultsPaged(inventoryFilter, startIndex, itemCount, GetProductSummaryResultsCompleted, service);
        }

        /// <summary>
        /// Runs when one page request finishes, possibly off the UI thread, so list and flag
        /// changes happen only inside InvokeOnUiThread. Each page that arrives without a cancel
        /// requests the next one, so one refresh becomes a chain of requests that ends when the
        /// list reaches SummaryInstalledTotalCount or a page comes back empty.
        /// </summary>
        public void GetProductSummaryResultsCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IInventoryService)result.AsyncState;

                // Ended on the callback thread, before switching to the UI thread.
                var summaryDetails = service.EndGetProductSummaryResultsPaged(result);

                // Group rows get an empty ContainedProducts collection before they are handed to
                // the UI, so GetProductGroupMembersCompleted can add members to it.
                foreach (var q in summaryDetails.Where(detail => detail.DalsalorProduct == DalsalorProductType.SoftwareGroup))
                {
                    q.ContainedProducts = new ObservableCollection<ProductSummary>();
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        // The page just received is discarded on cancel, and StartIndex is not
                        // advanced, so a later resume asks for this page again.
                        if (ShouldCancelSearch)
                        {
                            ShouldCancelSearch = false;
                            LoadingResults = false;

                            if (SearchPending)
                            {
                                SearchPending = false;
                                // With a pending search the load restarts from the first page
                                // using the current filter.
                                ClearAndGetProductSummaryResults();
                            }
                            else
                            {
                                if (SummaryInstalled != null)
                                {
                                    ResumeSearchAvailable = SummaryInstalled.Count < SummaryInstalledTotalCount;
                                }
                                else
                                {
                                    ResumeSearchAvailable = SummaryInstalledTotalCount > 0;
                                }
                            }
                        }
                        else
                        {
                            // Notifications stay suspended while later pages are requested. They
                            // are resumed only when the last page arrives, in CancelSearch or when
                            // a page request fails, so the grid redraws once rather than once per
                            // page.
                            SummaryInstalled.SuspendNotifications();
                            // Appends the page to the rows already loaded; rows from earlier pages
                            // are kept.
                            SummaryInstalled.AddRange(summaryDetails);

                            UpdateDisplayCount();

                            // Worked example: with a total of 25000 and ItemCount 10000, requests
                            // start at 1, 11 and 21. After the third page the count is no longer
                            // below the total, so the chain stops. An empty page stops it too.
                            if (SummaryInstalled.Count < SummaryInstalledTotalCount && summaryDetails.Count > 0)
                            {
                                // Advances by one page before requesting, e.g. from 1 to 10001
                                // with ItemCount 10000.
                                CurrentActiveSearch.StartIndex += CurrentActiveSearch.ItemCount;
                                GetProductSummaryResults(CurrentActiveSearch.SearchFilter, CurrentActiveSearch.StartIndex, CurrentActiveSearch.ItemCount);
                            }
                            else
                            {
                                // Reached on the last page or on an empty page; this is the only
                                // place in the chain that ends loading normally.
                                LoadingResults = false;

                                if(SummaryInstalled == null || SummaryInstalled.Count == 0)
                                {
                                    HaveResults = false;
                                }
                                else
                                {
                                    HaveResults = true;
                                }

                                UpdateDisplayCount();
                                // Notifications are resumed last, after flags and counts are
                                // final, so the grid redraws once with the full list.
                                SummaryInstalled.ResumeNotifications();
                                OnGetProductSummaryResultsCompleted(this, new EventArgs());
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                // On failure loading ends, resuming is offered if rows are missing, and
                // notifications are resumed so the rows already added appear.
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        LoadingResults = false;
                        ResumeSearchAvailable = SummaryInstalled.Count < SummaryInstalledTotalCount;
                        SummaryInstalled.ResumeNotifications();

                        unityContainer.Resolve<ILogger>().Error("GetProductSummaryResultsError", ex);
                        OnGetProductSummaryResultsError(this, new ExceptionEventArgs(ex));
                    });
            }
        }

        /// <summary>
        /// Turns computer groups into auto-complete entries; ToList runs the projection once, so
        /// the caller gets a fixed list rather than a query.
        /// </summary>
        public static IEnumerable<AutoCompleteDisplaySummary> CreateDisplayComputerGroupList(
           IEnumerable<ComputerGroupSummary> customGroups)
        {
            return customGroups.Select(customGroup => new AutoCompleteDisplaySummary
            {
                DisplayName = customGroup.GroupName,
                Idn = customGroup.SLM_ComputerGroup_Idn,
                Original = customGroup
            }).ToList();
        }

        /// <summary>
        /// First of two calls that load a group's members: the row itself is the async state so the
        /// callback knows which row to fill.
        /// </summary>
        public void GetProductGroup(ProductSummary detail)
        {
            IAdministrationService service = unityContainer.Resolve<IAdministrationService>();
            service.BeginGetProductGroup(detail.Product_Idn, GetProductGroupCompleted, detail);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This implementation is a callback that cannot fail.")]
        public void GetProductGroupCompleted(IAsyncResult result)
        {
            try
            {
                // The service is resolved again here, because the async state holds the row rather
                // than the service.
                var service = unityContainer.Resolve<IAdministrationService>();
                var detail = (ProductSummary)result.AsyncState;
                var group = service.EndGetProductGroup(result);

                // A null group is turned into an exception so it follows the same logging and
                // OnGetProductGroupError path as a service failure.
                if (group == null)
                {
                    // throw an exception to indicate that no group was found for the ProductIdn
                    throw new Exception(StringResources.ProductGroupIdnNotFound);
                }

                // The members request starts on the UI thread, where it reads
                // SelectedInventoryFilter.
                Globals.Instance.InvokeOnUiThread(() => { GetProductGroupMembers(detail, group); });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    unityContainer.Resolve<ILogger>().Error("GetProductGroupError", ex);
                    OnGetProductGroupError(this, new ExceptionEventArgs(ex));
                });
            }
        }

        /// <summary>
        /// Second call of the group lookup: the members are restricted to the computer groups in
        /// the current filter, or sent with an empty id collection when the filter has no computer
        /// group filter.
        /// </summary>
        public void GetProductGroupMembers(ProductSummary detail, ProductGroup group)
        {
            IAdministrationService service = unityContainer.Resolve<IAdministrationService>();
            ObservableCollection<int> computerGroupIds = new ObservableCollection<int>();
            if (SelectedInventoryFilter != null && SelectedInventoryFilter.ComputerGroupFilter != null)
            {
                computerGroupIds = SelectedInventoryFilter.ComputerGroupFilter.ComputerGroupIds;
            }
            // The group row is again the async state so the members can be attached to it.
            service.BeginGetProductGroupsMembersEx(group, computerGroupIds, GetProductGroupMembersCompleted, detail);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This implementation is a callback that cannot fail.")]
        public void GetProductGroupMembersCompleted(IAsyncResult result)
        {
            try
            {
                var service = unityContainer.Resolve<IAdministrationService>();
                var detail = (ProductSummary)result.AsyncState;
                var productGroupsMembers = service.EndGetProductGroupsMembersEx(result);

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        // Each member is deep-copied, given the group row as ParentProduct and
                        // appended to that row's ContainedProducts, which was created when the
                        // page arrived.
                        foreach (AdministrationService.ProductSummary p in productGroupsMembers)
                        {
                            // Deep copy the underlying product before setting the parent product to avoid infinite recursion when serializing.
                            var productCopy = Utils.DeepClone<ProductSummary>(p);

                            // A ParentProduct makes CanMove false for this member, so contained
                            // products cannot be moved on their own.
                            productCopy.ParentProduct = detail;
                            detail.ContainedProducts.Add(productCopy);
                        }

                        // Raised once after all members have been added, not per member.
                        OnGetProductGroupMembersCompleted(this, new EventArgs());
                    });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        unityContainer.Resolve<ILogger>().Error("GetProductGroupMembersError", ex);
                        OnGetProductGroupMembersError(this, new ExceptionEventArgs(ex));
                    });
            }
        }

        /// <summary>
        /// Requests licenses only when the licenses tab is active, they have not been fetched for
        /// this selection and a product is selected; for example, changing the selection while
        /// another tab is active sends nothing until the tab is shown.
        /// </summary>
        public void GetProductLicenseInfo()
        {
            if (IsLicensesTabActive && !IsLicenseInfoRetrievedForSelectedProduct && FirstSelectedProduct != null)
            {
                LoadingProductLicenseResults = true;
                if (FirstSelectedProductLicenses != null)
                {
                    // The existing list is emptied in place so the view shows no stale licenses
                    // while the request runs.
                    FirstSelectedProductLicenses.Clear();
                }

                ILicensingService service = unityContainer.Resolve<ILicensingService>();
                // No async state is passed; the callback resolves the service from the container
                // instead.
                service.BeginGetProductLicenseInfo(FirstSelectedProduct.Product_Idn, GetProductLicenseInfoCompleted, null);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This implementation is a callback that cannot fail.")]
        public void GetProductLicenseInfoCompleted(IAsyncResult result)
        {
            try
            {
                var service = unityContainer.Resolve<ILicensingService>();
                // Ended on the callback thread before any copying or UI work.
                var licenseInfo = service.EndGetProductLicenseInfo(result);

                // get a copy of the collection to get around the "Collection was modified" problem.
                var licenseInfoCopy = new ObservableCollection<ProductLicenseInfo>();
                // A new collection replaces the old one as a whole, so the setter sees a new
                // reference and updates HaveProductLicenseResults.
                foreach (var p in licenseInfo)
                {
                    var productCopy = Utils.DeepClone(p);
                    licenseInfoCopy.Add(productCopy);
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        LoadingProductLicenseResults = false;
                        FirstSelectedProductLicenses = licenseInfoCopy;
                        // Marked as retrieved only on success; after a failure the flag stays
                        // false, so the next tab activation or selection change tries again.
                        IsLicenseInfoRetrievedForSelectedProduct = true;
                    });
            }
            catch (Exception ex)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        // The loading flag is cleared on failure too, otherwise the licenses view
                        // would keep showing its loading state.
                        LoadingProductLicenseResults = false;

                        unityContainer.Resolve<ILogger>().Error("GetProductLicensesError", ex);
                        OnGetProductLicensesError(this, new ExceptionEventArgs(ex));
                    });
            }
        }

        private bool CanPrintExportAllExecute()
        {
            // Print and Export All are allowed only when at least one row is loaded.
            return SummaryInstalled != null && SummaryInstalled.Count > 0;
        }

        private bool CanExportSelectedExecute()
        {
            return SelectedProducts != null && SelectedProducts.Count > 0;
        }

        /// <summary>
        /// Serializes the current filter to JSON and hands it to LaunchReport; any failure,
        /// including a null filter, goes to HandlePrintException.
        /// </summary>
        public void Print()
        {
            try
            {
                var filterParameters = SelectedInventoryFilter.ToJsonString();
                this.LaunchReport(filterParameters);
            }
            catch (Exception ex)
            {
                HandlePrintException(ex);
            }
        }

        public void LaunchNormalizedProductComputerDetailsReport()
        {
            try
            {
                // The deferred id query is turned into an array here, so the report receives the
                // ids selected at the moment of the click.
                var filterParameters = SelectedProductIds.ToArray().ToJsonString();
                this.LaunchReport(filterParameters);
            }
            catch (Exception ex)
            {
                HandlePrintException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "EventArgs should be null or not null depending.")]
        private void ExportSelected()
        {
            // Only raises the event; the handler decides which rows to pass to Export.
            OnExportSelectedProducts(this, new EventArgs());
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "EventArgs should be null or not null depending.")]
        private void ExportAll()
        {
            OnExportAllProducts(this, new EventArgs());
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Streams are used by the exception message constructor. Disposing them before hand would cause a dispose exception to be fired.")]
        public void Export(ObservableCollection<ProductSummary> itemsToExport)
        {
            var saveFileDialog = new SaveFileDialog { Filter = StringResources.CSVFileFilter };
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            MemoryStream inMemoryCopy = null;
            StreamWriter sw = null;
            Stream selectedFileStream = null;
            try
            {
                Globals.Instance.ShowProgressDialog(StringResources.ExportingMatchingProducts);

                inMemoryCopy = new MemoryStream();
                // A StreamWriter over a stream writes UTF-8 without a byte order mark, which is
                // why the preamble is added to the bytes before writing the file.
                sw = new StreamWriter(inMemoryCopy);

                // The header row has twelve quoted, comma-separated columns in the same order as
                // the row format below.
                StringBuilder line = new StringBuilder();
                line.Append("\"");
                line.Append(StringResources.ProductColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.VersionColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.TotalInstalledColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.TotalUnlicensedColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.NeverUsedColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.NinetyDaysColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.ReclamationColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.ManufacturerColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.StatusColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.TypeColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.DiscoveredDateColumnHeader);
                line.Append("\",\"");
                line.Append(StringResources.GUIDColumnHeader);
                line.Append("\"");
                sw.WriteLine(line.ToString());

                foreach (var psd in itemsToExport)
                {
                    // Each of the twelve fields is wrapped in quotes; quantities go through
                    // NumConverter, statuses through their converters, and the discovered date
                    // uses the short date format or is empty when missing.
                    line = new StringBuilder(string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",\"{8}\",\"{9}\",\"{10}\",\"{11}\"",
                                                           psd.ProductName,
                                                           psd.ProductVersion,
                                                           NumConverter.Convert(psd.InstalledQty, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                                                           NumConverter.Convert(psd.UnlicensedQty, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                                                           NumConverter.Convert(psd.NeverUsedQty, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                                                           NumConverter.Convert(psd.NinetyDaysQty, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                                                           RecStatusConverter.Convert(psd.ReclamationStatus, typeof(string), 0, System.Globalization.CultureInfo.CurrentUICulture),
                                                           psd.ManufacturerName,
                                                           ProductStatusConverter.Convert(psd.ProductStatus, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture),
                                                           new DalsalorProductTypeConverter().Convert(psd, typeof(string), psd.DADefined, System.Globalization.CultureInfo.CurrentUICulture),
                                                           psd.Discovered.HasValue ? string.Format("{0:d}", psd.Discovered) : string.Empty,
                                                           psd.ProductGUID));
                    sw.WriteLine(line.ToString());
                }

                // The writer is flushed so all buffered text reaches the memory stream before
                // ToArray reads it.
                sw.Flush();
                inMemoryCopy.Flush();

                // Get the preamble and combine it with the bytes of the memory stream for the complete file
                var forExport = Encoding.UTF8.GetPreamble().Concat(inMemoryCopy.ToArray()).ToArray();

                selectedFileStream = saveFileDialog.OpenFile();
                selectedFileStream.Write(forExport, 0, forExport.Length);
                selectedFileStream.Flush();

                Globals.Instance.CloseProgressDialog();
                // Closes the progress dialog before reporting success with the file name only.
                OnExportProductSummaryCompleted(this, new StringEventArgs(saveFileDialog.SafeFileName));
            }
            catch (Exception ex)
            {
                // Errors while writing also close the progress dialog, inside
                // HandleExportException.
                HandleExportException(ex);
            }
            finally
            {
                // The writer and both streams are closed whether the export succeeded or failed.
                if (sw != null)
                {
                    sw.Close();
                }
                if (inMemoryCopy != null)
                {
                    inMemoryCopy.Close();
                }
                if (selectedFileStream != null)
                {
                    selectedFileStream.Close();
                }
            }
        }

        /// <summary>
        /// Unless the authentication prompt handled the exception, closes the progress dialog, logs
        /// and raises OnExportProductSummaryError on the UI thread.
        /// </summary>
        private void HandleExportException(Exception e)
        {
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    unityContainer.Resolve<ILogger>().Error("ExportProductSummary", e);
                    OnExportProductSummaryError(this, new ExceptionEventArgs(e));
                });
        }

        /// <summary>
        /// Same pattern as HandleExportException but for reports, raising
        /// OnPrintProductSummaryError after logging.
        /// </summary>
        private void HandlePrintException(Exception e)
        {
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            Globals.Instance.InvokeOnUiThread(() =>
                {
                    unityContainer.Resolve<ILogger>().Error("Show report failed", e);
                    Globals.Instance.CloseProgressDialog();
                    OnPrintProductSummaryError(this, new ExceptionEventArgs(e));
                });
        }

        public bool CanCallSetSelectedProductsAction()
        {
            // True for any non-empty selection, the same rule as CanExportSelectedExecute.
            return SelectedProducts != null &&
                   SelectedProducts.Count > 0;
        }

        /// <summary>
        /// Raising these names makes bindings read ResultCount and LoadingCount again, and those
        /// getters recompute the text and the loading percentage.
        /// </summary>
        public void UpdateDisplayCount()
        {
            RaisePropertyChanged(ResultCountPropertyName);
            RaisePropertyChanged(LoadingCountPropertyName);
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base class's IsInDesignMode through
        /// IInstalledViewModel.
        /// </summary>
        bool IInstalledViewModel.IsInDesignMode
        {
            get { return IsInDesignMode; }
        }
    }
}
